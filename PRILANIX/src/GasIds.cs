namespace PRILANIX
{
    /// <summary>
    /// Gas ids of the NAI export; values of GasId.
    /// </summary>
    public static class GasIds
    {
        public const short CO2 = GasId.CO2;
        public const short CH4 = GasId.CH4;
        public const short N2O = GasId.N2O;
    }
}
