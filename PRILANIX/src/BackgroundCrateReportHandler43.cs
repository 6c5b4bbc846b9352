/*
 * Builds and maintains a one-value report table of carbon amounts by category, shown in an
 * Infragistics grid and exported to an Excel worksheet. InitializeDataSource builds the schema,
 * and InitializeLayout and InitializeRow shape the grid. CreateHeader writes a single header row
 * into the worksheet. ComputeAggregatedValues fills each row flagged as aggregated with the sum of
 * the non-aggregated rows whose ipcc_code begins with its code. Every member relies on the five
 * columns created by CreateColumns4DataSource, and the value column is named "c".
 */
#region Using statements

using System;
using System.Data;

using Infragistics.Excel;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System.Drawing;

#endregion

namespace PRILANIX
{
  public class BackgroundCrateReportHandler43 : AbstractCrateReportHandler
  {
    #region Properties

    /// <summary>
    /// Header texts come from getText by numeric key on each read. Several add units or a numbered
    /// marker through string.Format.
    /// </summary>
    private string LegendCategories
    {
      get { return getText(481); }
    }

    private string LegendFlared
    {
      get { return getText(1107); }
    }

    private string LegendFlaredWithNumber
    {
      get { return string.Format("{0} (3)", getText(1107)); }
    }

    private string LegendEnergyRecovered
    {
      get { return getText(1108); }
    }

    private string LegendEnergyRecoveredWithNumber
    {
      get { return string.Format("{0} (4)", getText(1108)); }
    }

    private string LegendMissingValue
    {
      get { return getText(166); }
    }

    private string LegendTypeOfActivityData
    {
      get { return getText(1105); }
    }

    private string LegendEmissions
    {
      get { return string.Format("{0} [Gg]", getText(311)); }
    }

    private string LegendEmissionFactor
    {
      get { return string.Format("{0} [Gg/{1}]", getText(220), getText(1106)); }
    }

    private string LegendEmissionsWithAddLabel
    {
      get { return string.Format("{0} (3)", LegendEmissions); }
    }

    private string LegendLegendNumberOfAnimals
    {
      get { return getText(576); }
    }

    private string LegendUnit
    {
      get { return string.Format("{0} [Gg CH4]", getText(543)); }
    }

    #endregion

    #region Ctor

    /// <summary>
    /// The table is only stored here; its schema is built later by InitializeDataSource.
    /// </summary>
    public BackgroundCrateReportHandler43(string reportName, DataTable dataSource, Action loopMethod)
      : base(2, reportName, loopMethod)
    {
      this.DataSource = dataSource;
    }

    #endregion

    #region AbstractCrateReportHandler overriden methods

    public override string TabText
    {
      get { return getText(1383); }
    }

    public override void InitializeDataSource()
    {
      // A handler built with a null table does nothing here.
      if (DataSource == null) return;

      CreateColumns4DataSource();
      // Commits the cleared, rebuilt table, so it starts with no pending changes.
      DataSource.AcceptChanges();
    }

    public override void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor)
    {
      // First Line
      WorksheetMergedCellsRegion mcr = null;

      ws.GetCell("A1").Value = getText(91) + ": " + SharedItems.Instance.CurrentInventory.Year;

      // Zero-based first row, first column, last row, last column. The header is one row deep: A2
      // holds categories and B2 holds the unit, below the year line in A1.
      mcr = ws.MergedCellsRegions.Add(1, 0, 1, 0);
      UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
      mcr.Value = LegendCategories;

      mcr = ws.MergedCellsRegions.Add(1, 1, 1, 1);
      UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
      mcr.Value = "C [Gg]";
    }

    public override void InitializeLayout(InitializeLayoutEventArgs e, string initializationType)
    {
      // General Properties
      e.Layout.Override.AllowAddNew = AllowAddNew.No;
      e.Layout.Override.AllowDelete = DefaultableBoolean.False;
      e.Layout.Override.RowSizing = RowSizing.AutoFree;
      e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
      e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
      e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
      // In "export" mode no groups are built, because the worksheet header comes from
      // CreateHeader.
      if (initializationType != "export")
      {
        // Grid Row Style
        e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
        e.Layout.Bands[0].ColHeadersVisible = false;
        e.Layout.Bands[0].Groups.Add("grpCategories", LegendCategories);
        // One flat group per column, so the grid header is a single row, matching the one-row
        // worksheet header.
        e.Layout.Bands[0].Groups.Add("grpC", "C (1) [Gg]");
      }

      // Columns
      if (initializationType != "export")
      {
        e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];
        UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray);
      }
      else
      {
        // Without a group to size it, the export layout sets the column sizes directly.
        UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray, 300, 300);
      }
      if (initializationType != "export")
      {
        e.Layout.Bands[0].Columns["c"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
      }
      // Applied in both modes.
      UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["c"], Color.Silver, 70, Infragistics.Win.HAlign.Right);

      // hidden columns for information only purposes
      e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true; // hidden column used as info
      // These columns must remain in the schema, because row styling and aggregation read them by
      // name.
      e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true; // hidden column used as info
      e.Layout.Bands[0].Columns["aggregated"].Hidden = true; // hidden column used as flag

      if (initializationType != "export")
      {
        // Adjust column width
        ApplyStyleToGrid(e.Layout.Grid, null);
        // Sets the height of the single header row to 50.
        e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 50);
      }
    }

    public override void InitializeRow(InitializeRowEventArgs e)
    {
      DataRowView drv = (DataRowView)e.Row.ListObject;

      // The casts need ipcc_level and aggregated to hold values; a DBNull throws.
      if ((int)e.Row.Cells["ipcc_level"].Value <= 1)
      {
        e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
      }

      // Computed total rows are styled and made read-only. Other rows go to EnableCell.
      if ((bool)e.Row.Cells["aggregated"].Value)
      {
        ApplyStyleToCell(e.Row.Cells["c"]);
        e.Row.Cells["c"].Activation = Activation.NoEdit;
      }
      else
      {
        EnableCell(e.Row.Cells["c"]);
      }
    }

    public override void SaveChanges()
    {
    }

    public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
    {
      columnsCollection["c"].Format = format;
    }

    #endregion

    #region EventHandler

    public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args)
    {
      // After the shared styling, reapplies the computed-cell colours from the current settings to
      // aggregated rows.
      UltraUtilities.ApplyStyle2Grid(sender, args);

      if (!(sender is UltraGrid)) return;
      UltraGrid grid = (UltraGrid)sender;

      if (grid.DataSource != null)
      {
        foreach (UltraGridRow row in grid.Rows)
        {
          if ((bool)row.Cells["aggregated"].Value)
          {
            ApplyStyleToCell(row.Cells["c"]);
          }
        }
      }
    }

    #endregion

    protected override void ComputeAggregatedValues()
    {
      // Each aggregated row is reset, then filled by a full scan of the table.
      for (int i = 0; i < this.DataSource.Rows.Count; i++)
      {
        if ((bool)DataSource.Rows[i]["aggregated"])
        {
          // Runs before summing, so totals build on whatever setDefaultValue leaves in "c".
          setDefaultValue(DataSource.Rows[i], "c");

          ComputeAggregatedValue4Row((string)DataSource.Rows[i]["ipcc_code"], DataSource.Rows[i]);
        }
      }
    }

    private void ApplyStyleToCell(UltraGridCell cell)
    {
      cell.Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
      cell.Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
      cell.Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
      cell.Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
    }

    #region Private methods

    /// <summary>
    /// Replaces the whole schema. "category" rejects nulls, and "c" is double so that sum can add
    /// its values.
    /// </summary>
    private void CreateColumns4DataSource()
    {
      if (DataSource == null) return;

      DataSource.Clear();
      DataSource.Columns.Clear();

      DataColumn column = null;
      column = new DataColumn("category", Type.GetType("System.String")); column.Caption = "Categories"; column.AllowDBNull = false; DataSource.Columns.Add(column);
      column = new DataColumn("c", Type.GetType("System.Double")); column.Caption = "C"; DataSource.Columns.Add(column);
      column = new DataColumn("ipcc_code", Type.GetType("System.String")); DataSource.Columns.Add(column);
      column = new DataColumn("ipcc_level", Type.GetType("System.Int32")); DataSource.Columns.Add(column);
      column = new DataColumn("aggregated", Type.GetType("System.Boolean")); DataSource.Columns.Add(column);
    }

    /// <summary>
    /// Only non-aggregated descendants are added, so nested subtotals and the row itself are never
    /// counted. For example, 2A (aggregated) with 2A1 = 4 and 2A2 = 1.5 totals 5.5.
    /// </summary>
    public void ComputeAggregatedValue4Row(string aggIpccCode, DataRow aggRow)
    {
      DataRow addRow;
      for (int i = 0; i < DataSource.Rows.Count; i++)
      {
        addRow = DataSource.Rows[i];
        if (!(bool)addRow["aggregated"] && isChild(aggIpccCode, (string)addRow["ipcc_code"]))
        {
          sum(aggRow, addRow, "c"); // SUMA  
        }
      }
    }

    private void sum(DataRow aggRow, DataRow addRow, string columnName)
    {
      // DBNull and string values are skipped.
      if (addRow[columnName] != System.DBNull.Value
          && !(addRow[columnName] is string))
      {
        // A DBNull total starts at 0. DBNull plus 4 gives 4, and plus 1.5 next gives 5.5.
        aggRow[columnName] = (aggRow[columnName] == System.DBNull.Value ? 0 : Convert.ToDouble(aggRow[columnName]))
                             + Convert.ToDouble(addRow[columnName]);
      }
    }

    private bool isChild(string ipccParentCode, string ipccChildCode)
    {
      // A case-insensitive prefix test over the parent's length. "2a" matches "2A1". A child
      // shorter than the parent does not match.
      return string.Compare(ipccParentCode, 0, ipccChildCode, 0, ipccParentCode.Length, true) == 0;
    }
    #endregion
  }
}
