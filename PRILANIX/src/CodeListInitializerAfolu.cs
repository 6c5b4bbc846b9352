/*
 * Loads the reference code lists used by the land-use and emission calculations from the database
 * and turns each result row into a typed object. Nearly every public method follows the same path:
 * it gets a fresh command from the command factory, sets its SQL text, lets the command executor
 * pass records to an anonymous delegate that maps columns onto a new object, and returns the
 * filled list. LandTypeInitializer also calls LoadCustomLandType for each land type. That method
 * dispatches by id to one of six loaders, which read country-specific custom land types filtered
 * by the country currently held in SharedItems. Private helpers at the end add the country-code
 * parameter and turn database nulls into fixed defaults: 0, -1, true or an empty string.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;

namespace PRILANIX
{
    /// <summary>
    /// This class contains methods for the initialization of code lists whose codes are
    /// only defined by the IPCC.
    /// </summary>
    public class CodeListInitializerAfolu
    {
        #region class members
        /// <summary>
        /// Shared application state. The custom land-type loaders and ClimateRegionInitializer read
        /// its Country each time they run and do not cache it, so the country set at call time
        /// decides which rows they load.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// Supplies a new DbCommand for each query. Every initializer asks it for its own command
        /// instead of reusing one, so SQL text and parameters from one query never carry over into
        /// another.
        /// </summary>
        private ICommandFactory CmdFactory { get; set; }
        /// <summary>
        /// Runs a command and hands the resulting records to a delegate. All column-to-object
        /// mapping in this class happens inside those delegates, and the lists they fill are
        /// captured from the enclosing method.
        /// </summary>
        private CommandExecutor CmdExecutor { get; set; }

        #endregion class members
        /// <summary>
        /// Constructor
        /// </summary>
        public CodeListInitializerAfolu()
        {
            // All three dependencies come from process-wide singletons, so every instance of this
            // class shares the same shared items and database access objects. Those singletons
            // must be ready before this constructor runs.
            ShrItems = SharedItems.Instance;
            CmdFactory = DatabaseManager.Instance.CommandFactory;
            CmdExecutor = DatabaseManager.Instance.CommandExecutor;
        }

        #region Land Types

        /// <summary>
        /// Reads every row of cl_land_type into a LandType and attaches that land type's custom
        /// land types for the current country. The result is an empty list when the table has no
        /// rows, and a land type gets no custom entries when no country is set.
        /// </summary>
        public IEnumerable<LandType> LandTypeInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;
            sql = "SELECT id, type_name, ipcc_code, abbr, enabled_custom_types ";
            sql += "FROM cl_land_type";
            cmd.CommandText = sql;

            // cnt and lut live outside the delegate and are overwritten for each record, so their
            // starting values of -1 and null are replaced before use. Because the id passes
            // through Convert.ToInt16, an id outside -32768..32767 throws OverflowException and
            // stops the load.
            Int16 cnt = -1;
            LandType lut = null;
            IList<LandType> listLandType = new List<LandType>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                cnt = Convert.ToInt16(data["ID"]);
                // The direct string and bool casts require non-null columns. A DBNull in
                // type_name, ipcc_code, Abbr or enabled_custom_types throws InvalidCastException
                // and ends the whole read.
                lut = new LandType
                {
                    Id = cnt,
                    Type = (string)data["type_name"],
                    IpccCode = (string)data["ipcc_code"],
                    Abbr = (string)data["Abbr"],
                    EnabledCustomTypes = (bool)data["enabled_custom_types"]
                };

                // Passing the list's Add method as the action makes the per-type loader append
                // each custom land type straight into this land type's own list. This happens
                // while the current record is being handled, so the nested custom query runs
                // before the land type itself is added to listLandType.
                LoadCustomLandType(lut.ListCustomLandType.Add, lut);

                listLandType.Add(lut);
            });

            // The IList is returned as IEnumerable. It is already fully materialised, so callers
            // can enumerate it repeatedly without running the query again.
            return listLandType;
        }

        /// <summary>
        /// Chooses the loader from the land type's Id, from 1 to 6. Any other Id reaches the
        /// default branch, so the action is never invoked and nothing is added. Because the method
        /// is public, a caller can pass any action, not only a list's Add, to receive each loaded
        /// ICustomLandType.
        /// </summary>
        public void LoadCustomLandType(Action<ICustomLandType> action, LandType landUseType)
        {
            switch (landUseType.Id)
            {
                case 1:// Forest
                    loadCustomsForestLandTypes(action, landUseType);
                    break;
                case 2:// Cropland
                    loadCustomsCroplandTypes(action, landUseType);
                    break;
                case 3:// Grassland
                    loadCustomsGrasslandTypes(action, landUseType);
                    break;
                case 4:// Wetland
                    loadCustomsWetlandTypes(action, landUseType);
                    break;
                case 5:// Settlement
                    loadCustomsSettlementTypes(action, landUseType);
                    break;
                case 6:// Other land
                    loadCustomsOtherLandTypes(action, landUseType);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Loads the current country's forest custom land types and passes each one to action.
        /// Nothing happens when no country is set or its code is "000", and in that case
        /// InitializeDefaultData is not called either.
        /// </summary>
        private void loadCustomsForestLandTypes(Action<ICustomLandType> action, LandType landUseType)
        {
            if (ShrItems.Country == null || ShrItems.Country.Code == "000")
                return;
            // Runs on every call that passes the country check, and always before the query is
            // built or executed.
            CustomLandTypeForest.InitializeDefaultData();

            DbCommand cmd = CmdFactory.getDbCommand();

            string sql = string.Empty;
            sql = "SELECT cl.id, cl.country_code, cl.custom_name, cl.managed, cl.climate_region_id, cl.soil_type_id, cl.eco_zone_id, cl.plantation, ";
            sql += "cl.forest_type_id, cl.plantation_type_id, cl.continent_type_id, cl.age_class_id, cl.growing_stock_level_id, cl.carbon_fraction, cl.ratio, cl.bcef, ";
            sql += "cl.emission_factor, cl.above_ground_biomass, cl.above_ground_growth_biomass, soc.soc_ref as reference_carbon_stock, ";
            sql += "cl.rschf_land_use, cl.rschf_tillage, cl.rschf_input, cl.litter, cl.abandoned ";
            // The LEFT JOIN keeps forest rows that have no matching soil-carbon reference; their
            // reference_carbon_stock is then DBNull and becomes 0 below. A match needs country,
            // climate region and soil type to be equal, so under SQL null comparison a row with a
            // null climate or soil id never finds a reference value.
            sql += "FROM custom_forest_land_type cl LEFT JOIN afolu_soc_ref soc ";
            sql += "ON (cl.country_code = soc.country_code AND cl.climate_region_id = soc.climate_region_id AND cl.soil_type_id = soc.soil_type_id) ";
            sql += "WHERE ";
            sql += "cl.country_code = @country_code";
            cmd.CommandText = sql;
            // Binds @country_code from the current country. The null check at the top of the
            // method guarantees that Country exists at this point.
            addCountryCodeParameter(cmd);

            CustomLandTypeForest customLUT = null;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // id and managed are converted without null checks, and custom_name is cast
                // directly, so a null in any of them throws. A null climate region or soil type
                // becomes -1, the same value that convertInt32OrDefault gives in the other
                // loaders.
                customLUT = new CustomLandTypeForest(Convert.ToInt32(data["id"]),
                    new LandTypeCommonData(ShrItems.Country, landUseType, (string)data["custom_name"], Convert.ToBoolean(data["managed"]),
                    data["climate_region_id"] != DBNull.Value ? Convert.ToInt32(data["climate_region_id"]) : -1,
                    data["soil_type_id"] != DBNull.Value ? Convert.ToInt32(data["soil_type_id"]) : -1))
                {
                    // Most optional columns go through the class helpers, so a null becomes 0 for
                    // numbers, -1 for ids and true for flags. Plantation and abandoned therefore
                    // read as true when null. Carbon fraction uses a fallback of 0.5 and the three
                    // relative stock change factors use a fallback of 1 through
                    // Utilities.Convert2DoubleOrDefault, whereas the grassland, cropland,
                    // settlement and other-land loaders turn null factors into 0.
                    AboveGroundBiomass = convertDoubleOrDefault(data["above_ground_biomass"]),
                    AgeClassId = convertInt32OrDefault(data["age_class_id"]),
                    BCEF = convertDoubleOrDefault(data["bcef"]),
                    CarbonFraction = Utilities.Convert2DoubleOrDefault(data["carbon_fraction"], 0.5),
                    ContinentTypeId = convertInt32OrDefault(data["continent_type_id"]),
                    EcosystemTypeId = convertInt32OrDefault(data["eco_zone_id"]),
                    EmissionFactor = convertDoubleOrDefault(data["emission_factor"]),
                    ForestTypeId = convertInt32OrDefault(data["forest_type_id"]),
                    GrowingStockLevelId = convertInt32OrDefault(data["growing_stock_level_id"]),
                    Plantation = convertBoolOrDefault(data["plantation"]),
                    PlantationTypeId = convertInt32OrDefault(data["plantation_type_id"]),
                    Ratio = convertDoubleOrDefault(data["ratio"]),
                    ReferenceCarbonStock = convertDoubleOrDefault(data["reference_carbon_stock"]),
                    AboveGroundGrowthBiomass = convertDoubleOrDefault(data["above_ground_growth_biomass"]),
                    RelativeStockChangeFactorLandUse = Utilities.Convert2DoubleOrDefault(data["rschf_land_use"], 1),
                    RelativeStockChangeFactorTillage = Utilities.Convert2DoubleOrDefault(data["rschf_tillage"], 1),
                    RelativeStockChangeFactorInput = Utilities.Convert2DoubleOrDefault(data["rschf_input"], 1),
                    Litter = convertDoubleOrDefault(data["litter"]),
                    Abandoned = convertBoolOrDefault(data["abandoned"])
                };

                // Each object goes to the caller's action as soon as its record is mapped.
                // customLUT is only a reused holder and keeps no list of its own.
                action(customLUT);
            });
        }

        /// <summary>
        /// Loads the current country's grassland custom land types with the same guard, the same
        /// default-data call and the same soil-carbon LEFT JOIN as the forest loader, and passes
        /// each result to action.
        /// </summary>
        private void loadCustomsGrasslandTypes(Action<ICustomLandType> action, LandType landUseType)
        {
            if (ShrItems.Country == null || ShrItems.Country.Code == "000")
                return;
            CustomLandTypeGrassland.InitializeDefaultData();

            DbCommand cmd = CmdFactory.getDbCommand();

            string sql = string.Empty;
            sql = "SELECT cl.id, cl.country_code, cl.custom_name, cl.managed, cl.climate_region_id, cl.soil_type_id, cl.improved_grassland, ";
            sql += "cl.vegetation_type_id, cl.expansion_factor, soc.soc_ref as reference_carbon_stock, ";
            sql += "cl.rschf_land_use, cl.rschf_tillage, cl.rschf_input, cl.annual_ef, cl.biomass_stock_woody, ";
            sql += "cl.carbon_fraction_herb, cl.carbon_fraction_woody, cl.biomass_stock_herb, cl.biomass_stock_herb_after, cl.biomass_stock_woody_after ";
            sql += "FROM custom_grassland_type cl LEFT JOIN afolu_soc_ref soc ON ";
            sql += "(cl.country_code = soc.country_code AND cl.climate_region_id = soc.climate_region_id AND cl.soil_type_id = soc.soil_type_id) ";
            sql += "WHERE cl.country_code = @country_code";
            cmd.CommandText = sql;
            addCountryCodeParameter(cmd);

            CustomLandTypeGrassland customLUT = null;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // Unlike the forest loader, climate region and soil type go straight through
                // convertInt32OrDefault, which gives the same -1 for null. id, custom_name and
                // managed still throw on null.
                customLUT = new CustomLandTypeGrassland(Convert.ToInt32(data["id"]),
                    new LandTypeCommonData(ShrItems.Country, landUseType, (string)data["custom_name"], Convert.ToBoolean(data["managed"]),
                   convertInt32OrDefault(data["climate_region_id"]),
                    convertInt32OrDefault(data["soil_type_id"])))
                {
                    // Null relative stock change factors become 0 here rather than 1. Carbon
                    // fraction falls back to 0.47 for herbaceous biomass and 0.5 for woody
                    // biomass. A null improved_grassland reads as true, and a missing soil-carbon
                    // match leaves ReferenceCarbonStock at 0.
                    ExpansionFactor = convertDoubleOrDefault(data["expansion_factor"]),
                    VegetationTypeId = convertInt32OrDefault(data["vegetation_type_id"]),
                    ImprovedGrassland = convertBoolOrDefault(data["improved_grassland"]),
                    AnnualEmissionFactor = convertDoubleOrDefault(data["annual_ef"]),
                    RelativeStockChangeFactorLandUse = convertDoubleOrDefault(data["rschf_land_use"]),
                    RelativeStockChangeFactorTillage = convertDoubleOrDefault(data["rschf_tillage"]),
                    RelativeStockChangeFactorInput = convertDoubleOrDefault(data["rschf_input"]),
                    ReferenceCarbonStock = convertDoubleOrDefault(data["reference_carbon_stock"]),
                    BiomassStockWoody = convertDoubleOrDefault(data["biomass_stock_woody"]),
                    CarbonFractionHerb = Utilities.Convert2DoubleOrDefault(data["carbon_fraction_herb"], 0.47),
                    CarbonFractionWoody = Utilities.Convert2DoubleOrDefault(data["carbon_fraction_woody"], 0.5),
                    BiomassStockHerb = convertDoubleOrDefault(data["biomass_stock_herb"]),
                    BiomassStockHerbAfter = convertDoubleOrDefault(data["biomass_stock_herb_after"]),
                    BiomassStockWoodyAfter = convertDoubleOrDefault(data["biomass_stock_woody_after"])
                };

                action(customLUT);
            });
        }

        /// <summary>
        /// Loads the current country's cropland custom land types and passes each one to action. It
        /// uses the same guard, default-data call, country parameter and soil-carbon LEFT JOIN as
        /// the other joined loaders.
        /// </summary>
        private void loadCustomsCroplandTypes(Action<ICustomLandType> action, LandType landUseType)
        {
            if (ShrItems.Country == null || ShrItems.Country.Code == "000")
                return;
            CustomLandTypeCropland.InitializeDefaultData();

            DbCommand cmd = CmdFactory.getDbCommand();

            string sql = string.Empty;
            sql = "SELECT cl.id, cl.country_code, cl.custom_name, cl.managed, cl.climate_region_id, cl.soil_type_id, cl.perennial_crops, ";
            sql += "cl.annual_cropland, cl.cropland_type_id, cl.factor_type_id, cl.rice_ecosystem, ";
            sql += "cl.rschf_land_use, cl.rschf_tillage, cl.rschf_input, cl.annual_ef, soc.soc_ref as reference_carbon_stock, cl.harvest_cycle, ";
            sql += "cl.biomass_carbon_loss, cl.biomass_accumulation_rate, cl.biomass_carbon_stock, cl.carbon_fraction ";
            sql += "FROM custom_cropland_type cl LEFT JOIN afolu_soc_ref soc ON ";
            sql += "(cl.country_code = soc.country_code AND cl.climate_region_id = soc.climate_region_id AND cl.soil_type_id = soc.soil_type_id) ";
            sql += "WHERE cl.country_code = @country_code";
            cmd.CommandText = sql;
            addCountryCodeParameter(cmd);

            CustomLandTypeCropland customLUT = null;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // Common data is built from the country, the parent land type, the name and the
                // managed flag. Climate region and soil type become -1 when null.
                customLUT = new CustomLandTypeCropland(Convert.ToInt32(data["id"]),
                    new LandTypeCommonData(ShrItems.Country, landUseType, (string)data["custom_name"], Convert.ToBoolean(data["managed"]),
                    convertInt32OrDefault(data["climate_region_id"]), convertInt32OrDefault(data["soil_type_id"])))
                {
                    // AnnualCropland stays a string, which is empty when null, while
                    // PerennialCrops and RiceEcosystem become true when null. The numeric factors,
                    // harvest cycle and biomass values become 0 when null.
                    BiomassCarbonStock = convertDoubleOrDefault(data["biomass_carbon_stock"]),
                    AnnualCropland = convertStringOrDefault(data["annual_cropland"]),
                    CroplandTypeId = convertInt32OrDefault(data["cropland_type_id"]),
                    FactorTypeId = convertInt32OrDefault(data["factor_type_id"]),
                    RiceEcosystem = convertBoolOrDefault(data["rice_ecosystem"]),
                    PerennialCrops = convertBoolOrDefault(data["perennial_crops"]),
                    RelativeStockChangeFactorLandUse = convertDoubleOrDefault(data["rschf_land_use"]),
                    RelativeStockChangeFactorTillage = convertDoubleOrDefault(data["rschf_tillage"]),
                    RelativeStockChangeFactorInput = convertDoubleOrDefault(data["rschf_input"]),
                    AnnualEmissionFactor = convertDoubleOrDefault(data["annual_ef"]),
                    ReferenceCarbonStock = convertDoubleOrDefault(data["reference_carbon_stock"]),
                    HarvestCycle = convertDoubleOrDefault(data["harvest_cycle"]),
                    BiomassCarbonLoss = convertDoubleOrDefault(data["biomass_carbon_loss"]),
                    BiomassAccumulationRate = convertDoubleOrDefault(data["biomass_accumulation_rate"]),
                    CarbonFraction = Utilities.Convert2DoubleOrDefault(data["carbon_fraction"], 0)
                };
                // Any carbon fraction equal to 0 after reading, whether stored that way or
                // produced by the fallback 0, is replaced by 0.5 for perennial crops and 0.47
                // otherwise. Example: carbon_fraction null and perennial_crops false gives 0 and
                // then 0.47. With perennial_crops also null the flag defaults to true, so the
                // result is 0.5. A nonzero stored value such as 0.45 is kept.
                if (customLUT.CarbonFraction == 0)
                    customLUT.CarbonFraction = customLUT.PerennialCrops ? 0.5 : 0.47;
                action(customLUT);
            });
        }

        /// <summary>
        /// Loads the current country's wetland custom land types and passes each one to action,
        /// with the same country guard and default-data call as the other loaders.
        /// </summary>
        private void loadCustomsWetlandTypes(Action<ICustomLandType> action, LandType landUseType)
        {
            if (ShrItems.Country == null || ShrItems.Country.Code == "000")
                return;
            CustomLandTypeWetland.InitializeDefaultData();

            DbCommand cmd = CmdFactory.getDbCommand();

            string sql = string.Empty;
            // This query reads custom_wetland_type alone, with no soil-carbon join, so no
            // reference carbon stock is set on wetland types. Its columns carry no table alias for
            // the same reason.
            sql = "SELECT id, country_code, custom_name, managed, climate_region_id, soil_type_id, ";
            sql += "wetland_type, default_co2_ef_value_poor, default_co2_ef_value_rich, default_biomass_stock, default_cf_dry_matter, ";
            sql += "default_cf_air_dry_weight, default_cf_air_dry_volume, default_n2o_ef_value, biomass_stock_before ";
            sql += "FROM custom_wetland_type WHERE country_code = @country_code";
            cmd.CommandText = sql;
            addCountryCodeParameter(cmd);

            CustomLandTypeWetland customLUT = null;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                customLUT = new CustomLandTypeWetland(Convert.ToInt32(data["id"]),
                    new LandTypeCommonData(ShrItems.Country, landUseType, (string)data["custom_name"], Convert.ToBoolean(data["managed"]), 
                    convertInt32OrDefault(data["climate_region_id"]), convertInt32OrDefault(data["soil_type_id"])))
                {
                    // The wetland kind is parsed from its one-letter code before the other
                    // properties are set. default_biomass_stock fills DefaultBiomassStockAfter and
                    // biomass_stock_before fills DefaultBiomassStockBefore. The dry-matter carbon
                    // fraction falls back to 0.5, and the other null values become 0.
                    CustomWetlandType = dbWetlandData2WetlandType(data),
                    DefaultBiomassStockAfter = convertDoubleOrDefault(data["default_biomass_stock"]),
                    DefaultCarbonFractionAirDryPeatWeight = convertDoubleOrDefault(data["default_cf_air_dry_weight"]),
                    DefaultCarbonFractionAirDryPeatVolume = convertDoubleOrDefault(data["default_cf_air_dry_volume"]),
                    DefaultCarbonFractionDryMatter = Utilities.Convert2DoubleOrDefault(data["default_cf_dry_matter"], 0.5),
                    DefaultEFValueN2O = convertDoubleOrDefault(data["default_n2o_ef_value"]),
                    DefaultEFValuePoorNutrient = convertDoubleOrDefault(data["default_co2_ef_value_poor"]),
                    DefaultEFValueRichNutrient = convertDoubleOrDefault(data["default_co2_ef_value_rich"]),
                    DefaultBiomassStockBefore = convertDoubleOrDefault(data["biomass_stock_before"])
                };

                action(customLUT);
            });
        }

        /// <summary>
        /// Maps the one-character wetland_type column to the enum. Null and 'U' both give Unset,
        /// and 'P', 'F' and 'O' give Peatland, FloodedLand and OtherLand. The match is
        /// case-sensitive, so a lowercase letter counts as unknown.
        /// </summary>
        private CustomLandTypeWetland.WetlandType dbWetlandData2WetlandType(IDataRecord data)
        {
            if (data["wetland_type"] == DBNull.Value)
                return CustomLandTypeWetland.WetlandType.Unset;
            // Convert.ToChar needs a value that converts to exactly one character. A string of
            // another length fails here with an exception and never reaches the switch.
            char wlType = Convert.ToChar(data["wetland_type"]);
            switch (wlType)
            {
                case 'P':
                    return CustomLandTypeWetland.WetlandType.Peatland;
                case 'F':
                    return CustomLandTypeWetland.WetlandType.FloodedLand;
                case 'O':
                    return CustomLandTypeWetland.WetlandType.OtherLand;
                case 'U':
                    return CustomLandTypeWetland.WetlandType.Unset;
                default:
                    // Any other character throws. The exception escapes the delegate and aborts
                    // the wetland load for the whole country, not just the one row.
                    throw new ArgumentOutOfRangeException("Unknown type of Wetland type");
            }
        }

        /// <summary>
        /// Loads the current country's settlement custom land types with the usual guard,
        /// default-data call and country parameter, and passes each one to action.
        /// </summary>
        private void loadCustomsSettlementTypes(Action<ICustomLandType> action, LandType landUseType)
        {
            if (ShrItems.Country == null || ShrItems.Country.Code == "000")
                return;

            CustomLandTypeSettlement.InitializeDefaultData();
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;
            sql = "SELECT cl.id, cl.country_code, cl.custom_name, cl.managed, cl.climate_region_id, cl.soil_type_id, ";
            sql += "cl.rschf_land_use, cl.rschf_tillage, cl.rschf_input, cl.annual_ef, soc.soc_ref as reference_carbon_stock, ";
            sql += "cl.biomass_carbon_loss, cl.biomass_accumulation_rate, cl.biomass_carbon_stock, cl.biomass_stock, cl.carbon_fraction ";
            sql += "FROM custom_settlement_type cl LEFT JOIN afolu_soc_ref soc ON ";
            sql += "(cl.country_code = soc.country_code AND cl.climate_region_id = soc.climate_region_id AND cl.soil_type_id = soc.soil_type_id) ";
            sql += "WHERE cl.country_code = @country_code";
            cmd.CommandText = sql;
            addCountryCodeParameter(cmd);

            CustomLandTypeSettlement customLUT = null;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // Climate region and soil type become -1 when null. These two ids are later used
                // to look up the reference carbon stock, so a -1 takes part in that lookup.
                customLUT = new CustomLandTypeSettlement(Convert.ToInt32(data["id"]),
                    new LandTypeCommonData(ShrItems.Country, landUseType, (string)data["custom_name"], Convert.ToBoolean(data["managed"]),
                    convertInt32OrDefault(data["climate_region_id"]),
                    convertInt32OrDefault(data["soil_type_id"])))
                {
                    // Null factors, emission factor and biomass values become 0, and carbon
                    // fraction falls back to 0.5 through the utility converter.
                    RelativeStockChangeFactorLandUse = convertDoubleOrDefault(data["rschf_land_use"]),
                    RelativeStockChangeFactorTillage = convertDoubleOrDefault(data["rschf_tillage"]),
                    RelativeStockChangeFactorInput = convertDoubleOrDefault(data["rschf_input"]),
                    AnnualEmissionFactor = convertDoubleOrDefault(data["annual_ef"]),
                    BiomassCarbonLoss = convertDoubleOrDefault(data["biomass_carbon_loss"]),
                    BiomassAccumulationRate = convertDoubleOrDefault(data["biomass_accumulation_rate"]),
                    BiomassCarbonStock = convertDoubleOrDefault(data["biomass_carbon_stock"]),
                    BiomassStock = convertDoubleOrDefault(data["biomass_stock"]),
                    CarbonFraction = Utilities.Convert2DoubleOrDefault(data["carbon_fraction"], 0.5)
                };

                // Unlike the other joined loaders, the reference carbon stock is set after
                // construction from the common data's GetSocRefForClimateSoilCombination, not from
                // the joined reference_carbon_stock column. It has to run after the object
                // initializer, because it reads the LandTypeCommonData passed to the constructor.
                customLUT.ReferenceCarbonStock = customLUT.LandTypeCommonData.GetSocRefForClimateSoilCombination();
                action(customLUT);
            });
        }

        /// <summary>
        /// Loads the current country's other-land custom land types. It reads the same column set
        /// as the settlement loader from custom_other_land_type, and each result is passed to
        /// action.
        /// </summary>
        private void loadCustomsOtherLandTypes(Action<ICustomLandType> action, LandType landUseType)
        {
            if (ShrItems.Country == null || ShrItems.Country.Code == "000")
                return;

            CustomLandTypeOtherLand.InitializeDefaultData();
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT cl.id, cl.country_code, cl.custom_name, cl.managed, cl.climate_region_id, cl.soil_type_id, ";
            sql += "cl.rschf_land_use, cl.rschf_tillage, cl.rschf_input, cl.annual_ef, soc.soc_ref as reference_carbon_stock, ";
            sql += "cl.biomass_carbon_loss, cl.biomass_accumulation_rate, cl.biomass_carbon_stock, cl.biomass_stock, cl.carbon_fraction ";
            sql += "FROM custom_other_land_type cl LEFT JOIN afolu_soc_ref soc ON ";
            sql += "(cl.country_code = soc.country_code AND cl.climate_region_id = soc.climate_region_id AND cl.soil_type_id = soc.soil_type_id) ";
            sql += "WHERE cl.country_code = @country_code";
            cmd.CommandText = sql;
            addCountryCodeParameter(cmd);

            CustomLandTypeOtherLand customLUT = null;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                customLUT = new CustomLandTypeOtherLand(Convert.ToInt32(data["id"]),
                    new LandTypeCommonData(ShrItems.Country, landUseType, (string)data["custom_name"], Convert.ToBoolean(data["managed"]),
                    convertInt32OrDefault(data["climate_region_id"]),
                    convertInt32OrDefault(data["soil_type_id"])))
                {
                    // Here ReferenceCarbonStock comes directly from the joined soil-carbon column,
                    // which is 0 when there is no match. The other nulls become 0, and carbon
                    // fraction falls back to 0.5.
                    RelativeStockChangeFactorLandUse = convertDoubleOrDefault(data["rschf_land_use"]),
                    RelativeStockChangeFactorTillage = convertDoubleOrDefault(data["rschf_tillage"]),
                    RelativeStockChangeFactorInput = convertDoubleOrDefault(data["rschf_input"]),
                    AnnualEmissionFactor = convertDoubleOrDefault(data["annual_ef"]),
                    ReferenceCarbonStock = convertDoubleOrDefault(data["reference_carbon_stock"]),
                    BiomassCarbonLoss = convertDoubleOrDefault(data["biomass_carbon_loss"]),
                    BiomassAccumulationRate = convertDoubleOrDefault(data["biomass_accumulation_rate"]),
                    BiomassCarbonStock = convertDoubleOrDefault(data["biomass_carbon_stock"]),
                    BiomassStock = convertDoubleOrDefault(data["biomass_stock"]),
                    CarbonFraction = Utilities.Convert2DoubleOrDefault(data["carbon_fraction"], 0.5)
                };

                action(customLUT);
            });
        }

        #endregion Land Types

        /// <summary>
        /// Returns the climate regions whose climate domain is linked in ass_region_climate_domain
        /// to the current country's region. ShrItems.Country and its Region must be non-null, or
        /// building the SQL throws NullReferenceException. If a domain is linked to the region more
        /// than once, each of its climate regions appears once per link.
        /// </summary>
        public IEnumerable<ClimateRegion> ClimateRegionInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT cr.[id], cd.[domain], cd.[id] AS domain_id, cr.[region], cr.[gsl_domain_id] ";
            sql += "FROM ((ass_region_climate_domain ass_rcd INNER JOIN cl_climate_domain cd ON ass_rcd.climate_domain_id = cd.id) ";
            sql += "       INNER JOIN cl_climate_region cr ON cr.domain_id = cd.id) ";
            // The filter uses the region of whichever country is current when the method runs, so
            // the result changes when the country changes.
            sql += "WHERE ass_rcd.region_id = " + ShrItems.Country.Region.Id;
            cmd.CommandText = sql;

            IList<ClimateRegion> retList = new List<ClimateRegion>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // region and domain become empty strings when null. id, domain_id and
                // gsl_domain_id are converted directly and throw on null.
                retList.Add(new ClimateRegion
                {
                    Id = Convert.ToInt32(data["id"]),
                    Region = data["region"] != DBNull.Value ? (string)data["region"] : string.Empty,
                    DomainId = Convert.ToInt32(data["domain_id"]),
                    GslDomainId = Convert.ToInt32(data["gsl_domain_id"]),
                    Domain = data["domain"] != DBNull.Value ? (string)data["domain"] : string.Empty
                });
            });
            return retList;
        }

        /// <summary>
        /// Returns all soil types without ordering. full_name and abbr are cast directly and must
        /// be non-null; remark becomes empty when null.
        /// </summary>
        public IEnumerable<SoilType> SoilTypeInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT id, abbr, full_name, remark ";
            sql += "FROM cl_soil_type";
            cmd.CommandText = sql;

            IList<SoilType> retList = new List<SoilType>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new SoilType
                {
                    Id = Convert.ToInt32(data["ID"]),
                    FullName = (string)data["full_name"],
                    Abbr = (string)data["abbr"],
                    Remark = data["remark"] != DBNull.Value ? (string)data["remark"] : string.Empty
                });
            });

            return retList;
        }
        
        /// <summary>
        /// Returns every climate-region/eco-zone pairing, unfiltered by country. Id is the id of
        /// the association row, so one eco zone appears once for each climate region it is linked
        /// to, each time with its region id and name.
        /// </summary>
        public IEnumerable<EcosystemType> EcosystemTypeInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT rz_ass.id, rz_ass.eco_zone_id AS zone_id, ez.[zone], ez.[code], ez.zone_criteria, rz_ass.clim_region_id AS region_id, cr.[region] ";
            sql += " FROM ((ass_clim_region_eco_zone rz_ass INNER JOIN cl_climate_region cr ON rz_ass.clim_region_id = cr.id) ";
            sql += "   INNER JOIN cl_eco_zone ez ON rz_ass.eco_zone_id = ez.id)"; 

            cmd.CommandText = sql;

            IList<EcosystemType> retList = new List<EcosystemType>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // region, code, zone_criteria and zone are cast directly, so a null in any of them
                // throws InvalidCastException and stops the load.
                retList.Add(new EcosystemType
                {
                    Id = Convert.ToInt32(data["id"]),
                    ClimateRegionId = Convert.ToInt32(data["region_id"]),
                    ClimateRegion = (string)data["region"],
                    Code = (string)data["code"],
                    Criteria = (string)data["zone_criteria"],
                    EcoZoneId = Convert.ToInt32(data["zone_id"]),
                    EcoZone = (string)data["zone"]
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns the plain list of eco zones with their code and criteria. code, zone_criteria
        /// and zone must be non-null, because they are cast without a check.
        /// </summary>
        public IEnumerable<EcoZone> EcoZoneInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT id, [zone], [code], zone_criteria FROM cl_eco_zone";

            cmd.CommandText = sql;

            IList<EcoZone> retList = new List<EcoZone>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new EcoZone
                {
                    Id = Convert.ToInt32(data["id"]),
                    Code = (string)data["code"],
                    Criteria = (string)data["zone_criteria"],
                    EcoZoneValue = (string)data["zone"]
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns all age classes. The text columns become empty strings when null, and only id
        /// must be present.
        /// </summary>
        public IEnumerable<AgeClass> AgeClassInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT id, age_class, remark ";
            sql += "FROM cl_age_class";
            cmd.CommandText = sql;

            IList<AgeClass> retList = new List<AgeClass>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new AgeClass
                {
                    Id = Convert.ToInt32(data["id"]),
                    AgeClassValue = data["age_class"] != DBNull.Value ? (string)data["age_class"] : string.Empty,
                    Remark = data["remark"] != DBNull.Value ? (string)data["remark"] : string.Empty
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns all continent types. type and remark become empty strings when null.
        /// </summary>
        public IEnumerable<ContinentType> ContinentTypeInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT id, [type], remark ";
            sql += "FROM cl_continent_type";
            cmd.CommandText = sql;

            IList<ContinentType> retList = new List<ContinentType>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new ContinentType
                {
                    Id = Convert.ToInt32(data["id"]),
                    ContinentTypeValue = data["type"] != DBNull.Value ? (string)data["type"] : string.Empty,
                    Remark = data["remark"] != DBNull.Value ? (string)data["remark"] : string.Empty
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns forest species with the name of their leaf type. The inner join leaves out any
        /// species whose leaf_type_id has no row in cl_leaf_type.
        /// </summary>
        public IEnumerable<ForestSpiece> ForestTypeInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT fs.id, fs.spiece, lt.leaf_type ";
            sql += "FROM (cl_forest_spieces fs INNER JOIN cl_leaf_type lt ON fs.leaf_type_id = lt.id)";

            cmd.CommandText = sql;

            IList<ForestSpiece> retList = new List<ForestSpiece>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new ForestSpiece
                {
                    Id = Convert.ToInt32(data["id"]),
                    Spiece = data["spiece"] != DBNull.Value ? (string)data["spiece"] : string.Empty,
                    LeafType = data["leaf_type"] != DBNull.Value ? (string)data["leaf_type"] : string.Empty
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns growing stock levels sorted by domain and then by ord, so all levels of one
        /// domain are next to each other and in their stored display order. interval and remark
        /// become empty strings when null.
        /// </summary>
        public IEnumerable<GrowingStockLevel> GrowingStockLevelInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT id, gsl_domain_id, [interval], remark ";
            sql += "FROM cl_growing_stock_level ORDER BY gsl_domain_id, ord";
            cmd.CommandText = sql;

            IList<GrowingStockLevel> retList = new List<GrowingStockLevel>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new GrowingStockLevel
                {
                    Id = Convert.ToInt32(data["id"]),
                    DomainId = Convert.ToInt32(data["gsl_domain_id"]),
                    GrowingStockLevelValue = data["interval"] != DBNull.Value ? (string)data["interval"] : string.Empty,
                    Remark = data["remark"] != DBNull.Value ? (string)data["remark"] : string.Empty
                });
            });


            return retList;
        }

        /// <summary>
        /// Returns carbon fractions per climate domain and tree part. A null fraction becomes 0,
        /// and the text columns become empty strings.
        /// </summary>
        public IEnumerable<CarbonFraction> CarbonFractionInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT id, climate_domain_id, part_of_tree, fraction, [interval], reference ";
            sql += "FROM cl_carbon_fraction";
            cmd.CommandText = sql;

            IList<CarbonFraction> retList = new List<CarbonFraction>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new CarbonFraction
                {
                    Id = Convert.ToInt32(data["id"]),
                    DomainId = Convert.ToInt32(data["climate_domain_id"]),
                    PartOfTree = data["part_of_tree"] != DBNull.Value ? (string)data["part_of_tree"] : string.Empty,
                    Fraction = data["fraction"] != DBNull.Value ? Convert.ToDouble(data["fraction"]) : 0,
                    Interval = data["interval"] != DBNull.Value ? (string)data["interval"] : string.Empty,
                    Reference = data["reference"] != DBNull.Value ? (string)data["reference"] : string.Empty
                });
            });


            return retList;
        }

        /// <summary>
        /// Returns below-to-above-ground biomass ratios with their species name. The WHERE clause
        /// works as an inner join, so a ratio row whose forest_spiece_id has no species is left
        /// out. The species id is stored as PlantationTypeId, and a null ratio becomes 0.
        /// </summary>
        public IEnumerable<BGB2AGBRatio> BGB2AGBRatioInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT r.id, r.eco_zone_id, r.forest_spiece_id, r.ag_biomass, r.[ratio], r.[interval], r.reference, fs.spiece ";
            sql += "FROM cl_ratio r, cl_forest_spieces fs WHERE ";
            sql += "r.forest_spiece_id = fs.ID";
            cmd.CommandText = sql;

            IList<BGB2AGBRatio> retList = new List<BGB2AGBRatio>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new BGB2AGBRatio
                {
                    Id = Convert.ToInt32(data["id"]),
                    EcoZoneId = (data["eco_zone_id"] != DBNull.Value ? Convert.ToInt32(data["eco_zone_id"]) : -1),
                    PlantationTypeId = (data["forest_spiece_id"] != DBNull.Value ? Convert.ToInt32(data["forest_spiece_id"]) : -1),
                    Spiece = Utilities.Convert2StringOrDefault(data["spiece"], ""),
                    AboveGroundBiomass = data["ag_biomass"] != DBNull.Value ? (string)data["ag_biomass"] : string.Empty,
                    Ratio = data["ratio"] != DBNull.Value ? Convert.ToDouble(data["ratio"]) : 0,
                    Interval = data["interval"] != DBNull.Value ? (string)data["interval"] : string.Empty,
                    Reference = data["reference"] != DBNull.Value ? (string)data["reference"] : string.Empty
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns BCEF values with their type name and species. DISTINCT collapses identical
        /// result rows, and the two inner joins drop values whose type or species has no match.
        /// Null ids become -1, a null value becomes 0 and null texts become empty strings.
        /// </summary>
        public IEnumerable<BCEF> BCEFInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT DISTINCT v.id, v.climate_region_id, v.forest_type_id, fs.spiece, v.bcef_id, t.bcef_name, v.level_id, v.[value], v.[interval] ";
            sql += "FROM ((cl_bcef_values v INNER JOIN cl_bcef_types t ON (v.bcef_id = t.id)) ";
            sql += "INNER JOIN cl_forest_spieces fs ON (fs.ID = v.forest_type_id))";

            cmd.CommandText = sql;

            IList<BCEF> retList = new List<BCEF>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new BCEF
                {
                    Id = Convert.ToInt32(data["id"]),
                    ClimateRegionID = (data["climate_region_id"] != DBNull.Value ? Convert.ToInt32(data["climate_region_id"]) : -1),
                    ForestTypeId = (data["forest_type_id"] != DBNull.Value ? Convert.ToInt32(data["forest_type_id"]) : -1),
                    Spiece = Utilities.Convert2StringOrDefault(data["spiece"], ""),
                    BCEFTypeId = (data["bcef_id"] != DBNull.Value ? Convert.ToInt32(data["bcef_id"]) : -1),
                    BCEFTypeLegend = data["bcef_name"] != DBNull.Value ? (string)data["bcef_name"] : string.Empty,
                    LevelId = data["level_id"] != DBNull.Value ? Convert.ToInt32(data["level_id"]) : -1,
                    Value = data["value"] != DBNull.Value ? Convert.ToDouble(data["value"]) : 0,
                    Interval = data["interval"] != DBNull.Value ? (string)data["interval"] : string.Empty
                });
            });


            return retList;
        }

        /// <summary>
        /// Returns default reference carbon stocks per soil type and climate region. A null soil or
        /// region id becomes -1 and a null def_value becomes 0.
        /// </summary>
        public IEnumerable<ReferenceCarbonStock> ReferenceCarbonStockInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT rcs.id, rcs.soil_type_id, rcs.climate_region_id, rcs.def_value, rcs.remark ";
            sql += "FROM cl_reference_carbon_stock rcs";
            cmd.CommandText = sql;

            IList<ReferenceCarbonStock> retList = new List<ReferenceCarbonStock>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new ReferenceCarbonStock
                {
                    Id = Convert.ToInt32(data["id"]),
                    SoilTypeId = (data["soil_type_id"] != DBNull.Value ? Convert.ToInt32(data["soil_type_id"]) : -1),
                    ClimateRegionId = (data["climate_region_id"] != DBNull.Value ? Convert.ToInt32(data["climate_region_id"]) : -1),
                    Value = data["def_value"] != DBNull.Value ? Convert.ToDouble(data["def_value"]) : 0,
                    Remark = data["remark"] != DBNull.Value ? (string)data["remark"] : string.Empty
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns species with their leaf type, sorted by ord. Id and PlantationSpieceTypeId are
        /// both read from the same id column; the second goes through convertInt32OrDefault, so it
        /// would be -1 where Id would throw.
        /// </summary>
        public IEnumerable<ForestSpieceExtended> PlantationSpieceInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT a.ID, a.spiece, a.leaf_type_id, b.leaf_type FROM cl_forest_spieces a, cl_leaf_type b WHERE ";
            sql += "a.leaf_type_id = b.id ";
            sql += "ORDER BY a.ord";

            cmd.CommandText = sql;

            IList<ForestSpieceExtended> retList = new List<ForestSpieceExtended>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new ForestSpieceExtended
                {
                    Id = Convert.ToInt32(data["id"]),
                    PlantationSpieceTypeId = convertInt32OrDefault(data["id"]),
                    Spiece = data["spiece"] != DBNull.Value ? (string)data["spiece"] : string.Empty,
                    LeafType = data["leaf_type"] != DBNull.Value ? (string)data["leaf_type"] : string.Empty
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns above-ground biomass rows. The left join to species is there only so the rows
        /// can be ordered by the species' ord; it keeps rows without a plant type.
        /// </summary>
        public IEnumerable<AboveGroundBiomass> AboveGroundBiomassInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            // string.Format with no arguments returns this verbatim string unchanged, which works
            // because the text contains no braces.
            sql = string.Format(@"SELECT a.[ID], a.[eco_zone_id], a.[region_id], a.[continent_type_id], a.[age_class_id], a.[plantation], a.[plant_type_id], a.[value], a.[interval],
                                    b.ord
                                    FROM cl_above_ground_biomass a left join cl_forest_spieces b ON a.plant_type_id = b.id
                                    ORDER BY b.ord");

            cmd.CommandText = sql;

            IList<AboveGroundBiomass> retList = new List<AboveGroundBiomass>();
            AboveGroundBiomass agb = null;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // eco_zone_id, id, plantation and region_id are converted without null checks, and
                // Convert throws InvalidCastException on DBNull. So those four columns must always
                // be filled.
                agb = new AboveGroundBiomass
                {
                    EcoRegionId = Convert.ToInt32(data["eco_zone_id"]),
                    Id = Convert.ToInt32(data["id"]),
                    Interval = Utilities.Convert2StringOrDefault(data["interval"], string.Empty),
                    Plantation = Convert.ToBoolean(data["plantation"]),
                    RegionId = Convert.ToInt32(data["region_id"])
                };
                // The four optional columns are assigned only when present. Otherwise the
                // properties keep the values AboveGroundBiomass gives them on construction, not
                // the -1 or 0 defaults used elsewhere in this class.
                if (data["value"] != DBNull.Value)
                    agb.Value = Convert.ToDouble(data["value"]);
                if (data["plant_type_id"] != DBNull.Value)
                    agb.PlantationTypeId = Convert.ToInt32(data["plant_type_id"]);
                if (data["age_class_id"] != DBNull.Value)
                    agb.AgeClassId = Convert.ToInt32(data["age_class_id"]);
                if (data["continent_type_id"] != DBNull.Value)
                    agb.ContinentTypeId = Convert.ToInt32(data["continent_type_id"]);
                retList.Add(agb);
            });

            return retList;
        }

        /// <summary>
        /// Builds an interval text from two bound columns, either of which may be null. Examples:
        /// (null, null) gives "", (5, null) gives "5", (null, 10) gives "10" and (5, 10) gives "5 -
        /// 10".
        /// </summary>
        private string formatRangeToInterval(object lowRange, object highRange)
        {
            if (highRange == DBNull.Value)
            {
                if (lowRange == DBNull.Value)
                    return string.Empty;
                return lowRange.ToString();
            }
            else
            {
                if (lowRange == DBNull.Value)
                    return highRange.ToString();
                return string.Format("{0} - {1}", lowRange, highRange);
            }
        }

        /// <summary>
        /// Reads net biomass rows into the same AboveGroundBiomass type, from a separate table with
        /// low and high interval bounds and a reference. There is no ORDER BY, so the order is
        /// whatever the database returns.
        /// </summary>
        public IEnumerable<AboveGroundBiomass> AboveGroundNetBiomassInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = string.Format(@"SELECT [ID], [eco_zone_id], [region_id], [continent_type_id], [age_class_id], [plantation], [plant_type_id], [value], [interval_low], [interval_high], [reference]
                                    FROM cl_above_ground_net_biomass");

            cmd.CommandText = sql;

            IList<AboveGroundBiomass> retList = new List<AboveGroundBiomass>();
            AboveGroundBiomass agb = null;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // The interval is composed from the two bound columns, and a null region becomes
                // -1. Eco zone, id and plantation must still be non-null.
                agb = new AboveGroundBiomass
                {
                    EcoRegionId = Convert.ToInt32(data["eco_zone_id"]),
                    Id = Convert.ToInt32(data["id"]),
                    Interval = formatRangeToInterval(data["interval_low"], data["interval_high"]),
                    Plantation = Convert.ToBoolean(data["plantation"]),
                    References = Utilities.Convert2StringOrDefault(data["reference"], string.Empty),
                    RegionId = Utilities.Convert2Int32OrDefault(data["region_id"], -1)
                };
                if (data["value"] != DBNull.Value)
                    agb.Value = Convert.ToDouble(data["value"]);
                if (data["plant_type_id"] != DBNull.Value)
                    agb.PlantationTypeId = Convert.ToInt32(data["plant_type_id"]);
                if (data["age_class_id"] != DBNull.Value)
                    agb.AgeClassId = Convert.ToInt32(data["age_class_id"]);
                if (data["continent_type_id"] != DBNull.Value)
                    agb.ContinentTypeId = Convert.ToInt32(data["continent_type_id"]);
                retList.Add(agb);
            });

            return retList;
        }

        /// <summary>
        /// Returns dead-organic-matter emission factors with their climate domain name. The WHERE
        /// clause acts as an inner join, so only factors with an existing domain are returned.
        /// </summary>
        public IEnumerable<DOSEmissionFactor> DOSEmissionFactorInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT a.[id], a.[climate_domain_id], b.[domain], a.[ef_value], a.[interval] FROM ";
            sql += "cl_dos_emission_factor a, cl_climate_domain b ";
            sql += "WHERE a.climate_domain_id = b.id";

            cmd.CommandText = sql;

            IList<DOSEmissionFactor> retList = new List<DOSEmissionFactor>();
            DOSEmissionFactor def = null;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // The (int) unboxing needs id to be a non-null Int32 column; any other stored type
                // throws InvalidCastException even if the number would fit. The other fields fall
                // back to -1, empty text or 0.0.
                def = new DOSEmissionFactor
                {
                    Id = (int)rd["id"],
                    DomainId = Utilities.Convert2Int32OrDefault(rd["climate_domain_id"], -1),
                    Domain = Utilities.Convert2StringOrDefault(rd["domain"], string.Empty),
                    EmissionFactor = Utilities.Convert2DoubleOrDefault(rd["ef_value"], 0.0),
                    Interval = Utilities.Convert2StringOrDefault(rd["interval"], string.Empty)
                };
                retList.Add(def);
            });

            return retList;
        }

        /// <summary>
        /// Returns all leaf types. id is unboxed directly as int, and a null name becomes an empty
        /// string.
        /// </summary>
        public IEnumerable<LeafType> LeafTypeInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT id, leaf_type FROM cl_leaf_type";

            cmd.CommandText = sql;

            IList<LeafType> retList = new List<LeafType>();
            LeafType lt = null;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                lt = new LeafType()
                    {
                        Id = (int)rd["id"],
                        LeafTypeValue = Utilities.Convert2StringOrDefault(rd["leaf_type"], string.Empty)
                    };
                retList.Add(lt);
            });

            return retList;
        }

        /// <summary>
        /// Returns litter stocks per climate region and leaf type. id, climate_region_id and
        /// leaf_type_id are unboxed as int and must be non-null Int32 values. A null litter becomes
        /// 0.0 and a null range becomes empty.
        /// </summary>
        public IEnumerable<Litter> LitterInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT id, climate_region_id, leaf_type_id, litter, range FROM cl_litter_stock";

            cmd.CommandText = sql;

            IList<Litter> retList = new List<Litter>();
            Litter lt = null;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                lt = new Litter()
                {
                    Id = (int)rd["id"],
                    ClimateRegionId = (int)rd["climate_region_id"],
                    LeafTypeId = (int)rd["leaf_type_id"],
                    LitterValue = Utilities.Convert2DoubleOrDefault(rd["litter"], 0.0),
                    Range = Utilities.Convert2StringOrDefault(rd["range"], string.Empty)
                };
                retList.Add(lt);
            });

            return retList;
        }

        /// <summary>
        /// Returns perennial cropland types with their names; a null name becomes an empty string.
        /// </summary>
        public IEnumerable<CroplandType> CroplandTypeInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT id, cropland_type ";
            sql += "FROM cl_perrenial_cropland_type";

            cmd.CommandText = sql;

            IList<CroplandType> retList = new List<CroplandType>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new CroplandType
                {
                    Id = Convert.ToInt32(data["id"]),
                    CroplandTypeName = convertStringOrDefault(data["cropland_type"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns vegetation types paired with climate regions. Id is the association row id and
        /// VegetationTypeId the vegetation type's own id, so one vegetation type appears once for
        /// each region it belongs to.
        /// </summary>
        public IEnumerable<VegetationType> VegetationTypeInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT ass.id, v.id as vt_id, v.vegetation_type, v.description, cr.ID as region_id ";
            sql += "FROM ass_vegetation_type_climate_region ass, cl_vegetation_type v, cl_climate_region cr WHERE ";
            sql += "ass.climate_region_id = cr.ID AND ";
            sql += "ass.vegetation_type_id = v.ID";

            cmd.CommandText = sql;

            IList<VegetationType> retList = new List<VegetationType>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new VegetationType
                {
                    Id = Convert.ToInt32(data["id"]),
                    VegetationTypeId = Convert.ToInt32(data["vt_id"]),
                    ClimateRegionId = convertInt32OrDefault(data["region_id"]),
                    VegetationTypeName = convertStringOrDefault(data["vegetation_type"]),
                    Description = convertStringOrDefault(data["description"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns the factor types per land type. factory_type fills FactorTypeName, and a null
        /// land type id becomes -1.
        /// </summary>
        public IEnumerable<FactorType> FactorTypeInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT id, land_type_id, factory_type, description ";
            sql += "FROM cl_factor_type";

            cmd.CommandText = sql;

            IList<FactorType> retList = new List<FactorType>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new FactorType
                {
                    Id = Convert.ToInt32(data["id"]),
                    FactorTypeName = convertStringOrDefault(data["factory_type"]),
                    LandTypeId = convertInt32OrDefault(data["land_type_id"]),
                    Description = convertStringOrDefault(data["description"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns rice ecosystems with their descriptions and a flooded flag that is derived from
        /// the id.
        /// </summary>
        public IEnumerable<RiceEcosystem> RiceEcosystemInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT id, ecosystem, description ";
            sql += "FROM cl_rice_ecosystem";

            cmd.CommandText = sql;

            IList<RiceEcosystem> retList = new List<RiceEcosystem>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                RiceEcosystem h = new RiceEcosystem
                {
                    Id = Convert.ToInt32(data["id"]),
                    Ecosystem = convertStringOrDefault(data["ecosystem"]),
                    Description = convertStringOrDefault(data["description"])
                };
                // The flag is set after construction and depends only on Id: every id except 2 is
                // marked flooded. Example: Id 1 gives true, Id 2 gives false and Id 3 gives true.
                h.Flooded = h.Id != 2;  // this is a lousy way of determining whether rice is flooded
                retList.Add(h);
            });

            return retList;
        }

        /// <summary>
        /// Returns above-ground biomass defaults for cropland. Both inner joins leave out rows
        /// whose region or cropland type has no match.
        /// </summary>
        public IEnumerable<AGBiomass4Cropland> AGBiomass4CroplandInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT ag.id, ag.region_id, ag.region_name, ag.eco_region_id, ag.eco_region_name, ag.cropland_type_id, ag.cropland_type_extension, ";
            sql += "ag.above_ground_biomass, ag.range, ag.error, ag.references, r.region_name AS reg_name, pct.cropland_type ";
            sql += "FROM (ag_biomass_for_cropland ag INNER JOIN region r ON ag.region_id = r.region_id) ";
            sql += "INNER JOIN cl_perrenial_cropland_type pct ON ag.cropland_type_id = pct.id";

            cmd.CommandText = sql;

            IList<AGBiomass4Cropland> retList = new List<AGBiomass4Cropland>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // CroplandType appends the extension after " - " when one is present; for example,
                // type "T" with extension "E" becomes "T - E". RegionName prefers the row's own
                // region_name and falls back to the joined region's name when it is null.
                retList.Add(new AGBiomass4Cropland
                {
                    Id = Convert.ToInt32(data["id"]),
                    AGBiomass = convertDoubleOrDefault(data["above_ground_biomass"]),
                    CroplandTypeId = convertInt32OrDefault(data["cropland_type_id"]),
                    CroplandType = data["cropland_type_extension"] == DBNull.Value ? convertStringOrDefault(data["cropland_type"]) : string.Format("{0} - {1}", convertStringOrDefault(data["cropland_type"]), convertStringOrDefault(data["cropland_type_extension"])),
                    EcoRegionId = Utilities.Convert2Int32OrDefault(data["eco_region_id"], -1),
                    EcoRegionName = convertStringOrDefault(data["eco_region_name"]),
                    Error = convertStringOrDefault(data["error"]),
                    Range = convertStringOrDefault(data["range"]),
                    Reference = convertStringOrDefault(data["references"]),
                    RegionId = convertInt32OrDefault(data["region_id"]),
                    RegionName = data["region_name"] == DBNull.Value ? convertStringOrDefault(data["reg_name"]) : convertStringOrDefault(data["region_name"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns the default relative stock change factors for cropland. Each row combines a
        /// level with a temperature and moisture regime. Null numbers become 0, null ids -1 and
        /// null texts empty strings.
        /// </summary>
        public IEnumerable<RelativeStockChangeFactor4Cropland> RelativeStockChangeFactor4CroplandInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT id, factor_type_id, [level], temperature_regime, moisture_regime, ipcc_default, error ";
            sql += "FROM default_relative_stock_change_factor_cropland";

            cmd.CommandText = sql;

            IList<RelativeStockChangeFactor4Cropland> retList = new List<RelativeStockChangeFactor4Cropland>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new RelativeStockChangeFactor4Cropland
                {
                    Id = Convert.ToInt32(data["id"]),
                    Error = convertStringOrDefault(data["error"]),
                    FactorTypeId = convertInt32OrDefault(data["factor_type_id"]),
                    IpccDefault = convertDoubleOrDefault(data["ipcc_default"]),
                    Level = convertStringOrDefault(data["level"]),
                    MoistureRegime = convertStringOrDefault(data["moisture_regime"]),
                    TemperatureRegime = convertStringOrDefault(data["temperature_regime"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns default annual emission factors with IPCC code and climate region name. The LEFT
        /// JOIN keeps factors that have no region, which then get ClimateRegionId -1 and an empty
        /// ClimateRegionName.
        /// </summary>
        public IEnumerable<DefaultValueWithErrorRange> AnnualEFInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT a.id, ipcc_code, a.climate_region_id, cr.region, a.default_value, a.error_range ";
            sql += "FROM default_annual_emission_factor a ";
            sql += "LEFT JOIN cl_climate_region cr ON (a.climate_region_id = cr.ID)";

            cmd.CommandText = sql;

            IList<DefaultValueWithErrorRange> retList = new List<DefaultValueWithErrorRange>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new DefaultValueWithErrorRange
                {
                    Id = Convert.ToInt32(data["id"]),
                    ClimateRegionId = convertInt32OrDefault(data["climate_region_id"]),
                    ClimateRegionName = Utilities.Convert2StringOrDefault(data["region"], string.Empty),
                    ErrorRange = convertStringOrDefault(data["error_range"]),
                    DefaultValue = convertDoubleOrDefault(data["default_value"]),
                    IpccCode = convertStringOrDefault(data["ipcc_code"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Same shape as the annual emission factors, read from the harvest/maturity cycle table
        /// without an IPCC code. A missing region gives -1 and an empty name.
        /// </summary>
        public IEnumerable<DefaultValueWithErrorRange> HarvestCycleInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT a.id, a.climate_region_id, cr.region, a.default_value, a.error_range ";
            sql += "FROM default_harvest_maturity_cycle a ";
            sql += "LEFT JOIN cl_climate_region cr ON (a.climate_region_id = cr.ID)";

            cmd.CommandText = sql;

            IList<DefaultValueWithErrorRange> retList = new List<DefaultValueWithErrorRange>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new DefaultValueWithErrorRange
                {
                    Id = Convert.ToInt32(data["id"]),
                    ClimateRegionId = convertInt32OrDefault(data["climate_region_id"]),
                    ClimateRegionName = Utilities.Convert2StringOrDefault(data["region"], string.Empty),
                    ErrorRange = convertStringOrDefault(data["error_range"]),
                    DefaultValue = convertDoubleOrDefault(data["default_value"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Reads default biomass carbon loss per climate region into the shared
        /// value-with-error-range type. A null default value becomes 0.
        /// </summary>
        public IEnumerable<DefaultValueWithErrorRange> BiomassCarbonLossInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT a.id, a.climate_region_id, cr.region, a.default_value, a.error_range ";
            sql += "FROM default_biomass_carbon_loss a ";
            sql += "LEFT JOIN cl_climate_region cr ON (a.climate_region_id = cr.ID)";

            cmd.CommandText = sql;

            IList<DefaultValueWithErrorRange> retList = new List<DefaultValueWithErrorRange>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new DefaultValueWithErrorRange
                {
                    Id = Convert.ToInt32(data["id"]),
                    ClimateRegionId = convertInt32OrDefault(data["climate_region_id"]),
                    ClimateRegionName = Utilities.Convert2StringOrDefault(data["region"], string.Empty),
                    ErrorRange = convertStringOrDefault(data["error_range"]),
                    DefaultValue = convertDoubleOrDefault(data["default_value"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Reads default biomass accumulation rates per climate region. The LEFT JOIN keeps rates
        /// that have no region.
        /// </summary>
        public IEnumerable<DefaultValueWithErrorRange> BiomassAccumulationRateInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT a.id, a.climate_region_id, cr.region, a.default_value, a.error_range ";
            sql += "FROM default_biomass_accumulation_rate a ";
            sql += "LEFT JOIN cl_climate_region cr ON (a.climate_region_id = cr.ID)";

            cmd.CommandText = sql;

            IList<DefaultValueWithErrorRange> retList = new List<DefaultValueWithErrorRange>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new DefaultValueWithErrorRange
                {
                    Id = Convert.ToInt32(data["id"]),
                    ClimateRegionId = convertInt32OrDefault(data["climate_region_id"]),
                    ClimateRegionName = Utilities.Convert2StringOrDefault(data["region"], string.Empty),
                    ErrorRange = convertStringOrDefault(data["error_range"]),
                    DefaultValue = convertDoubleOrDefault(data["default_value"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Reads default biomass carbon stocks per climate region, mapped the same way as the other
        /// default-value tables above.
        /// </summary>
        public IEnumerable<DefaultValueWithErrorRange> BiomassCarbonStockInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT a.id, a.climate_region_id, cr.region, a.default_value, a.error_range ";
            sql += "FROM default_biomass_carbon_stock a ";
            sql += "LEFT JOIN cl_climate_region cr ON (a.climate_region_id = cr.ID)";

            cmd.CommandText = sql;

            IList<DefaultValueWithErrorRange> retList = new List<DefaultValueWithErrorRange>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new DefaultValueWithErrorRange
                {
                    Id = Convert.ToInt32(data["id"]),
                    ClimateRegionId = convertInt32OrDefault(data["climate_region_id"]),
                    ClimateRegionName = Utilities.Convert2StringOrDefault(data["region"], string.Empty),
                    ErrorRange = convertStringOrDefault(data["error_range"]),
                    DefaultValue = convertDoubleOrDefault(data["default_value"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Builds its list in code, with no database access: a single entry with Id 1, default
        /// value 10 and error range "+/- 75%". A new list is created on each call, so changes a
        /// caller makes to it are not shared.
        /// </summary>
        public IEnumerable<DefaultValueWithErrorRange> AGBiomassAnnualCrops()
        {
            IList<DefaultValueWithErrorRange> retList = new List<DefaultValueWithErrorRange>();
            retList.Add(new DefaultValueWithErrorRange()
                            {
                                Id = 1,
                                ErrorRange = "+/- 75%",
                                DefaultValue = 10
                            });
            return retList;
        }

        /// <summary>
        /// Returns the default relative stock change factors for grassland. A null improved flag
        /// reads as true, so such rows count as improved grassland.
        /// </summary>
        public IEnumerable<RelativeStockChangeFactor4Grassland> RelativeStockChangeFactor4GrasslandInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT id, factor_type_id, improved, [level], climate_regime, ipcc_default, error ";
            sql += "FROM default_relative_stock_change_factor_grassland";

            cmd.CommandText = sql;

            IList<RelativeStockChangeFactor4Grassland> retList = new List<RelativeStockChangeFactor4Grassland>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new RelativeStockChangeFactor4Grassland
                {
                    Id = Convert.ToInt32(data["id"]),
                    Error = convertStringOrDefault(data["error"]),
                    FactorTypeId = convertInt32OrDefault(data["factor_type_id"]),
                    Improved = convertBoolOrDefault(data["improved"]),
                    IpccDefault = convertDoubleOrDefault(data["ipcc_default"]),
                    Level = convertStringOrDefault(data["level"]),
                    ClimateRegime = convertStringOrDefault(data["climate_regime"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns expansion factors per vegetation type. default_value fills Ratio, and a null n
        /// becomes -1 rather than 0.
        /// </summary>
        public IEnumerable<ExpansionFactor4Grassland> ExpansionFactor4GrasslandTypeInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT id, vegetation_type_id, default_value, n, error ";
            sql += "FROM default_expansion_factor_for_grassland";

            cmd.CommandText = sql;

            IList<ExpansionFactor4Grassland> retList = new List<ExpansionFactor4Grassland>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new ExpansionFactor4Grassland
                {
                    Id = Convert.ToInt32(data["id"]),
                    VegetationTypeId = convertInt32OrDefault(data["vegetation_type_id"]),
                    N = convertInt32OrDefault(data["n"]),
                    Ratio = convertDoubleOrDefault(data["default_value"]),
                    Error = convertStringOrDefault(data["error"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Reads default grassland biomass stocks per climate region, with the same LEFT JOIN and
        /// null defaults as the other default-value tables.
        /// </summary>
        public IEnumerable<DefaultValueWithErrorRange> GrasslandBiomassStockInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT a.id, a.climate_region_id, cr.region, a.default_value, a.error_range ";
            sql += "FROM default_biomass_stock_grassland a ";
            sql += "LEFT JOIN cl_climate_region cr ON (a.climate_region_id = cr.ID)";

            cmd.CommandText = sql;

            IList<DefaultValueWithErrorRange> retList = new List<DefaultValueWithErrorRange>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new DefaultValueWithErrorRange
                {
                    Id = Convert.ToInt32(data["id"]),
                    ClimateRegionId = convertInt32OrDefault(data["climate_region_id"]),
                    ClimateRegionName = Utilities.Convert2StringOrDefault(data["region"], string.Empty),
                    ErrorRange = convertStringOrDefault(data["error_range"]),
                    DefaultValue = convertDoubleOrDefault(data["default_value"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns all nutrient types with their descriptions; null texts become empty strings.
        /// </summary>
        public IEnumerable<NutrientType> NutrientTypeInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT id, nutrient_type, description ";
            sql += "FROM cl_nutrient_type ";

            cmd.CommandText = sql;

            IList<NutrientType> retList = new List<NutrientType>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new NutrientType
                {
                    Id = Convert.ToInt32(data["id"]),
                    NutrientTypeName = convertStringOrDefault(data["nutrient_type"]),
                    Description = convertStringOrDefault(data["description"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns default CO2 emission factors through the association table. Id is the
        /// association row id and FactorId the factor's id, so one factor value appears once for
        /// each climate zone and nutrient type pairing it is linked to.
        /// </summary>
        public IEnumerable<DefaultEFValue> DefaultCO2EF4WetlandTypeInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT t1.id, t2.id AS def_ef_id, t1.climate_zone_id, t1.nutrient_type_id, ";
            sql += "t2.default_value, t2.uncertainty, t2.remark, t2.reference ";
            sql += "FROM default_emission_factor_for_grassland_ass t1 INNER JOIN default_co2_emission_factor_for_grassland t2 ";
            sql += "ON t1.default_co2_ef_for_grassland_id = t2.id ";

            cmd.CommandText = sql;

            IList<DefaultEFValue> retList = new List<DefaultEFValue>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new DefaultEFValue
                {
                    Id = Convert.ToInt32(data["id"]),
                    FactorId = convertInt32OrDefault(data["def_ef_id"]),
                    ClimateRegionId = convertInt32OrDefault(data["climate_zone_id"]),
                    DefaultValue = convertDoubleOrDefault(data["default_value"]),
                    NutrientTypeId = convertInt32OrDefault(data["nutrient_type_id"]),
                    Reference = convertStringOrDefault(data["reference"]),
                    Remark = convertStringOrDefault(data["remark"]),
                    Uncertainty = convertStringOrDefault(data["uncertainty"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Same association-based read for N2O factors, with the nutrient type name added. Because
        /// that join is also inner, associations whose nutrient type is missing are left out.
        /// </summary>
        public IEnumerable<DefaultEFValue> DefaultN2OEF4WetlandTypeInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT t1.id, t2.id AS def_ef_id, t1.climate_zone_id, t1.nutrient_type_id, nt.nutrient_type, ";
            sql += "t2.default_value, t2.uncertainty, t2.remark, t2.reference ";
            sql += "FROM ((default_emission_factor_for_grassland_ass t1 INNER JOIN default_n2o_emission_factor_for_grassland t2 ";
            sql += "ON t1.default_n2o_ef_for_grassland_id = t2.id) INNER JOIN cl_nutrient_type nt ON t1.nutrient_type_id = nt.id) ";

            cmd.CommandText = sql;

            IList<DefaultEFValue> retList = new List<DefaultEFValue>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new DefaultEFValue
                {
                    Id = Convert.ToInt32(data["id"]),
                    FactorId = convertInt32OrDefault(data["def_ef_id"]),
                    ClimateRegionId = convertInt32OrDefault(data["climate_zone_id"]),
                    DefaultValue = convertDoubleOrDefault(data["default_value"]),
                    NutrientTypeId = convertInt32OrDefault(data["nutrient_type_id"]),
                    NutrientTypeName = convertStringOrDefault(data["nutrient_type"]),
                    Reference = convertStringOrDefault(data["reference"]),
                    Remark = convertStringOrDefault(data["remark"]),
                    Uncertainty = convertStringOrDefault(data["uncertainty"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns air-dry peat carbon fractions by weight and by volume through the same
        /// association table. Id is the association id and FactorId the carbon-fraction row id.
        /// </summary>
        public IEnumerable<DefaultCFAirDryPeat> DefaultAirDryPeatCF4WetlandTypeInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT t1.id, t2.id AS def_cf_id, t1.climate_zone_id, t1.nutrient_type_id, nt.nutrient_type, ";
            sql += "t2.carbon_fraction_weight, t2.carbon_fraction_volume ";
            sql += "FROM ((default_emission_factor_for_grassland_ass t1 INNER JOIN default_carbon_fraction_grassland t2 ";
            sql += "ON t1.default_cf_for_grassland_id = t2.id) INNER JOIN cl_nutrient_type nt ON t1.nutrient_type_id = nt.id) ";

            cmd.CommandText = sql;

            IList<DefaultCFAirDryPeat> retList = new List<DefaultCFAirDryPeat>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new DefaultCFAirDryPeat
                {
                    Id = Convert.ToInt32(data["id"]),
                    FactorId = convertInt32OrDefault(data["def_cf_id"]),
                    ClimateRegionId = convertInt32OrDefault(data["climate_zone_id"]),
                    NutrientTypeId = convertInt32OrDefault(data["nutrient_type_id"]),
                    NutrientTypeName = convertStringOrDefault(data["nutrient_type"]),
                    CarbonFractionWeight = convertDoubleOrDefault(data["carbon_fraction_weight"]),
                    CarbonFractionVolume = convertDoubleOrDefault(data["carbon_fraction_volume"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns carbon fractions of dry matter from a source that provides no id column.
        /// climate_domain_id is selected but not mapped here.
        /// </summary>
        public IEnumerable<DefaultCFDryMatter> DefaultDryMatterCF4WetlandInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT climate_domain_id, climate_region_id, part_of_tree, [fraction], [interval], [reference] ";
            sql += "FROM q_cl_carbon_fraction_of_dry_matter ";

            cmd.CommandText = sql;

            IList<DefaultCFDryMatter> retList = new List<DefaultCFDryMatter>();
            // Ids are produced here, starting at 1 for every call and rising by one per record.
            // They reflect the position in the result, not a stored key, so they can change if the
            // source order changes.
            int cntId = 1;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new DefaultCFDryMatter
                {
                    Id = cntId++,
                    ClimateRegionId = convertInt32OrDefault(data["climate_region_id"]),
                    Fraction = convertDoubleOrDefault(data["fraction"]),
                    Interval = convertStringOrDefault(data["interval"]),
                    PartOfTree = convertStringOrDefault(data["part_of_tree"]),
                    Reference = convertStringOrDefault(data["reference"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns above-ground biomass values for the wetland calculations, again with ids
        /// generated from 1 in read order.
        /// </summary>
        public IEnumerable<AGBiomass> AGBiomass4WetlandInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT eco_zone_id, [zone], clim_region_id, region_id, region_name, ";
            sql += "continent_type_id, [type], [value], [interval] ";
            sql += "FROM q_cl_above_ground_biomass ";

            cmd.CommandText = sql;

            IList<AGBiomass> retList = new List<AGBiomass>();
            int cntId = 1;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // RegionName joins the region name and its type, such as "A (B)", or keeps just
                // the name when the type is empty or null.
                retList.Add(new AGBiomass
                {
                    Id = cntId++,
                    ClimateRegionId = convertInt32OrDefault(data["clim_region_id"]),
                    EcoRegionId = convertInt32OrDefault(data["eco_zone_id"]),
                    EcoRegionName = convertStringOrDefault(data["zone"]),
                    Interval = convertStringOrDefault(data["interval"]),
                    RegionId = convertInt32OrDefault(data["region_id"]),
                    RegionName = formatRegion(convertStringOrDefault(data["region_name"]), convertStringOrDefault(data["type"])),
                    Value = convertDoubleOrDefault(data["value"])
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns the harvested-wood-product approaches ordered by ID. Both columns are cast
        /// directly, so they must be non-null, and ID must be an Int32.
        /// </summary>
        public IEnumerable<HWPApproach> HWPApproachInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT ID, approach FROM hwp_approach ORDER BY ID";

            cmd.CommandText = sql;

            IList<HWPApproach> retList = new List<HWPApproach>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                retList.Add(new HWPApproach
                {
                    Id = (int)rd["ID"],
                    Approach = (string)rd["approach"]
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns temperatures sorted in ascending order of value. temperature is unboxed as
        /// double and must be a non-null double column, and the text columns are cast directly.
        /// </summary>
        public IEnumerable<Temperature> TemperatureInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT id, type, temperature, display_val ";
            sql += "FROM temperature ORDER BY temperature";

            cmd.CommandText = sql;

            IList<Temperature> retList = new List<Temperature>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new Temperature
                {
                    Id = Convert.ToInt32(data["id"]),
                    Type = (string)data["type"],
                    Value = (double)data["temperature"],
                    DisplayValue = (string)data["display_val"]
                });
            });

            return retList;
        }

        /// <summary>
        /// Returns manure management systems ordered by id. Null system and definition texts become
        /// empty strings.
        /// </summary>
        public IEnumerable<MMS> MMSInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT id, system, definition ";
            sql += "FROM cl_mms ORDER BY id";

            cmd.CommandText = sql;

            IList<MMS> retList = new List<MMS>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                retList.Add(new MMS
                {
                    Id = Convert.ToInt32(data["id"]),
                    System = Utilities.Convert2StringOrDefault(data["system"], ""),
                    Definition= Utilities.Convert2StringOrDefault(data["definition"], "")
                });
            });

            return retList;
        }

        #region Help functions

        /// <summary>
        /// adds the selected country code as a query parameter
        /// </summary>
        /// <param name="cmd"></param>
        private void addCountryCodeParameter(DbCommand cmd)
        {
            // The parameter name matches the @country_code placeholder in the custom land-type
            // queries. Country must be non-null, which is why every caller checks it before
            // calling.
            DbParameter prm = cmd.CreateParameter();
            prm.ParameterName = "@country_code";
            prm.Value = ShrItems.Country.Code;
            cmd.Parameters.Add(prm);
        }

        /// <summary>
        /// format values for property RegionName
        /// </summary>
        /// <param name="region_name"></param>
        /// <param name="region_type"></param>
        /// <returns></returns>
        private string formatRegion(string region_name, string region_type)
        {
            // A null or empty type returns the name unchanged; otherwise the type is appended in
            // parentheses.
            if (String.IsNullOrEmpty(region_type))
                return region_name;
            return string.Format("{0} ({1})", region_name, region_type);
        }

        /// <summary>
        /// converts DataReader value to double
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private double convertDoubleOrDefault(object value)
        {
            // A null becomes 0, so callers cannot tell a missing value from a stored 0. The
            // cropland carbon-fraction substitution relies on exactly this.
            return value == DBNull.Value ? 0 : Convert.ToDouble(value);
        }

        /// <summary>
        /// converts DataReader value to integer
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private int convertInt32OrDefault(object value)
        {
            // A null becomes -1. Throughout this class -1 marks an absent id, and real ids are
            // expected to differ from it.
            return value == DBNull.Value ? -1 : Convert.ToInt32(value);
        }

        /// <summary>
        /// converts DataReader value to bool
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool convertBoolOrDefault(object value)
        {
            // A null becomes true, not false, so every flag read through this helper defaults to
            // set when its column is empty.
            return value == DBNull.Value ? true : Convert.ToBoolean(value);
        }

        /// <summary>
        /// converts DataReader value to string
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string convertStringOrDefault(object value)
        {
            // A null becomes an empty string, so the mapped text properties filled through this
            // helper are never null.
            return value == DBNull.Value ? string.Empty : Convert.ToString(value);
        }
        #endregion Help functions
    }
}
