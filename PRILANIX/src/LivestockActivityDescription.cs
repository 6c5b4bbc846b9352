/*
 * Describes one livestock activity by region, animal and MMS text, indexed by ActivityId rather
 * than an Id property. Secondary index requests always throw.
 */
using System;

namespace PRILANIX
{
    public class LivestockActivityDescription : IIndexedItem<int>
    {
        public int ActivityId { get; set; }
        public string Region { get; set; }
        public string Animal { get; set; }
        public string MMS { get; set; }
           
        public string FullDescription
        {
            // Joins the three parts with ", ", and a null part adds nothing. For example, "A",
            // null and "B" give "A, , B".
            get { return this.Region + ", " + Animal + ", " + this.MMS; }
        }

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return ActivityId; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
