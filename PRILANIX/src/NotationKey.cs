/*
 * Notation key code-list item indexed by its id and displayed by its abbreviation, with no
 * secondary indexes.
 */
using System;
 

namespace PRILANIX
{
    // Item to list in notation key combo boxes
    public class NotationKey : IIndexedItem<short>
    {
        /// <summary>
        /// Unset key: id -1 and every text field empty.
        /// </summary>
        public NotationKey()
        {
            NotationKeyId = -1;
            NotationKeyAbbreviation = string.Empty;
            Definition = string.Empty;
            Explanation = string.Empty;
        }

        /// <summary>
        /// Sets only the id and an empty abbreviation, so Definition and Explanation stay null.
        /// </summary>
        public NotationKey(short pi_notationKeyId)
        {
            NotationKeyId = pi_notationKeyId;
            NotationKeyAbbreviation = "";   // notation key abbreviation is not set intentionally to notify caller method to read this info in db
        }

        public short NotationKeyId { get ; set; }
        public string NotationKeyAbbreviation { get; set; }
        public string Definition { get; set; }
        public string Explanation { get; set; }

        /// <summary>
        /// Returns an empty string for a key built from an id alone.
        /// </summary>
        public override string ToString()
        {
            return this.NotationKeyAbbreviation;
        }

        #region IIndexedItem Members

        short IIndexedItem<short>.PrimaryIndex
        {
            get { return this.NotationKeyId; }
        }

        /// <summary>
        /// Null or empty throws ArgumentNullException; any other name throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentNullException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
