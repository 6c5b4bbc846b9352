/*
 * Holds one agricultural system's name and description, keyed by Id.
 */
using System;

namespace PRILANIX
{
    [Serializable()]
    public class AgriculturalSystem: IIndexedItem<int>
    {
        #region Properties

        public int Id { get; set; }
        public string SystemName { get; set; }
        public string Description { get; set; }

        #endregion

        /// <summary>
        /// Returns this same instance, not a copy.
        /// </summary>
        public AgriculturalSystem Instance { get { return this; } }

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        /// <summary>
        /// Has no secondary index: null or empty names and every other name all throw
        /// ArgumentOutOfRangeException, with different messages.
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
