namespace PRILANIX
{
    /// <summary>
    /// Specifies how imported XML data is combined with the existing data.
    /// </summary>
    public enum XmlImportMode
    {
        /// <summary>
        /// The existing data is replaced by the imported data.
        /// </summary>
        ReplaceData = 0,

        /// <summary>
        /// The imported data is added to the existing data.
        /// </summary>
        AddData = 1,

        /// <summary>
        /// The imported data is merged into the existing data.
        /// </summary>
        MergeData = 2,
    }
}
