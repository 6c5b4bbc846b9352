/*
 * Holds a fuel type's identifier and trimmed name, and lets indexed collections find it through
 * the IIndexedItem members. Equals and GetHashCode both use only the identifier, so two instances
 * with the same id count as the same fuel type whatever their names. PrimaryIndex returns the id,
 * and the secondary lookup recognises only "Name".
 */
using System;

namespace PRILANIX
{
    /// <summary>
    /// Prepresents a fuel type object
    /// </summary>
    public class FuelType : IIndexedItem<short>
    {
        public FuelType()
        {
            // -1 marks an id not yet assigned, kept apart from the 0 used by ALL.
            this.fuel_type_id = -1;
            this.name = "";
        }

        /// <summary>
        /// One shared static instance whose id 0 stands for every fuel type, labelled "(All
        /// fuels)".
        /// </summary>
        public static readonly FuelType ALL = new FuelType()
        {
            FuelTypeId = 0,
            FuelTypeName = "(All fuels)"
        };

        private Int16 fuel_type_id;
        private string name;

        /// <summary>
        /// The identifier of fuel type
        /// </summary>
        public Int16 FuelTypeId
        {
            get { return fuel_type_id; }
            set { fuel_type_id = value; }
        }

        /// <summary>
        /// The name of fuel type
        /// </summary>
        public string FuelTypeName
        {
            get { return name; }
            set { name = value.Trim(); }
        }

        /// <summary>
        /// Gets instance of current object.
        /// To be used for specific type type sorting methods
        /// </summary>
        public FuelType Instance
        {
            get { return this; }
        }

        public override string ToString()
        {
            return this.name;
        }

        public override bool Equals(object obj)
        {
            // Matches on the exact type name, so an instance of a derived class never equals a
            // FuelType.
            if (obj == null || obj.GetType().FullName != "PRILANIX.FuelType")
                return false;

            if (((FuelType)obj).fuel_type_id == this.fuel_type_id)
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            // Hashes the same id that Equals compares, so equal objects share a hash.
            return this.fuel_type_id.GetHashCode();
        }

        public Int16 PrimaryIndex
        {
            get { return fuel_type_id; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (String.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            // The match is case-sensitive, so "name" falls to the default and throws.
            switch (secondaryIndexName)
            {
                case "Name":
                    return this.name;
                default:
                    break;
            }

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }
    }
}
