namespace PRILANIX
{
    /// <summary>
    /// Land type ids of the 3.B.5 worksheets; values of LandTypeId.
    /// </summary>
    public static class LandTypeType
    {
        public const int BasicSettlement = LandTypeId.Settlements;
    }
}
