/*
 * A serializable tier keyed by a short Id that serves as the primary index. It has no secondary
 * index, its equality and hash depend only on Id, and it displays as its Name.
 */
using System;

namespace PRILANIX
{
    [Serializable()]
    public class Tier:IIndexedItem<short>
    {
        public Tier()
        {
            // The default instance gets Id -1 and an empty name.
            Id = -1;
            Name = string.Empty;
        }

        public Tier(short tierId)
        {
            // Name stays null here, so ToString gives null.
            this.Id = tierId; // note that this does not create name
        }

        public Tier(Tier tier)
        {
            // Copies both Id and Name. Name is a string, so both objects hold the same text.
            Id = tier.Id;
            Name = tier.Name;
        }

        #region Properties

        /// <summary>
        /// Represents the tier
        /// </summary>
        public short Id
        {
            get;
            set;
        }

        /// <summary>
        /// Represents the tier
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        #endregion

        #region IIndexedItem<short> Members

        public short PrimaryIndex
        {
            get { return Id; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            return null;
        }

        #endregion

        #region Common overridings
        public override string ToString()
        {
            return Name;
        }

        public override bool Equals(object obj)
        {
            // Only Id is compared, so a Tier built from an id alone equals a fully loaded Tier
            // that has the same id.
            return ((obj is Tier) && ((Tier)obj).Id == Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
        #endregion
    }
}
