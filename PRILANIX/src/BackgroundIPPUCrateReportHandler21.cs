/*
 * Builds and formats a report table with one category column, activity data (description,
 * quantity, unit) and CO2, CH4 and N2O emission and information-item columns, for both an
 * on-screen grid and an Excel export. InitializeDataSource rebuilds the DataTable schema.
 * InitializeLayout nests the grid columns under three levels of group headers, or skips the
 * grouping when the initialization type is "export". CreateHeader writes a matching four-row
 * header into a worksheet. InitializeRow locks and colors aggregated rows. ComputeAggregatedValues
 * fills each aggregated row with the sums of the non-aggregated rows found under its category code
 * through a recursive walk of the category tree.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabControl;
using System.Data;
using System.Drawing;
using Infragistics.Win.UltraWinTree;
using System.Timers;
using System.Diagnostics;
using Infragistics.Win;
using System.ComponentModel;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using global::Infragistics.UltraChart.Core;
using global::Infragistics.UltraChart.Core.Primitives;
using global::Infragistics.UltraChart.Core.Layers;
using global::Infragistics.UltraChart.Data;
using global::Infragistics.UltraChart.Data.Popups;
using global::Infragistics.UltraChart.Data.Primitives;
using global::Infragistics.UltraChart.Data.Processing;
using global::Infragistics.UltraChart.Resources;
using global::Infragistics.UltraChart.Shared.Events;
using global::Infragistics.UltraChart.Shared.Primitives;
using global::Infragistics.UltraChart.Shared.Styles;
using global::Infragistics.UltraChart.Version;
using Infragistics.Excel;

namespace PRILANIX
{
    /// <summary>
    /// Report handler that passes 4 and the report name and loop callback to the base constructor
    /// unchanged, and works only on the shared DataSource table.
    /// </summary>
    public class BackgroundIPPUCrateReportHandler21 : AbstractCrateReportHandler
    {
        #region Constructor

        // Original field headers
        #region
        private string Categories { get { return getText(481); } }
        /// <summary>
        /// Header texts are resolved through getText on every read rather than cached, so they
        /// follow whatever that lookup returns at the time of the call; this one appends "(Gg)"
        /// with no space.
        /// </summary>
        private string CO2Equivalents { get { return getText(62)+"(Gg)"; } }
        private string OHGWithCF { get { return getText(482); } }
        private string OHGWithoutCF { get { return getText(483); } }
        private string MissingValue { get { return getText(166); } }
        #endregion

        #region New field headers
        private string ActivityData { get { return getText(551); } }
        private string Emissions { get { return getText(311); } }
        /// <summary>
        /// If getText(311) returns X, this yields "X (3)"; the same label heads all three gas
        /// emission columns in both the grid and the sheet.
        /// </summary>
        private string EmissionsWithAddLabel { get { return String.Format("{0} (3)", Emissions); } }
        private string ProdConsQuantity { get { return getText(552); } }
        private string Description
        { get { return String.Format("{0} (1)", getText(542)); } }
        private string Quantity { get { return getText(553); } }
        private string Unit
        { get { return String.Format("{0} (2)", getText(543)); } }
        private string InfItemCaptAndStor { get { return String.Format("{0} (4)", getText(554)); } }
        private string InfItemReduction { get { return String.Format("{0} (6)", getText(555)); } }
        /// <summary>
        /// The two texts go on separate lines with "(5)" glued to the end of the second: for texts
        /// P and Q the result is "P", a line break, then "Q(5)".
        /// </summary>
        private string OtherReduction { get { return String.Format("{1}{0}{2}(5)",
            System.Environment.NewLine, getText(556), getText(557)); } }
        #endregion

        /// <summary>
        /// The table is stored as given; a null table makes InitializeDataSource and
        /// CreateColumns4DataSource return early, but ComputeAggregatedValues does not check for
        /// it.
        /// </summary>
        public BackgroundIPPUCrateReportHandler21(string reportName, System.Data.DataTable dataSource, Action loopMethod)
            : base(4, reportName, loopMethod)
        {
            DataSource = dataSource;
        }

        #endregion

        #region Overrides

        public override string TabText
        {
            get { return getText(1371); }
        }
        

        /// <summary>
        /// Rebuilding the columns also clears every existing row, so this must run before any data
        /// is loaded into DataSource, not after.
        /// </summary>
        public override void InitializeDataSource()
        {
            if (DataSource == null)
                return;

            CreateColumns4DataSource();

            // Accepting changes leaves the freshly emptied table with no pending row states.
            DataSource.AcceptChanges();
        }

        /// <summary>
        /// Writes a header of four sheet rows: row 1 holds the inventory year in A1, and rows 2 to
        /// 4 hold merged group titles and leaf labels for columns A to K, one per visible data
        /// column in the order CreateColumns4DataSource adds them.
        /// </summary>
        public override void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor)
        {
            WorksheetMergedCellsRegion aMergedCellRegion;
            WorksheetCell cell;

            // Establishment Year
            ws.GetCell("A1").Value = getText(91) + ": " + SharedItems.Instance.CurrentInventory.Year;

            // Category
            aMergedCellRegion = ws.MergedCellsRegions.Add(1, 0, 3, 0);
            // MergedCellsRegions.Add takes zero-based first row, first column, last row and last
            // column, so the region just added is A2:A4, letting the category title span all three
            // header rows.
            UltraUtilities.SetCellFormat(aMergedCellRegion.CellFormat, headerBackColor, headerForeColor);
            aMergedCellRegion.Value = Categories;

            // Activity Data
            aMergedCellRegion = ws.MergedCellsRegions.Add(1, 1, 1, 3);
            // The region (1,1,1,3) is B2:D2, covering the description, quantity and unit columns.
            UltraUtilities.SetCellFormat(aMergedCellRegion.CellFormat, headerBackColor, headerForeColor);
            aMergedCellRegion.Value = ActivityData;

            // Emissions
            aMergedCellRegion = ws.MergedCellsRegions.Add(1, 4, 1, 10);
            // E2:K2 spans seven columns: three under CO2 (E to G), two under CH4 (H, I) and two
            // under N2O (J, K).
            UltraUtilities.SetCellFormat(aMergedCellRegion.CellFormat, headerBackColor, headerForeColor);
            aMergedCellRegion.Value = Emissions;

            // ProdConsQuantity
            aMergedCellRegion = ws.MergedCellsRegions.Add(2, 1, 2, 3);
            // B3:D3 sits under the activity data title and above the three leaf labels in row 4.
            UltraUtilities.SetCellFormat(aMergedCellRegion.CellFormat, headerBackColor, headerForeColor);
            aMergedCellRegion.Value = ProdConsQuantity;

            // CO2
            aMergedCellRegion = ws.MergedCellsRegions.Add(2, 4, 2, 6);
            // CO2 gets three columns because it alone has the extra other-reduction column beside
            // its emission and information item.
            UltraUtilities.SetCellFormat(aMergedCellRegion.CellFormat, headerBackColor, headerForeColor);
            aMergedCellRegion.Value = "CO2 (Gg)";

            // CH4
            aMergedCellRegion = ws.MergedCellsRegions.Add(2, 7, 2, 8);
            // H3:I3 covers the CH4 emission and its reduction information item.
            UltraUtilities.SetCellFormat(aMergedCellRegion.CellFormat, headerBackColor, headerForeColor);
            aMergedCellRegion.Value = "CH4 (Gg)";

            // N2O
            aMergedCellRegion = ws.MergedCellsRegions.Add(2, 9, 2, 10);
            // J3:K3 covers the N2O emission and its reduction information item.
            UltraUtilities.SetCellFormat(aMergedCellRegion.CellFormat, headerBackColor, headerForeColor);
            aMergedCellRegion.Value = "N2O (Gg)";




          

            // Description
            cell = ws.GetCell("B4");
            // Row 4 leaf labels are set one cell at a time; the letters must keep matching the
            // column order in CreateColumns4DataSource or labels will sit over the wrong data.
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = Description;

            // Quantity
            cell = ws.GetCell("C4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = Quantity;

            // Unit
            cell = ws.GetCell("D4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = Unit;

            // Emissions CO2
            cell = ws.GetCell("E4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            // The same emission label is written again in H4 and J4, so each gas block reads the
            // same way.
            cell.Value = EmissionsWithAddLabel;

            // Information items
            // Captured and Stored;
            cell = ws.GetCell("F4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = InfItemCaptAndStor;

            // Other reduction
            cell = ws.GetCell("G4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = OtherReduction;

            // Emissions CH4
            cell = ws.GetCell("H4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = EmissionsWithAddLabel;

            // Information items
            // Reduction
            cell = ws.GetCell("I4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            // The reduction label is reused for both CH4 (I4) and N2O (K4).
            cell.Value = InfItemReduction;

            // Emissions N2O
            cell = ws.GetCell("J4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = EmissionsWithAddLabel;

            // Information items
            // Reduction
            cell = ws.GetCell("K4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = InfItemReduction;
        }

        /// <summary>
        /// Shared settings (no adding or deleting rows, auto-fixed row height, wrapped headers,
        /// fill sizing) apply in both modes; group headers, parent links and label heights apply
        /// only when initializationType is not "export", while column formats and hidden helper
        /// columns apply in both.
        /// </summary>
        public override void InitializeLayout(InitializeLayoutEventArgs e, string initializationType)
        {
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.Fill;
            e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;

            // Builds a three-level header tree: top groups grp0, grp1 and grp2, a middle level
            // under them, and leaf groups that each hold one column. Every parent group must be
            // added before a child looks it up by key, so the order of these Add calls matters.
            if (initializationType != "export")
            {
                e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

                // Column headers are hidden because the leaf groups carry the labels; showing both
                // would print each caption twice.
                e.Layout.Bands[0].ColHeadersVisible = false;

                // grp0 has an empty caption so the Categories title appears one level lower,
                // beside the other middle-level titles.
                e.Layout.Bands[0].Groups.Add("grp0","");
                e.Layout.Bands[0].Groups.Add("grp1", ActivityData);
                e.Layout.Bands[0].Groups.Add("grp2", Emissions);



                UltraGridGroup newGroup;

                
                newGroup = e.Layout.Bands[0].Groups.Add("grpCategories", Categories);
                // Each middle-level group is attached by key to one of the three top-level groups
                // created just above.
                newGroup.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp0"];


                newGroup = e.Layout.Bands[0].Groups.Add("grpProdConsQuantity", ProdConsQuantity);
                newGroup.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];


                newGroup = e.Layout.Bands[0].Groups.Add("grpCO2", "CO2 (Gg)");
                newGroup.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];

                newGroup = e.Layout.Bands[0].Groups.Add("grpCH4", "CH4 (Gg)");
                newGroup.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];

                newGroup = e.Layout.Bands[0].Groups.Add("grpN2O", "N2O (Gg)");
                newGroup.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];






                // Empty Group for Category
                newGroup = e.Layout.Bands[0].Groups.Add("grpNone", "");
                // grpNone gives the category column a third header level, so every column stack
                // has the same depth of three groups: for example, category sits under grpNone,
                // grpCategories and grp0, just as em_co2 sits under grpEmCO2, grpCO2 and grp2.
                newGroup.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];

                /// Desc
                newGroup = e.Layout.Bands[0].Groups.Add("grpDescription", Description);
                // Description, quantity and unit each get their own leaf group under the
                // production/consumption title.
                newGroup.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpProdConsQuantity"];

                // Quantity
                newGroup = e.Layout.Bands[0].Groups.Add("grpQuantity", Quantity);
                newGroup.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpProdConsQuantity"];

                // Unit
                newGroup = e.Layout.Bands[0].Groups.Add("grpUnit", Unit);
                newGroup.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpProdConsQuantity"];

                //// Emissions => CO2
                newGroup = e.Layout.Bands[0].Groups.Add("grpEmCO2", EmissionsWithAddLabel);
                // The CO2 block has three leaves (emission, captured-and-stored, other reduction),
                // matching columns E to G of the sheet header.
                newGroup.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO2"];

                ///InfItemCaptAndStor
                newGroup = e.Layout.Bands[0].Groups.Add("grpInfItemCO2", InfItemCaptAndStor);
                newGroup.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO2"];
                
                // OtherReduction CO2
                newGroup = e.Layout.Bands[0].Groups.Add("grpReductionCO2", OtherReduction);
                newGroup.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO2"];

                //// Emissions => CH4
                newGroup = e.Layout.Bands[0].Groups.Add("grpEmCH4", EmissionsWithAddLabel);
                newGroup.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCH4"];

                ///InfItemReduction CH4
                newGroup = e.Layout.Bands[0].Groups.Add("grpReductionCH4", InfItemReduction);
                newGroup.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCH4"];

                // Emissions => N2O
                newGroup = e.Layout.Bands[0].Groups.Add("grpEmN2O", EmissionsWithAddLabel);
                newGroup.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpN2O"];

                ///InfItemReduction N2O
                newGroup = e.Layout.Bands[0].Groups.Add("grpReductionN2O", InfItemReduction);
                newGroup.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpN2O"];
            }

            
         
            
            if (initializationType != "export")
            {
                // Category
                e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpNone"];
                // In grid mode the category column is placed in the empty grpNone leaf; in export
                // mode no groups exist, so the formatting call uses different sizing arguments
                // instead.
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray);
            }
            else
            {
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray, 300, 300);
            }

            

            if (initializationType != "export")
            {
                // Description
                e.Layout.Bands[0].Columns["description"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDescription"];
                // Grid and export pass different first sizing arguments (10 versus 200) for the
                // description column; the trimming set after this block applies to both.
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["description"], Color.Silver, 10, 200);
            }
            else
            {
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["description"], Color.Silver, 200, 200);
          
            }
            // Long descriptions are cut at a word boundary with an ellipsis in either mode.
            e.Layout.Bands[0].Columns["description"].CellAppearance.TextTrimming = Infragistics.Win.TextTrimming.EllipsisWithWord;


            if (initializationType != "export")
            {
                // quantity
                e.Layout.Bands[0].Columns["quantity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpQuantity"];
                
            }


            // Each numeric column is formatted the same way in both modes; only the parent-group
            // link is limited to the grid.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["quantity"], Color.Silver, 70, HAlign.Right);

            // unit
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["unit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpUnit"];

            }
            // The unit column is centered, while quantity and all gas values are right-aligned.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["unit"], Color.Silver, 40, 60, HAlign.Center);

            if (initializationType != "export")
            {
                // Emissions
                e.Layout.Bands[0].Columns["em_co2"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmCO2"];

            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_co2"], Color.Silver, 70, HAlign.Right);
            
            // Information items
            // Captured and Stored;
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["inf_item_co2"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInfItemCO2"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["inf_item_co2"], Color.Silver, 70, HAlign.Right);

            // Other reduction
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["other_reduction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpReductionCO2"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["other_reduction"], Color.Silver, 70, HAlign.Right);

            if (initializationType != "export")
            {
                // Emissions
                e.Layout.Bands[0].Columns["em_ch4"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmCH4"];

            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_ch4"], Color.Silver, 70, HAlign.Right);

            // Information items
            // Reduction
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["inf_item_ch4"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpReductionCH4"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["inf_item_ch4"], Color.Silver, 70, HAlign.Right);

            if (initializationType != "export")
            {
                // Emissions
                e.Layout.Bands[0].Columns["em_n2o"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmN2O"];

            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_n2o"], Color.Silver, 70, HAlign.Right);

            // Information items
            // Reduction
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["inf_item_n2o"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpReductionN2O"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["inf_item_n2o"], Color.Silver, 70, HAlign.Right);
           
            
            // Helper columns stay in the table because InitializeRow, ApplyStyleToGrid and the
            // aggregation read them, but they are hidden from view in both modes.
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;

            // The e_nk columns feed ApplyNKToolTip in InitializeRow; the a_nk columns are not read
            // in this class.
            e.Layout.Bands[0].Columns["e_nk_co2"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk_ch4"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk_n2o"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk_co2"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk_ch4"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk_n2o"].Hidden = true;
            if (initializationType != "export")
            {
                // Aggregated rows are recolored here with no preferences argument; this only has
                // an effect once the grid has a data source.
                ApplyStyleToGrid(e.Layout.Grid, null);

                // Label heights for the category stack add up to 30 + 30 + 60 = 120, with the
                // empty grpNone label taking the largest share so the Categories title sits at the
                // top.
                e.Layout.Bands[0].Groups["grp0"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
                e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);

                e.Layout.Bands[0].Groups["grpNone"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);
            }
        }

        /// <summary>
        /// Runs per grid row and reads ipcc_level and aggregated with direct casts, so both must
        /// hold non-null values of the types CreateColumns4DataSource gives them.
        /// </summary>
        public override void InitializeRow(InitializeRowEventArgs e)
        {
            // The bound DataRowView gives access to the underlying DataRow so values can be
            // written back below.
            DataRowView rv = (DataRowView)e.Row.ListObject;

            // Rows at level 0 or 1 get a bold category; deeper levels keep the default font.
            if (((int)e.Row.Cells["ipcc_level"].Value) <= 1)
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }
            // Aggregated rows are filled by ComputeAggregatedValues, so every value cell is
            // colored as computed and locked with NoEdit; other rows are re-enabled, because a row
            // can be initialized again after its state changes.
            if ((bool)e.Row.Cells["aggregated"].Value)
            {
                ApplyStyleToCell(e.Row.Cells["description"]);
                e.Row.Cells["description"].Activation = Activation.NoEdit;


                ApplyStyleToCell(e.Row.Cells["quantity"]);
                e.Row.Cells["quantity"].Activation = Activation.NoEdit;


                ApplyStyleToCell(e.Row.Cells["unit"]);
                e.Row.Cells["unit"].Activation = Activation.NoEdit;

                




                // The three CO2 cells, then two CH4 and two N2O cells, are locked in the same
                // order as the columns.
                ApplyStyleToCell(e.Row.Cells["em_co2"]);
                e.Row.Cells["em_co2"].Activation = Activation.NoEdit;

                ApplyStyleToCell(e.Row.Cells["inf_item_co2"]);
                e.Row.Cells["inf_item_co2"].Activation = Activation.NoEdit;

                ApplyStyleToCell(e.Row.Cells["other_reduction"]);
                e.Row.Cells["other_reduction"].Activation = Activation.NoEdit;



                ApplyStyleToCell(e.Row.Cells["em_ch4"]);
                e.Row.Cells["em_ch4"].Activation = Activation.NoEdit;

                ApplyStyleToCell(e.Row.Cells["inf_item_ch4"]);
                e.Row.Cells["inf_item_ch4"].Activation = Activation.NoEdit;



                ApplyStyleToCell(e.Row.Cells["em_n2o"]);
                e.Row.Cells["em_n2o"].Activation = Activation.NoEdit;

                ApplyStyleToCell(e.Row.Cells["inf_item_n2o"]);
                e.Row.Cells["inf_item_n2o"].Activation = Activation.NoEdit;
            }
            else
            {
                EnableCell(e.Row.Cells["description"]);
                EnableCell(e.Row.Cells["quantity"]);
                EnableCell(e.Row.Cells["unit"]);
                EnableCell(e.Row.Cells["em_co2"]);
                EnableCell(e.Row.Cells["inf_item_co2"]);
                EnableCell(e.Row.Cells["other_reduction"]);
                EnableCell(e.Row.Cells["em_ch4"]);
                EnableCell(e.Row.Cells["inf_item_ch4"]);
                EnableCell(e.Row.Cells["em_n2o"]);
                EnableCell(e.Row.Cells["inf_item_n2o"]);

                // Only the emission columns get this treatment; when ApplyNKToolTip returns null,
                // the existing cell value is written back unchanged.
                rv.Row["em_co2"] = ApplyNKToolTip(e.Row, "em_co2", "e_nk_co2") ?? rv.Row["em_co2"];
                rv.Row["em_ch4"] = ApplyNKToolTip(e.Row, "em_ch4", "e_nk_ch4") ?? rv.Row["em_ch4"];
                rv.Row["em_n2o"] = ApplyNKToolTip(e.Row, "em_n2o", "e_nk_n2o") ?? rv.Row["em_n2o"];
            }

            // Quantity is an Object column, so it can hold text instead of a number; any such text
            // is shown in red on light gray in both aggregated and ordinary rows.
            if (e.Row.Cells["quantity"].Value is string)
            {
                e.Row.Cells["quantity"].Appearance.ForeColor = Color.Red;
                e.Row.Cells["quantity"].Appearance.BackColor = Color.LightGray;
            }
        }

        /// <summary>
        /// For each aggregated row, the seven gas columns are reset with setDefaultValue before
        /// summing, because sum adds onto whatever the row already holds; without the reset,
        /// repeated runs would keep growing the totals. Quantity is never aggregated.
        /// </summary>
        protected override void ComputeAggregatedValues()
        {
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                if ((bool)DataSource.Rows[i]["aggregated"])
                {
                    setDefaultValue(DataSource.Rows[i], "em_co2");
                    setDefaultValue(DataSource.Rows[i], "inf_item_co2");
                    setDefaultValue(DataSource.Rows[i], "other_reduction");
                    setDefaultValue(DataSource.Rows[i], "em_ch4");
                    setDefaultValue(DataSource.Rows[i], "inf_item_ch4");
                    setDefaultValue(DataSource.Rows[i], "em_n2o");
                    setDefaultValue(DataSource.Rows[i], "inf_item_n2o");

                    // Children are looked up by the aggregated row's own ipcc_code, which must
                    // therefore be a non-null string.
                    ComputeAggregatedValue4Row((string)DataSource.Rows[i]["ipcc_code"], DataSource.Rows[i]);
                }
            }
        }

        public override void SaveChanges()
        {
        }

        /// <summary>
        /// The same format string goes to quantity and all seven gas columns; category, description
        /// and unit keep their own format.
        /// </summary>
        public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
        {
            columnsCollection["quantity"].Format = format;
            columnsCollection["em_co2"].Format = format;
            columnsCollection["inf_item_co2"].Format = format;
            columnsCollection["other_reduction"].Format = format;
            columnsCollection["em_ch4"].Format = format;
            columnsCollection["inf_item_ch4"].Format = format;
            columnsCollection["em_n2o"].Format = format;
            columnsCollection["inf_item_n2o"].Format = format;
        }

        /// <summary>
        /// Shared styling runs first for any sender; the per-row coloring of aggregated rows
        /// happens only when the sender is an UltraGrid that already has a data source.
        /// </summary>
        public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args)
        {
            UltraUtilities.ApplyStyle2Grid(sender, args);

            if (!(sender is UltraGrid))
            {
                return;
            }
            UltraGrid grid = (UltraGrid)sender;
            if (grid.DataSource != null)
            {
                // Only aggregated rows are restyled here; nothing is reset on other rows, so a row
                // that stops being aggregated keeps its colors until InitializeRow enables it
                // again.
                foreach (UltraGridRow row in grid.Rows)
                {
                    if ((bool)row.Cells["aggregated"].Value)
                    {
                        ApplyStyleToCell(row.Cells["description"]);
                        ApplyStyleToCell(row.Cells["quantity"]);
                        ApplyStyleToCell(row.Cells["unit"]);
                        ApplyStyleToCell(row.Cells["em_co2"]);
                        ApplyStyleToCell(row.Cells["inf_item_co2"]);
                        ApplyStyleToCell(row.Cells["other_reduction"]);
                        ApplyStyleToCell(row.Cells["em_ch4"]);
                        ApplyStyleToCell(row.Cells["inf_item_ch4"]);
                        ApplyStyleToCell(row.Cells["em_n2o"]);
                        ApplyStyleToCell(row.Cells["inf_item_n2o"]);
                    }
                }
            }
        }

        /// <summary>
        /// Colors and gradient are read from application settings on each call, so a changed
        /// setting shows up the next time a cell is styled; editability is not touched here.
        /// </summary>
        private void ApplyStyleToCell(UltraGridCell cell)
        {
            cell.Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
        }

        #endregion
        
        #region Private methods

        /// <summary>
        /// Rows are cleared before columns, then all nineteen columns are added in the order the
        /// grid and the sheet header expect: eleven visible ones first, then the hidden helper
        /// columns.
        /// </summary>
        private void CreateColumns4DataSource()
        {
            if (DataSource == null)
                return;

            DataSource.Clear();
            DataSource.Columns.Clear();

            DataColumn aColumn = null;

            // Category is the only column that refuses DBNull, so any row added to the table needs
            // a category.
            aColumn = new DataColumn("category", Type.GetType("System.String"));
            aColumn.Caption = "Categories";
            aColumn.AllowDBNull = false;
            DataSource.Columns.Add(aColumn);

            aColumn = new DataColumn("description", Type.GetType("System.String"));
            aColumn.Caption = "Description";
            DataSource.Columns.Add(aColumn);

            // Quantity and the three emission columns are typed Object so they can hold either a
            // number or text; sum skips text, and InitializeRow colors text in quantity.
            aColumn = new DataColumn("quantity", Type.GetType("System.Object"));
            aColumn.Caption = "Quantity";
            DataSource.Columns.Add(aColumn);

            aColumn = new DataColumn("unit", Type.GetType("System.String"));
            aColumn.Caption = "Unit";
            DataSource.Columns.Add(aColumn);

            aColumn = new DataColumn("em_co2", Type.GetType("System.Object"));
            aColumn.Caption = "Emissions";
            DataSource.Columns.Add(aColumn);

            // Information items and other reduction are Double columns, so they can only hold
            // numbers or DBNull.
            aColumn = new DataColumn("inf_item_co2", Type.GetType("System.Double"));
            aColumn.Caption = "Information Item Captured and Stored";
            DataSource.Columns.Add(aColumn);

            aColumn = new DataColumn("other_reduction", Type.GetType("System.Double"));
            aColumn.Caption = "(Memo)Other Reduction";
            DataSource.Columns.Add(aColumn);

            aColumn = new DataColumn("em_ch4", Type.GetType("System.Object"));
            aColumn.Caption = "Emissions";
            DataSource.Columns.Add(aColumn);

            aColumn = new DataColumn("inf_item_ch4", Type.GetType("System.Double"));
            aColumn.Caption = "Information Item Reduction";
            DataSource.Columns.Add(aColumn);

            aColumn = new DataColumn("em_n2o", Type.GetType("System.Object"));
            aColumn.Caption = "Emissions";
            DataSource.Columns.Add(aColumn);

            aColumn = new DataColumn("inf_item_n2o", Type.GetType("System.Double"));
            aColumn.Caption = "Information Item Reduction";
            DataSource.Columns.Add(aColumn);

            // These six string columns are hidden in the grid and are not part of the sheet
            // header.
            aColumn = new DataColumn("e_nk_co2", Type.GetType("System.String"));
            DataSource.Columns.Add(aColumn);
            aColumn = new DataColumn("e_nk_ch4", Type.GetType("System.String"));
            DataSource.Columns.Add(aColumn);
            aColumn = new DataColumn("e_nk_n2o", Type.GetType("System.String"));
            DataSource.Columns.Add(aColumn);
            aColumn = new DataColumn("a_nk_co2", Type.GetType("System.String"));
            DataSource.Columns.Add(aColumn);
            aColumn = new DataColumn("a_nk_ch4", Type.GetType("System.String"));
            DataSource.Columns.Add(aColumn);
            aColumn = new DataColumn("a_nk_n2o", Type.GetType("System.String"));
            DataSource.Columns.Add(aColumn);

            aColumn = new DataColumn("ipcc_code", Type.GetType("System.String"));
            DataSource.Columns.Add(aColumn);

            // ipcc_level is Int32 because InitializeRow casts it straight to int to choose bold
            // text.
            aColumn = new DataColumn("ipcc_level", Type.GetType("System.Int32"));
            DataSource.Columns.Add(aColumn);

            aColumn = new DataColumn("aggregated", Type.GetType("System.Boolean"));
            DataSource.Columns.Add(aColumn);
        }

        /// <summary>
        /// Scans the whole table for every aggregated row, so the cost grows with the square of the
        /// row count times the tree walk. Aggregated rows are never counted as children, so a
        /// high-level total adds the leaf rows under it directly instead of lower subtotals, and
        /// the result does not depend on row order. Example: with the target at DBNull and three
        /// leaf children holding 1.5, 2 and a text value, em_co2 ends at 1.5 + 2 = 3.5.
        /// </summary>
        public void ComputeAggregatedValue4Row(string aggIpccCode, DataRow aggRow)
        {
            DataRow child;
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                child = DataSource.Rows[i];
                if ((!(bool)(child["aggregated"])) && isChild(aggIpccCode, (string)child["ipcc_code"]))
                {
                    sum(aggRow, child, "em_co2");
                    sum(aggRow, child, "inf_item_co2");
                    sum(aggRow, child, "other_reduction");
                    sum(aggRow, child, "em_ch4");
                    sum(aggRow, child, "inf_item_ch4");
                    sum(aggRow, child, "em_n2o");
                    sum(aggRow, child, "inf_item_n2o");
                }
            }
        }

        /// <summary>
        /// Skips DBNull and text values; a DBNull total is treated as 0 before adding, so the first
        /// number becomes the total: DBNull plus 1.5 gives 1.5.
        /// </summary>
        private void sum(DataRow aggRow, DataRow addRow, string columnName)
        {
            if (addRow[columnName] != DBNull.Value && !(addRow[columnName] is string))
            {
                // The result is a double, stored either in a Double column or boxed in an Object
                // column.
                aggRow[columnName] = (aggRow[columnName] == DBNull.Value ? 0 : Convert.ToDouble(aggRow[columnName])) + Convert.ToDouble(addRow[columnName]);
            }
        }

        /// <summary>
        /// Walks the category tree downward from the parent code, using the categories the manager
        /// returns for that code under "TreeIndex". A branch is followed only when the child code
        /// contains that category's code, which prunes unrelated branches. Example with
        /// hypothetical codes: parent "2.A" returns "2.A.1"; child "2.A.1.a" contains it but is not
        /// equal, so the walk recurses from "2.A.1", which returns "2.A.1.a", an exact match,
        /// giving true.
        /// </summary>
        private bool isChild(string ipccParentCode, string ipccChildCode)
        {
            foreach (IpccCategory cat in Managers.MngIpccCategory.GetItems("TreeIndex", ipccParentCode))
	        {
                // Contains is a substring test, not a prefix test, so it only narrows the search;
                // a true result still needs an exact Equals match at some depth.
                if (ipccChildCode.Contains(cat.IpccCode))
                {
                    if (ipccChildCode.Equals(cat.IpccCode))
                        return true;
                    if (isChild(cat.IpccCode, ipccChildCode))
                        return true;
                }
            }
            // False when the manager returns no categories for the parent or when no branch leads
            // to an exact match.
            return false;
        }
        #endregion
    }
}
