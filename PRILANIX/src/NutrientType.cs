/*
 * Names a nutrient type and its description, keyed by Id. getSecondaryIndexIdentifier defines no
 * secondary index and throws for every argument: null or empty names get one message, all other
 * names get another.
 */
using System;

namespace PRILANIX
{
    public class NutrientType : IIndexedItem<int>
    {
        public int Id { get; set; }
        public string NutrientTypeName { get; set; }
        public string Description { get; set; }

        #region IIndexedItem<int> Members

        /// <summary>
        /// Returns the object itself, typed as NutrientType.
        /// </summary>
        public NutrientType Instance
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
