/*
 * Represents one component of a waste composition type and reads or writes its per-country
 * process_start value in worksheet_4A_calc_base. GetProcessStart falls back to 13 and stores it
 * through UpdateProcessStart, which updates an existing row or inserts one. The component is
 * indexed by Id and, as the secondary index "WasteCompositionTypeId", by the owning type's id.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;

namespace PRILANIX
{
    /// <summary>
    /// Lists a component belonging to a WasteCompositionType
    /// </summary>
    public class WasteCompositionComponent : IIndexedItem<int>
    {
        #region Properties

        public int Id { get; set; }

        public WasteCompositionType WasteCompositionType { get; set; }

        public bool Visible { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
        #endregion

        #region Functions

        /// <summary>
        /// Reads through WasteCompositionType, so that property must be set before this or the
        /// secondary index is used.
        /// </summary>
        public int WasteCompositionTypeId
        {
            get { return WasteCompositionType.Id; }
        }

        public string WasteCompositionTypeName
        {
            get { return WasteCompositionType.Name; }
        }
        #endregion
      
         // Database command objects
        private ICommandFactory CmdFactory;
        private CommandExecutor CmdExecutor;
        public WasteCompositionComponent Instance
        {
            get { return this; }
        }

        #region Constructor

        public WasteCompositionComponent()
        {
            CmdFactory = DatabaseManager.Instance.CommandFactory;
            CmdExecutor = DatabaseManager.Instance.CommandExecutor;
        }
        #endregion
       
        public override String ToString()
        {
            return Name;
        }
        /// <summary>
        /// The country code is bound to the one ? placeholder while the component id is
        /// concatenated; a missing row or null value makes this call store 13 for the pair and
        /// return it, so later calls read the stored value.
        /// </summary>
        public int GetProcessStart(Country country)
        {
            DbCommand command = CmdFactory.getDbCommand();
            String cmdTxt = String.Empty;
            cmdTxt = "SELECT process_start FROM worksheet_4A_calc_base WHERE ";
            cmdTxt += "country_code = ? AND ";
            cmdTxt += "component_id = " + Id.ToString();
            command.CommandText = cmdTxt;
            AddTextParameter(command, country.Code);
            object o = CmdExecutor.executeScalar(command);

            if (o != null && o != DBNull.Value)
                return (int)o;

            UpdateProcessStart(country, 13); // set default to conservative estimate
            return 13; // default conservative estimate
        }
        public void UpdateProcessStart(Country country, int processStart)
        {
            DbCommand command = CmdFactory.getDbCommand();
            String cmdTxt = String.Empty;

            cmdTxt = "UPDATE worksheet_4A_calc_base SET process_start = " + processStart.ToString() + " ";
            cmdTxt += "WHERE ";
            cmdTxt += "country_code = ? AND ";
            cmdTxt += "component_id = " + Id.ToString();
            command.CommandText = cmdTxt;
            AddTextParameter(command, country.Code);

            // A count of 0 means no row exists for this country and component, so one is inserted
            // with the same value.
            if (CmdExecutor.executeNonQuery(command) == 0) // no records updated, added new
            {
                cmdTxt = "INSERT INTO worksheet_4A_calc_base (country_code, component_id, process_start) VALUES (";
                cmdTxt += "?, " + Id.ToString() + ", " + processStart.ToString() + ")";
                command.CommandText = cmdTxt;
                // The UPDATE's parameter is cleared so the INSERT's single placeholder gets
                // exactly one value.
                command.Parameters.Clear();
                AddTextParameter(command, country.Code);
                CmdExecutor.executeNonQuery(command);
            }
        }

        private static void AddTextParameter(DbCommand command, string value)
        {
            DbParameter param = command.CreateParameter();
            param.Value = value ?? String.Empty;
            command.Parameters.Add(param);
        }

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        /// <summary>
        /// Only "WasteCompositionTypeId" is recognised; any other name, or a null or empty one,
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            switch (secondaryIndexName)
            {
                case "WasteCompositionTypeId":
                    return WasteCompositionTypeId;

            }
            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }
        #endregion

    }
}
