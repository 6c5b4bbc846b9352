namespace PRILANIX
{
    /// <summary>
    /// Ids of the user-named waste composition type and component of the 4.C.2 worksheet.
    /// </summary>
    public static class CustomComponentConstants
    {
        public const int WASTE_COMPOSITION_TYPE_CUSTOM_DEFAULT_ID = 1000;
        public const int WASTE_COMPONENT_CUSTOM_DEFAULT_ID = 1000;
    }
}
