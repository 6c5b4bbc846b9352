/*
 * Holds one above-ground biomass record for an agricultural system in a region, keyed by Id
 * through IIndexedItem<int>.
 */
using System;

namespace PRILANIX
{
    [Serializable()]
    public class AGBiomass4AgriculturalSystem : IIndexedItem<int>
    {
        #region Properties

        public int Id { get; set; }
        public int RegionId { get; set; }
        public string RegionName { get; set; }
        public string EcoRegion { get; set; }
        public int AgricultureSystemId { get; set; }
        public double AGBiomass { get; set; }
        public string Range { get; set; }

        #endregion

        /// <summary>
        /// Returns this same object rather than a copy, so edits made through it change the record
        /// itself.
        /// </summary>
        public AGBiomass4AgriculturalSystem Instance { get { return this; } }

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        /// <summary>
        /// No secondary index name is recognized: a null or empty name throws one
        /// ArgumentOutOfRangeException and any other name throws another.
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
