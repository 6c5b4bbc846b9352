using System.Data;


namespace PRILANIX
{
	/// <summary>
	/// Captured and reduced amounts of a gas, with their unit.
	/// </summary>
	public class EmissionReduction : IValueUnit<double>
	{
		/// <summary>
		/// Creates emission reductions from a record, gas and unit
		/// </summary>
		public EmissionReduction(IDataRecord rd, int unitId)
		{
			// Load the gas
			Gas = Managers.MngGas.GetItem((short)rd["gas_id"]);

			// Load the captured
			this.Captured = Utilities.Convert2DoubleOrDefault(rd["captured"], 0);

			// Load the reduced
			this.Reduced = Utilities.Convert2DoubleOrDefault(rd["reduced"],0);

			// Load the unit
			this.Unit = UnitManager.Instance.getUnitInstance(unitId);
		}

		#region IValueUnit<double> Members

		/// <summary>
		/// Gets the calculated value, which is a sum of Captured and reduced in a gas in a category,
		/// without any consideration for unit
		/// </summary>
		public double Value
		{
			// Captured plus reduced in raw units, e.g. 1.5 captured and 2.0 reduced give 3.5.
			get
			{
				return this.Captured + this.Reduced;
			}
			// Writes are ignored; the value is always derived from Captured and Reduced.
			set
			{
				// do nothing
			}
		}

		/// <summary>
		/// Gets the unit of the emission reduction
		/// </summary>
		public Unit Unit { get; set; }

		#endregion

		public Gas Gas { get; set; }
		public double Captured { get; set; }
		public double Reduced { get; set; }
	}
}
