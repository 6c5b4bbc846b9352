/*
 * Region pairs a short Id with a display Name and serves as an indexed item keyed by that Id;
 * equality and hashing use only the Id, and no secondary index lookup ever succeeds.
 */
using System;

namespace PRILANIX
{
    public class Region : IIndexedItem<short> 
    {
        /// <summary>
        /// Chains to the two-argument constructor with Id -1, so all default-constructed regions
        /// are equal to one another until Id is set.
        /// </summary>
        public Region()
            : this(-1, "")
        { }

        public Region(short id, string name)
        {
            this.Id = id;
            this.Name = name;
        }

        /// <summary>
        /// Id is mutable and drives GetHashCode, so changing it while the region sits in a
        /// hash-based collection breaks lookups.
        /// </summary>
        public short Id { get; set; }

        public string Name { get; set; } 

        public override string ToString()
        {
            return this.Name; 
        }

        /// <summary>
        /// Two regions are equal when their Ids match; Name is ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            Region __region;

            try
            {
                // The type test also rejects null, so the cast below cannot throw.
                if (!(obj is Region))
                    return false;

                __region = (Region) obj;

                return (Id == __region.Id);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Hashes on Id only, matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        #region IIndexedItem Members

        /// <summary>
        /// Explicit implementation, reachable only through an IIndexedItem&lt;short&gt; reference.
        /// </summary>
        short IIndexedItem<short>.PrimaryIndex
        {
            get { return this.Id; }
        }

        /// <summary>
        /// No secondary indexes; any name throws.
        /// </summary>
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            // A null or empty name only changes the exception message; every path throws.
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
