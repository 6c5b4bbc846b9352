using System.Collections.Generic;

namespace PRILANIX
{
    /// <summary>
    /// Holds one burning record: the land transition, the burning type, the activity and the
    /// emissions. The lists and objects are stored by reference.
    /// </summary>
    public class BiomassBurningData
    {
        #region Properties

        /// <summary>
        /// Gets/sets the initial land type 
        /// </summary>
        public LandType LandTypeInitial
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/sets the final land type 
        /// </summary>
        public LandType LandTypeFinal
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/sets the biomass burning type 
        /// </summary>
        public BiomassBurningType BurningType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the activity data 
        /// </summary>
        public Activity ActivityData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the emission 
        /// </summary>
        public IList<Emission> Emissions
        {
            get;
            set;
        }
        #endregion

        #region Constructors

        public BiomassBurningData(LandType landTypeInit, LandType landTypeFinal, BiomassBurningType biomassBurningType, Activity activity, 
            IList<Emission> emissions)
        {
            LandTypeInitial = landTypeInit;
            LandTypeFinal = landTypeFinal;
            BurningType = biomassBurningType;
            ActivityData = activity;
            Emissions = emissions;
        }
        #endregion
    }
}
