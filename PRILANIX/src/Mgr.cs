/*
 * Holds a default value and a text range for one waste component within a climate zone, keyed by
 * Id. Component and ComponentName act as secondary indexes matched by exact name, but
 * ClimateZoneId is not one of them.
 */
using System;

namespace PRILANIX
{
    public class Mgr : IIndexedItem<int>
    {
        public int Id { get; set; }
        public int ClimateZoneId { get; set; }
        public WasteComponents Component { get; set; }
        public string ComponentName { get; set; }
        public double DefaultValue { get; set; }
        public string Range { get; set; }

        #region IIndexedItem<int> Members

        public Mgr Instance
        {
            get { return this; }
        }

        #endregion

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        #endregion

        #region IIndexedItem Members

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            switch (secondaryIndexName)
            {
                // Component comes back as a boxed WasteComponents value, and ComponentName as a
                // string.
                case "Component": return Component;
                case "ComponentName": return ComponentName;
            }

            // Any other name, "ClimateZoneId" included, lands here.
            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
