namespace PRILANIX
{
    /// <summary>
    /// Gas ids under the name the 2.B.6 worksheet uses with IWorksheet; values of GasId.
    /// </summary>
    public partial interface IWorksheet
    {
        public static class GasId
        {
            public const short CO2 = PRILANIX.GasId.CO2;
        }
    }

    /// <summary>
    /// Soil type ids under the name the 3.C.4 worksheet uses with ICustomLandType; values of
    /// SoilType.
    /// </summary>
    public partial interface ICustomLandType
    {
        public static class SoilType
        {
            public const int Organic = PRILANIX.SoilType.Organic;
        }
    }
}
