/*
 * Runs a data-entry grid for emissions from biomass burning. Each row links an initial land type
 * to a managed subcategory of the final land type, and an unbound formula column computes
 * emissions from area, fuel mass, combustion factor and emission factor. OnUCActivate rebuilds the
 * land type lists, binds the factor tables and the gas list, then calls the gas handler. That
 * handler filters the emission factors, raises SelectedGasChanged and has Data4UC fill the grid.
 * The drop-down lists are shared by all rows, so each is filtered for the active row before it
 * opens. List choices set the final land type and available area, and cell and row commits check
 * the area cap and repeated burning types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using MimeVex.Common.Comparers;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet control for biomass burning on converted land. Each grid row pairs an initial land
    /// type with a managed subcategory of the final land type, then takes area, burning type, fuel
    /// mass, combustion factor and emission factor and derives the emissions. The area a row pair
    /// may use is capped by an available area, and the same pair may not repeat a burning type.
    /// </summary>
    public class ucTP3C1_2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Backing field for Data4UC. Texts, factor tables, the worksheet, the gas manager and
        /// FillData are all reached through it, so it must be set before the control loads.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Backing field for Initialization. This class sets it to true only while OnUCActivate
        /// reloads the lists and the gas choice.
        /// </summary>
        private bool initialization;
        /// <summary>
        /// Shared by every row of the ef_value column. cbxGas_SelectionChangeCommitted narrows it
        /// to the selected gas through its hidden gas_id column.
        /// </summary>
        private UltraDropDown emissionFactors;
        private UltraDropDown uddFuelMass;
        private UltraDropDown uddCombustionFactor;
        private UltraDropDown uddBurningType;
        /// <summary>
        /// Holds one row per managed subcategory, as ICustomLandType objects, and serves the
        /// CustomLandType column of every row.
        /// </summary>
        private UltraDropDown uddLandTypes;
        /// <summary>
        /// Holds the initial land types as LandType objects for the LandTypeInit column.
        /// </summary>
        private UltraDropDown uddLandTypesInit;
        private System.ComponentModel.IContainer components = null;
        private GroupBox gbxWorksheet;
        private Label lblLegendSector;
        private Label lblSector;
        private Label lblLegendSubcategory;
        private GroupBox gbxData;
        private Button btnRowSave;
        private Label lblSubCategory;
        private Label lblCategory;
        private Label lblSheet;
        private Label lblLegendSheet;
        private Label lblLegendCategory;
        private Button btnUncertainties;
        /// <summary>
        /// The main grid. Its layout, row, list and update handlers are attached in
        /// InitializeComponent.
        /// </summary>
        private UltraGrid grid3C1_2;
        private ComboBox cbxGas;
        private Label lblGas;
        private Button btnLandTypeManager;
        private Button btnTSEntry;
        private Button btnDelSelRows;
        /// <summary>
        /// The shared instance supplies the current category, worksheet, inventory year and country
        /// code read throughout this control.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// Source of the color scheme and language events. The same instance is used to detach the
        /// handlers in OnUCDeactivate.
        /// </summary>
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        //constructor

        public ucTP3C1_2(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            // The designer controls, including the grid and its event handlers, must exist before
            // the lists below are created.
            InitializeComponent();
            ShrItems = SharedItems.Instance;
            Initialization = false;

            // Kept so that OnUCDeactivate can detach the same two handlers that are attached at
            // the end of this constructor.
            EventDistributor = eventDistributor;

            //initiate uds for grid columns
            this.EmissionFactors = new UltraDropDown();
            // The factor and burning type lists start with no data. Their layout handlers run once
            // OnUCActivate assigns a data source, and that is when display members, hidden columns
            // and captions are set.
            this.EmissionFactors.InitializeLayout += EmissionFactors_InitializeLayout;
            
            this.UddFuelMass = new UltraDropDown();
            this.UddFuelMass.InitializeLayout += UddFuelMass_InitializeLayout;
            // InitializeRow bolds the grouping rows. BeforeDropDown narrows the list to the active
            // grid row each time it opens.
            this.UddFuelMass.InitializeRow += UddFuelMass_InitializeRow;
            this.UddFuelMass.BeforeDropDown += UddFuelMass_BeforeDropDown;

            this.UddCombustionFactor = new UltraDropDown();
            this.UddCombustionFactor.InitializeLayout += UddCombustionFactor_InitializeLayout;
            this.UddCombustionFactor.InitializeRow += UddCombustionFactor_InitializeRow;
            this.UddCombustionFactor.BeforeDropDown += UddCombustionFactor_BeforeDropDown;

            this.UddBurningType = new UltraDropDown();
            this.UddBurningType.InitializeLayout += UddBurningType_InitializeLayout;

            // These two lists get no handlers here. fillLandTypeInitUdd and fillLandTypeUdd attach
            // their layout handlers just before binding.
            this.uddLandTypesInit = new UltraDropDown();
            this.uddLandTypes = new UltraDropDown();
            //register the event thrown when the color scheme has been changed
            //and the language has been changed
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        //constructor's event handlers

        private void UddCombustionFactor_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Filters left over from the previously active row are cleared first. With no active
            // row the handler returns here and the whole table stays visible.
            UddCombustionFactor.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            if (Grid.ActiveRow == null)
            {
                return;
            }

            // When both cells are empty, neither filter block below runs and every combustion
            // factor row is listed.
            LandType lt = Grid.ActiveRow.Cells["LandTypeFinal"].Value as LandType;
            ICustomLandType iClt = Grid.ActiveRow.Cells["CustomLandType"].Value as ICustomLandType;

            if (lt != null)
            {
                // Rows whose land type abbreviation is "CL" are filtered by the fixed id 3 instead
                // of their own id.
                if (lt.Abbr == "CL")
                {
                    UltraUtilities.ApplyGenericFilter(UddCombustionFactor.DisplayLayout.Bands[0],
                        "LandTypeId", 3, true);
                }
                else
                {
                    UltraUtilities.ApplyGenericFilter(UddCombustionFactor.DisplayLayout.Bands[0],
                        "LandTypeId", lt.Id, true);
                }

                // Added with Or so that factor rows with an empty LandTypeId stay visible for
                // every land type.
                UltraUtilities.ApplyGenericFilter(UddCombustionFactor.DisplayLayout.Bands[0],
                                                "LandTypeId",
                                                DBNull.Value,
                                                FilterComparisionOperator.Equals,
                                                FilterLogicalOperator.Or, false);
            }

            if (iClt != null)
            {
                // The climate domain comes from the climate region of the row's subcategory. If
                // the region is not found, only the rows with an empty domain remain matched.
                ClimateRegion cr = ManagersAfolu.MngClimateRegion.GetItem(iClt.LandTypeCommonData.ClimateRegionId);
                if (cr != null)
                {
                    UltraUtilities.ApplyGenericFilter(UddCombustionFactor.DisplayLayout.Bands[0],
                        "ClimateDomainId", cr.DomainId, true);
                }
                UltraUtilities.ApplyGenericFilter(UddCombustionFactor.DisplayLayout.Bands[0],
                                                "ClimateDomainId",
                                                DBNull.Value,
                                                FilterComparisionOperator.Equals,
                                                FilterLogicalOperator.Or, false);
            }
        }

        /// <summary>
        /// Same filtering as the combustion factor list, applied to the fuel mass list.
        /// </summary>
        private void UddFuelMass_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UddFuelMass.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            if (Grid.ActiveRow == null)
            {
                return;
            }

            // Reads the same two cells as the combustion factor handler. A change to the filter
            // rules should be made in both handlers so that the two lists stay consistent.
            LandType lt = Grid.ActiveRow.Cells["LandTypeFinal"].Value as LandType;
            ICustomLandType iClt = Grid.ActiveRow.Cells["CustomLandType"].Value as ICustomLandType;

            if (lt != null)
            {
                // Same fixed id 3 for "CL" as in the combustion factor list.
                if (lt.Abbr == "CL")
                {
                    UltraUtilities.ApplyGenericFilter(UddFuelMass.DisplayLayout.Bands[0],
                        "LandTypeId", 3, true);
                }
                else
                {
                    UltraUtilities.ApplyGenericFilter(UddFuelMass.DisplayLayout.Bands[0],
                        "LandTypeId", lt.Id, true);
                }

                // Rows with an empty LandTypeId stay visible.
                UltraUtilities.ApplyGenericFilter(UddFuelMass.DisplayLayout.Bands[0],
                                                "LandTypeId",
                                                DBNull.Value,
                                                FilterComparisionOperator.Equals,
                                                FilterLogicalOperator.Or, false);
            }

            // With no subcategory in the row, no climate domain condition is added and fuel mass
            // rows of every domain stay listed.
            if (iClt != null)
            {
                ClimateRegion cr = ManagersAfolu.MngClimateRegion.GetItem(iClt.LandTypeCommonData.ClimateRegionId);
                if (cr != null)
                {
                    UltraUtilities.ApplyGenericFilter(UddFuelMass.DisplayLayout.Bands[0],
                        "ClimateDomainId", cr.DomainId, true);
                }
                UltraUtilities.ApplyGenericFilter(UddFuelMass.DisplayLayout.Bands[0],
                                                "ClimateDomainId",
                                                DBNull.Value,
                                                FilterComparisionOperator.Equals,
                                                FilterLogicalOperator.Or, false);
            }
        }

        /// <summary>
        /// Runs when OnUCActivate binds the table from GetBurningTypeTable. That table must contain
        /// burning_type_id and burning_type, since both are indexed by key below.
        /// </summary>
        private void UddBurningType_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // The cell stores burning_type_id and shows burning_type.
            UddBurningType.DisplayMember = "burning_type";
            UddBurningType.ValueMember = "burning_type_id";

            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;

            // Only the name is visible in the opened list, while the hidden id remains the value
            // written into the grid cell.
            e.Layout.Bands[0].Columns["burning_type_id"].Hidden = true;

            e.Layout.Bands[0].Columns["burning_type"].Width = 120;
            e.Layout.Bands[0].Columns["burning_type"].CellMultiLine = DefaultableBoolean.True;

            // Captions come from the current language here and are set again by changeDynamicTexts
            // after a language change.
            setBurningTypeColumnTexts(UddBurningType.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(UddBurningType, null);
        }

        /// <summary>
        /// Rows whose vegetation equals their subcategory are drawn bold, with the repeated
        /// subcategory text hidden.
        /// </summary>
        private void UddCombustionFactor_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Both cells are cast to string, so == compares the text, not the references. A row
            // qualifies when its vegetation text equals its subcategory text.
            if ((string)e.Row.Cells["vegetation"].Value ==
                (string)e.Row.Cells["subcategory"].Value)
            {
                foreach (UltraGridCell c in e.Row.Cells)
                {
                    c.Appearance.FontData.Bold = DefaultableBoolean.True;
                }
                // Only this row's subcategory cell is hidden. The column stays visible for the
                // other rows.
                e.Row.Cells["subcategory"].Hidden = true;
            }
        }

        /// <summary>
        /// Runs when OnUCActivate binds GetCombustionFactorTable. Every column indexed here and in
        /// setCombustionFactorColumnTexts must exist in that table.
        /// </summary>
        private void UddCombustionFactor_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // The mean is both shown and stored, so the grid cell receives the number itself
            // rather than a key.
            UddCombustionFactor.DisplayMember = "mean";
            UddCombustionFactor.ValueMember = "mean";

            // These two columns are hidden but still serve as filter columns for
            // UddCombustionFactor_BeforeDropDown.
            UddCombustionFactor.DisplayLayout.Bands[0].Columns["LandTypeId"].Hidden = true;
            UddCombustionFactor.DisplayLayout.Bands[0].Columns["ClimateDomainId"].Hidden = true;

            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Merged cells join consecutive rows that share the same text, so vegetation appears
            // as one block per group only when the table arrives ordered by vegetation.
            e.Layout.Bands[0].Columns["vegetation"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["vegetation"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["vegetation"].Width = 300;

            e.Layout.Bands[0].Columns["subcategory"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["subcategory"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["subcategory"].Width = 200;

            // sd is shown for reference only. mean is the value member, so sd is never copied into
            // the grid.
            e.Layout.Bands[0].Columns["mean"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["sd"].CellAppearance.TextHAlign = HAlign.Right;

            setCombustionFactorColumnTexts(UddCombustionFactor.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(UddCombustionFactor, null);
        }

        /// <summary>
        /// Same bold treatment as the combustion factor rows.
        /// </summary>
        private void UddFuelMass_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if ((string)e.Row.Cells["vegetation"].Value ==
                (string)e.Row.Cells["subcategory"].Value)
            {
                foreach (UltraGridCell c in e.Row.Cells)
                {
                    c.Appearance.FontData.Bold = DefaultableBoolean.True;
                }
                e.Row.Cells["subcategory"].Hidden = true;
            }
        }

        /// <summary>
        /// Mirrors the combustion factor layout with an se column in place of sd. GetFuelMassTable
        /// must provide every column named here.
        /// </summary>
        private void UddFuelMass_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // As with combustion factors, the mean is the value written into fuel_mass.
            UddFuelMass.DisplayMember = "mean";
            UddFuelMass.ValueMember = "mean";

            UddFuelMass.DisplayLayout.Bands[0].Columns["LandTypeId"].Hidden = true;
            UddFuelMass.DisplayLayout.Bands[0].Columns["ClimateDomainId"].Hidden = true;

            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["vegetation"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["vegetation"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["vegetation"].Width = 300;

            e.Layout.Bands[0].Columns["subcategory"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["subcategory"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["subcategory"].Width = 200;
            
            e.Layout.Bands[0].Columns["mean"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["se"].CellAppearance.TextHAlign = HAlign.Right;

            setFuelMassColumnTexts(UddFuelMass.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(UddFuelMass, null);
        }

        /// <summary>
        /// Runs when OnUCActivate binds GetEFTable. The gas_id, category, ef_value and remark
        /// columns must be present in that table.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // The factor value itself is what goes into ef_value.
            EmissionFactors.DisplayMember = "ef_value";
            EmissionFactors.ValueMember = "ef_value";

            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // gas_id is hidden but remains the column filtered by cbxGas_SelectionChangeCommitted.
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            // Consecutive factors of one category merge under a single bold gray cell.
            e.Layout.Bands[0].Columns["category"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["category"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["category"].Width = 200;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;

            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }

        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Static labels are redone first. changeDynamicTexts then handles the grid groups, row
            // states, footer and list captions.
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Restyles the grid and every drop-down that exists when the color scheme changes.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Each control is checked before styling, since the list properties have public
            // setters that can replace them.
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

        //public members

        public void OnUCActivate()
        {
            // Initialization stays true while the lists and the gas choice are reloaded below.
            Initialization = true;

            // Conversion data is loaded on first use only.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            // Both land type lists are rebuilt on every activation, because their contents depend
            // on the current category's LandTypeIdFinal.
            fillLandTypeInitUdd();

            fillLandTypeUdd();

            // Each drop-down is cleared before it gets its new table.
            EmissionFactors.DataSource = null;
            // The emission factor table is rebound for every worksheet. Its gas filter is applied
            // again by the gas handler called below.
            EmissionFactors.DataSource = Data4UC.GetEFTable(null);
            
            ws3C1_2 w = null;
            // If the current worksheet is not a ws3C1_2, these three lists keep whatever they were
            // last bound to.
            if ((w = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws3C1_2) != null)
            {
                UddFuelMass.DataSource = null;
                UddFuelMass.DataSource = w.GetFuelMassTable();
                UddCombustionFactor.DataSource = null;
                UddCombustionFactor.DataSource = w.GetCombustionFactorTable();
                UddBurningType.DataSource = null;
                // This table supplies the ids that the burning_type_id column stores and that
                // verifyBurningTypeDuplicity compares.
                UddBurningType.DataSource = w.GetBurningTypeTable();
            }

            // Collects every Gas that the manager yields for the index built from the category
            // code and the worksheet.
            BindingSource bs = new BindingSource();
            // Only gases registered for this category code and worksheet are offered.
            Data4UC.MngGas.LoopAndExecute("IpccCodeWS",
                                          delegate(Gas gas)
                                          {
                                              bs.Add(gas);
                                          },
                                          new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode, SharedItems.Instance.Worksheet));
            // Binding a non-empty list selects its first item. With no gases, SelectedValue is
            // null, so the handler below returns without loading the grid.
            cbxGas.DataSource = bs;
            cbxGas.DisplayMember = "FullName";
            // Setting DataSource does not raise SelectionChangeCommitted. It is called directly so
            // the emission factor filter and the grid data follow the first gas.
            cbxGas_SelectionChangeCommitted(cbxGas, new EventArgs());

            // The flag is cleared before the labels are updated, so it covers only the list and
            // gas reload.
            Initialization = false;

            // Runs after the lists are filled, since the sheet label depends on the current
            // category code.
            changeStaticTexts();
        }

        /// <summary>
        /// Detaches the handlers attached in the constructor.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        //properties

        public bool Initialization
        {
            get
            {
                return initialization;
            }
            set
            {
                initialization = value;
            }
        }
        /// <summary>
        /// Exposes the grid to code that receives this control through its interfaces.
        /// </summary>
        public UltraGrid Grid
        {
            get { return grid3C1_2; }
        }
        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }
        public Button BtnDelRows
        {
            get { return btnDelSelRows; }
        }
        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }
        /// <summary>
        /// Must be assigned before the control loads. uc_Load, OnUCActivate and every caption
        /// property read their texts through it.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            set { data4UC = value; }
            get { return data4UC; }
        }
        public string Sector
        {
            get { return lblSector.Text; }
        }
        public string Category
        {
            // The value is trimmed, so a null value throws here.
            set { lblCategory.Text = value.Trim(); }
            get { return lblCategory.Text; }
        }
        public string Sheet
        {
            get { return lblSheet.Text; }
        }
        public string SubCategory
        {
            // A null value throws here too, for the same reason.
            set { lblSubCategory.Text = value.Trim(); }
            get { return lblSubCategory.Text; }
        }

        public UltraDropDown EmissionFactors
        {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }
        public UltraDropDown UddFuelMass
        {
            get { return uddFuelMass; }
            set { uddFuelMass = value; }
        }
        public UltraDropDown UddCombustionFactor
        {
            get { return uddCombustionFactor; }
            set { uddCombustionFactor = value; }
        }
        public UltraDropDown UddBurningType
        {
            get { return uddBurningType; }
            set { uddBurningType = value; }
        }

        //private string properties

        private string Remark { get { return getText(144); } }
        /// <summary>
        /// Each caption property calls getText on every read, so the next read after a language
        /// change already returns the new text. The property itself stores nothing.
        /// </summary>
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
        /// Caption on two lines: the label text, then the unit.
        /// </summary>
        private string Area { get { return string.Format("{1}{0}(ha)", Environment.NewLine, getText(835)); } }
        /// <summary>
        /// Uses the same two-line pattern: {1} is the translated label and {0} is the line break,
        /// so the unit sits on the second line.
        /// </summary>
        private string FuelMass { get { return string.Format("{1}{0}(tonnes/ha)", Environment.NewLine, getText(836)); } }
        private string CombFactor { get { return getText(837); } }
        private string EmissionFactor { get { return string.Format("{1}{0}(g GHG / (kg dm burnt))", Environment.NewLine, getText(220)); } }
        /// <summary>
        /// Here part of the unit line is translated as well, because {2} is a second text placed
        /// before GHG inside the parentheses.
        /// </summary>
        private string Emissions { get { return string.Format("{1}{0}({2} GHG)", Environment.NewLine, getText(838), getText(261)); } }
        private string InitLandUse { get { return getText(664); } }
        private string FinalLandUse { get { return getText(665); } }
        private string SubcategoriesForReportingYear { get { return getText(666); } }
        /// <summary>
        /// Produces the translated label, the number 2.4, a line break and then a second translated
        /// text. Table26 has the same layout, and Table25 has no second line.
        /// </summary>
        private string Table24 { get { return string.Format("{1} 2.4{0}{2}", Environment.NewLine, getText(762), getText(1111)); } }

        private string Table25 { get { return string.Format("{0} 2.5", getText(762)); } }
        private string Table26 { get { return string.Format("{1} 2.6{0}{2}", Environment.NewLine, getText(762), getText(1112)); } }
        /// <summary>
        /// Captions the area_max column, which is the cap that verifyAreaValue checks against.
        /// </summary>
        private string AvailableArea { get { return string.Format("{1}{0}(ha)", Environment.NewLine, getText(816)); } }        
        private string BurningType { get { return getText(922); } }

        //private string methods: initialize tables

        private void initializeLandTypeInitTable(DataTable table)
        {
            table.Clear();
            table.Columns.Clear();

            DataColumn dColumn = null;

            // The column is typed as LandType, so list rows hold the LandType objects themselves,
            // and a choice puts that same object into the grid cell.
            dColumn = new DataColumn("land_type", Type.GetType("PRILANIX.LandType"));
            table.Columns.Add(dColumn);
        }

        private void customLandTypeInit2Row(DataRow row, LandType lt)
        {
            row["land_type"] = lt;
        }

        /// <summary>
        /// Lists every land type except the final land type of the current category, so a row
        /// cannot start from the type it converts to.
        /// </summary>
        private void fillLandTypeInitUdd()
        {
            // A new table is built on each call and the list is rebound to it, so rows from the
            // previous activation are dropped.
            DataTable table = new DataTable();
            initializeLandTypeInitTable(table);

            //The same land type from final cannot be selected
            DataRow r;
            foreach (LandType lt in Managers.MngLandType.GetItems())
            {
                // Only this one id is compared. Every other land type the manager returns is
                // listed.
                if (lt.Id != ShrItems.IpccCategory.LandTypeIdFinal)
                {
                    r = table.NewRow();
                    customLandTypeInit2Row(r, lt);
                    table.Rows.Add(r);
                }
            }

            // The layout handler is attached before the data source is set, so it already applies
            // to this binding.
            this.uddLandTypesInit.InitializeLayout += uddLandTypesInit_InitializeLayout;
            uddLandTypesInit.DataSource = null;
            uddLandTypesInit.DataSource = table;
        }

        private void uddLandTypesInit_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // The handler casts its sender, so it ignores senders of any other type.
            if (!(sender is UltraDropDown))
                return;

            UltraDropDown uddl = (UltraDropDown)sender;

            // Display and value member are the same LandType column. The grid cell therefore
            // stores the object, and later handlers read it back with as LandType.
            uddl.DisplayMember = "land_type";
            uddl.ValueMember = "land_type";

            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            setLandTypeInitColumnTexts(uddl.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(uddl, null);
        }

        /// <summary>
        /// The Exists check lets this run even on a list without that column.
        /// </summary>
        private void setLandTypeInitColumnTexts(ColumnsCollection cc)
        {
            if (cc.Exists("land_type"))
            {
                cc["land_type"].Header.Caption = LandUseCategory;
            }
        }

        //private string methods
        private void initializeLandTypeTable(DataTable table)
        {
            table.Clear();
            table.Columns.Clear();

            DataColumn dColumn = null;

            // Plain text used for the merged first column and for the subcategory filter in
            // grid_BeforeCellListDropDown.
            dColumn = new DataColumn("land_type_name", Type.GetType("System.String"));
            table.Columns.Add(dColumn);

            // Typed as the interface, so list rows hold the subcategory objects that end up in the
            // grid's CustomLandType cells.
            dColumn = new DataColumn("custom_land_type", Type.GetType("PRILANIX.ICustomLandType"));
            table.Columns.Add(dColumn);
        }
        private void customLandType2Row(DataRow row, LandType lt, ICustomLandType iClt)
        {
            // Holds the text of the final land type. grid_BeforeCellListDropDown compares this
            // text with the Type of the row's initial land type to hide rows.
            row["land_type_name"] = lt.ToString();
            row["custom_land_type"] = iClt;
        }

        /// <summary>
        /// Lists the managed subcategories of the final land type. If no final land type is set
        /// (-1), the fixed ids 4, 5 and 6 are used instead.
        /// </summary>
        private void fillLandTypeUdd()
        {
            DataTable table = new DataTable();
            initializeLandTypeTable(table);

            List<LandType> lst = new List<LandType>();

            //If LU is not defined then consider all land types
            if (ShrItems.IpccCategory.LandTypeIdFinal == -1)
            {
                lst.Add(Managers.MngLandType.GetItem(4));

                lst.Add(Managers.MngLandType.GetItem(5));

                lst.Add(Managers.MngLandType.GetItem(6));
            }
            else
            {
                // Otherwise only the category's own final land type is listed.
                lst.Add(Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal));
            }

            DataRow r;
            // Rows are added one land type at a time, so equal land_type_name values sit next to
            // each other, and the merged column shows one cell per land type.
            foreach (LandType lt in lst)
            {
                //Si LT Final = -1, se deben colocar todos los tipos de suelo
                foreach (ICustomLandType iClt in lt.ListCustomLandType)
                {
                    // Unmanaged subcategories never appear in the list.
                    if (iClt.LandTypeCommonData.Managed)
                    {
                        r = table.NewRow();
                        customLandType2Row(r, lt, iClt);
                        table.Rows.Add(r);
                    }
                }
            }

            // Attached before binding, as in fillLandTypeInitUdd.
            this.uddLandTypes.InitializeLayout += uddLandTypes_InitializeLayout;
            uddLandTypes.DataSource = null;
            uddLandTypes.DataSource = table;
        }

        private void uddLandTypes_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            if (!(sender is UltraDropDown))
                return;

            UltraDropDown uddl = (UltraDropDown)sender;

            // Both members point at custom_land_type, so the grid's CustomLandType cell receives
            // the chosen ICustomLandType object.
            uddl.DisplayMember = "custom_land_type";
            uddl.ValueMember = "custom_land_type";

            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            setLandTypeColumnTexts(uddl.DisplayLayout.Bands[0].Columns);

            e.Layout.Bands[0].Columns["land_type_name"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["land_type_name"].MergedCellAppearance.TextVAlign = VAlign.Middle;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["land_type_name"], Color.LightGray);
            e.Layout.Bands[0].Columns["custom_land_type"].CellMultiLine = DefaultableBoolean.True;

            UltraUtilities.ApplyStyle2Grid(uddl, null);
        }

        /// <summary>
        /// Called both from the layout handler and from changeDynamicTexts. The Exists checks skip
        /// any missing column.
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

        /// <summary>
        /// Builds three levels of header groups above the columns. The group keys are referred to
        /// again in setGridHeaderTexts, so both places must change together.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Lets cells and rows display error information that comes from the bound data.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // New rows are typed into a template row at the bottom. grid_BeforeRowUpdate checks
            // them when they are committed.
            e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnBottom;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Column headers are hidden, and the group captions act as the headers.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            //header groups

            e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory);
            // Captions stack in four levels. For the area column the chain is grpB with Equation
            // 2.27, then grpArea1 with the Area caption, grpArea2 empty, and grpArea3 with A, so
            // each block reads from the equation down to the symbol.
            e.Layout.Bands[0].Groups.Add("grpA", Equation + " 2.2");
            e.Layout.Bands[0].Groups.Add("grpB", Equation + " 2.27");
            // grpDoc and its children carry no captions. They only hold the action button columns
            // placed in grpDoc3.
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // The second and third land type levels hang under grp1 and grpA, so LandTypeInit and
            // LandTypeFinal share the grp1 caption while CustomLandType sits under grpA.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpSubcategories1", "");
            e.Layout.Bands[0].Groups["grpSubcategories1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            // The seven value groups under grpB are added in this order: available area, area,
            // burning type, fuel mass, combustion factor, emission factor, emissions.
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
            // The table captions on this level do not follow column order. Fuel mass shows
            // Table24, combustion factor shows Table26 and emission factor shows Table25.
            e.Layout.Bands[0].Groups.Add("grpFuelMass2", Table24);
            e.Layout.Bands[0].Groups["grpFuelMass2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFuelMass1"];
            e.Layout.Bands[0].Groups.Add("grpCombFactor2", Table26);
            e.Layout.Bands[0].Groups["grpCombFactor2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCombFactor1"];
            e.Layout.Bands[0].Groups.Add("grpEF2", Table25);
            e.Layout.Bands[0].Groups["grpEF2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEF1"];
            // The formula text shown here matches the Formula on the emissions column and must be
            // kept in sync with it by hand.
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
            // The third level holds the fixed formula symbols. They do not depend on the language,
            // so setGridHeaderTexts leaves them as they are.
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

            // Kept in the data but never shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;

            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            // Equal consecutive cells merge, so rows sorted by initial land type show each type
            // once.
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Always;
            // Initial land type is chosen only from uddLandTypesInit. DropDownList refuses typed
            // text.
            e.Layout.Bands[0].Columns["LandTypeInit"].ValueList = uddLandTypesInit;
            e.Layout.Bands[0].Columns["LandTypeInit"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;

            e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            // Filled from the chosen subcategory in grid_CellListSelect.
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;

            e.Layout.Bands[0].Columns["CustomLandType"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSubcategories3"];
            e.Layout.Bands[0].Columns["CustomLandType"].CellAppearance.BackColor = Color.LightGray;
            // DropDownList here as well, so CustomLandType can only hold an ICustomLandType taken
            // from uddLandTypes.
            e.Layout.Bands[0].Columns["CustomLandType"].ValueList = uddLandTypes;
            e.Layout.Bands[0].Columns["CustomLandType"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;

            e.Layout.Bands[0].Columns["area_max"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA3"];
            e.Layout.Bands[0].Columns["area_max"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["area_max"].CellAppearance.TextHAlign = HAlign.Right;
            // Filled by the available area lookup, never typed.
            e.Layout.Bands[0].Columns["area_max"].CellActivation = Activation.NoEdit;
            // This is the value that verifyAreaValue sums across rows of the same pair and
            // compares with area_max.
            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["area"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // The grid refuses negative areas. verifyAreaValue also warns about them.
            e.Layout.Bands[0].Columns["area"].MinValue = 0;

            // The cell stores the id chosen from the list. verifyBurningTypeDuplicity compares
            // these ids across rows of the same pair.
            e.Layout.Bands[0].Columns["burning_type_id"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpBT3"];
            e.Layout.Bands[0].Columns["burning_type_id"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            e.Layout.Bands[0].Columns["burning_type_id"].ValueList = UddBurningType;

            e.Layout.Bands[0].Columns["fuel_mass"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFuelMass3"];
            e.Layout.Bands[0].Columns["fuel_mass"].CellAppearance.TextHAlign = HAlign.Right;
            // Fuel mass, combustion factor and emission factor have lists but no DropDownList
            // style, so typed values are accepted as well.
            e.Layout.Bands[0].Columns["fuel_mass"].ValueList = UddFuelMass;
            e.Layout.Bands[0].Columns["fuel_mass"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // With MinValue 0 on the three factor columns, the grid refuses negative typed values,
            // as it does for area.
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

            // Unbound column. Its value comes only from the formula and is not stored in the row's
            // data.
            UltraGridColumn emissionsColumn = e.Layout.Bands[0].Columns.Add("emissions");
            emissionsColumn.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions3"];
            emissionsColumn.CellAppearance.TextHAlign = HAlign.Right;
            emissionsColumn.Tag = UltraUtilities.ColumnTag.total;


            // Lfire = A * MB * Cf * Gef / 1000. Hectares times tonnes per hectare gives tonnes of
            // dry matter. Times g per kg, that gives kilograms, and the division turns it into
            // tonnes. Example: 200 ha * 10 t/ha * 0.5 * 1500 g/kg = 1,500,000, then / 1000 = 1500.
            emissionsColumn.Formula = "([area] * [fuel_mass] * [comb_factor] * [ef_value]) / 1000";

            // The action button columns go into grpDoc3, the lowest of the uncaptioned
            // documentation groups.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);

            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Footer sums of area and emissions.
            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum, e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn);
            // Sums the formula results of all rows into the emissions footer.
            e.Layout.Bands[0].Summaries.Add("sumEmissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);

            //footer
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            //formatting

            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // The label height of the initial land use groups is fixed after the style is applied.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 120);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);

            //sorters
            e.Layout.Bands[0].Columns["LandTypeInit"].SortComparer = new LandType4UltraGridCellsComparer();
            // Each object column gets a comparer and an ascending indicator, so rows sort by these
            // columns and the merged land type cells can group equal values.
            e.Layout.Bands[0].Columns["LandTypeInit"].SortIndicator = SortIndicator.Ascending;
            e.Layout.Bands[0].Columns["LandTypeFinal"].SortComparer = new LandType4UltraGridCellsComparer();
            e.Layout.Bands[0].Columns["LandTypeFinal"].SortIndicator = SortIndicator.Ascending;
            e.Layout.Bands[0].Columns["CustomLandType"].SortComparer = new CustomLandType4UltraGridCellComparer();
            e.Layout.Bands[0].Columns["CustomLandType"].SortIndicator = SortIndicator.Ascending;
        }

        /// <summary>
        /// Applies the row's NK and error state to its cells. changeDynamicTexts raises this again
        /// after a language change.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // ListObject is cast to DataRowView, so the grid must be bound to a DataTable or
            // DataView. Any other list object would throw here.
            DataRowView drv = (DataRowView)e.Row.ListObject;
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, "", "");
        }

        /// <summary>
        /// Keeps LandTypeFinal and area_max in step with the land types chosen from the lists. The
        /// available area is looked up from year, country, initial land type id, final land type id
        /// and subcategory id, with -1 for whatever is not chosen yet.
        /// </summary>
        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
            UltraDropDown uddl;
            UltraGridRow ugr;

            // Both branches call GetAvailableArea with the same argument order: year, country
            // code, initial land type id, final land type id, subcategory id. Example: choosing a
            // subcategory before any initial type gives (year, code, -1, its final type id, its
            // id).
            if (e.Cell.Column.Key == "CustomLandType")
            {
                // Only drop-down selections are handled, and nothing happens if no list row is
                // selected.
                if (!(e.Cell.ValueListResolved is UltraDropDown))
                    return;

                uddl = (UltraDropDown)e.Cell.ValueListResolved;
                if ((ugr = uddl.SelectedRow) == null)
                    return;

                // With no initial land type chosen yet, -1 is passed as its id.
                int idLTBase = -1;
                // The initial land type is read from the row, because this branch runs for the
                // subcategory column.
                LandType ltInit = e.Cell.Row.Cells["LandTypeInit"].Value as LandType;
                if (ltInit != null)
                {
                    idLTBase = ltInit.Id;
                }

                // The chosen list row supplies the subcategory, and its common data provides the
                // final land type written to the row.
                ICustomLandType iClt = ugr.Cells["custom_land_type"].Value as ICustomLandType;
                if (iClt != null)
                {
                    // The final land type always follows the chosen subcategory, which is why its
                    // column is not editable.
                    e.Cell.Row.Cells["LandTypeFinal"].Value = iClt.LandTypeCommonData.LandType;
                    e.Cell.Row.Cells["area_max"].Value = ws3C1_1.GetAvailableArea(ShrItems.CurrentInventory.Year,
                                                                                  ShrItems.Country.Code,
                                                                                  idLTBase,
                                                                                  iClt.LandTypeCommonData.LandType.Id,
                                                                                  iClt.Id);                    
                }
                else
                {
                    // A list row without a subcategory clears the final land type and sets the cap
                    // to 0.
                    e.Cell.Row.Cells["LandTypeFinal"].Value = null;
                    e.Cell.Row.Cells["area_max"].Value = 0;
                }
            }

            if (e.Cell.Column.Key == "LandTypeInit")
            {
                if (!(e.Cell.ValueListResolved is UltraDropDown))
                    return;

                uddl = (UltraDropDown)e.Cell.ValueListResolved;
                if ((ugr = uddl.SelectedRow) == null)
                    return;

                // This branch reads the subcategory already in the row. Without one, -1 is passed
                // for both the final land type and the subcategory.
                int idLTBase = -1;
                int idCLT = -1;
                ICustomLandType iClt = e.Cell.Row.Cells["CustomLandType"].Value as ICustomLandType;
                if (iClt != null)
                {
                    // In this branch idLTBase holds the subcategory's final land type id. It is
                    // passed in the fourth position, as in the first branch.
                    idLTBase = iClt.LandTypeCommonData.LandType.Id;
                    idCLT = iClt.Id;
                }

                LandType lt = ugr.Cells["land_type"].Value as LandType;
                if (lt != null)
                {
                    // This handler is the only place in this control that writes area_max, and it
                    // does so only when a choice is made in one of the two land type columns.
                    e.Cell.Row.Cells["area_max"].Value = ws3C1_1.GetAvailableArea(ShrItems.CurrentInventory.Year,
                                                                                  ShrItems.Country.Code,
                                                                                  lt.Id,
                                                                                  idLTBase,
                                                                                  idCLT);
                }
                else
                {
                    e.Cell.Row.Cells["area_max"].Value = 0;
                }
            }            
        }

        //private methods

        private string getText(int id)
        {
            // Data4UC is cast to IData4UC, so the assigned object must implement that interface as
            // well, or the cast throws InvalidCastException.
            return ((IData4UC)Data4UC).getText(id);
        }
        private string getText(Control ctrl)
        {
            // This overload looks up the text for a given control. It is used for labels, buttons
            // and the grid footer.
            return ((IData4UC)Data4UC).getText(ctrl);
        }

        //public methods : interface implementation

        public void SetControls(bool enabled)
        {
            // Only the save button follows this flag. In the layout it also starts disabled and
            // hidden.
            btnRowSave.Enabled = enabled;
        }

        //private methods

        private void changeStaticTexts()
        {
            // Each control's text is looked up through the control itself. Legend labels get a
            // colon and a space appended.
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));
            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = getText(btnDelSelRows);
            btnRowSave.Text = getText(btnRowSave);
            btnLandTypeManager.Text = getText(671);
            lblGas.Text = getText(247);
            btnTSEntry.Text = getText(1242);
            // For any other category code the sheet label keeps its previous text.
            switch (ShrItems.IpccCategory.IpccCode)
            {
                // Every case fills the same pattern with two shared texts and two texts that
                // differ by category code.
                case "3.C.1.a":
                    lblSheet.Text = string.Format("{0} 2 {1} 3 - {2} ({3})",
                        getText(170),
                        getText(1647),
                        getText(1646),
                        getText(1655));
                    break;
                case "3.C.1.b":
                    lblSheet.Text = string.Format("{0} 2 {1} 3 - {2} ({3})",
                        getText(170),
                        getText(1647),
                        getText(1649),
                        getText(1656));
                    break;
                case "3.C.1.c":
                    lblSheet.Text = string.Format("{0} 2 {1} 3 - {2} ({3})",
                        getText(170),
                        getText(1647),
                        getText(1651),
                        getText(1657));
                    break;
                case "3.C.1.d":
                    lblSheet.Text = string.Format("{0} 2 {1} 3 - {2} ({3})",
                        getText(170),
                        getText(1647),
                        getText(1653),
                        getText(1658));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each layout is checked before use, because a drop-down that has never been bound has no
        /// band or columns yet.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    // Groups exist only after grid_InitializeLayout has run, which is why the band
                    // and its groups are checked first.
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Runs InitializeRow again so row-level texts follow the new language.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }            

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

            if (uddLandTypes.DisplayLayout != null && uddLandTypes.DisplayLayout.Bands != null && uddLandTypes.DisplayLayout.Bands.Count > 0 && uddLandTypes.DisplayLayout.Bands[0].Columns != null)
            {
                setLandTypeColumnTexts(uddLandTypes.DisplayLayout.Bands[0].Columns);
            }
        }

        //private methods : overwrited methods | event handlers

        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Only groups with translated captions are renamed. Empty captions, the formula text
            // and the third-level symbols keep what grid_InitializeLayout gave them.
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
        /// Unlike the land type caption setters, these setters index columns by key without an
        /// Exists check.
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["category"].Header.Caption = getText(168);
            cc["ef_value"].Header.Caption = EmissionFactor;
            cc["remark"].Header.Caption = Remark;
        }

        private void setFuelMassColumnTexts(ColumnsCollection cc)
        {
            cc["vegetation"].Header.Caption = getText(636);
            cc["subcategory"].Header.Caption = getText(169);
            cc["mean"].Header.Caption = getText(839);
            // SE and SD are fixed text and read the same in every language.
            cc["se"].Header.Caption = "SE";
            cc["references"].Header.Caption = getText(614);
        }

        private void setCombustionFactorColumnTexts(ColumnsCollection cc)
        {
            cc["vegetation"].Header.Caption = getText(636);
            cc["subcategory"].Header.Caption = getText(169);
            cc["mean"].Header.Caption = getText(839);
            cc["sd"].Header.Caption = "SD";
            cc["references"].Header.Caption = getText(614); 
        }

        private void setBurningTypeColumnTexts(ColumnsCollection cc)
        {
            cc["burning_type"].Header.Caption = BurningType;
        }

        private void uc_Load(object sender, EventArgs e)
        {
            // Labels are set on load and again in OnUCActivate, because the sheet text depends on
            // the category code current at that moment.
            changeStaticTexts();
        }

        /// <summary>
        /// Narrows the land type lists for the active row before they open. Each filter is rebuilt
        /// on every drop-down because the same lists are shared by all rows.
        /// </summary>
        private void grid_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
        {
            // Initial land types equal to the final land type of the row's subcategory are hidden.
            // Without a subcategory, all entries are shown.
            if (e.Cell.Column.Key == "LandTypeInit")
            {
                // The row's subcategory decides what is hidden: its final land type is the value
                // excluded from the initial list.
                ICustomLandType iClt = e.Cell.Row.Cells["CustomLandType"].Value as ICustomLandType;
                if(iClt == null)
                {
                    uddLandTypesInit.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
                    return;
                }
                // Choosing the subcategory first therefore narrows the initial land type list for
                // this row.
                UltraUtilities.ApplyGenericFilter
                    (uddLandTypesInit.DisplayLayout.Bands[0],
                    "land_type",
                    iClt.LandTypeCommonData.LandType,
                    FilterComparisionOperator.NotEquals,
                    true);
            }
            // Subcategories whose land_type_name equals the Type of the row's initial land type
            // are hidden. Without an initial land type, all entries are shown.
            if (e.Cell.Column.Key == "CustomLandType")
            {
                LandType lt = e.Cell.Row.Cells["LandTypeInit"].Value as LandType;

                if (lt == null)
                {
                    uddLandTypes.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
                    return;
                }
                // The comparison is between land_type_name text and lt.Type. Rows whose text
                // equals that Type are the ones hidden.
                UltraUtilities.ApplyGenericFilter
                    (uddLandTypes.DisplayLayout.Bands[0],
                    "land_type_name",
                    lt.Type,
                    FilterComparisionOperator.NotEquals,
                    true);
            }
        }

        /// <summary>
        /// Checks a single area edit as it is made, so the user is warned before leaving the row.
        /// </summary>
        private void grid_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            // Only area edits are checked here. Other columns are checked when the row is
            // committed.
            if (e.Cell.Column.Key == "area")
            {
                // Clearing the cell is always allowed.
                if (e.NewValue == DBNull.Value)
                    return;

                // The cast assumes the area column holds doubles. A value of another boxed type
                // would throw here.
                if (!verifyAreaValue(e.Cell.Row, (double)e.NewValue))
                {
                    // Cancelling keeps the cell's previous value. The warning has already been
                    // shown inside verifyAreaValue.
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Runs before a row is committed. A duplicate burning type cancels the whole commit, and
        /// the area check is then skipped. An area over the cap does not cancel the commit. The
        /// area is emptied instead, so the row is saved without it.
        /// </summary>
        private void grid_BeforeRowUpdate(object sender, CancelableRowEventArgs e)
        {
            if (!verifyBurningTypeDuplicity(e.Row))
            {
                e.Cancel = true;
                return;
            }
            // An empty area is checked as 0 here, which still fails on a complete pair whose
            // area_max is 0 or missing.
            if (!verifyAreaValue(e.Row, Utilities.Convert2DoubleOrDefault(e.Row.Cells["area"].Value, 0)))
            {
                // Clearing the area lets the commit go through. The emissions formula for this row
                // then has no area value to work with.
                e.Row.Cells["area"].Value = DBNull.Value;
            }
        }

        /// <summary>
        /// Caps the area for one initial land type and subcategory pair. This row's new value is
        /// added to the area of every other row with the same pair, and the total is compared with
        /// this row's area_max. Example: area_max 100, two other rows with 30 and 50, new value 25
        /// gives 105, which is refused. A new value of 20 gives exactly 100 and passes.
        /// </summary>
        private bool verifyAreaValue(UltraGridRow row, double newValue)
        {
            //el área no debe ser negativa
            if (newValue < 0)
            {
                // Negative values are refused with a warning before any land type lookup takes
                // place.
                MessageBox.Show(getText(719), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            LandType lt = row.Cells["LandTypeInit"].Value as LandType;

            // Without an initial land type or a subcategory there is no pair to cap, so any
            // non-negative area passes.
            if (lt == null)
            {
                return true;
            }

            ICustomLandType iClt = row.Cells["CustomLandType"].Value as ICustomLandType;

            if (iClt == null)
            {
                return true;
            }

            // A missing or unconvertible area_max counts as 0, so any positive total on a complete
            // pair is then refused.
            double max_value = Utilities.Convert2DoubleOrDefault(row.Cells["area_max"].Value, 0);

            // The total starts with the new value for this row, and the loop adds the stored areas
            // of the other rows with the same pair.
            double sum_value = newValue;

            //se recorren todas filas y se suman área ingresados con la forma initLandType-finalLandType
            foreach (UltraGridRow ugr in Grid.Rows)
            {
                // The row being edited is skipped because its old area is replaced by newValue.
                if (ugr.Index != row.Index)
                {
                    // The cells are compared as object references, so only rows holding the same
                    // LandType and ICustomLandType instances are summed together.
                    if (ugr.Cells["LandTypeInit"].Value == (object)lt &&
                        ugr.Cells["CustomLandType"].Value == (object)iClt)
                    {
                        // Empty or unconvertible areas on other rows add 0.
                        sum_value += Utilities.Convert2DoubleOrDefault(ugr.Cells["area"].Value, 0);
                    }
                }
            }

            if (sum_value > max_value)
            {
                // The cap is appended in its default double text, for example " (100)" for an
                // area_max of 100.
                string msg = getText(1735) + " (" + max_value + ")";
                MessageBox.Show(msg, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Refuses a second row with the same initial land type, the same subcategory and the same
        /// burning type. Rows missing either land type are not checked.
        /// </summary>
        private bool verifyBurningTypeDuplicity(UltraGridRow row)
        {
            LandType lt = row.Cells["LandTypeInit"].Value as LandType;
            if (lt == null)
            {
                return true;
            }

            ICustomLandType iClt = row.Cells["CustomLandType"].Value as ICustomLandType;
            if (iClt == null)
            {
                return true;
            }

            // Every other grid row is compared. The first repeat found shows the message and ends
            // the check.
            foreach (UltraGridRow ugr in Grid.Rows)
            {
                if (ugr.Index != row.Index)
                {
                    // Reference comparison, as in verifyAreaValue. Rows for a different pair are
                    // skipped.
                    if ((object)lt != ugr.Cells["LandTypeInit"].Value
                        || (object)iClt != ugr.Cells["CustomLandType"].Value)
                        continue;

                    // Both sides go through the same conversion with 0 as the default. Two rows of
                    // the same pair whose burning type both fall back to that default therefore
                    // count as duplicates.
                    if (Utilities.Convert2Int32OrDefault(row.Cells["burning_type_id"].Value, 0) ==
                        Utilities.Convert2Int32OrDefault(ugr.Cells["burning_type_id"].Value, 0))
                    {
                        MessageBox.Show(getText(1736), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }

                }
            }
            return true;
        }

        /// <summary>
        /// Raised from the gas combo handler each time a gas is committed, including the direct
        /// call made during activation.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        /// <summary>
        /// The cast gives null when no item is selected.
        /// </summary>
        public Gas SelectedGas { get { return (Gas)cbxGas.SelectedItem; } }
        private void raiseSelectedGasChanged(Gas gas)
        {
            if (this.SelectedGasChanged != null)
            {
                SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
            }
        }

        /// <summary>
        /// Filters the emission factor list to the chosen gas, notifies listeners, then reloads the
        /// grid data for that gas. Nothing happens if no gas is selected.
        /// </summary>
        private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Gas gas = null;
            // No ValueMember is set, so SelectedValue is the Gas object itself, the same as
            // SelectedItem.
            if ((gas = (Gas)cbxGas.SelectedValue) == null)
            {
                return;
            }
            // The list may not be laid out yet on first activation, so the filter is applied only
            // when a band exists.
            if (EmissionFactors != null && EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands.Count > 0)
            {
                UltraUtilities.ApplyGenericFilter
                     (EmissionFactors.DisplayLayout.Bands[0],
                     "gas_id",//nombre de la columna a filtrar
                     gas.Id, true);
            }
            // Listeners are notified before FillData, so they learn of the new gas before the grid
            // is reloaded.
            raiseSelectedGasChanged(gas);

            // The grid data for the new gas is loaded last, after the list filter and the
            // notification.
            Data4UC.FillData(this);
        }

        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            // Land type lists in this control are rebuilt only on the next OnUCActivate, so
            // changes made in the manager appear after reactivation.
            Program.MainForm.OpenLandTypeManager();
        }

        /// <summary>
        /// Picking a value from the fuel mass list overwrites comb_factor with 1. A typed fuel
        /// mass, or closing the list with nothing selected, leaves comb_factor as it was.
        /// </summary>
        private void Grid_AfterCellListCloseUp(object sender, CellEventArgs e)
        {
            UltraDropDown ultraDropDown;
            // Only the fuel_mass column is handled. Closing any other list does nothing.
            switch (e.Cell.Column.Key)
            {
                case "fuel_mass":
                    if (e.Cell.ValueListResolved != null)
                    {
                        if (e.Cell.ValueListResolved is UltraDropDown)
                        {
                            ultraDropDown = (UltraDropDown)e.Cell.ValueListResolved;
                            if (ultraDropDown.SelectedRow == null)
                                return;
                            // Only a list row with a real mean value triggers the reset. Empty or
                            // null means are ignored.
                            if (ultraDropDown.SelectedRow.Cells["mean"].Value != DBNull.Value && ultraDropDown.SelectedRow.Cells["mean"].Value != null)
                            {
                                // The value 1 replaces whatever comb_factor held before, and the
                                // emissions formula recomputes with it.
                                e.Cell.Row.Cells["comb_factor"].Value = 1;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The time series dialog is modal. The worksheet is reactivated afterwards so lists and
        /// data reflect what was entered there.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog receives this control and the current worksheet.
            FormTimeseriesDataEntry frm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frm.ShowDialog(this);
            // Reactivation rebinds the gas list, so the selection returns to the first gas and the
            // grid is reloaded for that gas.
            OnUCActivate();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here. The base call then disposes the
            // child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the labels, buttons, gas box and grid, and sets the grid's fixed
        /// appearance. It attaches the grid events, the gas commit handler, the two button clicks
        /// and uc_Load. The save and delete buttons start disabled, and the save button is also
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.gbxWorksheet = new GroupBox();
            this.lblLegendSector = new Label();
            this.lblSector = new Label();
            this.lblLegendSubcategory = new Label();
            this.gbxData = new GroupBox();
            this.btnTSEntry = new Button();
            this.btnLandTypeManager = new Button();
            this.cbxGas = new ComboBox();
            this.lblGas = new Label();
            this.grid3C1_2 = new UltraGrid();
            this.btnUncertainties = new Button();
            this.btnRowSave = new Button();
            this.lblSubCategory = new Label();
            this.lblCategory = new Label();
            this.lblSheet = new Label();
            this.lblLegendSheet = new Label();
            this.lblLegendCategory = new Label();
            this.btnDelSelRows = new Button();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid3C1_2)).BeginInit();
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
            this.gbxWorksheet.Dock = DockStyle.Fill;
            this.gbxWorksheet.Location = new Point(0, 0);
            this.gbxWorksheet.Name = "gbxWorksheet";
            this.gbxWorksheet.Size = new Size(767, 392);
            this.gbxWorksheet.TabIndex = 14;
            this.gbxWorksheet.TabStop = false;
            this.gbxWorksheet.Text = "Worksheet";
            // 
            // lblLegendSector
            // 
            this.lblLegendSector.AutoSize = true;
            this.lblLegendSector.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSector.Location = new Point(8, 16);
            this.lblLegendSector.Name = "lblLegendSector";
            this.lblLegendSector.Size = new Size(48, 13);
            this.lblLegendSector.TabIndex = 0;
            this.lblLegendSector.Text = "Sector:";
            // 
            // lblSector
            // 
            this.lblSector.AutoSize = true;
            this.lblSector.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.lblSector.Location = new Point(103, 16);
            this.lblSector.Name = "lblSector";
            this.lblSector.Size = new Size(199, 13);
            this.lblSector.TabIndex = 1;
            this.lblSector.Text = "Agriculture, Forestry and Other Land Use";
            // 
            // lblLegendSubcategory
            // 
            this.lblLegendSubcategory.AutoSize = true;
            this.lblLegendSubcategory.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSubcategory.Location = new Point(8, 48);
            this.lblLegendSubcategory.Name = "lblLegendSubcategory";
            this.lblLegendSubcategory.Size = new Size(82, 13);
            this.lblLegendSubcategory.TabIndex = 4;
            this.lblLegendSubcategory.Text = "Subcategory:";
            // 
            // gbxData
            // 
            this.gbxData.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.gbxData.Controls.Add(this.btnDelSelRows);
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.btnLandTypeManager);
            this.gbxData.Controls.Add(this.cbxGas);
            this.gbxData.Controls.Add(this.lblGas);
            this.gbxData.Controls.Add(this.grid3C1_2);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.btnRowSave);
            this.gbxData.Location = new Point(6, 81);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new Size(755, 305);
            this.gbxData.TabIndex = 8;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            // 
            // btnTSEntry
            // 
            this.btnTSEntry.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnTSEntry.Location = new Point(605, 277);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new Size(144, 23);
            this.btnTSEntry.TabIndex = 70;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new EventHandler(this.btnTSEntry_Click);
            // 
            // btnLandTypeManager
            // 
            this.btnLandTypeManager.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnLandTypeManager.Location = new Point(203, 277);
            this.btnLandTypeManager.Name = "btnLandTypeManager";
            this.btnLandTypeManager.Size = new Size(129, 23);
            this.btnLandTypeManager.TabIndex = 29;
            this.btnLandTypeManager.Text = "Land Type Manager";
            this.btnLandTypeManager.UseVisualStyleBackColor = true;
            this.btnLandTypeManager.Click += new EventHandler(this.btnLandTypeManager_Click);
            // 
            // cbxGas
            // 
            this.cbxGas.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxGas.FormattingEnabled = true;
            this.cbxGas.Location = new Point(40, 11);
            this.cbxGas.Name = "cbxGas";
            this.cbxGas.Size = new Size(170, 21);
            this.cbxGas.TabIndex = 30;
            this.cbxGas.SelectionChangeCommitted += new EventHandler(this.cbxGas_SelectionChangeCommitted);
            // 
            // lblGas
            // 
            this.lblGas.AutoSize = true;
            this.lblGas.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lblGas.Location = new Point(5, 15);
            this.lblGas.Name = "lblGas";
            this.lblGas.Size = new Size(29, 13);
            this.lblGas.TabIndex = 29;
            this.lblGas.Text = "Gas";
            // 
            // grid3C1_2
            // 
            this.grid3C1_2.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            appearance1.BackColor = Color.White;
            this.grid3C1_2.DisplayLayout.Appearance = appearance1;
            this.grid3C1_2.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = SystemColors.InactiveCaption;
            appearance2.BackColor2 = SystemColors.InactiveCaptionText;
            this.grid3C1_2.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = Color.Transparent;
            this.grid3C1_2.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = Color.White;
            appearance4.ThemedElementAlpha = Alpha.Transparent;
            this.grid3C1_2.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = GradientStyle.Vertical;
            this.grid3C1_2.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = GradientStyle.None;
            appearance6.ForeColor = Color.Black;
            this.grid3C1_2.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid3C1_2.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.grid3C1_2.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid3C1_2.Location = new Point(6, 34);
            this.grid3C1_2.Name = "grid3C1_2";
            this.grid3C1_2.Size = new Size(743, 242);
            this.grid3C1_2.TabIndex = 26;
            this.grid3C1_2.InitializeLayout += new InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid3C1_2.InitializeRow += new InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid3C1_2.BeforeRowUpdate += new CancelableRowEventHandler(this.grid_BeforeRowUpdate);
            this.grid3C1_2.CellListSelect += new CellEventHandler(this.grid_CellListSelect);
            this.grid3C1_2.AfterCellListCloseUp += new CellEventHandler(this.Grid_AfterCellListCloseUp);
            this.grid3C1_2.BeforeCellListDropDown += new CancelableCellEventHandler(this.grid_BeforeCellListDropDown);
            this.grid3C1_2.BeforeCellUpdate += new BeforeCellUpdateEventHandler(this.grid_BeforeCellUpdate);
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnUncertainties.Location = new Point(338, 277);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new Size(129, 23);
            this.btnUncertainties.TabIndex = 25;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new Point(147, 277);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new Size(24, 23);
            this.btnRowSave.TabIndex = 10;
            this.btnRowSave.Text = "Save current row";
            this.btnRowSave.UseVisualStyleBackColor = true;
            this.btnRowSave.Visible = false;
            // 
            // lblSubCategory
            // 
            this.lblSubCategory.AutoSize = true;
            this.lblSubCategory.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.lblSubCategory.Location = new Point(103, 48);
            this.lblSubCategory.Name = "lblSubCategory";
            this.lblSubCategory.Size = new Size(65, 13);
            this.lblSubCategory.TabIndex = 5;
            this.lblSubCategory.Text = "subcategory";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.lblCategory.Location = new Point(103, 32);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new Size(155, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Emissions from biomass burning";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new Size(34, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "2 of 3";
            // 
            // lblLegendSheet
            // 
            this.lblLegendSheet.AutoSize = true;
            this.lblLegendSheet.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSheet.Location = new Point(8, 64);
            this.lblLegendSheet.Name = "lblLegendSheet";
            this.lblLegendSheet.Size = new Size(44, 13);
            this.lblLegendSheet.TabIndex = 6;
            this.lblLegendSheet.Text = "Sheet:";
            // 
            // lblLegendCategory
            // 
            this.lblLegendCategory.AutoSize = true;
            this.lblLegendCategory.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendCategory.Location = new Point(8, 32);
            this.lblLegendCategory.Name = "lblLegendCategory";
            this.lblLegendCategory.Size = new Size(61, 13);
            this.lblLegendCategory.TabIndex = 2;
            this.lblLegendCategory.Text = "Category:";
            // 
            // btnDelSelRows
            // 
            this.btnDelSelRows.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnDelSelRows.Enabled = false;
            this.btnDelSelRows.Location = new Point(473, 277);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new Size(126, 23);
            this.btnDelSelRows.TabIndex = 72;
            this.btnDelSelRows.Text = "Delete selected rows...";
            this.btnDelSelRows.UseVisualStyleBackColor = true;
            // 
            // ucTP3C1_2
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP3C1_2";
            this.Size = new Size(767, 392);
            this.Load += new EventHandler(this.uc_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            this.gbxData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid3C1_2)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
