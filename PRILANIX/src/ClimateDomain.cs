/*
 * Holds one climate domain with its criteria text, keyed by Id, and also findable by its Domain
 * name through the "Domain" secondary index.
 */
using System;

namespace PRILANIX
{
    /// <summary>
    /// This class models climate domain table.
    /// </summary>
    [Serializable()]
    public class ClimateDomain: IIndexedItem<int>
    {
        #region Properties

        public int Id {get; set;}
        public string Domain {get; set;}
        public string Criteria { get; set; }
        
        #endregion

        public ClimateDomain Instance { get { return this; } }


        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName)) 
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            // The match is exact and case-sensitive, so "domain" falls through and throws; the
            // value returned is the Domain string itself, which may be null if never set.
            switch (secondaryIndexName)
            {
                case "Domain":
                    return this.Domain;
            }

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
