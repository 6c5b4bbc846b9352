/*
 * Every constant copies a GasGroupId value, so several names share one number: HFCs, HFC,
 * GROUP_HFC and ID.HFC are all 3, and PFCs, FC, GROUP_PFC and ID.PFC are all 5.
 */
namespace PRILANIX
{
    /// <summary>
    /// Gas group ids under the names the worksheets use with the class GasGroup; values of
    /// GasGroupId.
    /// </summary>
    public partial class GasGroup
    {
        public const short HFCs = GasGroupId.HFC;
        public const short PFCs = GasGroupId.PFC;
        public const short Sf6 = GasGroupId.SF6;
        public const short HFC = GasGroupId.HFC;
        public const short FC = GasGroupId.PFC;
        /// <summary>
        /// AirPollutants is the indirect group, 6, and SpecificPollutants is the other halogenated
        /// group, 2.
        /// </summary>
        public const short AirPollutants = GasGroupId.Indirect;
        public const short SpecificPollutants = GasGroupId.OtherHalogenated;

        public const short GROUP_HFC = GasGroupId.HFC;
        public const short GROUP_PFC = GasGroupId.PFC;
        public const short GROUP_SF6 = GasGroupId.SF6;
        public const short GROUP_INDIRECT = GasGroupId.Indirect;
        public const short GROUP_OTHER_FC = GasGroupId.OtherHalogenated;

        public static class ID
        {
            public const short HFC = GasGroupId.HFC;
            public const short PFC = GasGroupId.PFC;
            public const short SF6 = GasGroupId.SF6;
            /// <summary>
            /// IndirectGhg gives the same 6 as AirPollutants and GROUP_INDIRECT.
            /// </summary>
            public const short IndirectGhg = GasGroupId.Indirect;
        }
    }
}
