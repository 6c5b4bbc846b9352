/*
 * Holds one rice ecosystem's name and description and whether it is flooded, keyed by Id.
 */
using System;

namespace PRILANIX
{
    [Serializable()]
    public class RiceEcosystem: IIndexedItem<int>
    {
        #region Properties

        public int Id { get; set; }
        public string Ecosystem { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Flooded is also the only secondary index.
        /// </summary>
        public bool Flooded { get; set; }

        #endregion

        public RiceEcosystem Instance { get { return this; } }

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            // Only "Flooded", matched exactly, is recognized, and null or empty names throw before
            // this point.
            switch (secondaryIndexName)
            {
                case "Flooded":
                    // Returns a boxed bool with just two possible values, so this index can split
                    // records into flooded and not flooded but cannot pick out a single one.
                    return Flooded;
            }

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
