/*
 * Gas code-list item filled from a gas row joined with its group's name, displayed by Name and
 * indexed by Id.
 */
using System;

namespace PRILANIX
{
    // This class holds details about a gas/air pollutant/fractionOfCarbonReleased
    public class Gas : IIndexedItem<short>
    {
        public short Id { get; set; }
        public short GroupId { get; set; }
        public string Name { get; set; }
        public string Formulae { get; set; }
        public string GroupName { get; set; }

        public override string ToString()
        {
            return this.Name;
        }

        #region IIndexedItem Members

        /// <summary>
        /// Explicit interface member, so PrimaryIndex is visible only through
        /// IIndexedItem&lt;short&gt;.
        /// </summary>
        short IIndexedItem<short>.PrimaryIndex
        {
            get { return this.Id; }
        }

        /// <summary>
        /// No secondary indexes: null or empty names throw ArgumentNullException, all others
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
