/*
 * Holds one default value and remark per type of site, keyed by Id. TypeOfSite is stored as text
 * and is not a secondary index, so getSecondaryIndexIdentifier throws for every name.
 */
using System;

namespace PRILANIX
{
    public class OxidationFactor : IIndexedItem<int>
    {
        public int Id { get; set; }
        public string TypeOfSite { get; set; }
        public double DefaultValue { get; set; }
        public string Remark { get; set; }

        #region IIndexedItem<int> Members

        /// <summary>
        /// Returns this object itself under its concrete type.
        /// </summary>
        public OxidationFactor Instance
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
            // Null or empty input gets its own message before the generic not-found exception.
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
