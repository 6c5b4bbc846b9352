/*
 * Pairs a climate zone id with its name. Id serves as the primary index, and with no secondary
 * index getSecondaryIndexIdentifier throws for every argument.
 */
using System;

namespace PRILANIX
{
    public class ClimateZone :  IIndexedItem<int>
    {
        public int Id { get; set; }
        public string ClimateZoneName { get; set; }

        #region IIndexedItem<int> Members

        /// <summary>
        /// Returns this object itself under its concrete type.
        /// </summary>
        public ClimateZone Instance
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
            // Empty or null names get their own message before the generic not-found throw.
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
