using System;

namespace PRILANIX
{
    /// <summary>
    /// Harvested wood product defaults; lifetimes and decay rates are computed from the half-lives
    /// each time they are read, never stored.
    /// </summary>
    public class HWPDefaults
    {
        public HWPDefaults()
        {
            // Approach starts at 1 unless set otherwise.
            Approach = 1;
        }

        /// <summary>
        /// corresponding to wlu_hw_production.starting_year
        /// </summary>
        public Int16 StartingYear { get; set; }

        /// <summary>
        /// corresponding to wlu_hw_production.approach
        /// </summary>
        public Int32 Approach { get; set; }

        /// <summary>
        /// Average lifetime is half-life / ln 2; for example 35 gives about 50.5 and a decay rate
        /// of about 0.0198.
        /// </summary>
        public double SolidWoodProductsHalfLife { get; set; }

        /// <summary>
        /// Tau SW
        /// </summary>
        public double SolidWoodProductsAverageLifetime => SolidWoodProductsHalfLife / Math.Log(2);

        /// <summary>
        /// Decay Rate SW
        /// </summary>
        public double SolidWoodProductsDecayRate => SolidWoodProductsAverageLifetime != 0 ? 1d / SolidWoodProductsAverageLifetime : 0d;

        public double PaperProductsHalfLife { get; set; }

        /// <summary>
        /// Tau PW
        /// </summary>
        public double PaperProductsAverageLifetime => PaperProductsHalfLife / Math.Log(2);

        /// <summary>
        /// Decay Rate PW
        /// </summary>
        public double PaperProductsDecayRate => PaperProductsAverageLifetime != 0 ? 1d / PaperProductsAverageLifetime : 0d;

        /// <summary>
        /// corresponding to wlu_hw_production.cf_sawnwood
        /// </summary>
        public double CFSawnwood { get; set; }

        /// <summary>
        /// corresponding to wlu_hw_production.cf_wood_based_panles
        /// </summary>
        public double CFWoodBasedPanels { get; set; }

        /// <summary>
        /// corresponding to wlu_hw_production.cf_paper_products
        /// </summary>
        public double CFPaperProducts { get; set; }

        /// <summary>
        /// corresponding to wlu_hw_production.cf_charcoal
        /// </summary>
        public double CFCharcoal { get; set; }

        /// <summary>
        /// corresponding to wlu_hw_production.cf_Bark
        /// </summary>
        public double CFBark { get; set; }
        
    }
}
