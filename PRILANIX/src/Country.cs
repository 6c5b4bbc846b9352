/*
 * Represents a country with its code, name and region, indexed by code and secondarily by region
 * or name. It can also write its code to the database properties.
 */
using System;
using System.Data.OleDb;

namespace PRILANIX
{
    public class Country : IIndexedItem<string>
    {
        /// <summary>
        /// Placeholder used when no country is set: code "000" and an empty Region.
        /// </summary>
        public Country()
            : this("000", "(Not Set)", new Region())
        { }

        public Country(string code, string name, Region region)
        {
            this.Code = code;
            this.Name = name;
            this.Region = region;
        }

        public string Code { get; set; }
        public Region Region { get; set; }
        public string Name { get; set; }

        #region IIndexedItem Members

        public string PrimaryIndex
        {
            get { return this.Code; }
        }

        /// <summary>
        /// Only "Region" and "Name" are recognised; null, empty and every other name throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            switch (secondaryIndexName)
            {
                case "Region":
                    return this.Region;

                case "Name":
                    return this.Name; 

                default:
                    throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
            }
        }

        #endregion

        public void SetCountry()
        {
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);

            try
            {
                // The UPDATE has no WHERE clause, so every row of db_properties gets this code.
                // OleDb binds ? parameters by position, not by name, and a null Code is written as
                // NULL.
                String cmdText = "UPDATE db_properties SET country_code = ?";

                cmd.CommandText = cmdText;
                cmd.Parameters.AddWithValue("@country_code", (object)this.Code ?? DBNull.Value);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
