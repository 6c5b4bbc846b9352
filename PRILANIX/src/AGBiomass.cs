/*
 * Holds one row of biomass values together with its eco, climate and region ids, keyed by Id
 * through PrimaryIndex. It has no secondary index, so every name passed to
 * getSecondaryIndexIdentifier ends in an exception.
 */
using System;

namespace PRILANIX
{
    public class AGBiomass : IIndexedItem<int>
    {
        public int Id { get; set; }
        public int EcoRegionId { get; set; }
        public string EcoRegionName { get; set; }
        public int ClimateRegionId { get; set; }
        public int RegionId { get; set; }
        public string RegionName { get; set; }
        public double Value { get; set; }
        public string Interval { get; set; }

        #region IIndexedItem<int> Members

        /// <summary>
        /// Returns the same object, typed as AGBiomass rather than as the interface.
        /// </summary>
        public AGBiomass Instance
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
            // Null or empty names are rejected first with their own message; any other name falls
            // through to the second throw.
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
