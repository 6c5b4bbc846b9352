namespace PRILANIX
{
    /// <summary>
    /// Number of header rows of the report tables.
    /// </summary>
    public static class TableType
    {
        /// <summary>
        /// Table 2.3's sheet: A1 the inventory year, rows 2 to 4 the header.
        /// </summary>
        public const int NATIONAL_CIRCUMSTANCES = 4;
    }
}
