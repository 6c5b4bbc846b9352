namespace PRILANIX
{
    /// <summary>
    /// Gas ids of the 3.B.1 worksheet; values of GasId.
    /// </summary>
    public static class EmissionFactor
    {
        public static class GasId
        {
            public const short CO2 = PRILANIX.GasId.CO2;
        }
    }
}
