
namespace PRILANIX
{
    /// <summary>
    /// Stores generic default waste parameters for a given country.
    /// </summary>
    public class WasteDefaults
    {
        /// <summary>
        /// ConversionFactor defaults to 4/3 (1.3333…). Every other numeric property starts at 0
        /// until assigned.
        /// </summary>
        public WasteDefaults()
        {
            // Initialize properties
            ConversionFactor = 1.3333333333333333;
        }
        public double DOCf { get; set; }
        public double DelayTime { get; set; }
        public double CH4Fraction { get; set; }
        public double ConversionFactor { get; set; }
        public double PaperInIndustrialWaste { get; set; }
        public double WoodInIndustrialWaste { get; set; }
        public int StartingYear { get; set; }

        /// <summary>
        /// Stored as an int flag rather than a bool. The shown code gives no meaning to values
        /// other than the one in the comment.
        /// </summary>
        public int BulkMSW { get; set; }   // This variable is used to flag whether to use 
        // managed waste disposal data or total
        // country data for this country

        public int ActivityData { get; set; } // This variable is used to flag whether the country
        // has existing disaggregated waste data (0 = yes, 1 = no)
    }

    /// <summary>
    /// Stores the default MSW parameters for a given country.
    /// </summary>
    public class WasteMSWDefaults
    {
        /// <summary>
        /// Country key for this set of MSW defaults. The remaining fields are plain doubles with no
        /// range checks.
        /// </summary>
        public string CountryCode { get; set; }
        public double Population { get; set; }
        public double WastePerCapita { get; set; }
        public double PercentageToSWDS { get; set; }
        public double Food { get; set; }
        public double Garden { get; set; }
        public double Paper { get; set; }
        public double Wood { get; set; }
        public double Textile { get; set; }
        public double Nappies { get; set; }
        public double Other { get; set; }
    }
}
