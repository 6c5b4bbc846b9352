/*
 * Fuel type code-list item, shown in combo boxes by its name and indexed by FuelTypeId, with no
 * secondary indexes.
 */
using System;
using System.Windows.Forms;

namespace PRILANIX
{
    public class FuelType : IIndexedItem<short>
    {
        public short FuelTypeId { get; set; }
        public string FuelTypeName { get; set; }

        /// <summary>
        /// Unset fuel type: id -1 and an empty name.
        /// </summary>
        public FuelType()
            : this(-1, "")
        { }

        public FuelType(short id, string name)
        {
            FuelTypeId = id;
            FuelTypeName = name;
        }

        // Combo box text is what it is displayed when selected
        public override string ToString()
        {
            return this.FuelTypeName;
        }

        #region IIndexedItem Members

        /// <summary>
        /// Explicit implementation, so PrimaryIndex is reachable only through an
        /// IIndexedItem&lt;short&gt; reference.
        /// </summary>
        short IIndexedItem<short>.PrimaryIndex
        {
            get { return this.FuelTypeId; }
        }

        /// <summary>
        /// Every secondary index request throws: ArgumentNullException for null or empty,
        /// ArgumentOutOfRangeException otherwise.
        /// </summary>
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentNullException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
