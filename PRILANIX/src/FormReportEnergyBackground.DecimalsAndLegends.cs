/*
 * Builds one numeric display format from the decimal-places spinner, the strict-decimals checkbox
 * and the thousand-separator setting, and applies it to the value columns, summary rows and column
 * widths of each report grid that has a data source. Recalculate clears grid11 to grid14, refills
 * only the table behind the selected tab, binds it to its grid and shows its documentation text,
 * reporting any failure in a translated message box. Because AdjustDecimalPlaces skips grids whose
 * data source is null, it formats only the grids Recalculate left bound, plus grid15, which
 * Recalculate never touches. All visible text comes from the two getText overloads over
 * Translator, and the Legend members each wrap one text id, some adding a line break and a unit in
 * parentheses.
 */
using System;
using System.Windows.Forms;
using PRILANIX.Properties;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Excel;
using Spirit.TranslationManager;
using Infragistics.Win;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.Misc;

namespace PRILANIX
{
	public partial class FormReportEnergyBackground : System.Windows.Forms.Form, ITranslatable
	{
		/// <summary>
		/// Builds the format as an integer pattern plus an optional decimal part, then assigns it
		/// to named columns of each bound grid. For example, with the strict box checked, 3
		/// decimals and the separator setting on, the result is "###,###,###,##0.000", which always
		/// shows three decimals. Unchecked, it is "###,###,###,##0.###", which shows up to three
		/// and drops trailing zeros.
		/// </summary>
		private void AdjustDecimalPlaces()
		{
			int i;
			string strPrefix;
			// The "0" default keeps at least one integer digit, so a value below one shows as 0
			// and never as an empty integer part.
			string strFormat = "0";

			// Set format string:
			if (this.chkDecimalStrict.Checked)
				strPrefix = "0";
			else
				strPrefix = "#";
			// In a .NET custom numeric format, the commas insert the current culture's group
			// separator. The final "0" still guarantees one integer digit.
			if (Settings.Default.GridUseThousandSeparator)
				strFormat = "###,###,###,##0";
			string strDecimal = "";
			// numDecimal.Value is a decimal, so i is compared as a decimal. With a value of 0 the
			// loop never runs, and the format keeps no decimal point, so values are rounded to
			// whole numbers.
			for (i = 1; i <= numDecimal.Value; i++)
			{
				// Only the first pass adds the decimal point, so three passes give ".00" plus one
				// more prefix, never a second point.
				if (strDecimal == "")
					strDecimal = strDecimal + "." + strPrefix;
				else
					strDecimal += strPrefix;
			}

			strFormat += strDecimal;

			// An unbound grid has no band layout to format, so each grid is handled only while it
			// holds data. The column keys below must match the bound table's column names.
			if (this.grid11.DataSource != null)
			{
				this.grid11.DisplayLayout.Bands[0].Columns["a_solid"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["a_liquid"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["a_gas"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["a_fossil"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["a_peat"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["a_biomass"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["e_solid_co2"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["e_solid_ch4"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["e_solid_n2o"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["e_liquid_co2"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["e_liquid_ch4"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["e_liquid_n2o"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["e_gas_co2"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["e_gas_ch4"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["e_gas_n2o"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["e_fossil_co2"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["e_fossil_ch4"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["e_fossil_n2o"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["e_peat_co2"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["e_peat_ch4"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["e_peat_n2o"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["e_biomass_ch4"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["e_biomass_n2o"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["info_co2_captured"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["info_co2_biomass"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["total_co2"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["total_ch4"].Format = strFormat;
				this.grid11.DisplayLayout.Bands[0].Columns["total_n2o"].Format = strFormat;
				
				// ........................update summary rows......................     
				foreach (SummarySettings iSummary in this.grid11.DisplayLayout.Bands[0].Summaries)
				{
					// DisplayFormat takes a composite format string, so the pattern is wrapped as
					// an index-0 placeholder. For example, "0.##" becomes "{0:0.##}", and totals
					// round the same way as the cells.
					iSummary.DisplayFormat = "{0:" + strFormat + "}";
				}
				foreach (UltraGridColumn iColumn in this.grid11.DisplayLayout.Bands[0].Columns)
				{
				    // After the format changes, the rendered text can get wider or narrower, so
				    // every column of the band is resized to fit all of its rows.
				    iColumn.PerformAutoResize(PerformAutoSizeType.AllRowsInBand, true);
				}
				
			}

			// Same treatment as grid11, but this column set has no info_co2_captured or
			// info_co2_biomass entries.
			if (this.grid12.DataSource != null)
			{
				this.grid12.DisplayLayout.Bands[0].Columns["a_solid"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["a_liquid"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["a_gas"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["a_fossil"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["a_peat"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["a_biomass"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["e_solid_co2"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["e_solid_ch4"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["e_solid_n2o"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["e_liquid_co2"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["e_liquid_ch4"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["e_liquid_n2o"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["e_gas_co2"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["e_gas_ch4"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["e_gas_n2o"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["e_fossil_co2"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["e_fossil_ch4"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["e_fossil_n2o"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["e_peat_co2"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["e_peat_ch4"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["e_peat_n2o"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["e_biomass_ch4"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["e_biomass_n2o"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["total_co2"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["total_ch4"].Format = strFormat;
				this.grid12.DisplayLayout.Bands[0].Columns["total_n2o"].Format = strFormat;
				// ........................update summary rows......................             
				foreach (SummarySettings iSummary in this.grid12.DisplayLayout.Bands[0].Summaries)
				{
					iSummary.DisplayFormat = "{0:" + strFormat + "}";
				}
				foreach (UltraGridColumn iColumn in this.grid12.DisplayLayout.Bands[0].Columns)
				{
					iColumn.PerformAutoResize(PerformAutoSizeType.AllRowsInBand, true);
				}
			}

			// The memo grid is formatted with the same column keys as grid12, and its table is
			// bound together with grid12's on the ebt2 tab.
			if (this.grid12Memo.DataSource != null)
			{
				this.grid12Memo.DisplayLayout.Bands[0].Columns["a_solid"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["a_liquid"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["a_gas"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["a_fossil"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["a_peat"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["a_biomass"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["e_solid_co2"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["e_solid_ch4"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["e_solid_n2o"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["e_liquid_co2"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["e_liquid_ch4"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["e_liquid_n2o"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["e_gas_co2"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["e_gas_ch4"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["e_gas_n2o"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["e_fossil_co2"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["e_fossil_ch4"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["e_fossil_n2o"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["e_peat_co2"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["e_peat_ch4"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["e_peat_n2o"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["e_biomass_ch4"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["e_biomass_n2o"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["total_co2"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["total_ch4"].Format = strFormat;
				this.grid12Memo.DisplayLayout.Bands[0].Columns["total_n2o"].Format = strFormat;
				// ........................update summary rows......................     
				foreach (SummarySettings iSummary in this.grid12Memo.DisplayLayout.Bands[0].Summaries)
				{
					iSummary.DisplayFormat = "{0:" + strFormat + "}";
				}
				foreach (UltraGridColumn iColumn in this.grid12Memo.DisplayLayout.Bands[0].Columns)
				{
					iColumn.PerformAutoResize(PerformAutoSizeType.AllRowsInBand, true);
				}
			}

			// This grid has one activity column, three emission columns and the captured-CO2
			// column. Its summaries and widths are updated like the others.
			if (this.grid13.DataSource != null)
			{
				this.grid13.DisplayLayout.Bands[0].Columns["activity_value"].Format = strFormat;
				this.grid13.DisplayLayout.Bands[0].Columns["em_co2"].Format = strFormat;
				this.grid13.DisplayLayout.Bands[0].Columns["em_ch4"].Format = strFormat;
				this.grid13.DisplayLayout.Bands[0].Columns["em_n2o"].Format = strFormat;
				this.grid13.DisplayLayout.Bands[0].Columns["info_co2_captured"].Format = strFormat;
				// ........................update summary rows......................             
				foreach (SummarySettings iSummary in this.grid13.DisplayLayout.Bands[0].Summaries)
				{
					iSummary.DisplayFormat = "{0:" + strFormat + "}";
				}
				foreach (UltraGridColumn iColumn in this.grid13.DisplayLayout.Bands[0].Columns)
				{
					iColumn.PerformAutoResize(PerformAutoSizeType.AllRowsInBand, true);
				}
			}

			if (this.grid14.DataSource != null)
			{
				// Only co2_emissions gets the shared format here. Other columns keep their own
				// format, but all of them are still auto-resized.
				this.grid14.DisplayLayout.Bands[0].Columns["co2_emissions"].Format = strFormat;
				// ........................update summary rows......................             
				foreach (SummarySettings iSummary in this.grid14.DisplayLayout.Bands[0].Summaries)
				{
					iSummary.DisplayFormat = "{0:" + strFormat + "}";
				}
				foreach (UltraGridColumn iColumn in this.grid14.DisplayLayout.Bands[0].Columns)
				{
					iColumn.PerformAutoResize(PerformAutoSizeType.AllRowsInBand, true);
				}
			}
				

			// Ratio columns such as conv_factor and fraction_oxidised get the same decimal pattern
			// as the amounts. Unlike the grids above, this block does not auto-resize its columns.
			if (this.grid15.DataSource != null)
			{
				this.grid15.DisplayLayout.Bands[0].Columns["prod"].Format = strFormat;
				this.grid15.DisplayLayout.Bands[0].Columns["import"].Format = strFormat;
				this.grid15.DisplayLayout.Bands[0].Columns["export"].Format = strFormat;
				this.grid15.DisplayLayout.Bands[0].Columns["bunkers"].Format = strFormat;
				this.grid15.DisplayLayout.Bands[0].Columns["stock_change"].Format = strFormat;
				this.grid15.DisplayLayout.Bands[0].Columns["colF"].Format = strFormat;
				this.grid15.DisplayLayout.Bands[0].Columns["conv_factor"].Format = strFormat;
				this.grid15.DisplayLayout.Bands[0].Columns["colH"].Format = strFormat;
				this.grid15.DisplayLayout.Bands[0].Columns["carbon_content"].Format = strFormat;
				this.grid15.DisplayLayout.Bands[0].Columns["colJ"].Format = strFormat;
				this.grid15.DisplayLayout.Bands[0].Columns["excluded"].Format = strFormat;
				this.grid15.DisplayLayout.Bands[0].Columns["colL"].Format = strFormat;
				this.grid15.DisplayLayout.Bands[0].Columns["fraction_oxidised"].Format = strFormat;
				this.grid15.DisplayLayout.Bands[0].Columns["colN"].Format = strFormat;
				this.grid15.DisplayLayout.Bands[0].Columns["colO"].Format = strFormat;

				// ........................update summary rows......................             
				foreach (SummarySettings iSummary in this.grid15.DisplayLayout.Bands[0].Summaries)
				{
					iSummary.DisplayFormat = "{0:" + strFormat + "}";
				}
			}
		}
		
		/// <summary>
		/// Rebinds only the grid that belongs to the selected tab, so each switch reloads data
		/// through that table's FillData.
		/// </summary>
		private void Recalculate()
		{
			// With no tab selected, the method returns before clearing anything, so the grids keep
			// their current bindings.
			if (this.tab.SelectedTab == null)
				return;
			
			// Clearing grid11 to grid14 first leaves only the selected tab's grid bound, so a
			// later AdjustDecimalPlaces formats only that grid. grid15 is left as it is.
			this.grid11.DataSource = null;
			this.grid12.DataSource = null;
			this.grid12Memo.DataSource = null;
			this.grid13.DataSource = null;
			this.grid14.DataSource = null;

			try
			{
				// A tab key other than the four below leaves every cleared grid empty and
				// txtDocBox unchanged.
				switch (tab.SelectedTab.Key)
				{
					case "ebt1":
						ebt1Table.FillData();
						this.grid11.DataSource = ebt1Table;
						this.txtDocBox.Text = ebt1Table.Documentation;
						break;
					case "ebt2":
						// The ebt2 tab fills two tables, the main one and the memo items, and
						// binds them to grid12 and grid12Memo.
						ebt2Table.FillData();
						ebt2MemoTable.FillMemoItems();
						this.grid12.DataSource = ebt2Table;
						this.grid12Memo.DataSource = ebt2MemoTable;
						this.txtDocBox.Text = ebt2Table.Documentation;
						break;
					case "ebt3":
						ebt3Table.FillData();
						this.grid13.DataSource = ebt3Table;
						this.txtDocBox.Text = ebt3Table.Documentation;
						break;
					case "ebt4":
						ebt4Table.FillData();
						this.grid14.DataSource = ebt4Table;
						this.txtDocBox.Text = ebt4Table.Documentation;
						break;
				}
			}
			catch (Exception e)
			{
				// Shows text 1326 and the exception message under title 122. If FillData throws,
				// the assignment after it never runs, so that tab's grid stays unbound and its
				// documentation text is not updated.
				MessageBox.Show(string.Format("{0} {1}", getText(1326), e.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		

		// For Text Translations:
		// 1. getText(textmessageid)
		// To get Text with id textmessageid 
		// 2. getText(ctrl)
		// To get text appropriate to the actual hierarchical position of the ctrl
		private string getText(int id)
		{
			return Translator.getTextByID(id);
		}
		private string getText(System.Windows.Forms.Control ctrl)
		{
			return Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
		}
		
		private string LegendStep(int x)
		{
			// Appends the number after text 1203 with a space between them. For example, x = 2
			// gives that text followed by " 2".
			return string.Format("{0} {1}", getText(1203), x);
		}

		/// <summary>
		/// Formatting with "{0}" returns the translated text unchanged. Per string.Format, a null
		/// text would come back as an empty string.
		/// </summary>
		private string LegendProduction
		{
			get
			{
				return string.Format("{0}", getText(377));
			}
		}

		private string LegendImports
		{
			get
			{
				return string.Format("{0}", getText(378));
			}
		}

		private string LegendExports
		{
			get
			{
				return string.Format("{0}", getText(379));
			}
		}

		private string LegendInternationalBunkers
		{
			get
			{
				return string.Format("{0}", getText(1204));
			}
		}

		private string LegendStockChange
		{
			get
			{
				return string.Format("{0}", getText(1148));
			}
		}

		private string LegendApparentConsumption
		{
			get
			{
				return string.Format("{0}", getText(1205));
			}
		}

		private string LegendConversionFactor
		{
			get
			{
				return string.Format("{0}", getText(218));
			}
		}

		private string LegendConversionFactorWithUnit
		{
			get
			{
				// The line break comes first, then text 218 and the unit in parentheses on the
				// same line. The unit is the translated text 543 from LegendUnit, giving a string
				// of the form break, text, "(TJ/unit)".
				return string.Format("{0}{1}(TJ/{2})", System.Environment.NewLine, getText(218), LegendUnit);
			}
		}

		private string LegendUnit
		{
			get
			{
				return getText(543);
			}
		}

		/// <summary>
		/// Uses the same text id 1205 as LegendApparentConsumption, so both return identical text.
		/// </summary>
		private string LegendApparentConsumptionTJ
		{
			get
			{
				return string.Format("{0}", getText(1205));
			}
		}

		private string LegendApparentConsumptionTJWithUnit
		{
			get
			{
				// The arguments are placed in swapped order: the text comes first, then the line
				// break, then "(TJ)". This puts the unit on its own second line, unlike
				// LegendConversionFactorWithUnit, where the break leads.
				return string.Format("{1}{0}(TJ)", System.Environment.NewLine, getText(1205));
			}
		}

		private string LegendCarbonContent
		{
			get
			{
				return string.Format("{0}", getText(1206));
			}
		}

		private string LegendCarbonContentWithUnit
		{
			get
			{
				// Same layout as LegendApparentConsumptionTJWithUnit: the translated text, a line
				// break, then the unit in parentheses.
				return string.Format("{1}{0}(t C/TJ)", System.Environment.NewLine, getText(1206));
			}
		}

		private string LegendTotalCarbon
		{
			get
			{
				return string.Format("{0}", getText(1207));
			}
		}

		private string LegendTotalCarbonWithUnit
		{
			get
			{
				// The "(Gg C)" unit on a second line is shared by the total, excluded, net and
				// actual carbon legends that follow.
				return string.Format("{1}{0}(Gg C)", System.Environment.NewLine, getText(1207));
			}
		}

		private string LegendExcludedCarbon
		{
			get
			{
				return string.Format("{0}", getText(1208));
			}
		}

		private string LegendExcludedCarbonWithUnit
		{
			get
			{
				return string.Format("{1}{0}(Gg C)", System.Environment.NewLine, getText(1208));
			}
		}

		private string LegendNetCarbonEmissions
		{
			get
			{
				return string.Format("{0}", getText(1209));
			}
		}

		private string LegendNetCarbonEmissionsWithUnit
		{
			get
			{
				return string.Format("{1}{0}(Gg C)", System.Environment.NewLine, getText(1209));
			}
		}

		private string LegendFractionOfCarbonOxidised
		{
			get
			{
				return string.Format("{0}", getText(1210));
			}
		}

		private string LegendActualCEmissions
		{
			get
			{
				return string.Format("{0}", getText(1211));
			}
		}

		private string LegendActualCEmissionsWithUnit
		{
			get
			{
				return string.Format("{1}{0}(Gg C)", System.Environment.NewLine, getText(1211));
			}
		}

		private string LegendActualCO2Emissions
		{
			get
			{
				// Uses text id 1211, the same as LegendActualCEmissions. The two differ only in
				// their WithUnit forms, which append "(Gg C)" or "(Gg CO2)".
				return string.Format("{0}", getText(1211));
			}
		}

		private string LegendActualCO2EmissionsWithUnit
		{
			get
			{
				return string.Format("{1}{0}(Gg CO2)", System.Environment.NewLine, getText(1211));
			}
		}

		private string LegendFuelTypes
		{
			get
			{
				// From here on, many legends return getText directly rather than through
				// string.Format, so whatever the translator returns is passed through as is.
				return getText(1212);
			}
		}

		private string LegendRemark
		{
			get
			{
				return getText(144);
			}
		}

		private string LegendTJUnit
		{
			get
			{
				// Builds the same "TJ/unit" suffix that LegendConversionFactorWithUnit embeds, but
				// without the parentheses or the line break.
				return string.Format("TJ/{0}", LegendUnit);
			}
		}

		private string LegendTable
		{
			get
			{
				return getText(762);
			}
		}

		private string LegendEnergyBackgroundTable
		{
			get
			{
				return getText(1350);
			}
		}

		private string LegendOverview
		{
			get
			{
				return getText(1351);
			}
		}

		private string LegendreferenceApprocah
		{
			get
			{
				return getText(1352);
			}
		}

		private string LegendIPCCCategories
		{
			get
			{
				return getText(153);
			}
		}

		private string LegendActivityTj
		{
			get
			{
				// Unlike the WithUnit legends, "(TJ)" follows text 270 after a space on the same
				// line.
				return string.Format("{0} (TJ)", getText(270));
			}
		}

		private string LegendEmissions
		{
			get
			{
				return getText(311);
			}
		}

		private string LegendSolid
		{
			get
			{
				// LegendSolid through LegendBiomass supply one caption each for the fuel groups
				// that match the a_ and e_ column families formatted in AdjustDecimalPlaces.
				return getText(1353);
			}
		}

		private string LegendLiquid
		{
			get
			{
				return getText(1354);
			}
		}

		private string LegendGas
		{
			get
			{
				return getText(247);
			}
		}

		private string LegendOtherFossilFuels
		{
			get
			{
				return getText(1355);
			}
		}

		private string LegendPeat
		{
			get
			{
				return getText(1356);
			}
		}

		private string LegendBiomass
		{
			get
			{
				return getText(909);
			}
		}

		private string LegendTotal
		{
			get
			{
				// Returns text 520 unchanged, like the other single-id legends in this block.
				return getText(520);
			}
		}

		private string LegendInformationItems
		{
			get
			{
				return getText(1357);
			}
		}

		private string LegendCO2AmountCaptured
		{
			get
			{
				// LegendCO2AmountCaptured (id 1358) and LegendAmountCaptured (id 221) come from
				// different text ids, so their wording can differ.
				return getText(1358);
			}
		}

		private string LegendBiomassCO2Emitted
		{
			get
			{
				return getText(1359);
			}
		}

		private string LegendMemoItems
		{
			get
			{
				return getText(1360);
			}
		}

		private string LegendAmountCaptured
		{
			get
			{
				return getText(221);
			}
		}

		private string LegendInformationItem
		{
			get
			{
				return getText(1361);
			}
		}

		private string LegendActivityData
		{
			get
			{
				return getText(551);
			}
		}

		private string LegendDescription
		{
			get
			{
				return getText(542);
			}
		}

		private string LegendValue
		{
			get
			{
				return getText(347);
			}
		}

		private string LegendCategory
		{
			get
			{
				return getText(168);
			}
		}

		private string LegendConfidential
		{
			get
			{
				// The remaining legends each return one translated text id with no added
				// formatting.
				return getText(238);
			}
		}

		private string LegendIE
		{
			get
			{
				return getText(237);
			}
		}

		private string LegendNE
		{
			get
			{
				return getText(214);
			}
		}

		private string LegendNO
		{
			get
			{
				return getText(239);
			}
		}

		private string LegendMissingValue
		{
			get
			{
				// Returns text 166 as is. Like the other direct legends, it passes through
				// whatever getText returns, including null.
				return getText(166);
			}
		}

	}
}
