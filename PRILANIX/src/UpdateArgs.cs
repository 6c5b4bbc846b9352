using System;

namespace PRILANIX
{
    /// <summary>
    /// The initial area of one custom land type, to be saved.
    /// </summary>
    public class UpdateArgs : EventArgs
    {
        public string LandTypeAbbr { get; set; }
        public int CustomLandTypeId { get; set; }
        public double CustomLandTypeInitialArea { get; set; }
    }
}
