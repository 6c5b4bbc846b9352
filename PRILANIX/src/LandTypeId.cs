namespace PRILANIX
{
    /// <summary>
    /// Ids of the land use types (cl_land_type.id). Every other container of land type ids refers to these values.
    /// </summary>
    public static class LandTypeId
    {
        public const int Forest = 1;
        public const int Cropland = 2;
        public const int Grassland = 3;
        public const int Wetlands = 4;
        public const int Settlements = 5;
        public const int OtherLand = 6;

        public const int Settlement = Settlements;
    }
}
