using System;

namespace PRILANIX
{
    /// <summary>
    /// Default value with its error range as text, found by Id or by IpccCode.
    /// </summary>
    [Serializable()]
    public class DefaultValueWithErrorRange: IIndexedItem<int>
    {
        #region Properties

        /// <summary>
        /// Must match the secondary index name callers pass; renaming the property does not change
        /// this string.
        /// </summary>
        private const string IPCC_CODE = "IpccCode";

        public int Id { get; set; }
        public string IpccCode { get; set; }
        public int ClimateRegionId { get; set; }
        public string ClimateRegionName { get; set; }
        public double DefaultValue { get; set; }
        public string ErrorRange { get; set; }

        #endregion

        public DefaultValueWithErrorRange Instance { get { return this; } }

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        /// <summary>
        /// Returns IpccCode, which may be null if unset; codes should be unique for a lookup to
        /// be unambiguous.
        /// </summary>
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            switch (secondaryIndexName)
            {
                case IPCC_CODE:
                    return this.IpccCode;
            }

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
