/*
 * Shows an uncertainty analysis table for a chosen pair of inventories: a base year and a year T.
 * Selecting either year loads the stored note for that pair from ua_documentation and refills an
 * UncertaintyAnalysisDataTable, which is bound to a grid. The grid groups its columns under
 * letters A to M and shows footer totals. Decimal-place controls and application preferences
 * rebuild the number formats of the columns and footers. The note can be saved by an update, or by
 * an insert when no row matches, and it can be exported to an Excel workbook together with the
 * grid. The constructor subscribes to logout, connection-closed, preference and language events
 * and FormClosed removes them; the logout and connection-closed handlers close the form.
 */
namespace PRILANIX {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.OleDb;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Excel;
    using Infragistics.Shared;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinGrid.ExcelExport;
    using Spirit.TranslationManager;

    /// <summary>
    /// Implements ITranslatable through OnChangeLanguage, which refreshes both the static control
    /// texts and the grid captions.
    /// </summary>
    public class FormUncertaintyAnalysis : Form, ITranslatable {

        //=====================================================================
        // Declaraciones

        // Objeto que recoge los datos de la base de datos

        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// Passed once to the UncertaintyAnalysisDataTable constructor and not used elsewhere in
        /// this form.
        /// </summary>
        private ICodeListManager<Gas, short> MngGas { get; set; }
        /// <summary>
        /// A single instance for the whole life of the form; btnCalculate_Click sets BaseYear and
        /// YearT on it and calls FillData again for every new pair of years.
        /// </summary>
        private UncertaintyAnalysisDataTable dataTable;

        // Documentación
        private string documentation;

        /// <summary>
        /// Written by excelExporter_EndExport and read by btnExcel_Click right after Export
        /// returns, so that the documentation block starts two rows below the last exported grid
        /// row.
        /// </summary>
        private int lastExportedRowNumber;

        /// <summary>
        /// Holds the calc manager, the dock manager and the Excel exporter created in
        /// InitializeComponent; Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinGrid.UltraGrid grid;
        private System.Windows.Forms.Label lblBaseYear;
        private System.Windows.Forms.ComboBox comBaseYear;
        private System.Windows.Forms.Label lblYearT;
        private System.Windows.Forms.ComboBox comYearT;
        private System.Windows.Forms.Button btnCalculate;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tab;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private System.Windows.Forms.Panel panel1;
        private Infragistics.Win.UltraWinDock.UltraDockManager ultraDockManager1;
        /// <summary>
        /// The auto-hide control and the four unpinned tab areas are created at zero size for the
        /// dock manager to use when the documentation pane is unpinned.
        /// </summary>
        private Infragistics.Win.UltraWinDock.AutoHideControl _FormUncertaintyAnalysisAutoHideControl;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormUncertaintyAnalysisUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormUncertaintyAnalysisUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormUncertaintyAnalysisUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormUncertaintyAnalysisUnpinnedTabAreaRight;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnSaveDoc;
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor txtDocBox;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.UltraWinCalcManager.UltraCalcManager ultraCalcManager1;
        /// <summary>
        /// When checked, AdjustDecimalPlaces pads every value to the full number of decimals ('0'
        /// placeholders); when unchecked, trailing decimals are shown only when non-zero ('#').
        /// </summary>
        private System.Windows.Forms.CheckBox chkDecimalStrict;
        private System.Windows.Forms.Label lblNumDecimal1;
        /// <summary>
        /// Limited to 0..8 by the designer; its design-time value of 4 is replaced in the Load
        /// handler by the saved report setting.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numDecimal;
        private System.Windows.Forms.Button btnExcel;
        private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter excelExporter;


        //=====================================================================
        // Form

        // Constructor
        public FormUncertaintyAnalysis(ICodeListManager<Gas, short> mngGas) {
            // Inicializar documentación
            this.documentation = "";

            // The wait cursor stays set until the Shown handler restores the default cursor, which
            // covers the data loading in Load.
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();
            ShrItems = SharedItems.Instance;
            // MngGas must be assigned before the data table is built from it on the next line.
            MngGas = mngGas;

            // Obtener datos
            dataTable = new UncertaintyAnalysisDataTable(MngGas);

            // Asociar evento de logout
            Program.currentUser.BeforeUserLogout += this.currentUser_BeforeUserLogout;

            // Connection with the database
            DatabaseManager.Instance.OnConnectionClosed += DatabaseManager_OnConnectionClosed;

            // Evento de cambio de preferencias de aplicación
            Program.frmPreferences.AppPreferencesChanged += this.frmPreferences_AppPreferencesChanged;

            // Only translateTexts is run at construction, because the grid has no columns yet for
            // translateGrid to caption.
            Program.LanguageManager.AfterLanguageChange += this.OnChangeLanguage;
            this.translateTexts();
        }

        /// <summary>
        /// Closing the form runs FormClosed, which removes this handler from DatabaseManager along
        /// with the other subscriptions.
        /// </summary>
        private void DatabaseManager_OnConnectionClosed() {

            // Quit form
            this.Close();
        }

        /// <summary>
        /// Also called directly from grid_InitializeLayout with a null args, so that the style and
        /// decimal formats are applied every time the grid is rebound.
        /// </summary>
        private void frmPreferences_AppPreferencesChanged(object sender, AppPreferencesChangedEventArgs args) {
            UltraUtilities.ApplyStyle2Grid(grid, args);
            // Re-applies the number formats, since a preference such as GridUseThousandSeparator
            // changes the format string built in AdjustDecimalPlaces.
            AdjustDecimalPlaces();
        }

        private void currentUser_BeforeUserLogout(object sender, UserEventArgs args) {

            // Close form
            this.Close();
        }

        /// <summary>
        /// Assigning numDecimal.Value can raise ValueChanged. AdjustDecimalPlaces does nothing at
        /// this point because the grid has no DataSource yet. FillAvailableYears then makes the
        /// selections that trigger the first calculation.
        /// </summary>
        private void FormUncertaintyAnalysis_Load(object sender, EventArgs e) {
            numDecimal.Value = Properties.Settings.Default.ReportDecimalPlaces;
            chkDecimalStrict.Checked = Properties.Settings.Default.ReportDecimalPlacesStrict;

            FillAvailableYears();
        }

        private void FormUncertaintyAnalysis_Shown(object sender, System.EventArgs e) {
            // Maximizing here, after the form is first shown, lets the saved preference override
            // the designer's CenterParent start position.
            if (Properties.Settings.Default.OpenReportsMaximized) {
                this.WindowState = FormWindowState.Maximized;
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Fills both year combos with the same inventories and picks a starting pair. Setting the
        /// base-year selection raises its handler while the year-T combo is still empty, so that
        /// handler returns early. Setting the year-T selection then runs the full path: order
        /// check, documentation load and calculation. Example: with inventories 1990, 2000 and
        /// 2010, YearBaseUA 2000 and a current inventory of 2010, the pair is 2000/2010; if the
        /// current inventory were 1990, year T would fall back to the last item, 2010.
        /// </summary>
        private void FillAvailableYears() {
            try {
                comBaseYear.Items.Clear();
                comYearT.Items.Clear();

                // Obtener los inventarios
                IDictionary<int, Inventory> inventories = Inventory.GetExistingInventories();
                // The combos keep the enumeration order of the dictionary. The
                // SelectedIndexChanged handlers treat neighbouring indices as neighbouring
                // inventories, so this order drives which year they fall back to.
                foreach (KeyValuePair<int, Inventory> inventory in inventories) {
                    comBaseYear.Items.Add(inventory.Value);
                    comYearT.Items.Add(inventory.Value);
                }

                if (comBaseYear.Items.Count > 0) {

                    // Seleccionar en el combo de año base, el inventario que viene dado
                    // por defecto desde las preferencias. Si no está, por defecto seleccionar el primero
                    // de la lista.
                    foreach (Inventory inv in comBaseYear.Items) {
                        if (inv.Year == ShrItems.YearBaseUA) {
                            comBaseYear.SelectedItem = inv;
                            break;
                        }
                    }

                    // Fallback when no inventory matches YearBaseUA: the first item in the list
                    // becomes the base year.
                    if (comBaseYear.SelectedItem == null) {
                        comBaseYear.SelectedIndex = 0;
                    }

                    // Year T defaults to the current inventory only when that inventory is not
                    // earlier than the chosen base year; otherwise the last item is used.
                    if (ShrItems.CurrentInventory.Year >= ((Inventory)comBaseYear.SelectedItem).Year) {
                        comYearT.SelectedItem = ShrItems.CurrentInventory;
                    } else {
                        comYearT.SelectedIndex = comYearT.Items.Count - 1;
                    }

                    // The designer creates the button disabled, so it is enabled only when at
                    // least one inventory was found.
                    btnCalculate.Enabled = true;
                }
            } catch (Exception e) {
                // Any failure, including in GetExistingInventories, is only reported. The combos
                // may be left empty or partly filled, and the button stays disabled.
                MessageBox.Show(string.Format("{0} {1}", getText(1309), e.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Keeps the base year before year T by moving year T one index past the base year. Setting
        /// comYearT.SelectedIndex raises comYearT_SelectedIndexChanged, which may move the base
        /// year in turn and which loads documentation and recalculates before this handler does so
        /// again. Example with items 1990, 2000, 2010 and year T 2000: choosing base 2010 (the last
        /// index) sets year T to 2010 too. The year-T handler then sees equal years and moves the
        /// base back to 2000, so the pair ends up as 2000/2010.
        /// </summary>
        private void comBaseYear_SelectedIndexChanged(object sender, EventArgs e) {
            // Both combos must have a selection; during FillAvailableYears the year-T combo is
            // still empty when the base year is first set.
            if (comBaseYear.SelectedItem == null || comYearT.SelectedItem == null) {
                return;
            }

            Inventory invBaseYear = (Inventory)this.comBaseYear.SelectedItem;
            Inventory invYearT = (Inventory)this.comYearT.SelectedItem;

            // Si el año base y el año t son iguales o el año base es superior al año t, 
            // cambiar este comboBox
            if (invYearT.Year <= invBaseYear.Year) {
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
        /// Mirror of the base-year handler: when year T is not after the base year, the base year
        /// moves to the index just before year T. Example with items 1990, 2000, 2010 and base
        /// 2000: choosing year T 2000 sets the base to 1990, and the nested base-year handler finds
        /// 1990 before 2000 and leaves year T alone. If year T is index 0, the base is also set to
        /// index 0, so both years are equal.
        /// </summary>
        private void comYearT_SelectedIndexChanged(object sender, EventArgs e) {
            if (comBaseYear.SelectedItem == null || comYearT.SelectedItem == null) {
                return;
            }

            Inventory invBaseYear = (Inventory)this.comBaseYear.SelectedItem;
            Inventory invYearT = (Inventory)this.comYearT.SelectedItem;

            // Si el año base y el año t son iguales o el año base es superior al año t, 
            // cambiar este comboBox
            if (invYearT.Year <= invBaseYear.Year) {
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
        /// Runs each time btnCalculate_Click assigns the data table to the grid, so groups,
        /// captions and summaries are rebuilt for every calculation. The column keys used here must
        /// match the columns of UncertaintyAnalysisDataTable.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e) {

            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;

            // Agrupar cabeceras
            e.Layout.Bands[0].ColHeaderLines = 6;
            e.Layout.UseFixedHeaders = true;
            e.Layout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Thirteen single-column groups labelled A to M. These letters are the ones referred
            // to in the footer captions such as "Sum(C)" and "Sum(H)".
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups.Add("grpG", "G");
            e.Layout.Bands[0].Groups.Add("grpH", "H");
            e.Layout.Bands[0].Groups.Add("grpI", "I");
            e.Layout.Bands[0].Groups.Add("grpJ", "J");
            e.Layout.Bands[0].Groups.Add("grpK", "K");
            e.Layout.Bands[0].Groups.Add("grpL", "L");
            e.Layout.Bands[0].Groups.Add("grpM", "M");

            // category
            e.Layout.Bands[0].Columns["category"].Group = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["category"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["category"].Header.Fixed = true;
            // Merging shows a category once when consecutive rows repeat it, for example one row
            // per gas.
            e.Layout.Bands[0].Columns["category"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["category"].Header.Caption = LegendPRILANIXCategories;

            // gas
            e.Layout.Bands[0].Columns["gas"].Group = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Columns["gas"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["gas"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["gas"].Header.Fixed = true;
            e.Layout.Bands[0].Columns["gas"].Header.Caption = LegendGas;

            // em_base_year
            e.Layout.Bands[0].Columns["em_base_year"].Group = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Columns["em_base_year"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_base_year"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["em_base_year"].Header.Caption = string.Format("{1}{0}({2})", Environment.NewLine, LegendBaseYearEmissionsOrRemovals, LegendGgCO2Equivalent);
            e.Layout.Bands[0].Columns["em_base_year"].MaxWidth = 120;

            // em_year_t
            e.Layout.Bands[0].Columns["em_year_t"].Group = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Columns["em_year_t"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_year_t"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["em_year_t"].Header.Caption = string.Format("{1}{0}({2})", Environment.NewLine, LegendYearTEmissionsOrRemovals, LegendGgCO2Equivalent);
            e.Layout.Bands[0].Columns["em_year_t"].MaxWidth = 120;

            // adu
            e.Layout.Bands[0].Columns["adu"].Group = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Columns["adu"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["adu"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["adu"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendActivityDataUncertainty);
            e.Layout.Bands[0].Columns["adu"].MaxWidth = 120;

            // efu
            e.Layout.Bands[0].Columns["efu"].Group = e.Layout.Bands[0].Groups["grpF"];
            e.Layout.Bands[0].Columns["efu"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["efu"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["efu"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendEmissionFactorUncertainty);
            e.Layout.Bands[0].Columns["efu"].MaxWidth = 120;

            // u_combined
            e.Layout.Bands[0].Columns["u_combined"].Group = e.Layout.Bands[0].Groups["grpG"];
            e.Layout.Bands[0].Columns["u_combined"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["u_combined"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["u_combined"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendCombinedUncertainty);
            e.Layout.Bands[0].Columns["u_combined"].MaxWidth = 120;

            // cont_variance
            e.Layout.Bands[0].Columns["cont_variance"].Group = e.Layout.Bands[0].Groups["grpH"];
            e.Layout.Bands[0].Columns["cont_variance"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["cont_variance"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["cont_variance"].Header.Caption = LegendContributionVarianceYearT;
            e.Layout.Bands[0].Columns["cont_variance"].MaxWidth = 200;

            // type_a_sensitivity
            e.Layout.Bands[0].Columns["type_a_sensitivity"].Group = e.Layout.Bands[0].Groups["grpI"];
            e.Layout.Bands[0].Columns["type_a_sensitivity"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["type_a_sensitivity"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["type_a_sensitivity"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendTypeASensitivity);
            e.Layout.Bands[0].Columns["type_a_sensitivity"].MaxWidth = 120;

            // type_b_sensitivity
            e.Layout.Bands[0].Columns["type_b_sensitivity"].Group = e.Layout.Bands[0].Groups["grpJ"];
            e.Layout.Bands[0].Columns["type_b_sensitivity"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["type_b_sensitivity"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["type_b_sensitivity"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendTypeBSensitivity);
            e.Layout.Bands[0].Columns["type_b_sensitivity"].MaxWidth = 120;

            // u_trend_ef
            e.Layout.Bands[0].Columns["u_trend_ef"].Group = e.Layout.Bands[0].Groups["grpK"];
            e.Layout.Bands[0].Columns["u_trend_ef"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["u_trend_ef"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["u_trend_ef"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendUncertaintyInTrendByEmissionFactor);
            e.Layout.Bands[0].Columns["u_trend_ef"].MaxWidth = 120;

            // u_trend_ad
            e.Layout.Bands[0].Columns["u_trend_ad"].Group = e.Layout.Bands[0].Groups["grpL"];
            e.Layout.Bands[0].Columns["u_trend_ad"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["u_trend_ad"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["u_trend_ad"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendUncertaintyInTrendByActivityData);
            e.Layout.Bands[0].Columns["u_trend_ad"].MaxWidth = 120;

            // u_trend_total
            e.Layout.Bands[0].Columns["u_trend_total"].Group = e.Layout.Bands[0].Groups["grpM"];
            e.Layout.Bands[0].Columns["u_trend_total"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["u_trend_total"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["u_trend_total"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendUncertaintyTotalEmissions);
            e.Layout.Bands[0].Columns["u_trend_total"].MaxWidth = 200;

            // Hidden
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["fuel_type_id"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["worksheet"].Hidden = true;

            e.Layout.Bands[0].Columns["ipcc_ef_source"].Hidden = true;

            // Ocultar contribuciones cuando el inventario base y T sean los mismos
            if (((Inventory)comBaseYear.SelectedItem).Year == ((Inventory)comYearT.SelectedItem).Year) {
                e.Layout.Bands[0].Groups["grpD"].Hidden = true;
                e.Layout.Bands[0].Groups["grpI"].Hidden = true;
                e.Layout.Bands[0].Groups["grpJ"].Hidden = true;
                e.Layout.Bands[0].Groups["grpK"].Hidden = true;
                e.Layout.Bands[0].Groups["grpL"].Hidden = true;
                e.Layout.Bands[0].Groups["grpM"].Hidden = true;
            }

            // Totales
            e.Layout.Bands[0].SummaryFooterCaption = "Total";
            // The summary keys em_base_year, em_year_t, cont_variance, cont_variance2,
            // u_trend_total and u_trend_total2 are looked up by name in AdjustDecimalPlaces and
            // translateGrid, so renaming them here breaks those methods.
            e.Layout.Bands[0].Summaries.Add("em_base_year", SummaryType.Sum, e.Layout.Bands[0].Columns["em_base_year"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["em_base_year"].DisplayFormat = "Sum(C): {0:0.000}";
            e.Layout.Bands[0].Summaries.Add("em_year_t", SummaryType.Sum, e.Layout.Bands[0].Columns["em_year_t"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["em_year_t"].DisplayFormat = "Sum(D): {0:0.000}";
            e.Layout.Bands[0].Summaries.Add("cont_variance", SummaryType.Sum, e.Layout.Bands[0].Columns["cont_variance"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["cont_variance"].DisplayFormat = "Sum(H): {0:0.000}";
            // A custom summary shown in the cont_variance footer beside the plain sum. It is given
            // dataTable.UncertaintyTotal as it stands after the FillData call in
            // btnCalculate_Click.
            e.Layout.Bands[0].Summaries.Add("cont_variance2", SummaryType.Custom, new UASummaryCalculator(dataTable.UncertaintyTotal), e.Layout.Bands[0].Columns["cont_variance"], SummaryPosition.UseSummaryPositionColumn, e.Layout.Bands[0].Columns["cont_variance"]);
            e.Layout.Bands[0].Summaries["cont_variance2"].DisplayFormat = string.Format("{0}: {{0:0.000}}", LegendUncertaintyInTotalInventory); //"Uncertainty in Total Inventory: {0:0.000}";
            e.Layout.Bands[0].Summaries.Add("u_trend_total", SummaryType.Sum, e.Layout.Bands[0].Columns["u_trend_total"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["u_trend_total"].DisplayFormat = "Sum(M): {0:0.000}";
            // Same pattern for the trend column, using dataTable.UncertaintyTrend.
            e.Layout.Bands[0].Summaries.Add("u_trend_total2", SummaryType.Custom, new UASummaryCalculator(dataTable.UncertaintyTrend), e.Layout.Bands[0].Columns["u_trend_total"], SummaryPosition.UseSummaryPositionColumn, e.Layout.Bands[0].Columns["u_trend_total"]);
            e.Layout.Bands[0].Summaries["u_trend_total2"].DisplayFormat = string.Format("{0}: {{0:0.000}}", LegendTrendUncertainty); // "Uncertainty in the Trend in Total National Emissions: {0:0.000}";

            // Ajustar tamaño de columna las numéricas
            this.AdjustDecimalPlaces();

            // Aplicar preferencias de formato y color
            frmPreferences_AppPreferencesChanged(grid, null);

            // Resizes band columns by position 1 to 13, skipping position 0. Which columns these
            // are depends on the column order of the data table.
            for (int i = 1; i <= 13; i++) {
                e.Layout.Bands[0].Columns[i].PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
            }
        }

        /// <summary>
        /// Rows whose hidden worksheet value is "header" act as section headings. Each cell is
        /// shaded grey, and every value other than category and worksheet is cleared to DBNull in
        /// the bound DataRow itself, so the data table also loses those values. Only the category
        /// cell is bolded.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e) {
            DataRowView row = (DataRowView)e.Row.ListObject;
            if ((string)e.Row.Cells["worksheet"].Value == "header") {
                // Marcar de color gris las filas header
                foreach (UltraGridCell cell in e.Row.Cells) {
                    cell.Appearance.BackColor = Color.LightGray;
                    if ((cell.Column.Key != "category") && (cell.Column.Key != "worksheet")) {
                        row.Row[cell.Column.Key] = DBNull.Value;
                    }
                }
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }
        }

        /// <summary>
        /// Also called with null arguments by both combo handlers. Clearing DataSource first makes
        /// the later assignment rebind the grid and raise InitializeLayout again. If FillData
        /// throws, the grid stays unbound, so AdjustDecimalPlaces skips its work and the Excel
        /// export refuses to run.
        /// </summary>
        private void btnCalculate_Click(object sender, EventArgs e) {
            if (comBaseYear.SelectedItem == null || comYearT.SelectedItem == null) {
                return;
            }

            grid.DataSource = null;
            Cursor.Current = Cursors.WaitCursor;
            try {
                // BaseYear and YearT must be set before FillData, which computes rows for exactly
                // this pair.
                this.dataTable.BaseYear = (Inventory)comBaseYear.SelectedItem;
                this.dataTable.YearT = (Inventory)comYearT.SelectedItem;

                // Obtener datos
                dataTable.FillData();

                grid.DataSource = dataTable;

                Cursor.Current = Cursors.Default;
            } catch (System.Exception ex) {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1410), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds one .NET custom numeric format from the decimal settings and applies it to every
        /// numeric column and footer summary. Example: with 3 decimals, strict unchecked and
        /// GridUseThousandSeparator on, the format is "###,###,###,##0.###"; with strict checked it
        /// is "###,###,###,##0.000"; with 0 decimals and no separator it is just "0".
        /// </summary>
        private void AdjustDecimalPlaces() {
            string thousandSeparator;
            // The local variable holds the placeholder repeated once per decimal place: '0' always
            // prints a digit, '#' prints one only when it is significant.
            if (chkDecimalStrict.Checked) {
                thousandSeparator = "0";
            } else {
                thousandSeparator = "#";
            }

            string format = "0"; // required to return "0" when value is 0 and not blank
            if (Properties.Settings.Default.GridUseThousandSeparator) {
                format = "###,###,###,##" + format;
            }
            string decimals = "";
            // The decimal point is added only before the first placeholder, so when numDecimal is
            // 0 no point is added.
            for (int i = 1; i <= numDecimal.Value; i++) {
                if (decimals == "") {
                    decimals += "." + thousandSeparator;
                } else {
                    decimals += thousandSeparator;
                }
            }
            format += decimals;
            // The columns and summaries exist only after the grid has been bound and
            // InitializeLayout has run.
            if (grid.DataSource != null) {
                grid.DisplayLayout.Bands[0].Columns["em_base_year"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["em_year_t"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["adu"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["efu"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["u_combined"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["cont_variance"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["type_a_sensitivity"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["type_b_sensitivity"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["u_trend_ef"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["u_trend_ad"].Format = format;
                grid.DisplayLayout.Bands[0].Columns["u_trend_total"].Format = format;

                // The display formats embed the format inside the "{0:...}" placeholder, so footer
                // totals use the same number of decimals as the cells.
                grid.DisplayLayout.Bands[0].Summaries["em_base_year"].DisplayFormat = "Sum(C): {0:" + format + "}";
                grid.DisplayLayout.Bands[0].Summaries["em_year_t"].DisplayFormat = "Sum(D): {0:" + format + "}";
                grid.DisplayLayout.Bands[0].Summaries["cont_variance"].DisplayFormat = "Sum(H): {0:" + format + "}";
                grid.DisplayLayout.Bands[0].Summaries["cont_variance2"].DisplayFormat = string.Format("{0}: {{0:{1}}}", LegendUncertaintyInTotalInventory, format); // "Uncertainty in Total Inventory: {0:0.000}";
                grid.DisplayLayout.Bands[0].Summaries["u_trend_total"].DisplayFormat = "Sum(M): {0:" + format + "}";
                grid.DisplayLayout.Bands[0].Summaries["u_trend_total2"].DisplayFormat = string.Format("{0}: {{0:{1}}}", LegendTrendUncertainty, format); // "Uncertainty in the Trend in Total National Emissions: {0:0.000}";
            
                for (int i = 1; i <= 13; i++) {
                    grid.DisplayLayout.Bands[0].Columns[i].PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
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
        /// Loads the note stored for the selected base and T inventories into the editor. It also
        /// records the note in the documentation field, which txtDocBox_Validating compares against
        /// and btnExcel_Click exports. A missing row or a null value gives an empty note.
        /// </summary>
        private void FillDocumentation() {
            if (comBaseYear.SelectedItem == null || comYearT.SelectedItem == null) {
                return;
            }

            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            try {
                // OleDb matches '?' markers by position, not by parameter name, so the two
                // AddWithValue calls below must stay in this order.
                string sql = "SELECT documentation FROM ua_documentation WHERE ";
                sql += "inventory_id_base = ? AND ";
                sql += "inventory_id_t = ?";

                cmd.CommandText = sql;
                cmd.Parameters.AddWithValue("@inventory_id_base", ((Inventory)comBaseYear.SelectedItem).InventoryId);
                cmd.Parameters.AddWithValue("@inventory_id_t", ((Inventory)comYearT.SelectedItem).InventoryId);
                object obj = cmd.ExecuteScalar();
                if (obj != DBNull.Value && obj != null) {
                    txtDocBox.Text = (string)obj;
                } else {
                    txtDocBox.Text = "";
                }
                this.documentation = txtDocBox.Text;
            } catch (System.Exception ex) {
                // On failure the editor and the documentation field keep the previous pair's note.
                MessageBox.Show(string.Format("{0} {1}", getText(1328), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Saves the editor text for the selected pair. The text is stored with every single quote
        /// replaced by a backquote. An UPDATE runs first, and an INSERT runs only when the UPDATE
        /// affected no rows.
        /// </summary>
        private void SaveDocumentation() {
            if (comBaseYear.SelectedItem == null || comYearT.SelectedItem == null) {
                return;
            }

            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            try {
                this.documentation = txtDocBox.Text.Replace("'", "`");
                string sql = "UPDATE ua_documentation SET ";
                sql += "documentation = ? WHERE ";
                sql += "inventory_id_base = ? AND ";
                sql += "inventory_id_t = ?";

                cmd.CommandText = sql;
                // The parameter order documentation, base id, t id follows the '?' order of the
                // UPDATE statement.
                cmd.Parameters.Add("@documentation", OleDbType.LongVarWChar).Value = this.documentation;
                cmd.Parameters.AddWithValue("@inventory_id_base", ((Inventory)comBaseYear.SelectedItem).InventoryId);
                cmd.Parameters.AddWithValue("@inventory_id_t", ((Inventory)comYearT.SelectedItem).InventoryId);
                if (cmd.ExecuteNonQuery() == 0) {
                    // Insertar documentación
                    sql = "INSERT INTO ua_documentation (inventory_id_base, inventory_id_t, documentation) VALUES (";
                    sql += "?, ";
                    sql += "?, ";
                    sql += "?)";

                    cmd.CommandText = sql;
                    // The parameters are cleared and re-added because the INSERT lists its markers
                    // in a different order: base id, t id, documentation.
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@inventory_id_base", ((Inventory)comBaseYear.SelectedItem).InventoryId);
                    cmd.Parameters.AddWithValue("@inventory_id_t", ((Inventory)comYearT.SelectedItem).InventoryId);
                    cmd.Parameters.Add("@documentation", OleDbType.LongVarWChar).Value = this.documentation;
                    cmd.ExecuteNonQuery();
                }
                txtDocBox.Text = this.documentation; // con el replace aplicado de la comilla simple
            } catch (System.Exception ex) {
                MessageBox.Show(string.Format("{0} {1}", getText(1329), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnSaveDoc_Click(object sender, EventArgs e) {
            SaveDocumentation();
        }

        private void txtDocBox_Validating(object sender, CancelEventArgs e) {
            // The same quote replacement is applied before comparing, so text that was already
            // saved with quotes does not count as changed. Answering No leaves the edit unsaved;
            // e.Cancel is never set, so focus still moves on.
            if (txtDocBox.Text.Replace("'", "`") != this.documentation) {
                DialogResult result = MessageBox.Show(getText(1327), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes) {
                    this.SaveDocumentation();
                }
            }
        }

        /// <summary>
        /// These event sources live outside the form. Without unsubscribing, they would keep
        /// calling the handlers of a closed form, for example Close on a later logout.
        /// </summary>
        private void FormUncertaintyAnalysis_FormClosed(object sender, FormClosedEventArgs e) {

            // Unregister before logout event
            Program.currentUser.BeforeUserLogout -= this.currentUser_BeforeUserLogout;

            // Connection with the database
            DatabaseManager.Instance.OnConnectionClosed -= DatabaseManager_OnConnectionClosed;

            // Evento de cambio de preferencias de aplicación
            Program.frmPreferences.AppPreferencesChanged -= this.frmPreferences_AppPreferencesChanged;

            // Evento de cambio de idioma
            Program.LanguageManager.AfterLanguageChange -= this.OnChangeLanguage;
        }

        /// <summary>
        /// Exports a title row, the grid and the documentation note to an .xls file chosen by the
        /// user, then offers to open it. An unbound grid or a cancelled dialog stops the export
        /// with a message.
        /// </summary>
        private void btnExcel_Click(object sender, EventArgs e) {
            if (grid.DataSource == null) {
                MessageBox.Show(getText(1411), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            int rowAux = 0;
            SaveFileDialog dlg;
            try {
                dlg = new SaveFileDialog();
                dlg.AddExtension = true;
                dlg.DefaultExt = "xls";
                dlg.Filter = "Excel files (*.xls)|*.xls";
                dlg.OverwritePrompt = true;
                dlg.Title = getText(1412);
                if (Properties.Settings.Default.InitialSaveFileDialogDirectory == "") {
                    dlg.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                } else {
                    dlg.InitialDirectory = Properties.Settings.Default.InitialSaveFileDialogDirectory;
                }

                DialogResult result = dlg.ShowDialog(this);
                if (result != DialogResult.OK) {
                    MessageBox.Show(getText(1331), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The chosen folder is saved as the start folder for the next save dialog.
                Properties.Settings.Default.InitialSaveFileDialogDirectory = System.IO.Path.GetDirectoryName(dlg.FileName);
                Properties.Settings.Default.Save();

                Cursor.Current = Cursors.WaitCursor;

                // export
                WorksheetMergedCellsRegion mr = null;

                // Workbook
                Workbook wb = new Workbook();

                // Worksheet
                string workSheetName = getText(1393);
                // Excel limits worksheet names to 31 characters, so a longer translated title is
                // cut to its first 31.
                workSheetName = workSheetName.Substring(0, (workSheetName.Length > 31 ? 31 : workSheetName.Length));
                Worksheet ws = wb.Worksheets.Add(workSheetName);

                // Row 0 holds the title with both years; the grid export starts on row 1, column
                // 0.
                ws.Rows[0].Cells[0].Value = string.Format("{0}: {1}, {2} T: {3}", new object[] {
                    getText(61), //"Año base",
                    comBaseYear.Text,
                    getText(259), //"Año",
                    comYearT.Text });

                excelExporter.Export(grid, ws, 1, 0);
                // Relies on EndExport having updated lastExportedRowNumber while Export ran.
                // Example: if the last grid row is 40, the label goes on row 42 and the note
                // region covers rows 43 to 52.
                rowAux = lastExportedRowNumber + 2;

                ws.Rows[rowAux].Cells[0].Value = getText(1333); // Documentación en excel
                ws.Rows[rowAux].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                // A merged block of rows rowAux+1 to rowAux+10 and columns 0 to 8 holds the note
                // as wrapped, top-aligned text inside a thin border.
                mr = ws.MergedCellsRegions.Add(rowAux + 1, 0, rowAux + 10, 8);
                mr.CellFormat.VerticalAlignment = VerticalCellAlignment.Top;
                mr.CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
                mr.CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
                mr.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
                mr.CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;
                mr.CellFormat.WrapText = ExcelDefaultableBoolean.True;
                // Uses the documentation field, which holds the last loaded or saved note, so
                // unsaved edits in the editor are not exported.
                mr.Value = documentation;

                wb.Save(dlg.FileName);
                Cursor.Current = Cursors.Default;

                result = MessageBox.Show(getText(1334), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes) {
                    // UseShellExecute opens the saved file with whatever program is associated
                    // with .xls files.
                    Process p = new Process();
                    p.StartInfo.FileName = dlg.FileName;
                    p.StartInfo.UseShellExecute = true;
                    p.Start();
                }
            } catch (System.Exception ex) {
                // Any failure, including in wb.Save, restores the cursor and reports the message;
                // the file may not have been written.
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1335), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void excelExporter_EndExport(object sender, EndExportEventArgs e) {
            lastExportedRowNumber = e.CurrentRowIndex;
        }

        /// <summary>
        /// All user-visible texts come from Program.Translator by numeric id, so they follow the
        /// current language.
        /// </summary>
        private string getText(int id) {
            return Program.Translator.getTextByID(id);
        }

        /// <summary>
        /// Looks up a text by the control's full path, as built by UltraUtilities.getFullPath.
        /// </summary>
        private string getText(Control ctrl) {
            return Program.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
        }

        //Variables
        private string LegendPRILANIXCategories {
            // Each Legend property reads the translator on every access, so both
            // grid_InitializeLayout and translateGrid pick up the current language.
            get { return this.getText(153); } // "IPCC Source and sink categories"
        }
        private string LegendGas {
            get { return this.getText(247); } //"Gas";
        }
        private string LegendBaseYearEmissionsOrRemovals {
            get { return this.getText(1396); } //"Base year emissions or removals";
        }
        private string LegendYearTEmissionsOrRemovals {
             get { return this.getText(1397); } // "Year t emissions or removals";
        }
        private string LegendActivityDataUncertainty {
            get { return this.getText(1398); } //"Activity data uncertainty";
        }
        private string LegendGgCO2Equivalent {
            get { return this.getText(364); }//"Gg CO2 equivalent ";
        }
        private string LegendEmissionFactorUncertainty {
            get { return this.getText(1399); } //"Emission factor uncertainty";
        }
        private string LegendCombinedUncertainty {
            get { return this.getText(1400); }//"Combined uncertainty";
        }
        private string LegendContributionVarianceYearT{
            get { return this.getText(1401); } //"Contribution to variance by category in year t";
        }
        private string LegendTypeASensitivity {
            get { return this.getText(1402); } //"Type A sensitivity";
        }
        private string LegendTypeBSensitivity {
            get { return this.getText(1403); } //"Type B sensitivity";
        }
        private string LegendUncertaintyInTrendByEmissionFactor {
            get { return this.getText(1404); } //"Uncertainty in trend in national emissions introduced by emission factor uncertainty";
        }
        private string LegendUncertaintyInTrendByActivityData {
            get { return this.getText(1405); } //"Uncertainty in trend in national emissions introduced by activity data uncertainty";
        }
        private string LegendUncertaintyTotalEmissions {
            get { return this.getText(1406); } //"Uncertainty introduced into the trend in total national emissions";
        }
        private string LegendUncertaintyInTotalInventory {
            get { return this.getText(1407); } // "Uncertainty in Total Inventory";
        }
        private string LegendTrendUncertainty {
            get { return this.getText(1408); } //"Uncertainty in the Trend in Total National Emissions";
        }

        #region ITranslatable Members

        /// <summary>
        /// Sets the form, tab, label, button and dock-pane texts; the year-T label is built as the
        /// translated "Year" followed by " T".
        /// </summary>
        private void translateTexts() {
            this.Text = getText(1393);
            this.tab.Tabs[0].Text = getText(1394);
            lblBaseYear.Text = getText(61);
            lblYearT.Text = string.Format("{0} T", getText(259));
            lblNumDecimal1.Text = getText(1337);
            chkDecimalStrict.Text = getText(1273);
            btnExcel.Text = getText(1239);
            // Index 0 is the single pane set up in InitializeComponent, the one hosting the
            // documentation editor and Save button.
            this.ultraDockManager1.ControlPanes[0].Text = getText(1333);  //"Nota aclaratoria";
            this.btnSaveDoc.Text = getText(571);
        }

        private void translateGrid() {
            // Comprobar que la grid esté llena de datos. Esto hay que hacerlo porque
            // esta función se ejecuta al cambiar el idioma en cualquier ocasión, y si no tiene
            // datos en la grid solta un error porque no encuentra las columnas en el displayLayout.Bands[0].
            // Para comprobarlo basta con comprobar que la propiedad DataSource es null (no tiene datos)
            // y que el número de columnas es 0 (no ha creado las columnas)
            if (this.grid.DataSource == null ||
                this.grid.DisplayLayout.Bands[0] == null ||
                this.grid.DisplayLayout.Bands[0].Columns.Count == 0) {
                return;
            }
            // Repeats the captions set in grid_InitializeLayout. It resets both custom footer
            // formats to "0.000", which replaces the decimals chosen in AdjustDecimalPlaces until
            // the settings next change or the grid is rebound.
            UltraGridBand grupo = this.grid.DisplayLayout.Bands[0];
            grupo.Columns["category"].Header.Caption = LegendPRILANIXCategories;
            grupo.Columns["gas"].Header.Caption = LegendGas;
            grupo.Columns["em_base_year"].Header.Caption = string.Format("{1}{0}({2})", Environment.NewLine, LegendBaseYearEmissionsOrRemovals, LegendGgCO2Equivalent);
            grupo.Columns["em_year_t"].Header.Caption = string.Format("{1}{0}({2})", Environment.NewLine, LegendYearTEmissionsOrRemovals, LegendGgCO2Equivalent);
            grupo.Columns["adu"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendActivityDataUncertainty);
            grupo.Columns["efu"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendEmissionFactorUncertainty);
            grupo.Columns["u_combined"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendCombinedUncertainty);
            grupo.Columns["cont_variance"].Header.Caption = LegendContributionVarianceYearT;
            grupo.Columns["type_a_sensitivity"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendTypeASensitivity);
            grupo.Columns["type_b_sensitivity"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendTypeBSensitivity);
            grupo.Columns["u_trend_ef"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendUncertaintyInTrendByEmissionFactor);
            grupo.Columns["u_trend_ad"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendUncertaintyInTrendByActivityData);
            grupo.Columns["u_trend_total"].Header.Caption = string.Format("{1}{0}(%)", Environment.NewLine, LegendUncertaintyTotalEmissions);

            // Totales
            grupo.Summaries["cont_variance2"].DisplayFormat = string.Format("{0}: {{0:0.000}}", LegendUncertaintyInTotalInventory); //"Uncertainty in Total Inventory: {0:0.000}";
            grupo.Summaries["u_trend_total2"].DisplayFormat = string.Format("{0}: {{0:0.000}}", LegendTrendUncertainty); //"Uncertainty in the Trend in Total National Emissions: {0:0.000}";
        }

        /// <summary>
        /// Called through AfterLanguageChange for every language switch while the form is open.
        /// </summary>
        public void OnChangeLanguage(Language toLng) {
            this.translateTexts();
            this.translateGrid();
        }
        #endregion

        /// <summary>
        /// Releases the components container; the event subscriptions are removed in FormClosed,
        /// not here.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The one tab page holds the year combos, the grid and the bottom
        /// controls; a dock pane at the bottom holds the documentation editor and Save button. The
        /// dock manager saves its layout under a fixed settings key and reloads it through
        /// LoadComponentSettings near the end. This method also wires the handlers for the
        /// controls, the grid, the exporter and the form's Load, Shown and FormClosed events.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, new System.Guid("ce4ab67b-b4aa-442c-a369-03e25e089d41"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("fefc910d-7f0e-47d5-8dae-ff0d7e891369"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("ce4ab67b-b4aa-442c-a369-03e25e089d41"), -1);
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnExcel = new System.Windows.Forms.Button();
            this.chkDecimalStrict = new System.Windows.Forms.CheckBox();
            this.lblNumDecimal1 = new System.Windows.Forms.Label();
            this.numDecimal = new System.Windows.Forms.NumericUpDown();
            this.comBaseYear = new System.Windows.Forms.ComboBox();
            this.btnCalculate = new System.Windows.Forms.Button();
            this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraCalcManager1 = new Infragistics.Win.UltraWinCalcManager.UltraCalcManager(this.components);
            this.comYearT = new System.Windows.Forms.ComboBox();
            this.lblBaseYear = new System.Windows.Forms.Label();
            this.lblYearT = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnSaveDoc = new System.Windows.Forms.Button();
            this.txtDocBox = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
            this.tab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraDockManager1 = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FormUncertaintyAnalysisUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormUncertaintyAnalysisUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormUncertaintyAnalysisUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormUncertaintyAnalysisUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormUncertaintyAnalysisAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.excelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
            this.ultraTabPageControl1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDecimal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCalcManager1)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tab)).BeginInit();
            this.tab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).BeginInit();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.panel1);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(823, 431);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnExcel);
            this.panel1.Controls.Add(this.chkDecimalStrict);
            this.panel1.Controls.Add(this.lblNumDecimal1);
            this.panel1.Controls.Add(this.numDecimal);
            this.panel1.Controls.Add(this.comBaseYear);
            this.panel1.Controls.Add(this.btnCalculate);
            this.panel1.Controls.Add(this.grid);
            this.panel1.Controls.Add(this.comYearT);
            this.panel1.Controls.Add(this.lblBaseYear);
            this.panel1.Controls.Add(this.lblYearT);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(823, 431);
            this.panel1.TabIndex = 0;
            // 
            // btnExcel
            // 
            this.btnExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExcel.Location = new System.Drawing.Point(669, 404);
            this.btnExcel.Name = "btnExcel";
            this.btnExcel.Size = new System.Drawing.Size(150, 23);
            this.btnExcel.TabIndex = 23;
            this.btnExcel.Text = "Export to Excel";
            this.btnExcel.UseVisualStyleBackColor = true;
            this.btnExcel.Click += new System.EventHandler(this.btnExcel_Click);
            // 
            // chkDecimalStrict
            // 
            this.chkDecimalStrict.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDecimalStrict.AutoSize = true;
            this.chkDecimalStrict.BackColor = System.Drawing.Color.Transparent;
            this.chkDecimalStrict.Location = new System.Drawing.Point(185, 408);
            this.chkDecimalStrict.Name = "chkDecimalStrict";
            this.chkDecimalStrict.Size = new System.Drawing.Size(247, 17);
            this.chkDecimalStrict.TabIndex = 22;
            this.chkDecimalStrict.Text = "Also for numbers with less or no decimal places";
            this.chkDecimalStrict.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.chkDecimalStrict.UseVisualStyleBackColor = false;
            this.chkDecimalStrict.CheckedChanged += new System.EventHandler(this.chkDecimalStrict_CheckedChanged);
            // 
            // lblNumDecimal1
            // 
            this.lblNumDecimal1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblNumDecimal1.AutoSize = true;
            this.lblNumDecimal1.BackColor = System.Drawing.Color.Transparent;
            this.lblNumDecimal1.Location = new System.Drawing.Point(2, 409);
            this.lblNumDecimal1.Name = "lblNumDecimal1";
            this.lblNumDecimal1.Size = new System.Drawing.Size(132, 13);
            this.lblNumDecimal1.TabIndex = 21;
            this.lblNumDecimal1.Text = "Number of decimal places:";
            // 
            // numDecimal
            // 
            this.numDecimal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numDecimal.Location = new System.Drawing.Point(140, 405);
            this.numDecimal.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.numDecimal.Name = "numDecimal";
            this.numDecimal.Size = new System.Drawing.Size(39, 20);
            this.numDecimal.TabIndex = 20;
            this.numDecimal.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numDecimal.ValueChanged += new System.EventHandler(this.numDecimal_ValueChanged);
            // 
            // comBaseYear
            // 
            this.comBaseYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comBaseYear.FormattingEnabled = true;
            this.comBaseYear.Location = new System.Drawing.Point(299, 12);
            this.comBaseYear.Name = "comBaseYear";
            this.comBaseYear.Size = new System.Drawing.Size(91, 21);
            this.comBaseYear.TabIndex = 12;
            this.comBaseYear.SelectedIndexChanged += new System.EventHandler(this.comBaseYear_SelectedIndexChanged);
            // 
            // btnCalculate
            // 
            this.btnCalculate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCalculate.Enabled = false;
            this.btnCalculate.Location = new System.Drawing.Point(552, 404);
            this.btnCalculate.Name = "btnCalculate";
            this.btnCalculate.Size = new System.Drawing.Size(111, 23);
            this.btnCalculate.TabIndex = 15;
            this.btnCalculate.Text = "Refresh Data";
            this.btnCalculate.UseVisualStyleBackColor = true;
            this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.CalcManager = this.ultraCalcManager1;
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid.DisplayLayout.Appearance = appearance1;
            appearance2.BackColor = System.Drawing.Color.Transparent;
            this.grid.DisplayLayout.Override.CardAreaAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance3.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.FontData.BoldAsString = "True";
            appearance3.FontData.Name = "Arial";
            appearance3.FontData.SizeInPoints = 10F;
            appearance3.ForeColor = System.Drawing.Color.White;
            appearance3.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid.DisplayLayout.Override.HeaderAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid.DisplayLayout.Override.RowSelectorAppearance = appearance4;
            appearance5.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance5.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance5.ForeColor = System.Drawing.Color.Black;
            this.grid.DisplayLayout.Override.SelectedRowAppearance = appearance5;
            this.grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid.Location = new System.Drawing.Point(3, 39);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(817, 361);
            this.grid.TabIndex = 10;
            this.grid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.grid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            // 
            // ultraCalcManager1
            // 
            this.ultraCalcManager1.ContainingControl = this;
            // 
            // comYearT
            // 
            this.comYearT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comYearT.FormattingEnabled = true;
            this.comYearT.Location = new System.Drawing.Point(469, 13);
            this.comYearT.Name = "comYearT";
            this.comYearT.Size = new System.Drawing.Size(91, 21);
            this.comYearT.TabIndex = 14;
            this.comYearT.SelectedIndexChanged += new System.EventHandler(this.comYearT_SelectedIndexChanged);
            // 
            // lblBaseYear
            // 
            this.lblBaseYear.AutoSize = true;
            this.lblBaseYear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblBaseYear.Location = new System.Drawing.Point(3, 16);
            this.lblBaseYear.Name = "lblBaseYear";
            this.lblBaseYear.Size = new System.Drawing.Size(280, 13);
            this.lblBaseYear.TabIndex = 11;
            this.lblBaseYear.Text = "Base year for assessment of uncertainty in trend";
            // 
            // lblYearT
            // 
            this.lblYearT.AutoSize = true;
            this.lblYearT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblYearT.Location = new System.Drawing.Point(412, 16);
            this.lblYearT.Name = "lblYearT";
            this.lblYearT.Size = new System.Drawing.Size(41, 13);
            this.lblYearT.TabIndex = 13;
            this.lblYearT.Text = "Year t";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnSaveDoc);
            this.panel2.Controls.Add(this.txtDocBox);
            this.panel2.Location = new System.Drawing.Point(0, 20);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(827, 102);
            this.panel2.TabIndex = 22;
            // 
            // btnSaveDoc
            // 
            this.btnSaveDoc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveDoc.Location = new System.Drawing.Point(745, 3);
            this.btnSaveDoc.Name = "btnSaveDoc";
            this.btnSaveDoc.Size = new System.Drawing.Size(75, 23);
            this.btnSaveDoc.TabIndex = 2;
            this.btnSaveDoc.Text = "Save";
            this.btnSaveDoc.UseVisualStyleBackColor = true;
            this.btnSaveDoc.Click += new System.EventHandler(this.btnSaveDoc_Click);
            // 
            // txtDocBox
            // 
            this.txtDocBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDocBox.Location = new System.Drawing.Point(1, 0);
            this.txtDocBox.Name = "txtDocBox";
            this.txtDocBox.Size = new System.Drawing.Size(741, 100);
            this.txtDocBox.TabIndex = 1;
            this.txtDocBox.Value = "";
            this.txtDocBox.Validating += new System.ComponentModel.CancelEventHandler(this.txtDocBox_Validating);
            // 
            // tab
            // 
            this.tab.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tab.Controls.Add(this.ultraTabPageControl1);
            this.tab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tab.Location = new System.Drawing.Point(0, 0);
            this.tab.Name = "tab";
            this.tab.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tab.Size = new System.Drawing.Size(827, 457);
            this.tab.TabIndex = 16;
            ultraTab1.Key = "ua1";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "Uncertainty Analysis - Approach 1 (Table 3.2)";
            this.tab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(823, 431);
            // 
            // ultraDockManager1
            // 
            this.ultraDockManager1.BorderStyleSplitterBars = Infragistics.Win.UIElementBorderStyle.Etched;
            this.ultraDockManager1.BorderStyleUnpinnedTabArea = Infragistics.Win.UIElementBorderStyle.Etched;
            this.ultraDockManager1.CaptionStyle = Infragistics.Win.UltraWinDock.CaptionStyle.Office2007;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.ultraDockManager1.DefaultPaneSettings.ActiveCaptionAppearance = appearance6;
            this.ultraDockManager1.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            this.ultraDockManager1.DefaultPaneSettings.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Etched;
            appearance7.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance7.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.ultraDockManager1.DefaultPaneSettings.CaptionAppearance = appearance7;
            appearance8.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance8.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ultraDockManager1.DefaultPaneSettings.TabAppearance = appearance8;
            dockableControlPane1.Control = this.panel2;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(163, 327, 426, 153);
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            dockableControlPane1.Text = "Documentation Box";
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(827, 122);
            this.ultraDockManager1.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1});
            this.ultraDockManager1.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredWindowWithIndicators;
            this.ultraDockManager1.HostControl = this;
            this.ultraDockManager1.SaveSettings = true;
            this.ultraDockManager1.SettingsKey = "FormUncertaintyAnalysis.ultraDockManager1";
            this.ultraDockManager1.ShowCloseButton = false;
            this.ultraDockManager1.ShowMenuButton = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager1.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.Office2007;
            // 
            // _FormUncertaintyAnalysisUnpinnedTabAreaLeft
            // 
            this._FormUncertaintyAnalysisUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._FormUncertaintyAnalysisUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormUncertaintyAnalysisUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
            this._FormUncertaintyAnalysisUnpinnedTabAreaLeft.Name = "_FormUncertaintyAnalysisUnpinnedTabAreaLeft";
            this._FormUncertaintyAnalysisUnpinnedTabAreaLeft.Owner = this.ultraDockManager1;
            this._FormUncertaintyAnalysisUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 584);
            this._FormUncertaintyAnalysisUnpinnedTabAreaLeft.TabIndex = 17;
            // 
            // _FormUncertaintyAnalysisUnpinnedTabAreaRight
            // 
            this._FormUncertaintyAnalysisUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._FormUncertaintyAnalysisUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormUncertaintyAnalysisUnpinnedTabAreaRight.Location = new System.Drawing.Point(827, 0);
            this._FormUncertaintyAnalysisUnpinnedTabAreaRight.Name = "_FormUncertaintyAnalysisUnpinnedTabAreaRight";
            this._FormUncertaintyAnalysisUnpinnedTabAreaRight.Owner = this.ultraDockManager1;
            this._FormUncertaintyAnalysisUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 584);
            this._FormUncertaintyAnalysisUnpinnedTabAreaRight.TabIndex = 18;
            // 
            // _FormUncertaintyAnalysisUnpinnedTabAreaTop
            // 
            this._FormUncertaintyAnalysisUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._FormUncertaintyAnalysisUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormUncertaintyAnalysisUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
            this._FormUncertaintyAnalysisUnpinnedTabAreaTop.Name = "_FormUncertaintyAnalysisUnpinnedTabAreaTop";
            this._FormUncertaintyAnalysisUnpinnedTabAreaTop.Owner = this.ultraDockManager1;
            this._FormUncertaintyAnalysisUnpinnedTabAreaTop.Size = new System.Drawing.Size(827, 0);
            this._FormUncertaintyAnalysisUnpinnedTabAreaTop.TabIndex = 19;
            // 
            // _FormUncertaintyAnalysisUnpinnedTabAreaBottom
            // 
            this._FormUncertaintyAnalysisUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._FormUncertaintyAnalysisUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormUncertaintyAnalysisUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 584);
            this._FormUncertaintyAnalysisUnpinnedTabAreaBottom.Name = "_FormUncertaintyAnalysisUnpinnedTabAreaBottom";
            this._FormUncertaintyAnalysisUnpinnedTabAreaBottom.Owner = this.ultraDockManager1;
            this._FormUncertaintyAnalysisUnpinnedTabAreaBottom.Size = new System.Drawing.Size(827, 0);
            this._FormUncertaintyAnalysisUnpinnedTabAreaBottom.TabIndex = 20;
            // 
            // _FormUncertaintyAnalysisAutoHideControl
            // 
            this._FormUncertaintyAnalysisAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._FormUncertaintyAnalysisAutoHideControl.Location = new System.Drawing.Point(0, 0);
            this._FormUncertaintyAnalysisAutoHideControl.Name = "_FormUncertaintyAnalysisAutoHideControl";
            this._FormUncertaintyAnalysisAutoHideControl.Owner = this.ultraDockManager1;
            this._FormUncertaintyAnalysisAutoHideControl.Size = new System.Drawing.Size(0, 0);
            this._FormUncertaintyAnalysisAutoHideControl.TabIndex = 21;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow1);
            this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.windowDockingArea1.Location = new System.Drawing.Point(0, 457);
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.ultraDockManager1;
            this.windowDockingArea1.Size = new System.Drawing.Size(827, 127);
            this.windowDockingArea1.TabIndex = 23;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.panel2);
            this.dockableWindow1.Location = new System.Drawing.Point(0, 5);
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.ultraDockManager1;
            this.dockableWindow1.Size = new System.Drawing.Size(827, 122);
            this.dockableWindow1.TabIndex = 24;
            // 
            // excelExporter
            // 
            this.excelExporter.EndExport += new Infragistics.Win.UltraWinGrid.ExcelExport.EndExportEventHandler(this.excelExporter_EndExport);
            // 
            // FormUncertaintyAnalysis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(827, 584);
            this.Controls.Add(this._FormUncertaintyAnalysisAutoHideControl);
            this.Controls.Add(this.tab);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this._FormUncertaintyAnalysisUnpinnedTabAreaTop);
            this.Controls.Add(this._FormUncertaintyAnalysisUnpinnedTabAreaBottom);
            this.Controls.Add(this._FormUncertaintyAnalysisUnpinnedTabAreaLeft);
            this.Controls.Add(this._FormUncertaintyAnalysisUnpinnedTabAreaRight);
            this.Name = "FormUncertaintyAnalysis";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Uncertainty Analysis";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormUncertaintyAnalysis_FormClosed);
            this.Load += new System.EventHandler(this.FormUncertaintyAnalysis_Load);
            this.Shown += new System.EventHandler(this.FormUncertaintyAnalysis_Shown);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDecimal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCalcManager1)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tab)).EndInit();
            this.tab.ResumeLayout(false);
            ((System.Configuration.IPersistComponentSettings)(this.ultraDockManager1)).LoadComponentSettings();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).EndInit();
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
