namespace PRILANIX
{
    /// <summary>
    /// Text ids of the 3.C.1 biomass burning worksheet; values of NeutralTextId.
    /// </summary>
    public static class prilanix
    {
        public const int TextDescription = NeutralTextId.Description;
        public const int TextBurningType = NeutralTextId.BurningType;
        public const int TextAmountBiomassBurnt = NeutralTextId.AmountBiomassBurnt;
        public const int TextEmissionFactor = NeutralTextId.EmissionFactor;
    }
}
