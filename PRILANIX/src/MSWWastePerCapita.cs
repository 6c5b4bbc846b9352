/*
 * Stores a default value for a subregion and country code, keyed by Id.
 * getSecondaryIndexIdentifier throws for every argument, so neither SubregionId nor CountryCode
 * can be reached through it.
 */
using System;

namespace PRILANIX
{
    public class MSWWastePerCapita : IIndexedItem<int>
    {
        public int Id { get; set; }
        public int SubregionId { get; set; }
        public string CountryCode { get; set; }
        public double DefaultValue { get; set; }

        #region IIndexedItem<int> Members

        /// <summary>
        /// Returns this object itself under its concrete type.
        /// </summary>
        public MSWWastePerCapita Instance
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
            // Null or empty names get a separate message before the generic not-found throw.
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
