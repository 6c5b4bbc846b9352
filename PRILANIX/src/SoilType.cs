/*
 * Describes a soil type by full name, abbreviation and remark. Id serves as the primary index, and
 * no secondary index is offered, because every secondary lookup throws NotSupportedException.
 */
using System;

namespace PRILANIX
{
    public partial class SoilType : IIndexedItem<int>
    {
        public int Id { get; set; }
        /// <summary>
        /// 土壌名稱
        /// </summary>
        public string FullName { get; set; }
        /// <summary>
        /// 英文縮寫
        /// </summary>
        public string Abbr { get; set; }
        public string Remark { get; set; }

        public SoilType Instance
        {
            get { return this; }
        }

        public int PrimaryIndex
        {
            get { return this.Id; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            throw new NotSupportedException();
        }
    }
}
