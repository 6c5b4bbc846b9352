/*
 * Holds one BGB2AGBRatio row keyed by Id, with a ratio, interval and reference for an eco zone,
 * plantation type and species. It resolves the eco-zone name from EcoZoneId through the shared
 * eco-zone manager.
 */
using System;


namespace PRILANIX
{
    public class BGB2AGBRatio : IIndexedItem<int>
    {
        #region Field & Property

        /// <summary>
        /// BGB2AGBRatio for item
        /// </summary>
        public int Id { get; set; }
        public int EcoZoneId { get; set; }
        public int PlantationTypeId { get; set; }
        public string Spiece { get; set; }
        public string AboveGroundBiomass { get; set; }
        public double Ratio { get; set; }
        public string Interval { get; set; }
        public string Reference { get; set; }

        public string EcoZoneName 
        { 
            get 
            {
                // This is fetched on each read. When the manager returns null for this EcoZoneId,
                // the property yields an empty string, so callers never receive null.
                var ezone = ManagersAfolu.MngEcoZone.GetItem(EcoZoneId);
                if (ezone != null)
                    return ezone.EcoZoneValue;
                return string.Empty;
            } 
        }

        #endregion

        #region IIndexedItem<int> Members

        public BGB2AGBRatio Instance
        {
            get { return this; }
        }

        public int PrimaryIndex
        {
            get { return this.Id; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
