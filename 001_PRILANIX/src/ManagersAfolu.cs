namespace PRILANIX
{
    /// <summary>
    /// Registry of AFOLU code list managers; like Managers, every property is null until assigned.
    /// </summary>
    public static class ManagersAfolu
    {
        public static ICodeListManager<GrowingStockLevel, int> MngGrowingStockLevel { get; set; }
        public static ICodeListManager<ContinentType, int> MngContinentType { get; set; }
        public static ICodeListManager<EcoZone, int> MngEcoZone { get; set; }
        public static ICodeListManager<AgeClass, int> MngAgeClass { get; set; }
        /// <summary>
        /// Holds ForestSpiece items despite the ForestType name.
        /// </summary>
        public static ICodeListManager<ForestSpiece, int> MngForestType { get; set; }
        public static ICodeListManager<SoilType, int> MngSoilType { get; set; }
        public static ICodeListManager<ClimateRegion, int> MngClimateRegion { get; set; }
        public static ICodeListManager<LeafType, int> MngLeafType { get; set; }
        public static ICodeListManager<RiceEcosystem, int> MngRiceEcosystem { get; set; }

    }
}
