/*
 * Stores and loads per-country harvested wood product parameters in hwp_parameters, where rows are
 * keyed by country code. SaveChanges tries an UPDATE first. When no row was affected, it reuses
 * the same command for an INSERT, so one call either edits or creates the country's row, and it
 * then resets the ws3D1_Results internal data table. GetHWPParameters reads that row back into a
 * new HWPParameters object and marks the object as loaded only when a row was returned.
 */
using System.Data.Common;

namespace PRILANIX
{
    public class HWPParameterProvider : IHWPParameterProvider, IHWPParameterReader
    {
        #region Private properties

        private SharedItems ShrItems { get; set; }
        private ICommandFactory CmdFactory { get; set; }
        private CommandExecutor CmdExecutor { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Takes the same DatabaseManager singletons as the defaults provider, so DatabaseManager
        /// must be ready first.
        /// </summary>
        public HWPParameterProvider()
        {
            ShrItems = SharedItems.Instance;
            CmdFactory = DatabaseManager.Instance.CommandFactory;
            CmdExecutor = DatabaseManager.Instance.CommandExecutor;
        }

        #endregion

        #region Public methods

        public void SaveChanges(HWPParameters hwpParams)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();

            // The country code is the only bound parameter, and a null code is matched and stored
            // as an empty string. The parameter is attached once and stays on the command for the
            // INSERT below.
            DbParameter countryParam = dbCommand.CreateParameter();
            countryParam.ParameterName = "@countryCode";
            countryParam.Value = hwpParams.CountryCode ?? string.Empty;
            dbCommand.Parameters.Add(countryParam);

            string query = string.Empty;
            query = "UPDATE hwp_parameters SET ";
            // All other values are written into the SQL text itself. Numbers pass through
            // Utilities.FormatNumberToQueryValue, while StartingYear and the boolean use ToString,
            // so the flag appears as True or False in the statement.
            query += "start_year = " + hwpParams.StartingYear.ToString() + ", ";
            query += "swp_half_life = " + Utilities.FormatNumberToQueryValue(hwpParams.SolidWoodProductsHalfLife) + ", ";
            query += "pp_half_life = " + Utilities.FormatNumberToQueryValue(hwpParams.PaperProductsHalfLife) + ", ";
            query += "cf_sawnwood = " + Utilities.FormatNumberToQueryValue(hwpParams.CFSawnwood) + ", ";
            query += "cf_wbp = " + Utilities.FormatNumberToQueryValue(hwpParams.CFWoodBasedPanels) + ", ";
            query += "cf_pp = " + Utilities.FormatNumberToQueryValue(hwpParams.CFPaperProcucts) + ", ";
            query += "cf_charcoal = " + Utilities.FormatNumberToQueryValue(hwpParams.CFCharcoal) + ", ";
            query += "cf_bark = " + Utilities.FormatNumberToQueryValue(hwpParams.CFBark) + ", ";
            query += "include_oir = " + hwpParams.IncludeOtherIndustrialRoundwood.ToString() + ", ";
            query += "hwp_growth_rate = " + Utilities.FormatNumberToQueryValue(hwpParams.EstimatedHWPGrowthRate) + ", ";
            query += "approach = " + Utilities.FormatNumberToQueryValue(hwpParams.Approach) + " ";
            query += "WHERE ";
            query += "country_code = @countryCode";

            dbCommand.CommandText = query;
            // An affected count of 0 means the country has no row yet, so the INSERT creates one.
            // Any other count means the update already applied.
            int cnt = CmdExecutor.executeNonQuery(dbCommand);
            if (cnt == 0)
            {
                // The column list must stay in the same order as the VALUES built below.
                query = "INSERT INTO hwp_parameters (country_code, start_year, swp_half_life, pp_half_life, ";
                query += "cf_sawnwood, cf_wbp, cf_pp, cf_charcoal, cf_bark, include_oir, hwp_growth_rate, approach) VALUES (";
                query += "@countryCode, ";
                query += hwpParams.StartingYear.ToString() + ", ";
                query += Utilities.FormatNumberToQueryValue(hwpParams.SolidWoodProductsHalfLife) + ", ";
                query += Utilities.FormatNumberToQueryValue(hwpParams.PaperProductsHalfLife) + ", ";
                query += Utilities.FormatNumberToQueryValue(hwpParams.CFSawnwood) + ", ";
                query += Utilities.FormatNumberToQueryValue(hwpParams.CFWoodBasedPanels) + ", ";
                query += Utilities.FormatNumberToQueryValue(hwpParams.CFPaperProcucts) + ", ";
                query += Utilities.FormatNumberToQueryValue(hwpParams.CFCharcoal) + ", ";
                query += Utilities.FormatNumberToQueryValue(hwpParams.CFBark) + ", ";
                query += hwpParams.IncludeOtherIndustrialRoundwood.ToString() + ", ";
                query += Utilities.FormatNumberToQueryValue(hwpParams.EstimatedHWPGrowthRate) + ", ";
                query += Utilities.FormatNumberToQueryValue(hwpParams.Approach) + ")";

                dbCommand.CommandText = query;
                CmdExecutor.executeNonQuery(dbCommand);
            }

            // This runs after either branch, so every completed save resets this table.
            ws3D1_Results.ResetInternalDataTable();
        }

        public HWPParameters GetHWPParameters(string countryCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();

            string query = string.Empty;
            query = "SELECT start_year, swp_half_life, pp_half_life, cf_sawnwood, cf_wbp, cf_pp, cf_charcoal, ";
            query += "cf_bark, include_oir, hwp_growth_rate, approach ";
            query += "FROM hwp_parameters WHERE ";
            query += "country_code = @countryCode";

            dbCommand.CommandText = query;

            DbParameter countryParam = dbCommand.CreateParameter();
            countryParam.ParameterName = "@countryCode";
            // Null is matched as an empty string, but the returned CountryCode keeps the caller's
            // original value, null included.
            countryParam.Value = countryCode ?? string.Empty;
            dbCommand.Parameters.Add(countryParam);

            HWPParameters hwpParams = new HWPParameters();
            hwpParams.CountryCode = countryCode;

            // Each cast needs the exact column type: short for start_year, bool for include_oir,
            // int for approach and double for the rest. A NULL in any of these columns makes its
            // cast throw.
            CmdExecutor.executeReader(dbCommand, rd =>
            {
                hwpParams.StartingYear = (short)rd["start_year"];
                hwpParams.SolidWoodProductsHalfLife = (double)rd["swp_half_life"];
                hwpParams.PaperProductsHalfLife = (double)rd["pp_half_life"];
                hwpParams.CFSawnwood = (double)rd["cf_sawnwood"];
                hwpParams.CFWoodBasedPanels = (double)rd["cf_wbp"];
                hwpParams.CFPaperProcucts = (double)rd["cf_pp"];
                hwpParams.CFCharcoal = (double)rd["cf_charcoal"];
                hwpParams.CFBark = (double)rd["cf_bark"];
                hwpParams.IncludeOtherIndustrialRoundwood = (bool)rd["include_oir"];
                hwpParams.EstimatedHWPGrowthRate = (double)rd["hwp_growth_rate"];
                hwpParams.Approach = (int)rd["approach"];
                // Loaded is set only here. When no row matches, only CountryCode has been assigned
                // by this method, so callers can use Loaded to tell a missing record from a stored
                // one.
                hwpParams.Loaded = true;
            });

            return hwpParams;
        }

        #endregion
    }
}
