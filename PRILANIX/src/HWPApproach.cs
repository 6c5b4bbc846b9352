/*
 * Names one approach by Id. It can be found by Id or by its Approach text, prints as that text,
 * and compares equal to another HWPApproach with the same Id. Unlike most rows here, it has no
 * Instance property.
 */
using System;

namespace PRILANIX
{
    public class HWPApproach : IIndexedItem<int>
    {
        public int Id { get; set; }
        public string Approach { get; set; }

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        #endregion

        #region IIndexedItem<int> Members

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            // Only the exact name "Approach" is recognised; anything else throws below.
            switch (secondaryIndexName)
            {
                case "Approach": return Approach;
            }

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion

        /// <summary>
        /// Returns Approach as is, so a null Approach gives a null string.
        /// </summary>
        public override string ToString()
        {
            return this.Approach;
        }

        #region IIndexedItem<int> Members
        public override bool Equals(object obj)
        {
            // Null and objects of any other type are never equal to this one.
            if (!(obj is HWPApproach))
                return false;

            if (((HWPApproach)obj).Id == Id)
                return true;

            return false;
        }

        /// <summary>
        /// Hashes Id, the same field Equals compares, so equal approaches produce equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }
        #endregion
    }
}
