/*
 * Drives two report grids. grid14 is an editable table: after each cell edit, rows 8 to 10 are
 * recomputed from other rows, and each committed row is saved through ebt4Table. btnRowSave is
 * enabled while an edit is pending and disabled once the row is saved or cancelled. grid15 is a
 * read-only table grouped by fuel_type. Its layout adds a chain of formula columns, from fuel
 * quantities through terajoules and carbon to CO2, with sums per group and overall.
 * initializeLayout builds grid15's columns and summaries; grid15's own styling is applied
 * afterwards.
 */
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Comparers;
using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace PRILANIX
{
    public partial class FormReportEnergyBackground : Form, ITranslatable
    {
        /// <summary>
        /// Recomputes the three total rows of grid14 after any cell changes. It writes them
        /// straight into the bound DataRows through each grid row's ListObject. Every cell read is
        /// cast to double, so these co2_emissions cells must hold doubles or DBNull. A DBNull in
        /// any operand makes that total DBNull instead of a partial sum.
        /// </summary>
        private void grid14_AfterCellUpdate(object sender, CellEventArgs e)
        {
            DataRowView DRVstats = null;
            // Row 8 is the sum of rows 0 and 1. For example, 5 and 3 give 8.
            DRVstats = (DataRowView)grid14.Rows[8].ListObject;
            if (grid14.Rows[0].Cells["co2_emissions"].Value != DBNull.Value && grid14.Rows[1].Cells["co2_emissions"].Value != DBNull.Value)
                DRVstats.Row["co2_emissions"] = (double)grid14.Rows[0].Cells["co2_emissions"].Value + (double)grid14.Rows[1].Cells["co2_emissions"].Value;
            else
                DRVstats.Row["co2_emissions"] = DBNull.Value;

            // Row 9 is the sum of rows 2, 3 and 7. For example, 1, 2 and 1 give 4.
            DRVstats = (DataRowView)grid14.Rows[9].ListObject;
            if (grid14.Rows[3].Cells["co2_emissions"].Value != DBNull.Value && grid14.Rows[7].Cells["co2_emissions"].Value != DBNull.Value && grid14.Rows[2].Cells["co2_emissions"].Value != DBNull.Value)
                DRVstats.Row["co2_emissions"] = (double)grid14.Rows[3].Cells["co2_emissions"].Value + (double)grid14.Rows[7].Cells["co2_emissions"].Value + (double)grid14.Rows[2].Cells["co2_emissions"].Value;
            else
                DRVstats.Row["co2_emissions"] = DBNull.Value;

            // Row 10 is row 8 minus row 9, so with the figures above it becomes 8 − 4 = 4. It is
            // computed last so that it reads the totals written just above. Moving it earlier
            // would subtract stale values.
            DRVstats = (DataRowView)grid14.Rows[10].ListObject;
            if (grid14.Rows[8].Cells["co2_emissions"].Value != DBNull.Value && grid14.Rows[9].Cells["co2_emissions"].Value != DBNull.Value)
                DRVstats.Row["co2_emissions"] = (double)grid14.Rows[8].Cells["co2_emissions"].Value - (double)grid14.Rows[9].Cells["co2_emissions"].Value;
            else
                DRVstats.Row["co2_emissions"] = DBNull.Value;
        }

        /// <summary>
        /// Runs once a grid14 row is committed, whether by leaving the row or by btnRowSave. It
        /// persists only that row, by its index.
        /// </summary>
        private void grid14_AfterRowUpdate(object sender, RowEventArgs e)
        {
            try
            {
                ebt4Table.SaveChanges(e.Row.Index);
                // Disabled only after a successful save. On failure the button keeps its state, so
                // the user can try again.
                btnRowSave.Enabled = false;
            }
            catch (Exception ex)
            {
                // Shows the translated text getText(142) followed by the exception message, under
                // the translated caption getText(122). The exception is not rethrown.
                MessageBox.Show(string.Format("{0} {1}", getText(142), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnRowSave_Click(object sender, EventArgs e)
        {
            // Does nothing when no row is active.
            if (grid14.ActiveRow == null) return;
            // Committing the active row raises grid14_AfterRowUpdate, which performs the actual
            // save.
            grid14.ActiveRow.Update();
            btnRowSave.Enabled = false;
        }

        /// <summary>
        /// Disables the save button only when the grid has left edit mode and the other state flag
        /// tested here is also clear. While either is still set, the button stays enabled because
        /// the row may still hold uncommitted changes.
        /// </summary>
        private void grid14_AfterCellCancelUpdate(object sender, CellEventArgs e)
        {
            if ((grid14.CurrentState & UltraGridState.InEdit) != UltraGridState.InEdit &&
                (grid14.CurrentState & (UltraGridState)0x10000) != (UltraGridState)0x10000)
            {
                btnRowSave.Enabled = false;
            }
        }

        /// <summary>
        /// Cancelling a whole row discards its pending changes, so there is nothing left to save.
        /// </summary>
        private void grid14_AfterRowCancelUpdate(object sender, RowEventArgs e)
        {
            btnRowSave.Enabled = false;
        }

        /// <summary>
        /// Entering edit mode on any cell is taken as the start of a pending change, which can then
        /// be saved with btnRowSave.
        /// </summary>
        private void grid14_AfterEnterEditMode(object sender, EventArgs e)
        {
            btnRowSave.Enabled = true;
        }

        /// <summary>
        /// Keeps focus off the category column. Activating a category cell moves activation to the
        /// same row's co2_emissions cell.
        /// </summary>
        private void grid14_AfterCellActivate(object sender, EventArgs e)
        {
            if (grid14.ActiveCell.Column.Key == "category")
            {
                grid14.ActiveRow.Cells["co2_emissions"].Activate();

                // For rows 0 to 2 the grid then also moves on to the next row. For example,
                // clicking category on row 1 ends with row 2 active.
                if (grid14.ActiveRow.Index <= 2)
                {
                    grid14.PerformAction(UltraGridAction.NextRow);
                }
            }
        }

        /// <summary>
        /// Builds grid15's columns, groups and summaries first. The styling and decimal-place
        /// adjustment are applied afterwards to the computed columns that exist only after
        /// initializeLayout.
        /// </summary>
        private void grid15_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            initializeLayout(e.Layout, RowLayoutStyle.None);
            // Must run after the columns and summaries exist, because it styles the group-by
            // summaries. It styles grid15 itself, so the export's layout (BeginExport) leaves it out.
            applyStyle2Grid15();
            AdjustDecimalPlaces();
        }

        /// <summary>
        /// Configures band 0 of the given layout as a read-only, grouped view. Every column
        /// configured here has Activation.Disabled, so no cell can be edited. The method first
        /// clears groups, unbound columns and summaries. That way a second pass over the same
        /// layout starts from scratch instead of adding the same group keys, formula columns and
        /// summaries again.
        /// </summary>
        private void initializeLayout(UltraGridLayout layout, RowLayoutStyle rowLayoutStyle)
        {
            layout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;

            // Grouping comes only from the sorted fuel_type column set below. The group-by box is
            // hidden and user grouping is turned off, so users cannot change the grouping.
            layout.GroupByBox.Hidden = true;
            layout.Override.AllowGroupBy = DefaultableBoolean.False;
            layout.Override.GroupByColumnsHidden = DefaultableBoolean.True;
            layout.Override.AllowAddNew = AllowAddNew.No;
            layout.Override.AllowDelete = DefaultableBoolean.False;
            layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;

            layout.Override.WrapHeaderText = DefaultableBoolean.True;
            layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            layout.Bands[0].ColHeadersVisible = true;

            layout.Bands[0].Groups.Clear();
            layout.Bands[0].Columns.ClearUnbound();
            layout.Bands[0].Summaries.Clear();

            // Adds one header group per report column, left to right. Each grid column below is
            // placed into its group by key, so these keys must match the later Groups[...]
            // lookups.
            layout.Bands[0].Groups.Add("grpFT2", LegendFuelTypes);
            layout.Bands[0].Groups.Add("grpU2", LegendUnit);
            layout.Bands[0].Groups.Add("grpA1", LegendProduction);
            layout.Bands[0].Groups.Add("grpB1", LegendImports);
            layout.Bands[0].Groups.Add("grpC1", LegendExports);
            layout.Bands[0].Groups.Add("grpD1", LegendInternationalBunkers);
            layout.Bands[0].Groups.Add("grpE1", LegendStockChange);
            layout.Bands[0].Groups.Add("grpF1", LegendApparentConsumption);
            layout.Bands[0].Groups.Add("grpG1", LegendConversionFactor);
            layout.Bands[0].Groups.Add("grpH1", LegendApparentConsumptionTJ);
            layout.Bands[0].Groups.Add("grpI1", LegendCarbonContent);
            layout.Bands[0].Groups.Add("grpJ1", LegendTotalCarbon);
            layout.Bands[0].Groups.Add("grpK1", LegendExcludedCarbon);
            layout.Bands[0].Groups.Add("grpL1", LegendNetCarbonEmissions);
            layout.Bands[0].Groups.Add("grpM1", LegendFractionOfCarbonOxidised);
            layout.Bands[0].Groups.Add("grpN1", LegendActualCEmissions);
            layout.Bands[0].Groups.Add("grpO1", LegendActualCO2Emissions);

            layout.Bands[0].Columns["record_id"].Hidden = true;
            layout.Bands[0].Columns["documentation"].Hidden = true;

            // The arguments are not descending and group-by, so rows are grouped by fuel_type, and
            // GroupByColumnsHidden hides that column from the cells. The order of the group rows
            // comes from GroupByRowComparerFuelType.
            layout.Bands[0].SortedColumns.Add(layout.Bands[0].Columns["fuel_type"], false, true);
            layout.Bands[0].Columns["fuel_type"].GroupByComparer = new GroupByRowComparerFuelType();
            layout.Bands[0].Columns["fuel_type"].CellActivation = Activation.Disabled;

            layout.Bands[0].Columns["fuel_level"].Group = layout.Bands[0].Groups["grpFT2"];
            layout.Bands[0].Columns["fuel_level"].Header.Caption = string.Empty;
            layout.Bands[0].Columns["fuel_level"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            layout.Bands[0].Columns["fuel_level"].CellActivation = Activation.Disabled;
            // Adjacent equal fuel_level values are merged into a single cell spanning those rows.
            layout.Bands[0].Columns["fuel_level"].MergedCellStyle = MergedCellStyle.Always;
            layout.Bands[0].Columns["fuel_level"].MinWidth = 80;

            layout.Bands[0].Columns["fuel"].Group = layout.Bands[0].Groups["grpFT2"];
            layout.Bands[0].Columns["fuel"].Header.Caption = string.Empty;
            layout.Bands[0].Columns["fuel"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            layout.Bands[0].Columns["fuel"].CellActivation = Activation.Disabled;
            layout.Bands[0].Columns["fuel"].MinWidth = 160;

            layout.Bands[0].Columns["unit"].Group = layout.Bands[0].Groups["grpU2"];
            layout.Bands[0].Columns["unit"].Header.Caption = string.Empty;
            layout.Bands[0].Columns["unit"].Style = ColumnStyle.DropDownList;
            layout.Bands[0].Columns["unit"].CellAppearance.TextHAlign = HAlign.Right;
            layout.Bands[0].Columns["unit"].CellActivation = Activation.Disabled;

            layout.Bands[0].Columns["prod"].Group = layout.Bands[0].Groups["grpA1"];
            layout.Bands[0].Columns["prod"].Header.Caption = string.Empty;
            layout.Bands[0].Columns["prod"].CellAppearance.TextHAlign = HAlign.Right;
            layout.Bands[0].Columns["prod"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            layout.Bands[0].Columns["prod"].CellActivation = Activation.Disabled;
            layout.Bands[0].Columns["prod"].MinWidth = minColumnWidth;

            layout.Bands[0].Columns["import"].Group = layout.Bands[0].Groups["grpB1"];
            layout.Bands[0].Columns["import"].Header.Caption = string.Empty;
            layout.Bands[0].Columns["import"].CellAppearance.TextHAlign = HAlign.Right;
            layout.Bands[0].Columns["import"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            layout.Bands[0].Columns["import"].CellActivation = Activation.Disabled;
            layout.Bands[0].Columns["import"].MinWidth = minColumnWidth;

            layout.Bands[0].Columns["export"].Group = layout.Bands[0].Groups["grpC1"];
            layout.Bands[0].Columns["export"].Header.Caption = string.Empty;
            layout.Bands[0].Columns["export"].CellAppearance.TextHAlign = HAlign.Right;
            layout.Bands[0].Columns["export"].CellActivation = Activation.Disabled;
            layout.Bands[0].Columns["export"].MinWidth = minColumnWidth;

            layout.Bands[0].Columns["bunkers"].Group = layout.Bands[0].Groups["grpD1"];
            layout.Bands[0].Columns["bunkers"].Header.Caption = string.Empty;
            layout.Bands[0].Columns["bunkers"].CellAppearance.TextHAlign = HAlign.Right;
            layout.Bands[0].Columns["bunkers"].CellActivation = Activation.Disabled;
            layout.Bands[0].Columns["bunkers"].MinWidth = minColumnWidth;

            layout.Bands[0].Columns["stock_change"].Group = layout.Bands[0].Groups["grpE1"];
            layout.Bands[0].Columns["stock_change"].Header.Caption = string.Empty;
            layout.Bands[0].Columns["stock_change"].CellAppearance.TextHAlign = HAlign.Right;
            layout.Bands[0].Columns["stock_change"].CellActivation = Activation.Disabled;
            layout.Bands[0].Columns["stock_change"].MinWidth = minColumnWidth;

            // The first of six unbound formula columns, each built from earlier ones. colF is
            // production plus imports, minus exports, bunkers and stock change. For example, 100 +
            // 20 − 10 − 5 − 5 = 100.
            UltraGridColumn colF = layout.Bands[0].Columns.Add("colF");
            colF.Group = layout.Bands[0].Groups["grpF1"];
            colF.Header.Caption = string.Empty;
            colF.CellAppearance.TextHAlign = HAlign.Right;
            colF.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            colF.Formula = "[prod] + [import] - [export] - [bunkers] - [stock_change]";
            colF.CellActivation = Activation.Disabled;
            colF.MinWidth = minColumnWidth;

            layout.Bands[0].Columns["conv_factor"].Group = layout.Bands[0].Groups["grpG1"];
            layout.Bands[0].Columns["conv_factor"].Header.Caption = LegendTJUnit;
            layout.Bands[0].Columns["conv_factor"].CellAppearance.TextHAlign = HAlign.Right;
            layout.Bands[0].Columns["conv_factor"].CellActivation = Activation.Disabled;
            layout.Bands[0].Columns["conv_factor"].MinWidth = minColumnWidth;

            // colH multiplies colF by conv_factor. With the figures above and a factor of 2, it
            // gives 200 TJ.
            UltraGridColumn colH = layout.Bands[0].Columns.Add("colH");
            colH.Group = layout.Bands[0].Groups["grpH1"];
            colH.Header.Caption = "TJ";
            colH.CellAppearance.TextHAlign = HAlign.Right;
            colH.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            colH.Formula = "[colF] * [conv_factor]";
            colH.CellActivation = Activation.Disabled;
            colH.MinWidth = minColumnWidth;

            layout.Bands[0].Columns["carbon_content"].Group = layout.Bands[0].Groups["grpI1"];
            layout.Bands[0].Columns["carbon_content"].Header.Caption = "t C/TJ";
            layout.Bands[0].Columns["carbon_content"].CellAppearance.TextHAlign = HAlign.Right;
            layout.Bands[0].Columns["carbon_content"].CellActivation = Activation.Disabled;
            layout.Bands[0].Columns["carbon_content"].MinWidth = minColumnWidth;

            // colJ is TJ times carbon_content divided by 1000 to give Gg C. For example, 200 × 15
            // / 1000 = 3.
            UltraGridColumn colJ = layout.Bands[0].Columns.Add("colJ");
            colJ.Group = layout.Bands[0].Groups["grpJ1"];
            colJ.Header.Caption = "Gg C";
            colJ.CellAppearance.TextHAlign = HAlign.Right;
            colJ.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            colJ.Formula = "[colH] * [carbon_content] / 1000";
            colJ.CellActivation = Activation.Disabled;
            colJ.MinWidth = minColumnWidth;

            layout.Bands[0].Columns["excluded"].Group = layout.Bands[0].Groups["grpK1"];
            layout.Bands[0].Columns["excluded"].Header.Caption = "Gg C";
            layout.Bands[0].Columns["excluded"].CellAppearance.TextHAlign = HAlign.Right;
            layout.Bands[0].Columns["excluded"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            layout.Bands[0].Columns["excluded"].CellActivation = Activation.Disabled;
            layout.Bands[0].Columns["excluded"].MinWidth = minColumnWidth;

            // colL subtracts the excluded carbon from colJ. For example, 3 − 1 = 2 Gg C.
            UltraGridColumn colL = layout.Bands[0].Columns.Add("colL");
            colL.Group = layout.Bands[0].Groups["grpL1"];
            colL.Header.Caption = "Gg C";
            colL.CellAppearance.TextHAlign = HAlign.Right;
            colL.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            colL.Formula = "[colJ] - [excluded]";
            colL.CellActivation = Activation.Disabled;
            colL.MinWidth = minColumnWidth;

            layout.Bands[0].Columns["fraction_oxidised"].Group = layout.Bands[0].Groups["grpM1"];
            layout.Bands[0].Columns["fraction_oxidised"].Header.Caption = string.Empty;
            layout.Bands[0].Columns["fraction_oxidised"].CellAppearance.TextHAlign = HAlign.Right;
            layout.Bands[0].Columns["fraction_oxidised"].CellActivation = Activation.Disabled;
            layout.Bands[0].Columns["fraction_oxidised"].MinWidth = minColumnWidth;

            // colN scales colL by fraction_oxidised. For example, 2 × 0.99 = 1.98 Gg C.
            UltraGridColumn colN = layout.Bands[0].Columns.Add("colN");
            colN.Group = layout.Bands[0].Groups["grpN1"];
            colN.Header.Caption = "Gg C";
            colN.CellAppearance.TextHAlign = HAlign.Right;
            colN.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            colN.Formula = "[colL] * [fraction_oxidised]";
            colN.CellActivation = Activation.Disabled;
            colN.MinWidth = minColumnWidth;

            // colO repeats colN's product rather than referencing colN, then multiplies by 44/12
            // to express it in the Gg CO2 of its caption. For example, 1.98 × 44 / 12 = 7.26.
            UltraGridColumn colO = layout.Bands[0].Columns.Add("colO");
            colO.Group = layout.Bands[0].Groups["grpO1"];
            colO.Header.Caption = "Gg CO2";
            colO.CellAppearance.TextHAlign = HAlign.Right;
            colO.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            colO.Formula = "[colL] * [fraction_oxidised] * 44/12";
            colO.CellActivation = Activation.Disabled;
            colO.MinWidth = minColumnWidth;

            // Three group header lines and two column header lines leave room for the wrapped
            // legend texts above the unit captions.
            layout.Bands[0].GroupHeaderLines = 3;
            layout.Bands[0].ColHeaderLines = 2;

            // Sums the computed columns colH, colJ, colL, colN and colO. Each sum sits under its
            // own column and appears at the grid bottom, inside each fuel_type group row and in
            // each group footer. DisplayFormat "{0}" shows the raw value; any rounding is left to
            // the decimal-place adjustment that runs later.
            layout.Bands[0].Summaries.Add("sum_colH", "SUM([colH])", SummaryPosition.UseSummaryPositionColumn, layout.Bands[0].Columns["colH"]);
            layout.Bands[0].Summaries["sum_colH"].DisplayFormat = "{0}";
            layout.Bands[0].Summaries["sum_colH"].SummaryDisplayArea =
                SummaryDisplayAreas.Bottom |
                SummaryDisplayAreas.InGroupByRows |
                SummaryDisplayAreas.GroupByRowsFooter;

            layout.Bands[0].Summaries.Add("sum_colJ", "SUM([colJ])", SummaryPosition.UseSummaryPositionColumn, layout.Bands[0].Columns["colJ"]);
            layout.Bands[0].Summaries["sum_colJ"].DisplayFormat = "{0}";
            layout.Bands[0].Summaries["sum_colJ"].SummaryDisplayArea =
                SummaryDisplayAreas.Bottom |
                SummaryDisplayAreas.InGroupByRows |
                SummaryDisplayAreas.GroupByRowsFooter;

            layout.Bands[0].Summaries.Add("sum_colL", "SUM([colL])", SummaryPosition.UseSummaryPositionColumn, layout.Bands[0].Columns["colL"]);
            layout.Bands[0].Summaries["sum_colL"].DisplayFormat = "{0}";
            layout.Bands[0].Summaries["sum_colL"].SummaryDisplayArea =
                SummaryDisplayAreas.Bottom |
                SummaryDisplayAreas.InGroupByRows |
                SummaryDisplayAreas.GroupByRowsFooter;

            layout.Bands[0].Summaries.Add("sum_colN", "SUM([colN])", SummaryPosition.UseSummaryPositionColumn, layout.Bands[0].Columns["colN"]);
            layout.Bands[0].Summaries["sum_colN"].DisplayFormat = "{0}";
            layout.Bands[0].Summaries["sum_colN"].SummaryDisplayArea =
                SummaryDisplayAreas.Bottom |
                SummaryDisplayAreas.InGroupByRows |
                SummaryDisplayAreas.GroupByRowsFooter;

            layout.Bands[0].Summaries.Add("sum_colO", "SUM([colO])", SummaryPosition.UseSummaryPositionColumn, layout.Bands[0].Columns["colO"]);
            layout.Bands[0].Summaries["sum_colO"].DisplayFormat = "{0}";
            layout.Bands[0].Summaries["sum_colO"].SummaryDisplayArea =
                SummaryDisplayAreas.Bottom |
                SummaryDisplayAreas.InGroupByRows |
                SummaryDisplayAreas.GroupByRowsFooter;
        }

        /// <summary>
        /// Greys out and disables cells that do not apply to a row's fuel. This is done only on a
        /// row's first initialization, not when the row is re-initialized. Rows whose fuel cell
        /// does not hold a Fuel are left as they are.
        /// </summary>
        private void grid15_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (!e.ReInitialize)
            {
                Fuel fuel = e.Row.Cells["fuel"].Value as Fuel;
                if (fuel == null) return;
                // Production applies only when RefAppPrimary is set on the fuel.
                if (!fuel.RefAppPrimary)
                {
                    e.Row.Cells["prod"].Appearance.BackColor = System.Drawing.Color.LightGray;
                    e.Row.Cells["prod"].Activation = Activation.Disabled;
                }
                // Bunkers apply only when RefAppBunkers is set on the fuel.
                if (!fuel.RefAppBunkers)
                {
                    e.Row.Cells["bunkers"].Appearance.BackColor = System.Drawing.Color.LightGray;
                    e.Row.Cells["bunkers"].Activation = Activation.Disabled;
                }
            }
        }

        /// <summary>
        /// Applies the shared grid style first and then the group-row settings. Because these
        /// assignments come after the ApplyStyle2Grid call, they decide the final values of any
        /// properties that call also sets.
        /// </summary>
        private void applyStyle2Grid15()
        {
            UltraUtilities.ApplyStyle2Grid(grid15, null);
            // Group rows read as the group value, a colon and the row count. For example, a group
            // of three rows shows "[value]: 3 item(s)" with its fuel_type value in place of
            // [value].
            grid15.DisplayLayout.Override.GroupByRowDescriptionMask = "[value]: [count] item(s)";
            // Group sums are drawn in the summary cells of each group row, aligned under their
            // columns, in white on dark green.
            grid15.DisplayLayout.Override.GroupBySummaryDisplayStyle = GroupBySummaryDisplayStyle.SummaryCells;
            grid15.DisplayLayout.Override.GroupBySummaryValueAppearance.BackColor = System.Drawing.Color.DarkGreen;
            grid15.DisplayLayout.Override.GroupBySummaryValueAppearance.ForeColor = System.Drawing.Color.White;
        }
    }
}
