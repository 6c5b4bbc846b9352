/*
 * Holds one calculation type as an ID, a description and an abbreviation. Equality and hashing use
 * only the ID, so two instances with the same ID but different text compare equal and share a hash
 * slot.
 */
namespace PRILANIX
{
	public class CalculationType
	{
		int id;
		string value;
		string abbr;

		public int ID
		{
			get { return id; }
			set { id = value; }
		}

		public string Description
		{
			get { return this.value; }
			set { this.value = value; }
		}

		public string Abbreviation
		{
			get { return abbr; }
			set { abbr = value; }
		}

		public CalculationType(int id, string description, string abbreviation)
		{
			ID = id;
			Description = description;
			Abbreviation = abbreviation;
		}

		public override string ToString()
		{
			return value;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is CalculationType))
				return false;

			if (((CalculationType)obj).ID == this.ID)
				return true;

			return false;
		}

		public override int GetHashCode()
		{
			return ID.GetHashCode();
		}
	}
}
