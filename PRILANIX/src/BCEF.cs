/*
 * Holds one BCEF row keyed by Id and resolves its growing-stock level text on demand from LevelId
 * through the shared growing-stock level manager.
 */
using System;


namespace PRILANIX
{
    public class BCEF : IIndexedItem<int>
    {
        public int Id { get; set; }
        public int ClimateRegionID { get; set; }
        public int ForestTypeId { get; set; }
        public string Spiece { get; set; }
        public int BCEFTypeId { get; set; }
        public string BCEFTypeLegend { get; set; }
        public int LevelId { get; set; }
        public double Value { get; set; }
        public string Interval { get; set; }

        public string GrowingStockLevelValue
        {
            get
            {
                // This is looked up on every read rather than stored, so it reflects the manager's
                // current entry for LevelId.
                return ManagersAfolu.MngGrowingStockLevel.GetItem(this.LevelId).GrowingStockLevelValue;
            }
        }

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
