namespace PRILANIX
{

   public class Region
   {
     public Region()
     {
       Id = 0;
       Name = "(Unknown)";
     }

      public short Id { get; set; }
      public string Name { get; set; }


      /// <summary>
      /// Two regions are equal when their Ids match; Name is ignored.
      /// </summary>
      public override bool Equals(object obj)
      {
         Region __region;

			try
			{
            if (!(obj is Region))
               return false;

            __region = (Region) obj;

            return (Id == __region.Id);
			}
		   catch
			{
				return false;
			}
      }

      /// <summary>
      /// Hashes on Id only, matching Equals.
      /// </summary>
      public override int GetHashCode()
      {
         return Id.GetHashCode();
      }

      public override string ToString()
      {
         return Name;
      }

   }
}
