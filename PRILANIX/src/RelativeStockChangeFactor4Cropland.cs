/*
 * Holds one cropland relative stock change factor with its level, temperature and moisture
 * regimes, IPCC default value and error text, linked to a factor type by FactorTypeId and keyed by
 * Id.
 */
using System;

namespace PRILANIX
{
    [Serializable()]
    public class RelativeStockChangeFactor4Cropland : IIndexedItem<int>
    {
        #region Properties

        public int Id { get; set; }
        /// <summary>
        /// FactorTypeId is a plain number here; nothing in this class checks that it refers to a
        /// FactorType.
        /// </summary>
        public int FactorTypeId { get; set; }
        public string Level { get; set; }
        public string TemperatureRegime { get; set; }
        public string MoistureRegime { get; set; }
        public double IpccDefault { get; set; }
        public string Error { get; set; }

        #endregion

        public RelativeStockChangeFactor4Cropland Instance { get { return this; } }

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        /// <summary>
        /// Always throws ArgumentOutOfRangeException, with a separate message for null or empty
        /// names, so only PrimaryIndex can find these records.
        /// </summary>
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
