/*
 * Edits the other-land parameters of a CustomLandTypeOtherLand in numeric editors and writes each
 * user change straight back to the bound object. Assigning Data loads the editors while initData
 * blocks write-back, subscribes to the common land data's PropertyChanged so changes to
 * management, climate region or soil type re-enable the control, recompute the reference SOC stock
 * or swap the mineral and organic editor groups, and then validates. Several editors share one
 * drop-down grid: entering an editor records it as activeUneControl and rebinds the grid to its
 * default-value list, the grid's layout and row selection are dispatched on that field, and a
 * chosen row's value is copied into the editor. OnActivate builds the lists the grid binds to from
 * the code list managers, so it is expected to run before the grid is used.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;
using PRILANIX.Properties;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using Infragistics.Win;
using ValidationErrorEventArgs = Infragistics.Win.Misc.ValidationErrorEventArgs;

namespace PRILANIX
{
    public partial class ucLandTypeOtherland : UserControl, IUCLandTypeCustom, IBusinessData<CustomLandTypeOtherLand>, IValidator
    {
        #region Constants: 

        /// <summary>
        /// Group keys for mngGroups; MINERAL_SOIL holds the relative stock change factor labels and
        /// editors, ORGANIC_SOIL the emission factor label and editor, as registered in the
        /// constructor.
        /// </summary>
        private const string MINERAL_SOIL = "mineral_soil";
        private const string ORGANIC_SOIL = "organic_soil";

        #endregion

        #region Fields and Properties: 

        /// <summary>
        /// Created once in the constructor and reused, so the same delegate instance can be removed
        /// from one LandTypeCommonData and added to the next in the Data setter and OnDeactivate.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler ehPropertyChanged;
        /// <summary>
        /// Editor whose drop-down currently owns uddDataList; set by the BeforeEnterEditMode
        /// handlers and read by the grid's InitializeLayout and AfterSelectChange to pick the
        /// column layout and the editor that receives the chosen value. Null after OnActivate.
        /// </summary>
        private object activeUneControl;
        private GroupManager<string, System.Windows.Forms.Control> mngGroups;
        /// <summary>
        /// True only while the Data setter loads the editors; dataCondition reads it so the
        /// ValueChanged handlers do not write the loaded values back into Data.
        /// </summary>
        private bool initData { get; set; }

        /// <summary>
        /// Lists the drop-down grid binds to, rebuilt on each OnActivate from the matching code
        /// list managers.
        /// </summary>
        private BindingList<ReferenceCarbonStock> blReferenceCarbonStock { get; set; }
        private BindingList<DefaultValueWithErrorRange> blAnnualEF { get; set; }
        private BindingList<DefaultValueWithErrorRange> blBiomassCStock { get; set; }
        public BindingList<AGBiomass> blAGBiomass { get; set; }
        /// <summary>
        /// Code list sources assigned by the owner; OnActivate calls GetItems on each of the four
        /// without a null check, so all must be set before it runs.
        /// </summary>
        public ICodeListManager<ReferenceCarbonStock, int> MngReferenceCarbonStock { get; set; }
        public ICodeListManager<DefaultValueWithErrorRange, int> MngAnnualEFValue { get; set; }
        public ICodeListManager<DefaultValueWithErrorRange, int> MngBiomassCStock { get; set; }
        public ICodeListManager<AGBiomass, int> MngAGBiomass { get; set; }

        CustomLandTypeOtherLand data;

        /// <summary>
        /// Replaces the bound object: detaches the change handler from the old common data,
        /// attaches it to the new one, then loads or resets the editors. Assigning null, or an
        /// object without LandTypeCommonData, resets the editors to defaults (factors 1, carbon
        /// fraction 0.5, others 0), clears error marks and disables the control.
        /// </summary>
        public CustomLandTypeOtherLand Data
        {
            get { return data; }
            set
            {
                if (data != null && data.LandTypeCommonData != null)
                {
                    data.LandTypeCommonData.PropertyChanged -= ehPropertyChanged;
                }

                data = value;

                if (data != null && data.LandTypeCommonData != null)
                {
                    data.LandTypeCommonData.PropertyChanged += ehPropertyChanged;
                }

                // Set before any editor value is assigned so each ValueChanged handler sees
                // dataCondition false and leaves the new object unchanged; cleared again at the
                // end of the setter.
                initData = true;

                if (data != null && data.LandTypeCommonData != null)
                {
                    updateControls();
                    // Assigns Enabled from Managed and branches on the assigned value: a managed
                    // land type is validated at once, which can show the duplicate-name warning,
                    // while an unmanaged one only has its error marks cleared.
                    if (this.Enabled = data.LandTypeCommonData.Managed)
                    {
                        validateAllControls();
                    }
                    else
                    {
                        uvCropland.ResetErrorAppearance();
                    }
                }
                else
                {
                    resetControls();
                    uvCropland.ResetErrorAppearance();
                    this.Enabled = false;
                }

                initData = false;
            }
        }

        private bool valid = true;
        /// <summary>
        /// Recomputes validity on each read: valid starts true and is set false either by
        /// uvCropland_ValidationError while the validator runs or by the duplicate-name check in
        /// validateAllControls.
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
        /// Translated captions looked up by text id through getText; when a translation fails they
        /// hold the exception message instead.
        /// </summary>
        private string LegendCroplandTypeName
        {
            get { return getText(610); }
        }

        private string LegendDescription
        {
            get { return getText(542); }
        }

        private string LegendAgricultureSystemName
        {
            get { return getText(609); }
        }

        private string LegendFactorTypeName
        {
            get { return getText(606); }
        }

        private string LegendRegionName
        {
            get { return getText(611); }
        }

        private string LegendEcoRegion
        {
            get { return getText(612); }
        }

        private string LegendAGBiomass
        {
            get { return getText(607); }
        }

        private string LegendRange
        {
            get { return getText(613); }
        }

        private string LegendReferences
        {
            get { return getText(614); }
        }

        private string LegendLevel
        {
            get { return getText(615); }
        }

        private string LegendTemperatureRegime
        {
            get { return getText(616); }
        }

        private string LegendMoistureRegime
        {
            get { return getText(617); }
        }

        private string LegendDefault
        {
            get { return getText(618); }
        }

        private string LegendError
        {
            get { return getText(619); }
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

        private string LegendEcoRegionName
        {
            get { return getText(642); }
        }

        private string LegendValue
        {
            get { return getText(347); }
        }

        private string LegendInterval
        {
            get { return getText(633); }
        }

        #endregion

        #region Constructors: 

        public ucLandTypeOtherland()
        {
            // Must run first, since every later step touches the designer-created controls.
            InitializeComponent();

            // Overwrites the designer's fixed label texts with translated ones, keeping the unit
            // or symbol suffix after each.
            setLabelByTheLanguage();

            ehPropertyChanged = new System.ComponentModel.PropertyChangedEventHandler(LandTypeCommonData_PropertyChanged);
            uvCropland.ValidationError += new ValidationErrorHandler(uvCropland_ValidationError);

            // Registers the controls shown for mineral soil; chkMineralSoil_CheckedChanged shows
            // this group and hides the organic group, or the reverse, according to isMineralSoil.
            mngGroups = new GroupManager<string, Control>();
            mngGroups.AddGroup(MINERAL_SOIL, false);
            mngGroups.AddItem2Group(MINERAL_SOIL, lblRelativeStockChangeFactor);
            mngGroups.AddItem2Group(MINERAL_SOIL, lblLandUse);
            mngGroups.AddItem2Group(MINERAL_SOIL, uneLandUse);
            mngGroups.AddItem2Group(MINERAL_SOIL, lblManagement);
            mngGroups.AddItem2Group(MINERAL_SOIL, uneTillage);
            mngGroups.AddItem2Group(MINERAL_SOIL, lblInput);
            mngGroups.AddItem2Group(MINERAL_SOIL, uneInput);
            
            // Only the emission factor label and editor belong to the organic group; the reference
            // SOC, biomass and carbon fraction editors are in neither group, so soil type never
            // hides them.
            mngGroups.AddGroup(ORGANIC_SOIL, false);
            mngGroups.AddItem2Group(ORGANIC_SOIL, lblAnnualEmissionFactor);
            mngGroups.AddItem2Group(ORGANIC_SOIL, uneAnnualEF);

            initData = false;
        }

        #endregion

        #region Language Control

        /// <summary>
        /// Returns the translated text for a numeric id; a TranslationException is turned into its
        /// message so a missing translation shows up as text instead of stopping construction of
        /// the control.
        /// </summary>
        public string getText(int id)
        {
            try
            {
                return Program.Translator.getTextByID(id);
            }
            catch (Spirit.TranslationManager.TranslationException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Same fallback as the id overload, but looks the text up by the control's full path from
        /// getFullPath.
        /// </summary>
        public string getText(Control ctrl)
        {
            try
            {
                return Program.Translator.getTextByCtrlName(ctrl.getFullPath());
            }
            catch (Spirit.TranslationManager.TranslationException ex)
            {
                return ex.Message;
            }
        }

        private void setLabelByTheLanguage()
        {
            gbxLandTypeData.Text = getText(1672);
            lblRelativeStockChangeFactor.Text = getText(608);
            lblLandUse.Text = string.Format("{0} (FLU)", getText(776));
            lblManagement.Text = string.Format("{0} (FMG)", getText(1110));
            lblInput.Text = string.Format("{0} (FI)", getText(778));
            lblAnnualEmissionFactor.Text = string.Format("{0} (t C /ha/yr)", getText(782));
            lblReferenceCarbonStock.Text = string.Format("{0} (t C / ha)", getText(1109));
            lblBiomassCLoss.Text = string.Format("{0} (L) (t C /ha/yr)", getText(759));
            lblBiomassCarbonGrowth.Text = string.Format("{0} (t C /ha/yr)", getText(815));
            lblBiomassStock.Text = string.Format("{0} (t d.m. / ha)", getText(1677));
            lblCarbonFraction.Text = string.Format("{0} (t C/t d.m.)", getText(650));
        }
        #endregion

        #region Table Initialisation Handling
        /// <summary>
        /// Sets display and value members of an UltraCombo and, when a handler is given, subscribes
        /// it to ValueChanged; calling it twice with the same handler subscribes it twice.
        /// </summary>
        private void SetUltraCombo(UltraCombo uCbx, string displayMember, string valueMember, EventHandler eventHandler)
        {
            uCbx.DisplayMember = displayMember;
            uCbx.ValueMember = valueMember;
            if (eventHandler != null)
                uCbx.ValueChanged += eventHandler;
        }
        #endregion

        /// <summary>
        /// Reacts to changes on the bound object's common land data. Setting
        /// uneReferenceCarbonStock.Value here fires its ValueChanged, which stores the recomputed
        /// SOC stock in Data.ReferenceCarbonStock unless a load is in progress.
        /// </summary>
        private void LandTypeCommonData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Managed":
                    this.Enabled = Data.LandTypeCommonData.Managed;
                    break;
                case "ClimateRegion":
                    uneReferenceCarbonStock.Value = Data != null ? Data.LandTypeCommonData.GetSocRefForClimateSoilCombination() : (double?)0d;
                    break;
                case "SoilType":
                    // Soil type first regroups the editors, because hiding a group zeroes its
                    // editors, and then the reference stock is recomputed for the new climate and
                    // soil combination.
                    chkMineralSoil_CheckedChanged(null, null);
                    uneReferenceCarbonStock.Value = Data != null ? Data.LandTypeCommonData.GetSocRefForClimateSoilCombination() : (double?)0d;
                    break;
                default:
                    break;
            }
        }

        #region Event Handling
        #region UNE - beforeEnterEditMode
        /// <summary>
        /// The three relative stock change factor editors only record themselves as the active
        /// editor and do not rebind uddDataList, so the grid keeps whatever source it last had.
        /// </summary>
        private void uneLandUse_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            changeGridDataSource = true;
            activeUneControl = uneLandUse;
            changeGridDataSource = false;
        }

        private void uneTillage_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            changeGridDataSource = true;
            activeUneControl = uneTillage;
            changeGridDataSource = false;
        }

        private void uneInput_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            changeGridDataSource = true;
            activeUneControl = uneInput;
            changeGridDataSource = false;
        }

        /// <summary>
        /// Binds the grid to a default-value list and filters it on ClimateRegionId with the bound
        /// climate region, or -1 when no common data is bound. Binding raises the grid's
        /// InitializeLayout, so callers set activeUneControl before calling this.
        /// </summary>
        private void setDefaultValueBindingListToUne(Object dataSource)
        {
            uddDataList.DataSource = dataSource;
            int climateRegionId = Data != null && Data.LandTypeCommonData != null ? Data.LandTypeCommonData.ClimateRegionId : -1;
            uddDataList.DisplayLayout.Bands[0].ApplyGenericFilter("ClimateRegionId", climateRegionId, true);
        }

        /// <summary>
        /// Reference SOC stock rows are filtered on both climate region and soil type, so the grid
        /// offers only rows for the current combination; each id falls back to -1 when no data is
        /// bound.
        /// </summary>
        private void uneReferenceCarbonStock_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // changeGridDataSource stays true around the rebinding and filtering so any selection
            // change they cause is ignored by uddDataList_AfterSelectChange instead of being
            // copied into the editor.
            changeGridDataSource = true;
            activeUneControl = uneReferenceCarbonStock;
            uddDataList.DataSource = blReferenceCarbonStock;

            int climateRegionId = Data != null && Data.LandTypeCommonData != null ? Data.LandTypeCommonData.ClimateRegionId : -1;
            uddDataList.DisplayLayout.Bands[0].ApplyGenericFilter("ClimateRegionId", climateRegionId, true);

            int soilTypeId = Data != null && Data.LandTypeCommonData != null ? Data.LandTypeCommonData.SoilTypeId : -1;
            uddDataList.DisplayLayout.Bands[0].ApplyGenericFilter("SoilTypeId", soilTypeId, true);
            changeGridDataSource = false;
        }
        /// <summary>
        /// The emission factor and both biomass editors use the ClimateRegionId filter; the two
        /// biomass editors share blBiomassCStock.
        /// </summary>
        private void uneAnnualEF_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            changeGridDataSource = true;
            activeUneControl = uneAnnualEF;
            setDefaultValueBindingListToUne(blAnnualEF);
            changeGridDataSource = false;
        }

        private void uneBiomassCLoss_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            changeGridDataSource = true;
            activeUneControl = uneBiomassCLoss;
            setDefaultValueBindingListToUne(blBiomassCStock);
            changeGridDataSource = false;
        }

        private void uneBiomassCGrowth_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            changeGridDataSource = true;
            activeUneControl = uneBiomassCGrowth;
            setDefaultValueBindingListToUne(blBiomassCStock);
            changeGridDataSource = false;
        }

        /// <summary>
        /// uneBiomassStocks has no drop-down button in the designer, and this handler leaves
        /// activeUneControl and the grid as they were.
        /// </summary>
        private void uneBiomassStocks_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
        #endregion
        #region UDD - InitializeLayout
        /// <summary>
        /// Layout settings shared by the specific layouts below, which call this first; it replaces
        /// the designer's ResizeAllColumns fit style with ExtendLastColumn.
        /// </summary>
        private void commonLayoutInitialization(InitializeLayoutEventArgs e)
        {
            e.Layout.ColumnChooserEnabled = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            e.Layout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
        }

        /// <summary>
        /// Runs when the grid's layout is initialised after its DataSource changes. Every column is
        /// made read-only and single row selection is set, then the column layout is chosen by
        /// activeUneControl; the column keys used there must exist in the bound list type, so
        /// editor and list must match. With no matching editor only the read-only and selection
        /// settings apply.
        /// </summary>
        private void uddDataList_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            if (!(sender is UltraGrid)) return;
            UltraGrid uddDataList = (UltraGrid)sender;
            uddDataList.DisplayLayout.Override.SelectTypeRow = SelectType.Single;
            foreach (UltraGridColumn c in uddDataList.DisplayLayout.Bands[0].Columns)
            {
                c.CellActivation = Activation.NoEdit;
            }

            if (activeUneControl == uneLandUse)
            {
                initializeLayout_RelativeStockChangeFactor(sender, e);
            }
            else if (activeUneControl == uneTillage)
            {
                initializeLayout_RelativeStockChangeFactor(sender, e);
            }
            else if (activeUneControl == uneInput)
            {
                initializeLayout_RelativeStockChangeFactor(sender, e);
            }
            else if (activeUneControl == uneAnnualEF)
            {
                initializeLayout_DefaultValueWithErrorRange(sender, e, "(t C /ha/yr)");
            }
            else if (activeUneControl == uneReferenceCarbonStock)
            {
                initializeLayout_ReferenceCarbonStock(sender, e);
            }
            else if (activeUneControl == uneBiomassCLoss)
            {
                initializeLayout_DefaultValueWithErrorRange(sender, e, "(t C /ha/yr)");
            }
            else if (activeUneControl == uneBiomassCGrowth)
            {
                initializeLayout_DefaultValueWithErrorRange(sender, e, "(t C /ha/yr)");
            }
        }

        /// <summary>
        /// Layout for relative stock change factor rows: hides the key columns and orders Level,
        /// TemperatureRegime, MoistureRegime, IpccDefault and Error from left to right; IpccDefault
        /// is the value AfterSelectChange copies into the editor.
        /// </summary>
        private void initializeLayout_RelativeStockChangeFactor(object sender, InitializeLayoutEventArgs e)
        {
            commonLayoutInitialization(e);

            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["FactorTypeId"].Hidden = true;

            e.Layout.Bands[0].Columns["Level"].SetColumnFormat(Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Level"].Header.Caption = LegendLevel;
            e.Layout.Bands[0].Columns["Level"].Header.VisiblePosition = 0;

            e.Layout.Bands[0].Columns["TemperatureRegime"].SetColumnFormat(Settings.Default.ColumnColorAdditionalInfo, 130, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["TemperatureRegime"].Header.Caption = LegendTemperatureRegime;
            e.Layout.Bands[0].Columns["TemperatureRegime"].Header.VisiblePosition = 1;

            e.Layout.Bands[0].Columns["MoistureRegime"].SetColumnFormat(Settings.Default.ColumnColorAdditionalInfo, 130, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["MoistureRegime"].Header.Caption = LegendMoistureRegime;
            e.Layout.Bands[0].Columns["MoistureRegime"].Header.VisiblePosition = 2;

            e.Layout.Bands[0].Columns["IpccDefault"].SetColumnFormat(HAlign.Center);
            e.Layout.Bands[0].Columns["IpccDefault"].Width = 80;
            e.Layout.Bands[0].Columns["IpccDefault"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["IpccDefault"].Header.Caption = LegendDefault;
            e.Layout.Bands[0].Columns["IpccDefault"].Header.VisiblePosition = 3;

            e.Layout.Bands[0].Columns["Error"].SetColumnFormat(Settings.Default.ColumnColorAdditionalInfo, 100, HAlign.Center, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Error"].Header.Caption = LegendError;
            e.Layout.Bands[0].Columns["Error"].Header.VisiblePosition = 4;

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// Layout for reference SOC stock rows: ClimateRegionId and SoilTypeId are hidden but
        /// remain available to the filters applied in uneReferenceCarbonStock_BeforeEnterEditMode;
        /// Value, the column copied into the editor, comes first with a two-line caption.
        /// </summary>
        private void initializeLayout_ReferenceCarbonStock(object sender, InitializeLayoutEventArgs e)
        {
            commonLayoutInitialization(e);
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["SoilTypeId"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;

            e.Layout.Bands[0].Columns["Value"].SetColumnFormat(HAlign.Center);
            e.Layout.Bands[0].Columns["Value"].Width = 100;
            e.Layout.Bands[0].Columns["Value"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["Value"].Header.Caption = string.Format("{1}{0}(t C / ha)", Environment.NewLine, LegendDefaultValue);
            e.Layout.Bands[0].Columns["Value"].Header.VisiblePosition = 0;

            e.Layout.Bands[0].Columns["Remark"].SetColumnFormat(Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Remark"].Header.Caption = LegendRemark;
            e.Layout.Bands[0].Columns["Remark"].Header.VisiblePosition = 1;
            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// Layout for default-value rows, used for the emission factor and both biomass carbon
        /// editors. With unit "(t C /ha/yr)" the DefaultValue caption becomes the translated
        /// default-value text, a line break, then the unit; a null unit keeps the caption on one
        /// line. ColHeaderLines is 2 so that break is visible.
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

            e.Layout.Bands[0].Columns["ClimateRegionName"].SetColumnFormat(Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["ClimateRegionName"].Header.Caption = getText(796);
            e.Layout.Bands[0].Columns["ClimateRegionName"].Header.VisiblePosition = 0;

            e.Layout.Bands[0].Columns["DefaultValue"].SetColumnFormat(150, HAlign.Center, DefaultableBoolean.True);

            if (unit != null)
            {
                e.Layout.Bands[0].Columns["DefaultValue"].Header.Caption = string.Format("{1}{0}{2}", Environment.NewLine, LegendDefaultValue, unit);
            }
            else
            {
                e.Layout.Bands[0].Columns["DefaultValue"].Header.Caption = LegendDefaultValue;
            }
            e.Layout.Bands[0].Columns["DefaultValue"].Header.VisiblePosition = 1;

            e.Layout.Bands[0].Columns["ErrorRange"].SetColumnFormat(Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Center, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["ErrorRange"].Header.Caption = LegendErrorRange;
            e.Layout.Bands[0].Columns["ErrorRange"].Header.VisiblePosition = 2;

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// Layout for biomass stock rows: eco-region and region names first, then a Value column in
        /// t d.m. / ha with a two-line caption and an Interval column, with all id columns hidden.
        /// </summary>
        private void initializeLayout_BiomassStocks(object sender, InitializeLayoutEventArgs e)
        {
            commonLayoutInitialization(e);
            e.Layout.Bands[0].ColHeaderLines = 2;
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["EcoRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["RegionId"].Hidden = true;

            e.Layout.Bands[0].Columns["EcoRegionName"].SetColumnFormat(Settings.Default.ColumnColorAdditionalInfo, 130, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["EcoRegionName"].Header.Caption = LegendEcoRegionName;
            e.Layout.Bands[0].Columns["EcoRegionName"].Header.VisiblePosition = 0;

            e.Layout.Bands[0].Columns["RegionName"].SetColumnFormat(Settings.Default.ColumnColorAdditionalInfo, 130, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["RegionName"].Header.Caption = LegendRegionName;
            e.Layout.Bands[0].Columns["RegionName"].Header.VisiblePosition = 1;

            e.Layout.Bands[0].Columns["Value"].SetColumnFormat(HAlign.Center);
            e.Layout.Bands[0].Columns["Value"].Width = 80;
            e.Layout.Bands[0].Columns["Value"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["Value"].Header.Caption = string.Format("{1}{0}(t d.m. / ha)", Environment.NewLine, LegendValue);
            e.Layout.Bands[0].Columns["Value"].Header.VisiblePosition = 2;

            e.Layout.Bands[0].Columns["Interval"].SetColumnFormat(Settings.Default.ColumnColorAdditionalInfo, HAlign.Center);
            e.Layout.Bands[0].Columns["Interval"].Width = 80;
            e.Layout.Bands[0].Columns["Interval"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["Interval"].Header.Caption = LegendInterval;
            e.Layout.Bands[0].Columns["Interval"].Header.VisiblePosition = 3;

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }
        #endregion
        #region Updating
        /// <summary>
        /// Soil type id 7 counts as organic and any other id as mineral; with no bound common data
        /// this returns false, so the organic group is the one shown.
        /// </summary>
        private bool isMineralSoil
        {
            get
            {
                if (Data == null || Data.LandTypeCommonData == null) return false;
                return Data.LandTypeCommonData.SoilTypeId != 7;
            }
        }

        /// <summary>
        /// Loads every editor from Data. Regrouping runs first because hiding a group sets its
        /// editors to 0; the loaded values then overwrite those zeros, including in editors that
        /// stay hidden. The fallbacks for a null Data match resetControls.
        /// </summary>
        private void updateControls()
        {
            chkMineralSoil_CheckedChanged(null, null);

            uneLandUse.Value = Data != null ? Data.RelativeStockChangeFactorLandUse : (double?)1d;
            uneTillage.Value = Data != null ? Data.RelativeStockChangeFactorTillage : (double?)1d;
            uneInput.Value = Data != null ? Data.RelativeStockChangeFactorInput : (double?)1d;
            uneAnnualEF.Value = Data != null ? Data.AnnualEmissionFactor : (double?)0d;
            // The reference stock is taken from the climate and soil combination of the common
            // data, not from Data.ReferenceCarbonStock.
            uneReferenceCarbonStock.Value = Data != null ? Data.LandTypeCommonData.GetSocRefForClimateSoilCombination() : (double?)0d;
            uneBiomassCLoss.Value = Data != null ? Data.BiomassCarbonLoss : (double?)0d;
            uneBiomassCGrowth.Value = Data != null ? Data.BiomassCarbonStock : (double?)0d;
            uneBiomassStocks.Value = Data != null ? Data.BiomassStock : (double?)0d;
            // 0.5 lies inside the carbon fraction editor's range of 0 to 1 set in the designer.
            uneCarbonFraction.Value = Data != null ? Data.CarbonFraction : (double?)0.5;
        }

        /// <summary>
        /// Defaults used when nothing usable is bound: factors 1, carbon fraction 0.5, everything
        /// else 0. Called from the Data setter with no usable object, so dataCondition keeps these
        /// values out of any object.
        /// </summary>
        private void resetControls()
        {
            uneLandUse.Value = 1d;
            uneTillage.Value = 1d;
            uneInput.Value = 1d;
            uneAnnualEF.Value = 0d;
            uneReferenceCarbonStock.Value = 0d;
            uneBiomassCLoss.Value = 0d;
            uneBiomassCGrowth.Value = 0d;
            uneBiomassStocks.Value = 0d;
            uneCarbonFraction.Value = 0.5;
        }
        #endregion

        /// <summary>
        /// Gate for writing editor values into Data: false with no bound object and during a load
        /// in the Data setter.
        /// </summary>
        private bool dataCondition
        {
            get { return Data != null && !initData; }
        }

        /// <summary>
        /// Shows or hides every control in a group; hiding also sets each numeric editor in it to
        /// 0. Outside a load that 0 flows through ValueChanged into Data, so switching to soil id 7
        /// stores 0 in the land use, tillage and input factors.
        /// </summary>
        private void SetMineralSoilAssControlVisibility(string groupName, bool visible)
        {
            mngGroups.ExecuteAction(groupName, ctrl =>
            {
                ctrl.Visible = visible;
                if (!visible && ctrl is UltraNumericEditor)
                    ((UltraNumericEditor)ctrl).Value = 0d;
            });
        }

        /// <summary>
        /// Called with null arguments from updateControls, the soil type change and OnActivate;
        /// isMineralSoil decides which of the two groups is visible, and the other is hidden and
        /// zeroed.
        /// </summary>
        private void chkMineralSoil_CheckedChanged(object sender, EventArgs e)
        {
            SetMineralSoilAssControlVisibility(MINERAL_SOIL, isMineralSoil);
            SetMineralSoilAssControlVisibility(ORGANIC_SOIL, !isMineralSoil);
        }

        /// <summary>
        /// Each ValueChanged handler copies its editor into the matching Data property when
        /// dataCondition holds; a null value, such as a cleared editor, leaves Data unchanged.
        /// </summary>
        private void uneLandUse_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && uneLandUse.Value != null)
                Data.RelativeStockChangeFactorLandUse = Convert.ToDouble(uneLandUse.Value);
        }

        private void uneTillage_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && uneTillage.Value != null)
                Data.RelativeStockChangeFactorTillage = Convert.ToDouble(uneTillage.Value);
        }

        private void uneInput_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && uneInput.Value != null)
                Data.RelativeStockChangeFactorInput = Convert.ToDouble(uneInput.Value);
        }

        private void uneAnnualEF_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && uneAnnualEF.Value != null)
                Data.AnnualEmissionFactor = Convert.ToDouble(uneAnnualEF.Value);
        }

        private void uneReferenceCarbonStock_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && uneReferenceCarbonStock.Value != null)
                Data.ReferenceCarbonStock = Convert.ToDouble(uneReferenceCarbonStock.Value);
        }

        private void uneBiomassCLoss_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && uneBiomassCLoss.Value != null)
                Data.BiomassCarbonLoss = Convert.ToDouble(uneBiomassCLoss.Value);
        }

        /// <summary>
        /// uneBiomassCGrowth is stored in Data.BiomassCarbonStock.
        /// </summary>
        private void uneBiomassCGrowth_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && uneBiomassCGrowth.Value != null)
                Data.BiomassCarbonStock = Convert.ToDouble(uneBiomassCGrowth.Value);
        }

        private void uneBiomassStocks_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && uneBiomassStocks.Value != null)
                Data.BiomassStock = Convert.ToDouble(uneBiomassStocks.Value);
        }

        private void uneCarbonFraction_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && uneCarbonFraction.Value != null)
                Data.CarbonFraction = Convert.ToDouble(uneCarbonFraction.Value);
        }

        /// <summary>
        /// True while a BeforeEnterEditMode handler rebinds or filters uddDataList, so selection
        /// changes it causes are not taken as a user's choice.
        /// </summary>
        private bool changeGridDataSource;

        /// <summary>
        /// Copies the chosen row's value into the editor that opened the drop-down and moves focus
        /// back to it; setting Value fires that editor's ValueChanged, which stores the value in
        /// Data. Selection of anything other than a row, a change during rebinding and a missing
        /// active row are ignored.
        /// </summary>
        private void uddDataList_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            if (e.Type != typeof(UltraGridRow) || changeGridDataSource) return;
            if (!(sender is UltraGrid)) return;
            UltraGrid uddDataList = (UltraGrid)sender;
            if (uddDataList.ActiveRow == null) return;

            if (!(sender is UltraGrid)) return;

            if (activeUneControl == uneLandUse)
            {
                // Relative stock change factor rows supply IpccDefault, default-value rows
                // DefaultValue and reference stock rows Value, matching the layouts chosen in
                // uddDataList_InitializeLayout.
                uneLandUse.Value = uddDataList.ActiveRow.Cells["IpccDefault"].Value;
                uneLandUse.Focus();
            }
            else if (activeUneControl == uneTillage)
            {
                uneTillage.Value = uddDataList.ActiveRow.Cells["IpccDefault"].Value;
                uneTillage.Focus();
            }
            else if (activeUneControl == uneInput)
            {
                uneInput.Value = uddDataList.ActiveRow.Cells["IpccDefault"].Value;
                uneInput.Focus();
            }
            else if (activeUneControl == uneAnnualEF)
            {
                uneAnnualEF.Value = uddDataList.ActiveRow.Cells["DefaultValue"].Value;
                uneAnnualEF.Focus();
            }
            else if (activeUneControl == uneReferenceCarbonStock)
            {
                uneReferenceCarbonStock.Value = uddDataList.ActiveRow.Cells["Value"].Value;
                uneReferenceCarbonStock.Focus();
            }
            else if (activeUneControl == uneBiomassCLoss)
            {
                uneBiomassCLoss.Value = uddDataList.ActiveRow.Cells["DefaultValue"].Value;
                uneBiomassCLoss.Focus();
            }
            else if (activeUneControl == uneBiomassCGrowth)
            {
                uneBiomassCGrowth.Value = uddDataList.ActiveRow.Cells["DefaultValue"].Value;
                uneBiomassCGrowth.Focus();
            }
        }
        #endregion

        #region Validate

        /// <summary>
        /// Clears earlier error marks, then validates only uneLandUse and uneCarbonFraction; a
        /// failure raises ValidationError, which clears valid. Because the Data setter calls this
        /// for managed data, loading an object whose name already exists shows the warning box
        /// during the assignment.
        /// </summary>
        private void validateAllControls()
        {
            uvCropland.ResetErrorAppearance();
            uvCropland.Validate(uneLandUse);
            uvCropland.Validate(uneCarbonFraction);

            // A duplicate name shows a warning and marks the control invalid even when every
            // validated editor passes.
            if (Data != null && Data.NameExists())
            {
                MessageBox.Show(getText(1714), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                valid = false;
            }
        }

        /// <summary>
        /// Raised by uvCropland for each failed control; valid stays false until the next read of
        /// Valid resets it to true.
        /// </summary>
        private void uvCropland_ValidationError(object sender, ValidationErrorEventArgs e)
        {
            valid = false;
        }
        #endregion

        #region IUserControls Controls

        /// <summary>
        /// Hiding the control releases the bound object through the Data setter, which detaches the
        /// change handler, resets the editors and disables the control.
        /// </summary>
        private void ucLandTypeOtherland_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
            {
                if (Data != null)
                {
                    Data = null;
                }
            }
        }

        /// <summary>
        /// Prepares the control for use: clears the active editor so a stale one does not drive the
        /// next grid layout, regroups editors for the current data, and rebuilds the drop-down
        /// lists from the managers. The emission factor list is requested from GetItems with the
        /// key "IpccCode" and the value "3.B.2".
        /// </summary>
        public void OnActivate()
        {
            activeUneControl = null;
            chkMineralSoil_CheckedChanged(null, null);
            this.blReferenceCarbonStock = new BindingList<ReferenceCarbonStock>(MngReferenceCarbonStock.GetItems().ToList());
            this.blAnnualEF = new BindingList<DefaultValueWithErrorRange>(MngAnnualEFValue.GetItems("IpccCode", "3.B.2").ToList());
            this.blBiomassCStock = new BindingList<DefaultValueWithErrorRange>(MngBiomassCStock.GetItems().ToList());
            this.blAGBiomass = new BindingList<AGBiomass>(MngAGBiomass.GetItems().ToList());
        }

        /// <summary>
        /// Detaches the change handler without clearing Data, so later changes to the common data
        /// no longer update the editors or the enabled state; assigning Data again reattaches it.
        /// </summary>
        public void OnDeactivate()
        {
            if (Data != null && Data.LandTypeCommonData != null)
            {
                Data.LandTypeCommonData.PropertyChanged -= ehPropertyChanged;
            }
        }
        #endregion
    }
}
