namespace PRILANIX
{
    /// <summary>
    /// Kinds of custom wetland types as the land type data names them.
    /// </summary>
    public static class EnumWetland
    {
        public const CustomLandTypeWetland.WetlandType ReservoirsRivers = CustomLandTypeWetland.WetlandType.FloodedLand;
    }
}
