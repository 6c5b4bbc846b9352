/*
 * Drives a fuel-emissions worksheet grid. In each row, activity A times conversion factor B gives
 * C in TJ, and C times the CO2, CH4 and N2O emission factors, divided by 10^6, gives emissions in
 * Gg through unbound formula columns. The constructor wires app events and a fuel-type
 * BindingSource. OnUCActivate reloads fuel types and calls Data4UC.FillData, and binding raises
 * grid_InitializeLayout once and grid_InitializeRow for each row, which together set captions,
 * validation errors, icons and which cells may be edited. Edit-mode handlers fill the
 * emission-factor and NCV dropdowns on demand, and the Initialization and initOpt flags hold back
 * reloads and conversion-type switches while the control sets itself up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

namespace PRILANIX {
    public partial class ucTP1A : UserControl, IWorksheetUC, IFormWorksheetUC, IFuelTypeControl, IGasControl, IDynamicLabel {
        /// <summary>
        /// One dropdown shared as the value list of the d_co2_ef, f_ch4_ef and h_n2o_ef columns.
        /// grid1A_BeforeEnterEditMode replaces its DataSource for each edit with the factors for
        /// the active row's fuel and the column's gas, so it always shows the table loaded last.
        /// </summary>
        private UltraDropDown emissionFactors;
        /// <summary>
        /// Supplies texts, worksheets, limits and data loading. Nearly every handler dereferences
        /// it, including changeStaticTexts on Load, so it must be assigned before the control loads
        /// or is activated.
        /// </summary>
        private IData4WorksheetUC data4UC;

        /// <summary>
        /// True while the radio buttons are set from code, so opt_CheckedChanged ignores those
        /// changes. The constructor sets it and only setOptNCVandGCV clears it, so user switches
        /// take effect only after the first grid layout.
        /// </summary>
        private bool initOpt;
        private BindingSource bsFuelTypes;
        /// <summary>
        /// While true, BSFuelTypes_CurrentItemChanged updates the fuel list and the fuel type but
        /// skips Data4UC.FillData. OnUCActivate relies on this so that refilling the fuel types
        /// does not load data before its own single FillData call.
        /// </summary>
        private bool initialization;
        /// <summary>
        /// One-row table with columns default, lower and upper. fillNCVDropDown rebuilds it for
        /// each edit of a conversion factor and binds it to uddNCV.
        /// </summary>
        private DataTable ncvTable;
        /// <summary>
        /// The last BindingSource item handled, compared by reference so that CurrentItemChanged
        /// raised for the same item (for example after a property change) does not reload the grid.
        /// </summary>
        private object prevFuelType;

        #region event handling
        /// <summary>
        /// Source of the app-wide color-scheme and language events. It is subscribed in the
        /// constructor and unsubscribed in OnUCDeactivate.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        #endregion

        /// <summary>
        /// The order matters: controls must exist before they are bound. CurrentItemChanged is
        /// hooked last, so binding the combo here cannot run a handler that dereferences Data4UC,
        /// which this constructor never assigns.
        /// </summary>
        public ucTP1A(IEventDistributor eventDistributor) {
            InitializeComponent();

            EventDistributor = eventDistributor;

            initOpt = true;

            // Keeps the first fuel-type selection from loading data before OnUCActivate runs.
            Initialization = true;
            emissionFactors = new UltraDropDown();
            emissionFactors.InitializeLayout += new InitializeLayoutEventHandler(this.EmissionFactors_InitializeLayout);

            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;

            BSFuelTypes = new BindingSource();
            cbxFuelType.DataSource = BSFuelTypes;

            // Creates ncvTable's columns, which fillNCVDropDown needs before it can add a row.
            initializeNCVDropDown();

            BSFuelTypes.CurrentItemChanged += new EventHandler(BSFuelTypes_CurrentItemChanged);
        }

        /// <summary>
        /// Static labels are refreshed first. changeDynamicTexts then rebuilds the grid and
        /// dropdown captions and reloads the rows so that tooltips and error texts use the new
        /// language.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e) {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Restyles both the worksheet grid and the shared emission-factor dropdown with the new
        /// scheme carried in the event args.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e) {
            if (Grid != null) {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }

            if (emissionFactors != null) {
                UltraUtilities.ApplyStyle2Grid(emissionFactors, e);
            }
        }

        /// <summary>
        /// See the initialization field. The flag is public, so callers outside the control can
        /// also hold back data reloads on fuel-type changes.
        /// </summary>
        public bool Initialization {
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// The layout takes this instance as the value list of the three emission-factor columns
        /// when the grid initializes, so an instance assigned later is used only after the next
        /// layout.
        /// </summary>
        public UltraDropDown EmissionFactors {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }

        /// <summary>
        /// The designer-created grid, exposed so that the data side can bind and fill it.
        /// </summary>
        public Infragistics.Win.UltraWinGrid.UltraGrid Grid {
            get { return this.grid1A; }
        }

        public Button BtnRowSave {
            get { return this.btnRowSave; }
        }

        public Button BtnDelRows {
            get { return this.btnDelSelRows; }
        }

        public Button BtnUncertainties {
            get { return this.btnUncertainties; }
        }

        public IData4WorksheetUC Data4UC {
            get { return this.data4UC; }
            set { this.data4UC = value; }
        }

        /// <summary>
        /// Sector and Sheet read the label texts set by the designer and have no setter.
        /// </summary>
        public string Sector {
            get { return this.lblSector.Text; }
        }

        public string Category {
            get { return this.lblCategory.Text; }
            // Trim is called on the value, so assigning null throws a NullReferenceException.
            set { this.lblCategory.Text = value.Trim(); }
        }

        public string SubCategory {
            get { return this.lblSubCategory.Text; }
            set { this.lblSubCategory.Text = value.Trim(); }
        }

        public string Sheet {
            get { return this.lblSheet.Text; }
        }

        /// <summary>
        /// These caption properties call getText on every access, so headers rebuilt after a
        /// language change pick up the current texts.
        /// </summary>
        private string EnergyConsumption {
            get { return getText(200); }
        }

        private string Units {
            get { return getText(215); }
        }

        private string CO2 {
            get { return "CO2"; }
        }

        private string CH4 {
            get { return "CH4"; }
        }

        private string N2O {
            get { return "N2O"; }
        }

        private string Fuel {
            get { return getText(199); }
        }

        /// <summary>
        /// Gives a three-line header: the column letter "A", a text by id, and a unit text in
        /// parentheses. The letters match the ones named in the formula captions, such as C=A*B.
        /// </summary>
        private string A_Consumption {
            get { return string.Format("A{0}{1}{0}({2})", System.Environment.NewLine, getText(201), getText(216)); }
        }

        private string A_ConsumptionUnit {
            get { return string.Format("{0}", getText(217)); }
        }

        /// <summary>
        /// Reads optNCV at call time, so the header must be rebuilt after the conversion type
        /// changes; opt_CheckedChanged does this.
        /// </summary>
        private string B_ConversionFactor {
            get {
                string ncv_gcv = optNCV.Checked ? "NCV" : "GCV";
                return string.Format("B{0}{1}{0}({2}){0}({3})", System.Environment.NewLine, getText(218), getText(219), ncv_gcv);
            }
        }

        /// <summary>
        /// The caption states C=A*B, the same product as the c_consumption column formula. For
        /// example, A=10 and B=40 give C=400 TJ.
        /// </summary>
        private string C_Consumption {
            get { return string.Format("C{0}{1}{0}(TJ){0}(C=A*B)", System.Environment.NewLine, getText(201)); }
        }

        private string D_CO2_EF {
            get { return string.Format("D{0}CO2 {1}{0}(kg CO2/TJ)", System.Environment.NewLine, getText(220)); }
        }

        private string Z_CO2_Capture {
            get { return string.Format("Z{0}{1}{0}(Gg CO2)", System.Environment.NewLine, getText(221)); }
        }

        private string F_CH4_EF {
            get { return string.Format("F{0}CH4 {1}{0}(kg CH4/TJ)", System.Environment.NewLine, getText(220)); }
        }

        private string H_N2O_EF {
            get { return string.Format("H{0}N2O {1}{0}(kg N2O/TJ)", System.Environment.NewLine, getText(220)); }
        }

        /// <summary>
        /// States E=C*D/10^6-Z, which the e_co2_emissions formula computes. For example, C=200 TJ,
        /// D=50000 kg/TJ and Z=2 Gg give 200*50000/1000000-2 = 8 Gg.
        /// </summary>
        private string CO2EmissionsGg {
            get { return string.Format("E{0}{1}{0}({2}){0}E=C*D/10^6-Z", System.Environment.NewLine, getText(163), getText(165)); }
        }

        /// <summary>
        /// The CH4 and N2O captions have no capture term, so G=C*F/10^6 and I=C*H/10^6. For
        /// example, C=200 and F=10 give G=0.002 Gg.
        /// </summary>
        private string CH4EmissionsGg {
            get { return string.Format("G{0}{1}{0}({2}){0}G=C*F/10^6", System.Environment.NewLine, getText(203), getText(204)); }
        }

        private string N2OEmissionsGg {
            get { return string.Format("I{0}{1}{0}({2}){0}I=C*H/10^6", System.Environment.NewLine, getText(205), getText(206)); }
        }

        /// <summary>
        /// Used by setGridColumnsText in place of A_Consumption and C_Consumption when the category
        /// code is "1.B.1.b".
        /// </summary>
        private string AmountCoalBurned1 {
            get { return string.Format("A{0}{1}{0}({2})", System.Environment.NewLine, getText(1731), getText(216)); }
        }

        private string AmountCoalBurned2 {
            get { return string.Format("C{0}{1}{0}(TJ){0}(C=A*B)", System.Environment.NewLine, getText(1731)); }
        }

        private string Remark {
            get { return getText(144); }
        }

        private string NK {
            get { return getText(202); }
        }

        private string MissingValue {
            get { return getText(166); }
        }

        private string MissingUnit {
            get { return getText(207); }
        }

        private string NotEstimated {
            get { return getText(214); }
        }

        private string Confidential {
            get { return getText(238); }
        }

        private string NotOccuring {
            get { return getText(239); }
        }

        private string IncludedElsewhere {
            get { return getText(237); }
        }

        /// <summary>
        /// Casts BindingSource.Current directly, so a current item of another type throws. A null
        /// current item gives the prefix text followed by a space and no fuel type name.
        /// </summary>
        private string Uncertainties {
            get { FuelType ft = (FuelType)BSFuelTypes.Current; return string.Format("{0} {1}", getText(224), ft == null ? string.Empty : ft.FuelTypeName); }
        }

        private string EFValue {
            get { return getText(347); }
        }

        private string EFUnit {
            get { return getText(543); }
        }

        private string EFLowerLimit {
            get { return getText(210); }
        }

        private string EFUpperLimit {
            get { return getText(211); }
        }

        private string EFParameter {
            get { return getText(549); }
        }

        private string EFDescription {
            get { return getText(542); }
        }

        /// <summary>
        /// Runs when the grid's layout initializes on binding. The radios are synchronised first,
        /// without triggering opt_CheckedChanged, so that B_ConversionFactor, which is read later
        /// through setGridColumnsText, reflects the stored conversion type.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
            setOptNCVandGCV();

            // Header text wraps because the captions are multi-line; data errors are shown on both
            // rows and cells, and the add-row is kept fixed on top.
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Top;
            e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.None;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;

            // grpFuel first takes the generic Fuel text and then the selected fuel type's name.
            // setGridHeaderTexts does not touch it, so a language change keeps the fuel type name.
            e.Layout.Bands[0].Groups.Add("grpFuel", Fuel);
            if (cbxFuelType.SelectedItem != null)
                e.Layout.Bands[0].Groups["grpFuel"].Header.Caption = ((FuelType)cbxFuelType.SelectedItem).FuelTypeName;
            e.Layout.Bands[0].Groups.Add("grpConsumption", EnergyConsumption);
            e.Layout.Bands[0].Groups.Add("grpCO2", CO2);
            e.Layout.Bands[0].Groups.Add("grpCH4", CH4);
            e.Layout.Bands[0].Groups.Add("grpN2O", N2O);
            e.Layout.Bands[0].Groups.Add("grpRemark", "");

            // The Exists check avoids adding a second list under the same key when the layout
            // already holds one. "Gg" is added first, and the unit column's default and
            // grid1A_BeforeEnterEditMode both take item 0.
            if (!e.Layout.ValueLists.Exists("Units")) {
                e.Layout.ValueLists.Add("Units");
                e.Layout.ValueLists["Units"].DisplayStyle = Infragistics.Win.ValueListDisplayStyle.DisplayText;
                e.Layout.ValueLists["Units"].ValueListItems.Add("Gg", "Gg");
                e.Layout.ValueLists["Units"].ValueListItems.Add("TJ", "TJ");
            }

            // record_id stays in the band but is hidden; the duplicate checks read it to tell the
            // current record apart.
            e.Layout.Bands[0].Columns["record_id"].Group = e.Layout.Bands[0].Groups["grpFuel"];
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["fuel"].Group = e.Layout.Bands[0].Groups["grpFuel"];
            // The "Fuels" list is read here, not created here, so it must already exist on the
            // layout. InitializeRow casts the fuel cell value to Fuel, so its data values must be
            // Fuel objects.
            e.Layout.Bands[0].Columns["fuel"].ValueList = e.Layout.ValueLists["Fuels"];
            e.Layout.Bands[0].Columns["fuel"].Header.Appearance.TextVAlign = VAlign.Bottom;
            e.Layout.Bands[0].Columns["fuel"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownValidate;
            e.Layout.Bands[0].Columns["fuel"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["fuel"].Width = 120;
            e.Layout.Bands[0].Columns["a_consumption"].Group = e.Layout.Bands[0].Groups["grpConsumption"];
            e.Layout.Bands[0].Columns["a_consumption"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["a_consumption"].MinValue = 0;
            // The tag values classify columns for UltraUtilities; their effect lies in that
            // helper.
            e.Layout.Bands[0].Columns["a_consumption"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // Adds the button that opens the notation-key dialog handled by
            // grid_Activity_NK_Click.
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["a_consumption"], new EditorButtonEventHandler(grid_Activity_NK_Click));
            e.Layout.Bands[0].Columns["a_consumption_unit"].Group = e.Layout.Bands[0].Groups["grpConsumption"];
            e.Layout.Bands[0].Columns["a_consumption_unit"].ValueList = e.Layout.ValueLists["Units"];
            e.Layout.Bands[0].Columns["a_consumption_unit"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            e.Layout.Bands[0].Columns["a_consumption_unit"].DefaultCellValue = e.Layout.ValueLists["Units"].ValueListItems[0].DataValue;
            e.Layout.Bands[0].Columns["a_consumption_unit"].Header.Appearance.TextVAlign = VAlign.Bottom;
            e.Layout.Bands[0].Columns["a_consumption_unit"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["b_conversion_factor"].Group = e.Layout.Bands[0].Groups["grpConsumption"];
            e.Layout.Bands[0].Columns["b_conversion_factor"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["b_conversion_factor"].MinValue = 0;
            e.Layout.Bands[0].Columns["b_conversion_factor"].Tag = UltraUtilities.ColumnTag.skip;

            // An unbound computed column. DataType double lets the sum summary total it
            // numerically. For example, A=10 Gg and B=40 TJ/Gg give 400 TJ.
            UltraGridColumn col = e.Layout.Bands[0].Columns.Add("c_consumption", C_Consumption);
            e.Layout.Bands[0].Columns["c_consumption"].DataType = typeof(double);
            e.Layout.Bands[0].Columns["c_consumption"].AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.Bands[0].Columns["c_consumption"].Group = e.Layout.Bands[0].Groups["grpConsumption"];
            e.Layout.Bands[0].Columns["c_consumption"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["c_consumption"].CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Bands[0].Columns["c_consumption"].Formula = "[a_consumption] * [b_conversion_factor]";
            e.Layout.Bands[0].Columns["d_co2_ef"].Group = e.Layout.Bands[0].Groups["grpCO2"];
            // All three emission-factor columns share the same dropdown instance; the rows it
            // shows are set for each edit in grid1A_BeforeEnterEditMode.
            e.Layout.Bands[0].Columns["d_co2_ef"].ValueList = emissionFactors;
            e.Layout.Bands[0].Columns["d_co2_ef"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["d_co2_ef"].MinValue = 0;
            e.Layout.Bands[0].Columns["d_co2_ef"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["z_co2_capture"].Group = e.Layout.Bands[0].Groups["grpCO2"];
            e.Layout.Bands[0].Columns["z_co2_capture"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["z_co2_capture"].MinValue = 0;
            e.Layout.Bands[0].Columns["z_co2_capture"].Tag = UltraUtilities.ColumnTag.ef_value;

            col = e.Layout.Bands[0].Columns.Add("e_co2_emissions", CO2EmissionsGg);
            col.DataType = typeof(double);
            col.Group = e.Layout.Bands[0].Groups["grpCO2"];
            col.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            col.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            // Recomputes from A and B instead of referring to c_consumption and subtracts the
            // capture Z. For example, A=10, B=40 and D=50000 give 400*50000/1000000 = 20 Gg, minus
            // Z.
            col.Formula = "([a_consumption] * [b_conversion_factor] * [d_co2_ef]) / 1000000 - [z_co2_capture]";
            // The button on the computed cell opens the CO2 notation-key dialog, which can mark
            // the gas "NE".
            UltraUtilities.AddNKButtonControl2Column(col, new EditorButtonEventHandler(grid_CO2_NK_Click));

            e.Layout.Bands[0].Columns["f_ch4_ef"].Group = e.Layout.Bands[0].Groups["grpCH4"];
            e.Layout.Bands[0].Columns["f_ch4_ef"].ValueList = emissionFactors;
            e.Layout.Bands[0].Columns["f_ch4_ef"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["f_ch4_ef"].MinValue = 0;
            e.Layout.Bands[0].Columns["f_ch4_ef"].Tag = UltraUtilities.ColumnTag.ef_value;
            col = e.Layout.Bands[0].Columns.Add("g_ch4_emissions", CH4EmissionsGg);
            col.Group = e.Layout.Bands[0].Groups["grpCH4"];
            col.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            col.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            col.Formula = "([a_consumption] * [b_conversion_factor] * [f_ch4_ef]) / 1000000";
            UltraUtilities.AddNKButtonControl2Column(col, new EditorButtonEventHandler(grid_CH4_NK_Click));

            e.Layout.Bands[0].Columns["h_n2o_ef"].Group = e.Layout.Bands[0].Groups["grpN2O"];
            e.Layout.Bands[0].Columns["h_n2o_ef"].ValueList = emissionFactors;
            e.Layout.Bands[0].Columns["h_n2o_ef"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["h_n2o_ef"].MinValue = 0;
            e.Layout.Bands[0].Columns["h_n2o_ef"].Tag = UltraUtilities.ColumnTag.ef_value;
            col = e.Layout.Bands[0].Columns.Add("i_n2o_emissions", N2OEmissionsGg);
            col.Group = e.Layout.Bands[0].Groups["grpN2O"];
            col.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            col.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            col.Formula = "([a_consumption] * [b_conversion_factor] * [h_n2o_ef]) / 1000000";
            UltraUtilities.AddNKButtonControl2Column(col, new EditorButtonEventHandler(grid_N2O_NK_Click));

            // For category "1.B.1.b" only CO2 applies: the CH4 and N2O groups are hidden, the unit
            // column becomes read-only, and the worksheet gas is set to CO2 through
            // Data4UC.setGasWTS.
            if (Data4UC.SelectedIPCCCategory.IpccCode == "1.B.1.b") {
                e.Layout.Bands[0].Groups["grpCH4"].Hidden = true;
                e.Layout.Bands[0].Groups["grpN2O"].Hidden = true;
                e.Layout.Bands[0].Columns["a_consumption_unit"].CellActivation = Activation.NoEdit;

                Data4UC.setGasWTS(Managers.MngGas.GetItem("Formulae", "CO2"));
            }

            // The helper places its action buttons in the untitled remark group; the documentation
            // column stays hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpRemark"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Footer sums for C and the three emission columns. DisplayFormat "{0}" shows only the
            // summed value.
            e.Layout.Bands[0].Summaries.Add("c_consumption", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["c_consumption"],
                                            Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["c_consumption"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("co2_total", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["e_co2_emissions"],
                                            Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["co2_total"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("ch4_total", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["g_ch4_emissions"],
                                            Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["ch4_total"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("n2o_total", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["i_n2o_emissions"],
                                           Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["n2o_total"].DisplayFormat = "{0}";
            // Must run after the unbound columns are added, because it sets captions on
            // c_consumption and the emission columns by key.
            setGridColumnsText(e.Layout.Bands[0].Columns);

            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            UltraUtilities.ApplyStyle2Grid(Grid, null);
        }

        /// <summary>
        /// Fires for each row on load and again when a row's values change. Every cell's
        /// activation, icon, tooltip and column error is reset to a baseline first, so state from
        /// an earlier pass does not stick when values change. Checks are then layered in order: NCV
        /// range, emission-factor limits, activity notation key, unit-driven editability of B,
        /// missing values, and per-gas "NE" flags.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e) {
            e.Row.Cells["a_consumption"].Activation = Activation.AllowEdit;
            e.Row.Cells["a_consumption"].Appearance.Image = null;
            e.Row.Cells["a_consumption"].ToolTipText = "";
            e.Row.Cells["a_consumption_unit"].Activation = Activation.AllowEdit;
            e.Row.Cells["b_conversion_factor"].Activation = Activation.AllowEdit;
            e.Row.Cells["d_co2_ef"].Activation = Activation.AllowEdit;
            e.Row.Cells["z_co2_capture"].Activation = Activation.AllowEdit;
            e.Row.Cells["e_co2_emissions"].Activation = Activation.AllowEdit;
            e.Row.Cells["e_co2_emissions"].Appearance.Image = null;
            e.Row.Cells["e_co2_emissions"].ToolTipText = "";
            e.Row.Cells["f_ch4_ef"].Activation = Activation.AllowEdit;
            e.Row.Cells["g_ch4_emissions"].Activation = Activation.AllowEdit;
            e.Row.Cells["g_ch4_emissions"].Appearance.Image = null;
            e.Row.Cells["g_ch4_emissions"].ToolTipText = "";
            e.Row.Cells["h_n2o_ef"].Activation = Activation.AllowEdit;
            e.Row.Cells["i_n2o_emissions"].Activation = Activation.AllowEdit;
            e.Row.Cells["i_n2o_emissions"].Appearance.Image = null;
            e.Row.Cells["i_n2o_emissions"].ToolTipText = "";
            // The row's list object must be a DataRowView. Errors are set on the underlying
            // DataRow, which the grid shows through SupportDataErrorInfo.
            DataRowView drv = (DataRowView)e.Row.ListObject;
            drv.Row.SetColumnError("a_consumption", "");
            drv.Row.SetColumnError("a_consumption_unit", "");
            drv.Row.SetColumnError("b_conversion_factor", "");
            drv.Row.SetColumnError("d_co2_ef", "");
            drv.Row.SetColumnError("f_ch4_ef", "");
            drv.Row.SetColumnError("h_n2o_ef", "");
            // The NCV range check runs only when fuel, factor and unit are all set, the unit is
            // "Gg" and NCV mode is on. B is cast straight to double and the unit to string. For
            // example, with NcvLower 20, NcvUpper 30 and B=35, the cell gets an error listing the
            // default, lower and upper values.
            if (e.Row.Cells["fuel"].Value != DBNull.Value)
                if (e.Row.Cells["b_conversion_factor"].Value != DBNull.Value)
                    if (e.Row.Cells["a_consumption_unit"].Value != DBNull.Value)
                        if (optNCV.Checked) {
                            Fuel FT = (Fuel)e.Row.Cells["fuel"].Value;
                            if ((string)e.Row.Cells["a_consumption_unit"].Value == "Gg") {
                                if ((double)e.Row.Cells["b_conversion_factor"].Value < FT.NcvLower ||
                                    (double)e.Row.Cells["b_conversion_factor"].Value > FT.NcvUpper) {
                                    // Argument 0 is the newline, so {1} is the heading text and
                                    // each following "{n}: {n+1}" pair is placed on its own line.
                                    string msg = string.Format("{1}{0}{2}: {3}{0}{4}: {5}{0}{6}: {7}",
                                        Environment.NewLine,
                                        getText(208),
                                        getText(209),
                                        FT.DefaultNcv.ToString(),
                                        getText(210),
                                        FT.NcvLower.ToString(),
                                        getText(211),
                                        FT.NcvUpper.ToString());
                                    drv.Row.SetColumnError("b_conversion_factor", msg);
                                }
                            }
                        }
            // One DefaultEf1A request is reused for the three gases. The literal GasId values 1, 2
            // and 3 are used for the d_co2_ef, f_ch4_ef and h_n2o_ef columns in that order.
            if (e.Row.Cells["fuel"].Value != DBNull.Value) {
                EfLimits ef = null;
                DefaultEf1A dEf = new DefaultEf1A();
                dEf.IpccCode = Data4UC.SelectedIPCCCategory.IpccCode;
                dEf.FuelId = ((Fuel)e.Row.Cells["fuel"].Value).FuelId;

                if (e.Row.Cells["d_co2_ef"].Value != DBNull.Value) {
                    dEf.GasId = 1;
                    ef = Data4UC.GetEmissionFactorLimits(dEf);
                    // A limit of -1 means no bound on that side, and the two sides are checked
                    // separately. For example, with lower 50, upper 100 and a value of 120, only
                    // the upper-limit message is set.
                    if (ef.LowerLimit != -1)
                        if ((double)e.Row.Cells["d_co2_ef"].Value < ef.LowerLimit) {
                            string msg = string.Format("{1}{0}{2}: {3}",
                                Environment.NewLine,
                                getText(212),
                                getText(210),
                                ef.LowerLimit.ToString());
                            drv.Row.SetColumnError("d_co2_ef", msg);
                        }
                    if (ef.UpperLimit != -1)
                        if ((double)e.Row.Cells["d_co2_ef"].Value > ef.UpperLimit) {
                            string msg = string.Format("{1}{0}{2}: {3}",
                                Environment.NewLine,
                                getText(213),
                                getText(211),
                                ef.UpperLimit.ToString());
                            drv.Row.SetColumnError("d_co2_ef", msg);
                        }
                }

                if (e.Row.Cells["f_ch4_ef"].Value != DBNull.Value) {
                    dEf.GasId = 2;
                    ef = Data4UC.GetEmissionFactorLimits(dEf);
                    if (ef.LowerLimit != -1)
                        if ((double)e.Row.Cells["f_ch4_ef"].Value < ef.LowerLimit) {
                            string msg = string.Format("{1}{0}{2}: {3}",
                                Environment.NewLine,
                                getText(212),
                                getText(210),
                                ef.LowerLimit.ToString());
                            drv.Row.SetColumnError("f_ch4_ef", msg);
                        }
                    if (ef.UpperLimit != -1)
                        if ((double)e.Row.Cells["f_ch4_ef"].Value > ef.UpperLimit) {
                            string msg = string.Format("{1}{0}{2}: {3}",
                                Environment.NewLine,
                                getText(213),
                                getText(211),
                                ef.UpperLimit.ToString());
                            drv.Row.SetColumnError("f_ch4_ef", msg);
                        }
                }

                if (e.Row.Cells["h_n2o_ef"].Value != DBNull.Value) {
                    dEf.GasId = 3;
                    ef = Data4UC.GetEmissionFactorLimits(dEf);
                    if (ef.LowerLimit != -1)
                        if ((double)e.Row.Cells["h_n2o_ef"].Value < ef.LowerLimit) {
                            string msg = string.Format("{1}{0}{2}: {3}",
                                Environment.NewLine,
                                getText(212),
                                getText(210),
                                ef.LowerLimit.ToString());
                            drv.Row.SetColumnError("h_n2o_ef", msg);
                        }
                    if (ef.UpperLimit != -1)
                        if ((double)e.Row.Cells["h_n2o_ef"].Value > ef.UpperLimit) {
                            string msg = string.Format("{1}{0}{2}: {3}",
                                Environment.NewLine,
                                getText(213),
                                getText(211),
                                ef.UpperLimit.ToString());
                            drv.Row.SetColumnError("h_n2o_ef", msg);
                        }
                }
            }
            // a_nk is cast directly, so it must hold a string, empty when there is no key. Each of
            // "C", "IE" and "NO" shows its own icon and tooltip on the activity cell.
            switch ((string)e.Row.Cells["a_nk"].Value) {
                case "C":
                    e.Row.Cells["a_consumption"].Appearance.Image = global::PRILANIX.Properties.Resources.c;
                    e.Row.Cells["a_consumption"].ToolTipText = Confidential;
                    break;
                case "IE":
                    e.Row.Cells["a_consumption"].Appearance.Image = global::PRILANIX.Properties.Resources.ie;
                    e.Row.Cells["a_consumption"].ToolTipText = IncludedElsewhere;
                    break;
                case "NO":
                    e.Row.Cells["a_consumption"].Appearance.Image = global::PRILANIX.Properties.Resources.no;
                    e.Row.Cells["a_consumption"].ToolTipText = NotOccuring;
                    break;
            }
            // Any key other than empty or "C" locks the unit, emission-factor and emission cells.
            // The early return also skips the missing-value errors for such rows; a_consumption
            // and b_conversion_factor stay editable.
            if ((string)e.Row.Cells["a_nk"].Value != "" && (string)e.Row.Cells["a_nk"].Value != "C") {
                e.Row.Cells["a_consumption_unit"].Activation = Activation.NoEdit;
                e.Row.Cells["d_co2_ef"].Activation = Activation.NoEdit;
                e.Row.Cells["z_co2_capture"].Activation = Activation.NoEdit;
                e.Row.Cells["e_co2_emissions"].Activation = Activation.NoEdit;
                e.Row.Cells["f_ch4_ef"].Activation = Activation.NoEdit;
                e.Row.Cells["g_ch4_emissions"].Activation = Activation.NoEdit;
                e.Row.Cells["h_n2o_ef"].Activation = Activation.NoEdit;
                e.Row.Cells["i_n2o_emissions"].Activation = Activation.NoEdit;
                return;
            }
            // With "TJ", B is locked because grid1A_AfterCellUpdate fixes it at 1. With "Gg" in
            // NCV mode, the cell gets the NCV dropdown.
            if (e.Row.Cells["a_consumption_unit"].Value != DBNull.Value) {
                if ((string)e.Row.Cells["a_consumption_unit"].Value == "TJ") {
                    e.Row.Cells["b_conversion_factor"].Activation = Activation.NoEdit;
                } else if ((string)e.Row.Cells["a_consumption_unit"].Value == "Gg") {
                    if (optNCV.Checked) {
                        e.Row.Cells["b_conversion_factor"].ValueList = uddNCV;
                    }
                }
            }
            // Missing-value errors are raised only for rows that are neither locked by a notation
            // key nor handled by the per-gas "NE" branches below.
            if (e.Row.Cells["a_consumption"].Value == DBNull.Value)
                drv.Row.SetColumnError("a_consumption", MissingValue);
            if (e.Row.Cells["a_consumption_unit"].Value == DBNull.Value)
                drv.Row.SetColumnError("a_consumption_unit", MissingUnit);
            if (e.Row.Cells["b_conversion_factor"].Value == DBNull.Value)
                drv.Row.SetColumnError("b_conversion_factor", MissingValue);
            // "NE" on CO2 locks D and Z and shows the NE icon instead of a missing-factor error.
            // The emission cell stays editable so that its button can clear the flag. CH4 and N2O
            // follow the same pattern.
            if ((string)e.Row.Cells["nk_co2"].Value == "NE") {
                e.Row.Cells["d_co2_ef"].Activation = Activation.NoEdit;
                e.Row.Cells["z_co2_capture"].Activation = Activation.NoEdit;
                e.Row.Cells["e_co2_emissions"].Appearance.Image = global::PRILANIX.Properties.Resources.ne;
                e.Row.Cells["e_co2_emissions"].ToolTipText = NotEstimated;
            } else
                if (e.Row.Cells["d_co2_ef"].Value == DBNull.Value)
                    drv.Row.SetColumnError("d_co2_ef", MissingValue);
            if ((string)e.Row.Cells["nk_ch4"].Value == "NE") {
                e.Row.Cells["f_ch4_ef"].Activation = Activation.NoEdit;
                e.Row.Cells["g_ch4_emissions"].Appearance.Image = global::PRILANIX.Properties.Resources.ne;
                e.Row.Cells["g_ch4_emissions"].ToolTipText = NotEstimated;
            } else
                if (e.Row.Cells["f_ch4_ef"].Value == DBNull.Value)
                    drv.Row.SetColumnError("f_ch4_ef", MissingValue);
            if ((string)e.Row.Cells["nk_n2o"].Value == "NE") {
                e.Row.Cells["h_n2o_ef"].Activation = Activation.NoEdit;
                e.Row.Cells["i_n2o_emissions"].Appearance.Image = global::PRILANIX.Properties.Resources.ne;
                e.Row.Cells["i_n2o_emissions"].ToolTipText = NotEstimated;
            } else
                if (e.Row.Cells["h_n2o_ef"].Value == DBNull.Value)
                    drv.Row.SetColumnError("h_n2o_ef", MissingValue);
        }

        /// <summary>
        /// Using "value" as both display and value member means that picking a row writes the
        /// numeric factor into the grid cell. The column keys here must match the table returned by
        /// GetEFTable.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
            emissionFactors.DisplayMember = "value";
            emissionFactors.ValueMember = "value";
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFreeForm;
            e.Layout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.None;

            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[0].Columns["value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["lower_limit"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["upper_limit"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            
            e.Layout.Bands[0].Columns["parameter"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["parameter"].CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[0].Columns["description"].Width = 300;
            e.Layout.Bands[0].Columns["description"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            setEFColumnTexts(e.Layout.Bands[0].Columns);

            UltraUtilities.ApplyStyle2Grid(emissionFactors, null);
        }

        /// <summary>
        /// The dialog offers C, IE and NO. Cancelling changes nothing, while OK with no key clears
        /// a_nk. Any key but "C" clears activity, factors, capture and the per-gas NE flags,
        /// matching the locked state that grid_InitializeRow then applies.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e) {
            FormNotationKey fnk = new FormNotationKey();
            fnk.NkList.Add("C");
            fnk.NkList.Add("IE");
            fnk.NkList.Add("NO");

            fnk.ShowDialog(this);
            if (fnk.DialogResult != DialogResult.OK)
                return;
            if (fnk.SelectedNotationKey == null) {
                grid1A.ActiveRow.Cells["a_nk"].Value = "";
                return;
            }
            grid1A.ActiveRow.Cells["a_nk"].Value = fnk.SelectedNotationKey.NotationKeyAbbreviation;

            if (fnk.SelectedNotationKey.NotationKeyAbbreviation != "C") {
                // This first discards the pending edit of the active cell, so the editor does not
                // write back the value cleared below.
                grid1A.ActiveCell.CancelUpdate();
                grid1A.ActiveRow.Cells["a_consumption"].Value = DBNull.Value;

                // For "1.B.1.b" the unit column is read-only, so its value is kept.
                if (Data4UC.SelectedIPCCCategory.IpccCode != "1.B.1.b") {
                    grid1A.ActiveRow.Cells["a_consumption_unit"].Value = DBNull.Value;
                }

                grid1A.ActiveRow.Cells["d_co2_ef"].Value = DBNull.Value;
                grid1A.ActiveRow.Cells["z_co2_capture"].Value = DBNull.Value;
                grid1A.ActiveRow.Cells["f_ch4_ef"].Value = DBNull.Value;
                grid1A.ActiveRow.Cells["h_n2o_ef"].Value = DBNull.Value;
                grid1A.ActiveRow.Cells["nk_co2"].Value = "";
                grid1A.ActiveRow.Cells["nk_ch4"].Value = "";
                grid1A.ActiveRow.Cells["nk_n2o"].Value = "";
            }
        }

        /// <summary>
        /// Setting "NE" clears the N2O factor so that the emission formula gets no factor. OK with
        /// no key clears only the flag and leaves the factor empty or as it was.
        /// </summary>
        private void grid_N2O_NK_Click(object sender, EditorButtonEventArgs e) {
            FormNotationKey fnk = new FormNotationKey();
            fnk.NkList.Add("NE");
            fnk.ShowDialog(this);
            if (fnk.DialogResult != DialogResult.OK)
                return;
            if (fnk.SelectedNotationKey == null) {
                grid1A.ActiveRow.Cells["nk_n2o"].Value = "";
                return;
            }
            grid1A.ActiveRow.Cells["h_n2o_ef"].Value = DBNull.Value;
            grid1A.ActiveRow.Cells["nk_n2o"].Value = "NE";
        }

        private void grid_CH4_NK_Click(object sender, EditorButtonEventArgs e) {
            FormNotationKey fnk = new FormNotationKey();
            fnk.NkList.Add("NE");
            fnk.ShowDialog(this);
            if (fnk.DialogResult != DialogResult.OK)
                return;
            if (fnk.SelectedNotationKey == null) {
                grid1A.ActiveRow.Cells["nk_ch4"].Value = "";
                return;
            }
            grid1A.ActiveRow.Cells["f_ch4_ef"].Value = DBNull.Value;
            grid1A.ActiveRow.Cells["nk_ch4"].Value = "NE";
        }

        /// <summary>
        /// The CO2 variant clears both the factor and the capture, because both cells are locked
        /// under "NE".
        /// </summary>
        private void grid_CO2_NK_Click(object sender, EditorButtonEventArgs e) {
            FormNotationKey fnk = new FormNotationKey();
            fnk.NkList.Add("NE");
            fnk.ShowDialog(this);
            if (fnk.DialogResult != DialogResult.OK)
                return;
            if (fnk.SelectedNotationKey == null) {
                grid1A.ActiveRow.Cells["nk_co2"].Value = "";
                return;
            }
            grid1A.ActiveRow.Cells["d_co2_ef"].Value = DBNull.Value;
            grid1A.ActiveRow.Cells["z_co2_capture"].Value = DBNull.Value;
            grid1A.ActiveRow.Cells["nk_co2"].Value = "NE";
        }

        /// <summary>
        /// Both radios share this handler and a switch raises it twice, once for the button being
        /// unchecked and once for the one being checked; only the checked sender proceeds. It
        /// informs Data4UC, updates the factor value lists for each row, tells the user, and
        /// rebuilds the B header. Failures are reported in a message box.
        /// </summary>
        private void opt_CheckedChanged(object sender, EventArgs e) {
            if (initOpt)
                return;

            if (!(sender is RadioButton))
                return;

            if (!((RadioButton)sender).Checked)
                return;

            try {
                if (sender == optNCV) {
                    Data4UC.ConversionTypeChange("NCV");

                    // Only "Gg" rows get the NCV dropdown, because "TJ" rows keep the fixed factor
                    // 1.
                    foreach (UltraGridRow row in Grid.Rows) {
                        if (Utilities.Convert2StringOrDefault(row.Cells["a_consumption_unit"].Value, string.Empty) == "Gg") {
                            row.Cells["b_conversion_factor"].ValueList = uddNCV;
                        }
                    }

                    MessageBox.Show(getText(1589), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else if (sender == optGCV) {
                    Data4UC.ConversionTypeChange("GCV");

                    // In GCV mode no row offers the NCV list, so factors are typed by hand.
                    foreach (UltraGridRow row in Grid.Rows) {
                        row.Cells["b_conversion_factor"].ValueList = null;
                    }

                    MessageBox.Show(getText(1590), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                Grid.DisplayLayout.Bands[0].Columns["b_conversion_factor"].Header.Caption = B_ConversionFactor;
            }
            catch (Exception ex) {
                MessageBox.Show(string.Format("{0} {1} {2}", getText(225), getText(90), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void cbxFuelType_SelectedIndexChanged(object sender, EventArgs e) {

        }

        /// <summary>
        /// The reference check drops repeat notifications for the same item. A new fuel type
        /// refreshes the grid's fuel list and the worksheet fuel type. The uncertainties button
        /// shows only for FuelTypeId above 0, and data reloads only outside initialization.
        /// </summary>
        private void BSFuelTypes_CurrentItemChanged(object sender, EventArgs e) {
            if (BSFuelTypes.Current == this.prevFuelType) {
                return;
            }

            // Stored before the null check, so a later switch back from null to the same item is
            // still handled.
            this.prevFuelType = BSFuelTypes.Current;

            if (this.BSFuelTypes.Current == null) {
                return;
            }

            FuelType ft = this.BSFuelTypes.Current as FuelType;

            Data4UC.FillGridFuelList_MCa(ft, Grid);

            Data4UC.SetFuelType(ft);
            if (ft.FuelTypeId <= 0) {
                this.BtnUncertainties.Visible = false;
            } else {
                this.BtnUncertainties.Text = this.Uncertainties;
                this.BtnUncertainties.Visible = true;
            }

            if (Initialization)
                return;
            else {
                Data4UC.FillData(this);
            }
        }

        /// <summary>
        /// Runs before a cell editor opens. For emission-factor cells it loads the factor table for
        /// the row's fuel and the column's gas, and fills an empty cell with the first factor. With
        /// no fuel, or in GCV mode, the dropdown is emptied instead.
        /// </summary>
        private void grid1A_BeforeEnterEditMode(object sender, CancelEventArgs e) {
            if (Grid.ActiveCell.Column.Key == "d_co2_ef" ||
                Grid.ActiveCell.Column.Key == "f_ch4_ef" ||
                Grid.ActiveCell.Column.Key == "h_n2o_ef") {
                if (Grid.ActiveRow.Cells["fuel"].Value == DBNull.Value ||
                    optGCV.Checked) {
                    EmissionFactors.DataSource = null;
                    return;
                }
                Gas gas = Gas.NoGas;
                switch (Grid.ActiveCell.Column.Key) {
                case "d_co2_ef":
                        gas = Data4UC.MngGas.GetItem("Formulae", "CO2");
                        break;
                case "f_ch4_ef":
                        gas = Data4UC.MngGas.GetItem("Formulae", "CH4");
                    break;
                case "h_n2o_ef":
                        gas = Data4UC.MngGas.GetItem("Formulae", "N2O");
                    break;
                default:
                    break;
                }

                short fuelId = ((Fuel)Grid.ActiveRow.Cells["fuel"].Value).FuelId;

                try {
                    // The table is requested with the category's EmissionFactorSource as IpccCode,
                    // together with the row's fuel id and the gas id.
                    EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams() { IpccCode = Data4UC.SelectedIPCCCategory.EmissionFactorSource, FuelId = fuelId, GasId = gas.Id });
                } catch (Exception ex) {
                    MessageBox.Show(string.Format("{0} {1} {2}", getText(139), getText(90), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (EmissionFactors.Rows.Count > 0)
                    if (Grid.ActiveCell.Value == DBNull.Value)
                        Grid.ActiveCell.Value = EmissionFactors.Rows[0].Cells["value"].Value;
            }

            // Entering an empty unit cell fills it with the first Units item, "Gg", which raises
            // grid1A_AfterCellUpdate.
            if (Grid.ActiveCell.Column.Key == "a_consumption_unit") {
                if (Grid.ActiveCell.Value == DBNull.Value) {
                    Grid.ActiveCell.Value = Grid.DisplayLayout.ValueLists["Units"].ValueListItems[0].DataValue;
                }
            }

            // Builds the one-row NCV list for the row's fuel just before the factor editor opens.
            if (Grid.ActiveCell.Column.Key == "b_conversion_factor") {
                fillNCVDropDown(Grid.ActiveCell);
            }
        }

        /// <summary>
        /// Tells the user when B has to be typed by hand: either the unit is neither "TJ" nor "Gg"
        /// and B is empty, or GCV mode is on and B is empty. After the first message the return
        /// skips the second.
        /// </summary>
        private void grid1A_AfterEnterEditMode(object sender, EventArgs e) {
            if (Grid.ActiveCell.Column.Key == "b_conversion_factor") {
                if (Grid.ActiveRow.Cells["a_consumption_unit"].Value != DBNull.Value && (string)Grid.ActiveRow.Cells["a_consumption_unit"].Value != "TJ" && (string)Grid.ActiveRow.Cells["a_consumption_unit"].Value != "Gg")
                    if (Grid.ActiveCell.Value == DBNull.Value) {
                        MessageBox.Show(getText(226), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                if (optGCV.Checked)
                    if (Grid.ActiveCell.Value == DBNull.Value)
                        MessageBox.Show(getText(227), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// A change of unit or fuel clears B's error and re-derives B from the unit. Setting the
        /// unit inside the handler raises this event again, but the exact-case comparison stops a
        /// second write. For example, "tj" becomes "TJ", and the re-entry finds "TJ" and stops.
        /// </summary>
        private void grid1A_AfterCellUpdate(object sender, CellEventArgs e) {
            if (e.Cell.Column.Key == "a_consumption_unit" || e.Cell.Column.Key == "fuel") {
                DataRowView drv = (DataRowView)e.Cell.Row.ListObject;
                drv.Row.SetColumnError("b_conversion_factor", "");
                if (Utilities.Convert2StringOrDefault(e.Cell.Row.Cells["a_consumption_unit"].Value, string.Empty).ToLower().Trim() == "tj") {
                    if ((string)e.Cell.Row.Cells["a_consumption_unit"].Value != "TJ") {
                        e.Cell.Row.Cells["a_consumption_unit"].Value = "TJ";
                    }
                    // "TJ" needs no conversion, so B is fixed at 1, locked, and given no dropdown.
                    e.Cell.Row.Cells["b_conversion_factor"].Value = 1;
                    e.Cell.Row.Cells["b_conversion_factor"].Activation = Activation.NoEdit;
                    e.Cell.Row.Cells["b_conversion_factor"].ValueList = null;
                } else if (Utilities.Convert2StringOrDefault(e.Cell.Row.Cells["a_consumption_unit"].Value, string.Empty).ToLower().Trim() == "gg") {
                    if ((string)e.Cell.Row.Cells["a_consumption_unit"].Value != "Gg") {
                        e.Cell.Row.Cells["a_consumption_unit"].Value = "Gg";
                    }
                    // In NCV mode a "Gg" row takes the fuel's DefaultNcv when a fuel is set. In
                    // GCV mode B keeps its value and activation.
                    if (optNCV.Checked) {
                        if (e.Cell.Row.Cells["fuel"].Value is Fuel) {
                            Fuel FT = (Fuel)e.Cell.Row.Cells["fuel"].Value;
                            e.Cell.Row.Cells["b_conversion_factor"].Value = FT.DefaultNcv;
                        }
                        e.Cell.Row.Cells["b_conversion_factor"].Activation = Activation.AllowEdit;

                        if (optNCV.Checked) {
                            e.Cell.Row.Cells["b_conversion_factor"].ValueList = uddNCV;
                        }
                    }
                } else {
                    // For any other unit, B must be typed freely.
                    e.Cell.Row.Cells["b_conversion_factor"].Activation = Activation.AllowEdit;
                    e.Cell.Row.Cells["b_conversion_factor"].ValueList = null;
                }
            }
            // Gross CO2 is recomputed as C*D/10^6 and compared with Z. For example, C=100 and
            // D=50000 give 5 Gg, so Z=6 raises the warning. The value is kept either way.
            if (e.Cell.Column.Key == "e_co2_emissions") {
                // check whether e_co2_emissions is smaller than z_co2_capture
                if (e.Cell.Row.Cells["c_consumption"].Value == DBNull.Value || e.Cell.Row.Cells["d_co2_ef"].Value == DBNull.Value || e.Cell.Row.Cells["z_co2_capture"].Value == DBNull.Value) {
                    return; // do not check since one of these conditions is true
                }

                // calculate e_co2_emission value
                double e_co2_em = (double)e.Cell.Row.Cells["c_consumption"].Value * (double)e.Cell.Row.Cells["d_co2_ef"].Value / 1000000;
                // check for the condition z_co2_capture <= e_co2_emissions
                if (!UltraUtilities.ValidateDependentCellValue<double>(e.Cell.Row.Cells["z_co2_capture"].Value, e_co2_em, UltraUtilities.CellValueContidion.LowerOrEqual)) {
                    MessageBox.Show(this.getText(1547),
                                    this.getText(122),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Passes the cell being left and the row's a_nk, which must be a string, to the helper.
        /// </summary>
        private void grid1A_BeforeCellDeactivate(object sender, CancelEventArgs e) {
            UltraUtilities.OnChangeCell(this.Grid.ActiveCell, (string)Grid.ActiveCell.Row.Cells["a_nk"].Value, "");
        }

        /// <summary>
        /// Rejects leaving a fuel or factor cell when another record already has the same fuel and
        /// factor. The edited cell's pending editor value is used because its Value is not
        /// committed yet; the other value is read from the row.
        /// </summary>
        private void grid_BeforeExitEditMode(object sender, Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventArgs e) {
            if (e.CancellingEditOperation || Grid.ActiveCell == null) {
                return;
            }

            if (Grid.ActiveCell.Column.Key == "fuel" || Grid.ActiveCell.Column.Key == "b_conversion_factor") {
                Fuel fuelType = null;

                if (Grid.ActiveCell.Column.Key == "fuel" && Grid.ActiveCell.EditorResolved.IsValid) {
                    fuelType = Grid.ActiveCell.EditorResolved.Value as Fuel;
                } else if (Grid.ActiveCell.Row.Cells["fuel"].Value is Fuel) {
                    fuelType = (Fuel)Grid.ActiveCell.Row.Cells["fuel"].Value;
                }

                if (fuelType == null) {
                    return;  // stop processing; no fuel has been selected
                }

                // -1 stands for a missing factor. If the editor text is not a number, TryParse
                // sets bCF to 0.
                double bCF = -1;
                if (Grid.ActiveCell.Column.Key == "b_conversion_factor" && Grid.ActiveCell.EditorResolved.IsValid) {
                    double.TryParse(Grid.ActiveCell.EditorResolved.Value.ToString(), out bCF);
                } else {
                    bCF = Utilities.Convert2DoubleOrDefault(Grid.ActiveCell.Row.Cells["b_conversion_factor"].Value, -1);
                }

                ws1A mcaWs = this.Data4UC.GetWorksheet("worksheet_1A") as ws1A;
                if (mcaWs == null) {
                    return;
                }

                // A row with no record id, such as a new row, passes -1.
                int currRecordId = Utilities.Convert2Int32OrDefault(Grid.ActiveCell.Row.Cells["record_id"].Value, -1);

                if (mcaWs.RowExists(currRecordId, fuelType.FuelId, bCF)) {
                    MessageBox.Show(this.getText(1713), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Repeats the duplicate check with committed values when the row is saved. Cancelling
        /// keeps the row from being committed.
        /// </summary>
        private void grid_BeforeRowUpdate(object sender, CancelableRowEventArgs e) {
            Fuel fuel = e.Row.Cells["fuel"].Value as Fuel;
            if (fuel == null) {
                return;
            }

            double bCF = Utilities.Convert2DoubleOrDefault(e.Row.Cells["b_conversion_factor"].Value, -1);

            ws1A mcaWs = this.Data4UC.GetWorksheet("worksheet_1A") as ws1A;
            if (mcaWs == null) {
                return;
            }

            int currRecordId = Utilities.Convert2Int32OrDefault(e.Row.Cells["record_id"].Value, -1);

            if (mcaWs.RowExists(currRecordId, fuel.FuelId, bCF)) {
                MessageBox.Show(this.getText(1713), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Texts are looked up by numeric id, or by control, through Data4UC, so Data4UC must be
        /// assigned first.
        /// </summary>
        private string getText(int id) {
            return this.Data4UC.getText(id);
        }

        private string getText(Control ctrl) {
            return this.Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Sets the radio from Data4UC.ConversionFactorType with initOpt raised. Any value other
        /// than "NCV" or "GCV" leaves the radios as they are, and initOpt is cleared afterwards
        /// either way.
        /// </summary>
        private void setOptNCVandGCV() {
            initOpt = true;

            switch (Data4UC.ConversionFactorType) {
                case "NCV":
                    optNCV.Checked = true;
                    break;
                case "GCV":
                    optGCV.Checked = true;
                    break;
                default:
                    break;
            }

            initOpt = false;
        }

        #region IWorksheetUC Members

        /// <summary>
        /// Only the save button follows the enabled flag.
        /// </summary>
        public void SetControls(bool enabled) {
            this.btnRowSave.Enabled = enabled;
        }

        #endregion

        /// <summary>
        /// Legend labels get ": " appended to the looked-up text; the delete button gets "...".
        /// </summary>
        void changeStaticTexts() {
            gbxWorksheet.Text =  getText(gbxWorksheet);
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));
            gbxData.Text = getText(gbxData);
            lblFuelType.Text = getText(222);
            lblConversionFactorType.Text = getText(223);
            btnUncertainties.Text = this.Uncertainties;
            btnDelSelRows.Text = string.Format("{0}...", getText(btnDelSelRows));
            btnRowSave.Text = getText(btnRowSave);
            this.btnTSEntry.Text = this.getText(1242);
        }

        /// <summary>
        /// Each guard allows the call before the grid or a dropdown has a band, for example on a
        /// language change before data is bound. Reloading the rows runs grid_InitializeRow again,
        /// so tooltips and error texts are rebuilt in the new language.
        /// </summary>
        void changeDynamicTexts() {
            if (this.Grid != null) {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0) {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Columns != null && Grid.DisplayLayout.Bands[0].Columns.Count > 0) {
                    setGridColumnsText(Grid.DisplayLayout.Bands[0].Columns);
                }

                if (Grid.Rows != null && Grid.Rows.Count > 0) {
                    Grid.Rows.Refresh(RefreshRow.ReloadData);
                }

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0) {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(Grid);
                }
            }

            if (emissionFactors.DisplayLayout != null && emissionFactors.DisplayLayout.Bands != null && emissionFactors.DisplayLayout.Bands.Count > 0 && emissionFactors.DisplayLayout.Bands[0].Columns != null && emissionFactors.DisplayLayout.Bands[0].Columns.Count > 0) {
                setEFColumnTexts(this.emissionFactors.DisplayLayout.Bands[0].Columns);
            }

            if (uddNCV.DisplayLayout != null && uddNCV.DisplayLayout.Bands != null && uddNCV.DisplayLayout.Bands.Count > 0 && uddNCV.DisplayLayout.Bands[0].Columns != null && uddNCV.DisplayLayout.Bands[0].Columns.Count > 0) {
                setNCVColumnTexts(uddNCV.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// grpFuel keeps the fuel type name and grpRemark stays untitled.
        /// </summary>
        void setGridHeaderTexts(GroupsCollection gc) {
            gc["grpConsumption"].Header.Caption = this.EnergyConsumption;
            gc["grpCO2"].Header.Caption = CO2;
            gc["grpCH4"].Header.Caption = CH4;
            gc["grpN2O"].Header.Caption = N2O;
        }

        void setGridColumnsText(ColumnsCollection cc) {
            cc["fuel"].Header.Caption = this.Fuel;

            // Picks captions by the category in SharedItems.Instance, while grid_InitializeLayout
            // decides what to hide by Data4UC.SelectedIPCCCategory.
            if (SharedItems.Instance.IpccCategory.IpccCode == "1.B.1.b") {
                cc["a_consumption"].Header.Caption = this.AmountCoalBurned1;
            } else {
                cc["a_consumption"].Header.Caption = this.A_Consumption;
            }

            cc["a_consumption_unit"].Header.Caption = this.A_ConsumptionUnit;
            cc["b_conversion_factor"].Header.Caption = this.B_ConversionFactor;

            if (SharedItems.Instance.IpccCategory.IpccCode == "1.B.1.b") {
                cc["c_consumption"].Header.Caption = this.AmountCoalBurned2;
            } else {
                cc["c_consumption"].Header.Caption = this.C_Consumption;
            }

            cc["d_co2_ef"].Header.Caption = this.D_CO2_EF;
            cc["z_co2_capture"].Header.Caption = this.Z_CO2_Capture;
            cc["e_co2_emissions"].Header.Caption = this.CO2EmissionsGg;
            cc["f_ch4_ef"].Header.Caption = this.F_CH4_EF;
            cc["g_ch4_emissions"].Header.Caption = this.CH4EmissionsGg;
            cc["h_n2o_ef"].Header.Caption = this.H_N2O_EF;
            cc["i_n2o_emissions"].Header.Caption = this.N2OEmissionsGg;
        }

        /// <summary>
        /// The keys must match the columns of the table returned by GetEFTable.
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc) {
            cc["value"].Header.Caption = EFValue;
            cc["unit"].Header.Caption = EFUnit;
            cc["lower_limit"].Header.Caption = EFLowerLimit;
            cc["upper_limit"].Header.Caption = EFUpperLimit;
            cc["parameter"].Header.Caption = EFParameter;
            cc["description"].Header.Caption = EFDescription;
        }

        /// <summary>
        /// The keys match the columns built in initializeNCVDropDown.
        /// </summary>
        private void setNCVColumnTexts(ColumnsCollection cc) {
            cc["default"].Header.Caption = getText(209);
            cc["lower"].Header.Caption = getText(210);
            cc["upper"].Header.Caption = getText(211);
        }

        #region IFuelTypeControl Members

        /// <summary>
        /// Returns null when the combo's SelectedValue is not a FuelType.
        /// </summary>
        public FuelType SelectedValue {
            get { return cbxFuelType.SelectedValue as FuelType; }
        }

        /// <summary>
        /// Bound to cbxFuelType in the constructor; only this class replaces the instance.
        /// </summary>
        public BindingSource BSFuelTypes {
            get {
                return this.bsFuelTypes;
            }
            private set {
                this.bsFuelTypes = value;
            }
        }

        #endregion

        #region IWorksheetUC Members


        /// <summary>
        /// Initialization is raised while the fuel types are refilled so that selection changes
        /// skip FillData. It is lowered again before the single FillData at the end. The category
        /// label follows the selected category code.
        /// </summary>
        public void OnUCActivate() {
            this.Initialization = true;
            if (Data4UC.SelectedIPCCCategory.IpccCode == "1.B.1.b") {
                this.lblCategory.Text = "Fugitive Emissions from Fuels - Solid Fuels";
            } else {
                this.lblCategory.Text = "Fuel Combustion Activities";
            }
            
            Data4UC.FillFuelTypes2BS(BSFuelTypes);
            // The combo box loses its selection when its list is reset; show the current fuel type.
            cbxFuelType.SelectedIndex = BSFuelTypes.Position;
            // Announces the gas from SelectedGas, which is always carbon dioxide.
            raiseSelectedGasChanged(SelectedGas);
            Initialization = false;
            Data4UC.FillData(this);
        }

        /// <summary>
        /// After this, color-scheme and language changes no longer reach this instance.
        /// </summary>
        public void OnUCDeactivate() {
            EventDistributor.ColorSchemeChanged -= this.OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= this.OnLanguageChanged;
        }

        #endregion

        /// <summary>
        /// Sets only static labels; grid captions are set when the grid layout initializes.
        /// </summary>
        private void ucTP1A_Load(object sender, EventArgs e) {
            changeStaticTexts();
        }

        private void btnTSEntry_Click(object sender, EventArgs e) {
            // The dialog is modal. OnUCActivate then reloads the fuel types and grid data so that
            // the grid shows what was entered.
            FormTimeseriesDataEntry tsDataEntryFrm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);

            tsDataEntryFrm.ShowDialog(this);

            // reload data
            this.OnUCActivate();
        }

        /// <summary>
        /// "default" is both display and value member, so picking the NCV row writes the fuel's
        /// default NCV into B.
        /// </summary>
        private void uddNCV_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
            uddNCV.DisplayMember = "default";
            uddNCV.ValueMember = "default";
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFreeForm;
            e.Layout.Bands[0].Columns["default"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["lower"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["upper"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            setNCVColumnTexts(e.Layout.Bands[0].Columns);

            UltraUtilities.ApplyStyle2Grid(uddNCV, null);
        }

        private void initializeNCVDropDown() {
            this.ncvTable = new DataTable();

            // Type.GetType("System.Double") resolves to the same type as typeof(double).
            DataColumn newColumn = new DataColumn("default", System.Type.GetType("System.Double"));
            ncvTable.Columns.Add(newColumn);
            newColumn = new DataColumn("lower", System.Type.GetType("System.Double"));
            ncvTable.Columns.Add(newColumn);
            newColumn = new DataColumn("upper", System.Type.GetType("System.Double"));
            ncvTable.Columns.Add(newColumn);
        }

        /// <summary>
        /// The table is cleared on every call, so no other fuel's row is left over. In GCV mode the
        /// cell loses its list, and only cells that still have a list get a row. For example, a
        /// fuel with DefaultNcv 25 and range 20–30 yields the single row 25, 20, 30.
        /// </summary>
        private void fillNCVDropDown(UltraGridCell cell) {
            ncvTable.Rows.Clear();

            if (!optNCV.Checked) {
                cell.ValueList = null;
            }

            // chek if there is a value list set on this cell, otherwise don't add the values
            if (cell.ValueList == null) {
                return;
            }

            if (!(cell.Row.Cells["fuel"].Value is Fuel)) {
                //no fuel has been selected so far - return:
                return;
            }

            Fuel FT = (Fuel)cell.Row.Cells["fuel"].Value;

            DataRow newRow = this.ncvTable.NewRow();

            newRow["default"] = FT.DefaultNcv;
            newRow["lower"] = FT.NcvLower;
            newRow["upper"] = FT.NcvUpper;

            ncvTable.Rows.Add(newRow);
            // Marks the new row as Unchanged before the table is bound to the dropdown.
            ncvTable.AcceptChanges();

            uddNCV.DataSource = ncvTable;
        }

        #region IGasControl Members

        /// <summary>
        /// Backing delegate of SelectedGasChanged; it stays null until the first subscriber.
        /// </summary>
        event EventHandler<GasArgs> bge;
        /// <summary>
        /// Add and remove read the delegate, build the combined or reduced one, and swap it in only
        /// if no other thread changed it meanwhile, retrying otherwise, so concurrent subscriptions
        /// are not lost.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged {
            add {
                EventHandler<GasArgs> handler = bge;
                EventHandler<GasArgs> handler2;
                do {
                    handler2 = handler;
                    EventHandler<GasArgs> value2 = (EventHandler<GasArgs>)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler<GasArgs>>(ref bge, value2, handler2);
                } while (handler != handler2);
            }
            remove {
                EventHandler<GasArgs> handler = bge;
                EventHandler<GasArgs> handler2;
                do {
                    handler2 = handler;
                    EventHandler<GasArgs> value2 = (EventHandler<GasArgs>)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler<GasArgs>>(ref bge, value2, handler2);
                } while (handler != handler2);
            }
        }

        void raiseSelectedGasChanged(Gas gas) {
            if (bge != null) {
                bge(this, new GasArgs() { SelectedGas = gas });
            }
        }

        /// <summary>
        /// Always returns carbon dioxide from the gas manager, whatever the grid shows.
        /// </summary>
        public Gas SelectedGas {
            get { return Data4UC.MngGas.GetItem((short)Gas.GasIdEnum.CarbonDioxide); }
        }

        #endregion

        #region IDynamicLabel Members

        /// <summary>
        /// Codes "1.A.3.a.i" and "1.A.3.a.ii" at Tier2 or above get the other-fuels label, and
        /// everything else gets the combustion label. For example, "1.A.3.a.ii" at Tier1 returns
        /// "Fuel Combustion Activities".
        /// </summary>
        public string GetLabel(IpccCategory ipccCategory) {
            if (ipccCategory.IpccCode == "1.A.3.a.i" || ipccCategory.IpccCode == "1.A.3.a.ii") {
                if (ipccCategory.CurrentTier.Id >= (int)TierEnum.Tier2) {
                    return "Emissions from use of other fuels";
                }
            }

            return "Fuel Combustion Activities";
        }

        #endregion
    }

}
