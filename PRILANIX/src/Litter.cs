/*
 * Holds a litter value and a text range for a climate region and leaf type. It resolves both ids
 * to display names through the ManagersAfolu lookups on every read. Rows are keyed by Id and have
 * no secondary index, so getSecondaryIndexIdentifier throws for any argument.
 */
using System;

namespace PRILANIX
{
    public class Litter : IIndexedItem<int>
    {
        public int Id { get; set; }
        public int ClimateRegionId { get; set; }
        public int LeafTypeId { get; set; }
        public double LitterValue { get; set; }
        public string Range { get; set; }

        #region IIndexedItem<int> Members

        public Litter Instance
        {
            get { return this; }
        }

        #endregion

        public string ClimateRegion
        {
            get
            {
                // A missing climate region gives String.Empty rather than null; otherwise its
                // Region text is returned.
                ClimateRegion objClimateRegion = ManagersAfolu.MngClimateRegion.GetItem(ClimateRegionId);
                if (objClimateRegion != null)
                    return objClimateRegion.Region;

                return String.Empty;
            }
        }

        public string LeafType
        {
            get
            {
                // Follows the same pattern for the leaf type: a LeafType item not found yields
                // String.Empty.
                LeafType objLeafType = ManagersAfolu.MngLeafType.GetItem(LeafTypeId);
                if (objLeafType != null)
                    return objLeafType.LeafTypeValue;

                return String.Empty;
            }
        }

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            // Null or empty names get their own message; every other name throws as not found.
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
