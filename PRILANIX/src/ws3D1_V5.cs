/*
 * Reads rw_prod from worksheet_3D1_data for the current country and turns it into a single yearly
 * rw_flow value. It adds one table row for each record the reader supplies, ordered by year.
 * InitializeIpccDataTable defines only hwp_year and rw_flow, and must be called before
 * FillWorksheetData, which writes those two columns by name. The flow is the stored amount times
 * the sawnwood and bark factors from HWPParameters, divided by 1,000,000. No total column is kept.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Xml;

namespace PRILANIX
{
  internal class ws3D1_V5 : AWorksheetExt
  {
    public ws3D1_V5(string worksheetName, string xmlElementName)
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
    /// Clearing the columns lets a repeated call rebuild the two columns without a duplicate-name
    /// exception.
    /// </summary>
    public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
    {
      ipccDataTable.Clear();
      ipccDataTable.Columns.Clear();
      DataColumn col = null;
      #region HWP_Year
      col = new DataColumn("hwp_year", Type.GetType("System.Int16"));
      // ReadOnly only blocks edits after Rows.Add, so the fill can still set hwp_year on each new
      // row.
      col.ReadOnly = true;
      ipccDataTable.Columns.Add(col);
      #endregion
      col = new DataColumn("rw_flow", Type.GetType("System.Double"));
      ipccDataTable.Columns.Add(col);
    }

    protected override void FillWorksheetData(IpccDataTable ipccDataTable)
    {
    }

    /// <summary>
    /// Clearing first keeps a repeated call from adding a second row for each year.
    /// </summary>
    public void FillWorksheetData(IpccDataTable ipccDataTable, HWPParameters hwpParams)
    {
      // Declare and initialize command object.
      System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();

      // Declare and initialize sql string.
      string sql = "";

      // select sql statement.
      ipccDataTable.Clear();
      sql = "SELECT hwp_year, rw_prod ";
      sql += "FROM worksheet_3D1_data WHERE ";
      sql += "country_code = @country_code ";
      sql += "ORDER BY hwp_year";
      cmd.CommandText = sql;
      DbParameter countryParam = cmd.CreateParameter();
      countryParam.ParameterName = "@country_code";
      // A null country code is sent as an empty string, so the query compares country_code against
      // the empty string.
      countryParam.Value = ShrItems.Country.Code ?? string.Empty;
      cmd.Parameters.Add(countryParam);
      //// Execute a query and update data table.
      CmdExecutor.executeReader(cmd,
        delegate(IDataRecord rd)
        {
          DataRow newRow = ipccDataTable.NewRow();
          newRow["hwp_year"] = rd["hwp_year"];
          // For example, sawnwood 2.0 and bark 1.5 with 2,000,000 in rw_prod gives 2.0 × 1.5 ×
          // 2,000,000 / 1,000,000 = 6.0. The helper call passes 0.0 as its default.
          newRow["rw_flow"] = hwpParams.CFSawnwood * hwpParams.CFBark * Utilities.Convert2DoubleOrDefault(rd["rw_prod"], 0.0) / 1000000; //// dimm m3 -> tj
          ipccDataTable.Rows.Add(newRow);
        }
      );

      FillWorksheetRemark(ipccDataTable);
      // Leaves the loaded rows unchanged rather than pending as additions.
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
