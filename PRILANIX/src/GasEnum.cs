namespace PRILANIX
{
    /// <summary>
    /// Gas ids of the 2.A.1 worksheet; values of GasId.
    /// </summary>
    public static class GasEnum
    {
        public static class Id
        {
            public const short Co2 = GasId.CO2;
        }
    }
}
