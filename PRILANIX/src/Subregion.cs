/*
 * Ties a subregion name to its region, keyed by Id, and exposes RegionId as its only secondary
 * index.
 */
using System;

namespace PRILANIX
{
    public class Subregion : IIndexedItem<int>
    {
        public int Id { get; set; }
        public int RegionId { get; set; }
        public string SubregionName { get; set; }

        #region IIndexedItem<int> Members

        public Subregion Instance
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
            // Null or empty names are rejected before the switch is reached.
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            // Only "RegionId", matched exactly, returns a value, boxed as an int. "SubregionName"
            // and every other name throw below.
            switch (secondaryIndexName)
            {
                case "RegionId": return RegionId;
            }

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
