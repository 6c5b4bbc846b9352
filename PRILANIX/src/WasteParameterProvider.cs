using System;
using System.Data.Common;

namespace PRILANIX
{
    /// <summary>
    /// Reads and writes the single waste_parameters row for a country code, serving both interfaces
    /// from one class.
    /// </summary>
    public class WasteParameterProvider : IWasteParameterProvider, IWasteParameterReader
    {

        private SharedItems ShrItems { get; set; }
        private ICommandFactory CmdFactory { get; set; }
        private CommandExecutor CmdExecutor { get; set; }

        public WasteParameterProvider()
        {
            // The command factory and executor are fetched from the DatabaseManager singleton
            // once, here, so each provider keeps the instances that singleton held when the
            // provider was constructed.
            this.ShrItems = SharedItems.Instance;
            this.CmdFactory = DatabaseManager.Instance.CommandFactory;
            this.CmdExecutor = DatabaseManager.Instance.CommandExecutor;
        }


        /// <summary>
        /// Works as an upsert keyed on country code. It runs an UPDATE first, and only when that
        /// reports zero affected rows does it run an INSERT with the same values. It then resets
        /// the ws4A_Results table on either path. For example, saving a country code that has never
        /// been stored matches no rows, so the INSERT branch creates the row.
        /// </summary>
        public void SaveChanges(WasteParameters wasteParams)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String query = String.Empty;

            // The SET clause is built by concatenation with ", " after every assignment except the
            // last, which ends with a space before WHERE. A new column has to be added here and in
            // the INSERT below, with its own comma.
            query = "UPDATE waste_parameters SET ";
            query += "subregion_id = " + Utilities.FormatNumberToQueryValue(wasteParams.SubregionId) + ", ";
            query += "starting_year = " + Utilities.FormatNumberToQueryValue(wasteParams.StartingYear) + ", ";
            query += "doc_fraction = " + Utilities.FormatNumberToQueryValue(wasteParams.DOCf) + ", ";
            query += "delay_time = " + Utilities.FormatNumberToQueryValue(wasteParams.DelayTime) + ", ";
            query += "ch4_fraction = " + Utilities.FormatNumberToQueryValue(wasteParams.CH4Fraction) + ", ";
            query += "conversion_factor = " + Utilities.FormatNumberToQueryValue(wasteParams.ConversionFactor) + ", ";
            query += "oxidation_factor = " + Utilities.FormatNumberToQueryValue(wasteParams.OxidationFactor) + ", ";
            query += "paper_iw = " + Utilities.FormatNumberToQueryValue(wasteParams.PaperInIndustrialWaste) + ", ";
            query += "wood_iw = " + Utilities.FormatNumberToQueryValue(wasteParams.WoodInIndustrialWaste) + ", ";
            query += "doc_food = " + Utilities.FormatNumberToQueryValue(wasteParams.DocFoodWaste) + ", ";
            query += "doc_garden = " + Utilities.FormatNumberToQueryValue(wasteParams.DocGardenWaste) + ", ";
            query += "doc_paper = " + Utilities.FormatNumberToQueryValue(wasteParams.DocPaperWaste) + ", ";
            query += "doc_wood = " + Utilities.FormatNumberToQueryValue(wasteParams.DocWoodWaste) + ", ";
            query += "doc_textiles = " + Utilities.FormatNumberToQueryValue(wasteParams.DocTextilesWaste) + ", ";
            query += "doc_nappies = " + Utilities.FormatNumberToQueryValue(wasteParams.DocNappiesWaste) + ", ";
            query += "doc_sewage_sludge = " + Utilities.FormatNumberToQueryValue(wasteParams.DocSludgeWaste) + ", ";
            query += "doc_industrial_waste = " + Utilities.FormatNumberToQueryValue(wasteParams.DocIndustrialWaste) + ", ";
            query += "doc_bulk_msw = " + Utilities.FormatNumberToQueryValue(wasteParams.DocBulkMSW) + ", ";
            query += "mgr_food = " + Utilities.FormatNumberToQueryValue(wasteParams.MgrFoodWaste) + ", ";
            query += "mgr_garden = " + Utilities.FormatNumberToQueryValue(wasteParams.MgrGardenWaste) + ", ";
            query += "mgr_paper = " + Utilities.FormatNumberToQueryValue(wasteParams.MgrPaperWaste) + ", ";
            query += "mgr_wood = " + Utilities.FormatNumberToQueryValue(wasteParams.MgrWoodWaste) + ", ";
            query += "mgr_textiles = " + Utilities.FormatNumberToQueryValue(wasteParams.MgrTextilesWaste) + ", ";
            query += "mgr_nappies = " + Utilities.FormatNumberToQueryValue(wasteParams.MgrNappiesWaste) + ", ";
            query += "mgr_sewage_sludge = " + Utilities.FormatNumberToQueryValue(wasteParams.MgrSludgeWaste) + ", ";
            query += "mgr_industrial_waste = " + Utilities.FormatNumberToQueryValue(wasteParams.MgrIndustrialWaste) + ", ";
            query += "mgr_bulk_msw = " + Utilities.FormatNumberToQueryValue(wasteParams.MgrBulkMSW) + ", ";
            query += "bulk_msw = " + Utilities.FormatNumberToQueryValue(wasteParams.BulkMSW) + ", ";
            query += "act_data = " + Utilities.FormatNumberToQueryValue(wasteParams.ActivityData) + ", ";
            query += "climate_zone_id = " + Utilities.FormatNumberToQueryValue(wasteParams.ClimateZoneId) + " ";
            // The row is selected only by country_code. The same DbCommand is reused for the
            // INSERT by replacing its CommandText.
            query += "WHERE country_code = " + Utilities.FormatStringToQueryValue(wasteParams.CountryCode, "") + " ";

            cmd.CommandText = query;

            // The returned count decides the next step.
            int numRowsAffected = CmdExecutor.executeNonQuery(cmd);

            // Only a count of exactly zero inserts. If several rows share the code, all of them
            // are updated and no new row is added.
            if (numRowsAffected == 0)
            {
                // The column list must stay in the same order as the 31 values appended below,
                // from country_code first to climate_zone_id last. Because the text passes through
                // String.Format, a literal brace added here would be read as a format item.
                query = String.Format(@"INSERT INTO waste_parameters (country_code, subregion_id, starting_year, doc_fraction, delay_time, ch4_fraction, 
                                                                        conversion_factor, oxidation_factor, paper_iw, wood_iw,
                                                                        doc_food, doc_garden, doc_paper, doc_wood, doc_textiles, doc_nappies, 
                                                                        doc_sewage_sludge, doc_industrial_waste, doc_bulk_msw, 
                                                                        mgr_food, mgr_garden, mgr_paper, mgr_wood, mgr_textiles, mgr_nappies,
                                                                        mgr_sewage_sludge, mgr_industrial_waste, mgr_bulk_msw, bulk_msw, act_data, 
                                                                        climate_zone_id) VALUES (");

                // Unlike the UPDATE, where the country code appears only in WHERE, here it is the
                // first value and so must match the first column.
                query += Utilities.FormatStringToQueryValue(wasteParams.CountryCode, "") + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.SubregionId) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.StartingYear) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.DOCf) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.DelayTime) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.CH4Fraction) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.ConversionFactor) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.OxidationFactor) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.PaperInIndustrialWaste) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.WoodInIndustrialWaste) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.DocFoodWaste) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.DocGardenWaste) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.DocPaperWaste) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.DocWoodWaste) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.DocTextilesWaste) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.DocNappiesWaste) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.DocSludgeWaste) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.DocIndustrialWaste) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.DocBulkMSW) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.MgrFoodWaste) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.MgrGardenWaste) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.MgrPaperWaste) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.MgrWoodWaste) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.MgrTextilesWaste) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.MgrNappiesWaste) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.MgrSludgeWaste) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.MgrIndustrialWaste) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.MgrBulkMSW) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.BulkMSW) + ", ";
                query += Utilities.FormatNumberToQueryValue(wasteParams.ActivityData) + ", ";
                // The last value closes the VALUES list, so it ends with ") " instead of ", ".
                query += Utilities.FormatNumberToQueryValue(wasteParams.ClimateZoneId) + ") ";

                cmd.CommandText = query;

                // The row count of the INSERT is not checked, so the method returns normally
                // whatever count comes back.
                CmdExecutor.executeNonQuery(cmd);
            }

            // This runs after both the update path and the insert path, so the reset happens on
            // every successful save.
            ws4A_Results.ResetInternalDataTable();
        }

        /// <summary>
        /// Always returns a new WasteParameters whose CountryCode is the argument as given. All
        /// other fields are filled, and Loaded is set to true, only inside the reader callback.
        /// When no row matches, the caller gets an object with Loaded left at its default, so
        /// Loaded is the way to tell a found row from a missing one.
        /// </summary>
        public WasteParameters GetWasteParameters(String countryCode)
        {
            WasteParameters wasteParams = new WasteParameters();

            DbCommand cmd = CmdFactory.getDbCommand();
            String query = String.Empty;

            // Columns are read by name below, so their order here does not have to match the
            // INSERT (climate_zone_id comes before bulk_msw here). A null code becomes an empty
            // string, and each single quote is doubled before the code is placed inside quotes, so
            // a'b becomes 'a''b'.
            query = String.Format(@"SELECT country_code, subregion_id, starting_year, doc_fraction, delay_time, ch4_fraction, 
                                             conversion_factor, oxidation_factor, paper_iw, wood_iw,
                                             doc_food, doc_garden, doc_paper, doc_wood, doc_textiles, doc_nappies, 
                                             doc_sewage_sludge, doc_industrial_waste, doc_bulk_msw,
                                             mgr_food, mgr_garden, mgr_paper, mgr_wood, mgr_textiles, mgr_nappies,
                                             mgr_sewage_sludge, mgr_industrial_waste, mgr_bulk_msw, climate_zone_id, bulk_msw, act_data
                                      FROM waste_parameters
                                      WHERE country_code = '{0}'", (countryCode ?? String.Empty).Replace("'", "''"));
            cmd.CommandText = query;

            // This is set before the query runs, so it keeps the caller's value even when no row
            // is found, or the original null when null was passed in and the query searched for an
            // empty string.
            wasteParams.CountryCode = countryCode;

            // Each field assignment overwrites the previous one. If the callback runs for more
            // than one row, the last row read wins.
            CmdExecutor.executeReader(cmd, data =>
            {         
                // Integer columns go through convertInt32OrDefault, so SQL NULL becomes -1. Double
                // columns become 0 on NULL.
                wasteParams.SubregionId = convertInt32OrDefault(data["subregion_id"]);
                wasteParams.StartingYear = convertInt32OrDefault(data["starting_year"]);
                wasteParams.DOCf = convertDoubleOrDefault(data["doc_fraction"]);
                wasteParams.DelayTime = convertDoubleOrDefault(data["delay_time"]);
                wasteParams.CH4Fraction = convertDoubleOrDefault(data["ch4_fraction"]);
                wasteParams.ConversionFactor = convertDoubleOrDefault(data["conversion_factor"]);
                wasteParams.OxidationFactor = convertDoubleOrDefault(data["oxidation_factor"]);
                wasteParams.PaperInIndustrialWaste = convertDoubleOrDefault(data["paper_iw"]);
                wasteParams.WoodInIndustrialWaste = convertDoubleOrDefault(data["wood_iw"]);
                wasteParams.ClimateZoneId = convertInt32OrDefault(data["climate_zone_id"]);
                // bulk_msw and act_data are read as integers, so a NULL in either becomes -1, and
                // a fractional value is rounded by Convert.ToInt32.
                wasteParams.BulkMSW = convertInt32OrDefault(data["bulk_msw"]);
                wasteParams.ActivityData = convertInt32OrDefault(data["act_data"]);
                wasteParams.DocFoodWaste = convertDoubleOrDefault(data["doc_food"]);
                wasteParams.DocGardenWaste = convertDoubleOrDefault(data["doc_garden"]);
                wasteParams.DocPaperWaste = convertDoubleOrDefault(data["doc_paper"]);
                wasteParams.DocWoodWaste = convertDoubleOrDefault(data["doc_wood"]);
                wasteParams.DocTextilesWaste = convertDoubleOrDefault(data["doc_textiles"]);
                wasteParams.DocNappiesWaste = convertDoubleOrDefault(data["doc_nappies"]);
                wasteParams.DocSludgeWaste = convertDoubleOrDefault(data["doc_sewage_sludge"]);
                wasteParams.DocIndustrialWaste = convertDoubleOrDefault(data["doc_industrial_waste"]);
                wasteParams.DocBulkMSW = convertDoubleOrDefault(data["doc_bulk_msw"]);
                wasteParams.MgrFoodWaste = convertDoubleOrDefault(data["mgr_food"]);
                wasteParams.MgrGardenWaste = convertDoubleOrDefault(data["mgr_garden"]);
                wasteParams.MgrPaperWaste = convertDoubleOrDefault(data["mgr_paper"]);
                wasteParams.MgrWoodWaste = convertDoubleOrDefault(data["mgr_wood"]);
                wasteParams.MgrTextilesWaste = convertDoubleOrDefault(data["mgr_textiles"]);
                wasteParams.MgrNappiesWaste = convertDoubleOrDefault(data["mgr_nappies"]);
                wasteParams.MgrSludgeWaste = convertDoubleOrDefault(data["mgr_sewage_sludge"]);
                wasteParams.MgrIndustrialWaste = convertDoubleOrDefault(data["mgr_industrial_waste"]);
                wasteParams.MgrBulkMSW = convertDoubleOrDefault(data["mgr_bulk_msw"]);
                // This flag is set only here, so it becomes true only when at least one row was
                // read.
                wasteParams.Loaded = true;
            });

            return wasteParams;
        }

        private Double convertDoubleOrDefault(Object value)
        {
            if (value == DBNull.Value)
            {
                return 0;
            }
            else
            {
                return Convert.ToDouble(value);
            }
        }

        /// <summary>
        /// A database NULL gives -1 instead of 0, so a missing id or year is distinct from a stored
        /// zero. Convert.ToInt32 rounds doubles to the nearest even integer, so 2.5 gives 2 and 3.5
        /// gives 4, and it throws when the value falls outside the Int32 range.
        /// </summary>
        private int convertInt32OrDefault(Object value)
        {
            if (value == DBNull.Value)
            {
                return -1;
            }
            else
            {
                return Convert.ToInt32(value);
            }
        }

        /// <summary>
        /// A database NULL gives true, not false. Other values go to Convert.ToBoolean, which
        /// treats any non-zero number as true and accepts the strings "True" and "False" in any
        /// letter case.
        /// </summary>
        private bool convertBoolOrDefault(Object value)
        {
            if (value == DBNull.Value)
            {
                return true;
            }
            else
            {
                return Convert.ToBoolean(value);
            }
        }

        /// <summary>
        /// A database NULL gives an empty string. Convert.ToString also turns a plain C# null into
        /// an empty string, so neither case returns null.
        /// </summary>
        private string convertStringOrDefault(Object value)
        {
            if (value == DBNull.Value)
            {
                return string.Empty;
            }
            else
            {
                return Convert.ToString(value);
            }
        }

    }
}
