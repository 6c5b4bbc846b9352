/*
 * Holds one continent type keyed by Id. Equality and hashing use only Id, so two instances with
 * the same Id count as the same item in hashed collections.
 */
using System;

namespace PRILANIX
{
    public class ContinentType : IIndexedItem<int>
    {
        #region Field & Property

        public int Id { get; set; }
        public string ContinentTypeValue { get; set; }
        public string Remark { get; set; }

        #endregion

        /// <summary>
        /// Returns false for null or any non-ContinentType object. ContinentTypeValue and Remark
        /// are ignored, so two objects with Id 3 are equal even if their text differs.
        /// </summary>
        public override bool Equals(object obj)
        {
            var ctype = obj as ContinentType;
            if (ctype == null)
                return false;
            return ctype.Id == this.Id;
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }

        #region IIndexedItem<int> Members

        public ContinentType Instance
        {
            get { return this; }
        }

        public int PrimaryIndex
        {
            get { return this.Id; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
