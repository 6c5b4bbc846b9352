/*
 * Binds one grassland land-type record to a panel of numeric editors, a vegetation combo and an
 * improved-grassland checkbox, and writes each edit back into that record. Assigning Data fills
 * the controls while initData is raised, so the ValueChanged handlers don't copy those values
 * back, and then enables and validates the panel according to the record's Managed flag. The
 * lookup lists shown in the single shared dropdown grid are built in OnActivate. Entering an
 * editor marks it as the active one and rebinds and filters that grid, and picking a row copies
 * one of its cells into that editor. Soil type changes on the common data decide which group of
 * controls is visible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Spirit.TranslationManager;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using ValidationErrorEventArgs = Infragistics.Win.Misc.ValidationErrorEventArgs;

namespace PRILANIX
{
    public partial class ucLandTypeGrassland : UserControl, IUCLandTypeCustom, IBusinessData<CustomLandTypeGrassland>, IValidator
    {
        /// <summary>
        /// Keys of the two control groups held by mngGroups. chkMineralSoil_CheckedChanged shows
        /// one group and hides the other, so at most one of them is visible at a time.
        /// </summary>
        const string MINERAL_SOIL = "mineral_soil";
        const string ORGANIC_SOIL = "organic_soil";

        /// <summary>
        /// Kept as one delegate instance so that the Data setter and OnDeactivate remove exactly
        /// the handler that was added to LandTypeCommonData.PropertyChanged.
        /// </summary>
        PropertyChangedEventHandler ehPropertyChanged;

        /// <summary>
        /// The editor whose dropdown grid was opened last. uddDataList_InitializeLayout picks the
        /// column layout from it, and uddDataList_AfterSelectChange picks which editor receives the
        /// chosen row's value. OnActivate clears it to null.
        /// </summary>
        object activeUneControl;
        /// <summary>
        /// Maps each group key to its labels and editors, so SetMineralSoilAssControlVisibility can
        /// change a whole group in one call.
        /// </summary>
        GroupManager<string, Control> mngGroups;

        CustomLandTypeGrassland data;
        /// <summary>
        /// True only while the Data setter fills or resets the controls. dataCondition reads it, so
        /// the ValueChanged handlers leave the record untouched during that time.
        /// </summary>
        bool initData { get; set; }
        /// <summary>
        /// True while a BeforeEnterEditMode handler swaps and filters uddDataList's data source.
        /// While it is set, uddDataList_AfterSelectChange ignores selection events, so a rebind is
        /// not taken as a row the user picked.
        /// </summary>
        bool changeGridDataSource = false;

        /// <summary>
        /// Each list here is a snapshot built in OnActivate, or in setVegetationComboItems for the
        /// vegetation list. The lists are bound to uddDataList or to the combo, and edits to a list
        /// don't reach its manager.
        /// </summary>
        BindingList<VegetationType> blVegetationType { get; set; }
        BindingList<FactorType> blFactorType { get; set; }
        BindingList<ExpansionFactor4Grassland> blExpansionFactor { get; set; }
        BindingList<RelativeStockChangeFactor4Grassland> blRelativeStockChangeFactor { get; set; }
        BindingList<ReferenceCarbonStock> blReferenceCarbonStock { get; set; }
        BindingList<DefaultValueWithErrorRange> blAnnualEF { get; set; }
        BindingList<DefaultValueWithErrorRange> blBiomassStockWoodyBefore { get; set; }
        BindingList<DefaultValueWithErrorRange> blBiomassStockHerbAfter { get; set; }
        BindingList<CarbonFraction> BindingListCarbonFraction { get; set; }

        /// <summary>
        /// OnActivate calls GetItems on these managers directly, and setVegetationComboItems loops
        /// over MngVegetationType. Those managers must therefore be assigned before OnActivate
        /// runs.
        /// </summary>
        public ICodeListManager<VegetationType, int> MngVegetationType { get; set; }
        public ICodeListManager<FactorType, int> MngFactorType { get; set; }
        public ICodeListManager<ExpansionFactor4Grassland, int> MngExpansionFactor { get; set; }
        public ICodeListManager<RelativeStockChangeFactor4Grassland, int> MngRelativeStockChangeFactor { get; set; }
        public ICodeListManager<ReferenceCarbonStock, int> MngReferenceCarbonStock { get; set; }
        public ICodeListManager<DefaultValueWithErrorRange, int> MngAnnualEFValue { get; set; }
        public ICodeListManager<DefaultValueWithErrorRange, int> MngBiomassStock { get; set; }
        public ICodeListManager<CarbonFraction, int> MngCarbonFraction { get; set; }

        public CustomLandTypeGrassland Data
        {
            get { return this.data; }
            // The old handler is detached before the field changes and the new one is attached
            // after it. This way a record that is no longer shown stops driving this panel.
            set
            {
                // remove old event
                if (this.data != null && this.data.LandTypeCommonData != null)
                    this.data.LandTypeCommonData.PropertyChanged -= ehPropertyChanged;

                this.data = value;

                // add event
                if (this.data != null && this.data.LandTypeCommonData != null)
                    this.data.LandTypeCommonData.PropertyChanged += ehPropertyChanged;

                // Raised so that updateControls and resetControls can set every control without
                // the ValueChanged handlers writing those values into the record.
                this.initData = true;
                if (this.data != null && this.data.LandTypeCommonData != null)
                {
                    this.updateControls();
                    // The assignment inside the test sets Enabled from Managed and also tests it.
                    // A managed record is validated at once, while an unmanaged one leaves the
                    // panel disabled with its error marks cleared.
                    if ((this.Enabled = this.data.LandTypeCommonData.Managed))
                        validateAllControls();
                    else
                        this.uvGrassland.ResetErrorAppearance();
                }
                else
                {
                    // data == null or data.LandTypeCommonData == null
                    this.resetControls();
                    // A null record, or one without common data, leaves the panel showing the
                    // reset defaults and disabled.
                    uvGrassland.ResetErrorAppearance();
                    this.Enabled = false;
                }
                // Lowered only after all controls hold their values, so edits made by the user
                // from now on flow into the record.
                this.initData = false;
            }
        }

        private bool valid = true;
        /// <summary>
        /// Sets valid to true and runs validateAllControls. Any ValidationError raised during that
        /// run, or a duplicate name, sets valid back to false. Reading this property can show the
        /// duplicate-name message box.
        /// </summary>
        public bool Valid
        {
            get
            {
                valid = true;
                validateAllControls();
                return valid;
            }
        }


        /// <summary>
        /// The Legend properties give translated captions for labels and grid headers through
        /// getText. If a lookup fails, the caption shows the exception message.
        /// </summary>
        private string LegendVegetationType
        {
            get { return getText(636); }
        }
        private string LegendDescription
        {
            get { return getText(542); }
        }
        private string LegendFactorType
        {
            get { return getText(606); }
        }
        private string LegendRegionName
        {
            get { return getText(611); }
        }
        private string LegendLevel
        {
            get { return getText(615); }
        }
        private string LegendClimateRegime
        {
            get { return getText(637); }
        }
        private string LegendDefault
        {
            get { return getText(618); }
        }
        private string LegendRatio
        {
            get { return getText(634); }
        }
        /// <summary>
        /// A fixed caption, not translated.
        /// </summary>
        private string LegendN
        {
            get { return "N"; }
        }
        private string LegendError
        {
            get { return getText(619); }
        }
        private string LegendMineralSoil
        {
            get { return getText(605); }
        }
        private string LegendImprovedGrassland
        {
            get { return getText(639); }
        }
        private string LegendExpansionFactor
        {
            // Adds a fixed unit suffix after the translated text, so the label reads as the
            // translation followed by "(t d.m.bgb/t d.m.agb)".
            get { return string.Format("{0} (t d.m.bgb/t d.m.agb)", getText(640)); }
        }
        private string LegendRelativeStockChangeFactor
        {
            get { return getText(608); }
        }
        private string LegendDefaultValue
        {
            get { return getText(452); }
        }
        private string LegendErrorRange
        {
            get { return getText(775); }
        }
        private string LegendRemark
        {
            get { return getText(144); }
        }
        private string LegendPartOfTree
        {
            get { return getText(632); }
        }
        private string LegendFraction
        {
            // The format arguments are swapped: {1} is the translated text and {0} is the newline.
            // The caption therefore reads as the text, a line break, and then "(tonne C/tonne
            // d.m.)".
            get { return string.Format("{1}{0}(tonne C/tonne d.m.)", Environment.NewLine, getText(162)); }
        }
        private string LegendInterval
        {
            get { return getText(633); }
        }
        private string LegendReferences
        {
            get { return getText(614); }
        }



        /// <summary>
        /// Any soil type id other than 7 counts as mineral. With no record or no common data the
        /// result is false, so the organic-soil group is shown and the mineral-soil group is
        /// hidden.
        /// </summary>
        private bool isMineralSoil
        {
            get { return (Data == null || Data.LandTypeCommonData == null ? false : Data.LandTypeCommonData.SoilTypeId != 7); }
        }




        /// <summary>
        /// InitializeComponent must run first, because setLabelByTheLanguage and the group setup
        /// refer to controls that it creates.
        /// </summary>
        public ucLandTypeGrassland()
        {
            InitializeComponent();
            setLabelByTheLanguage();


            // The handler delegate is created here, but it is attached only when a record is
            // assigned through Data.
            this.ehPropertyChanged = new PropertyChangedEventHandler(LandTypeCommonData_PropertyChanged);

            uvGrassland.ValidationError += new ValidationErrorHandler(uvCropland_ValidationError);

            // The mineral-soil group holds the relative stock change factor header and the land
            // use, tillage and input rows. The organic-soil group holds only the annual emission
            // factor row.
            this.mngGroups = new GroupManager<string, Control>();
            this.mngGroups.AddGroup(MINERAL_SOIL, false);
            this.mngGroups.AddItem2Group(MINERAL_SOIL, this.lblRelativeStockChangeFactor);
            this.mngGroups.AddItem2Group(MINERAL_SOIL, this.lblLandUse);
            this.mngGroups.AddItem2Group(MINERAL_SOIL, this.uneLandUse);
            this.mngGroups.AddItem2Group(MINERAL_SOIL, this.lblManagement);
            this.mngGroups.AddItem2Group(MINERAL_SOIL, this.uneTillage);
            this.mngGroups.AddItem2Group(MINERAL_SOIL, this.lblInput);
            this.mngGroups.AddItem2Group(MINERAL_SOIL, this.uneInput);

            this.mngGroups.AddGroup(ORGANIC_SOIL, false);
            this.mngGroups.AddItem2Group(ORGANIC_SOIL, this.lblAnnualEmissionFactor);
            this.mngGroups.AddItem2Group(ORGANIC_SOIL, this.uneAnnualEF);

            initData = false;
        }

        /// <summary>
        /// Returns the translation for an id. A TranslationException turns into its message, so a
        /// missing text shows up as a visible string instead of throwing out of the constructor.
        /// </summary>
        public string getText(int id)
        {
            try
            {
                return Program.Translator.getTextByID(id);
            }
            catch (TranslationException te)
            {
                return te.Message;
            }
        }
        /// <summary>
        /// Looks up text by the control's full path from UltraUtilities.getFullPath. It handles a
        /// failed lookup the same way as the id overload.
        /// </summary>
        public string getText(Control ctrl)
        {
            try
            {
                return Program.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
            }
            catch (TranslationException te)
            {
                return te.Message;
            }
        }
        /// <summary>
        /// Replaces the texts set by the designer with translations plus fixed unit or code
        /// suffixes. For example, lblLandUse becomes the translation of id 776 followed by "
        /// (FLU)".
        /// </summary>
        private void setLabelByTheLanguage()
        {
            this.gbxLandTypeData.Text = getText(638);
            this.lblImprovedGrassland.Text = LegendImprovedGrassland;
            this.lblVegetationType.Text = LegendVegetationType;
            this.lblExpansionFactor.Text = LegendExpansionFactor;
            this.lblReferenceCarbonStock.Text = string.Format("{0} (t C / ha)", getText(1109));
            this.lblRelativeStockChangeFactor.Text = getText(608);
            this.lblLandUse.Text = string.Format("{0} (FLU)", getText(776));
            this.lblManagement.Text = string.Format("{0} (FMG)", getText(1110));
            this.lblInput.Text = string.Format("{0} (FI)", getText(778));
            this.lblAnnualEmissionFactor.Text = string.Format("{0} (t C /ha/yr)", getText(793));
            this.lblCarbonFractionHerb.Text = string.Format("{0} (t C/t d.m.)", getText(1678));
            this.lblCarbonFractionWoody.Text = string.Format("{0} (t C/t d.m.)", getText(1679));
            this.lblBiomassStockWoody.Text = string.Format("{0} (t d.m. / ha)", getText(1680));
            this.lblBiomassStockHerb.Text = string.Format("{0} (t d.m. / ha)", getText(792));
            this.lblBiomassStockHerbAfter.Text = string.Format("{0} (t d.m. / ha)", getText(1681));
            this.lblBiomassStockWoodyAfter.Text = string.Format("{0} (t d.m. / ha)", getText(1682));
        }

        /// <summary>
        /// Sets which column the combo displays and which it returns as Value. Every call that
        /// passes a handler adds one more ValueChanged subscription.
        /// </summary>
        private void SetUltraCombo(UltraCombo uCbx, string displayMember, string valueMember, System.EventHandler eventHandler)
        {
            uCbx.DisplayMember = displayMember;
            uCbx.ValueMember = valueMember;
            if (eventHandler != null)
                uCbx.ValueChanged += eventHandler;
        }

        /// <summary>
        /// Reacts to changes on the shared common data. Managed switches the whole panel on or off,
        /// and a change of climate region or soil type recomputes the reference SOC stock.
        /// </summary>
        private void LandTypeCommonData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName) 
            {
                case "Managed":
                    this.Enabled = Data.LandTypeCommonData.Managed;
                    break;
                case "ClimateRegion":
                    // The new value goes through uneReferenceCarbonStock_ValueChanged, so it also
                    // reaches Data.ReferenceCarbonStock when dataCondition holds.
                    this.uneReferenceCarbonStock.Value = Data == null ? 0 : Data.LandTypeCommonData.GetSocRefForClimateSoilCombination();
                    break;
                case "SoilType":
                    // The visibility of the soil groups is updated before the SOC value is
                    // recomputed, because a soil type change can switch between the mineral and
                    // organic groups.
                    chkMineralSoil_CheckedChanged(null, null);
                    this.uneReferenceCarbonStock.Value = Data == null ? 0 : Data.LandTypeCommonData.GetSocRefForClimateSoilCombination();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Runs the action for every control in the named group. It sets each control's visibility,
        /// and when the group is hidden it sets each numeric editor in it to 0.0.
        /// </summary>
        private void SetMineralSoilAssControlVisibility(string groupName, bool visible)
        {
            this.mngGroups.ExecuteAction(groupName, delegate(Control ctrl)
            {
                ctrl.Visible = visible;
                // Zeroing a hidden editor also passes through its ValueChanged handler. For
                // example, switching to soil type 7 outside initialization sets
                // RelativeStockChangeFactorLandUse, Tillage and Input in the record to 0.
                if (!visible && ctrl is UltraNumericEditor) ((UltraNumericEditor)ctrl).Value = 0.0;
            });
        }

        #region grid events
        /// <summary>
        /// Lists expansion factors for the selected vegetation type. With no type selected, the
        /// filter value is -1.
        /// </summary>
        private void uneExpansionFactor_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            this.changeGridDataSource = true;
            // Set before the DataSource assignment, because the grid's InitializeLayout handler
            // picks its column layout from activeUneControl.
            this.activeUneControl = uneExpansionFactor;
            uddDataList.DataSource = this.blExpansionFactor;
            this.uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "VegetationTypeId", this.uCbxVegetationType.Value != null ? ((VegetationType)this.uCbxVegetationType.Value).VegetationTypeId : -1, true);
            this.changeGridDataSource = false;
        }

        /// <summary>
        /// Filters reference SOC stocks on both the record's climate region id and its soil type
        /// id, using -1 for either one when there is no record.
        /// </summary>
        private void uneReferenceCarbonStock_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            this.changeGridDataSource = true;
            this.activeUneControl = uneReferenceCarbonStock;
            this.uddDataList.DataSource = this.blReferenceCarbonStock;
            this.uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            int climateRegionId = (Data != null && Data.LandTypeCommonData != null ? Data.LandTypeCommonData.ClimateRegionId : -1);
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "ClimateRegionId", climateRegionId, true);
            int soilTypeId = (Data != null && Data.LandTypeCommonData != null ? Data.LandTypeCommonData.SoilTypeId : -1);
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "SoilTypeId", soilTypeId, true);
            this.changeGridDataSource = false;
        }

        /// <summary>
        /// Same list as tillage and input, restricted to rows with FactorTypeId 4.
        /// </summary>
        private void uneLandUse_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            this.changeGridDataSource = true;
            this.activeUneControl = uneLandUse;
            uddDataList.DataSource = this.blRelativeStockChangeFactor;
            this.uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "FactorTypeId", 4, true);
            this.changeGridDataSource = false;
        }
        /// <summary>
        /// Restricts the relative stock change factor list to FactorTypeId 5 and to rows whose
        /// Improved flag equals the checkbox state.
        /// </summary>
        private void uneTillage_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            this.changeGridDataSource = true;
            this.activeUneControl = uneTillage;
            uddDataList.DataSource = this.blRelativeStockChangeFactor;
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "FactorTypeId", 5, true);

            //apply "Improved" filter 
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "Improved", this.chkImprovedGrassland.Checked, true);

            // apply climate region filter 
            if (Data != null && Data.LandTypeCommonData.ClimateRegion != null)
            {
                // A row is kept when its ClimateRegime contains the domain of the record's climate
                // region. The next line adds an Or condition, so rows marked "All" are kept as
                // well.
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "ClimateRegime", Data.LandTypeCommonData.ClimateRegion.Domain, FilterComparisionOperator.Contains, true);
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "ClimateRegime", "All", FilterComparisionOperator.Equals, FilterLogicalOperator.Or, false);
            }
            this.changeGridDataSource = false;
        }
        /// <summary>
        /// Same list as land use, restricted to rows with FactorTypeId 6.
        /// </summary>
        private void uneInput_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            this.changeGridDataSource = true;
            this.activeUneControl = uneInput;
            uddDataList.DataSource = this.blRelativeStockChangeFactor;
            this.uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "FactorTypeId", 6, true);
            this.changeGridDataSource = false;
        }

        /// <summary>
        /// Shows blBiomassStockHerbAfter filtered by climate region through
        /// setDefaultValueBindingListToUne, the same list the after-conversion herb editor uses.
        /// </summary>
        private void uneBiomassStockHerb_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            this.changeGridDataSource = true;
            this.activeUneControl = uneBiomassStockHerb;
            setDefaultValueBindingListToUne(this.blBiomassStockHerbAfter);
            this.changeGridDataSource = false; 
        }

        private void uneBiomassStockHerbAfter_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            this.changeGridDataSource = true;
            this.activeUneControl = uneBiomassStockHerbAfter;
            setDefaultValueBindingListToUne(this.blBiomassStockHerbAfter);
            this.changeGridDataSource = false;
        }

        /// <summary>
        /// Shows the annual emission factor list, which OnActivate already limited by IpccCode,
        /// further filtered by climate region.
        /// </summary>
        private void uneAnnualEF_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            this.changeGridDataSource = true;
            this.activeUneControl = uneAnnualEF;
            setDefaultValueBindingListToUne(this.blAnnualEF);
            this.changeGridDataSource = false;
        }

        /// <summary>
        /// Lists carbon fractions for the domain of the record's climate region, or for DomainId -1
        /// when no climate region is known.
        /// </summary>
        private void uneCarbonFractionWoody_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            this.changeGridDataSource = true;
            this.activeUneControl = uneCarbonFractionWoody;
            this.uddDataList.DataSource = this.BindingListCarbonFraction;
            this.uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            if (Data != null && Data.LandTypeCommonData != null && Data.LandTypeCommonData.ClimateRegion != null)
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "DomainId", Data.LandTypeCommonData.ClimateRegion.DomainId, true);
            else
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "DomainId", -1, true);
            this.changeGridDataSource = false;
        }
        #endregion grid events
        /// <summary>
        /// Binds the given list and filters it on ClimateRegionId, using -1 when there is no
        /// record. Unlike most other handlers, it does not clear existing column filters first.
        /// </summary>
        private void setDefaultValueBindingListToUne(object dataSource)
        {
            uddDataList.DataSource = dataSource;
            int climateRegionId = (Data != null && Data.LandTypeCommonData != null ? Data.LandTypeCommonData.ClimateRegionId : -1);
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "ClimateRegionId", climateRegionId, true);
        }

        /// <summary>
        /// Layout settings shared by the combo and by most grid layouts. Each column is auto-sized
        /// over all rows, and the last column fills the remaining width.
        /// </summary>
        private void commonLayoutInitialization(InitializeLayoutEventArgs e)
        {
            e.Layout.ColumnChooserEnabled = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.ViewStyle = ViewStyle.SingleBand;
            e.Layout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
        }

        /// <summary>
        /// Hides the key and id columns, so the drop-down shows only the vegetation type name and
        /// its description, in that order.
        /// </summary>
        private void uVegetationType_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            commonLayoutInitialization(e);
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["VegetationTypeId"].Hidden = true;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["VegetationTypeName"], 150, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["VegetationTypeName"].Header.Caption = LegendVegetationType;
            e.Layout.Bands[0].Columns["VegetationTypeName"].Header.VisiblePosition = 0;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Description"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Description"].Header.Caption = LegendDescription;
            e.Layout.Bands[0].Columns["Description"].Header.VisiblePosition = 1;

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// Makes every column read-only and allows one selected row at a time. It then applies the
        /// column layout that matches the list bound for activeUneControl.
        /// </summary>
        private void uddDataList_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            if (!(sender is UltraGrid)) return;
            // 
            UltraGrid grid = (UltraGrid)sender;
            grid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            foreach (UltraGridColumn column in grid.DisplayLayout.Bands[0].Columns) {
                column.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            }
            //
            if (activeUneControl == uneExpansionFactor)
                initializeLayout_ExpansionFactor4Grassland(sender, e);
            else if (activeUneControl == uneLandUse || activeUneControl == uneTillage || activeUneControl == uneInput)
                initializeLayout_RelativeStockChangeFactor(sender, e);
            else if (activeUneControl == uneAnnualEF)
                this.initializeLayout_DefaultValueWithErrorRange(sender, e, "(t C /ha/yr)");
            else if (activeUneControl == uneReferenceCarbonStock)
                this.initializeLayout_ReferenceCarbonStock(sender, e);
            else if (activeUneControl == uneBiomassStockHerb || activeUneControl == uneBiomassStockHerbAfter )
                this.initializeLayout_DefaultValueWithErrorRange(sender, e, "(t d.m. / ha)");

            // A separate if, so the carbon fraction layout is chosen only by this test and not by
            // the else-if chain above.
            if (activeUneControl == uneCarbonFractionWoody)
                this.initializeLayout_CarbonFraction(sender, e);
        }
        /// <summary>
        /// Shows Ratio, N and Error in that order, with two-line headers so the unit fits under the
        /// Ratio caption.
        /// </summary>
        private void initializeLayout_ExpansionFactor4Grassland(object sender, InitializeLayoutEventArgs e)
        {
            commonLayoutInitialization(e);

            e.Layout.Bands[0].ColHeaderLines = 2;
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["VegetationTypeId"].Hidden = true;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Ratio"], 100, HAlign.Right, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Ratio"].Header.Caption = string.Format("{1}{0}(t d.m.bgb/t d.m.agb)", Environment.NewLine, LegendRatio);
            e.Layout.Bands[0].Columns["Ratio"].Header.VisiblePosition = 0;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["N"], Properties.Settings.Default.ColumnColorAdditionalInfo, 100, HAlign.Right, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["N"].Header.Caption = LegendN;
            e.Layout.Bands[0].Columns["N"].Header.VisiblePosition = 1;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Error"], Properties.Settings.Default.ColumnColorAdditionalInfo, 100, HAlign.Right, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Error"].Header.Caption = LegendError;
            e.Layout.Bands[0].Columns["Error"].Header.VisiblePosition = 2;

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }
        /// <summary>
        /// FactorTypeId and Improved are hidden here, although the tillage filters still work on
        /// them. The visible columns are Level, ClimateRegime, IpccDefault and Error.
        /// </summary>
        private void initializeLayout_RelativeStockChangeFactor(object sender, InitializeLayoutEventArgs e)
        {
            commonLayoutInitialization(e);
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["FactorTypeId"].Hidden = true;
            e.Layout.Bands[0].Columns["Improved"].Hidden = true;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Level"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Level"].Header.Caption = LegendLevel;
            e.Layout.Bands[0].Columns["Level"].Header.VisiblePosition = 0;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["ClimateRegime"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["ClimateRegime"].Header.Caption = LegendClimateRegime;
            e.Layout.Bands[0].Columns["ClimateRegime"].Header.VisiblePosition = 1;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["IpccDefault"], HAlign.Right);
            e.Layout.Bands[0].Columns["IpccDefault"].Width = 80;
            e.Layout.Bands[0].Columns["IpccDefault"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["IpccDefault"].Header.Caption = LegendDefault;
            e.Layout.Bands[0].Columns["IpccDefault"].Header.VisiblePosition = 2;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Error"], Properties.Settings.Default.ColumnColorAdditionalInfo, 100, HAlign.Right, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Error"].Header.Caption = LegendError;
            e.Layout.Bands[0].Columns["Error"].Header.VisiblePosition = 3;

            UltraUtilities.ApplyStyle2Grid(sender, null);

        }
        /// <summary>
        /// Shows SoilTypeName, Value and Remark. The climate region and soil type ids used for
        /// filtering are hidden.
        /// </summary>
        private void initializeLayout_ReferenceCarbonStock(object sender, InitializeLayoutEventArgs e)
        {
            commonLayoutInitialization(e);

            e.Layout.Bands[0].ColHeaderLines = 2;
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["SoilTypeId"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["SoilTypeName"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["SoilTypeName"].Header.Caption = getText(797);
            e.Layout.Bands[0].Columns["SoilTypeName"].Header.VisiblePosition = 0;
            e.Layout.Bands[0].Columns["SoilTypeName"].MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Never;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Value"], 100, HAlign.Right, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Value"].Header.Caption = string.Format("{1}{0}(t C / ha)", Environment.NewLine, LegendDefaultValue);
            e.Layout.Bands[0].Columns["Value"].Header.VisiblePosition = 1;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Remark"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Right, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Remark"].Header.Caption = LegendRemark;
            e.Layout.Bands[0].Columns["Remark"].Header.VisiblePosition = 2;

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }
        /// <summary>
        /// Used by the emission factor and biomass lists. When unit is null, the DefaultValue
        /// header is only the translated caption without a second line.
        /// </summary>
        private void initializeLayout_DefaultValueWithErrorRange(object sender, InitializeLayoutEventArgs e, string unit)
        {
            commonLayoutInitialization(e);

            e.Layout.Bands[0].ColHeaderLines = 2;   
            e.Layout.Bands[0].Columns["Id"].Hidden = true;      
            e.Layout.Bands[0].Columns["IpccCode"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["ClimateRegionName"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["ClimateRegionName"].Header.Caption = getText(796);
            e.Layout.Bands[0].Columns["ClimateRegionName"].Header.VisiblePosition = 1;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["DefaultValue"], 100, HAlign.Right, DefaultableBoolean.True);
            if (unit != null)
                e.Layout.Bands[0].Columns["DefaultValue"].Header.Caption = string.Format("{1}{0}{2}", Environment.NewLine, LegendDefaultValue, unit);
            else
                e.Layout.Bands[0].Columns["DefaultValue"].Header.Caption = LegendDefaultValue;
            e.Layout.Bands[0].Columns["DefaultValue"].Header.VisiblePosition = 2;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["ErrorRange"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Right, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["ErrorRange"].Header.Caption = LegendErrorRange;
            e.Layout.Bands[0].Columns["ErrorRange"].Header.VisiblePosition = 3;

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }
        /// <summary>
        /// Repeats the common layout settings inline and then shows PartOfTree, Fraction, Interval
        /// and Reference.
        /// </summary>
        private void initializeLayout_CarbonFraction(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.ColumnChooserEnabled = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.ViewStyle = ViewStyle.SingleBand;
            e.Layout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;

            e.Layout.Bands[0].ColHeaderLines = 2;
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["DomainId"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["PartOfTree"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["PartOfTree"].Header.Caption = LegendPartOfTree;
            e.Layout.Bands[0].Columns["PartOfTree"].Header.VisiblePosition = 0;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Fraction"], HAlign.Center);
            e.Layout.Bands[0].Columns["Fraction"].Width = 120;
            e.Layout.Bands[0].Columns["Fraction"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["Fraction"].Header.Caption = LegendFraction;
            e.Layout.Bands[0].Columns["Fraction"].Header.VisiblePosition = 1;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Interval"], Properties.Settings.Default.ColumnColorAdditionalInfo, HAlign.Right);
            e.Layout.Bands[0].Columns["Interval"].Header.Caption = LegendInterval;
            e.Layout.Bands[0].Columns["Interval"].Header.VisiblePosition = 2;
            e.Layout.Bands[0].Columns["Interval"].Width = 100;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Reference"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Reference"].Header.Caption = LegendReferences;
            e.Layout.Bands[0].Columns["Reference"].Header.VisiblePosition = 3;

            UltraUtilities.ApplyStyle2Grid(sender, null);

        }

        /// <summary>
        /// Fills every control from the record. When there is no record, the land use, tillage and
        /// input factors show 1.0 and the carbon fractions show 0.47 and 0.50.
        /// </summary>
        private void updateControls()
        {
            chkImprovedGrassland.Checked = Data != null ? Data.ImprovedGrassland : false;
            uCbxVegetationType.Value = Data != null ? Data.VegetationType : null;
            // Runs before the numeric values are set. It may zero the editors of the hidden group,
            // and the assignments below then overwrite those zeros with the record's values.
            chkMineralSoil_CheckedChanged(null, null); 
            uneExpansionFactor.Value = Data != null ? Data.ExpansionFactor : 0.0;
            uneLandUse.Value = Data != null ? (object)Data.RelativeStockChangeFactorLandUse : 1.0;
            uneTillage.Value = Data != null ? (object)Data.RelativeStockChangeFactorTillage : 1.0;
            uneInput.Value = Data != null ? (object)Data.RelativeStockChangeFactorInput : 1.0;
            uneAnnualEF.Value = Data != null ? Data.AnnualEmissionFactor : 0.0;
            uneReferenceCarbonStock.Value = Data != null ? Data.LandTypeCommonData.GetSocRefForClimateSoilCombination() : 0.0;
            uneBiomassStockHerb.Value = Data != null ? Data.BiomassStockHerb : 0.0;
            uneCarbonFractionHerb.Value = Data != null ? Data.CarbonFractionHerb : 0.47;
            uneCarbonFractionWoody.Value = Data != null ? Data.CarbonFractionWoody : 0.50;
            uneBiomassStockWoody.Value = Data != null ? Data.BiomassStockWoody : 0.0;
            uneBiomassStockHerbAfter.Value = Data != null ? Data.BiomassStockHerbAfter : 0.0;
            uneBiomassStockWoodyAfter.Value = Data != null ? Data.BiomassStockWoodyAfter : 0.0;
        }
        /// <summary>
        /// Uses the same defaults as updateControls does for a missing record.
        /// </summary>
        private void resetControls()
        {
            chkImprovedGrassland.Checked = false;
            uCbxVegetationType.Value = null;
            uneExpansionFactor.Value = 0.0;
            uneLandUse.Value = 1.0;
            uneTillage.Value = 1.0;
            uneInput.Value = 1.0;
            uneAnnualEF.Value = 0.0;
            uneReferenceCarbonStock.Value = 0.0;
            uneBiomassStockHerb.Value = 0.0;
            uneCarbonFractionHerb.Value = 0.47;
            uneCarbonFractionWoody.Value = 0.50;
            uneBiomassStockWoody.Value = 0.0;
            uneBiomassStockHerbAfter.Value = 0.0;
            uneBiomassStockWoodyAfter.Value = 0.0;
        }

        /// <summary>
        /// The ValueChanged handlers write into the record only when there is one and the Data
        /// setter is not currently filling the controls.
        /// </summary>
        private bool dataCondition
        {
            get { return this.Data != null && !this.initData; }
        }

        /// <summary>
        /// Stores the flag in the record. The input factor row is enabled only while the checkbox
        /// is checked.
        /// </summary>
        private void chkImprovedGrassland_CheckedChanged(object sender, EventArgs e)
        {
            if (dataCondition)
                Data.ImprovedGrassland = chkImprovedGrassland.Checked;

            this.lblInput.Enabled = this.uneInput.Enabled = chkImprovedGrassland.Checked;
            // Unchecking outside initialization sets uneInput to 0.0, and its handler then stores
            // 0 as RelativeStockChangeFactorInput in the record.
            if (chkImprovedGrassland.Checked == false) this.uneInput.Value = 0.0;
        }
        private void SetMineralSoilAssControlVisibility(bool visible)
        {
            lblImprovedGrassland.Visible = visible;
            chkImprovedGrassland.Visible = visible;
        }
        /// <summary>
        /// Shows the soil group that matches isMineralSoil. Mineral soil restores the checkbox from
        /// the record and validates all controls. Organic soil unchecks it and validates only the
        /// vegetation combo.
        /// </summary>
        private void chkMineralSoil_CheckedChanged(object sender, EventArgs e)
        {
            SetMineralSoilAssControlVisibility(MINERAL_SOIL, isMineralSoil);
            SetMineralSoilAssControlVisibility(ORGANIC_SOIL, !isMineralSoil);
            if (isMineralSoil)
            {
                chkImprovedGrassland.Checked = Data != null ? Data.ImprovedGrassland : false;
                validateAllControls();
            }
            else
            {
                chkImprovedGrassland.Checked = false;
                uvGrassland.ResetErrorAppearance();
                uvGrassland.Validate(uCbxVegetationType);
            }
        }
        /// <summary>
        /// The combo's value column is Instance, so Value is cast with as and becomes null for
        /// anything that is not a VegetationType.
        /// </summary>
        private void uCbxVegetationType_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition)
                Data.VegetationType = this.uCbxVegetationType.Value as VegetationType;
        }
        private void uneExpansionFactor_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && this.uneExpansionFactor.Value != null)
                Data.ExpansionFactor = Convert.ToDouble(this.uneExpansionFactor.Value);
        }
        private void uneLandUse_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && this.uneLandUse.Value != null)
                Data.RelativeStockChangeFactorLandUse = Convert.ToDouble(this.uneLandUse.Value);
        }
        private void uneTillage_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && this.uneTillage.Value != null)
                Data.RelativeStockChangeFactorTillage = Convert.ToDouble(this.uneTillage.Value);
        }
        private void uneInput_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && this.uneInput.Value != null)
                Data.RelativeStockChangeFactorInput = Convert.ToDouble(this.uneInput.Value);
        }
        private void uneAnnualEF_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && this.uneAnnualEF.Value != null)
                Data.AnnualEmissionFactor = Convert.ToDouble(this.uneAnnualEF.Value);
        }
        private void uneReferenceCarbonStock_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && this.uneReferenceCarbonStock.Value != null)
                Data.ReferenceCarbonStock = Convert.ToDouble(this.uneReferenceCarbonStock.Value);
        }
        private void uneBiomassStockWoodyBefore_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && this.uneBiomassStockWoody.Value != null)
                Data.BiomassStockWoody = Convert.ToDouble(this.uneBiomassStockWoody.Value);
        }
        private void uneBiomassStockWoodyAfter_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && this.uneBiomassStockWoodyAfter.Value != null)
                Data.BiomassStockWoodyAfter = Convert.ToDouble(this.uneBiomassStockWoodyAfter.Value);
        }
        private void uneBiomassStockHerb_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && this.uneBiomassStockHerb.Value != null)
                Data.BiomassStockHerb = Convert.ToDouble(this.uneBiomassStockHerb.Value);
        }
        private void uneBiomassStockHerbAfter_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && this.uneBiomassStockHerbAfter.Value != null)
                Data.BiomassStockHerbAfter = Convert.ToDouble(this.uneBiomassStockHerbAfter.Value);
        }
        private void uneCarbonFractionHerb_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && this.uneCarbonFractionHerb.Value != null)
                Data.CarbonFractionHerb = Convert.ToDouble(this.uneCarbonFractionHerb.Value);
        }
        private void uneCarbonFractionWoody_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && this.uneCarbonFractionWoody.Value != null)
                Data.CarbonFractionWoody = Convert.ToDouble(this.uneCarbonFractionWoody.Value);
        }

        /// <summary>
        /// Copies the picked row's value into whichever editor opened the grid, using the Ratio,
        /// IpccDefault, DefaultValue, Value or Fraction column depending on the list, and then
        /// returns focus to that editor.
        /// </summary>
        private void uddDataList_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            // Preventing infinite loop
            if (e.Type != typeof(Infragistics.Win.UltraWinGrid.UltraGridRow) || this.changeGridDataSource) { return; }
            else if (!(sender is UltraGrid)) return;

            // Prevent NullReferenceException
            if (((UltraGrid)sender).ActiveRow == null) return;
            // Check if the sender is an UltraGrid
            if (!(sender is Infragistics.Win.UltraWinGrid.UltraGrid)) return;

            if (activeUneControl == uneLandUse)
            {
                uneLandUse.Value = ((UltraGrid)sender).ActiveRow.Cells["IpccDefault"].Value;
                uneLandUse.Focus();
            }
            else if (activeUneControl == uneTillage)
            {
                uneTillage.Value = ((UltraGrid)sender).ActiveRow.Cells["IpccDefault"].Value;
                uneTillage.Focus();
            }
            else if (activeUneControl == uneInput)
            {
                uneInput.Value = ((UltraGrid)sender).ActiveRow.Cells["IpccDefault"].Value;
                uneInput.Focus();
            }
            else if (activeUneControl == uneExpansionFactor)
            {
                uneExpansionFactor.Value = ((UltraGrid)sender).ActiveRow.Cells["Ratio"].Value;
                uneExpansionFactor.Focus();
            }
            else if (activeUneControl == uneAnnualEF)
            {
                uneAnnualEF.Value = ((UltraGrid)sender).ActiveRow.Cells["DefaultValue"].Value;
                uneAnnualEF.Focus();
            }
            else if (activeUneControl == uneReferenceCarbonStock)
            {
                uneReferenceCarbonStock.Value = ((UltraGrid)sender).ActiveRow.Cells["Value"].Value;
                uneReferenceCarbonStock.Focus();
            }
            else if (activeUneControl == uneBiomassStockHerb)
            {
                uneBiomassStockHerb.Value = ((UltraGrid)sender).ActiveRow.Cells["DefaultValue"].Value;
                uneBiomassStockHerb.Focus();
            }
            else if (activeUneControl == uneBiomassStockHerbAfter)
            {
                uneBiomassStockHerbAfter.Value = ((UltraGrid)sender).ActiveRow.Cells["DefaultValue"].Value;
                uneBiomassStockHerbAfter.Focus();
            }

            // A separate test, the same way as in uddDataList_InitializeLayout.
            if (activeUneControl == uneCarbonFractionWoody)
            {
                uneCarbonFractionWoody.Value = ((UltraGrid)sender).ActiveRow.Cells["Fraction"].Value;
                uneCarbonFractionWoody.Focus();
            }

            // Clearing the selection means that picking the same row again later still counts as a
            // selection change.
            uddDataList.ActiveRow.Selected = false;
        }

        /// <summary>
        /// Clears earlier error marks and validates only the vegetation combo and the two carbon
        /// fraction editors. It does not reset valid; only the Valid getter does that.
        /// </summary>
        private void validateAllControls()
        {
            uvGrassland.ResetErrorAppearance();

            uvGrassland.Validate(uCbxVegetationType);
            uvGrassland.Validate(uneCarbonFractionHerb);
            uvGrassland.Validate(uneCarbonFractionWoody);

            // A duplicate name shows a warning box on every call, including the calls made while a
            // record is being loaded.
            if (Data != null && Data.NameExists()) {
                MessageBox.Show(getText(1714), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                valid = false;
            }
        }

        /// <summary>
        /// Raised by uvGrassland for any control that fails validation. This is how a failing
        /// control makes Valid return false.
        /// </summary>
        private void uvCropland_ValidationError(object sender, ValidationErrorEventArgs e)
        {
            valid = false;
        }

        /// <summary>
        /// Hiding the panel while a record is bound runs the Data setter with null. That detaches
        /// the handler, resets the controls and disables the panel.
        /// </summary>
        private void ucLandTypeGrassland_VisibleChanged(object sender, EventArgs e)
        {
            if (!(Visible || Data == null)) Data = null;
        }

        #region IUCLandTypeCustom Members

        /// <summary>
        /// Prepares the panel for use. It clears the active editor, sets up the vegetation combo,
        /// syncs the input row's enabled state and the soil groups, and builds fresh snapshots of
        /// the lookup lists.
        /// </summary>
        public void OnActivate()
        {
            activeUneControl = null;

            this.SetUltraCombo(this.uCbxVegetationType, "VegetationTypeName", "Instance", uCbxVegetationType_ValueChanged);
            setVegetationComboItems();
            this.chkImprovedGrassland_CheckedChanged(this.chkImprovedGrassland, new System.EventArgs());
            this.chkMineralSoil_CheckedChanged(null, null);
            // Each list is copied from the manager's items, so the lists bound to the grid are
            // independent of the manager's own collection.
            this.blExpansionFactor = new BindingList<ExpansionFactor4Grassland>(new List<ExpansionFactor4Grassland>(MngExpansionFactor.GetItems()));
            this.blRelativeStockChangeFactor = new BindingList<RelativeStockChangeFactor4Grassland>(new List<RelativeStockChangeFactor4Grassland>(MngRelativeStockChangeFactor.GetItems()));
            this.blReferenceCarbonStock = new BindingList<ReferenceCarbonStock>(new List<ReferenceCarbonStock>(MngReferenceCarbonStock.GetItems()));
            // Only annual emission factor items whose IpccCode equals "3.B.3" are loaded.
            this.blAnnualEF = new BindingList<DefaultValueWithErrorRange>(new List<DefaultValueWithErrorRange>(MngAnnualEFValue.GetItems("IpccCode", "3.B.3")));
            this.blBiomassStockWoodyBefore = new BindingList<DefaultValueWithErrorRange>(new List<DefaultValueWithErrorRange>(MngBiomassStock.GetItems()));
            // The herb list is built from the same manager as the woody list but as a separate
            // copy.
            this.blBiomassStockHerbAfter = new BindingList<DefaultValueWithErrorRange>(new List<DefaultValueWithErrorRange>(MngBiomassStock.GetItems()));
            this.BindingListCarbonFraction = new BindingList<CarbonFraction>(new List<CarbonFraction>(MngCarbonFraction.GetItems()));
        }

        /// <summary>
        /// Only detaches the handler. The record stays bound to the panel.
        /// </summary>
        public void OnDeactivate()
        {
            // remove old event
            if (Data != null && Data.LandTypeCommonData != null)
                Data.LandTypeCommonData.PropertyChanged -= ehPropertyChanged;
        }
        /// <summary>
        /// With a record, keeps only the vegetation types of its climate region; without one, keeps
        /// every type. Entries that are equal by Equals are added only once.
        /// </summary>
        private void setVegetationComboItems()
        {
            List<VegetationType> lVeg = new List<VegetationType>();
            this.MngVegetationType.LoopAndExecute(delegate(VegetationType vt)
            {
                // first check climate region then unique name
                if (this.Data != null && this.Data.LandTypeCommonData.ClimateRegionId != vt.ClimateRegionId) return;
                if (!lVeg.Contains(vt)) lVeg.Add(vt);
            });
            this.blVegetationType = new BindingList<VegetationType>(lVeg);
            this.uCbxVegetationType.DataSource = this.blVegetationType;
        }
        #endregion

        /// <summary>
        /// Rebuilds the list each time it opens, so it follows climate region changes made since
        /// the last drop-down.
        /// </summary>
        private void uCbxVegetationType_BeforeDropDown(object sender, CancelEventArgs e)
        {
            setVegetationComboItems();
        }

        private void uneCarbonFraction_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            this.changeGridDataSource = true;
            this.activeUneControl = uneCarbonFractionWoody;
            this.uddDataList.DataSource = this.BindingListCarbonFraction;
            this.uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            if (Data != null && Data.LandTypeCommonData != null && Data.LandTypeCommonData.ClimateRegion != null)
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "DomainId", Data.LandTypeCommonData.ClimateRegion.DomainId, true);
            else
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "DomainId", -1, true);
            this.changeGridDataSource = false;
        }
    }
}
