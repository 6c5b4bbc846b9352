/*
 * Edits the custom wetland defaults of one CustomLandTypeWetland record through eight numeric
 * editors and three radio buttons. Assigning Data does several things: it subscribes to the
 * record's LandTypeCommonData so that Managed and ClimateRegion changes reach the panel, loads the
 * editors under the initData guard, and sets Enabled. After loading, each editor's ValueChanged
 * handler writes its number straight back into Data. OnActivate must run before any drop-down is
 * opened, because the BeforeEnterEditMode handlers bind the lists it fills. A row picked in the
 * shared grid is copied into the editor that opened it, which then stores it through ValueChanged.
 * Changing the wetland type writes it into Data and raises PropertyChanged with "WetlandType".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Spirit.TranslationManager;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using System.Drawing;

namespace PRILANIX
{
    /// <summary>
    /// Editor panel for the custom defaults of a wetland land type. The radio buttons pick the
    /// wetland type, and that choice decides which label and editor rows are visible. All six
    /// editors that have a drop-down button share one grid, uddDataList, as their list of reference
    /// values. The grid is rebound and refiltered each time one of them enters edit mode.
    /// </summary>
    public class ucLandTypeWetland : UserControl, IUCLandTypeCustom,
        IBusinessData<CustomLandTypeWetland>, IValidator,INotifyPropertyChanged
    {
        #region properties
        #region data
        /// <summary>
        /// The Data setter sets this to true and clears it at the end. dataCondition reads it, so
        /// any ValueChanged raised in between leaves Data untouched. It is false at all other
        /// times, including after the constructor.
        /// </summary>
        private bool initData
        {
            get;
            set;
        }

        #endregion

        #region collegamenti a tabelle di codice

        /// <summary>
        /// OnActivate refills this list as a fresh copy of MngNutrientType.GetItems().
        /// </summary>
        public BindingList<NutrientType> blNutrientType
        {
            get;
            set;
        }

        /// <summary>
        /// Both CO2 factor editors bind this list to uddDataList. They then filter it by the
        /// record's ClimateRegionId and by NutrientTypeId 1 (poor) or 2 (rich).
        /// </summary>
        public BindingList<DefaultEFValue> blCO2DefaultEFValue
        {
            get;
            set;
        }

        /// <summary>
        /// The N2O editor binds this list and filters it by ClimateRegionId and NutrientTypeId 2.
        /// Its rows use the same DefaultValue column as the CO2 list, so one layout method serves
        /// both.
        /// </summary>
        public BindingList<DefaultEFValue> blN2ODefaultEFValue
        {
            get;
            set;
        }

        /// <summary>
        /// OnActivate fills this list from MngAirDryPeatDefaultCFValue, the same manager as the
        /// volume list. It is still a separate BindingList, so the weight and volume editors each
        /// bind their own source.
        /// </summary>
        public BindingList<DefaultCFAirDryPeat> blAirDryPeatWeightDefaultCF
        {
            get;
            set;
        }

        /// <summary>
        /// This is the volume counterpart of blAirDryPeatWeightDefaultCF. It is filled from the
        /// same manager items, but the layout shows the CarbonFractionVolume column instead.
        /// </summary>
        public BindingList<DefaultCFAirDryPeat> blAirDryPeatVolumeDefaultCF
        {
            get;
            set;
        }

        /// <summary>
        /// The dry-matter editor binds this list and filters it by ClimateRegionId only. The
        /// Fraction column is what gets copied into the editor.
        /// </summary>
        public BindingList<DefaultCFDryMatter> blDryMatterDefaultCF
        {
            get;
            set;
        }

        /// <summary>
        /// OnActivate refills this list as a fresh copy of MngAGBiomass.GetItems().
        /// </summary>
        public BindingList<AGBiomass> blAGBiomass
        {
            get;
            set;
        }


        #region .:: managers ::.

        /// <summary>
        /// OnActivate calls GetItems on each of these managers without a null check, so every one
        /// must be assigned before the panel is activated.
        /// </summary>
        public ICodeListManager<NutrientType, int> MngNutrientType
        {
            get;
            set;
        }


        /// <summary>
        /// OnActivate reads this manager into blCO2DefaultEFValue.
        /// </summary>
        public ICodeListManager<DefaultEFValue, int> MngCO2DefaultEFValue
        {
            get;
            set;
        }


        /// <summary>
        /// OnActivate reads this manager into blN2ODefaultEFValue.
        /// </summary>
        public ICodeListManager<DefaultEFValue, int> MngN2ODefaultEFValue
        {
            get;
            set;
        }

        /// <summary>
        /// This single manager feeds both air-dry peat lists, weight and volume.
        /// </summary>
        public ICodeListManager<DefaultCFAirDryPeat, int> MngAirDryPeatDefaultCFValue
        {
            get;
            set;
        }


        /// <summary>
        /// OnActivate reads this manager into blDryMatterDefaultCF.
        /// </summary>
        public ICodeListManager<DefaultCFDryMatter, int> MngDryMatterDefaultCFValue
        {
            get;
            set;
        }


        /// <summary>
        /// OnActivate reads this manager into blAGBiomass.
        /// </summary>
        public ICodeListManager<AGBiomass, int> MngAGBiomass
        {
            get;
            set;
        }

        #endregion
        #endregion
        #endregion

        #region IBusinessData<CustomLandTypeWetland> Members

        /// <summary>
        /// These three strings are the group keys of mngGroups. rbtn_CheckedChanged passes them to
        /// SetGroupControlVisibility and clearUnusedControls.
        /// </summary>
        private const string PEATLAND = "peatland";
        private const string FLOODED_LAND = "flooded_land";
        private const string OTHER_LAND = "other_land";

        /// <summary>
        /// This handler is attached only to the LandTypeCommonData of the current Data. The Data
        /// setter and OnDeactivate remove it.
        /// </summary>
        PropertyChangedEventHandler ehPropertyChanged;

        /// <summary>
        /// This is the editor whose BeforeEnterEditMode ran last. uddDataList_InitializeLayout
        /// reads it to choose a column layout, and uddDataList_AfterSelectChange reads it to choose
        /// which column to copy and where. OnActivate resets it to null.
        /// </summary>
        Infragistics.Win.UltraWinEditors.UltraNumericEditor activeUneControl;
        /// <summary>
        /// This manager maps each wetland type key to its labels and editors. A control can sit in
        /// more than one group, as the four shared flooded-land pairs do.
        /// </summary>
        GroupManager<string, Control> mngGroups;


        /// <summary>
        /// This is the backing field of Data. Handlers read the record through the property, which
        /// returns this same reference.
        /// </summary>
        CustomLandTypeWetland data;
        /// <summary>
        /// When the new value is null, or has no LandTypeCommonData, the editors fall back to
        /// resetControls values, error marks are cleared, and the panel is disabled.
        /// </summary>
        public CustomLandTypeWetland Data
        {
            get { return data; }
            set
            {
                // Detach from the old common data before replacing it, so changes to a previous
                // record no longer toggle Enabled or rerun the type handling.
                if (data != null && data.LandTypeCommonData != null)
                {
                    data.LandTypeCommonData.PropertyChanged-=ehPropertyChanged;
                }
                    
                data = value;
                if (data != null && data.LandTypeCommonData != null)
                {
                    data.LandTypeCommonData.PropertyChanged += ehPropertyChanged;
                }
                // initData stays true until the end of this setter. The ValueChanged handlers
                // fired while the editors are loaded therefore see dataCondition as false and do
                // not write the loaded values back into Data.
                initData = true;
                if (data != null && data.LandTypeCommonData != null)
                {
                    
                    // Checking the stored type's radio button fires rbtn_CheckedChanged only when
                    // the checked state actually changes. If the button was already checked,
                    // visibility and labels stay as the previous record left them.
                    updateControls();
                    // Enabled is assigned here, not compared. The panel is enabled exactly when
                    // the data is managed. The name check runs only for managed data; otherwise
                    // earlier error marks are cleared.
                    if (Enabled = data.LandTypeCommonData.Managed)
                        validateAllControls();
                    else uvWetland.ResetErrorAppearance();
                    
                }
                else
                {
                    // With data null, every ValueChanged raised here sees dataCondition as false,
                    // so nothing is written anywhere.
                    resetControls();
                    uvWetland.ResetErrorAppearance();
                    Enabled = false;
                }
                initData = false;
            }
        }

        /// <summary>
        /// This flag is true only inside the BeforeEnterEditMode handlers, while the shared grid is
        /// rebound and filtered. Every path through them sets it back to false at the end.
        /// </summary>
        private bool changeGridDataSource;

        /// <summary>
        /// validateAllControls clears this flag on a duplicate name, and the uvWetland
        /// ValidationError handler clears it on a failed rule. Only a read of Valid sets it back to
        /// true.
        /// </summary>
        bool valid = true;
        public bool Valid
        {
            get
            {
                // Reading Valid resets the flag and reruns the name check, which shows a message
                // box on every read while the name exists.
                valid = true;
                validateAllControls();
                return valid;
            }
        }

        /// <summary>
        /// Each of these captions for the drop-down grid headers is fetched through getText on
        /// every read, so the current language applies each time a layout is built.
        /// </summary>
        private string LegendDefaultValue
        {
            get { return getText(452); }
        }

        private string LegendNutrientTypeName
        {
            get { return getText(641); }
        }

        private string LegendUncertainty
        {
            get { return getText(485); }
        }

        private string LegendReference
        {
            get { return getText(614); }
        }

        private string LegendRemark
        {
            get { return getText(144); }
        }

        private string LegendEcoRegionName
        {
            get { return getText(642); }
        }

        private string LegendRegionName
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

        private string LegendPartOfTree
        {
            get { return getText(632); }
        }

        /// <summary>
        /// {1} is the translated text and {0} a line break, which gives a two-line header such as
        /// the text over "(t C / t d.m.)". This matches ColHeaderLines = 2 in the layouts.
        /// </summary>
        private string LegendFraction
        {
            get { return string.Format("{1}{0}(t C / t d.m.)", Environment.NewLine, getText(162)); }
        }

        /// <summary>
        /// This uses the same two-line header form as LegendFraction, with the peat-by-weight unit
        /// on the second line.
        /// </summary>
        private string LegendCarbonFractionWeight
        {
            get { return string.Format("{1}{0}(t C / t peat)", Environment.NewLine, 
                getText(643)); }
        }

        /// <summary>
        /// This uses the same two-line header form, with the peat-by-volume unit on the second
        /// line.
        /// </summary>
        private string LegendCarbonFractionVolume
        {
            get { return string.Format("{1}{0}(t C / m3 peat)", Environment.NewLine, 
                getText(810)); }
        }

        #endregion

        /// <summary>
        /// InitializeComponent must come first, because it creates every label and editor that the
        /// later steps touch. It checks rbtnPeatland before attaching CheckedChanged, so
        /// rbtn_CheckedChanged does not run before mngGroups exists.
        /// </summary>
        public ucLandTypeWetland()
        {
            InitializeComponent();
            setLabelByTheLanguage();

            // Kept in a field so the same delegate instance can later be removed from
            // LandTypeCommonData.PropertyChanged.
            ehPropertyChanged = new PropertyChangedEventHandler(LandTypeCommonData_PropertyChanged);
            // A failed rule of any editor in uvWetland sets valid to false through this handler.
            uvWetland.ValidationError += new ValidationErrorHandler(uvCropland_ValidationError);

            // The peatland group holds all eight label and editor pairs. Flooded land holds four:
            // biomass stocks before and after and the dry-matter carbon fraction. Other wetland
            // holds none, so choosing it hides every editor.
            mngGroups = new GroupManager<string, Control>();
            // The same control instance is added to both the peatland and flooded-land groups.
            // SetGroupControlVisibility therefore hides everything before it shows one group.
            mngGroups.AddGroup(PEATLAND, false);
            mngGroups.AddItem2Group(PEATLAND, lblBiomassStockAfter);
            mngGroups.AddItem2Group(PEATLAND, uneBiomassStocksAfter);
            mngGroups.AddItem2Group(PEATLAND, lblCarbonFractionDryMatter);
            mngGroups.AddItem2Group(PEATLAND, uneCarbonFractionDryMatter);
            mngGroups.AddItem2Group(PEATLAND, lblEFNutrientRich);
            mngGroups.AddItem2Group(PEATLAND, uneEFNutrientRich);
            mngGroups.AddItem2Group(PEATLAND, lblEFNutrientPoor);
            mngGroups.AddItem2Group(PEATLAND, uneEFNutrientPoor);
            mngGroups.AddItem2Group(PEATLAND, lblEFn2o);
            mngGroups.AddItem2Group(PEATLAND, uneEFn2o);
            mngGroups.AddItem2Group(PEATLAND, lblCarbonFractionWeight);
            mngGroups.AddItem2Group(PEATLAND, uneCarbonFractionWeight);
            mngGroups.AddItem2Group(PEATLAND, lblCarbonFractionVolume);
            mngGroups.AddItem2Group(PEATLAND, uneCarbonFractionVolume);
            mngGroups.AddItem2Group(PEATLAND, lblBiomassStockBefore);
            mngGroups.AddItem2Group(PEATLAND, uneBiomassStocksBefore);

            // Flooded land keeps only the biomass stock and dry-matter fraction rows.
            mngGroups.AddGroup(FLOODED_LAND, false);
            mngGroups.AddItem2Group(FLOODED_LAND, lblBiomassStockAfter);
            mngGroups.AddItem2Group(FLOODED_LAND, uneBiomassStocksAfter);
            mngGroups.AddItem2Group(FLOODED_LAND, lblCarbonFractionDryMatter);
            mngGroups.AddItem2Group(FLOODED_LAND, uneCarbonFractionDryMatter);

            mngGroups.AddItem2Group(FLOODED_LAND, lblBiomassStockBefore);
            mngGroups.AddItem2Group(FLOODED_LAND, uneBiomassStocksBefore);

            // This group is created empty, so showing it leaves every row hidden.
            mngGroups.AddGroup(OTHER_LAND, false);

            initData = false;
        }

        #region .:: Translation ::.

        /// <summary>
        /// On a TranslationException the exception message is returned as the text instead of being
        /// thrown to the caller.
        /// </summary>
        public string getText(int id)
        {
            // The text is looked up by numeric id in Program.Translator.
            try { return Program.Translator.getTextByID(id); }
            catch (TranslationException ex) { return ex.Message; }
        }

        /// <summary>
        /// The lookup key is the control's full path from UltraUtilities.getFullPath, not a numeric
        /// id.
        /// </summary>
        public string getText(Control ctrl)
        {
            try { return Program.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl)); }
            catch (TranslationException ex) { return ex.Message; }
        }

        /// <summary>
        /// Each label is a translated text followed by a unit suffix. The suffix is a fixed string
        /// and is not translated.
        /// </summary>
        private void setLabelByTheLanguage()
        {
            // Group box and radio button captions come straight from the translator, with no unit
            // suffix.
            gbxLandTypeData.Text = getText(644);
            gbxWetlandType.Text = getText(541);
            rbtnPeatland.Text = getText(645);       //peatland 
            rbtnFloodedLand.Text = getText(811);    //flooded land 
            rbtnOtherLand.Text = getText(812);      //Other land 

            // In the constructor Data is still null, so the default label text is used.
            // rbtn_CheckedChanged switches it once a climate region is known.
            if (Data != null && Data.LandTypeCommonData.ClimateRegion.DomainId == 1)
                lblEFNutrientRich.Text = string.Format("{0} (t C /ha/yr)", getText(1676));
            else
                lblEFNutrientRich.Text = string.Format("{0} (t C /ha/yr)", getText(646   ));
            lblEFNutrientPoor.Text = string.Format("{0} (t C /ha/yr)", getText(647));
            lblEFn2o.Text = string.Format("{0} (kg N2O-N /ha/yr)", getText(648));
            lblBiomassStockAfter.Text = string.Format("{0} (t d.m. / ha)", getText(1644));
            lblCarbonFractionDryMatter.Text = string.Format("{0} (t C / t d.m.)", getText(650));
            lblCarbonFractionWeight.Text = string.Format("{0} (t C / t peat)", getText(651));
            lblCarbonFractionVolume.Text = string.Format("{0} (t C / m3 peat)", getText(806));
            lblBiomassStockBefore.Text = string.Format("{0} (t d.m. / ha)", getText(1677));


        }

        #endregion

        #region function

        /// <summary>
        /// This sets the combo's display and value members. The handler is added only when it is
        /// not null, and calling this twice with the same handler subscribes it twice.
        /// </summary>
        private void SetUltraCombo(UltraCombo uCbx, string displayMember, string valueMember, EventHandler eventHandler)
        {
            uCbx.DisplayMember = displayMember;
            uCbx.ValueMember = valueMember;
            if (eventHandler != null)
                uCbx.ValueChanged += eventHandler;
        }

        /// <summary>
        /// his methos call when a property of LandTypeCommonData has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LandTypeCommonData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Managed toggles the whole panel. A climate region change reruns the type handling,
            // which refreshes visibility and the DomainId-dependent label and re-zeroes the
            // peatland CO2 factors.
            switch (e.PropertyName)
            {
                case "Managed":
                    // Data is not null here: this handler is attached only while the record owning
                    // this common data is held in Data.
                    this.Enabled = Data.LandTypeCommonData.Managed;
                    break;
                case "ClimateRegion":
                    // The null sender skips the WetlandType notification. Only the currently
                    // checked button decides which branch runs.
                    rbtn_CheckedChanged(null, null);
                    break;
            }
        }

        private void uneEFNutrientPoor_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            // changeGridDataSource blocks uddDataList_AfterSelectChange while the shared grid is
            // rebound and refiltered, so a row that becomes selected as a side effect is not
            // copied into an editor.
            changeGridDataSource = true;
            // activeUneControl must be set before DataSource, because binding raises
            // InitializeLayout and uddDataList_InitializeLayout picks the column layout from
            // activeUneControl.
            activeUneControl = uneEFNutrientPoor;
            uddDataList.DataSource = blCO2DefaultEFValue;
            // The grid is shared by six editors, so filters left by the editor opened before are
            // cleared before the new ones are applied.
            uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            // When Data is null, -1 is passed as the climate region filter value.
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0],
                 "ClimateRegionId", (Data != null ? Data.LandTypeCommonData.ClimateRegionId : -1), true);
            // The poor-nutrient editor lists rows with NutrientTypeId 1. The rich-nutrient and N2O
            // editors list rows with 2.
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0],
                 "NutrientTypeId", 1, true);
            changeGridDataSource = false;
        }

        /// <summary>
        /// This runs the same steps as the poor-nutrient handler on the same CO2 list. Only the
        /// nutrient filter value differs.
        /// </summary>
        private void uneEFNutrientRich_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;
            activeUneControl = uneEFNutrientRich;
            uddDataList.DataSource = blCO2DefaultEFValue;
            uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0],
                 "ClimateRegionId", (Data != null ? Data.LandTypeCommonData.ClimateRegionId : -1), true);
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0],
                 "NutrientTypeId", 2, true);
            changeGridDataSource = false;
        }

        /// <summary>
        /// The N2O editor binds its own list, but InitializeLayout gives it the same column layout
        /// as the CO2 editors, with a kg N2O-N unit.
        /// </summary>
        private void uneEFn2o_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;
            activeUneControl = uneEFn2o;
            uddDataList.DataSource = blN2ODefaultEFValue;
            uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0],
                 "ClimateRegionId", (Data != null ? Data.LandTypeCommonData.ClimateRegionId : -1), true);
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0],
                 "NutrientTypeId", 2, true);
            changeGridDataSource = false;
        }

        /// <summary>
        /// The biomass stock editors have no drop-down button. This handler therefore leaves the
        /// grid and activeUneControl as the last drop-down editor set them.
        /// </summary>
        private void uneBiomassStocks_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Dry-matter rows carry no nutrient type, so only the climate region filter is applied.
        /// </summary>
        private void uneCarbonFractionDryMatter_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;
            activeUneControl = uneCarbonFractionDryMatter;
            uddDataList.DataSource = blDryMatterDefaultCF;
            uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0],
                 "ClimateRegionId", (Data != null ? Data.LandTypeCommonData.ClimateRegionId : -1), true);
            changeGridDataSource = false;
        }

        private void uneCarbonFractionAirDryPeatWeight_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;
            activeUneControl = uneCarbonFractionWeight;
            // Both air-dry peat lists hold DefaultCFAirDryPeat items. Clearing the source first
            // makes the grid bind anew and lay out again for this editor, which shows one fraction
            // column and hides the other.
            uddDataList.DataSource = null;
            uddDataList.DataSource = blAirDryPeatWeightDefaultCF;
            uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0],
                 "ClimateRegionId", (Data != null ? Data.LandTypeCommonData.ClimateRegionId : -1), true);
            changeGridDataSource = false;
        }

        private void uneCarbonFractionAirDryPeatVolume_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            changeGridDataSource = true;
            activeUneControl = uneCarbonFractionVolume;
            // Same fresh bind as for the weight list, here so the volume column is the one shown.
            uddDataList.DataSource = null;
            uddDataList.DataSource = blAirDryPeatVolumeDefaultCF;
            uddDataList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            UltraUtilities.ApplyGenericFilter(uddDataList.DisplayLayout.Bands[0],
                 "ClimateRegionId", (Data != null ? Data.LandTypeCommonData.ClimateRegionId : -1), true);
            changeGridDataSource = false;
        }
        
        /// <summary>
        /// Settings shared by every layout of the drop-down grid: a single band, no column chooser,
        /// and columns sized to all rows, with the last one stretched.
        /// </summary>
        private void commonLayoutInitialization(InitializeLayoutEventArgs e)
        {
            e.Layout.ColumnChooserEnabled = DefaultableBoolean.False;
            e.Layout.ViewStyle = ViewStyle.SingleBand;
            e.Layout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            // ExtendLastColumn replaces the ResizeAllColumns that InitializeComponent sets, for
            // every layout that calls this method.
            e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
        }

        private void uddDataList_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Every cell is disabled, so the grid serves only to pick a row. The column layout
            // follows the editor that opened it.
            if (!(sender is UltraGrid))
                return;
            UltraGrid ug = (UltraGrid)sender;
            // Single-row selection means AfterSelectChange always finds at most one ActiveRow to
            // copy from.
            ug.DisplayLayout.Override.SelectTypeRow = SelectType.Single;

            foreach (UltraGridColumn column in ug.DisplayLayout.Bands[0].Columns)
            {
                // Cells are disabled, and InitializeComponent sets CellClickAction to RowSelect. A
                // click therefore selects a whole row instead of editing a cell.
                column.CellActivation = Activation.Disabled;
            }
            // With no active editor, as right after OnActivate, none of the specific layouts is
            // applied.
            if (activeUneControl == uneEFNutrientRich || activeUneControl == uneEFNutrientPoor)
                initializeLayout_EFNutrient(sender, e, "(t C /ha/yr)");
            else if (activeUneControl == uneEFn2o)
                initializeLayout_EFNutrient(sender, e, "(kg N2O-N /ha/yr)");
            else if (activeUneControl == uneCarbonFractionDryMatter)
                initializeLayout_CFDryMatter(sender, e);
            else if (activeUneControl == uneCarbonFractionWeight)
                initializeLayout_CFAirDryPeatWeight(sender, e);
            else if (activeUneControl == uneCarbonFractionVolume)
                initializeLayout_CFAirDryPeatVolume(sender, e);
        }

        
        /// <summary>
        /// unit is appended as the second header line; with null the caption is the legend alone.
        /// </summary>
        private void initializeLayout_EFNutrient(object sender, InitializeLayoutEventArgs e, string unit)
        {
            commonLayoutInitialization(e);
            e.Layout.Bands[0].ColHeaderLines = 2;

            // These identifier and filter-key columns are hidden. The remaining four are ordered
            // by VisiblePosition 0 to 3 below.
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["FactorId"].Hidden = true;
            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["NutrientTypeId"].Hidden = true;
            e.Layout.Bands[0].Columns["NutrientTypeName"].Hidden = true;

            // DefaultValue is right-aligned and 80 wide. It is multi-line so its two-line header
            // fits, for example the legend over "(t C /ha/yr)".
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["DefaultValue"],  HAlign.Right);
            e.Layout.Bands[0].Columns["DefaultValue"].Width = 80;
            e.Layout.Bands[0].Columns["DefaultValue"].CellMultiLine = DefaultableBoolean.True;
            
            if (unit != null)
                e.Layout.Bands[0].Columns["DefaultValue"].Header.Caption = 
                    string.Format("{1}{0}{2}", Environment.NewLine, LegendDefaultValue, unit);
            else
                e.Layout.Bands[0].Columns["DefaultValue"].Header.Caption = LegendDefaultValue;
            e.Layout.Bands[0].Columns["DefaultValue"].Header.VisiblePosition = 0;


            // The additional-info columns share the colour from
            // Properties.Settings.Default.ColumnColorAdditionalInfo, which sets them apart from
            // the value column.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Uncertainty"],
                 Properties.Settings.Default.ColumnColorAdditionalInfo, 100, HAlign.Left,
                 DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["Uncertainty"].Header.Caption = LegendUncertainty;
            e.Layout.Bands[0].Columns["Uncertainty"].Header.VisiblePosition = 1;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Reference"],
                 Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left,
                 DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["Reference"].Header.Caption = LegendReference;
            e.Layout.Bands[0].Columns["Reference"].Header.VisiblePosition = 2;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Remark"],
                 Properties.Settings.Default.ColumnColorAdditionalInfo, 100, HAlign.Left,
                 DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["Remark"].Header.Caption = LegendRemark;
            e.Layout.Bands[0].Columns["Remark"].Header.VisiblePosition = 3;

            // The grid style is applied after all columns are configured.
            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// This layout expects eco-region, region, value and interval columns. It sets the common
        /// options inline instead of calling commonLayoutInitialization, so no column autosize or
        /// ExtendLastColumn is applied.
        /// </summary>
        private void initializeLayout_BiomassStocks(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Bands[0].ColHeaderLines = 2;
            e.Layout.ColumnChooserEnabled = DefaultableBoolean.False;
            e.Layout.ViewStyle = ViewStyle.SingleBand;
            e.Layout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;

            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["EcoRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["RegionId"].Hidden = true;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["EcoRegionName"],
                 Properties.Settings.Default.ColumnColorAdditionalInfo, 200, HAlign.Left,
                 DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["EcoRegionName"].Header.Caption = LegendEcoRegionName;
            e.Layout.Bands[0].Columns["EcoRegionName"].Header.VisiblePosition = 0;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["RegionName"],
                 Properties.Settings.Default.ColumnColorAdditionalInfo, 130, HAlign.Left,
                 DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["RegionName"].Header.Caption = LegendRegionName;
            e.Layout.Bands[0].Columns["RegionName"].Header.VisiblePosition = 1;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Value"],  HAlign.Right);
            e.Layout.Bands[0].Columns["Value"].Width = 80;
            e.Layout.Bands[0].Columns["Value"].CellMultiLine = DefaultableBoolean.True;

            // The value header is two lines: the translated legend, then the "(t d.m. / ha)" unit.
            e.Layout.Bands[0].Columns["Value"].Header.Caption =
                string.Format("{1}{0}(t d.m. / ha)", Environment.NewLine, LegendValue);

            e.Layout.Bands[0].Columns["Value"].Header.VisiblePosition = 2;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Interval"],
                 Properties.Settings.Default.ColumnColorAdditionalInfo, 80, HAlign.Right,
                 DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["Interval"].Header.Caption = LegendInterval;
            e.Layout.Bands[0].Columns["Interval"].Header.VisiblePosition = 3;

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// Four columns are shown, in order: PartOfTree, Fraction, Interval and Reference.
        /// AfterSelectChange copies the Fraction cell into the dry-matter editor.
        /// </summary>
        private void initializeLayout_CFDryMatter(object sender, InitializeLayoutEventArgs e)
        {
            commonLayoutInitialization(e);

            e.Layout.Bands[0].ColHeaderLines = 2;

            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["PartOfTree"],
                Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left,
                DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["PartOfTree"].Header.Caption = LegendPartOfTree;
            e.Layout.Bands[0].Columns["PartOfTree"].Header.VisiblePosition = 0;

            // Fraction is centred and 100 wide, with the two-line LegendFraction header.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Fraction"], HAlign.Center);
            e.Layout.Bands[0].Columns["Fraction"].Width = 100;
            e.Layout.Bands[0].Columns["Fraction"].CellMultiLine = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["Fraction"].Header.Caption = LegendFraction;
            e.Layout.Bands[0].Columns["Fraction"].Header.VisiblePosition = 1;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Interval"],
                Properties.Settings.Default.ColumnColorAdditionalInfo, HAlign.Right);

            e.Layout.Bands[0].Columns["Interval"].Header.Caption = LegendInterval;
            e.Layout.Bands[0].Columns["Interval"].Header.VisiblePosition = 2;

            e.Layout.Bands[0].Columns["Interval"].Width = 100;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Reference"],
                Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left,
                DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["Reference"].Header.Caption = LegendReference;
            e.Layout.Bands[0].Columns["Reference"].Header.VisiblePosition = 3;

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// CarbonFractionVolume is hidden, leaving the nutrient type name and CarbonFractionWeight.
        /// AfterSelectChange copies the weight cell.
        /// </summary>
        private void initializeLayout_CFAirDryPeatWeight(object sender, InitializeLayoutEventArgs e)
        {
            commonLayoutInitialization(e);

            e.Layout.Bands[0].ColHeaderLines = 2;

            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["FactorId"].Hidden = true;
            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["NutrientTypeId"].Hidden = true;
            e.Layout.Bands[0].Columns["CarbonFractionVolume"].Hidden = true;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["NutrientTypeName"],
                Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left,
                DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["NutrientTypeName"].Header.Caption = LegendNutrientTypeName;
            e.Layout.Bands[0].Columns["NutrientTypeName"].Header.VisiblePosition = 0;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["CarbonFractionWeight"],
                150, HAlign.Right, DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["CarbonFractionWeight"].Header.Caption = LegendCarbonFractionWeight;
            e.Layout.Bands[0].Columns["CarbonFractionWeight"].Header.VisiblePosition = 1;

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// This mirrors the weight layout with the roles swapped. CarbonFractionWeight is hidden
        /// and CarbonFractionVolume is shown and copied.
        /// </summary>
        private void initializeLayout_CFAirDryPeatVolume(object sender, InitializeLayoutEventArgs e)
        {
            commonLayoutInitialization(e);

            e.Layout.Bands[0].ColHeaderLines = 2;

            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["FactorId"].Hidden = true;
            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["NutrientTypeId"].Hidden = true;
            e.Layout.Bands[0].Columns["CarbonFractionWeight"].Hidden = true;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["NutrientTypeName"],
                Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left,
                DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["NutrientTypeName"].Header.Caption = LegendNutrientTypeName;
            e.Layout.Bands[0].Columns["NutrientTypeName"].Header.VisiblePosition = 0;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["CarbonFractionVolume"],
                150, HAlign.Right, DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["CarbonFractionVolume"].Header.Caption = LegendCarbonFractionVolume;
            e.Layout.Bands[0].Columns["CarbonFractionVolume"].Header.VisiblePosition = 1;

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// The Data setter calls this only when a record with common data is present. The fallbacks
        /// for a null Data apply to any other caller.
        /// </summary>
        private void updateControls()
        {
            if (Data != null)
            {
                // The radio button is set before the editor values because checking it runs
                // rbtn_CheckedChanged, which zeroes the CO2 factor editors. The values loaded
                // below then overwrite those zeros.
                switch (Data.CustomWetlandType)
                {
                    // A CustomWetlandType outside the three cases leaves the radio buttons as they
                    // are.
                    case CustomLandTypeWetland.WetlandType.Peatland:
                        rbtnPeatland.Checked = true;
                        break;
                    case CustomLandTypeWetland.WetlandType.FloodedLand:
                        rbtnFloodedLand.Checked = true;
                        break;
                    case CustomLandTypeWetland.WetlandType.OtherLand:
                        rbtnOtherLand.Checked = true;
                        break;
                }
            }
            // Each stored value is written to its editor. Its ValueChanged handler then runs with
            // initData true and does not write it back.
            uneBiomassStocksAfter.Value = Data != null ? Data.DefaultBiomassStockAfter : 0.0;
            uneCarbonFractionWeight.Value = Data != null ? Data.DefaultCarbonFractionAirDryPeatWeight : 0.0;
            uneCarbonFractionVolume.Value = Data != null ? Data.DefaultCarbonFractionAirDryPeatVolume : 0.0;
            // 0.5 is the dry-matter fallback when there is no record, the same value resetControls
            // uses.
            uneCarbonFractionDryMatter.Value = Data != null ? Data.DefaultCarbonFractionDryMatter : 0.5;
            uneEFn2o.Value = Data != null ? Data.DefaultEFValueN2O : 0.0;
            uneEFNutrientPoor.Value = Data != null ? Data.DefaultEFValuePoorNutrient : 0.0;
            uneEFNutrientRich.Value = Data != null ? Data.DefaultEFValueRichNutrient : 0.0;
            uneBiomassStocksBefore.Value = Data != null ? Data.DefaultBiomassStockBefore: 0.0;
        }

        /// <summary>
        /// This is called only from the Data setter's branch for a missing record, while initData
        /// is true.
        /// </summary>
        private void resetControls()
        {
            uneBiomassStocksAfter.Value = 0.0;
            uneCarbonFractionWeight.Value = 0.0;
            uneCarbonFractionVolume.Value = 0.0;
            // The dry-matter editor falls back to 0.5, and every other editor listed here to 0.0.
            uneCarbonFractionDryMatter.Value = 0.5;
            uneEFn2o.Value = 0.0;
            uneEFNutrientPoor.Value = 0.0;
            uneEFNutrientRich.Value = 0.0;
        }

        #endregion

        #region event
        #region input control event

        /// <summary>
        /// True only when there is a record and the editors are not being loaded from it. Every
        /// ValueChanged handler checks it before writing to Data.
        /// </summary>
        private bool dataCondition
        {
            get { return Data != null && !initData; }
        }

        private void uneEFNutrientRich_ValueChanged(object sender, EventArgs e)
        {
            // A null editor value is skipped, so an emptied editor leaves the last stored value in
            // Data.
            if (dataCondition && uneEFNutrientRich.Value != null)
                Data.DefaultEFValueRichNutrient = Convert.ToDouble(uneEFNutrientRich.Value);
        }

        private void uneEFNutrientPoor_ValueChanged(object sender, EventArgs e)
        {
            // Same pattern as the rich-nutrient handler: a null value leaves the stored factor
            // unchanged.
            if (dataCondition && uneEFNutrientPoor.Value != null)
                Data.DefaultEFValuePoorNutrient = Convert.ToDouble(uneEFNutrientPoor.Value);
        }

        private void uneEFn2o_ValueChanged(object sender, EventArgs e)
        {
            // The N2O editor writes to DefaultEFValueN2O under the same guard.
            if (dataCondition && uneEFn2o.Value != null)
                Data.DefaultEFValueN2O = Convert.ToDouble(uneEFn2o.Value);
        }

        private void uneBiomassStocks_ValueChanged(object sender, EventArgs e)
        {
            // This handler serves only the after-conversion editor. The before-conversion editor
            // has its own handler below.
            if (dataCondition && uneBiomassStocksAfter.Value != null)
                Data.DefaultBiomassStockAfter = Convert.ToDouble(uneBiomassStocksAfter.Value);
        }

        private void uneBiomassStocksBefore_ValueChanged(object sender, EventArgs e)
        {
            // Stores the stock present before conversion, under the same guard and null check.
            if (dataCondition && uneBiomassStocksBefore.Value != null)
                Data.DefaultBiomassStockBefore = Convert.ToDouble(uneBiomassStocksBefore.Value);
        }

        private void uneCarbonFractionDryMatter_ValueChanged(object sender, EventArgs e)
        {
            // Stores the dry-matter fraction. The same path applies when clearUnusedControls or
            // updateControls sets the value.
            if (dataCondition && uneCarbonFractionDryMatter.Value != null)
                Data.DefaultCarbonFractionDryMatter = Convert.ToDouble(uneCarbonFractionDryMatter.Value);
        }

        private void uneCarbonFractionAirDryPeatWeight_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && uneCarbonFractionWeight != null)
                Data.DefaultCarbonFractionAirDryPeatWeight = Convert.ToDouble(uneCarbonFractionWeight.Value);
        }

        private void uneCarbonFractionAirDryPeatVolume_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && uneCarbonFractionVolume != null)
                Data.DefaultCarbonFractionAirDryPeatVolume = Convert.ToDouble(uneCarbonFractionVolume.Value);
        }

        #endregion

        private void uddDataList_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            // Ignore selections that are not rows, and selections raised while a
            // BeforeEnterEditMode handler is rebinding the grid.
            if (e.Type != typeof(UltraGridRow) || changeGridDataSource)
                return;

            if (!(sender is UltraGrid)) 
                return;
            UltraGrid ug = (UltraGrid)sender;

            // When no row is active, for example when the filters leave the list empty, nothing is
            // copied and focus does not move.
            if (ug.ActiveRow == null)
                return;

            if (!(sender is UltraGrid))
                return;

            // Each editor reads its own column: DefaultValue for the three emission factors,
            // Fraction for dry matter, and the matching air-dry peat column for weight or volume.
            if (activeUneControl == uneEFNutrientRich || activeUneControl == uneEFNutrientPoor ||
                activeUneControl == uneEFn2o)
            {
                // The three emission-factor tables share the DefaultValue column name, so one line
                // serves all three editors.
                activeUneControl.Value = ug.ActiveRow.Cells["DefaultValue"].Value;
            }
            else if (activeUneControl == uneCarbonFractionDryMatter)
            {
                activeUneControl.Value = ug.ActiveRow.Cells["Fraction"].Value;
            }
            else if (activeUneControl == uneCarbonFractionWeight)
            {
                activeUneControl.Value = ug.ActiveRow.Cells["CarbonFractionWeight"].Value;
            }
            else if (activeUneControl == uneCarbonFractionVolume)
            {
                activeUneControl.Value = ug.ActiveRow.Cells["CarbonFractionVolume"].Value;
            }
            // Setting Value above has already stored the choice in Data through ValueChanged.
            // Focus goes back to the editor afterwards.
            activeUneControl.Focus();
        }

        #endregion 
        #region validation

        /// <summary>
        /// The duplicate name check asks Data.NameExists each time. No result is cached between
        /// calls.
        /// </summary>
        private void validateAllControls()
        {
            // Only the duplicate name is checked here. The required-value rules of the editors
            // report through uvWetland.
            if (Data != null && Data.NameExists()) //name already exists!!!
            {
                // Message text and caption are both translator ids. The box blocks until the user
                // confirms it.
                System.Windows.Forms.MessageBox.Show(getText(1714), getText(122),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                valid = false;
            }
        }
        #endregion

        /// <summary>
        /// A failed rule of uvWetland marks the panel invalid until the next read of Valid resets
        /// the flag.
        /// </summary>
        private void uvCropland_ValidationError(object sender, Infragistics.Win.Misc.ValidationErrorEventArgs e)
        {
            valid = false;
        }

        #region manage event
        #region rbo

        /// <summary>
        /// Everything is hidden first because peatland and flooded land share four pairs. Only the
        /// controls of groupName are then set to the given visibility, so passing false leaves the
        /// whole list hidden.
        /// </summary>
        private void SetGroupControlVisibility(string groupName, bool visible)
        {
            //first I hide all the properties 
            mngGroups.ExecuteAction(delegate(Control ctrl)
            {
                // ExecuteAction without a group name visits the controls of every group, so this
                // hides all eight pairs.
                ctrl.Visible = false;
            });
            //then I restore the visibility of the properties in the group named groupName
            mngGroups.ExecuteAction(groupName, delegate(Control ctrl)
            {
                // Because of the step before, passing false here leaves the whole list hidden.
                ctrl.Visible = visible;
            });
        }

        private void changeGroupTexts(string groupName)
        {
            
        }

        /// <summary>
        /// Every UltraNumericEditor among the controls of the two named groups is set to
        /// defaultValue; labels fail the type test and are skipped. Each change goes through
        /// ValueChanged into Data when initData is false. For example, the dry-matter fraction 0.5
        /// becomes 0.0 on leaving peatland.
        /// </summary>
        private void clearUnusedControls(string groupNameA, string groupNameB, double defaultValue)
        {
            mngGroups.ExecuteAction(delegate(Control ctrl)
            {
                if (ctrl is UltraNumericEditor)
                    ((UltraNumericEditor)ctrl).Value = defaultValue;
            }, groupNameA, groupNameB);
        }

        private void rbtn_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires for the button being cleared, so WetlandType is announced
            // only for the newly checked one. When called with a null sender after a climate
            // region change, no notification is raised and only visibility and labels are
            // refreshed.
            if (bds != null && sender is RadioButton && ((RadioButton)sender).Checked)
                bds.Invoke(this, new PropertyChangedEventArgs("WetlandType"));
            // The branches are exclusive. If no button is checked, the else branch runs and treats
            // the choice as other land.
            if (rbtnPeatland.Checked)
            {
                // The type is written into Data whether or not initData is set. The other
                // wetland-type branches do the same.
                if (Data != null)
                    Data.CustomWetlandType = CustomLandTypeWetland.WetlandType.Peatland;
                
                changeGroupTexts(PEATLAND);
                SetGroupControlVisibility(PEATLAND, true);
                // Setting these editors writes 0 into Data through the ValueChanged handlers
                // unless initData is set.
                uneEFNutrientPoor.Value = 0.0;
                uneEFNutrientRich.Value = 0.0;

                // The rich-nutrient row is shown explicitly after the group step. When
                // ClimateRegion is null, the poor row keeps the visibility the group gave it,
                // which is shown.
                uneEFNutrientRich.Visible = lblEFNutrientRich.Visible = true;

                // For a climate region with DomainId 1, only the rich-nutrient factor row is
                // shown, under a different label text. The poor-nutrient row is hidden.
                if (Data != null && Data.LandTypeCommonData.ClimateRegion != null)
                    uneEFNutrientPoor.Visible = lblEFNutrientPoor.Visible =
                        !(Data.LandTypeCommonData.ClimateRegion.DomainId == 1);
                

                if (Data != null && Data.LandTypeCommonData.ClimateRegion != null)
                {
                    // Example: DomainId 1 shows only the rich row, labelled with text 1676. Any
                    // other DomainId shows both rows, with the rich label from text 646.
                    if (Data.LandTypeCommonData.ClimateRegion.DomainId == 1)
                        lblEFNutrientRich.Text = string.Format("{0} (t C /ha/yr)", getText(1676));
                    else lblEFNutrientRich.Text = string.Format("{0} (t C /ha/yr)", getText(646));
                }

            }
            else if(rbtnFloodedLand.Checked)
            {
                if (Data != null)
                    Data.CustomWetlandType = CustomLandTypeWetland.WetlandType.FloodedLand;
                changeGroupTexts(FLOODED_LAND);
                // Editor values set here reach Data through the ValueChanged handlers whenever
                // initData is false.
                clearUnusedControls(PEATLAND, FLOODED_LAND, 0.0);
                SetGroupControlVisibility(FLOODED_LAND, true);
            }
            else
            {
                if (Data != null)
                    Data.CustomWetlandType = CustomLandTypeWetland.WetlandType.OtherLand;
                // OTHER_LAND has no members, so this zeroes only the peatland editors, and the
                // next line hides every row.
                clearUnusedControls(PEATLAND, OTHER_LAND, 0.0);
                SetGroupControlVisibility(OTHER_LAND, true);
            }

        }

        #endregion

        private void ucLandTypeWetland_VisibleChanged(object sender, EventArgs e)
        {
            // Hiding the panel drops Data. That detaches from its common data, resets the editors
            // and disables the panel.
            if (!Visible && Data != null)
                Data = null;
        }
        #endregion

        #region IUCLand Members

        public void OnActivate()
        {
            // Each activation reloads every reference list from its manager, so all managers must
            // be set before the call. Weight and volume get separate lists from the same manager,
            // so each can be bound on its own.
            activeUneControl = null;
            // Each list is built from a new List copy of GetItems. Replacing these properties does
            // not rebind the grid; the new lists are used at the next BeforeEnterEditMode.
            blNutrientType = new BindingList<NutrientType>(new List<NutrientType>(MngNutrientType.GetItems()));
            blCO2DefaultEFValue = new BindingList<DefaultEFValue>(new List<DefaultEFValue>(MngCO2DefaultEFValue.GetItems()));
            blN2ODefaultEFValue = new BindingList<DefaultEFValue>(new List<DefaultEFValue>(MngN2ODefaultEFValue.GetItems()));
            blAirDryPeatWeightDefaultCF = new BindingList<DefaultCFAirDryPeat>(new List<DefaultCFAirDryPeat>(MngAirDryPeatDefaultCFValue.GetItems()));
            blAirDryPeatVolumeDefaultCF = new BindingList<DefaultCFAirDryPeat>(new List<DefaultCFAirDryPeat>(MngAirDryPeatDefaultCFValue.GetItems()));
            blDryMatterDefaultCF = new BindingList<DefaultCFDryMatter>(new List<DefaultCFDryMatter>(MngDryMatterDefaultCFValue.GetItems()));
            blAGBiomass = new BindingList<AGBiomass>(new List<AGBiomass>(MngAGBiomass.GetItems()));
        }

        public void OnDeactivate()
        {
            // Only the subscription is removed. Data stays set, and a later Data assignment
            // detaches again without effect.
            if (Data != null && Data.LandTypeCommonData != null) 
                Data.LandTypeCommonData.PropertyChanged -= ehPropertyChanged;
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// This is the backing delegate of PropertyChanged. In this class only rbtn_CheckedChanged
        /// invokes it, with "WetlandType".
        /// </summary>
        PropertyChangedEventHandler bds;
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free add: the swap is retried until no other thread has replaced bds between
            // the read and CompareExchange.
            add
            {
                PropertyChangedEventHandler current = this.bds;
                PropertyChangedEventHandler was;
                do
                {
                    was = current;
                    // Delegate.Combine returns value itself when bds is null, so the first
                    // subscriber needs no special case.
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(was, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.bds, combined, was);
                } while ((object)current != (object)was);
            }
            // The same retry pattern for removal. Removing a handler that is not present leaves
            // the list unchanged.
            remove
            {
                PropertyChangedEventHandler current = this.bds;
                PropertyChangedEventHandler was;
                do
                {
                    was = current;
                    // Delegate.Remove returns null when the last handler is removed, and bds
                    // becomes null again.
                    PropertyChangedEventHandler removed = (PropertyChangedEventHandler)Delegate.Remove(was, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.bds, removed, was);
                } while ((object)current != (object)was);
            }
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// components is the container that uvWetland was created with, so disposing it also
        /// disposes the validator.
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
        /// Every numeric editor is required in validation group "vgCropland" and limited to 0
        /// through 100000, with up to three decimals. The six editors with a drop-down button all
        /// use uddDataList. The two biomass stock editors have none.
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
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton3 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton4 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton5 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton6 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.Misc.ValidationGroup validationGroup1 = new Infragistics.Win.Misc.ValidationGroup("vgCropland");
            this.uddDataList = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.gbxLandTypeData = new System.Windows.Forms.GroupBox();
            this.gbxWetlandType = new System.Windows.Forms.GroupBox();
            this.rbtnOtherLand = new System.Windows.Forms.RadioButton();
            this.rbtnFloodedLand = new System.Windows.Forms.RadioButton();
            this.rbtnPeatland = new System.Windows.Forms.RadioButton();
            this.uneCarbonFractionVolume = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblCarbonFractionVolume = new System.Windows.Forms.Label();
            this.uneCarbonFractionWeight = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblCarbonFractionWeight = new System.Windows.Forms.Label();
            this.uneCarbonFractionDryMatter = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblCarbonFractionDryMatter = new System.Windows.Forms.Label();
            this.uneBiomassStocksAfter = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblBiomassStockAfter = new System.Windows.Forms.Label();
            this.uneEFn2o = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblEFn2o = new System.Windows.Forms.Label();
            this.uneEFNutrientPoor = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblEFNutrientPoor = new System.Windows.Forms.Label();
            this.uneEFNutrientRich = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblEFNutrientRich = new System.Windows.Forms.Label();
            this.uvWetland = new Infragistics.Win.Misc.UltraValidator(this.components);
            this.lblBiomassStockBefore = new System.Windows.Forms.Label();
            this.uneBiomassStocksBefore = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            ((System.ComponentModel.ISupportInitialize)(this.uddDataList)).BeginInit();
            this.gbxLandTypeData.SuspendLayout();
            this.gbxWetlandType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneCarbonFractionVolume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCarbonFractionWeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCarbonFractionDryMatter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassStocksAfter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneEFn2o)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneEFNutrientPoor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneEFNutrientRich)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uvWetland)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassStocksBefore)).BeginInit();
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
            this.uddDataList.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.uddDataList.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            appearance4.BackColor = System.Drawing.Color.FromArgb(168, 167, 191);
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(112, 111, 145);
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.uddDataList.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(168, 167, 191);
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(112, 111, 145);
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.uddDataList.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.uddDataList.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.uddDataList.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.uddDataList.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.uddDataList.Location = new System.Drawing.Point(3, 22);
            this.uddDataList.Name = "uddDataList";
            this.uddDataList.Size = new System.Drawing.Size(718, 295);
            this.uddDataList.TabIndex = 62;
            this.uddDataList.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChangeOrLostFocus;
            this.uddDataList.Visible = false;
            this.uddDataList.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uddDataList_InitializeLayout);
            this.uddDataList.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.uddDataList_AfterSelectChange);
            // 
            // gbxLandTypeData
            // 
            this.gbxLandTypeData.Controls.Add(this.gbxWetlandType);
            this.gbxLandTypeData.Controls.Add(this.uneBiomassStocksBefore);
            this.gbxLandTypeData.Controls.Add(this.lblBiomassStockBefore);
            this.gbxLandTypeData.Controls.Add(this.uneCarbonFractionVolume);
            this.gbxLandTypeData.Controls.Add(this.lblCarbonFractionVolume);
            this.gbxLandTypeData.Controls.Add(this.uneCarbonFractionWeight);
            this.gbxLandTypeData.Controls.Add(this.lblCarbonFractionWeight);
            this.gbxLandTypeData.Controls.Add(this.uneCarbonFractionDryMatter);
            this.gbxLandTypeData.Controls.Add(this.lblCarbonFractionDryMatter);
            this.gbxLandTypeData.Controls.Add(this.uneBiomassStocksAfter);
            this.gbxLandTypeData.Controls.Add(this.lblBiomassStockAfter);
            this.gbxLandTypeData.Controls.Add(this.uneEFn2o);
            this.gbxLandTypeData.Controls.Add(this.lblEFn2o);
            this.gbxLandTypeData.Controls.Add(this.uneEFNutrientPoor);
            this.gbxLandTypeData.Controls.Add(this.lblEFNutrientPoor);
            this.gbxLandTypeData.Controls.Add(this.uneEFNutrientRich);
            this.gbxLandTypeData.Controls.Add(this.lblEFNutrientRich);
            this.gbxLandTypeData.Controls.Add(this.uddDataList);
            this.gbxLandTypeData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxLandTypeData.Location = new System.Drawing.Point(0, 0);
            this.gbxLandTypeData.Name = "gbxLandTypeData";
            this.gbxLandTypeData.Size = new System.Drawing.Size(860, 330);
            this.gbxLandTypeData.TabIndex = 37;
            this.gbxLandTypeData.TabStop = false;
            this.gbxLandTypeData.Text = "Wetland Data";
            // 
            // gbxWetlandType
            // 
            this.gbxWetlandType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.gbxWetlandType.Controls.Add(this.rbtnOtherLand);
            this.gbxWetlandType.Controls.Add(this.rbtnFloodedLand);
            this.gbxWetlandType.Controls.Add(this.rbtnPeatland);
            this.gbxWetlandType.Location = new System.Drawing.Point(6, 19);
            this.gbxWetlandType.Name = "gbxWetlandType";
            this.gbxWetlandType.Size = new System.Drawing.Size(157, 304);
            this.gbxWetlandType.TabIndex = 80;
            this.gbxWetlandType.TabStop = false;
            this.gbxWetlandType.Text = "Type";
            // 
            // rbtnOtherLand
            // 
            this.rbtnOtherLand.AutoSize = true;
            this.rbtnOtherLand.Location = new System.Drawing.Point(11, 65);
            this.rbtnOtherLand.Name = "rbtnOtherLand";
            this.rbtnOtherLand.Size = new System.Drawing.Size(91, 17);
            this.rbtnOtherLand.TabIndex = 2;
            this.rbtnOtherLand.Text = "Other wetland";
            this.rbtnOtherLand.UseVisualStyleBackColor = true;
            this.rbtnOtherLand.CheckedChanged += new System.EventHandler(this.rbtn_CheckedChanged);
            // 
            // rbtnFloodedLand
            // 
            this.rbtnFloodedLand.AutoSize = true;
            this.rbtnFloodedLand.Location = new System.Drawing.Point(11, 42);
            this.rbtnFloodedLand.Name = "rbtnFloodedLand";
            this.rbtnFloodedLand.Size = new System.Drawing.Size(86, 17);
            this.rbtnFloodedLand.TabIndex = 1;
            this.rbtnFloodedLand.Text = "Flooded land";
            this.rbtnFloodedLand.UseVisualStyleBackColor = true;
            this.rbtnFloodedLand.CheckedChanged += new System.EventHandler(this.rbtn_CheckedChanged);
            // 
            // rbtnPeatland
            // 
            this.rbtnPeatland.AutoSize = true;
            this.rbtnPeatland.Checked = true;
            this.rbtnPeatland.Location = new System.Drawing.Point(11, 19);
            this.rbtnPeatland.Name = "rbtnPeatland";
            this.rbtnPeatland.Size = new System.Drawing.Size(67, 17);
            this.rbtnPeatland.TabIndex = 0;
            this.rbtnPeatland.TabStop = true;
            this.rbtnPeatland.Text = "Peatland";
            this.rbtnPeatland.UseVisualStyleBackColor = true;
            this.rbtnPeatland.CheckedChanged += new System.EventHandler(this.rbtn_CheckedChanged);
            // 
            // uneCarbonFractionVolume
            // 
            this.uneCarbonFractionVolume.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton1.Control = this.uddDataList;
            dropDownEditorButton1.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneCarbonFractionVolume.ButtonsRight.Add(dropDownEditorButton1);
            this.uneCarbonFractionVolume.Location = new System.Drawing.Point(731, 229);
            this.uneCarbonFractionVolume.MaskInput = "{double:6.3}";
            this.uneCarbonFractionVolume.MaxValue = 100000;
            this.uneCarbonFractionVolume.MinValue = 0;
            this.uneCarbonFractionVolume.Name = "uneCarbonFractionVolume";
            this.uneCarbonFractionVolume.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneCarbonFractionVolume.PromptChar = ' ';
            this.uneCarbonFractionVolume.Size = new System.Drawing.Size(106, 21);
            this.uneCarbonFractionVolume.TabIndex = 79;
            this.uvWetland.GetValidationSettings(this.uneCarbonFractionVolume).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvWetland.GetValidationSettings(this.uneCarbonFractionVolume).IsRequired = true;
            this.uvWetland.GetValidationSettings(this.uneCarbonFractionVolume).ValidationGroupKey = "vgCropland";
            this.uvWetland.GetValidationSettings(this.uneCarbonFractionVolume).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneCarbonFractionVolume.ValueChanged += new System.EventHandler(this.uneCarbonFractionAirDryPeatVolume_ValueChanged);
            this.uneCarbonFractionVolume.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneCarbonFractionAirDryPeatVolume_BeforeEnterEditMode);
            // 
            // lblCarbonFractionVolume
            // 
            this.lblCarbonFractionVolume.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCarbonFractionVolume.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCarbonFractionVolume.Location = new System.Drawing.Point(218, 229);
            this.lblCarbonFractionVolume.Name = "lblCarbonFractionVolume";
            this.lblCarbonFractionVolume.Size = new System.Drawing.Size(507, 20);
            this.lblCarbonFractionVolume.TabIndex = 78;
            this.lblCarbonFractionVolume.Text = "Default carbon fraction of air-dry peat by volume";
            this.lblCarbonFractionVolume.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneCarbonFractionWeight
            // 
            this.uneCarbonFractionWeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton2.Control = this.uddDataList;
            dropDownEditorButton2.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneCarbonFractionWeight.ButtonsRight.Add(dropDownEditorButton2);
            this.uneCarbonFractionWeight.Location = new System.Drawing.Point(731, 199);
            this.uneCarbonFractionWeight.MaskInput = "{double:6.3}";
            this.uneCarbonFractionWeight.MaxValue = 100000;
            this.uneCarbonFractionWeight.MinValue = 0;
            this.uneCarbonFractionWeight.Name = "uneCarbonFractionWeight";
            this.uneCarbonFractionWeight.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneCarbonFractionWeight.PromptChar = ' ';
            this.uneCarbonFractionWeight.Size = new System.Drawing.Size(106, 21);
            this.uneCarbonFractionWeight.TabIndex = 77;
            this.uvWetland.GetValidationSettings(this.uneCarbonFractionWeight).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvWetland.GetValidationSettings(this.uneCarbonFractionWeight).IsRequired = true;
            this.uvWetland.GetValidationSettings(this.uneCarbonFractionWeight).ValidationGroupKey = "vgCropland";
            this.uvWetland.GetValidationSettings(this.uneCarbonFractionWeight).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneCarbonFractionWeight.ValueChanged += new System.EventHandler(this.uneCarbonFractionAirDryPeatWeight_ValueChanged);
            this.uneCarbonFractionWeight.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneCarbonFractionAirDryPeatWeight_BeforeEnterEditMode);
            // 
            // lblCarbonFractionWeight
            // 
            this.lblCarbonFractionWeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCarbonFractionWeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCarbonFractionWeight.Location = new System.Drawing.Point(218, 199);
            this.lblCarbonFractionWeight.Name = "lblCarbonFractionWeight";
            this.lblCarbonFractionWeight.Size = new System.Drawing.Size(507, 20);
            this.lblCarbonFractionWeight.TabIndex = 76;
            this.lblCarbonFractionWeight.Text = "Default carbon fraction of air-dry peat by weight";
            this.lblCarbonFractionWeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneCarbonFractionDryMatter
            // 
            this.uneCarbonFractionDryMatter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton3.Control = this.uddDataList;
            dropDownEditorButton3.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneCarbonFractionDryMatter.ButtonsRight.Add(dropDownEditorButton3);
            this.uneCarbonFractionDryMatter.Location = new System.Drawing.Point(731, 79);
            this.uneCarbonFractionDryMatter.MaskInput = "{double:6.3}";
            this.uneCarbonFractionDryMatter.MaxValue = 100000;
            this.uneCarbonFractionDryMatter.MinValue = 0;
            this.uneCarbonFractionDryMatter.Name = "uneCarbonFractionDryMatter";
            this.uneCarbonFractionDryMatter.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneCarbonFractionDryMatter.PromptChar = ' ';
            this.uneCarbonFractionDryMatter.Size = new System.Drawing.Size(106, 21);
            this.uneCarbonFractionDryMatter.TabIndex = 75;
            this.uvWetland.GetValidationSettings(this.uneCarbonFractionDryMatter).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvWetland.GetValidationSettings(this.uneCarbonFractionDryMatter).IsRequired = true;
            this.uvWetland.GetValidationSettings(this.uneCarbonFractionDryMatter).ValidationGroupKey = "vgCropland";
            this.uvWetland.GetValidationSettings(this.uneCarbonFractionDryMatter).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneCarbonFractionDryMatter.ValueChanged += new System.EventHandler(this.uneCarbonFractionDryMatter_ValueChanged);
            this.uneCarbonFractionDryMatter.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneCarbonFractionDryMatter_BeforeEnterEditMode);
            // 
            // lblCarbonFractionDryMatter
            // 
            this.lblCarbonFractionDryMatter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCarbonFractionDryMatter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCarbonFractionDryMatter.Location = new System.Drawing.Point(218, 79);
            this.lblCarbonFractionDryMatter.Name = "lblCarbonFractionDryMatter";
            this.lblCarbonFractionDryMatter.Size = new System.Drawing.Size(507, 20);
            this.lblCarbonFractionDryMatter.TabIndex = 74;
            this.lblCarbonFractionDryMatter.Text = "Default carbon fraction of dry matter";
            this.lblCarbonFractionDryMatter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneBiomassStocksAfter
            // 
            this.uneBiomassStocksAfter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneBiomassStocksAfter.Location = new System.Drawing.Point(731, 19);
            this.uneBiomassStocksAfter.MaskInput = "{double:6.3}";
            this.uneBiomassStocksAfter.MaxValue = 100000;
            this.uneBiomassStocksAfter.MinValue = 0;
            this.uneBiomassStocksAfter.Name = "uneBiomassStocksAfter";
            this.uneBiomassStocksAfter.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneBiomassStocksAfter.PromptChar = ' ';
            this.uneBiomassStocksAfter.Size = new System.Drawing.Size(106, 21);
            this.uneBiomassStocksAfter.TabIndex = 73;
            this.uvWetland.GetValidationSettings(this.uneBiomassStocksAfter).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvWetland.GetValidationSettings(this.uneBiomassStocksAfter).IsRequired = true;
            this.uvWetland.GetValidationSettings(this.uneBiomassStocksAfter).ValidationGroupKey = "vgCropland";
            this.uvWetland.GetValidationSettings(this.uneBiomassStocksAfter).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneBiomassStocksAfter.ValueChanged += new System.EventHandler(this.uneBiomassStocks_ValueChanged);
            this.uneBiomassStocksAfter.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneBiomassStocks_BeforeEnterEditMode);
            // 
            // lblBiomassStockAfter
            // 
            this.lblBiomassStockAfter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBiomassStockAfter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblBiomassStockAfter.Location = new System.Drawing.Point(218, 19);
            this.lblBiomassStockAfter.Name = "lblBiomassStockAfter";
            this.lblBiomassStockAfter.Size = new System.Drawing.Size(507, 20);
            this.lblBiomassStockAfter.TabIndex = 72;
            this.lblBiomassStockAfter.Text = "Default biomass stocks after the conversion";
            this.lblBiomassStockAfter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneEFn2o
            // 
            this.uneEFn2o.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton4.Control = this.uddDataList;
            dropDownEditorButton4.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneEFn2o.ButtonsRight.Add(dropDownEditorButton4);
            this.uneEFn2o.Location = new System.Drawing.Point(731, 169);
            this.uneEFn2o.MaskInput = "{double:6.3}";
            this.uneEFn2o.MaxValue = 100000;
            this.uneEFn2o.MinValue = 0;
            this.uneEFn2o.Name = "uneEFn2o";
            this.uneEFn2o.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneEFn2o.PromptChar = ' ';
            this.uneEFn2o.Size = new System.Drawing.Size(106, 21);
            this.uneEFn2o.TabIndex = 71;
            this.uvWetland.GetValidationSettings(this.uneEFn2o).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvWetland.GetValidationSettings(this.uneEFn2o).IsRequired = true;
            this.uvWetland.GetValidationSettings(this.uneEFn2o).ValidationGroupKey = "vgCropland";
            this.uvWetland.GetValidationSettings(this.uneEFn2o).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneEFn2o.ValueChanged += new System.EventHandler(this.uneEFn2o_ValueChanged);
            this.uneEFn2o.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneEFn2o_BeforeEnterEditMode);
            // 
            // lblEFn2o
            // 
            this.lblEFn2o.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEFn2o.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblEFn2o.Location = new System.Drawing.Point(218, 169);
            this.lblEFn2o.Name = "lblEFn2o";
            this.lblEFn2o.Size = new System.Drawing.Size(507, 20);
            this.lblEFn2o.TabIndex = 70;
            this.lblEFn2o.Text = "Default N2O emission factor for drained nutrient-rich organic soils";
            this.lblEFn2o.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneEFNutrientPoor
            // 
            this.uneEFNutrientPoor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton5.Control = this.uddDataList;
            dropDownEditorButton5.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneEFNutrientPoor.ButtonsRight.Add(dropDownEditorButton5);
            this.uneEFNutrientPoor.Location = new System.Drawing.Point(731, 139);
            this.uneEFNutrientPoor.MaskInput = "{double:6.3}";
            this.uneEFNutrientPoor.MaxValue = 100000;
            this.uneEFNutrientPoor.MinValue = 0;
            this.uneEFNutrientPoor.Name = "uneEFNutrientPoor";
            this.uneEFNutrientPoor.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneEFNutrientPoor.PromptChar = ' ';
            this.uneEFNutrientPoor.Size = new System.Drawing.Size(106, 21);
            this.uneEFNutrientPoor.TabIndex = 69;
            this.uvWetland.GetValidationSettings(this.uneEFNutrientPoor).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvWetland.GetValidationSettings(this.uneEFNutrientPoor).IsRequired = true;
            this.uvWetland.GetValidationSettings(this.uneEFNutrientPoor).ValidationGroupKey = "vgCropland";
            this.uvWetland.GetValidationSettings(this.uneEFNutrientPoor).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneEFNutrientPoor.ValueChanged += new System.EventHandler(this.uneEFNutrientPoor_ValueChanged);
            this.uneEFNutrientPoor.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneEFNutrientPoor_BeforeEnterEditMode);
            // 
            // lblEFNutrientPoor
            // 
            this.lblEFNutrientPoor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEFNutrientPoor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblEFNutrientPoor.Location = new System.Drawing.Point(218, 139);
            this.lblEFNutrientPoor.Name = "lblEFNutrientPoor";
            this.lblEFNutrientPoor.Size = new System.Drawing.Size(507, 20);
            this.lblEFNutrientPoor.TabIndex = 68;
            this.lblEFNutrientPoor.Text = "Default CO2 emission factor for nutrient poor soil peat soils";
            this.lblEFNutrientPoor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneEFNutrientRich
            // 
            this.uneEFNutrientRich.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton6.Control = this.uddDataList;
            dropDownEditorButton6.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneEFNutrientRich.ButtonsRight.Add(dropDownEditorButton6);
            this.uneEFNutrientRich.Location = new System.Drawing.Point(731, 109);
            this.uneEFNutrientRich.MaskInput = "{double:6.3}";
            this.uneEFNutrientRich.MaxValue = 100000;
            this.uneEFNutrientRich.MinValue = 0;
            this.uneEFNutrientRich.Name = "uneEFNutrientRich";
            this.uneEFNutrientRich.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneEFNutrientRich.PromptChar = ' ';
            this.uneEFNutrientRich.Size = new System.Drawing.Size(106, 21);
            this.uneEFNutrientRich.TabIndex = 67;
            this.uvWetland.GetValidationSettings(this.uneEFNutrientRich).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvWetland.GetValidationSettings(this.uneEFNutrientRich).IsRequired = true;
            this.uvWetland.GetValidationSettings(this.uneEFNutrientRich).ValidationGroupKey = "vgCropland";
            this.uvWetland.GetValidationSettings(this.uneEFNutrientRich).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneEFNutrientRich.ValueChanged += new System.EventHandler(this.uneEFNutrientRich_ValueChanged);
            this.uneEFNutrientRich.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneEFNutrientRich_BeforeEnterEditMode);
            // 
            // lblEFNutrientRich
            // 
            this.lblEFNutrientRich.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEFNutrientRich.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblEFNutrientRich.Location = new System.Drawing.Point(218, 109);
            this.lblEFNutrientRich.Name = "lblEFNutrientRich";
            this.lblEFNutrientRich.Size = new System.Drawing.Size(507, 20);
            this.lblEFNutrientRich.TabIndex = 66;
            this.lblEFNutrientRich.Text = "Default CO2 emission factor for nutrient rich soil peat soils";
            this.lblEFNutrientRich.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uvWetland
            // 
            this.uvWetland.ErrorImagePadding = 3;
            this.uvWetland.ErrorImageSize = new System.Drawing.Size(15, 15);
            validationGroup1.Key = "vgCropland";
            this.uvWetland.ValidationGroups.Add(validationGroup1);
            this.uvWetland.ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            // 
            // lblBiomassStockBefore
            // 
            this.lblBiomassStockBefore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBiomassStockBefore.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblBiomassStockBefore.Location = new System.Drawing.Point(218, 49);
            this.lblBiomassStockBefore.Name = "lblBiomassStockBefore";
            this.lblBiomassStockBefore.Size = new System.Drawing.Size(507, 20);
            this.lblBiomassStockBefore.TabIndex = 81;
            this.lblBiomassStockBefore.Text = "Default biomass stocks present on land";
            this.lblBiomassStockBefore.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneBiomassStocksBefore
            // 
            this.uneBiomassStocksBefore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneBiomassStocksBefore.Location = new System.Drawing.Point(731, 49);
            this.uneBiomassStocksBefore.MaskInput = "{double:6.3}";
            this.uneBiomassStocksBefore.MaxValue = 100000;
            this.uneBiomassStocksBefore.MinValue = 0;
            this.uneBiomassStocksBefore.Name = "uneBiomassStocksBefore";
            this.uneBiomassStocksBefore.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneBiomassStocksBefore.PromptChar = ' ';
            this.uneBiomassStocksBefore.Size = new System.Drawing.Size(106, 21);
            this.uneBiomassStocksBefore.TabIndex = 82;
            this.uvWetland.GetValidationSettings(this.uneBiomassStocksBefore).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvWetland.GetValidationSettings(this.uneBiomassStocksBefore).IsRequired = true;
            this.uvWetland.GetValidationSettings(this.uneBiomassStocksBefore).ValidationGroupKey = "vgCropland";
            this.uvWetland.GetValidationSettings(this.uneBiomassStocksBefore).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneBiomassStocksBefore.ValueChanged += new System.EventHandler(this.uneBiomassStocksBefore_ValueChanged);
            // 
            // ucLandTypeWetland
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.gbxLandTypeData);
            this.Name = "ucLandTypeWetland";
            this.Size = new System.Drawing.Size(860, 330);
            this.VisibleChanged += new System.EventHandler(this.ucLandTypeWetland_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.uddDataList)).EndInit();
            this.gbxLandTypeData.ResumeLayout(false);
            this.gbxLandTypeData.PerformLayout();
            this.gbxWetlandType.ResumeLayout(false);
            this.gbxWetlandType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneCarbonFractionVolume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCarbonFractionWeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCarbonFractionDryMatter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassStocksAfter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneEFn2o)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneEFNutrientPoor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneEFNutrientRich)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uvWetland)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassStocksBefore)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox gbxLandTypeData;
        /// <summary>
        /// The grid is hidden inside the group box. It is shown only as the drop-down of the six
        /// editors whose DropDownEditorButton points to it.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid uddDataList;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneEFNutrientRich;
        private System.Windows.Forms.Label lblEFNutrientRich;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneEFNutrientPoor;
        private System.Windows.Forms.Label lblEFNutrientPoor;
        /// <summary>
        /// Every numeric editor is registered with this validator, whose ValidationError handler
        /// updates valid.
        /// </summary>
        private Infragistics.Win.Misc.UltraValidator uvWetland;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneCarbonFractionDryMatter;
        private System.Windows.Forms.Label lblCarbonFractionDryMatter;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneBiomassStocksAfter;
        private System.Windows.Forms.Label lblBiomassStockAfter;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneEFn2o;
        private System.Windows.Forms.Label lblEFn2o;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneCarbonFractionWeight;
        private System.Windows.Forms.Label lblCarbonFractionWeight;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneCarbonFractionVolume;
        private System.Windows.Forms.Label lblCarbonFractionVolume;
        private System.Windows.Forms.GroupBox gbxWetlandType;
        private System.Windows.Forms.RadioButton rbtnOtherLand;
        private System.Windows.Forms.RadioButton rbtnFloodedLand;
        /// <summary>
        /// InitializeComponent checks this button by default, so a fresh panel starts in the
        /// peatland branch.
        /// </summary>
        private System.Windows.Forms.RadioButton rbtnPeatland;
        private System.Windows.Forms.Label lblBiomassStockBefore;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneBiomassStocksBefore;

        #endregion
    }
}
