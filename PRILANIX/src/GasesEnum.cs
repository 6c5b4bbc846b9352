namespace PRILANIX
{
    /// <summary>
    /// Gas ids of the 3.B worksheets; values of GasId.
    /// </summary>
    public static class GasesEnum
    {
        public const short Gas_CO2 = GasId.CO2;
    }
}
