namespace PRILANIX
{
    /// <summary>
    /// Notation key abbreviations (notation_keys.notation_key).
    /// </summary>
    public static class NotationKeyType
    {
        public const string NE = "NE";
    }
}
