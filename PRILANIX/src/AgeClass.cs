/*
 * Holds one age-class record and exposes its Id as the primary index, so it can be stored and
 * looked up through IIndexedItem<int>.
 */
using System;


namespace PRILANIX
{
    public class AgeClass : IIndexedItem<int>
    {
        #region Field & Property

        public int Id { get; set; }

        public string AgeClassValue { get; set; }

        public string Remark { get; set; }

        #endregion

        #region IIndexedItem<int> Members

        public AgeClass Instance
        {
            get { return this; }
        }

        /// <summary>
        /// Reads Id on each access, so changing Id later changes the key this item reports.
        /// </summary>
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
