/*
 * Holds one climate region record keyed by Id, which also offers string lookups by Domain or
 * Region through getSecondaryIndexIdentifier; any other secondary index name throws.
 */
using System;


namespace PRILANIX
{
    public class ClimateRegion : IIndexedItem<int>
    {
        #region Field & Property

        public int Id { get; set; }

        /// <summary>
        /// DomainId and GslDomainId are not secondary indexes here; lookups by domain go through
        /// the Domain string instead.
        /// </summary>
        public int DomainId { get; set; }

        public int GslDomainId { get; set; }

        public string Domain { get; set; }

        public string Region { get; set; }

        #endregion

        #region IIndexedItem<int> Members

        public ClimateRegion Instance
        {
            get { return this; }
        }

        public int PrimaryIndex
        {
            get { return Id; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            // A null or empty name gets its own message, separate from an unknown name.
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            // Names are matched case-sensitively; both keys return strings, so a record with a
            // null Domain or Region yields null.
            switch (secondaryIndexName)
            {
                case "Domain":
                    return Domain;
                case "Region":
                    return Region;
                default:
                    break;
            }

            // Reached by every name other than "Domain" or "Region", including ones differing only
            // in case.
            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
