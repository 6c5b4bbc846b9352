/*
 * Reads default municipal-solid-waste code lists and maintains one per-country row in
 * worksheet_4A_msw_base. The list getters map the code-list tables into model objects.
 * AddDefaultsByCodeLists assembles a WasteMSWDefaults from the region's composition and its
 * country- or region-level percentage and per-capita values, then writes it through SaveChanges.
 * SaveChanges updates the country's row and inserts one when the update touches nothing.
 * GetWasteMSWDefaults and FillWasteMSWDefaults read that row back into a model or a DataRow. All
 * SQL is built as text, with string values passed through escapeSqlString or the Utilities
 * formatting helpers.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using System.Data;
using Spirit.TranslationManager;
using System.Windows.Forms;

namespace PRILANIX
{
    public class WasteMSWDefaultsProvider: IWasteMSWDefaultsProvider
    {
        #region Properties
        private SharedItems ShrItems { get; set; }
        private ICommandFactory CmdFactory { get; set; }
        private CommandExecutor CmdExecutor { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Captures the command factory and executor from DatabaseManager.Instance once; every
        /// method asks the factory for a fresh command.
        /// </summary>
        public WasteMSWDefaultsProvider()
        {
            this.ShrItems = SharedItems.Instance;
            this.CmdFactory = DatabaseManager.Instance.CommandFactory;
            this.CmdExecutor = DatabaseManager.Instance.CommandExecutor;
        }
        #endregion
        #region Methods

        /// <summary>
        /// Returns every row; each column is read through a Utilities converter with 0 or an empty
        /// string passed as the default argument.
        /// </summary>
        public IEnumerable<MSWDisposedToSWDS> GetMswDisposedToSWDS()
        {
            var cmd = CmdFactory.getDbCommand();
            var commandText = string.Empty;

            commandText = "SELECT id , subregion_id, country_code, default_value ";
            commandText += "FROM wcl_msw_disposed_to_swds ";

            cmd.CommandText = commandText;
            MSWDisposedToSWDS msw = null;
            IList<MSWDisposedToSWDS> list = new List<MSWDisposedToSWDS>();

            CmdExecutor.executeReader(
                cmd,
                delegate(IDataRecord data)
                {
                    msw = new MSWDisposedToSWDS()
                    {
                        Id = Utilities.Convert2Int32OrDefault(data["id"], 0),
                        SubregionId = Utilities.Convert2Int32OrDefault(data["subregion_id"], 0),
                        CountryCode = Utilities.Convert2StringOrDefault(data["country_code"], string.Empty),
                        DefaultValue = Utilities.Convert2DoubleOrDefault(data["default_value"], 0)
                    };

                    list.Add(msw);
                }
                );

            return list;
        }

        /// <summary>
        /// Same mapping as GetMswDisposedToSWDS, applied to the per-capita table.
        /// </summary>
        public IEnumerable<MSWWastePerCapita> GetMswWastePerCapita()
        {
            var cmd = CmdFactory.getDbCommand();
            var commandText = string.Empty;

            commandText = "SELECT id , subregion_id, country_code, default_value ";
            commandText += "FROM wcl_msw_waste_per_capita";

            cmd.CommandText = commandText;
            MSWWastePerCapita msw = null;
            IList<MSWWastePerCapita> list = new List<MSWWastePerCapita>();

            CmdExecutor.executeReader(
                cmd,
                delegate(IDataRecord data)
                {
                    msw = new MSWWastePerCapita()
                    {
                        Id =  Utilities.Convert2Int32OrDefault(data["id"], 0),
                        SubregionId = Utilities.Convert2Int32OrDefault(data["subregion_id"], 0),
                        CountryCode = Utilities.Convert2StringOrDefault(data["country_code"], string.Empty),
                        DefaultValue = Utilities.Convert2DoubleOrDefault(data["default_value"], 0)
                    };

                    list.Add(msw);
                }
                );

            return list;
        }

        /// <summary>
        /// Returns compositions in which the value of component 11 is recomputed as the remainder
        /// to 100 of the components numbered below 7 in the same subregion.
        /// </summary>
        public IEnumerable<MSWComposition> GetMswCompositions()
        {
            var cmd = CmdFactory.getDbCommand();
            var commandText = string.Empty;

            commandText = "SELECT id , subregion_id, component_id, default_value ";
            // The ORDER BY is what makes the running sum work: within each subregion the lower
            // components are read before component 11, which closes the group.
            commandText += "FROM wcl_msw_composition ORDER BY subregion_id, component_id";

            cmd.CommandText = commandText;
            MSWComposition msw = null;
            IList<MSWComposition> list = new List<MSWComposition>();

            // Captured by the callback and carried from record to record; a subregion with no
            // component-11 row never resets it, so its total flows into the next subregion.
            double sum = 0;
            CmdExecutor.executeReader(
                cmd,
                delegate(IDataRecord data)
                {
                    double value = Utilities.Convert2DoubleOrDefault(data["default_value"], 0);
                    int component = Utilities.Convert2Int32OrDefault(data["component_id"], 0);
                    // Example: components 1 to 6 with 30, 20, 10, 5, 5 and 0 sum to 70, so
                    // component 11 gets 100 - 70 = 30 whatever its stored value, and the sum
                    // restarts at 0.
                    if(component == 11)
                    {
                        value = 100 - sum;
                        sum = 0;
                    }
                    else if(component < 7)
                    {
                        sum += value;
                    }

                    msw = new MSWComposition()
                    {
                        Id = Utilities.Convert2Int32OrDefault(data["id"], 0),
                        SubregionId = Utilities.Convert2Int32OrDefault(data["subregion_id"], 0),
                        ComponentId = component,
                        DefaultValue = value
                    };

                    list.Add(msw);
                }
                );

            return list;
        }

        /// <summary>
        /// Returns true when at least one worksheet row exists for the country's code; no row gives
        /// COUNT 0 and false.
        /// </summary>
        public Boolean ExistsDefaultData(Country country)
        {
            var cmd = CmdFactory.getDbCommand();
            var commandText = "";
            Boolean existsDefaultData = false;

            // escapeSqlString keeps a code containing an apostrophe inside the literal; a null
            // code becomes empty and matches rows with an empty code.
            commandText = "SELECT COUNT(*) FROM worksheet_4A_msw_base WHERE country_code = '" + escapeSqlString(country.Code) + "'";

            cmd.CommandText = commandText;

            existsDefaultData = Convert.ToInt32(CmdExecutor.executeScalar(cmd)) == 0 ? false : true;
            
            return existsDefaultData;
        }

        /// <summary>
        /// Inserts a placeholder row holding only the country code, with every other column NULL;
        /// no existence check is made, so a repeated call adds another row unless the table forbids
        /// it.
        /// </summary>
        public void AddDefaults(Country country)
        {
            var cmd = CmdFactory.getDbCommand();
            var commandText = "";

            commandText = string.Format(@"INSERT INTO worksheet_4A_msw_base (country_code, population, waste_per_capita, perc_to_swds, 
                                            food, garden, paper, wood, textile, nappies, other) VALUES (");
            commandText += Utilities.FormatStringToQueryValue(country.Code, "") + ", ";
            commandText += "NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL)";

            cmd.CommandText = commandText;

            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Builds the country's defaults in three queries on one reused command (composition,
        /// disposed share, per-capita amount) and then persists them through SaveChanges.
        /// </summary>
        public void AddDefaultsByCodeLists(Country country)
        {
            var cmd = CmdFactory.getDbCommand();
            var commandText = "";

            // TOP 1 with no ORDER BY leaves the chosen subregion up to the database; the region id
            // is formatted straight into the text as a number.
            commandText = string.Format(@"SELECT DISTINCT a.component_id, a.default_value
                                      FROM wcl_msw_composition a
                                      WHERE a.subregion_id IN
                                      (
                                        SELECT TOP 1 id
                                        FROM wass_region_subregion 
                                        WHERE region_id = {0}
                                      )", country.Region.Id);

            cmd.CommandText = commandText;

            object value = null;
            var defValue = new WasteMSWDefaults();
            defValue.CountryCode = country.Code;
            CmdExecutor.executeReader(
                cmd,
                delegate(IDataRecord data)
                {
                    // Each composition record sets at most one field of defValue; later records
                    // for the same component overwrite earlier ones.
                    data2WasteMSW(data, defValue);
                }
                );

            // Get default percentage disposed to swds registered for country
            commandText = string.Format(@"SELECT a.default_value
                                      FROM (wcl_msw_disposed_to_swds a INNER JOIN wass_region_subregion b ON a.subregion_id = b.id)
                                      WHERE b.region_id = {0} 
                                        AND a.country_code = '{1}'", country.Region.Id, escapeSqlString(country.Code));

            cmd.CommandText = commandText;
            value = CmdExecutor.executeScalar(cmd);
            // executeScalar is checked for both null and DBNull so that either a missing row or a
            // NULL value triggers the fallback query.
            if (value == DBNull.Value || value == null) // If is null get default percentage disposed to swds for region
            {
                commandText = string.Format(@"SELECT a.default_value
                                          FROM (wcl_msw_disposed_to_swds a INNER JOIN wass_region_subregion b ON a.subregion_id = b.id)
                                          WHERE b.region_id = {0} 
                                            AND a.country_code = '{1}'", country.Region.Id, string.Empty);

                cmd.CommandText = commandText;
                value = CmdExecutor.executeScalar(cmd);
            }

            defValue.PercentageToSWDS = Convert.ToDouble(value);

            // Get default waste per capita registered for country
            commandText = string.Format(@"SELECT a.default_value
                                      FROM (wcl_msw_waste_per_capita a INNER JOIN wass_region_subregion b ON a.subregion_id = b.id)
                                      WHERE b.region_id = {0} 
                                        AND a.country_code = '{1}'", country.Region.Id, escapeSqlString(country.Code));

            cmd.CommandText = commandText;
            value = CmdExecutor.executeScalar(cmd);
            if (value == DBNull.Value || value == null) // If is null get default waste per capita default for region
            {
                commandText = string.Format(@"SELECT a.default_value
                                          FROM (wcl_msw_waste_per_capita a INNER JOIN wass_region_subregion b ON a.subregion_id = b.id)
                                          WHERE b.region_id = {0} 
                                            AND a.country_code = '{1}'", country.Region.Id, string.Empty);

                cmd.CommandText = commandText;
                value = CmdExecutor.executeScalar(cmd);
            }

            // Same conversion rules as PercentageToSWDS above.
            defValue.WastePerCapita = Convert.ToDouble(value);

            // Population is not set here, so SaveChanges writes whatever value the new
            // WasteMSWDefaults holds by default.
            SaveChanges(defValue);
        }

        /// <summary>
        /// Copies one composition record into the matching WasteMSWDefaults field; components with
        /// no worksheet column are dropped.
        /// </summary>
        private void data2WasteMSW(IDataRecord data, WasteMSWDefaults waste)
        {
            WasteComponents component = (WasteComponents)Convert.ToInt32(data["component_id"]);
            double defValue = Convert.ToDouble(data["default_value"]);

            switch(component)
            {
                case WasteComponents.Paper:
                    waste.Paper = defValue;
                    break;
                case WasteComponents.Textiles:
                    waste.Textile = defValue;
                    break;
                case WasteComponents.FoodWaste:
                    waste.Food = defValue;
                    break;
                case WasteComponents.Wood:
                    waste.Wood = defValue;
                    break;
                case WasteComponents.GardenWaste:
                    waste.Garden = defValue;
                    break;
                case WasteComponents.Nappies:
                    waste.Nappies = defValue;
                    break;
                // The worksheet row has no columns for these components, so their values are
                // discarded; ids outside the enum's named members also fall through untouched.
                case WasteComponents.RubberAndLeather:
                case WasteComponents.Plastic:
                case WasteComponents.Metal:
                case WasteComponents.Glass:
                    break;
                case WasteComponents.Other:                
                    waste.Other = defValue;
                    break;
            }
        }

        /// <summary>
        /// Upsert keyed on CountryCode: the UPDATE sets all ten value columns, and only when it
        /// changes no row is a full row inserted.
        /// </summary>
        public void SaveChanges(WasteMSWDefaults wasteDefaults)
        {
            var cmd = CmdFactory.getDbCommand();
            var commandText = string.Empty;

            commandText = "UPDATE worksheet_4A_msw_base SET ";
            commandText += "population = " + Utilities.FormatNumberToQueryValue(wasteDefaults.Population) + ", ";
            commandText += "waste_per_capita = " + Utilities.FormatNumberToQueryValue(wasteDefaults.WastePerCapita) + ", ";
            commandText += "perc_to_swds = " + Utilities.FormatNumberToQueryValue(wasteDefaults.PercentageToSWDS) + ", ";
            commandText += "food = " +  Utilities.FormatNumberToQueryValue(wasteDefaults.Food) + ", ";
            commandText += "garden = " + Utilities.FormatNumberToQueryValue(wasteDefaults.Garden) + ", ";
            commandText += "paper = " + Utilities.FormatNumberToQueryValue(wasteDefaults.Paper) + ", ";
            commandText += "wood = " + Utilities.FormatNumberToQueryValue(wasteDefaults.Wood) + ", ";
            commandText += "textile = " + Utilities.FormatNumberToQueryValue(wasteDefaults.Textile) + ", ";
            commandText += "nappies = " + Utilities.FormatNumberToQueryValue(wasteDefaults.Nappies) + ", ";
            commandText += "other = " + Utilities.FormatNumberToQueryValue(wasteDefaults.Other) + " ";
            commandText += "WHERE country_code = " + Utilities.FormatStringToQueryValue(wasteDefaults.CountryCode, "") + " ";

            cmd.CommandText = commandText;

            // executeNonQuery's result is treated as the count of affected rows; 0 means no row
            // exists yet for this country. If several rows share the code, all of them are
            // updated.
            if(CmdExecutor.executeNonQuery(cmd) == 0)
            {
                commandText = string.Format(@"INSERT INTO worksheet_4A_msw_base 
                                            (country_code, population, waste_per_capita, perc_to_swds, food, garden, paper, wood, 
                                             textile, nappies, other) VALUES (");
                commandText += Utilities.FormatStringToQueryValue(wasteDefaults.CountryCode, "") + ", ";
                commandText += Utilities.FormatNumberToQueryValue(wasteDefaults.Population) + ", ";
                commandText += Utilities.FormatNumberToQueryValue(wasteDefaults.WastePerCapita) + ", ";
                commandText += Utilities.FormatNumberToQueryValue(wasteDefaults.PercentageToSWDS) + ", ";
                commandText += Utilities.FormatNumberToQueryValue(wasteDefaults.Food) + ", ";
                commandText += Utilities.FormatNumberToQueryValue(wasteDefaults.Garden) + ", ";
                commandText += Utilities.FormatNumberToQueryValue(wasteDefaults.Paper) + ", ";
                commandText += Utilities.FormatNumberToQueryValue(wasteDefaults.Wood) + ", ";
                commandText += Utilities.FormatNumberToQueryValue(wasteDefaults.Textile) + ", ";
                commandText += Utilities.FormatNumberToQueryValue(wasteDefaults.Nappies) + ", ";
                commandText += Utilities.FormatNumberToQueryValue(wasteDefaults.Other) + ") ";

                cmd.CommandText = commandText;

                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Same update-then-insert as the WasteMSWDefaults overload, but values come from the
        /// DataRow's named columns, each of which must exist or the indexer throws
        /// ArgumentException.
        /// </summary>
        public void SaveChanges(DataRow row)
        {
            var cmd = CmdFactory.getDbCommand();
            var commandText = string.Empty;

            commandText = "UPDATE worksheet_4A_msw_base SET ";
            commandText += "population = " + Utilities.FormatNumberToQueryValue(row["population"]) + ", ";
            commandText += "waste_per_capita = " + Utilities.FormatNumberToQueryValue(row["waste_per_capita"]) + ", ";
            commandText += "perc_to_swds = " + Utilities.FormatNumberToQueryValue(row["perc_to_swds"]) + ", ";
            commandText += "food = " + Utilities.FormatNumberToQueryValue(row["food"]) + ", ";
            commandText += "garden = " + Utilities.FormatNumberToQueryValue(row["garden"]) + ", ";
            commandText += "paper = " + Utilities.FormatNumberToQueryValue(row["paper"]) + ", ";
            commandText += "wood = " + Utilities.FormatNumberToQueryValue(row["wood"]) + ", ";
            commandText += "textile = " + Utilities.FormatNumberToQueryValue(row["textile"]) + ", ";
            commandText += "nappies = " + Utilities.FormatNumberToQueryValue(row["nappies"]) + ", ";
            commandText += "other = " + Utilities.FormatNumberToQueryValue(row["other"]) + " ";                        
            // The key is the current shared country from ShrItems, not a column of the row, so the
            // row is always saved under whichever country is selected.
            commandText += "WHERE country_code = " + Utilities.FormatStringToQueryValue(ShrItems.Country.Code, "") + " ";

            cmd.CommandText = commandText;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                commandText = string.Format(@"INSERT INTO worksheet_4A_msw_base 
                                            (country_code, population, waste_per_capita, perc_to_swds, food, garden, paper, wood, 
                                             textile, nappies, other) VALUES (");
                commandText += Utilities.FormatStringToQueryValue(ShrItems.Country.Code, "") + ", ";
                commandText += Utilities.FormatNumberToQueryValue(row["population"]) + ", ";
                commandText += Utilities.FormatNumberToQueryValue(row["waste_per_capita"]) + ", ";
                commandText += Utilities.FormatNumberToQueryValue(row["perc_to_swds"]) + ", ";
                commandText += Utilities.FormatNumberToQueryValue(row["food"]) + ", ";
                commandText += Utilities.FormatNumberToQueryValue(row["garden"]) + ", ";
                commandText += Utilities.FormatNumberToQueryValue(row["paper"]) + ", ";
                commandText += Utilities.FormatNumberToQueryValue(row["wood"]) + ", ";
                commandText += Utilities.FormatNumberToQueryValue(row["textile"]) + ", ";
                commandText += Utilities.FormatNumberToQueryValue(row["nappies"]) + ", ";
                commandText += Utilities.FormatNumberToQueryValue(row["other"]) + ") ";

                cmd.CommandText = commandText;

                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Reads the country's worksheet row into a new WasteMSWDefaults; with no row the numeric
        /// fields keep their initial values, and with several rows the last one read wins.
        /// </summary>
        public WasteMSWDefaults GetWasteMSWDefaults(string countryCode)
        {
            var wasteDefaults = new WasteMSWDefaults();
            var cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = string.Format(@"SELECT country_code, population, waste_per_capita, perc_to_swds, food, garden, paper, wood, textile, nappies, other
                                      FROM worksheet_4A_msw_base
                                      WHERE country_code = '{0}'", escapeSqlString(countryCode));

            cmd.CommandText = commandText;
            // Set before the query so the result carries the requested code even when no row is
            // found.
            wasteDefaults.CountryCode = countryCode;

            CmdExecutor.executeReader(
                cmd,
                delegate(IDataRecord data)
                {
                    wasteDefaults.Food = Utilities.Convert2DoubleOrDefault(data["food"], 0);
                    wasteDefaults.Garden = Utilities.Convert2DoubleOrDefault(data["garden"], 0);
                    wasteDefaults.Nappies = Utilities.Convert2DoubleOrDefault(data["nappies"], 0);
                    wasteDefaults.Other = Utilities.Convert2DoubleOrDefault(data["other"], 0);
                    wasteDefaults.Paper = Utilities.Convert2DoubleOrDefault(data["paper"], 0);
                    wasteDefaults.PercentageToSWDS = Utilities.Convert2DoubleOrDefault(data["perc_to_swds"], 0);
                    wasteDefaults.Population = Utilities.Convert2DoubleOrDefault(data["population"], 0);
                    wasteDefaults.Textile = Utilities.Convert2DoubleOrDefault(data["textile"], 0);
                    wasteDefaults.WastePerCapita = Utilities.Convert2DoubleOrDefault(data["waste_per_capita"], 0);
                    wasteDefaults.Wood = Utilities.Convert2DoubleOrDefault(data["wood"], 0);
                }
                );

            return wasteDefaults;
        }

        /// <summary>
        /// Copies the stored worksheet values into an existing DataRow; when no row exists for the
        /// code, the DataRow is left unchanged.
        /// </summary>
        public void FillWasteMSWDefaults(string countryCode, DataRow row)
        {
            var cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = string.Format(@"SELECT country_code, population, waste_per_capita, perc_to_swds, food, garden, paper, wood, textile, nappies, other
                                      FROM worksheet_4A_msw_base
                                      WHERE country_code = '{0}'", escapeSqlString(countryCode));

            cmd.CommandText = commandText;

            CmdExecutor.executeReader(
                cmd,
                delegate(IDataRecord data)
                {
                    // Raw values are copied, so a NULL column arrives in the DataRow as DBNull
                    // rather than 0; the country code column is not copied.
                    row["food"] = data["food"];
                    row["garden"] = data["garden"];
                    row["nappies"] = data["nappies"];
                    row["other"] = data["other"];
                    row["paper"] = data["paper"];
                    row["perc_to_swds"] = data["perc_to_swds"];
                    row["population"] = data["population"];
                    row["textile"] = data["textile"];
                    row["waste_per_capita"] = data["waste_per_capita"];
                    row["wood"] = data["wood"];
                }
                );
        }

        /// <summary>
        /// Doubles every single quote so the value stays inside one SQL string literal, e.g. a'b
        /// becomes a''b; null yields an empty string.
        /// </summary>
        private static string escapeSqlString(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            return value.Replace("'", "''");
        }
        #endregion
    }
}
