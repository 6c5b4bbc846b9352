/*
 * A Windows Forms user control for editing the forest data of a land type. It provides translated
 * labels, combos for ecosystem type and growing stock level, and numeric editors for carbon and
 * biomass factors. The lookup editors share one dropdown grid, uddDataList. Just before an editor
 * enters edit mode, its handler swaps in that editor's binding list, clears every column filter
 * and rebuilds the filters from the current Data, so only matching reference rows are offered.
 * Changes to the shared land-type data re-filter the combos, reset values and switch the layout
 * between organic and mineral soil.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Shared;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinEditors;
using Spirit.TranslationManager;

namespace PRILANIX
{
    public partial class ucLandTypeForest : UserControl, IUCLandTypeCustom, IBusinessData<CustomLandTypeForest>, IValidator
    {
        /// <summary>
        /// Handler for changes on the common land-type data. The constructor only creates it and
        /// keeps it in this field; it is not subscribed anywhere in this control's shown code.
        /// </summary>
        private PropertyChangedEventHandler ehPropertyChanged;
        /// <summary>
        /// The editor whose list was most recently loaded into uddDataList. Each
        /// BeforeEnterEditMode handler sets it before swapping the grid's data source.
        /// </summary>
        private UltraNumericEditor activeUne;
        private CustomLandTypeForest data;
        /// <summary>
        /// Set to true at the start of each BeforeEnterEditMode handler and back to false at its
        /// end. It is true only while uddDataList's data source and filters are being replaced.
        /// </summary>
        private bool changeGridDataSource;
        private IContainer components;
        private Label lblEcosystemType;
        private Label lblAgeClass;
        private GroupBox gbxLandTypeData;
        private Label lblForestType;
        private Label lblGrowingStockLevel;
        private Label lblCarbonFraction;
        private UltraNumericEditor uneCarbonFraction;
        private Label lblRatio;
        private Label lblBCEF;
        private UltraNumericEditor uneRatio;
        private UltraNumericEditor uneBCEF;
        private UltraNumericEditor uneEF;
        private Label lblEF;
        private Label lblAboveGroundBiomass;
        private UltraNumericEditor uneAboveGroundBiomass;
        private Label lblContinentType;
        private UltraCombo uCbxEcosystemType;
        private UltraCombo uCbxContinentType;
        private UltraCombo uCbxForestType;
        private UltraCombo uCbxGrowingStockLevel;
        private UltraCombo uCbxAgeClass;
        /// <summary>
        /// The single dropdown grid shared by all the lookup editors. Its data source, column
        /// filters and hidden columns depend on which editor entered edit mode last.
        /// </summary>
        private UltraGrid uddDataList;
        private UltraValidator uvForest;
        private UltraNumericEditor uneReferenceCarbonStock;
        private Label lblReferenceCarbonStock;
        private RadioButton rbtnPlantation;
        private RadioButton rbtnNaturalForest;
        private UltraNumericEditor uneAboveGroundGrowthBiomass;
        private Label lblAboveGroundGrowthBiomass;
        private Label lblLandUse;
        private UltraNumericEditor uneInput;
        private UltraNumericEditor uneTillage;
        private Label lblManagement;
        private Label lblInput;
        private UltraNumericEditor uneLandUse;
        private Label lblRelativeStockChangeFactor;
        private UltraNumericEditor uneLitter;
        private Label lblLitter;
        private Label lblAbandoned;
        private CheckBox cbxAbandoned;

        /// <summary>
        /// Starts as false in the constructor.
        /// </summary>
        private bool initData { get; set; }

        private BindingList<EcosystemType> BindingListEcosystemType { get; set; }
        private BindingList<ForestSpiece> BindingListForestType { get; set; }
        private BindingList<ContinentType> BindingListContinentType { get; set; }
        private BindingList<AgeClass> BindingListAgeClass { get; set; }
        private BindingList<GrowingStockLevel> BindingListGSL { get; set; }
        private BindingList<CarbonFraction> BindingListCarbonFraction { get; set; }
        private BindingList<BGB2AGBRatio> BindingListRatio { get; set; }
        private BindingList<BCEF> BindingListBCEF { get; set; }
        private BindingList<ForestSpieceExtended> BindingListPlantationSpieceType { get; set; }
        private BindingList<ReferenceCarbonStock> BindingListReferenceCarbonStock { get; set; }
        private BindingList<AboveGroundBiomass> BindingListAboveGroundBiomass { get; set; }
        private BindingList<AboveGroundBiomass> BindingListAboveGroundGrowthBiomass { get; set; }
        private BindingList<DOSEmissionFactor> BindingListDOSEmissionFactor { get; set; }
        private BindingList<Litter> BindingListLitter { get; set; }

        /// <summary>
        /// Code-list managers are public settable properties assigned from outside the control,
        /// while the binding lists above are private.
        /// </summary>
        public ICodeListManager<EcosystemType, int> MngEcosystemType { get; set; }
        public ICodeListManager<ForestSpiece, int> MngForestType { get; set; }
        public ICodeListManager<ContinentType, int> MngContinentType { get; set; }
        public ICodeListManager<AgeClass, int> MngAgeClass { get; set; }
        public ICodeListManager<GrowingStockLevel, int> MngGSL { get; set; }
        public ICodeListManager<CarbonFraction, int> MngCarbonFraction { get; set; }
        public ICodeListManager<BGB2AGBRatio, int> MngRatio { get; set; }
        public ICodeListManager<BCEF, int> MngBCEF { get; set; }
        public ICodeListManager<ForestSpieceExtended, int> MngPlantationSpieceType { get; set; }
        public ICodeListManager<ReferenceCarbonStock, int> MngReferenceCarbonStock { get; set; }
        public ICodeListManager<AboveGroundBiomass, int> MngAboveGroundBiomass { get; set; }
        public ICodeListManager<AboveGroundBiomass, int> MngAboveGroundGrowthBiomass { get; set; }
        public ICodeListManager<DOSEmissionFactor, int> MngDOSEmissionFactor { get; set; }
        public ICodeListManager<Litter, int> MngLitter { get; set; }

        /// <summary>
        /// Every caption is fetched through getText each time it is read, so none are cached.
        /// LegendFraction and LegendRatio use {1}{0}, which puts the translated text first and the
        /// unit on a new line, e.g. "text\n(tonne C/tonne d.m.)". LabelForestType,
        /// LegendPlantSpieceType and LegendSpiece all read text 446.
        /// </summary>
        private string LabelForestType { get { return getText(446); } }
        private string LegendPlantSpieceType { get { return getText(446); } }
        private string LegendForestType { get { return getText(445); } }
        private string LegendRemark { get { return getText(144); } }
        private string LegendLeafType { get { return getText(958); } }
        private string LegendContinentType { get { return getText(623); } }
        private string LegendAgeClass { get { return string.Format("{0} (yr)", getText(624)); } }
        private string LegendGrowingStockLevel { get { return getText(625); } }
        private string LegendPartOfTree { get { return getText(632); } }
        private string LegendFraction { get { return string.Format("{1}{0}(tonne C/tonne d.m.)", Environment.NewLine, getText(162)); } }
        private string LegendInterval { get { return getText(633); } }
        private string LegendReferences { get { return getText(614); } }                
        private string LegendAGBiomass { get { return getText(607); } }
        private string LegendRatio { get { return string.Format("{1}{0}(t root d.m./ t shoot d.m.)", Environment.NewLine, getText(634)); } }
        private string LegendBCEFType { get { return getText(635); } }
        private string LegendSpiece { get { return getText(446); } }
        private string LegendValue { get { return getText(347); } }
        private string LegendReferenceCarbonStock { get { return string.Format("{0} (t C / ha)", getText(1109)); } }

        private bool valid = true;
       
        /// <summary>
        /// The order matters: the designer controls must exist before their texts are set and
        /// before a handler is attached to uvForest's ValidationError event.
        /// </summary>
        public ucLandTypeForest()
        {
            InitializeComponent();
            setLabelByTheLanguage();

            ehPropertyChanged = new PropertyChangedEventHandler(LandTypeCommonData_PropertyChanged);

            uvForest.ValidationError += new ValidationErrorHandler(uvForestland_ValidationError);
            
            initData = false;
        }

        /// <summary>
        /// Looks up a translated text by numeric id. If the translator throws a
        /// TranslationException, the exception message is returned as the text, so a missing
        /// translation shows up in the label instead of stopping the control from loading.
        /// </summary>
        public string getText(int id)
        {
            try
            {
                return Program.Translator.getTextByID(id);
            }
            catch (TranslationException exc)
            {
                return exc.Message;
            }
        }

        /// <summary>
        /// Same lookup, but keyed by the control's full path from UltraUtilities.getFullPath. A
        /// TranslationException is likewise turned into its message.
        /// </summary>
        public string getText(Control ctrl)
        {
            try
            {
                return Program.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
            }
            catch (TranslationException exc)
            {
                return exc.Message;
            }
        }

        /// <summary>
        /// Appends the physical unit to each translated label in code, so the translation only
        /// holds the name. For example, text 629 becomes "&lt;text&gt; (t C /ha/yr)" for the
        /// emission factor label.
        /// </summary>
        private void setLabelByTheLanguage()
        {
            gbxLandTypeData.Text = getText(603);
            lblEcosystemType.Text = getText(621);
            rbtnPlantation.Text = getText(622);
            rbtnNaturalForest.Text = getText(959);
            lblForestType.Text = LabelForestType;
            lblContinentType.Text = getText(623);
            lblAgeClass.Text = string.Format("{0} (yr)", getText(624));
            lblGrowingStockLevel.Text = string.Format("{0}", getText(625));
            lblCarbonFraction.Text = string.Format("{0} (tonne C/tonne d.m.)", getText(627));
            lblRatio.Text = string.Format("{0} (t root d.m./ t shoot d.m.)", getText(626));
            lblBCEF.Text = string.Format("{0} (t / m3 wood volume)", getText(628));
            lblEF.Text = string.Format("{0} (t C /ha/yr)", getText(629));
            lblAboveGroundBiomass.Text = string.Format("{0} (t d.m. / ha)", getText(630));
            lblAboveGroundGrowthBiomass.Text = string.Format("{0} (t d.m. /ha/yr)", getText(1645));
            lblReferenceCarbonStock.Text = LegendReferenceCarbonStock;
            lblRelativeStockChangeFactor.Text = getText(608);
            lblLandUse.Text = string.Format("{0} (FLU)", getText(776));
            lblManagement.Text = string.Format("{0} (FMG)", getText(1110));
            lblInput.Text = string.Format("{0} (FI)", getText(778));
            lblLitter.Text = string.Format("{0} (t C / ha)", getText(1683));
            lblAbandoned.Text = getText(1737);
        }

        /// <summary>
        /// Binds a combo's display and value members and optionally hooks ValueChanged. Each call
        /// that passes a handler adds another subscription, so calling it twice on the same combo
        /// makes the handler run twice per change.
        /// </summary>
        private void SetUltraCombo(UltraCombo uCbx, string displayMember, string valueMember, EventHandler eventHandler)
        {
            uCbx.DisplayMember = displayMember;
            uCbx.ValueMember = valueMember;

            if (eventHandler != null)
            {
                uCbx.ValueChanged += eventHandler;
            }
        }
        
        /// <summary>
        /// Selects the given instance in the ecosystem combo; null clears the selection.
        /// </summary>
        private void updateEcosystemType(EcosystemType ecoType)
        {
            uCbxEcosystemType.Value = ecoType;
        }

        /// <summary>
        /// Selects the given level in the growing stock combo; null clears it, which is how the
        /// ClimateRegion case resets it.
        /// </summary>
        private void updateGSL(GrowingStockLevel gsl)
        {
            uCbxGrowingStockLevel.Value = gsl;
        }

        // Event implementation part

        private void LandTypeCommonData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only "Managed", "ClimateRegion" and "SoilType" are handled; any other property name
            // is ignored.
            switch (e.PropertyName)
            {
                case "Managed":
                    // An unmanaged land type disables the whole control, child editors included.
                    this.Enabled = Data.LandTypeCommonData.Managed;
                    break;

                case "ClimateRegion":
                    // Filters the ecosystem combo to the new climate region. If exactly one row
                    // survives, it is picked automatically; with zero or several rows the
                    // selection is cleared, so the user must choose again.
                    UltraUtilities.ApplyGenericFilter(uCbxEcosystemType.DisplayLayout.Bands[0], "ClimateRegionId", Data.LandTypeCommonData.ClimateRegion.Id, true);
                    EcosystemType ecoType = null;

                    if (uCbxEcosystemType.Rows.FilteredInRowCount == 1)
                    {
                        ecoType = uCbxEcosystemType.Rows.GetFilteredInNonGroupByRows()[0].Cells["Instance"].Value as EcosystemType;
                    }

                    updateEcosystemType(ecoType);

                    // Validation runs right after the value changes, so a cleared combo is flagged
                    // at once.
                    uvForest.Validate(uCbxEcosystemType);

                    // Growing stock levels are filtered by the region's GslDomainId, not its Id,
                    // and the current level is always cleared because it may not belong to the new
                    // domain.
                    UltraUtilities.ApplyGenericFilter(uCbxGrowingStockLevel.DisplayLayout.Bands[0], "DomainId", Data.LandTypeCommonData.ClimateRegion.GslDomainId, true);

                    updateGSL(null);

                    uvForest.Validate(uCbxGrowingStockLevel);

                    if (dataCondition)
                    {
                        setFilterForPlantationSpieceTypes(Data.Plantation);
                    }
                    // The reference carbon stock is recalculated from the climate and soil
                    // combination, or set to 0 when there is no Data.
                    uneReferenceCarbonStock.Value = (Data != null) ? Data.LandTypeCommonData.GetSocRefForClimateSoilCombination() : 0d;
                    break;

                case "SoilType":
                    // The value is zeroed first and then, at the end of this case, replaced by the
                    // recalculated climate and soil reference. The emission factor is zeroed and
                    // stays at 0.
                    uneReferenceCarbonStock.Value = 0d;
                    // Organic soil shows the emission factor editor and hides the reference carbon
                    // stock and the three relative stock change factor editors (FLU, FMG, FI);
                    // mineral soil does the opposite.
                    uneReferenceCarbonStock.Visible = lblReferenceCarbonStock.Visible = !organicSoil;
                    uneEF.Value = 0d;
                    uneEF.Visible = lblEF.Visible = organicSoil;
                    lblRelativeStockChangeFactor.Visible = lblLandUse.Visible = lblManagement.Visible = lblInput.Visible = !organicSoil;
                    uneLandUse.Visible = uneTillage.Visible = uneInput.Visible = !organicSoil;
                    uneReferenceCarbonStock.Value = (Data != null) ? Data.LandTypeCommonData.GetSocRefForClimateSoilCombination() : 0d;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// True only when SoilTypeId is 7. It also returns true when Data or its common data is
        /// null, so with no data loaded the SoilType case lays the control out as for organic soil.
        /// </summary>
        private bool organicSoil
        {
            get
            {
                if (Data == null || Data.LandTypeCommonData == null)
                {
                    return true;
                }

                return (Data.LandTypeCommonData.SoilTypeId == 7) ? true : false;
            }
        }

        /// <summary>
        /// Loads carbon fractions into the shared grid and filters them by the climate region's
        /// DomainId. Without a climate region the filter uses -1 instead.
        /// </summary>
        private void uneCarbonFraction_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;

            activeUne = uneCarbonFraction;
            uddDataList.DataSource = BindingListCarbonFraction;
            uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            if (Data != null && Data.LandTypeCommonData != null && Data.LandTypeCommonData.ClimateRegion != null)
            {
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "DomainId", Data.LandTypeCommonData.ClimateRegion.DomainId, true);
            }
            else
            {
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "DomainId", -1, true);
            }

            changeGridDataSource = false;
        }

        /// <summary>
        /// Loads root-to-shoot ratios. The EcoZoneId filter is skipped when the ecozone is unknown
        /// (-1) or 25, and then every ecozone is listed.
        /// </summary>
        private void uneRatio_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;

            activeUne = uneRatio;
            uddDataList.DataSource = BindingListRatio;
            uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();

            int ecoZoneId = (Data != null && Data.EcosystemType != null) ? Data.EcosystemType.EcoZoneId : -1;
            
            if (ecoZoneId != -1 && ecoZoneId != 25)
            {
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "EcoZoneId", ecoZoneId, true);
            }

            if (Data != null)
            {
                // The plantation type comes from the selected forest type's PlantationSpieceTypeId
                // when a forest type is set, and from Data.PlantationTypeId otherwise. Ids -1 and
                // 9 apply no plantation filter.
                int plantationTypeId = (Data.ForestType == null) ? Data.PlantationTypeId : Data.ForestType.PlantationSpieceTypeId;

                if (plantationTypeId != -1 && plantationTypeId != 9)
                {
                    UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "PlantationTypeID", plantationTypeId, true);
                }
            }

            changeGridDataSource = false;
        }

        /// <summary>
        /// Loads BCEF rows, always restricted to BCEFTypeId 3, then filtered by climate region. The
        /// climate filter is applied even when the region is missing, in which case it uses -1.
        /// </summary>
        private void uneBCEF_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;

            activeUne = uneBCEF;
            uddDataList.DataSource = BindingListBCEF;
            uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "BCEFTypeId", 3, true);

            int climateId = (Data != null && Data.LandTypeCommonData != null && Data.LandTypeCommonData.ClimateRegion != null) ? Data.LandTypeCommonData.ClimateRegion.Id : -1;
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "ClimateRegionId", climateId, true);

            if (Data != null)
            {
                int forestTypeId = (Data.ForestType == null) ? Data.PlantationTypeId : Data.ForestType.PlantationSpieceTypeId;

                // Ids 5, 6, 7 and 8 are collapsed into 7 before filtering. For example, a forest
                // type id of 6 shows the rows stored under ForestTypeId 7.
                switch (forestTypeId)
                {
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        forestTypeId = 7;
                        break;

                    default:
                        break;
                }

                if (forestTypeId != -1 && forestTypeId != 9)
                {
                    UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "ForestTypeId", forestTypeId, true);
                }
            }

            // The growing stock level filter is added only when a level is selected and its value
            // is not "Unspecified". An unspecified level therefore shows every level.
            int levelId = (Data != null && Data.LandTypeCommonData != null && Data.GrowingStockLevel != null) ? Data.GrowingStockLevel.Id : -1;

            if (levelId != -1 && Data.GrowingStockLevel.GrowingStockLevelValue != "Unspecified")
            {
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "LevelId", levelId, true);
            }

            changeGridDataSource = false;
        }

        /// <summary>
        /// Loads emission factors for drained organic soil. Without a climate region no filter is
        /// added, so after ClearAllFilters every row is listed.
        /// </summary>
        private void uneEF_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;

            activeUne = uneEF;
            uddDataList.DataSource = BindingListDOSEmissionFactor;
            uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();

            // Climate Type
            if (Data != null && Data.LandTypeCommonData != null && Data.LandTypeCommonData.ClimateRegion != null)
            {
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "DomainId", Data.LandTypeCommonData.ClimateRegion.DomainId, true);
            }

            changeGridDataSource = false;
        }

        /// <summary>
        /// Builds the above-ground biomass list by narrowing on ecozone, region, continent, age
        /// class and plantation in turn. The later steps loosen the filters again when nothing
        /// matches.
        /// </summary>
        private void uneAboveGroundBiomass_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;

            activeUne = uneAboveGroundBiomass;
            uddDataList.DataSource = BindingListAboveGroundBiomass;
            uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();

            // EcoRegion and EcoZone, when Region == ALL
            int ecoZoneId = (Data != null && Data.EcosystemType != null) ? Data.EcosystemType.EcoZoneId : -1;
            // A known ecozone other than 25 is matched against the EcoRegionId column. Otherwise,
            // rows are matched whose EcoZoneName starts with the climate region's Domain, or with
            // an empty string when there is no region.
            if (ecoZoneId != -1 && ecoZoneId != 25)
            {
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "EcoRegionId", ecoZoneId, true);
            }
            else
            {
                string climateRegion = (Data != null && Data.LandTypeCommonData != null && Data.LandTypeCommonData.ClimateRegion != null) ? Data.LandTypeCommonData.ClimateRegion.Domain : string.Empty;
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "EcoZoneName", climateRegion, FilterComparisionOperator.StartsWith, true);
            }

            // Continent
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "RegionId", (Data == null || Data.LandTypeCommonData.Country.Region == null) ? -1 : Data.LandTypeCommonData.Country.Region.Id, true);

            // The continent filter is added only for region id 1, non-plantation land, and a
            // continent type other than 3.
            if (Data.LandTypeCommonData.Country.Region.Id == 1 && !Data.Plantation && Data.ContinentTypeId != 3)
            {
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "ContinentTypeId", (Data != null) ? Data.ContinentTypeId : -1, true);
            }

            // Age Class
            if (Data.AgeClassId != 3)
            {
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "AgeClassId", (Data != null) ? Data.AgeClassId : -1, true);
            }

            // Plantation
            if (Data != null)
            {
                if (Data.Plantation)
                {
                    // For plantations, rows are restricted to Plantation = true and, unless the
                    // type is 9, to the exact plantation type.
                    UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "Plantation", true, true);
                    if (Data.PlantationTypeId != 9)
                    {
                        UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "PlantationTypeId", Data.PlantationTypeId, true);
                    }

                    // Fallback when the exact plantation type has no rows: types 1–4 retry with 4
                    // and types 5–8 retry with 7. For example, type 2 with no matching rows is
                    // re-filtered on PlantationTypeId 4. Any other type keeps the empty result.
                    if (uddDataList.Rows.FilteredInRowCount == 0)
                    {
                        int plType = -1;

                        switch (Data.PlantationTypeId)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                                plType = 4;
                                break;

                            case 5:
                            case 6:
                            case 7:
                            case 8:
                                plType = 7;
                                break;
                        }

                        if (plType != -1)
                        {
                            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "PlantationTypeId", plType, true);
                        }
                    }  
                    
                    // Plantation rows show the plantation name instead of the continent type.
                    uddDataList.DisplayLayout.Bands[0].Columns["PlantationName"].Hidden = false;
                    uddDataList.DisplayLayout.Bands[0].Columns["ContinentType"].Hidden = true;
                }
                else
                {
                    UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "Plantation", false, true);
                    // Natural forest drops any plantation type condition and shows the continent
                    // type column instead of the plantation name.
                    uddDataList.DisplayLayout.Bands[0].ColumnFilters["PlantationTypeId"].ClearFilterConditions();
                    uddDataList.DisplayLayout.Bands[0].Columns["PlantationName"].Hidden = true;
                    uddDataList.DisplayLayout.Bands[0].Columns["ContinentType"].Hidden = false;
                }
            }

            // As a last resort, if all the filters together leave no rows, the age class condition
            // is removed, which widens the list to every age class.
            if (uddDataList.DisplayLayout.Rows.FilteredInRowCount == 0)
            {
                uddDataList.DisplayLayout.Bands[0].ColumnFilters["AgeClassId"].ClearFilterConditions();
            }

            changeGridDataSource = false;
        }

        /// <summary>
        /// Builds the above-ground growth biomass list with the same ecozone, region, continent and
        /// age class steps as the biomass handler. The plantation step differs: instead of retrying
        /// with a grouped type, it ORs in rows whose PlantationTypeId is null.
        /// </summary>
        private void uneAboveGroundGrowthBiomass_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;

            activeUne = uneAboveGroundGrowthBiomass;
            uddDataList.DataSource = BindingListAboveGroundGrowthBiomass;
            uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();

            // EcoRegion and EcoZone, when Region == ALL
            int ecoZoneId = (Data != null && Data.EcosystemType != null) ? Data.EcosystemType.EcoZoneId : -1;
            // A known ecozone other than 25 filters on EcoRegionId; otherwise the EcoZoneName must
            // start with the climate region's Domain.
            if (ecoZoneId != -1 && ecoZoneId != 25)
            {
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "EcoRegionId", ecoZoneId, true);
            }
            else
            {
                string climateRegion = (Data != null && Data.LandTypeCommonData != null && Data.LandTypeCommonData.ClimateRegion != null) ? Data.LandTypeCommonData.ClimateRegion.Domain : string.Empty;
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "EcoZoneName", climateRegion, FilterComparisionOperator.StartsWith, true);
            }

            // Continent
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "RegionId", (Data == null || Data.LandTypeCommonData.Country.Region == null) ? -1 : Data.LandTypeCommonData.Country.Region.Id, true);

            // The continent filter applies only to region id 1, non-plantation land, and a
            // continent type other than 3.
            if (Data.LandTypeCommonData.Country.Region.Id == 1 && !Data.Plantation && Data.ContinentTypeId != 3)
            {
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "ContinentTypeId", (Data != null) ? Data.ContinentTypeId : -1, true);
            }

            // Age Class
            if (Data.AgeClassId != 3)
            {
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "AgeClassId", Data.AgeClassId, true);
            }

            // Plantation
            if (Data != null)
            {
                if (Data.Plantation)
                {                    
                    // Plantation type 9 adds no type condition, so all plantation rows remain.
                    UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "Plantation", true, true);
                    if (data.PlantationTypeId != 9)
                    {
                        UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "PlantationTypeId", (Data != null) ? Data.PlantationTypeId : -1, true);
                        // Some records have no plantation type; keep them as well
                        UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "PlantationTypeId", DBNull.Value, FilterComparisionOperator.Equals, FilterLogicalOperator.Or, false);
                    }

                    // Plantation rows show the plantation name and hide the continent type; the
                    // natural-forest branch below does the reverse.
                    uddDataList.DisplayLayout.Bands[0].Columns["PlantationName"].Hidden = false;
                    uddDataList.DisplayLayout.Bands[0].Columns["ContinentType"].Hidden = true;
                }
                else
                {
                    // Natural forest keeps only non-plantation rows and removes any plantation
                    // type condition.
                    UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "Plantation", false, true);
                    uddDataList.DisplayLayout.Bands[0].ColumnFilters["PlantationTypeId"].ClearFilterConditions();
                    uddDataList.DisplayLayout.Bands[0].Columns["PlantationName"].Hidden = true;
                    uddDataList.DisplayLayout.Bands[0].Columns["ContinentType"].Hidden = false;                    
                }
            }
            
            // If no rows remain, the age class condition is dropped so rows of every age class are
            // offered.
            if (uddDataList.DisplayLayout.Rows.FilteredInRowCount == 0)
            {
                uddDataList.DisplayLayout.Bands[0].ColumnFilters["AgeClassId"].ClearFilterConditions();
            }

            changeGridDataSource = false;
        }

        /// <summary>
        /// Loads reference soil carbon stocks filtered by climate region and soil type. The soil
        /// filter is skipped for -1 and for soil type 8, which lists every soil type.
        /// </summary>
        private void uneReferenceCarbonStock_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;

            activeUne = uneReferenceCarbonStock;
            uddDataList.DataSource = BindingListReferenceCarbonStock;
            uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();

            // Unlike the other handlers, this reads ClimateRegionId directly, so only missing Data
            // or missing common data leaves the climate filter off.
            int climateId = (Data != null && Data.LandTypeCommonData != null) ? Data.LandTypeCommonData.ClimateRegionId : -1;
            if (climateId != -1)
            {
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "ClimateRegionId", climateId, true);                
            }

            int soilId = (Data != null && Data.LandTypeCommonData != null) ? Data.LandTypeCommonData.SoilTypeId : -1;
            if (soilId != -1 && soilId != 8)
            {
                UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0], "SoilTypeId", soilId, true);
            }

            changeGridDataSource = false;
        }

        /// <summary>
        /// Only records uneLandUse as the active editor. Unlike the other handlers, it leaves
        /// uddDataList's data source and filters as they were set last.
        /// </summary>
        private void uneLandUse_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;

            activeUne = uneLandUse;

            changeGridDataSource = false;
        }
    }
}
