/*
 * Stores carbon fraction values by weight and by volume for a climate region and nutrient type,
 * alongside a FactorId. Rows are indexed only by Id, and getSecondaryIndexIdentifier throws for
 * every name, so lookups must go through the primary index.
 */
using System;

namespace PRILANIX
{
    public class DefaultCFAirDryPeat : IIndexedItem<int>
    {
        public int Id { get; set; }
        public int FactorId { get; set; }
        public int ClimateRegionId { get; set; }
        public int NutrientTypeId { get; set; }
        /// <summary>
        /// Holds the nutrient type name as text next to NutrientTypeId; nothing here keeps the two
        /// in step.
        /// </summary>
        public string NutrientTypeName { get; set; }
        public double CarbonFractionWeight { get; set; }
        public double CarbonFractionVolume { get; set; }

        #region IIndexedItem<int> Members

        public DefaultCFAirDryPeat Instance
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
            // Null or empty names throw with their own message; all other names throw as not
            // found.
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
