namespace PRILANIX
{
    /// <summary>
    /// The PFC gases and their group, as the 2.G.1 tier 2 worksheet names them; values of GasId and GasGroupId.
    /// </summary>
    public static class PFCs
    {
        public const short PfcsGroupId = GasGroupId.PFC;
        public const short cf4Id = GasId.CF4;
        public const short c2f6Id = GasId.C2F6;
        public const short cc3f8Id = GasId.C3F8;
        public const short c4f8Id = GasId.cC4F8;
        public const short c4f10Id = GasId.C4F10;
        public const short c5f12Id = GasId.C5F12;
        public const short c6f14Id = GasId.C6F14;
    }
}
