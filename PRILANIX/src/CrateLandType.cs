
/*
 * Groups twelve settable code-list managers, each keyed by int, covering land, soil, climate,
 * ecosystem, forest, continent, age class, growing stock, carbon fraction, ratio, BCEF and
 * plantation lookups.
 */
namespace PRILANIX
{
    /// <summary>
    /// Nothing here assigns the properties, so each manager stays null until a caller sets it.
    /// </summary>
    public class CrateLandType
    {
        public ICodeListManager<LandType, int> MngLandType
        {
            get;
            set;
        }
        public ICodeListManager<SoilType, int> MngSoilType
        {
            get;
            set;
        }

        public ICodeListManager<ClimateRegion, int> MngClimateRegion
        {
            get;
            set;
        }
        public ICodeListManager<EcosystemType, int> MngEcosystemType
        {
            get;
            set;
        }

        /// <summary>
        /// MngForestType holds ForestSpiece entries; plantation entries use the
        /// ForestSpieceExtended type in MngPlantationSpieceType below.
        /// </summary>
        public ICodeListManager<ForestSpiece, int> MngForestType
        {
            get;
            set;
        }
        public ICodeListManager<ContinentType, int> MngContinentType
        {
            get;
            set;
        }
        public ICodeListManager<AgeClass, int> MngAgeClass
        {
            get;
            set;
        }
        public ICodeListManager<GrowingStockLevel, int> MngGSL
        {
            get;
            set;
        }
        public ICodeListManager<CarbonFraction, int> MngCarbonFraction
        {
            get;
            set;
        }
        /// <summary>
        /// MngRatio holds BGB2AGBRatio entries.
        /// </summary>
        public ICodeListManager<BGB2AGBRatio, int> MngRatio
        {
            get;
            set;
        }
        public ICodeListManager<BCEF, int> MngBCEF
        {
            get;
            set;
        }
        public ICodeListManager<ForestSpieceExtended, int> MngPlantationSpieceType
        {
            get;
            set;
        }
    }
}
