using System;
using System.Data.OleDb;


namespace PRILANIX
{
	/// <summary>
	/// Performs interpolation calculation of a specific 2F3 data
	/// </summary>
	public class Interpolation2F3
	{
		private double value;

		/// <summary>
		/// A new node starts dirty and not known, so it is recalculated on first pass.
		/// </summary>
		public Interpolation2F3()
		{
			this.ValueKnown = false;
			this.value = 0.0;
			this.Next = null;
			this.Previous = null;
			this.IsDirty = true;
			this.NotationKey = "";
			this.Documentation = "";
			this.RecordId = 0;
		}

		/// <summary>
		/// Inventory year of the data
		/// </summary>
		public short Year { get; set; }

		/// <summary>
		/// Runtime information of whether a value is known or not.
		/// Value exists means calculated, null means not calculated
		/// </summary>
		public bool ValueKnown { get; set; }

		/// <summary>
		/// Interpolation of the next year
		/// </summary>
		public Interpolation2F3 Next { get; set; }

		/// <summary>
		/// Interpolation of the previous year
		/// </summary>
		public Interpolation2F3 Previous { get; set; }

		/// <summary>
		/// Determines whether a value needs to be recalculated because one of its value has been changed
		/// </summary>
		public bool IsDirty { get; set; }

		/// <summary>
		/// Retrieves data for the corresponding gas of this interpolation, from GHG2F3
		/// </summary>
		public Gas2F3Data GasData { get; set; }

		// Data else where
		/// <summary>
		/// Notation key of your emission amount
		/// </summary>
		public string NotationKey { get; set; }
		/// <summary>
		/// Documentation of your emission amount
		/// </summary>
		public string Documentation { get; set; }

		// Method specific data
		/// <summary>
		/// Emission amount stored in database
		/// </summary>
		public int RecordId { get; set; }

		/// <summary>
		/// Value representation of this specific interpolation, with 2 decimal places
		/// </summary>
		public double Value
		{
			get
			{
				return this.value;
			}
			// The stored value is rounded to 2 decimals before comparing, so a change smaller than
			// half a hundredth neither counts as a change nor marks neighbours dirty.
			set
			{
				double old = this.value;
				this.value = Math.Round(value, 2);
				if (this.value != old)
				{
					// Only neighbours without a known value are flagged, since known values are
					// never recalculated.
					if (this.Next != null && !this.Next.ValueKnown)
						this.Next.IsDirty = true;
					if (this.Previous != null && !this.Previous.ValueKnown)
						this.Previous.IsDirty = true;
				}
				// Any assignment, changed or not, clears this node's dirty flag.
				this.IsDirty = false;
			}
		}

		/// <summary>
		/// Recalculates the value of this specific interpolation
		/// </summary>
		public void Recalculate()
		{
			// Known values are inputs and are never overwritten.
			if (this.ValueKnown)
				return;

			// A missing neighbour counts as zero in the averages below.
			double next = this.Next == null ? 0 : this.Next.Value;
			double prev = this.Previous == null ? 0 : this.Previous.Value;

			bool hasKnown = false;

			// The loop walks every earlier year and looks for any known value, not only the
			// nearest one.
			for (Interpolation2F3 i = this.Previous; i != null; i = i.Previous)
				hasKnown |= i.ValueKnown;

			// With a known earlier year the gap is filled by the mean of the two neighbours, e.g.
			// 10 and 20 give 15.
			if (hasKnown)
			{
				this.Value = (prev + next) / 2;
				return;
			}
			else
			{
				// Before any known earlier year, values grow from the intro year. IntroYear must
				// not be null here, or Value throws. With next 110, growth rate 10, year equal to
				// the intro year: 110/1.1 * 1/2 = 50. Years before the intro year are zero.
				if (this.Year >= this.GasData.IntroYear.Value)
					this.Value = (next / (1 + this.GasData.GrowthRate / 100)) * (this.Year - this.GasData.IntroYear.Value + 1) / (this.Year + 1 - this.GasData.IntroYear.Value + 1);
				else
					this.Value = 0;
				return;
			}
		}
	}

    /// <summary>
    /// Performs interpolation calculation of a specific 2F1 data
    /// </summary>
    public class Interpolation2F1
    {
        /// <summary>
        /// Same chain rules as the 2F3 interpolation: a new node starts dirty and not known.
        /// </summary>
        public Interpolation2F1()
        {
            this.ValueKnown = false;
            this.value = 0.0;
            this.Next = null;
            this.Previous = null;
            this.IsDirty = true;
            this.NotationKey = "";
            this.Documentation = "";
            this.RecordId = 0;
        }

        /// <summary>
        /// Inventory year of the data
        /// </summary>
        public short Year { get; set; }

        /// <summary>
        /// Runtime information of whether a value is known or not.
        /// Value exists means calculated, null means not calculated
        /// </summary>
        public bool ValueKnown { get; set; }

        /// <summary>
        /// Interpolation of the next year
        /// </summary>
        public Interpolation2F1 Next { get; set; }

        /// <summary>
        /// Interpolation of the previous year
        /// </summary>
        public Interpolation2F1 Previous { get; set; }

        /// <summary>
        /// Determines whether a value needs to be recalculated because one of its value has been changed
        /// </summary>
        public bool IsDirty { get; set; }

        /// <summary>
        /// Retrieves data for the corresponding gas of this interpolation, from GHG2F1
        /// </summary>
        public Gas2F1Data GasData { get; set; }

        // Data else where
        /// <summary>
        /// Notation key of your emission amount
        /// </summary>
        public string NotationKey { get; set; }
        /// <summary>
        /// Documentation of your emission amount
        /// </summary>
        public string Documentation { get; set; }

        /// <summary>
        /// Emission amount stored in database
        /// </summary>
        public int RecordId { get; set; }

        private double value;

        /// <summary>
        /// Value representation of this specific interpolation, with 2 decimal places
        /// </summary>
        public double Value
        {
            get
            {
                return this.value;
            }
            set
            {
                double old = this.value;
                // Rounded to 2 decimals before comparing, so tiny changes do not mark neighbours
                // dirty.
                this.value = Math.Round(value, 2);
                if (this.value != old)
                {
                    if (this.Next != null && !this.Next.ValueKnown)
                        this.Next.IsDirty = true;
                    if (this.Previous != null && !this.Previous.ValueKnown)
                        this.Previous.IsDirty = true;
                }
                // Any assignment clears this node's dirty flag, even when the value did not
                // change.
                this.IsDirty = false;

            }
        }

        /// <summary>
        /// Recalculates the value of this specific interpolation
        /// </summary>
        public void Recalculate()
        {
            if (this.ValueKnown)
                return;

            double next = this.Next == null ? 0 : this.Next.Value;
            double prev = this.Previous == null ? 0 : this.Previous.Value;

            bool hasKnown = false;

            // The loop walks all earlier years and looks for any known value.
            for (Interpolation2F1 i = this.Previous; i != null; i = i.Previous)
                hasKnown |= i.ValueKnown;

            if (hasKnown)
            {
                this.Value = (prev + next) / 2;
                return;
            }
            else
            {
                // IntroYear must not be null here. Example: next 110, growth 10 percent, one year
                // after intro: 100 * 2/3, about 66.67.
                if (this.Year >= this.GasData.IntroYear.Value)
                    this.Value = (next / (1 + this.GasData.GrowthRate / 100)) * (this.Year - this.GasData.IntroYear.Value + 1) / (this.Year + 1 - this.GasData.IntroYear.Value + 1);
                else
                    this.Value = 0;
                return;
            }
        }
    }
}
