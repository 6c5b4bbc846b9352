namespace PRILANIX
{
    /// <summary>
    /// Gas ids of the short summary; values of GasId.
    /// </summary>
    public static class GasTypes
    {
        public const short CARBONDIOXIDE = GasId.CO2;
        public const short METHANE = GasId.CH4;
        public const short NITROUSOXIDE = GasId.N2O;
    }
}
