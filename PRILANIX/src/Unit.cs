using System;
using System.Resources;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections.Generic;

// This file contains classes to handle unit: unit manager and unit.

namespace PRILANIX
{
	#region Class Unit
	/// <summary>
	/// This class encapsulates data related to Unit in the database
	/// </summary>
	public partial class Unit
	{
		public int ID { get; set; }

        public string Name { get; set; }

		public string Abbreviation { get; set; }

		/// <summary>
		/// Returns "" for units stored with no abbreviation.
		/// </summary>
		public override string ToString()
		{
			return Abbreviation;
		}

		/// <summary>
		/// Equality uses only ID, so Name and Abbreviation are ignored; this lets units loaded
		/// separately serve as the same dictionary key in ValueUnitConvertor.
		/// </summary>
		public override bool Equals(object obj)
		{
			Unit unitObj = obj as Unit;

			if (unitObj == null)
				return false;
			else
				return ID == unitObj.ID;
		}

        /// <summary>
        /// Hashes the same ID that Equals compares, so equal units always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }
	}
	#endregion // Class Unit

    /// <summary>
    /// Process-wide cache of units, looked up by id or by abbreviation. Lookups return null until
    /// Initialize has run.
    /// </summary>
    public sealed class UnitManager
    {
        private static volatile UnitManager singletonInstance = null;
        private static object syncRoot = new Object();

        // Dictionary for data manipulation of Unit
        private Dictionary<int, Unit> dictUnitsById;
        private Dictionary<string, Unit> dictUnitsByAbbr;

        // Singleton part
        private UnitManager()
        {
            dictUnitsById = new Dictionary<int, Unit>();
            dictUnitsByAbbr = new Dictionary<string, Unit>();
        }

        public static UnitManager Instance
        {
            get
            {

                // Double-checked lock; volatile makes other threads see the instance only once it
                // is fully constructed.
                if (singletonInstance == null)
                {
                    lock (syncRoot)
                    {
                        if (singletonInstance == null)
                            singletonInstance = new UnitManager();
                    }
                }

                return singletonInstance;
            }
        }

        // external service method
        public void Initialize()
        {
            initialization();
        }

        // external service method
        public Unit getUnitInstance(int id)
        {            
            if (!dictUnitsById.ContainsKey(id))
                return null;

            return dictUnitsById[id];
        }

        // external service method
        public Unit getUnitInstance(string abbr)
        {
            // A null abbr throws ArgumentNullException from the dictionary instead of returning
            // null.
            if (!dictUnitsByAbbr.ContainsKey(abbr))
                return null;

            return dictUnitsByAbbr[abbr];
        }

        /// <summary>
        /// This is the method to initialize the list in the memory, thus to reduce the time needed to read the unit from db everytime.
        /// It is better to run this method at the startup of the application.
        /// </summary>
        private void initialization()
        {
            string queryStr = string.Format("SELECT unit_id, name, abbr FROM unit");
            ICommandFactory cmdFactory = DatabaseManager.Instance.CommandFactory;
            CommandExecutor cmdExecutor = DatabaseManager.Instance.CommandExecutor;

            DbCommand dbCommand = cmdFactory.getDbCommand();
            dbCommand.CommandText = queryStr;

            // Cleared first so calling Initialize again reloads instead of hitting duplicate keys
            // in Add.
            dictUnitsById.Clear();
            dictUnitsByAbbr.Clear();

            cmdExecutor.executeReader(dbCommand, (object[] data) =>
            {
                // Rows without exactly three columns are skipped.
                if (data.Length != 3)
                    return;

                Unit unit = new Unit()
                {
                    ID = Convert.ToInt32(data[0]),
                    Name = Convert.ToString(data[1]),
                    Abbreviation = Convert.ToString(data[2])
                };

                // A duplicate unit_id throws from Add and stops the load. Units with an empty
                // abbreviation can be found only by id.
                dictUnitsById.Add(unit.ID, unit);
                if (!string.IsNullOrEmpty(unit.Abbreviation))
                    dictUnitsByAbbr.Add(unit.Abbreviation, unit);
            });
        }
    }
}
