/*
 * Upgrades a database from schema 2.17 to 2.50 by sending a fixed sequence of SQL statements
 * through the inherited DbExecuteNonQuery. The core change is a tier model: a tier lookup table, a
 * tier_id column on prilanix and ipcc_worksheet_ass that starts at 0, and ipcc_tier_ass, which
 * lists the tiers each code offers. For most codes a new worksheet table is created and registered
 * at tier 2, while the code's old worksheet and prilanix rows move to tier 1; codes 2.E.1 to 2.E.3
 * get tiers 3 and 4 instead. Later statements read rows that earlier ones wrote, so order matters,
 * and the version stamp comes last.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace PRILANIX
{
    /// <summary>
    /// Declares no fields. The command and listener passed in go to ADbUpgradeScript, and all the
    /// work happens in execute plus two read-only overrides. Every statement in execute is built as
    /// a string and handed to DbExecuteNonQuery, and no call's result is read back, so no step
    /// branches on what the database holds. The only parts that depend on data are the INSERT ...
    /// SELECT statements, whose row counts follow the existing contents of prilanix, inventory,
    /// gas, row_legend and ipcc_gas_ass.
    /// </summary>
    public class DbUpgradeScript217_250 : ADbUpgradeScript
    {
        /// <summary>
        /// Passes both arguments straight to the base constructor and does no work of its own; this
        /// class stores neither.
        /// </summary>
        public DbUpgradeScript217_250(DbCommand command, IDbUpgradeListener listener) : base(command, listener) { }
        /// <summary>
        /// Runs every statement in the order written, with no branch and no check on what each call
        /// returns. Several steps rely on earlier ones. The tier_id columns must exist before rows
        /// are set on them, and row 0 of tier is what those columns default to. Tiers 3 and 4 are
        /// added before the 2.E rows that name them, and unit 53 is added before the worksheet that
        /// uses it. The 2.E worksheet copies read the gas rows that the manager loop wrote. Moving
        /// a block means checking those reads and writes first.
        /// </summary>
        protected override void execute()
        {
            // One string serves every statement. Each block opens with a plain assignment, which
            // discards the previous text, and then appends with +=. A block that started with +=
            // instead would send the previous statement and the new one joined as a single
            // command. The spaces at the ends of the appended fragments matter for the same
            // reason: fragments such as the column list ending in "tier_id) " and the following
            // "VALUES(" are joined with no separator added.
            string sql = string.Empty;

            // Changes only the direction from unit 44 to unit 4; a row for the reverse pair, if
            // any, keeps its factor. Because this is an UPDATE and not an insert, nothing is
            // changed and nothing is added when no row matches.
            sql = "UPDATE unit_convert SET factor=1 WHERE unit_id_from = 44 AND unit_id_to = 4";
            this.DbExecuteNonQuery(sql);

            //---

            sql = "CREATE TABLE tier (";
            // id is a plain SMALLINT key, not an autoincrement, so every tier id this script uses
            // is written out as a literal. Ids 0, 1 and 2 are written here, and 3 and 4 much
            // further down, just before the 2.E worksheets that first use them. Every tier_id
            // value set anywhere in this method is one of these five numbers.
            sql += "id SMALLINT PRIMARY KEY,";
            // name allows 20 characters; the longest name this script writes, 'Unspecified', has
            // 11, and 'Tier 2a' has 7.
            sql += "name TEXT(20) NOT NULL)";
            this.DbExecuteNonQuery(sql);

            // Row 0 matches the DEFAULT 0 of the two tier_id columns added below, so every
            // existing prilanix row and worksheet registration points to it until a later UPDATE
            // raises it. Codes that this script never touches, and worksheets it never names, stay
            // on tier 0 after the upgrade.
            sql = "INSERT INTO tier (id, name) VALUES (0, 'Unspecified')";
            this.DbExecuteNonQuery(sql);
            // Tiers 1 and 2 are the pair most codes below receive: the worksheets that existed
            // before go to 1, and the new _t2 tables are registered at 2.
            sql = "INSERT INTO tier (id, name) VALUES (1, 'Tier 1')";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO tier (id, name) VALUES (2, 'Tier 2')";
            this.DbExecuteNonQuery(sql);

            // Lists which tiers each code offers. The two-column primary key allows each (code,
            // tier) pair only once, so each code's block adds tier 1 and tier 2 one time each.
            // Running the same insert twice, or a SELECT that yields a pair twice, would be
            // rejected by the key.
            sql = "CREATE TABLE ipcc_tier_ass (";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "tier_id SMALLINT NOT NULL,";
            // The key covers both columns together, so one code may hold several tiers and one
            // tier may hold several codes. The constraint name PK is also used for each composite
            // key created further down.
            sql += "CONSTRAINT PK PRIMARY KEY (ipcc_code, tier_id))";
            this.DbExecuteNonQuery(sql);

            // Adds the column before any statement here reads or sets prilanix.tier_id. Every
            // later UPDATE that raises a code to tier 1 depends on it; moving this ALTER below
            // them would make those updates name a column that does not exist yet.
            sql = "ALTER TABLE prilanix ADD COLUMN tier_id SMALLINT NOT NULL DEFAULT 0";
            this.DbExecuteNonQuery(sql);

            // Whatever the engine stores in the new column for rows that existed before the ALTER,
            // this makes every prilanix row hold 0. The per-code UPDATEs below then start from a
            // known value, and only the codes they name end up at 1.
            sql = "UPDATE prilanix SET tier_id=0";
            this.DbExecuteNonQuery(sql);

            // Same pattern for the worksheet registrations. After the UPDATE below, every
            // registration that existed before the upgrade sits at tier 0. Only the ones matched
            // by a later UPDATE on both code and worksheet name move to tier 1. The new
            // registrations inserted further down give tier_id as a literal, so they do not rely
            // on this default.
            sql = "ALTER TABLE ipcc_worksheet_ass ADD COLUMN tier_id SMALLINT NOT NULL DEFAULT 0";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE ipcc_worksheet_ass SET tier_id=0";
            this.DbExecuteNonQuery(sql);

            //---

            sql = "CREATE TABLE worksheet_2A1_t2 (";
            // Common shape of the new _t2 tables: an autoincrement record_id, the inventory_id and
            // ipcc_code the row belongs to, a gas_id, a MEMO documentation field, and two TEXT(2)
            // flags, a_nk and e_nk, that default to an empty string. The value columns in between
            // differ per table and all accept NULL, so a row can exist before any figures are
            // entered. Because record_id fills itself, the seeding statements for the 2.G tables
            // below leave it out of their column lists and insert NULL for every value.
            sql += "record_id AUTOINCREMENT PRIMARY KEY,";
            sql += "inventory_id INTEGER NOT NULL,";
            // ipcc_code is TEXT(15); the longest code this script writes, '1.A.3.a.ii', has 10
            // characters.
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "gas_id SMALLINT NOT NULL,";
            sql += "clinker_type TEXT(30) NOT NULL,";
            sql += "produced DOUBLE NULL,";
            sql += "ef_value DOUBLE NULL,";
            sql += "cf_md DOUBLE NULL,";
            sql += "cf_mcl DOUBLE NULL,";
            sql += "cf_cd DOUBLE NULL,";
            sql += "cf_fd DOUBLE NULL,";
            sql += "cf_efc DOUBLE NULL,";
            sql += "cf_efcl DOUBLE NULL,";
            sql += "documentation MEMO NULL,";
            // The escaped quotes put two double-quote characters into the SQL text, which is how
            // this default is written. Every table below that has these flags uses the same form.
            sql += "a_nk TEXT(2) DEFAULT \"\",";
            sql += "e_nk TEXT(2) DEFAULT \"\")";
            this.DbExecuteNonQuery(sql);

            // Registers the new table as a worksheet of 2.A.1 with ord 1, activity unit 4 and tier
            // 2. Naming tier_id in the column list works only because of the ALTER above, so this
            // statement cannot move ahead of it.
            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            sql += "VALUES('2.A.1', 'worksheet_2A1_t2', 1, 4, 2)";
            this.DbExecuteNonQuery(sql);

            // Adds one row per gas the worksheet reports, with the unit its emissions are
            // expressed in. Blocks below whose worksheet reports two gases, such as 2.C.3 and
            // 2.C.4, add two rows here instead of one.
            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('2.A.1', 'worksheet_2A1_t2', 1, 4)";
            this.DbExecuteNonQuery(sql);

            // Moves the old worksheet of the same code from tier 0 to 1, so 2.A.1 ends with its
            // old sheet at tier 1 and the new one at tier 2. The WHERE matches both code and
            // worksheet name. If the stored name differs, no row changes and the old sheet stays
            // at tier 0, while the rest of the block still runs.
            sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='2.A.1' AND worksheet='worksheet_2A1'";
            this.DbExecuteNonQuery(sql);

            // Every prilanix row for the code moves from tier 0 to tier 1, so existing data stays
            // on the tier 1 worksheet.
            sql = "UPDATE prilanix SET tier_id = 1 WHERE ipcc_code='2.A.1'";
            this.DbExecuteNonQuery(sql);

            // Completes the per-code pattern that most blocks below repeat in the same order:
            // create the _t2 table, register it at tier 2, register its gases, move the old
            // worksheet and the prilanix rows to tier 1, then list tiers 1 and 2 here. These two
            // inserts are the only rows in ipcc_tier_ass for the code.
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.A.1', 1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.A.1', 2)";
            this.DbExecuteNonQuery(sql);

            //---

            sql = "CREATE TABLE cl_lime_type (";
            // ID is an AUTOINCREMENT column, yet the inserts below give 1, 2 and 3 explicitly. The
            // stored ids are therefore exactly these values rather than whatever the counter would
            // choose. worksheet_2A2_t2.lime_type_id is an INTEGER column that stores such ids.
            sql += "ID AUTOINCREMENT PRIMARY KEY,";
            sql += "name TEXT(30) NOT NULL)";
            this.DbExecuteNonQuery(sql);

            // The three names fit the TEXT(30) limit; the longest, 'High-calcium lime', has 17
            // characters.
            sql = "INSERT INTO cl_lime_type (ID, name) VALUES (1, 'High-calcium lime')";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_lime_type (ID, name) VALUES (2, 'Dolomitic lime')";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_lime_type (ID, name) VALUES (3, 'Hydraulic lime')";
            this.DbExecuteNonQuery(sql);

            // Unlike worksheet_2A1_t2, this table carries a required plant name and lime_type_id.
            // It also has two factor columns, ef_value1 and ef_value2, where the other new tables
            // have a single ef_value. Its cf_ columns differ too, with cf_ml, cf_x and cf_y in
            // place of cf_mcl, cf_efc and cf_efcl.
            sql = "CREATE TABLE worksheet_2A2_t2 (";
            sql += "record_id AUTOINCREMENT PRIMARY KEY,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "gas_id SMALLINT NOT NULL,";
            sql += "plant TEXT(60) NOT NULL,";
            sql += "lime_type_id INTEGER NOT NULL,";
            sql += "produced DOUBLE NULL,";
            sql += "ef_value1 DOUBLE NULL,";
            sql += "ef_value2 DOUBLE NULL,";
            sql += "cf_md DOUBLE NULL,";
            sql += "cf_ml DOUBLE NULL,";
            sql += "cf_cd DOUBLE NULL,";
            sql += "cf_fd DOUBLE NULL,";
            sql += "cf_x DOUBLE NULL,";
            sql += "cf_y DOUBLE NULL,";
            sql += "documentation MEMO NULL,";
            sql += "a_nk TEXT(2) DEFAULT \"\",";
            sql += "e_nk TEXT(2) DEFAULT \"\")";
            this.DbExecuteNonQuery(sql);

            // Same registration as for 2.A.1: ord 1, activity unit 4 and tier 2, with one gas row
            // below for gas 1 and emission unit 4.
            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            sql += "VALUES('2.A.2', 'worksheet_2A2_t2', 1, 4, 2)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('2.A.2', 'worksheet_2A2_t2', 1, 4)";
            this.DbExecuteNonQuery(sql);

            // Both UPDATEs here match nothing if the code has no old worksheet or no prilanix
            // rows. The two tier rows are inserted either way, so the code is still listed as
            // offering tiers 1 and 2.
            sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='2.A.2' AND worksheet='worksheet_2A2'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE prilanix SET tier_id = 1 WHERE ipcc_code='2.A.2'";
            this.DbExecuteNonQuery(sql);

            // These are the same two tier rows as for every other tier 1 and 2 code; inserting
            // them a second time for 2.A.2 would violate the ipcc_tier_ass key.
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.A.2', 1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.A.2', 2)";
            this.DbExecuteNonQuery(sql);

            //---

            sql = "CREATE TABLE worksheet_2B2_t2 (";
            // Holds a produced amount, an emission factor, and destruction and utilisation values
            // per row. There is no plant or technology column, so rows are told apart only by
            // record_id, inventory, code and gas. worksheet_2B3_t2 below has exactly the same
            // columns.
            sql += "record_id AUTOINCREMENT PRIMARY KEY,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "gas_id SMALLINT NOT NULL,";
            sql += "produced DOUBLE NULL,";
            sql += "ef_value DOUBLE NULL,";
            sql += "destruction DOUBLE NULL,";
            sql += "utilisation DOUBLE NULL,";
            sql += "documentation MEMO NULL,";
            sql += "a_nk TEXT(2) DEFAULT \"\",";
            sql += "e_nk TEXT(2) DEFAULT \"\")";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            sql += "VALUES('2.B.2', 'worksheet_2B2_t2', 1, 4, 2)";
            this.DbExecuteNonQuery(sql);

            // Gas 3 with emission unit 12, where the two 2.A blocks used gas 1 with unit 4; the
            // activity unit in the registration above stays 4.
            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('2.B.2', 'worksheet_2B2_t2', 3, 12)";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='2.B.2' AND worksheet='worksheet_2B2'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE prilanix SET tier_id = 1 WHERE ipcc_code='2.B.2'";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.B.2', 1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.B.2', 2)";
            this.DbExecuteNonQuery(sql);

            //---

            sql = "ALTER TABLE default_ef_2B3 ADD COLUMN type TEXT(20) NOT NULL";
            // Adds the column that splits this table's rows into groups. The UPDATE right after
            // labels the rows that already existed as 'production', and the new rows below use
            // 'destruction' and 'utilisation', so a reader filtering on type sees only its own
            // group.
            this.DbExecuteNonQuery(sql);

            // Has to run before the inserts below. It sets type on every row in the table, so if
            // it ran after them it would relabel the new destruction and utilisation rows as
            // production too.
            sql = "UPDATE default_ef_2B3 SET type='production'";
            this.DbExecuteNonQuery(sql);

            // The column name value is bracketed, which quotes it as an identifier. Each stored
            // value is the midpoint of the percentage range that opens its remark: 90-95% gives
            // (0.90 + 0.95) / 2 = 0.925, and the 98-99% rows below give (0.98 + 0.99) / 2 = 0.985.
            sql = "INSERT INTO default_ef_2B3 (type, prod_process, [value], remark) VALUES (";
            // The remark text sits inside a single-quoted SQL literal, so a single quote inside
            // any remark would have to be doubled to keep the statement valid.
            sql += "'destruction', 'Catalytic Destruction', 0.925, ";
            sql += "'90-95% (based on expert judgement). Manufacturers known to employ this technology include: BASF (Scott, 1998), and DuPont (Reimer, 1999b)')";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO default_ef_2B3 (type, prod_process, [value], remark) VALUES (";
            sql += "'destruction', 'Thermal Destruction', 0.985, ";
            sql += "'98-99% (based on expert judgement). Manufacturers known to employ this technology include: Asahi, DuPont, Bayer, and Solutia (Scott, 1998)')";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO default_ef_2B3 (type, prod_process, [value], remark) VALUES (";
            sql += "'destruction', 'Recycle to Nitric Acid', 0.985, ";
            sql += "'98-99% (based on expert judgement). Manufacturers known to employ this technology include: Alsachemie (Scott, 1998)')";
            this.DbExecuteNonQuery(sql);

            // The range 90-98% gives (0.90 + 0.98) / 2 = 0.94. The process text here, 'Recycle to
            // feedstock for Adipic Acid', differs from the matching utilisation row's 'Recycle to
            // Adipic Acid'. A lookup that pairs the two types by exact prod_process text therefore
            // finds this name under destruction only.
            sql = "INSERT INTO default_ef_2B3 (type, prod_process, [value], remark) VALUES (";
            sql += "'destruction', 'Recycle to feedstock for Adipic Acid', 0.94, ";
            sql += "'90-98% (based on expert judgement). Solutia implemented this technology around 2002')";
            this.DbExecuteNonQuery(sql);

            // The utilisation rows follow the same midpoint rule: 80-98% gives (0.80 + 0.98) / 2 =
            // 0.89, and 95-99% gives 0.97. Their remarks carry only the range.
            sql = "INSERT INTO default_ef_2B3 (type, prod_process, [value], remark) VALUES (";
            sql += "'utilisation', 'Catalytic Destruction', 0.89, ";
            sql += "'80-98% (based on expert judgement)')";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO default_ef_2B3 (type, prod_process, [value], remark) VALUES (";
            sql += "'utilisation', 'Thermal Destruction', 0.97, ";
            sql += "'95-99% (based on expert judgement)')";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO default_ef_2B3 (type, prod_process, [value], remark) VALUES (";
            sql += "'utilisation', 'Recycle to Nitric Acid', 0.94, ";
            sql += "'90-98% (based on expert judgement)')";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO default_ef_2B3 (type, prod_process, [value], remark) VALUES (";
            sql += "'utilisation', 'Recycle to Adipic Acid', 0.89, ";
            sql += "'80-98% (based on expert judgement)')";
            this.DbExecuteNonQuery(sql);

            // Same columns and same registration pattern as worksheet_2B2_t2, down to gas 3 with
            // emission unit 12; only the code and the table name change.
            sql = "CREATE TABLE worksheet_2B3_t2 (";
            sql += "record_id AUTOINCREMENT PRIMARY KEY,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "gas_id SMALLINT NOT NULL,";
            sql += "produced DOUBLE NULL,";
            sql += "ef_value DOUBLE NULL,";
            sql += "destruction DOUBLE NULL,";
            sql += "utilisation DOUBLE NULL,";
            sql += "documentation MEMO NULL,";
            sql += "a_nk TEXT(2) DEFAULT \"\",";
            sql += "e_nk TEXT(2) DEFAULT \"\")";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            sql += "VALUES('2.B.3', 'worksheet_2B3_t2', 1, 4, 2)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('2.B.3', 'worksheet_2B3_t2', 3, 12)";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='2.B.3' AND worksheet='worksheet_2B3'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE prilanix SET tier_id = 1 WHERE ipcc_code='2.B.3'";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.B.3', 1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.B.3', 2)";
            this.DbExecuteNonQuery(sql);

            //---

            sql = "CREATE TABLE worksheet_2B4_t2 (";
            // Adds required technology and chemical text columns to the 2B3 layout; produced,
            // ef_value, destruction and utilisation stay the same. Both new text columns are NOT
            // NULL, so every inserted row must supply them.
            sql += "record_id AUTOINCREMENT PRIMARY KEY,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "gas_id SMALLINT NOT NULL,";
            sql += "technology TEXT(60) NOT NULL,";
            sql += "chemical TEXT(30) NOT NULL,";
            sql += "produced DOUBLE NULL,";
            sql += "ef_value DOUBLE NULL,";
            sql += "destruction DOUBLE NULL,";
            sql += "utilisation DOUBLE NULL,";
            sql += "documentation MEMO NULL,";
            sql += "a_nk TEXT(2) DEFAULT \"\",";
            sql += "e_nk TEXT(2) DEFAULT \"\")";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            sql += "VALUES('2.B.4', 'worksheet_2B4_t2', 1, 4, 2)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('2.B.4', 'worksheet_2B4_t2', 3, 12)";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='2.B.4' AND worksheet='worksheet_2B4'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE prilanix SET tier_id = 1 WHERE ipcc_code='2.B.4'";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.B.4', 1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.B.4', 2)";
            this.DbExecuteNonQuery(sql);

            //---

            sql = "CREATE TABLE worksheet_2B6_t2 (";
            // Keyed in practice by plant and product, with amount, carbon content and carbon
            // oxidation in place of an emission factor. Plant and product are both required text
            // of up to 60 characters.
            sql += "record_id AUTOINCREMENT PRIMARY KEY,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "gas_id SMALLINT NOT NULL,";
            sql += "plant TEXT(60) NOT NULL,";
            sql += "product TEXT(60) NOT NULL,";
            sql += "amount DOUBLE NULL,";
            sql += "carbon_content DOUBLE NULL,";
            sql += "carbon_oxidation DOUBLE NULL,";
            sql += "documentation MEMO NULL,";
            sql += "a_nk TEXT(2) DEFAULT \"\",";
            sql += "e_nk TEXT(2) DEFAULT \"\")";
            this.DbExecuteNonQuery(sql);

            // Unit 53 has to exist before the registration below names it as an activity unit.
            // unit_id is written as a literal, so this insert relies on 53 not being taken yet.
            sql = "INSERT INTO unit (unit_id, name, abbr) VALUES (53, 'GJ', 'GJ')";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            // Activity unit 53 here, where the earlier tier 2 blocks used 4; the gas row below
            // still uses emission unit 12.
            sql += "VALUES('2.B.6', 'worksheet_2B6_t2', 1, 53, 2)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('2.B.6', 'worksheet_2B6_t2', 1, 12)";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='2.B.6' AND worksheet='worksheet_2B6'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE prilanix SET tier_id = 1 WHERE ipcc_code='2.B.6'";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.B.6', 1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.B.6', 2)";
            this.DbExecuteNonQuery(sql);

            //---

            sql = "CREATE TABLE worksheet_2B9a_t2 (";
            // The code 2.B.9.a has seven characters and fits TEXT(15) like the rest. The table
            // holds produced and untreated amounts plus two amount-and-factor pairs, cbe with
            // cbe_factor and fbe with fbe_factor, and has no plant column.
            sql += "record_id AUTOINCREMENT PRIMARY KEY,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "gas_id SMALLINT NOT NULL,";
            sql += "produced DOUBLE NULL,";
            sql += "untreated DOUBLE NULL,";
            sql += "cbe DOUBLE NULL,";
            sql += "cbe_factor DOUBLE NULL,";
            sql += "fbe DOUBLE NULL,";
            sql += "fbe_factor DOUBLE NULL,";
            sql += "documentation MEMO NULL,";
            sql += "a_nk TEXT(2) DEFAULT \"\",";
            sql += "e_nk TEXT(2) DEFAULT \"\")";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            // Activity unit 12 here and, below, gas 36 with emission unit 12.
            sql += "VALUES('2.B.9.a', 'worksheet_2B9a_t2', 1, 12, 2)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('2.B.9.a', 'worksheet_2B9a_t2', 36, 12)";
            this.DbExecuteNonQuery(sql);

            // The old worksheet matched here is named 'worksheet_2B9', without the trailing 'a' of
            // the new table's name. The match on ipcc_code '2.B.9.a' limits the change to this
            // code's row.
            sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='2.B.9.a' AND worksheet='worksheet_2B9'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE prilanix SET tier_id = 1 WHERE ipcc_code='2.B.9.a'";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.B.9.a', 1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.B.9.a', 2)";
            this.DbExecuteNonQuery(sql);

            //---

            sql = "CREATE TABLE default_ef_2C3_t2 (";
            // Defaults keyed by technology and ef_type text. ef_id is left to the autoincrement,
            // because the inserts below give no id, so rows are found by those two texts. Ten rows
            // are inserted: all three types for each of the first two technologies, but only
            // 'Slope Coefficient' and 'Weight Fraction' for the last two. A lookup for
            // 'Overvoltage Coefficient' with either of those two finds no row.
            sql += "ef_id AUTOINCREMENT PRIMARY KEY,";
            sql += "technology TEXT(10) NOT NULL,";
            sql += "ef_type TEXT(30) NOT NULL,";
            sql += "ef_value DOUBLE NOT NULL,";
            // The uncertainty is kept as a display string such as '+-6%' rather than a number; the
            // longest value inserted, '+-24%', has five characters, inside TEXT(10).
            sql += "ef_uncertainty TEXT(10) NOT NULL)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO default_ef_2C3_t2 (technology, ef_type, ef_value, ef_uncertainty) VALUES ('CWPB', 'Slope Coefficient', 0.143, '+-6%')";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO default_ef_2C3_t2 (technology, ef_type, ef_value, ef_uncertainty) VALUES ('CWPB', 'Overvoltage Coefficient', 1.16, '+-24%')";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO default_ef_2C3_t2 (technology, ef_type, ef_value, ef_uncertainty) VALUES ('CWPB', 'Weight Fraction', 0.121, '+-11%')";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO default_ef_2C3_t2 (technology, ef_type, ef_value, ef_uncertainty) VALUES ('SWPB', 'Slope Coefficient', 0.272, '+-15%')";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO default_ef_2C3_t2 (technology, ef_type, ef_value, ef_uncertainty) VALUES ('SWPB', 'Overvoltage Coefficient', 3.65, '+-43%')";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO default_ef_2C3_t2 (technology, ef_type, ef_value, ef_uncertainty) VALUES ('SWPB', 'Weight Fraction', 0.252, '+-23%')";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO default_ef_2C3_t2 (technology, ef_type, ef_value, ef_uncertainty) VALUES ('VSS', 'Slope Coefficient', 0.092, '+-17%')";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO default_ef_2C3_t2 (technology, ef_type, ef_value, ef_uncertainty) VALUES ('VSS', 'Weight Fraction', 0.053, '+-15%')";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO default_ef_2C3_t2 (technology, ef_type, ef_value, ef_uncertainty) VALUES ('HSS', 'Slope Coefficient', 0.099, '+-44%')";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO default_ef_2C3_t2 (technology, ef_type, ef_value, ef_uncertainty) VALUES ('HSS', 'Weight Fraction', 0.085, '+-48%')";
            this.DbExecuteNonQuery(sql);

            // Unlike the other new worksheets, this table has no gas_id column; the two gases for
            // this code exist only as the two ipcc_gas_ass rows below. technology is TEXT(10), the
            // same width as default_ef_2C3_t2.technology, so a stored name can be compared with
            // the default table as it is.
            sql = "CREATE TABLE worksheet_2C3_t2 (";
            sql += "record_id AUTOINCREMENT PRIMARY KEY,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "technology TEXT(10) NOT NULL,";
            sql += "produced DOUBLE NULL,";
            sql += "anode DOUBLE NULL,";
            sql += "coefficient DOUBLE NULL,";
            sql += "efficiency DOUBLE NULL,";
            sql += "weight_frac DOUBLE NULL,";
            sql += "documentation MEMO NULL,";
            sql += "a_nk TEXT(2) DEFAULT \"\",";
            sql += "e_nk TEXT(2) DEFAULT \"\")";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            sql += "VALUES('2.C.3', 'worksheet_2C3_t2', 1, 4, 2)";
            this.DbExecuteNonQuery(sql);

            // Two gas rows, 61 and 62, both with emission unit 12; the activity unit of the
            // registration above is 4.
            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('2.C.3', 'worksheet_2C3_t2', 61, 12)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('2.C.3', 'worksheet_2C3_t2', 62, 12)";
            this.DbExecuteNonQuery(sql);

            // For 2.C.3, no old worksheet is moved to tier 1. Instead, worksheet_2C and
            // worksheet_reduction are renumbered to ord 2 and 3, which leaves ord 1 to the new
            // table. Their tier_id stays at the 0 set by the blanket UPDATE at the start, since no
            // statement here changes it for this code.
            sql = "UPDATE ipcc_worksheet_ass SET ord = 2 WHERE ipcc_code='2.C.3' AND worksheet='worksheet_2C'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE ipcc_worksheet_ass SET ord = 3 WHERE ipcc_code='2.C.3' AND worksheet='worksheet_reduction'";
            this.DbExecuteNonQuery(sql);

            // The prilanix rows still go to tier 1, and the code is listed with tiers 1 and 2
            // below, like the others.
            sql = "UPDATE prilanix SET tier_id = 1 WHERE ipcc_code='2.C.3'";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.C.3', 1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.C.3', 2)";
            this.DbExecuteNonQuery(sql);

            // calculation_type receives two rows whose ids are assigned by the table, not given
            // here. The statements below refer to ids 13 and 14 as literals and do not read the
            // new ids back.
            sql = "INSERT INTO calculation_type (abbreviation, description) VALUES ('SLP','Slope method')";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO calculation_type (abbreviation, description) VALUES ('OVT','Overvoltage method')";
            this.DbExecuteNonQuery(sql);

            // Offers calculation types 13 and 14 on the new worksheet, one row each; the offered
            // types of every other worksheet are left as they are.
            sql = "INSERT INTO calculation_types_for_worksheet (ipcc_code, worksheet, calc_type_id) VALUES ('2.C.3', 'worksheet_2C3_t2', 13)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO calculation_types_for_worksheet (ipcc_code, worksheet, calc_type_id) VALUES ('2.C.3', 'worksheet_2C3_t2', 14)";
            this.DbExecuteNonQuery(sql);

            // Gives every inventory already in the database type 13 as its setting for the new
            // worksheet, one row per inventory. With 5 inventories this adds 5 rows, and with none
            // it adds nothing. Inventories created after the upgrade get no row from this
            // statement.
            sql = "INSERT INTO worksheet_calculation_type (inventory_id, ipcc_code, worksheet, calculation_type_id) ";
            sql += "SELECT inventory_id, '2.C.3', 'worksheet_2C3_t2', 13 FROM inventory";
            this.DbExecuteNonQuery(sql);

            //---

            sql = "CREATE TABLE worksheet_2C4_t2 (";
            // Per-plant amount and emission factor, registered below with ord 1, activity unit 4
            // and tier 2, and with gases 1 and 72, both with emission unit 4.
            sql += "record_id AUTOINCREMENT PRIMARY KEY,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "gas_id SMALLINT NOT NULL,";
            sql += "plant TEXT(60) NOT NULL,";
            sql += "amount DOUBLE NULL,";
            sql += "ef_value DOUBLE NULL,";
            sql += "documentation MEMO NULL,";
            sql += "a_nk TEXT(2) DEFAULT \"\",";
            sql += "e_nk TEXT(2) DEFAULT \"\")";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            sql += "VALUES('2.C.4', 'worksheet_2C4_t2', 1, 4, 2)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('2.C.4', 'worksheet_2C4_t2', 1, 4)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('2.C.4', 'worksheet_2C4_t2', 72, 4)";
            this.DbExecuteNonQuery(sql);

            // The old worksheet moved here is worksheet_2C, the same name that was renumbered for
            // 2.C.3 above. The ipcc_code in the WHERE keeps the two codes' rows apart, so 2.C.3's
            // worksheet_2C stays at tier 0.
            sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='2.C.4' AND worksheet='worksheet_2C'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE prilanix SET tier_id = 1 WHERE ipcc_code='2.C.4'";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.C.4', 1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.C.4', 2)";
            this.DbExecuteNonQuery(sql);

            //---

            sql = "INSERT INTO tier (id, name) VALUES (3, 'Tier 2a')";
            // Tier ids 3 and 4 are added here, after every tier 1 and 2 block above and before the
            // 2.E block below, which is the first place that uses them.
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO tier (id, name) VALUES (4, 'Tier 2b')";
            this.DbExecuteNonQuery(sql);

            //---

            sql = "CREATE TABLE worksheet_2E_manager (";
            // Unlike the tables above, the manager sheet has no a_nk or e_nk columns. Each row
            // holds a plant name, a heel value and three cvd and etching pairs. The loop below
            // registers it at both new tiers, so one table serves as the first sheet of tier 3 and
            // of tier 4.
            sql += "record_id AUTOINCREMENT PRIMARY KEY,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "gas_id SMALLINT NOT NULL,";
            sql += "plant TEXT(60) NOT NULL,";
            sql += "heel DOUBLE NULL,";
            sql += "cons_cvd DOUBLE NULL,";
            sql += "cons_etching DOUBLE NULL,";
            sql += "ec_cvd DOUBLE NULL,";
            sql += "ec_etching DOUBLE NULL,";
            sql += "dec_cvd DOUBLE NULL,";
            sql += "dec_etching DOUBLE NULL,";
            sql += "documentation MEMO NULL)";
            this.DbExecuteNonQuery(sql);
            // The list holds 3 and 4. Each pass inserts one registration per matching prilanix
            // row, with ord 1, activity unit 12 and the tier of that pass. Because the rows come
            // from prilanix, a code with no prilanix row gets no manager registration at all.
            List<int> tiers = new List<int>();
            tiers.Add(3); tiers.Add(4);
            foreach (int tier in tiers)
            {
                sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
                // The tier value is concatenated straight into the SQL. Every prilanix row whose
                // code is in the list gets one manager row per tier, so three matching codes and
                // two tiers give 6 rows.
                sql += "SELECT ipcc_code, 'worksheet_2E_manager', 1, 12, " + tier + " FROM prilanix ";
                sql += "WHERE ipcc_code IN ('2.E.1', '2.E.2', '2.E.3')";
                this.DbExecuteNonQuery(sql);
            }

            //---
            {
                // The braces limit the lists declared inside to this block. The eight gas ids are
                // the same eight, in the same order, that receive a 'ui_total' default for 2.E.1
                // in default_ef_2E_t2 further down.
                List<int> gasids = new List<int>();
                gasids.Add(61); gasids.Add(62); gasids.Add(36); gasids.Add(37); gasids.Add(63); gasids.Add(65); gasids.Add(73); gasids.Add(72);
                foreach (int gasid in gasids)
                {
                    // Each pass writes one row per matching prilanix row for its gas id, all with
                    // emission unit 12 and the manager worksheet. All four later 2.E worksheets
                    // copy their gas lists from these rows, so this loop has to stay ahead of
                    // those copies.
                    sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
                    sql += "SELECT ipcc_code, 'worksheet_2E_manager', " + gasid + ", 12 ";
                    sql += "FROM prilanix WHERE ipcc_code IN ('2.E.1', '2.E.2', '2.E.3')";
                    this.DbExecuteNonQuery(sql);
                }

                // Moves the existing worksheet_2E registration for all three codes to tier 1 in
                // one statement, where the other blocks name one code at a time.
                sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ";
                sql += "ipcc_code IN ('2.E.1', '2.E.2', '2.E.3') AND worksheet='worksheet_2E'";
                this.DbExecuteNonQuery(sql);

                // The prilanix rows of the three codes go to tier 1 as well. 2.E.4 is handled
                // separately further down, with an ordinary tier 2 sheet.
                sql = "UPDATE prilanix SET tier_id = 1 WHERE ";
                sql += "ipcc_code IN ('2.E.1', '2.E.2', '2.E.3')";
                this.DbExecuteNonQuery(sql);

                //---

                List<int> tierids = new List<int>();
                // These codes are offered tiers 1, 3 and 4, not 2, because their new sheets are
                // registered at 3 and 4. Each pass selects from prilanix, so two prilanix rows for
                // one code would yield the same (code, tier) pair twice, and the ipcc_tier_ass
                // primary key would reject the second.
                tierids.Add(1); tierids.Add(3); tierids.Add(4);
                foreach (int tierid in tierids)
                {
                    sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) ";
                    sql += "SELECT ipcc_code, " + tierid + " FROM prilanix WHERE ";
                    sql += "ipcc_code IN ('2.E.1', '2.E.2', '2.E.3')";
                    this.DbExecuteNonQuery(sql);
                }

                //--

                sql = "CREATE TABLE worksheet_2E_t2a (";
                // record_id is a plain LONG key rather than AUTOINCREMENT, so whatever writes rows
                // here must supply it. The table has e_nk but no a_nk, and one nullable use_rate
                // value per gas.
                sql += "record_id LONG PRIMARY KEY,";
                sql += "inventory_id INTEGER NOT NULL,";
                sql += "ipcc_code TEXT(15) NOT NULL,";
                sql += "gas_id SMALLINT NOT NULL,";
                sql += "use_rate DOUBLE NULL,";
                sql += "documentation MEMO NULL,";
                sql += "e_nk TEXT(2) DEFAULT \"\")";
                this.DbExecuteNonQuery(sql);

                sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
                // Worksheet order inside the two new tiers: at tier 3, the manager is ord 1,
                // worksheet_2E_t2a ord 2 and worksheet_2E_t2a_bpg ord 3. At tier 4, the manager is
                // ord 1, worksheet_2E_t2b ord 2 and worksheet_2E_t2b_bpg ord 3.
                sql += "SELECT ipcc_code, 'worksheet_2E_t2a', 2, 12, 3 FROM prilanix ";
                sql += "WHERE ipcc_code IN ('2.E.1', '2.E.2', '2.E.3')";
                this.DbExecuteNonQuery(sql);

                // The copy keeps each source row's ipcc_code and gas_id and sets emission unit 12,
                // so each code gets the same gases on this sheet that it has on the manager sheet.
                sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
                sql += "SELECT ipcc_code, 'worksheet_2E_t2a', gas_id, 12 ";
                // This copies the gas list already attached to worksheet_2E_manager, so it has to
                // follow the gas loop above. That loop gives each of 2.E.1, 2.E.2 and 2.E.3 the 8
                // listed gases. If prilanix has one row per code, 3 × 8 = 24 rows are copied here.
                sql += "FROM ipcc_gas_ass WHERE worksheet = 'worksheet_2E_manager'";
                this.DbExecuteNonQuery(sql);

                //--

                sql = "CREATE TABLE default_ef_2E_t2 (";
                // Defaults keyed by code, gas and ef_type, with bp_gas_id set only for the 'bpg_'
                // types and NULL for the 'ui_' types. ef_id is an autoincrement that the inserts
                // leave out, so rows are found by those columns rather than by a fixed id. ef_type
                // is TEXT(10), and the longest value used, 'bpg_total', has nine characters.
                // ef_value is NOT NULL, so every row written here carries a number.
                sql += "ef_id AUTOINCREMENT PRIMARY KEY,";
                sql += "ipcc_code TEXT(15) NOT NULL,";
                sql += "gas_id SMALLINT NOT NULL,";
                sql += "ef_type TEXT(10) NOT NULL,";
                sql += "bp_gas_id SMALLINT NULL,";
                sql += "ef_value DOUBLE NOT NULL)";
                this.DbExecuteNonQuery(sql);

                // Six ef_type values are used: ui_total, bpg_total, ui_etch, ui_cvd, bpg_etch and
                // bpg_cvd. For 2.E.1 they hold 8, 7, 7, 5, 5 and 4 rows, 36 in all. Gas 63, for
                // one, has ui_total and ui_cvd rows but no ui_etch row, so a lookup on one type
                // can come back empty for a gas the worksheet lists.
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 61, 'ui_total', NULL, 0.9)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 62, 'ui_total', NULL, 0.6)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 36, 'ui_total', NULL, 0.4)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 37, 'ui_total', NULL, 0.1)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 63, 'ui_total', NULL, 0.4)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 65, 'ui_total', NULL, 0.1)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 73, 'ui_total', NULL, 0.2)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 72, 'ui_total', NULL, 0.2)";
                this.DbExecuteNonQuery(sql);

                // A gas can appear more than once under one type with different bp_gas_id values:
                // gas 65 has 'bpg_total' rows for bp_gas_id 61 and for 62, at 0.1 each. A lookup
                // on code, gas and type alone can therefore return two rows, and bp_gas_id is
                // needed to pick one.
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 62, 'bpg_total', 61, 0.2)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 36, 'bpg_total', 61, 0.07)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 37, 'bpg_total', 61, 0.08)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 63, 'bpg_total', 61, 0.1)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 65, 'bpg_total', 61, 0.1)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 73, 'bpg_total', 61, 0.09)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 65, 'bpg_total', 62, 0.1)";
                this.DbExecuteNonQuery(sql);

                // The etch and cvd sets differ from the totals and from each other. For 2.E.1,
                // ui_etch covers 7 gases and leaves out 63, while ui_cvd covers only 5 (61, 62,
                // 63, 65 and 73) and leaves out 36, 37 and 72.
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 61, 'ui_etch', NULL, 0.7)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 62, 'ui_etch', NULL, 0.4)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 36, 'ui_etch', NULL, 0.4)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 37, 'ui_etch', NULL, 0.06)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 65, 'ui_etch', NULL, 0.2)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 73, 'ui_etch', NULL, 0.2)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 72, 'ui_etch', NULL, 0.2)";
                this.DbExecuteNonQuery(sql);

                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 61, 'ui_cvd', NULL, 0.9)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 62, 'ui_cvd', NULL, 0.6)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 63, 'ui_cvd', NULL, 0.4)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 65, 'ui_cvd', NULL, 0.1)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 73, 'ui_cvd', NULL, 0.2)";
                this.DbExecuteNonQuery(sql);

                // bpg_etch for 2.E.1 has five rows. Like bpg_total, it lists gas 65 twice, once
                // for bp_gas_id 61 and once for 62, here at 0.2 each.
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 62, 'bpg_etch', 61, 0.4)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 36, 'bpg_etch', 61, 0.07)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 37, 'bpg_etch', 61, 0.08)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 65, 'bpg_etch', 61, 0.2)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 65, 'bpg_etch', 62, 0.2)";
                this.DbExecuteNonQuery(sql);

                // The bpg_cvd rows for 2.E.1 all use bp_gas_id 61, and there is none for gases 36,
                // 37 or 72.
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 62, 'bpg_cvd', 61, 0.1)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 63, 'bpg_cvd', 61, 0.1)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 65, 'bpg_cvd', 61, 0.1)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.1', 73, 'bpg_cvd', 61, 0.1)";
                this.DbExecuteNonQuery(sql);

                // 2.E.2 gets 19 rows and no 'bpg_cvd' row at all: 5 ui_total, 4 bpg_total, 4
                // ui_etch, 2 ui_cvd and 4 bpg_etch. Its bpg rows use three different bp_gas_id
                // values: 61, 36 and 62.
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 61, 'ui_total', NULL, 0.6)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 36, 'ui_total', NULL, 0.2)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 65, 'ui_total', NULL, 0.1)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 73, 'ui_total', NULL, 0.3)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 72, 'ui_total', NULL, 0.6)";
                this.DbExecuteNonQuery(sql);

                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 36, 'bpg_total', 61, 0.07)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 65, 'bpg_total', 61, 0.009)";
                this.DbExecuteNonQuery(sql);
                // Here gas 65 is listed with bp_gas_id 36, and the next row gives gas 36 with
                // bp_gas_id 62, so within one code a gas id can appear both as gas_id and as
                // bp_gas_id. The bpg_etch rows below repeat the same four pairs with the same
                // values.
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 65, 'bpg_total', 36, 0.02)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 36, 'bpg_total', 62, 0.05)";
                this.DbExecuteNonQuery(sql);

                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 61, 'ui_etch', NULL, 0.6)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 36, 'ui_etch', NULL, 0.2)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 65, 'ui_etch', NULL, 0.1)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 72, 'ui_etch', NULL, 0.3)";
                this.DbExecuteNonQuery(sql);

                // There are only two ui_cvd rows for 2.E.2, gases 73 and 72; no other gas of this
                // code has a cvd default.
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 73, 'ui_cvd', NULL, 0.3)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 72, 'ui_cvd', NULL, 0.9)";
                this.DbExecuteNonQuery(sql);

                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 36, 'bpg_etch', 61, 0.07)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 65, 'bpg_etch', 61, 0.009)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 65, 'bpg_etch', 36, 0.02)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.2', 36, 'bpg_etch', 62, 0.05)";
                this.DbExecuteNonQuery(sql);

                // 2.E.3 gets 28 rows: 7 ui_total, 5 bpg_total, 5 ui_etch, 5 ui_cvd, 3 bpg_etch and
                // 3 bpg_cvd. Adding 36 for 2.E.1 and 19 for 2.E.2, the table holds 36 + 19 + 28 =
                // 83 rows once this block has run.
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 61, 'ui_total', NULL, 0.7)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 62, 'ui_total', NULL, 0.6)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 36, 'ui_total', NULL, 0.4)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 63, 'ui_total', NULL, 0.4)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 65, 'ui_total', NULL, 0.2)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 73, 'ui_total', NULL, 0.2)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 72, 'ui_total', NULL, 0.4)";
                this.DbExecuteNonQuery(sql);

                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 62, 'bpg_total', 61, 0.2)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 63, 'bpg_total', 61, 0.2)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 65, 'bpg_total', 61, 0.1)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 73, 'bpg_total', 61, 0.05)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 65, 'bpg_total', 62, 0.1)";
                this.DbExecuteNonQuery(sql);

                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 61, 'ui_etch', NULL, 0.7)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 62, 'ui_etch', NULL, 0.4)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 36, 'ui_etch', NULL, 0.4)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 65, 'ui_etch', NULL, 0.2)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 72, 'ui_etch', NULL, 0.4)";
                this.DbExecuteNonQuery(sql);

                // For 2.E.3, ui_cvd covers gas 62 but not 61, while ui_etch covers 61. Which gases
                // have a value depends on the code and the type, not on one shared list.
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 62, 'ui_cvd', NULL, 0.6)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 63, 'ui_cvd', NULL, 0.1)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 65, 'ui_cvd', NULL, 0.1)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 73, 'ui_cvd', NULL, 0.3)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 72, 'ui_cvd', NULL, 0.4)";
                this.DbExecuteNonQuery(sql);

                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 62, 'bpg_etch', 61, 0.2)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 65, 'bpg_etch', 61, 0.1)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 65, 'bpg_etch', 62, 0.1)";
                this.DbExecuteNonQuery(sql);

                // The bpg_cvd rows for 2.E.3 all use bp_gas_id 61, as they do for 2.E.1.
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 62, 'bpg_cvd', 61, 0.2)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 63, 'bpg_cvd', 61, 0.2)";
                this.DbExecuteNonQuery(sql);
                sql = "INSERT INTO default_ef_2E_t2 (ipcc_code, gas_id, ef_type, bp_gas_id, ef_value) VALUES ('2.E.3', 65, 'bpg_cvd', 61, 0.1)";
                this.DbExecuteNonQuery(sql);

                //--

                sql = "CREATE TABLE worksheet_2E_t2a_bpg (";
                // Keyed on (record_id, bp_gas_id), so one record_id can hold several rows, one per
                // bp_gas_id, but never two for the same bp_gas_id. record_id is LONG and NOT NULL
                // without an autoincrement, so the writer supplies it; it has the same type as
                // worksheet_2E_t2a.record_id.
                sql += "record_id LONG NOT NULL,";
                sql += "inventory_id INTEGER NOT NULL,";
                sql += "ipcc_code TEXT(15) NOT NULL,";
                sql += "gas_id SMALLINT NOT NULL,";
                sql += "bp_gas_id SMALLINT NOT NULL,";
                sql += "ef_value DOUBLE NULL,";
                sql += "documentation MEMO NULL,";
                sql += "e_nk TEXT(2) DEFAULT \"\",";
                sql += "CONSTRAINT PK PRIMARY KEY (record_id, bp_gas_id))";
                this.DbExecuteNonQuery(sql);

                sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
                sql += "SELECT ipcc_code, 'worksheet_2E_t2a_bpg', 3, 12, 3 FROM prilanix ";
                sql += "WHERE ipcc_code IN ('2.E.1', '2.E.2', '2.E.3')";
                this.DbExecuteNonQuery(sql);

                // A second copy of the manager's gas rows. The WHERE filters on the manager
                // worksheet name, so it reads only the rows that the gas loop wrote and not the
                // rows the previous copy added. Each 2.E sheet therefore ends up with the same
                // gases per code.
                sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
                sql += "SELECT ipcc_code, 'worksheet_2E_t2a_bpg', gas_id, 12 ";
                sql += "FROM ipcc_gas_ass WHERE worksheet = 'worksheet_2E_manager'";
                this.DbExecuteNonQuery(sql);

                //--

                sql = "CREATE TABLE worksheet_2E_t2b (";
                // The tier 4 counterpart of worksheet_2E_t2a: the single use_rate becomes separate
                // cvd and etching rates, and the sheet is registered at tier 4 instead of 3. Its
                // record_id is again a plain LONG key.
                sql += "record_id LONG PRIMARY KEY,";
                sql += "inventory_id INTEGER NOT NULL,";
                sql += "ipcc_code TEXT(15) NOT NULL,";
                sql += "gas_id SMALLINT NOT NULL,";
                sql += "use_rate_cvd DOUBLE NULL,";
                sql += "use_rate_etching DOUBLE NULL,";
                sql += "documentation MEMO NULL,";
                sql += "e_nk TEXT(2) DEFAULT \"\")";
                this.DbExecuteNonQuery(sql);

                sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
                sql += "SELECT ipcc_code, 'worksheet_2E_t2b', 2, 12, 4 FROM prilanix ";
                sql += "WHERE ipcc_code IN ('2.E.1', '2.E.2', '2.E.3')";
                this.DbExecuteNonQuery(sql);

                sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
                sql += "SELECT ipcc_code, 'worksheet_2E_t2b', gas_id, 12 ";
                sql += "FROM ipcc_gas_ass WHERE worksheet = 'worksheet_2E_manager'";
                this.DbExecuteNonQuery(sql);

                //--

                sql = "CREATE TABLE worksheet_2E_t2b_bpg (";
                // Same key as worksheet_2E_t2a_bpg, with the single ef_value split into cvd and
                // etching values.
                sql += "record_id LONG NOT NULL,";
                sql += "inventory_id INTEGER NOT NULL,";
                sql += "ipcc_code TEXT(15) NOT NULL,";
                sql += "gas_id SMALLINT NOT NULL,";
                sql += "bp_gas_id SMALLINT NOT NULL,";
                sql += "ef_value_cvd DOUBLE NULL,";
                sql += "ef_value_etching DOUBLE NULL,";
                sql += "documentation MEMO NULL,";
                sql += "e_nk TEXT(2) DEFAULT \"\",";
                sql += "CONSTRAINT PK PRIMARY KEY (record_id, bp_gas_id))";
                this.DbExecuteNonQuery(sql);

                sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
                sql += "SELECT ipcc_code, 'worksheet_2E_t2b_bpg', 3, 12, 4 FROM prilanix ";
                sql += "WHERE ipcc_code IN ('2.E.1', '2.E.2', '2.E.3')";
                this.DbExecuteNonQuery(sql);

                // Fourth and last copy of the manager gas list. If the loop wrote 24 manager rows,
                // the five 2.E sheets hold 5 × 24 = 120 rows in ipcc_gas_ass after this statement.
                sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
                sql += "SELECT ipcc_code, 'worksheet_2E_t2b_bpg', gas_id, 12 ";
                sql += "FROM ipcc_gas_ass WHERE worksheet = 'worksheet_2E_manager'";
                this.DbExecuteNonQuery(sql);
            }

            //---

            sql = "CREATE TABLE worksheet_2E4_t2 (";
            // 2.E.4 follows the ordinary tier 1 and 2 pattern rather than the manager scheme of
            // 2.E.1 to 2.E.3: one new table, registered at tier 2 with activity unit 12 and the
            // single gas 67. All seven value columns accept NULL.
            sql += "record_id AUTOINCREMENT PRIMARY KEY,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "gas_id SMALLINT NOT NULL,";
            sql += "density DOUBLE NULL,";
            sql += "inv_end_prev DOUBLE NULL,";
            sql += "purchase DOUBLE NULL,";
            sql += "charge_installed DOUBLE NULL,";
            sql += "charge_sold DOUBLE NULL,";
            sql += "inv_end DOUBLE NULL,";
            sql += "recovered DOUBLE NULL,";
            sql += "documentation MEMO NULL,";
            sql += "a_nk TEXT(2) DEFAULT \"\",";
            sql += "e_nk TEXT(2) DEFAULT \"\")";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            sql += "VALUES('2.E.4', 'worksheet_2E4_t2', 1, 12, 2)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('2.E.4', 'worksheet_2E4_t2', 67, 12)";
            this.DbExecuteNonQuery(sql);

            // The old worksheet matched is worksheet_2E, the name that the 2.E.1 to 2.E.3 UPDATE
            // also used. The code filter keeps 2.E.4's row apart from theirs.
            sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='2.E.4' AND worksheet='worksheet_2E'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE prilanix SET tier_id = 1 WHERE ipcc_code='2.E.4'";
            this.DbExecuteNonQuery(sql);

            // 2.E.4 gets tiers 1 and 2, unlike 2.E.1 to 2.E.3, which got 1, 3 and 4.
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.E.4', 1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.E.4', 2)";
            this.DbExecuteNonQuery(sql);

            //---

            sql = "CREATE TABLE worksheet_2G1c_t2 (";
            // Unlike most new sheets, this one is filled with starter rows right after it is
            // created and before its registration below. equipment is required text of up to 60
            // characters and takes the legend description.
            sql += "record_id AUTOINCREMENT PRIMARY KEY,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "gas_id SMALLINT NOT NULL,";
            sql += "equipment TEXT(60) NOT NULL,";
            sql += "capacity DOUBLE NULL,";
            sql += "remaining DOUBLE NULL,";
            sql += "retired DOUBLE NULL,";
            sql += "recovery_eff DOUBLE NULL,";
            sql += "recovered DOUBLE NULL,";
            sql += "documentation MEMO NULL,";
            sql += "a_nk TEXT(2) DEFAULT \"\",";
            sql += "e_nk TEXT(2) DEFAULT \"\")";
            this.DbExecuteNonQuery(sql);

            // A cross join with no join condition: every inventory is paired with every gas whose
            // gas_group_id is 5 or 7, and with row_legend rows 1, 2 and 3. With 2 inventories and
            // 4 gases in those groups, this writes 2 × 4 × 3 = 24 rows. Each row gets the legend
            // description as equipment, NULL for every value and for documentation, and '' for
            // both flags. Inventories created later get none of these rows.
            sql = "INSERT INTO worksheet_2G1c_t2 (inventory_id, ipcc_code, gas_id, equipment, capacity, remaining, ";
            sql += "retired, recovery_eff, recovered, documentation, a_nk, e_nk) ";
            // The SELECT must match the column list above position by position; the eight literals
            // after r.description fill capacity through e_nk in order.
            sql += "SELECT i.inventory_id, '2.G.1.c', g.gas_id, r.description, NULL, NULL, NULL, NULL, NULL, NULL, '', '' ";
            sql += "FROM inventory i, gas g, row_legend r WHERE g.gas_group_id IN (5, 7) AND r.ID IN (1,2,3)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            sql += "VALUES('2.G.1.c', 'worksheet_2G1c_t2', 1, 4, 2)";
            this.DbExecuteNonQuery(sql);

            // The gas list is copied from the existing worksheet_2G1 rows for 2.G.1.c, with
            // emission unit 4, so the new sheet offers whichever gases that sheet had; if it had
            // none, nothing is copied. The rows seeded into the table above take their gases from
            // gas groups instead, so the two lists are built independently.
            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "SELECT '2.G.1.c', 'worksheet_2G1c_t2', gas_id, 4 FROM ipcc_gas_ass WHERE ";
            sql += "ipcc_code = '2.G.1.c' AND worksheet='worksheet_2G1'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='2.G.1.c' AND worksheet='worksheet_2G1'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE prilanix SET tier_id = 1 WHERE ipcc_code='2.G.1.c'";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.G.1.c', 1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.G.1.c', 2)";
            this.DbExecuteNonQuery(sql);

            //---

            sql = "CREATE TABLE worksheet_2G2a_t2 (";
            // A wide per-system table of twelve nullable amounts, covering stored, purchased,
            // returned, transferred, recycled, destroyed and charge values. It is registered below
            // with the single gas 72 and units of 4.
            sql += "record_id AUTOINCREMENT PRIMARY KEY,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "gas_id SMALLINT NOT NULL,";
            sql += "system TEXT(60) NOT NULL,";
            sql += "stored_start DOUBLE NULL,";
            sql += "stored_end DOUBLE NULL,";
            sql += "purchased_prod DOUBLE NULL,";
            sql += "purchased_awacs DOUBLE NULL,";
            sql += "returned_site DOUBLE NULL,";
            sql += "transferred DOUBLE NULL,";
            sql += "returned_suppl DOUBLE NULL,";
            sql += "recycled DOUBLE NULL,";
            sql += "destroyed DOUBLE NULL,";
            sql += "charge_system DOUBLE NULL,";
            sql += "charge_new DOUBLE NULL,";
            sql += "charge_retiring DOUBLE NULL,";
            sql += "documentation MEMO NULL,";
            sql += "a_nk TEXT(2) DEFAULT \"\",";
            sql += "e_nk TEXT(2) DEFAULT \"\")";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            sql += "VALUES('2.G.2.a', 'worksheet_2G2a_t2', 1, 4, 2)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('2.G.2.a', 'worksheet_2G2a_t2', 72, 4)";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='2.G.2.a' AND worksheet='worksheet_2G2a'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE prilanix SET tier_id = 1 WHERE ipcc_code='2.G.2.a'";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.G.2.a', 1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.G.2.a', 2)";
            this.DbExecuteNonQuery(sql);

            //--

            sql = "CREATE TABLE worksheet_2G2b_t2 (";
            // Per-process charge and emission factor with a required process name, filled with
            // starter rows by the statement below.
            sql += "record_id AUTOINCREMENT PRIMARY KEY,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "gas_id SMALLINT NOT NULL,";
            sql += "process TEXT(60) NOT NULL,";
            sql += "charge DOUBLE NULL,";
            sql += "ef_value DOUBLE NULL,";
            sql += "documentation MEMO NULL,";
            sql += "a_nk TEXT(2) DEFAULT \"\",";
            sql += "e_nk TEXT(2) DEFAULT \"\")";
            this.DbExecuteNonQuery(sql);

            // Seeded like worksheet_2G1c_t2 but without the gas table: every inventory gets one
            // row per row_legend id from 4 to 7, all with gas 72, so 3 inventories give 3 × 4 = 12
            // rows. Documentation is set to NULL and both flags to ''.
            sql = "INSERT INTO worksheet_2G2b_t2 (inventory_id, ipcc_code, gas_id, ";
            sql += "process, charge, ef_value, documentation, a_nk, e_nk) ";
            sql += "SELECT i.inventory_id, '2.G.2.b', 72, r.description, NULL, NULL, NULL, '', '' ";
            sql += "FROM inventory i, row_legend r WHERE r.ID IN (4,5,6,7)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            // Activity unit 12 here, while the 2.G.2.a sheet above uses 4; the gas row below also
            // uses emission unit 12.
            sql += "VALUES('2.G.2.b', 'worksheet_2G2b_t2', 1, 12, 2)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES (";
            sql += "'2.G.2.b', 'worksheet_2G2b_t2', 72, 12)";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='2.G.2.b' AND worksheet='worksheet_2G2b'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE prilanix SET tier_id = 1 WHERE ipcc_code='2.G.2.b'";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.G.2.b', 1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('2.G.2.b', 2)";
            this.DbExecuteNonQuery(sql);

            //---

            sql = "ALTER TABLE worksheet_4C1_1_base ADD COLUMN composition_type_custom TEXT(60) NULL";
            // Adds nullable text columns ending in _custom to two existing tables. Existing rows
            // get NULL in them, and no statement in this script fills them.
            this.DbExecuteNonQuery(sql);

            sql = "ALTER TABLE worksheet_4C1_1_base ADD COLUMN component_custom TEXT(60) NULL";
            this.DbExecuteNonQuery(sql);

            sql = "ALTER TABLE worksheet_4C2_base ADD COLUMN composition_type_custom TEXT(60) NULL";
            this.DbExecuteNonQuery(sql);

            sql = "ALTER TABLE worksheet_4C2_base ADD COLUMN component_custom TEXT(60) NULL";
            this.DbExecuteNonQuery(sql);

            // Every row with composition type 4 is set to type 6 and component 16 in one
            // statement, whatever component it held before; rows with any other type are
            // untouched. Running the statement again would change nothing, since no row still has
            // type 4.
            sql = "UPDATE worksheet_4C2_base SET waste_composition_type_id=6, waste_component_id=16 WHERE ";
            sql += "waste_composition_type_id=4";
            this.DbExecuteNonQuery(sql);

            // Only the worksheet_4C2_2 mapping from component 14 to 16 changes; the same component
            // id under other worksheets keeps its old value.
            sql = "UPDATE ipcc_waste_component_ass SET waste_component_id=16 WHERE worksheet='worksheet_4C2_2' AND waste_component_id=14";
            this.DbExecuteNonQuery(sql);

            //--

            sql = "CREATE TABLE worksheet_4D1_t2 (";
            // country_code is TEXT(3), and income_group and treatment_type are required text, so
            // rows need those filled when inserted. The six numeric columns may stay NULL.
            sql += "record_id AUTOINCREMENT PRIMARY KEY,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "country_code TEXT(3) NOT NULL,";
            sql += "gas_id SMALLINT NOT NULL,";
            sql += "income_group TEXT(60) NOT NULL,";
            sql += "treatment_type TEXT(60) NOT NULL,";
            sql += "Ui DOUBLE NULL,";
            sql += "TiJ DOUBLE NULL,";
            sql += "ef_value DOUBLE NULL,";
            sql += "tow DOUBLE NULL,";
            sql += "sludge DOUBLE NULL,";
            sql += "recovery DOUBLE NULL,";
            sql += "documentation MEMO NULL,";
            sql += "a_nk TEXT(2) DEFAULT \"\",";
            sql += "e_nk TEXT(2) DEFAULT \"\")";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            // Registered with activity unit 12 and, below, gas 2 with emission unit 12.
            sql += "VALUES('4.D.1', 'worksheet_4D1_t2', 1, 12, 2)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('4.D.1', 'worksheet_4D1_t2', 2, 12)";
            this.DbExecuteNonQuery(sql);

            // 4.D.1 has three existing worksheets, and each is moved to tier 1 by its own UPDATE.
            // Leaving one out would keep that sheet at tier 0 while the other two sit at tier 1.
            sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='4.D.1' AND worksheet='worksheet_4D1_Tow'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='4.D.1' AND worksheet='worksheet_4D1_EF'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='4.D.1' AND worksheet='worksheet_4D1_Emissions'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE prilanix SET tier_id = 1 WHERE ipcc_code='4.D.1'";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('4.D.1', 1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('4.D.1', 2)";
            this.DbExecuteNonQuery(sql);

            //--

            sql = "CREATE TABLE worksheet_4D2_t2 (";
            // Same tier pattern as 4.D.1, with a required sector column in place of income_group
            // and a wider treatment_type of 80 characters.
            sql += "record_id AUTOINCREMENT PRIMARY KEY,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "country_code TEXT(3) NOT NULL,";
            sql += "gas_id SMALLINT NOT NULL,";
            sql += "sector TEXT(60) NOT NULL,";
            sql += "treatment_type TEXT(80) NOT NULL,";
            sql += "ef_value DOUBLE NULL,";
            sql += "tow DOUBLE NULL,";
            sql += "sludge_removed DOUBLE NULL,";
            sql += "recovered DOUBLE NULL,";
            sql += "documentation MEMO NULL,";
            sql += "a_nk TEXT(2) DEFAULT \"\",";
            sql += "e_nk TEXT(2) DEFAULT \"\")";
            this.DbExecuteNonQuery(sql);

            // Registered with activity unit 12 and, below, gas 2 with emission unit 12, the same
            // as 4.D.1.
            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            sql += "VALUES('4.D.2', 'worksheet_4D2_t2', 1, 12, 2)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('4.D.2', 'worksheet_4D2_t2', 2, 12)";
            this.DbExecuteNonQuery(sql);

            // Again there are three old worksheets, worksheet_4D2_1 to worksheet_4D2_3, and each
            // is raised to tier 1 by its own statement.
            sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='4.D.2' AND worksheet='worksheet_4D2_1'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='4.D.2' AND worksheet='worksheet_4D2_2'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE ipcc_worksheet_ass SET tier_id = 1 WHERE ipcc_code='4.D.2' AND worksheet='worksheet_4D2_3'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE prilanix SET tier_id = 1 WHERE ipcc_code='4.D.2'";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('4.D.2', 1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('4.D.2', 2)";
            this.DbExecuteNonQuery(sql);

            //---

            sql = "CREATE TABLE cl_table_3_6_9 (";
            // Lookup by aircraft group and type. ef_type is CHAR(2) and holds 'ef' or 'fc'. gas_id
            // has no NOT NULL, which lets the 'fc' rows store NULL there. aircraft_type is
            // TEXT(30), the same width as worksheet_1A3a_t2.aircraft_type. The longest type name
            // inserted has 16 characters and the longest group name 25, both inside that limit.
            sql += "ID AUTOINCREMENT PRIMARY KEY,";
            sql += "aircraft_group TEXT(30) NOT NULL,";
            sql += "aircraft_type TEXT(30) NOT NULL,";
            sql += "ef_type CHAR(2) NOT NULL,";
            sql += "gas_id SMALLINT,";
            sql += "ef_value DOUBLE NULL)";
            this.DbExecuteNonQuery(sql);

            // Every type gets four rows in this order: 'ef' for gases 1, 2 and 3, then one 'fc'
            // row with gas_id NULL. The first group lists 38 types, so it adds 152 rows.
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A300', 'ef', 1, 5450)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A300', 'ef', 2, 0.12)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A300', 'ef', 3, 0.2)";
            this.DbExecuteNonQuery(sql);
            // The 'fc' value also goes into ef_value, so a reader tells the two kinds apart by
            // ef_type and the NULL gas_id, not by column.
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A300', 'fc', NULL, 1720)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A310', 'ef', 1, 4760)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A310', 'ef', 2, 0.63)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A310', 'ef', 3, 0.2)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A310', 'fc', NULL, 1510)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A319', 'ef', 1, 2310)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A319', 'ef', 2, 0.06)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A319', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A319', 'fc', NULL, 730)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A320', 'ef', 1, 2440)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A320', 'ef', 2, 0.06)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A320', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A320', 'fc', NULL, 770)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A321', 'ef', 1, 3020)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A321', 'ef', 2, 0.14)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A321', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A321', 'fc', NULL, 960)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A330-200/300', 'ef', 1, 7050)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A330-200/300', 'ef', 2, 0.13)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A330-200/300', 'ef', 3, 0.2)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A330-200/300', 'fc', NULL, 2230)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A340-200', 'ef', 1, 5890)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A340-200', 'ef', 2, 0.42)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A340-200', 'ef', 3, 0.2)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A340-200', 'fc', NULL, 1860)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A340-300', 'ef', 1, 6380)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A340-300', 'ef', 2, 0.39)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A340-300', 'ef', 3, 0.2)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A340-300', 'fc', NULL, 2020)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A340-500/600', 'ef', 1, 10660)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A340-500/600', 'ef', 2, 0.01)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A340-500/600', 'ef', 3, 0.3)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'A340-500/600', 'fc', NULL, 3370)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '707', 'ef', 1, 5890)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '707', 'ef', 2, 9.75)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '707', 'ef', 3, 0.2)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '707', 'fc', NULL, 1860)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '717', 'ef', 1, 2140)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '717', 'ef', 2, 0.01)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '717', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '717', 'fc', NULL, 680)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '727-100', 'ef', 1, 3970)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '727-100', 'ef', 2, 0.69)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '727-100', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '727-100', 'fc', NULL, 1260)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '727-200', 'ef', 1, 4610)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '727-200', 'ef', 2, 0.81)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '727-200', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '727-200', 'fc', NULL, 1460)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-100/200', 'ef', 1, 2740)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-100/200', 'ef', 2, 0.45)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-100/200', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-100/200', 'fc', NULL, 870)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-300/400/500', 'ef', 1, 2480)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-300/400/500', 'ef', 2, 0.08)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-300/400/500', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-300/400/500', 'fc', NULL, 780)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-600', 'ef', 1, 2280)";
            this.DbExecuteNonQuery(sql);
            // 0.10 is a numeric literal, so it is stored as the same DOUBLE as 0.1; the trailing
            // zero has no effect.
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-600', 'ef', 2, 0.10)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-600', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-600', 'fc', NULL, 720)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-700', 'ef', 1, 2460)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-700', 'ef', 2, 0.09)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-700', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-700', 'fc', NULL, 780)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-800/900', 'ef', 1, 2780)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-800/900', 'ef', 2, 0.07)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-800/900', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '737-800/900', 'fc', NULL, 880)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '747-100', 'ef', 1, 10140)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '747-100', 'ef', 2, 4.84)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '747-100', 'ef', 3, 0.3)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '747-100', 'fc', NULL, 3210)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '747-200', 'ef', 1, 11370)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '747-200', 'ef', 2, 1.82)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '747-200', 'ef', 3, 0.4)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '747-200', 'fc', NULL, 3600)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '747-300', 'ef', 1, 11080)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '747-300', 'ef', 2, 0.27)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '747-300', 'ef', 3, 0.4)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '747-300', 'fc', NULL, 3510)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '747-400', 'ef', 1, 10240)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '747-400', 'ef', 2, 0.22)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '747-400', 'ef', 3, 0.3)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '747-400', 'fc', NULL, 3240)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '757-200', 'ef', 1, 4320)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '757-200', 'ef', 2, 0.02)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '757-200', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '757-200', 'fc', NULL, 1370)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '757-300', 'ef', 1, 4630)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '757-300', 'ef', 2, 0.01)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '757-300', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '757-300', 'fc', NULL, 1460)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '767-200', 'ef', 1, 4620)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '767-200', 'ef', 2, 0.33)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '767-200', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '767-200', 'fc', NULL, 1460)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '767-300', 'ef', 1, 5610)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '767-300', 'ef', 2, 0.12)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '767-300', 'ef', 3, 0.2)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '767-300', 'fc', NULL, 1780)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '767-400', 'ef', 1, 5520)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '767-400', 'ef', 2, 0.10)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '767-400', 'ef', 3, 0.2)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '767-400', 'fc', NULL, 1750)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '777-200/300', 'ef', 1, 8100)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '777-200/300', 'ef', 2, 0.07)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '777-200/300', 'ef', 3, 0.3)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', '777-200/300', 'fc', NULL, 2560)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'DC-10', 'ef', 1, 7290)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'DC-10', 'ef', 2, 0.24)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'DC-10', 'ef', 3, 0.2)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'DC-10', 'fc', NULL, 2310)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'DC-8-50/60/70', 'ef', 1, 5360)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'DC-8-50/60/70', 'ef', 2, 0.15)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'DC-8-50/60/70', 'ef', 3, 0.2)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'DC-8-50/60/70', 'fc', NULL, 1700)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'DC-9', 'ef', 1, 2650)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'DC-9', 'ef', 2, 0.46)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'DC-9', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'DC-9', 'fc', NULL, 840)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'L-1011', 'ef', 1, 7300)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'L-1011', 'ef', 2, 7.40)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'L-1011', 'ef', 3, 0.2)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'L-1011', 'fc', NULL, 2310)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'MD-11', 'ef', 1, 7290)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'MD-11', 'ef', 2, 0.24)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'MD-11', 'ef', 3, 0.2)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'MD-11', 'fc', NULL, 2310)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'MD-80', 'ef', 1, 3180)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'MD-80', 'ef', 2, 0.19)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'MD-80', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'MD-80', 'fc', NULL, 1010)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'MD-90', 'ef', 1, 2760)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'MD-90', 'ef', 2, 0.01)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'MD-90', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'MD-90', 'fc', NULL, 870)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'TU-134', 'ef', 1, 2930)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'TU-134', 'ef', 2, 1.80)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'TU-134', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'TU-134', 'fc', NULL, 930)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'TU-154-M', 'ef', 1, 5960)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'TU-154-M', 'ef', 2, 1.32)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'TU-154-M', 'ef', 3, 0.2)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'TU-154-M', 'fc', NULL, 1890)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'TU-154-B', 'ef', 1, 7030)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'TU-154-B', 'ef', 2, 11.90)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'TU-154-B', 'ef', 3, 0.2)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Large Commercial Aircraft', 'TU-154-B', 'fc', NULL, 2230)";
            this.DbExecuteNonQuery(sql);

            //--

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'RJ-RJ85', 'ef', 1, 1910)";
            // The second group lists 10 types, 40 rows, in the same four-row layout.
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'RJ-RJ85', 'ef', 2, 0.13)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'RJ-RJ85', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'RJ-RJ85', 'fc', NULL, 600)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'BAE 146', 'ef', 1, 1800)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'BAE 146', 'ef', 2, 0.14)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'BAE 146', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'BAE 146', 'fc', NULL, 570)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'CRJ-100ER', 'ef', 1, 1060)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'CRJ-100ER', 'ef', 2, 0.06)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'CRJ-100ER', 'ef', 3, 0.03)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'CRJ-100ER', 'fc', NULL, 330)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'ERJ-145', 'ef', 1, 990)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'ERJ-145', 'ef', 2, 0.06)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'ERJ-145', 'ef', 3, 0.03)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'ERJ-145', 'fc', NULL, 310)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Fokker 100/70/28', 'ef', 1, 2390)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Fokker 100/70/28', 'ef', 2, 0.14)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Fokker 100/70/28', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Fokker 100/70/28', 'fc', NULL, 760)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'BAC111', 'ef', 1, 2520)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'BAC111', 'ef', 2, 0.15)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'BAC111', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'BAC111', 'fc', NULL, 800)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Dornier 328 Jet', 'ef', 1, 870)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Dornier 328 Jet', 'ef', 2, 0.06)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Dornier 328 Jet', 'ef', 3, 0.03)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Dornier 328 Jet', 'fc', NULL, 280)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Gulfstream IV', 'ef', 1, 2160)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Gulfstream IV', 'ef', 2, 0.14)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Gulfstream IV', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Gulfstream IV', 'fc', NULL, 680)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Gulfstream V', 'ef', 1, 1890)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Gulfstream V', 'ef', 2, 0.03)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Gulfstream V', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Gulfstream V', 'fc', NULL, 600)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Yak-42M', 'ef', 1, 2880)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Yak-42M', 'ef', 2, 0.25)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Yak-42M', 'ef', 3, 0.1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Regional Jets', 'Yak-42M', 'fc', NULL, 910)";
            this.DbExecuteNonQuery(sql);

            //--

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Jets', 'Cessna 525/560', 'ef', 1, 1070)";
            // The third group has a single type, 4 rows.
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Jets', 'Cessna 525/560', 'ef', 2, 0.33)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Jets', 'Cessna 525/560', 'ef', 3, 0.03)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Jets', 'Cessna 525/560', 'fc', NULL, 340)";
            this.DbExecuteNonQuery(sql);

            //--

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Turboprops', 'Beech King Air', 'ef', 1, 230)";
            // The last group has 3 types, 12 rows; across all four groups the table holds 52 types
            // and 208 rows.
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Turboprops', 'Beech King Air', 'ef', 2, 0.06)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Turboprops', 'Beech King Air', 'ef', 3, 0.01)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Turboprops', 'Beech King Air', 'fc', NULL, 70)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Turboprops', 'DHC8-100', 'ef', 1, 640)";
            this.DbExecuteNonQuery(sql);
            // This factor is stored as 0, not NULL, so a reader gets an explicit zero rather than
            // a missing value for this type and gas.
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Turboprops', 'DHC8-100', 'ef', 2, 0)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Turboprops', 'DHC8-100', 'ef', 3, 0.02)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Turboprops', 'DHC8-100', 'fc', NULL, 200)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Turboprops', 'ATR72-500', 'ef', 1, 620)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Turboprops', 'ATR72-500', 'ef', 2, 0.03)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Turboprops', 'ATR72-500', 'ef', 3, 0.02)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO cl_table_3_6_9 (aircraft_group, aircraft_type, ef_type, gas_id, ef_value) VALUES ('Turboprops', 'ATR72-500', 'fc', NULL, 200)";
            this.DbExecuteNonQuery(sql);

            //---

            sql = "CREATE TABLE worksheet_1A3a_t2 (";
            // One row per aircraft type and fuel, with lto stored as a whole number (LONG) and fc
            // as a DOUBLE. The per-gas values go to the _data table below, keyed on record_id and
            // gas_id. Both aircraft_type and fuel_id are required.
            sql += "record_id AUTOINCREMENT PRIMARY KEY,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "fuel_id SMALLINT NOT NULL,";
            sql += "aircraft_type TEXT(30) NOT NULL,";
            sql += "lto LONG NULL,";
            sql += "fc DOUBLE NULL,";
            sql += "documentation MEMO NULL,";
            sql += "a_nk TEXT(2) DEFAULT \"\")";
            this.DbExecuteNonQuery(sql);

            // The composite key allows one ef_value per gas for each record_id; with the three
            // gases registered for this sheet below, a record can have one row for each of them.
            // record_id has no autoincrement here, so the writer supplies it.
            sql = "CREATE TABLE worksheet_1A3a_t2_data (";
            sql += "record_id LONG NOT NULL,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "gas_id SMALLINT NOT NULL,";
            sql += "ef_value DOUBLE NULL,";
            sql += "e_nk TEXT(2) DEFAULT \"\",";
            sql += "CONSTRAINT PK PRIMARY KEY (record_id, gas_id))";
            this.DbExecuteNonQuery(sql);

            // Both 1.A.3.a.i and 1.A.3.a.ii get this sheet at ord 2 and tier 2, and
            // worksheet_1A3a_2_t2 takes ord 3 further down. No existing worksheet of these codes
            // is moved to tier 1 here; only their prilanix rows are, so their old registrations
            // stay at tier 0.
            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            sql += "VALUES('1.A.3.a.i', 'worksheet_1A3a_t2', 2, 12, 2)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            sql += "VALUES('1.A.3.a.ii', 'worksheet_1A3a_t2', 2, 12, 2)";
            this.DbExecuteNonQuery(sql);

            // Six gas rows in all: gases 1, 2 and 3 for each of the two codes, every one with
            // emission unit 12.
            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('1.A.3.a.i', 'worksheet_1A3a_t2', 1, 12)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('1.A.3.a.i', 'worksheet_1A3a_t2', 2, 12)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('1.A.3.a.i', 'worksheet_1A3a_t2', 3, 12)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('1.A.3.a.ii', 'worksheet_1A3a_t2', 1, 12)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('1.A.3.a.ii', 'worksheet_1A3a_t2', 2, 12)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('1.A.3.a.ii', 'worksheet_1A3a_t2', 3, 12)";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE prilanix SET tier_id = 1 WHERE ipcc_code='1.A.3.a.i'";
            this.DbExecuteNonQuery(sql);

            sql = "UPDATE prilanix SET tier_id = 1 WHERE ipcc_code='1.A.3.a.ii'";
            this.DbExecuteNonQuery(sql);

            // Each of the two codes is listed with tiers 1 and 2, four rows in total.
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('1.A.3.a.i', 1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('1.A.3.a.i', 2)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('1.A.3.a.ii', 1)";
            this.DbExecuteNonQuery(sql);
            sql = "INSERT INTO ipcc_tier_ass (ipcc_code, tier_id) VALUES ('1.A.3.a.ii', 2)";
            this.DbExecuteNonQuery(sql);

            // Two rows, for fuel_id 6 and 7, both for gas 1; a fuel id without a row here has no
            // default in this table.
            sql = "CREATE TABLE cl_table_3_6_4 (";
            sql += "ID AUTOINCREMENT PRIMARY KEY,";
            sql += "fuel_id SMALLINT NOT NULL,";
            sql += "gas_id SMALLINT NOT NULL,";
            sql += "ef_value DOUBLE NULL)";
            this.DbExecuteNonQuery(sql);

            // The value goes into ef_value like the other defaults; nothing here ties fuel_id to
            // another table.
            sql = "INSERT INTO cl_table_3_6_4 (fuel_id, gas_id, ef_value) VALUES (6, 1, 69300)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO cl_table_3_6_4 (fuel_id, gas_id, ef_value) VALUES (7, 1, 71500)";
            this.DbExecuteNonQuery(sql);

            // Fuel-based sheet: one row per fuel with a conversion factor and a consumption value,
            // with its per-gas data in the _data table below.
            sql = "CREATE TABLE worksheet_1A3a_2_t2 (";
            sql += "record_id AUTOINCREMENT PRIMARY KEY,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "fuel_id SMALLINT NOT NULL,";
            sql += "conv_factor DOUBLE NULL,";
            sql += "consumption DOUBLE NULL,";
            sql += "documentation MEMO NULL,";
            sql += "a_nk TEXT(2) DEFAULT \"\")";
            this.DbExecuteNonQuery(sql);

            // Keyed on (record_id, gas_id), like worksheet_1A3a_t2_data. fuel_id is stored but is
            // not part of the key, so two rows for the same record and gas that differ only in
            // fuel would collide.
            sql = "CREATE TABLE worksheet_1A3a_2_t2_data (";
            sql += "record_id LONG NOT NULL,";
            sql += "inventory_id INTEGER NOT NULL,";
            sql += "ipcc_code TEXT(15) NOT NULL,";
            sql += "fuel_id SMALLINT NOT NULL,";
            sql += "gas_id SMALLINT NOT NULL,";
            sql += "ef_value DOUBLE NULL,";
            sql += "e_nk TEXT(2) DEFAULT \"\",";
            sql += "CONSTRAINT PK PRIMARY KEY (record_id, gas_id))";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            // Ord 3 follows worksheet_1A3a_t2's ord 2 for both codes; no new sheet of these codes
            // takes ord 1 in this script.
            sql += "VALUES('1.A.3.a.i', 'worksheet_1A3a_2_t2', 3, 12, 2)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) ";
            sql += "VALUES('1.A.3.a.ii', 'worksheet_1A3a_2_t2', 3, 12, 2)";
            this.DbExecuteNonQuery(sql);

            // The same six gas rows as for worksheet_1A3a_t2, now for this sheet.
            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('1.A.3.a.i', 'worksheet_1A3a_2_t2', 1, 12)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('1.A.3.a.i', 'worksheet_1A3a_2_t2', 2, 12)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('1.A.3.a.i', 'worksheet_1A3a_2_t2', 3, 12)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('1.A.3.a.ii', 'worksheet_1A3a_2_t2', 1, 12)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('1.A.3.a.ii', 'worksheet_1A3a_2_t2', 2, 12)";
            this.DbExecuteNonQuery(sql);

            sql = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) ";
            sql += "VALUES ('1.A.3.a.ii', 'worksheet_1A3a_2_t2', 3, 12)";
            this.DbExecuteNonQuery(sql);

            //--

            sql = "UPDATE db_properties SET db_version = '2.50'";
            // Runs last, so the stored version reads 2.50 only after every earlier statement in
            // this method has been sent. The UPDATE has no WHERE clause and sets the column on
            // every row of db_properties.
            this.DbExecuteNonQuery(sql);
        }

        /// <summary>
        /// Formats the text that Program.Translator returns for id 1732 with the fixed suffix
        /// "(2.17 -&gt; 2.50)"; nothing in the suffix is read from the database.
        /// </summary>
        public override string Description { get { return string.Format("{0} (2.17 -> 2.50)", Program.Translator.getTextByID(1732)); } }
        /// <summary>
        /// A constant, not counted at run time. The loops in execute walk fixed lists of 2, 8 and 3
        /// items, so on a full run the number of DbExecuteNonQuery calls does not depend on the
        /// data either. Adding or removing a statement leaves this value unchanged unless it is
        /// edited too.
        /// </summary>
        public override int OperationCount { get { return 514; } }
    }
}
