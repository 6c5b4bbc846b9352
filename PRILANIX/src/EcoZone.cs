/*
 * Describes one eco zone with its display value, code and criteria, keyed by Id.
 * AboveGroundBiomass reads EcoZoneValue from here through MngEcoZone. Secondary index requests
 * always throw.
 */
using System;

namespace PRILANIX
{
    public class EcoZone : IIndexedItem<int>
    {
        public int Id { get; set; }
        public string EcoZoneValue { get; set; }
        public string Code { get; set; }
        public string Criteria { get; set; }

        #region IIndexedItem<int> Members

        public EcoZone Instance
        {
            get { return this; }
        }

        #endregion

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return this.Id; }
        }

        #endregion

        #region IIndexedItem<int> Members

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            // Null or empty names throw first; any other name throws as not found, since no
            // secondary index exists.
            if (String.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
