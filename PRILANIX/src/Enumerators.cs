/*
 * Gives the 2.E worksheets their own names for gas and gas group ids. Every member is a const copy
 * of GasId or GasGroupId, so these names always resolve to the same numbers as the shared ids.
 */
namespace PRILANIX
{
    /// <summary>
    /// Gas and gas group ids of the 2.E worksheets; values of GasId and GasGroupId.
    /// </summary>
    public static class Enumerators
    {
        public static class Gas
        {
            public const short HFC23 = GasId.HFC23;
            public const short HFC134a = GasId.HFC134a;
            public const short CF4 = GasId.CF4;
            public const short C2F6 = GasId.C2F6;
            public const short SO2 = GasId.SO2;
            public const short NOx = GasId.NOx;
            public const short NMVOC = GasId.NMVOC;
            public const short CO = GasId.CO;
        }

        public static class GasGroup
        {
            public const short Direct = GasGroupId.Direct;
            public const short HFCs = GasGroupId.HFC;
            public const short PFCs = GasGroupId.PFC;
            public const short SF6 = GasGroupId.SF6;
            /// <summary>
            /// The names differ from the copied ids: OtherFCs is OtherHalogenated, and
            /// CriteriaPollutants is Indirect.
            /// </summary>
            public const short OtherFCs = GasGroupId.OtherHalogenated;
            public const short CriteriaPollutants = GasGroupId.Indirect;
        }
    }
}
