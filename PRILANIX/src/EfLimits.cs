/*
 * Holds a lower and an upper emission factor limit, both starting at 0.0 and changed only through
 * the two public properties.
 */
using System.Data.OleDb;

namespace PRILANIX
{
    public class EfLimits
    {
        private double lower_limit;
        private double upper_limit;

        /// <summary>
        /// 
        /// </summary>
        private SharedItems ShrItems { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public EfLimits()
        {
            ShrItems = SharedItems.Instance;  
            
            // Both limits default to 0.0, not to the -1 marker used by the default factor classes.
            lower_limit = 0.0;
            upper_limit = 0.0;
        }

        /// <summary>
        /// 
        /// </summary>
        public double LowerLimit
        {
            get { return lower_limit; }
            set { lower_limit = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public double UpperLimit
        {
            get { return upper_limit; }
            set { upper_limit = value; }
        }
    }
}
