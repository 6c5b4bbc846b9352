namespace PRILANIX
{
    /// <summary>
    /// IPCC category codes the worksheets name.
    /// </summary>
    public static class IPCC
    {
        public const string IPCC_2_G_2_a = "2.G.2.a";
    }
}
