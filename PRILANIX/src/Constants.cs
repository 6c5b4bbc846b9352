namespace PRILANIX
{
    /// <summary>
    /// Ids of notation keys (notation_keys.notation_key_id).
    /// </summary>
    public static class Constants
    {
        public static class NotationKey
        {
            public const short NE = 2;
        }
    }
}
