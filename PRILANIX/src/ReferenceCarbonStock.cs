/*
 * Holds a carbon stock value for a climate region and soil type, keyed by Id. It turns SoilTypeId
 * into a readable name through MngSoilType whenever SoilTypeName is read. It defines no secondary
 * index, so getSecondaryIndexIdentifier throws for any argument.
 */
using System;

namespace PRILANIX
{
    public class ReferenceCarbonStock : IIndexedItem<int>
    {
        public int Id { get; set; }
        public int ClimateRegionId { get; set; }
        public int SoilTypeId { get; set; }
        public double Value { get; set; }
        public string Remark { get; set; }

        #region IIndexedItem<int> Members

        public ReferenceCarbonStock Instance
        {
            get { return this; }
        }

        #endregion

        public string SoilTypeName
        {
            get
            {
                // The lookup runs on each read, not once. A missing soil type gives String.Empty;
                // otherwise the result is its FullName.
                SoilType objSoil = ManagersAfolu.MngSoilType.GetItem(SoilTypeId);
                if (objSoil != null)
                    return objSoil.FullName;
                else
                    return String.Empty;

            }
        }

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get
            {
                return Id;
            }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            // Null or empty names get a separate message, and all other names are reported as not
            // found.
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
