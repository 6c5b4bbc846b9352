namespace PRILANIX
{
    /// <summary>
    /// Gas ids of the 3.C.2 worksheet; values of GasId.
    /// </summary>
    public static class IpccGasEmissions
    {
        public static class Enum
        {
            public const short CO2 = GasId.CO2;
        }
    }
}
