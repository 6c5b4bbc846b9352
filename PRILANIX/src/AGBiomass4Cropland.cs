/*
 * Holds one above-ground biomass record for a cropland type in a region and eco-region, with its
 * range, error and reference kept as text and Id as the primary key.
 */
using System;

namespace PRILANIX
{
    [Serializable()]
    public class AGBiomass4Cropland : IIndexedItem<int>
    {

        #region Properties

        public int Id { get; set; }
        public int RegionId { get; set; }
        public string RegionName { get; set; }
        public int EcoRegionId { get; set; }
        public string EcoRegionName { get; set; }
        public int CroplandTypeId { get; set; }
        public string CroplandType { get; set; }
        public double AGBiomass { get; set; }
        public string Range { get; set; }
        /// <summary>
        /// Error and Range are free text rather than numbers, so nothing here checks or parses
        /// them.
        /// </summary>
        public string Error { get; set; }
        public string Reference { get; set; }

        #endregion

        public AGBiomass4Cropland Instance { get { return this; } }

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        /// <summary>
        /// Every call throws: a null or empty name gives the "cannot be null or empty" message and
        /// any other name gives "Unable to find identifier", so these records can be found only by
        /// PrimaryIndex.
        /// </summary>
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
