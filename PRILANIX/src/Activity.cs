using System;
using System.Data;
using System.Diagnostics.Contracts;


using static PRILANIX.Managers;

namespace PRILANIX
{
    /// <summary>
    /// Activity = data value + unit + description
    /// </summary>
    public class Activity : IValueUnit<double>
    {
        #region Fields

        /// <summary>
        /// ID of the 'Known' notation key
        /// </summary>
        private const short KnownNotationKeyId = 1;

        /// <summary>
        /// Gets the instance that contains shared items
        /// </summary>
        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// Description of the activity
        /// </summary>
        public string Description
        {
            get;
            private set;
        }

        /// <summary>
        /// Notation key i.e wheter the value has been 'known' or 'estimated'.
        /// </summary>
        public NotationKey NotationKey
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the CalculationType associated with the activity
        /// </summary>
        public CalculationType CalculationType
        {
            get;
            private set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default contructor
        /// </summary>
        /// <param name="description"></param>
        /// <param name="value"></param>
        /// <param name="unit"></param>
        /// <param name="nk"></param>
        public Activity(string description, double value, Unit unit, NotationKey nk, CalculationType ct)
        {
            // Every construction path ends here except the copy constructor.
            ShrItems = SharedItems.Instance;
            Description = description;
            Value = value;
            Unit = unit;
            NotationKey = nk;
            CalculationType = ct;
        }

        /// <summary>
        /// Creates an activity using the currently select record from a DataReader
        /// </summary>
        /// <param name="data"></param>
        /// <param name="calcType"></param>
        public Activity(IDataRecord data, CalculationType calcType)
        {
            ShrItems = SharedItems.Instance;
            // NULL columns become an empty description, a zero value and a null unit.
            Description = (data["description"] != DBNull.Value ? Convert.ToString(data["description"]) : string.Empty);
            Value = (data["activity"] != DBNull.Value ? Convert.ToDouble(data["activity"]) : 0);
            // The unit id column is unboxed as short, so it must be an Int16 column.
            Unit = (data["activity_unit_id"] != DBNull.Value ? UnitManager.Instance.getUnitInstance((short)data["activity_unit_id"]) : null);
            // A NULL notation key is looked up as an empty abbreviation.
            NotationKey = MngNK.GetItem("Abbr", new object[] { data["a_nk"] == DBNull.Value ? string.Empty : (string)data["a_nk"] });
            CalculationType = calcType;
        }

        /// <summary>
        /// Creates an activity using the currently select record from a DataReader
        /// </summary>
        /// <param name="data"></param>
        public Activity(IDataRecord data) : this(data, null) { }

        /// <summary>
        /// Constructor: NotationKey is defaulted to 'Known'
        /// </summary>
        /// <param name="description"></param>
        /// <param name="value"></param>
        public Activity(string description, double value, int unitID) : this(description, value, UnitManager.Instance.getUnitInstance(unitID), MngNK.GetItem(KnownNotationKeyId), null) { }

        /// <summary>
        /// Each overload without a notation key uses the 'Known' key, id 1.
        /// </summary>
        public Activity(string description, double value, int unitID, CalculationType ct) : this(description, value, UnitManager.Instance.getUnitInstance(unitID), MngNK.GetItem(KnownNotationKeyId), ct) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="description"></param>
        /// <param name="value"></param>
        /// <param name="nkAbbr"></param>
        public Activity(string description, double value, int unitID, string nkAbbr) : this(description, value, UnitManager.Instance.getUnitInstance(unitID), MngNK.GetItem("Abbr", nkAbbr), null) { }
        public Activity(string description, double value, int unitID, string nkAbbr, CalculationType ct) : this(description, value, UnitManager.Instance.getUnitInstance(unitID), MngNK.GetItem("Abbr", nkAbbr), ct) { }

        /// <summary>
        /// Constructor: Value defaulted to 0, NotationKey defaulted to 'Known'
        /// </summary>
        /// <param name="description"></param>
        /// <param name="unitAbbr"></param>
        public Activity(string description, string unitAbbr) : this(description, 0.0, UnitManager.Instance.getUnitInstance(unitAbbr), MngNK.GetItem(KnownNotationKeyId), null) { }
        public Activity(string description, string unitAbbr, CalculationType ct) : this(description, 0.0, UnitManager.Instance.getUnitInstance(unitAbbr), MngNK.GetItem(KnownNotationKeyId), ct) { }

        public Activity(string description, int unitID) : this(description, 0.0, UnitManager.Instance.getUnitInstance(unitID), MngNK.GetItem(KnownNotationKeyId), null) { }
        public Activity(string description, int unitID, CalculationType ct) : this(description, 0.0, UnitManager.Instance.getUnitInstance(unitID), MngNK.GetItem(KnownNotationKeyId), ct) { }

        /// <summary>
        /// Constructor: Value defaulted to 0, NotationKey defaulted to 'Known'
        /// </summary>
        /// <param name="description"></param>
        /// <param name="unit"></param>
        public Activity(string description, Unit unit) : this(description, 0.0, unit, MngNK.GetItem(KnownNotationKeyId), null) { }
        public Activity(string description, Unit unit, CalculationType ct) : this(description, 0.0, unit, MngNK.GetItem(KnownNotationKeyId), ct) { }

        public Activity(string description, double value, string unitAbbr) : this(description, value, UnitManager.Instance.getUnitInstance(unitAbbr), MngNK.GetItem(KnownNotationKeyId), null) { }
        public Activity(string description, double value, string unitAbbr, CalculationType ct) : this(description, value, UnitManager.Instance.getUnitInstance(unitAbbr), MngNK.GetItem(KnownNotationKeyId), ct) { }

        /// <summary>
        /// Constructor: NotationKey defaulted to 'Known'
        /// </summary>
        /// <param name="description"></param>
        /// <param name="value"></param>
        /// <param name="unit"></param>
        public Activity(string description, double value, Unit unit) : this(description, value, unit, MngNK.GetItem(KnownNotationKeyId), null) { }
        public Activity(string description, double value, Unit unit, CalculationType ct) : this(description, value, unit, MngNK.GetItem(KnownNotationKeyId), ct) { }

        /// <summary>
        /// Constructor: Description defaulted to an empty string, NotationKey defaulted to 'Known'.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="unit"></param>
        public Activity(double value, Unit unit) : this(string.Empty, value, unit, MngNK.GetItem(KnownNotationKeyId), null) { }
        public Activity(double value, Unit unit, CalculationType ct) : this(string.Empty, value, unit, MngNK.GetItem(KnownNotationKeyId), ct) { }

        /// <summary>
        /// Constructor: Description defaulted to an empty string, NotationKey defaulted to 'Known'.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="unitAbbr"></param>
        public Activity(double value, string unitAbbr) : this(string.Empty, value, UnitManager.Instance.getUnitInstance(unitAbbr), MngNK.GetItem(KnownNotationKeyId), null) { }
        public Activity(double value, string unitAbbr, CalculationType ct) : this(string.Empty, value, UnitManager.Instance.getUnitInstance(unitAbbr), MngNK.GetItem(KnownNotationKeyId), ct) { }

        /// <summary>
        /// Constructor where the key is specified explicitely
        /// </summary>
        /// <param name="description"></param>
        /// <param name="value"></param>
        /// <param name="unitAbbr"></param>
        /// <param name="nkAbbr"></param>
        public Activity(string description, double value, string unitAbbr, string nkAbbr) : this(description, value, UnitManager.Instance.getUnitInstance(unitAbbr).ID, nkAbbr) { }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="srcAct"></param>
        public Activity(Activity srcAct)
        {
            // Copies references, so the copy shares the Unit, NotationKey and CalculationType
            // instances with the source.
            Description = srcAct.Description;
            Value = srcAct.Value;
            Unit = srcAct.Unit;
            NotationKey = srcAct.NotationKey;
            CalculationType = srcAct.CalculationType;
        }
        #endregion

        #region Data

        /// <summary>
        /// Data value
        /// </summary>
        public double Value
        {
            get;
            set;
        }

        /// <summary>
        /// Unit of the data value
        /// </summary>
        public Unit Unit
        {
            get;
            set;
        }
        #endregion
    }
}
