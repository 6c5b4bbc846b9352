namespace PRILANIX
{
    /// <summary>
    /// Ids of the languages of the program.
    /// </summary>
    public static class eLanguageID
    {
        public const int EN = 1;
    }
}
