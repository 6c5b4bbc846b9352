/*
 * Holds one default emission factor from the default_ef_1B2 table, adding category, subcategory,
 * emission source and country to the IPCC code, gas, value, limits and unit. Fill reads one row by
 * ef_id over the shared DatabaseManager connection. It turns NULL value and limit columns into -1
 * and NULL text columns into empty strings, while the id, code, gas and unit columns must be
 * non-null. Equality and hashing combine the IPCC code, gas id, category and subcategory, so one
 * code and gas can have several distinct factors split by category.
 */
using System;
using System.Data.OleDb;

namespace PRILANIX
{
    /// <summary>
    /// 
    /// </summary>
    class DefaultEf1B2
    {
        private int ef_id;
        private String ipcc_code;
        private short gas_id;
        private double value;
        private double lower_limit;
        private double upper_limit;
        private short unit_id;

        /// <summary>
        /// Descriptive text columns, which are empty strings when the instance is unloaded or when
        /// the database holds NULL.
        /// </summary>
        private String category;
        private String subcategory;
        private String emission_source;
        private String country;

        /// <summary>
        /// 
        /// </summary>
        public DefaultEf1B2()
        {
            // -1 marks an unloaded number and the text fields start as empty strings, the same
            // values Fill stores for NULL columns.
            ef_id = -1;
            ipcc_code = "";
            gas_id = -1;            
            value = -1;
            lower_limit = -1;
            upper_limit = -1;
            unit_id = -1;

            category = "";
            subcategory = "";
            emission_source = "";
            country = "";
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="srcEF"></param>
        public DefaultEf1B2(DefaultEf1B2 srcEF)
        {
            // Copies all eleven fields from srcEF; strings are immutable, so changing one copy
            // through a setter never alters the other.
            ef_id = srcEF.ef_id;
            ipcc_code = srcEF.ipcc_code;
            gas_id = srcEF.gas_id;            
            value = srcEF.value;
            lower_limit = srcEF.lower_limit;
            upper_limit = srcEF.upper_limit;
            unit_id = srcEF.unit_id;

            category = srcEF.category;
            subcategory = srcEF.subcategory;
            emission_source = srcEF.emission_source;
            country = srcEF.country;
        }

        #region "GET|SET METHODS"

        public int EfId
        {
            get { return ef_id; }
            set { ef_id = value; }
        }

        public String IpccCode
        {
            get { return ipcc_code; }
            set { ipcc_code = value; }
        }

        public short GasId
        {
            get { return gas_id; }
            set { gas_id = value; }
        }

        public double Value
        {
            get { return (double)value; }
            set { this.value = value; }
        }

        public double LowerLimit
        {
            get { return lower_limit; }
            set { lower_limit = value; }
        }

        public double UpperLimit
        {
            get { return upper_limit; }
            set { upper_limit = value; }
        }

        public short UnitId
        {
            get { return unit_id; }
            set { unit_id = value; }
        }

        public String Category
        {
            get { return category; }
            set { category = value; }
        }

        public String Subcategory
        {
            get { return subcategory; }
            set { subcategory = value; }
        }

        public String EmissionSource
        {
            get { return emission_source; }
            set { emission_source = value; }
        }

        public String Country
        {
            get { return country; }
            set { country = value; }
        }

        #endregion

        /// <summary>
        /// Returns only the factor value as text, which is -1 for an unloaded instance or a NULL
        /// value column.
        /// </summary>
        public override string ToString()
        {
            return value.ToString();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ef_id"></param>
        public void Fill(int ef_id)
        {
            // Reset so that a missing row leaves EfId at -1 for the caller to test; the other
            // fields keep their previous contents in that case.
            this.ef_id = -1;

            String sql = String.Empty;
            OleDbCommand DbCommand = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader rd = null;

            try
            {
                // Selects the eleven columns read below for the one ef_id passed in.
                sql = "SELECT ef_id, ipcc_code, gas_id, value, ";
                sql += "lower_limit, upper_limit, unit_id, ";
                sql += "category, subcategory, emission_source, country ";
                sql += "FROM default_ef_1B2 WHERE ";
                sql += "ef_id = " + ef_id.ToString();
                DbCommand.CommandText = sql;

                rd = DbCommand.ExecuteReader();
                // Only the first matching row is used. ef_id, ipcc_code, gas_id and unit_id are
                // cast directly, so a NULL in one of them raises an InvalidCastException, which
                // reaches the catch block and is rethrown.
                if (rd.Read())
                {
                    this.ef_id = (int)rd["ef_id"];
                    this.ipcc_code = (String)rd["ipcc_code"];
                    this.gas_id = (short)rd["gas_id"];
                    // A NULL value becomes -1, the constructor's marker; for example, a row with
                    // value NULL and lower_limit 0.5 gives Value -1 and LowerLimit 0.5.
                    if (rd["value"] != System.DBNull.Value)
                    {
                        this.value = (double)rd["value"];
                    } else {
                        this.value = -1;
                    }
                    if (rd["lower_limit"] != System.DBNull.Value)
                    {
                        this.lower_limit = (double)rd["lower_limit"];
                    }
                    else
                    {
                        this.lower_limit = -1;
                    }
                    if (rd["upper_limit"] != System.DBNull.Value)
                    {
                        this.upper_limit = (double)rd["upper_limit"];
                    }
                    else
                    {
                        this.upper_limit = -1;
                    }
                    this.unit_id = (short)rd["unit_id"];

                    // NULL text columns become empty strings, which keeps the fields used by
                    // Equals and GetHashCode non-null after a load.
                    if (rd["category"] != System.DBNull.Value)
                    {
                        this.category = (String)rd["category"];
                    } else {
                        this.category = "";
                    }
                    if (rd["subcategory"] != System.DBNull.Value)
                    {
                        this.subcategory = (String)rd["subcategory"];
                    }
                    else
                    {
                        this.subcategory = "";
                    }
                    if (rd["emission_source"] != System.DBNull.Value)
                    {
                        this.emission_source = (String)rd["emission_source"];
                    }
                    else
                    {
                        this.emission_source = "";
                    }
                    if (rd["country"] != System.DBNull.Value)
                    {
                        this.country = (String)rd["country"];
                    }
                    else
                    {
                        this.country = "";
                    }
                }
                rd.Close();
            }
            catch (Exception ex)
            {
                // Closes the reader only if it was opened and the failure left it open, then
                // passes the exception on.
                if (rd != null && !rd.IsClosed)
                {
                    rd.Close();
                }
                throw ex;
            }
        }

        #region "CLASS EXTENSIONS"

        #region "OBJECT METHODS"

        /// <summary>
        /// 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Compares full type names, so instances of a derived type never count as equal.
            if (obj.GetType().FullName != "PRILANIX.DefaultEf1B2")
            {
                return false;
            }

            DefaultEf1B2 dEf = (DefaultEf1B2)obj;
            // Equality needs the IPCC code, gas id, category and subcategory all to match; ef_id,
            // value, limits, unit, emission source and country are ignored.
            if (dEf.ipcc_code == this.ipcc_code &&
                dEf.gas_id == this.gas_id && 
                dEf.category == this.category && 
                dEf.subcategory == this.subcategory)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Adds the hash codes of the four fields Equals compares, so equal instances hash
            // alike; an int sum that overflows wraps around in the default unchecked context.
            int h = this.ipcc_code.GetHashCode() +
                    this.gas_id.GetHashCode() + 
                    this.category.GetHashCode() + 
                    this.subcategory.GetHashCode();

            return h;
        }
        #endregion

        #endregion
    }
}
