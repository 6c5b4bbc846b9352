namespace PRILANIX
{
    /// <summary>
    /// Ids of the gas groups (gas_group.gas_group_id) that the code names. Every other container
    /// of gas group ids refers to these values.
    /// </summary>
    public static class GasGroupId
    {
        /// <summary>CO2, CH4 and N2O.</summary>
        public const short Direct = 1;
        /// <summary>Other halogenated gases, with CO2 equivalent.</summary>
        public const short OtherHalogenated = 2;
        public const short HFC = 3;
        public const short PFC = 5;
        /// <summary>Indirect greenhouse gases: NOx, CO, NMVOC and SO2.</summary>
        public const short Indirect = 6;
        public const short SF6 = 7;
    }
}
