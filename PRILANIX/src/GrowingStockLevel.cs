/*
 * Records a growing stock level for a domain, keeping the level and a remark as text. It
 * implements IIndexedItem<int> with Id as the primary index and DomainId as the only named
 * secondary index.
 */
using System;

namespace PRILANIX
{
    public class GrowingStockLevel : IIndexedItem<int>
    {
        public int Id { get; set; }
        public int DomainId { get; set; }
        public string GrowingStockLevelValue { get; set; }
        public string Remark { get; set; }

        public GrowingStockLevel Instance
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

            switch (secondaryIndexName)
            {
                // The name must match "DomainId" exactly, and the int comes back boxed as object.
                case "DomainId":
                    return this.DomainId;
                default:
                    throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
            }
        }
    }
}
