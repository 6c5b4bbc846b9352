/*
 * Builds a read-only table of geographic regions, adjustment factors and notes, loaded from the
 * database as soon as it is constructed. The constructor attaches a command to the shared
 * DatabaseManager connection, defines three columns, then reads rows ordered by gf_id. If the read
 * fails, the table is left empty and a translated error box is shown.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;
using System.Data.Common;

namespace PRILANIX
{
    public class GeoFactorDataTable : DataTable
    {
        private String query;
        private OleDbCommand command;
        private OleDbDataReader rd;

        public GeoFactorDataTable() : base()
        {
            query = "";
            command = new OleDbCommand("", DatabaseManager.Instance.Connection);
            rd = null;
            // Initialize must run before FillData, because FillData writes each row by the column
            // names "region", "factor" and "remark".
            Initialize();
            FillData();
        }

        public void Initialize()
        {
            this.Clear();
            // Dropping the columns as well as the rows lets Initialize be called again without
            // adding the same column names twice.
            this.Columns.Clear();

            DataColumn dc = null;

            dc = new DataColumn("region", Type.GetType("System.String"));
            dc.Caption = "Geographic Region";
            dc.ReadOnly = true;
            this.Columns.Add(dc);

            dc = new DataColumn("factor", Type.GetType("System.Double"));
            dc.Caption = "Adjustment Factor\n\r(%)";
            dc.ReadOnly = true;
            this.Columns.Add(dc);

            dc = new DataColumn("remark", Type.GetType("System.String"));
            dc.Caption = "Notes";
            dc.ReadOnly = true;
            this.Columns.Add(dc);              
        }

        public void FillData()
        {
            try
            {
                // geo_factors
                query = "SELECT region, factor, remark FROM worksheet_2B8b_geo_factors ";
                query += "ORDER BY gf_id";
                command.CommandText = query;
                // The reader is opened on the shared connection and closed after the loop.
                rd = command.ExecuteReader();
                while (rd.Read())
                {
                    DataRow dr = this.NewRow();

                    dr["region"] = rd["region"];
                    dr["factor"] = rd["factor"];
                    dr["remark"] = rd["remark"];    
                    this.Rows.Add(dr);
                }
                rd.Close();
            }
            catch (Exception ex)
            {
                if (rd != null && !rd.IsClosed)
                { 
                    rd.Close(); 
                }
                // Clearing discards any rows already added before the failure, so no partial list
                // remains; the columns stay.
                this.Clear();
                MessageBox.Show(String.Format("{0} {1}", Program.Translator.getTextByID(1528),
                    ex.Message), Program.Translator.getTextByID(122),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
