/*
 * Describes an ecosystem type by its climate region, eco zone, code and criteria text. It
 * implements IIndexedItem<int> with Id as the primary index, and the region and eco zone ids can
 * be fetched by name as secondary indexes.
 */
using System;

namespace PRILANIX
{
    public class EcosystemType : IIndexedItem<int>
    {
        public int Id { get; set; }
        public int ClimateRegionId { get; set; }
        public string ClimateRegion { get; set; }
        public int EcoZoneId { get; set; }
        public string EcoZone { get; set; }
        /// <summary>
        /// 代號
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 判斷依據說明
        /// </summary>
        public string Criteria { get; set; }

        public EcosystemType Instance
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
                // Matching is exact and case-sensitive. The key "RegionId" returns
                // ClimateRegionId, so a caller passing the property name "ClimateRegionId" falls
                // through to the default case and gets an exception.
                case "RegionId":
                    return this.ClimateRegionId;
                case "EcoZoneId":
                    return this.EcoZoneId;
                default:
                    throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
            }
        }
    }
}
