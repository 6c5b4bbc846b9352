namespace PRILANIX
{
    /// <summary>
    /// Units of emissions of the 3.B.1 worksheets: abbreviations of the unit table.
    /// </summary>
    public static class UnitsMag
    {
        public const string Gg = Unit.UnitType.Gg;
    }
}
