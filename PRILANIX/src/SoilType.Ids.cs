namespace PRILANIX
{
    /// <summary>
    /// Ids of soil types (cl_soil_type.id) the code names.
    /// </summary>
    public partial class SoilType
    {
        public const int Organic = 7;
        public const int OrganicSoils = Organic;
    }
}
