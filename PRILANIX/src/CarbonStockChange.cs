/*
 * Declares an internal lookup returning carbon stock records for one inventory, country and IPCC
 * code.
 */
using System.Collections.Generic;

namespace PRILANIX
{
    internal interface ICarbonStockChange
    {
        IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode);
    }
}
