using System;

namespace PRILANIX
{
    /// <summary>
    /// Stores a collection of WasteParameters objects for a three-tiered system:
    /// generic country defaults, MSW disposal site defaults and MSW component defaults.
    /// </summary>
    public class WasteParameters
    {
        /// <summary>
        /// ConversionFactor starts at 4/3 (1.3333…). All other numbers start at 0 and Loaded starts
        /// false, so a fresh object holds no usable data until it is filled.
        /// </summary>
        public WasteParameters()
        {
            // Initialize properties
            ConversionFactor = 1.3333333333333333;
        }

        public String CountryCode { get; set; }
        /// <summary>
        /// Stays 0 when no subregion is assigned.
        /// </summary>
        public int SubregionId { get; set; }
        public int StartingYear { get; set; }
        public double DOCf { get; set; }
        public double DelayTime { get; set; }
        public double CH4Fraction { get; set; }
        public double ConversionFactor { get; set; }
        public double OxidationFactor { get; set; }
        
        // The following holds the amount of paper/wood in industrial waste
        // Source: IPCC Guidelines for National Greenhouse Gas Inventories, Vol. 5, Chap. 2
        public double PaperInIndustrialWaste { get; set; }

        public double WoodInIndustrialWaste { get; set; }

        /// <summary>
        /// Int flag, like the matching field in WasteDefaults. Both classes should stay in step
        /// when one changes.
        /// </summary>
        public int BulkMSW { get; set; }   // This variable is used to flag whether to use 
        // managed waste disposal data or total
        // country data for this country

        public int ActivityData { get; set; } // This variable is used to flag whether the country
        // has existing disaggregated waste data (0 = yes, 1 = no)

        // MSW Component defaults
        // The following are the DOCf defaults (in wet weight) for the MSW components
        public double DocFoodWaste { get; set; }
        /// <summary>
        /// Each Doc* value pairs with the Mgr* value of the same waste stream further down. Keep
        /// both lists in the same set of streams when adding one.
        /// </summary>
        public double DocGardenWaste { get; set; }
        public double DocPaperWaste { get; set; }
        public double DocWoodWaste { get; set; }
        public double DocTextilesWaste { get; set; }
        public double DocNappiesWaste { get; set; }
        public double DocSludgeWaste { get; set; }
        public double DocIndustrialWaste { get; set; }
        public double DocBulkMSW { get; set; }

        // Climate zone ID (matches climate_zone_id in climate_zone table)
        public int ClimateZoneId { get; set; }

        // MSW Component defaults
        // The following are the MGR defaults (1 - the fraction of waste lost in SWDS) for the MSW components
        public double MgrFoodWaste { get; set; }
        public double MgrGardenWaste { get; set; }
        public double MgrPaperWaste { get; set; }
        public double MgrWoodWaste { get; set; }
        public double MgrTextilesWaste { get; set; }
        public double MgrNappiesWaste { get; set; }
        public double MgrSludgeWaste { get; set; }
        public double MgrIndustrialWaste { get; set; }
        public double MgrBulkMSW { get; set; }

        // Flags whether the model's data has been loaded
        public bool Loaded { get; set; }
    }
}
