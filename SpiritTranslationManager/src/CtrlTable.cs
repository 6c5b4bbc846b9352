/*
 * Defines a DataTable whose three columns, ID, CtrlIdentifier and IDNeutralText, are all required,
 * so each row ties a control identifier to a neutral-text ID. The constructor builds the schema
 * first, because both row helpers depend on these column names. addRow adds a row to the table at
 * once. Data2DataRow turns a loose object array into a row and returns it without adding it.
 */
using System;
using System.Data;

namespace Spirit.TranslationManager
{
    public class CtrlTable : DataTable
    {
        public CtrlTable()
        {
            initialize();
        }

        private void initialize()
        {
            // Rows are cleared before columns so the schema is rebuilt from nothing; in the
            // constructor both collections are already empty.
            this.Clear();
            this.Columns.Clear();

            DataColumn myColumn = null;

            myColumn = new DataColumn("ID", System.Type.GetType("System.Int32"));
            myColumn.AllowDBNull = false;
            this.Columns.Add(myColumn);

            myColumn = new DataColumn("CtrlIdentifier", System.Type.GetType("System.String"));
            myColumn.AllowDBNull = false;
            myColumn.Caption = "Control Identifier";
            this.Columns.Add(myColumn);

            myColumn = new DataColumn("IDNeutralText", System.Type.GetType("System.Int32"));
            myColumn.AllowDBNull = false;
            this.Columns.Add(myColumn);
        }

        /// <summary>
        /// Rows.Add checks every AllowDBNull=false column, so a row with a missing value is
        /// rejected here, not at the NewRow call.
        /// </summary>
        public void addRow(int ID, string ctrlIdentifier, int IDNeutralText)
        {
            DataRow newRow = this.NewRow();
            newRow["ID"] = ID;
            newRow["IDNeutralText"] = IDNeutralText;
            newRow["CtrlIdentifier"] = ctrlIdentifier;

            this.Rows.Add(newRow);
        }

        /// <summary>
        /// The returned row is detached and the caller must add it to Rows; items past the third
        /// are ignored, and data[0] and data[2] go through Convert.ToInt32, so "7" and 7L both
        /// become 7.
        /// </summary>
        public DataRow Data2DataRow(params object[] data)
        {
            DataRow newRow = this.NewRow();
            if (data.Length < 3)
                throw new ArgumentOutOfRangeException("Input data params must have 3 items");

            newRow["ID"] = Convert.ToInt32(data[0]);
            // A DBNull identifier is stored as an empty string to satisfy the non-null column; any
            // value that is not a string throws InvalidCastException.
            newRow["CtrlIdentifier"] = (DBNull.Value.Equals(data[1])) ? string.Empty : (string)data[1];
            newRow["IDNeutralText"] = Convert.ToInt32(data[2]);

            return newRow;
        }
    }
}
