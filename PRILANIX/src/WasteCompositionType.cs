/*
 * Represents a waste composition type whose components sit in a list the constructor creates
 * empty, with lookup by component id and indexing by Id only.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;

namespace PRILANIX
{
    /// <summary>
    /// Lists types of waste composition
    /// </summary>
    public class WasteCompositionType : IIndexedItem<int>
    {
        #region Fields

        // Database command objects
        private ICommandFactory CmdFactory;
        private CommandExecutor CmdExecutor;

        #endregion

        #region Properties

        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public IList<WasteCompositionComponent> Components { get; set; }
            #endregion
     

        public WasteCompositionType Instance
        {
            get { return this; }
        }

        #region Constructor

        public WasteCompositionType()
        {
            CmdFactory = DatabaseManager.Instance.CommandFactory;
            CmdExecutor = DatabaseManager.Instance.CommandExecutor;

            // Create container
            this.Components = new List<WasteCompositionComponent>();
        }

        #endregion

        public override String ToString()
        {
            return Name;
        }

        /// <summary>
        /// Linear search that returns the first component with a matching Id, or null when none
        /// matches.
        /// </summary>
        public WasteCompositionComponent GetComponentById(int componentId)
        {
            foreach (WasteCompositionComponent component in Components)
            {
                if (component.Id == componentId)
                    return component;
                
            }
            return null;
        }
        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return Id; }
        }

        /// <summary>
        /// No secondary index exists: every call throws ArgumentOutOfRangeException, with a
        /// separate message for a null or empty name.
        /// </summary>
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");
            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }
        #endregion

    }
}
