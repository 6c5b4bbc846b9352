using System;

namespace PRILANIX
{
    /// <summary>
    /// This object is use encapsulate parameters use to create a partucular emission
    /// factor from UI screen
    /// </summary>
    public class CrateEFParams
    {
        public string IpccCode { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }        
        public Int16 GasId { get; set; }
        public Int16 FuelId { get; set; }

        /// <summary>
        /// DataObject is untyped, so the receiver has to cast it to whatever the screen placed
        /// there.
        /// </summary>
        public Object DataObject { get; set; }
    }
}
