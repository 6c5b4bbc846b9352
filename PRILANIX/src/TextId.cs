namespace PRILANIX
{
    /// <summary>
    /// Text ids of the 3.C.2 liming worksheet; values of NeutralTextId.
    /// </summary>
    public static class TextId
    {
        public const int subcategories = NeutralTextId.SubcategoriesForReportingYear;
        public const int landType = NeutralTextId.LandType;
        public const int limeType = NeutralTextId.LimeType;
        public const int value = NeutralTextId.Value;
        public const int emissionFactor = NeutralTextId.EmissionFactor;
        public const int unit_t_lime = NeutralTextId.UnitTonnesLime;
        public const int unit_t_c = NeutralTextId.UnitTonnesCPerTonne;
    }
}
