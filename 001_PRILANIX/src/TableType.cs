namespace PRILANIX
{
    /// <summary>
    /// Number of header rows of the report tables.
    /// </summary>
    public static class TableType
    {
        public const int NATIONAL_CIRCUMSTANCES = 3;
    }
}
