/*
 * Edits the solid-waste parameters of the selected country: subregion, climate zone, common
 * inputs, and per-component DOC and methane generation rate values, all held in one
 * WasteParameters object. OnUCActivate loads reference lists and the country's stored parameters
 * through Data4WasteUC, then either copies them into the editors or, when nothing is stored,
 * offers to fill in and save defaults. While Initialization is false, each editor change runs
 * une_ValueChanged, which copies every control back into wasteParams, so btnSave_Click only has to
 * pass that object to SaveChanges. Entering most numeric editors binds the shared uddDefaultValues
 * drop-down to one cached default list, filtered to the editor's component and, for rate
 * constants, to the chosen climate zone; picking a row writes its default into that editor. The
 * approach combo switches the DOC and rate panels between per-component inputs and bulk MSW
 * inputs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;

using MimeVex.Common.Events;

namespace PRILANIX
{
    public partial class ucTP4A1 : UserControl, IWasteWorksheetUC, IFormWorksheetUC
    {
        #region consts
        /// <summary>
        /// Column keys looked up in the drop-down and combo layouts; each must match a column of
        /// the bound data, because the Columns indexer is called with these strings.
        /// </summary>
        private const string PROP_ID = "Id";
        private const string PROP_REGION_ID = "RegionId";
        private const string PROP_CLIMATE_ZONE_ID = "ClimateZoneId";
        private const string PROP_CLIMATE_ZONE_NAME = "ClimateZoneName";
        private const string PROP_SUBREGION_NAME = "SubregionName";
        private const string PROP_COMPONENT = "Component";
        private const string PROP_COMPONENT_NAME = "ComponentName";
        private const string PROP_RANGE = "Range";
        private const string PROP_DEFAULT_VALUE = "DefaultValue";
        private const string PROP_TYPE_OF_SITE = "TypeOfSite";
        private const string PROP_REMARK = "Remark";
        /// <summary>
        /// Instance is the value member of both combos, which is why their Value is cast straight
        /// to Subregion or ClimateZone elsewhere.
        /// </summary>
        private const string PROP_INSTANCE = "Instance";
        private const string PROP_PRIMARY_INDEX = "PrimaryIndex";
        #endregion

        /// <summary>
        /// True while OnUCActivate fills the controls; une_ValueChanged and both combo ValueChanged
        /// handlers return early then, so loading values does not write them back into wasteParams.
        /// </summary>
        private bool initialization;
        /// <summary>
        /// Set the first time the delay time editor changes outside initialization, so its notice
        /// appears only once for each instance of this control.
        /// </summary>
        private bool timeDelayPopupShown;
        private SharedItems ShrItems { get; set; }
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Cached default lists loaded in OnUCActivate. They feed uddDefaultValues, and they also
        /// act as markers: handlers compare DataSource against them by reference to tell which list
        /// is bound.
        /// </summary>
        private IEnumerable<Doc> enumerableDocs;
        private IEnumerable<Mgr> enumerableMgrs;
        private IEnumerable<OxidationFactor> enumerableOFs;
        private WasteDefaults wasteDefaults;
        /// <summary>
        /// The editor whose edit mode last bound the drop-down; uddDefaultValues_RowSelected writes
        /// the chosen default into it and then clears it.
        /// </summary>
        private UltraNumericEditor uneSelected;
        /// <summary>
        /// Parameters of the current country; kept in step with the controls by une_ValueChanged
        /// and the combo handlers, and passed whole to SaveChanges.
        /// </summary>
        private WasteParameters wasteParams;
        /// <summary>
        /// Localized column captions for the drop-down; each read goes through getText, so
        /// Data4WasteUC must already be set.
        /// </summary>
        private string LegendDefaultValue { get { return getText(452); } }
        private string LegendRange { get { return getText(613); } }
        private string LegendTypeOfSite { get { return getText(934); } }
        private string LegendRemark { get { return getText(144); } }

        /// <summary>
        /// InitializeComponent must run first, because every later line touches designer controls.
        /// Initialization starts false, so value changes count as edits until OnUCActivate sets the
        /// flag.
        /// </summary>
        public ucTP4A1(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            ShrItems = SharedItems.Instance;
            ShrItems.PropertyChanged += ShrItems_PropertyChanged;

            Initialization = false;
            EventDistributor = eventDistributor;
            uCbxRegions.InitializeLayout += uCbxRegions_InitializeLayout;
            uCbxClimateZone.InitializeLayout += uCbxClimateZone_InitializeLayout;
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;

            // Tags are assigned before any editor can enter edit mode, because applyFilterByUne
            // reads them to filter the drop-down.
            setTags();

            // This layout handler runs each time a new DataSource is bound, which happens in the
            // BeforeEnterEditMode handlers.
            this.uddDefaultValues.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uddDefaultValues_InitializeLayout);
        }

        private void ShrItems_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Country":                    
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets up the shared drop-down: auto-sized, wrapped headers, one band. It hides the Id,
        /// Instance and PrimaryIndex columns, which every bound list must provide, then branches on
        /// which cached list is bound. Example: entering uneDocPaper binds enumerableDocs, so the
        /// Doc/Mgr branch runs and captions the Default value and Range columns.
        /// </summary>
        private void uddDefaultValues_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.SmartSkip;
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.ViewStyle = ViewStyle.SingleBand;

            e.Layout.Bands[0].Columns[PROP_ID].Hidden = true;
            e.Layout.Bands[0].Columns[PROP_INSTANCE].Hidden = true;
            e.Layout.Bands[0].Columns[PROP_PRIMARY_INDEX].Hidden = true;

            // Comparison is by reference, so only the exact list objects cached in OnUCActivate
            // match.
            if (uddDefaultValues.DataSource == enumerableDocs || uddDefaultValues.DataSource == enumerableMgrs)
            {
                docsMgrs_InitializeLayout(e);
            }
            else if (uddDefaultValues.DataSource == enumerableOFs)
            {
                ofs_InitializeLayout(e);
            }

            UltraUtilities.ApplyStyle2Grid(uddDefaultValues);
        }

        /// <summary>
        /// Rows are already filtered to one component, so the component columns are hidden. The
        /// rate list is also filtered by climate zone in uneMgr_BeforeEnterEditMode, so its zone id
        /// column is hidden too.
        /// </summary>
        private void docsMgrs_InitializeLayout(InitializeLayoutEventArgs e)
        {
            e.Layout.Bands[0].Columns[PROP_COMPONENT].Hidden = true;

            e.Layout.Bands[0].Columns[PROP_COMPONENT_NAME].Hidden = true;

            if (uddDefaultValues.DataSource == enumerableMgrs)
            { 
                e.Layout.Bands[0].Columns[PROP_CLIMATE_ZONE_ID].Hidden = true;
            }

            // Default value is centred; Range also gets the extra-information column color from
            // settings.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[PROP_DEFAULT_VALUE], HAlign.Center);
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[PROP_RANGE], PRILANIX.Properties.Settings.Default.ColumnColorAdditionalInfo, HAlign.Center);

            setDefaultValueColumnTexts(e.Layout.Bands[0].Columns);
        }

        /// <summary>
        /// The Exists guards let this routine serve both the layout event and a later language
        /// change without indexing a missing column.
        /// </summary>
        private void setDefaultValueColumnTexts(ColumnsCollection cc)
        {
            if (cc.Exists(PROP_DEFAULT_VALUE))
                cc[PROP_DEFAULT_VALUE].Header.Caption = this.LegendDefaultValue;

            if (cc.Exists(PROP_RANGE))
                cc[PROP_RANGE].Header.Caption = this.LegendRange;
        }

        /// <summary>
        /// Oxidation factors are never filtered, so every site type is listed; the type-of-site and
        /// remark text columns are left-aligned and use the extra-information color.
        /// </summary>
        private void ofs_InitializeLayout(InitializeLayoutEventArgs e)
        {
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[PROP_TYPE_OF_SITE], PRILANIX.Properties.Settings.Default.ColumnColorAdditionalInfo, HAlign.Left, DefaultableBoolean.True);
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[PROP_DEFAULT_VALUE], HAlign.Center);
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[PROP_REMARK], PRILANIX.Properties.Settings.Default.ColumnColorAdditionalInfo, HAlign.Left, DefaultableBoolean.True);

            setOFColumnTexts(e.Layout.Bands[0].Columns);
        }

        private void setOFColumnTexts(ColumnsCollection cc)
        {
            if (cc.Exists(PROP_TYPE_OF_SITE))
                cc[PROP_TYPE_OF_SITE].Header.Caption = this.LegendTypeOfSite;

            if (cc.Exists(PROP_DEFAULT_VALUE))
                cc[PROP_DEFAULT_VALUE].Header.Caption = this.LegendDefaultValue;

            if (cc.Exists(PROP_REMARK))
                cc[PROP_REMARK].Header.Caption = this.LegendRemark;
        }

        /// <summary>
        /// Pairs each DOC editor with the rate editor of the same waste component through a shared
        /// WasteComponents tag. The common editors and the oxidation factor get no tag, so
        /// applyFilterByUne applies no component filter for them.
        /// </summary>
        private void setTags()
        {
            uneDocFoodWaste.Tag = uneMgrFoodWaste.Tag = WasteComponents.FoodWaste;
            uneDocGarden.Tag = uneMgrGarden.Tag = WasteComponents.GardenWaste;
            uneDocPaper.Tag = uneMgrPaper.Tag = WasteComponents.Paper;
            uneDocWood.Tag = uneMgrWood.Tag = WasteComponents.Wood;
            uneDocTextiles.Tag = uneMgrTextiles.Tag = WasteComponents.Textiles;
            uneDocNappies.Tag = uneMgrNappies.Tag = WasteComponents.Nappies;
            uneDocSludge.Tag = uneMgrSludge.Tag = WasteComponents.SewageSludge;
            uneDocIndustrialWaste.Tag = uneMgrIndustrialWaste.Tag = WasteComponents.IndustrialWaste;
            uneDocBulkMsw.Tag = uneMgrBulkMsw.Tag = WasteComponents.BulkMSW;
        }

        /// <summary>
        /// Shows climate zone names while making the ClimateZone object itself the combo value, so
        /// Value can be cast directly. Headers are hidden because only the name column stays
        /// visible.
        /// </summary>
        private void uCbxClimateZone_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            if (!(sender is UltraCombo))
                return;

            UltraCombo uc = (UltraCombo)sender;

            uc.DisplayMember = PROP_CLIMATE_ZONE_NAME;
            uc.ValueMember = PROP_INSTANCE;

            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.SmartSkip;
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.ViewStyle = ViewStyle.SingleBand;
            e.Layout.Bands[0].ColHeadersVisible = false;
            e.Layout.Bands[0].Columns[PROP_ID].Hidden = true;            
            e.Layout.Bands[0].Columns[PROP_INSTANCE].Hidden = true;            
            e.Layout.Bands[0].Columns[PROP_PRIMARY_INDEX].Hidden = true;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[PROP_CLIMATE_ZONE_NAME], HAlign.Left);

            UltraUtilities.ApplyStyle2Grid(uc);
        }

        /// <summary>
        /// Same setup as the climate zone combo, with the subregion name as display text. RegionId
        /// is hidden because OnUCActivate already filters rows to the country's region, and long
        /// names may wrap onto several lines.
        /// </summary>
        private void uCbxRegions_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            if (!(sender is UltraCombo))
                return;

            UltraCombo uc = (UltraCombo)sender;

            uc.DisplayMember = PROP_SUBREGION_NAME;
            uc.ValueMember = PROP_INSTANCE;

            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.SmartSkip;
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.ViewStyle = ViewStyle.SingleBand;
            e.Layout.Bands[0].ColHeadersVisible = false;
            e.Layout.Bands[0].Columns[PROP_ID].Hidden = true;
            e.Layout.Bands[0].Columns[PROP_REGION_ID].Hidden = true;            
            e.Layout.Bands[0].Columns[PROP_INSTANCE].Hidden = true;            
            e.Layout.Bands[0].Columns[PROP_PRIMARY_INDEX].Hidden = true;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[PROP_SUBREGION_NAME], HAlign.Left);
            e.Layout.Bands[0].Columns[PROP_SUBREGION_NAME].CellMultiLine = DefaultableBoolean.True;

            UltraUtilities.ApplyStyle2Grid(uc);
        }

        /// <summary>
        /// Static labels are always re-read; drop-down captions are refreshed only when a list is
        /// bound.
        /// </summary>
        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
        }

        #region IWasteWorksheetUC Members

        /// <summary>
        /// Must be set before the control loads or activates, because getText and all data access
        /// go through it.
        /// </summary>
        public IData4WasteUC Data4WasteUC { get; set; }

        public System.Windows.Forms.Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        /// <summary>
        /// Order matters. Subregions are bound and filtered by the country's region before the
        /// first remaining row is selected, climate zones default to the first row, and the cached
        /// default lists must be loaded before any reset or editor drop-down uses them. Everything
        /// runs with Initialization true, so value changes do not rewrite wasteParams part way
        /// through.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            lblCountry.Text = ShrItems.Country.Name;

            if (this.Data4WasteUC != null)
            {
                this.uCbxRegions.DataSource = this.Data4WasteUC.WasteDefaultParameterProvider.GetSubregions();

                // Only subregions whose RegionId equals the country's region stay visible; the
                // first of them becomes the selection, or nothing is selected when none match.
                UltraUtilities.ApplyGenericFilter(this.uCbxRegions.DisplayLayout.Bands[0], PROP_REGION_ID, ShrItems.Country.Region.Id);

                if (this.uCbxRegions.Rows != null && this.uCbxRegions.Rows.FilteredInRowCount > 0)
                {
                    this.uCbxRegions.SelectedRow = this.uCbxRegions.Rows.GetFilteredInNonGroupByRows()[0];
                }

                IEnumerable<ClimateZone> ecz = this.Data4WasteUC.WasteDefaultParameterProvider.GetClimateZones();
                this.uCbxClimateZone.DataSource = ecz;

                if (this.uCbxClimateZone.Rows != null && this.uCbxClimateZone.Rows.Count > 0)
                {
                    // Climate zones are not filtered; the first one is the default until stored
                    // parameters or a reset choose another.
                    this.uCbxClimateZone.SelectedRow = this.uCbxClimateZone.Rows[0];
                }

                this.enumerableDocs = this.Data4WasteUC.WasteDefaultParameterProvider.GetDocs();
                this.enumerableMgrs = this.Data4WasteUC.WasteDefaultParameterProvider.GetMgrs();
                this.enumerableOFs = this.Data4WasteUC.WasteDefaultParameterProvider.GetOxidationFactors();
                this.wasteDefaults = this.Data4WasteUC.WasteDefaultParameterProvider.GetDefaultWasteParameters();
                // Loaded by country code; a Loaded value of false is handled below as nothing
                // stored for the country.
                this.wasteParams = this.Data4WasteUC.WasteParameterProvider.GetWasteParameters(ShrItems.Country.Code);

                // Yes fills in defaults, copies them into wasteParams explicitly (une_ValueChanged
                // is suppressed at this point) and saves. No sets every editor to zero, except the
                // start year and delay time, which keep the baseline set by ResetParamsToDefault.
                if (wasteParams.Loaded == false)
                {
                    if (MessageBox.Show(getText(956), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        resetToDefaultValues();
                        controls2WasteParams();
                        btnSave_Click(this.btnSave, new EventArgs());
                        MessageBox.Show(getText(957), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        clearUC();
                    }
                }
                else
                {
                    // Setting cbxApproach.SelectedIndex inside this call raises
                    // cbxApproach_SelectedIndexChanged, which Initialization does not gate, and
                    // that handler lays out the panels for the stored approach.
                    wasteParams2Controls();
                }

                setActivityDataTabVisibility();
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            Initialization = false;
        }

        private void setActivityDataTabVisibility()
        {
        }

        /// <summary>
        /// Removes the two event handlers added by the constructor.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        #region IWorksheetUC Members

        /// <summary>
        /// Read by every change handler in this control; see the field of the same name.
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// These getters return empty strings, and the setters below discard their value.
        /// </summary>
        public string Sector { get { return String.Empty; } }

        public string Category { get { return String.Empty; } set { } }

        public string Sheet { get { return String.Empty; } }

        public string SubCategory { get { return String.Empty; } set { } }

        #endregion

        #endregion

        #region Localization

        /// <summary>
        /// Both overloads cast Data4WasteUC to IData4UC, so it must be non-null and implement that
        /// interface before any text is requested.
        /// </summary>
        private string getText(int id)
        {
            return ((IData4UC)Data4WasteUC).getText(id);
        }

        private string getText(Control ctrl)
        {
            return ((IData4UC)Data4WasteUC).getText(ctrl);
        }

        public void SetControls(bool enabled)
        {
        }

        /// <summary>
        /// Labels shared by the DOC and rate panels reuse the same text ids. The unit labels are
        /// wrapped in brackets, and the approach and activity labels get one and two asterisks. The
        /// DOC paper, wood and garden labels are not set here, because
        /// cbxApproach_SelectedIndexChanged sets them with an optional suffix.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxDOC.Text = getText(946);
            gbxMGR.Text = getText(947);
            lblLegendCountry.Text = getText(403);
            lblLegendRegion.Text = getText(404);
            lblLegendClimateZone.Text = getText(936);
            btnSave.Text = getText(571);
            btnResetData.Text = getText(962);
            lblLegendStartingYear.Text = getText(937);
            lblLegendDOCFraction.Text = getText(938);
            lblLegendDelayTime.Text = getText(939);
            lblLegendMethanFraction.Text = getText(940);
            lblLegendConversionFactor.Text = getText(941);
            lblLegendOxidationFactor.Text = getText(942);
            lblLegendParamtersCarbonStorage.Text = getText(943);
            lblLegendPaperWaste.Text = getText(944);
            lblLegendWoodWaste.Text = getText(945);
            lblLegendDocUnit.Text = String.Format("[{0}]", getText(960));
            lblLegendDocTextiles.Text = getText(949);
            lblLegendDocFood.Text = getText(950);
            lblLegendDocNappies.Text = getText(953);                        
            lblLegendDocIndustrialWaste.Text = getText(955);            
            lblLegendDocSludge.Text = getText(954);            
            lblLegendMgrUnit.Text = String.Format("[1 / {0}]", getText(961));
            lblLegendMgrPaper.Text = getText(948);
            lblLegendMgrTextiles.Text = getText(949);
            lblLegendMgrFood.Text = getText(950);
            lblLegendMgrWood.Text = getText(951);
            lblLegendMgrGarden.Text = getText(952);
            lblLegendMgrNappies.Text = getText(953);
            lblLegendMgrIndustrialWaste.Text = getText(955);
            lblLegendMgrSludge.Text = getText(954);
            lblApproach.Text = String.Format("*{0}", getText(1609));
            lblActivityData.Text = String.Format("**{0}", getText(551));
            btnUncertainties.Text = getText(174);
        }

        /// <summary>
        /// Re-captions the drop-down columns for whichever cached list is bound; before any editor
        /// has entered edit mode DataSource is null and nothing happens.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (uddDefaultValues != null && uddDefaultValues.DataSource != null)
            {
                if (uddDefaultValues.DataSource == enumerableDocs || uddDefaultValues.DataSource == enumerableMgrs)
                {
                    setDefaultValueColumnTexts(uddDefaultValues.DisplayLayout.Bands[0].Columns);
                }
                else if (uddDefaultValues.DataSource == enumerableOFs)
                {
                    setOFColumnTexts(uddDefaultValues.DisplayLayout.Bands[0].Columns);
                }
            }
        }

        #endregion

        /// <summary>
        /// Static texts are applied on load, so Data4WasteUC must be set by then.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        /// <summary>
        /// The list is rebound only when a different one is bound, since a new DataSource rebuilds
        /// the layout. The filter is applied again on every entry because it depends on the
        /// editor's component.
        /// </summary>
        private void uneDocs_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            uneSelected = sender as UltraNumericEditor;

            if (uddDefaultValues.DataSource != enumerableDocs)
            {
                uddDefaultValues.DataSource = enumerableDocs;
            }
            
            applyFilterByUne(sender);
        }

        /// <summary>
        /// After the component filter, rows are narrowed to the selected climate zone. Example:
        /// entering uneMgrPaper with a zone whose Id is 3 leaves only Paper rows with ClimateZoneId
        /// 3; with no zone selected, only the component filter applies.
        /// </summary>
        private void uneMgr_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            uneSelected = sender as UltraNumericEditor;

            if (uddDefaultValues.DataSource != enumerableMgrs)
            {
                uddDefaultValues.DataSource = enumerableMgrs;
            }

            applyFilterByUne(sender);

            ClimateZone cz = uCbxClimateZone.Value as ClimateZone;

            if (cz != null)
            {
                UltraUtilities.ApplyGenericFilter(uddDefaultValues.DisplayLayout.Bands[0], PROP_CLIMATE_ZONE_ID, cz.Id);
            }
        }

        /// <summary>
        /// No filter is applied, so every oxidation factor row is offered.
        /// </summary>
        private void uneOxidationFactor_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            uneSelected = sender as UltraNumericEditor;

            if (uddDefaultValues.DataSource != enumerableOFs)
            {
                uddDefaultValues.DataSource = enumerableOFs;
            }
        }

        /// <summary>
        /// A sender without a WasteComponents tag gets no filter from this method.
        /// </summary>
        private void applyFilterByUne(object sender)
        {
            if (sender is UltraNumericEditor && ((UltraNumericEditor)sender).Tag is WasteComponents)
            {
                WasteComponents wc = (WasteComponents)((UltraNumericEditor)sender).Tag;

                UltraUtilities.ApplyGenericFilter(uddDefaultValues.DisplayLayout.Bands[0], PROP_COMPONENT, wc);
            }
        }

        /// <summary>
        /// Converts the row's default to double and writes it into the editor that opened the
        /// drop-down; when that changes the value, une_ValueChanged copies it into wasteParams.
        /// Clearing uneSelected stops a later selection from writing into the same editor.
        /// </summary>
        private void uddDefaultValues_RowSelected(object sender, Infragistics.Win.UltraWinGrid.RowSelectedEventArgs e)
        {
            if (e.Row != null)
            {
                double unData = Convert.ToDouble(e.Row.Cells[PROP_DEFAULT_VALUE].Value);

                if (uneSelected != null)
                {
                    uneSelected.Value = unData;
                    uneSelected.Focus();
                    uneSelected = null;
                }
            }
        }

        /// <summary>
        /// Zeroes the parameters. ResetParamsToDefault still puts 1900 and 6 into start year and
        /// delay time, because 0 is below those editors' minimums of 1900 and 2.
        /// </summary>
        private void clearUC()
        {
            ResetParamsToDefault(0);
            uneOxidationFactor.Value = 0;
            ResetDocUneToDefault(0);
            ResetMgrUneToDefault(0);
        }

        /// <summary>
        /// Builds the defaults in layers: region and zone selection first, then a baseline from
        /// ResetParamsToDefault(0), then wasteDefaults, the first oxidation factor, and the
        /// per-component DOC and rate defaults. Nothing is saved; outside initialization each
        /// assignment passes through une_ValueChanged into wasteParams.
        /// </summary>
        private void resetToDefaultValues()
        {
            // Same selection rule as OnUCActivate. Outside initialization, the zone selection also
            // fills the rate editors through uCbxClimateZone_ValueChanged, and the loop at the end
            // then overwrites them.
            if (uCbxRegions.Rows != null && uCbxRegions.Rows.FilteredInRowCount > 0)
            {
                uCbxRegions.SelectedRow = this.uCbxRegions.Rows.GetFilteredInNonGroupByRows()[0];
            }

            if (uCbxClimateZone.Rows != null && uCbxClimateZone.Rows.Count > 0)
            {
                uCbxClimateZone.SelectedRow = this.uCbxClimateZone.Rows[0];
            }

            ResetParamsToDefault(0);

            if (wasteDefaults != null)
            {
                uneStarYear.Value = wasteDefaults.StartingYear;
                uneDOCf.Value = wasteDefaults.DOCf;
                uneDelayTime.Value = wasteDefaults.DelayTime;
                uneMethanFraction.Value = wasteDefaults.CH4Fraction;
                // Shown with six decimals in the current culture, so 0.5 becomes 0.500000. The
                // text box is read-only and controls2WasteParams does not copy it back.
                txtConversionFactor.Text = wasteDefaults.ConversionFactor.ToString("0.000000");
                unePaper.Value = wasteDefaults.PaperInIndustrialWaste;
                uneWood.Value = wasteDefaults.WoodInIndustrialWaste;
            }

            // Only an IList is read by index, taking its first row. A source that is not a list
            // sets 0, while an empty list leaves the previous value in place.
            if (enumerableOFs != null 
                && enumerableOFs is IList<OxidationFactor>)
            {
                IList<OxidationFactor> ofs = enumerableOFs as IList<OxidationFactor>;

                if (ofs.Count > 0)
                {
                    uneOxidationFactor.Value = ofs[0].DefaultValue;
                }
            }
            else
            {
                uneOxidationFactor.Value = 0;
            }

            // Zeroing first means a component with no Doc row gets 0 instead of keeping an old
            // value; if a component appears more than once, the last row wins.
            ResetDocUneToDefault(0);

            if (this.enumerableDocs != null)
            {
                foreach (Doc doc in this.enumerableDocs)
                {
                    switch (doc.Component)
                    {
                        case WasteComponents.Paper:
                            uneDocPaper.Value = doc.DefaultValue;
                            break;
                        case WasteComponents.Textiles:
                            uneDocTextiles.Value = doc.DefaultValue;
                            break;
                        case WasteComponents.FoodWaste:
                            uneDocFoodWaste.Value = doc.DefaultValue;
                            break;
                        case WasteComponents.Wood:
                            uneDocWood.Value = doc.DefaultValue;
                            break;
                        case WasteComponents.GardenWaste:
                            uneDocGarden.Value = doc.DefaultValue;
                            break;
                        case WasteComponents.Nappies:
                            uneDocNappies.Value = doc.DefaultValue;
                            break;
                        case WasteComponents.SewageSludge:
                            uneDocSludge.Value = doc.DefaultValue;
                            break;
                        case WasteComponents.IndustrialWaste:
                            uneDocIndustrialWaste.Value = doc.DefaultValue;
                            break;
                        case WasteComponents.BulkMSW:
                            uneDocBulkMsw.Value = doc.DefaultValue;
                            break;
                        default:
                            break;
                    }
                }
            }

            ResetMgrUneToDefault(0);

            // Rates depend on the climate zone, so rows for other zones are skipped. With no zone
            // selected, every row is applied in turn and the last row for each component wins.
            if (this.enumerableMgrs != null)
            {
                ClimateZone cz = uCbxClimateZone.Value as ClimateZone;

                foreach (Mgr mgr in this.enumerableMgrs)
                {
                    if (cz != null && mgr.ClimateZoneId != cz.Id) {
                        continue;
                    }

                    switch (mgr.Component)
                    {
                        case WasteComponents.Paper:
                            uneMgrPaper.Value = mgr.DefaultValue;
                            break;
                        case WasteComponents.Textiles:
                            uneMgrTextiles.Value = mgr.DefaultValue;
                            break;
                        case WasteComponents.FoodWaste:
                            uneMgrFoodWaste.Value = mgr.DefaultValue;
                            break;
                        case WasteComponents.Wood:
                            uneMgrWood.Value = mgr.DefaultValue;
                            break;
                        case WasteComponents.GardenWaste:
                            uneMgrGarden.Value = mgr.DefaultValue;
                            break;
                        case WasteComponents.Nappies:
                            uneMgrNappies.Value = mgr.DefaultValue;
                            break;
                        case WasteComponents.SewageSludge:
                            uneMgrSludge.Value = mgr.DefaultValue;
                            break;
                        case WasteComponents.IndustrialWaste:
                            uneMgrIndustrialWaste.Value = mgr.DefaultValue;
                            break;
                        case WasteComponents.BulkMSW:
                            uneMgrBulkMsw.Value = mgr.DefaultValue;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The argument applies only to the fractional fields; start year and delay time get fixed
        /// values inside their editors' ranges of 1900 to 3000 and 2 to 18.
        /// </summary>
        private void ResetParamsToDefault(double defaultValue)
        {
            uneStarYear.Value = 1900;
            uneDOCf.Value = defaultValue;
            uneDelayTime.Value = 6;
            uneMethanFraction.Value = defaultValue;
            unePaper.Value = defaultValue;
            uneWood.Value = defaultValue;            
        }

        private void ResetDocUneToDefault(double defaultValue)
        {
            uneDocPaper.Value = defaultValue;
            uneDocTextiles.Value = defaultValue;
            uneDocFoodWaste.Value = defaultValue;
            uneDocWood.Value = defaultValue;
            uneDocGarden.Value = defaultValue;
            uneDocNappies.Value = defaultValue;
            uneDocSludge.Value = defaultValue;
            uneDocIndustrialWaste.Value = defaultValue;
            uneDocBulkMsw.Value = defaultValue;
        }

        private void ResetMgrUneToDefault(double defaultValue)
        {
            uneMgrPaper.Value = defaultValue;
            uneMgrTextiles.Value = defaultValue;
            uneMgrFoodWaste.Value = defaultValue;
            uneMgrWood.Value = defaultValue;
            uneMgrGarden.Value = defaultValue;
            uneMgrNappies.Value = defaultValue;
            uneMgrSludge.Value = defaultValue;
            uneMgrIndustrialWaste.Value = defaultValue;
            uneMgrBulkMsw.Value = defaultValue;
        }

        /// <summary>
        /// Only the controls, and through their change handlers wasteParams, are reset; storing
        /// them still needs Save.
        /// </summary>
        private void btnResetData_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(getText(956), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            {
                return;
            }

            resetToDefaultValues();
             MessageBox.Show(getText(957), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Saves wasteParams as it stands. It relies on the change handlers having copied the
        /// controls into it, or, in OnUCActivate, on the explicit controls2WasteParams call.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (this.Data4WasteUC == null)
            {
                throw new ArgumentNullException("Unable to save changes");
            }

            this.Data4WasteUC.WasteParameterProvider.SaveChanges(wasteParams);
            setActivityDataTabVisibility();
        }

        #region Events

        /// <summary>
        /// Runs under Initialization from OnUCActivate, so the change handlers do not echo the
        /// values back. Combo values are looked up by stored id. The approach and activity indices
        /// must be -1, 0 or 1, the range a two-item ComboBox accepts for SelectedIndex.
        /// </summary>
        private void wasteParams2Controls()
        {
            if (wasteParams == null)
                return;

            uneStarYear.Value = wasteParams.StartingYear;
            uneDOCf.Value = wasteParams.DOCf;
            uneDelayTime.Value = wasteParams.DelayTime;
            uneMethanFraction.Value = wasteParams.CH4Fraction;
            txtConversionFactor.Text = wasteParams.ConversionFactor.ToString("0.000000");
            unePaper.Value = wasteParams.PaperInIndustrialWaste;
            uneWood.Value = wasteParams.WoodInIndustrialWaste;
            uneOxidationFactor.Value = wasteParams.OxidationFactor;
            uneDocPaper.Value = wasteParams.DocPaperWaste;
            uneDocTextiles.Value = wasteParams.DocTextilesWaste;
            uneDocFoodWaste.Value = wasteParams.DocFoodWaste;
            uneDocWood.Value = wasteParams.DocWoodWaste;
            uneDocGarden.Value = wasteParams.DocGardenWaste;
            uneDocNappies.Value = wasteParams.DocNappiesWaste;
            uneDocSludge.Value = wasteParams.DocSludgeWaste;
            uneDocIndustrialWaste.Value = wasteParams.DocIndustrialWaste;
            uneDocBulkMsw.Value = wasteParams.DocBulkMSW;
            uneMgrPaper.Value = wasteParams.MgrPaperWaste;
            uneMgrTextiles.Value = wasteParams.MgrTextilesWaste;
            uneMgrFoodWaste.Value = wasteParams.MgrFoodWaste;
            uneMgrWood.Value = wasteParams.MgrWoodWaste;
            uneMgrGarden.Value = wasteParams.MgrGardenWaste;
            uneMgrNappies.Value = wasteParams.MgrNappiesWaste;
            uneMgrSludge.Value = wasteParams.MgrSludgeWaste;
            uneMgrIndustrialWaste.Value = wasteParams.MgrIndustrialWaste;
            uneMgrBulkMsw.Value = wasteParams.MgrBulkMSW;
            uCbxRegions.Value = getSubregionById(wasteParams.SubregionId);
            uCbxClimateZone.Value = getClimateZoneById(wasteParams.ClimateZoneId);
            cbxApproach.SelectedIndex = wasteParams.BulkMSW;
            cbxActivityData.SelectedIndex = wasteParams.ActivityData;
        }

        /// <summary>
        /// Searches the bound subregions in order for the stored id. When the source is missing, of
        /// another type, or holds no match, the current selection is returned, so the combo keeps
        /// its value. Example: a stored id absent from the list leaves the first filtered subregion
        /// chosen in OnUCActivate selected.
        /// </summary>
        private Subregion getSubregionById(int subregionId)
        {
            Subregion subregion = uCbxRegions.Value as Subregion;

            if (this.uCbxRegions.DataSource == null || !(this.uCbxRegions.DataSource is IEnumerable<Subregion>))
            {
                return subregion;
            }

            foreach (Subregion r in (IEnumerable<Subregion>)this.uCbxRegions.DataSource)
            {
                if (r.Id == subregionId)
                {
                    return r;
                }
            }

            return subregion;
        }

        /// <summary>
        /// Same lookup as getSubregionById, over the bound climate zones.
        /// </summary>
        private ClimateZone getClimateZoneById(int climateZoneId)
        {
            ClimateZone climateZone = uCbxClimateZone.Value as ClimateZone;

            if (this.uCbxClimateZone.DataSource == null || !(this.uCbxClimateZone.DataSource is IEnumerable<ClimateZone>))
            {
                return climateZone;
            }

            foreach (ClimateZone r in (IEnumerable<ClimateZone>)this.uCbxClimateZone.DataSource)
            {
                if (r.Id == climateZoneId)
                {
                    return r;
                }
            }

            return climateZone;
        }

        private void controls2WasteParams()
        {
            if (wasteParams == null)
                return;

            // While the year is still being typed, a value above ShrItems.YearEnd is replaced by
            // YearEnd and a warning is shown before the copy.
            if (uneStarYear.Editor.IsInEditMode && (int)uneStarYear.Value > ShrItems.YearEnd)
            {
                uneStarYear.Editor.Value = (int)ShrItems.YearEnd;
                MessageBox.Show(getText(1021), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);               
            }

            wasteParams.StartingYear = (int)uneStarYear.Value;
            wasteParams.DOCf = (double)uneDOCf.Value;
            wasteParams.DelayTime = Convert.ToDouble(uneDelayTime.Value);
            wasteParams.CH4Fraction = (double)uneMethanFraction.Value;
            wasteParams.PaperInIndustrialWaste = (double)unePaper.Value;
            wasteParams.WoodInIndustrialWaste = (double)uneWood.Value;
            wasteParams.OxidationFactor = (double)uneOxidationFactor.Value;
            wasteParams.DocPaperWaste = (double)uneDocPaper.Value;
            wasteParams.DocTextilesWaste = (double)uneDocTextiles.Value;
            wasteParams.DocFoodWaste = (double)uneDocFoodWaste.Value;
            wasteParams.DocWoodWaste = (double)uneDocWood.Value;
            wasteParams.DocGardenWaste = (double)uneDocGarden.Value;
            wasteParams.DocNappiesWaste = (double)uneDocNappies.Value;
            wasteParams.DocSludgeWaste = (double)uneDocSludge.Value;
            wasteParams.DocIndustrialWaste = (double)uneDocIndustrialWaste.Value;
            wasteParams.DocBulkMSW = (double)uneDocBulkMsw.Value;
            wasteParams.MgrPaperWaste = (double)uneMgrPaper.Value;
            wasteParams.MgrTextilesWaste = (double)uneMgrTextiles.Value;
            wasteParams.MgrFoodWaste = (double)uneMgrFoodWaste.Value;
            wasteParams.MgrWoodWaste = (double)uneMgrWood.Value;
            wasteParams.MgrGardenWaste = (double)uneMgrGarden.Value;
            wasteParams.MgrNappiesWaste = (double)uneMgrNappies.Value;
            wasteParams.MgrSludgeWaste = (double)uneMgrSludge.Value;
            wasteParams.MgrIndustrialWaste = (double)uneMgrIndustrialWaste.Value;
            wasteParams.MgrBulkMSW = (double)uneMgrBulkMsw.Value;

            // The null checks keep the last stored id when a combo has no selection.
            if (uCbxRegions.Value != null)
            {
                wasteParams.SubregionId = ((Subregion)uCbxRegions.Value).Id;
            }

            if (uCbxClimateZone.Value != null)
            {
                wasteParams.ClimateZoneId = ((ClimateZone)uCbxClimateZone.Value).Id;
            }

            // Index -1 (no selection) is not stored, so the previous value stays.
            if (cbxApproach.SelectedIndex == 0 || cbxApproach.SelectedIndex == 1)
            {
                wasteParams.BulkMSW = cbxApproach.SelectedIndex;
            }

            if (cbxActivityData.SelectedIndex == 0 || cbxActivityData.SelectedIndex == 1)
            {
                wasteParams.ActivityData = cbxActivityData.SelectedIndex;
            }
        }

        /// <summary>
        /// Runs for every editor's ValueChanged and for the DOC bulk MSW editor's VisibleChanged,
        /// so switching the approach also triggers a full copy into wasteParams.
        /// </summary>
        private void une_ValueChanged(object sender, EventArgs e)
        {
            if (!this.Initialization)
            {
                // The delay time notice is matched by control name and shown once per instance.
                if (sender is UltraNumericEditor && ((UltraNumericEditor)sender).Name == "uneDelayTime" 
                    && !this.timeDelayPopupShown)
                {
                    this.timeDelayPopupShown = true;
                    MessageBox.Show(getText(1668), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                
                controls2WasteParams();
            }
        }

        /// <summary>
        /// Only the id changes; nothing in this control derives defaults from the subregion.
        /// </summary>
        private void uCbxRegions_ValueChanged(object sender, EventArgs e)
        {
            if (this.Initialization)
                return;

            if (wasteParams == null)
                return;            

            Subregion sr = uCbxRegions.Value as Subregion;

            if (sr == null)
                return;

            wasteParams.SubregionId = sr.Id;
        }

        /// <summary>
        /// Stores the id and also loads the rate defaults for the new zone into the rate editors;
        /// components without a row for that zone keep their value. enumerableMgrs must have been
        /// loaded by OnUCActivate before a user change reaches the loop.
        /// </summary>
        private void uCbxClimateZone_ValueChanged(object sender, EventArgs e)
        {
            if (this.Initialization)
                return;

            if (wasteParams == null)
                return;

            ClimateZone cz = uCbxClimateZone.Value as ClimateZone;

            if (cz == null)
                return;

            wasteParams.ClimateZoneId = cz.Id;

            foreach (Mgr mgr in this.enumerableMgrs)
            {
                if (mgr.ClimateZoneId != cz.Id)
                {
                    continue;
                }

                switch (mgr.Component)
                {
                    case WasteComponents.FoodWaste:
                        uneMgrFoodWaste.Value = mgr.DefaultValue;
                        break;
                    case WasteComponents.GardenWaste:
                        uneMgrGarden.Value = mgr.DefaultValue;
                        break;
                    case WasteComponents.Paper:
                        uneMgrPaper.Value = mgr.DefaultValue;
                        break;
                    case WasteComponents.Wood:
                        uneMgrWood.Value = mgr.DefaultValue;
                        break;
                    case WasteComponents.Textiles:
                        uneMgrTextiles.Value = mgr.DefaultValue;
                        break;
                    case WasteComponents.BulkMSW:
                        uneMgrBulkMsw.Value = mgr.DefaultValue;
                        break;
                    case WasteComponents.SewageSludge:
                        uneMgrSludge.Value = mgr.DefaultValue;
                        break;
                    case WasteComponents.IndustrialWaste:
                        uneMgrIndustrialWaste.Value = mgr.DefaultValue;
                        break;
                    case WasteComponents.Nappies:
                        uneMgrNappies.Value = mgr.DefaultValue;
                        break;
                    // These components have no editor on this control.
                    case WasteComponents.RubberAndLeather:
                    case WasteComponents.Plastic:
                    case WasteComponents.Metal:
                    case WasteComponents.Glass:
                    case WasteComponents.Other:
                        break;
                    default:
                        break;
                }
            }
        }
        
        #endregion

        #region Bulk MSW vs. Waste By Composition

        /// <summary>
        /// Index 0 shows per-component inputs and 1 shows bulk MSW inputs. Example: choosing 1
        /// hides food, nappies and textiles in both panels, plus garden, paper and wood in the rate
        /// panel, shows both bulk MSW editors, and marks the remaining DOC paper, wood and garden
        /// labels with (HWP).
        /// </summary>
        private void cbxApproach_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxApproach.SelectedIndex != 0 && cbxApproach.SelectedIndex != 1)
            {
                return;
            }

            wasteParams.BulkMSW = cbxApproach.SelectedIndex;

            // The labels are reset before the suffix is added, so repeated switches do not append
            // it twice.
            lblLegendDocPaper.Text = getText(948);
            lblLegendDocWood.Text = getText(951);
            lblLegendDocGarden.Text = getText(952);

            if (wasteParams.BulkMSW == 1)
            {
                lblLegendDocPaper.Text += " (HWP)";
                lblLegendDocWood.Text += " (HWP)";
                lblLegendDocGarden.Text += " (HWP)";
            }

            lblLegendDocFood.Visible = wasteParams.BulkMSW == 0;
            lblLegendDocNappies.Visible = wasteParams.BulkMSW == 0;
            lblLegendDocTextiles.Visible = wasteParams.BulkMSW == 0;
            // Bulk MSW and nappies rows share a position in each panel, so only one of the two is
            // visible at a time.
            lblDocBulkMsw.Visible = wasteParams.BulkMSW == 1;
            uneDocFoodWaste.Visible = wasteParams.BulkMSW == 0;
            uneDocNappies.Visible = wasteParams.BulkMSW == 0;
            uneDocTextiles.Visible = wasteParams.BulkMSW == 0;
            uneDocBulkMsw.Visible = wasteParams.BulkMSW == 1;

            lblLegendMgrFood.Visible = wasteParams.BulkMSW == 0;
            lblLegendMgrGarden.Visible = wasteParams.BulkMSW == 0;
            lblLegendMgrPaper.Visible = wasteParams.BulkMSW == 0;
            lblLegendMgrWood.Visible = wasteParams.BulkMSW == 0;
            lblLegendMgrTextiles.Visible = wasteParams.BulkMSW == 0;
            lblLegendMgrNappies.Visible = wasteParams.BulkMSW == 0;

            lblMgrBulkMsw.Visible = wasteParams.BulkMSW == 1;

            uneMgrFoodWaste.Visible = wasteParams.BulkMSW == 0;
            uneMgrGarden.Visible = wasteParams.BulkMSW == 0;
            uneMgrPaper.Visible = wasteParams.BulkMSW == 0;
            uneMgrWood.Visible = wasteParams.BulkMSW == 0;
            uneMgrTextiles.Visible = wasteParams.BulkMSW == 0;
            uneMgrNappies.Visible = wasteParams.BulkMSW == 0;

            uneMgrBulkMsw.Visible = wasteParams.BulkMSW == 1;
        }

        #endregion

        #region Activity Data

        /// <summary>
        /// Only 0 or 1 reach wasteParams; an index of -1 is ignored.
        /// </summary>
        private void cbxActivityData_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxActivityData.SelectedIndex != 0 && cbxActivityData.SelectedIndex != 1)
            {
                return;
            }

            wasteParams.ActivityData = cbxActivityData.SelectedIndex;
        }

        #endregion

        #region Une validation

        /// <summary>
        /// Shows the editor's allowed range after a localized message. Example: an out-of-range
        /// delay time shows &lt;2;18&gt;, and uneMgrPaper shows &lt;0;32536&gt;.
        /// </summary>
        private void une_ValidationError(object sender, Infragistics.Win.UltraWinEditors.ValidationErrorEventArgs e)
        {
            UltraNumericEditor une = sender as UltraNumericEditor;

            if (une == null)
            {
                return;
            }

            if (une.MinValue != null && une.MaxValue != null)
            {
                double minVal = Convert.ToDouble(une.MinValue);
                double maxVal = Convert.ToDouble(une.MaxValue);

                MessageBox.Show(String.Format("{0}: <{1};{2}>", getText(1734), minVal, maxVal), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion
    }
}
