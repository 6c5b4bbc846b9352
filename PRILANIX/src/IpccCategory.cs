/*
 * IPCC category holding its display fields and two comma-separated code lists. It also holds the
 * worksheets assigned to it, each paired with a Tier. Worksheets are added one at a time and kept
 * unique by name. The category is indexed by IpccCode and has no secondary indexes.
 */
using System;
using System.Collections.Generic;

namespace PRILANIX
{
    public class IpccCategory : IIndexedItem<string>
    {
        public string IpccCode { get; set; }
        public string IpccName { get; set; }
        public string IpccParent { get; set; }
        public short IpccLevel { get; set; }
        public short IpccOrder { get; set; }
        public string IpccOther { get; set; }
        public string Final { get; set; }
        public string EmissionFactorSource { get; set; }
        public string Group { get; set; }
        public Tier CurrentTier { get; set; }

        public override string ToString()
        {
            return this.IpccName;
        }

        // List<Worksheet> : Worksheet1, Worksheet2, Worksheet3, Worksheet4A etc.
        private IList<Tuple<string, Tier>> m_listWorksheet;
        /// <summary>
        /// Returns the internal list itself, in the order worksheets were added.
        /// </summary>
        public IEnumerable<Tuple<string, Tier>> ListWorksheet
        {
            get { return this.m_listWorksheet; }
        }

        /// <summary>
        /// Splits IpccOther on commas each time it is enumerated, dropping empty pieces without
        /// trimming. For example, "a,,b" gives "a" and "b", while "a, b" gives "a" and " b". A null
        /// IpccOther throws only once enumeration starts.
        /// </summary>
        public IEnumerable<string> ListIpccOther
        {
            get
            {
                foreach (string ipccOther in this.IpccOther.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                    yield return ipccOther;
            }
        }

        /// <summary>
        /// Applies the same splitting rules as ListIpccOther to Final.
        /// </summary>
        public IEnumerable<string> ListFinal
        {
            get
            {
                foreach (string final in this.Final.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                    yield return final;
            }
        }
 
        public IpccCategory(string ipccCode)
        {
            this.m_listWorksheet = new List<Tuple<string, Tier>>(5);

            this.IpccCode = ipccCode;
        }

        /// <summary>
        /// A name already present is ignored, so the tier from the first add wins. The tier id is
        /// resolved through Managers.MngTier.GetItem.
        /// </summary>
        public void AddWorksheet(short tierId, string worksheet)
        {
            if(!FindWorksheet(worksheet))
                this.m_listWorksheet.Add(new Tuple<string, Tier>(worksheet, Managers.MngTier.GetItem(tierId)));
        }

        /// <summary>
        /// Does a linear, case-sensitive ordinal comparison of worksheet names.
        /// </summary>
        public bool FindWorksheet(string worksheet)
        {
            foreach (Tuple<string, Tier> t in this.m_listWorksheet)
                if (worksheet == t.Item1)
                    return true;

            return false;
        }

        #region IIndexedItem Members

        string IIndexedItem<string>.PrimaryIndex
        {
            get { return this.IpccCode; }
        }

        /// <summary>
        /// Null, empty and every other name throw ArgumentOutOfRangeException.
        /// </summary>
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
