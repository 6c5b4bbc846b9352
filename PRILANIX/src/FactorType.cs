/*
 * Holds one factor type's name and description together with the Id of the land type it belongs
 * to, keyed by Id.
 */
using System;

namespace PRILANIX
{
    [Serializable()]
    public class FactorType : IIndexedItem<int>
    {
        #region Properties

        public int Id { get; set; }
        public string FactorTypeName { get; set; }
        public string Description { get; set; }
        public int LandTypeId { get; set; }

        #endregion

        public FactorType Instance { get { return this; } }

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        /// <summary>
        /// Only "LandTypeId" is recognized, matched exactly, and a null or empty name throws first.
        /// </summary>
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            switch (secondaryIndexName)
            {
                case "LandTypeId":
                    // The int is boxed into an object, so callers comparing results need Equals or
                    // an unboxing cast rather than ==.
                    return this.LandTypeId;
            }
            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
