namespace PRILANIX
{
    /// <summary>
    /// Gas ids under the names of the 2.C reports; values of GasId.
    /// </summary>
    public static class GasesIds
    {
        public const short CO2 = GasId.CO2;
        public const short CH4 = GasId.CH4;
        public const short N2O = GasId.N2O;
        public const short HFC_23 = GasId.HFC23;
        public const short HFC_134 = GasId.HFC134a;
        public const short CF4 = GasId.CF4;
        public const short C2F6 = GasId.C2F6;
        public const short SO2 = GasId.SO2;
        public const short NOx = GasId.NOx;
        public const short NMVOCs = GasId.NMVOC;
        public const short CO = GasId.CO;
    }
}
