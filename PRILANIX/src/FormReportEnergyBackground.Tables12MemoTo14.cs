/*
 * Configures and styles three Infragistics grids on the energy background report form: a
 * memo-items table whose header groups show fuel activity and per-fuel CO2, CH4 and N2O emissions,
 * a table of activity data, emissions and captured CO2, and a one-column CO2 emissions table. Each
 * grid has an InitializeLayout handler and an InitializeRow handler. The layout handler builds
 * header groups, assigns columns to them and hides helper columns. It then calls
 * AdjustDecimalPlaces and frmPreferences_AppPreferencesChanged and auto-sizes every column. In the
 * first two grids the row handler locks every cell, copies notation-key text from hidden helper
 * columns into the bound DataRow's visible value columns, and shades cells that are still DBNull
 * dark gray.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    public partial class FormReportEnergyBackground : Form, ITranslatable
    {
        /// <summary>
        /// Builds a two-level header. Groups are created first, then each visible column is
        /// attached to one group so that it appears under that group's caption. The hidden helper
        /// columns stay in the band because grid12Memo_InitializeRow reads them by key.
        /// </summary>
        private void grid12Memo_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            grid12Memo.Text = String.Format("{0} (4)", LegendMemoItems);
            // Two group header lines fit the emission group captions below, each of which holds
            // one NewLine: the emissions legend on the first line, then the fuel legend plus "
            // (Gg)".
            e.Layout.Bands[0].GroupHeaderLines = 2;
            e.Layout.Bands[0].ColHeaderLines = 3;
            // UseFixedHeaders has to be on for the Header.Fixed setting on the category group to
            // apply, which keeps that group in place while the other groups scroll horizontally.
            e.Layout.UseFixedHeaders = true;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            // Groups are added in display order: category, activity, one emissions group for each
            // fuel, then the totals group.
            e.Layout.Bands[0].Groups.Add("category", LegendIPCCCategories);
            e.Layout.Bands[0].Groups["category"].Header.Fixed = true;
            e.Layout.Bands[0].Groups.Add("activity", LegendActivityTj);
            e.Layout.Bands[0].Groups.Add("e_solid", String.Format("{1}{0}{2} (Gg)",
                System.Environment.NewLine, LegendEmissions, LegendSolid));
            e.Layout.Bands[0].Groups.Add("e_liquid", String.Format("{1}{0}{2} (Gg)",
                System.Environment.NewLine, LegendEmissions, LegendLiquid));
            e.Layout.Bands[0].Groups.Add("e_gas", String.Format("{1}{0}{2} (Gg)",
                System.Environment.NewLine, LegendEmissions, LegendGas));
            e.Layout.Bands[0].Groups.Add("e_fossil", String.Format("{1}{0}{2} (Gg)",
                System.Environment.NewLine, LegendEmissions, LegendOtherFossilFuels));
            e.Layout.Bands[0].Groups.Add("e_peat", String.Format("{1}{0}{2} (Gg)",
                System.Environment.NewLine, LegendEmissions, LegendPeat));
            e.Layout.Bands[0].Groups.Add("e_biomass", String.Format("{1}{0}{2} (Gg)",
                System.Environment.NewLine, LegendEmissions, LegendBiomass));
            e.Layout.Bands[0].Groups.Add("e_total", String.Format("{1}{0}{2} (Gg)",
                System.Environment.NewLine, LegendEmissions, LegendTotal));
            // The category column header is left blank because the group header above it already
            // carries the IPCC categories legend.
            e.Layout.Bands[0].Columns["category"].Header.Caption = "";
            e.Layout.Bands[0].Columns["category"].Group = e.Layout.Bands[0].Groups["category"];
            // The auto-resize loop at the end of this method also runs over this column, so it can
            // replace this width.
            e.Layout.Bands[0].Columns["category"].Width = 300;
            e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            // Every fuel's activity column joins the shared activity group, is right-aligned for
            // numbers and is captioned with the fuel legend alone, because the group caption
            // supplies the rest.
            e.Layout.Bands[0].Columns["a_solid"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["a_solid"].Group = e.Layout.Bands[0].Groups["activity"];
            e.Layout.Bands[0].Columns["a_solid"].Header.Caption = LegendSolid;
            e.Layout.Bands[0].Columns["a_liquid"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["a_liquid"].Group = e.Layout.Bands[0].Groups["activity"];
            e.Layout.Bands[0].Columns["a_liquid"].Header.Caption = LegendLiquid;
            e.Layout.Bands[0].Columns["a_gas"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["a_gas"].Group = e.Layout.Bands[0].Groups["activity"];
            e.Layout.Bands[0].Columns["a_gas"].Header.Caption = LegendGas;
            e.Layout.Bands[0].Columns["a_fossil"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["a_fossil"].Group = e.Layout.Bands[0].Groups["activity"];
            e.Layout.Bands[0].Columns["a_fossil"].Header.Caption = LegendOtherFossilFuels;
            e.Layout.Bands[0].Columns["a_peat"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["a_peat"].Group = e.Layout.Bands[0].Groups["activity"];
            e.Layout.Bands[0].Columns["a_peat"].Header.Caption = LegendPeat;
            e.Layout.Bands[0].Columns["a_biomass"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["a_biomass"].Group = e.Layout.Bands[0].Groups["activity"];
            e.Layout.Bands[0].Columns["a_biomass"].Header.Caption = LegendBiomass;
            // Emission columns are grouped by fuel: each fuel group receives its co2, ch4 and n2o
            // columns, which keep their own captions.
            e.Layout.Bands[0].Columns["e_solid_co2"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["e_solid_co2"].Group = e.Layout.Bands[0].Groups["e_solid"];
            e.Layout.Bands[0].Columns["e_solid_ch4"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["e_solid_ch4"].Group = e.Layout.Bands[0].Groups["e_solid"];
            e.Layout.Bands[0].Columns["e_solid_n2o"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["e_solid_n2o"].Group = e.Layout.Bands[0].Groups["e_solid"];
            e.Layout.Bands[0].Columns["e_liquid_co2"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["e_liquid_co2"].Group = e.Layout.Bands[0].Groups["e_liquid"];
            e.Layout.Bands[0].Columns["e_liquid_ch4"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["e_liquid_ch4"].Group = e.Layout.Bands[0].Groups["e_liquid"];
            e.Layout.Bands[0].Columns["e_liquid_n2o"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["e_liquid_n2o"].Group = e.Layout.Bands[0].Groups["e_liquid"];
            e.Layout.Bands[0].Columns["e_gas_co2"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["e_gas_co2"].Group = e.Layout.Bands[0].Groups["e_gas"];
            e.Layout.Bands[0].Columns["e_gas_ch4"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["e_gas_ch4"].Group = e.Layout.Bands[0].Groups["e_gas"];
            e.Layout.Bands[0].Columns["e_gas_n2o"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["e_gas_n2o"].Group = e.Layout.Bands[0].Groups["e_gas"];
            e.Layout.Bands[0].Columns["e_fossil_co2"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["e_fossil_co2"].Group = e.Layout.Bands[0].Groups["e_fossil"];
            e.Layout.Bands[0].Columns["e_fossil_ch4"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["e_fossil_ch4"].Group = e.Layout.Bands[0].Groups["e_fossil"];
            e.Layout.Bands[0].Columns["e_fossil_n2o"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["e_fossil_n2o"].Group = e.Layout.Bands[0].Groups["e_fossil"];
            e.Layout.Bands[0].Columns["e_peat_co2"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["e_peat_co2"].Group = e.Layout.Bands[0].Groups["e_peat"];
            e.Layout.Bands[0].Columns["e_peat_ch4"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["e_peat_ch4"].Group = e.Layout.Bands[0].Groups["e_peat"];
            e.Layout.Bands[0].Columns["e_peat_n2o"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["e_peat_n2o"].Group = e.Layout.Bands[0].Groups["e_peat"];
            // The biomass group receives only ch4 and n2o columns. This matches the skip of the
            // biomass/co2 pair in grid12Memo_InitializeRow.
            e.Layout.Bands[0].Columns["e_biomass_ch4"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["e_biomass_ch4"].Group = e.Layout.Bands[0].Groups["e_biomass"];
            e.Layout.Bands[0].Columns["e_biomass_n2o"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["e_biomass_n2o"].Group = e.Layout.Bands[0].Groups["e_biomass"];
            // Total columns get a LightGreen back color through the column's CellAppearance. A
            // cell-level color set later in InitializeRow takes precedence over it.
            e.Layout.Bands[0].Columns["total_co2"].CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Bands[0].Columns["total_co2"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["total_co2"].Group = e.Layout.Bands[0].Groups["e_total"];
            e.Layout.Bands[0].Columns["total_ch4"].CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Bands[0].Columns["total_ch4"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["total_ch4"].Group = e.Layout.Bands[0].Groups["e_total"];
            e.Layout.Bands[0].Columns["total_n2o"].CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Bands[0].Columns["total_n2o"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["total_n2o"].Group = e.Layout.Bands[0].Groups["e_total"];
            // These columns are hidden but remain in the band. InitializeRow reads the *_nk helper
            // values by column key, so renaming a helper column means changing both handlers.
            e.Layout.Bands[0].Columns["memo_item"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
            e.Layout.Bands[0].Columns["disabled_cells"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;
            e.Layout.Bands[0].Columns["a_solid_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["a_liquid_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["a_gas_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["a_peat_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["a_fossil_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["a_biomass_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_solid_co2_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_solid_ch4_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_solid_n2o_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_liquid_co2_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_liquid_ch4_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_liquid_n2o_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_gas_co2_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_gas_ch4_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_gas_n2o_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_peat_co2_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_peat_ch4_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_peat_n2o_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_fossil_co2_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_fossil_ch4_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_fossil_n2o_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_biomass_ch4_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_biomass_n2o_nk"].Hidden = true;
            // These run only after all columns and groups are set up, with this grid as sender and
            // null event arguments.
            AdjustDecimalPlaces();
            frmPreferences_AppPreferencesChanged(grid12Memo, null);
            // Auto-sizing runs last so that widths reflect the captions and settings applied
            // above. VisibleRows fits only the rows on screen, and true includes the header text
            // in the measurement.
            foreach (UltraGridColumn c in e.Layout.Bands[0].Columns)
            {
                c.PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
            }
        }

        /// <summary>
        /// Runs for each bound row. It makes every cell read-only, replaces value cells with
        /// notation text wherever a *_nk helper holds some, and shades the cells that remain empty.
        /// </summary>
        private void grid12Memo_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // ListObject is cast to DataRowView, so the grid must be bound to DataTable/DataView
            // data. All writes go through row.Row, the underlying DataRow.
            System.Data.DataRowView row = (System.Data.DataRowView)e.Row.ListObject;
            foreach (UltraGridCell c in e.Row.Cells)
            {
                c.Activation = Activation.NoEdit;
            }
            // These fuel keys must match the column name parts used in the layout. For example, s
            // = "gas" addresses a_gas, a_gas_nk, e_gas_co2 and e_gas_co2_nk.
            foreach (String s in new List<string> { "solid", "liquid", "gas", "peat", "fossil", "biomass" })
            {
                // The (String) cast requires the _nk columns to hold strings, since a DBNull there
                // cannot be cast to String. An empty string means the fuel has no notation key.
                if ((String)e.Row.Cells["a_" + s + "_nk"].Value != "")
                {
                    // The notation text overwrites the activity value in the DataRow, so the a_*
                    // columns must accept string values. The cell is then painted gray with red
                    // text.
                    row.Row["a_" + s] = e.Row.Cells["a_" + s + "_nk"].Value;
                    e.Row.Cells["a_" + s].Appearance.BackColor = System.Drawing.Color.LightGray;
                    e.Row.Cells["a_" + s].Appearance.ForeColor = System.Drawing.Color.Red;
                }
                foreach (String f in new List<string> { "co2", "ch4", "n2o" })
                {
                    // There is no e_biomass_co2 pair, so this skip prevents lookups of columns
                    // that the layout never places.
                    if (s == "biomass" && f == "co2") continue;
                    // An emission's own notation key takes priority: it is copied and styled, and
                    // the continue bypasses the fallback to the fuel's activity key.
                    if ((String)e.Row.Cells["e_" + s + "_" + f + "_nk"].Value != "")
                    {
                        row.Row["e_" + s + "_" + f] = e.Row.Cells["e_" + s + "_" + f + "_nk"].Value;
                        e.Row.Cells["e_" + s + "_" + f].Appearance.BackColor = System.Drawing.Color.LightGray;
                        e.Row.Cells["e_" + s + "_" + f].Appearance.ForeColor = System.Drawing.Color.Red;
                        continue;
                    }
                    // Without its own key, an emission takes the fuel's activity key. For example,
                    // with a_gas_nk "NO" and an empty e_gas_ch4_nk, e_gas_ch4 becomes "NO". A key
                    // containing "C" is tested first and leaves the emission value untouched. An
                    // empty key, or one such as "NE", matches none of the tests and also changes
                    // nothing.
                    String level = (String)row.Row["a_" + s + "_nk"];
                    if (level.Contains("C")) continue;
                    // Contains is a substring test, so any key text that includes IE or NO is
                    // copied as a whole into the emission cell.
                    if (level.Contains("IE") || level.Contains("NO"))
                    {
                        row.Row["e_" + s + "_" + f] = level;
                        e.Row.Cells["e_" + s + "_" + f].Appearance.BackColor = System.Drawing.Color.LightGray;
                        e.Row.Cells["e_" + s + "_" + f].Appearance.ForeColor = System.Drawing.Color.Red;
                        continue;
                    }
                }
            }
            // Runs after the notation writes. Cells that already received a back color above keep
            // it because of the IsEmpty test. That test looks only at the cell's own Appearance,
            // not at column CellAppearance colors such as the LightGreen on totals.
            foreach (UltraGridCell c in e.Row.Cells)
            {
                if (c.Value == DBNull.Value)
                {
                    if (c.Appearance.BackColor.IsEmpty)
                        c.Appearance.BackColor = System.Drawing.Color.DarkGray;
                }
            }
        }

        /// <summary>
        /// Lays out four header groups over the category, activity, emission and captured-CO2
        /// columns. Column headers use one line.
        /// </summary>
        private void grid13_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Three group header lines fit the i_item caption, which holds two NewLines: the
            // information-item legend with a colon, the amount-captured legend with " (2)", then
            // "(Gg)".
            e.Layout.Bands[0].GroupHeaderLines = 3;
            e.Layout.Bands[0].ColHeaderLines = 1;
            e.Layout.UseFixedHeaders = true;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[0].Groups.Add("category", LegendIPCCCategories);
            e.Layout.Bands[0].Groups.Add("activity", LegendActivityData);
            // The emissions caption spans two lines: the legend, then "(Gg)".
            e.Layout.Bands[0].Groups.Add("emissions", String.Format("{1}{0}(Gg)",
                System.Environment.NewLine, LegendEmissions));
            e.Layout.Bands[0].Groups.Add("i_item", String.Format("{1}:{0}{2} (2){0}(Gg)",
                System.Environment.NewLine, LegendInformationItem, LegendAmountCaptured));
            e.Layout.Bands[0].Columns["category"].Group = e.Layout.Bands[0].Groups["category"];
            e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["category"].Width = 400;
            e.Layout.Bands[0].Columns["activity_description"].Group = e.Layout.Bands[0].Groups["activity"];
            e.Layout.Bands[0].Columns["activity_description"].Width = 250;
            e.Layout.Bands[0].Columns["activity_description"].Header.Caption = LegendDescription;
            e.Layout.Bands[0].Columns["activity_unit"].Group = e.Layout.Bands[0].Groups["activity"];
            // The unit header is the unit legend followed by the literal " (1)".
            e.Layout.Bands[0].Columns["activity_unit"].Header.Caption = String.Format("{0} (1)", LegendUnit);
            e.Layout.Bands[0].Columns["activity_value"].Group = e.Layout.Bands[0].Groups["activity"];
            e.Layout.Bands[0].Columns["activity_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["activity_value"].Header.Caption = LegendValue;
            // The emission columns are LightGreen at column level. grid13_InitializeRow changes
            // only their text color for notation keys, so they keep this background unless the
            // DBNull shading replaces it.
            e.Layout.Bands[0].Columns["em_co2"].Group = e.Layout.Bands[0].Groups["emissions"];
            e.Layout.Bands[0].Columns["em_co2"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["em_co2"].CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Bands[0].Columns["em_ch4"].Group = e.Layout.Bands[0].Groups["emissions"];
            e.Layout.Bands[0].Columns["em_ch4"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["em_ch4"].CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Bands[0].Columns["em_n2o"].Group = e.Layout.Bands[0].Groups["emissions"];
            e.Layout.Bands[0].Columns["em_n2o"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["em_n2o"].CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Bands[0].Columns["info_co2_captured"].Group = e.Layout.Bands[0].Groups["i_item"];
            e.Layout.Bands[0].Columns["info_co2_captured"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // MinWidth sets a lower bound of 150 on this column's width, including during the
            // auto-resize at the end of this method.
            e.Layout.Bands[0].Columns["info_co2_captured"].MinWidth = 150;
            // These hidden columns are read by key in grid13_InitializeRow. The aggregated column
            // is hidden but not read by either handler here.
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
            e.Layout.Bands[0].Columns["a_notation_key"].Hidden = true;
            e.Layout.Bands[0].Columns["co2_notation_key"].Hidden = true;
            e.Layout.Bands[0].Columns["ch4_notation_key"].Hidden = true;
            e.Layout.Bands[0].Columns["n2o_notation_key"].Hidden = true;
            // As with the memo grid, these calls come after every column is configured.
            AdjustDecimalPlaces();
            frmPreferences_AppPreferencesChanged(grid13, null);
            foreach (UltraGridColumn c in e.Layout.Bands[0].Columns)
            {
                c.PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
            }
        }

        /// <summary>
        /// Runs for each bound row. It locks all cells, swaps notation keys into the activity and
        /// emission value cells with tooltips, bolds upper-level categories and shades empty cells.
        /// </summary>
        private void grid13_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            System.Data.DataRowView row = (System.Data.DataRowView)e.Row.ListObject;
            foreach (UltraGridCell c in e.Row.Cells)
            {
                c.Activation = Activation.NoEdit;
            }
            String n;
            // A non-empty activity key replaces activity_value in the DataRow and paints the cell
            // gray with red text. Keys other than IE, C, NO and NE still replace the value but get
            // no tooltip.
            n = (String)e.Row.Cells["a_notation_key"].Value;
            if (n != "")
            {
                e.Row.Cells["activity_value"].Appearance.BackColor = System.Drawing.Color.LightGray;
                e.Row.Cells["activity_value"].Appearance.ForeColor = System.Drawing.Color.Red;
                row.Row["activity_value"] = (String)e.Row.Cells["a_notation_key"].Value;
                switch (n)
                {
                    case "IE": e.Row.Cells["activity_value"].ToolTipText = LegendIE; break;
                    case "C": e.Row.Cells["activity_value"].ToolTipText = LegendConfidential; break;
                    case "NO": e.Row.Cells["activity_value"].ToolTipText = LegendNO; break;
                    case "NE": e.Row.Cells["activity_value"].ToolTipText = LegendNE; break;
                }
            }
            // Emission keys get red text and a tooltip but no gray background, so these cells keep
            // the column's LightGreen color.
            if ((String)e.Row.Cells["co2_notation_key"].Value != "")
            {
                e.Row.Cells["em_co2"].Appearance.ForeColor = System.Drawing.Color.Red;
                row.Row["em_co2"] = (String)e.Row.Cells["co2_notation_key"].Value;
                switch ((String)e.Row.Cells["co2_notation_key"].Value)
                {
                    case "IE": e.Row.Cells["em_co2"].ToolTipText = LegendIE; break;
                    case "C": e.Row.Cells["em_co2"].ToolTipText = LegendConfidential; break;
                    case "NO": e.Row.Cells["em_co2"].ToolTipText = LegendNO; break;
                    case "NE": e.Row.Cells["em_co2"].ToolTipText = LegendNE; break;
                }
            }
            if ((String)e.Row.Cells["ch4_notation_key"].Value != "")
            {
                e.Row.Cells["em_ch4"].Appearance.ForeColor = System.Drawing.Color.Red;
                row.Row["em_ch4"] = (String)e.Row.Cells["ch4_notation_key"].Value;
                switch ((String)e.Row.Cells["ch4_notation_key"].Value)
                {
                    case "IE": e.Row.Cells["em_ch4"].ToolTipText = LegendIE; break;
                    case "C": e.Row.Cells["em_ch4"].ToolTipText = LegendConfidential; break;
                    case "NO": e.Row.Cells["em_ch4"].ToolTipText = LegendNO; break;
                    case "NE": e.Row.Cells["em_ch4"].ToolTipText = LegendNE; break;
                }
            }
            if ((String)e.Row.Cells["n2o_notation_key"].Value != "")
            {
                e.Row.Cells["em_n2o"].Appearance.ForeColor = System.Drawing.Color.Red;
                row.Row["em_n2o"] = (String)e.Row.Cells["n2o_notation_key"].Value;
                switch ((String)e.Row.Cells["n2o_notation_key"].Value)
                {
                    case "IE": e.Row.Cells["em_n2o"].ToolTipText = LegendIE; break;
                    case "C": e.Row.Cells["em_n2o"].ToolTipText = LegendConfidential; break;
                    case "NO": e.Row.Cells["em_n2o"].ToolTipText = LegendNO; break;
                    case "NE": e.Row.Cells["em_n2o"].ToolTipText = LegendNE; break;
                }
            }
            // The (int) unboxing requires ipcc_level to hold an Int32 and never DBNull. Levels 1
            // and 2, and any lower value, get a bold category; level 3 does not.
            if ((int)e.Row.Cells["ipcc_level"].Value <= 2)
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            }
            // A DBNull cell without a back color of its own turns dark gray. Because a cell
            // appearance takes precedence, this also covers the column-level LightGreen on empty
            // emission cells.
            foreach (UltraGridCell c in e.Row.Cells)
            {
                if (c.Value == DBNull.Value)
                {
                    if (c.Appearance.BackColor.IsEmpty)
                        c.Appearance.BackColor = System.Drawing.Color.DarkGray;
                }
            }
        }

        /// <summary>
        /// Plain single-band layout with no header groups. The category column is locked, and
        /// whether co2_emissions can be edited is decided per row in grid14_InitializeRow.
        /// </summary>
        private void grid14_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Bands[0].ColHeaderLines = 1;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            // CellsAndRows makes the grid show the DataRow column errors that grid14_InitializeRow
            // sets, marking both the cell and its row.
            e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.CellsAndRows;
            // record_id is hidden but stays in the bound data.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["category"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["category"].Width = 400;
            // The category header is the category legend followed by the literal " (1)".
            e.Layout.Bands[0].Columns["category"].Header.Caption = String.Format("{0} (1)", LegendCategory);
            e.Layout.Bands[0].Columns["co2_emissions"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // As in the other grids, these calls follow the column setup and come before
            // auto-sizing.
            AdjustDecimalPlaces();
            frmPreferences_AppPreferencesChanged(grid14, null);
            foreach (UltraGridColumn c in e.Layout.Bands[0].Columns)
            {
                c.PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
            }
        }

        /// <summary>
        /// The row's position decides how co2_emissions behaves, so the bound rows must stay in
        /// their fixed order. Rows 0 and 3 to 6 are locked and salmon. Rows 7 and up are locked
        /// computed cells styled from application settings. Rows 1 and 2 stay editable and are
        /// required.
        /// </summary>
        private void grid14_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            System.Data.DataRowView row = (System.Data.DataRowView)e.Row.ListObject;
            // The error is cleared first, so a later run for the same row drops a stale
            // missing-value error, for example once row 1 has received a number.
            row.Row.SetColumnError("co2_emissions", "");

            // For example, the row at index 4 gets a salmon background and a read-only
            // co2_emissions cell. The row at index 2 falls outside both ranges and stays editable.
            if (e.Row.Index == 0 || (e.Row.Index >= 3 && e.Row.Index <= 6))
            {
                e.Row.Cells["co2_emissions"].Appearance.BackColor = System.Drawing.Color.LightSalmon;
                e.Row.Cells["co2_emissions"].Activation = Activation.NoEdit;
            }
            // Computed rows take their text color, two back colors and gradient style from the
            // application's Settings, so changing those settings restyles these cells without code
            // changes.
            if (e.Row.Index >= 7) // computed rows
            {
                e.Row.Cells["co2_emissions"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                e.Row.Cells["co2_emissions"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                e.Row.Cells["co2_emissions"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                e.Row.Cells["co2_emissions"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                e.Row.Cells["co2_emissions"].Activation = Activation.NoEdit;
            }
            // Only rows 1 and 2 are checked. A DBNull value there sets the LegendMissingValue
            // error, which the SupportDataErrorInfo setting in the layout displays. Any other
            // value, including zero, passes the check.
            if (e.Row.Index == 1 || e.Row.Index == 2) // required rows
            {
                if (e.Row.Cells["co2_emissions"].Value == DBNull.Value)
                {
                    row.Row.SetColumnError("co2_emissions", LegendMissingValue);
                }
            }
        }
    }
}
