/*
 * Aliases NeutralTextId values under the names the 2.B.9 worksheets use; _2B9a and _2B9b constants
 * come in matching pairs.
 */
namespace PRILANIX
{
    /// <summary>
    /// Text ids of the 2.B.9 worksheets; values of NeutralTextId.
    /// </summary>
    public static class Txt
    {
        public const int EmissionFactor = NeutralTextId.EmissionFactor;
        public const int _2B9_BDCFC = NeutralTextId.GasEmitted;
        public const int _2B9_ProducedHcfc = NeutralTextId.KgProduced;
        /// <summary>
        /// The _2B9a ids point at texts naming HCFC-22 and HFC-23; the matching _2B9b ids point at
        /// texts naming no gas.
        /// </summary>
        public const int _2B9a_ProdType_HCFC = NeutralTextId.ProductionTypeHcfc22;
        public const int _2B9a_TotalProducedHcfc = NeutralTextId.TotalHcfc22Produced;
        public const int _2B9a_KgEmitted = NeutralTextId.KgHfc23Emitted;
        public const int _2B9b_ProdType_HCFC = NeutralTextId.ProductionType;
        public const int _2B9b_TotalProducedHcfc = NeutralTextId.TotalProduced;
        public const int _2B9b_KgEmitted = NeutralTextId.KgEmitted;
    }
}
