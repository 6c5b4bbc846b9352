namespace PRILANIX
{
    /// <summary>
    /// Abbreviations of the calculation types of the waste worksheets.
    /// </summary>
    public static class CalculationTypeConstants
    {
        /// <summary>As metered weight.</summary>
        public const string CALC_TYPE_ABBREVIATION_AMW = "AMW";
        /// <summary>Dry matter weight.</summary>
        public const string CALC_TYPE_ABBREVIATION_DMW = "DMW";
    }
}
