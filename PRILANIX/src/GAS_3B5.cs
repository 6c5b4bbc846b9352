namespace PRILANIX
{
    /// <summary>
    /// Gas ids of the 3.B.5 worksheet; values of GasId.
    /// </summary>
    public static class GAS
    {
        public const short CO2 = GasId.CO2;
    }
}
