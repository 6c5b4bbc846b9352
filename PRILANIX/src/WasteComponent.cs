namespace PRILANIX
{
    /// <summary>
    /// Ids of waste components (waste_component_id) of the 4.C.2 worksheet.
    /// </summary>
    public static class WasteComponent
    {
        /// <summary>
        /// The bulk MSW total of composition type 1, the one row kept under the as-metered weight
        /// calculation.
        /// </summary>
        public const int WasteComponent_DryMatterWeight = 17;
    }
}
