/*
 * Shows a data-entry grid in which each row takes a nitrogen excretion amount and a fraction, and
 * derives a nitrogen loss and an emission total from them through grid formulas. The host assigns
 * Data4UC. Load then fills the gas combo, and OnUCActivate binds the emission-factor drop-down and
 * calls Data4UC.FillData to bind the grid. Binding runs grid_InitializeLayout, which builds a
 * three-level group header, hides id columns and adds the two computed columns. The fraction
 * drop-down is filtered per row on cell activation. Every visible text is looked up through
 * Data4UC and refreshed when the event distributor reports a language change.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;

using Spirit.TranslationManager;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX {
    public class ucTP3C6_1 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl {
        #region private fields
        /// <summary>
        /// Backing field for Translator. The text lookups in this control go through Data4UC, not
        /// through this field.
        /// </summary>
        private ITranslator trans;
        /// <summary>
        /// Backing field for EmissionFactors. It is created in the constructor and rebound on every
        /// OnUCActivate.
        /// </summary>
        private UltraDropDown emissionFactors;
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// While true, the SelectedGas setter raises SelectedGasChanged even when the gas has not
        /// changed.
        /// </summary>
        private bool initialization;
        private Utilities util;
        /// <summary>
        /// Created lazily by getNitrogenFractionUdd and then reused. It stays null until the grid
        /// layout has run, which is why changeDynamicTexts checks it for null.
        /// </summary>
        private UltraDropDown uddFractions;
        #endregion

        /// <summary>
        /// Gets or sets the event distributor
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Instantiates a new instance
        /// </summary>
        /// <param name="eventDistributor">event distributor</param>
        public ucTP3C6_1(IEventDistributor eventDistributor) {
            // The flag stays raised for the whole constructor and is cleared at its end.
            Initialization = true;
            InitializeComponent();

            this.util = Utilities.Instance;
            this.EventDistributor = eventDistributor;
            // These are the only subscriptions to the distributor. OnUCDeactivate removes them and
            // nothing in this control adds them again.
            this.EventDistributor.ColorSchemeChanged += this.OnColorSchemeChanged;
            this.EventDistributor.LanguageChanged += this.OnLanguageChanged;

            // Created before any binding so that changeDynamicTexts can always read its
            // DisplayLayout. Its column layout is set only once it gets a data source in
            // OnUCActivate.
            this.EmissionFactors = new UltraDropDown();
            this.EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(this.EmissionFactors_InitializeLayout);

            // initialize the gas combo box
            this.cbxGas.SelectedIndexChanged += new System.EventHandler(this.cbxGas_SelectedIndexChanged);
            // set the name of the object to show in the combo box
            this.cbxGas.DisplayMember = "FullName";

            Initialization = false;
        }
        /// <summary>
        /// Fires if the culture info has changed, raised by the event distributor
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">current event args</param>
        private void OnLanguageChanged(object sender, LanguageArgs e) {
            // Static control captions are translated first, then the grid headers, rows and
            // drop-down captions.
            changeStaticTexts();
            changeDynamicTexts();
        }
        /// <summary>
        /// Fires if the color scheme has changed, raised by the event distributor
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">current event args</param>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e) {
            // The grid is restyled first. Each column whose value list is itself a grid is then
            // restyled on its own, which covers the emission-factor and fraction drop-downs.
            if (this.Grid != null) {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);

                foreach (UltraGridColumn column in this.Grid.DisplayLayout.Bands[0].Columns) {
                    if (column.ValueList != null && column.ValueList is UltraGridBase)
                        UltraUtilities.ApplyStyle2Grid(column.ValueList, e);
                }
            }
        }
        /// <summary>
        /// Runs when EmissionFactors is bound in OnUCActivate. Display and value members are both
        /// "value", so picking a row writes the factor number itself into the ef_value cell.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
            this.EmissionFactors.DisplayMember = "value";
            this.EmissionFactors.ValueMember = "value";

            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            // support multiple header lines?
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // The id and abbreviation columns stay in the bound table but are not shown in the
            // list.
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["emission_factor_abbr"].Hidden = true;

            e.Layout.Bands[0].Columns["remark"].AutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.Bands[0].Columns["remark"].CellMultiLine = DefaultableBoolean.True;
            // Uses the same caption helper as changeDynamicTexts, so the captions match after a
            // language change.
            this.setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["value"], HAlign.Right);
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["uncertainty"], Color.LightGray, HAlign.Center);
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["remark"], Color.LightGray, 300, HAlign.Left);

            // A null argument applies the style without a scheme change event.
            UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, null);
        }
        /// <summary>
        /// Gets or sets whether the worksheet is in initialization or not
        /// </summary>
        public bool Initialization {
            get { return this.initialization; }
            set { this.initialization = value; }
        }
        /// <summary>
        /// Gets or sets the IData4WorksheetUC interface
        /// </summary>
        public IData4WorksheetUC Data4UC {
            get { return this.data4UC; }
            set { this.data4UC = value; }
        }
        /// <summary>
        /// Gets or sets the translator
        /// </summary>
        public ITranslator Translator {
            get { return this.trans; }
            set { this.trans = value; }
        }
        /// <summary>
        /// Gets or sets the ultra drop down with emission factor info
        /// </summary>
        public UltraDropDown EmissionFactors {
            get { return this.emissionFactors; }
            set { this.emissionFactors = value; }
        }
        /// <summary>
        /// Gets the ultra grid UI element
        /// </summary>
        public UltraGrid Grid {
            // Exposes the designer grid. OnColorSchemeChanged and changeDynamicTexts read it
            // through this property.
            get { return this.grid3C6_1; }
        }
        /// <summary>
        /// Gets the combo box with fuel types, may be null
        /// </summary>
        public ComboBox FuelTypes {
            get { return null; }
        }
        /// <summary>
        /// Gets the combo box with gases for waste water treatment, may be null
        /// </summary>
        public ComboBox GasWTS {
            get { return null; }
        }
        /// <summary>
        /// Gets the button to save the actually edited row, may be null
        /// </summary>
        public Button BtnRowSave {
            // The button exists but is disabled and hidden in InitializeComponent; SetControls
            // only toggles Enabled.
            get { return this.btnRowSave; }
        }
        /// <summary>
        /// Gets the button to delete rows divers from IPCC codes from the grid, may be null
        /// </summary>
        public Button BtnDelRows {
            get { return null; }
        }
        /// <summary>
        /// Gets the button to open uncertainties form
        /// </summary>
        public Button BtnUncertainties {
            get { return this.btnUncertainties; }
        }
        /// <summary>
        /// Gets the active sector name
        /// </summary>
        public string Sector {
            // Reads the label text set in the designer. There is no setter, unlike Category and
            // SubCategory.
            get { return this.lblSector.Text; }
        }
        /// <summary>
        /// Gets or sets the active category name
        /// </summary>
        public string Category {
            get { return this.lblCategory.Text; }
            // Whitespace around the name is trimmed before display. A null value throws here,
            // because Trim is called on it.
            set { this.lblCategory.Text = value.Trim(); }
        }
        /// <summary>
        /// Gets the current sheet number
        /// </summary>
        public string Sheet {
            get { return this.lblSheet.Text; }
        }
        /// <summary>
        /// Gets or sets the active subcategory name
        /// </summary>
        public string SubCategory {
            get { return this.lblSubCategory.Text; }
            // Trimmed the same way as Category, with the same behaviour on null.
            set { this.lblSubCategory.Text = value.Trim(); }
        }
        /// <summary>
        /// Gets the text for Legend input type
        /// </summary>
        private string LegendInputType {
            get { return this.getText(842); }
        }
        /// <summary>
        /// Gets the text for Legend subcategories
        /// </summary>
        private string LegendSubcategories {
            get { return this.getText(666); }
        }
        /// <summary>
        /// Gets the text for legend N2O emissions from Manure Management
        /// </summary>
        private string LegendN2ONEmmision {
            get { return this.getText(852); }
        }
        /// <summary>
        /// Gets the text for Legend N2O emissions
        /// </summary>
        private string LegendN2OEmmision {
            get { return this.getText(205); }
        }
        /// <summary>
        /// Gets the text for LegendMMSCategory
        /// </summary>
        private string LegendMMSCategory {
            get { return this.getText(1151); }
        }
        /// <summary>
        /// Gets the text for legend MMS
        /// </summary>
        private string LegendMMS {
            get { return this.getText(693); }
        }
        /// <summary>
        /// Gets the text for legend livestock category
        /// </summary>
        private string LegendLivestockCategory {
            get { return this.getText(566); }
        }
        /// <summary>
        /// Gets the text for legend livestock
        /// </summary>
        private string LegendLivestock {
            get { return this.getText(820); }
        }
        /// <summary>
        /// Gets the text for Legend region
        /// </summary>
        private string LegendRegion {
            get { return this.getText(404); }
        }
        /// <summary>
        /// Gets the text for Legend total nitrogen excretion [kg N/yr]
        /// </summary>
        private string LegendTotalNitrogenExcretion {
            // Index 1 goes on the first line and index 2 in parentheses on the second. For texts
            // "A" and "B" the caption is "A", a newline, then "(B)".
            get { return string.Format("{1}{0}({2})", Environment.NewLine, this.getText(690), this.getText(844)); }
        }
        /// <summary>
        /// Gets the text for legend Nitrogen fraction
        /// </summary>
        private string LegendNitrogenFraction {
            // Only one translated text is used. The second line is always the literal "(-)".
            get { return string.Format("{1}{0}(-)", Environment.NewLine, this.getText(863)); }
        }
        /// <summary>
        /// Gets the text for Legend amount of Nitrogen lost via N2O
        /// </summary>
        private string LegendAmountLossNitrogen {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, this.getText(864), this.getText(844)); }
        }
        /// <summary>
        /// Gets the text for Legend emission factor
        /// </summary>
        private string LegendEmissionFactor {
            // Same two-line layout as the other legends, but the second text is put in square
            // brackets instead of parentheses.
            get { return string.Format("{1}{0}[{2}]", Environment.NewLine, this.getText(865), this.getText(866)); }
        }
        /// <summary>
        /// Gets the text for legend Emissions
        /// </summary>
        private string LegendEmissions {
            // Caption for the emissions column header, built as first text, newline, then the
            // second text in parentheses.
            get { return string.Format("{1}{0}({2})", Environment.NewLine, this.getText(867), this.getText(853)); }
        }
        /// <summary>
        /// Gets the text for Legend remark
        /// </summary>
        private string LegendRemark {
            get { return this.getText(144); }
        }
        /// <summary>
        /// Gets the text for Legend default value
        /// </summary>
        private string LegendDefaultValue {
            get { return this.getText(452); }
        }
        /// <summary>
        /// Gets the text for Legend uncertainty
        /// </summary>
        private string LegendUncertainty {
            get { return this.getText(485); }
        }
        /// <summary>
        /// Gets the text for Legend range
        /// </summary>
        private string LegendRange {
            get { return this.getText(613); }
        }
        /// <summary>
        /// Gets the text for Not Key
        /// </summary>
        private string NK {
            get { return this.getText(202); }  // NO/NA
        }
        /// <summary>
        /// Gets the text for Missing Value
        /// </summary>
        private string MissingValue {
            get { return this.getText(166); }
        }
        /// <summary>
        /// Gets the text for Confidential
        /// </summary>
        private string Confidential {
            get { return this.getText(238); }
        }
        /// <summary>
        /// Gets the text for 'Not occuring'
        /// </summary>
        private string NotOccuring {
            get { return this.getText(239); }
        }
        /// <summary>
        /// Gets the text for 'Included elsewhere'
        /// </summary>
        private string IncludedElsewhere {
            get { return this.getText(237); }
        }
        /// <summary>
        /// Gets the text for NotEstimated
        /// </summary>
        private string NotEstimated {
            get { return this.getText(214); }
        }
        /// <summary>
        /// Gets the text for LegendLimestone
        /// </summary>
        private string LegendLimestone {
            get { return this.getText(829); }
        }
        /// <summary>
        /// Gets the text for LegendDolomite
        /// </summary>
        private string LegendDolomite {
            get { return this.getText(830); }
        }

        #region Event handlers

        /// <summary>
        /// Initializes the grid layout.
        /// </summary>
        /// <param name="sender">expecting the grid</param>
        /// <param name="e">calling initialize arguments</param>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
            // Data errors are shown per cell. Rows may be added but not deleted, and the green
            // footer cells hold the band summaries added further down.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // GroupLayout is needed so that groups can be nested through
            // RowLayoutGroupInfo.ParentGroup below.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            // Column headers are hidden because each column sits under three nested group headers
            // that carry all the captions.
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Top level: one group per visible column, captioned with the formula symbol or left
            // empty.
            e.Layout.Bands[0].Groups.Add("grpRegion", "");
            e.Layout.Bands[0].Groups.Add("grpMMS", "S");
            e.Layout.Bands[0].Groups.Add("grpLivestockCategory", "");
            e.Layout.Bands[0].Groups.Add("grpLivestock", "T");
            e.Layout.Bands[0].Groups.Add("grpNEmms", "NEmms");
            e.Layout.Bands[0].Groups.Add("grpFrac", "Frac(GasMS)");
            e.Layout.Bands[0].Groups.Add("grpN", "Nvolatilization-MMS ");
            e.Layout.Bands[0].Groups.Add("grpEF", "EF4");
            e.Layout.Bands[0].Groups.Add("grpE", "N2OG(mm) ");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Middle level: translated legends, each parented to its top-level group.
            // setGridHeaderTexts rewrites these captions by key after a language change.
            e.Layout.Bands[0].Groups.Add("grpColRegion", string.Format("{0}", this.LegendRegion));
            e.Layout.Bands[0].Groups["grpColRegion"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRegion"];

            e.Layout.Bands[0].Groups.Add("grpColMMS", string.Format("{0}", this.LegendMMS));
            e.Layout.Bands[0].Groups["grpColMMS"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpMMS"];
            e.Layout.Bands[0].Groups.Add("grpColLivestockCategory", string.Format("{0}", this.LegendLivestockCategory));
            e.Layout.Bands[0].Groups["grpColLivestockCategory"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpLivestockCategory"];
            e.Layout.Bands[0].Groups.Add("grpColLivestock", string.Format("{0}", this.LegendLivestock));
            e.Layout.Bands[0].Groups["grpColLivestock"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpLivestock"];
            e.Layout.Bands[0].Groups.Add("grpColNEmms", this.LegendTotalNitrogenExcretion);
            e.Layout.Bands[0].Groups["grpColNEmms"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpNEmms"];
            e.Layout.Bands[0].Groups.Add("grpColFrac", this.LegendNitrogenFraction);
            e.Layout.Bands[0].Groups["grpColFrac"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFrac"];
            e.Layout.Bands[0].Groups.Add("grpColN", this.LegendAmountLossNitrogen);
            e.Layout.Bands[0].Groups["grpColN"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpN"];
            e.Layout.Bands[0].Groups.Add("grpColEF", this.LegendEmissionFactor);
            e.Layout.Bands[0].Groups["grpColEF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEF"];
            e.Layout.Bands[0].Groups.Add("grpColE", this.LegendEmissions);
            e.Layout.Bands[0].Groups["grpColE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Groups.Add("grpColDoc", "");
            e.Layout.Bands[0].Groups["grpColDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // Bottom level: the groups that actually hold the columns. Two of them show the
            // formula as text.
            e.Layout.Bands[0].Groups.Add("fRegion", "");
            e.Layout.Bands[0].Groups["fRegion"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColRegion"];

            e.Layout.Bands[0].Groups.Add("fMMS", "");
            e.Layout.Bands[0].Groups["fMMS"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColMMS"];
            e.Layout.Bands[0].Groups.Add("fLivestockCategory", "");
            e.Layout.Bands[0].Groups["fLivestockCategory"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColLivestockCategory"];
            e.Layout.Bands[0].Groups.Add("fLivestock", "");
            e.Layout.Bands[0].Groups["fLivestock"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColLivestock"];
            e.Layout.Bands[0].Groups.Add("fNEmms", "");
            e.Layout.Bands[0].Groups["fNEmms"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColNEmms"];
            e.Layout.Bands[0].Groups.Add("fFrac", "");
            e.Layout.Bands[0].Groups["fFrac"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColFrac"];
            // This caption is only display text. The value itself comes from the Formula set on
            // amount_nitrogen_loss.
            e.Layout.Bands[0].Groups.Add("fN", "Nvolatilization-MMS = NEmms * Frac(GasMS)");
            e.Layout.Bands[0].Groups["fN"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColN"];
            e.Layout.Bands[0].Groups.Add("fEF", "");
            e.Layout.Bands[0].Groups["fEF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColEF"];
            e.Layout.Bands[0].Groups.Add("fE", "N2OG(mm)  = NEvolatilization-MMS * EF4 * 44/28");
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColE"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColDoc"];

            // hide not mandatory columns
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["country_code"].Hidden = true;
            e.Layout.Bands[0].Columns["custom_mms_id"].Hidden = true;
            e.Layout.Bands[0].Columns["default_id"].Hidden = true;
            e.Layout.Bands[0].Columns["livestock_id"].Hidden = true;
            e.Layout.Bands[0].Columns["livestock_category_id"].Hidden = true;

            e.Layout.Bands[0].Columns["emission_factor_abbr"].Hidden = true;

            EditorWithText edEmissions = null;
            EditorButton eb = null;

            // Region is read-only and never merged, so each row shows its own region cell.
            e.Layout.Bands[0].Columns["region_name"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fRegion"];
            e.Layout.Bands[0].Columns["region_name"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["region_name"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["region_name"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["region_name"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["region_name"].MergedCellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Bands[0].Columns["region_name"].CellMultiLine = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["custom_mms_name"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fMMS"];
            e.Layout.Bands[0].Columns["custom_mms_name"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["custom_mms_name"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["custom_mms_name"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["custom_mms_name"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["custom_mms_name"].CellMultiLine = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["livestock_category_name"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fLivestockCategory"];
            e.Layout.Bands[0].Columns["livestock_category_name"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["livestock_category_name"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["livestock_category_name"].CellActivation = Activation.Disabled;
            // Always-merge joins vertically adjacent cells with equal values. Consecutive rows of
            // the same livestock category therefore show one tall cell.
            e.Layout.Bands[0].Columns["livestock_category_name"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["livestock_category_name"].MergedCellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Bands[0].Columns["livestock_category_name"].CellMultiLine = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["livestock_name"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fLivestock"];
            e.Layout.Bands[0].Columns["livestock_name"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["livestock_name"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["livestock_name"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["livestock_name"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["livestock_name"].MergedCellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Bands[0].Columns["livestock_name"].CellMultiLine = DefaultableBoolean.True;

            // Excretion is read-only here. The user only enters the fraction and the factor.
            e.Layout.Bands[0].Columns["nitrogen_excretion"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fNEmms"];
            e.Layout.Bands[0].Columns["nitrogen_excretion"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["nitrogen_excretion"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["nitrogen_excretion"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["nitrogen_excretion"].MergedCellStyle = MergedCellStyle.Always;

            e.Layout.Bands[0].Columns["nitrogen_fraction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fFrac"];
            e.Layout.Bands[0].Columns["nitrogen_fraction"].CellAppearance.TextHAlign = HAlign.Right;
            // The fraction cell offers the filtered drop-down from getNitrogenFractionUdd, plus a
            // notation-key button on a combo editor.
            e.Layout.Bands[0].Columns["nitrogen_fraction"].ValueList = this.getNitrogenFractionUdd();
            eb = new EditorButton();
            eb.Appearance.Image = Properties.Resources.NotationKey;
            eb.Click += new EditorButtonEventHandler(this.grid_Activity_NK_Click);
            EditorWithCombo editor = new EditorWithCombo();
            editor.ButtonsRight.Add(eb);
            editor.ButtonAlignment = ButtonAlignment.Left;
            // The editor shows its button when focused, but the column forces the button to show
            // always.
            editor.ButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            e.Layout.Bands[0].Columns["nitrogen_fraction"].Editor = editor;
            e.Layout.Bands[0].Columns["nitrogen_fraction"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            e.Layout.Bands[0].Columns["nitrogen_fraction"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // Fraction values are limited to the range 0 to 1.
            e.Layout.Bands[0].Columns["nitrogen_fraction"].MinValue = 0;
            e.Layout.Bands[0].Columns["nitrogen_fraction"].MaxValue = 1;

            UltraGridColumn nc = null;
            // Unbound column that is computed, not entered. For example, excretion 1000 with
            // fraction 0.2 gives 200.
            nc = e.Layout.Bands[0].Columns.Add("amount_nitrogen_loss");
            nc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fN"];
            nc.CellAppearance.BackColor = Color.LightGreen;
            nc.CellAppearance.TextHAlign = HAlign.Right;
            nc.Formula = "[nitrogen_excretion] * [nitrogen_fraction]";
            nc.Tag = UltraUtilities.ColumnTag.actvt_data_ass;

            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fEF"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            // The factor is picked from the EmissionFactors drop-down. Only a lower bound of 0 is
            // set.
            e.Layout.Bands[0].Columns["ef_value"].ValueList = this.EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;

            // Second unbound column, computed left to right. With a loss of 200 and a factor of
            // 0.01: 200 × 0.01 = 2, × 44 = 88, ÷ 28 ≈ 3.142857.
            nc = e.Layout.Bands[0].Columns.Add("emissions");
            nc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            nc.CellAppearance.BackColor = Color.LightGreen;
            nc.CellAppearance.TextHAlign = HAlign.Right;
            nc.Formula = "[amount_nitrogen_loss] * [ef_value] * 44 / 28";
            nc.Tag = UltraUtilities.ColumnTag.total;
            edEmissions = new EditorWithText();
            eb = new EditorButton();
            eb.Appearance.Image = Properties.Resources.NotationKey;
            // The emissions cell gets its own notation-key button, handled by
            // grid_Emissions_NK_Click.
            eb.Click += new EditorButtonEventHandler(this.grid_Emissions_NK_Click);
            edEmissions.ButtonsRight.Add(eb);
            nc.Editor = edEmissions;
            nc.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;

            // Adds the shared action-button columns inside the empty fDoc group at the far right.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // hide the notation key indicators
            e.Layout.Bands[0].Columns["q_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            //sum rows
            e.Layout.Bands[0].Summaries.Add("sum_nitrogen_excretion", SummaryType.Sum, e.Layout.Bands[0].Columns["nitrogen_excretion"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_nitrogen_excretion"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_nitrogen_loss", SummaryType.Sum, e.Layout.Bands[0].Columns["amount_nitrogen_loss"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_nitrogen_loss"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";

            // The footer caption is looked up by the grid control itself, as it is again in
            // changeDynamicTexts.
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);

            UltraUtilities.ApplyStyle2Grid(this.Grid, null);

            // Fixed header heights of 140 and 40 for the fraction column's middle and bottom
            // groups. The width of 0 leaves the column width in charge.
            e.Layout.Bands[0].Groups["grpColFrac"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 140);
            e.Layout.Bands[0].Groups["fFrac"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 40);

            this.sortGrid();
        }
        /// <summary>
        /// Gets the ultra drop down with nitrogen fractions
        /// </summary>
        /// <returns></returns>
        private UltraDropDown getNitrogenFractionUdd() {
            // Only the first call creates the drop-down. Later calls return the same instance,
            // possibly with a new data source.
            if (this.uddFractions == null)
                this.uddFractions = new UltraDropDown();
            UltraDropDown udd = this.uddFractions;
            udd.InitializeLayout += new InitializeLayoutEventHandler(this.udd_InitializeLayout);
            // If Data4UC is unset or the worksheet lookup fails, the drop-down is returned without
            // a data source.
            if (this.Data4UC != null) {
                ws3C6_1 myWs = null;
                // The cast yields null when the returned worksheet is not a ws3C6_1, which skips
                // the binding.
                if ((myWs = this.Data4UC.GetWorksheet("worksheet_3C6_1") as ws3C6_1) != null) {
                    // A new table is built on each call: the worksheet's Initialize method and
                    // then its fill method run on it in that order before it is bound.
                    DataTable dt = new DataTable();
                    myWs.InitializeNitrogenFractionTable(dt);
                    myWs.fillNitrogenFractionTable(dt);
                    udd.DataSource = dt;
                }
            }
            return udd;
        }
        private void udd_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
            // Shared layout handler for the fraction drop-down. It does nothing if the sender is
            // not an UltraDropDown.
            UltraDropDown udd = sender as UltraDropDown;
            if (udd == null) return;

            // As with the factor list, the chosen value written into the cell is the "value"
            // column itself.
            udd.DisplayMember = "value";
            udd.ValueMember = "value";

            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            // support multiple header lines?
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // These id columns are hidden but still filtered on in grid_BeforeCellActivate.
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["custom_mms_id"].Hidden = true;
            e.Layout.Bands[0].Columns["livestock_category_id"].Hidden = true;

            e.Layout.Bands[0].Columns["custom_mms"].AutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.Bands[0].Columns["custom_mms"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["remark"].AutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.Bands[0].Columns["remark"].CellMultiLine = DefaultableBoolean.True;
            // Captions come from the same helper used after a language change.
            this.setNitrogenFractionColumnTexts(udd.DisplayLayout.Bands[0].Columns);

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["custom_mms"], Color.LightGray, HAlign.Left);
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["value"], HAlign.Right);
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["range"], Color.LightGray, HAlign.Center);
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["remark"], Color.LightGray, 300, HAlign.Left);

            UltraUtilities.ApplyStyle2Grid(udd, null);
        }
        private void sortGrid() {
        }
        /// <summary>
        /// Fires when a row is initialized
        /// </summary>
        /// <param name="sender">the grid 3C6/1</param>
        /// <param name="e">current InitializeRowEventArgs</param>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e) {
            // The hard cast needs the grid rows to be DataRowViews, that is, a grid bound to a
            // DataTable or DataView.
            DataRowView drView = (DataRowView)e.Row.ListObject;

            // Applies the notation-key and error state of the row from its q_nk and e_nk values.
            // Rows are re-run through here by changeDynamicTexts.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drView.Row, e.Row.Cells["q_nk"].Value as string, e.Row.Cells["e_nk"].Value as string);
        }
        /// <summary>
        /// Fires before active cell unload
        /// </summary>
        /// <param name="sender">the grid 3C6/1</param>
        /// <param name="e">current CancelEventArgs</param>
        private void grid_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e) {
            // Before a cell loses focus, the shared helper gets the cell and both notation-key
            // values of the active row.
            UltraUtilities.OnChangeCell(this.Grid.ActiveCell, this.Grid.ActiveRow.Cells["q_nk"].Value as string, this.Grid.ActiveRow.Cells["e_nk"].Value as string);
        }
        /// <summary>
        /// Fires before cell activates
        /// </summary>
        /// <param name="sender">the grid 3C6/1</param>
        /// <param name="e">current CancelableCellEventArgs</param>
        private void grid_BeforeCellActivate(object sender, CancelableCellEventArgs e) {
            // Only the fraction column filters its list. Other columns activate unchanged.
            if (e.Cell.Column.Key == "nitrogen_fraction") {
                UltraDropDown udd = e.Cell.ValueListResolved as UltraDropDown;
                if (udd == null) return;
                // filter the value list
                int idStaM = Utilities.Convert2Int32OrDefault(e.Cell.Row.Cells["livestock_category_id"].Value, -1);
                int idMMS = Utilities.Convert2Int32OrDefault(e.Cell.Row.Cells["default_id"].Value, -1);
                // apply the generic filter to the drop down control
                UltraUtilities.ApplyGenericFilter(udd.DisplayLayout.Bands[0], "livestock_category_id", idStaM, true);
                UltraUtilities.ApplyGenericFilter(udd.DisplayLayout.Bands[0], "custom_mms_id", idMMS, true);
            }
        }
        /// <summary>
        /// Handles click on NK button
        /// </summary>
        /// <param name="sender">the nitrogen fraction editor button</param>
        /// <param name="e">current EditorButtonEventArgs</param>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e) {
            // The activity button passes both notation-key column names, so it works on q_nk and
            // e_nk of the active row.
            UltraUtilities.OnActivityNKClick(this.Grid.ActiveRow, "q_nk", "e_nk");

            // Deactivating the active cell after the helper call ends its active state. The check
            // skips this when no cell is active.
            if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.Activated) {
                this.Grid.ActiveCell.Activated = false;
            }

		}
        /// <summary>
        /// Handles click on NK button
        /// </summary>
        /// <param name="sender">the emissions editor button</param>
        /// <param name="e">current EditorButtonEventArgs</param>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e) {
            // The emissions button passes only e_nk, unlike the activity button.
            UltraUtilities.OnEmissionNKClick(this.Grid.ActiveRow, "e_nk");

            if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.Activated) {
                this.Grid.ActiveCell.Activated = false;
            }

        }
        /// <summary>
        /// Load handler. It needs Data4UC, because the gas list comes from Data4UC.MngGas. The list
        /// holds the single item looked up by formula "N2O", and selecting it runs
        /// cbxGas_SelectedIndexChanged.
        /// </summary>
        private void ucTP3C4_1_Load(object sender, EventArgs e) {
            this.changeStaticTexts();
            this.cbxGas.Items.Clear();
            this.cbxGas.Items.Add(this.Data4UC.MngGas.GetItem("Formulae", "N2O"));
            if (this.cbxGas.Items.Count > 0) {
                this.cbxGas.SelectedIndex = 0;
            }

            this.changeStaticTexts();
        }
        /// <summary>
        /// Order matters. The flag is raised, the factor list is rebound, and the gas handler is
        /// forced so that SelectedGasChanged fires even for the same gas. The flag is then lowered
        /// before FillData binds the grid data.
        /// </summary>
        public void OnUCActivate() {
            // no grid updates on initialization
            this.Initialization = true;
            // Clearing the data source first makes the drop-down rebind even if GetEFTable returns
            // the same table object.
            this.EmissionFactors.DataSource = null;
            this.EmissionFactors.DataSource = this.Data4UC.GetEFTable(null);

            // initializes the combo box for gases
            this.cbxGas_SelectedIndexChanged(null, null);

            this.Initialization = false;

            this.Data4UC.FillData(this);
        }
        public void OnUCDeactivate() {
            // Removes both distributor subscriptions. OnUCActivate does not add them back, so
            // after this the control no longer follows color or language changes.
            this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged -= new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(this.OnLanguageChanged);
        }
        #region gas selection
        private void cbxGas_SelectedIndexChanged(object sender, EventArgs e) {
            // The result is null when nothing is selected or the item is not a Gas. The setter
            // stores whatever comes out and decides whether to raise the event.
            this.SelectedGas = this.cbxGas.SelectedItem as Gas;
            this.changeDynamicTexts();
        }
        #endregion
        #endregion
        #region public methods
        /// <summary>
        /// Only the row-save button is affected by the enabled state.
        /// </summary>
        public void SetControls(bool enabled) {
            this.btnRowSave.Enabled = enabled;
        }
        #endregion
        #region private helper methods
        /// <summary>
        /// Gets the translated string for a specified id
        /// </summary>
        /// <param name="id">desired id</param>
        /// <returns>translated string</returns>
        private string getText(int id) {
            // Casts Data4UC to IData4UC for the lookup by text id.
            return ((IData4UC)this.Data4UC).getText(id);
        }
        /// <summary>
        /// Gets the translated string for a specified control
        /// </summary>
        /// <param name="ctrl">desired control</param>
        /// <returns>translated string</returns>
        private string getText(Control ctrl) {
            // Same cast as above, looking the text up by control instead of by id.
            return ((IData4UC)this.Data4UC).getText(ctrl);
        }
        /// <summary>
        /// Performs the static translation on the control related texts
        /// </summary>
        private void changeStaticTexts() {
            // Legend labels get a trailing ": " after the translated text. The other controls take
            // the text as is.
            this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);
            this.lblLegendSector.Text = string.Format("{0}: ", this.getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", this.getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", this.getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", this.getText(this.lblLegendSheet));
            this.gbxData.Text = this.getText(this.gbxData);
            this.btnUncertainties.Text = this.getText(this.btnUncertainties);
            this.btnRowSave.Text = this.getText(this.btnRowSave);
            this.lblGas.Text = this.getText(this.lblGas);
            this.btnTSEntry.Text = this.getText(1242); // "Time Series data entry ..."
        }
        /// <summary>
        /// Performs the dynamic translation on texts not related with controls
        /// </summary>
        private void changeDynamicTexts() {
            // Each step is guarded, because this also runs before the grid has any layout, bands
            // or rows, for example from OnUCActivate.
            if (this.Grid != null) {
                if (this.Grid.DisplayLayout != null
                    && this.Grid.DisplayLayout.Bands != null
                    && this.Grid.DisplayLayout.Bands.Count > 0
                    && this.Grid.DisplayLayout.Bands[0].Groups != null
                    && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0) {
                    this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }

                // Re-firing InitializeRow reapplies the notation-key state of each row after the
                // texts change.
                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);

                if (this.Grid.DisplayLayout != null
                    && this.Grid.DisplayLayout.Bands != null
                    && this.Grid.DisplayLayout.Bands.Count > 0)
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
            }

            // EmissionFactors itself is not checked for null, because the constructor always
            // creates it. Its band appears only once it has been bound.
            if (this.EmissionFactors.DisplayLayout != null
                && this.EmissionFactors.DisplayLayout.Bands != null
                && this.EmissionFactors.DisplayLayout.Bands.Count > 0
                && this.EmissionFactors.DisplayLayout.Bands[0].Columns != null) {
                this.setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
            }

            // The fraction drop-down is checked for null because it exists only after the grid
            // layout has run.
            if (this.uddFractions != null
                && this.uddFractions.DisplayLayout != null
                && this.uddFractions.DisplayLayout.Bands != null
                && this.uddFractions.DisplayLayout.Bands.Count > 0
                && this.uddFractions.DisplayLayout.Bands[0].Columns != null) {
                this.setNitrogenFractionColumnTexts(this.uddFractions.DisplayLayout.Bands[0].Columns);
            }
        }
        /// <summary>
        /// Sets the groups texts in the grid header lines, depending on the language profile setting
        /// </summary>
        /// <param name="gc">GroupsCollection of the unbound band of the grid</param>
        private void setGridHeaderTexts(GroupsCollection gc) {
            // Each caption is set only if the group key exists, so missing keys are skipped
            // without error.
            if (gc.Exists("grpColMMSCategory")) {
                gc["grpColMMSCategory"].Header.Caption = this.LegendMMSCategory;
            }
            if (gc.Exists("grpColMMS")) {
                gc["grpColMMS"].Header.Caption = this.LegendMMS;
            }
            if (gc.Exists("grpColLivestockCategory")) {
                gc["grpColLivestockCategory"].Header.Caption = this.LegendLivestockCategory;
            }
            if (gc.Exists("grpColLivestock")) {
                gc["grpColLivestock"].Header.Caption = this.LegendLivestock;
            }
            if (gc.Exists("grpColRegion")) {
                gc["grpColRegion"].Header.Caption = this.LegendRegion;
            }
            if (gc.Exists("grpColNEmms")) {
                gc["grpColNEmms"].Header.Caption = this.LegendTotalNitrogenExcretion;
            }
            if (gc.Exists("grpColFrac")) {
                gc["grpColFrac"].Header.Caption = this.LegendNitrogenFraction;
            }
            if (gc.Exists("grpColN")) {
                gc["grpColN"].Header.Caption = this.LegendAmountLossNitrogen;
            }
            if (gc.Exists("grpColEF")) {
                gc["grpColEF"].Header.Caption = this.LegendEmissionFactor;
            }
            if (gc.Exists("grpColE")) {
                gc["grpColE"].Header.Caption = this.LegendEmissions;
            }
        }
        /// <summary>
        /// Sets the captions of the emission-factor drop-down columns by key, skipping absent ones.
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc) {
            if (cc.Exists("value")) {
                cc["value"].Header.Caption = this.LegendDefaultValue;
            }
            if (cc.Exists("uncertainty")) {
                cc["uncertainty"].Header.Caption = this.LegendUncertainty;
            }
            if (cc.Exists("remark")) {
                cc["remark"].Header.Caption = this.LegendRemark;
            }
        }
        /// <summary>
        /// Sets the captions of the fraction drop-down columns by key, skipping absent ones.
        /// </summary>
        private void setNitrogenFractionColumnTexts(ColumnsCollection cc) {
            if (cc.Exists("custom_mms")) {
                cc["custom_mms"].Header.Caption = this.LegendMMS;
            }
            if (cc.Exists("value")) {
                cc["value"].Header.Caption = this.LegendDefaultValue;
            }
            if (cc.Exists("range")) {
                cc["range"].Header.Caption = this.LegendRange;
            }
            if (cc.Exists("remark")) {
                cc["remark"].Header.Caption = this.LegendRemark;
            }
        }
        #endregion

        #region GasChanged event

        #region Declaration

        /// <summary>
        /// Defines an event handler for every time a new Gas was selected from cbxgas.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        // Fires the event to the calling dialog
        private void RaiseSelectedGasChanged(Gas gas) {
            // With no subscribers the event is null and nothing is raised.
            if (this.SelectedGasChanged != null) {
                this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
            }
        }
        // Local member to save the selected gas
        private Gas selectedGas;
        /// <summary>
        /// Gets or sets the selected Gas to save
        /// </summary>
        public Gas SelectedGas
        {
            get { return this.selectedGas; }
            private set {
                // The event is raised when the value differs under the Gas type's != operator, or
                // always while Initialization is true. In both cases it carries the stored gas.
                if (this.selectedGas != value || Initialization) {
                    this.selectedGas = value;
                    this.RaiseSelectedGasChanged(this.selectedGas);
                }
            }
        }
        #endregion
        #endregion

        #region time series entry

        /// <summary>
        /// The modal dialog gets this control and the shared worksheet. Once it closes,
        /// OnUCActivate rebinds the factor list, re-raises the gas event and refills the grid.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e) {
            FormTimeseriesDataEntry frmDE = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frmDE.ShowDialog(this);

            OnUCActivate();  // re-fill grid
        }

        #endregion

        #region designer

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gbxWorksheet;
        private System.Windows.Forms.Label lblLegendSector;
        private System.Windows.Forms.Label lblSector;
        private System.Windows.Forms.Label lblLegendSubcategory;
        private System.Windows.Forms.GroupBox gbxData;
        private System.Windows.Forms.Button btnUncertainties;
        private Infragistics.Win.UltraWinGrid.UltraGrid grid3C6_1;
        private System.Windows.Forms.Button btnRowSave;
        private System.Windows.Forms.Label lblSubCategory;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label lblSheet;
        private System.Windows.Forms.Label lblLegendSheet;
        private System.Windows.Forms.Label lblLegendCategory;
        private System.Windows.Forms.ComboBox cbxGas;
        private System.Windows.Forms.Label lblGas;
        private System.Windows.Forms.Button btnTSEntry;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // Disposes the designer component container only on explicit disposal and when it
            // exists.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It also wires the grid's layout, row and cell-activation events and the
        /// Load handler. The row-save button starts disabled and hidden, and the gas combo only
        /// allows picking from its list.
        /// </summary>
        private void InitializeComponent() {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.gbxWorksheet = new System.Windows.Forms.GroupBox();
            this.lblLegendSector = new System.Windows.Forms.Label();
            this.lblSector = new System.Windows.Forms.Label();
            this.lblLegendSubcategory = new System.Windows.Forms.Label();
            this.gbxData = new System.Windows.Forms.GroupBox();
            this.btnTSEntry = new System.Windows.Forms.Button();
            this.cbxGas = new System.Windows.Forms.ComboBox();
            this.lblGas = new System.Windows.Forms.Label();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.grid3C6_1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid3C6_1)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxWorksheet
            // 
            this.gbxWorksheet.Controls.Add(this.lblLegendSector);
            this.gbxWorksheet.Controls.Add(this.lblSector);
            this.gbxWorksheet.Controls.Add(this.lblLegendSubcategory);
            this.gbxWorksheet.Controls.Add(this.gbxData);
            this.gbxWorksheet.Controls.Add(this.lblSubCategory);
            this.gbxWorksheet.Controls.Add(this.lblCategory);
            this.gbxWorksheet.Controls.Add(this.lblSheet);
            this.gbxWorksheet.Controls.Add(this.lblLegendSheet);
            this.gbxWorksheet.Controls.Add(this.lblLegendCategory);
            this.gbxWorksheet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxWorksheet.Location = new System.Drawing.Point(0, 0);
            this.gbxWorksheet.Name = "gbxWorksheet";
            this.gbxWorksheet.Size = new System.Drawing.Size(767, 392);
            this.gbxWorksheet.TabIndex = 14;
            this.gbxWorksheet.TabStop = false;
            this.gbxWorksheet.Text = "Worksheet";
            // 
            // lblLegendSector
            // 
            this.lblLegendSector.AutoSize = true;
            this.lblLegendSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSector.Location = new System.Drawing.Point(8, 16);
            this.lblLegendSector.Name = "lblLegendSector";
            this.lblLegendSector.Size = new System.Drawing.Size(48, 13);
            this.lblLegendSector.TabIndex = 0;
            this.lblLegendSector.Text = "Sector:";
            // 
            // lblSector
            // 
            this.lblSector.AutoSize = true;
            this.lblSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSector.Location = new System.Drawing.Point(103, 16);
            this.lblSector.Name = "lblSector";
            this.lblSector.Size = new System.Drawing.Size(199, 13);
            this.lblSector.TabIndex = 1;
            this.lblSector.Text = "Agriculture, Forestry and Other Land Use";
            // 
            // lblLegendSubcategory
            // 
            this.lblLegendSubcategory.AutoSize = true;
            this.lblLegendSubcategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSubcategory.Location = new System.Drawing.Point(8, 48);
            this.lblLegendSubcategory.Name = "lblLegendSubcategory";
            this.lblLegendSubcategory.Size = new System.Drawing.Size(82, 13);
            this.lblLegendSubcategory.TabIndex = 4;
            this.lblLegendSubcategory.Text = "Subcategory:";
            // 
            // gbxData
            // 
            this.gbxData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.cbxGas);
            this.gbxData.Controls.Add(this.lblGas);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.grid3C6_1);
            this.gbxData.Controls.Add(this.btnRowSave);
            this.gbxData.Location = new System.Drawing.Point(6, 81);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new System.Drawing.Size(755, 305);
            this.gbxData.TabIndex = 8;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            // 
            // btnTSEntry
            // 
            this.btnTSEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTSEntry.Location = new System.Drawing.Point(605, 277);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 75;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // cbxGas
            // 
            this.cbxGas.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxGas.FormattingEnabled = true;
            this.cbxGas.Location = new System.Drawing.Point(42, 11);
            this.cbxGas.Name = "cbxGas";
            this.cbxGas.Size = new System.Drawing.Size(170, 21);
            this.cbxGas.TabIndex = 25;
            // 
            // lblGas
            // 
            this.lblGas.AutoSize = true;
            this.lblGas.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblGas.Location = new System.Drawing.Point(7, 15);
            this.lblGas.Name = "lblGas";
            this.lblGas.Size = new System.Drawing.Size(29, 13);
            this.lblGas.TabIndex = 24;
            this.lblGas.Text = "Gas";
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(470, 277);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
            this.btnUncertainties.TabIndex = 19;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // grid3C6_1
            // 
            this.grid3C6_1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid3C6_1.DisplayLayout.Appearance = appearance1;
            this.grid3C6_1.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid3C6_1.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid3C6_1.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid3C6_1.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid3C6_1.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid3C6_1.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid3C6_1.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.grid3C6_1.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid3C6_1.Location = new System.Drawing.Point(6, 38);
            this.grid3C6_1.Name = "grid3C6_1";
            this.grid3C6_1.Size = new System.Drawing.Size(743, 237);
            this.grid3C6_1.TabIndex = 9;
            this.grid3C6_1.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid3C6_1.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid3C6_1.BeforeCellActivate += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.grid_BeforeCellActivate);
            this.grid3C6_1.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grid_BeforeCellDeactivate);
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(272, 277);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(24, 23);
            this.btnRowSave.TabIndex = 10;
            this.btnRowSave.Text = "Save current row";
            this.btnRowSave.UseVisualStyleBackColor = true;
            this.btnRowSave.Visible = false;
            // 
            // lblSubCategory
            // 
            this.lblSubCategory.AutoSize = true;
            this.lblSubCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSubCategory.Location = new System.Drawing.Point(103, 48);
            this.lblSubCategory.Name = "lblSubCategory";
            this.lblSubCategory.Size = new System.Drawing.Size(65, 13);
            this.lblSubCategory.TabIndex = 5;
            this.lblSubCategory.Text = "subcategory";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCategory.Location = new System.Drawing.Point(103, 32);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(299, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Aggregate Sources and Non-CO2 Emissions Sources on Land";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(34, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "1 of 2";
            // 
            // lblLegendSheet
            // 
            this.lblLegendSheet.AutoSize = true;
            this.lblLegendSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSheet.Location = new System.Drawing.Point(8, 64);
            this.lblLegendSheet.Name = "lblLegendSheet";
            this.lblLegendSheet.Size = new System.Drawing.Size(44, 13);
            this.lblLegendSheet.TabIndex = 6;
            this.lblLegendSheet.Text = "Sheet:";
            // 
            // lblLegendCategory
            // 
            this.lblLegendCategory.AutoSize = true;
            this.lblLegendCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendCategory.Location = new System.Drawing.Point(8, 32);
            this.lblLegendCategory.Name = "lblLegendCategory";
            this.lblLegendCategory.Size = new System.Drawing.Size(61, 13);
            this.lblLegendCategory.TabIndex = 2;
            this.lblLegendCategory.Text = "Category:";
            // 
            // ucTP3C6_1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP3C6_1";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.ucTP3C4_1_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            this.gbxData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid3C6_1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
