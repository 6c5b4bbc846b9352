using static PRILANIX.Managers;

namespace PRILANIX
{
    /// <summary>
    /// Class wrapping the amount of consumed Gas.
    /// </summary>
    public class GasConsumed : IValueUnit<double>
    {
        #region Fields

        /// <summary>
        /// Gets the instance that contains shared items
        /// </summary>
        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// The gas used
        /// </summary>
        public Gas Gas
        {
            get;
            private set;
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="gasId"></param>
        /// <param name="value"></param>
        /// <param name="unitAbbr"></param>
        public GasConsumed(short gasId, double value, string unitAbbr)
            : this(MngGas.GetItem(gasId), value, UnitManager.Instance.getUnitInstance(unitAbbr))
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="gas"></param>
        /// <param name="value"></param>
        /// <param name="unitAbbr"></param>
        public GasConsumed(Gas gas, double value, string unitAbbr)
            : this(gas, value, UnitManager.Instance.getUnitInstance(unitAbbr))
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="gas"></param>
        /// <param name="value"></param>
        /// <param name="unit"></param>
        public GasConsumed(Gas gas, double value, Unit unit)
        {
            // Both string-based constructors resolve their unit here; a gas id overload first
            // looks the gas up through MngGas.
            ShrItems = SharedItems.Instance;
            Gas = gas;
            Value = value;
            Unit = unit;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The value of the consumed gas
        /// </summary>
        public double Value
        {
            get;
            set;
        }


        /// <summary>
        /// The unit of the consumed gas 
        /// </summary>
        public Unit Unit
        {
            get;
            set;
        }
        #endregion
    }
}
