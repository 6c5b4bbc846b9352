/*
 * Sets up the grid that shows a report table of activity and emission values by fuel type.
 * grid_InitializeLayout runs once per layout: it builds a two-level header of groups over the
 * bound columns, hides the helper columns, applies number formatting and preferences, and makes
 * every column read-only. grid11_InitializeRow then runs for each bound row and reads the hidden
 * "_nk" columns. It writes their marks into the visible value columns of the underlying DataRow,
 * so the bound data itself changes and is not just repainted. It also colours marked and empty
 * cells and bolds top-level categories.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win.Misc;
using Spirit.TranslationManager;
using System.Runtime.InteropServices;
using PRILANIX;

namespace PRILANIX {
	public partial class FormReportEnergyBackground : Form, ITranslatable {

		#region Все, что связано с шапкой таблицы
		/// <summary>
		/// Band 0 gets two group-header lines and three column-header lines so that wrapped
		/// captions fit. UseFixedHeaders is what lets the "category" group below stay pinned while
		/// the other columns scroll horizontally.
		/// </summary>
		private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
			e.Layout.Bands[0].GroupHeaderLines = 2;
			e.Layout.Bands[0].ColHeaderLines = 3;
			e.Layout.UseFixedHeaders = true;
			e.Layout.Override.AllowDelete = DefaultableBoolean.False;
			e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

			#region Группы
			// Group keys are looked up again by name when columns are assigned below, so a renamed
			// key must be renamed in both places. Captions come from the translatable Legend*
			// members. Each emission group puts the fuel name on a second header line and ends
			// with " (Gg)".
			e.Layout.Bands[0].Groups.Add("category", LegendIPCCCategories);
			e.Layout.Bands[0].Groups["category"].Header.Fixed = true;
			e.Layout.Bands[0].Groups.Add("activity", LegendActivityTj);
			e.Layout.Bands[0].Groups.Add("e_solid", LegendEmissions + Environment.NewLine + LegendSolid + " (Gg)");
			e.Layout.Bands[0].Groups.Add("e_liquid", LegendEmissions + Environment.NewLine + LegendLiquid + " (Gg)");
			e.Layout.Bands[0].Groups.Add("e_gas", LegendEmissions + Environment.NewLine + LegendGas + " (Gg)");
			e.Layout.Bands[0].Groups.Add("e_fossil", LegendEmissions + Environment.NewLine + LegendOtherFossilFuels + " (Gg)");
			e.Layout.Bands[0].Groups.Add("e_peat", LegendEmissions + Environment.NewLine + LegendPeat + " (Gg)");
			e.Layout.Bands[0].Groups.Add("e_biomass", LegendEmissions + Environment.NewLine + LegendBiomass + " (Gg)");
			e.Layout.Bands[0].Groups.Add("e_total", LegendEmissions + Environment.NewLine + LegendTotal + " (Gg)");
			e.Layout.Bands[0].Groups.Add("i_item", LegendInformationItems + " (Gg)");
			#endregion

			#region Колонки
			// The category column's own caption is empty because its group header already carries
			// the text. Width 300 is set here, but it may be changed by the auto-resize loop at
			// the end of this method.
			e.Layout.Bands[0].Columns["category"].Header.Caption = "";
			e.Layout.Bands[0].Columns["category"].Group = e.Layout.Bands[0].Groups["category"];
			e.Layout.Bands[0].Columns["category"].Width = 300;
			e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

			// Activity columns take their fuel captions from the Legend* members because they sit
			// under the shared "activity" group header.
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

			// The emission columns set no caption here, so their headers show whatever the grid
			// takes from the bound columns. Only alignment and group are assigned.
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

			// Only CH4 and N2O are configured for biomass. This matches grid11_InitializeRow,
			// which skips the biomass/CO2 pair.
			e.Layout.Bands[0].Columns["e_biomass_ch4"].CellAppearance.TextHAlign = HAlign.Center;
			e.Layout.Bands[0].Columns["e_biomass_ch4"].Group = e.Layout.Bands[0].Groups["e_biomass"];
			e.Layout.Bands[0].Columns["e_biomass_n2o"].CellAppearance.TextHAlign = HAlign.Center;
			e.Layout.Bands[0].Columns["e_biomass_n2o"].Group = e.Layout.Bands[0].Groups["e_biomass"];

			e.Layout.Bands[0].Columns["info_co2_captured"].Group = e.Layout.Bands[0].Groups["i_item"];
			e.Layout.Bands[0].Columns["info_co2_captured"].CellAppearance.TextHAlign = HAlign.Center;
			e.Layout.Bands[0].Columns["info_co2_captured"].Header.Caption = LegendCO2AmountCaptured;
			e.Layout.Bands[0].Columns["info_co2_biomass"].Group = e.Layout.Bands[0].Groups["i_item"];
			e.Layout.Bands[0].Columns["info_co2_biomass"].CellAppearance.TextHAlign = HAlign.Center;
			e.Layout.Bands[0].Columns["info_co2_biomass"].Header.Caption = LegendBiomassCO2Emitted;

			// LightGreen is a column-level CellAppearance. A cell-level check of
			// Appearance.BackColor in grid11_InitializeRow does not see it, so an empty total cell
			// can still be turned DarkGray.
			e.Layout.Bands[0].Columns["total_co2"].CellAppearance.BackColor = System.Drawing.Color.LightGreen;
			e.Layout.Bands[0].Columns["total_co2"].CellAppearance.TextHAlign = HAlign.Center;
			e.Layout.Bands[0].Columns["total_co2"].Group = e.Layout.Bands[0].Groups["e_total"];
			e.Layout.Bands[0].Columns["total_ch4"].CellAppearance.BackColor = System.Drawing.Color.LightGreen;
			e.Layout.Bands[0].Columns["total_ch4"].CellAppearance.TextHAlign = HAlign.Center;
			e.Layout.Bands[0].Columns["total_ch4"].Group = e.Layout.Bands[0].Groups["e_total"];
			e.Layout.Bands[0].Columns["total_n2o"].CellAppearance.BackColor = System.Drawing.Color.LightGreen;
			e.Layout.Bands[0].Columns["total_n2o"].CellAppearance.TextHAlign = HAlign.Center;
			e.Layout.Bands[0].Columns["total_n2o"].Group = e.Layout.Bands[0].Groups["e_total"];
			#endregion

			#region Скрытые столбцы
			// These columns stay in the band even while hidden. grid11_InitializeRow reads
			// ipcc_level and every "_nk" column from the row's cells, so they must not be removed
			// from the data source.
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
			#endregion

			// Runs the preferences handler directly, with grid11 as the sender and null event
			// args, so its settings are in effect from the first display of the grid.
			AdjustDecimalPlaces();

			frmPreferences_AppPreferencesChanged(grid11, null);

			// Every column, hidden ones included, is set to NoEdit, so the whole grid is
			// read-only. Widths are auto-sized from the rows currently visible, not from all rows.
			foreach (UltraGridColumn column in e.Layout.Bands[0].Columns) {
				column.CellActivation = Activation.NoEdit;
				column.PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
			}

		}

		#endregion

		/// <summary>
		/// Переносит пометки о неключах в ячейки и закрашивает серым пустые ячейки
		/// </summary>
		private void grid11_InitializeRow(object sender, InitializeRowEventArgs e) {
			// The cast requires the grid to be bound through a DataView. Assignments to view.Row
			// change the underlying DataTable values, not just the cell text.
			DataRowView view = (DataRowView)e.Row.ListObject;

			// Each suffix is joined into column names such as "a_gas" and "e_gas_n2o_nk". Every
			// combination used below must exist as a column, or the indexer lookup fails.
			List<string> list = new List<string>();
			list.Add("solid");
			list.Add("liquid");
			list.Add("gas");
			list.Add("peat");
			list.Add("fossil");
			list.Add("biomass");

			string nk;
			foreach (string type in list) {
				
				// Вставляем пометки о неключах в исходные данные об активности (Если есть)
				if ((string)e.Row.Cells["a_" + type + "_nk"].Value != "") {
					view.Row["a_" + type] = e.Row.Cells["a_" + type + "_nk"].Value;
					e.Row.Cells["a_" + type].Appearance.BackColor = System.Drawing.Color.LightGray;
					e.Row.Cells["a_" + type].Appearance.ForeColor = System.Drawing.Color.Red;
				}

				// The gas list is rebuilt for each fuel. The biomass/CO2 pair is skipped because
				// no e_biomass_co2 column is set up in the layout.
				List<string> listGHG = new List<string>();
				listGHG.Add("co2");
				listGHG.Add("ch4");
				listGHG.Add("n2o");
				foreach (string ghg in listGHG) {
					if (type == "biomass" && ghg == "co2") {
						continue;
					}

					// Вставляем пометки о неключах в исходные данные о выбросах (Если есть)
					if ((string)e.Row.Cells["e_" + type + "_" + ghg + "_nk"].Value != "") {
						view.Row["e_" + type + "_" + ghg] = e.Row.Cells["e_" + type + "_" + ghg + "_nk"].Value;
						e.Row.Cells["e_" + type + "_" + ghg].Appearance.BackColor = System.Drawing.Color.LightGray;
						e.Row.Cells["e_" + type + "_" + ghg].Appearance.ForeColor = System.Drawing.Color.Red;
					} else {
						// Проекция пометки активности на выброс того же топлива
						nk = (string)view.Row["a_" + type + "_nk"];
						if (!nk.Contains("C")) {
							if (nk.Contains("IE") || nk.Contains("NO")) {
								view.Row["e_" + type + "_" + ghg] = nk;
								e.Row.Cells["e_" + type + "_" + ghg].Appearance.BackColor = System.Drawing.Color.LightGray;
								e.Row.Cells["e_" + type + "_" + ghg].Appearance.ForeColor = System.Drawing.Color.Red;
							}
						}
					}
				} // foreach ghg
			}

			// Runs after the mark copying, so a cell that received a mark already holds a value
			// and is not caught here. Any remaining DBNull cell with no cell-level back colour
			// turns DarkGray.
			foreach (UltraGridCell cell in e.Row.Cells) {
				if (cell.Value == DBNull.Value) {
					if (cell.Appearance.BackColor.IsEmpty) {
						cell.Appearance.BackColor = System.Drawing.Color.DarkGray;
					}
				}
			}

			// Категории 1 и 2 уровней - жирным шрифтом
			if ((int)e.Row.Cells["ipcc_level"].Value <= 2) {
				e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
			}

		}

	}
}
