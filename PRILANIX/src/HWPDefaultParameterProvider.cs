/*
 * Reads default harvested wood product settings from two lookup tables, using the command factory
 * and executor held by DatabaseManager. Each public method builds a fresh command, runs a fixed
 * SELECT and fills its results inside the row callback passed to executeReader. Growth rates
 * become one object per row, while the rows of the defaults table are folded into a single object
 * by matching each row's key.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace PRILANIX
{
    public class HWPDefaultParameterProvider : IHWPDefaultParameterProvider
    {
        #region Private properties

        private SharedItems ShrItems { get; set; }
        private ICommandFactory CmdFactory { get; set; }
        private CommandExecutor CmdExecutor { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// The factory and executor are read from DatabaseManager.Instance here, so DatabaseManager
        /// must be set up before this provider is constructed.
        /// </summary>
        public HWPDefaultParameterProvider()
        {
            ShrItems = SharedItems.Instance;
            CmdFactory = DatabaseManager.Instance.CommandFactory;
            CmdExecutor = DatabaseManager.Instance.CommandExecutor;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Get a list of default growth rates
        /// </summary>
        /// <returns>HWPGrowthRate objects list</returns>
        public IEnumerable<HWPGrowthRate> GetHwpGrowthRates()
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();

            string query = string.Empty;
            query = "SELECT ID, region_id, subregion, country_code, default_value FROM hwp_growth_rate";

            dbCommand.CommandText = query;

            HWPGrowthRate subRegion = null;

            IList<HWPGrowthRate> rates = new List<HWPGrowthRate>();

            // Each row handed to the callback is appended to rates, so an empty table yields an
            // empty list, not null.
            CmdExecutor.executeReader(dbCommand, rd =>
            {
                // Only region_id and country_code have NULL fallbacks, to -1 and an empty string.
                // ID, subregion and default_value are cast directly, so each must hold a non-null
                // int, string or double, or the cast throws.
                subRegion = new HWPGrowthRate()
                {
                    Id = (int)rd["ID"],
                    RegionId = rd["region_id"] == DBNull.Value ? -1 : (int)rd["region_id"],
                    SubregionName = (string)rd["subregion"],
                    CountryCode = rd["country_code"] == DBNull.Value ? "" : (string)rd["country_code"],
                    DefaultValue = (double)rd["default_value"]
                };

                rates.Add(subRegion);
            });

            return rates;
        }

        /// <summary>
        /// Get default HWP parameters
        /// </summary>
        /// <returns>HWPDefaults object containing default HWP parameters</returns>
        public HWPDefaults GetDefaultHWPParameters()
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();

            string query = string.Empty;
            query = "SELECT [key], default_value FROM hwp_defaults";

            dbCommand.CommandText = query;

            HWPDefaults hwpDefaults = new HWPDefaults();

            // Keys are compared case-sensitively. Unknown keys are ignored, and a duplicated key
            // keeps the later row's value. For example, the row ("SWP_HL", 35) sets
            // SolidWoodProductsHalfLife to 35.0. A property whose key has no row keeps whatever
            // HWPDefaults initializes it to.
            CmdExecutor.executeReader(dbCommand, rd =>
            {
                switch ((string)rd["key"])
                {
                    case "START_YEAR":
                        // Convert.ToInt16 throws OverflowException for a stored year outside
                        // -32768 to 32767.
                        hwpDefaults.StartingYear = Convert.ToInt16(rd["default_value"]);
                        break;
                    case "SWP_HL":
                        hwpDefaults.SolidWoodProductsHalfLife = Convert.ToDouble(rd["default_value"]);
                        break;
                    case "PP_HL":
                        hwpDefaults.PaperProductsHalfLife = Convert.ToDouble(rd["default_value"]);
                        break;
                    case "CF_SAWN":
                        hwpDefaults.CFSawnwood = Convert.ToDouble(rd["default_value"]);
                        break;
                    case "CF_WBP":
                        hwpDefaults.CFWoodBasedPanels = Convert.ToDouble(rd["default_value"]);
                        break;
                    case "CF_PP":
                        hwpDefaults.CFPaperProducts = Convert.ToDouble(rd["default_value"]);
                        break;
                    case "CF_CHCOAL":
                        hwpDefaults.CFCharcoal = Convert.ToDouble(rd["default_value"]);
                        break;
                    case "CF_BARK":
                        hwpDefaults.CFBark = Convert.ToDouble(rd["default_value"]);
                        break;
                    case "APPROACH":
                        hwpDefaults.Approach = Convert.ToInt32(rd["default_value"]);
                        break;
                    default:
                        break;
                }
            });

            return hwpDefaults;
        }

        #endregion
    }
}
