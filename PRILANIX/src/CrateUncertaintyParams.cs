
namespace PRILANIX
{
    /// <summary>
    /// Plain holder for the key values of an uncertainty record; it does no validation.
    /// </summary>
    public class CrateUncertaintyParams
    {
        #region Properties

        /// <summary>
        /// The current inventory ID
        /// </summary>
        public int InventoryId
        {
            get;
            set;
        }

        /// <summary>
        /// The IPCC category
        /// </summary>
        public IpccCategory IpccCategory
        {
            get;
            set;
        }

        /// <summary>
        /// The current gas
        /// </summary>
        public Gas Gas
        {
            get;
            set;
        }

        /// <summary>
        /// The ID of the ie_2f2_uncertainty_data record
        /// </summary>
        public int RecordId
        {
            get;
            set;
        }

        /// <summary>
        /// The fuel type
        /// </summary>
        public short FuelTypeId
        {
            get;
            set;
        }
        #endregion
    }
}
