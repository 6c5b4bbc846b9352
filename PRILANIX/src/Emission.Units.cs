namespace PRILANIX
{
    /// <summary>
    /// Units of emissions under the names the worksheets use with the class Emission.
    /// </summary>
    public partial class Emission
    {
        public static class EmissionUnits
        {
            /// <summary>
            /// Id of the unit Gg in the unit table.
            /// </summary>
            public const byte Unit_Gg = 40;
        }
    }
}
