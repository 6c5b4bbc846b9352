namespace PRILANIX
{
    /// <summary>
    /// Gas ids of the 2.A.1 tier 2 worksheet; values of GasId.
    /// </summary>
    public static class GAS_ID
    {
        public const short CO2 = GasId.CO2;
    }
}
