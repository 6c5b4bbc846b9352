/*
 * Holds a ratio for one vegetation type, along with N and an error text, keyed by Id. It defines
 * no secondary index, so getSecondaryIndexIdentifier throws for every argument, null and empty
 * included.
 */
using System;

namespace PRILANIX
{
    public class ExpansionFactor4Grassland : IIndexedItem<int>
    {
        public int Id { get; set; }
        public int VegetationTypeId { get; set; }
        public double Ratio { get; set; }
        public int N { get; set; }
        /// <summary>
        /// Error is stored as text, not as a number, so it cannot be used in arithmetic without
        /// parsing.
        /// </summary>
        public string Error { get; set; }

        #region IIndexedItem<int> Members

        public ExpansionFactor4Grassland Instance
        {
            get { return this; }
        }

        #endregion

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        #endregion

        #region IIndexedItem Members

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
