/*
 * Holds a numbered legend entry whose text is its description.
 */
using System;
using Infragistics.Shared.Serialization;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    [Serializable()] 
    public class RowLegend: IIndexedItem<int>
    {
        public int ID { get; set; }
        public string Description { get; set; }

        public int PrimaryIndex 
        {
            get { return ID; }
        }
            
        /// <summary>
        /// Any secondary index lookup throws NotSupportedException.
        /// </summary>
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Shows the description wherever the object is turned into text, so an unset Description
        /// gives null.
        /// </summary>
        public override string ToString()
        {
            return this.Description;
        }
    }


}
