namespace PRILANIX
{
    /// <summary>
    /// Kinds of custom wetland types as the 3.B.4 views name them.
    /// </summary>
    public partial class CustomLandTypeWetland
    {
        public static class CustomWetlandTypes
        {
            public const WetlandType DrainedInundated = WetlandType.Peatland;
        }
    }
}
