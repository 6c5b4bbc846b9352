/*
 * Repeats the ids of GasId and GasGroupId under many spellings, both flat and in nested static
 * classes, so each worksheet keeps its own names while all but gas_hfc resolve to one source
 * value. Every member is a compile-time constant, so callers embed the number and must be rebuilt
 * when a source value changes. Gas ids and group ids share the short type but are separate number
 * spaces: gas_ALLGASESGROUP is gas 72, while groupSF6 is group 7.
 */
namespace PRILANIX
{
    /// <summary>
    /// Gas and gas group ids under the names the worksheets use with the class Gas; values of
    /// GasId and GasGroupId.
    /// </summary>
    public partial class Gas
    {
        #region Gas ids

        /// <summary>
        /// Every gas reference is written as PRILANIX.GasId because the nested class Gas.GasId
        /// below hides the top-level one inside Gas. Unqualified, GasId.CH4 would not compile,
        /// since the nested class defines only CO2.
        /// </summary>
        public const short CO2 = PRILANIX.GasId.CO2;
        public const short CH4 = PRILANIX.GasId.CH4;
        public const short CO = PRILANIX.GasId.CO;
        public const short NOx = PRILANIX.GasId.NOx;
        public const short NMVOC = PRILANIX.GasId.NMVOC;
        public const short SO2 = PRILANIX.GasId.SO2;
        public const short HFC23 = PRILANIX.GasId.HFC23;
        public const short HFC134a = PRILANIX.GasId.HFC134a;
        public const short CF4 = PRILANIX.GasId.CF4;
        public const short C2F6 = PRILANIX.GasId.C2F6;
        /// <summary>
        /// Co2 and Ch4 are identifiers distinct from CO2 and CH4 but hold the same values, 1 and 2.
        /// </summary>
        public const short Co2 = PRILANIX.GasId.CO2;
        public const short Ch4 = PRILANIX.GasId.CH4;

        public const short Gas_CO2 = PRILANIX.GasId.CO2;
        public const short Gas_CH4 = PRILANIX.GasId.CH4;
        public const short Gas_N2O = PRILANIX.GasId.N2O;

        public const short GAS_CO = PRILANIX.GasId.CO;
        public const short GAS_NOX = PRILANIX.GasId.NOx;
        public const short GAS_NMVOC = PRILANIX.GasId.NMVOC;
        public const short GAS_SO2 = PRILANIX.GasId.SO2;
        public const short GAS_HFC_23 = PRILANIX.GasId.HFC23;
        public const short GAS_HFC_134 = PRILANIX.GasId.HFC134a;
        public const short GAS_PFC_CF4 = PRILANIX.GasId.CF4;
        public const short GAS_PFC_C2F6 = PRILANIX.GasId.C2F6;

        /// <summary>
        /// The gas_ names give the PFC gas ids 61 to 67, from CF4 through C6F14.
        /// </summary>
        public const short gas_CF4 = PRILANIX.GasId.CF4;
        public const short gas_C2F6 = PRILANIX.GasId.C2F6;
        public const short gas_C3F8 = PRILANIX.GasId.C3F8;
        public const short gas_C4F10 = PRILANIX.GasId.C4F10;
        public const short gas_c_c4F8 = PRILANIX.GasId.cC4F8;
        public const short gas_C5F12 = PRILANIX.GasId.C5F12;
        public const short gas_C6F14 = PRILANIX.GasId.C6F14;
        /// <summary>
        /// The gas of the 2.G.1 worksheet that stands for all its gases: SF6.
        /// </summary>
        public const short gas_ALLGASESGROUP = PRILANIX.GasId.SF6;
        /// <summary>
        /// The HFC of the 2.G.1 worksheet.
        /// </summary>
        public const short gas_hfc = 21;

        /// <summary>
        /// Within ID, CF4 and PFC_CF4 both give 61, and C2F6 and PFC_C2F6 both give 62.
        /// </summary>
        public static class ID
        {
            public const short CH4 = PRILANIX.GasId.CH4;
            public const short CO = PRILANIX.GasId.CO;
            public const short NOx = PRILANIX.GasId.NOx;
            public const short NMVOC = PRILANIX.GasId.NMVOC;
            public const short SO2 = PRILANIX.GasId.SO2;
            public const short SF6 = PRILANIX.GasId.SF6;
            public const short HFC_23 = PRILANIX.GasId.HFC23;
            public const short HFC_134 = PRILANIX.GasId.HFC134a;
            public const short CF4 = PRILANIX.GasId.CF4;
            public const short C2F6 = PRILANIX.GasId.C2F6;
            public const short PFC_CF4 = PRILANIX.GasId.CF4;
            public const short PFC_C2F6 = PRILANIX.GasId.C2F6;
            public const short PFC_C3F8 = PRILANIX.GasId.C3F8;
            public const short PFC_C4F10 = PRILANIX.GasId.C4F10;
            public const short PFC_cC4F8 = PRILANIX.GasId.cC4F8;
            public const short PFC_C5F12 = PRILANIX.GasId.C5F12;
            public const short PFC_C6F14 = PRILANIX.GasId.C6F14;
        }

        /// <summary>
        /// This nested class is the one that hides PRILANIX.GasId inside Gas; from outside it is
        /// reached as Gas.GasId.
        /// </summary>
        public static class GasId
        {
            public const short CO2 = PRILANIX.GasId.CO2;
        }

        public static class GasCode
        {
            public const short CO2 = PRILANIX.GasId.CO2;
            public const short CH4 = PRILANIX.GasId.CH4;
            public const short N2O = PRILANIX.GasId.N2O;
        }

        public static class GasIdEnum
        {
            public const short CarbonDioxide = PRILANIX.GasId.CO2;
        }

        /// <summary>
        /// Inside Gas, the name GasTypes means this nested class, not the top-level
        /// PRILANIX.GasTypes.
        /// </summary>
        public static class GasTypes
        {
            public const short CO2 = PRILANIX.GasId.CO2;
            public const short CH4 = PRILANIX.GasId.CH4;
            public const short N2O = PRILANIX.GasId.N2O;
            public const short NOx = PRILANIX.GasId.NOx;
            public const short NMVOC = PRILANIX.GasId.NMVOC;
            public const short CO = PRILANIX.GasId.CO;
            public const short SO2 = PRILANIX.GasId.SO2;
        }

        #endregion

        #region Gas group ids

        /// <summary>
        /// These are gas group ids, not gas ids: groupPFC is 5 and groupSF6 is 7.
        /// </summary>
        public const short groupPFC = GasGroupId.PFC;
        public const short groupSF6 = GasGroupId.SF6;

        /// <summary>
        /// The gas groups of the 2.G.1 worksheet: SF6 and PFCs.
        /// </summary>
        public static class Group
        {
            /// <summary>
            /// Fluorinated is the SF6 group, 7, and Organic is the PFC group, 5.
            /// </summary>
            public const short Fluorinated = GasGroupId.SF6;
            public const short Organic = GasGroupId.PFC;
        }

        public static class GroupID
        {
            /// <summary>
            /// PFCsCO2 holds the PFC group id, 5.
            /// </summary>
            public const short PFCsCO2 = GasGroupId.PFC;
            public const short SF6 = GasGroupId.SF6;
        }

        #endregion
    }
}
