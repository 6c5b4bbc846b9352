namespace PRILANIX
{
    /// <summary>
    /// Gas ids of the 3.A.2 CH4 worksheet; values of GasId.
    /// </summary>
    public static class GhgCrateParams
    {
        public static class Gas
        {
            public const short CH4 = GasId.CH4;
        }
    }
}
