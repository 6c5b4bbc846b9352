/*
 * Holds one cropland type's name and description, keyed by Id.
 */
using System;

namespace PRILANIX
{
    [Serializable()]
    public class CroplandType: IIndexedItem<int>
    {
        #region Properties

        public int Id { get; set; }
        public string CroplandTypeName { get; set; }
        public string Description { get; set; }

        #endregion

        /// <summary>
        /// Returns this same object, not a copy.
        /// </summary>
        public CroplandType Instance { get { return this; } }

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        /// <summary>
        /// Has no secondary index: every name, including null or empty, ends in an
        /// ArgumentOutOfRangeException.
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
