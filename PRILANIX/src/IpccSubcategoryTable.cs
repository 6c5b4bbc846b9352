/*
 * A DataTable listing the category and subcategory pairs stored for the IPCC code of the shared
 * current category. Initialize must run before FillData, because FillData fills rows by the column
 * names that Initialize creates. Rows come from subcategory_1B2, sorted by category and then
 * subcategory.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace PRILANIX
{
    public class IpccSubcategoryTable : DataTable
    {
        private SharedItems ShrItems { get; set; }

        public IpccSubcategoryTable()
        {
            ShrItems = SharedItems.Instance;
        }

        public void Initialize()
        {

            this.Clear();
            this.Columns.Clear();

            // Both columns are read-only and reject nulls, so the loaded rows cannot be edited
            // through the table.
            DataColumn column = new DataColumn("category", System.Type.GetType("System.String"));
            column.Caption = "Industry Segment";
            column.AllowDBNull = false;
            column.ReadOnly = true;
            this.Columns.Add(column);

            column = new DataColumn("subcategory", System.Type.GetType("System.String"));
            column.Caption = "Subcategory";
            column.AllowDBNull = false;
            column.ReadOnly = true;
            this.Columns.Add(column);
        }

        public IpccSubcategoryTable FillData()
        {
            string sqlCmd;
            OleDbCommand command = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader rd = null;
            try
            {
                //-------------- RETRIEVE SUBCATEGORIES
                sqlCmd = "SELECT category, subcategory ";
                sqlCmd += "FROM subcategory_1B2 WHERE ";
                sqlCmd += "ipcc_code = ? ";
                sqlCmd += "ORDER BY category, subcategory";
                command.CommandText = sqlCmd;
                // A null code is sent as an empty string, so the query then looks for rows whose
                // code is empty.
                command.Parameters.AddWithValue("@ipcc_code", (object)this.ShrItems.IpccCategory.IpccCode ?? String.Empty);

                rd = command.ExecuteReader();

                // Old rows are dropped only after the query has run, so a failing ExecuteReader
                // leaves the previous rows in place.
                this.Clear();
                while (rd.Read())
                {

                    DataRow row = this.NewRow();
                    row["category"] = rd["category"];
                    row["subcategory"] = rd["subcategory"];
                    this.Rows.Add(row);
                }
                rd.Close();

                return this;

            }
            catch (Exception e)
            {
                // The reader is closed if the failure left it open, and the exception is then
                // rethrown.
                if (rd != null && !rd.IsClosed)
                {
                    rd.Close();
                }
                throw e;
            }
        }

    }
}
