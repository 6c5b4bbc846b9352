namespace PRILANIX
{
    /// <summary>
    /// Ids of the default manure management systems (cl_mms.id).
    /// </summary>
    public static class DefaultMMS
    {
        public const int PastureRangePaddock = 1;
    }
}
