namespace PRILANIX
{
    /// <summary>
    /// Process-wide registry of code list managers; each property stays null until something
    /// assigns it, so readers must not assume it is set.
    /// </summary>
    public static class Managers
    {
        /// <summary>
        /// This field is the manager for Country type
        /// </summary>
        public static ICodeListManager<Country, string> MngCountry { get; set; }

        public static ICodeListManager<DrabebexCategory, string> MngDrabebexCategory { get; set; }
        public static ICodeListManager<Gas, short> MngGas { get; set; }
        public static ICodeListManager<NotationKey, short> MngNK { get; set; }
        public static ICodeListManager<LandType, int> MngLandType { get; set; }
        /// <summary>
        /// Calculation types use dedicated manager interfaces rather than the generic code list
        /// manager.
        /// </summary>
        public static ICalculationTypeMng MngCalcType { get; set; }
        public static IExtendedCalculationTypeMng MngExtendedCalcType { get; set; }
        public static ICodeListManager<Fuel, short> MngFuel { get; set; }
        public static ICodeListManager<FuelType, short> MngFuelType { get; set; }
        public static ICodeListManager<RowLegend, int> MngRowLegend { get; set; }
        public static ICodeListManager<Tier, short> MngTier { get;set; }
        public static ICodeListManager<LimeType, int> MngLimeType{get ; set;}

    }
}
