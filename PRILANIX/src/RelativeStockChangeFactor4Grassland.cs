/*
 * Holds one default factor chosen by factor type, improved flag, level and climate regime, with
 * its error stored as text. Rows are keyed by Id. No secondary index is defined, so every call to
 * getSecondaryIndexIdentifier throws.
 */
using System;

namespace PRILANIX
{
    public class RelativeStockChangeFactor4Grassland : IIndexedItem<int>
    {
        public int Id { get; set; }
        public int FactorTypeId { get; set; }
        public bool Improved { get; set; }
        public string Level { get; set; }
        /// <summary>
        /// contains climate regime values
        /// </summary>
        public string ClimateRegime { get; set; }
        /// <summary>
        /// The row's numeric value; Level, ClimateRegime and Error stay free text.
        /// </summary>
        public Double IpccDefault { get; set; }
        public string Error { get; set; }

        #region IIndexedItem<int> Members

        public RelativeStockChangeFactor4Grassland Instance
        {
            get { return this; }
        }

        #endregion

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        #endregion

        #region IIndexedItem Members

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            // Null or empty names throw with their own message; any other name throws below.
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
