namespace PRILANIX
{
    /// <summary>
    /// Kinds of custom wetland types as the 3.B.4 views name them.
    /// </summary>
    public static class CustomWetlandTypes
    {
        public const CustomLandTypeWetland.WetlandType ManagedPeatsoil = CustomLandTypeWetland.WetlandType.Peatland;
    }
}
