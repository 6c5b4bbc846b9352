namespace PRILANIX
{
    /// <summary>
    /// Process-wide registry of code list managers; each property stays null until Initialize
    /// (or something else) assigns it, so readers must not assume it is set.
    /// </summary>
    public static class Managers
    {
        /// <summary>
        /// This field is the manager for Country type
        /// </summary>
        public static ICodeListManager<Country, string> MngCountry { get; set; }

        public static ICodeListManager<IpccCategory, string> MngIpccCategory { get; set; }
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

        /// <summary>
        /// Loads every code list of the open database, with the secondary indexes the program
        /// looks items up by, then the AFOLU lists (ManagersAfolu.Initialize). Call it after the
        /// database opens and SharedItems.Instance.Load() has read the country.
        /// </summary>
        public static void Initialize()
        {
            // Units and their conversion factors, through which emissions convert.
            UnitManager.Instance.Initialize();
            ValueUnitConvertor.initialization();

            CodeListInitializer init = new CodeListInitializer();

            CodeListManager<Country, string> mngCountry = new CodeListManager<Country, string>(init.LoadCountries);
            mngCountry.CreateSecondaryIndex("Region", true, "Region");
            MngCountry = mngCountry;

            CodeListManager<Gas, short> mngGas = new CodeListManager<Gas, short>(init.LoadGases);
            mngGas.CreateSecondaryIndex("Formulae", true, "Formulae");
            mngGas.CreateSecondaryIndex("Name", true, "Name");
            mngGas.CreateSecondaryIndex("GroupId", true, "GroupId");
            // The gases of each category and worksheet, keyed by IpccWsIndex.
            init.IpccCategoryInitializer("IpccCodeWS", mngGas.AttachValueToSecondaryIndex);
            MngGas = mngGas;

            CodeListManager<NotationKey, short> mngNK = new CodeListManager<NotationKey, short>(init.nkInitializer);
            // Notation keys have no identifier of their own for a secondary index, so each key is
            // attached under its abbreviation ("NE", "NO", ...).
            foreach (NotationKey nk in mngNK.GetItems())
                mngNK.AttachValueToSecondaryIndex("Abbr", nk.NotationKeyId, false, new string[] { "Abbr" }, nk.NotationKeyAbbreviation);
            MngNK = mngNK;

            // Categories read their current tier from MngTier, so the tiers come first.
            MngTier = new CodeListManager<Tier, short>(init.TierInitializer);

            CodeListManager<IpccCategory, string> mngIpcc = new CodeListManager<IpccCategory, string>(init.IpccCategoryInitializer);
            // The children of a category, looked up by the parent's code.
            mngIpcc.CreateSecondaryIndex("TreeIndex", true, "Parent");
            // The categories of each background report, looked up by the report's name.
            init.BR_IPPU_21_Initializer("BackgroundReports", mngIpcc.AttachValueToSecondaryIndex);
            MngIpccCategory = mngIpcc;

            CodeListManager<Fuel, short> mngFuel = new CodeListManager<Fuel, short>(init.FuelInitializer);
            mngFuel.CreateSecondaryIndex("FuelName", true, "FuelName");
            MngFuel = mngFuel;

            MngFuelType = new CodeListManager<FuelType, short>(init.FuelTypeInitializer);
            MngRowLegend = new CodeListManager<RowLegend, int>(init.RowLegendInitializer);
            MngLimeType = new CodeListManager<LimeType, int>(init.LimeTypeInitializer);

            MngCalcType = new CalculationTypeMng();
            MngExtendedCalcType = new ExtendedCalculationTypeMng();

            ManagersAfolu.Initialize();
        }

    }
}
