using System;
using System.Data.OleDb;

namespace PRILANIX
{
    /// <summary>
    /// Used to manage the data from the GAS table
    /// </summary>
    public partial class Gas : IIndexedItem<Int16>
    {
        private Int16 gas_id = -1;
        private Int16 gas_group_id = -1;
        private string name = "";
        private string formulae = "";
        private string gas_group_name = "";

        /// <summary>
        /// An object that represents a non existing value of a gas
        /// </summary>
        private static readonly Gas noGas = new Gas() { Id = 0, Formulae = "No" };

#region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Gas"/> class.
        /// </summary>
        public Gas()
        {
            gas_id = -1;
            gas_group_id = -1;
            name = "";
            formulae = "";
            gas_group_name = "";
        }

#endregion 


        #region Properties

        /// <summary>
        /// Gas Id
        /// </summary>
        public Int16 Id
        {
            get { return gas_id; }
            set { gas_id = value; }
        }
        /// <summary>
        /// Gas Group Id
        /// </summary>
        public Int16 GroupId
        {
            get { return gas_group_id; }
            set { gas_group_id = value; }
        }
        /// <summary>
        /// Gas Name
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Gas Formulae
        /// </summary>
        public string Formulae
        {
            get { return formulae; }
            set { formulae = value; }
        }
        /// <summary>
        /// Gas Group Name
        /// </summary>
        public string GroupName
        {
            get { return gas_group_name; }
            set { gas_group_name = value; }
        }
        /// <summary>
        /// Gets the object that represents a non existing value of a gas
        /// </summary>
        public static Gas NoGas { 
            get{
                return noGas;
            } 
        }

        /// <summary>
        /// Gas full_name ("gas_name (gas_formulae)")
        /// </summary>
        public string FullName {
            get {
                return this.ToString();
            }
        }

        /// <summary>
        /// The Gas name including the group name.
        /// </summary>
        public string NameWithGroup {
            get {
                return string.Format("{0} - {1} ({2})", GroupName, Name, Formulae);
            }
        }
       
#endregion

        #region methods
        /// <summary>
        /// Returns the full name of the gas (name + formulae) 
        /// </summary>
        public override string ToString()
        {
            string res = name;
            // Trim throws if Formulae was set to null. A blank formula leaves only the name, for
            // example "Methane".
            if (formulae.Trim() != "")
            {
                res += " (" + formulae + ")";
            }
            return res;
        }


        /// <summary>
        /// Compares to another object
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            else if (obj.GetType().FullName != typeof(Gas).FullName)
            {
                return false;
            }
            else if (((Gas)obj).gas_id == this.gas_id)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Provides a hash code for the object
        /// </summary>
        public override int GetHashCode()
        {
            // Hashing on gas_id alone keeps hash codes in step with Equals.
            return gas_id.GetHashCode();
        }

        #endregion


        #region IIndexedItem Members

        public Int16 PrimaryIndex
        {
            get { return Id; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
            {
                // Null or empty names throw here, before the switch. Names not listed below throw
                // after it.
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");
            }
            
            switch (secondaryIndexName)
            {
                case "Formulae":
                    return this.Formulae;
                case "GroupId":
                    return this.GroupId;
                case "Name":
                    return this.Name;
            }
            
            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
