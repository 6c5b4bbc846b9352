/*
 * Runs the livestock worksheet as a three-level grid: regions, the animals kept in each region,
 * and the manure management systems used by each animal. The grid is bound to a DataSet whose
 * tables are filled from, and written back to, a ws3ACalculations worksheet. OnUCActivate loads
 * four drop-down lists and three related tables; after that, DataTable row events pass each add,
 * change and delete to the worksheet, and hand each region, livestock or system id entering or
 * leaving a row to its DropDownManager. Grid events derive dependent values, refuse head counts
 * above the livestock total, manure fractions summing above 1 and duplicate codes within one
 * parent. The Initialization flag and changeDuringAdding stop row handling while tables are filled
 * or a new row is stored.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using PRILANIX.Properties;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Spirit.TranslationManager;
using Resources = PRILANIX.Properties.Resources;

#endregion

namespace PRILANIX
{
    public partial class ucTP3ACalculations : UserControl, IWorksheetUC, IFormWorksheetUC
    {
        #region Constants

        private const string TBL_WS_DATA = "tbl_ws_data";

        private const string REL_MMS_WS = "rel_mms_ws";
        /// <summary>
        /// Name of the DataSet that OnUCActivate creates anew on every activation and binds to
        /// grid3ACalc.
        /// </summary>
        private const string DS_CALCULATIONS = "DS_CALCULATIONS";

        /// <summary>
        /// Table names also act as band keys. The root band of grid3ACalc takes the name of the
        /// regions table, so grid_InitializeLayout, changeDynamicTexts and AfterRowActivate all
        /// switch on this string.
        /// </summary>
        private const string TBL_REGIONS = "TBL_REGIONS";
        private const string TBL_ANIMALS = "TBL_ANIMALS";
        private const string TBL_MMS = "TBL_MMS";

        /// <summary>
        /// Relation names. An UltraGrid bound to a DataSet keys each child band by its relation
        /// name, so these two strings, not TBL_ANIMALS or TBL_MMS, identify the animal and MMS
        /// bands in every grid handler.
        /// </summary>
        private const string REL_REGION_ANIMAL = "REL_REGION_ANIMAL";
        private const string REL_ANIMAL_MMS = "REL_ANIMAL_MMS";

        /// <summary>
        /// Display member of the livestock drop-down; the grid stores livestock_id and shows this
        /// text.
        /// </summary>
        private const string COL_LIVESTOCK_TYPE = "livestock_type";
        private const string COL_FRACTION_ANNUAL_EXCRETION = "fraction_annual_excretion";

        #region Columns names

        /// <summary>
        /// Key of every table; the parent column of both relations, so animal rows point at region
        /// record ids and MMS rows at animal record ids.
        /// </summary>
        private const string COL_RECORD_ID = "record_id";

        private const string COL_DOCUMENTATION = "documentation";

        //*** tbl regions
        private const string COL_CUSTOM_REGION = "custom_region";
        /// <summary>
        /// Copied from the chosen region's drop-down row in CellListSelect; shown in column B.
        /// </summary>
        private const string COL_TEMPERATURE = "temperature";

        #region [ids]

        /// <summary>
        /// Value member of the region drop-down and the drop-down column of the region band; ids
        /// used by stored rows are passed to ddmRegions.RemoveFromToAvailable.
        /// </summary>
        private const string COL_CUSTOM_REGION_ID = "custom_region_id";

        //*** rel region animal
        private const string COL_WS3A_REGION_ID = "ws3a_region_id"; //link to parent region

        /// <summary>
        /// Value member of the livestock drop-down and the key of dictLivestockCounts; AnimalExists
        /// reports a repeat of it within one region.
        /// </summary>
        private const string COL_LIVESTOCK_ID = "livestock_id";
        /// <summary>
        /// Column D: head count of one animal row; BeforeCellUpdate keeps the sum over all rows of
        /// one livestock id at or below its Total.
        /// </summary>
        private const string COL_AMOUNT = "livestock_amount";
        private const string COL_ANIMAL_MASS = "animal_mass";
        private const string COL_EXCRETION_RATE = "excretion_rate";

        /// <summary>
        /// Column G. It is not stored in the animals table; rel_region_animal_initializeLayout adds
        /// it as an unbound column with a grid formula.
        /// </summary>
        private const string COL_EXCRETION_RATE_PER_YEAR = "excretion_rate_per_year";

        //*** rel animal mms
        private const string COL_ANIMAL_ID = "animal_id"; //link to parent animal

        /// <summary>
        /// Value member of the MMS drop-down and the drop-down column of the MMS band; MMSExists
        /// reports a repeat of it under one animal.
        /// </summary>
        private const string COL_CUSTOM_MMS_ID = "custom_mms_id";
        /// <summary>
        /// Copied from the MMS drop-down when a system is picked. It selects which N-loss entries
        /// are offered in BeforeEnterEditMode and whether bedding N is kept in CellListSelect.
        /// </summary>
        private const string COL_DEFAULT_ID = "default_id";

        /// <summary>
        /// Column I, limited to 0..1 per row; SumManureFraction keeps the total over one animal's
        /// systems at or below 1.
        /// </summary>
        private const string COL_FRACT_MANURE = "fract_manure";
        /// <summary>
        /// Column J, a percentage: calculateManagedManureNAvailable divides it by 100.
        /// </summary>
        private const string COL_FRACT_LOSS = "fract_loss";

        private const string COL_N_BEDDING_MS = "n_bedding_ms";

        /// <summary>
        /// Column L. An unbound column without a formula; calculateManagedManureNAvailable writes
        /// its value.
        /// </summary>
        private const string COL_MANAGED_MANURE_N_AVAILABLE = "managed_manure_N_available";

        //*** tbl mms
        private const string COL_MMS_SYSTEM = "system";

        private const string COL_MMS_DEFINITION = "definition";

        #endregion

        private const string COL_REMARK = "remark";

        private const string TBL_DEF_EXCRETION_RATE = "tbl_def_excretion_rate";
        private const string TBL_DEF_ANIMAL_MASS = "tbl_def_animal_mass";

        private const string TBL_FRACTION_ANNUAL_EXCRETION = "tbl_fraction_annual_excretion";
        
        #endregion

        #endregion

        /// <summary>
        /// True for the whole of OnUCActivate. Every DataTable row handler returns at once while it
        /// is set, so rows loaded from the worksheet are not sent back to it as additions or
        /// changes.
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }
       
        #region Private variables

        private SharedItems ShrItems { get; set; }
        private Spirit.TranslationManager.ITranslator trans;
        /// <summary>
        /// Source of the worksheet, translated texts and FillData. getText casts it to IData4UC, so
        /// it must be set before the control loads and before any caption property is read.
        /// </summary>
        private IData4WorksheetUC data4UC;

        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        private bool initialization;

        private Utilities util;

        // ultradopdowns
        private UltraDropDown uddLivestock;

        /// <summary>
        /// Offers the systems for column H. Its layout hides the id columns and filters on the
        /// selected column.
        /// </summary>
        private UltraDropDown uddCustomMMS;

        /// <summary>
        /// Offers the regions for column A; picking one copies its temperature into the region row.
        /// </summary>
        private UltraDropDown uddRegion;

        /// <summary>
        /// Offers N-loss percentages for column J. BeforeEnterEditMode narrows it to the entries
        /// whose mms_id equals the edited row's default_id.
        /// </summary>
        private UltraDropDown uddNLoss;

        //*** Livestock counters
        private Dictionary<int, LivestockCounts> dictLivestockCounts;

        /// <summary>
        /// Holds the regions, animals and MMS tables linked by the two relations; a new instance
        /// replaces it on every activation.
        /// </summary>
        private DataSet dsCalculations;

        /// <summary>
        /// Fetched from Data4UC on the first activation that finds it null and reused afterwards.
        /// The row handlers throw NullReferenceException if it is still null outside
        /// initialization.
        /// </summary>
        private ws3ACalculations wsCalc;

        /// <summary>
        /// One manager per drop-down and key column. The row handlers call AddToAvailable with an
        /// id that leaves a row and RemoveFromToAvailable with an id that enters one, always in
        /// that order on a change.
        /// </summary>
        private DropDownManager ddmRegions;
        private DropDownManager ddmAnimals;
        private DropDownManager ddmMms;

        //this flag is set when calculating manureN and animal counters are
        //saved during row editing (adding a new row)
        private bool changeDuringAdding;

        #region grid navigation

        /// <summary>
        /// Filled by BeforeRowsDeleted with livestock id and the head count about to be deleted,
        /// and emptied by AfterRowsDeleted after it subtracts those counts from Used.
        /// </summary>
        private Dictionary<int, int> dictCandidate2Delete = new Dictionary<int, int>();

        #region used for better performance of tooltips

        /// <summary>
        /// Ids for which the animal and MMS available lists were last rebuilt. -1 is the starting
        /// value and also the value an empty code maps to in SetDdmAnimals and SetDdmMms.
        /// </summary>
        private int previousRegionId = -1;
        private int previousAnimalId = -1;

        #endregion

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// eventDistributor must not be null: both of its events are subscribed here, and
        /// OnUCDeactivate is where they are detached.
        /// </summary>
        public ucTP3ACalculations(IEventDistributor eventDistributor)
        {
            // Runs first so grid3ACalc, the labels and the tooltip manager exist before any later
            // step touches them.
            InitializeComponent();

            util = Utilities.Instance;

            Initialization = false;
            EventDistributor = eventDistributor;
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;

            ShrItems = SharedItems.Instance;
            #region ultradopdowns

            // The drop-downs are created in code, not in the designer. Each InitializeLayout
            // handler is attached before any DataSource is set, so it lays out the columns when
            // OnUCActivate binds a table.
            uddLivestock = new UltraDropDown();
            uddLivestock.InitializeLayout += uddLivestock_InitializeLayout;
           
            uddCustomMMS = new UltraDropDown();
            uddCustomMMS.InitializeLayout += uddCustomMMS_InitializeLayout;

            uddNLoss = new UltraDropDown();
            uddNLoss.InitializeLayout += uddNLoss_InitializeLayout;

            uddRegion = new UltraDropDown();
            uddRegion.InitializeLayout += uddRegion_InitializeLayout;

            #endregion

            // Keyed by livestock id. OnUCActivate clears and refills it; BeforeCellUpdate and
            // AfterRowsDeleted keep Used current while the user edits.
            dictLivestockCounts = new Dictionary<int, LivestockCounts>();

            // The managers wrap the drop-downs created above; OnUCActivate calls ReInitialize on
            // each after giving its drop-down a new DataSource.
            ddmRegions = new DropDownManager(uddRegion, COL_CUSTOM_REGION_ID, 0);
            ddmAnimals = new DropDownManager(uddLivestock, COL_LIVESTOCK_ID, 0);
            ddmMms = new DropDownManager(uddCustomMMS, COL_CUSTOM_MMS_ID, 0);
        }

        #endregion

        #region Grid Initialization

        /// <summary>
        /// Lays out the region list as captioned groups for region, temperature and remark, with
        /// column headers hidden and the id column hidden because it is only the value member.
        /// </summary>
        private void uddRegion_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            uddRegion.DisplayMember = COL_CUSTOM_REGION;
            uddRegion.ValueMember = COL_CUSTOM_REGION_ID;

            e.Layout.Bands[0].Override.RowSizing = RowSizing.Sychronized;
            e.Layout.Bands[0].Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // The Exists checks keep a repeated run of this handler, after a later DataSource
            // change, from adding a second group under the same key.
            if (!e.Layout.Bands[0].Groups.Exists("grpA"))
            {
                e.Layout.Bands[0].Groups.Add("grpA", LegendRegion);
            }
            if (!e.Layout.Bands[0].Groups.Exists("grpB"))
            {
                e.Layout.Bands[0].Groups.Add("grpB", LegendTemperature);
            }
            if (!e.Layout.Bands[0].Groups.Exists("grpC"))
            {
                e.Layout.Bands[0].Groups.Add("grpC", LegendRemark);
            }

            e.Layout.Bands[0].Columns[COL_CUSTOM_REGION_ID].Hidden = true;

            // Each visible column is placed in its group; text columns align left, the temperature
            // right.
            e.Layout.Bands[0].Columns[COL_CUSTOM_REGION].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Columns[COL_CUSTOM_REGION].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns[COL_TEMPERATURE].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Columns[COL_TEMPERATURE].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns[COL_REMARK].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Columns[COL_REMARK].CellAppearance.TextHAlign = HAlign.Left;

            setUddRegionGroupsTexts(e.Layout.Bands[0].Groups);

            // Reserves an 80-pixel caption height for the first group.
            e.Layout.Bands[0].Groups["grpA"].RowLayoutGroupInfo.MinimumLabelSize = new Size(0, 80);

            // Applies the current color scheme; OnColorSchemeChanged later restyles this list as a
            // column value list.
            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        private void setUddRegionGroupsTexts(GroupsCollection gc)
        {
            if (gc.Exists(COL_CUSTOM_REGION))
                gc[COL_CUSTOM_REGION].Header.Caption = LegendRegion;
            if (gc.Exists(COL_TEMPERATURE))
                gc[COL_TEMPERATURE].Header.Caption = LegendTemperature;
            if (gc.Exists(COL_REMARK))
                gc[COL_REMARK].Header.Caption = LegendRemark;
        }

        /// <summary>
        /// Lays out the MMS list in two wide groups, system name and definition, both multi-line so
        /// long texts wrap inside fixed widths of 200 and 350.
        /// </summary>
        private void uddCustomMMS_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            uddCustomMMS.DisplayMember = COL_MMS_SYSTEM;
            uddCustomMMS.ValueMember = COL_CUSTOM_MMS_ID;

            e.Layout.Bands[0].Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Bands[0].Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            if (!e.Layout.Bands[0].Groups.Exists("grpA"))
            {
                e.Layout.Bands[0].Groups.Add("grpA", LegendUddMMSystem);
            }
            if (!e.Layout.Bands[0].Groups.Exists("grpB"))
            {
                e.Layout.Bands[0].Groups.Add("grpB", LegendDefinition);
            }

            // default_id stays in the data even though hidden, because CellListSelect copies it
            // from the picked entry into the grid row.
            e.Layout.Bands[0].Columns[COL_CUSTOM_MMS_ID].Hidden = true;
            e.Layout.Bands[0].Columns[COL_DEFAULT_ID].Hidden = true;
            e.Layout.Bands[0].Columns["selected"].Hidden = true;
            // Only the systems ticked in the livestock manager are offered; a stored one keeps its name.
            UltraUtilities.ApplyGenericFilter(e.Layout.Bands[0], "selected", true);

            e.Layout.Bands[0].Columns[COL_MMS_SYSTEM].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Columns[COL_MMS_SYSTEM].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns[COL_MMS_SYSTEM].Width = 200;

            e.Layout.Bands[0].Columns[COL_MMS_DEFINITION].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Columns[COL_MMS_DEFINITION].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns[COL_MMS_DEFINITION].Width = 350;

            setUddCustomMMSGroupTexts(e.Layout.Bands[0].Groups);

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        private void setUddCustomMMSGroupTexts(GroupsCollection gc)
        {
            if (gc.Exists(COL_MMS_SYSTEM))
                gc[COL_MMS_SYSTEM].Header.Caption = LegendUddMMSystem;
            if (gc.Exists(COL_MMS_DEFINITION))
                gc[COL_MMS_DEFINITION].Header.Caption = LegendDefinition;
        }

        /// <summary>
        /// Both display and value member are the loss column, so picking an entry stores the
        /// percentage itself in column J, not an id.
        /// </summary>
        private void uddNLoss_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            uddNLoss.DisplayMember = "loss";
            uddNLoss.ValueMember = "loss";

            e.Layout.Bands[0].Override.RowSizing = RowSizing.AutoFixed;
           
            // These two columns stay only for filtering; BeforeEnterEditMode filters on mms_id.
            e.Layout.Bands[0].Columns["livestock_category_id"].Hidden = true;
            e.Layout.Bands[0].Columns["mms_id"].Hidden = true;
            
            e.Layout.Bands[0].Columns["loss"].CellAppearance.TextHAlign = HAlign.Right;

            setUddNLossHeaderTexts(e.Layout.Bands[0].Columns);

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        private void setUddNLossHeaderTexts(ColumnsCollection cc)
        {
            // The loss header gets " [%]" appended, matching column J which is a percentage.
            if (cc.Exists("loss"))
                cc["loss"].Header.Caption = String.Format("{0} [%]", LegendNLoss);
            if (cc.Exists("range"))
                cc["range"].Header.Caption = LegendRange;
        }

        /// <summary>
        /// Lays out the livestock list with five groups: type, head count, mass, excretion rate and
        /// remark. The id column is hidden because it is only the value member.
        /// </summary>
        private void uddLivestock_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            uddLivestock.DisplayMember = COL_LIVESTOCK_TYPE;
            uddLivestock.ValueMember = COL_LIVESTOCK_ID;

            e.Layout.Bands[0].Override.RowSizing = RowSizing.Sychronized;
            e.Layout.Bands[0].Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            if (!e.Layout.Bands[0].Groups.Exists("grpA"))
            {
                e.Layout.Bands[0].Groups.Add("grpA", LegendAnimal);
            }
            if (!e.Layout.Bands[0].Groups.Exists("grpB"))
            {
                e.Layout.Bands[0].Groups.Add("grpB", LegendNumberOfAnimals);
            }
            if (!e.Layout.Bands[0].Groups.Exists("grpC"))
            {
                e.Layout.Bands[0].Groups.Add("grpC", LegendAnimalMass);
            }
            if (!e.Layout.Bands[0].Groups.Exists("grpD"))
            {
                e.Layout.Bands[0].Groups.Add("grpD", LegendExcretionRatePerMassPerDay);
            }
            if (!e.Layout.Bands[0].Groups.Exists("grpE"))
            {
                e.Layout.Bands[0].Groups.Add("grpE", LegendRemark);
            }

            // livestock_id is the value stored in column C; the visible name comes from
            // livestock_type.
            e.Layout.Bands[0].Columns[COL_LIVESTOCK_ID].Hidden = true;

            e.Layout.Bands[0].Columns[COL_LIVESTOCK_TYPE].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Columns[COL_LIVESTOCK_TYPE].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns[COL_AMOUNT].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Columns[COL_AMOUNT].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns[COL_ANIMAL_MASS].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Columns[COL_ANIMAL_MASS].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns[COL_EXCRETION_RATE].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Columns[COL_EXCRETION_RATE].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns[COL_REMARK].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Columns[COL_REMARK].CellAppearance.TextHAlign = HAlign.Left;

            setUddLivestockGroupTexts(e.Layout.Bands[0].Groups);

            e.Layout.Bands[0].Groups["grpA"].RowLayoutGroupInfo.MinimumLabelSize = new Size(0, 80);
            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        private void setUddLivestockGroupTexts(GroupsCollection gc)
        {
            if (gc.Exists(COL_LIVESTOCK_TYPE))
                gc[COL_LIVESTOCK_TYPE].Header.Caption = LegendLivestockType;
            if (gc.Exists(COL_AMOUNT))
                gc[COL_AMOUNT].Header.Caption = LegendNumberOfAnimals;
            if (gc.Exists(COL_ANIMAL_MASS))
                gc[COL_ANIMAL_MASS].Header.Caption = LegendAnimalMass;
            if (gc.Exists(COL_EXCRETION_RATE))
                gc[COL_EXCRETION_RATE].Header.Caption = LegendExcretionRatePerMassPerDay;
        }

        /// <summary>
        /// Lays out each band only when it exists. Bands appear once the DataSet with its tables
        /// and relations is bound, and the child band keys are the relation names.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            if (e.Layout.Bands.Exists(TBL_REGIONS))
                tbl_regions_initializeLayout(e.Layout.Bands[TBL_REGIONS]);

            if (e.Layout.Bands.Exists(REL_REGION_ANIMAL))
                rel_region_animal_initializeLayout(e.Layout.Bands[REL_REGION_ANIMAL]);

            if (e.Layout.Bands.Exists(REL_ANIMAL_MMS))
                rel_animal_mms_initializeLayout(e.Layout.Bands[REL_ANIMAL_MMS]);

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// Builds two header rows for the region band: letter groups A, B and an unlabelled
        /// documentation group on top, and the translated captions nested beneath them.
        /// </summary>
        private void tbl_regions_initializeLayout(UltraGridBand band)
        {
            band.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            band.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            band.Override.AllowDelete = DefaultableBoolean.True;
            band.Override.RowSizing = RowSizing.AutoFixed;
            band.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            band.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            band.Override.WrapHeaderText = DefaultableBoolean.True;
            band.RowLayoutStyle = RowLayoutStyle.GroupLayout;
            band.ColHeadersVisible = false;

            // Clearing groups and unbound columns first lets this run again on a rebound DataSet
            // without adding duplicate groups or unbound columns.
            band.Groups.Clear();
            band.Columns.ClearUnbound();

            band.Groups.Add("grpR0A", "A");
            band.Groups.Add("grpR0B", "B");
            band.Groups.Add("grpR0Doc", "");

            band.Groups.Add("grpR1A", LegendRegion);
            band.Groups["grpR1A"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0A"];
            band.Groups.Add("grpR1B", LegendTemperate);
            band.Groups["grpR1B"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0B"];
            band.Groups.Add("grpR1Doc", "");
            band.Groups["grpR1Doc"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0Doc"];

            band.Columns[COL_RECORD_ID].Hidden = true;

            band.Columns[COL_CUSTOM_REGION_ID].RowLayoutColumnInfo.ParentGroup = band.Groups["grpR1A"];
            band.Columns[COL_CUSTOM_REGION_ID].CellAppearance.TextHAlign = HAlign.Left;
            // DropDownList limits the cell to entries of uddRegion; choosing one raises
            // CellListSelect, which copies that region's temperature.
            band.Columns[COL_CUSTOM_REGION_ID].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            band.Columns[COL_CUSTOM_REGION_ID].ValueList = uddRegion;
            band.Columns[COL_CUSTOM_REGION_ID].Tag = UltraUtilities.ColumnTag.skip;

            band.Columns[COL_TEMPERATURE].RowLayoutColumnInfo.ParentGroup = band.Groups["grpR1B"];
            UltraUtilities.SetColumnFormat(band.Columns[COL_TEMPERATURE],
                                           Properties.Settings.Default.ColumnColorAdditionalInfo,
                                           HAlign.Right, DefaultableBoolean.True);
            band.Columns[COL_TEMPERATURE].Tag = UltraUtilities.ColumnTag.skip;

            // The documentation column is hidden; its text appears as the tooltip over the remark
            // cell in MouseEnterElement, and InitializeRow picks the remark button image from it.
            UltraUtilities.CreateActionButtons(band.Columns, band.Groups["grpR1Doc"]);
            band.Columns[COL_DOCUMENTATION].Hidden = true;

            // Minimum label heights keep the letter row at 20 pixels and the caption row at 30.
            band.Groups["grpR0A"].RowLayoutGroupInfo.MinimumLabelSize = new Size(0, 20);
            band.Groups["grpR1A"].RowLayoutGroupInfo.MinimumLabelSize = new Size(0, 30);
        }

        /// <summary>
        /// Builds three header rows for the animal band: letters C to G, translated captions, and a
        /// formula row where only G has a caption.
        /// </summary>
        private void rel_region_animal_initializeLayout(UltraGridBand band)
        {
            band.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            band.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            band.Override.AllowDelete = DefaultableBoolean.True;
            band.Override.RowSizing = RowSizing.AutoFixed;
            band.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            band.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            band.Override.WrapHeaderText = DefaultableBoolean.True;
            band.RowLayoutStyle = RowLayoutStyle.GroupLayout;
            band.ColHeadersVisible = false;

            band.Groups.Clear();
            band.Columns.ClearUnbound();

            band.Groups.Add("grpR0C", "C");
            band.Groups.Add("grpR0D", "D");
            band.Groups.Add("grpR0E", "E");
            band.Groups.Add("grpR0F", "F");
            band.Groups.Add("grpR0G", "G");
            band.Groups.Add("grpR0Doc", "");

            band.Groups.Add("grpR1C", LegendAnimal);
            band.Groups["grpR1C"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0C"];
            band.Groups.Add("grpR1D", LegendNumberOfAnimals);
            band.Groups["grpR1D"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0D"];
            band.Groups.Add("grpR1E", LegendAnimalMass);
            band.Groups["grpR1E"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0E"];
            band.Groups.Add("grpR1F", LegendExcretionRatePerMassPerDay);
            band.Groups["grpR1F"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0F"];
            band.Groups.Add("grpR1G", LegendExcretionRatePerAnimalPerYear);
            band.Groups["grpR1G"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0G"];
            band.Groups.Add("grpR1Doc", "");
            band.Groups["grpR1Doc"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0Doc"];

            band.Groups.Add("fC", "");
            band.Groups["fC"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1C"];
            band.Groups.Add("fD", "");
            band.Groups["fD"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1D"];
            band.Groups.Add("fE", "");
            band.Groups["fE"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1E"];
            band.Groups.Add("fF", "");
            band.Groups["fF"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1F"];
            // Caption of the formula row for G; it states the same formula as the unbound column
            // defined below.
            band.Groups.Add("fG", "G = E / 1000 * F * 365");
            band.Groups["fG"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1G"];
            band.Groups.Add("fDoc", "");
            band.Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1Doc"];

            band.Columns[COL_RECORD_ID].Hidden = true;
            band.Columns[COL_WS3A_REGION_ID].Hidden = true;

            UltraGridColumn column = null;

            // Column C is a drop-down list over uddLivestock; a pick also fills mass and excretion
            // rate in CellListSelect.
            band.Columns[COL_LIVESTOCK_ID].RowLayoutColumnInfo.ParentGroup = band.Groups["fC"];
            band.Columns[COL_LIVESTOCK_ID].CellAppearance.TextHAlign = HAlign.Left;
            band.Columns[COL_LIVESTOCK_ID].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            band.Columns[COL_LIVESTOCK_ID].ValueList = uddLivestock;
            band.Columns[COL_LIVESTOCK_ID].Tag = UltraUtilities.ColumnTag.skip;

            band.Columns[COL_AMOUNT].RowLayoutColumnInfo.ParentGroup = band.Groups["fD"];
            band.Columns[COL_AMOUNT].CellAppearance.TextHAlign = HAlign.Right;
            band.Columns[COL_AMOUNT].Tag = UltraUtilities.ColumnTag.skip;
            // MinValue 0 rejects negative head counts before BeforeCellUpdate runs its total
            // check.
            band.Columns[COL_AMOUNT].MinValue = 0;

            band.Columns[COL_ANIMAL_MASS].RowLayoutColumnInfo.ParentGroup = band.Groups["fE"];
            band.Columns[COL_ANIMAL_MASS].CellAppearance.TextHAlign = HAlign.Right;
            // Mass and excretion rate are disabled and grey because they come only from the
            // livestock list.
            band.Columns[COL_ANIMAL_MASS].CellActivation = Activation.Disabled;
            band.Columns[COL_ANIMAL_MASS].CellAppearance.BackColor = Color.LightGray;
            band.Columns[COL_ANIMAL_MASS].Tag = UltraUtilities.ColumnTag.skip;
            band.Columns[COL_ANIMAL_MASS].MinValue = 0;

            band.Columns[COL_EXCRETION_RATE].RowLayoutColumnInfo.ParentGroup = band.Groups["ff"];
            band.Columns[COL_EXCRETION_RATE].CellAppearance.TextHAlign = HAlign.Right;
            band.Columns[COL_EXCRETION_RATE].CellAppearance.BackColor = Color.LightGray;
            band.Columns[COL_EXCRETION_RATE].CellActivation = Activation.Disabled;
            band.Columns[COL_EXCRETION_RATE].Tag = UltraUtilities.ColumnTag.skip;
            band.Columns[COL_EXCRETION_RATE].MinValue = 0;

            // Unbound column G evaluated by the grid's formula. Example: mass 600 kg and rate 0.5
            // give 600 / 1000 × 0.5 × 365 = 109.5 kg N per animal per year.
            column = band.Columns.Add(COL_EXCRETION_RATE_PER_YEAR);
            column.RowLayoutColumnInfo.ParentGroup = band.Groups["fg"];
            column.CellAppearance.BackColor = Color.LightGreen;
            column.CellAppearance.TextHAlign = HAlign.Right;
            column.Formula = String.Format("[{0}]/1000 * [{1}] * 365", COL_ANIMAL_MASS, COL_EXCRETION_RATE);
            column.Tag = UltraUtilities.ColumnTag.skip;

            UltraUtilities.CreateActionButtons(band.Columns, band.Groups["fDoc"]);
            band.Columns[COL_DOCUMENTATION].Hidden = true;

            band.Groups["grpR0C"].RowLayoutGroupInfo.MinimumLabelSize = new Size(0, 20);
            band.Groups["grpR1C"].RowLayoutGroupInfo.MinimumLabelSize = new Size(0, 50);
            band.Groups["fC"].RowLayoutGroupInfo.MinimumLabelSize = new Size(0, 20);
        }

        /// <summary>
        /// Builds three header rows for the MMS band: letters H to L, translated captions, and a
        /// formula row where only L has a caption.
        /// </summary>
        private void rel_animal_mms_initializeLayout(UltraGridBand band)
        {
            band.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            band.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            band.Override.AllowDelete = DefaultableBoolean.True;
            band.Override.RowSizing = RowSizing.AutoFixed;
            band.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            band.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            band.Override.WrapHeaderText = DefaultableBoolean.True;
            band.RowLayoutStyle = RowLayoutStyle.GroupLayout;
            band.ColHeadersVisible = false;

            band.Groups.Clear();
            band.Columns.ClearUnbound();

            band.Groups.Add("grpR0H", "H");
            band.Groups.Add("grpR0I", "I");
            band.Groups.Add("grpR0J", "J");
            band.Groups.Add("grpR0K", "K");
            band.Groups.Add("grpR0L", "L");
            band.Groups.Add("grpR0Doc", "");

            band.Groups.Add("grpR1H", LegendMMSystem);
            band.Groups["grpR1H"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0H"];
            band.Groups.Add("grpR1I", LegendFractionOfManure);
            band.Groups["grpR1I"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0I"];
            band.Groups.Add("grpR1J", LegendFractionOfLoss);
            band.Groups["grpR1J"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0J"];
            band.Groups.Add("grpR1K", LegendNBeddingMS);
            band.Groups["grpR1K"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0K"];
            band.Groups.Add("grpR1L", LegendManagedManureNAvailable);
            band.Groups["grpR1L"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0L"];
            band.Groups.Add("grpR1Doc", "");
            band.Groups["grpR1Doc"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0Doc"];

            band.Groups.Add("fH", "");
            band.Groups["fH"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1H"];
            band.Groups.Add("fI", "");
            band.Groups["fI"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1I"];
            band.Groups.Add("fJ", "");
            band.Groups["fJ"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1J"];
            band.Groups.Add("fK", "");
            band.Groups["fK"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1K"];
            // Caption of the formula row for L; calculateManagedManureNAvailable computes the same
            // expression in code.
            band.Groups.Add("fL", "L = (D * G * I) * (1 - J / 100) + (D * I * K)");
            band.Groups["fL"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1L"];
            band.Groups.Add("fDoc", "");
            band.Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1Doc"];

            band.Columns[COL_RECORD_ID].Hidden = true;
            band.Columns[COL_ANIMAL_ID].Hidden = true;
            band.Columns[COL_DEFAULT_ID].Hidden = true;

            UltraGridColumn column = null;

            // Column H is a drop-down list over uddCustomMMS; a pick copies default_id and may
            // reset bedding N in CellListSelect.
            band.Columns[COL_CUSTOM_MMS_ID].RowLayoutColumnInfo.ParentGroup = band.Groups["fH"];
            band.Columns[COL_CUSTOM_MMS_ID].CellAppearance.TextHAlign = HAlign.Left;
            band.Columns[COL_CUSTOM_MMS_ID].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            band.Columns[COL_CUSTOM_MMS_ID].ValueList = uddCustomMMS;
            band.Columns[COL_CUSTOM_MMS_ID].Tag = UltraUtilities.ColumnTag.skip;

            band.Columns[COL_FRACT_MANURE].RowLayoutColumnInfo.ParentGroup = band.Groups["fI"];
            band.Columns[COL_FRACT_MANURE].CellAppearance.TextHAlign = HAlign.Right;
            band.Columns[COL_FRACT_MANURE].Tag = UltraUtilities.ColumnTag.skip;
            band.Columns[COL_FRACT_MANURE].MinValue = 0;
            // Limits one system's fraction to 0..1; BeforeCellUpdate additionally caps the sum
            // over one animal's systems at 1.
            band.Columns[COL_FRACT_MANURE].MaxValue = 1;

            band.Columns[COL_FRACT_LOSS].RowLayoutColumnInfo.ParentGroup = band.Groups["fJ"];
            band.Columns[COL_FRACT_LOSS].CellAppearance.TextHAlign = HAlign.Right;
            band.Columns[COL_FRACT_LOSS].Tag = UltraUtilities.ColumnTag.skip;
            band.Columns[COL_FRACT_LOSS].ValueList = uddNLoss;
            // DropDown, not DropDownList, so the user can also type a loss value not in the
            // filtered list; MinValue still rejects negatives.
            band.Columns[COL_FRACT_LOSS].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDown;
            band.Columns[COL_FRACT_LOSS].MinValue = 0;

            band.Columns[COL_N_BEDDING_MS].RowLayoutColumnInfo.ParentGroup = band.Groups["fK"];
            band.Columns[COL_N_BEDDING_MS].CellAppearance.TextHAlign = HAlign.Right;
            band.Columns[COL_N_BEDDING_MS].Tag = UltraUtilities.ColumnTag.skip;
            band.Columns[COL_N_BEDDING_MS].MinValue = 0;

            // Unbound column L. Unlike G it has no Formula; calculateManagedManureNAvailable
            // writes its value, and the cell is disabled so it cannot be typed over.
            column = band.Columns.Add(COL_MANAGED_MANURE_N_AVAILABLE);
            column.RowLayoutColumnInfo.ParentGroup = band.Groups["fL"];
            column.CellAppearance.BackColor = Color.LightGreen;
            column.CellAppearance.TextHAlign = HAlign.Right;
            column.CellActivation = Activation.Disabled;
            column.Tag = UltraUtilities.ColumnTag.skip;

            UltraUtilities.CreateActionButtons(band.Columns, band.Groups["fDoc"]);
            band.Columns[COL_DOCUMENTATION].Hidden = true;

            // Minimum label heights: 20 pixels for the letter and formula rows, 70 for the caption
            // row.
            band.Groups["grpR0H"].RowLayoutGroupInfo.MinimumLabelSize = new Size(0, 20);
            band.Groups["grpR1H"].RowLayoutGroupInfo.MinimumLabelSize = new Size(0, 70);
            band.Groups["fH"].RowLayoutGroupInfo.MinimumLabelSize = new Size(0, 20);
        }

        private void grid_Activity_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
        }

        private void grid_Emissions_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
                Grid.ActiveCell.Activated = false;
        }

        #endregion

        #region Languages

        /// <summary>
        /// Static labels are translated first, then band captions, row data and drop-down captions.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        #endregion

        #region Color schemes

        /// <summary>
        /// Restyles the grid and then every column value list that is itself a grid, which includes
        /// the UltraDropDowns attached as ValueList in the three band layouts.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
                foreach (UltraGridBand band in Grid.DisplayLayout.Bands)
                {
                    foreach (UltraGridColumn column in band.Columns)
                    {
                        if (column.ValueList != null && column.ValueList is UltraGridBase)
                        {
                            UltraUtilities.ApplyStyle2Grid(column.ValueList, e);
                        }
                    }
                }
            }
        }

        #endregion

        #region IWorksheetUC Members

        #region Properties
        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        public Spirit.TranslationManager.ITranslator Translator
        {
            get { return trans; }
            set { trans = value; }
        }

        public UltraDropDown EmissionFactors
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Every grid handler below reaches grid3ACalc through this property.
        /// </summary>
        public UltraGrid Grid
        {
            get { return grid3ACalc; }
        }

        /// <summary>
        /// The interface gets null here; btnRowSave is used only inside this control.
        /// </summary>
        public Button BtnRowSave
        {
            get { return null; }
        }

        public Button BtnDelRows
        {
            get { return null; }
        }

        public Button BtnUncertainties
        {
            get { return null; }
        }

        public String Sector
        {
            get { return lblSector.Text; }
        }

        public String Category
        {
            get { return lblCategory.Text; }
            // The value is trimmed before display; a null value throws NullReferenceException.
            set { lblCategory.Text = value.Trim(); }
        }

        public String Sheet
        {
            get { return lblSheet.Text; }
        }

        public String SubCategory
        {
            get { return lblSubCategory.Text; }
            // The value is trimmed before display; a null value throws NullReferenceException.
            set { lblSubCategory.Text = value.Trim(); }
        }

        private string LegendRemark { get { return getText(144); } }

        private string LegendEFValue { get { return getText(452); } }

        private string LegendDevelopedCountries { get { return getText(584); } }
        //"Developed Countries"
        private string LegendDevelopingCountries { get { return getText(585); } }
        //"Developing Countries"
        private string LegendLiveweight { get { return getText(586); } } //"Livestock weight (kg)"

        private string LegendUncertainty { get { return getText(485); } }
        //"Uncertainty (N, N--N, N/A)"

        private string LegendLivestockSpieces { get { return getText(587); } }

        //"Cattle (dairy, non-dairy), Buffalo, Sheep, Goats, Camels, Horses, Mules and Asses, Swine (market, breeding)," +
        //" Chickens (broilers, laying hens), Turkeys, Ducks, Other."
        private string LegendCool { get { return getText(588); } } //"Cool"
        private string LegendTemperate { get { return getText(1118); } }
        //"Temperate", newlines insert in the translations class
        private string LegendWarm { get { return getText(590); } } //"Warm"

        /// <summary>
        /// In these formats {0} is always the line break and the translated texts start at {1}, so
        /// each caption has its name on the first line and its symbol or unit below.
        /// </summary>
        private string LegendDefaultNExcRate
        {
            get
            {
                return String.Format("{1}{0}kg N (1000 kg {2})^-1 {3}^-1 ",
                                     Environment.NewLine,
                                     getText(686),
                                     getText(694),
                                     getText(695));
            }
        }

        private string LegendAnnualNExc
        {
            get
            {
                return String.Format("{1}{0}kg N {2}^-1 {3}^-1",
                                     Environment.NewLine,
                                     getText(688),
                                     getText(694),
                                     getText(259));
            }
        }

        private string LegendFractionOfAnnualNitrogen
        {
            get
            {
                return String.Format("{1}{0}(-)",
                                     Environment.NewLine,
                                     getText(689));
            }
        }

        private string LegendTotalNitrogenExc
        {
            get
            {
                return String.Format("{1}{0}(kg N {2}^-1)",
                                     Environment.NewLine,
                                     getText(690),
                                     getText(259));
            }
        }

        private string LegendEFFromMMS
        {
            get
            {
                return String.Format("{1}{0}kg N2O-N/(kg N in {2})",
                                     Environment.NewLine,
                                     getText(691),
                                     getText(696));
            }
        }

        private string LegendAnnualEmissions
        {
            get
            {
                return String.Format("{1}{0}kg N2O {2}^-1",
                                     Environment.NewLine,
                                     getText(692),
                                     getText(259));
            }
        }

        private string LegendLivestockType { get { return getText(574); } }
        //"Livestock type";
        private string LegendDefinition { get { return getText(767); } } //"Definition";
        private string LegendSource { get { return getText(766); } }

        //"Source/Comment/ Remarks (Reference)"
        private string LegendRegion { get { return getText(404); } } //"Region"

        private string LegendTemperature
        {
            get { return String.Format("{1}{0}[°C]", Environment.NewLine, getText(1118)); }
        }
        //"Temperature"
        private string LegendAnimal
        {
            get { return String.Format("{1}{0}T", Environment.NewLine, getText(694)); }
        } //"Animal"
        /// <summary>
        /// Three lines: the translated name, the symbol N(T), and a bracketed unit text.
        /// </summary>
        private string LegendNumberOfAnimals
        {
            get { return String.Format("{1}{0}N(T){0}[{2}]",
                                       Environment.NewLine, getText(576), getText(581)); }
        } //"Number of animals(x1000)"
        private string LegendAnimalMass
        {
            get { return String.Format("{1}{0}TAM(T){0}[kg]", Environment.NewLine, getText(928), getText(581)); }
        } //"Animal mass"

        private string LegendExcretionRatePerMassPerDay
        {
            get
            {
                return String.Format("{1}{0}[kg N * ({2})^-1 * {3}^-1]",
                                     Environment.NewLine, getText(929), getText(930), getText(931));
            }
        }

        private string LegendExcretionRatePerAnimalPerYear
        {
            get
            {
                return String.Format("{1}{0}Nex(T){0}[kg N * {2}^-1 * {3}^-1]",
                                     Environment.NewLine, getText(932), getText(933), getText(582));
            }
        }

        private string LegendMMSystem
        {
            get
            {
                return String.Format("{1}{0}S", Environment.NewLine, getText(693));
            }
        }

        private string LegendFractionOfManure
        {
            get { return String.Format("{1}{0}MS(T,S)", Environment.NewLine, getText(1141)); }

        }

        /// <summary>
        /// Three lines; the [%] unit matches the division of J by 100 in
        /// calculateManagedManureNAvailable.
        /// </summary>
        private string LegendFractionOfLoss
        {
            get { return String.Format("{1}{0}FracLossMS{0}[%]", Environment.NewLine, getText(1116)); }
        }

        private string LegendNBeddingMS
        {
            get
            {
                return String.Format("{1}{0}NBeddingMS{0}[kg N * {2}^-1 * {3}^-1]",
                                     Environment.NewLine, getText(1117), getText(933), getText(582));
            }
        }

        private string LegendManagedManureNAvailable
        {
            get
            {
                return String.Format("{1}{0}NMMSAbv{0}[kg N * {2}^-1]",
                                     Environment.NewLine, getText(1142), getText(582));
            }
        }

        private string LegendUddMMSCategory { get { return getText(1151); } }

        private string LegendUddMMSystem { get { return getText(693); } }

        private string LegendUddFractionOfLoss { get { return getText(1116); } }

        private string LegendUddNBeddingMS { get { return getText(1152); } }

        private string LegendNLoss { get { return getText(1661); } }

        private string LegendRange { get { return getText(613); } }

        private string Legend { get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(463), getText(464)); } }

        private string EmissionFactor
        {
            get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(220), getText(162)); }
        }

        private string Emissions { get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(466), getText(158)); } }

        private string EmissionsGg
        {
            get { return String.Format("{1}{0}(Gg)", Environment.NewLine, getText(466)); }
        }

        private string NK { get { return getText(202); } }

        private string DefaultValue { get { return getText(452); } }

        private string MissingValue { get { return getText(166); } }

        private string Confidential { get { return getText(238); } }

        private string NotOccuring { get { return getText(239); } }

        private string IncludedElsewhere { get { return getText(237); } }

        private string NotEstimated { get { return getText(214); } }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds everything for the sheet: the drop-down lists first, so value lists can resolve
        /// stored codes, then the three tables and their relations, and binds the grid last.
        /// Initialization stays true throughout so row handlers ignore the filling. If Data4UC is
        /// null only the flag is set and cleared.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            if (Data4UC != null)
            {
                // A fresh DataSet on every activation; the previous tables and their row handlers
                // are no longer bound.
                dsCalculations = new DataSet(DS_CALCULATIONS);

                if (wsCalc == null)
                    wsCalc = Data4UC.GetWorksheet("worksheet_3A_calculations") as ws3ACalculations;
                if (wsCalc != null)
                {
                    DataTable dt = null;

                    // Counts are rebuilt from scratch: Total comes from the animal code list, Used
                    // from the stored animal rows.
                    dictLivestockCounts.Clear();

                    //region codes
                    dt = new DataTable();
                    wsCalc.InitializeRegionCodeList(dt);
                    // Regions are loaded for the current country code.
                    wsCalc.LoadRegionCodeList(dt, ShrItems.Country.Code);
                    uddRegion.DataSource = dt;
                    // The manager is reinitialized after each new DataSource, before any stored id
                    // is passed to it.
                    ddmRegions.ReInitialize();

                    //animal codes
                    dt = new DataTable();
                    wsCalc.InitializeAnimalCodeList(dt);
                    // The callback sets Total per livestock id; an id reported twice keeps the
                    // last amount rather than a sum.
                    wsCalc.LoadAnimalCodeList(dt, ShrItems.IpccCategory.IpccCode, ShrItems.Country.Code,
                                              ShrItems.CurrentInventory.InventoryId,
                        (livestockId, livestockAmount) =>
                            {
                                if (!dictLivestockCounts.ContainsKey(livestockId))
                                {
                                    dictLivestockCounts.Add(livestockId,
                                                            new LivestockCounts {Total = livestockAmount});
                                }
                                else
                                {
                                    dictLivestockCounts[livestockId].Total = livestockAmount;
                                }
                            });
                    uddLivestock.DataSource = dt;
                    ddmAnimals.ReInitialize();

                    //mms codes
                    dt = new DataTable();
                    wsCalc.InitializeMmsCodeList(dt);
                    wsCalc.LoadMmsCodeList(dt, ShrItems.Country.Code);
                    uddCustomMMS.DataSource = dt;
                    ddmMms.ReInitialize();

                    //nloss codes
                    dt = new DataTable();
                    wsCalc.InitializeNLossCodeList(dt);
                    wsCalc.LoadNLossCodeList(dt);
                    // The N-loss list has no manager: the same percentage may appear in any number
                    // of rows.
                    uddNLoss.DataSource = dt;

                    #region tbl_regions

                    dt = new DataTable(TBL_REGIONS);
                    // Handlers are attached before filling, but Initialization is true, so the
                    // rows added by FillRegionsData are not forwarded.
                    dt.RowChanged += tblRegions_RowChanged;
                    dt.RowDeleted += tblRegions_RowDeleted;
                    dsCalculations.Tables.Add(dt);
                    wsCalc.InitializeRegionsTable(dt);
                    // The callback receives the region id of each stored row; -1 marks a row
                    // without a region and is skipped, any other id goes to RemoveFromToAvailable.
                    wsCalc.FillRegionsData(dt,
                                           usedCustomRegionId =>
                                               {
                                                   if (usedCustomRegionId != -1)
                                                   {
                                                       ddmRegions.RemoveFromToAvailable(usedCustomRegionId);
                                                   }
                                               }
                        );

                    #endregion

                    #region tbl_animals

                    dt = new DataTable(TBL_ANIMALS);
                    dt.RowChanged += tblAnimals_RowChanged;
                    dt.RowDeleted += tblAnimals_RowDeleted;
                    dsCalculations.Tables.Add(dt);
                    wsCalc.InitializeAnimalsTable(dt);
                    // Used adds up the amounts of all stored rows with one livestock id across
                    // regions. An id absent from the code list gets an entry with Total 0, so
                    // BeforeCellUpdate then refuses any increase of its head count.
                    wsCalc.FillAnimalsData(dt, (livestockId, livestockAmount) =>
                                                              {
                                                                  if (!dictLivestockCounts.ContainsKey(livestockId))
                                                                  {
                                                                      dictLivestockCounts.Add(livestockId,
                                                                                              new LivestockCounts
                                                                                                  {
                                                                                                      Used =
                                                                                                          livestockAmount
                                                                                                  });
                                                                  }
                                                                  else
                                                                  {
                                                                      dictLivestockCounts[livestockId].Used +=
                                                                          livestockAmount;
                                                                  }
                                                              });

                    // Added after both tables are filled. With default constraints every animal
                    // row's ws3a_region_id must exist among the region record ids, and deleting a
                    // region row cascades to its animal rows, raising tblAnimals_RowDeleted for
                    // each.
                    dsCalculations.Relations.Add(new DataRelation(REL_REGION_ANIMAL,
                                                                  dsCalculations.Tables[TBL_REGIONS].Columns[
                                                                      COL_RECORD_ID],
                                                                  dsCalculations.Tables[TBL_ANIMALS].Columns[
                                                                      COL_WS3A_REGION_ID]));

                    #endregion

                    #region tbl_mms

                    dt = new DataTable(TBL_MMS);
                    dt.RowChanged += tblMms_RowChanged;
                    dt.RowDeleted += tblMms_RowDeleted;
                    dsCalculations.Tables.Add(dt);

                    wsCalc.InitializeMMSTable(dt);
                    wsCalc.FillMMSData(dt);

                    // Same pattern one level down: each MMS row's animal_id must match an animal
                    // record_id, and deleting an animal row cascades to its MMS rows.
                    dsCalculations.Relations.Add(new DataRelation(REL_ANIMAL_MMS,
                                                                  dsCalculations.Tables[TBL_ANIMALS].Columns[
                                                                      COL_RECORD_ID],
                                                                  dsCalculations.Tables[TBL_MMS].Columns[COL_ANIMAL_ID]));

                    #endregion

                    Data4UC.FillData(wsCalc);
                }
                else
                {
                    // Without a worksheet the drop-downs are cleared and the grid is bound to the
                    // empty DataSet.
                    uddLivestock.DataSource = null;
                    uddCustomMMS.DataSource = null;
                    uddRegion.DataSource = null;
                }

                // Binding last means grid_InitializeLayout finds all three bands with the
                // drop-downs already filled.
                grid3ACalc.DataSource = dsCalculations;
            }
            Initialization = false;
        }

        private void tblMms_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            // Ignored while OnUCActivate fills the tables.
            if (Initialization) return;
            if (wsCalc == null) throw new NullReferenceException("wsCalc is null");

            switch (e.Action)
            {
                case DataRowAction.Delete:
                    // A deleted row's Current values can no longer be read, so the Original
                    // version supplies the id that leaves the table.
                    ddmMms.AddToAvailable(e.Row[COL_CUSTOM_MMS_ID, DataRowVersion.Original]);
                    wsCalc.DeleteMMSRow(e.Row);
                    break;
            }
        }

        private void tblMms_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (Initialization) return;
            if (wsCalc == null) throw new NullReferenceException("wsCalc is null");

            switch (e.Action)
            {
                case DataRowAction.Add:
                    //deleting annimals in a region will raise a row add event for u
                    //with a foreign animal id, causing a mess
                    if (e.Row[COL_CUSTOM_MMS_ID, DataRowVersion.Current] == DBNull.Value) break;

                    // Only reached for a row with a system id. The id is passed to
                    // RemoveFromToAvailable before the worksheet stores the row.
                    ddmMms.RemoveFromToAvailable(e.Row[COL_CUSTOM_MMS_ID, DataRowVersion.Current]);
                    // While AddMMSRow runs, any Change event on the tables is skipped by the
                    // Change branches, so the new row is not also sent as a modification. The flag
                    // is shared by all three tables.
                    changeDuringAdding = true;
                    wsCalc.AddMMSRow(e.Row);
                    changeDuringAdding = false;
                    break;

                case DataRowAction.Change:
                    //do not react, when adding a new row in the row collection
                    if (changeDuringAdding) break;

                    // A row added since the last AcceptChanges has no Original version; then only
                    // the new id is removed. Example: a system changed from id 4 to 7 returns 4
                    // and removes 7.
                    if (e.Row.HasVersion(DataRowVersion.Original))
                        ddmMms.AddToAvailable(e.Row[COL_CUSTOM_MMS_ID, DataRowVersion.Original]);
                    ddmMms.RemoveFromToAvailable(e.Row[COL_CUSTOM_MMS_ID, DataRowVersion.Current]);
                    wsCalc.ModifyMMSRow(e.Row);
                    break;
            }
        }

        private void tblAnimals_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            if (Initialization) return;
            if (wsCalc == null) throw new NullReferenceException("wsCalc is null");

            switch (e.Action)
            {
                case DataRowAction.Delete:
                    // Original version again, because the deleted row's current values are
                    // inaccessible. The head counts of this row are subtracted separately, in
                    // AfterRowsDeleted.
                    ddmAnimals.AddToAvailable(e.Row[COL_LIVESTOCK_ID, DataRowVersion.Original]);
                    wsCalc.DeleteAnimalRow(e.Row);
                    break;
            }
        }

        private void tblAnimals_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (Initialization) return;
            if (wsCalc == null) throw new NullReferenceException("wsCalc is null");

            switch (e.Action)
            {
                case DataRowAction.Add:
                    // The livestock id of the new row is passed to RemoveFromToAvailable before
                    // the worksheet stores the row.
                    ddmAnimals.RemoveFromToAvailable(e.Row[COL_LIVESTOCK_ID, DataRowVersion.Current]);

                    //do not react, when adding a new row in the row collection
                    changeDuringAdding = true;
                    wsCalc.AddAnimalRow(e.Row);
                    changeDuringAdding = false;
                    break;

                case DataRowAction.Change:
                    //do not react, when adding a new row in the row collection
                    if (changeDuringAdding) break;

                    // Same Original-then-Current pairing as for MMS rows: the old livestock id is
                    // returned, the new one removed.
                    if (e.Row.HasVersion(DataRowVersion.Original))
                        ddmAnimals.AddToAvailable(e.Row[COL_LIVESTOCK_ID, DataRowVersion.Original]);
                    ddmAnimals.RemoveFromToAvailable(e.Row[COL_LIVESTOCK_ID, DataRowVersion.Current]);
                    wsCalc.ModifyAnimalRow(e.Row);
                    break;
            }
        }

        private void tblRegions_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            if (Initialization) return;
            if (wsCalc == null) throw new NullReferenceException("wsCalc is null");

            switch (e.Action)
            {
                case DataRowAction.Delete:
                    // Deleted rows expose only their Original values, so the region id comes from
                    // that version.
                    ddmRegions.AddToAvailable(e.Row[COL_CUSTOM_REGION_ID, DataRowVersion.Original]);
                    wsCalc.DeleteRegionRow(e.Row);
                    break;
            }
        }

        private void tblRegions_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (Initialization) return;
            if (wsCalc == null) throw new NullReferenceException("wsCalc is null");

            switch (e.Action)
            {
                case DataRowAction.Add:
                    // The new region id is passed to RemoveFromToAvailable, then AddRegionRow runs
                    // with Change events suppressed.
                    ddmRegions.RemoveFromToAvailable(e.Row[COL_CUSTOM_REGION_ID, DataRowVersion.Current]);
                    //do not react, when adding a new row in the row collection
                    changeDuringAdding = true;
                    wsCalc.AddRegionRow(e.Row);
                    changeDuringAdding = false;
                    break;

                case DataRowAction.Change:
                    //do not react, when adding a new row in the row collection
                    if (changeDuringAdding) break;

                    // The old region id is returned when one exists, then the new one is removed
                    // and the worksheet row updated.
                    if (e.Row.HasVersion(DataRowVersion.Original))
                        ddmRegions.AddToAvailable(e.Row[COL_CUSTOM_REGION_ID, DataRowVersion.Original]);
                    ddmRegions.RemoveFromToAvailable(e.Row[COL_CUSTOM_REGION_ID, DataRowVersion.Current]);
                    wsCalc.ModifyRegionRow(e.Row);
                    break;
            }
        }

        /// <summary>
        /// Detaches both event handlers; language and color changes are not applied after this
        /// call.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        /// Collects the mms_id values of a table in first-seen order without repeats; for example
        /// 2, 5, 2, 3 gives 2, 5, 3. A value that cannot be converted to Int32 throws.
        /// </summary>
        private IList<int> getDistincListMMSId(DataTable table)
        {
            IList<int> list = new List<int>();
            int mmsId = -1;
            foreach (DataRow row in table.Rows)
            {
                if (!list.Contains(mmsId = Convert.ToInt32(row["mms_id"])))
                    list.Add(mmsId);

            }
            return list;
        }

        /// <summary>
        /// Sets button RowSave to Enabled=true, if the User is allowed to edit the table
        /// and worksheetstate is valid
        /// </summary>
        /// <param name="enabled"></param>
        public void SetControls(bool enabled)
        {
            // Only btnRowSave is affected; the grid edit-mode handlers set its Enabled state again
            // later.
            btnRowSave.Enabled = enabled;
        }

        #endregion

        #endregion

        #region UI events

        /// <summary>
        /// Both overloads cast Data4UC to IData4UC, so a translated text is available only once
        /// Data4UC is set to an object of that type.
        /// </summary>
        private string getText(int id)
        {
            return ((IData4UC) Data4UC).getText(id);
        }

        private string getText(Control ctrl)
        {
            return ((IData4UC) Data4UC).getText(ctrl);
        }

        /// <summary>
        /// Only the static labels are set on load; grid and drop-down captions come from the Legend
        /// properties when their layouts are built.
        /// </summary>
        private void ucTP3ACalculations_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet); //"Worksheet";

            // Legend labels receive the translated text followed by ": ".
            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector)); //"Sector:";
            lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory)); //"Category:";
            lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory)); //"Subcategory:";
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet)); //"Sheet:";

            gbxData.Text = getText(gbxData); //"Data";
            btnRowSave.Text = getText(btnRowSave); //"Save current row";
            btnDelSelRows.Text = getText(btnDelSelRows); //"Delete selected rows...";
            // The livestock button takes its text by id rather than from the control.
            btnLivestock.Text = getText(820);
        }

        /// <summary>
        /// Group keys match those created in tbl_regions_initializeLayout; absent groups are
        /// skipped, so a call before the band is laid out changes nothing.
        /// </summary>
        private void setTblRegionsGroupTexts(GroupsCollection gc)
        {
            if (gc.Exists("grpR1A"))
                gc["grpR1A"].Header.Caption = LegendRegion;
            if (gc.Exists("grpR1B"))
                gc["grpR1B"].Header.Caption = LegendTemperature;
        }

        private void setRelRegionAnimalsGroupTexts(GroupsCollection gc)
        {
            if (gc.Exists("grpR1C"))
                gc["grpR1C"].Header.Caption = LegendAnimal;
            if (gc.Exists("grpR1D"))
                gc["grpR1D"].Header.Caption = LegendNumberOfAnimals;
            if (gc.Exists("grpR1E"))
                gc["grpR1E"].Header.Caption = LegendAnimalMass;
            if (gc.Exists("grpR1F"))
                gc["grpR1F"].Header.Caption = LegendExcretionRatePerMassPerDay;
            if (gc.Exists("grpR1G"))
                gc["grpR1G"].Header.Caption = LegendExcretionRatePerAnimalPerYear;
        }

        private void setRelAnimalMmsGroupTexts(GroupsCollection gc)
        {
            if (gc.Exists("grpR1H"))
                gc["grpR1H"].Header.Caption = LegendMMSystem;
            if (gc.Exists("grpR1I"))
                gc["grpR1I"].Header.Caption = LegendFractionOfManure;
            if (gc.Exists("grpR1J"))
                gc["grpR1J"].Header.Caption = LegendFractionOfLoss;
            if (gc.Exists("grpR1K"))
                gc["grpR1K"].Header.Caption = LegendNBeddingMS;
            if (gc.Exists("grpR1L"))
                gc["grpR1L"].Header.Caption = LegendManagedManureNAvailable;
        }

        /// <summary>
        /// Re-captions each band by its key, reloads the rows and then re-captions each drop-down.
        /// Every step checks that its layout exists, so it can run before OnUCActivate.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                foreach (UltraGridBand band in Grid.DisplayLayout.Bands)
                {
                    switch (band.Key)
                    {
                        case TBL_REGIONS:
                            setTblRegionsGroupTexts(band.Groups);
                            break;
                        case REL_REGION_ANIMAL:
                            setRelRegionAnimalsGroupTexts(band.Groups);
                            break;
                        case REL_ANIMAL_MMS:
                            setRelAnimalMmsGroupTexts(band.Groups);
                            break;
                    }
                }

                // Re-reads the rows from the bound tables so they are redrawn; skipped on an empty
                // grid.
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                    Grid.Rows.Refresh(RefreshRow.ReloadData);
            }

            #region uddLists

            // A drop-down has a band only after OnUCActivate bound a table to it, hence the checks
            // before its captions are set.
            if (uddRegion != null && uddRegion.DisplayLayout != null
                && uddRegion.DisplayLayout.Bands != null && uddRegion.DisplayLayout.Bands.Count > 0)
            {
                setUddRegionGroupsTexts(uddRegion.DisplayLayout.Bands[0].Groups);
            }
            if (uddLivestock != null && uddLivestock.DisplayLayout != null
                && uddLivestock.DisplayLayout.Bands != null && uddLivestock.DisplayLayout.Bands.Count > 0)
            {
                setUddLivestockGroupTexts(uddLivestock.DisplayLayout.Bands[0].Groups);
            }
            if (uddCustomMMS != null && uddCustomMMS.DisplayLayout != null
                && uddCustomMMS.DisplayLayout.Bands != null && uddCustomMMS.DisplayLayout.Bands.Count > 0)
            {
                setUddCustomMMSGroupTexts(uddCustomMMS.DisplayLayout.Bands[0].Groups);
            }
            if (uddNLoss != null && uddNLoss.DisplayLayout != null
                && uddNLoss.DisplayLayout.Bands != null && uddNLoss.DisplayLayout.Bands.Count > 0)
            {
                setUddNLossHeaderTexts(uddNLoss.DisplayLayout.Bands[0].Columns);
            }

            #endregion
        }

        /// <summary>
        /// Runs when the user picks an entry from a drop-down cell. The code reads the drop-down's
        /// ActiveRow as the picked entry and copies its other columns into the edited grid row.
        /// </summary>
        private void grid3A2_CellListSelect(object sender, CellEventArgs e)
        {
            if (e.Cell.Column.Key == COL_LIVESTOCK_ID)
            {
                if (uddLivestock != null && uddLivestock.ActiveRow != null)
                {
                    // A newly chosen animal type starts at zero heads; BeforeCellUpdate has
                    // released them from the previous type.
                    e.Cell.Row.Cells[COL_AMOUNT].Value = 0;

                    //update animal data on parent-row
                    e.Cell.Row.Cells[COL_ANIMAL_MASS].Value = uddLivestock.ActiveRow.Cells[COL_ANIMAL_MASS].Value;
                    // Mass and rate are disabled in the grid, so this copy is how they get their
                    // values; G then follows from its formula.
                    e.Cell.Row.Cells[COL_EXCRETION_RATE].Value = uddLivestock.ActiveRow.Cells[COL_EXCRETION_RATE].Value;
                }
            }
            else if (e.Cell.Column.Key == COL_CUSTOM_MMS_ID)
            {
                if (uddCustomMMS != null && uddCustomMMS.ActiveRow != null)
                {
                    // default_id is copied first because both the bedding check below and the
                    // N-loss filter in BeforeEnterEditMode read it from the grid row.
                    e.Cell.Row.Cells[COL_DEFAULT_ID].Value = uddCustomMMS.ActiveRow.Cells[COL_DEFAULT_ID].Value;
                 
                    // Bedding N is kept only when default_id is 3 or 10; any other value,
                    // including an empty one read as 0, resets K to 0. Example: default_id 5 sets
                    // K = 0.
                    if (Utilities.Convert2Int32OrDefault(e.Cell.Row.Cells[COL_DEFAULT_ID].Value, 0) != 3
                        && Utilities.Convert2Int32OrDefault(e.Cell.Row.Cells[COL_DEFAULT_ID].Value, 0) != 10)
                        e.Cell.Row.Cells[COL_N_BEDDING_MS].Value = 0;
                }
            }
            else if (e.Cell.Column.Key == COL_CUSTOM_REGION_ID)
            {
                if (uddRegion != null && uddRegion.ActiveRow != null)
                {
                    // The region's temperature is copied into column B of the region row.
                    e.Cell.Row.Cells[COL_TEMPERATURE].Value = uddRegion.ActiveRow.Cells[COL_TEMPERATURE].Value;
                }
            }
        }

        private void btnRowSave_Click(object sender, EventArgs e)
        {
            if (Grid.ActiveRow == null) return;
            // Commits the active row's pending edits to its DataTable row, which raises RowChanged
            // and so reaches the worksheet.
            Grid.ActiveRow.Update();
        }

        private void btnDelSelRows_Click(object sender, EventArgs e)
        {
            if (Grid.ActiveRow == null) return;
            // Deletes only the active row, not every selected row.
            Grid.ActiveRow.Delete();
        }

        private void btnLivestock_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenLivestockManager();
        }

        /// <summary>
        /// Subtracts the head counts collected by BeforeRowsDeleted once deletion is done. Example:
        /// deleted rows of livestock 3 with 20 and 15 heads lower its Used by 35. An id missing
        /// from the counters throws before Clear, leaving the candidates for the next
        /// BeforeRowsDeleted to clear.
        /// </summary>
        private void grid3ACalc_AfterRowsDeleted(object sender, EventArgs e)
        {
            if (dictCandidate2Delete.Count > 0)
            {
                foreach (int livestockId in dictCandidate2Delete.Keys)
                {
                    if (!dictLivestockCounts.ContainsKey(livestockId))
                    {
                        throw new KeyNotFoundException("Unable to find livestock with key: " + livestockId);
                    }
                    dictLivestockCounts[livestockId].Used -= dictCandidate2Delete[livestockId];
                }
                dictCandidate2Delete.Clear();
            }
        }

        /// <summary>
        /// A change to D or G on an animal row recomputes L in each of its MMS rows; a change to I,
        /// J or K recomputes L in that MMS row only.
        /// </summary>
        private void grid3ACalc_AfterCellUpdate(object sender, CellEventArgs e)
        {
            switch (e.Cell.Column.Key)
            {
                case COL_AMOUNT:
                case COL_EXCRETION_RATE_PER_YEAR:
                    // An animal row without MMS rows has nothing to recompute.
                    if (!e.Cell.Row.HasChild()) break;

                    foreach (UltraGridChildBand childBand in e.Cell.Row.ChildBands)
                    {
                        foreach (UltraGridRow childRow in childBand.Rows)
                        {
                            calculateManagedManureNAvailable(e.Cell.Row, childRow);

                            // Each child row is committed with Update after its L is set.
                            childRow.Update();
                        }
                    }

                    break;

                case COL_FRACT_LOSS:
                case COL_FRACT_MANURE:
                case COL_N_BEDDING_MS:
                    // MMS inputs take D and G from the parent animal row.
                    calculateManagedManureNAvailable(e.Cell.Row.ParentRow, e.Cell.Row);
                    break;
            }
        }

        /// <summary>
        /// Both rows are required; a null row throws ArgumentNullException before any cell is read.
        /// Every empty input cell counts as 0.
        /// </summary>
        private void calculateManagedManureNAvailable(UltraGridRow parentRow, UltraGridRow row)
        {
            if (parentRow == null)
                throw new ArgumentNullException("parentRow");

            if (row == null)
                throw new ArgumentNullException("row");

            double animalAmount = parentRow.Cells[COL_AMOUNT].Value != DBNull.Value
                               ? Convert.ToDouble(parentRow.Cells[COL_AMOUNT].Value)
                               : 0;
            double exrectionRatePerYear = parentRow.Cells[COL_EXCRETION_RATE_PER_YEAR].Value != DBNull.Value
                                          ? Convert.ToDouble(parentRow.Cells[COL_EXCRETION_RATE_PER_YEAR].Value) : 0;

            double fracLoss = row.Cells[COL_FRACT_LOSS].Value != DBNull.Value
                              ? Convert.ToDouble(row.Cells[COL_FRACT_LOSS].Value)
                              : 0;
            double fracManure = row.Cells[COL_FRACT_MANURE].Value != DBNull.Value
                                ? Convert.ToDouble(row.Cells[COL_FRACT_MANURE].Value)
                                : 0;
            double nBeddingMS = row.Cells[COL_N_BEDDING_MS].Value != DBNull.Value
                                ? Convert.ToDouble(row.Cells[COL_N_BEDDING_MS].Value)
                                : 0;

            // L = D × G × I × (1 − J / 100) + D × I × K. Example: D = 10, G = 50, I = 0.5, J = 20,
            // K = 2 gives 10 × 50 × 0.5 × 0.8 + 10 × 0.5 × 2 = 200 + 10 = 210.
            row.Cells[COL_MANAGED_MANURE_N_AVAILABLE].Value =
                animalAmount*exrectionRatePerYear*fracManure*(1 - fracLoss/100) +
                animalAmount*fracManure*nBeddingMS;
        }

        private void grid3ACalc_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            // The row still holds the animal type chosen before, so setting its heads to zero here
            // releases them from that type's counter.
            if (e.Cell.Column.Key == COL_LIVESTOCK_ID)
                e.Cell.Row.Cells[COL_AMOUNT].Value = 0;

            // Head-count edits are checked against the livestock total and, when accepted, added
            // to Used at once.
            if (e.Cell.Column.Key == COL_AMOUNT)
            {
                int currentValue = e.Cell.Value != DBNull.Value
                                       ? Convert.ToInt32(e.Cell.Value)
                                       : 0;

                int newValue = e.NewValue != DBNull.Value
                                   ? Convert.ToInt32(e.NewValue)
                                   : 0;

                // When both the old and the new value are zero or empty, the counters are not
                // touched.
                if (newValue == 0 && currentValue == 0) return;

                // Positive when heads are added, negative when released; 20 heads set to 0 gives
                // −20.
                int delta = newValue - currentValue;

                // The livestock id of this row, or -1 when the cell is empty.
                int livestockId = Utilities.Convert2Int32OrDefault(
                    e.Cell.Row.Cells[COL_LIVESTOCK_ID].Value, -1);

                // A row whose id has no counter entry, including -1, is not limited and changes no
                // counter.
                if (!dictLivestockCounts.ContainsKey(livestockId))
                {
                    return;
                }

                // Example: Total 100, Used 60, this row 20 changed to 50 gives delta 30 and used
                // 90, which is accepted.
                int used = dictLivestockCounts[livestockId].Used + delta;

                // Example: the same row changed to 70 gives used 110 > 100, so the edit is
                // cancelled and the message shows 100 − 60 + 20 = 60, the largest value this row
                // may hold.
                if (used > dictLivestockCounts[livestockId].Total)
                {
                    e.Cancel = true;
                    MessageBox.Show(String.Format("{0} {1}", getText(1530),
                                                  dictLivestockCounts[livestockId].Total
                                                  - dictLivestockCounts[livestockId].Used + currentValue),
                                    getText(122),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk);
                }
                else
                {
                    // Used is updated only on acceptance, so a cancelled edit leaves the counters
                    // as they were.
                    dictLivestockCounts[livestockId].Used = used;
                }
            }

            // The manure fraction check runs only for column I.
            if (e.Cell.Column.Key == COL_FRACT_MANURE)
            {
                // Example: sibling systems hold 0.4 and 0.5; changing the 0.5 row to 0.7 sums 0.4
                // + 0.7 = 1.1 > 1, so the edit is cancelled.
                double sum = SumManureFraction(e.Cell, Utilities.Convert2DoubleOrDefault(e.NewValue, 0));
                if (sum > 1)
                {
                    MessageBox.Show(getText(1578),
                                    getText(122), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Before the grid deletes rows, the head counts of animal rows are collected per livestock
        /// id, and AfterRowsDeleted subtracts them from Used. A region row adds the animal rows
        /// beneath it; MMS rows add nothing here.
        /// </summary>
        private void grid3ACalc_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            // key and value are reused for every row collected below.
            int key = -1;
            int value = 0;
            dictCandidate2Delete.Clear(); //just in case of an exception was thrown in previous deletion etc.

            //collect candidates for livestock counter decrementation
            foreach (UltraGridRow row in e.Rows)
            {
                // The add row holds no stored heads, so it contributes nothing.
                if (row.IsAddRow) continue;

                if (row.Band == Grid.DisplayLayout.Bands[REL_REGION_ANIMAL])
                {
                    // An animal row selected directly adds its own head count under its livestock
                    // id; an empty amount counts 0.
                    key = Convert.ToInt32(row.Cells[COL_LIVESTOCK_ID].Value);
                    value = Utilities.Convert2Int32OrDefault(row.Cells[COL_AMOUNT].Value, 0);

                    if (!dictCandidate2Delete.ContainsKey(key))
                        dictCandidate2Delete.Add(key, 0);
                   
                    dictCandidate2Delete[key] = dictCandidate2Delete[key] + value;
                }
                else if (row.Band == Grid.DisplayLayout.Bands[TBL_REGIONS] && row.HasChild(true))
                {
                    foreach (UltraGridChildBand childBand in row.ChildBands)
                    {
                        // Only the animal child band carries livestock ids.
                        if (childBand.Band.Key != REL_REGION_ANIMAL) continue;

                        foreach (UltraGridRow childRow in childBand.Rows)
                        {
                            // Animal rows without a livestock id have no counter to reduce.
                            if (childRow.Cells[COL_LIVESTOCK_ID].Value == DBNull.Value) continue;

                            key = Convert.ToInt32(childRow.Cells[COL_LIVESTOCK_ID].Value);
                            value = Utilities.Convert2Int32OrDefault(childRow.Cells[COL_AMOUNT].Value, 0);

                            if (!dictCandidate2Delete.ContainsKey(key))
                                dictCandidate2Delete.Add(key, 0);

                            dictCandidate2Delete[key] = dictCandidate2Delete[key] + value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The drop-down lists are shared by all rows, so activating a row recomputes which region,
        /// livestock and system ids are offered for the row's region and animal. An animal row uses
        /// its parent region; an MMS row uses its grandparent region and its parent animal.
        /// </summary>
        private void grid3ACalc_AfterRowActivate(object sender, EventArgs e)
        {
            switch (Grid.ActiveRow.Band.Key)
            {
                case TBL_REGIONS:
                    SetDdmAnimals(Grid.ActiveRow);
                    break;

                case REL_REGION_ANIMAL:
                    SetDdmAnimals(Grid.ActiveRow.ParentRow);
                    SetDdmMms(Grid.ActiveRow);
                    break;

                case REL_ANIMAL_MMS:
                    SetDdmAnimals(Grid.ActiveRow.ParentRow.ParentRow);
                    SetDdmMms(Grid.ActiveRow.ParentRow);
                    break;
            }
        }

        /// <summary>
        /// Rebuilds only when the region changes, since previousRegionId holds the last one. A
        /// region with an empty code maps to -1, which is also the starting value, so visiting it
        /// first triggers no rebuild. A change of region also makes the next SetDdmMms rebuild.
        /// </summary>
        private void SetDdmAnimals(UltraGridRow rowRegion)
        {
            // Nothing to compute without a region row.
            if (rowRegion == null) return;

            int tmpRegionId = rowRegion.Cells[COL_CUSTOM_REGION_ID].Value != DBNull.Value
                              ? Convert.ToInt32(rowRegion.Cells[COL_CUSTOM_REGION_ID].Value)
                              : -1;
            if (tmpRegionId != previousRegionId)
            {
                previousRegionId = tmpRegionId;
                previousAnimalId = -1;
                // After RefreshAvailable, each livestock id used by an animal row of this region
                // is passed to RemoveFromToAvailable.
                ddmAnimals.RefreshAvailable();

                if (rowRegion.HasChild(true))
                {
                    foreach (UltraGridChildBand band in rowRegion.ChildBands)
                    {
                        if (band.Band.Key == REL_REGION_ANIMAL)
                        {
                            foreach (UltraGridRow row in band.Rows)
                            {
                                if (row.Cells[COL_LIVESTOCK_ID].Value != DBNull.Value)
                                {
                                    ddmAnimals.RemoveFromToAvailable(row.Cells[COL_LIVESTOCK_ID].Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern one level down: rebuilds the MMS list only when the livestock id of the
        /// animal row differs from previousAnimalId. Keying on the livestock id alone is enough
        /// because AnimalExists reports a repeated id within a region and a change of region resets
        /// previousAnimalId to -1.
        /// </summary>
        private void SetDdmMms(UltraGridRow rowAnimal)
        {
            if (rowAnimal == null) return;

            int tmpAnimalId = rowAnimal.Cells[COL_LIVESTOCK_ID].Value != DBNull.Value
                              ? Convert.ToInt32(rowAnimal.Cells[COL_LIVESTOCK_ID].Value)
                              : -1;
            if (tmpAnimalId != previousAnimalId)
            {
                previousAnimalId = tmpAnimalId;
                // After RefreshAvailable, each system id used by an MMS row of this animal is
                // passed to RemoveFromToAvailable.
                ddmMms.RefreshAvailable();

                if (rowAnimal.HasChild(true))
                {
                    foreach (UltraGridChildBand band in rowAnimal.ChildBands)
                    {
                        if (band.Band.Key == REL_ANIMAL_MMS)
                        {
                            foreach (UltraGridRow row in band.Rows)
                            {
                                if (row.Cells[COL_CUSTOM_MMS_ID].Value != DBNull.Value)
                                {
                                    ddmMms.RemoveFromToAvailable(row.Cells[COL_CUSTOM_MMS_ID].Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes the keyColumn value of every row in the collection to RemoveFromToAvailable.
        /// </summary>
        private void removeUsedRows(DropDownManager ddMng, RowsCollection rows, string keyColumn)
        {
            foreach (UltraGridRow row in rows)
            {
                ddMng.RemoveFromToAvailable(row.Cells[keyColumn].Value);
            }
        }

        #endregion

        private void grid3ACalc_AfterEnterEditMode(object sender, EventArgs e)
        {
            // While a cell is edited only the row-save button is enabled.
            btnDelSelRows.Enabled = false;
            btnRowSave.Enabled = true;
        }

        private void grid3ACalc_AfterExitEditMode(object sender, EventArgs e)
        {
            btnDelSelRows.Enabled = false;
            btnRowSave.Enabled = false;
        }

        private void grid3ACalc_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            // Selecting whole rows enables delete; selecting cells or anything else disables both
            // buttons.
            if (e.Type == typeof (UltraGridRow))
            {
                btnDelSelRows.Enabled = true;
                btnRowSave.Enabled = false;
            }
            else
            {
                btnDelSelRows.Enabled = false;
                btnRowSave.Enabled = false;
            }
        }

        #region methods common for both (remark buttons and tooltips)

        /// <summary>
        /// The remark button shows edit2 when documentation holds text and edit otherwise. Rows of
        /// a band without both columns, and null rows, are left unchanged.
        /// </summary>
        private void UpdateRowState(UltraGridRow row)
        {
            if (row != null && row.Cells.Exists(COL_DOCUMENTATION) && row.Cells.Exists(COL_REMARK))
            {
                if (row.Cells[COL_DOCUMENTATION].Value != DBNull.Value
                    && (string)row.Cells[COL_DOCUMENTATION].Value != "")
                {
                    row.Cells[COL_REMARK].ButtonAppearance.Image = Resources.edit2;
                }
                else
                {
                    row.Cells[COL_REMARK].ButtonAppearance.Image = Resources.edit;
                }
            }
        }

        #endregion

        #region tooltip methods

        /// <summary>
        /// Shows the row's documentation as a tooltip while the mouse is over a remark cell; other
        /// cells return at once.
        /// </summary>
        private void grid3ACalc_MouseEnterElement(object sender, UIElementEventArgs e)
        {
            CellUIElement cell = e.Element as CellUIElement;
            if (cell == null) return;

            UltraGridCell ultraCell = cell.GetContext(typeof (UltraGridCell)) as UltraGridCell;
            if (ultraCell == null) return;

            if (ultraCell.Column.Key != COL_REMARK) return;

            UltraToolTipInfo uti = new UltraToolTipInfo();

            // An empty documentation cell leaves the tooltip text unset, so only the title is
            // shown.
            if (ultraCell.Row.Cells[COL_DOCUMENTATION].Value != DBNull.Value)
                uti.ToolTipText = (string) ultraCell.Row.Cells[COL_DOCUMENTATION].Value;

            uti.ToolTipTitle = getText(144); //"Remark";
            uti.Enabled = DefaultableBoolean.True;

            // The tooltip is attached to the whole grid; MouseLeaveElement hides it and disables
            // the manager again.
            uttCalc.SetUltraToolTip(Grid, uti);
            uttCalc.ShowToolTip(Grid);
            // Keeps the tooltip up for 30 × 1000 ms = 30 seconds.
            uttCalc.AutoPopDelay = 30 * 1000;
            uttCalc.Enabled = true;
        }

        private void grid3ACalc_MouseLeaveElement(object sender, UIElementEventArgs e)
        {
            CellUIElement cell = e.Element as CellUIElement;
            if (cell == null) return;

            UltraGridCell ultraCell = cell.GetContext(typeof (UltraGridCell)) as UltraGridCell;
            if (ultraCell == null) return;

            if (ultraCell.Column.Key != COL_REMARK) return;

            uttCalc.HideToolTip();
            uttCalc.Enabled = false;
        }

        /// <summary>
        /// Runs for each row the grid initializes, including after ReloadData, so the remark icon
        /// always follows the documentation value.
        /// </summary>
        private void grid3ACalc_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            UpdateRowState(e.Row);
        }

        /// <summary>
        /// Before a loss cell in the MMS band is edited, the N-loss list is filtered to entries
        /// whose mms_id equals the row's default_id.
        /// </summary>
        private void grid3ACalc_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (Grid.ActiveCell == null) return;

            if (((GridItemBase) Grid.ActiveCell).Band.Key == REL_ANIMAL_MMS
                && Grid.ActiveCell.Column.Key == COL_FRACT_LOSS)
            {
                UltraUtilities.ApplyGenericFilter(uddNLoss.DisplayLayout.Bands[0], "mms_id",
                    Grid.ActiveCell.Row.Cells[COL_DEFAULT_ID].Value, true);

                // When exactly one entry remains and the cell is empty, its loss is filled in; for
                // example a single entry of 30 sets J to 30 before editing starts. A cell that
                // already holds a value is never overwritten.
                if (uddNLoss.Rows.FilteredInRowCount == 1 && Grid.ActiveCell.Value == DBNull.Value)
                {
                    Grid.ActiveCell.Value = uddNLoss.Rows.GetFilteredInNonGroupByRows()[0].GetCellValue("loss");
                }
            }
        }

        private void grid3ACalc_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // A cancelled edit leaves the old value, so no duplicate check is needed.
            if (e.CancellingEditOperation)
                return;

            //region code
            if (((GridItemBase) Grid.ActiveCell).Band.Key == TBL_REGIONS
                && Grid.ActiveCell.Column.Key == COL_CUSTOM_REGION_ID)
            {
                // The three checks share CheckDuplicityBeforeExitEditMode and differ only in the
                // predicate: regions across the whole band, animals within one region, systems
                // within one animal.
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell,
                    RegionExists, null);
            }

            //livestock
            if (((GridItemBase) Grid.ActiveCell).Band.Key == REL_REGION_ANIMAL
                && Grid.ActiveCell.Column.Key == COL_LIVESTOCK_ID)
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell,
                    AnimalExists, null);
            }

            //mms
            if (((GridItemBase) Grid.ActiveCell).Band.Key == REL_ANIMAL_MMS
                && Grid.ActiveCell.Column.Key == COL_CUSTOM_MMS_ID)
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell,
                    MMSExists, null);
            }
        }

        /// <summary>
        /// True when any other data row of the band holds the same region id as the edited value;
        /// an invalid editor value returns false. Rows are told apart by Index.
        /// </summary>
        private bool RegionExists(UltraGridCell cell)
        {
            if (!cell.EditorResolved.IsValid)
                return false;

            foreach (UltraGridRow row in cell.Band.GetRowEnumerator(GridRowType.DataRow))
            {
                if (row.Index != cell.Row.Index
                    && Utilities.Convert2Int32OrDefault(cell.EditorResolved.Value, -1) ==
                    Utilities.Convert2Int32OrDefault(row.Cells[COL_CUSTOM_REGION_ID].Value, -1))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only rows whose parent region record_id equals the edited row's ws3a_region_id are
        /// compared, so the same livestock id may appear in different regions.
        /// </summary>
        private bool AnimalExists(UltraGridCell cell)
        {
            if (!cell.EditorResolved.IsValid)
                return false;

            foreach (UltraGridRow row in cell.Band.GetRowEnumerator(GridRowType.DataRow))
            {
                if (((int)cell.Row.Cells[COL_WS3A_REGION_ID].Value) == ((int)row.ParentRow.Cells[COL_RECORD_ID].Value)
                    && row.Index != cell.Row.Index
                    && Utilities.Convert2Int32OrDefault(cell.EditorResolved.Value, -1) ==
                       ((int)row.Cells[COL_LIVESTOCK_ID].Value))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only rows whose parent animal record_id equals the edited row's animal_id are compared,
        /// so one system may appear under different animals.
        /// </summary>
        private bool MMSExists(UltraGridCell cell)
        {
            if (!cell.EditorResolved.IsValid)
                return false;

            foreach (UltraGridRow row in cell.Band.GetRowEnumerator(GridRowType.DataRow))
            {
                if (((int)row.ParentRow.Cells[COL_WS3A_REGION_ID].Value)
                     == ((int)row.ParentRow.ParentRow.Cells[COL_RECORD_ID].Value)
                    && (int)cell.Row.Cells[COL_ANIMAL_ID].Value ==
                       (int)row.ParentRow.Cells[COL_RECORD_ID].Value
                    && row.Index != cell.Row.Index
                    && Utilities.Convert2Int32OrDefault(cell.EditorResolved.Value, -1) ==
                       ((int)row.Cells[COL_CUSTOM_MMS_ID].Value))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds fract_manure over all MMS rows of the edited row's animal, using newValue in place
        /// of the edited row's stored value; empty fractions count 0.
        /// </summary>
        private double SumManureFraction(UltraGridCell cell, double newValue)
        {
            double sum = 0;
            foreach (UltraGridRow row in cell.Band.GetRowEnumerator(GridRowType.DataRow))
            {
                if (((int)row.ParentRow.Cells[COL_WS3A_REGION_ID].Value)
                     == ((int)row.ParentRow.ParentRow.Cells[COL_RECORD_ID].Value)
                    && (int)cell.Row.Cells[COL_ANIMAL_ID].Value ==
                       (int)row.ParentRow.Cells[COL_RECORD_ID].Value)
                {
                    if (cell.Row.Index == row.Index)
                        sum += newValue;
                    else
                        sum += Utilities.Convert2DoubleOrDefault(row.Cells[COL_FRACT_MANURE].Value, 0);
                }
            }

            return sum;
        }

        #endregion

        #region Nested type: LivestockCounts

        /// <summary>
        /// Per livestock id: Total is the amount from the animal code list and Used the sum of head
        /// counts in animal rows. BeforeCellUpdate refuses edits that would make Used exceed Total.
        /// </summary>
        private class LivestockCounts
        {
            #region Properties

            public int Used { get; set; }
            public int Total { get; set; }

            #endregion
        }

        #endregion
    }
}
