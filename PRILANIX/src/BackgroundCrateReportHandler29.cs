/*
 * Builds and drives a report table that shows, for each IPCC category row, activity data
 * (description, quantity, unit) and, for N2O, CO2 and CH4, an emission value and an
 * information-item reduction, both in an UltraGrid and in an Excel export. InitializeDataSource
 * empties the supplied DataTable and defines its columns; no method here adds rows. The grid's
 * layout and row events then nest the visible columns under a tree of header groups, style
 * aggregated rows as computed cells, and enable plain rows while swapping in "not key" values.
 * ComputeAggregatedValues fills each aggregated row by summing its non-aggregated descendants,
 * which it finds by walking the IPCC category tree. CreateHeader writes a multi-level Excel header
 * whose column spans follow the order in which CreateColumns4DataSource adds the columns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Windows.Forms;

using Infragistics.Excel;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using static PRILANIX.Managers;
using PRILANIX.Properties;

namespace PRILANIX
{
    /// <summary>
    /// Fills the datasource of a crate for the Background Tables Sector (BackgroundCrate).
    /// </summary>
    public class BackgroundCrateReportHandler29 : AbstractCrateReportHandler
    {
        #region Strings

        /// <summary>
        /// Label for the category column; CreateHeader and InitializeLayout both use it, as the
        /// merged Excel cell and as a grid group caption.
        /// </summary>
        private string Categories
        {
            get
            {
                return getText(481);
            }
        }


        private string CO2Equivalents 
        {
            get 
            {
                return getText(62) + "(Gg)";
            }
        }
        
        
        private string OHGWithCF
        {
            get
            {
                return getText(482);
            }
        }


        private string OHGWithoutCF
        {
            get
            {
                return getText(483);
            }
        }


        private string MissingValue
        {
            get
            {
                return getText(166);
            }
        }

        private string ActivityData
        {
            get
            {
                return getText(551);
            }
        }

        private string Emissions
        {
            get
            {
                return getText(311);
            }
        }


        /// <summary>
        /// Shared label for the emission column of each of the three gases; the " (1)" suffix is
        /// appended to the Emissions text, so both labels change together.
        /// </summary>
        private string EmissionsWithAddLabel
        {
            get
            {
                return String.Format("{0} (1)", Emissions);
            }
        }


        private string ProdConsQuantity
        {
            get
            {
                return getText(552);
            }
        }

        private string Description
        {
            get
            {
                return String.Format("{0}", getText(542));
            }
        }


        private string Quantity
        {
            get
            {
                return getText(553);
            }
        }


        private string Unit
        {
            get
            {
                return String.Format("{0}", getText(543));
            }
        }


        /// <summary>
        /// Label for each gas's reduction column, with a " (2)" suffix appended to the looked-up
        /// text.
        /// </summary>
        private string InfItemReduction
        {
            get
            {
                return String.Format("{0} (2)", getText(555));
            }
        }
        
        #endregion Strings

        #region Public Interface

        /// <summary>
        /// Only stores the table; its columns are built later by InitializeDataSource, and
        /// reportName and loopMethod are passed to the base constructor along with the literal 4.
        /// </summary>
        public BackgroundCrateReportHandler29(string reportName, DataTable dataSource, Action loopMethod)
            : base(4, reportName, loopMethod)
        {
            DataSource = dataSource;
        }


        /// <summary>
        /// One handler class serves two tab keys, each with its own caption; any other TabKey
        /// yields "?".
        /// </summary>
        public override string TabText
        {
            get
            {
                switch (TabKey)
                {
                    case "backReport29":
                        {
                            return getText(1376);
                        }
                    case "backReport210":
                        {
                            return getText(1379);
                        }

                }
                return "?";
            }
        }



        public override void InitializeDataSource()
        {
            // A null table makes initialization a no-op rather than an exception.
            if (DataSource == null) { return; }
            CreateColumns4DataSource();
            // Accepting changes after the rebuild leaves the empty table with no pending
            // modifications.
            DataSource.AcceptChanges();
        }


        public override void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor)
        {
            WorksheetMergedCellsRegion region = null;
            WorksheetCell cell = null;
            // A1 holds the inventory year, so the header occupies sheet rows 2 to 4 (zero-based
            // rows 1 to 3) and data has to start below it.
            ws.GetCell("A1").Value = getText(91) + ": " + SharedItems.Instance.CurrentInventory.Year;
            // The Add arguments are first row, first column, last row, last column, zero-based;
            // this spans A2:A4, so the category label covers all three header rows.
            region = ws.MergedCellsRegions.Add(1, 0, 3, 0);
            UltraUtilities.SetCellFormat(region.CellFormat, headerBackColor, headerForeColor);
            region.Value = Categories;
            region = ws.MergedCellsRegions.Add(1, 1, 1, 3);
            UltraUtilities.SetCellFormat(region.CellFormat, headerBackColor, headerForeColor);
            region.Value = ActivityData;
            // E2:J2 covers the six value columns, two per gas.
            region = ws.MergedCellsRegions.Add(1, 4, 1, 9);
            UltraUtilities.SetCellFormat(region.CellFormat, headerBackColor, headerForeColor);
            region.Value = Emissions;
            region = ws.MergedCellsRegions.Add(2, 1, 2, 3);
            UltraUtilities.SetCellFormat(region.CellFormat, headerBackColor, headerForeColor);
            region.Value = ProdConsQuantity;
            // The gas blocks run N2O (E:F), CO2 (G:H) and CH4 (I:J), which matches the column
            // order N2O, CO2, CH4 in CreateColumns4DataSource; changing one order without the
            // other puts values under the wrong gas.
            region = ws.MergedCellsRegions.Add(2, 4, 2, 5);
            UltraUtilities.SetCellFormat(region.CellFormat, headerBackColor, headerForeColor);
            region.Value = "N2O (Gg)";
            region = ws.MergedCellsRegions.Add(2, 6, 2, 7);
            UltraUtilities.SetCellFormat(region.CellFormat, headerBackColor, headerForeColor);
            region.Value = "CO2 (Gg)";
            region = ws.MergedCellsRegions.Add(2, 8, 2, 9);
            UltraUtilities.SetCellFormat(region.CellFormat, headerBackColor, headerForeColor);
            region.Value = "CH4 (Gg)";

            // The fourth row labels each leaf column B to J; every gas block repeats the same
            // emission and reduction pair.
            cell = ws.GetCell("B4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = Description;
            cell = ws.GetCell("C4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = Quantity;
            cell = ws.GetCell("D4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = Unit;
            cell = ws.GetCell("E4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = EmissionsWithAddLabel;
            cell = ws.GetCell("F4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = InfItemReduction;
            cell = ws.GetCell("G4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = EmissionsWithAddLabel;
            cell = ws.GetCell("H4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = InfItemReduction;
            cell = ws.GetCell("I4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = EmissionsWithAddLabel;
            cell = ws.GetCell("J4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = InfItemReduction;
        }


        public override void InitializeLayout(InitializeLayoutEventArgs e, string initializationType)
        {
            //sub screen layout
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;

            // Any initializationType other than the exact string "export" is treated as the
            // on-screen grid.
            bool isNonExport = (initializationType != "export");

            if (isNonExport)
            {
                // Group headers are built only for the screen, in column-layout mode, where the
                // plain column headers are hidden and the groups act as the multi-level header;
                // the export path keeps flat column headers.
                e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.ColumnLayout;

                e.Layout.Bands[0].ColHeadersVisible = false;

                // Top level: grp0 over categories, grp1 over activity data, grp2 over emissions.
                // Later groups look their parents up by these keys, so a parent must be added
                // before its children.
                e.Layout.Bands[0].Groups.Add("grp0", "");
                e.Layout.Bands[0].Groups.Add("grp1", ActivityData);
                e.Layout.Bands[0].Groups.Add("grp2", Emissions);

                UltraGridGroup group = null;

                group = e.Layout.Bands[0].Groups.Add("grpCategories", Categories);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp0"];

                group = e.Layout.Bands[0].Groups.Add("grpProdConsQuantity", ProdConsQuantity);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                // The gas groups are added N2O, CO2, CH4, in the same order as the Excel header
                // and the table columns.
                group = e.Layout.Bands[0].Groups.Add("grpN2O", "N2O (Gg)");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
                group = e.Layout.Bands[0].Groups.Add("grpCO2", "CO2 (Gg)");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];

                group = e.Layout.Bands[0].Groups.Add("grpCH4", "CH4 (Gg)");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
                
                // grpNone is an untitled leaf under grpCategories that holds the category column;
                // the label heights set at the end of this method depend on it.
                group = e.Layout.Bands[0].Groups.Add("grpNone", "");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];
                
                group = e.Layout.Bands[0].Groups.Add("grpDescription", Description);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpProdConsQuantity"];
                group = e.Layout.Bands[0].Groups.Add("grpQuantity", Quantity);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpProdConsQuantity"];
                group = e.Layout.Bands[0].Groups.Add("grpUnit", Unit);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpProdConsQuantity"];
                // Each gas group gets two leaf groups, emissions and reduction, and each hosts
                // exactly one data column further down.
                group = e.Layout.Bands[0].Groups.Add("grpEmCO2", EmissionsWithAddLabel);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO2"];
                group = e.Layout.Bands[0].Groups.Add("grpReductionCO2", InfItemReduction);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO2"];

                group = e.Layout.Bands[0].Groups.Add("grpEmCH4", EmissionsWithAddLabel);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCH4"];
                group = e.Layout.Bands[0].Groups.Add("grpReductionCH4", InfItemReduction);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCH4"];
                
                group = e.Layout.Bands[0].Groups.Add("grpEmN2O", EmissionsWithAddLabel);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpN2O"];
                group = e.Layout.Bands[0].Groups.Add("grpReductionN2O", InfItemReduction);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpN2O"];
            }

            if (isNonExport)
            {
                // In screen mode every visible column is attached to its leaf group; in export
                // mode only formatting is applied, so the column keys used here must exist in the
                // table.
                e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpNone"];
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray);
            }
            else
            {
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray, 300, 300);
            }

            if (isNonExport)
            {
                e.Layout.Bands[0].Columns["description"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDescription"];
                // Screen and export pass different numeric size arguments for the description
                // column; the ellipsis trimming set below applies in both modes.
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["description"], Color.Silver, 10, 200);
            }
            else
            {
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["description"], Color.Silver, 200, 200);
            }

            e.Layout.Bands[0].Columns["description"].CellAppearance.TextTrimming = TextTrimming.EllipsisWord;


            if (isNonExport)
            {
                e.Layout.Bands[0].Columns["quantity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpQuantity"];
            }
            // Quantity and the six value columns share width 70 and right alignment; unit is
            // centred and takes an extra size argument.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["quantity"], Color.Silver, 70, HAlign.Right);

            if (isNonExport)
            {
                e.Layout.Bands[0].Columns["unit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpUnit"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["unit"], Color.Silver, 40, 60, HAlign.Center);

            if (isNonExport)
            {
                e.Layout.Bands[0].Columns["em_co2"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmCO2"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_co2"], Color.Silver, 70, HAlign.Right);

            if (isNonExport)
            {
                e.Layout.Bands[0].Columns["inf_item_co2"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpReductionCO2"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["inf_item_co2"], Color.Silver, 70, HAlign.Right);
           
            if (isNonExport)
            {
                e.Layout.Bands[0].Columns["em_ch4"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmCH4"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_ch4"], Color.Silver, 70, HAlign.Right);

            if (isNonExport)
            {
                e.Layout.Bands[0].Columns["inf_item_ch4"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpReductionCH4"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["inf_item_ch4"], Color.Silver, 70, HAlign.Right);
         
            if (isNonExport)
            {
                e.Layout.Bands[0].Columns["em_n2o"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmN2O"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_n2o"], Color.Silver, 70, HAlign.Right);

            if (isNonExport)
            {
                e.Layout.Bands[0].Columns["inf_item_n2o"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpReductionN2O"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["inf_item_n2o"], Color.Silver, 70, HAlign.Right);

            // The tree key, level, aggregation flag and the six "not key" text columns remain in
            // the table for the row logic but are never shown.
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk_co2"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk_ch4"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk_n2o"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk_co2"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk_ch4"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk_n2o"].Hidden = true;

            if (isNonExport)
            {
                // Styling is applied here with null preference arguments, so the aggregated-row
                // colouring in ApplyStyleToGrid also runs on the first layout.
                ApplyStyleToGrid(e.Layout.Grid, null);
                // The fixed label heights (30, 30, 60) line the untitled category stack up with
                // the three header levels on the emissions side: grp0 plus grpCategories plus
                // grpNone come to 120 in total.
                e.Layout.Bands[0].Groups["grp0"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
                e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
                e.Layout.Bands[0].Groups["grpNone"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);
            }
        }


        public override void InitializeRow(InitializeRowEventArgs e)
        {
            // The underlying DataRow is needed because the "not key" values are written back to
            // the table, not just to the grid cell.
            DataRowView dataSourceRow = (DataRowView)e.Row.ListObject;
            
            // Rows at IPCC level 0 or 1 get a bold category; the cast assumes ipcc_level holds an
            // int.
            if ((int)e.Row.Cells["ipcc_level"].Value <= 1)
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }          

            Boolean aggregated = (Boolean)e.Row.Cells["aggregated"].Value;
            // Aggregated rows get the computed-cell colours on every editable column, and their
            // cells are still set to AllowEdit.
            if (aggregated) 
            {
                ApplyStyleToCell(e.Row.Cells["description"]);
                e.Row.Cells["description"].Activation = Activation.AllowEdit;
                ApplyStyleToCell(e.Row.Cells["quantity"]);
                e.Row.Cells["quantity"].Activation = Activation.AllowEdit;
                ApplyStyleToCell(e.Row.Cells["unit"]);
                e.Row.Cells["unit"].Activation = Activation.AllowEdit;
                ApplyStyleToCell(e.Row.Cells["em_co2"]);
                e.Row.Cells["em_co2"].Activation = Activation.AllowEdit;
                ApplyStyleToCell(e.Row.Cells["inf_item_co2"]);
                e.Row.Cells["inf_item_co2"].Activation = Activation.AllowEdit;
                ApplyStyleToCell(e.Row.Cells["em_ch4"]);
                e.Row.Cells["em_ch4"].Activation = Activation.AllowEdit;
                ApplyStyleToCell(e.Row.Cells["inf_item_ch4"]);
                e.Row.Cells["inf_item_ch4"].Activation = Activation.AllowEdit;
                ApplyStyleToCell(e.Row.Cells["em_n2o"]);
                e.Row.Cells["em_n2o"].Activation = Activation.AllowEdit;
                ApplyStyleToCell(e.Row.Cells["inf_item_n2o"]);
                e.Row.Cells["inf_item_n2o"].Activation = Activation.AllowEdit;
            }
            else
            {
                // Plain rows go through EnableCell on each input column instead of the computed
                // styling.
                EnableCell(e.Row.Cells["description"]);
                EnableCell(e.Row.Cells["quantity"]);
                EnableCell(e.Row.Cells["unit"]);
                EnableCell(e.Row.Cells["em_co2"]);
                EnableCell(e.Row.Cells["inf_item_co2"]);
                EnableCell(e.Row.Cells["em_ch4"]);
                EnableCell(e.Row.Cells["inf_item_ch4"]);
                EnableCell(e.Row.Cells["em_n2o"]);
                EnableCell(e.Row.Cells["inf_item_n2o"]);

                // managementh of "not key" categories 
                dataSourceRow.Row["em_co2"] = ApplyNKToolTip(e.Row, "em_co2", "e_nk_co2") ?? dataSourceRow.Row["em_co2"];
                dataSourceRow.Row["em_ch4"] = ApplyNKToolTip(e.Row, "em_ch4", "e_nk_ch4") ?? dataSourceRow.Row["em_ch4"];
                dataSourceRow.Row["em_n2o"] = ApplyNKToolTip(e.Row, "em_n2o", "e_nk_n2o") ?? dataSourceRow.Row["em_n2o"];
            }

            // Quantity is an Object column, so it can hold text instead of a number; a text value
            // is shown red on light gray.
            if (e.Row.Cells["quantity"].Value is String)
            {
                e.Row.Cells["quantity"].Appearance.ForeColor = Color.Red;
                e.Row.Cells["quantity"].Appearance.BackColor = Color.LightGray;
            }
        }

        /// <summary>
        /// Rows are processed in table order, and each aggregated row goes through setDefaultValue
        /// on all six value columns before its children are summed in, so the total starts from
        /// whatever that leaves. Quantity is never aggregated.
        /// </summary>
        protected override void ComputeAggregatedValues()
        {
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                if ((Boolean)DataSource.Rows[i]["aggregated"])
                {
                    setDefaultValue(DataSource.Rows[i], "em_co2");
                    setDefaultValue(DataSource.Rows[i], "inf_item_co2");
                    setDefaultValue(DataSource.Rows[i], "em_ch4");
                    setDefaultValue(DataSource.Rows[i], "inf_item_ch4");
                    setDefaultValue(DataSource.Rows[i], "em_n2o");
                    setDefaultValue(DataSource.Rows[i], "inf_item_n2o");
                    // The row's own ipcc_code is the root whose descendants are summed; the cast
                    // assumes ipcc_code is a non-null string.
                    ComputeAggregatedValue4Row((String)DataSource.Rows[i]["ipcc_code"], DataSource.Rows[i]);
                }
            }
        }

        public override void SaveChanges()
        {
        }


        /// <summary>
        /// The numeric format applies to quantity and the six value columns only; category,
        /// description and unit keep their default display.
        /// </summary>
        public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
        {
            columnsCollection["quantity"].Format = format;
            columnsCollection["em_co2"].Format = format;
            columnsCollection["inf_item_co2"].Format = format;
            columnsCollection["em_ch4"].Format = format;
            columnsCollection["inf_item_ch4"].Format = format;
            columnsCollection["em_n2o"].Format = format;
            columnsCollection["inf_item_n2o"].Format = format;
        }


        /// <param name="sender">
        /// UltraGrid
        /// </param>
        /// <param name="args">
        /// AppPreferencesChangedEventArgs
        /// </param>
        public override void ApplyStyleToGrid(Object sender, AppPreferencesChangedEventArgs args)
        {
            // call the standard grid formatting method
            UltraUtilities.ApplyStyle2Grid(sender, args);
            
            // Non-grid senders get only the standard styling; the cast below needs an UltraGrid.
            if (!(sender is UltraGrid)) { return; }
            UltraGrid grid = (UltraGrid)sender;
            
            // data row colors
            if (grid.DataSource != null)
            {
                // Only the top-level rows collection is walked, and only rows flagged aggregated
                // are recoloured, the same as in InitializeRow.
                foreach (UltraGridRow myGridRow in grid.Rows)
                {
                    if ((Boolean)myGridRow.Cells["aggregated"].Value)
                    {
                        ApplyStyleToCell(myGridRow.Cells["description"]);

                        ApplyStyleToCell(myGridRow.Cells["quantity"]);

                        ApplyStyleToCell(myGridRow.Cells["unit"]);

                        ApplyStyleToCell(myGridRow.Cells["em_co2"]);

                        ApplyStyleToCell(myGridRow.Cells["inf_item_co2"]);
                        ApplyStyleToCell(myGridRow.Cells["em_ch4"]);
                        ApplyStyleToCell(myGridRow.Cells["inf_item_ch4"]);
                        ApplyStyleToCell(myGridRow.Cells["em_n2o"]);
                        ApplyStyleToCell(myGridRow.Cells["inf_item_n2o"]);
                    }
                }
            }
        }

        /// <summary>
        /// All colours and the gradient come from application settings, so aggregated cells follow
        /// later preference changes when ApplyStyleToGrid runs again.
        /// </summary>
        private void ApplyStyleToCell(UltraGridCell cell)
        {
            cell.Appearance.ForeColor = Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = Settings.Default.GridComputedCellGradientStyle;
        }
        #endregion Public Interface

        #region Private Methods

        private void CreateColumns4DataSource()
        {
            if (DataSource == null) { return; }

            // Rows are cleared before the column collection is reset, so every call starts from an
            // empty schema.
            DataSource.Clear();
            DataSource.Columns.Clear();
            DataColumn column = null;
            
            // The order of Add calls sets the flat column order, A to J in the Excel header:
            // category, description, quantity, unit, then the emission/reduction pairs for N2O,
            // CO2 and CH4.
            column = new DataColumn("category", System.Type.GetType("System.String"));
            column.Caption = "Categories";
            column.AllowDBNull = false;
            DataSource.Columns.Add(column);

            column = new DataColumn("description", System.Type.GetType("System.String"));
            column.Caption = "Description";
            DataSource.Columns.Add(column);            
    
            // Quantity and the em_* columns are typed Object so they can hold either numbers or
            // text; sum and InitializeRow both check for strings. The inf_item_* columns are
            // Double.
            column = new DataColumn("quantity", System.Type.GetType("System.Object"));
            column.Caption = "Quantity";
            DataSource.Columns.Add(column);
      
            column = new DataColumn("unit", System.Type.GetType("System.String"));
            column.Caption = "Unit";
            DataSource.Columns.Add(column);
      
            column = new DataColumn("em_n2o", System.Type.GetType("System.Object"));
            column.Caption = "Emissions";
            DataSource.Columns.Add(column);          
      
            column = new DataColumn("inf_item_n2o", System.Type.GetType("System.Double"));
            column.Caption = "Information Item Reduction";
            DataSource.Columns.Add(column);
        
            column = new DataColumn("em_co2", System.Type.GetType("System.Object"));
            column.Caption = "Emissions";
            DataSource.Columns.Add(column);
 
            column = new DataColumn("inf_item_co2", System.Type.GetType("System.Double"));
            column.Caption = "Information Item Reduction";
            DataSource.Columns.Add(column);
     
            column = new DataColumn("em_ch4", System.Type.GetType("System.Object"));
            column.Caption = "Emissions";
            DataSource.Columns.Add(column);
 
            column = new DataColumn("inf_item_ch4", System.Type.GetType("System.Double"));
            column.Caption = "Information Item Reduction";
            DataSource.Columns.Add(column);

            // 'not key' category management
            column = new DataColumn("e_nk_co2", System.Type.GetType("System.String"));
            DataSource.Columns.Add(column);
            column = new DataColumn("e_nk_ch4", System.Type.GetType("System.String"));
            DataSource.Columns.Add(column);
            column = new DataColumn("e_nk_n2o", System.Type.GetType("System.String"));
            DataSource.Columns.Add(column);
            column = new DataColumn("a_nk_co2", System.Type.GetType("System.String"));
            DataSource.Columns.Add(column);
            column = new DataColumn("a_nk_ch4", System.Type.GetType("System.String"));
            DataSource.Columns.Add(column);
            column = new DataColumn("a_nk_n2o", System.Type.GetType("System.String"));
            DataSource.Columns.Add(column);

            column = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
            DataSource.Columns.Add(column);          
      
            column = new DataColumn("ipcc_level", System.Type.GetType("System.Int32"));
            DataSource.Columns.Add(column);

            // The aggregated flag is read with a direct Boolean cast in several places, so every
            // row needs a value here.
            column = new DataColumn("aggregated", System.Type.GetType("System.Boolean"));
            DataSource.Columns.Add(column);
        }


        /// <summary>
        /// Scans every table row for each aggregated row and adds the six value columns of each
        /// non-aggregated descendant. Aggregated rows are never used as sources, so nested totals
        /// are not counted twice. Each candidate row costs an isChild tree walk.
        /// </summary>
        public void ComputeAggregatedValue4Row(String aggIpccCode, DataRow aggRow)
        {
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                DataRow currentRow = DataSource.Rows[i];
                if (!(Boolean)currentRow["aggregated"] && isChild(aggIpccCode, (String)currentRow["ipcc_code"]))
                {
                    sum(aggRow, currentRow, "em_co2");
                    sum(aggRow, currentRow, "inf_item_co2");
                    sum(aggRow, currentRow, "em_ch4");
                    sum(aggRow, currentRow, "inf_item_ch4");
                    sum(aggRow, currentRow, "em_n2o");
                    sum(aggRow, currentRow, "inf_item_n2o");
                }
            }
        }


        /// <summary>
        /// Null and text values in the source are skipped, and a null target counts as 0. For
        /// example, with a null target and sources 1.5, "NE" and 2.0, the target ends as 3.5.
        /// </summary>
        private void sum(DataRow aggRow, DataRow addRow, String columnName)
        {
            if (addRow[columnName] != DBNull.Value && !(addRow[columnName] is String))
            {
                aggRow[columnName] = (aggRow[columnName] == DBNull.Value ? 0D : Convert.ToDouble(aggRow[columnName])) + Convert.ToDouble(addRow[columnName]);
            }
        }

        /// <summary>
        /// Looks up the categories returned for the parent code under "TreeIndex" and checks
        /// whether the child code matches one of them exactly or lies somewhere below one of them.
        /// Contains is a substring test used to choose the branch to descend: with parent "1.A" and
        /// child "1.A.1.b", the candidate "1.A.1" is contained but not equal, so the search
        /// recurses with "1.A.1" as the parent.
        /// </summary>
        private Boolean isChild(String ipccParentCode, String ipccChildCode)
        {
            IList children = new List<IpccCategory>(MngIpccCategory.GetItems("TreeIndex", ipccParentCode));

            foreach (IpccCategory candidate in children)
            {
                if (ipccChildCode.Contains(candidate.IpccCode))
                {
                    if (ipccChildCode.Equals(candidate.IpccCode))
                    {
                        return true;
                    }
                    else
                    {
                        if (isChild(candidate.IpccCode, ipccChildCode))
                        {
                            return true;
                        }
                    }

                }
            }
            // Returns false when no candidate matches, including when the parent has no children.
            return false;         
        }

        #endregion Private Methods
    }
}
