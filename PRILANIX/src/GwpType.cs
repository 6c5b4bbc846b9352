using System;
using System.Data.OleDb;
using System.Collections;

namespace PRILANIX
{
    /// <summary>
    /// Used to manage the data from the GWP_TYPE table
    /// </summary>
    public class GwpType : IIndexedItem<int>
    {
        private int gwp_type_id = -1;
        private string gwp_type_name = "";
        private ArrayList gwp_values = null;
        private bool allow_edit = true;

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GwpType"/> class.
        /// </summary>
        public GwpType()
        {
            gwp_type_id = -1;
            gwp_type_name = "";
            gwp_values = new ArrayList();
            allow_edit = true;
        }

        #endregion 

        #region Events
        /// <summary>
        /// Delegate to handle the GwpTypeChanged event
        /// </summary>
        public delegate void GwpTypeChangedEventHandler(object sender, EventArgs args);

        /// <summary>
        /// This event is fired when the properties of a GwpType object change
        /// </summary>
        public event GwpTypeChangedEventHandler GwpTypeChanged;

        #endregion

        #region Properties
        /// <summary>
        /// Gwp Type Id
        /// </summary>
        public int GwpTypeId
        {
            get { return gwp_type_id; }
            set 
            {
                gwp_type_id = value;
                // Every change of id queries the database again. An open connection is needed even
                // before the first value is read.
                FillGwpValues();
                if (GwpTypeChanged != null) GwpTypeChanged(this, new EventArgs());
            }
        }
        /// <summary>
        /// Gwp Type Name
        /// </summary>
        public string GwpTypeName
        {
            get { return gwp_type_name; }
            set { gwp_type_name = value; }
        }
        /// <summary> 
        /// The collection of GwpValue objects
        /// </summary>
        public ArrayList GwpValues
        {
            get { return gwp_values; }
        }
        /// <summary>
        /// Indicates whether or not this GwpType record can be modified or deleted
        /// </summary>
        public bool AllowEdit
        {
            get { return allow_edit; }
            set { allow_edit = value; }
        }
        #endregion

        #region methods

        /// <summary>
        /// Fills the gwp_values collection with all the GwpType values
        /// </summary>
        public void FillGwpValues()
        {
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader rd = null;

            try
            {
                string sql = "SELECT gas_id, gwp_value FROM gwp_value WHERE ";
                sql += "gwp_type_id = " + gwp_type_id.ToString();
                cmd.CommandText = sql;
                rd = cmd.ExecuteReader();
                // The list is cleared only after ExecuteReader succeeds, so a query that fails
                // leaves the old values in place.
                gwp_values.Clear();
                while (rd.Read())
                {
                    GwpValue gv = new GwpValue();
                    gv.GwpType = this;
                    gv.GasId = (Int16)rd["gas_id"];
                    // A NULL in the database leaves Value as null, not 0.
                    if (rd["gwp_value"] != System.DBNull.Value)
                    {
                        gv.Value = (double)rd["gwp_value"];
                    }

                    gwp_values.Add(gv);
                }
                
                rd.Close();
            }
            catch (Exception ex)
            {
                if (rd != null && !rd.IsClosed) rd.Close();
                throw ex;
            }

        }

        /// <summary>
        /// Retrieves the GWP value corresponding to the provided Gas Id
        /// </summary>
        public double GetGwpValue(Int16 gas_id)
        {
            foreach (GwpValue g in gwp_values)
            {
                // Null entries are passed over. A missing or empty factor gives 0.0, which cannot
                // be told apart from a real zero, so use HasGwpValue to check.
                if (g.GasId == gas_id && g.Value != null)
                {
                    return (double)g.Value;
                }
            }
            return 0.0;
        }

        /// <summary>
        /// Indicates whether the GWP value provided exists for the current GwpType
        /// </summary>
        public bool HasGwpValue(Int16 gas_id)
        {
            foreach (GwpValue g in gwp_values)
            {
                // Only the first entry for a gas counts, and that one decides the answer even if
                // its value is null.
                if (g.GasId == gas_id)
                {
                    return g.Value != null;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the name of the GWP type
        /// </summary>
        public override string ToString()
        {
            return gwp_type_name;
        }

        /// <summary>
        /// Compares to another GwpType object
        /// </summary>
        public override bool Equals(object obj)
        {
            // The is check also rejects null. Equality depends only on the id.
            if (!(obj is GwpType))
            {
                return false;
            }

            if (((GwpType)obj).gwp_type_id == this.gwp_type_id)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Provides a hash code for a GwpType object
        /// </summary>
        public override int GetHashCode()
        {
            return gwp_type_id.GetHashCode();
        }

        /// <summary>
        /// Checks whether a gwp_type with the provided name already exists in the database.
        /// </summary>
        public static bool Exists(string gwp_type_name)
        {
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);

            try
            {
                string sql = "SELECT count(*) FROM gwp_type WHERE ";
                sql += "gwp_type_name = ?";
                cmd.CommandText = sql;
                cmd.Parameters.AddWithValue("?", (object)gwp_type_name ?? DBNull.Value);
                object ret_val = cmd.ExecuteScalar();
                // The cast assumes the provider returns count(*) as an Int32.
                if (ret_val != null && ret_val != System.DBNull.Value && (int)ret_val > 0)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            
        }

        /// <summary>
        /// Adds a record to the gwp_type table
        /// </summary>
        /// <param name="gwp_type_name">The name of the new gwp_type to add</param>
        public static GwpType Insert(string gwp_type_name)
        {
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            string sql; 
            GwpType rec = null;
            
            try
            {
                sql = "INSERT INTO gwp_type (gwp_type_name) VALUES (";
                sql += "?)";
                cmd.CommandText = sql;
                cmd.Parameters.AddWithValue("?", (object)gwp_type_name ?? DBNull.Value);
                cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();

                // @@Identity must run on the same connection, right after the insert, to read back
                // the new id.
                sql = "SELECT @@Identity";
                cmd.CommandText = sql;
                int id = (int)cmd.ExecuteScalar();

                sql = "INSERT INTO gwp_value (gwp_type_id, gas_id, gwp_value) ";
                // Each new type gets one row per gas, with a NULL factor. Updates later therefore
                // find a row for every gas.
                sql += "SELECT " + id.ToString() + ", gas_id, NULL ";
                sql += "FROM gas ORDER BY gas_id";
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();

                // return the new row
                rec = new GwpType();
                // Setting the id already loads the values, so the FillGwpValues call below loads
                // them a second time.
                rec.GwpTypeId = id;
                rec.GwpTypeName = gwp_type_name;
                rec.FillGwpValues();
                return rec;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Deletes the current GwpType object from the database
        /// </summary>
        public void Delete()
        {
            // Read-only types are left alone without any notice to the caller.
            if (!this.AllowEdit)
            {
                return;
            }
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);

            try
            {
                string sql = "DELETE FROM gwp_type WHERE ";
                sql += "gwp_type_id = " + gwp_type_id.ToString();
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();

                sql = "DELETE FROM gwp_value WHERE ";
                sql += "gwp_type_id = " + gwp_type_id.ToString();
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        #endregion


        #region IIndexedItem Members

        public int PrimaryIndex
        {
            get { return this.gwp_type_id; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            // Unknown or null names return null here, while Gas throws for them.
            switch (secondaryIndexName)
            {
                case "GwpTypeName":
                    return this.GwpTypeName;
                case "AllowEdit":
                    return this.AllowEdit;
            }
            return null;
        }

        #endregion
    }
}
