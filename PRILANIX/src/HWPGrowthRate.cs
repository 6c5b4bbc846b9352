/*
 * Holds a default value for a subregion and country code within a region, keyed by Id. It exposes
 * RegionId and CountryCode as its secondary index values.
 */
using System;

namespace PRILANIX
{
    public class HWPGrowthRate : IIndexedItem<int>
    {
        public int Id { get; set; }
        public int RegionId { get; set; }
        public string SubregionName { get; set; }
        public string CountryCode { get; set; }
        public Double DefaultValue { get; set; }

        #region IIndexedItem<int> Members

        public HWPGrowthRate Instance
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

        #region IIndexedItem<int> Members
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            // RegionId comes back boxed as an int and CountryCode as a string. Names are matched
            // exactly, so "regionId" throws.
            switch (secondaryIndexName)
            {
                case "RegionId": return RegionId;
                case "CountryCode": return CountryCode;
            }

            // Any other name, SubregionName included, is reported as not found.
            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }
        #endregion
    }
}
