namespace PRILANIX
{
    /// <summary>
    /// Ids of the gases in the gas table (gas.gas_id) that the code names. Every other container
    /// of gas ids refers to these values.
    /// </summary>
    public static class GasId
    {
        public const short CO2 = 1;
        public const short CH4 = 2;
        public const short N2O = 3;
        public const short HFC23 = 36;
        public const short HFC134a = 41;
        public const short CF4 = 61;
        public const short C2F6 = 62;
        public const short C3F8 = 63;
        public const short C4F10 = 64;
        public const short cC4F8 = 65;
        public const short C5F12 = 66;
        public const short C6F14 = 67;
        public const short NOx = 70;
        public const short CO = 71;
        public const short SF6 = 72;
        public const short NMVOC = 74;
        public const short SO2 = 75;

        public const short Co2 = CO2;
        public const short CARBON_DIOXIDE = CO2;
        public const short NITROUS_OXIDE = N2O;
    }
}
