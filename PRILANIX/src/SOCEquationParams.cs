namespace PRILANIX
{
    /// <summary>
    /// Class structure holding to formula parameters
    /// </summary>
    public class SOCEquationParams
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
        /// The structure holding only the custom land type ID
        /// </summary>
        public ICustomLandType CustomLandType
        {
            get;
            set;
        }

        /// <summary>
        /// Area
        /// </summary>
        public double Area
        {
            get;
            set;
        }

        /// <summary>
        /// Reference value
        /// </summary>
        public double SOCRef
        {
            get;
            set;
        }

        /// <summary>
        /// System parameter
        /// </summary>
        public double FactorLandUseSystem
        {
            get;
            set;
        }

        /// <summary>
        /// Management regime parameter
        /// </summary>
        public double FactorManagementRegime
        {
            get;
            set;
        }

        /// <summary>
        /// Input parameter
        /// </summary>
        public double FactorCarbonInput
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an invalid instance.
        /// </summary>
        public SOCEquationParams(ICustomLandType clt)
        {
            // All numeric parameters start at zero and InventoryId at -1 until the caller fills
            // them in.
            InventoryId = -1;
            this.CustomLandType = clt;
            Area = 0.0;
            SOCRef = 0.0;
            FactorLandUseSystem = 0.0;
            FactorManagementRegime = 0.0;
            FactorCarbonInput = 0.0;
        }
        #endregion
    }
}
