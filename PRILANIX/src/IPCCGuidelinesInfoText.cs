using System;
using System.Data.Common;

namespace PRILANIX
{
    /// <summary>
    /// Guideline text for one IPCC category, with snapshot-based dirty tracking.
    /// </summary>
    public class IPCCGuidelinesInfoText : IVersionControl<IPCCGuidelinesInfoText>, IReproduceable<IPCCGuidelinesInfoText>, IContentComparator<IPCCGuidelinesInfoText>
    {
        #region Private Methods and Properties

        private ICommandFactory CmdFactory
        {
            get;
            set;
        }

        private CommandExecutor CmdExecutor
        {
            get;
            set;
        }

        /// <summary>
        /// Escapes the arg so that it can be used inside a quoted SQL string literal
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private static string EscapeSqlText(string text)
        {
            // Doubles single quotes, since these values are concatenated into quoted SQL literals;
            // null becomes an empty string.
            return (text ?? string.Empty).Replace("'", "''");
        }

        #endregion

        #region Properties

        /// <summary>
        /// The IPCC category for which the text is
        /// </summary>
        public IpccCategory IpccCategory
        {
            get;
            set;
        }
        
        /// <summary>
        /// The text for the specified IPCC category
        /// </summary>
        public string Value
        {
            get;
            set;
        }

        #endregion
        
        #region Constructors

        public IPCCGuidelinesInfoText()
        {
            CmdFactory = DatabaseManager.Instance.CommandFactory;            
            CmdExecutor = DatabaseManager.Instance.CommandExecutor;
            this.IpccCategory = null;
            Value = string.Empty;

            // The snapshot holder must be created before LoadData runs, because loading calls
            // CreateSnapshot on it.
            OriginalValue = new StateCrate<IPCCGuidelinesInfoText>(this);            
        }

        public IPCCGuidelinesInfoText(IpccCategory ipccCategory):this()
        {
            LoadData(ipccCategory);
        }

        /// <summary>
        /// Initializes an instance from <paramref name="original"/>
        /// </summary>
        /// <param name="original"></param>
        private IPCCGuidelinesInfoText(IPCCGuidelinesInfoText original)
        {
            // command objects are shared
            CmdFactory = original.CmdFactory;
            CmdExecutor = original.CmdExecutor;

            IpccCategory = original.IpccCategory;
            Value = original.Value;
        }

        #endregion

        #region Data access

        /// <summary>
        /// Loads the info text for the IPCC Category specified by the IpccCategory property
        /// </summary>
        public void LoadData()
        {
            // cannot load if the data for the ID is not set
            if (IpccCategory == null)
            {
                return;
            }

            // Cleared first, so a missing row or a NULL yields an empty text.
            Value = string.Empty;

            DbCommand cmd = CmdFactory.getDbCommand();
            
            string commandText = string.Empty;

            commandText = "SELECT text_value FROM ipcc_guidelines_texts WHERE ipcc_code = '" +
                EscapeSqlText(IpccCategory.IpccCode) + "'";

            cmd.CommandText = commandText;

            object result = CmdExecutor.executeScalar(cmd);

            if(result != null && result != DBNull.Value)
            {
                Value = (string)result;
            }

            // save the state
            OriginalValue.CreateSnapshot(this);
        }

        /// <summary>
        /// Loads the info text for the IPCC Category specified by the arg 
        /// </summary>
        public void LoadData(IpccCategory ipccCategory)
        {
            IpccCategory = ipccCategory;
            LoadData();
        }

        /// <summary>
        /// Saves the object into database
        /// </summary>
        public void SaveData()
        {
            // cannot save if the data for the ID is not set
            if (IpccCategory == null)
            {
                return;
            }

            DbCommand cmd = CmdFactory.getDbCommand();
           
            string commandText = string.Empty;

            // try to update a record - if fails, insert a new one
            commandText = "UPDATE ipcc_guidelines_texts SET text_value='" + EscapeSqlText(Value) + "' WHERE ipcc_code = '" + 
                EscapeSqlText(IpccCategory.IpccCode) + "'";

            cmd.CommandText = commandText;

            // If the update affects no rows, the category has no text yet and a row is inserted.
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                commandText = "INSERT INTO ipcc_guidelines_texts (ipcc_code, text_value) VALUES (";
                commandText += "'" + EscapeSqlText(IpccCategory.IpccCode) + "', '" + EscapeSqlText(Value) + "')";

                cmd.CommandText = commandText;

                CmdExecutor.executeNonQuery(cmd);
            }
            // save the state
            OriginalValue.CreateSnapshot(this);
        }
        #endregion

        #region IReproduceable members & IContentComparator<IPCCGuidelinesInfoText> members

        public StateCrate<IPCCGuidelinesInfoText> OriginalValue
        {
            get;
            private set;
        }

        public bool IsDirty
        {
            get { return OriginalValue.IsDirty(this); }
        }
        
        public void Reset()
        {
            OriginalValue.RestoreFromOriginal(this);
        }

        public void CreateSnapshot()
        {
            OriginalValue.CreateSnapshot(this);
        }

        public IPCCGuidelinesInfoText Reproduce()
        {
            IPCCGuidelinesInfoText cpyIPCCGLText = new IPCCGuidelinesInfoText(this);
            return cpyIPCCGLText;
        }

        public void RestoreValues(IPCCGuidelinesInfoText source)
        {
            IpccCategory = source.IpccCategory;
            Value = source.Value;
        }

        /// <summary>
        /// Compares by IPCC code and text; both categories must be non-null.
        /// </summary>
        public bool EqualContent(IPCCGuidelinesInfoText item2Compare)
        {
            return (this.IpccCategory.IpccCode == item2Compare.IpccCategory.IpccCode
                && this.Value == item2Compare.Value);
        }
        #endregion
    }
}
