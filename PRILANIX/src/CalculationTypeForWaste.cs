namespace PRILANIX
{
    /// <summary>
    /// Ids of the calculation types of the waste worksheets (calculation_type.ID).
    /// </summary>
    public static class CalculationTypeForWaste
    {
        /// <summary>Dry matter weight (abbreviation DMW).</summary>
        public const int DryMatterWeight = 12;
    }
}
