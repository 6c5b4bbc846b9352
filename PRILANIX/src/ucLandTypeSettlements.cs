/*
 * Shows and edits one settlement land-type record through a panel of numeric editors. Assigning
 * Data subscribes to the record's LandTypeCommonData, fills the editors while initData is set, and
 * then enables and validates the panel or disables it. After loading, each editor's ValueChanged
 * handler writes its value back into the record. OnActivate builds the lists of default values.
 * Entering some editors binds the shared uddDataList grid to one of those lists, filtered by the
 * record's climate region, and selecting a grid row copies a default into that editor. The
 * record's soil type decides which of two control groups is visible, and the editors in the hidden
 * group are set to zero.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Spirit.TranslationManager;
using System.ComponentModel;

namespace PRILANIX
{
    /// <summary>
    /// Settings panel for land converted to settlements. The current record is held in Data, editor
    /// changes are written back through the ValueChanged handlers, and one UltraGrid drop-down
    /// supplies defaults to whichever editor is active.
    /// </summary>
    public class ucLandTypeSettlements : UserControl, IUCLandTypeCustom, IBusinessData<CustomLandTypeSettlement>, IValidator
    {

        #region Private Variables

        /// <summary>
        /// Group keys for mngGroups. The same strings are passed to AddGroup in the constructor and
        /// to ExecuteAction in SetMineralSoilAssControlVisibility, so they must stay identical.
        /// </summary>
        private const string MINERAL_SOIL = "mineral_soil";
        private const string ORGANIC_SOIL = "organic_soil";

        /// <summary>
        /// The Data setter adds this delegate to the current LandTypeCommonData and removes it
        /// again, and OnDeactivate also removes it. It is created once in the constructor.
        /// </summary>
        PropertyChangedEventHandler ehPropertyChanged;
        /// <summary>
        /// Compared by reference against the editor fields. OnActivate sets it to null, so until an
        /// editor is entered neither InitializeLayout nor AfterSelectChange takes an
        /// editor-specific branch.
        /// </summary>
        object activeUneControl;
        /// <summary>
        /// Holds the controls of the mineral and organic soil groups, so one call can show or hide
        /// a whole group.
        /// </summary>
        GroupManager<string, Control> mngGroups;
        /// <summary>
        /// Backing field for Data. Only the Data setter writes it, so handler subscription and
        /// editor loading always happen together with the assignment.
        /// </summary>
        CustomLandTypeSettlement data;

        private bool changeGridDataSource;

        /// <summary>
        /// Set to true only inside the Data setter while the editors are being filled.
        /// dataCondition reads it so those fills are not written back into the record.
        /// </summary>
        bool initData { get; set; }
        /// <summary>
        /// Filled on every OnActivate and bound to uddDataList when the reference carbon stock
        /// editor enters edit mode. It is null before the first activation.
        /// </summary>
        private BindingList<ReferenceCarbonStock> blReferenceCarbonStock { get; set; }
        /// <summary>
        /// Holds the annual emission factor rows chosen in OnActivate. It is bound when uneAnnualEF
        /// enters edit mode.
        /// </summary>
        private BindingList<DefaultValueWithErrorRange> blAnnualEF { get; set; }
        /// <summary>
        /// Bound when uneBiomassCGrowth enters edit mode. Its rows use the
        /// DefaultValueWithErrorRange layout.
        /// </summary>
        private BindingList<DefaultValueWithErrorRange> blBiomassCStock { get; set; }
        /// <summary>
        /// Filled in OnActivate from MngAGBiomass.
        /// </summary>
        public BindingList<AGBiomass> blAGBiomass { get; set; }

        /// <summary>
        /// The owner must assign these four managers before OnActivate runs, because OnActivate
        /// calls GetItems on each of them.
        /// </summary>
        public ICodeListManager<ReferenceCarbonStock, int> MngReferenceCarbonStock { get; set; }
        /// <summary>
        /// Queried with a column name and value, so only the matching rows reach blAnnualEF.
        /// </summary>
        public ICodeListManager<DefaultValueWithErrorRange, int> MngAnnualEFValue { get; set; }
        public ICodeListManager<DefaultValueWithErrorRange, int> MngBiomassCStock { get; set; }
        public ICodeListManager<AGBiomass, int> MngAGBiomass { get; set; }

        #endregion

        #region Private Properties
        /// <summary>
        /// Each Legend property calls getText on every read. An ID without a translation yields the
        /// exception message as the caption instead of failing.
        /// </summary>
        private string LegendCroplandTypeName { get { return getText(610); } } // Croplands Type Names
        private string LegendDescription { get { return getText(542); } } // Description
        private string LegendAgricultureSystemName { get { return getText(609); } } // Agricultural Systems
        private string LegendFactorTypeName { get { return getText(606); } } // Factor Type name
        private string LegendRegionName { get { return getText(611); } } // Region Name
        private string LegendEcoRegion { get { return getText(612); } } // Eco Region
        private string LegendAGBiomass { get { return getText(607); } } // AGBiomass
        private string LegendRange { get { return getText(613); } } // Range
        private string LegendReferences { get { return getText(614); } } // References
        private string LegendLevel { get { return getText(615); } } // Level
        private string LegendTemperatureRegime { get { return getText(616); } } // Temperature Regime
        private string LegendMoistureRegime { get { return getText(617); } } // Moisture Regime
        private string LegendDefault { get { return getText(618); } }
        private string LegendError { get { return getText(619); } }
        private string LegendDefaultValue { get { return getText(452); } }
        private string LegendErrorRange { get { return getText(775); } }
        private string LegendRemark { get { return getText(144); } }
        private string LegendEcoRegionName { get { return getText(642); } }
        private string LegendValue { get { return getText(347); } }
        private string LegendInterval { get { return getText(633); } }

        #endregion   

        #region Validation Property
        /// <summary>
        /// Stays true unless a validation pass fails. The Valid getter sets it to true before each
        /// pass.
        /// </summary>
        private bool valid = true;
        #endregion

        #region Constructor
        public ucLandTypeSettlements()
        {
            // The designer creates the labels, so the translated texts can only be assigned after
            // InitializeComponent.
            InitializeComponent();
            setLabelByTheLanguage();

            // The handler instance is kept so that exactly this delegate can be removed when the
            // record changes.
            ehPropertyChanged = new PropertyChangedEventHandler(LandTypeCommonData_PropertyChanged);
            // Sends every validation failure to a handler that clears valid.
            uvCropland.ValidationError += new Infragistics.Win.Misc.ValidationErrorHandler(uvCropland_ValidationError);

            // Group membership is set up once here. Visibility is applied later through
            // chkMineralSoil_CheckedChanged.
            mngGroups = new GroupManager<string, Control>();

            // The controls in MINERAL_SOIL and ORGANIC_SOIL are shown alternately by
            // chkMineralSoil_CheckedChanged.
            mngGroups.AddGroup(MINERAL_SOIL, false);
            mngGroups.AddItem2Group(MINERAL_SOIL, lblRelativeStockChangeFactor);
            mngGroups.AddItem2Group(MINERAL_SOIL, lblLandUse);
            mngGroups.AddItem2Group(MINERAL_SOIL, uneLandUse);
            mngGroups.AddItem2Group(MINERAL_SOIL, lblManagement);
            mngGroups.AddItem2Group(MINERAL_SOIL, uneTillage);
            mngGroups.AddItem2Group(MINERAL_SOIL, lblInput);
            mngGroups.AddItem2Group(MINERAL_SOIL, uneInput);

            mngGroups.AddGroup(ORGANIC_SOIL, false);
            mngGroups.AddItem2Group(ORGANIC_SOIL, lblAnnualEmissionFactor);
            mngGroups.AddItem2Group(ORGANIC_SOIL, uneAnnualEF);

            // The panel starts outside initialization, so once a record exists, edits made by the
            // user are written to it.
            initData = false;

        }

        #endregion

        #region Translation Methods
        /// <summary>
        /// A missing translation returns the exception message as the text instead of throwing.
        /// </summary>
        public string getText(int id)
        {
            try
            {
                // Looks up the text by numeric ID. Only TranslationException is caught; any other
                // exception reaches the caller.
                return Program.Translator.getTextByID(id);
            }
            catch (TranslationException ex) { return ex.Message; }
        }

        /// <summary>
        /// Looks up the text by the control's full path from getFullPath, with the same fallback to
        /// the exception message.
        /// </summary>
        public string getText(Control ctrl)
        {
            try
            {
                return Program.Translator.getTextByCtrlName(ctrl.getFullPath());

            }
            catch (TranslationException ex) { return ex.Message; }
        }
        /// <summary>
        /// Replaces the designer texts with translations. Most labels get a fixed, untranslated
        /// unit or symbol appended. For example, lblLandUse shows the translated text followed by "
        /// (FLU)".
        /// </summary>
        private void setLabelByTheLanguage()
        {
            gbxLandTypeData    .Text = getText(923);
            lblRelativeStockChangeFactor    .Text = getText(608); // Relative stock change factor
            lblLandUse         .Text = string.Format("{0} (FLU)", getText(776)); // Land Use
            lblManagement        .Text = string.Format("{0} (FMG)", getText(1110)); // Tillage
            lblInput        .Text = string.Format("{0} (FI)", getText(778)); // Input
            lblAnnualEmissionFactor .Text = string.Format("{0} (t C /ha/yr)", getText(782)); // Annual Emission Factor
            lblReferenceCarbonStock .Text = string.Format("{0} (t C / ha)", getText(1109));
            lblBiomassCLoss  .Text = string.Format("{0} (L) (t C /ha/yr)", getText(759));
            lblBiomassCarbonGrowth  .Text = string.Format("{0} (t C /ha/yr)", getText(815)); // Biomass Growth
            lblBiomassStock .Text = string.Format("{0} (t d.m. / ha)", getText(1677));
            lblCarbonFraction.Text = string.Format("{0} (t C/t d.m.)", getText(650));
        }
        #endregion

        #region Common Methods

        /// <summary>
        /// Sets the display and value members, and adds the handler only when one is given. Calling
        /// this twice with the same handler subscribes it twice.
        /// </summary>
        private void SetUltraCombo(Infragistics.Win.UltraWinGrid.UltraCombo uCbx, string displayMember, string valueMember, EventHandler eventHandler)
        {
            uCbx.DisplayMember = displayMember;
            uCbx.ValueMember = valueMember;
            if (eventHandler != null)
                uCbx.ValueChanged += eventHandler;
        }
        #endregion

        #region Data Event Handler

        void LandTypeCommonData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Raised by the current record's LandTypeCommonData and subscribed only while that
            // object exists. Climate and soil changes reload the reference SOC value for their
            // combination; other properties are ignored.
            switch (e.PropertyName)
            {
                // Changing Managed only switches Enabled. Unlike the Data setter, it does not run
                // validation.
                case "Managed": this.Enabled = Data.LandTypeCommonData.Managed; break;
                case "ClimateRegion": 
                    uneReferenceCarbonStock.Value = Data != null ? Data.LandTypeCommonData.GetSocRefForClimateSoilCombination() : 0;
                    break;
                case "SoilType":
                    // A soil type change also swaps the mineral and organic groups, which zeroes
                    // the editors that become hidden.
                    chkMineralSoil_CheckedChanged(null, null);
                    // This runs after the group swap. The swap cannot zero this editor because it
                    // belongs to neither group, so the new reference value is kept.
                    uneReferenceCarbonStock.Value = Data != null ? Data.LandTypeCommonData.GetSocRefForClimateSoilCombination() : 0;
                    break;
                default: return;
            }
        }

        /// <summary>
        /// Update the grid source
        /// </summary>
        /// <param name="dataSource"></param>
        private void setDefaultValueBindingListToUne(object dataSource)
        {
            // The grid is rebound first and the filter is then applied to the new band. The filter
            // uses the record's climate region, or -1 when there is none.
            uddDataList.DataSource = dataSource;
            int id = Data != null && Data.LandTypeCommonData != null ? Data.LandTypeCommonData.ClimateRegionId : -1;
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "ClimateRegionId", id, true);
        }
        #endregion

        #region uneLandUse Event Handlers
        /// <summary>
        /// Records only which editor is active. The grid is not rebound here, and this editor has
        /// no drop-down button in the designer.
        /// </summary>
        private void uneLandUse_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            // Held true while the drop-down may be rebound, so AfterSelectChange ignores
            // selections raised by the rebinding rather than by the user.
            changeGridDataSource = true;
            // One drop-down grid serves every editor. InitializeLayout and AfterSelectChange both
            // dispatch on this field, so it names the editor that last entered edit mode.
            activeUneControl = uneLandUse;
            changeGridDataSource = false;
        }
        #endregion

        #region uneTillage Event Handlers
        /// <summary>
        /// Follows the same pattern as uneLandUse_BeforeEnterEditMode and does not rebind the grid.
        /// </summary>
        private void uneTillage_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;
            activeUneControl = uneTillage;
            changeGridDataSource = false;
        }

        #endregion

        #region uneInput Event Handlers
        /// <summary>
        /// Follows the same pattern as uneLandUse_BeforeEnterEditMode and does not rebind the grid.
        /// </summary>
        private void uneInput_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;
            activeUneControl = uneInput;
            changeGridDataSource = false;
        }

        #endregion

        #region uneReferenceCarbonStock Event Handlers
        private void uneReferenceCarbonStock_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;
            activeUneControl = uneReferenceCarbonStock;
            // Rebinding raises InitializeLayout, which reads activeUneControl. That is why the
            // field is assigned before the data source.
            uddDataList.DataSource = blReferenceCarbonStock;

            // Rows are narrowed first to the record's climate region and then to its soil type.
            // With no record, both filters use -1.
            int id = Data != null && Data.LandTypeCommonData != null ? Data.LandTypeCommonData.ClimateRegionId : -1;
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "ClimateRegionId", id, true);

            // The id variable is reused for the soil filter. Both filters are applied to the same
            // band, so a row must match the climate region and the soil type to stay visible.
            id = Data != null && Data.LandTypeCommonData != null ? Data.LandTypeCommonData.SoilTypeId : -1;
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "SoilTypeId", id, true);

            // The flag is cleared only after both filters are applied, so row selection changes
            // caused by the rebinding and filtering are not copied into the editor.
            changeGridDataSource = false;
        }

        #endregion

        #region uneAnnualEF Event Handlers

        /// <summary>
        /// Binds the annual emission factor list and filters it to the record's climate region
        /// through setDefaultValueBindingListToUne. The layout then comes from
        /// initializeLayout_DefaultValueWithErrorRange.
        /// </summary>
        private void uneAnnualEF_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;
            activeUneControl = uneAnnualEF;

            setDefaultValueBindingListToUne(blAnnualEF);
            changeGridDataSource = false;
        }


        #endregion

        #region uneBiomassCLoss Event Handlers


        /// <summary>
        /// Only records the active editor. The designer hides this editor and its label.
        /// </summary>
        private void uneBiomassCLoss_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;
            activeUneControl = uneBiomassCLoss;
            changeGridDataSource = false;
        }
        #endregion

        #region uneBiomassCGrowth Event Handlers

        /// <summary>
        /// Binds blBiomassCStock and filters it by climate region. The designer hides this editor,
        /// so this path runs only if the editor is made visible.
        /// </summary>
        private void uneBiomassCGrowth_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;
            activeUneControl = uneBiomassCGrowth;
            setDefaultValueBindingListToUne(blBiomassCStock);
            changeGridDataSource = false;
        }
        

        #endregion

        #region uneBiomassStocks Event Handler

        private void uneBiomassStocks_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
        }

        #endregion

        #region Grid Common Methods

        /// <summary>
        /// Every layout method calls this before its column settings. Its AutoFitStyle of
        /// ExtendLastColumn replaces the ResizeAllColumns style set in the designer each time a
        /// layout is built.
        /// </summary>
        private void commonLayoutInitialization(Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            e.Layout.ColumnChooserEnabled = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            e.Layout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
        }

        private void uddDataList_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Layout is applied only when an UltraGrid raises the event.
            if (!(sender is Infragistics.Win.UltraWinGrid.UltraGrid)) return;

            Infragistics.Win.UltraWinGrid.UltraGrid grid = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
            // Allows only one row to be selected, so ActiveRow in AfterSelectChange refers to the
            // row the user picked.
            grid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            // Every column is read-only, because the grid is used only to pick a row.
            foreach (Infragistics.Win.UltraWinGrid.UltraGridColumn column in grid.DisplayLayout.Bands[0].Columns)
                column.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;

            // The three stock change factor editors share one layout. The other editors choose
            // their layout by the table type bound for them.
            if (activeUneControl == uneLandUse)
                initializeLayout_RelativeStockChangeFactor(sender, e);
            else if (activeUneControl == uneTillage)
                initializeLayout_RelativeStockChangeFactor(sender, e);
            else if (activeUneControl == uneInput)
                initializeLayout_RelativeStockChangeFactor(sender, e);
            else if (activeUneControl == uneAnnualEF)
                initializeLayout_DefaultValueWithErrorRange(sender, e, "(t C /ha/yr)");
            else if (activeUneControl == uneReferenceCarbonStock)
                initializeLayout_ReferenceCarbonStock(sender, e);
            else if (activeUneControl == uneBiomassCLoss)
                initializeLayout_DefaultValueWithErrorRange(sender, e, "(t C /ha/yr)");
            else if (activeUneControl == uneBiomassCGrowth)
                initializeLayout_DefaultValueWithErrorRange(sender, e, "(t C /ha/yr)");
        }

        /// <summary>
        /// Class: RelativeStockChangeFactor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void initializeLayout_RelativeStockChangeFactor(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            commonLayoutInitialization(e);
            // Columns are addressed by key, so the keys must match the property names of the type
            // bound for the active editor.
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["FactorTypeId"].Hidden = true;

            // The descriptive columns share one color from the settings, plus a width and left
            // alignment. The value column IpccDefault is centered and keeps the default color.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Level"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, Infragistics.Win.HAlign.Left,
                                           Infragistics.Win.DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Level"].Header.Caption = LegendLevel;
            e.Layout.Bands[0].Columns["Level"].Header.VisiblePosition = 0;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["TemperatureRegime"], Properties.Settings.Default.ColumnColorAdditionalInfo, 130, Infragistics.Win.HAlign.Left,
                                           Infragistics.Win.DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["TemperatureRegime"].Header.Caption = LegendTemperatureRegime;
            e.Layout.Bands[0].Columns["TemperatureRegime"].Header.VisiblePosition = 1;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["MoistureRegime"], Properties.Settings.Default.ColumnColorAdditionalInfo, 130, Infragistics.Win.HAlign.Left,
                                           Infragistics.Win.DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["MoistureRegime"].Header.Caption = LegendMoistureRegime;
            e.Layout.Bands[0].Columns["MoistureRegime"].Header.VisiblePosition = 2;

            // AfterSelectChange copies this column into the land use, tillage and input editors.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["IpccDefault"], Infragistics.Win.HAlign.Center);
            e.Layout.Bands[0].Columns["IpccDefault"].Width = 80;
            e.Layout.Bands[0].Columns["IpccDefault"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["IpccDefault"].Header.Caption = LegendDefault;
            e.Layout.Bands[0].Columns["IpccDefault"].Header.VisiblePosition = 3;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Error"], Properties.Settings.Default.ColumnColorAdditionalInfo, 100, Infragistics.Win.HAlign.Center,
                               Infragistics.Win.DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Error"].Header.Caption = LegendError;
            e.Layout.Bands[0].Columns["Error"].Header.VisiblePosition = 4;

            // Set the style
            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// Class: ReferenceCarbonStock
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void initializeLayout_ReferenceCarbonStock(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            commonLayoutInitialization(e);
            // Two header lines are needed so the unit, placed after Environment.NewLine, shows
            // under the caption.
            e.Layout.Bands[0].ColHeaderLines = 2;

            e.Layout.Bands[0].Columns["Id"                ].Hidden = true;
            e.Layout.Bands[0].Columns["ClimateRegionId"   ].Hidden = true;
            // The filter columns stay in the band while hidden, so ApplyGenericFilter can still
            // filter on them.
            e.Layout.Bands[0].Columns["SoilTypeId"        ].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"          ].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"      ].Hidden = true;
            
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["SoilTypeName"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150,
                                           Infragistics.Win.HAlign.Left, Infragistics.Win.DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["SoilTypeName"].Header.Caption = getText(797); // "Name";
            e.Layout.Bands[0].Columns["SoilTypeName"].Header.VisiblePosition = 0;
            // Each soil type name is shown in its own cell, and cells with equal names are never
            // merged.
            e.Layout.Bands[0].Columns["SoilTypeName"].MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Never;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Value"], Infragistics.Win.HAlign.Center);
            e.Layout.Bands[0].Columns["Value"].Width = 100;
            e.Layout.Bands[0].Columns["Value"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            // The format puts argument 1 first. For example, if LegendDefaultValue returns
            // "Default", the caption becomes "Default", a line break, then "(t C / ha)".
            e.Layout.Bands[0].Columns["Value"].Header.Caption = String.Format("{1}{0}(t C / ha)", Environment.NewLine, LegendDefaultValue);
            e.Layout.Bands[0].Columns["Value"].Header.VisiblePosition = 1;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Remark"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150,
                                           Infragistics.Win.HAlign.Left, Infragistics.Win.DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Remark"].Header.Caption = LegendRemark;
            e.Layout.Bands[0].Columns["Remark"].Header.VisiblePosition = 2;

            // Set the style
            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// Every call in this class passes "(t C /ha/yr)" as the unit. For example, with the
        /// caption text "Default value" the header becomes "Default value", a line break, then "(t
        /// C /ha/yr)".
        /// </summary>
        private void initializeLayout_DefaultValueWithErrorRange(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e, string unit)
        {
            commonLayoutInitialization(e);

            // Two header lines are needed for the unit line that is appended to the DefaultValue
            // caption.
            e.Layout.Bands[0].ColHeaderLines = 2;

            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["IpccCode"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            // ClimateRegionId is hidden but still used by the climate filter in
            // setDefaultValueBindingListToUne.
            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["ClimateRegionName"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150,
                                           Infragistics.Win.HAlign.Left, Infragistics.Win.DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["ClimateRegionName"].Header.Caption = getText(796); // "Name";
            e.Layout.Bands[0].Columns["ClimateRegionName"].Header.VisiblePosition = 0;

            // AfterSelectChange copies this column into the annual EF, biomass loss and biomass
            // growth editors.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["DefaultValue"], 150, Infragistics.Win.HAlign.Center, Infragistics.Win.DefaultableBoolean.True);

            // A null unit leaves the caption on a single line.
            if (unit != null)
                e.Layout.Bands[0].Columns["DefaultValue"].Header.Caption = String.Format("{1}{0}{2}", Environment.NewLine, LegendDefaultValue, unit);
            else
                e.Layout.Bands[0].Columns["DefaultValue"].Header.Caption = LegendDefaultValue;

            e.Layout.Bands[0].Columns["DefaultValue"].Header.VisiblePosition = 1;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["ErrorRange"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, Infragistics.Win.HAlign.Center,
                                           Infragistics.Win.DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["ErrorRange"].Header.Caption = LegendErrorRange;
            e.Layout.Bands[0].Columns["ErrorRange"].Header.VisiblePosition = 2;

            // Set the style
            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// Builds the layout for a table with eco-region, region, value and interval columns, with
        /// the dry-matter unit on a second caption line for Value.
        /// </summary>
        private void initializeLayout_BiomassStocks(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            commonLayoutInitialization(e);

            e.Layout.Bands[0].ColHeaderLines = 2;

            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["EcoRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["RegionId"].Hidden = true;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["EcoRegionName"], Properties.Settings.Default.ColumnColorAdditionalInfo, 200,
                                           Infragistics.Win.HAlign.Left, Infragistics.Win.DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["EcoRegionName"].Header.Caption = LegendEcoRegionName;
            e.Layout.Bands[0].Columns["EcoRegionName"].Header.VisiblePosition = 0;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["RegionName"], Properties.Settings.Default.ColumnColorAdditionalInfo, 130,
                                           Infragistics.Win.HAlign.Left, Infragistics.Win.DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["RegionName"].Header.Caption = LegendRegionName;
            e.Layout.Bands[0].Columns["RegionName"].Header.VisiblePosition = 1;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Value"], Infragistics.Win.HAlign.Center);
            e.Layout.Bands[0].Columns["Value"].Width = 80;
            e.Layout.Bands[0].Columns["Value"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["Value"].Header.Caption = String.Format("{1}{0}(t d.m. / ha)", Environment.NewLine, LegendValue);
            e.Layout.Bands[0].Columns["Value"].Header.VisiblePosition = 2;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Interval"], Properties.Settings.Default.ColumnColorAdditionalInfo, 80,
                                           Infragistics.Win.HAlign.Center, Infragistics.Win.DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Interval"].Header.Caption = LegendInterval;
            e.Layout.Bands[0].Columns["Interval"].Header.VisiblePosition = 3;

            // Set the style
            UltraUtilities.ApplyStyle2Grid(sender, null);
        }
        #endregion

        #region Common Methods for The Controls

        private bool isMineralSoil
        {
            get
            {
                // With no record the mineral group is hidden and the organic group is shown.
                if (Data == null || Data.LandTypeCommonData == null) return false;  // Nincs legutolsó érvényes talaj kiválasztva

                // Any SoilTypeId other than 7 counts as mineral. The organic group is shown only
                // for that one id.
                return Data.LandTypeCommonData.SoilTypeId != 7; //Csak a szerves talaj annotációja miatt tömören
            }
        }

        private void updateControls()
        {
            // Visibility is set before the values are loaded. In the reverse order the hide step
            // would zero the editors that were just filled from the record.
            chkMineralSoil_CheckedChanged(null, null);

            // Without a record, the stock change factors show 1, the other values 0 and the carbon
            // fraction 0.5, matching resetControls.
            uneLandUse.Value = Data != null ? Data.RelativeStockChangeFactorLandUse : 1;
            // The three stock change factors default to 1, while the emission and biomass values
            // default to 0.
            uneTillage.Value = Data != null ? Data.RelativeStockChangeFactorTillage : 1;
            uneInput.Value = Data != null ? Data.RelativeStockChangeFactorInput : 1;

            uneAnnualEF.Value = Data != null ? Data.AnnualEmissionFactor : 0;
            // This line dereferences LandTypeCommonData. updateControls is called only when that
            // object is non-null.
            uneReferenceCarbonStock.Value = Data != null ? Data.LandTypeCommonData.GetSocRefForClimateSoilCombination() : 0;
            uneBiomassCLoss.Value = Data != null ? Data.BiomassCarbonLoss : 0;
            uneBiomassCGrowth.Value = Data != null ? Data.BiomassCarbonStock : 0;
            uneBiomassStocks.Value = Data != null ? Data.BiomassStock : 0;
            uneCarbonFraction.Value = Data != null ? Data.CarbonFraction : 0.5f;

        }

        /// <summary>
        /// This runs only inside the Data setter while initData is true. The ValueChanged handlers
        /// raised by these writes therefore leave every record untouched.
        /// </summary>
        private void resetControls()
        {
            uneLandUse.Value = 1;
            uneTillage.Value = 1;
            uneInput.Value = 1;
            uneAnnualEF.Value = 0;
            uneReferenceCarbonStock.Value = 0;
            uneBiomassCLoss.Value = 0;
            uneBiomassCGrowth.Value = 0;
            uneBiomassStocks.Value = 0;
            // Same default as updateControls; the designer limits this editor to the range 0 to 1.
            uneCarbonFraction.Value = 0.5;
        }

        /// <summary>
        /// True only when a record is present and the Data setter is not filling the editors.
        /// </summary>
        private bool dataCondition { get { return Data != null && !initData; } }

        #endregion

        #region Common Loading Method for Group Checkboxes
    
        /// <summary>
        /// Hiding a group also sets its numeric editors to 0. Outside initialization that zero
        /// passes through ValueChanged into the record, so a soil type change clears the factor of
        /// the group that became hidden.
        /// </summary>
        private void SetMineralSoilAssControlVisibility(string groupName, bool visible)
        {
            mngGroups.ExecuteAction(groupName, delegate(Control ctrl)
            {
                // Hidden editors are zeroed through Value, so their ValueChanged handlers run.
                // When dataCondition holds, the zero reaches the record.
                ctrl.Visible = visible;
                // Reset value in hidden controls
                if (!visible && ctrl is Infragistics.Win.UltraWinEditors.UltraNumericEditor) ((Infragistics.Win.UltraWinEditors.UltraNumericEditor)ctrl).Value = 0;
            });
        }

        /// <summary>
        /// Also called directly with null arguments from updateControls, OnActivate and the
        /// SoilType change. For example, a record with SoilTypeId 3 shows the mineral group and
        /// zeroes uneAnnualEF; a record with SoilTypeId 7 hides the mineral group and zeroes
        /// uneLandUse, uneTillage and uneInput.
        /// </summary>
        private void chkMineralSoil_CheckedChanged(object sender, EventArgs e)
        {
            // isMineralSoil is read once for each group. Both reads see the same record, so
            // exactly one of the two groups ends up visible.
            SetMineralSoilAssControlVisibility(MINERAL_SOIL, isMineralSoil);
            SetMineralSoilAssControlVisibility(ORGANIC_SOIL, !isMineralSoil);
        }
        #endregion

        #region "End/LeaveEdit" Event Handlers

        private void uneLandUse_ValueChanged(object sender, EventArgs e)
        {
            // Writes reach the record only when a record is set and the Data setter is not loading
            // it. A null editor value leaves the record unchanged; the other handlers below follow
            // the same rule.
            if (dataCondition)
                if (uneLandUse.Value != null) Data.RelativeStockChangeFactorLandUse = Convert.ToDouble(uneLandUse.Value);
        }

        private void uneTillage_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition)
                if (uneTillage.Value != null) Data.RelativeStockChangeFactorTillage = Convert.ToDouble(uneTillage.Value);
        }

        private void uneInput_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition)
                if (uneInput.Value != null) Data.RelativeStockChangeFactorInput = Convert.ToDouble(uneInput.Value);
        }

        private void uneAnnualEF_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition)
                if (uneAnnualEF.Value != null) Data.AnnualEmissionFactor = Convert.ToDouble(uneAnnualEF.Value);
        }

        private void uneReferenceCarbonStock_ValueChanged(object sender, EventArgs e)
        {
            // This editor is also set from the climate and soil lookup in
            // LandTypeCommonData_PropertyChanged. A change of climate region or soil type
            // therefore overwrites a hand-entered reference stock in the record.
            if (dataCondition)
                if (uneReferenceCarbonStock.Value != null) Data.ReferenceCarbonStock = Convert.ToDouble(uneReferenceCarbonStock.Value);
        }

        private void uneBiomassCLoss_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition)
                if (uneBiomassCLoss.Value != null) Data.BiomassCarbonLoss = Convert.ToDouble(uneBiomassCLoss.Value);
        }

        private void uneBiomassCGrowth_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition)
                if (uneBiomassCGrowth.Value != null) Data.BiomassCarbonStock = Convert.ToDouble(uneBiomassCGrowth.Value);
        }

        private void uneBiomassStocks_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition)
                if (uneBiomassStocks.Value != null) Data.BiomassStock = Convert.ToDouble(uneBiomassStocks.Value);
        }

        private void uneCarbonFraction_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition)
                if (uneCarbonFraction.Value != null) Data.CarbonFraction = Convert.ToDouble(uneCarbonFraction.Value);
        }

        #endregion

        #region Defauly value

        private void uddDataList_AfterSelectChange(object sender, Infragistics.Win.UltraWinGrid.AfterSelectChangeEventArgs e)
        {
            // Only row selections are copied. Selection changes raised while changeGridDataSource
            // is set are ignored.
            if (e.Type != typeof(Infragistics.Win.UltraWinGrid.UltraGridRow) || changeGridDataSource)
                return;
            if (!(sender is Infragistics.Win.UltraWinGrid.UltraGrid))
                return;

            var grid = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;
            // ActiveRow can be null after a rebind or a filter, and then nothing is copied.
            if (grid.ActiveRow == null)
                return;

            if (!(sender is Infragistics.Win.UltraWinGrid.UltraGrid))
                return;

            // Each editor reads a different column. The three stock change factors take
            // IpccDefault, the error-range tables take DefaultValue, and the reference carbon
            // stock takes Value. Setting Value raises ValueChanged, which stores it in the record,
            // and Focus returns input to the editor.
            if (activeUneControl == uneLandUse)
            {
                uneLandUse.Value = grid.ActiveRow.Cells["IpccDefault"].Value;
                uneLandUse.Focus();
            }
            else if (activeUneControl == uneTillage)
            {
                uneTillage.Value = grid.ActiveRow.Cells["IpccDefault"].Value;
                uneTillage.Focus();
            }
            else if (activeUneControl == uneInput)
            {
                uneInput.Value = grid.ActiveRow.Cells["IpccDefault"].Value;
                uneInput.Focus();
            }
            else if (activeUneControl == uneAnnualEF)
            {
                uneAnnualEF.Value = grid.ActiveRow.Cells["DefaultValue"].Value;
                uneAnnualEF.Focus();
            }
            else if (activeUneControl == uneReferenceCarbonStock)
            {
                uneReferenceCarbonStock.Value = grid.ActiveRow.Cells["Value"].Value;
                uneReferenceCarbonStock.Focus();
            }
            else if (activeUneControl == uneBiomassCLoss)
            {
                uneBiomassCLoss.Value = grid.ActiveRow.Cells["DefaultValue"].Value;
                uneBiomassCLoss.Focus();
            }
            else if (activeUneControl == uneBiomassCGrowth)
            {
                uneBiomassCGrowth.Value = grid.ActiveRow.Cells["DefaultValue"].Value;
                uneBiomassCGrowth.Focus();
            }

        }
        #endregion

        #region Implementation of Interface IBusinessData<LandTypeCommonData>

        /// <summary>
        /// Assigning the same record again still detaches and reattaches the handler, reloads every
        /// editor and validates again.
        /// </summary>
        public CustomLandTypeSettlement Data
        {
            get { return data; }
            set
            {
                // Ha régi data létezett, akkor töröljük annak az eseménykezelőjét!
                if (data != null && data.LandTypeCommonData != null) data.LandTypeCommonData.PropertyChanged -= ehPropertyChanged;

                data = value;

                // Ha új data létezik, akkor beregisztráljuk annak az eseménykezelőjét!
                if (data != null && data.LandTypeCommonData != null) data.LandTypeCommonData.PropertyChanged += ehPropertyChanged;

                initData = true; // Az inicializálásnál bemenő adatok igen, de a felületel lévő kontrollok
                // feltöltése által kiváltott eseményes számítás nem szabad hogy meghívásra kerüljön!!

                if (data != null && data.LandTypeCommonData != null)
                {
                    // Runs while initData is true, so the ValueChanged handlers do not copy the
                    // loaded values straight back into the record.
                    updateControls();

                    // Enabled takes the Managed flag. A managed record is validated on load; an
                    // unmanaged one only has its error marks cleared.
                    if (this.Enabled = data.LandTypeCommonData.Managed)
                        validateAllControls();
                    else
                        uvCropland.ResetErrorAppearance();
                }
                else
                {
                    // Used when there is no record or no LandTypeCommonData. The editors get their
                    // defaults, error marks are cleared and the panel is disabled.
                    resetControls();

                    uvCropland.ResetErrorAppearance();

                    this.Enabled = false;
                }

                // Cleared only after loading and validation, so the editors are filled without
                // writing back, and later edits by the user reach the record.
                initData = false;
            }
        }
        #endregion

        #region Implementation of Interface IValidator
        public bool Valid
        {
            get
            {
                // valid is reset here. uvCropland_ValidationError or a duplicate name clears it
                // during validateAllControls, so each read reflects a fresh pass.
                valid = true;

                // Each read of Valid runs a full validation pass, with its visible error marks and
                // any warning dialog.
                validateAllControls();

                return valid;
            }
        }
        private void validateAllControls()
        {
            // Old error marks are removed first, so only failures from this pass remain visible.
            uvCropland.ResetErrorAppearance();

            // Only the land use and carbon fraction editors are validated explicitly; both are
            // marked required in the designer.
            uvCropland.Validate(uneLandUse);
            uvCropland.Validate(uneCarbonFraction);

            if (Data != null)
            {
                // A name clash shows a warning dialog on every validation pass, including each
                // read of Valid.
                if (Data.NameExists())
                {
                    // The message and the caption are both translated by ID. The user can only
                    // acknowledge the dialog, and valid is cleared in any case.
                    MessageBox.Show(getText(1714), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    valid = false;
                }
            }

            
        }

        private void uvCropland_ValidationError(object sender, Infragistics.Win.Misc.ValidationErrorEventArgs e)
        {
            // Any validation failure in a pass marks the whole panel as invalid until the next
            // reset in Valid.
            valid = false;
        }

        #endregion

        #region Visibility Event Handler

        private void ucLandTypeSettlements_VisibleChanged(object sender, EventArgs e)
        {
            // Wired to the group box's VisibleChanged. Hiding drops the record, which detaches the
            // handler, resets the editors and disables the panel.
            if (!Visible && Data != null) Data = null;
        }

        #endregion

        #region IUCLandTypeCustom Members
        public void OnActivate()
        {
            // With no active editor, an InitializeLayout raised before any editor is entered
            // applies only the common read-only setup.
            activeUneControl = null;
            // If a record is already set, the hidden group's editors are zeroed outside
            // initialization, so their zeros are written into that record's fields.
            chkMineralSoil_CheckedChanged(null, null);

            // The lists are rebuilt on every activation, and the managers must be assigned before
            // this runs. Each BindingList wraps a new List filled from GetItems.
            blReferenceCarbonStock = new BindingList<ReferenceCarbonStock>(new List<ReferenceCarbonStock>(MngReferenceCarbonStock.GetItems()));
            
            // Only annual EF rows whose IpccCode is "3.B.2" are offered.
            blAnnualEF = new BindingList<DefaultValueWithErrorRange>(new List<DefaultValueWithErrorRange>(MngAnnualEFValue.GetItems("IpccCode", "3.B.2")));

            // Unlike the annual EF list, the biomass stock list is not filtered here. Filtering by
            // climate region happens only when the editor is entered.
            blBiomassCStock = new BindingList<DefaultValueWithErrorRange>(new List<DefaultValueWithErrorRange>(MngBiomassCStock.GetItems()));

            // The AG biomass list is rebuilt on every activation, like the other three.
            blAGBiomass = new BindingList<AGBiomass>(new List<AGBiomass>(MngAGBiomass.GetItems()));
        }

        public void OnDeactivate()
        {
            // Only the handler is detached. Data stays set, so the record's property changes stop
            // reaching the editors until Data is assigned again.
            if (Data != null && Data.LandTypeCommonData != null) 
                Data.LandTypeCommonData.PropertyChanged -= ehPropertyChanged;

        }

        #endregion

        #region Component Designer

        /// <summary>
        /// Holds uvCropland, which is created with this container, so Dispose releases it together
        /// with the container.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gbxLandTypeData;
        private Infragistics.Win.UltraWinGrid.UltraGrid uddDataList;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneLandUse;
        private System.Windows.Forms.Label lblRelativeStockChangeFactor;
        private Infragistics.Win.Misc.UltraValidator uvCropland;
        private System.Windows.Forms.Label lblBiomassCLoss;
        private System.Windows.Forms.Label lblBiomassCarbonGrowth;
        private System.Windows.Forms.Label lblAnnualEmissionFactor;
        private System.Windows.Forms.Label lblInput;
        private System.Windows.Forms.Label lblManagement;
        private System.Windows.Forms.Label lblLandUse;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneInput;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneTillage;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneReferenceCarbonStock;
        private System.Windows.Forms.Label lblReferenceCarbonStock;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneBiomassCGrowth;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneBiomassCLoss;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneAnnualEF;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneBiomassStocks;
        private System.Windows.Forms.Label lblBiomassStock;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneCarbonFraction;
        private System.Windows.Forms.Label lblCarbonFraction;

        /// <summary>
        /// Disposes the designer container only when called with disposing true, then lets
        /// UserControl release the remaining resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: uddDataList starts hidden and acts as the drop-down of the buttons on
        /// uneAnnualEF and uneReferenceCarbonStock. The biomass loss and growth editors and their
        /// labels start hidden. The land use, tillage and input editors are required in the
        /// vgCropland validation group. uneCarbonFraction is required, limited to 0 to 1, and shows
        /// three decimals. The other editors accept 0 to 100000. The group box, not the control
        /// itself, raises the VisibleChanged event handled by ucLandTypeSettlements_VisibleChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton1 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton2 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.Misc.ValidationGroup validationGroup1 = new Infragistics.Win.Misc.ValidationGroup("vgCropland");
            this.uddDataList = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.gbxLandTypeData = new System.Windows.Forms.GroupBox();
            this.uneCarbonFraction = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblCarbonFraction = new System.Windows.Forms.Label();
            this.uneBiomassStocks = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblBiomassStock = new System.Windows.Forms.Label();
            this.uneAnnualEF = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneBiomassCGrowth = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneBiomassCLoss = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneReferenceCarbonStock = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblReferenceCarbonStock = new System.Windows.Forms.Label();
            this.lblLandUse = new System.Windows.Forms.Label();
            this.uneInput = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneTillage = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblManagement = new System.Windows.Forms.Label();
            this.lblInput = new System.Windows.Forms.Label();
            this.lblAnnualEmissionFactor = new System.Windows.Forms.Label();
            this.lblBiomassCLoss = new System.Windows.Forms.Label();
            this.lblBiomassCarbonGrowth = new System.Windows.Forms.Label();
            this.uneLandUse = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblRelativeStockChangeFactor = new System.Windows.Forms.Label();
            this.uvCropland = new Infragistics.Win.Misc.UltraValidator(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.uddDataList)).BeginInit();
            this.gbxLandTypeData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneCarbonFraction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassStocks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneAnnualEF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassCGrowth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassCLoss)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneReferenceCarbonStock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneTillage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneLandUse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uvCropland)).BeginInit();
            this.SuspendLayout();
            // 
            // uddDataList
            // 
            this.uddDataList.CausesValidation = false;
            appearance1.BackColor = System.Drawing.Color.White;
            this.uddDataList.DisplayLayout.Appearance = appearance1;
            this.uddDataList.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.uddDataList.DisplayLayout.CaptionAppearance = appearance2;
            this.uddDataList.DisplayLayout.ColumnChooserEnabled = Infragistics.Win.DefaultableBoolean.False;
            this.uddDataList.DisplayLayout.GroupByBox.Hidden = true;
            this.uddDataList.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.uddDataList.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.uddDataList.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.uddDataList.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.uddDataList.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.uddDataList.DisplayLayout.Override.AllowGroupMoving = Infragistics.Win.UltraWinGrid.AllowGroupMoving.NotAllowed;
            this.uddDataList.DisplayLayout.Override.AllowGroupSwapping = Infragistics.Win.UltraWinGrid.AllowGroupSwapping.NotAllowed;
            this.uddDataList.DisplayLayout.Override.AllowMultiCellOperations = Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.None;
            this.uddDataList.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.uddDataList.DisplayLayout.Override.CardAreaAppearance = appearance3;
            this.uddDataList.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.uddDataList.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.uddDataList.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.uddDataList.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.uddDataList.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.uddDataList.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.uddDataList.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.uddDataList.Location = new System.Drawing.Point(3, 13);
            this.uddDataList.Name = "uddDataList";
            this.uddDataList.Size = new System.Drawing.Size(643, 230);
            this.uddDataList.TabIndex = 62;
            this.uddDataList.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChangeOrLostFocus;
            this.uddDataList.Visible = false;
            this.uddDataList.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uddDataList_InitializeLayout);
            this.uddDataList.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.uddDataList_AfterSelectChange);
            // 
            // gbxLandTypeData
            // 
            this.gbxLandTypeData.Controls.Add(this.uneCarbonFraction);
            this.gbxLandTypeData.Controls.Add(this.lblCarbonFraction);
            this.gbxLandTypeData.Controls.Add(this.uneBiomassStocks);
            this.gbxLandTypeData.Controls.Add(this.lblBiomassStock);
            this.gbxLandTypeData.Controls.Add(this.uneAnnualEF);
            this.gbxLandTypeData.Controls.Add(this.uneBiomassCGrowth);
            this.gbxLandTypeData.Controls.Add(this.uneBiomassCLoss);
            this.gbxLandTypeData.Controls.Add(this.uneReferenceCarbonStock);
            this.gbxLandTypeData.Controls.Add(this.lblReferenceCarbonStock);
            this.gbxLandTypeData.Controls.Add(this.lblLandUse);
            this.gbxLandTypeData.Controls.Add(this.uneInput);
            this.gbxLandTypeData.Controls.Add(this.uneTillage);
            this.gbxLandTypeData.Controls.Add(this.lblManagement);
            this.gbxLandTypeData.Controls.Add(this.lblInput);
            this.gbxLandTypeData.Controls.Add(this.lblAnnualEmissionFactor);
            this.gbxLandTypeData.Controls.Add(this.lblBiomassCLoss);
            this.gbxLandTypeData.Controls.Add(this.lblBiomassCarbonGrowth);
            this.gbxLandTypeData.Controls.Add(this.uneLandUse);
            this.gbxLandTypeData.Controls.Add(this.lblRelativeStockChangeFactor);
            this.gbxLandTypeData.Controls.Add(this.uddDataList);
            this.gbxLandTypeData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxLandTypeData.Location = new System.Drawing.Point(0, 0);
            this.gbxLandTypeData.Name = "gbxLandTypeData";
            this.gbxLandTypeData.Size = new System.Drawing.Size(810, 250);
            this.gbxLandTypeData.TabIndex = 37;
            this.gbxLandTypeData.TabStop = false;
            this.gbxLandTypeData.Text = "Settlement Data";
            this.gbxLandTypeData.VisibleChanged += new System.EventHandler(this.ucLandTypeSettlements_VisibleChanged);
            // 
            // uneCarbonFraction
            // 
            this.uneCarbonFraction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneCarbonFraction.Location = new System.Drawing.Point(691, 81);
            this.uneCarbonFraction.MaskInput = "{double:1.3}";
            this.uneCarbonFraction.MaxValue = 1;
            this.uneCarbonFraction.MinValue = 0;
            this.uneCarbonFraction.Name = "uneCarbonFraction";
            this.uneCarbonFraction.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneCarbonFraction.PromptChar = ' ';
            this.uneCarbonFraction.Size = new System.Drawing.Size(91, 21);
            this.uneCarbonFraction.TabIndex = 102;
            this.uvCropland.GetValidationSettings(this.uneCarbonFraction).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvCropland.GetValidationSettings(this.uneCarbonFraction).IsRequired = true;
            this.uvCropland.GetValidationSettings(this.uneCarbonFraction).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnValidating;
            this.uneCarbonFraction.ValueChanged += new System.EventHandler(this.uneCarbonFraction_ValueChanged);
            // 
            // lblCarbonFraction
            // 
            this.lblCarbonFraction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCarbonFraction.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCarbonFraction.Location = new System.Drawing.Point(326, 85);
            this.lblCarbonFraction.Name = "lblCarbonFraction";
            this.lblCarbonFraction.Size = new System.Drawing.Size(360, 20);
            this.lblCarbonFraction.TabIndex = 101;
            this.lblCarbonFraction.Text = "Carbon fraction of dry matter";
            this.lblCarbonFraction.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneBiomassStocks
            // 
            this.uneBiomassStocks.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneBiomassStocks.Location = new System.Drawing.Point(691, 19);
            this.uneBiomassStocks.MaskInput = "{double:6.3}";
            this.uneBiomassStocks.MaxValue = 100000;
            this.uneBiomassStocks.MinValue = 0;
            this.uneBiomassStocks.Name = "uneBiomassStocks";
            this.uneBiomassStocks.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneBiomassStocks.PromptChar = ' ';
            this.uneBiomassStocks.Size = new System.Drawing.Size(91, 21);
            this.uneBiomassStocks.TabIndex = 90;
            this.uneBiomassStocks.ValueChanged += new System.EventHandler(this.uneBiomassStocks_ValueChanged);
            this.uneBiomassStocks.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneBiomassStocks_BeforeEnterEditMode);
            // 
            // lblBiomassStock
            // 
            this.lblBiomassStock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBiomassStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblBiomassStock.Location = new System.Drawing.Point(326, 23);
            this.lblBiomassStock.Name = "lblBiomassStock";
            this.lblBiomassStock.Size = new System.Drawing.Size(360, 20);
            this.lblBiomassStock.TabIndex = 89;
            this.lblBiomassStock.Text = "Default biomass stocks after the conversion";
            this.lblBiomassStock.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneAnnualEF
            // 
            this.uneAnnualEF.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton1.Control = this.uddDataList;
            dropDownEditorButton1.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneAnnualEF.ButtonsRight.Add(dropDownEditorButton1);
            this.uneAnnualEF.Location = new System.Drawing.Point(691, 111);
            this.uneAnnualEF.MaskInput = "{double:6.3}";
            this.uneAnnualEF.MaxValue = 100000;
            this.uneAnnualEF.MinValue = 0;
            this.uneAnnualEF.Name = "uneAnnualEF";
            this.uneAnnualEF.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneAnnualEF.PromptChar = ' ';
            this.uneAnnualEF.Size = new System.Drawing.Size(91, 21);
            this.uneAnnualEF.TabIndex = 88;
            this.uneAnnualEF.ValueChanged += new System.EventHandler(this.uneAnnualEF_ValueChanged);
            this.uneAnnualEF.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneAnnualEF_BeforeEnterEditMode);
            // 
            // uneBiomassCGrowth
            // 
            this.uneBiomassCGrowth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneBiomassCGrowth.Location = new System.Drawing.Point(465, 193);
            this.uneBiomassCGrowth.MaskInput = "{double:6.3}";
            this.uneBiomassCGrowth.MaxValue = 100000;
            this.uneBiomassCGrowth.MinValue = 0;
            this.uneBiomassCGrowth.Name = "uneBiomassCGrowth";
            this.uneBiomassCGrowth.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneBiomassCGrowth.PromptChar = ' ';
            this.uneBiomassCGrowth.Size = new System.Drawing.Size(91, 21);
            this.uneBiomassCGrowth.TabIndex = 86;
            this.uneBiomassCGrowth.Visible = false;
            this.uneBiomassCGrowth.ValueChanged += new System.EventHandler(this.uneBiomassCGrowth_ValueChanged);
            this.uneBiomassCGrowth.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneBiomassCGrowth_BeforeEnterEditMode);
            // 
            // uneBiomassCLoss
            // 
            this.uneBiomassCLoss.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneBiomassCLoss.Location = new System.Drawing.Point(465, 172);
            this.uneBiomassCLoss.MaskInput = "{double:6.3}";
            this.uneBiomassCLoss.MaxValue = 100000;
            this.uneBiomassCLoss.MinValue = 0;
            this.uneBiomassCLoss.Name = "uneBiomassCLoss";
            this.uneBiomassCLoss.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneBiomassCLoss.PromptChar = ' ';
            this.uneBiomassCLoss.Size = new System.Drawing.Size(91, 21);
            this.uneBiomassCLoss.TabIndex = 85;
            this.uneBiomassCLoss.Visible = false;
            this.uneBiomassCLoss.ValueChanged += new System.EventHandler(this.uneBiomassCLoss_ValueChanged);
            this.uneBiomassCLoss.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneBiomassCLoss_BeforeEnterEditMode);
            // 
            // uneReferenceCarbonStock
            // 
            this.uneReferenceCarbonStock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton2.Control = this.uddDataList;
            dropDownEditorButton2.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneReferenceCarbonStock.ButtonsRight.Add(dropDownEditorButton2);
            this.uneReferenceCarbonStock.Location = new System.Drawing.Point(691, 49);
            this.uneReferenceCarbonStock.MaskInput = "{double:6.3}";
            this.uneReferenceCarbonStock.MaxValue = 100000;
            this.uneReferenceCarbonStock.MinValue = 0;
            this.uneReferenceCarbonStock.Name = "uneReferenceCarbonStock";
            this.uneReferenceCarbonStock.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneReferenceCarbonStock.PromptChar = ' ';
            this.uneReferenceCarbonStock.Size = new System.Drawing.Size(91, 21);
            this.uneReferenceCarbonStock.TabIndex = 84;
            this.uneReferenceCarbonStock.ValueChanged += new System.EventHandler(this.uneReferenceCarbonStock_ValueChanged);
            this.uneReferenceCarbonStock.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneReferenceCarbonStock_BeforeEnterEditMode);
            // 
            // lblReferenceCarbonStock
            // 
            this.lblReferenceCarbonStock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblReferenceCarbonStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblReferenceCarbonStock.Location = new System.Drawing.Point(326, 53);
            this.lblReferenceCarbonStock.Name = "lblReferenceCarbonStock";
            this.lblReferenceCarbonStock.Size = new System.Drawing.Size(360, 20);
            this.lblReferenceCarbonStock.TabIndex = 83;
            this.lblReferenceCarbonStock.Text = "Reference soil organic carbon (SOC) stock";
            this.lblReferenceCarbonStock.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLandUse
            // 
            this.lblLandUse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLandUse.Location = new System.Drawing.Point(18, 54);
            this.lblLandUse.Name = "lblLandUse";
            this.lblLandUse.Size = new System.Drawing.Size(133, 20);
            this.lblLandUse.TabIndex = 82;
            this.lblLandUse.Text = "Land use (FLU)";
            this.lblLandUse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneInput
            // 
            this.uneInput.Location = new System.Drawing.Point(157, 111);
            this.uneInput.MaskInput = "{double:6.3}";
            this.uneInput.MaxValue = 100000;
            this.uneInput.MinValue = 0;
            this.uneInput.Name = "uneInput";
            this.uneInput.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneInput.PromptChar = ' ';
            this.uneInput.Size = new System.Drawing.Size(82, 21);
            this.uneInput.TabIndex = 81;
            this.uvCropland.GetValidationSettings(this.uneInput).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrDBNullOrEmptyString;
            this.uvCropland.GetValidationSettings(this.uneInput).IsRequired = true;
            this.uvCropland.GetValidationSettings(this.uneInput).ValidationGroupKey = "vgCropland";
            this.uvCropland.GetValidationSettings(this.uneInput).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnValidating;
            this.uneInput.ValueChanged += new System.EventHandler(this.uneInput_ValueChanged);
            this.uneInput.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneInput_BeforeEnterEditMode);
            // 
            // uneTillage
            // 
            this.uneTillage.Location = new System.Drawing.Point(157, 81);
            this.uneTillage.MaskInput = "{double:6.3}";
            this.uneTillage.MaxValue = 100000;
            this.uneTillage.MinValue = 0;
            this.uneTillage.Name = "uneTillage";
            this.uneTillage.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneTillage.PromptChar = ' ';
            this.uneTillage.Size = new System.Drawing.Size(82, 21);
            this.uneTillage.TabIndex = 80;
            this.uvCropland.GetValidationSettings(this.uneTillage).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrDBNullOrEmptyString;
            this.uvCropland.GetValidationSettings(this.uneTillage).IsRequired = true;
            this.uvCropland.GetValidationSettings(this.uneTillage).ValidationGroupKey = "vgCropland";
            this.uvCropland.GetValidationSettings(this.uneTillage).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnValidating;
            this.uneTillage.ValueChanged += new System.EventHandler(this.uneTillage_ValueChanged);
            this.uneTillage.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneTillage_BeforeEnterEditMode);
            // 
            // lblManagement
            // 
            this.lblManagement.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblManagement.Location = new System.Drawing.Point(18, 85);
            this.lblManagement.Name = "lblManagement";
            this.lblManagement.Size = new System.Drawing.Size(133, 20);
            this.lblManagement.TabIndex = 79;
            this.lblManagement.Text = "Management (FMG)";
            this.lblManagement.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblInput
            // 
            this.lblInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblInput.Location = new System.Drawing.Point(18, 115);
            this.lblInput.Name = "lblInput";
            this.lblInput.Size = new System.Drawing.Size(133, 20);
            this.lblInput.TabIndex = 78;
            this.lblInput.Text = "Input (FI)";
            this.lblInput.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAnnualEmissionFactor
            // 
            this.lblAnnualEmissionFactor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAnnualEmissionFactor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblAnnualEmissionFactor.Location = new System.Drawing.Point(326, 115);
            this.lblAnnualEmissionFactor.Name = "lblAnnualEmissionFactor";
            this.lblAnnualEmissionFactor.Size = new System.Drawing.Size(360, 20);
            this.lblAnnualEmissionFactor.TabIndex = 74;
            this.lblAnnualEmissionFactor.Text = "Default EF";
            this.lblAnnualEmissionFactor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBiomassCLoss
            // 
            this.lblBiomassCLoss.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBiomassCLoss.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblBiomassCLoss.Location = new System.Drawing.Point(169, 176);
            this.lblBiomassCLoss.Name = "lblBiomassCLoss";
            this.lblBiomassCLoss.Size = new System.Drawing.Size(291, 20);
            this.lblBiomassCLoss.TabIndex = 72;
            this.lblBiomassCLoss.Text = "Default biomass carbon loss (L)";
            this.lblBiomassCLoss.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblBiomassCLoss.Visible = false;
            // 
            // lblBiomassCarbonGrowth
            // 
            this.lblBiomassCarbonGrowth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBiomassCarbonGrowth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblBiomassCarbonGrowth.Location = new System.Drawing.Point(169, 197);
            this.lblBiomassCarbonGrowth.Name = "lblBiomassCarbonGrowth";
            this.lblBiomassCarbonGrowth.Size = new System.Drawing.Size(291, 20);
            this.lblBiomassCarbonGrowth.TabIndex = 70;
            this.lblBiomassCarbonGrowth.Text = "Biomass carbon growth";
            this.lblBiomassCarbonGrowth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblBiomassCarbonGrowth.Visible = false;
            // 
            // uneLandUse
            // 
            this.uneLandUse.Location = new System.Drawing.Point(157, 50);
            this.uneLandUse.MaskInput = "{double:6.3}";
            this.uneLandUse.MaxValue = 100000;
            this.uneLandUse.MinValue = 0;
            this.uneLandUse.Name = "uneLandUse";
            this.uneLandUse.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneLandUse.PromptChar = ' ';
            this.uneLandUse.Size = new System.Drawing.Size(82, 21);
            this.uneLandUse.TabIndex = 69;
            this.uvCropland.GetValidationSettings(this.uneLandUse).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrDBNullOrEmptyString;
            this.uvCropland.GetValidationSettings(this.uneLandUse).IsRequired = true;
            this.uvCropland.GetValidationSettings(this.uneLandUse).ValidationGroupKey = "vgCropland";
            this.uvCropland.GetValidationSettings(this.uneLandUse).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnValidating;
            this.uneLandUse.ValueChanged += new System.EventHandler(this.uneLandUse_ValueChanged);
            this.uneLandUse.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneLandUse_BeforeEnterEditMode);
            // 
            // lblRelativeStockChangeFactor
            // 
            this.lblRelativeStockChangeFactor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblRelativeStockChangeFactor.Location = new System.Drawing.Point(11, 23);
            this.lblRelativeStockChangeFactor.Name = "lblRelativeStockChangeFactor";
            this.lblRelativeStockChangeFactor.Size = new System.Drawing.Size(228, 20);
            this.lblRelativeStockChangeFactor.TabIndex = 68;
            this.lblRelativeStockChangeFactor.Text = "Relative stock change factor";
            this.lblRelativeStockChangeFactor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // uvCropland
            // 
            this.uvCropland.ErrorImagePadding = 3;
            this.uvCropland.ErrorImageSize = new System.Drawing.Size(15, 15);
            validationGroup1.Key = "vgCropland";
            this.uvCropland.ValidationGroups.Add(validationGroup1);
            this.uvCropland.ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnValidating;
            // 
            // ucLandTypeSettlements
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.gbxLandTypeData);
            this.Name = "ucLandTypeSettlements";
            this.Size = new System.Drawing.Size(810, 250);
            ((System.ComponentModel.ISupportInitialize)(this.uddDataList)).EndInit();
            this.gbxLandTypeData.ResumeLayout(false);
            this.gbxLandTypeData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneCarbonFraction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassStocks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneAnnualEF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassCGrowth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassCLoss)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneReferenceCarbonStock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneTillage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneLandUse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uvCropland)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
