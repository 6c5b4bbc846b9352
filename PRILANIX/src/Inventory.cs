using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace PRILANIX
{
    /// <summary>
    /// Represents the main inventory object
    /// </summary>
    public class Inventory
    {
        public Inventory()
        {
            this.inventory_id = -1;
            this.year = -1;
            // "N" marks an open year; IsClosed is true only for the exact text "Y".
            this.closed = "N";
        }

        #region InventoryYear events

        /// <summary>
        /// Event, fired when Inventory.Year propery is changed
        /// </summary>
        public event InventoryYearEventHandler InventoryYearChanged;
        /// <summary>
        /// Represents a handler method that handles InventoryYearChanged events.
        /// </summary>
        /// <param name="obj">The object, that fired event</param>
        /// <param name="args">The event arguments</param>
        public delegate void InventoryYearEventHandler(object obj,
                                              InventoryYearEventArgs args);

        #endregion
        
        private int inventory_id;
        private Int16 year;
        private string closed;
        /// <summary>
        /// Cache of all inventories sorted by year, shared by every static lookup; null means it
        /// must be reloaded on next use.
        /// </summary>
        private static List<Inventory> sInventoryList = null;

        /// <summary>
        /// The identifier of inventory
        /// </summary>
        public int InventoryId
        {
            get { return this.inventory_id; }
            set { this.inventory_id = value; }
        }

        /// <summary>
        /// The year of inventory
        /// </summary>
        public Int16 Year
        {
            get { return this.year; }
            set
            {
                // The old year is captured before the assignment so the event can report it;
                // handlers see the new value through the sender.
                Int16 oldValue = this.year;
                this.year = value;
                // Fires only on an actual change; setting the same year again raises nothing.
                if(oldValue != year && InventoryYearChanged != null)
                {
                    InventoryYearEventArgs ee = new InventoryYearEventArgs((int)oldValue);
                    InventoryYearChanged(this, ee);
                }
            }
        }

        /// <summary>
        /// The "closed" flag
        /// </summary>
        public string Closed
        {
            get 
            {
                return this.closed;
            }
            // Trimmed so padded database values such as "Y " still match in IsClosed.
            set { this.closed = value.Trim(); }
        }
        /// <summary>
        /// Returns TRUE if current inventory year is closed
        /// </summary>
        public bool IsClosed
        {
            get 
            { 
                return (closed == "Y"); 
            }
        }

        /// <summary>
        /// Inserts new inventory into database
        /// </summary>
        public void Insert()
        {
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            // The cache is dropped first so that the First/Last lookups below reload and include
            // the new row.
            ResetCache();
            try
            {
                string sqlCommand = "INSERT INTO inventory ([year]) VALUES (" + this.year + ")";
                cmd.CommandText = sqlCommand;
                cmd.ExecuteNonQuery();
                sqlCommand = "SELECT MAX(inventory_id) FROM inventory";
                cmd.CommandText = sqlCommand;
                // Takes the highest id as the one just inserted; this holds only while ids grow
                // with each insert and no other row is written in between.
                this.inventory_id = (int)cmd.ExecuteScalar();
                // Updates the shared first and last ids, which come from the year-ordered cache,
                // so they track the earliest and latest years rather than insertion order.
                SharedItems.Instance.FirstInventoryYearId = GetFirstInventoryYearId();
                SharedItems.Instance.LastInventoryYearId = GetLastInventoryYearId();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public override string ToString()
        {
            return this.year.ToString();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Inventory))
                return false;
            return (((Inventory)obj).inventory_id == this.inventory_id);
        }

        public override int GetHashCode()
        {
            return this.inventory_id.GetHashCode();
        }

        #region Static methods

        /// <summary>
        /// Resets object's data to default values
        /// </summary>
        public void Reset()
        {
            // Unlike the Year setter, Reset raises the event even when the year was already -1.
            int oldValue = this.year;
            this.inventory_id = -1;
            // Writes the field directly, so the setter's event is not raised twice; one event is
            // raised below.
            this.year = -1;
            this.closed = "N";

            if (InventoryYearChanged != null)
            {
                InventoryYearEventArgs ee = new InventoryYearEventArgs((int)oldValue);
                InventoryYearChanged(this, ee);
            }
        }
        
        /// <summary>
        /// Clones current inventory object
        /// </summary>
        /// <returns></returns>
        public Inventory Clone()
        {
            // Copies fields, not the event, so a clone has no subscribers and can change its year
            // silently.
            Inventory obj = new Inventory();
            obj.inventory_id = inventory_id;
            obj.year = year;
            obj.closed = closed;
            return obj;
        }

        /// <summary>
        /// Copies data from another inventory 
        /// to current
        /// </summary>
        /// <param name="fromInventory"></param>
        public void Copy(Inventory fromInventory)
        {
            this.InventoryId = fromInventory.InventoryId;
            this.Closed = fromInventory.Closed;
            // Year is assigned last through the property so handlers see the id and closed flag
            // already copied.
            this.Year = fromInventory.Year;
        }
        
        /// <summary>
        /// Cache list
        /// </summary>
        private static void prepareCache()
        {
            // Builds the cache from scratch; the list is assigned before reading, so a failure
            // partway leaves a partly filled, non-null cache that later lookups will use as is.
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader dr = null;
            sInventoryList = new List<Inventory>();
            try
            {
                // Sorted by year so index 0 is the earliest inventory and the last index the
                // latest.
                string sqlCommand = "SELECT inventory_id, [year], closed FROM inventory ORDER BY [year]";
                cmd.CommandText = sqlCommand;
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Inventory obj = new Inventory();
                    obj.InventoryId = (int)dr["inventory_id"];
                    // The cast needs the column to come back as a 16-bit integer; another numeric
                    // type throws InvalidCastException.
                    obj.Year = (Int16)dr["year"];
                    obj.Closed = (string)dr["closed"];
                    sInventoryList.Add(obj);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                if (dr != null && !dr.IsClosed)
                    dr.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Call this method to reflect recent changes in Inventory table
        /// </summary>
        public static void ResetCache()
        {
            // Clearing and nulling makes the next lookup rebuild the list from the table.
            if (sInventoryList != null)
            {
                sInventoryList.Clear();
                sInventoryList = null;
            }
        }

        /// <summary>
        /// Sets a new value to start year
        /// </summary>
        /// <param name="startYear">Starting year</param>
        public static void SetStartYear(Int16 startYear)
        {
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            try
            {
                string sqlCommand = "UPDATE db_properties SET start_year = " + startYear;
                cmd.CommandText = sqlCommand;
                cmd.ExecuteNonQuery();
                SharedItems.Instance.YearStart = startYear;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sets a new value to end year
        /// </summary>
        /// <param name="endYear">Ending year</param>
        public static void SetEndYear(Int16 endYear)
        {
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            try
            {
                string sqlCommand = "UPDATE db_properties SET end_year = " + endYear;
                cmd.CommandText = sqlCommand;
                cmd.ExecuteNonQuery();
                SharedItems.Instance.YearEnd = endYear;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sets a new value to base year
        /// </summary>
        /// <param name="baseYear">Base year</param>
        public static void SetBaseYear(Int16 baseYear)
        {
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            try
            {
                string sqlCommand = "UPDATE db_properties SET base_year = " + baseYear;
                cmd.CommandText = sqlCommand;
                cmd.ExecuteNonQuery();
                SharedItems.Instance.YearBaseUA = baseYear;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets inventory instance by year
        /// </summary>
        /// <param name="year">Inventory year</param>
        /// <returns>Inventory instance</returns>
        public static Inventory GetInventoryByYear(Int16 year)
        {
            if (sInventoryList == null)
                prepareCache();
            foreach (Inventory iObj in sInventoryList)
            {
                if (iObj.Year == year)
                    return iObj.Clone();
            }
            // A missing year throws rather than returning null, so callers must know the year
            // exists.
            throw new ArgumentOutOfRangeException("Inventory.GetInventoryByYear()", "No inventory for given ID");
        }

        /// <summary>
        /// Gets inventory instance by identifier
        /// </summary>
        /// <param name="inventoryId">>Inventory identifier</param>
        /// <returns>Inventory instance</returns>
        public static Inventory GetInventoryById(int inventoryId)
        {
            if (sInventoryList == null)
                prepareCache();
            foreach (Inventory iObj in sInventoryList)
            {
                if (iObj.InventoryId == inventoryId)
                    return iObj.Clone();
            }
            throw new ArgumentOutOfRangeException("Inventory.GetInventoryById()", "No inventory for given ID");
        }

        /// <summary>
        /// Gets year by identifier
        /// </summary>
        /// <param name="inventoryId">>Inventory identifier</param>
        /// <returns>Inventory year</returns>
        public static Int16 GetYearById(int inventoryId)
        {
            if (sInventoryList == null)
                prepareCache();
            foreach (Inventory iObj in sInventoryList)
            {
                if (iObj.InventoryId == inventoryId)
                    return iObj.Year;
            }
            throw new ArgumentOutOfRangeException("Inventory.GetYearById()", "No inventory for given ID");
        }
        
        /// <summary>
        /// Gets an identifier by inventory year
        /// </summary>
        /// <param name="inventoryYear">Inventory year</param>
        /// <returns>Identifier</returns>
        public static int GetIdByYear(Int16 inventoryYear)
        {
            if (sInventoryList == null)
                prepareCache();
            foreach (Inventory iObj in sInventoryList)
            {
                if (iObj.Year == inventoryYear)
                    return iObj.InventoryId;
            }
            throw new ArgumentOutOfRangeException("Inventory.GetIdByYear()", "No inventory for given year");
        }
        
        /// <summary>
        /// Gets the first inventory year identifier
        /// </summary>
        /// <returns>Inventory identifier</returns>
        public static int GetFirstInventoryYearId()
        {
            if (sInventoryList == null)
                prepareCache();
            // An empty table gives -1, the same value used for an unsaved inventory.
            if (sInventoryList.Count <= 0)
                return -1;
            return sInventoryList[0].InventoryId;
        }

        /// <summary>
        /// Gets the last inventory year identifier
        /// </summary>
        /// <returns>Inventory identifier</returns>
        public static int GetLastInventoryYearId()
        {
            if (sInventoryList == null)
                prepareCache();
            if (sInventoryList.Count <= 0)
                return -1;
            return sInventoryList[sInventoryList.Count - 1].InventoryId;
        }
        
        /// <summary>
        /// Gets number of inventories
        /// </summary>
        /// <returns>Count</returns>
        public static int GetInventoryCount()
        {
            if (sInventoryList == null)
                prepareCache();
            return sInventoryList.Count;
        }
        
        /// <summary>
        /// Gets a dictionary, containing existing inventory years
        /// </summary>
        /// <returns>Dictionary, where key is an inventory identifier and value is an inventory year</returns>
        public static IDictionary<int,Int16> GetExistingInventoryYears()
        {
            if (sInventoryList == null)
                prepareCache();
            Dictionary<int, Int16> dict = new Dictionary<int, Int16>();
            foreach (Inventory iObj in sInventoryList)
            {
                // Add throws ArgumentException if two rows share an id.
                dict.Add(iObj.InventoryId, iObj.Year);
            }
            return dict;
        }

        /// <summary>
        /// Gets a dictionary, containing existing inventory years
        /// </summary>
        /// <returns>Dictionary, where key is an inventory identifier and value is inventory</returns>
        public static IDictionary<int, Inventory> GetExistingInventories()
        {
            if (sInventoryList == null)
                prepareCache();
            Dictionary<int, Inventory> dict = new Dictionary<int, Inventory>();
            foreach (Inventory iObj in sInventoryList)
            {
                dict.Add(iObj.InventoryId, iObj.Clone());
            }
            return dict;
        }

        /// <summary>
        /// Gets inventory identifier for previous year
        /// </summary>
        /// <param name="currentYear">The current inventory year</param>
        /// <returns>Inventory identifier for previous year or -1 if no inventory for previous year</returns>
        public static int GetInventoryIdOfPreviousYear(Int16 currentYear)
        {
            if (sInventoryList == null)
                prepareCache();
            // Example: 2015 looks up 2014; a missing year gives -1, not an exception.
            Int16 prevYear = (Int16)(currentYear - 1);
            foreach (Inventory iObj in sInventoryList)
            {
                if (iObj.Year == prevYear)
                    return iObj.InventoryId;
            }
            return -1;
        }
        #endregion
    }
}
