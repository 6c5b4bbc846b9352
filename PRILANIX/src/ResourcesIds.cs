/*
 * Maps the local names the 1.B.1 views use onto NeutralTextId values; each constant is a
 * compile-time alias with no value of its own, so renumbering NeutralTextId carries through once
 * the code is rebuilt.
 */
namespace PRILANIX
{
    /// <summary>
    /// Text ids of the 1.B.1 worksheet views; values of NeutralTextId.
    /// </summary>
    public static class ResourcesIds
    {
        public const int _Gas = NeutralTextId.Gas;
        public const int CombustionEfficiencyFactor = NeutralTextId.CombustionEfficiencyFactor;
        public const int ConversionFactor = NeutralTextId.ConversionFactor;
        /// <summary>
        /// Aliases EmissionsCO2; the plural sits only on the NeutralTextId side.
        /// </summary>
        public const int Emission_CO2 = NeutralTextId.EmissionsCO2;
        public const int MassFactorCH4ToCO2 = NeutralTextId.MassFactorCH4ToCO2;
        /// <summary>
        /// Local names need not match NeutralTextId names: this one aliases MethaneCombusted, so
        /// search both when tracing uses.
        /// </summary>
        public const int MethanCombusted = NeutralTextId.MethaneCombusted;
        public const int MissingValue = NeutralTextId.MissingValue;
        public const int NK = NeutralTextId.NotationKey;
        public const int NK_BelongingEmissions = NeutralTextId.NotationKeyBelongingEmissions;
        public const int NK_Confidential = NeutralTextId.Confidential;
        public const int NK_IncludedElsewhere = NeutralTextId.IncludedElsewhere;
        public const int NK_NotOccuring = NeutralTextId.NotOccurring;
        public const int NotEstimated = NeutralTextId.NotEstimated;
        public const int Remark = NeutralTextId.Remark;
        public const int TimeSeriesDataEntry = NeutralTextId.TimeSeriesDataEntry;
        public const int Uncertainties = NeutralTextId.Uncertainties;
    }
}
