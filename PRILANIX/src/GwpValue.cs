/*
 * Represents one gas's GWP value within one GWP type, matching a gwp_value row keyed by type id
 * and gas id. GwpType.FillGwpValues creates these objects and sets the back-reference to the
 * owning type. Save writes Value back using that type's id and GasId.
 */
using System;
using System.Data.OleDb;

namespace PRILANIX
{
    /// <summary>
    /// Used to manage the data from the GWP_VALUE table
    /// </summary>
    internal class GwpValue
    {
        private GwpType gwp_type = null;
        private Int16 gas_id = -1;
        /// <summary>
        /// Null means no value is recorded. GwpType.GetGwpValue then returns 0.0 and HasGwpValue
        /// returns false.
        /// </summary>
        private double? gwp_value = null;

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GwpValue"/> class.
        /// </summary>
        public GwpValue()
        {
            gwp_type = null;
            gas_id = -1;
            gwp_value = null;
        }

        #endregion 


        #region Properties

        public GwpType GwpType
        {
            get { return gwp_type; }
            set { gwp_type = value; }
        }

        public Int16 GasId
        {
            get { return gas_id; }
            set { gas_id = value; }
        }
        public double? Value
        {
            get { return gwp_value; }
            set { gwp_value = value; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Save changes to the GwpValue object
        /// </summary>
        public void Save()
        {
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            string sql = "UPDATE gwp_value SET ";
            if (gwp_value != null)
            {
                sql += "gwp_value = " + Utilities.ToCultureInvariantString(gwp_value) + " ";
            }
            else
            {
                sql += "gwp_value = NULL ";
            }
            sql += "WHERE ";
            // GwpType must be set before Save is called, or reading GwpTypeId throws
            // NullReferenceException. Save only updates; if no row has this key pair, nothing is
            // written.
            sql += "gwp_type_id = " + this.GwpType.GwpTypeId.ToString() + " AND ";
            sql += "gas_id = " + gas_id.ToString();
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
        }
        #endregion
    }
}
