/*
 * Builds a yearly carbon-sink series by joining the tables of three other worksheets; it does not
 * query the database itself. The two-argument FillWorksheetData creates the ws3D1_SCA, ws3D1_V3
 * and ws3D1_V4 worksheets through WSManager. It has each one build and fill its own table with the
 * same HWPParameters, keys those tables by year, and then merges them year by year into c_sink.
 * InitializeIpccDataTable must run on the target table first, because the fill writes hwp_year and
 * c_sink by name.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Xml;

namespace PRILANIX
{
  internal class ws3D1_AFA : AWorksheetExt
  {
    public ws3D1_AFA(string worksheetName, string xmlElementName)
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
    /// Clearing the columns first lets a second call rebuild the schema without adding hwp_year or
    /// c_sink twice, which would throw a duplicate-name exception.
    /// </summary>
    public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
    {
      ipccDataTable.Clear();
      ipccDataTable.Columns.Clear();
      DataColumn col = null;
      #region HWP_Year
      col = new DataColumn("hwp_year", Type.GetType("System.Int16"));
      col.ReadOnly = true;
      ipccDataTable.Columns.Add(col);
      #endregion
      col = new DataColumn("c_sink", Type.GetType("System.Double"));
      ipccDataTable.Columns.Add(col);
    }

    protected override void FillWorksheetData(IpccDataTable ipccDataTable)
    {
    }

    public void FillWorksheetData(IpccDataTable ipccDataTable, HWPParameters hwpParams)
    {
      ipccDataTable.Clear();
      string wsName1 = "worksheet_3D1_sca";
      string wsName2 = "worksheet_3D1_v3";
      string wsName3 = "worksheet_3D1_v4";

      // An as cast gives null when the name maps to a different worksheet type. Each early return
      // leaves the target table cleared and empty, with no remarks and no AcceptChanges.
      ws3D1_SCA ws1 = WSManager.CreateWSByName(wsName1) as ws3D1_SCA;
      if (ws1 == null)
      {
        return;
      }

      ws3D1_V3 ws2 = WSManager.CreateWSByName(wsName2) as ws3D1_V3;
      if (ws2 == null)
      {
        return;
      }

      ws3D1_V4 ws3 = WSManager.CreateWSByName(wsName3) as ws3D1_V4;
      if (ws3 == null)
      {
        return;
      }

      IpccDataTable dt1 = new IpccDataTable(ws1.WorksheetName);
      ws1.InitializeIpccDataTable(dt1);
      ws1.FillWorksheetData(dt1, hwpParams);
      // The key has to be set after filling and before the Rows.Find calls below, which throw if
      // there is no primary key. Duplicate or null years would make this assignment throw. The SCA
      // table is keyed on "year", the other two on hwp_year.
      dt1.PrimaryKey = new DataColumn[1] { dt1.Columns["year"] };

      IpccDataTable dt2 = new IpccDataTable(ws2.WorksheetName);
      ws2.InitializeIpccDataTable(dt2);
      ws2.FillWorksheetData(dt2, hwpParams);
      dt2.PrimaryKey = new DataColumn[1] { dt2.Columns["hwp_year"] };

      IpccDataTable dt3 = new IpccDataTable(ws3.WorksheetName);
      ws3.InitializeIpccDataTable(dt3);
      ws3.FillWorksheetData(dt3, hwpParams);
      dt3.PrimaryKey = new DataColumn[1] { dt3.Columns["hwp_year"] };

      // The range is inclusive. If StartingYear is after YearEnd, no rows are produced.
      for (short y = hwpParams.StartingYear; y <= ShrItems.YearEnd; y++)
      {
        DataRow newRow = ipccDataTable.NewRow();
        newRow["hwp_year"] = y;

        // A year gets a row only when all three tables contain it. Otherwise the new row is
        // dropped without being added.
        DataRow r1 = dt1.Rows.Find(y);
        if (r1 != null)
        {
          DataRow r2 = dt2.Rows.Find(y);
          if (r2 != null)
          {
            DataRow r3 = dt3.Rows.Find(y);
            if (r3 != null)
            {
              // For example, 5.0 - 2.0 + 1.5 = 4.5. Each term passes 0.0 as the default to the
              // conversion helper.
              newRow["c_sink"] = Utilities.Convert2DoubleOrDefault(r1["stock_change"], 0.0)
              - Utilities.Convert2DoubleOrDefault(r2["total"], 0.0)
              + Utilities.Convert2DoubleOrDefault(r3["total"], 0.0);
              ipccDataTable.Rows.Add(newRow);
            }
          }
        }
      }
      FillWorksheetRemark(ipccDataTable);
      // Marks the joined rows as unchanged so they don't show as pending additions.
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
