using System;

namespace PRILANIX
{
    /// <summary>
    /// provides a generic cloning and dirty comparison capabilities
    /// </summary>
    /// <typeparam name="T">type of items you want to be able to clone and compare</typeparam>
    public class StateCrate<T> where T : IReproduceable<T>, IContentComparator<T>
    {
        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="original">an instance of type T you want to have that ability provided for</param>
        public StateCrate(T original)
        {
            // The snapshot is taken at construction, so IsDirty is meaningful from the start and
            // compares against the state passed in here.
            CreateSnapshot(original);
        }

        /// <summary>
        /// The original item you cloned.
        /// </summary>
        public T Original { get; private set; }

        /// <summary>
        /// recreates the cloned item
        /// </summary>
        /// <param name="item2CreateSnapshot">more recent instance of the original item you want to save.</param>
        public void CreateSnapshot(T item2CreateSnapshot)
        {
            // Original holds a reproduction rather than the caller's instance, so later edits to
            // the live item do not move the baseline.
            Original = item2CreateSnapshot.Reproduce();
        }

        /// <summary>
        /// Compares the cloned item to the instance provided and returns a value indicating wheter anything changed.
        /// </summary>
        /// <param name="item2compare">item you are comparing against the cloned.</param>
        /// <returns></returns>
        public bool IsDirty(T item2compare)
        {
            // Dirty means the content differs from the last snapshot; a snapshot must be retaken
            // after saving for this to reset.
            return !Original.EqualContent(item2compare);
        }

        /// <summary>
        /// use this to restore the original values from the cloned instance.
        /// </summary>
        /// <param name="item2Restore"></param>
        public void RestoreFromOriginal(T item2Restore)
        {
            // Values flow from the snapshot into the live item; the snapshot itself is left
            // untouched and can be restored again.
            item2Restore.RestoreValues(Original);
        }
    }

    /// <summary>
    /// Wraps all the HWP related parameters
    /// </summary>
    public class HWPParameters
    {
        public HWPParameters()
        {
            // Approach defaults to 1, the lowest of the documented 1 to 5 range.
            Approach = 1;
        }

        /// <summary>
        /// Inventory country code
        /// </summary>
        public string CountryCode { get; set; }
        /// <summary>
        /// Subregion Identifier
        /// </summary>
        public int SubregionId { get; set; }
        /// <summary>
        /// Inventory Starting year
        /// </summary>
        public short StartingYear { get; set; }
        /// <summary>
        /// Approach type from 1 to 5.
        /// </summary>
        public int Approach { get; set; }
        /// <summary>
        /// Solid Wood Products half life.
        /// </summary>
        public double SolidWoodProductsHalfLife { get; set; }
        /// <summary>
        /// Solid Wood Products Average Lifetime
        /// </summary>
        public double SolidWoodProductsAverageLifetime { get { return SolidWoodProductsHalfLife / Math.Log(2); } }
        /// <summary>
        /// Solid Wood Products decay rate.
        /// </summary>
        public double SolidWoodProductsDecayRate
        {
            get
            {
                // Average lifetime is half life divided by ln 2, e.g. a half life of 35 gives
                // about 50.5 and a decay rate near 0.0198. A zero half life yields zero here
                // instead of infinity.
                if (SolidWoodProductsAverageLifetime != 0) return 1 / SolidWoodProductsAverageLifetime;
                else return 0;
            }

        }
        /// <summary>
        /// Paper Products Half Life
        /// </summary>
        public double PaperProductsHalfLife { get; set; }
        /// <summary>
        /// Paper Products Average Lifetime
        /// </summary>
        public double PaperProductsAverageLifetime { get { return PaperProductsHalfLife / Math.Log(2); } }
        /// <summary>
        /// Paper Products Decay Rate
        /// </summary>
        public double PaperProductsDecayRate
        {
            get
            {
                // Same rule as solid wood: a half life of 2 gives an average lifetime near 2.885
                // and a decay rate near 0.347; zero half life gives zero.
                if (PaperProductsAverageLifetime != 0) return 1 / PaperProductsAverageLifetime;
                else return 0;
            }
        }
        /// <summary>
        /// Carbon fraction of sawnwood
        /// </summary>
        public double CFSawnwood { get; set; }
        /// <summary>
        /// Carbon Fraction of Wood -based Panels
        /// </summary>
        public double CFWoodBasedPanels { get; set; }
        /// <summary>
        /// Carbon Fraction of Paper and paperboard
        /// </summary>
        public double CFPaperProcucts { get; set; }
        /// <summary>
        /// Carbon Fraction of Charcoal
        /// </summary>
        public double CFCharcoal { get; set; }
        /// <summary>
        /// Carbon fraction of Bark
        /// </summary>
        public double CFBark { get; set; }
        /// <summary>
        /// Tag to indicate if to include other industrual round wood
        /// </summary>
        public bool IncludeOtherIndustrialRoundwood { get; set; }
        /// <summary>
        /// Estimated HWP Growth Rate
        /// </summary>
        public double EstimatedHWPGrowthRate { get; set; }
        
        /// <summary>
        /// Load indicator
        /// </summary>
        public bool Loaded { get; set; }
    }

}
