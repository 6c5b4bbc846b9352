namespace PRILANIX
{
	/// <summary>
	/// Holds a lower and upper limit pair; both start at zero.
	/// </summary>
	public class AdLimits
	{
		public AdLimits()
		{
			ShrItems = SharedItems.Instance;

			// Initialise these here so that they can be cleared without checks for existing values
			lower_limit = 0;
			upper_limit = 0;
		}

		private SharedItems ShrItems {get; set;}

		private double lower_limit;
		private double upper_limit;

		public double LowerLimit
		{
			get
			{
				return lower_limit;
			}

			set
			{
				lower_limit = value;
			}

		}

		public double UpperLimit
		{
			get
			{
				return upper_limit;
			}

			set
			{
				upper_limit = value;
			}

		}

	}
}
