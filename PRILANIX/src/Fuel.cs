using System;

namespace PRILANIX
{
    /// <summary>
    /// Represents a fuel object
    /// </summary>
    public class Fuel : IIndexedItem<short>
    {
        /// <summary>
        /// Every numeric field starts at -1 and every string at empty, so an unsaved fuel can be
        /// told apart from one loaded with real values; only the unit starts filled, as "Gg".
        /// </summary>
        public Fuel()
        {
            this.fuel_id = -1;
            this.fuel_type_id = -1;
            this.fuel_type_name = "";
            this.name = "";
            this.defaul_ncv = -1;
            this.ncv_lower = -1;
            this.ncv_upper = -1;
            this.note = "";
            this.refapp_primary = false;
            this.refapp_excluded = false;
            this.refapp_unit = "Gg";
            this.refapp_bunkers = false;
            this.cc_default = -1;
            this.cc_lower = -1;
            this.cc_upper = -1;
        }

        /// <summary>
        /// Identifiers are Int16, so they range over -32768..32767 and -1 is free to mean "not
        /// assigned".
        /// </summary>
        private Int16 fuel_id;
        private Int16 fuel_type_id;
        private string fuel_type_name;
        private string name;
        private double defaul_ncv;
        private double ncv_lower;
        private double ncv_upper;
        private string note;
        private bool refapp_primary;
        private bool refapp_excluded;
        private string refapp_unit;
        private bool refapp_bunkers;
        private double cc_default;
        private double cc_lower;
        private double cc_upper;

        /// <summary>
        /// Gets instance of current object.
        /// To be used for specific type type sorting methods
        /// </summary>
        public Fuel Instance
        {
            get { return this; }
        }

        /// <summary>
        /// The identifier of fuel
        /// </summary>
        public Int16 FuelId
        {
            get { return fuel_id; }
            set { fuel_id = value; }
        }
        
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
            get { return fuel_type_name; }
            // Trim is called on the incoming value, so assigning null throws a
            // NullReferenceException instead of storing null.
            set { fuel_type_name = value.Trim(); }
        }

        /// <summary>
        /// The name of fuel
        /// </summary>
        public string FuelName
        {
            get { return name; }
            // Names are trimmed on the way in, so " Coal " and "Coal" are stored and compared as
            // the same text.
            set { name = value.Trim(); }
        }

        /// <summary>
        /// The default value of net calorific value of fuel
        /// </summary>
        public double DefaultNcv
        {
            get { return defaul_ncv; }
            set { defaul_ncv = value; }
        }

        /// <summary>
        /// The lower boundary value of net calorific value of fuel
        /// </summary>
        public double NcvLower
        {
            get { return ncv_lower; }
            set { ncv_lower = value; }
        }
        
        /// <summary>
        /// The upper boundary value of net calorific value of fuel
        /// </summary>
        public double NcvUpper
        {
            get { return ncv_upper; }
            set { ncv_upper = value; }
        }

        /// <summary>
        /// The notes
        /// </summary>
        public string Note
        {
            get { return note; }
            set { note = value.Trim(); }
        }

        /// <summary>
        /// The primary application flag
        /// </summary>
        public bool RefAppPrimary
        {
            get { return refapp_primary; }
            set { refapp_primary = value; }
        }
        
        /// <summary>
        /// The excluded application flag
        /// </summary>
        public bool RefAppExcluded
        {
            get { return refapp_excluded; }
            set { refapp_excluded = value; }
        }

        /// <summary>
        /// The uppslied unit(s) for a Fuel according to the Refence approach
        /// </summary>
        public string RefAppUnit
        {
            get { return refapp_unit; }
            // Unlike the other string properties, the unit is stored untrimmed and may be set to
            // null.
            set { refapp_unit = value; }
        }

        /// <summary>
        /// The bunkers flag of fuel according to the Reference approach
        /// </summary>       
        public bool RefAppBunkers
        {
            get { return refapp_bunkers; }
            set { refapp_bunkers = value; }
        }

        /// <summary>
        /// The default value of carbon content of fuel
        /// </summary>
        public double CCDefault
        {
            get { return cc_default; }
            set { cc_default = value; }
        }
        
        /// <summary>
        /// The lower boundary value of carbon content of fuel
        /// </summary>
        public double CCLower
        {
            get { return cc_lower; }
            set { cc_lower = value; }
        }
        
        /// <summary>
        /// The upper boundary value of carbon content of fuel
        /// </summary>
        public double CCUpper
        {
            get { return cc_upper; }
            set { cc_upper = value; }
        }

        public override string ToString()
        {
            // Lists and combo boxes that call ToString show the fuel name, not the identifier.
            return this.name;
        }

        /// <summary>
        /// Equality rests on FuelId alone, so two unsaved fuels (both -1) count as equal even if
        /// every other field differs.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Fuel)) return false;
            Fuel fuelObj = (Fuel)obj;
            if (this.FuelId == fuelObj.FuelId)
                return true;
            return false;
        }

        /// <summary>
        /// Hashes on the same field Equals compares, so fuels stay consistent as dictionary keys.
        /// </summary>
        public override int GetHashCode()
        {
            return this.FuelId.GetHashCode();
        }

        public Int16 PrimaryIndex
        {
            get { return fuel_id; }
        }

        /// <summary>
        /// Maps an index name to the value it is keyed on; the returned object boxes an Int16, a
        /// bool or a string, so callers must cast to the matching type.
        /// </summary>
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if(String.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            switch (secondaryIndexName)
            {
                // These case labels are matched by exact, case-sensitive text against the property
                // names.
                case "FuelTypeId":
                    return this.fuel_type_id;
                case "RefAppExcluded":
                    return this.refapp_excluded;
                case "FuelName":
                    return this.FuelName;
                default:
                    break;
            }

            // Any name not listed above is rejected rather than returning null.
            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }
    }
}
