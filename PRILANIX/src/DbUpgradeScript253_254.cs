/*
 * Upgrades the database from 2.53 to 2.54. It sets tier 1 on two reduction worksheet links, prunes
 * some 2C3 tier 2 rows, rebuilds worksheet_2E4_t2 with a required plant column, links gas 1 to
 * 1.B.1.a.i.4, and writes the version stamp.
 */
using System.Data.Common;

namespace PRILANIX
{
    public class DbUpgradeScript253_254 : ADbUpgradeScript
    {
        #region Construtores

        public DbUpgradeScript253_254(DbCommand command, IDbUpgradeListener listener)
            : base(command, listener)
        {
        }

        #endregion //Construtores

        #region MÈtodos Protegidos

        protected override void execute()
        {
            string sSQL = string.Empty;

            sSQL = "UPDATE ipcc_worksheet_ass SET tier_id=1 WHERE ipcc_code='2.B.9.a' AND worksheet='worksheet_reduction'";
            DbExecuteNonQuery(sSQL);       
               
            // Deletes HSS and VSS rows only for inventories whose 2.C.3 calculation type on
            // worksheet_2C3_t2 is 14. Other inventories keep those rows.
            sSQL = "DELETE FROM worksheet_2C3_t2 WHERE technology IN ('HSS', 'VSS') AND inventory_id IN ";
            sSQL += "(SELECT inventory_id FROM worksheet_calculation_type WHERE ipcc_code='2.C.3' AND worksheet='worksheet_2C3_t2' AND calculation_type_id=14)";
            DbExecuteNonQuery(sSQL);     
                 
            sSQL = "UPDATE ipcc_worksheet_ass SET tier_id=1 WHERE ipcc_code='2.G.1.c' AND worksheet='worksheet_reduction'";
            DbExecuteNonQuery(sSQL);       
               
            // The table is emptied first, so adding plant as NOT NULL with no default meets no
            // existing row lacking a value. All earlier 2E4 tier 2 data is lost.
            sSQL = "DELETE FROM worksheet_2E4_t2";
            DbExecuteNonQuery(sSQL);

            sSQL = "ALTER TABLE worksheet_2E4_t2 ADD COLUMN plant TEXT(60) NOT NULL";
            DbExecuteNonQuery(sSQL);

            sSQL = "INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ";
            sSQL += "('1.B.1.a.i.4', 'worksheet_1B1_2', 1, 40)";
            DbExecuteNonQuery(sSQL);

            sSQL = "UPDATE db_properties SET db_version = '2.54'";
            DbExecuteNonQuery(sSQL);
        }

        public override string Description
        {
            get { return string.Format("{0} (2.53 -> 2.54)", Program.Translator.getTextByID(1732)); }
        }

        public override int OperationCount
        {
            get { return 7; }
        }

        #endregion //MÈtodos Protegidos
    }
}
