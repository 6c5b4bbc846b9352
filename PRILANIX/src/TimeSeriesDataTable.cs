/*
 * Builds an emissions time series for one IPCC code and gas: one row per year, summing in Gg CO2
 * equivalent what each linked worksheet computes for that year's aggregated codes, which the
 * database returns grouped by worksheet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Windows.Forms;



namespace PRILANIX
{

   public class TimeSeriesDataTable : DataTable
   {
      private SharedItems ShrItems {get; set;}
      public Gas Gas { get; private set; }
      public string IpccCode { get; private set; }

      public TimeSeriesDataTable()
      {
         ShrItems = SharedItems.Instance;
         Initialize();
      }

      /// <summary>
      /// Leaves no rows and one double column whose default 0 lets FillData add worksheet totals
      /// onto a fresh row.
      /// </summary>
      public void Initialize()
      {
         Clear();
         Columns.Clear();

         DataColumn col = null;
         col = new DataColumn("emissions", System.Type.GetType("System.Double"));
         col.DefaultValue = 0;
         Columns.Add(col);
      }

      public void FillData (string ipccCode, Gas p_gas)
      {
        // Null or empty input leaves rows, IpccCode and Gas unchanged.
        if (String.IsNullOrEmpty(ipccCode)) {
          return;
        }
        if (p_gas == null) {
          return;
        }
        IpccCode = ipccCode;
        this.Gas = p_gas;

        OleDbCommand cmd = new OleDbCommand ("", DatabaseManager.Instance.Connection);
        // OleDb binds parameters by position, so this value fills the single ? placeholder
        // whatever its name.
        cmd.Parameters.AddWithValue("@ipcc_code", IpccCode);
        OleDbDataReader rd = null;
        string sqlQuery;
        ArrayList worksheetList = new ArrayList();
        string worksheet = "";
        IpccAggList IList = null;
        DataRow row = null;

        try
        {
          Cursor.Current = Cursors.WaitCursor;

          Rows.Clear();

          // Inclusive range: YearStart 1990 and YearEnd 1992 give three rows, in year order.
          for (Int16 year = ShrItems.YearStart; year <= ShrItems.YearEnd; year++) {
            row = this.NewRow();

            sqlQuery = "SELECT a.ipcc_code_agg, b.worksheet FROM ";
            sqlQuery += "ipcc_agglist a, ipcc_worksheet_ass b, prilanix c WHERE ";
            sqlQuery += "b.ipcc_code = a.ipcc_code_agg AND ";
            sqlQuery += "c.ipcc_code = b.ipcc_code AND ";
            sqlQuery += "a.ipcc_code = ? AND ";
            // Tier 0 assignments always apply; others only when their tier matches the code's tier
            // in prilanix.
            sqlQuery += "(b.tier_id = 0 OR b.tier_id = c.tier_id) ";
            sqlQuery += "ORDER BY b.worksheet";

            cmd.CommandText = sqlQuery;
            rd = cmd.ExecuteReader();
            worksheetList.Clear();
            worksheet = "";
            IList = null;
            while (rd.Read()) {
              // Starts a new list whenever the worksheet changes; the ORDER BY keeps each
              // worksheet's rows together, so each gets one list.
              if ((string)rd["worksheet"] != worksheet) {
                if (IList != null) {
                  worksheetList.Add(IList);
                }
                IList = new IpccAggList();
                IList.Worksheet = (string)rd["worksheet"];
                worksheet = IList.Worksheet;
              }
              IList.IpccCodeList.Add(rd["ipcc_code_agg"]);
            }

            if (IList != null) {
              worksheetList.Add(IList);
            }
            rd.Close();

            IWorksheet ws;
            foreach (IpccAggList iL in worksheetList) {
              ws = WSManager.CreateWSByName(iL.Worksheet);
              // Worksheets the manager can't create add nothing, so a year without any stays at 0.
              if (ws != null) {
                row["emissions"] = (double)row["emissions"] +
                  ws.ComputeEmissions(year, iL.IpccCodeList, this.Gas.Id).ToGgCO2Equivalent(this.Gas.Id).Value;
              }
            }

            this.Rows.Add(row);
          }
        }
        catch(Exception ex)
        {
          // Closes the reader before rethrowing; rows already added stay in the table.
          if (rd != null && !rd.IsClosed)
            rd.Close();
          throw ex;
        }
        finally
        {
          Cursor.Current = Cursors.Default;
        }
      }
   }
}
