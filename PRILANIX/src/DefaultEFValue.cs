/*
 * Holds one default value for a factor, climate region and nutrient type, with uncertainty,
 * reference and remark stored as text. Id is the only index, and any secondary index request ends
 * in an ArgumentOutOfRangeException.
 */
using System;

namespace PRILANIX
{
    public class DefaultEFValue : IIndexedItem<int>
    {
        public int Id { get; set; }
        public int FactorId { get; set; }
        public int ClimateRegionId { get; set; }
        public int NutrientTypeId { get; set; }
        public string NutrientTypeName { get; set; }
        public double DefaultValue { get; set; }
        /// <summary>
        /// Stored as a string, so callers get the uncertainty as written, not as a number.
        /// </summary>
        public string Uncertainty { get; set; }
        public string Reference { get; set; }
        public string Remark { get; set; }

        #region IIndexedItem<int> Members

        public DefaultEFValue Instance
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
            // Null or empty input gets a separate message; every other name reaches the throw
            // below.
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
