using System;

namespace PRILANIX
{
    public class Tier : IIndexedItem<short>
    {
        public Tier()
        {
            Id = -1;
            Name = string.Empty;
        }

        public Tier(short tierId)
        {
            // Name stays null here, so ToString gives "Tier " with nothing after it.
            this.Id = tierId; // note that this does not create name
        }

        public Tier(Tier tier)
        {
            Id = tier.Id;
            Name = tier.Name;
        }

        public short Id { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return "Tier " + Name; 
        }

        #region IIndexedItem Members

        short IIndexedItem<short>.PrimaryIndex
        {
            get { return this.Id; }
        }

        /// <summary>
        /// No secondary indexes are supported. Null or empty throws ArgumentNullException; any
        /// other name throws ArgumentOutOfRangeException.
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
