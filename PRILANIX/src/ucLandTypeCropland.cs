/*
 * Edits the cropland part of a custom land type. A WinForms user control shows a
 * CustomLandTypeCropland object in numeric editors, a cropland-type combo, a rice checkbox and
 * perennial/annual radio buttons, and writes each edit back to Data. One hidden grid, uddDataList,
 * is the drop-down of the button on every numeric editor that has one. When such an editor is
 * about to enter edit mode, its handler records it in activeUneControl, loads the matching
 * default-value list into the grid and filters it by region, climate or soil; picking a row copies
 * one cell into that editor. The soil type decides whether the mineral-soil factor editors or the
 * organic-soil emission factor editor is shown, and Valid runs the validator plus a unique-name
 * check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;
using ValidationErrorEventArgs = Infragistics.Win.Misc.ValidationErrorEventArgs;

namespace PRILANIX {
    public partial class ucLandTypeCropland :
        UserControl,
        IUCLandTypeCustom,
        IBusinessData<CustomLandTypeCropland>,
        IValidator {
        /// <summary>
        /// Keys of the two control groups in mngGroups; chkMineralSoil_CheckedChanged always shows
        /// exactly one of them and hides the other.
        /// </summary>
        private const string MINERAL_SOIL = "mineral_soil";
        private const string ORGANIC_SOIL = "organic_soil";
        /// <summary>
        /// True only while the Data setter runs. dataCondition reads it, so the ValueChanged and
        /// CheckedChanged events raised by the setter's own control updates do not write those
        /// values back into Data.
        /// </summary>
        private bool initData {
            get; set;
        }
        /// <summary>
        /// Created once in the constructor and kept, so the Data setter and OnDeactivate remove
        /// from LandTypeCommonData the same handler they added.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler ehPropertyChanged;
        /// <summary>
        /// The numeric editor whose BeforeEnterEditMode handler ran last.
        /// uddDataList_InitializeLayout uses it to pick the column layout, and
        /// uddDataList_AfterSelectChange uses it to pick which editor gets the chosen value.
        /// OnActivate sets it to null, which matches no branch in either method.
        /// </summary>
        private object activeUneControl;
        /// <summary>
        /// Holds two groups: the mineral-soil group (relative stock change label plus land use,
        /// tillage and input labels and editors) and the organic-soil group (annual emission factor
        /// label and editor). SetMineralSoilAssControlVisibility acts on a whole group at once.
        /// </summary>
        private GroupManager<string, Control> mngGroups;
        /// <summary>
        /// Backing field of Data; only the Data setter assigns it.
        /// </summary>
        private CustomLandTypeCropland data;

        #region declaration codeList
        /// <summary>
        /// The binding lists below are rebuilt by OnActivate, each as a new list copied from its
        /// manager's items. The BeforeEnterEditMode handlers then assign them to
        /// uddDataList.DataSource, so they are null until OnActivate has run.
        /// </summary>
        private BindingList<AgriculturalSystem> blAgriculturalSystem {
            get; set;
        }
        private BindingList<CroplandType> blCroplandType {
            get; set;
        }
        private BindingList<FactorType> blFactorType {
            get; set;
        }
        private BindingList<AGBiomass4Cropland> blAGBiomass4Cropland {
            get; set;
        }
        private BindingList<DefaultValueWithErrorRange> blAGBiomassAnnualCrops {
            get; set;
        }
        private BindingList<RelativeStockChangeFactor4Cropland> blRelativeStockChangeFactor {
            get; set;
        }
        private BindingList<ReferenceCarbonStock> blReferenceCarbonStock {
            get; set;
        }
        private BindingList<DefaultValueWithErrorRange> blAnnualEF {
            get; set;
        }
        private BindingList<DefaultValueWithErrorRange> blHarvestCycle {
            get; set;
        }
        private BindingList<DefaultValueWithErrorRange> blBiomassCLoss {
            get; set;
        }
        private BindingList<DefaultValueWithErrorRange> blBiomassAccRate {
            get; set;
        }
        private BindingList<DefaultValueWithErrorRange> blBiomassCStock {
            get; set;
        }
        /// <summary>
        /// Filled by OnActivate from MngCarbonFraction; initializeLayout_CarbonFraction describes
        /// the columns of this row type.
        /// </summary>
        private BindingList<CarbonFraction> BindingListCarbonFraction {
            get; set;
        }
        /// <summary>
        /// Code-list managers assigned from outside the control. OnActivate reads each of them
        /// except MngAgriculturalSystem, so they must be set before OnActivate is called.
        /// </summary>
        public ICodeListManager<AgriculturalSystem, int> MngAgriculturalSystem {
            get; set;
        }
        public ICodeListManager<CroplandType, int> MngCroplandType {
            get; set;
        }
        public ICodeListManager<FactorType, int> MngFactorType {
            get; set;
        }
        public ICodeListManager<AGBiomass4Cropland, int> MngAGBiomass4Cropland {
            get; set;
        }
        public ICodeListManager<DefaultValueWithErrorRange, int> MngAGBiomassAnnualCrops {
            get; set;
        }
        public ICodeListManager<RelativeStockChangeFactor4Cropland, int> MngRelativeStockChangeFactor {
            get; set;
        }
        public ICodeListManager<ReferenceCarbonStock, int> MngReferenceCarbonStock {
            get; set;
        }
        /// <summary>
        /// OnActivate queries this manager by IpccCode with the value "3.B.2" instead of taking all
        /// items, so only those rows reach the annual emission factor drop-down.
        /// </summary>
        public ICodeListManager<DefaultValueWithErrorRange, int> MngAnnualEFValue {
            get; set;
        }
        public ICodeListManager<DefaultValueWithErrorRange, int> MngHarvestCycle {
            get; set;
        }
        public ICodeListManager<DefaultValueWithErrorRange, int> MngBiomassCLoss {
            get; set;
        }
        public ICodeListManager<DefaultValueWithErrorRange, int> MngBiomassAccRate {
            get; set;
        }
        public ICodeListManager<DefaultValueWithErrorRange, int> MngBiomassCStock {
            get; set;
        }
        public ICodeListManager<CarbonFraction, int> MngCarbonFraction {
            get; set;
        }
        #endregion declaration codeList

        /// <summary>
        /// The cropland record being edited. Assigning it moves the common-data subscription to the
        /// new object, refreshes or resets every control and sets Enabled; the control reacts to a
        /// new assignment, not to later changes of the record's own fields.
        /// </summary>
        public CustomLandTypeCropland Data {
            get {
                return data;
            }
            set {
                // Detach from the old common data first, so a record that is no longer shown
                // cannot drive this control through Managed, ClimateRegion or SoilType changes.
                if( data != null
                    && data.LandTypeCommonData != null ) {
                    data.LandTypeCommonData.PropertyChanged -= ehPropertyChanged;
                }
                data = value;
                if( data != null
                    && data.LandTypeCommonData != null ) {
                    data.LandTypeCommonData.PropertyChanged += ehPropertyChanged;
                }

                // Raised before any control is touched, so the event handlers fired by
                // updateControls or resetControls leave Data unchanged until the flag is cleared
                // below.
                initData = true;

                if( data != null
                    && data.LandTypeCommonData != null ) {
                    // updateControls fills every control from the new record before validation, so
                    // the validator sees the record's values, not the previous ones.
                    updateControls();
                    // The assignment inside the condition sets Enabled from the Managed flag and
                    // then branches on that same value: a managed land type is validated at once,
                    // an unmanaged one is disabled and its error marks are cleared.
                    if( this.Enabled = data.LandTypeCommonData.Managed ) {
                        validateAllControls();
                    }
                    else {
                        uvCropland.ResetErrorAppearance();
                    }
                }
                else {
                    // With no record, or one without common data, the controls go back to
                    // defaults, the error marks are cleared and the control is disabled, so
                    // nothing can be typed into an empty form.
                    resetControls();
                    uvCropland.ResetErrorAppearance();
                    this.Enabled = false;
                }

                // From here on, changes made in the controls are written back to Data again.
                initData = false;
            }
        }

        #region getLegendText
        /// <summary>
        /// Picks one of two translated texts depending on whether the perennial crops radio button
        /// is checked.
        /// </summary>
        private string ForestTypeLabel {
            get {
                if( !rbtnPerennialCrops.Checked ) {
                    return getText( 445 );//"Forest type definition"
                }
                else {
                    return getText( 446 );//"Boreal"
                }
            }
        }
        /// <summary>
        /// The Legend properties call getText on every read, so a grid layout built later uses the
        /// translator's current text. A missing translation yields the exception message, as
        /// getText returns it.
        /// </summary>
        private string LegendCroplandTypeName {
            get {
                return getText( 610 );//"Cropland type name"
            }
        }
        private string LegendDescription {
            get {
                return getText( 542 );//"Description"
            }
        }
        private string LegendAgricultureSystemName {
            get {
                return getText( 609 );//"Agricultural system"
            }
        }
        private string LegendFactorTypeName {
            get {
                return getText( 606 );//"Factor type name"
            }
        }
        private string LegendRegionName {
            get {
                return getText( 611 );//"Region"
            }
        }
        private string LegendEcoRegion {
            get {
                return getText( 612 );//"Ecological region"
            }
        }
        /// <summary>
        /// In the format, {1} is the translated name and {0} the line break, so the caption has two
        /// lines, name first and unit second; initializeLayout_Cropland sets ColHeaderLines to 2 to
        /// make room for it.
        /// </summary>
        private string LegendAGBiomass {
            get {
                return string.Format( "{1}{0}(t d.m. / ha)", Environment.NewLine, getText( 607 ) );//"AG biomass (t d.m. / ha)"
            }
        }
        private string LegendRange {
            get {
                return getText( 613 );//"Range"
            }
        }
        private string LegendReferences {
            get {
                return getText( 614 );//"References"
            }
        }
        private string LegendLevel {
            get {
                return getText( 615 );//"Level"
            }
        }
        private string LegendTemperatureRegime {
            get {
                return getText( 616 );//"Temperature regime"
            }
        }
        private string LegendMoistureRegime {
            get {
                return getText( 617 );//"Moisture regime"
            }
        }
        private string LegendDefault {
            get {
                return getText( 618 );//"Default"
            }
        }
        private string LegendError {
            get {
                return getText( 619 );//"Error"
            }
        }
        private string LegendDefaultValue {
            get {
                return getText( 452 );//"Default value"
            }
        }
        private string LegendErrorRange {
            get {
                return getText( 775 );//"Error range"
            }
        }
        private string LegendRemark {
            get {
                return getText( 144 );//"Remark"
            }
        }
        private string LegendRiceEcosystem {
            get {
                return getText( 873 );//"Rice ecosystem"
            }
        }
        private string LegendPartOfTree {
            get {
                return getText( 632 );//"Part of tree"
            }
        }
        /// <summary>
        /// Built the same way as LegendAGBiomass: translated text, then a line break, then the
        /// unit; used by initializeLayout_CarbonFraction, which also sets two header lines.
        /// </summary>
        private string LegendFraction {
            get {
                return string.Format( "{1}{0}(tonne C/tonne d.m.)", Environment.NewLine, getText( 162 ) );//"Default carbon fraction (tonne C/tonne d.m.)"
            }
        }
        private string LegendInterval {
            get {
                return getText( 633 );//"Interval"
            }
        }
        #endregion getLegendText

        /// <summary>
        /// Result flag for one validation pass. Valid sets it to true, and
        /// uvCropland_ValidationError or the duplicate-name check in validateAllControls set it to
        /// false.
        /// </summary>
        private bool valid = true;
        /// <summary>
        /// Each read runs a full validation pass: it resets the flag, validates the controls, and
        /// any validator error or duplicate name turns it false. Reading it can therefore show the
        /// duplicate-name message box and error marks as a side effect.
        /// </summary>
        public bool Valid {
            get {
                valid = true;
                validateAllControls();
                return valid;
            }
        }


        /// <summary>
        /// InitializeComponent must run first, because the label texts, the validator event and the
        /// control groups below all refer to designer-created controls.
        /// </summary>
        public ucLandTypeCropland() {
            this.InitializeComponent();

            this.setLabelByTheLanguage();

            // Only the delegate is created here; it is attached to a record's common data in the
            // Data setter.
            ehPropertyChanged = new System.ComponentModel.PropertyChangedEventHandler( this.LandTypeCommonData_PropertyChanged );

            // The designer sets the validator to programmatic triggering, so this handler fires
            // only during the explicit Validate calls in validateAllControls.
            uvCropland.ValidationError += new ValidationErrorHandler( uvCropland_ValidationError );

            // The mineral-soil group collects every control that only matters for mineral soils;
            // chkMineralSoil_CheckedChanged shows it when isMineralSoil is true.
            mngGroups = new GroupManager<string, Control>();
            mngGroups.AddGroup( MINERAL_SOIL,
                                false );
            mngGroups.AddItem2Group( MINERAL_SOIL,
                                     lblRelativeStockChangeFactor );
            mngGroups.AddItem2Group( MINERAL_SOIL,
                                     lblLandUse );
            mngGroups.AddItem2Group( MINERAL_SOIL,
                                     uneLandUse );
            mngGroups.AddItem2Group( MINERAL_SOIL,
                                     lblTillage );
            mngGroups.AddItem2Group( MINERAL_SOIL,
                                     uneTillage );
            mngGroups.AddItem2Group( MINERAL_SOIL,
                                     lblInput );
            mngGroups.AddItem2Group( MINERAL_SOIL,
                                     uneInput );

            // The organic-soil group holds only the annual emission factor label and editor, shown
            // when isMineralSoil is false.
            mngGroups.AddGroup( ORGANIC_SOIL,
                                false );
            mngGroups.AddItem2Group( ORGANIC_SOIL,
                                     lblAnnualEmissionFactor );
            mngGroups.AddItem2Group( ORGANIC_SOIL,
                                     uneAnnualEF );

            // Starts false, so events fired while a record is being edited write through as soon
            // as Data is assigned.
            initData = false;
        }

        /// <summary>
        /// Looks up a translated text by id. A TranslationException does not reach the caller; its
        /// message is returned and shown in place of the text.
        /// </summary>
        public string getText( int id ) {
            try {
                return Program.Translator.getTextByID( id );
            }
            catch( Spirit.TranslationManager.TranslationException ex ) {
                return ex.Message;
            }
        }

        /// <summary>
        /// Same lookup, keyed by the control's full path from UltraUtilities.getFullPath;
        /// translation failures again come back as the exception message.
        /// </summary>
        public string getText( Control ctrl ) {
            try {
                return Program.Translator.getTextByCtrlName( UltraUtilities.getFullPath( ctrl ) );
            }
            catch( Spirit.TranslationManager.TranslationException ex ) {
                return ex.Message;
            }
        }

        #region IUCLandType Members

        /// <summary>
        /// Replaces the designer's default label texts with translated ones and appends fixed unit
        /// suffixes through string.Format. Example: if text 776 is "Land use", the label reads
        /// "Land use (FLU)". Called from the constructor.
        /// </summary>
        private void setLabelByTheLanguage() {
            this.gbxLandTypeData.Text = getText( 620 );//"Cropland type data"
            rbtnPerennialCrops.Text = getText( 604 );//"Perennial crops"
            rbtnAnnualCrops.Text = getText( 927 );//"Annual crops (incl. N-fixing crops and rice)"
            lblAnnualCropland.Text = getText( 610 );//"Cropland type"
            lblAboveGroundBiomass.Text = string.Format( "{0} (t d.m. / ha)", getText( 607 ) );//"Above-ground biomass (t d.m. / ha)"
            lblRelativeStockChangeFactor.Text = getText( 608 );//"Relative stock change factor"
            lblLandUse.Text = string.Format( "{0} (FLU)", getText( 776 ) );//"Land use (FLU)"
            lblTillage.Text = string.Format( "{0} (FMG)", getText( 777 ) );//"Tillage (FMG)"
            lblInput.Text = string.Format( "{0} (FI)", getText( 778 ) );//"Input (FI)"
            lblAnnualEmissionFactor.Text = getText( 782 );//"Default emission factor for cultivated organic soils"
            lblReferenceCarbonStock.Text = string.Format( "{0} (t C / ha)", getText( 1109 ) ); ;//"Reference soil organic carbon (SOC) stock (t C / ha)"
            lblHarvestCycle.Text = getText( 1643 );//"Harvest/Maturity cycle (yr)"
            lblBiomassCLoss.Text = string.Format( "{0} (L) (t C /ha/yr)", getText( 779 ) );//"Default biomass carbon loss (L) (t C /ha/yr)"
            lblBiomassAccRate.Text = string.Format( "{0} (G) (t C /ha/yr)", getText( 780 ) );//"Default biomass accumulation rate (G) (t C /ha/yr)"
            lblBiomassCarbonStock.Text = string.Format( "{0} (t d.m. / ha)", getText( 781 ) );//"Biomass present on land converted to perennial crop (t d.m. / ha)"
            lblCarbonFraction.Text = string.Format( "{0} (t C/t d.m.)", getText( 650 ) );//"Carbon fraction of dry matter (t C/ t d.m.)"
            // Uses the same legend property as the grid captions, so the rice label and any rice
            // column caption share one text.
            lblRiceEcosystem.Text = this.LegendRiceEcosystem;
        }

        #endregion

        #region SetUltraCombo
        /// <summary>
        /// Sets the display and value member names of an UltraCombo and, when a handler is given,
        /// subscribes it to ValueChanged. A null handler only sets the two members.
        /// </summary>
        private void SetUltraCombo( UltraCombo uCbx,
                                    string displayMember,
                                    string valueMember,
                                    EventHandler eventHandler ) {
            uCbx.DisplayMember = displayMember;
            uCbx.ValueMember = valueMember;
            if( eventHandler != null ) {
                uCbx.ValueChanged += new System.EventHandler( eventHandler );
            }
        }
        #endregion

        #region event Ultra Combo

        /// <summary>
        /// Reacts to the common land type data of the current record. Only three property names
        /// matter; every other change is ignored.
        /// </summary>
        private void LandTypeCommonData_PropertyChanged( object sender,
                                                         System.ComponentModel.PropertyChangedEventArgs e ) {
            switch( e.PropertyName ) {
            case "Managed":
                // Keeps the whole control enabled only while the land type is managed, matching
                // the rule the Data setter applies on assignment.
                this.Enabled = Data.LandTypeCommonData.Managed;
                break;
            case "ClimateRegion":
                // A new climate region changes the reference SOC stock, so it is recomputed from
                // the climate and soil combination. Setting the editor raises
                // uneReferenceCarbonStock_ValueChanged, which stores the value in
                // Data.ReferenceCarbonStock when dataCondition holds.
                uneReferenceCarbonStock.Value = Data != null ? Data.LandTypeCommonData.GetSocRefForClimateSoilCombination() : 0;
                break;
            case "SoilType":
                // A soil type change first switches between the mineral-soil and organic-soil
                // groups (hiding a group zeroes its editors), then recomputes the reference SOC
                // stock, which depends on soil as well as climate.
                chkMineralSoil_CheckedChanged( null, null );
                uneReferenceCarbonStock.Value = Data != null ? Data.LandTypeCommonData.GetSocRefForClimateSoilCombination() : 0;
                break;
            default:
                break;
            }
        }
        #endregion event Ultra Combo

        #region UneControl
        /// <summary>
        /// True while a BeforeEnterEditMode handler swaps or filters the grid's data source;
        /// uddDataList_AfterSelectChange returns at once while it is set, so a selection change
        /// caused by the swap is not copied into an editor.
        /// </summary>
        private bool changeGridDataSource;
        /// <summary>
        /// Prepares the drop-down for the above-ground biomass editor. Perennial crops get the
        /// per-cropland biomass table filtered by the country's region, climate region and cropland
        /// type; annual crops get the annual-crop default values without filters.
        /// </summary>
        private void uneAGBiomass_BeforeEnterEditMode( object sender,
                                                       System.ComponentModel.CancelEventArgs e ) {
            changeGridDataSource = true;

            // Recorded before the data source changes, because uddDataList_InitializeLayout reads
            // activeUneControl to choose columns when the new source is bound.
            activeUneControl = uneAboveGroundBiomass;

            // Filters from the previous editor's list are removed first, so they cannot hide rows
            // of the list loaded next.
            uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();

            // The perennial path also needs Data, because the filters read the country's region
            // and the climate region from the record's common data.
            if( rbtnPerennialCrops.Checked
                && Data != null ) {
                uddDataList.DataSource = blAGBiomass4Cropland;
                // Keeps only rows whose RegionId equals the id of the country's region.
                UltraUtilities.ApplyGenericFilter( uddDataList.DisplayLayout.Bands[0],
                                                   "RegionId",
                                                   Data.LandTypeCommonData.Country.Region.Id,
                                                   true );
                // Data is already known to be non-null here, so the value comes from the common
                // data; -1 skips the climate filter.
                int iClimateRegion4Filtering = Data != null ? Data.LandTypeCommonData.ClimateRegionId : -1;
                if( iClimateRegion4Filtering != -1 ) {
                    UltraUtilities.ApplyGenericFilter( uddDataList.DisplayLayout.Bands[0],
                                                       "EcoRegionId",
                                                       iClimateRegion4Filtering,
                                                       true );
                    // Passed the Or operator, so rows whose EcoRegionId is -1 can match in
                    // addition to rows for the record's climate region.
                    UltraUtilities.ApplyGenericFilter( uddDataList.DisplayLayout.Bands[0],
                                                       "EcoRegionId",
                                                       -1,
                                                       FilterComparisionOperator.Equals,
                                                       FilterLogicalOperator.Or,
                                                       false );
                }

                // The cropland filter applies only when the combo holds a CroplandType object; an
                // empty combo leaves rows of all cropland types visible.
                if( uCbxCroplandType.Value is CroplandType ) {
                    int iCroplandType = ( ( CroplandType )uCbxCroplandType.Value ).Id;
                    // For the type with id 12 no cropland filter is added; every other id keeps
                    // only rows with that CroplandTypeId.
                    if( iCroplandType != 12 ) {
                        UltraUtilities.ApplyGenericFilter( uddDataList.DisplayLayout.Bands[0],
                                                           "CroplandTypeId",
                                                           iCroplandType,
                                                           true );
                    }
                }
            }
            else {
                // Annual crops use a DefaultValueWithErrorRange list, so
                // uddDataList_InitializeLayout applies the default-value layout to it; the climate
                // name column is hidden here.
                uddDataList.DataSource = blAGBiomassAnnualCrops;
                uddDataList.DisplayLayout.Bands[0].Columns["ClimateRegionName"].Hidden = true;
            }

            // Selections in the grid are accepted again from here on.
            changeGridDataSource = false;
        }
        /// <summary>
        /// Prepares the drop-down for the land use factor: the relative stock change factor table,
        /// narrowed to rows with FactorTypeId 1 and, when a climate region is known, to matching
        /// temperature regimes.
        /// </summary>
        private void uneLandUse_BeforeEnterEditMode( object sender,
                                                     System.ComponentModel.CancelEventArgs e ) {
            changeGridDataSource = true;

            activeUneControl = uneLandUse;

            // The land use, tillage and input editors all share this one list and differ only in
            // the FactorTypeId filter applied after it.
            uddDataList.DataSource = blRelativeStockChangeFactor;

            uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            // Filters are cleared after the source is set here, so only the factor type and
            // temperature filters below remain active.
            UltraUtilities.ApplyGenericFilter( uddDataList.DisplayLayout.Bands[0],
                                               "FactorTypeId",
                                               1,
                                               true );

            // Without a record or a climate region, every temperature regime stays in the list.
            if( Data != null
                && Data.LandTypeCommonData.ClimateRegion != null ) {
                // A Contains match on the climate region's Domain text, so a row whose regime text
                // includes that domain is kept.
                UltraUtilities.ApplyGenericFilter( uddDataList.DisplayLayout.Bands[0],
                                                   "TemperatureRegime",
                                                   Data.LandTypeCommonData.ClimateRegion.Domain,
                                                   FilterComparisionOperator.Contains,
                                                   true );
                // Combined with Or, so rows marked "All" are also kept whatever the domain is.
                UltraUtilities.ApplyGenericFilter( uddDataList.DisplayLayout.Bands[0],
                                                   "TemperatureRegime",
                                                   "All",
                                                   FilterComparisionOperator.Equals,
                                                   FilterLogicalOperator.Or,
                                                   false );
            }

            changeGridDataSource = false;
        }
        /// <summary>
        /// Same list as land use, narrowed to FactorTypeId 2; no climate filter is applied for
        /// tillage.
        /// </summary>
        private void uneTillage_BeforeEnterEditMode( object sender,
                                                     System.ComponentModel.CancelEventArgs e ) {
            changeGridDataSource = true;

            activeUneControl = uneTillage;

            uddDataList.DataSource = blRelativeStockChangeFactor;
            uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            UltraUtilities.ApplyGenericFilter( uddDataList.DisplayLayout.Bands[0],
                                               "FactorTypeId",
                                               2,
                                               true );

            changeGridDataSource = false;
        }
        /// <summary>
        /// Same list again, narrowed to FactorTypeId 3, also without a climate filter.
        /// </summary>
        private void uneInput_BeforeEnterEditMode( object sender,
                                                   System.ComponentModel.CancelEventArgs e ) {
            changeGridDataSource = true;

            activeUneControl = uneInput;

            uddDataList.DataSource = blRelativeStockChangeFactor;
            uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            UltraUtilities.ApplyGenericFilter( uddDataList.DisplayLayout.Bands[0],
                                               "FactorTypeId",
                                               3,
                                               true );

            changeGridDataSource = false;
        }

        /// <summary>
        /// Binds one of the DefaultValueWithErrorRange lists to the grid and keeps only rows for
        /// the record's climate region. With no record or no common data, the filter uses -1.
        /// Existing column filters are not cleared here.
        /// </summary>
        private void setDefaultValueBindingListToUne( object dataSource ) {
            this.uddDataList.DataSource = dataSource;
            int iClimateRegion4Filtering = Data != null
                                           && Data.LandTypeCommonData != null
                                           ? Data.LandTypeCommonData.ClimateRegionId
                                           : -1;
            UltraUtilities.ApplyGenericFilter( uddDataList.DisplayLayout.Bands[0],
                                               "ClimateRegionId",
                                               iClimateRegion4Filtering,
                                               true );
        }

        /// <summary>
        /// Prepares the reference SOC stock drop-down, narrowed both to the record's climate region
        /// and to its soil type; each id becomes -1 when there is no record or no common data.
        /// </summary>
        private void uneReferenceCarbonStock_BeforeEnterEditMode( object sender,
                                                                  System.ComponentModel.CancelEventArgs e ) {
            changeGridDataSource = true;

            activeUneControl = uneReferenceCarbonStock;
            uddDataList.DataSource = blReferenceCarbonStock;
            int iClimateRegion4Filtering = Data != null
                                           && Data.LandTypeCommonData != null
                                           ? Data.LandTypeCommonData.ClimateRegionId
                                           : -1;
            UltraUtilities.ApplyGenericFilter( uddDataList.DisplayLayout.Bands[0],
                                               "ClimateRegionId",
                                               iClimateRegion4Filtering,
                                               true );

            int iSoilType = Data != null
                            && Data.LandTypeCommonData != null
                            ? Data.LandTypeCommonData.SoilTypeId
                            : -1;
            UltraUtilities.ApplyGenericFilter( uddDataList.DisplayLayout.Bands[0],
                                               "SoilTypeId",
                                               iSoilType,
                                               true );

            changeGridDataSource = false;
        }
        /// <summary>
        /// Annual emission factor defaults, filtered by climate region in
        /// setDefaultValueBindingListToUne; the list already holds only the rows picked by IpccCode
        /// in OnActivate.
        /// </summary>
        private void uneAnnualEF_BeforeEnterEditMode( object sender,
                                                      System.ComponentModel.CancelEventArgs e ) {
            changeGridDataSource = true;

            activeUneControl = uneAnnualEF;
            setDefaultValueBindingListToUne( blAnnualEF );

            changeGridDataSource = false;
        }
        /// <summary>
        /// Harvest cycle defaults, filtered by climate region; this editor is shown only for
        /// perennial crops.
        /// </summary>
        private void uneHarvestCycle_BeforeEnterEditMode( object sender,
                                                          System.ComponentModel.CancelEventArgs e ) {
            changeGridDataSource = true;

            activeUneControl = uneHarvestCycle;
            setDefaultValueBindingListToUne( blHarvestCycle );

            changeGridDataSource = false;
        }

        /// <summary>
        /// Biomass carbon loss defaults, filtered by climate region; shown only for perennial
        /// crops.
        /// </summary>
        private void uneBiomassCLoss_BeforeEnterEditMode( object sender,
                                                          System.ComponentModel.CancelEventArgs e ) {
            changeGridDataSource = true;

            activeUneControl = uneBiomassCLoss;
            setDefaultValueBindingListToUne( blBiomassCLoss );

            changeGridDataSource = false;
        }

        /// <summary>
        /// Biomass accumulation rate defaults, filtered by climate region; shown only for perennial
        /// crops.
        /// </summary>
        private void uneBiomassAccRate_BeforeEnterEditMode( object sender,
                                                            System.ComponentModel.CancelEventArgs e ) {
            changeGridDataSource = true;

            activeUneControl = uneBiomassAccRate;
            setDefaultValueBindingListToUne( blBiomassAccRate );

            changeGridDataSource = false;
        }
        /// <summary>
        /// Returns at once: no list is bound and activeUneControl keeps the editor that was set
        /// before. The designer creates this editor hidden.
        /// </summary>
        private void uneBiomassCStock_BeforeEnterEditMode( object sender,
                                                           System.ComponentModel.CancelEventArgs e ) {
            return;
        }

        /// <summary>
        /// Returns at once, leaving the grid and activeUneControl as they were; the designer gives
        /// this editor no drop-down button.
        /// </summary>
        private void uneCarbonFraction_BeforeEnterEditMode( object sender,
                                                            System.ComponentModel.CancelEventArgs e ) {
            return;
        }

        #endregion UneControl

        #region Layout
        /// <summary>
        /// Grid settings shared by the layout methods: one band, no column chooser, auto-fixed row
        /// heights and column auto-size over all rows, with the last column stretched to fill the
        /// width.
        /// </summary>
        private void commonLayoutInitialization( InitializeLayoutEventArgs e ) {
            e.Layout.ColumnChooserEnabled = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.ViewStyle = ViewStyle.SingleBand;
            e.Layout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
        }

        /// <summary>
        /// Layout for a FactorType list: technical id columns hidden, the factor type name first
        /// and the description second, then the shared grid style.
        /// </summary>
        private void uCbxFactorType_InitializeLayout( object sender, InitializeLayoutEventArgs e ) {
            commonLayoutInitialization( e );

            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["LandTypeId"].Hidden = true;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["Remark"],
                                            150,
                                            Infragistics.Win.HAlign.Left,
                                            Infragistics.Win.DefaultableBoolean.True );
            e.Layout.Bands[0].Columns["FactorTypeName"].Header.Caption = LegendFactorTypeName;
            e.Layout.Bands[0].Columns["FactorTypeName"].Header.VisiblePosition = 0;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["Description"],
                                            Properties.Settings.Default.ColumnColorAdditionalInfo,
                                            150,
                                            Infragistics.Win.HAlign.Left,
                                            Infragistics.Win.DefaultableBoolean.True );
            e.Layout.Bands[0].Columns["Description"].Header.Caption = LegendDescription;
            e.Layout.Bands[0].Columns["Description"].Header.VisiblePosition = 1;

            UltraUtilities.ApplyStyle2Grid( sender,
                                            null );
        }

        /// <summary>
        /// Layout for the cropland type combo; only the cropland type name stays visible.
        /// </summary>
        private void uCbxCroplandType_InitializeLayout( object sender,
                                                        InitializeLayoutEventArgs e ) {
            commonLayoutInitialization( e );

            // The value member is the row's Instance column, which is why uCbxCroplandType.Value
            // is tested and cast as a CroplandType object elsewhere in this control.
            this.uCbxCroplandType.DisplayMember = "CroplandTypeName";
            this.uCbxCroplandType.ValueMember = "Instance";
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["Description"].Hidden = true;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["CroplandTypeName"],
                                            150,
                                            Infragistics.Win.HAlign.Left,
                                            Infragistics.Win.DefaultableBoolean.True );
            e.Layout.Bands[0].Columns["CroplandTypeName"].Header.Caption = LegendCroplandTypeName;
            e.Layout.Bands[0].Columns["CroplandTypeName"].Header.VisiblePosition = 0;

            UltraUtilities.ApplyStyle2Grid( sender,
                                            null );
        }

        /// <summary>
        /// Raised when uddDataList gets a new data source. All cells are made read-only and
        /// single-row selection is set for every list; the column layout is then chosen from
        /// activeUneControl.
        /// </summary>
        private void uddDataList_InitializeLayout( object sender, InitializeLayoutEventArgs e ) {
            if( !( sender is Infragistics.Win.UltraWinGrid.UltraGrid ) ) {
                return;
            }
            Infragistics.Win.UltraWinGrid.UltraGrid uddList = ( Infragistics.Win.UltraWinGrid.UltraGrid )sender;

            uddList.DisplayLayout.Override.SelectTypeRow = SelectType.Single;

            //turn any editing of cells off
            foreach( Infragistics.Win.UltraWinGrid.UltraGridColumn column in uddList.DisplayLayout.Bands[0].Columns ) {
                column.CellActivation = Activation.NoEdit;
            }

            // The above-ground biomass editor can have either of two lists bound, so the layout is
            // chosen by the type of the data source rather than by the editor alone.
            if( activeUneControl == uneAboveGroundBiomass ) {
                if( uddList.DataSource is BindingList<DefaultValueWithErrorRange> ) {
                    this.initializeLayout_DefaultValueWithErrorRange( sender,
                                                                      e,
                                                                      "(t d.m. / ha)" );
                }
                else if( uddList.DataSource is BindingList<AGBiomass4Cropland> ) {
                    this.initializeLayout_Cropland( sender,
                                                    e );
                }
            }
            else if( activeUneControl == uneLandUse ) {
                this.initializeLayout_RelativeStockChangeFactor( sender,
                                                                 e );
            }
            else if( activeUneControl == uneTillage ) {
                this.initializeLayout_RelativeStockChangeFactor( sender,
                                                                 e );
            }
            else if( activeUneControl == uneInput ) {
                this.initializeLayout_RelativeStockChangeFactor( sender,
                                                                 e );
            }
            else if( activeUneControl == uneAnnualEF ) {
                // The emission factor caption gets no unit, so its header is the plain "Default
                // value" text.
                this.initializeLayout_DefaultValueWithErrorRange( sender,
                                                                  e,
                                                                  null );
            }
            else if( activeUneControl == uneReferenceCarbonStock ) {
                this.initializeLayout_ReferenceCarbonStock( sender,
                                                            e );
            }
            else if( activeUneControl == uneHarvestCycle ) {
                this.initializeLayout_DefaultValueWithErrorRange( sender,
                                                                  e,
                                                                  "(yr)" );
            }
            else if( activeUneControl == uneBiomassCLoss ) {
                this.initializeLayout_DefaultValueWithErrorRange( sender,
                                                                  e,
                                                                  "(t C /ha/yr)" );
            }
            else if( activeUneControl == uneBiomassAccRate ) {
                this.initializeLayout_DefaultValueWithErrorRange( sender,
                                                                  e,
                                                                  "(t C /ha/yr)" );
            }
        }

        /// <summary>
        /// Layout for carbon fraction rows: part of tree, fraction with a two-line unit caption,
        /// interval and reference. It sets the common grid settings itself instead of calling
        /// commonLayoutInitialization.
        /// </summary>
        private void initializeLayout_CarbonFraction( object sender,
                                                      InitializeLayoutEventArgs e ) {
            e.Layout.ColumnChooserEnabled = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.ViewStyle = ViewStyle.SingleBand;
            e.Layout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;

            e.Layout.Bands[0].ColHeaderLines = 2;

            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["DomainId"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["PartOfTree"],
                                            Properties.Settings.Default.ColumnColorAdditionalInfo,
                                            150,
                                            Infragistics.Win.HAlign.Left,
                                            Infragistics.Win.DefaultableBoolean.True );
            e.Layout.Bands[0].Columns["PartOfTree"].Header.Caption = LegendPartOfTree;
            e.Layout.Bands[0].Columns["PartOfTree"].Header.VisiblePosition = 0;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["Fraction"],
                                            Infragistics.Win.HAlign.Right );
            e.Layout.Bands[0].Columns["Fraction"].Width = 120;
            e.Layout.Bands[0].Columns["Fraction"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["Fraction"].Header.Caption = LegendFraction;
            e.Layout.Bands[0].Columns["Fraction"].Header.VisiblePosition = 1;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["Interval"],
                                            Properties.Settings.Default.ColumnColorAdditionalInfo,
                                            Infragistics.Win.HAlign.Center );
            e.Layout.Bands[0].Columns["Interval"].Header.Caption = LegendInterval;
            e.Layout.Bands[0].Columns["Interval"].Header.VisiblePosition = 2;
            e.Layout.Bands[0].Columns["Interval"].Width = 100;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["Reference"],
                                            Properties.Settings.Default.ColumnColorAdditionalInfo,
                                            150,
                                            Infragistics.Win.HAlign.Left,
                                            Infragistics.Win.DefaultableBoolean.True );
            e.Layout.Bands[0].Columns["Reference"].Header.Caption = LegendReferences;
            e.Layout.Bands[0].Columns["Reference"].Header.VisiblePosition = 3;

            UltraUtilities.ApplyStyle2Grid( sender,
                                            null );
        }



        /// <summary>
        /// Layout for the perennial above-ground biomass table. The id columns used by the filters
        /// (RegionId, EcoRegionId, CroplandTypeId) are hidden and the names are shown instead,
        /// followed by biomass value, range, error and reference.
        /// </summary>
        private void initializeLayout_Cropland( object sender, InitializeLayoutEventArgs e ) {
            commonLayoutInitialization( e );

            e.Layout.Bands[0].ColHeaderLines = 2;

            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["RegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["EcoRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["CroplandTypeId"].Hidden = true;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["RegionName"],
                                            Properties.Settings.Default.ColumnColorAdditionalInfo,
                                            150,
                                            Infragistics.Win.HAlign.Left,
                                            Infragistics.Win.DefaultableBoolean.True );
            e.Layout.Bands[0].Columns["RegionName"].Header.Caption = LegendRegionName;
            e.Layout.Bands[0].Columns["RegionName"].Header.VisiblePosition = 0;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["EcoRegionName"],
                                            Properties.Settings.Default.ColumnColorAdditionalInfo,
                                            150,
                                            Infragistics.Win.HAlign.Left,
                                            Infragistics.Win.DefaultableBoolean.True );
            // The climate column is captioned by text id 796, the same caption used for
            // ClimateRegionName in the default-value layout.
            e.Layout.Bands[0].Columns["EcoRegionName"].Header.Caption = getText( 796 );//"Climate"
            e.Layout.Bands[0].Columns["EcoRegionName"].Header.VisiblePosition = 1;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["CroplandType"],
                                            Properties.Settings.Default.ColumnColorAdditionalInfo,
                                            150,
                                            Infragistics.Win.HAlign.Left,
                                            Infragistics.Win.DefaultableBoolean.True );
            e.Layout.Bands[0].Columns["CroplandType"].Header.Caption = LegendCroplandTypeName;
            e.Layout.Bands[0].Columns["CroplandType"].Header.VisiblePosition = 2;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["AGBiomass"],
                                            Infragistics.Win.HAlign.Right );
            e.Layout.Bands[0].Columns["AGBiomass"].Width = 150;
            e.Layout.Bands[0].Columns["AGBiomass"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["AGBiomass"].Header.Caption = LegendAGBiomass;
            e.Layout.Bands[0].Columns["AGBiomass"].Header.VisiblePosition = 3;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["Range"],
                                            Properties.Settings.Default.ColumnColorAdditionalInfo,
                                            Infragistics.Win.HAlign.Center );
            e.Layout.Bands[0].Columns["Range"].Header.Caption = LegendRange;
            e.Layout.Bands[0].Columns["Range"].Header.VisiblePosition = 4;
            e.Layout.Bands[0].Columns["Range"].Width = 100;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["Error"],
                                            Properties.Settings.Default.ColumnColorAdditionalInfo,
                                            Infragistics.Win.HAlign.Center );
            e.Layout.Bands[0].Columns["Error"].Header.Caption = LegendError;
            e.Layout.Bands[0].Columns["Error"].Header.VisiblePosition = 5;
            e.Layout.Bands[0].Columns["Error"].Width = 100;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["Reference"],
                                            Properties.Settings.Default.ColumnColorAdditionalInfo,
                                            Infragistics.Win.HAlign.Left,
                                            Infragistics.Win.DefaultableBoolean.True );
            e.Layout.Bands[0].Columns["Reference"].Header.Caption = LegendReferences;
            e.Layout.Bands[0].Columns["Reference"].Header.VisiblePosition = 6;
            e.Layout.Bands[0].Columns["Reference"].Width = 100;
            UltraUtilities.ApplyStyle2Grid( sender,
                                            null );
        }

        /// <summary>
        /// Layout for relative stock change factors, used by the land use, tillage and input
        /// editors; FactorTypeId is hidden because each editor already filters on it. The
        /// IpccDefault column holds the value copied into the editor when a row is picked.
        /// </summary>
        private void initializeLayout_RelativeStockChangeFactor( object sender,
                                                                 InitializeLayoutEventArgs e ) {
            commonLayoutInitialization( e );

            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["FactorTypeId"].Hidden = true;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["Level"],
                                            Properties.Settings.Default.ColumnColorAdditionalInfo,
                                            150,
                                            Infragistics.Win.HAlign.Left,
                                            Infragistics.Win.DefaultableBoolean.True );
            e.Layout.Bands[0].Columns["Level"].Header.Caption = LegendLevel;
            e.Layout.Bands[0].Columns["Level"].Header.VisiblePosition = 0;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["TemperatureRegime"],
                                            Properties.Settings.Default.ColumnColorAdditionalInfo,
                                            150,
                                            Infragistics.Win.HAlign.Left,
                                            Infragistics.Win.DefaultableBoolean.True );
            e.Layout.Bands[0].Columns["TemperatureRegime"].Header.Caption = LegendTemperatureRegime;
            e.Layout.Bands[0].Columns["TemperatureRegime"].Header.VisiblePosition = 1;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["MoistureRegime"],
                                            Properties.Settings.Default.ColumnColorAdditionalInfo,
                                            150,
                                            Infragistics.Win.HAlign.Left,
                                            Infragistics.Win.DefaultableBoolean.True );
            e.Layout.Bands[0].Columns["MoistureRegime"].Header.Caption = LegendMoistureRegime;
            e.Layout.Bands[0].Columns["MoistureRegime"].Header.VisiblePosition = 2;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["IpccDefault"],
                                            Infragistics.Win.HAlign.Center );
            e.Layout.Bands[0].Columns["IpccDefault"].Width = 80;
            e.Layout.Bands[0].Columns["IpccDefault"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["IpccDefault"].Header.Caption = LegendDefault;
            e.Layout.Bands[0].Columns["IpccDefault"].Header.VisiblePosition = 3;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["Error"],
                                            Properties.Settings.Default.ColumnColorAdditionalInfo,
                                            100,
                                            Infragistics.Win.HAlign.Center,
                                            Infragistics.Win.DefaultableBoolean.True );
            e.Layout.Bands[0].Columns["Error"].Header.Caption = LegendError;
            e.Layout.Bands[0].Columns["Error"].Header.VisiblePosition = 4;

            UltraUtilities.ApplyStyle2Grid( sender,
                                            null );
        }

        /// <summary>
        /// Layout for reference SOC stocks: soil type name, the value with a two-line "t C / ha"
        /// caption, and remark; the id columns used by the filters are hidden.
        /// </summary>
        private void initializeLayout_ReferenceCarbonStock( object sender,
                                                            InitializeLayoutEventArgs e ) {
            commonLayoutInitialization( e );

            e.Layout.Bands[0].ColHeaderLines = 2;

            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["SoilTypeId"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["SoilTypeName"],
                                            Properties.Settings.Default.ColumnColorAdditionalInfo,
                                            150,
                                            Infragistics.Win.HAlign.Left,
                                            Infragistics.Win.DefaultableBoolean.True );
            e.Layout.Bands[0].Columns["SoilTypeName"].Header.Caption = getText( 797 );//"Soil climate"
            e.Layout.Bands[0].Columns["SoilTypeName"].Header.VisiblePosition = 0;
            // Cell merging is turned off for the soil type column, so every row shows its own soil
            // type name.
            e.Layout.Bands[0].Columns["SoilTypeName"].MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Never;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["Value"],
                                            Infragistics.Win.HAlign.Center );
            e.Layout.Bands[0].Columns["Value"].Width = 100;
            e.Layout.Bands[0].Columns["Value"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["Value"].Header.Caption = string.Format( "{1}{0}(t C / ha)", Environment.NewLine, LegendDefaultValue );
            e.Layout.Bands[0].Columns["Value"].Header.VisiblePosition = 1;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["Remark"],
                                            Properties.Settings.Default.ColumnColorAdditionalInfo,
                                            150,
                                            Infragistics.Win.HAlign.Left,
                                            Infragistics.Win.DefaultableBoolean.True );
            e.Layout.Bands[0].Columns["Remark"].Header.Caption = LegendRemark;
            e.Layout.Bands[0].Columns["Remark"].Header.VisiblePosition = 2;

            UltraUtilities.ApplyStyle2Grid( sender,
                                            null );
        }

        /// <summary>
        /// Layout for every DefaultValueWithErrorRange list: climate name, default value and error
        /// range. The unit argument, when given, becomes the second line of the default value
        /// caption.
        /// </summary>
        private void initializeLayout_DefaultValueWithErrorRange( object sender,
                                                                  InitializeLayoutEventArgs e,
                                                                  string unit ) {
            this.commonLayoutInitialization( e );

            e.Layout.Bands[0].ColHeaderLines = 2;

            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["IpccCode"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["ClimateRegionName"],
                                            Properties.Settings.Default.ColumnColorAdditionalInfo,
                                            150,
                                            Infragistics.Win.HAlign.Left,
                                            Infragistics.Win.DefaultableBoolean.True );
            e.Layout.Bands[0].Columns["ClimateRegionName"].Header.Caption = getText( 796 );//"Climate"
            e.Layout.Bands[0].Columns["ClimateRegionName"].Header.VisiblePosition = 0;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["DefaultValue"],
                                            150,
                                            Infragistics.Win.HAlign.Center,
                                            Infragistics.Win.DefaultableBoolean.True );
            // Example: with unit "(yr)" the format gives the translated "Default value", a line
            // break, then "(yr)", which fits the two header lines set above. A null unit leaves a
            // single line.
            if( unit != null ) {
                e.Layout.Bands[0].Columns["DefaultValue"].Header.Caption = string.Format( "{1}{0}{2}", Environment.NewLine, LegendDefaultValue, unit );//"Default value"
            }
            else {
                e.Layout.Bands[0].Columns["DefaultValue"].Header.Caption = LegendDefaultValue;//"Default value"
            }
            e.Layout.Bands[0].Columns["DefaultValue"].Header.VisiblePosition = 1;

            UltraUtilities.SetColumnFormat( e.Layout.Bands[0].Columns["ErrorRange"],
                                            Properties.Settings.Default.ColumnColorAdditionalInfo,
                                            150,
                                            Infragistics.Win.HAlign.Center,
                                            Infragistics.Win.DefaultableBoolean.True );
            e.Layout.Bands[0].Columns["ErrorRange"].Header.Caption = LegendErrorRange;
            e.Layout.Bands[0].Columns["ErrorRange"].Header.VisiblePosition = 2;

            UltraUtilities.ApplyStyle2Grid( sender,
                                            null );
        }



        #endregion Layout

        #region update controls
        /// <summary>
        /// False when there is no record or no common data, so with no record the mineral-soil
        /// group is hidden and the organic-soil group shown. Every soil type id other than 7 counts
        /// as mineral.
        /// </summary>
        private bool isMineralSoil {
            get {
                if( Data == null
                    || Data.LandTypeCommonData == null ) {
                    return false;
                }
                return Data.LandTypeCommonData.SoilTypeId != 7;//Organic soils
            }
        }

        /// <summary>
        /// Pushes the record's values into the controls. It runs inside the Data setter while
        /// initData is true, so the change events raised here leave Data unchanged, except for
        /// fields that chkPerennialCrops_CheckedChanged writes directly.
        /// </summary>
        private void updateControls() {
            if( Data != null ) {
                // Setting the radio buttons raises chkPerennialCrops_CheckedChanged, which sets
                // visibility, tillage and the carbon fraction default; the assignments further
                // down then overwrite those values with the record's own.
                rbtnPerennialCrops.Checked = Data.PerennialCrops;
                rbtnAnnualCrops.Checked = !Data.PerennialCrops;
            }
            else {
                rbtnPerennialCrops.Checked = true;
                rbtnAnnualCrops.Checked = false;
            }
            // The cropland type label and combo are visible only for perennial crops.
            lblAnnualCropland.Visible = uCbxCroplandType.Visible = rbtnPerennialCrops.Checked;

            // Annual crops keep the combo cleared; for perennial crops it shows the record's
            // cropland type.
            if( !rbtnAnnualCrops.Checked ) {
                uCbxCroplandType.Value = Data.CroplandType;
            }

            // Runs before the editor values are loaded: hiding a group zeroes its editors, and the
            // record's values assigned below replace those zeros.
            this.chkMineralSoil_CheckedChanged( null,
                                                null );


            cbxRiceEcosystem.Checked = Data != null
                                       ? Data.RiceEcosystem
                                       : false;
            // Each editor falls back to a neutral value without a record: 1 for the three relative
            // stock change factors, 0 for the rest.
            uneAboveGroundBiomass.Value = Data != null ? Data.BiomassCarbonStock : 0;
            uneLandUse.Value = Data != null ? Data.RelativeStockChangeFactorLandUse : 1;
            uneTillage.Value = Data != null ? Data.RelativeStockChangeFactorTillage : 1;
            uneInput.Value = Data != null ? Data.RelativeStockChangeFactorInput : 1;
            uneAnnualEF.Value = Data != null ? Data.AnnualEmissionFactor : 0;
            // The reference SOC stock is computed from the common data's climate and soil
            // combination, not read from Data.ReferenceCarbonStock.
            uneReferenceCarbonStock.Value = Data != null ? Data.LandTypeCommonData.GetSocRefForClimateSoilCombination() : 0;
            uneHarvestCycle.Value = Data != null ? Data.HarvestCycle : 0;
            uneBiomassCLoss.Value = Data != null ? Data.BiomassCarbonLoss : 0;
            uneBiomassAccRate.Value = Data != null ? Data.BiomassAccumulationRate : 0;

            // Loaded last, so the record's carbon fraction replaces the 0.50 or 0.47 default set
            // by the radio button handler.
            if( this.Data != null) {
                uneCarbonFraction.Value = this.Data.CarbonFraction;
            }
            else {
                // Without a record the default follows the crop kind: 0.50 for perennial, 0.47 for
                // annual crops, both within the editor's 0 to 1 range.
                uneCarbonFraction.Value = this.rbtnPerennialCrops.Checked ? 0.50 : 0.47;
            }
        }
        #endregion update controls

        #region reset controls
        /// <summary>
        /// Returns every control to the no-record state used by the Data setter when it receives
        /// null.
        /// </summary>
        private void resetControls() {
            rbtnPerennialCrops.Checked = true;
            rbtnAnnualCrops.Checked = false;
            cbxRiceEcosystem.Checked = false;
            uneAboveGroundBiomass.Value = 0;
            uneLandUse.Value = 1;
            uneTillage.Value = 1;
            uneInput.Value = 1;
            uneAnnualEF.Value = 0;
            uneReferenceCarbonStock.Value = 0;
            uneHarvestCycle.Value = 0;
            uneBiomassCLoss.Value = 0;
            uneBiomassAccRate.Value = 0;
            // The perennial radio button was checked above, so this always yields 0.50.
            uneCarbonFraction.Value = this.rbtnPerennialCrops.Checked ? 0.50 : 0.47;
        }
        #endregion reset controls

        #region controls change event
        /// <summary>
        /// Gate used by every handler that writes to Data: there must be a record, and the Data
        /// setter must not be running.
        /// </summary>
        private bool dataCondition {
            get {
                return Data != null && !initData;
            }
        }
        /// <summary>
        /// Wired to both radio buttons, so it runs for the button being checked and for the one
        /// being cleared. It shows the perennial-only fields when perennial is checked and the rice
        /// option when annual is checked.
        /// </summary>
        private void chkPerennialCrops_CheckedChanged( object sender, EventArgs e ) {
            lblAnnualCropland.Visible = uCbxCroplandType.Visible = rbtnPerennialCrops.Checked;
            lblHarvestCycle.Visible = uneHarvestCycle.Visible = rbtnPerennialCrops.Checked;
            lblBiomassCLoss.Visible = uneBiomassCLoss.Visible = rbtnPerennialCrops.Checked;
            lblBiomassAccRate.Visible = uneBiomassAccRate.Visible = rbtnPerennialCrops.Checked;

            // Tillage can be edited only for annual crops; for perennial crops it is fixed at 1
            // below.
            uneTillage.Enabled = rbtnAnnualCrops.Checked;
            cbxRiceEcosystem.Visible = this.lblRiceEcosystem.Visible = rbtnAnnualCrops.Checked;

            // Perennial crops get tillage factor 1 and carbon fraction 0.50, and the rice flag is
            // cleared; these go through the editors and reach Data via their change handlers when
            // dataCondition holds.
            if( rbtnPerennialCrops.Checked ) {
                this.uneTillage.Value = 1;
                this.uneCarbonFraction.Value = 0.50;
                this.cbxRiceEcosystem.Checked = false;
            }
            else {
                // Annual crops clear the combo; uCbxCroplandType_ValueChanged ignores a null
                // value, so Data.CroplandType keeps its previous type.
                uCbxCroplandType.Value = null;

                // The three perennial-only fields are written straight into the record, not
                // through their hidden editors, and regardless of initData.
                this.Data.HarvestCycle = 0;
                this.Data.BiomassCarbonLoss = 0;
                this.Data.BiomassAccumulationRate = 0;
                this.uneCarbonFraction.Value = 0.47;
            }
            // The crop kind itself is stored only outside the Data setter.
            if( dataCondition ) {
                Data.PerennialCrops = rbtnPerennialCrops.Checked;
            }
        }

        /// <summary>
        /// Sets visibility for every control in one group. Hiding also sets each numeric editor in
        /// the group to 0, which its ValueChanged handler writes into Data when dataCondition
        /// holds.
        /// </summary>
        private void SetMineralSoilAssControlVisibility( string groupName, bool visible ) {
            this.mngGroups.ExecuteAction( groupName, (ctrl) => {
                ctrl.Visible = visible;
                if( !visible && ctrl is UltraNumericEditor ) {
                    ( ( UltraNumericEditor )ctrl ).Value = 0d;
                }
            } );
        }

        /// <summary>
        /// Example: when the soil type id becomes 7, the land use, tillage and input editors are
        /// hidden and set to 0, and the annual emission factor label and editor are shown; any
        /// other id does the reverse.
        /// </summary>
        private void chkMineralSoil_CheckedChanged( object sender, EventArgs e ) {
            SetMineralSoilAssControlVisibility( MINERAL_SOIL, isMineralSoil );
            SetMineralSoilAssControlVisibility( ORGANIC_SOIL, !isMineralSoil );
        }

        /// <summary>
        /// Stores the rice flag in the record only outside the Data setter.
        /// </summary>
        private void cbxRiceEcosystem_CheckedChanged( object sender, EventArgs e ) {
            if( dataCondition ) {
                this.Data.RiceEcosystem = cbxRiceEcosystem.Checked;
            }
        }

        private void uneAboveGroundBiomass_ValueChanged( object sender, EventArgs e ) {
            if( dataCondition && uneAboveGroundBiomass.Value != null ) {
                Data.BiomassCarbonStock = Convert.ToDouble( uneAboveGroundBiomass.Value );
            }
        }
        private void uneLandUse_ValueChanged( object sender, EventArgs e ) {
            if( dataCondition && uneLandUse.Value != null ) {
                Data.RelativeStockChangeFactorLandUse = Convert.ToDouble( uneLandUse.Value );
            }
        }
        private void uneTillage_ValueChanged( object sender, EventArgs e ) {
            if( dataCondition && uneTillage.Value != null ) {
                Data.RelativeStockChangeFactorTillage = Convert.ToDouble( uneTillage.Value );
            }
        }
        private void uneInput_ValueChanged( object sender, EventArgs e ) {
            if( dataCondition && uneInput.Value != null ) {
                Data.RelativeStockChangeFactorInput = Convert.ToDouble( uneInput.Value );
            }
        }
        private void uneAnnualEF_ValueChanged( object sender, EventArgs e ) {
            if( dataCondition && uneAnnualEF.Value != null ) {
                Data.AnnualEmissionFactor = Convert.ToDouble( uneAnnualEF.Value );
            }
        }
        /// <summary>
        /// Also reached when LandTypeCommonData_PropertyChanged recomputes the SOC stock after a
        /// climate or soil change, so the record follows the common data.
        /// </summary>
        private void uneReferenceCarbonStock_ValueChanged( object sender, EventArgs e ) {
            if( dataCondition && uneReferenceCarbonStock.Value != null ) {
                Data.ReferenceCarbonStock = Convert.ToDouble( uneReferenceCarbonStock.Value );
            }
        }
        private void uneHarvestCycle_ValueChanged( object sender, EventArgs e ) {
            if( dataCondition && uneHarvestCycle.Value != null ) {
                Data.HarvestCycle = Convert.ToDouble( uneHarvestCycle.Value );
            }
        }
        private void uneBiomassCLoss_ValueChanged( object sender, EventArgs e ) {
            if( dataCondition && uneBiomassCLoss.Value != null ) {
                Data.BiomassCarbonLoss = Convert.ToDouble( uneBiomassCLoss.Value );
            }
        }
        private void uneBiomassAccRate_ValueChanged( object sender, EventArgs e ) {
            if( dataCondition && uneBiomassAccRate.Value != null ) {
                Data.BiomassAccumulationRate = Convert.ToDouble( uneBiomassAccRate.Value );
            }
        }
        private void uneBiomassCStock_ValueChanged( object sender, EventArgs e ) {
            return;
        }

        private void tbxAnnualCropland_TextChanged( object sender, EventArgs e ) {

        }

        /// <summary>
        /// A null selection is skipped, so clearing the combo never clears the record's cropland
        /// type. Any other value is cast with as, so a non-CroplandType value would be stored as
        /// null.
        /// </summary>
        private void uCbxCroplandType_ValueChanged( object sender, EventArgs e ) {
            if( dataCondition && uCbxCroplandType.Value != null ) {
                Data.CroplandType = uCbxCroplandType.Value as CroplandType; 
            }
        }

        /// <summary>
        /// Also raised by the 0.50/0.47 defaults set in chkPerennialCrops_CheckedChanged, so
        /// switching crop kind outside the Data setter updates the record's carbon fraction.
        /// </summary>
        private void uneCarbonFraction_ValueChanged( object sender, EventArgs e ) {
            if( dataCondition && uneCarbonFraction.Value != null ) {
                Data.CarbonFraction = Convert.ToDouble( uneCarbonFraction.Value );
            }
        }
        #endregion controls change event

        /// <summary>
        /// Copies the picked row into the editor that opened the drop-down. Only row selections
        /// count, and any change made while changeGridDataSource is set or without an active row is
        /// ignored.
        /// </summary>
        private void uddDataList_AfterSelectChange( object sender, AfterSelectChangeEventArgs e ) {
            if( e.Type != typeof( UltraGridRow ) ) {
                return;
            }
            // Prevents a selection caused by the data source swap in a BeforeEnterEditMode handler
            // from overwriting the editor's value.
            if( changeGridDataSource ) {
                return;
            }
            if( !( sender is UltraGrid ) ) {
                return;
            }
            UltraGrid ultraGrid = ( UltraGrid )sender;
            if( ultraGrid.ActiveRow == null ) {
                return;
            }

            if( !( sender is UltraGrid ) ) {
                return;
            }

            // For above-ground biomass the source column depends on the bound list: AGBiomass in
            // the perennial table, DefaultValue in the annual list.
            if( activeUneControl == uneAboveGroundBiomass ) {
                if( ultraGrid.DataSource is BindingList<AGBiomass4Cropland> ) {
                    uneAboveGroundBiomass.Value = ultraGrid.ActiveRow.Cells["AGBiomass"].Value;
                }
                else if( ultraGrid.DataSource is BindingList<DefaultValueWithErrorRange> ) {
                    uneAboveGroundBiomass.Value = ultraGrid.ActiveRow.Cells["DefaultValue"].Value;
                }
                // Focus returns to the editor so editing can go on after the pick; the value
                // assignment above has already pushed the number into Data through ValueChanged.
                uneAboveGroundBiomass.Focus();
            }
            else if( activeUneControl == uneLandUse ) {
                // The land use, tillage and input editors take the IpccDefault column of the
                // relative stock change factor row.
                uneLandUse.Value = ultraGrid.ActiveRow.Cells["IpccDefault"].Value;
                uneLandUse.Focus();
            }
            else if( activeUneControl == uneTillage ) {
                uneTillage.Value = ultraGrid.ActiveRow.Cells["IpccDefault"].Value;
                uneTillage.Focus();
            }
            else if( activeUneControl == uneInput ) {
                uneInput.Value = ultraGrid.ActiveRow.Cells["IpccDefault"].Value;
                uneInput.Focus();
            }
            else if( activeUneControl == uneAnnualEF ) {
                uneAnnualEF.Value = ultraGrid.ActiveRow.Cells["DefaultValue"].Value;
                uneAnnualEF.Focus();
            }
            else if( activeUneControl == uneReferenceCarbonStock ) {
                // The reference SOC stock row keeps its number in the Value column, not in
                // DefaultValue.
                uneReferenceCarbonStock.Value = ultraGrid.ActiveRow.Cells["Value"].Value;
                uneReferenceCarbonStock.Focus();
            }
            else if( activeUneControl == uneHarvestCycle ) {
                uneHarvestCycle.Value = ultraGrid.ActiveRow.Cells["DefaultValue"].Value;
                uneHarvestCycle.Focus();
            }
            else if( activeUneControl == uneBiomassCLoss ) {
                uneBiomassCLoss.Value = ultraGrid.ActiveRow.Cells["DefaultValue"].Value;
                uneBiomassCLoss.Focus();
            }
            else if( activeUneControl == uneBiomassAccRate ) {
                uneBiomassAccRate.Value = ultraGrid.ActiveRow.Cells["DefaultValue"].Value;
                uneBiomassAccRate.Focus();
            }
        }

        #region Validate
        /// <summary>
        /// Runs the validator on selected controls and checks for a duplicate name. Error marks
        /// from earlier passes are cleared first, so only this pass's errors stay visible.
        /// </summary>
        private void validateAllControls() {
            uvCropland.ResetErrorAppearance();
            if( Data != null
                && Data.PerennialCrops ) {
                // The cropland type is required only for perennial crops, since annual crops keep
                // the combo empty.
                uvCropland.Validate( uCbxCroplandType );
            }
            // Above-ground biomass, land use and carbon fraction are checked every time, against
            // the required and empty-value settings from the designer. A hidden land use editor
            // holds 0, not an empty value.
            uvCropland.Validate( uneAboveGroundBiomass );
            uvCropland.Validate( uneLandUse );
            uvCropland.Validate( uneCarbonFraction );
            // A duplicate name shows a warning box and marks the pass invalid. The Data setter
            // also calls this method, so assigning a managed record with a duplicate name shows
            // the warning too.
            if( Data != null
                && Data.NameExists() ) {
                MessageBox.Show( getText( 1714 ),//"Name needs to be unique."
                                 getText( 122 ),//Info
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Warning );
                this.valid = false;
            }
        }

        /// <summary>
        /// Every control that fails validation clears the flag; one failure is enough for Valid to
        /// return false.
        /// </summary>
        private void uvCropland_ValidationError( object sender, ValidationErrorEventArgs e ) {
            this.valid = false;
        }
        #endregion Validate

        #region IUCLandTypeCustom Members

        /// <summary>
        /// Prepares the control each time it is shown: clears the active editor, reapplies
        /// crop-kind visibility, fills the cropland combo and rebuilds every default-value list
        /// from its manager.
        /// </summary>
        public void OnActivate() {
            activeUneControl = null;

            // Called directly with the radio button's state as sender; the handler ignores both
            // arguments and reads the radio buttons itself.
            this.chkPerennialCrops_CheckedChanged( this.rbtnPerennialCrops.Checked,
                                                   new EventArgs() );

            // The combo gets a new copy of the manager's cropland types on each activation.
            blCroplandType = new BindingList<CroplandType>( new List<CroplandType>( MngCroplandType.GetItems() ) );
            uCbxCroplandType.DataSource = blCroplandType;

            // The "CustomLandType" secondary index on LandTypeId is created only once; later
            // activations find it and reuse it.
            if( !MngFactorType.Exist( "CustomLandType" ) ) {
                MngFactorType.CreateSecondaryIndex( "CustomLandType", true, "LandTypeId" );
            }
            // Factor types are read through that index with the key 2.
            blFactorType = new BindingList<FactorType>( new List<FactorType>( MngFactorType.GetItems( @"CustomLandType", 2 ) ) );

            // Reapplies the mineral-soil or organic-soil groups for the current record before the
            // lists are loaded.
            this.chkMineralSoil_CheckedChanged( null,
                                                null );

            // The lists bound by the BeforeEnterEditMode handlers are refilled here, so a
            // drop-down opened before the first activation has no list to show.
            this.blAGBiomass4Cropland = new BindingList<AGBiomass4Cropland>( new List<AGBiomass4Cropland>( MngAGBiomass4Cropland.GetItems() ) );
            this.blAGBiomassAnnualCrops = new BindingList<DefaultValueWithErrorRange>( new List<DefaultValueWithErrorRange>( MngAGBiomassAnnualCrops.GetItems() ) );
            this.blRelativeStockChangeFactor = new BindingList<RelativeStockChangeFactor4Cropland>( new List<RelativeStockChangeFactor4Cropland>( MngRelativeStockChangeFactor.GetItems() ) );
            this.blReferenceCarbonStock = new BindingList<ReferenceCarbonStock>( new List<ReferenceCarbonStock>( MngReferenceCarbonStock.GetItems() ) );
            // Only annual emission factor rows with IpccCode "3.B.2" are loaded into this list.
            this.blAnnualEF = new BindingList<DefaultValueWithErrorRange>( new List<DefaultValueWithErrorRange>( MngAnnualEFValue.GetItems( "IpccCode", "3.B.2" ) ) );
            this.blHarvestCycle = new BindingList<DefaultValueWithErrorRange>( new List<DefaultValueWithErrorRange>( MngHarvestCycle.GetItems() ) );
            this.blBiomassCLoss = new BindingList<DefaultValueWithErrorRange>( new List<DefaultValueWithErrorRange>( MngBiomassCLoss.GetItems() ) );
            this.blBiomassAccRate = new BindingList<DefaultValueWithErrorRange>( new List<DefaultValueWithErrorRange>( MngBiomassAccRate.GetItems() ) );
            this.blBiomassCStock = new BindingList<DefaultValueWithErrorRange>( new List<DefaultValueWithErrorRange>( MngBiomassCStock.GetItems() ) );
            this.BindingListCarbonFraction = new BindingList<CarbonFraction>( new List<CarbonFraction>( MngCarbonFraction.GetItems() ) );
        }

        /// <summary>
        /// Stops listening to the current record's common data; Data itself stays assigned, so the
        /// record can still be read after deactivation.
        /// </summary>
        public void OnDeactivate() {
            if( Data != null
                && Data.LandTypeCommonData != null ) {
                Data.LandTypeCommonData.PropertyChanged -= ehPropertyChanged;
            }
        }

        #endregion

        /// <summary>
        /// Hiding the control releases the record: assigning null runs the Data setter, which
        /// unsubscribes, resets the controls and disables the control. Showing it again does not
        /// restore the record.
        /// </summary>
        private void ucLandTypeCropland_VisibleChanged( object sender, EventArgs e ) {
            if( !Visible
                && Data != null ) {
                Data = null;
            }
        }
    }
}
