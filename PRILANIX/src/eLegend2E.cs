/*
 * Maps the text ids used by the 2.E worksheets onto NeutralTextId; each constant copies one
 * NeutralTextId value, so both names give the same text.
 */
namespace PRILANIX
{
    /// <summary>
    /// Text ids of the 2.E worksheets; values of NeutralTextId.
    /// </summary>
    public static class eLegend2E
    {
        public const int PLANT = NeutralTextId.Plant;
        public const int GAS_NAME = NeutralTextId.Gas;
        public const int HEEL = NeutralTextId.Heel;
        public const int CONSUMPTION = NeutralTextId.Consumption;
        public const int CVD = NeutralTextId.Cvd;
        public const int ETCHING = NeutralTextId.Etching;
        public const int EMISSIONS = NeutralTextId.Emissions;
        public const int DECOMPOSITION = NeutralTextId.Decomposition;
    }
}
