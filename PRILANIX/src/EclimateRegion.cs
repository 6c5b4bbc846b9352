namespace PRILANIX
{
    /// <summary>
    /// Ids of the climate domains (cl_climate_domain.id).
    /// </summary>
    public static class EclimateRegion
    {
        public const int tropical = 1;
    }
}
