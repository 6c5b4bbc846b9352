namespace PRILANIX
{
    /// <summary>
    /// Ids of the kinds of nitrogen additions to managed soils (emission type of report 3.7).
    /// </summary>
    public static class NitrogenAdditionsEnum
    {
        public const int Fertilizers_SyntheticFertilizer = 1;
    }
}
