/*
 * Pairs a leaf type id with its text value; Id is the primary index.
 */
namespace PRILANIX
{
    public class LeafType : IIndexedItem<int>
    {
        public int Id { get; set; }
        public string LeafTypeValue { get; set; }

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            // Returns null for every name, null or empty included, instead of throwing.
            return null;
        }

        #endregion
    }
}
