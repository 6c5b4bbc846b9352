/*
 * Defines a DataTable for neutral texts with ID, NeutralText and Remark columns, all of which
 * accept null, unlike the other tables' required columns. Each constructor runs the same schema
 * setup, and the name and namespace overloads pass those values to the DataTable base first. Rows
 * come either from addRow, which adds them at once, or from Data2DataRow, which builds a detached
 * row from an object array.
 */
using System;
using System.Data;

namespace Spirit.TranslationManager
{
    public class NeutralTable : DataTable
    {
        public NeutralTable()
        {
            initialize();
        }
        public NeutralTable(string tableName)
            : base(tableName)
        {
            initialize();
        }
        public NeutralTable(string tableName, string tableNamespace)
            : base(tableName, tableNamespace)
        {
            initialize();
        }

       /// <summary>
       /// The three constructors differ only in what they pass to the base, so every NeutralTable
       /// ends up with the same columns.
       /// </summary>
       private void initialize()
        {
            this.Clear();
            this.Columns.Clear();

            DataColumn myColumn = null;

            myColumn = new DataColumn("ID", System.Type.GetType("System.Int32"));
            myColumn.AllowDBNull = true;
            this.Columns.Add(myColumn);

            myColumn = new DataColumn("NeutralText", System.Type.GetType("System.String"));
            myColumn.AllowDBNull = true;
            myColumn.Caption = "Neutral text";
            this.Columns.Add(myColumn);

            myColumn = new DataColumn("Remark", System.Type.GetType("System.String"));
            myColumn.AllowDBNull = true;
            myColumn.Caption = "Remark";
            this.Columns.Add(myColumn);
        }

        /// <summary>
        /// The caller must add the detached row itself; only the first three items are read, and ID
        /// goes through Convert.ToInt32.
        /// </summary>
        public DataRow Data2DataRow(params object[] data)
        {
            DataRow newRow = this.NewRow();
            if (data.Length < 3)
                throw new ArgumentOutOfRangeException("Input data params must have 3 items");

            newRow["ID"] = Convert.ToInt32(data[0]);
            // A DBNull text or remark becomes an empty string, so rows built here never hold
            // DBNull in these columns, though the columns allow it.
            newRow["NeutralText"] = (DBNull.Value.Equals(data[1])) ? string.Empty : (string)data[1];
            newRow["Remark"] = (DBNull.Value.Equals(data[2])) ? string.Empty : (string)data[2];

            return newRow;
        }

        /// <summary>
        /// Values are stored as given; because every column allows null, Rows.Add does not reject
        /// missing values.
        /// </summary>
        public void addRow(int ID, string neutralText, string remark)
        {
            DataRow newRow = this.NewRow();
            newRow["ID"] = ID;
            newRow["NeutralText"] = neutralText;
            newRow["Remark"] = remark;

            this.Rows.Add(newRow);
        }
        public void AssignTblCtrls(DataRow row, DataTable dt)
        {
        }
    }
}
