/*
 * Holds one carbon fraction row keyed by Id. It also exposes DomainId as a secondary index value,
 * which getSecondaryIndexIdentifier selects by name.
 */
using System;


namespace PRILANIX
{
    public class CarbonFraction : IIndexedItem<int>
    {
        #region Field & Property

        public int Id { get; set; }

        public int DomainId { get; set; }

        public string PartOfTree { get; set; }

        public double Fraction { get; set; }

        public string Interval { get; set; }

        public string Reference { get; set; }

        #endregion

        #region IIndexedItem<int> Members

        public CarbonFraction Instance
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

            // Matching is exact and case-sensitive: "DomainId" returns the boxed int. Any other
            // name, such as "domainid", falls through to the exception below.
            switch (secondaryIndexName)
            {
                case "DomainId":
                    return DomainId;
                default:
                    break;
            }

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
