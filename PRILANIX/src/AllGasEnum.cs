namespace PRILANIX
{
    /// <summary>
    /// Gas ids of the 1.B.1 worksheet views; values of GasId.
    /// </summary>
    public static class AllGasEnum
    {
        public const short CO2 = GasId.CO2;
    }
}
