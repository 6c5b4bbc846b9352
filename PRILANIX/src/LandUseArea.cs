/*
 * Holds the organic and mineral soil areas of a land use as Activity objects in hectares. The
 * total area is derived from them each time it is read.
 */
namespace PRILANIX
{
    public class LandUseArea
    {
        #region Properties

        /// <summary>
        /// Organic area
        /// </summary>
        public Activity OrganicArea
        {
            get;
            set;
        }

        /// <summary>
        /// Mineral area
        /// </summary>
        public Activity MineralArea
        {
            get;
            set;
        }

        /// <summary>
        /// Total area
        /// </summary>
        public Activity TotalArea
        {
            get
            {
                // A new Activity is built on every read by adding the two raw Values without any
                // unit conversion, for example 12.5 + 7.5 = 20 ha. Changing the returned object
                // does not affect the stored areas.
                return new Activity("Total area", OrganicArea.Value + MineralArea.Value, "ha");
            }
        }

        #endregion

        #region Constructors

        public LandUseArea(double organicArea, double mineralArea)
        {
            OrganicArea = new Activity("Organic soil area", organicArea, "ha");
            MineralArea = new Activity("Mineral soil area", mineralArea, "ha");
        }
        #endregion
    }
}
