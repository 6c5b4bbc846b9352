/*
 * Drives one data-entry worksheet for burning emissions: a grid where each row picks a land
 * subcategory and a burning type, takes an area, and takes fuel mass, combustion factor and
 * emission factor from lookup lists, while an unbound column multiplies them into emissions. The
 * constructor creates the lookup drop downs and hooks their layout, row and open events.
 * OnUCActivate then binds the subcategory list, the lookup tables and the gas list, and calls the
 * gas handler, which filters emission factors by gas and asks Data4UC to load the rows. Each list
 * is filtered by the active row's land type and climate domain as it opens, and edits are checked
 * against an area limit shared by the rows of one subcategory and against repeated burning types.
 * Captions come from Data4UC text ids and are rebuilt when the event distributor reports a
 * language change; OnUCDeactivate stops listening to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Comparers;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Spirit.TranslationManager;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace PRILANIX
{
    /// <summary>
    /// Implements the worksheet, form-worksheet and gas-control interfaces. Data4UC must be
    /// assigned before the Load event, because uc_Load already reads translated texts through it,
    /// and OnUCActivate must run before the grid is used, since the gas list, the lookup tables and
    /// the grid rows are all bound there.
    /// </summary>
    public class ucTP3C1_1 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Private fields
        /// <summary>
        /// Backing field for Data4UC. It supplies the worksheet object, the emission factor table,
        /// the gas manager, the row loading in FillData and, after a cast to IData4UC, every
        /// translated text.
        /// </summary>
        IData4WorksheetUC data4UC;
        /// <summary>
        /// Backing field for Initialization. It is set to true at the start of OnUCActivate and
        /// back to false at its end, so it is true only while the lists, the gas choice and the
        /// grid data are being rebuilt.
        /// </summary>
        bool initialization;
        /// <summary>
        /// Emission factor list used as the ValueList of the grid's ef_value column. It is created
        /// in the constructor, bound in OnUCActivate and narrowed to one gas_id whenever a gas is
        /// committed.
        /// </summary>
        private UltraDropDown emissionFactors;
        /// <summary>
        /// Fuel mass list used as the ValueList of the fuel_mass column. Its filter is rebuilt for
        /// the active row each time it opens.
        /// </summary>
        private UltraDropDown uddFuelMass;
        /// <summary>
        /// Combustion factor list used as the ValueList of the comb_factor column. It is filtered
        /// the same way as the fuel mass list.
        /// </summary>
        private UltraDropDown uddCombustionFactor;
        /// <summary>
        /// Burning type list for the burning_type_id column. The grid cell stores burning_type_id,
        /// and the list shows the burning_type text.
        /// </summary>
        private UltraDropDown uddBurningType;
        /// <summary>
        /// Designer component container, disposed in Dispose when disposing is true.
        /// </summary>
        private IContainer components;
        private GroupBox gbxWorksheet;
        private Label lblLegendSector;
        private Label lblSector;
        private Label lblLegendSubcategory;
        private GroupBox gbxData;
        /// <summary>
        /// Save button. The designer creates it hidden and disabled; SetControls only toggles
        /// Enabled, and BtnRowSave exposes it to callers.
        /// </summary>
        private Button btnRowSave;
        private Label lblSubCategory;
        private Label lblCategory;
        private Label lblSheet;
        private Label lblLegendSheet;
        private Label lblLegendCategory;
        private Button btnUncertainties;
        /// <summary>
        /// The worksheet grid, exposed as Grid. Its layout, row, update and list events are wired
        /// in InitializeComponent.
        /// </summary>
        private UltraGrid grid3C1_1;
        /// <summary>
        /// Gas selector. It is bound to a BindingSource of Gas objects in OnUCActivate and has no
        /// ValueMember, so its SelectedValue is the Gas object itself.
        /// </summary>
        private ComboBox cbxGas;
        private Label lblGas;
        private Button btnLandTypeManager;
        /// <summary>
        /// Subcategory list for the grid's CustomLandType column. It is created in the constructor
        /// and refilled by fillLandTypeUdd on each activation.
        /// </summary>
        private UltraDropDown uddLandTypes;
        /// <summary>
        /// Opens the time series entry dialog, after which the whole control is activated again.
        /// </summary>
        private Button btnTSEntry;
        /// <summary>
        /// Delete button, disabled in the designer and exposed through BtnDelRows. No Click handler
        /// is attached to it in this class.
        /// </summary>
        private Button btnDelSelRows;
        #endregion

        #region Private properties

        /// <summary>
        /// Singleton captured in the constructor. It supplies the current IpccCategory, the
        /// Worksheet id, the inventory year and the country used by activation, captions and the
        /// area lookup.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// Source of the color scheme and language events, handed in through the constructor.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The drop downs are created here, not in the designer, and their layout handlers are
        /// attached before any DataSource is set in OnUCActivate.
        /// </summary>
        public ucTP3C1_1(IEventDistributor eventDistributor)
        {
            // Runs first so that the designer controls, including grid3C1_1 returned by Grid,
            // exist before any handler below can touch them.
            InitializeComponent();
            ShrItems = SharedItems.Instance;
            Initialization = false;
            EventDistributor = eventDistributor;
            // Setting these through their properties keeps the property and the private field on
            // the same instance that the grid columns use as a ValueList.
            EmissionFactors = new UltraDropDown();
            EmissionFactors.InitializeLayout += EmissionFactors_InitializeLayout;
            UddFuelMass = new UltraDropDown();
            UddFuelMass.InitializeLayout += UddFuelMass_InitializeLayout;
            UddFuelMass.InitializeRow += UddFuelMass_InitializeRow;
            UddFuelMass.BeforeDropDown += UddFuelMass_BeforeDropDown;
            UddCombustionFactor = new UltraDropDown();
            UddCombustionFactor.InitializeLayout += UddCombustionFactor_InitializeLayout;
            UddCombustionFactor.InitializeRow += UddCombustionFactor_InitializeRow;
            UddCombustionFactor.BeforeDropDown += UddCombustionFactor_BeforeDropDown;
            UddBurningType = new UltraDropDown();
            UddBurningType.InitializeLayout += UddBurningType_InitializeLayout;
            // No handlers are attached here. fillLandTypeUdd subscribes its InitializeLayout
            // handler just before it binds a table.
            uddLandTypes = new UltraDropDown();
            // These handlers are detached in OnUCDeactivate.
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Rebuilds the list filter every time the list opens, so it follows the row being edited.
        /// Filters are cleared first; otherwise the previous row's land type and climate domain
        /// would stay applied. With no active row the full list is shown.
        /// </summary>
        private void UddCombustionFactor_BeforeDropDown(object sender, CancelEventArgs e)
        {
            // Only band 0 is filtered, because the list's table is flat. The band exists once the
            // list has a DataSource, which OnUCActivate sets when the worksheet is a ws3C1_1.
            UddCombustionFactor.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            if (Grid.ActiveRow == null)
            {
                return;
            }
            // Either cell may be empty. Each filter below is applied only when its cell holds a
            // value of the expected type.
            LandType lt = Grid.ActiveRow.Cells["LandTypeFinal"].Value as LandType;
            // Example: a row whose final land type has Abbr "CL" and Id 7 limits the list to
            // LandTypeId 3 or empty, not 7; a land type with Id 5 limits it to LandTypeId 5 or
            // empty.
            ICustomLandType iclt = Grid.ActiveRow.Cells["CustomLandType"].Value as ICustomLandType;
            if (lt != null)
            {
                // Land type abbreviation "CL" filters on the fixed id 3 rather than its own Id.
                // Every other land type filters on its own Id.
                if (lt.Abbr == "CL")
                {
                    UltraUtilities.ApplyGenericFilter(UddCombustionFactor.DisplayLayout.Bands[0], "LandTypeId", 3, true);
                }
                else
                {
                    UltraUtilities.ApplyGenericFilter(UddCombustionFactor.DisplayLayout.Bands[0], "LandTypeId", lt.Id, true);
                }
                // Or-ed with the filter above, so table rows with no land type stay visible for
                // every land type.
                UltraUtilities.ApplyGenericFilter(UddCombustionFactor.DisplayLayout.Bands[0], "LandTypeId", DBNull.Value, FilterComparisionOperator.Equals, FilterLogicalOperator.Or, false);
            }
            // Checked on its own, apart from the land type, so a row that has a subcategory but no
            // LandTypeFinal value is filtered by climate domain only.
            if (iclt != null)
            {
                // The climate domain comes from the subcategory's climate region. If the region is
                // not found, only the rows with no domain are matched.
                ClimateRegion cr = ManagersAfolu.MngClimateRegion.GetItem(iclt.LandTypeCommonData.ClimateRegionId);
                if (cr != null)
                {
                    UltraUtilities.ApplyGenericFilter(UddCombustionFactor.DisplayLayout.Bands[0], "ClimateDomainId", cr.DomainId, true);
                }
                // Or-ed in, so rows with no climate domain are always listed.
                UltraUtilities.ApplyGenericFilter(UddCombustionFactor.DisplayLayout.Bands[0], "ClimateDomainId", DBNull.Value, FilterComparisionOperator.Equals, FilterLogicalOperator.Or, false);
            }
        }

        /// <summary>
        /// Same filtering rules as the combustion factor list: the land type (CL mapped to id 3) or
        /// no land type, and the row's climate domain or no domain. Filters are cleared first so
        /// the previous row's choice does not stay applied.
        /// </summary>
        private void UddFuelMass_BeforeDropDown(object sender, CancelEventArgs e)
        {
            // Mirrors UddCombustionFactor_BeforeDropDown line by line. A change to the matching
            // rules in one handler needs the same change in the other, or the two lists stop
            // agreeing for the same row.
            UddFuelMass.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            if (Grid.ActiveRow == null)
            {
                return;
            }
            LandType lt = Grid.ActiveRow.Cells["LandTypeFinal"].Value as LandType;
            ICustomLandType iclt = Grid.ActiveRow.Cells["CustomLandType"].Value as ICustomLandType;
            if (lt != null)
            {
                // Ordinal, case-sensitive string comparison, so only the exact abbreviation "CL"
                // is mapped to id 3.
                if (lt.Abbr == "CL")
                {
                    UltraUtilities.ApplyGenericFilter(UddFuelMass.DisplayLayout.Bands[0], "LandTypeId", 3, true);
                }
                else
                {
                    UltraUtilities.ApplyGenericFilter(UddFuelMass.DisplayLayout.Bands[0], "LandTypeId", lt.Id, true);
                }
                UltraUtilities.ApplyGenericFilter(UddFuelMass.DisplayLayout.Bands[0], "LandTypeId", DBNull.Value, FilterComparisionOperator.Equals, FilterLogicalOperator.Or, false);
            }
            if (iclt != null)
            {
                // The climate region is looked up through ManagersAfolu by the subcategory's
                // ClimateRegionId. A null result adds only the no-domain filter.
                ClimateRegion cr = ManagersAfolu.MngClimateRegion.GetItem(iclt.LandTypeCommonData.ClimateRegionId);
                if (cr != null)
                {
                    UltraUtilities.ApplyGenericFilter(UddFuelMass.DisplayLayout.Bands[0], "ClimateDomainId", cr.DomainId, true);
                }
                UltraUtilities.ApplyGenericFilter(UddFuelMass.DisplayLayout.Bands[0], "ClimateDomainId", DBNull.Value, FilterComparisionOperator.Equals, FilterLogicalOperator.Or, false);
            }
        }

        /// <summary>
        /// Runs when a DataSource is bound to the burning type list. The bound table must have the
        /// burning_type_id and burning_type columns, since both are indexed by key here.
        /// </summary>
        private void UddBurningType_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            UddBurningType.DisplayMember = "burning_type";
            UddBurningType.ValueMember = "burning_type_id";
            // AutoFixed rows are auto-sized to their content, and AutoFitStyle.None keeps the
            // 120-pixel width set below instead of stretching columns to the control.
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Bands[0].Columns["burning_type_id"].Hidden = true;
            e.Layout.Bands[0].Columns["burning_type"].Width = 120;
            e.Layout.Bands[0].Columns["burning_type"].CellMultiLine = DefaultableBoolean.True;
            // Captions are set after the columns exist. changeDynamicTexts calls the same method
            // again after a language change.
            setBurningTypeColumnTexts(UddBurningType.DisplayLayout.Bands[0].Columns);
            // Passes null where OnColorSchemeChanged passes the event arguments.
            UltraUtilities.ApplyStyle2Grid(UddBurningType, null);
        }

        /// <summary>
        /// A row whose vegetation and subcategory texts are equal is shown in bold, and its
        /// repeated subcategory cell is hidden so the text appears once.
        /// </summary>
        private void UddCombustionFactor_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Both values are cast to string, so == compares text, not references, and two null
            // texts also count as equal.
            if ((string)e.Row.Cells["vegetation"].Value == (string)e.Row.Cells["subcategory"].Value)
	        {
		        // Bold is set on every cell of the row, not only on the vegetation cell.
		        foreach (UltraGridCell gc in e.Row.Cells)
                {
                    gc.Appearance.FontData.Bold = DefaultableBoolean.True;
                }
                e.Row.Cells["subcategory"].Hidden = true;
	        }
        }

        /// <summary>
        /// The bound table must provide the vegetation, subcategory, mean, sd, references,
        /// LandTypeId and ClimateDomainId columns, because this method and
        /// setCombustionFactorColumnTexts index them by key.
        /// </summary>
        private void UddCombustionFactor_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Display and value are both the "mean" column, so the grid cell stores the chosen
            // number itself, not a row id.
            UddCombustionFactor.DisplayMember = "mean";
            UddCombustionFactor.ValueMember = "mean";
            UddCombustionFactor.DisplayLayout.Bands[0].Columns["LandTypeId"].Hidden = true;
            UddCombustionFactor.DisplayLayout.Bands[0].Columns["ClimateDomainId"].Hidden = true;
            // Rows auto-size to their content, and columns keep the widths set below instead of
            // being stretched to fit.
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // Merged vegetation cells group the table rows. The LandTypeId and ClimateDomainId
            // columns stay hidden but remain usable by the list filters.
            e.Layout.Bands[0].Columns["vegetation"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["vegetation"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["vegetation"].Width = 300;
            e.Layout.Bands[0].Columns["subcategory"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["subcategory"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["subcategory"].Width = 200;
            // Numeric columns are right aligned; the merged text columns keep the default
            // alignment.
            e.Layout.Bands[0].Columns["mean"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["sd"].CellAppearance.TextHAlign = HAlign.Right;
            // Captions are applied once the layout exists and again from changeDynamicTexts.
            setCombustionFactorColumnTexts(UddCombustionFactor.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(UddCombustionFactor, null);
        }

        /// <summary>
        /// Applies the same bold-and-hide rule as the combustion factor list, for rows whose
        /// vegetation and subcategory texts match.
        /// </summary>
        private void UddFuelMass_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if ((string)e.Row.Cells["vegetation"].Value == (string)e.Row.Cells["subcategory"].Value)
	        {
		        foreach (UltraGridCell gc in e.Row.Cells)
                {
                    gc.Appearance.FontData.Bold = DefaultableBoolean.True;
                }
                e.Row.Cells["subcategory"].Hidden = true;
	        }
        }

        /// <summary>
        /// The bound table must provide vegetation, subcategory, mean, se, references, LandTypeId
        /// and ClimateDomainId. This list has an se column where the combustion factor list has sd.
        /// </summary>
        private void UddFuelMass_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // The cell stores the chosen mean value itself, not a reference to the table row.
            UddFuelMass.DisplayMember = "mean";
            UddFuelMass.ValueMember = "mean";
            // These two columns are hidden here, but UddFuelMass_BeforeDropDown still filters on
            // them.
            UddFuelMass.DisplayLayout.Bands[0].Columns["LandTypeId"].Hidden = true;
            UddFuelMass.DisplayLayout.Bands[0].Columns["ClimateDomainId"].Hidden = true;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["vegetation"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["vegetation"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["vegetation"].Width = 300;
            e.Layout.Bands[0].Columns["subcategory"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["subcategory"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["subcategory"].Width = 200;
            e.Layout.Bands[0].Columns["mean"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["se"].CellAppearance.TextHAlign = HAlign.Right;
            setFuelMassColumnTexts(UddFuelMass.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(UddFuelMass, null);
        }

        /// <summary>
        /// The bound table must provide category, ef_value, gas_id and remark, since those keys are
        /// indexed here and in setEFColumnTexts.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // The cell stores the emission factor value itself. The list is filtered by gas_id
            // when a gas is chosen.
            EmissionFactors.DisplayMember = "ef_value";
            EmissionFactors.ValueMember = "ef_value";
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // gas_id is hidden but still used by the gas filter in
            // cbxGas_SelectionChangeCommitted.
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            // Merged, grey, bold category cells group the factors under one category heading per
            // run of equal values.
            e.Layout.Bands[0].Columns["category"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["category"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["category"].Width = 200;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }

        #endregion

        #region EventHandler methods

        /// <summary>
        /// Static labels first, then the grid group captions, the row texts and the drop-down
        /// captions.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Each grid is checked for null because this can run before all drop downs exist.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Grid returns the designer grid, which exists from construction onward.
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
            if (EmissionFactors != null)
            {
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
            }
            if (UddFuelMass != null)
            {
                UltraUtilities.ApplyStyle2Grid(UddFuelMass, e);
            }
            if (UddCombustionFactor != null)
            {
                UltraUtilities.ApplyStyle2Grid(UddCombustionFactor, e);
            }
            if (UddBurningType != null)
            {
                UltraUtilities.ApplyStyle2Grid(UddBurningType, e);
            }
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Called by the host and again after the time series dialog closes. Each call rebuilds
        /// every list, so it can be repeated.
        /// </summary>
        public void OnUCActivate()
        {
            // The Initialization flag is true only while the lists and data are rebuilt here.
            Initialization = true;
            // Conversion data is loaded once; later activations reuse it.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }
            // Runs after the conversion data check and before the grid is refilled, so the
            // CustomLandType column's list matches the current category when rows are loaded.
            fillLandTypeUdd();
            // Each DataSource is cleared before it is assigned so the drop down binds again, and
            // its layout handler runs again, even if the same table object is returned.
            EmissionFactors.DataSource = null;
            // Must be bound before the gas handler at the end of this method, because that handler
            // filters band 0 of this list by gas.
            EmissionFactors.DataSource = Data4UC.GetEFTable(null);

            // The as-cast gives null for any other worksheet type. In that case the fuel mass,
            // combustion factor and burning type lists keep whatever source they had before.
            ws3C1_1 ws = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws3C1_1;
            if (ws != null)
            {
                UddFuelMass.DataSource = null;
                UddFuelMass.DataSource = ws.GetFuelMassTable();
                UddCombustionFactor.DataSource = null;
                UddCombustionFactor.DataSource = ws.GetCombustionFactorTable();
                UddBurningType.DataSource = null;
                UddBurningType.DataSource = ws.GetBurningTypeTable();
            }
            // A new BindingSource on each activation replaces the previous gas list rather than
            // adding to it.
            BindingSource bs = new BindingSource();
            // Only gases registered for this IPCC code and worksheet are offered.
            Data4UC.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas)
            {
                bs.Add(gas);
            }, new IpccWsIndex(ShrItems.IpccCategory.IpccCode, ShrItems.Worksheet));
            // Binding a non-empty list selects its first gas. With no matching gas, SelectedValue
            // stays null and the handler called below returns before any rows are loaded.
            cbxGas.DataSource = bs;
            cbxGas.DisplayMember = "FullName";
            // Setting DataSource does not raise SelectionChangeCommitted, so the handler is called
            // directly to filter emission factors and load the grid for the first gas.
            cbxGas_SelectionChangeCommitted(cbxGas, new EventArgs());

            // Called again here because the sheet caption depends on the current IpccCode, which
            // can change between activations.
            changeStaticTexts();
            Initialization = false;
        }

        /// <summary>
        /// Detaches only the distributor handlers; OnUCActivate does not attach them again.
        /// </summary>
        public void OnUCDeactivate()
        {
            // Removing a handler that is no longer attached has no effect, so calling this twice
            // is harmless.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Public flag that is true only during OnUCActivate.
        /// </summary>
        public bool Initialization { get { return this.initialization; } set { this.initialization = value; } }
        /// <summary>
        /// Read-only access to the designer grid. All row checks and list filters read
        /// Grid.ActiveRow and Grid.Rows through it.
        /// </summary>
        public UltraGrid Grid { get { return this.grid3C1_1; } }
        public Button BtnRowSave { get { return this.btnRowSave; } }
        public Button BtnDelRows { get { return this.btnDelSelRows; } }
        public Button BtnUncertainties { get { return this.btnUncertainties; } }

        // IData4WorksheetUC
        public IData4WorksheetUC Data4UC { get { return this.data4UC; } set { this.data4UC = value; } }

        // IWorksheet
        public string Sector { get { return this.lblSector.Text; } }
        /// <summary>
        /// Trims the value, so a null value throws.
        /// </summary>
        public string Category { get { return this.lblCategory.Text; } set { this.lblCategory.Text = value.Trim(); } }
        /// <summary>
        /// Read-only. changeStaticTexts sets the label for the four 3.C.1 codes only.
        /// </summary>
        public string Sheet { get { return this.lblSheet.Text; } }
        /// <summary>
        /// Applies the same trimming as Category, so a null value throws here too.
        /// </summary>
        public string SubCategory { get { return this.lblSubCategory.Text; } set { this.lblSubCategory.Text = value.Trim(); } }

        // Controls
        public UltraDropDown EmissionFactors { get { return this.emissionFactors; } set { this.emissionFactors = value; } }
        public UltraDropDown UddFuelMass { get { return this.uddFuelMass; } set { this.uddFuelMass = value; } }
        public UltraDropDown UddCombustionFactor { get { return this.uddCombustionFactor; } set { this.uddCombustionFactor = value; } }
        public UltraDropDown UddBurningType {get { return this.uddBurningType; } set { this.uddBurningType = value; } }

        #endregion

        #region Private properties

        /// <summary>
        /// Each text property calls getText on every read, so captions always follow the current
        /// language rather than a cached value.
        /// </summary>
        private string Remark { get { return getText(144); } }
        private string NK { get { return getText(202); } }
        private string MissingValue { get { return getText(166); } }
        private string NotEstimated { get { return getText(214); } }
        private string Uncertainties { get { return getText(174); } }

        private string IncludedElsewhere { get { return getText(237); } }
        private string Confidential { get { return getText(238); } }
        private string NotOccuring { get { return getText(239); } }

        private string Equation { get { return getText(652); } }
        private string LandUseCategory { get { return getText(653); } }
        /// <summary>
        /// Formats as the translated label, a line break, then the unit.
        /// </summary>
        private String Area { get { return String.Format("{1}{0}(ha)", Environment.NewLine, getText(835)); } }
        /// <summary>
        /// Same pattern as Area: the translated label, a line break, then "(tonnes/ha)".
        /// </summary>
        private String FuelMass { get { return String.Format("{1}{0}(tonnes/ha)", Environment.NewLine, getText(836)); } }
        private String CombFactor { get { return getText(837); } }
        /// <summary>
        /// The unit line matches the grams-per-kilogram factor used in the emissions formula.
        /// </summary>
        private String EmissionFactor { get { return String.Format("{1}{0}(g GHG / (kg dm burnt))", Environment.NewLine, getText(220)); } }
        /// <summary>
        /// The second translated text is placed inside the unit parentheses, before " GHG".
        /// </summary>
        private String Emissions { get { return String.Format("{1}{0}({2} GHG)", Environment.NewLine, getText(838), getText(261)); } }
        private string InitLandUse { get { return getText(664); } }
        private string FinalLandUse { get { return getText(665); } }
        private string SubcategoriesForReportingYear { get { return getText(666); } }

        /// <summary>
        /// With texts T and U, Table24 reads "T 2.4", a line break, then U; Table26 is built the
        /// same way with 2.6, and Table25 has only the first line.
        /// </summary>
        private string Table24 { get { return String.Format("{1} 2.4{0}{2}", Environment.NewLine, getText(762), getText(1111)); } }
        private string Table25 { get { return String.Format("{0} 2.5", getText(762)); } }
        private string Table26 { get { return String.Format("{1} 2.6{0}{2}", Environment.NewLine, getText(762), getText(1112)); } }
        private String AvailableArea { get { return String.Format("{1}{0}(ha)", Environment.NewLine, getText(816)); } }

        private string BurningType { get { return getText(922); } }
        #endregion

        #region Private methods
        #region fill ComboBoxLandTypeList
        /// <summary>
        /// Clears rows and columns so that any table, new or reused, ends up with exactly these two
        /// columns.
        /// </summary>
        private void initializeLandTypeTable(DataTable table)
        {
            table.Clear();
            table.Columns.Clear();
            DataColumn dc = null;
            dc = new DataColumn("land_type_name", Type.GetType("System.String"));
            table.Columns.Add(dc);
            // Type.GetType with a namespace-qualified name resolves only in the calling assembly
            // or mscorlib, so ICustomLandType has to live in this assembly for the lookup to
            // succeed.
            dc = new DataColumn("custom_land_type", Type.GetType("PRILANIX.ICustomLandType"));
            table.Columns.Add(dc);
        }

        /// <summary>
        /// Stores the parent land type's ToString text for the merged first column, and the
        /// subcategory object itself as the row value.
        /// </summary>
        private void customLandType2Row(DataRow row, LandType lt, ICustomLandType iClt)
        {
            row["land_type_name"] = lt.ToString();
            row["custom_land_type"] = iClt;
        }

        /// <summary>
        /// Lists only managed subcategories. LandTypeIdFinal -1 means the three land types 4, 5 and
        /// 6 are listed; otherwise only the category's own final land type is listed.
        /// </summary>
        private void fillLandTypeUdd()
        {
            // A new table is built on every call, so subcategories added or changed since the last
            // activation appear.
            DataTable landTypeTable = new DataTable();
            initializeLandTypeTable(landTypeTable);
            List<LandType> lLands = new List<LandType>();
            if (ShrItems.IpccCategory.LandTypeIdFinal == -1) // MultipleLandTypes
            {
                // The three land types are added in a fixed order, 4, 5 and then 6, and their
                // subcategories are listed in that order.
                lLands.Add(Managers.MngLandType.GetItem(4));
                lLands.Add(Managers.MngLandType.GetItem(5));
                lLands.Add(Managers.MngLandType.GetItem(6));
            }
            else
            {
                lLands.Add(Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal));
            }
            foreach (LandType lt in lLands)
            {
                // Visits every subcategory of every chosen land type; rows are added only for
                // those whose common data has Managed set.
                foreach (ICustomLandType ilct in lt.ListCustomLandType)
                {
                    if (ilct.LandTypeCommonData.Managed)
                    {
                        DataRow dr = landTypeTable.NewRow();
                        customLandType2Row(dr, lt, ilct);
                        landTypeTable.Rows.Add(dr);
                    }
                }
            }
            // The handler is subscribed here on each call, before binding, so it runs when the new
            // DataSource below is assigned.
            uddLandTypes.InitializeLayout += uddLandTypes_InitializeLayout;
            // Clearing before assigning forces the list to bind again and rerun its layout
            // handler.
            uddLandTypes.DataSource = null;
            uddLandTypes.DataSource = landTypeTable;
        }

        /// <summary>
        /// The sender check lets the same handler serve any UltraDropDown. Any other sender is
        /// ignored.
        /// </summary>
        private void uddLandTypes_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            if (!(sender is UltraDropDown))
            {
                return;
            }
            UltraDropDown udd = (UltraDropDown)sender;
            udd.DisplayMember = "custom_land_type";
            // The cell value is the subcategory object itself. Row comparisons in the verify
            // methods depend on this.
            udd.ValueMember = "custom_land_type";
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // Captions are set before the merged style, and setLandTypeColumnTexts checks each
            // key, so a missing column is skipped.
            setLandTypeColumnTexts(udd.DisplayLayout.Bands[0].Columns);
            e.Layout.Bands[0].Columns["land_type_name"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["land_type_name"].MergedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            // The grey format is applied through UltraUtilities rather than through CellAppearance
            // as in the other lists.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["land_type_name"], System.Drawing.Color.LightGray);
            e.Layout.Bands[0].Columns["custom_land_type"].CellMultiLine = DefaultableBoolean.True;
            UltraUtilities.ApplyStyle2Grid(udd, null);
        }

        /// <summary>
        /// Unlike the other caption setters, it checks each key first, so it does not fail on a
        /// band that lacks one of the columns.
        /// </summary>
        private void setLandTypeColumnTexts(ColumnsCollection cc)
        {
            if (cc.Exists("land_type_name"))
            {
                cc["land_type_name"].Header.Caption = LandUseCategory;
            }
            if (cc.Exists("custom_land_type"))
            {
                cc["custom_land_type"].Header.Caption = SubcategoriesForReportingYear;
            }
        }
        #endregion
        #region grid methods

        /// <summary>
        /// Builds a three-level header: caption, table or equation reference, then symbol. Data
        /// columns hang from the third level, and column headers are hidden so the group labels
        /// serve as headers. Group keys are reused in setGridHeaderTexts, so renaming one here
        /// requires the same change there.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Errors are shown per cell. New rows are entered in a fixed add-row at the top.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            // A fixed add-row stays at the top while the rows below are sorted.
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // GroupLayout is required for the ParentGroup links below; without it the groups and
            // column placements would not nest.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;
            // Five top-level groups. Under each, an empty or captioned chain three levels deep
            // ends in the group that holds the data column.
            e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory);
            e.Layout.Bands[0].Groups.Add("grpA", Equation + " 2.2");
            e.Layout.Bands[0].Groups.Add("grpB", Equation + " 2.27");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpSubcategories1", "");
            e.Layout.Bands[0].Groups["grpSubcategories1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            // Example chain: grpB, then grpAA1 with the translated caption, then grpAA2 empty,
            // then grpAA3 empty, which holds area_max.
            e.Layout.Bands[0].Groups.Add("grpAA1", AvailableArea);
            e.Layout.Bands[0].Groups["grpAA1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpArea1", Area);
            e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpBT1", BurningType);
            e.Layout.Bands[0].Groups["grpBT1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpFuelMass1", FuelMass);
            e.Layout.Bands[0].Groups["grpFuelMass1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpCombFactor1", CombFactor);
            e.Layout.Bands[0].Groups["grpCombFactor1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpEF1", EmissionFactor);
            e.Layout.Bands[0].Groups["grpEF1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpEmissions1", Emissions);
            e.Layout.Bands[0].Groups["grpEmissions1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpSubcategories2", SubcategoriesForReportingYear);
            e.Layout.Bands[0].Groups["grpSubcategories2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSubcategories1"];
            e.Layout.Bands[0].Groups.Add("grpAA2", "");
            e.Layout.Bands[0].Groups["grpAA2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA1"];
            e.Layout.Bands[0].Groups.Add("grpArea2", "");
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];
            e.Layout.Bands[0].Groups.Add("grpBT2", "");
            e.Layout.Bands[0].Groups["grpBT2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpBT1"];
            e.Layout.Bands[0].Groups.Add("grpFuelMass2", Table24);
            e.Layout.Bands[0].Groups["grpFuelMass2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFuelMass1"];
            // Combustion factor is labelled Table 2.6 and emission factor Table 2.5.
            // setGridHeaderTexts keeps the same pairing.
            e.Layout.Bands[0].Groups.Add("grpCombFactor2", Table26);
            e.Layout.Bands[0].Groups["grpCombFactor2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCombFactor1"];
            e.Layout.Bands[0].Groups.Add("grpEF2", Table25);
            e.Layout.Bands[0].Groups["grpEF2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEF1"];
            // The formula caption is a fixed literal and is not translated.
            e.Layout.Bands[0].Groups.Add("grpEmissions2", "Lfire = A * MB * Cf * Gef / 1000");
            e.Layout.Bands[0].Groups["grpEmissions2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions1"];
            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];
            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpSubcategories3", "");
            e.Layout.Bands[0].Groups["grpSubcategories3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSubcategories2"];
            e.Layout.Bands[0].Groups.Add("grpAA3", "");
            e.Layout.Bands[0].Groups["grpAA3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA2"];
            // The third level carries the formula symbols A, BT, MB, Cf, Gef and Lfire, which
            // match the columns they sit over.
            e.Layout.Bands[0].Groups.Add("grpArea3", "A");
            e.Layout.Bands[0].Groups["grpArea3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea2"];
            e.Layout.Bands[0].Groups.Add("grpBT3", "BT");
            e.Layout.Bands[0].Groups["grpBT3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpBT2"];
            e.Layout.Bands[0].Groups.Add("grpFuelMass3", "MB");
            e.Layout.Bands[0].Groups["grpFuelMass3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFuelMass2"];
            e.Layout.Bands[0].Groups.Add("grpCombFactor3", "Cf");
            e.Layout.Bands[0].Groups["grpCombFactor3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCombFactor2"];
            e.Layout.Bands[0].Groups.Add("grpEF3", "Gef");
            e.Layout.Bands[0].Groups["grpEF3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEF2"];
            e.Layout.Bands[0].Groups.Add("grpEmissions3", "Lfire");
            e.Layout.Bands[0].Groups["grpEmissions3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions2"];
            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];
            // These columns remain in the data source but are not shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            // Both land type columns are read-only to the user and are written only by
            // grid_CellListSelect. With the sort set at the end of this method, equal values sit
            // together and merge.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["CustomLandType"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSubcategories3"];
            e.Layout.Bands[0].Columns["CustomLandType"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            // DropDownList limits the cell to values from the subcategory list, whose value is the
            // subcategory object.
            e.Layout.Bands[0].Columns["CustomLandType"].ValueList = uddLandTypes;
            e.Layout.Bands[0].Columns["CustomLandType"].Style = ColumnStyle.DropDownList;
            e.Layout.Bands[0].Columns["area_max"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA3"];
            e.Layout.Bands[0].Columns["area_max"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["area_max"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["area_max"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Right;
            // area, fuel_mass and comb_factor share the actvt_data_ass tag; ef_value and emissions
            // get their own ColumnTag values.
            e.Layout.Bands[0].Columns["area"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // MinValue 0 on area, fuel mass, combustion factor and emission factor keeps the
            // inputs non-negative.
            e.Layout.Bands[0].Columns["area"].MinValue = 0;
            // burning_type_id gets a DropDownList style but no MinValue and no Tag.
            e.Layout.Bands[0].Columns["burning_type_id"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpBT3"];
            e.Layout.Bands[0].Columns["burning_type_id"].Style = ColumnStyle.DropDownList;
            e.Layout.Bands[0].Columns["burning_type_id"].ValueList = UddBurningType;
            e.Layout.Bands[0].Columns["fuel_mass"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFuelMass3"];
            e.Layout.Bands[0].Columns["fuel_mass"].CellAppearance.TextHAlign = HAlign.Right;
            // fuel_mass, comb_factor and ef_value each get a value list but no DropDownList style,
            // unlike CustomLandType and burning_type_id.
            e.Layout.Bands[0].Columns["fuel_mass"].ValueList = UddFuelMass;
            e.Layout.Bands[0].Columns["fuel_mass"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["fuel_mass"].MinValue = 0;
            e.Layout.Bands[0].Columns["comb_factor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCombFactor3"];
            e.Layout.Bands[0].Columns["comb_factor"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["comb_factor"].ValueList = UddCombustionFactor;
            e.Layout.Bands[0].Columns["comb_factor"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["comb_factor"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEF3"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            // Columns.Add on a band creates an unbound column, placed in the Lfire group.
            UltraGridColumn em = e.Layout.Bands[0].Columns.Add("emissions");
            em.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions3"];
            em.CellAppearance.TextHAlign = HAlign.Right;
            em.Tag = UltraUtilities.ColumnTag.total;
            // Unbound column added here, so its value is never written to the data source. Lfire =
            // A * MB * Cf * Gef / 1000. Ha × tonnes/ha gives tonnes of dry matter, and tonnes ×
            // g/kg gives kilograms of gas, so dividing by 1000 gives tonnes. Example: 100 ha, 10
            // t/ha, Cf 0.5, Gef 1.6 gives 800 / 1000 = 0.8.
            em.Formula = "([area] * [fuel_mass] * [comb_factor] * [ef_value]) / 1000";
            // The action buttons are placed under grpDoc3. The documentation column is hidden
            // afterwards.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            // The footer sums area and emissions over all rows, whatever their subcategory or
            // burning type.
            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum, e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("sumEmissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            // The footer caption is looked up by control, with the grid itself as the key.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            UltraUtilities.ApplyStyle2Grid(Grid, null);
            // Fixed label heights of 120 and 60 for the first two levels of the initial land use
            // chain.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 120);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 60);
            // Rows are sorted by initial land type and then by subcategory using the custom
            // comparers.
            e.Layout.Bands[0].Columns["LandTypeInit"].SortComparer = new LandType4UltraGridCellsComparer();
            e.Layout.Bands[0].Columns["LandTypeInit"].SortIndicator = SortIndicator.Ascending;
            e.Layout.Bands[0].Columns["CustomLandType"].SortComparer = new CustomLandType4UltraGridCellComparer();
            e.Layout.Bands[0].Columns["CustomLandType"].SortIndicator = SortIndicator.Ascending;
        }

        /// <summary>
        /// Marks NK values and errors on every row as it is bound or refreshed.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // The cast requires rows bound from a DataTable or DataView. Any other list object
            // would fail it.
            DataRowView drv = (DataRowView)e.Row.ListObject;
            // Both text arguments are passed as empty strings.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, String.Empty, String.Empty);
        }

        /// <summary>
        /// Picking a subcategory sets both the initial and final land type to that subcategory's
        /// land type, so a row never records a conversion. The available area is then looked up for
        /// the current inventory year and country. The same land type id is passed as both the
        /// initial and the final type.
        /// </summary>
        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
            // Only the subcategory column is handled; list picks in other columns fall through.
            if (e.Cell.Column.Key == "CustomLandType")
            {
                if (!(e.Cell.ValueListResolved is UltraDropDown))
                {
                    return;
                }
                UltraDropDown udd = (UltraDropDown)e.Cell.ValueListResolved;
                // SelectedRow is the list row the user picked, read before the cell value is
                // committed.
                UltraGridRow row = udd.SelectedRow;
                if (row == null)
                {
                    return;
                }
                // Takes the object from the list row, not from the cell, because the cell may not
                // yet hold the new value at this point.
                ICustomLandType iClt = row.Cells["custom_land_type"].Value as ICustomLandType;
                if (iClt != null)
                {
                    e.Cell.Row.Cells["LandTypeInit"].Value = iClt == null ? null : iClt.LandTypeCommonData.LandType;
                    e.Cell.Row.Cells["LandTypeFinal"].Value = e.Cell.Row.Cells["LandTypeInit"].Value;
                    // max plocha
                    e.Cell.Row.Cells["area_max"].Value =
                        ws3C1_1.GetAvailableArea(
                            ShrItems.CurrentInventory.Year,
                            ShrItems.Country.Code,
                            iClt.LandTypeCommonData.LandType.Id,
                            iClt.LandTypeCommonData.LandType.Id,
                            iClt.Id);
                }
                else
                {
                    // Reached when the picked list row holds no ICustomLandType. The land type
                    // cells are cleared and the limit drops to 0.
                    e.Cell.Row.Cells["LandTypeInit"].Value = null;
                    e.Cell.Row.Cells["LandTypeFinal"].Value = null;
                    // max plocha
                    e.Cell.Row.Cells["area_max"].Value = 0;
                }
            }
        }
        #endregion
        /// <summary>
        /// Data4UC must be assigned and must also implement IData4UC before any text is read;
        /// otherwise the cast throws. uc_Load already reads texts.
        /// </summary>
        private String getText(int id)
        {
            // Every caption in this control goes through this call, so the text ids used here must
            // exist in the source behind Data4UC.
            return ((IData4UC)Data4UC).getText(id);
        }

        /// <summary>
        /// Control overload used for labels, group boxes, buttons and the grid footer.
        /// </summary>
        private String getText(Control ctrl)
        {
            return ((IData4UC)Data4UC).getText(ctrl);
        }

        /// <summary>
        /// Only the save button is switched; the delete and uncertainty buttons are left as they
        /// are.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);
            // The translated legend text gets ": " appended, so a text L is shown as "L: ".
            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));
            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = getText(btnDelSelRows);
            btnRowSave.Text = getText(btnRowSave);
            // These three captions are looked up by numeric id, not by control.
            btnLandTypeManager.Text = getText(671);

            lblGas.Text = getText(247);

            btnTSEntry.Text = getText(1242);

            // Only the four 3.C.1 codes set the sheet caption. Any other code leaves the label
            // unchanged.
            switch (ShrItems.IpccCategory.IpccCode)
            {
                case "3.C.1.a":
                    // With texts A, B, C and D the label reads "A 1 B 3 - C (D)". All four codes
                    // share the first two ids and differ in the last two.
                    lblSheet.Text = String.Format("{0} 1 {1} 3 - {2} ({3})", getText(170), getText(1647), getText(1646), getText(1648));
                    break;
                case "3.C.1.b":
                    lblSheet.Text = String.Format("{0} 1 {1} 3 - {2} ({3})", getText(170), getText(1647), getText(1649), getText(1650));
                    break;
                case "3.C.1.c":
                    lblSheet.Text = String.Format("{0} 1 {1} 3 - {2} ({3})", getText(170), getText(1647), getText(1651), getText(1652));
                    break;
                case "3.C.1.d":
                    lblSheet.Text = String.Format("{0} 1 {1} 3 - {2} ({3})", getText(170), getText(1647), getText(1653), getText(1654));
                    break;
            }
        }

        /// <summary>
        /// Re-applies translated captions after a language change. Each layout is checked first
        /// because a drop down that was never bound has no bands or columns yet.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                // zmena textu v groups
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    // Groups exist only after grid_InitializeLayout has run, which the checks
                    // above confirm.
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Fires InitializeRow again so the NK and error texts set per row are rebuilt
                    // in the new language.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    // Refreshes the footer caption set in grid_InitializeLayout.
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }
            // Each list is updated only once it has been bound and has columns; EmissionFactors is
            // created in the constructor, so it is not null here.
            if (EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands != null && EmissionFactors.DisplayLayout.Bands.Count > 0 && EmissionFactors.DisplayLayout.Bands[0].Columns != null && EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
            if (UddFuelMass.DisplayLayout != null && UddFuelMass.DisplayLayout.Bands != null && UddFuelMass.DisplayLayout.Bands.Count > 0 && UddFuelMass.DisplayLayout.Bands[0].Columns != null && UddFuelMass.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setFuelMassColumnTexts(UddFuelMass.DisplayLayout.Bands[0].Columns);
            }
            if (UddCombustionFactor.DisplayLayout != null && UddCombustionFactor.DisplayLayout.Bands != null && UddCombustionFactor.DisplayLayout.Bands.Count > 0 && UddCombustionFactor.DisplayLayout.Bands[0].Columns != null && UddCombustionFactor.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setCombustionFactorColumnTexts(UddCombustionFactor.DisplayLayout.Bands[0].Columns);
            }
            if (UddBurningType.DisplayLayout != null && UddBurningType.DisplayLayout.Bands != null && UddBurningType.DisplayLayout.Bands.Count > 0 && UddBurningType.DisplayLayout.Bands[0].Columns != null && UddBurningType.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setBurningTypeColumnTexts(UddBurningType.DisplayLayout.Bands[0].Columns);
            }
            // The column count is not checked here, since setLandTypeColumnTexts tests each key
            // itself.
            if (uddLandTypes.DisplayLayout != null && uddLandTypes.DisplayLayout.Bands != null && uddLandTypes.DisplayLayout.Bands.Count > 0 && uddLandTypes.DisplayLayout.Bands[0].Columns != null)
            {
                setLandTypeColumnTexts(uddLandTypes.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// Only groups with translated captions are updated. Empty groups and the fixed symbols (A,
        /// BT, MB, Cf, Gef, Lfire) and the formula caption stay as set in grid_InitializeLayout.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Keys are looked up by the strings used in grid_InitializeLayout; a key that is not
            // there would fail here.
            gc["grp1"].Header.Caption = LandUseCategory;
            gc["grpA"].Header.Caption = Equation + " 2.2";
            gc["grpB"].Header.Caption = Equation + " 2.27";
            gc["grpAA1"].Header.Caption = AvailableArea;
            gc["grpArea1"].Header.Caption = Area;
            gc["grpBT1"].Header.Caption = BurningType;
            gc["grpFuelMass1"].Header.Caption = FuelMass;
            gc["grpCombFactor1"].Header.Caption = CombFactor;
            gc["grpEF1"].Header.Caption = EmissionFactor;
            gc["grpEmissions1"].Header.Caption = Emissions;
            gc["grpInitLandUse2"].Header.Caption = InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = FinalLandUse;
            gc["grpSubcategories2"].Header.Caption = SubcategoriesForReportingYear;
            gc["grpFuelMass2"].Header.Caption = Table24;
            gc["grpCombFactor2"].Header.Caption = Table26;
            gc["grpEF2"].Header.Caption = Table25;
        }

        /// <summary>
        /// Reuses the EmissionFactor caption with its unit line, so the list header matches the
        /// grid header.
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["category"].Header.Caption = getText(168);
            cc["ef_value"].Header.Caption = EmissionFactor;
            cc["remark"].Header.Caption = Remark;
        }

        /// <summary>
        /// Metóda nastaví texty pre stµpce Mass of available fuel a ostatné s tým spojené
        /// </summary>
        private void setFuelMassColumnTexts(ColumnsCollection cc)
        {
            // "SE" is a fixed literal. The mean caption uses the same text id as in the combustion
            // factor list.
            cc["vegetation"].Header.Caption = getText(636);
            cc["subcategory"].Header.Caption = getText(169);
            cc["mean"].Header.Caption = getText(839);
            cc["se"].Header.Caption = "SE";
            cc["references"].Header.Caption = getText(614);
        }

        /// <summary>
        /// Metóda nastaví texty pre stµpce Combustion factors a ostatné s tým spojené
        /// </summary>
        private void setCombustionFactorColumnTexts(ColumnsCollection cc)
        {
            // "SD" is a fixed literal; the other captions match the fuel mass list.
            cc["vegetation"].Header.Caption = getText(636);
            cc["subcategory"].Header.Caption = getText(169);
            cc["mean"].Header.Caption = getText(839);
            cc["sd"].Header.Caption = "SD";
            cc["references"].Header.Caption = getText(614);
        }

        /// <summary>
        /// Uses the same caption as the grid's burning type group.
        /// </summary>
        private void setBurningTypeColumnTexts(ColumnsCollection cc)
        {
            cc["burning_type"].Header.Caption = BurningType;
        }

        /// <summary>
        /// Reads texts when the control loads, so Data4UC and ShrItems.IpccCategory must be
        /// available by then.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }
        #endregion

        /// <summary>
        /// Clearing the area to DBNull is always allowed. Any other new value is unboxed straight
        /// to double, so the area column must be typed double.
        /// </summary>
        private void grid_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            // Only the area column is checked per cell; the other numeric inputs rely on MinValue.
            if (e.Cell.Column.Key == "area") 
            {
                if (e.NewValue == DBNull.Value)
                {
                    return;
                }
                // Cancelling keeps the previous value in the cell, and verifyAreaValue has already
                // shown the warning.
                if (!verifyAreaValue(e.Cell.Row, (double)e.NewValue))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Runs when a row is committed. A duplicate subcategory and burning type pair cancels the
        /// commit. A failed area check does not cancel; it clears the area so the row is still
        /// saved. The area is checked again here because other rows may have changed since the cell
        /// was edited.
        /// </summary>
        private void grid_BeforeRowUpdate(object sender, CancelableRowEventArgs e)
        {
            if (!verifyBurningTypeDuplicity(e.Row))
            {
                e.Cancel = true;
                return;
            }

            // An empty area counts as 0 here. Example: no area on this row, 600 in other rows of
            // the same subcategory and a limit of 500 fail the check, so the area is cleared and a
            // warning is shown.
            if (!verifyAreaValue(e.Row, Utilities.Convert2DoubleOrDefault(e.Row.Cells["area"].Value, 0))) 
            {
                e.Row.Cells["area"].Value = DBNull.Value;
            }
        }

        /// <summary>
        /// Rejects a negative area with a warning. A row with no subcategory accepts any
        /// non-negative area. Otherwise the new value plus the areas of all other rows with the
        /// same subcategory must not exceed this row's area_max. Example: area_max 500 and other
        /// rows holding 300 means 250 is rejected (550 &gt; 500) and 200 is accepted.
        /// </summary>
        private bool verifyAreaValue(UltraGridRow row, double newValue)
        {
            // Checked before the subcategory, so a negative area is refused even on a row without
            // one.
            if (newValue < 0)
            {
                MessageBox.Show(getText(719), getText(122), MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }
            ICustomLandType ilct = row.Cells["CustomLandType"].Value as ICustomLandType;
            if (ilct == null)
            {
                return true;
            }
            // An empty area_max counts as 0, so any positive area is refused until a subcategory
            // has set the limit.
            double maxPlocha = Utilities.Convert2DoubleOrDefault(row.Cells["area_max"].Value, 0);
            double plochaSuma = newValue;
            // Rows are matched by Index, so this row's own stored area is left out and newValue
            // takes its place.
            foreach (UltraGridRow ugr in Grid.Rows)
            {
                if (ugr.Index != row.Index)
                {
                    // Operands typed as an interface compare by reference, so rows match only when
                    // they hold the same subcategory object.
                    if ((ugr.Cells["CustomLandType"].Value as ICustomLandType) == ilct)
                    {
                        // Empty area cells in other rows count as 0.
                        plochaSuma += Utilities.Convert2DoubleOrDefault(ugr.Cells["area"].Value, 0);
                    }
                }
            }
            // Strictly greater, so a total exactly at the limit passes: with area_max 500 and 300
            // elsewhere, 200 gives 500 and is accepted.
            if (plochaSuma > maxPlocha)
            {
                // The limit is appended using the current culture's number format.
                string s = getText(1735) + " (" + maxPlocha + ")";
                MessageBox.Show(s, getText(122), MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Within one subcategory each burning type may appear only once. A row with no subcategory
        /// always passes, and an empty burning type on this row is treated as 0.
        /// </summary>
        private bool verifyBurningTypeDuplicity(UltraGridRow row)
        {
            // Read from this row's cell; a row whose subcategory is not an ICustomLandType object
            // passes.
            ICustomLandType ilct = row.Cells["CustomLandType"].Value as ICustomLandType;
            if (ilct == null)
            {
                return true;
            }
            // Stops at the first clash and shows one warning.
            foreach (UltraGridRow ugr in Grid.Rows)
            {
                if (ugr.Index != row.Index)
                {
                    if (ilct == (ugr.Cells["CustomLandType"].Value as ICustomLandType))
                    {
                        // Both sides default to 0, so two rows of one subcategory with no burning
                        // type also clash. Example: two rows both empty give 0 == 0 and the commit
                        // is refused.
                        if (Utilities.Convert2Int32OrDefault(row.Cells["burning_type_id"].Value, 0) == Utilities.Convert2Int32OrDefault(ugr.Cells["burning_type_id"].Value, 0))
                        {
                            MessageBox.Show(getText(1736), getText(122), MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Raised after each committed gas choice, including the direct call made during
        /// OnUCActivate.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// The combo box is bound only to Gas objects in OnUCActivate, so the cast holds for any
        /// non-null selection.
        /// </summary>
        public Gas SelectedGas
        {
            get
            {
                // Returns null when nothing is selected; a null cast does not throw.
                return (Gas)cbxGas.SelectedItem;
            }
        }

        private void raiseSelectedGasChanged(Gas gas)
        {
            // With no subscribers the event field is null, so nothing is raised.
            if (SelectedGasChanged != null)
            {
                GasArgs eventArgs = new GasArgs() { SelectedGas = gas };
                SelectedGasChanged(this, eventArgs);
            }
        }

        /// <summary>
        /// Does nothing when no gas is selected. Emission factors are filtered to the chosen gas
        /// before listeners are told and before the grid is refilled, so reloaded rows see the new
        /// gas.
        /// </summary>
        private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Gas _gas = null;
            // SelectedValue is the Gas itself because no ValueMember is set.
            if ((_gas = (Gas)cbxGas.SelectedValue) == null)
            {
                return;
            }

            // The emission factor list has bands only after it has been bound, so the filter is
            // skipped until then.
            if (EmissionFactors != null && EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands.Count > 0)
            {
                UltraUtilities.ApplyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], "gas_id", _gas.Id, true);
            }

            raiseSelectedGasChanged(_gas);
            // Reloads the grid for this control after the filter and the event, so the order of
            // these three steps matters.
            Data4UC.FillData((IWorksheetUC)this);
        }

        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            // The subcategory list here is rebuilt only by OnUCActivate, through fillLandTypeUdd.
            Program.MainForm.OpenLandTypeManager();
        }

        /// <summary>
        /// Picking a fuel mass row that has a mean sets the combustion factor to 1, overwriting any
        /// value already in that cell.
        /// </summary>
        private void Grid_AfterCellListCloseUp(object sender, CellEventArgs e)
        {
            switch (e.Cell.Column.Key) 
            {
                case "fuel_mass":
                    // Only the fuel mass column reacts; closing any other list does nothing.
                    if (e.Cell.ValueListResolved != null && e.Cell.ValueListResolved is UltraDropDown)
                    {
                        UltraDropDown udd = (UltraDropDown)e.Cell.ValueListResolved;
                        if (udd.SelectedRow == null)
                        {
                            return;
                        }
                        // DBNull and null both count as no mean. Example: picking a row with mean
                        // 12.5 stores 12.5 in fuel_mass through the list's ValueMember and 1 in
                        // comb_factor.
                        if (udd.SelectedRow.Cells["mean"].Value != DBNull.Value && udd.SelectedRow.Cells["mean"].Value != null)
                        {
                            e.Cell.Row.Cells["comb_factor"].Value = 1;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The dialog is modal. Activating again afterwards reloads the lists, the gas choice and
        /// the grid with whatever the dialog changed.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog receives this control and the current worksheet id from the shared
            // singleton.
            FormTimeseriesDataEntry formTSDE = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            formTSDE.ShowDialog(this);
            // Runs after the modal dialog closes, whether or not it changed anything.
            OnUCActivate();
        }

        #region Dispose and InitializeComponent
        /// <summary>
        /// Disposes the designer container only when disposing is true, then lets the base class
        /// dispose the rest.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #region Component Designer generated code
        /// <summary>
        /// Designer-generated. It wires the grid's six event handlers, Load, and the gas and button
        /// clicks; btnUncertainties and btnDelSelRows get no Click handler here. Renaming a handler
        /// requires the same change in this method.
        /// </summary>
        private void InitializeComponent()
        {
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
            this.btnLandTypeManager = new System.Windows.Forms.Button();
            this.cbxGas = new System.Windows.Forms.ComboBox();
            this.lblGas = new System.Windows.Forms.Label();
            this.grid3C1_1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.btnDelSelRows = new System.Windows.Forms.Button();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid3C1_1)).BeginInit();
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
            this.gbxData.Controls.Add(this.btnDelSelRows);
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.btnLandTypeManager);
            this.gbxData.Controls.Add(this.cbxGas);
            this.gbxData.Controls.Add(this.lblGas);
            this.gbxData.Controls.Add(this.grid3C1_1);
            this.gbxData.Controls.Add(this.btnUncertainties);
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
            this.btnTSEntry.TabIndex = 69;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // btnLandTypeManager
            // 
            this.btnLandTypeManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLandTypeManager.Location = new System.Drawing.Point(203, 277);
            this.btnLandTypeManager.Name = "btnLandTypeManager";
            this.btnLandTypeManager.Size = new System.Drawing.Size(129, 23);
            this.btnLandTypeManager.TabIndex = 28;
            this.btnLandTypeManager.Text = "Land Type Manager";
            this.btnLandTypeManager.UseVisualStyleBackColor = true;
            this.btnLandTypeManager.Click += new System.EventHandler(this.btnLandTypeManager_Click);
            // 
            // cbxGas
            // 
            this.cbxGas.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxGas.FormattingEnabled = true;
            this.cbxGas.Location = new System.Drawing.Point(40, 11);
            this.cbxGas.Name = "cbxGas";
            this.cbxGas.Size = new System.Drawing.Size(170, 21);
            this.cbxGas.TabIndex = 30;
            this.cbxGas.SelectionChangeCommitted += new System.EventHandler(this.cbxGas_SelectionChangeCommitted);
            // 
            // lblGas
            // 
            this.lblGas.AutoSize = true;
            this.lblGas.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblGas.Location = new System.Drawing.Point(5, 15);
            this.lblGas.Name = "lblGas";
            this.lblGas.Size = new System.Drawing.Size(29, 13);
            this.lblGas.TabIndex = 29;
            this.lblGas.Text = "Gas";
            // 
            // grid3C1_1
            // 
            this.grid3C1_1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid3C1_1.DisplayLayout.Appearance = appearance1;
            this.grid3C1_1.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid3C1_1.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid3C1_1.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid3C1_1.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid3C1_1.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid3C1_1.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid3C1_1.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid3C1_1.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid3C1_1.Location = new System.Drawing.Point(6, 34);
            this.grid3C1_1.Name = "grid3C1_1";
            this.grid3C1_1.Size = new System.Drawing.Size(743, 242);
            this.grid3C1_1.TabIndex = 26;
            this.grid3C1_1.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid3C1_1.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid3C1_1.BeforeRowUpdate += new Infragistics.Win.UltraWinGrid.CancelableRowEventHandler(this.grid_BeforeRowUpdate);
            this.grid3C1_1.CellListSelect += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid_CellListSelect);
            this.grid3C1_1.AfterCellListCloseUp += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.Grid_AfterCellListCloseUp);
            this.grid3C1_1.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.grid_BeforeCellUpdate);
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(338, 277);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
            this.btnUncertainties.TabIndex = 25;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(104, 277);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(27, 23);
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
            this.lblCategory.Size = new System.Drawing.Size(155, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Emissions from biomass burning";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(34, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "1 of 3";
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
            // btnDelSelRows
            // 
            this.btnDelSelRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelSelRows.Enabled = false;
            this.btnDelSelRows.Location = new System.Drawing.Point(473, 277);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new System.Drawing.Size(126, 23);
            this.btnDelSelRows.TabIndex = 73;
            this.btnDelSelRows.Text = "Delete selected rows...";
            this.btnDelSelRows.UseVisualStyleBackColor = true;
            // 
            // ucTP3C1_1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP3C1_1";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.uc_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            this.gbxData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid3C1_1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
