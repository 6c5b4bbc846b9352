/*
 * Converts the export columns of worksheet_3D1_data for the current country into yearly flows,
 * adding one table row for each record the reader supplies, ordered by year.
 * InitializeIpccDataTable defines hwp_year, eight flow columns and their total. FillWorksheetData
 * must follow it, since it writes those columns by name. Each flow is a stored export amount times
 * one or two HWPParameters conversion factors, divided by 1,000,000, and total sums the eight
 * flows. ws3D1_AFA adds this total to the stock change minus the import total when it forms
 * c_sink.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Xml;

namespace PRILANIX
{
  internal class ws3D1_V4 : AWorksheetExt
  {
    public ws3D1_V4(string worksheetName, string xmlElementName)
      : base(worksheetName, xmlElementName)
    {
    }

    protected override void InitializeInventoryWorksheetData(Inventory inventory)
    {
    }

    protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
    {
    }

    protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
    {
    }

    protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
    {
    }

    /// <summary>
    /// Rows and columns are both removed, so calling this again rebuilds the same ten columns
    /// instead of throwing on duplicate names.
    /// </summary>
    public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
    {
      ipccDataTable.Clear();
      ipccDataTable.Columns.Clear();
      DataColumn col = null;
      #region HWP_Year
      col = new DataColumn("hwp_year", Type.GetType("System.Int16"));
      // ReadOnly only blocks edits after a row is added to the table, so the fill can still set
      // hwp_year on each new row.
      col.ReadOnly = true;
      ipccDataTable.Columns.Add(col);
      #endregion
      col = new DataColumn("rw_flow", Type.GetType("System.Double"));
      ipccDataTable.Columns.Add(col);
      col = new DataColumn("chips_flow", Type.GetType("System.Double"));
      ipccDataTable.Columns.Add(col);
      col = new DataColumn("char_flow", Type.GetType("System.Double"));
      ipccDataTable.Columns.Add(col);
      col = new DataColumn("res_flow", Type.GetType("System.Double"));
      ipccDataTable.Columns.Add(col);
      col = new DataColumn("sw_flow", Type.GetType("System.Double"));
      ipccDataTable.Columns.Add(col);
      col = new DataColumn("wbp_flow", Type.GetType("System.Double"));
      ipccDataTable.Columns.Add(col);
      col = new DataColumn("pp_flow", Type.GetType("System.Double"));
      ipccDataTable.Columns.Add(col);
      col = new DataColumn("wp_flow", Type.GetType("System.Double"));
      ipccDataTable.Columns.Add(col);
      col = new DataColumn("total", Type.GetType("System.Double"));
      ipccDataTable.Columns.Add(col);
    }

    protected override void FillWorksheetData(IpccDataTable ipccDataTable)
    {
    }

    /// <summary>
    /// Clearing first keeps a repeated call from appending a second copy of every year.
    /// </summary>
    public void FillWorksheetData(IpccDataTable ipccDataTable, HWPParameters hwpParams)
    {
      // Declare and initialize command object.
      System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();

      // Declare and initialize sql string.
      string sql = "";

      // select sql statement.
      ipccDataTable.Clear();
      sql = "SELECT hwp_year, ";
      sql += "rw_exp, sw_exp, wbp_exp, pp_exp, wp_exp, chips_exp, char_exp, res_exp ";
      sql += "FROM worksheet_3D1_data WHERE ";
      sql += "country_code = @country_code ";
      sql += "ORDER BY hwp_year";
      cmd.CommandText = sql;
      DbParameter countryParam = cmd.CreateParameter();
      countryParam.ParameterName = "@country_code";
      // A null country code is sent as an empty string, so the query then compares country_code
      // against the empty string.
      countryParam.Value = ShrItems.Country.Code ?? string.Empty;
      cmd.Parameters.Add(countryParam);
      //// Execute a query and update data table.
      CmdExecutor.executeReader(cmd,
        delegate(IDataRecord rd)
        {
          // Builds one detached row from the record passed in. The read-only hwp_year is writable
          // until Rows.Add.
          DataRow newRow = ipccDataTable.NewRow();
          newRow["hwp_year"] = rd["hwp_year"];
          // Only roundwood uses both the sawnwood and bark factors. For example, factors 2.0 and
          // 1.5 with 500,000 in rw_exp gives 2.0 × 1.5 × 500,000 / 1,000,000 = 1.5.
          newRow["rw_flow"] = hwpParams.CFSawnwood * hwpParams.CFBark * Utilities.Convert2DoubleOrDefault(rd["rw_exp"], 0.0) / 1000000; //// dimm m3 -> tj
          // Chips, residues and sawnwood use the sawnwood factor alone. Charcoal and panels each
          // take their own factor.
          newRow["chips_flow"] = hwpParams.CFSawnwood * Utilities.Convert2DoubleOrDefault(rd["chips_exp"], 0.0) / 1000000; //// dimm m3 -> tj
          newRow["char_flow"] = hwpParams.CFCharcoal * Utilities.Convert2DoubleOrDefault(rd["char_exp"], 0.0) / 1000000; //// dimm m3 -> tj
          newRow["res_flow"] = hwpParams.CFSawnwood * Utilities.Convert2DoubleOrDefault(rd["res_exp"], 0.0) / 1000000; //// dimm m3 -> tj
          newRow["sw_flow"] = hwpParams.CFSawnwood * Utilities.Convert2DoubleOrDefault(rd["sw_exp"], 0.0) / 1000000; //// dimm m3 -> tj
          newRow["wbp_flow"] = hwpParams.CFWoodBasedPanels * Utilities.Convert2DoubleOrDefault(rd["wbp_exp"], 0.0) / 1000000; //// dimm m3 -> tj
          // Both paper columns use the same paper-products factor.
          newRow["pp_flow"] = hwpParams.CFPaperProcucts * Utilities.Convert2DoubleOrDefault(rd["pp_exp"], 0.0) / 1000000; //// dimm tonnes -> tj
          newRow["wp_flow"] = hwpParams.CFPaperProcucts * Utilities.Convert2DoubleOrDefault(rd["wp_exp"], 0.0) / 1000000; //// dimm tonnes -> tj
          // The casts hold because each flow was assigned a double just above. For example, rw 1.5
          // plus pp 0.25 with the others at 0.0 gives a total of 1.75.
          newRow["total"] = (double)newRow["rw_flow"] + (double)newRow["chips_flow"] + (double)newRow["char_flow"] + (double)newRow["res_flow"]
            + (double)newRow["sw_flow"] + (double)newRow["wbp_flow"] + (double)newRow["pp_flow"] + (double)newRow["wp_flow"];
          ipccDataTable.Rows.Add(newRow);
        }
      );

      FillWorksheetRemark(ipccDataTable);
      // Marks the loaded rows unchanged so they don't appear as pending additions.
      ipccDataTable.AcceptChanges();
    }

    protected override void AddRow(DataRow row)
    {
    }

    protected override void ModifyRow(DataRow row)
    {
    }

    protected override void DeleteRow(DataRow row)
    {
    }

    public override void InitializeEFTable(IpccEfTable efTable)
    {
    }

    public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
    {
    }

    public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
    {
      Emission ems = new Emission(gasId, 0, "Gg");
      return ems;
    }

    public override System.Collections.Generic.IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
    {
      return null;
    }

    protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
    {
    }

    public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
    {
    }

    public override void ClearDatabaseTables(int inventoryId, string ipccCode)
    {
    }

    public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
    {
    }

    public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
    {
    }
  }
}
