/*
 * Holds a default fraction for one part of a tree in a climate region, with its interval and
 * reference kept as text. Rows are keyed by Id. No secondary index is defined, so
 * getSecondaryIndexIdentifier throws for any argument.
 */
using System;

namespace PRILANIX
{
    public class DefaultCFDryMatter : IIndexedItem<int>
    {
        public int Id { get; set; }
        public int ClimateRegionId { get; set; }
        public string PartOfTree { get; set; }
        public double Fraction { get; set; }
        /// <summary>
        /// Kept as free text, so no numeric range check happens on it here.
        /// </summary>
        public string Interval { get; set; }
        public string Reference { get; set; }

        #region IIndexedItem<int> Members

        public DefaultCFDryMatter Instance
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
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
