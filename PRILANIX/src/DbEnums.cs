namespace PRILANIX
{
    /// <summary>
    /// Gas ids as the database stores them; values of GasId.
    /// </summary>
    public static class DbEnums
    {
        public static class Gas
        {
            public const short CH4 = GasId.CH4;
            public const short N2O = GasId.N2O;
            public const short NOx = GasId.NOx;
            public const short CO = GasId.CO;
        }
    }
}
