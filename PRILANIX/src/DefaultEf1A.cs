/*
 * Holds one row of the default_ef_1A table: ids for the row, fuel, gas and unit, a code, a value
 * with lower and upper limits, and two text fields. Fill loads a row by ef_id over the shared
 * DatabaseManager connection, writing the columns straight into the fields. Equals and GetHashCode
 * look only at the code, fuel id and gas id, so two objects with different ef_id or Value but the
 * same three keys count as equal.
 */
using System;
using System.Data.OleDb;

namespace PRILANIX
{
	internal class DefaultEf1A
	{
		private int		ef_id;
		private string	ipcc_code;
		private short	fuel_id;
		private short	gas_id;
		private double	value;
        private short   unit_id;
        private double  lower_limit;
        private double  upper_limit;
        private string  parameter;
        private string  description;

		/// <summary>
		/// Every number starts at -1 and every string empty, so an object that was never filled
		/// shows EfId -1.
		/// </summary>
		public DefaultEf1A()
		{
			ef_id      = -1;
			ipcc_code  = "";
			fuel_id    = -1;
			gas_id     = -1;
			value      = -1.0;
            unit_id    = -1;
            lower_limit= -1.0;
            upper_limit= -1.0;
            parameter  = "";
            description = "";
		}
		/// <summary>
		/// Copies all ten fields, ef_id included; a null srcEf throws NullReferenceException on the
		/// first field read.
		/// </summary>
		public DefaultEf1A(DefaultEf1A srcEf)
		{
			ef_id      = srcEf.ef_id;
			ipcc_code  = srcEf.ipcc_code;
			fuel_id    = srcEf.fuel_id;
			gas_id     = srcEf.gas_id;
            value      = srcEf.value;
            unit_id    = srcEf.unit_id;
            lower_limit= srcEf.lower_limit;
            upper_limit= srcEf.upper_limit;
            parameter  = srcEf.parameter;
            description = srcEf.description;
		}
		#region Property methods
		public int EfId
		{
			get { return ef_id; }
			set 
			{ 
				ef_id = value;
			}
		}
		public string IpccCode
		{
			get { return ipcc_code; }
			set 
			{ 
				// Trim throws on null and removes outer spaces, so " 1A1 " is stored as "1A1";
				// this matters because Equals compares codes exactly.
				ipcc_code = value.Trim();
			}
		}
		public short FuelId
		{
			get { return fuel_id; }
			set 
			{ 
				fuel_id = value;
			}
		}
		public short GasId
		{
			get { return gas_id; }
			set 
			{ 
				gas_id = value;
			}
		}
		public double Value
		{
			get { return(value); }
			set 
			{ 
				this.value = value;
			}
		}
        public short UnitId
        {
            get { return unit_id; }
            set
            {
                unit_id = value;
            }
        }
        public double LowerLimit
        {
            get { return lower_limit; }
            set
            {
                lower_limit = value;
            }
        }
        public double UpperLimit
        {
            get { return upper_limit; }
            set
            {
                upper_limit = value;
            }
        }
        public string Parameter
        {
            get { return parameter; }
            set
            {
                parameter = value.Trim();
            }
        }
        public string Description
        {
            get { return description; }
            set
            {
                description = value.Trim();
            }
        }
		#endregion

		/// <summary>
		/// Shows only Value, so two rows with the same value print alike.
		/// </summary>
		public override string ToString()
		{
			return Value.ToString();
		}

		public void Fill(int ef_id)
		{
            #region Reading procedure
            // Set first so that when no row matches, EfId reads -1 as a not-found signal, while
            // the other fields keep their earlier contents.
            this.ef_id = -1;

            string SQLcode;
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader rcmd = null;
            try
            {
                SQLcode = "SELECT ef_id, ipcc_code, fuel_id, gas_id, value, ";
                SQLcode += "lower_limit, upper_limit, unit_id, parameter, ";
                SQLcode += "description ";
                SQLcode += "FROM default_ef_1A WHERE ";
                SQLcode += "ef_id = ?";
                cmd.CommandText = SQLcode;
                // OLE DB binds "?" placeholders by position, so the "@ef_id" name is only a label.
                cmd.Parameters.AddWithValue("@ef_id", ef_id);
                rcmd = cmd.ExecuteReader();
                if (rcmd.Read())
                {
                    // These casts need the exact column types; a DBNull or another numeric type
                    // throws InvalidCastException, which lands in the catch.
                    this.ef_id = (int)rcmd["ef_id"];
                    ipcc_code = (string)rcmd["ipcc_code"];
                    fuel_id = (short)rcmd["fuel_id"];
                    gas_id = (short)rcmd["gas_id"];
                    value = (double)rcmd["value"];
                    lower_limit = (double)rcmd["lower_limit"];
                    upper_limit = (double)rcmd["upper_limit"];
                    unit_id = (short)rcmd["unit_id"];
                    parameter = (string)rcmd["parameter"];
                    description = (string)rcmd["description"];
                }
                rcmd.Close();
            }
            catch (Exception ex)
            {
                // Closes the reader so it is not left open on the shared connection, then passes
                // the exception on.
                if (rcmd != null && !rcmd.IsClosed)
                    rcmd.Close();
                throw ex;
            }
            #endregion
        }

        public override bool Equals(object obj)
        {
            // Matching the full type name accepts only exact DefaultEf1A objects and rejects
            // subclasses.
            if (obj == null || obj.GetType().FullName != "PRILANIX.DefaultEf1A")
                return false;
            DefaultEf1A obj2 = (DefaultEf1A)obj;
            if (obj2.ipcc_code == this.ipcc_code &&
                obj2.gas_id == this.gas_id &&
                obj2.fuel_id == this.fuel_id)
                return true;
            else
                return false;
        }

        public override int GetHashCode()
        {
            // Uses the same three fields as Equals, so equal objects hash alike; the int sum wraps
            // around on overflow rather than throwing.
            int hc = this.ipcc_code.GetHashCode() + this.fuel_id.GetHashCode() + this.gas_id.GetHashCode();
            return hc;
        }
    }
}
