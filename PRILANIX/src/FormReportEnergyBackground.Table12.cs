/*
 * Sets up and fills the grid12 report table, which shows activity values and emissions of three
 * gases for each fuel type, grouped under two-level headers. grid12_InitializeLayout builds the
 * header groups and assigns the visible columns to them. It hides the bookkeeping columns,
 * including every "_nk" column, and then sizes the columns. grid12_InitializeRow runs for each row
 * after that. It makes the row read-only, copies text from the hidden "_nk" columns into the
 * visible value cells of the underlying DataRow, and colours cells by their status. Every column
 * name referenced here must exist in the bound data source, or the indexers throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    public partial class FormReportEnergyBackground : Form, ITranslatable
    {
        /// <summary>
        /// Builds the band 0 layout in order: groups first, then column-to-group assignments and
        /// captions, hidden columns, the two external calls, and finally auto-resizing.
        /// </summary>
        private void grid12_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Two group header lines are needed because the emission group captions below contain
            // Environment.NewLine, which splits them into two lines.
            e.Layout.Bands[0].GroupHeaderLines = 2;
            e.Layout.Bands[0].ColHeaderLines = 3;

            // Together with the Fixed flag on the category group, this keeps the category column
            // in view while the many emission columns scroll horizontally.
            e.Layout.UseFixedHeaders = true;

            e.Layout.Override.AllowDelete = DefaultableBoolean.False;

            // GROUPS
            e.Layout.Bands[0].Groups.Add("category", LegendIPCCCategories);
            e.Layout.Bands[0].Groups["category"].Header.Fixed = true;
            e.Layout.Bands[0].Groups.Add("activity", LegendActivityTj);
            
            // Each emissions group caption is the emissions legend, a line break, then the fuel
            // legend and the unit "(Gg)". Each group holds the gas columns of one fuel.
            e.Layout.Bands[0].Groups.Add("e_solid", LegendEmissions + Environment.NewLine + LegendSolid + " (Gg)");
            e.Layout.Bands[0].Groups.Add("e_liquid", LegendEmissions + Environment.NewLine + LegendLiquid + " (Gg)");
            e.Layout.Bands[0].Groups.Add("e_gas", LegendEmissions + Environment.NewLine + LegendGas + " (Gg)");
            e.Layout.Bands[0].Groups.Add("e_fossil", LegendEmissions + Environment.NewLine + LegendOtherFossilFuels + " (Gg)");
            e.Layout.Bands[0].Groups.Add("e_peat", LegendEmissions + Environment.NewLine + LegendPeat + " (Gg)");
            e.Layout.Bands[0].Groups.Add("e_biomass", LegendEmissions + Environment.NewLine + LegendBiomass + " (Gg)");
            e.Layout.Bands[0].Groups.Add("e_total", LegendEmissions + Environment.NewLine + LegendTotal + " (Gg)");

            // HEADERS
            e.Layout.Bands[0].Columns["category"].Header.Caption = "";
            
            // The category caption is left blank so the only visible heading over this column is
            // the category group legend.
            e.Layout.Bands[0].Columns["category"].Group = e.Layout.Bands[0].Groups["category"];
            e.Layout.Bands[0].Columns["category"].Width = 300;
            e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = Color.LightGray;

            // Each activity column is placed in the shared "activity" group and captioned with its
            // fuel legend. The emission columns further down get no caption here, so they keep
            // whatever header text the grid gives them by default.
            e.Layout.Bands[0].Columns["a_solid"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["a_solid"].Group = e.Layout.Bands[0].Groups["activity"];
            e.Layout.Bands[0].Columns["a_solid"].Header.Caption = LegendSolid;

            e.Layout.Bands[0].Columns["a_liquid"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["a_liquid"].Group = e.Layout.Bands[0].Groups["activity"];
            e.Layout.Bands[0].Columns["a_liquid"].Header.Caption = LegendLiquid;

            e.Layout.Bands[0].Columns["a_gas"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["a_gas"].Group = e.Layout.Bands[0].Groups["activity"];
            e.Layout.Bands[0].Columns["a_gas"].Header.Caption = LegendGas;

            e.Layout.Bands[0].Columns["a_fossil"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["a_fossil"].Group = e.Layout.Bands[0].Groups["activity"];
            e.Layout.Bands[0].Columns["a_fossil"].Header.Caption = LegendOtherFossilFuels;

            e.Layout.Bands[0].Columns["a_peat"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["a_peat"].Group = e.Layout.Bands[0].Groups["activity"];
            e.Layout.Bands[0].Columns["a_peat"].Header.Caption = LegendPeat;

            e.Layout.Bands[0].Columns["a_biomass"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["a_biomass"].Group = e.Layout.Bands[0].Groups["activity"];
            e.Layout.Bands[0].Columns["a_biomass"].Header.Caption = LegendBiomass;

            e.Layout.Bands[0].Columns["e_solid_co2"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["e_solid_co2"].Group = e.Layout.Bands[0].Groups["e_solid"];
            
            e.Layout.Bands[0].Columns["e_solid_ch4"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["e_solid_ch4"].Group = e.Layout.Bands[0].Groups["e_solid"];

            e.Layout.Bands[0].Columns["e_solid_n2o"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["e_solid_n2o"].Group = e.Layout.Bands[0].Groups["e_solid"];

            e.Layout.Bands[0].Columns["e_liquid_co2"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["e_liquid_co2"].Group = e.Layout.Bands[0].Groups["e_liquid"];

            e.Layout.Bands[0].Columns["e_liquid_ch4"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["e_liquid_ch4"].Group = e.Layout.Bands[0].Groups["e_liquid"];

            e.Layout.Bands[0].Columns["e_liquid_n2o"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["e_liquid_n2o"].Group = e.Layout.Bands[0].Groups["e_liquid"];

            e.Layout.Bands[0].Columns["e_gas_co2"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["e_gas_co2"].Group = e.Layout.Bands[0].Groups["e_gas"];

            e.Layout.Bands[0].Columns["e_gas_ch4"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["e_gas_ch4"].Group = e.Layout.Bands[0].Groups["e_gas"];

            e.Layout.Bands[0].Columns["e_gas_n2o"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["e_gas_n2o"].Group = e.Layout.Bands[0].Groups["e_gas"];

            e.Layout.Bands[0].Columns["e_fossil_co2"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["e_fossil_co2"].Group = e.Layout.Bands[0].Groups["e_fossil"];

            e.Layout.Bands[0].Columns["e_fossil_ch4"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["e_fossil_ch4"].Group = e.Layout.Bands[0].Groups["e_fossil"];

            e.Layout.Bands[0].Columns["e_fossil_n2o"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["e_fossil_n2o"].Group = e.Layout.Bands[0].Groups["e_fossil"];

            e.Layout.Bands[0].Columns["e_peat_co2"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["e_peat_co2"].Group = e.Layout.Bands[0].Groups["e_peat"];

            e.Layout.Bands[0].Columns["e_peat_ch4"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["e_peat_ch4"].Group = e.Layout.Bands[0].Groups["e_peat"];

            e.Layout.Bands[0].Columns["e_peat_n2o"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["e_peat_n2o"].Group = e.Layout.Bands[0].Groups["e_peat"];

            // Biomass has only CH4 and N2O columns, which matches the CO2 skip for biomass in
            // grid12_InitializeRow.
            e.Layout.Bands[0].Columns["e_biomass_ch4"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["e_biomass_ch4"].Group = e.Layout.Bands[0].Groups["e_biomass"];

            e.Layout.Bands[0].Columns["e_biomass_n2o"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["e_biomass_n2o"].Group = e.Layout.Bands[0].Groups["e_biomass"];

            // The three total columns are the only ones given a light green background by this
            // layout.
            e.Layout.Bands[0].Columns["total_co2"].CellAppearance.BackColor = Color.LightGreen;
            e.Layout.Bands[0].Columns["total_co2"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["total_co2"].Group = e.Layout.Bands[0].Groups["e_total"];

            e.Layout.Bands[0].Columns["total_ch4"].CellAppearance.BackColor = Color.LightGreen;
            e.Layout.Bands[0].Columns["total_ch4"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["total_ch4"].Group = e.Layout.Bands[0].Groups["e_total"];

            e.Layout.Bands[0].Columns["total_n2o"].CellAppearance.BackColor = Color.LightGreen;
            e.Layout.Bands[0].Columns["total_n2o"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["total_n2o"].Group = e.Layout.Bands[0].Groups["e_total"];

            // These columns are hidden but remain in the data. grid12_InitializeRow reads
            // memo_item, ipcc_level, disabled_cells and every "_nk" column.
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

            // Both calls come after all columns are grouped and hidden, and before auto-resizing,
            // so the resize measures whatever those calls leave in the cells.
            AdjustDecimalPlaces();
            frmPreferences_AppPreferencesChanged(grid12, null);

            foreach (UltraGridColumn c in e.Layout.Bands[0].Columns)
            {
                // Widths are fitted only to the rows currently visible, so cells scrolled out of
                // view may later be clipped.
                c.PerformAutoResize(PerformAutoSizeType.VisibleRows, true); 
            }
        }

        /// <summary>
        /// Runs once per grid row. Writes go through drv.Row, so they change the underlying DataRow
        /// values and not only how the cell is displayed.
        /// </summary>
        private void grid12_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            DataRowView drv = (DataRowView)e.Row.ListObject;

            foreach (UltraGridCell c in e.Row.Cells)
            {
                // Every cell becomes read-only, so the values written below cannot be edited by
                // the user.
                c.Activation = Activation.NoEdit;
            }

            // The fuel suffixes build column names. For example, "peat" gives "a_peat",
            // "a_peat_nk", "e_peat_co2" and "e_peat_co2_nk".
            List<string> activity_fuels = new List<string>();
            activity_fuels.Add("solid");
            activity_fuels.Add("liquid");
            activity_fuels.Add("gas");
            activity_fuels.Add("peat");
            activity_fuels.Add("fossil");
            activity_fuels.Add("biomass");
            foreach (string f in activity_fuels)
            {
                // carry NO/NE info in activity column to emission column
                if ((string)e.Row.Cells["a_" + f + "_nk"].Value != "")
                {
                    // When an activity "_nk" value is non-empty, that text replaces the activity
                    // value and the cell is shown red on light grey. The cast expects each "_nk"
                    // column to hold a string, with an empty string meaning no entry.
                    drv.Row["a_" + f] = e.Row.Cells["a_" + f + "_nk"].Value;
                    e.Row.Cells["a_" + f].Appearance.BackColor = Color.LightGray;
                    e.Row.Cells["a_" + f].Appearance.ForeColor = Color.Red;
                }

                List<string> gases = new List<string>();
                gases.Add("co2");
                gases.Add("ch4");
                gases.Add("n2o");
                foreach(string g in gases)
                {
                    // CO2 emissions from biomass are not reported: skip them
                    if ("biomass" == f && "co2" == g) continue;

                    // some emissions are Not Estimated 
                    if ((string)e.Row.Cells["e_" + f + "_" + g + "_nk"].Value != "")
                    {
                        // An emission's own "_nk" text takes precedence. The activity-based copy
                        // in the else branch is used only when the emission "_nk" is empty.
                        drv.Row["e_" + f + "_" + g] = e.Row.Cells["e_" + f + "_" + g + "_nk"].Value;
                        e.Row.Cells["e_" + f + "_" + g].Appearance.BackColor = Color.LightGray;
                        e.Row.Cells["e_" + f + "_" + g].Appearance.ForeColor = Color.Red;
                    }
                    else
                    {
                        // some emissions are Not Occurring because the corresponding activity is Not Occurring
                        // carry NO/NE info from activity column to emission column
                        string s = (string)drv.Row["a_" + f + "_nk"];

                        // Any activity text containing the letter "C" is never copied to the
                        // emissions, even if it also contains "IE" or "NO".
                        if (!s.Contains("C"))
                        {
                            // Included Elsewhere or Not Occurring
                            if (s.Contains("IE") || s.Contains("NO"))
                            {
                                drv.Row["e_" + f + "_" + g] = s;
                                e.Row.Cells["e_" + f + "_" + g].Appearance.BackColor = Color.LightGray;
                                e.Row.Cells["e_" + f + "_" + g].Appearance.ForeColor = Color.Red;
                            }
                        }
                    }
                }
            }

            // grey to totals cells
            foreach (UltraGridCell c in e.Row.Cells)
            {
                // Cells still holding DBNull at this point get dark grey. Cells already coloured
                // by the steps above keep their colour because of the IsEmpty check.
                if (c.Value == DBNull.Value)
                {
                    if (c.Appearance.BackColor.IsEmpty)
                    {
                        c.Appearance.BackColor = Color.DarkGray;
                    }
                }
            }

            // disabled_cells holds an ArrayList of column names for this row. Each named cell is
            // cleared to DBNull and set to light grey. This runs after the dark grey pass, so it
            // replaces that colour, as well as any red-on-grey styling, for those cells.
            ArrayList disabled_cells = (ArrayList)e.Row.Cells["disabled_cells"].Value;
            foreach (string cell_name in disabled_cells)
            {
                drv.Row[cell_name] = DBNull.Value;
                e.Row.Cells[cell_name].Appearance.BackColor = Color.LightGray;
                e.Row.Cells[cell_name].ToolTipText = "";
            }

            // memo items
            if ((string)e.Row.Cells["memo_item"].Value == "Y")
            {
                // The loop starts at index 1, so the cell at index 0 keeps its colour while every
                // other cell in a memo row turns light salmon. That salmon overrides all the
                // colours set earlier in this method.
                for (int i = 1; i <= e.Row.Cells.Count - 1; i++)
                {
                    e.Row.Cells[i].Appearance.BackColor = Color.LightSalmon;
                }
            }

            // categories in bold
            if ((int)e.Row.Cells["ipcc_level"].Value <= 2)
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }
        }
    }
}
