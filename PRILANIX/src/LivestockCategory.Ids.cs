namespace PRILANIX
{
    /// <summary>
    /// Ids of the main livestock categories (livestock_category_id) the code names.
    /// </summary>
    public partial class LivestockCategory
    {
        public const int Cattle = 1;
        public const int Buffalos = 3;
        public const int Poultry = 10;
        public const int Other = 11;
    }
}
