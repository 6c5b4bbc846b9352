namespace PRILANIX
{
    /// <summary>
    /// Gases whose GWP (AR4 values of the GWP table) the 1.A worksheet reads; values of GasId.
    /// </summary>
    public static class DefaultGwpType
    {
        public const short CO2_AR4 = GasId.CO2;
        public const short CH4_AR4 = GasId.CH4;
        public const short N2O_AR4 = GasId.N2O;
    }
}
