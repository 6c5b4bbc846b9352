/*
 * Builds and maintains a one-value report table of flared or recovered CH4 by category, shown in
 * an Infragistics grid and exported to an Excel worksheet. InitializeDataSource builds the schema.
 * InitializeLayout and InitializeRow shape the grid, and CreateHeader writes the matching two-row
 * header into the worksheet. ComputeAggregatedValues fills each row flagged as aggregated with the
 * sum of the non-aggregated rows whose ipcc_code starts with its code. The DataTable is shared
 * state: every other member assumes the five columns made by CreateColumns4DataSource exist.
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
    public class BackgroundCrateReportHandler42 : AbstractCrateReportHandler
    {
        #region Properties

        /// <summary>
        /// Header texts come from getText by numeric key on each read. Some add unit suffixes or a
        /// numbered marker such as "(3)" through string.Format.
        /// </summary>
        private string LegendCategories
        {
            get { return getText(481); }
        }

        /// <summary>
        /// Used by both CreateHeader and InitializeLayout, so the worksheet and the grid show the
        /// same combined label, two texts joined by " / ".
        /// </summary>
        private string LegendFlaredShlashRecovered
        {
            get { return string.Format("{0} / {1}", getText(1107), getText(1108)); }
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
        public BackgroundCrateReportHandler42(string reportName, DataTable dataSource, Action loopMethod) 
          : base(3, reportName, loopMethod)
        {
          this.DataSource = dataSource;
        }

        #endregion

        #region AbstractCrateReportHandler overriden methods

      public override string TabText
        {
            get { return getText(1382); }
        }

        public override void InitializeDataSource()
        {
            // A handler built with a null table does nothing here, and no columns are created.
            if (DataSource == null) return;

            CreateColumns4DataSource();
            // Commits the cleared, rebuilt table, so it starts with no pending row changes.
            DataSource.AcceptChanges();
        }
     
        public override void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor)
        {
            WorksheetMergedCellsRegion mcr = null;

            ws.GetCell("A1").Value = getText(91) + ": " + SharedItems.Instance.CurrentInventory.Year;

            // Arguments are first row, first column, last row, last column, zero-based. This
            // region spans A2:A3, so the category label covers both header rows. Row 0 holds the
            // year line written just above.
            mcr = ws.MergedCellsRegions.Add(1, 0, 2, 0);
            UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
            mcr.Value = LegendCategories;

            // B2 and B3 stack the unit line over the flared/recovered label. This mirrors the
            // grp1/grpFlared nesting used in the grid.
            mcr = ws.MergedCellsRegions.Add(1, 1, 1, 1);
            UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
            mcr.Value = "CH4 [Gg]";

            mcr = ws.MergedCellsRegions.Add(2, 1, 2, 1);
            UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
            mcr.Value = LegendFlaredShlashRecovered;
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
          // CreateHeader instead. Every other value gets the grouped two-level header.
          if (initializationType != "export")
          {
            // Grid Row Style
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;
            // The outer groups grp0 and grp1 form the top header row. The inner groups below are
            // attached to them through ParentGroup, which gives two stacked label rows.
            e.Layout.Bands[0].Groups.Add("grp0", "");
            e.Layout.Bands[0].Groups.Add("grp1", "CH4 [Gg]");
            UltraGridGroup grp = null;
            grp = e.Layout.Bands[0].Groups.Add("grpCategories", LegendCategories);
            grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp0"];
            grp = e.Layout.Bands[0].Groups.Add("grpFlared", LegendFlaredShlashRecovered);
            grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
          }

          // Columns
          if (initializationType != "export")
          {
            e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray);
          }
          else
          {
            // The export layout has no group to size the column, so the two explicit 300 values
            // are set on the column itself.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray, 300, 300);
          }
          if (initializationType != "export")
          {
            e.Layout.Bands[0].Columns["flared"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFlared"];
          }
          // Applied in both modes, unlike the group parenting above it.
          UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["flared"], Color.Silver, 70, Infragistics.Win.HAlign.Right);
          
          // hidden columns for information only purposes
          e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true; // hidden column used as info
          // These columns must still exist, because InitializeRow, ApplyStyleToGrid and the
          // aggregation read them by name.
          e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true; // hidden column used as info
          e.Layout.Bands[0].Columns["aggregated"].Hidden = true; // hidden column used as flag
          
          if (initializationType != "export")
          {
            // Adjust column width
            ApplyStyleToGrid(e.Layout.Grid, null);
            // Sets the label heights of the two stacked header rows: 30 for the outer group, 50
            // for the inner one.
            e.Layout.Bands[0].Groups["grp0"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
            e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 50);
          }
        }
   
      public override void InitializeRow(InitializeRowEventArgs e)
        {
            DataRowView drv = (DataRowView)e.Row.ListObject;

            // The unboxing casts need ipcc_level and aggregated to hold an int and a bool. A
            // DBNull in either cell throws here.
            if ((int)e.Row.Cells["ipcc_level"].Value <= 1)
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }

            // Aggregated rows hold computed totals, so their value cell gets the computed-cell
            // style and is made read-only. Other rows are handed to EnableCell.
            if ((bool)e.Row.Cells["aggregated"].Value)
            {
                ApplyStyleToCell(e.Row.Cells["flared"]);
                e.Row.Cells["flared"].Activation = Activation.NoEdit;
            }
            else
            {
                EnableCell(e.Row.Cells["flared"]);
            }
        }

        public override void SaveChanges()
        {
        }

      public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
      {
        columnsCollection["flared"].Format = format;
      }

        #endregion

        #region EventHandler

        public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args)
        {
            // Runs on preference changes and from InitializeLayout. After the shared grid styling,
            // it reapplies the computed-cell colours, because these come from the current
            // settings.
            UltraUtilities.ApplyStyle2Grid(sender, args);

            // Any sender that is not an UltraGrid gets only the shared styling.
            if (!(sender is UltraGrid)) return;
            UltraGrid grid = (UltraGrid)sender;

            if (grid.DataSource != null)
            {
                foreach (UltraGridRow row in grid.Rows)
                {
                    if ((bool)row.Cells["aggregated"].Value)
                    {
                        ApplyStyleToCell(row.Cells["flared"]);
                    }
                }
            }
        }

        #endregion

        protected override void ComputeAggregatedValues()
      {
        // Each aggregated row is reset and then summed on its own. The summing scans the whole
        // table for every aggregated row, so the work grows with rows × aggregated rows.
        for (int i = 0; i < this.DataSource.Rows.Count; i++)
        {
          if ((bool)DataSource.Rows[i]["aggregated"])
          {
            // Runs before summing, so the totals are added onto whatever value setDefaultValue
            // leaves in the cell.
            setDefaultValue(DataSource.Rows[i], "flared");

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
      /// Clearing the rows and then the columns replaces any existing schema. The "category" column
      /// rejects nulls, and "flared" is typed double so that sum can add its values.
      /// </summary>
      private void CreateColumns4DataSource()
      {
        if (DataSource == null) return;

        DataSource.Clear();
        DataSource.Columns.Clear();

        DataColumn column = null;
        column = new DataColumn("category", Type.GetType("System.String")); column.Caption = "Categories"; column.AllowDBNull = false; DataSource.Columns.Add(column);
        column = new DataColumn("flared", Type.GetType("System.Double")); column.Caption = "Flared"; DataSource.Columns.Add(column);
        column = new DataColumn("ipcc_code", Type.GetType("System.String")); DataSource.Columns.Add(column);
        column = new DataColumn("ipcc_level", Type.GetType("System.Int32")); DataSource.Columns.Add(column);
        column = new DataColumn("aggregated", Type.GetType("System.Boolean")); DataSource.Columns.Add(column);
      }

        /// <summary>
        /// Only non-aggregated rows are added. A row never adds itself, and a nested aggregated
        /// subtotal is never counted again inside a wider total. For example, rows 1A (aggregated),
        /// 1A1 = 2.5 and 1A2 = 1.0 give 1A a total of 3.5.
        /// </summary>
        public void ComputeAggregatedValue4Row(string aggIpccCode, DataRow aggRow)
        {
            DataRow addRow;
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                addRow = DataSource.Rows[i];
                if (!(bool)addRow["aggregated"] && isChild(aggIpccCode, (string)addRow["ipcc_code"]))
                {
                    sum(aggRow, addRow, "flared"); // SUMA  
                }
            }
        }

        private void sum(DataRow aggRow, DataRow addRow, string columnName)
        {
              // Empty and string values are skipped, so they leave the total unchanged.
              if (   addRow[columnName] != System.DBNull.Value 
                && !(addRow[columnName] is string))
              {
                // A DBNull total counts as 0. With a total of DBNull, adding 2.5 gives 2.5, and
                // adding 1.0 next gives 3.5.
                aggRow[columnName] = (aggRow[columnName] == System.DBNull.Value ? 0 : Convert.ToDouble(aggRow[columnName]))
                                     + Convert.ToDouble(addRow[columnName]);
              }
        }

        private bool isChild(string ipccParentCode, string ipccChildCode)
        {
            // A case-insensitive prefix test over the parent's length. "1a" matches "1A3". It also
            // matches "1A10" and the parent itself. A child shorter than the parent, such as "1"
            // against "1A", does not match.
            return string.Compare(ipccParentCode, 0, ipccChildCode, 0, ipccParentCode.Length, true) == 0;
        }
        #endregion
    }
}
