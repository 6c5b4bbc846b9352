/*
 * Code-list item holding a name, MCF, two distribution values and a remark, displayed by Name and
 * indexed by Id.
 */
using System;
using System.Windows.Forms;

namespace PRILANIX
{
    public class SWDSType : IIndexedItem<int>
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public double MCF { get; set; }
        public double DistributionMSW { get; set; }
        public double DistributionIndustrial { get; set; }
        public string Remark { get; set; }

        public override string ToString()
        {
            return this.Name; 
        }

        #region IIndexedItem Members

        /// <summary>
        /// Public, unlike the explicit PrimaryIndex of Gas or FuelType, so it is visible on
        /// SWDSType itself.
        /// </summary>
        public int PrimaryIndex
        {
            get { return this.Id; }
        }

        /// <summary>
        /// No secondary indexes exist; any name, including null or empty, throws
        /// ArgumentOutOfRangeException.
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
