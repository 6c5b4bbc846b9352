/*
 * Holds one default emission factor for an IPCC code, gas and mining depth, with its value, lower
 * and upper limits and unit. Fill loads the fields for one ef_id from the default_ef_1B table over
 * the shared DatabaseManager connection, and leaves EfId at -1 when no row matches. Equals and
 * GetHashCode use only the IPCC code and gas id, so instances that differ in depth or value still
 * act as the same key in hashed collections.
 */
using System;
using System.Data.OleDb;

namespace PRILANIX
{
    /// <summary>
    /// 
    /// </summary>
    class DefaultEf1B
    {
        private int ef_id;
        private String ipcc_code;
        private short gas_id;
        private String mining_depth;
        private double value;
        private double lower_limit;
        private double upper_limit;
        private short unit_id;

        /// <summary>
        /// 
        /// </summary>
        public DefaultEf1B()
        {
            // -1 and empty strings mark an instance that has not been loaded; Fill resets ef_id to
            // the same -1 before it queries.
            ef_id = -1;
            ipcc_code = "";
            gas_id = -1;
            mining_depth = "";
            value = -1;
            lower_limit = -1;
            upper_limit = -1;
            unit_id = -1;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="srcEf"></param>
        public DefaultEf1B(DefaultEf1B srcEf)
        {
            // Copies every field from srcEf, whose fields are read directly, so srcEf must not be
            // null.
            ef_id = srcEf.ef_id;
            ipcc_code = srcEf.ipcc_code;
            gas_id = srcEf.gas_id;
            mining_depth = srcEf.mining_depth;
            value = srcEf.value;
            lower_limit = srcEf.lower_limit;
            upper_limit = srcEf.upper_limit;
            unit_id = srcEf.unit_id;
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

        public String MiningDepth
        {
            get { return mining_depth; }
            set { mining_depth = value; }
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

        #endregion

        /// <summary>
        /// Returns only the factor value as text in the current culture, so an unloaded instance
        /// shows -1.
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
            // Resetting first means a call that finds no row leaves EfId at -1 while the other
            // fields keep whatever they held before, so callers can test EfId to see whether the
            // lookup found a row.
            this.ef_id = -1;

            String sql = String.Empty;
            OleDbCommand DbCommand = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader rd = null;

            try
            {
                sql = "SELECT ef_id, ipcc_code, gas_id, mining_depth, value, ";
                sql += "lower_limit, upper_limit, unit_id ";
                sql += "FROM default_ef_1B WHERE ";
                sql += "ef_id = " + ef_id.ToString();
                DbCommand.CommandText = sql;

                rd = DbCommand.ExecuteReader();
                // At most the first matching row is read; every column is cast directly, so a NULL
                // in any of them raises an InvalidCastException that the catch block rethrows.
                if (rd.Read())
                {
                    this.ef_id = (int)rd["ef_id"];
                    this.ipcc_code = (String)rd["ipcc_code"];
                    this.gas_id = (short)rd["gas_id"];
                    this.mining_depth = (String)rd["mining_depth"];
                    this.value = (double)rd["value"];
                    this.lower_limit = (double)rd["lower_limit"];
                    this.upper_limit = (double)rd["upper_limit"];
                    this.unit_id = (short)rd["unit_id"];
                }
                rd.Close();
            }
            catch (Exception ex)
            {
                // Closes the reader only if it was opened and is still open, then passes the
                // exception on to the caller.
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
            // The type is compared by its full name, so an instance of a derived type never equals
            // a DefaultEf1B.
            if (obj.GetType().FullName != "PRILANIX.DefaultEf1B")
            {
                return false;
            }

            DefaultEf1B dEf = (DefaultEf1B)obj;
            // Only the IPCC code and gas id decide equality; ef_id, depth, value, limits and unit
            // are ignored.
            if (dEf.ipcc_code == this.ipcc_code &&
                dEf.gas_id == this.gas_id)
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
            // Sums the hash codes of the same two fields Equals compares, so equal instances
            // always hash alike.
            int h = this.ipcc_code.GetHashCode() +
                    this.gas_id.GetHashCode();

            return h;
        }
        #endregion

        #endregion
    }
}
