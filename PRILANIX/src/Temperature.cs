/*
 * Holds one temperature with its type, numeric value and display text, keyed by the numeric Value
 * rather than by Id.
 */
using System;
using Infragistics.Shared.Serialization;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    [Serializable()] 
    public class Temperature : IIndexedItem<double>
    {
        /// <summary>
        /// Unset values start at -1 and empty strings, so a fresh instance has the primary index
        /// -1.0.
        /// </summary>
        public Temperature()
        {
            Id = -1;
            Type = String.Empty;
            Value = -1;
            DisplayValue = string.Empty;
        }

        public int Id { get; set; }
        public string Type { get; set; }
        public double Value { get; set; }
        public string DisplayValue { get; set; }
		
        #region IIndexedItem<double> Members

        /// <summary>
        /// Temperatures with equal Value share one key, and changing Value changes the key.
        /// </summary>
        public double PrimaryIndex
        {
            get { return Value; }
        }
            
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName)) 
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            // Only "Type", matched exactly and case-sensitively, is recognized, and any other name
            // throws ArgumentOutOfRangeException.
            switch (secondaryIndexName)
            {
                case "Type":
                    return this.Type;
            }

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
