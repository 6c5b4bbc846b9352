/*
 * Describes a vegetation type for a climate region, carrying both a row Id and a separate
 * VegetationTypeId. PrimaryIndex uses Id, but equality and hashing use VegetationTypeId. As a
 * result, two rows with different Id values and the same VegetationTypeId compare equal. No
 * secondary index exists.
 */
using System;

namespace PRILANIX
{
    public class VegetationType : IIndexedItem<int >
    {
        public int Id { get; set; }
        public int VegetationTypeId { get; set; }
        public string VegetationTypeName { get; set; }
        public int ClimateRegionId { get; set; }
        public string Description { get; set; }

        #region IIndexedItem<int> Members

        public VegetationType Instance
        {
            get { return this; }
        }

        #endregion

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        #endregion

        #region IIndexedItem Members

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion

        #region IIndexedItem<int> Members

        public override bool Equals(object obj)
        {
            if (!(obj is VegetationType))
                return false;

            // Any object that is not a VegetationType, null included, is unequal. Otherwise only
            // VegetationTypeId is compared: a row with Id 1 and a row with Id 2, both with
            // VegetationTypeId 5, are equal.
            return ((VegetationType)obj).VegetationTypeId == this.VegetationTypeId;
        }

        public override int GetHashCode()
        {
            // Uses the same field as Equals, so equal objects hash alike.
            return VegetationTypeId.GetHashCode();
        }

        #endregion
    }
}
