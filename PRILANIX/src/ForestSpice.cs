/*
 * Models tree species. ForestSpiece carries the species name and leaf type and offers no secondary
 * index. ForestSpieceExtended adds plantation type, region, climate domain and eco zone ids, and
 * supports lookup by plantation type id.
 */
using System;

namespace PRILANIX
{
    public class ForestSpiece : IIndexedItem<int>
    {
        public int Id { get; set; }
        public string Spiece { get; set; }
        /// <summary>
        ///  熱帶形樹種為熱帶樹種(Tropical)
        ///  溫帶針葉樹種及寒溫帶針葉樹種為針葉樹種(Coniferous)
        /// </summary>
        public string LeafType { get; set; }

        public virtual ForestSpiece Instance
        {
            get { return this; }
        }

        public int PrimaryIndex
        {
            get { return this.Id; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            // Any secondary-index request on a plain species throws NotSupportedException,
            // whatever the name, including null.
            throw new NotSupportedException();
        }
    }

    public class ForestSpieceExtended : ForestSpiece, IIndexedItem<int>
    {
        // foreign key
        public int PlantationSpieceTypeId { get; set; }

        public int RegionId { get; set; }
        public int ClimateDomainId { get; set; }
        public int EcoZoneId { get; set; }

        /// <summary>
        /// Hides the base Instance with a narrower return type. Through a ForestSpiece reference
        /// the base getter runs, but both getters return the same object.
        /// </summary>
        public new ForestSpieceExtended Instance
        {
            get { return this; }
        }

        /// <summary>
        /// This hides the base method rather than overriding it, so a caller holding a ForestSpiece
        /// reference reaches the base method and gets NotSupportedException. Here only
        /// "PlantationSpieceTypeId" is answered, and RegionId, ClimateDomainId and EcoZoneId cannot
        /// be fetched by name.
        /// </summary>
        public new object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            switch (secondaryIndexName)
            {
                case "PlantationSpieceTypeId":
                    return this.PlantationSpieceTypeId;
                default:
                    throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
            }
        }
    }
}
