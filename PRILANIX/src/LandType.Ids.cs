namespace PRILANIX
{
    /// <summary>
    /// Land type ids under the names the worksheets use with the class LandType; values of the
    /// top-level LandTypeId.
    /// </summary>
    public partial class LandType
    {
        public static class LandTypeId
        {
            public const int Settlement = PRILANIX.LandTypeId.Settlements;
        }

        public static class CommonProperties
        {
            public const int Forest = PRILANIX.LandTypeId.Forest;
        }

        public static class LandTypeValue
        {
            public const int WL = PRILANIX.LandTypeId.Wetlands;
        }

        /// <summary>
        /// Final land types whose N2O emissions the 1996 mapping reports under agriculture.
        /// </summary>
        public static class Category
        {
            public const int CRP = PRILANIX.LandTypeId.Cropland;
            public const int MIS = PRILANIX.LandTypeId.Grassland;
        }
    }
}
