/*
 * A serializable limestone/dolomite type stored as an indexed item keyed by Id, with no secondary
 * indexes. Equality and hashing use only Id, and ToString returns Name for display.
 */
using System;

namespace PRILANIX
{
    [Serializable()]
    public class LimeType:IIndexedItem<int>
    {
        #region Properties

        /// <summary>
        /// Represents the limestone/dolomite type
        /// </summary>
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// Represents the limestone/dolomite type
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        #endregion

        public LimeType Instance
        {
            // Returns the same object rather than a copy.
            get { return this; }
        }

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            return null;
        }

        #endregion

        public override string ToString()
        {
            return Name;
        }

        public override bool Equals(object obj)
        {
            // Two instances with the same Id count as equal even if their names differ, which
            // keeps this consistent with the Id-based hash code.
            return ((obj is LimeType) && ((LimeType)obj).Id == Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
