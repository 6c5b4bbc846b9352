namespace PRILANIX
{
    /// <summary>
    /// A gas grouping keyed by Id. The parameterless constructor gives Id 0 with an empty name.
    /// </summary>
    public partial class GasGroup : IIndexedItem<short>
    {
        /// <summary>
        /// Creates an invalid default object
        /// </summary>
        public GasGroup()
        {
            Id = 0;
            Name = "";
            Order = 0;
        }

        /// <summary>
        /// The ID that uniquely identifies an instance 
        /// </summary>
        public short Id
        {
            get;
            set;
        }

        /// <summary>
        /// Name 
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Order 
        /// </summary>
        public short Order
        {
            get;
            set;
        }

        #region IIndexedItem<short> Members

        public short PrimaryIndex
        {
            get { return Id; }
        }

        /// <summary>
        /// There are no secondary indexes, so this always returns null.
        /// </summary>
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            return null;
        }

        #endregion
    }
}
