namespace PRILANIX
{
    /// <summary>
    /// Gas ids of the 3.B.4 worksheet; values of GasId.
    /// </summary>
    public static class eGasesInv
    {
        public const short CO2 = GasId.CO2;
    }
}
