using System.Collections.Generic;

namespace PRILANIX
{
    /// <summary>
    /// One carbon stock figure of a given type; a null value means no figure is available for that
    /// type.
    /// </summary>
    public class CarbonStockData
    {
        public CarbonStockType CarbonStockType { get; set; }
        public decimal? CarbonStockValue { get; set; }
    }

    internal interface ICarbonStockChange
    {
        IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode);
    }
}
