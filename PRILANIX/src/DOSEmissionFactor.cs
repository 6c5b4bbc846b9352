/*
 * Holds one emission factor value tied to a domain and exposes its Id as the primary index for
 * IIndexedItem<int>. The secondary-index lookup recognizes no names, so every call to it throws.
 */
using System;

namespace PRILANIX
{
    public class DOSEmissionFactor : IIndexedItem<int>
    {
        public int Id { get; set; }
        /// <summary>
        /// ID of domain this DOS EF belongs to
        /// </summary>
        public int DomainId { get; set; }
        public string Domain { get; set; }
        public double EmissionFactor { get; set; }
        /// <summary>
        /// In units of year
        /// </summary>
        public string Interval { get; set; }

        public DOSEmissionFactor Instance
        {
            get { return this; }
        }

        public int PrimaryIndex
        {
            get { return this.Id; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            // No case labels come before default, so any non-empty name ends in
            // ArgumentOutOfRangeException. Null or empty input throws the same exception type with
            // a different message.
            switch (secondaryIndexName)
            {
                default:
                    throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
            }
        }
    }
}
