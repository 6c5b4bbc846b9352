/*
 * Holds one system name with its definition, keyed by Id.
 */
using System;
using Infragistics.Shared.Serialization;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    [Serializable()] 
    public class MMS: IIndexedItem<int>
    {
        /// <summary>
        /// A new instance starts with Id -1 and empty strings, so an unset record has no null text.
        /// </summary>
        public MMS()
        {
            this.Id = -1;
            this.System = String.Empty;
            this.Definition = String.Empty;
        }

        public int Id { get; set; } 
        public string System { get; set; }
        public string Definition { get; set; }
		
        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }
            
        /// <summary>
        /// Unlike the other records here, any name, even null or empty, returns null instead of
        /// throwing.
        /// </summary>
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            return null;
        }

        #endregion

      
    }
}
