/*
 * Builds a report table of categories with activity data and CO2, CH4 and N2O emission columns,
 * and shows it either in an UltraWinGrid or in an exported Excel worksheet. InitializeDataSource
 * rebuilds the DataTable schema. The rows are then loaded outside this class, and
 * ComputeAggregatedValues fills each aggregated row with sums of its non-aggregated descendant
 * rows, which isChild finds by walking the category tree. InitializeLayout and InitializeRow shape
 * the grid, or CreateHeader writes the matching header block into the worksheet. Both views depend
 * on the column keys created in CreateColumns4DataSource, so a renamed key must be renamed
 * everywhere it is used.
 */
using System;
using System.Data;

namespace PRILANIX
{
    using PRILANIX.Properties;
    using Infragistics.Excel;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using System.Drawing;

    /// <summary>
    /// Grid and worksheet handler for a table of type NATIONAL_CIRCUMSTANCES. Its header captions
    /// come from getText, and the numbered suffixes "(1)" to "(6)" are added by the properties
    /// below.
    /// </summary>
    public class BackgroundCrateReportHandler23 : AbstractCrateReportHandler
    {
        #region SuperTableHeaders

        private string Categories
        {
            get { return getText(481); }
        }

        private string CO2Equivalents
        {
            get { return getText(62) + "(Gg)"; }
        }

        private string OHGWithCF
        {
            get { return getText(482); }
        }

        private string OHGWithoutCF
        {
            get { return getText(483); }
        }

        private string MissingValue
        {
            get { return getText(166); }
        }

        private string ActivityData
        {
            get { return getText(551); }
        }

        private string Emissions
        {
            get { return getText(311); }
        }

        private string EmissionsWithAddLabel
        {
            // Appends " (3)" to the emissions caption. The same label heads the emissions column
            // of each of the three gases.
            get { return string.Format("{0} (3)", Emissions); }
        }

        private string ProdConsQuantity
        {
            get { return getText(552); }
        }

        private string Description
        {
            get { return string.Format("{0} (1)", getText(542)); }
        }

        private string Quantity
        {
            get { return getText(553); }
        }

        private string Unit
        {
            get { return string.Format("{0} (2)", getText(543)); }
        }

        private string InfItemCaptAndStor
        {
            get { return string.Format("{0} (4)", getText(554)); }
        }

        private string InfItemReduction
        {
            get { return string.Format("{0} (6)", getText(555)); }
        }

        private string OtherReduction
        {
            // Argument order differs from the placeholder order: the result is getText(556), then
            // a line break, then getText(557), then "(5)". The caption therefore shows on two
            // lines in both the worksheet and the grid.
            get { return string.Format("{1}{0}{2}(5)", Environment.NewLine, getText(556), getText(557)); }
        }

        #endregion

        #region constructor, properties

        /// <summary>
        /// Stores the table passed in as DataSource. InitializeDataSource must run before use so
        /// that the table gets this report's columns.
        /// </summary>
        public BackgroundCrateReportHandler23(string reportName, DataTable dataSource, Action loopMethod)
            : base(TableType.NATIONAL_CIRCUMSTANCES, reportName, loopMethod)
        {
            DataSource = dataSource;
        }

        public override string TabText
        {
            get { return getText(1372); }
        }

        #endregion

        #region control methods

        /// <summary>
        /// calling this method creates the structure of datasource
        /// </summary>
        public override void InitializeDataSource()
        {
            // Does nothing when no table was supplied, so the schema is left unbuilt.
            if (DataSource == null) return;

            //delete containing rows (if any)
            CreateColumns4DataSource();
            // Marks the freshly built, empty table as unchanged, so later row additions are the
            // only pending changes.
            DataSource.AcceptChanges();
        }

        /// <summary>
        /// creation of two-level header
        /// </summary>
        /// <param name="ws">worksheet</param>
        public override void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor)
        {
            WorksheetMergedCellsRegion w = null;
            WorksheetCell cell = null;

            // create first level header row as merged cells
            ws.GetCell("A1").Value = getText(91) + ": " + SharedItems.Instance.CurrentInventory.Year;
            // MergedCellsRegions.Add takes zero-based first row, first column, last row and last
            // column. (1,0,3,0) therefore spans rows 2 to 4 of column A, and the categories
            // caption sits beside all three header rows.
            w = ws.MergedCellsRegions.Add(1, 0, 3, 0);
            UltraUtilities.SetCellFormat(w.CellFormat, headerBackColor, headerForeColor);
            w.Value = Categories;

            w = ws.MergedCellsRegions.Add(1, 1, 1, 3);
            UltraUtilities.SetCellFormat(w.CellFormat, headerBackColor, headerForeColor);
            w.Value = ActivityData;

            // Row 2, columns E to K (indexes 4 to 10), covers the seven emission value columns of
            // all three gases.
            w = ws.MergedCellsRegions.Add(1, 4, 1, 10);
            UltraUtilities.SetCellFormat(w.CellFormat, headerBackColor, headerForeColor);
            w.Value = Emissions;

            w = ws.MergedCellsRegions.Add(2, 1, 2, 3);
            UltraUtilities.SetCellFormat(w.CellFormat, headerBackColor, headerForeColor);
            w.Value = ProdConsQuantity;

            w = ws.MergedCellsRegions.Add(2, 4, 2, 6);
            UltraUtilities.SetCellFormat(w.CellFormat, headerBackColor, headerForeColor);
            w.Value = "CO2 (Gg)";

            w = ws.MergedCellsRegions.Add(2, 7, 2, 8);
            UltraUtilities.SetCellFormat(w.CellFormat, headerBackColor, headerForeColor);
            w.Value = "CH4 (Gg)";

            w = ws.MergedCellsRegions.Add(2, 9, 2, 10);
            UltraUtilities.SetCellFormat(w.CellFormat, headerBackColor, headerForeColor);
            w.Value = "N2O (Gg)";

            // create second level header row non-merged cells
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
            cell.Value = InfItemCaptAndStor; // get wrapped title

            cell = ws.GetCell("G4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = OtherReduction; // get wrapped title

            cell = ws.GetCell("H4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = EmissionsWithAddLabel;

            cell = ws.GetCell("I4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = InfItemReduction; // get wrapped title

            cell = ws.GetCell("J4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = EmissionsWithAddLabel;

            cell = ws.GetCell("K4");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = InfItemReduction; // get wrapped title
        }

        /// <summary>
        /// initializes the UltraWinGrid grand layout
        /// we have two difference layouts. One for export and one for display.  
        /// diference is the more often column and row header in this layout.
        /// in this form the columns were hidden.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="initializationType"></param>
        public override void InitializeLayout(InitializeLayoutEventArgs e, string initializationType)
        {
            // These settings apply to both the screen and export layouts. Rows cannot be added or
            // deleted in the grid, because the row set comes from the loaded table.
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            // The screen layout swaps the ordinary column headers for a tree of row-layout groups
            // that copies the three header rows of the worksheet. The export layout skips this
            // tree and keeps plain column headers.
            if (initializationType != "export")
            {
                //hide column header
                e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
                e.Layout.Bands[0].ColHeadersVisible = false;
                e.Layout.Bands[0].Groups.Add("grp0", "");
                e.Layout.Bands[0].Groups.Add("grp1", ActivityData);
                e.Layout.Bands[0].Groups.Add("grp2", Emissions);

                //row label groups (hidden or empty)
                Infragistics.Win.UltraWinGrid.UltraGridGroup g = null;
                // Each nested group is looked up by key as its parent, so parents must be added
                // before their children. Adding them in a different order would make the key
                // lookup fail to find the parent.
                g = e.Layout.Bands[0].Groups.Add("grpCategories", Categories);
                g.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp0"];

                g = e.Layout.Bands[0].Groups.Add("grpProdConsQuantity", ProdConsQuantity);
                g.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

                g = e.Layout.Bands[0].Groups.Add("grpCO2", "CO2 (Gg)");
                g.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];

                g = e.Layout.Bands[0].Groups.Add("grpCH4", "CH4 (Gg)");
                g.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];

                g = e.Layout.Bands[0].Groups.Add("grpN2O", "N2O (Gg)");
                g.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];

                // The empty "grpNone" group is the leaf the category column hangs under, giving
                // that column the same three label levels as the value columns.
                g = e.Layout.Bands[0].Groups.Add("grpNone", "");
                g.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];

                g = e.Layout.Bands[0].Groups.Add("grpDescription", Description);
                g.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpProdConsQuantity"];

                g = e.Layout.Bands[0].Groups.Add("grpQuantity", Quantity);
                g.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpProdConsQuantity"];

                g = e.Layout.Bands[0].Groups.Add("grpUnit", Unit);
                g.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpProdConsQuantity"];

                g = e.Layout.Bands[0].Groups.Add("grpEmCO2", EmissionsWithAddLabel);
                g.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO2"];

                g = e.Layout.Bands[0].Groups.Add("grpInfItemCO2", InfItemCaptAndStor);
                g.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO2"];

                g = e.Layout.Bands[0].Groups.Add("grpReductionCO2", OtherReduction);
                g.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO2"];

                g = e.Layout.Bands[0].Groups.Add("grpEmCH4", EmissionsWithAddLabel);
                g.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCH4"];

                // CH4 and N2O have only an emissions group and a reduction group, which matches
                // the two worksheet columns each gas gets under its merged caption.
                g = e.Layout.Bands[0].Groups.Add("grpReductionCH4", InfItemReduction);
                g.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCH4"];

                g = e.Layout.Bands[0].Groups.Add("grpEmN2O", EmissionsWithAddLabel);
                g.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpN2O"];

                g = e.Layout.Bands[0].Groups.Add("grpReductionN2O", InfItemReduction);
                g.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpN2O"];
            }

            //---Column width/format---
            if (initializationType != "export")
            {
                // On screen, each column is parented to its leaf group; with column headers
                // hidden, the group labels act as the headers.
                e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpNone"];
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray);
            }
            else
            {
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray, 300, 300);
            }

            if (initializationType != "export")
            {
                // The two modes pass different numbers for the description column, 10 and 200 on
                // screen against 200 and 200 for export. Long text in the column is cut off with
                // an ellipsis in both modes.
                e.Layout.Bands[0].Columns["description"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDescription"];
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["description"], Color.Silver, 10, 200);
            }
            else
            {
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["description"], Color.Silver, 200, 200);
            }

            e.Layout.Bands[0].Columns["description"].CellAppearance.TextTrimming = TextTrimming.EllipsisCharacter;

            if ((initializationType != "export"))
            {
                e.Layout.Bands[0].Columns["quantity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpQuantity"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["quantity"], Color.Silver, 70, HAlign.Right);

            if ((initializationType != "export"))
            {
                e.Layout.Bands[0].Columns["unit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpUnit"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["unit"], Color.Silver, 40, 60, HAlign.Center);

            if ((initializationType != "export"))
            {
                e.Layout.Bands[0].Columns["em_co2"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmCO2"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_co2"], Color.Silver, 70, HAlign.Right);

            if ((initializationType != "export"))
            {
                e.Layout.Bands[0].Columns["inf_item_co2"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInfItemCO2"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["inf_item_co2"], Color.Silver, 70, HAlign.Right);

            if ((initializationType != "export"))
            {
                e.Layout.Bands[0].Columns["other_reduction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpReductionCO2"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["other_reduction"], Color.Silver, 70, HAlign.Right);

            if ((initializationType != "export"))
            {
                e.Layout.Bands[0].Columns["em_ch4"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmCH4"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_ch4"], Color.Silver, 70, HAlign.Right);

            if ((initializationType != "export"))
            {
                // The column "inf_item_ch4" belongs to the group "grpReductionCH4"; there is no
                // separate information-item group for CH4 or N2O.
                e.Layout.Bands[0].Columns["inf_item_ch4"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpReductionCH4"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["inf_item_ch4"], Color.Silver, 70, HAlign.Right);

            if ((initializationType != "export"))
            {
                e.Layout.Bands[0].Columns["em_n2o"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmN2O"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_n2o"], Color.Silver, 70, HAlign.Right);

            if ((initializationType != "export"))
            {
                e.Layout.Bands[0].Columns["inf_item_n2o"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpReductionN2O"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["inf_item_n2o"], Color.Silver, 70, HAlign.Right);

            // These columns carry data used by the code (category code, tree level, aggregate flag
            // and the note texts read in InitializeRow) but are never shown.
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;

            e.Layout.Bands[0].Columns["e_nk_co2"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk_ch4"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk_n2o"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk_co2"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk_ch4"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk_n2o"].Hidden = true;

            if ("export" != initializationType)
            {
                // Styling for screen mode runs after all columns are placed. It passes no
                // preference arguments, and the grid itself is the sender.
                ApplyStyleToGrid(e.Layout.Grid, null);
                // Fixes the label heights of the three groups stacked above the category column.
                // The other groups keep their default label sizes.
                e.Layout.Bands[0].Groups["grp0"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
                e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
                e.Layout.Bands[0].Groups["grpNone"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);
            }
        }

        /// <summary>
        /// sets some display properties to row, based on underlying datasource row properties
        /// </summary>
        /// <param name="e"></param>
        public override void InitializeRow(InitializeRowEventArgs e)
        {
            // Assumes the grid is bound to a DataTable, so each row's list object is a DataRowView
            // whose Row can be written back.
            DataRowView rw = (DataRowView)e.Row.ListObject;

            // Unboxes "ipcc_level" and "aggregated" directly, so both must hold values in every
            // row; a DBNull there throws an InvalidCastException. Rows at level 1 or lower get a
            // bold category name.
            if ((int)e.Row.Cells["ipcc_level"].Value <= 1)
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }

            // Aggregated rows hold computed totals. Every value cell gets the computed-cell style
            // and is disabled so it cannot be edited.
            if ((bool)e.Row.Cells["aggregated"].Value)
            {
                ApplyStyleToCell(e.Row.Cells["description"]);
                e.Row.Cells["description"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["quantity"]);
                e.Row.Cells["quantity"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["unit"]);
                e.Row.Cells["unit"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["em_co2"]);
                e.Row.Cells["em_co2"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["inf_item_co2"]);
                e.Row.Cells["inf_item_co2"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["other_reduction"]);
                e.Row.Cells["other_reduction"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["em_ch4"]);
                e.Row.Cells["em_ch4"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["inf_item_ch4"]);
                e.Row.Cells["inf_item_ch4"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["em_n2o"]);
                e.Row.Cells["em_n2o"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["inf_item_n2o"]);
                e.Row.Cells["inf_item_n2o"].Activation = Activation.Disabled;
            }
            else
            {
                // Non-aggregated rows are re-enabled explicitly. Rows are re-initialised when
                // their data changes, so cell state left from an earlier pass would otherwise
                // stay.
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

                // When ApplyNKToolTip returns null, the "??" writes the cell's current value back,
                // so the stored emission stays as it was. Otherwise the returned value replaces
                // it.
                rw.Row["em_co2"] = ApplyNKToolTip(e.Row, "em_co2", "e_nk_co2") ?? rw.Row["em_co2"];
                rw.Row["em_ch4"] = ApplyNKToolTip(e.Row, "em_ch4", "e_nk_ch4") ?? rw.Row["em_ch4"];
                rw.Row["em_n2o"] = ApplyNKToolTip(e.Row, "em_n2o", "e_nk_n2o") ?? rw.Row["em_n2o"];
            }
            // The "quantity" column is typed as Object, so it can hold text instead of a number.
            // Such text cells are shown in red on light gray, whichever branch ran above.
            if (e.Row.Cells["quantity"].Value is string)
            {
                e.Row.Cells["quantity"].Appearance.ForeColor = Color.Red;
                e.Row.Cells["quantity"].Appearance.BackColor = Color.LightGray;
            }
        }

        /// <summary>
        /// Goes through every row and fills only those flagged as aggregated. Sums are built only
        /// from non-aggregated rows, so the order of aggregated rows has no effect and no total is
        /// counted twice.
        /// </summary>
        protected override void ComputeAggregatedValues()
        {
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                if ((bool)DataSource.Rows[i]["aggregated"])
                {
                    // Resets the seven summed columns through setDefaultValue before adding, so a
                    // total starts again from that value each time this runs. The "quantity"
                    // column is not summed.
                    setDefaultValue(DataSource.Rows[i], "em_co2");
                    setDefaultValue(DataSource.Rows[i], "inf_item_co2");
                    setDefaultValue(DataSource.Rows[i], "other_reduction");
                    setDefaultValue(DataSource.Rows[i], "em_ch4");
                    setDefaultValue(DataSource.Rows[i], "inf_item_ch4");
                    setDefaultValue(DataSource.Rows[i], "em_n2o");
                    setDefaultValue(DataSource.Rows[i], "inf_item_n2o");

                    //summing can continue
                    ComputeAggregatedValue4Row((string)DataSource.Rows[i]["ipcc_code"], DataSource.Rows[i]);
                }
            }
        }

        /// <summary>
        /// commit all changes
        /// there is no need to do nothing, because the changes are immediatelly stored in db
        /// </summary>
        public override void SaveChanges()
        {
            //ist table is always dynamically created based on database values
            //no persistance must be implemented 
        }

        /// <summary>
        /// normalizes display (format) of one column according to primary or secondary units
        /// </summary>
        /// <param name="columnsCollection">collection of all columns</param>
        public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
        {
            // Applies one format string to the eight numeric value columns. Category, description
            // and unit keep their own display.
            columnsCollection["quantity"].Format = format;
            columnsCollection["em_co2"].Format = format;
            columnsCollection["inf_item_co2"].Format = format;
            columnsCollection["other_reduction"].Format = format;
            columnsCollection["em_ch4"].Format = format;
            columnsCollection["inf_item_ch4"].Format = format;
            columnsCollection["em_n2o"].Format = format;
            columnsCollection["inf_item_n2o"].Format = format;
        }
        #endregion

        /// <summary>
        /// Apply style to a grid.
        /// Style is changed according to CurrentColorSchemeChanged and AppPreferencesChanged
        /// </summary>
        /// <param name="sender">Source object</param>
        /// <param name="args">Arguments</param>
        public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args)
        {
            // apply style first
            UltraUtilities.ApplyStyle2Grid(sender, args);

            // The shared style is applied first, whatever the sender is. The computed-cell overlay
            // below runs only for an UltraGrid that has a data source.
            if (!(sender is UltraGrid))
                return;

            UltraGrid gridSender = (UltraGrid) sender;
            // then amend background and font only for some cells
            if (gridSender.DataSource != null)
            {
                foreach (UltraGridRow row in gridSender.Rows)
                {
                    // Overlays the computed-cell look on the ten value cells of each aggregated
                    // row. Without it, a change of colour scheme would repaint totals like
                    // ordinary cells.
                    if ((bool) row.Cells["aggregated"].Value)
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
        /// Gives a cell the text colour, two background colours and gradient style taken from the
        /// application settings for computed cells.
        /// </summary>
        private void ApplyStyleToCell(UltraGridCell cell)
        {
            cell.Appearance.ForeColor = Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = Settings.Default.GridComputedCellGradientStyle;
        }

        #region private methods

        //create datasource structure
        private void CreateColumns4DataSource()
        {
            if (DataSource == null) return;

            // Removes all rows and then all columns, so repeated calls leave exactly the schema
            // below and no stale data.
            DataSource.Clear();
            DataSource.Columns.Clear();

            DataColumn column = null;

            // The order of the columns added here is the order the worksheet header in
            // CreateHeader assumes, from A ("category") to K ("inf_item_n2o").
            column = new DataColumn("category", System.Type.GetType("System.String"));
            column.Caption = "Categories";
            column.AllowDBNull = false;
            DataSource.Columns.Add(column);

            column = new DataColumn("description", System.Type.GetType("System.String"));
            column.Caption = "Description";
            DataSource.Columns.Add(column);

            // "quantity" and the three "em_*" columns are typed Object so they can hold either
            // numbers or text. The "inf_item_*" and "other_reduction" columns are Double and
            // accept only numbers or DBNull.
            column = new DataColumn("quantity", System.Type.GetType("System.Object"));
            column.Caption = "Quantity";
            DataSource.Columns.Add(column);

            column = new DataColumn("unit", System.Type.GetType("System.String"));
            column.Caption = "Unit";
            DataSource.Columns.Add(column);

            column = new DataColumn("em_co2", System.Type.GetType("System.Object"));
            column.Caption = "Emissions";
            DataSource.Columns.Add(column);

            column = new DataColumn("inf_item_co2", System.Type.GetType("System.Double"));
            column.Caption = "Information Item Captured and Stored";
            DataSource.Columns.Add(column);

            column = new DataColumn("other_reduction", System.Type.GetType("System.Double"));
            column.Caption = "(Memo)Other Reduction";
            DataSource.Columns.Add(column);

            column = new DataColumn("em_ch4", System.Type.GetType("System.Object"));
            column.Caption = "Emissions";
            DataSource.Columns.Add(column);

            column = new DataColumn("inf_item_ch4", System.Type.GetType("System.Double"));
            column.Caption = "Information Item Reduction";
            DataSource.Columns.Add(column);

            column = new DataColumn("em_n2o", System.Type.GetType("System.Object"));
            column.Caption = "Emissions";
            DataSource.Columns.Add(column);

            column = new DataColumn("inf_item_n2o", System.Type.GetType("System.Double"));
            column.Caption = "Information Item Reduction";
            DataSource.Columns.Add(column);

            // These three text columns are passed to ApplyNKToolTip for the three emission columns
            // in InitializeRow.
            column = new DataColumn("e_nk_co2", System.Type.GetType("System.String"));
            DataSource.Columns.Add(column);

            column = new DataColumn("e_nk_ch4", System.Type.GetType("System.String"));
            DataSource.Columns.Add(column);

            column = new DataColumn("e_nk_n2o", System.Type.GetType("System.String"));
            DataSource.Columns.Add(column);

            // The "a_nk_*" columns default to an empty string instead of DBNull.
            column = new DataColumn("a_nk_co2", System.Type.GetType("System.String"));
            column.DefaultValue = string.Empty;
            DataSource.Columns.Add(column);

            column = new DataColumn("a_nk_ch4", System.Type.GetType("System.String"));
            column.DefaultValue = string.Empty;
            DataSource.Columns.Add(column);

            column = new DataColumn("a_nk_n2o", System.Type.GetType("System.String"));
            column.DefaultValue = string.Empty;
            DataSource.Columns.Add(column);

            column = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
            DataSource.Columns.Add(column);

            // Tree level and aggregate flag are read by InitializeRow and ApplyStyleToGrid with
            // direct casts, so loaded rows need both of them filled.
            column = new DataColumn("ipcc_level", System.Type.GetType("System.Int32"));
            DataSource.Columns.Add(column);

            column = new DataColumn("aggregated", System.Type.GetType("System.Boolean"));
            DataSource.Columns.Add(column);
        }

        /// <summary>
        /// this method sums the values of all non-aggregated child rows into one aggregated row (aggRow)
        /// </summary>
        /// <param name="aggIpccCode"></param>
        /// <param name="aggRow"></param>
        public void ComputeAggregatedValue4Row(string aggIpccCode, DataRow aggRow)
        {
            // Scans the whole table for each aggregated row, and each scan may call isChild
            // recursively. The cost grows with the number of aggregated rows times the number of
            // rows.
            foreach (DataRow childRow in DataSource.Rows)
            {
                // Skipping aggregated rows means a parent total adds its leaf rows directly, never
                // the subtotals between them.
                if (!(bool)childRow["aggregated"] &&
                    isChild(aggIpccCode, (string)childRow["ipcc_code"]))
                {
                    sum(aggRow, childRow, "em_co2");
                    sum(aggRow, childRow, "inf_item_co2");
                    sum(aggRow, childRow, "other_reduction");
                    sum(aggRow, childRow, "em_ch4");
                    sum(aggRow, childRow, "inf_item_ch4");
                    sum(aggRow, childRow, "em_n2o");
                    sum(aggRow, childRow, "inf_item_n2o");
                }
            }
        }

        /// <summary>
        /// Adds one column value of a child row into the total. DBNull and text values are skipped,
        /// and a DBNull total counts as 0. Example: total DBNull, child 1.5 gives 1.5; a later
        /// child of 2 gives 3.5; a child holding text leaves 3.5.
        /// </summary>
        private void sum(DataRow aggRow, DataRow addRow, string columnName)
        {
            if (addRow[columnName] != System.DBNull.Value && !(addRow[columnName] is string))
            {
                aggRow[columnName] = (aggRow[columnName] == System.DBNull.Value ? (double)0 : Convert.ToDouble(aggRow[columnName])) +
                    Convert.ToDouble(addRow[columnName]);
            }
        }

        private bool isChild(string ipccParentCode, string ipccChildCode)
        {
            // Takes the categories that GetItems returns for the parent code under "TreeIndex" and
            // searches them depth-first.
            foreach (IpccCategory ipcc in Managers.MngIpccCategory.GetItems("TreeIndex", ipccParentCode))
            {
                // A category is followed only when its code occurs as a substring of the child
                // code. Example: for parent "1.A" and child "1.A.2", the item "1.A.1" is skipped,
                // and "1.A.2" matches and is equal, so the result is true.
                if (ipccChildCode.Contains(ipcc.IpccCode))
                {
                    // True on an exact code match. Otherwise the search recurses with the matching
                    // category as the new parent, so grandchildren and deeper descendants count as
                    // children too.
                    if (ipccChildCode.Equals(ipcc.IpccCode) || isChild(ipcc.IpccCode, ipccChildCode))
                    {
                        return true;
                    }
                }
            }
            // Reached when no returned category leads to the child code, including when GetItems
            // returns nothing for the parent.
            return false;
        }
        #endregion
    }
}
