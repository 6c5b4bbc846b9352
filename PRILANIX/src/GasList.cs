namespace PRILANIX
{
    /// <summary>
    /// Gas ids of the 2.B.3 worksheet; values of GasId.
    /// </summary>
    public static class GasList
    {
        public static class GasIds
        {
            public const short N2O = GasId.N2O;
        }
    }
}
