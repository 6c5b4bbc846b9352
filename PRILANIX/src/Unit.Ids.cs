namespace PRILANIX
{
    /// <summary>
    /// Names of units and of the gas groups the sectoral report sorts emissions by.
    /// </summary>
    public partial class Unit
    {
        /// <summary>
        /// Abbreviations of units in the unit table.
        /// </summary>
        public static class UnitType
        {
            public const string Gg = "Gg";
        }

        /// <summary>
        /// Gas groups by the unit their emissions are reported in; values of GasGroupId.
        /// </summary>
        public static class UnitGroups
        {
            public const short CO2Equivalent = GasGroupId.Direct;
            public const short Fluoride = GasGroupId.HFC;
            public const short Fluorocarbons = GasGroupId.PFC;
            public const short Precursor = GasGroupId.Indirect;
            public const short SF6 = GasGroupId.SF6;
        }
    }
}
