/*
 * Holds process-wide managers for the AFOLU code lists as static settable properties and fills
 * them in Initialize. Initialize creates one CodeListInitializerAfolu and passes one of its loader
 * methods to each CodeListManager, so all of these managers share that loader instance. The land
 * type manager is stored on Managers rather than here, and it is the only one given a secondary
 * index.
 */
namespace PRILANIX
{
    public static class ManagersAfolu
    {
        /// <summary>
        /// Each property stays null until Initialize, or other code, assigns it.
        /// </summary>
        public static ICodeListManager<GrowingStockLevel, int> MngGrowingStockLevel { get; set; }
        public static ICodeListManager<ContinentType, int> MngContinentType { get; set; }
        public static ICodeListManager<EcoZone, int> MngEcoZone { get; set; }
        public static ICodeListManager<AgeClass, int> MngAgeClass { get; set; }
        public static ICodeListManager<ForestSpiece, int> MngForestType { get; set; }
        public static ICodeListManager<SoilType, int> MngSoilType { get; set; }
        public static ICodeListManager<ClimateRegion, int> MngClimateRegion { get; set; }
        public static ICodeListManager<LeafType, int> MngLeafType { get; set; }
        public static ICodeListManager<RiceEcosystem, int> MngRiceEcosystem { get; set; }

        /// <summary>
        /// Loads the AFOLU code lists and the land types of the open database; the land types and
        /// climate regions are those of SharedItems.Instance.Country. Called by
        /// Managers.Initialize.
        /// </summary>
        public static void Initialize()
        {
            CodeListInitializerAfolu init = new CodeListInitializerAfolu();

            Managers.MngLandType = new CodeListManager<LandType, int>(init.LandTypeInitializer);
            // Land types get a secondary index on their Type property, so items can be looked up
            // by type as well as by their int key.
            Managers.MngLandType.CreateSecondaryIndex("Type", false, new string[] { "Type" });

            // The remaining managers each take only a loader and get no secondary index.
            MngGrowingStockLevel = new CodeListManager<GrowingStockLevel, int>(init.GrowingStockLevelInitializer);
            MngContinentType = new CodeListManager<ContinentType, int>(init.ContinentTypeInitializer);
            MngEcoZone = new CodeListManager<EcoZone, int>(init.EcoZoneInitializer);
            MngAgeClass = new CodeListManager<AgeClass, int>(init.AgeClassInitializer);
            MngForestType = new CodeListManager<ForestSpiece, int>(init.ForestTypeInitializer);
            MngSoilType = new CodeListManager<SoilType, int>(init.SoilTypeInitializer);
            MngClimateRegion = new CodeListManager<ClimateRegion, int>(init.ClimateRegionInitializer);
            MngLeafType = new CodeListManager<LeafType, int>(init.LeafTypeInitializer);
            MngRiceEcosystem = new CodeListManager<RiceEcosystem, int>(init.RiceEcosystemInitializer);
        }
    }
}
