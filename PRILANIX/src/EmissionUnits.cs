namespace PRILANIX
{
    /// <summary>
    /// Units of emissions and carbon stocks: abbreviations of the unit table.
    /// </summary>
    public static class EmissionUnits
    {
        public const string Gg = Unit.UnitType.Gg;
        public const string t = "t";
    }
}
