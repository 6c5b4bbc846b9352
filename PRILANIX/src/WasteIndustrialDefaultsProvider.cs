using System;
using System.Linq;
using System.Data;

namespace PRILANIX
{
    public class WasteIndustrialDefaultsProvider : IWasteIndustrialDefaultsProvider
    {
        SharedItems ShrItems { get; set; }
        ICommandFactory CmdFactory { get; set; }
        CommandExecutor CmdExecutor { get; set; }

        /// <summary>
        /// Dependencies come from the shared singletons, so every instance uses the same connection
        /// and current country.
        /// </summary>
        public WasteIndustrialDefaultsProvider()
        {
            this.ShrItems = SharedItems.Instance;
            this.CmdFactory = DatabaseManager.Instance.CommandFactory;
            this.CmdExecutor = DatabaseManager.Instance.CommandExecutor;
        }

        /// <summary>
        /// Verifies if there are default data for a specified country
        /// </summary>
        /// <param name="country">The country to check the existence of default data</param>
        /// <returns>True if exists, False if not</returns>
        public bool ExistsDefaultData(Country country)
        {
            var cmd = CmdFactory.getDbCommand();

            // Query to see if there are records on the table
            string sql = "";
            // Single quotes in the code are doubled to keep the literal intact; a null code
            // becomes an empty string, so the query still runs and counts rows with an empty code.
            sql = @"SELECT COUNT(*) FROM worksheet_4A_industrial_base WHERE country_code = '" + (country.Code ?? "").Replace("'", "''") + @"'";

            cmd.CommandText = sql;

            // The scalar is converted rather than cast because the provider may return COUNT(*) as
            // a type other than Int32.
            return Convert.ToInt32(CmdExecutor.executeScalar(cmd)) != 0;
        }

        /// <summary>
        /// Adds the default data to the specified country 
        /// </summary>
        /// <param name="country">Country to add the default data</param>
        public void AddDefaults(Country country)
        {
            var cmd = CmdFactory.getDbCommand();
            string sql = "";

            // Insert the base record
            sql = string.Format(
            @"INSERT INTO worksheet_4A_industrial_base (country_code, gdp, waste_gen_rate, perc_to_swds) VALUES (");

            sql = sql + Utilities.FormatStringToQueryValue(country.Code, "") + ", ";
            // The three values start as NULL, so a freshly added country has a record but no
            // figures until SaveChanges writes them.
            sql = sql + @"NULL, NULL, NULL)";

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Saves all updates made to the waste industrial defaults
        /// </summary>
        public void SaveChanges(System.Data.DataRow row)
        {
            var cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            // Update the table
            sql = @"UPDATE worksheet_4A_industrial_base SET ";
            sql = sql + @"gdp = " + Utilities.FormatNumberToQueryValue(row["gdp"]) + ", ";
            sql = sql + @"waste_gen_rate = " + Utilities.FormatNumberToQueryValue(row["waste_gen_rate"]) + ", ";
            sql = sql + @"perc_to_swds = " + Utilities.FormatNumberToQueryValue(row["perc_to_swds"]) + " ";
            // The target country comes from the shared current selection, not from the row, so the
            // row is always written to whichever country is selected at save time.
            sql = sql + @"WHERE country_code = " + Utilities.FormatStringToQueryValue(ShrItems.Country.Code, "") + " ";
            cmd.CommandText = sql;

            // When the UPDATE touches no row (no record yet for the current country), the same
            // values are inserted instead, so saving works whether or not AddDefaults ran first.
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                sql = string.Format(
                @"INSERT INTO worksheet_4A_industrial_base 
                                            (country_code, gdp, waste_gen_rate, perc_to_swds) VALUES (");

                sql = sql + Utilities.FormatStringToQueryValue(ShrItems.Country.Code, "") + ", ";
                sql = sql + Utilities.FormatNumberToQueryValue(row["gdp"]) + ", ";
                sql = sql + Utilities.FormatNumberToQueryValue(row["waste_gen_rate"]) + ", ";
                sql = sql + Utilities.FormatNumberToQueryValue(row["perc_to_swds"]) + ") ";

                cmd.CommandText = sql;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Gets the waste industrial defaults from the database
        /// </summary>
        /// <param name="countryCode">The code of the selected country</param>
        /// <param name="row">Row to get the settings</param>
        public void FillWasteIndustrialDefaults(string countryCode, DataRow row)
        {
            var cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = string.Format(
            @"SELECT country_code, gdp, waste_gen_rate, perc_to_swds
                                      FROM worksheet_4A_industrial_base
                                      WHERE country_code = '{0}'", (countryCode ?? "").Replace("'", "''"));
                                      
            cmd.CommandText = sql;

            // The callback runs once per matching record; with several rows for one code the last
            // one wins, and with none the row keeps its previous values.
            CmdExecutor.executeReader(cmd, (IDataRecord data) =>
                {
                    row["gdp"] = data["gdp"];
                    row["perc_to_swds"] = data["perc_to_swds"];
                    row["waste_gen_rate"] = data["waste_gen_rate"];
                });
        }

    }
}
