namespace PRILANIX
{
    /// <summary>
    /// Ids of the tiers (tier.ID).
    /// </summary>
    public static class TierEnum
    {
        public const short Tier2 = 2;
    }
}
