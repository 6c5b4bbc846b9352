/*
 * Shows a grid of per-category uncertainty figures for a chosen pair of inventory years, with a
 * documentation text stored per year pair and an Excel export of both. Load applies saved settings
 * and fills the two year lists. Picking a year runs the combo handlers, which keep year t after
 * the base year where they can, reload the documentation and call btnCalculate_Click. That handler
 * fills dataTable and binds it, which raises grid_InitializeLayout to build columns, summaries and
 * number formats. The handlers share dataTable, the documentation string and
 * lastExportedRowNumber, and the constructor's four event subscriptions are removed in FormClosed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using Spirit.TranslationManager;
using PRILANIX;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Excel;

namespace PRILANIX {
	public partial class FormReportUncertainty : Form, ITranslatable {

		/// <summary>
		/// Created once and reused for every calculation: BaseYear and YearT are set before each
		/// FillData, and its UncertaintyTotal and UncertaintyTrend values feed the custom grid
		/// summaries.
		/// </summary>
		UncertaintyReportDataTable dataTable;

		/// <summary>
		/// Text last loaded from or saved to the database, with apostrophes already replaced by
		/// backticks after a save. Validating compares the box against it to detect edits, and the
		/// Excel export writes this string rather than the box text.
		/// </summary>
		string documentation;

		/// <summary>
		/// Written by excelExporter_EndExport while excelExporter.Export runs, then read right
		/// afterwards to place the documentation section below the exported rows.
		/// </summary>
		int lastExportedRowNumber;

		private SharedItems ShrItems { get; set; }
		private ICodeListManager<Gas, short> MngGas { get; set; }

		public FormReportUncertainty() {
			documentation = "";
			// The wait cursor stays until FormReportUncertainty_Shown resets it, covering
			// construction and the first calculation run from Load.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			InitializeComponent();
			ShrItems = SharedItems.Instance;

			dataTable = new UncertaintyReportDataTable();

			// These long-lived publishers hold references to the form until
			// FormUncertaintyAnalysis_FormClosed removes each handler, so any subscription added
			// here must also be removed there.
			Program.currentUser.BeforeUserLogout += currentUser_BeforeUserLogout;
			DatabaseManager.Instance.OnConnectionClosed += DatabaseManager_OnConnectionClosed;
			Program.frmPreferences.AppPreferencesChanged += frmPreferences_AppPreferencesChanged;
			Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;
			translateTexts();
		}

		private void DatabaseManager_OnConnectionClosed() {
			this.Close();
		}

		/// <summary>
		/// grid_InitializeLayout also calls this directly with null args, so the body must cope
		/// with a null argument.
		/// </summary>
		private void frmPreferences_AppPreferencesChanged(object sender, AppPreferencesChangedEventArgs args) {
			UltraUtilities.ApplyStyle2Grid(this.grid, args);
			AdjustDecimalPlaces();
		}

		private void currentUser_BeforeUserLogout(object sender, UserEventArgs args) {
			this.Close();
		}

		/// <summary>
		/// Setting these two controls raises their change handlers, but AdjustDecimalPlaces does
		/// nothing until the grid is bound. NumericUpDown throws if the stored value falls outside
		/// 0 to 8.
		/// </summary>
		private void FormReportUncertainty_Load(object sender, EventArgs e) {
			this.numDecimal.Value = Properties.Settings.Default.ReportDecimalPlaces;
			this.chkDecimalStrict.Checked = Properties.Settings.Default.ReportDecimalPlacesStrict;
			FillAvailableYears();
		}

		private void FormReportUncertainty_Shown(object sender, EventArgs e) {
			if (Properties.Settings.Default.OpenReportsMaximized) {
				this.WindowState = FormWindowState.Maximized;
			}
			Cursor.Current = System.Windows.Forms.Cursors.Default;
		}

		/// <summary>
		/// Both combos get the same Inventory objects in the dictionary's enumeration order. The
		/// combo handlers treat the next index as a later year and the previous index as an earlier
		/// one, so that order must be ascending by year.
		/// </summary>
		void FillAvailableYears() {
			try {
				comBaseYear.Items.Clear();
				comYearT.Items.Clear();
				IDictionary<int, Inventory> inventories = Inventory.GetExistingInventories();
				foreach (KeyValuePair<int, Inventory> pair in inventories) {
					comBaseYear.Items.Add(pair.Value);
					comYearT.Items.Add(pair.Value);
				}
				if (comBaseYear.Items.Count > 0) {
					// Select the years in base year and year t comboboxes
					foreach (Inventory inventory in comBaseYear.Items) {
						// Selecting the base year fires comBaseYear_SelectedIndexChanged, which
						// returns at once because year t has no selection yet. The first
						// calculation therefore starts when year t is set below.
						if (inventory.Year == ShrItems.YearBaseUA) {
							comBaseYear.SelectedItem = inventory;
							break;
						}
					}
					if (comBaseYear.SelectedItem == null) {
						comBaseYear.SelectedIndex = 0;
					}
					// Year t defaults to the current inventory when it is not earlier than the
					// base year, otherwise to the last item. For example, base 1990 with current
					// 2020 gives 2020, while base 1990 with current 1985 gives the last year in
					// the list.
					if (ShrItems.CurrentInventory.Year >= ((Inventory)comBaseYear.SelectedItem).Year) {
						comYearT.SelectedItem = ShrItems.CurrentInventory;
					} else {
						comYearT.SelectedIndex = comYearT.Items.Count - 1;
					}
				}
			} catch (Exception ex) {
				// Any failure leaves the combos as far as they got and shows the message. No
				// calculation runs if year t was never selected.
				MessageBox.Show(string.Format("{0} {1}", getText(1309), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Both combos must have a selection, which is the case only after FillAvailableYears has
		/// set year t.
		/// </summary>
		private void comBaseYear_SelectedIndexChanged(object sender, EventArgs e) {
			if (comBaseYear.SelectedItem == null || comYearT.SelectedItem == null) {
				return;
			}

			Inventory baseYear = (Inventory)comBaseYear.SelectedItem;
			Inventory yearT = (Inventory)comYearT.SelectedItem;

			// Make sure to select a valid year in the year t combobox
			if (yearT.Year <= baseYear.Year) {
				if (comBaseYear.SelectedIndex < comBaseYear.Items.Count - 1) {
					comYearT.SelectedIndex = comBaseYear.SelectedIndex + 1;
				} else {
					comYearT.SelectedIndex = comBaseYear.SelectedIndex;
				}
			}

			FillDocumentation();
			btnCalculate_Click(null, null);
		}

		/// <summary>
		/// Mirror of the base-year handler: it pushes the base year below year t. With years 1990,
		/// 2000, 2010, choosing year t 2000 while the base is 2010 moves the base to 1990. Choosing
		/// year t 1990 while the base is 1990 leaves both equal, which hides the trend columns.
		/// </summary>
		private void comYearT_SelectedIndexChanged(object sender, EventArgs e) {
			if (comBaseYear.SelectedItem == null || comYearT.SelectedItem == null) {
				return;
			}

			Inventory baseYear = (Inventory)comBaseYear.SelectedItem;
			Inventory yearT = (Inventory)comYearT.SelectedItem;

			// Make sure to select a valid year in the base year combobox
			if (yearT.Year <= baseYear.Year) {
				if (comYearT.SelectedIndex > 0) {
					comBaseYear.SelectedIndex = comYearT.SelectedIndex - 1;
				} else {
					comBaseYear.SelectedIndex = comYearT.SelectedIndex;
				}
			}

			FillDocumentation();
			btnCalculate_Click(null, null);
		}

		/// <summary>
		/// This runs each time btnCalculate_Click assigns the data source. The column keys used
		/// here, in AdjustDecimalPlaces and in translateGrid must match the columns that dataTable
		/// produces.
		/// </summary>
		private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e) {

			e.Layout.Override.AllowAddNew = AllowAddNew.No;
			e.Layout.Override.AllowDelete = DefaultableBoolean.False;
			// Six header lines leave room for the captions below, which wrap and also contain
			// explicit line breaks.
			e.Layout.Bands[0].ColHeaderLines = 6;
			e.Layout.UseFixedHeaders = true;
			e.Layout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
			e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

			e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = Color.LightGray;
			e.Layout.Bands[0].Columns["category"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["category"].Header.Fixed = true;
			e.Layout.Bands[0].Columns["category"].MergedCellStyle = MergedCellStyle.Never;
			e.Layout.Bands[0].Columns["category"].Header.Caption = LegendPRILANIXCategories;

			e.Layout.Bands[0].Columns["gas"].CellAppearance.BackColor = Color.LightGray;
			e.Layout.Bands[0].Columns["gas"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["gas"].Header.Fixed = true;
			e.Layout.Bands[0].Columns["gas"].Header.Caption = LegendGas;

			e.Layout.Bands[0].Columns["em_base_year"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["em_base_year"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["em_base_year"].Header.Caption = string.Format("{1}{0}({2})", Environment.NewLine, LegendBaseYearEmissionsOrRemovals, LegendGgCO2Equivalent);
			e.Layout.Bands[0].Columns["em_base_year"].MaxWidth = 120;

			e.Layout.Bands[0].Columns["em_year_t"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["em_year_t"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["em_year_t"].Header.Caption = string.Format("{1}{0}({2})", Environment.NewLine, LegendYearTEmissionsOrRemovals, LegendGgCO2Equivalent);
			e.Layout.Bands[0].Columns["em_year_t"].MaxWidth = 120;

			e.Layout.Bands[0].Columns["adu"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["adu"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["adu"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendActivityDataUncertainty);
			e.Layout.Bands[0].Columns["adu"].MaxWidth = 120;

			e.Layout.Bands[0].Columns["efu"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["efu"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["efu"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendEmissionFactorUncertainty);
			e.Layout.Bands[0].Columns["efu"].MaxWidth = 120;

			e.Layout.Bands[0].Columns["u_combined"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["u_combined"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["u_combined"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendCombinedUncertainty);
			e.Layout.Bands[0].Columns["u_combined"].MaxWidth = 120;

			e.Layout.Bands[0].Columns["cont_variance"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["cont_variance"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["cont_variance"].Header.Caption = LegendContributionVarianceYearT;
			e.Layout.Bands[0].Columns["cont_variance"].MaxWidth = 200;

			e.Layout.Bands[0].Columns["em_trend"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["em_trend"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["em_trend"].Header.Caption = string.Format("{1}{0}({2})", Environment.NewLine, LegendEmissionTrend, LegendPercentBaseYear);
			e.Layout.Bands[0].Columns["em_trend"].MaxWidth = 200;

			e.Layout.Bands[0].Columns["u_trend_total"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["u_trend_total"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["u_trend_total"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendUncertaintyTotalEmissions);
			e.Layout.Bands[0].Columns["u_trend_total"].MaxWidth = 200;

			e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
			e.Layout.Bands[0].Columns["fuel_type_id"].Hidden = true;
			e.Layout.Bands[0].Columns["gas_id"].Hidden = true;

			// If the base year and year t are the same, then hide some columns
			if (((Inventory)comBaseYear.SelectedItem).Year == ((Inventory)comYearT.SelectedItem).Year) {
				e.Layout.Bands[0].Columns["em_year_t"].Hidden = true;
				e.Layout.Bands[0].Columns["em_trend"].Hidden = true;
				e.Layout.Bands[0].Columns["u_trend_total"].Hidden = true;
			}


			// Each summary is keyed by name, and AdjustDecimalPlaces and translateGrid later look
			// them up by those keys. The letters in the Sum captions are fixed text.
			e.Layout.Bands[0].SummaryFooterCaption = "Total";

			e.Layout.Bands[0].Summaries.Add("em_base_year", SummaryType.Sum, e.Layout.Bands[0].Columns["em_base_year"], SummaryPosition.UseSummaryPositionColumn);
			e.Layout.Bands[0].Summaries["em_base_year"].DisplayFormat = "Sum(C): {0:0.000}";

			e.Layout.Bands[0].Summaries.Add("em_year_t", SummaryType.Sum, e.Layout.Bands[0].Columns["em_year_t"], SummaryPosition.UseSummaryPositionColumn);
			e.Layout.Bands[0].Summaries["em_year_t"].DisplayFormat = "Sum(D): {0:0.000}";

			e.Layout.Bands[0].Summaries.Add("cont_variance", SummaryType.Sum, e.Layout.Bands[0].Columns["cont_variance"], SummaryPosition.UseSummaryPositionColumn);
			e.Layout.Bands[0].Summaries["cont_variance"].DisplayFormat = "Sum(H): {0:0.000}";

			// The custom summary is built from the value dataTable holds at layout time, so it
			// reflects the years used in the latest FillData.
			UASummaryCalculator calcUncertaintyTotal = new UASummaryCalculator(dataTable.UncertaintyTotal);
			// This custom summary shares the cont_variance column with the plain sum above, so the
			// footer under that column shows two values.
			e.Layout.Bands[0].Summaries.Add("cont_variance2", SummaryType.Custom, calcUncertaintyTotal, e.Layout.Bands[0].Columns["cont_variance"], SummaryPosition.UseSummaryPositionColumn, e.Layout.Bands[0].Columns["cont_variance"]);
			e.Layout.Bands[0].Summaries["cont_variance2"].DisplayFormat = string.Format("{0}: {{0:0.000}}", LegendUncertaintyInTotalInventory);

			e.Layout.Bands[0].Summaries.Add("u_trend_total", SummaryType.Sum, e.Layout.Bands[0].Columns["u_trend_total"], SummaryPosition.UseSummaryPositionColumn);
			e.Layout.Bands[0].Summaries["u_trend_total"].DisplayFormat = "Sum(M): {0:0.000}";

			UASummaryCalculator calcTotalTrend = new UASummaryCalculator(dataTable.UncertaintyTrend);
			e.Layout.Bands[0].Summaries.Add("u_trend_total2", SummaryType.Custom, calcTotalTrend, e.Layout.Bands[0].Columns["u_trend_total"], SummaryPosition.UseSummaryPositionColumn, e.Layout.Bands[0].Columns["u_trend_total"]);
			e.Layout.Bands[0].Summaries["u_trend_total2"].DisplayFormat = string.Format("{0}: {{0:0.000}}", LegendTrendUncertainty);

			// This replaces the fixed three-decimal formats set above with the user's chosen
			// format, then reapplies the grid style.
			AdjustDecimalPlaces();
			frmPreferences_AppPreferencesChanged(this.grid, null);

			// Auto-resizing comes last so widths fit the final captions and formats, and hidden
			// columns are skipped.
			foreach (UltraGridColumn col in this.grid.DisplayLayout.Bands[0].Columns) {
				if (col.Hidden == false) {
					col.PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
				}
			}
		}

		void grid_InitializeRow(object sender, InitializeRowEventArgs e) {
			// Skipping re-initialisation means each row is styled and blanked only once per
			// binding.
			if (e.ReInitialize) {
				return;
			}

			DataRowView drv = (DataRowView)e.Row.ListObject;
			// A row whose category code is unknown is left as bound, with no grey styling.
			IpccCategory category = Managers.MngIpccCategory.GetItem((string)e.Row.Cells["ipcc_code"].Value);
			if (category == null) {
				return;
			}
			// Top-level category rows, those with no parent, turn grey. Every visible value other
			// than the category is set to DBNull in the underlying DataRow, so dataTable itself
			// loses those values while hidden columns keep theirs.
			if (category.IpccParent == "") {
				foreach (UltraGridCell cell in e.Row.Cells) {
					cell.Appearance.BackColor = Color.LightGray;
					if (cell.Column.Hidden == false && cell.Column.Key != "category") {
						drv.Row[cell.Column.Key] = DBNull.Value;
					}
				}
				e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
			}
		}

		/// <summary>
		/// The combo handlers call this with null arguments, and the guard covers the period before
		/// both years are chosen.
		/// </summary>
		private void btnCalculate_Click(object sender, EventArgs e) {
			if (comBaseYear.SelectedItem == null || comYearT.SelectedItem == null) {
				return;
			}
			// Unbinding first means the grid never shows the table mid-refill. Rebinding raises
			// InitializeLayout again for the new year pair. If FillData throws, the grid stays
			// unbound and the Excel button reports that there is nothing to export.
			this.grid.DataSource = null;
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try {
				dataTable.BaseYear = (Inventory)comBaseYear.SelectedItem;
				dataTable.YearT = (Inventory)comYearT.SelectedItem;

				dataTable.FillData();
				this.grid.DataSource = dataTable;
				Cursor.Current = System.Windows.Forms.Cursors.Default;

			} catch (Exception ex) {
				Cursor.Current = System.Windows.Forms.Cursors.Default;
				MessageBox.Show(string.Format("{0} {1}", getText(1410), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		// Change decimal places in results
		private void AdjustDecimalPlaces() {
			// Builds a .NET custom numeric format. With 3 places, strict checked and no thousand
			// separator, the result is "0.000". Unchecked, it is "0.###", which drops trailing
			// zeros. With the separator it is "###,###,###,##0.###", and 0 places gives "0" or
			// "###,###,###,##0".
			string decStrict;
			if (this.chkDecimalStrict.Checked) {
				decStrict = "0";
			} else {
				decStrict = "#";
			}

			string formatString = "0";
			if (Properties.Settings.Default.GridUseThousandSeparator) {
				formatString = "###,###,###,##0";
			}

			string dec = "";
			for (int i = 1; i <= this.numDecimal.Value; i++) {
				if (dec == "") {
					dec = dec + "." + decStrict;
				} else {
					dec += decStrict;
				}
			}

			formatString += dec;

			// Columns and summaries exist only after binding, so calls from Load or from the
			// settings controls before the first calculation change nothing.
			if (this.grid.DataSource != null) {
				this.grid.DisplayLayout.Bands[0].Columns["em_base_year"].Format = formatString;
				this.grid.DisplayLayout.Bands[0].Columns["em_year_t"].Format = formatString;

				this.grid.DisplayLayout.Bands[0].Columns["adu"].Format = formatString;
				this.grid.DisplayLayout.Bands[0].Columns["efu"].Format = formatString;
				this.grid.DisplayLayout.Bands[0].Columns["u_combined"].Format = formatString;
				this.grid.DisplayLayout.Bands[0].Columns["cont_variance"].Format = formatString;

				this.grid.DisplayLayout.Bands[0].Columns["em_trend"].Format = formatString;
				this.grid.DisplayLayout.Bands[0].Columns["u_trend_total"].Format = formatString;

				// The same format is embedded in each summary's composite format. For example, 2
				// strict places gives "Sum(C): {0:0.00}".
				this.grid.DisplayLayout.Bands[0].Summaries["em_base_year"].DisplayFormat = "Sum(C): {0:" + formatString + "}";
				this.grid.DisplayLayout.Bands[0].Summaries["em_year_t"].DisplayFormat = "Sum(D): {0:" + formatString + "}";
				this.grid.DisplayLayout.Bands[0].Summaries["cont_variance"].DisplayFormat = "Sum(H): {0:" + formatString + "}";
				// The doubled braces escape the placeholder so that string.Format leaves "{0:...}"
				// for the grid to fill with the summary value.
				this.grid.DisplayLayout.Bands[0].Summaries["cont_variance2"].DisplayFormat = string.Format("{0}: {{0:{1}}}", LegendUncertaintyInTotalInventory, formatString);
				this.grid.DisplayLayout.Bands[0].Summaries["u_trend_total"].DisplayFormat = "Sum(M): {0:" + formatString + "}";
				this.grid.DisplayLayout.Bands[0].Summaries["u_trend_total2"].DisplayFormat = string.Format("{0}: {{0:{1}}}", LegendTrendUncertainty, formatString);

				foreach (UltraGridColumn col in this.grid.DisplayLayout.Bands[0].Columns) {
					if (col.Hidden == false) {
						col.PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
					}
				}
			}
		}

		private void numDecimal_ValueChanged(object sender, EventArgs e) {
			AdjustDecimalPlaces();
		}

		private void chkDecimalStrict_CheckedChanged(object sender, EventArgs e) {
			AdjustDecimalPlaces();
		}

		/// <summary>
		/// This removes each of the four handlers added in the constructor.
		/// </summary>
		private void FormUncertaintyAnalysis_FormClosed(object sender, FormClosedEventArgs e) {
			Program.currentUser.BeforeUserLogout -= currentUser_BeforeUserLogout;
			DatabaseManager.Instance.OnConnectionClosed -= DatabaseManager_OnConnectionClosed;
			Program.frmPreferences.AppPreferencesChanged -= frmPreferences_AppPreferencesChanged;
			Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
		}

		private void btnExcel_Click(object sender, EventArgs e) {

			// The data source is null until a calculation succeeds, so there is nothing to export.
			if (grid.DataSource == null) {
				MessageBox.Show(getText(1411), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Excel exporting
			try {
				SaveFileDialog fileDialog = new SaveFileDialog();
				fileDialog.AddExtension = true;
				fileDialog.DefaultExt = "xls";
				fileDialog.Filter = "Excel files (*.xls)|*.xls";
				fileDialog.OverwritePrompt = true;
				fileDialog.Title = getText(1412);
				// An empty setting falls back to the user's documents folder. The chosen folder is
				// saved for the next export.
				if (Properties.Settings.Default.InitialSaveFileDialogDirectory == "") {
					fileDialog.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				} else {
					fileDialog.InitialDirectory = Properties.Settings.Default.InitialSaveFileDialogDirectory;
				}
				DialogResult result = fileDialog.ShowDialog(this);
				if (result != DialogResult.OK) {
					MessageBox.Show(getText(1331), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				Properties.Settings.Default.InitialSaveFileDialogDirectory = System.IO.Path.GetDirectoryName(fileDialog.FileName);
				Properties.Settings.Default.Save();

				Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				WorksheetMergedCellsRegion xlsWorkSheetRegion;
				Workbook xlsWorkbook = new Workbook();
				string worksheetName = getText(1393);
				// Worksheet names are cut to 31 characters, the Excel limit for sheet names.
				worksheetName = worksheetName.Substring(0, worksheetName.Length > 31 ? 31 : worksheetName.Length);
				Worksheet xlsWorksheet = xlsWorkbook.Worksheets.Add(worksheetName);

				// Export worksheet title
				xlsWorksheet.Rows[0].Cells[0].Value = string.Format("{0}: {1}, {2} T: {3}", getText(61), comBaseYear.Text, getText(259), comYearT.Text);

				// Export grid
				excelExporter.Export(grid, xlsWorksheet, 1, 0);
				// EndExport has already stored the last row index used by the grid export, which
				// starts at row 1 below the title row. If that index is 40, the heading goes in
				// row 42 and the merged region spans rows 43 to 52.
				int formulaSectionRowIndex = lastExportedRowNumber + 2;

				xlsWorksheet.Rows[formulaSectionRowIndex].Cells[0].Value = getText(1333);
				xlsWorksheet.Rows[formulaSectionRowIndex].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;

				// A block of ten rows by nine columns, merged into one bordered, wrapping cell,
				// holds the documentation text.
				xlsWorkSheetRegion = xlsWorksheet.MergedCellsRegions.Add(formulaSectionRowIndex + 1, 0, formulaSectionRowIndex + 10, 8);
				xlsWorkSheetRegion.CellFormat.VerticalAlignment = VerticalCellAlignment.Top;
				xlsWorkSheetRegion.CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
				xlsWorkSheetRegion.CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
				xlsWorkSheetRegion.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
				xlsWorkSheetRegion.CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;
				xlsWorkSheetRegion.CellFormat.WrapText = ExcelDefaultableBoolean.True;
				// The stored documentation string is used here, so text typed into the box but not
				// yet saved is not exported.
				xlsWorkSheetRegion.Value = this.documentation;

				xlsWorkbook.Save(fileDialog.FileName);


				Cursor.Current = System.Windows.Forms.Cursors.Default;
				// If the user accepts, the saved file opens through its shell file association.
				result = MessageBox.Show(getText(1334), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (result == DialogResult.Yes) {
					System.Diagnostics.Process ps = new System.Diagnostics.Process();
					ps.StartInfo.FileName = @fileDialog.FileName;
					ps.StartInfo.UseShellExecute = true;
					ps.Start();
				}
			} catch (Exception ex) {
				Cursor.Current = System.Windows.Forms.Cursors.Default;
				MessageBox.Show(string.Format("{0} {1}", getText(1335), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void excelExporter_EndExport(object sender, EndExportEventArgs e) {
			// This captures the exporter's final row index for btnExcel_Click, which reads it
			// right after Export returns.
			lastExportedRowNumber = e.CurrentRowIndex;
		}

		#region Language

		/// <summary>
		/// The numbers passed here are keys into the program's translator.
		/// </summary>
		private string getText(int id) {
			return Program.Translator.getTextByID(id);
		}

		private string getText(Control ctrl) {
			return Program.Translator.getTextByCtrlName(ctrl.getFullPath());
		}

		/// <summary>
		/// The legend properties look up the translator on every read, so captions rebuilt after a
		/// language change use the new language.
		/// </summary>
		private string LegendPRILANIXCategories {
			get { return getText(153); }
		}

		private string LegendGas {
			get { return getText(247); }
		}

		private string LegendBaseYearEmissionsOrRemovals {
			get { return getText(1396); }
		}

		private string LegendYearTEmissionsOrRemovals {
			get { return getText(1397); }
		}

		private string LegendActivityDataUncertainty {
			get { return getText(1398); }
		}

		private string LegendGgCO2Equivalent {
			get { return getText(364); }
		}

		private string LegendEmissionFactorUncertainty {
			get { return getText(1399); }
		}

		private string LegendCombinedUncertainty {
			get { return getText(1400); }
		}

		private string LegendContributionVarianceYearT {
			get { return getText(1401); }
		}

		private string LegendTypeASensitivity {
			get { return getText(1402); }
		}

		private string LegendTypeBSensitivity {
			get { return getText(1403); }
		}

		private string LegendUncertaintyInTrendByEmissionFactor {
			get { return getText(1404); }
		}

		private string LegendUncertaintyInTrendByActivityData {
			get { return getText(1405); }
		}

		private string LegendUncertaintyTotalEmissions {
			get { return getText(1406); }
		}

		private string LegendUncertaintyInTotalInventory {
			get { return getText(1407); }
		}

		private string LegendTrendUncertainty {
			get { return getText(1408); }
		}

		private string LegendEmissionTrend {
			get { return getText(1542); }
		}

		private string LegendPercentBaseYear {
			get { return getText(1543); }
		}

		/// <summary>
		/// This translates the form, tab and static controls only; column captions are handled by
		/// translateGrid once the grid is bound.
		/// </summary>
		private void translateTexts() {
			this.Text = getText(1544);
			this.tab.Tabs[0].Text = getText(1544);

			this.lblBaseYear.Text = getText(61);
			this.lblYearT.Text = string.Format("{0} {1}", getText(259), "T");
			this.lblNumDecimal1.Text = getText(1337);
			this.chkDecimalStrict.Text = getText(1273);
			this.btnExcel.Text = getText(1239);
			this.ultraDockManager1.ControlPanes[0].Text = getText(1333);
		}

		private void translateGrid() {
			// Before the first successful calculation there are no columns or summaries to rename.
			if (grid.DataSource == null || grid.DisplayLayout.Bands[0] == null || grid.DisplayLayout.Bands[0].Columns.Count == 0) {
				return;
			}
			UltraGridBand band = grid.DisplayLayout.Bands[0];

			band.Columns["category"].Header.Caption = LegendPRILANIXCategories;
			band.Columns["gas"].Header.Caption = LegendGas;
			band.Columns["em_base_year"].Header.Caption = string.Format("{1}{0}({2})", Environment.NewLine, LegendBaseYearEmissionsOrRemovals, LegendGgCO2Equivalent);
			band.Columns["em_year_t"].Header.Caption = string.Format("{1}{0}({2})", Environment.NewLine, LegendYearTEmissionsOrRemovals, LegendGgCO2Equivalent);
			band.Columns["adu"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendActivityDataUncertainty);
			band.Columns["efu"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendEmissionFactorUncertainty);
			band.Columns["u_combined"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendCombinedUncertainty);
			band.Columns["cont_variance"].Header.Caption = LegendContributionVarianceYearT;
			band.Columns["em_trend"].Header.Caption = string.Format("{1}{0}({2})", Environment.NewLine, LegendEmissionTrend, LegendPercentBaseYear);
			band.Columns["u_trend_total"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendUncertaintyTotalEmissions);
			// This resets these two summaries to three-decimal formats with the new legend text.
			band.Summaries["cont_variance2"].DisplayFormat = string.Format("{0}: {{0:0.000}}", LegendUncertaintyInTotalInventory);
			band.Summaries["u_trend_total2"].DisplayFormat = string.Format("{0}: {{0:0.000}}", LegendTrendUncertainty);
		}

		public void OnChangeLanguage(Language toLng) {
			this.translateTexts();
			this.translateGrid();
		}

		#endregion

		#region Documentation

		// Fill documentation box
		private void FillDocumentation() {
			// Without both years there is no pair to look up, so the box keeps its current text.
			if (comBaseYear.SelectedItem == null || comYearT.SelectedItem == null) {
				return;
			}

			DbCommand cmd = DatabaseManager.Instance.CommandFactory.getDbCommand();
			try {
				string query = "SELECT documentation FROM ua_documentation WHERE ";
				query = query + "inventory_id_base = " + ((Inventory)comBaseYear.SelectedItem).InventoryId.ToString() + " AND ";
				// The ids are numeric values written straight into the query, and the pair of
				// inventory ids identifies one documentation row.
				query = query + "inventory_id_t = " + ((Inventory)comYearT.SelectedItem).InventoryId.ToString();
				cmd.CommandText = query;

				object scalarResult = DatabaseManager.Instance.CommandExecutor.executeScalar(cmd);
				// A missing row or a NULL value both give an empty box.
				if (scalarResult != DBNull.Value && scalarResult != null) {
					this.txtDocBox.Text = (string)scalarResult;
				} else {
					this.txtDocBox.Text = "";
				}
				// Syncing the field with the loaded text keeps the following Validating check from
				// treating a fresh load as an edit.
				this.documentation = this.txtDocBox.Text;

			} catch (Exception ex) {
				MessageBox.Show(string.Format("{0} {1}", getText(1328), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		// Do an update if documentation has been modified, if user wants
		private void txtDocBox_Validating(object sender, CancelEventArgs e) {
			// Apostrophes are swapped before comparing because SaveDocumentation stores the
			// swapped form. A box holding "it's" therefore matches a saved "it`s" and raises no
			// prompt.
			if (txtDocBox.Text.Replace("'", "`") != this.documentation) {
				System.Windows.Forms.DialogResult result;
				result = MessageBox.Show(getText(1327), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (result == DialogResult.Yes) {
					SaveDocumentation();
				}
			}
		}

		private void btnSaveDoc_Click(object sender, EventArgs e) {
			SaveDocumentation();
		}

		// Save documentation to DB
		private void SaveDocumentation() {
			// Saving requires both years, since the pair of inventory ids is the row key.
			if (comBaseYear.SelectedItem == null || comYearT.SelectedItem == null) {
				return;
			}

			OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
			try {
				// The field takes the stored form first, so the parameter below and the later
				// Validating comparison both use the swapped text.
				documentation = txtDocBox.Text.Replace("'", "`");
				string query = "UPDATE ua_documentation SET ";
				query = query + "documentation = ? WHERE ";
				query = query + "inventory_id_base = " + ((Inventory)comBaseYear.SelectedItem).InventoryId.ToString() + " AND ";
				query = query + "inventory_id_t = " + ((Inventory)comYearT.SelectedItem).InventoryId.ToString();
				cmd.CommandText = query;
				cmd.Parameters.AddWithValue("@documentation", documentation);

				// An update that touches no row means this year pair has no row yet, so an insert
				// follows. It reuses the same command and its single positional OLE DB parameter
				// for the one "?" in the insert.
				if (cmd.ExecuteNonQuery() == 0) {
					query = "INSERT INTO ua_documentation (inventory_id_base, inventory_id_t, documentation) VALUES (";
					query = query + ((Inventory)comBaseYear.SelectedItem).InventoryId.ToString() + ", ";
					query = query + ((Inventory)comYearT.SelectedItem).InventoryId.ToString() + ", ";
					query = query + "?)";
					cmd.CommandText = query;
					cmd.ExecuteNonQuery();
				}
				// Writing back the swapped text keeps the box equal to the documentation field, so
				// Validating stays quiet afterwards.
				txtDocBox.Text = documentation;

			} catch (Exception ex) {
				MessageBox.Show(string.Format("{0} {1}", getText(1329), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion
	}
}
