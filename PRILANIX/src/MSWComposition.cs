/*
 * Holds one default value for a component in a subregion, linked through SubregionId and
 * ComponentId and keyed by Id. No secondary index exists, so getSecondaryIndexIdentifier throws
 * for every argument, with null or empty names getting their own message.
 */
using System;

namespace PRILANIX
{
    public class MSWComposition : IIndexedItem<int>
    {
        public int Id { get; set; }
        public int SubregionId { get; set; }
        /// <summary>
        /// A plain int id, unlike the WasteComponents enum that Doc and Mgr use.
        /// </summary>
        public int ComponentId { get; set; }
        public double DefaultValue { get; set; }

        #region IIndexedItem<int> Members

        public MSWComposition Instance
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
