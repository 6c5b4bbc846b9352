/*
 * Each constant copies its NeutralTextId value at compile time, so callers must be rebuilt when
 * that value changes.
 */
namespace PRILANIX
{
    /// <summary>
    /// Text ids of the 2.C.3 tier 2 worksheet; values of NeutralTextId.
    /// </summary>
    public static class GHGWorksheetsLabelsEnum
    {
        public const int Technology = NeutralTextId.Technology;
        public const int Produced = NeutralTextId.Produced;
        public const int Source_CF4_Emissions = NeutralTextId.SourceCF4Emissions;
        public const int Slope_Coefficient = NeutralTextId.SlopeCoefficient;
        public const int Anode_Effect_Duration = NeutralTextId.AnodeEffectDuration;
        public const int Overvoltage_Coefficient = NeutralTextId.OvervoltageCoefficient;
        public const int Anode_Effect_Overvoltage = NeutralTextId.AnodeEffectOvervoltage;
        /// <summary>
        /// Some names differ from their source: Efficiency maps to CurrentEfficiency and, below,
        /// Min_p to MinutesPerCellDay and Units_t to Tonnes.
        /// </summary>
        public const int Efficiency = NeutralTextId.CurrentEfficiency;
        public const int Kg_CF4 = NeutralTextId.KgCF4;
        public const int Min_p = NeutralTextId.MinutesPerCellDay;
        public const int Percent = NeutralTextId.Percent;
        public const int Units_t = NeutralTextId.Tonnes;
    }
}
