/*
 * Hosts the worksheet for direct N2O emissions from manure management as a two-level grid: each
 * manure management system row expands to its livestock rows, which carry computed nitrogen
 * excretion and emission columns. OnUCActivate, run on activation and after the time-series
 * dialog, fetches the worksheet object, builds the emission-factor table once, and rebuilds the
 * DataSet with a parent-child relation. Binding that DataSet to the grid fires
 * grid_InitializeLayout, which lays out both bands and attaches the emission-factor drop-down.
 * Committed edits in the child band are saved through the worksheet object and the shared data is
 * then refilled. Captions come from the translator through Data4UC, so Data4UC must be set before
 * the control loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using System.Data;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

namespace PRILANIX
{
    public partial class ucTP3A2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        // tables and columns in DataSet
        private const string TBL_MMS = "tbl_mms";

        /// <summary>
        /// Holds the livestock rows; each row carries an mms_id that ties it to a manure management
        /// system row in TBL_MMS.
        /// </summary>
        private const string TBL_WS_DATA = "tbl_ws_data";

        /// <summary>
        /// Name of the DataRelation built in reinitializeDS; the grid uses it as the key of the
        /// child band, so layout, row and text code look that band up by this name, not by
        /// TBL_WS_DATA.
        /// </summary>
        private const string REL_MMS_WS = "rel_mms_ws";

        private const string COL_RECORD_ID = "record_id";

        private const string COL_IPCC_CODE = "ipcc_code";

        private const string COL_GAS_ID = "gas_id";

        /// <summary>
        /// Shared key: the parent and child column of the relation, the filter column of the
        /// emission-factor drop-down, and hidden in every band.
        /// </summary>
        private const string COL_MMS_ID = "mms_id";

        private const string COL_LIVESTOCK_CATEGORY_ID = "livestock_category_id";

        private const string COL_LIVESTOCK_ID = "livestock_id";

        private const string COL_LIVESTOCK_TYPE = "livestock_type";

        private const string COL_AMOUNT = "amount";

        private const string COL_EXCRETION_RATE = "excretion_rate";

        private const string COL_ANIMAL_MASS = "animal_mass";

        /// <summary>
        /// Not a column of the data table: wsData_InitializeLayout adds it to the grid band as an
        /// unbound column with a formula.
        /// </summary>
        private const string COL_ANNUAL_EXCRETION_PER_HEAD = "annual_excretion_per_head";

        private const string COL_FRACTION_ANNUAL_EXCRETION = "fraction_annual_excretion";

        /// <summary>
        /// Unbound computed column whose formula reads COL_ANNUAL_EXCRETION_PER_HEAD, the unbound
        /// column added just before it.
        /// </summary>
        private const string COL_TOTAL_EXCRETION_FOR_MMS = "total_excretion_for_mms";

        private const string COL_EF_VALUE = "ef_value";

        /// <summary>
        /// Unbound computed column at the end of the formula chain, in kg N2O per year as its
        /// header states.
        /// </summary>
        private const string COL_ANNUAL_DIRECT_EMISSIONS = "annual_direct_emissions";

        /// <summary>
        /// Hidden string columns handed to UltraUtilities.SetNKAndErrorToRow; COL_E_NK is also the
        /// column the emission notation-key button is given.
        /// </summary>
        private const string COL_Q_NK = "q_nk";

        private const string COL_E_NK = "e_nk";

        private const string COL_DOCUMENTATION = "documentation";

        private const string COL_REGION_CUSTOM = "region_custom";

        private const string COL_LIVESTOCK_CATEGORY_CUSTOM = "livestock_category_custom";

        private const string COL_REMARK = "remark";

        /// <summary>
        /// Columns of the emission-factor table; COL_VALUE is both display and value member of the
        /// drop-down, so the chosen factor's number is what is stored in COL_EF_VALUE.
        /// </summary>
        private const string COL_VALUE = "value";

        private const string COL_DEFINITION = "definition";

        private const string COL_UNCERTAINTY = "uncertainty";

        private const string COL_SOURCE = "source";

        #region variables

        /// <summary>
        /// Shared singleton supplying the current inventory, IPCC category, country and worksheet
        /// name used when loading, filtering and refreshing.
        /// </summary>
        private SharedItems ShrItems { get; set; }

        /// <summary>
        /// Source of colour-scheme and language events; subscribed in the constructor and
        /// unsubscribed in OnUCDeactivate.
        /// </summary>
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        private Spirit.TranslationManager.ITranslator trans = null;

        /// <summary>
        /// Gateway to worksheet objects, shared data refresh and translated texts; every getText
        /// call goes through it.
        /// </summary>
        private IData4WorksheetUC data4UC;

        /// <summary>
        /// Backing field for Initialization: true while OnUCActivate loads data, which makes
        /// grid_InitializeRow return early and lets SelectedGas raise its event even when the gas
        /// is unchanged.
        /// </summary>
        private bool initialization;

        private Utilities util;

        /// <summary>
        /// Replaced by a new DataSet on every reinitializeDS call and bound to the grid; the save
        /// paths read its TBL_WS_DATA table.
        /// </summary>
        private DataSet ds3A2 = null;

        /// <summary>
        /// Emission-factor list behind the EF value drop-down; created and filled only on the first
        /// activation that finds the worksheet, then reused.
        /// </summary>
        private IpccEfTable tblEmissionFactor;

        #endregion

        #region Constructor

        /// <summary>
        /// Needs a non-null event distributor, since it subscribes to it at once. The gas handler
        /// is attached before the combo box has items, so the selection made in ucTP3A2_Load
        /// already reaches cbxGas_SelectedIndexChanged.
        /// </summary>
        public ucTP3A2(MimeVex.Common.Events.IEventDistributor eventDistributor)
		{
			InitializeComponent();

            this.util = Utilities.Instance;

			// Starts false so SelectedGas raises its event only on a real change until
			// OnUCActivate runs.
			this.Initialization = false;
            this.EventDistributor = eventDistributor;

			this.EventDistributor.ColorSchemeChanged  += new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
			this.EventDistributor.LanguageChanged     += new EventHandler<LanguageArgs>(this.OnLanguageChanged);

			this.cbxGas.SelectedIndexChanged           += new EventHandler(cbxGas_SelectedIndexChanged);

            // The items are Gas objects, so the combo box shows their FullName property.
            this.cbxGas.DisplayMember = "FullName";
            this.ShrItems = SharedItems.Instance;
		}

        #endregion

		/// <summary>
		/// Both text passes run again: labels and buttons first, then grid group captions,
		/// drop-down headers and row data.
		/// </summary>
		private void OnLanguageChanged(object sender, LanguageArgs e)
		{
			this.changeStaticTexts();
			this.changeDynamicTexts();
		}

        /// <summary>
        /// Restyles the main grid and also every column value list that is itself a grid, which
        /// covers the emission-factor drop-down attached to COL_EF_VALUE.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
                foreach (UltraGridBand band in this.Grid.DisplayLayout.Bands)
                {
                    foreach (UltraGridColumn column in band.Columns)
                    {
                        if (column.ValueList != null && column.ValueList is UltraGridBase)
                        {
                            UltraUtilities.ApplyStyle2Grid((UltraGridBase)column.ValueList, e);
                        }
                    }
                }
            }
        }

        #region setting grids
        /// <summary>
        /// Sets the given column to read only, colors it light gray and activates word wrap
        /// </summary>
        /// <param name="column">Column object</param>
        private void setEFRemarkColumnProperties(UltraGridColumn column)
        {
            column.CellActivation = Activation.NoEdit;
            column.CellAppearance.BackColor = System.Drawing.Color.LightGray;
            column.AutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            column.CellMultiLine = DefaultableBoolean.True;

        }

        /// <summary>
        /// Allows other objects to know whether initialization process is running
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// Must be set, and must also implement IData4UC, before Load or any text refresh, because
        /// getText casts it and calls it without a null check.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get
            {
                return data4UC;
            }
            set
            {
                data4UC = value;
            }
        }

        public Spirit.TranslationManager.ITranslator Translator
        {
            get
            {
                return this.trans;
            }
            set
            {
                this.trans = value;
            }
        }

        #region UC properties

        /// <summary>
        /// Always null here and the setter discards its value; the emission-factor drop-down of
        /// this worksheet is created per layout in wsData_InitializeLayout.
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public Infragistics.Win.UltraWinGrid.UltraGrid Grid
        {
            get
            {
                return this.grid3A2;
            }
        }

        /// <summary>
        /// Always null, as are GasWTS and BtnDelRows below; the designer defines no such controls
        /// for this worksheet.
        /// </summary>
        public ComboBox FuelTypes
        {
            get
            {
                return null;
            }
        }

        public ComboBox GasWTS
        {
            get
            {
                return null;
            }
        }

        public Button BtnRowSave
        {
            get
            {
                return this.btnRowSave;
            }
        }

        public Button BtnDelRows
        {
            get
            {
                return null;
            }
        }

        public Button BtnUncertainties
        {
            get
            {
                return this.btnUncertainties;
            }
        }

        /// <summary>
        /// Represents the sector's text
        /// </summary>
        public System.String Sector
        {
            get
            {
                return lblSector.Text;
            }
        }

        /// <summary>
        /// Represents the category's text
        /// </summary>
        public System.String Category
        {
            get { return this.lblCategory.Text; }
            // Trim throws on a null value, so callers must pass a string; leading and trailing
            // spaces never reach the label.
            set { this.lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Represents the sheet's text
        /// </summary>
        public System.String Sheet
        {
            get
            {
                return lblSheet.Text;
            }
        }

        /// <summary>
        /// Represents the subcategory's text
        /// </summary>
        public System.String SubCategory
        {
            get { return this.lblSubCategory.Text; }
            set { this.lblSubCategory.Text = value.Trim(); }
        }
        #endregion

        #region legend texts

        /// <summary>
        /// Legend texts are read from the translator on every access, so each reflects the current
        /// language; the ones with units put the translated text, a line break, then the unit in
        /// parentheses.
        /// </summary>
        private string LegendLivestockCategory
        {
            get
            {
                return String.Format("{0}/{1}", this.getText(446), this.getText(566));
            }
        }
        private string LegendNumberOfAnimals
        {
            get
            {
                // Placeholder {1} is written first because {0} is the line break: text 576, a
                // newline, then text 581 in parentheses.
                return String.Format("{1}{0}({2})"
                                    , Environment.NewLine
                                    , this.getText(576)
                                    , this.getText(581));
            }
        }
        private string LegendRemark
        {
            get
            {
                return this.getText(144);
            }
        }
        private string LegendEFValue
        {
            get
            {
                return this.getText(452);
            }
        }
        private string LegendUncertainty
        {
            get
            {
                return this.getText(485);
            }
        }
        private string LegendLivestockSpieces
        {
            get
            {
                return this.getText(587);
            }
        }
        private string LegendMMSystem
        {
            get
            {
                return this.getText(693);
            }
        }
        private string LegendDefaultNExcRate
        {
            get
            {
                // The unit part is a fixed pattern with two translated words inserted, ids 694 and
                // 695, after the translated heading and a line break.
                return String.Format("{1}{0}(kg N (1000 kg {2})^-1 {3}^-1)"
                                    , Environment.NewLine
                                    , this.getText(686)
                                    , this.getText(694)
                                    , this.getText(695));
            }
        }
        private string LegendAnimalMass
        {
            get
            {
                return String.Format("{1}{0}(kg)"
                                    , Environment.NewLine
                                    , this.getText(687));
            }
        }
        private string LegendAnnualNExc
        {
            get
            {
                return String.Format("{1}{0}(kg N {2}^-1 {3}^-1)"
                                    , Environment.NewLine
                                    , this.getText(688)
                                    , this.getText(694)
                                    , this.getText(259));
            }
        }
        private string LegendFractionOfAnnualNitrogen
        {
            get
            {
                return String.Format("{1}{0}(-)"
                                    , Environment.NewLine
                                    , this.getText(689));
            }
        }
        private string LegendTotalNitrogenExc
        {
            get
            {
                return String.Format("{1}{0}(kg N {2}^-1)"
                                    , Environment.NewLine
                                    , this.getText(690)
                                    , this.getText(259));
            }
        }
        private string LegendEFFromMMS
        {
            get
            {
                return String.Format("{1}{0}(kg N2O-N/(kg N in {2}))"
                                    , Environment.NewLine
                                    , this.getText(691)
                                    , this.getText(696));
            }
        }
        private string LegendAnnualEmissions
        {
            get
            {
                return String.Format("{1}{0}(kg N2O {2}^-1)"
                                    , Environment.NewLine
                                    , this.getText(692)
                                    , this.getText(259));
            }
        }
        private string LegendLivestockType
        {
            get
            {
                return this.getText(574);
            }
        }
        private string LegendRegion
        {
            get
            {
                return this.getText(404);
            }
        }

        private string LegendDefinition
        {
            get
            {
                return this.getText(767);
            }
        }

        private string LegendSource
        {
            get
            {
                return this.getText(766);
            }
        }
        #endregion

        #region notation keys

        /// <summary>
        /// Notation-key texts resolve through the translator like the legends; DefaultValue reads
        /// the same text id as LegendEFValue.
        /// </summary>
        private String NK
        {
            get
            {
                return getText(202);
            }
        }
        private String DefaultValue
        {
            get
            {
                return this.getText(452);
            }
        }
        private String MissingValue
        {
            get
            {
                return this.getText(166);
            }
        }
        private String Confidential
        {
            get
            {
                return this.getText(238);
            }
        }
        private String NotOccuring
        {
            get
            {
                return this.getText(239);
            }
        }
        private String IncludedElsewhere
        {
            get
            {
                return this.getText(237);
            }
        }
        private String NotEstimated
        {
            get
            {
                return this.getText(214);
            }
        }

        #endregion
        #endregion

        #region EVENTS
        #region EVENTS activity grid

        /// <summary>
        /// Runs whenever a DataSource is bound; each band is configured only if it exists. The
        /// parent band's key is its table name, the child band's key is the relation name.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            if (e.Layout.Bands.Exists(TBL_MMS))
            {
                this.mmSystem_InitializeLayout(e.Layout.Bands[TBL_MMS]);
            }
            if (e.Layout.Bands.Exists(REL_MMS_WS))
            {
                this.wsData_InitializeLayout(e.Layout.Bands[REL_MMS_WS]);
            }


            // Style is applied last so it covers the groups and columns created by the band setup
            // above.
            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// Parent band: a list of systems with no add or delete, ids hidden, one visible system
        /// column under a translated group, sorted ascending by that column. Column headers are
        /// hidden so the group caption serves as the header.
        /// </summary>
        private void mmSystem_InitializeLayout(UltraGridBand band)
        {
            band.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            band.Override.AllowAddNew = AllowAddNew.No;
            band.Override.AllowDelete = DefaultableBoolean.False;
            band.Override.RowSizing = RowSizing.AutoFree;
            band.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            band.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            band.Override.WrapHeaderText = DefaultableBoolean.True;
            band.RowLayoutStyle = RowLayoutStyle.GroupLayout;
            band.Columns[COL_MMS_ID].Hidden = true;
            // Hidden but kept in the band, because grid3A2_ClickCell reads default_id from the
            // parent row to filter emission factors.
            band.Columns["default_id"].Hidden = true;
            UltraGridGroup group = band.Groups.Add("grpSystem", LegendMMSystem);
            band.Columns["system"].RowLayoutColumnInfo.ParentGroup = group;
            band.Columns["system"].CellAppearance.BackColor = Color.LightGray;
            band.ColHeadersVisible = false;
            // Sets the caption again through the routine that changeDynamicTexts reuses on
            // language change.
            this.setMMSGroupTexts(band.Groups);
            band.Columns["system"].SortIndicator = SortIndicator.Ascending;
        }

        private void setMMSGroupTexts(GroupsCollection gc)
        {
            // label
            gc["grpSystem"].Header.Caption = this.LegendMMSystem;
        }

        /// <summary>
        /// Child band layout. Groups stack three header rows over each column: a symbol row (grpA
        /// to grpH), a translated legend row (grpColA to grpColH) and a formula row (fA to fH),
        /// with each data column placed in its f group. Three unbound computed columns are added
        /// here, chaining excretion per head, total excretion and N2O.
        /// </summary>
        private void wsData_InitializeLayout(UltraGridBand band)
        {
            band.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            band.Override.AllowAddNew = AllowAddNew.Yes;
            band.Override.AllowDelete = DefaultableBoolean.False;
            band.Override.RowSizing = RowSizing.AutoFree;
            band.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            band.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            band.Override.WrapHeaderText = DefaultableBoolean.True;
            band.RowLayoutStyle = RowLayoutStyle.GroupLayout;
            band.ColHeadersVisible = false;

            #region header groups, only visible in rowLayouts

            // Symbol captions are fixed strings; setWsDataGroupText only resets the translated
            // grpCol captions.
            band.Groups.Add("grpRegion", "");
            band.Groups.Add("grpLegend", "T");
            band.Groups.Add("grpA", "N(T)");
            band.Groups.Add("grpB", "Nrate(T)");
            band.Groups.Add("grpC", "TAM");
            band.Groups.Add("grpD", "Nex(T)");
            band.Groups.Add("grpE", "MS(T,S)");
            band.Groups.Add("grpF", "NEmms");
            band.Groups.Add("grpG", "EF3(S)");
            band.Groups.Add("grpH", "N2Od(mm)");
            band.Groups.Add("grpDoc", "");

            band.Groups.Add("grpColRegion", this.LegendRegion);
            band.Groups["grpColRegion"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpRegion"];
            band.Groups.Add("grpColLegend", this.LegendLivestockCategory);
            band.Groups["grpColLegend"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpLegend"];
            band.Groups.Add("grpColA", this.LegendNumberOfAnimals);
            band.Groups["grpColA"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpA"];
            band.Groups.Add("grpColB", this.LegendDefaultNExcRate);
            band.Groups["grpColB"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpB"];
            band.Groups.Add("grpColC", this.LegendAnimalMass);
            band.Groups["grpColC"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpC"];
            band.Groups.Add("grpColD", this.LegendAnnualNExc);
            band.Groups["grpColD"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpD"];
            band.Groups.Add("grpColE", this.LegendFractionOfAnnualNitrogen);
            band.Groups["grpColE"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpE"];
            band.Groups.Add("grpColF", this.LegendTotalNitrogenExc);
            band.Groups["grpColF"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpF"];
            band.Groups.Add("grpColG", this.LegendEFFromMMS);
            band.Groups["grpColG"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpG"];
            band.Groups.Add("grpColH", this.LegendAnnualEmissions);
            band.Groups["grpColH"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpH"];
            band.Groups.Add("grpColDoc", "");
            band.Groups["grpColDoc"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpDoc"];

            // Bottom header row: left empty except where it shows the formula of the computed
            // column beneath it.
            band.Groups.Add("fRegion", "");
            band.Groups["fRegion"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpColRegion"];
            band.Groups.Add("fLegend", "");
            band.Groups["fLegend"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpColLegend"];
            band.Groups.Add("fA", "");
            band.Groups["fA"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpColA"];
            band.Groups.Add("fB", "");
            band.Groups["fB"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpColB"];
            band.Groups.Add("fC", "");
            band.Groups["fC"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpColC"];
            band.Groups.Add("fD", "Nex(T) = Nrate(T) * TAM * 10^-3 * 365");
            band.Groups["fD"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpColD"];
            band.Groups.Add("fE", "");
            band.Groups["fE"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpColE"];
            band.Groups.Add("fF", "NEmms = N(T) * Nex(T) * MS(T,S)");
            band.Groups["fF"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpColF"];
            band.Groups.Add("fG", "");
            band.Groups["fG"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpColG"];
            band.Groups.Add("fH", "N2Od(mm) = NEmms * EF3(S) * 44/28");
            band.Groups["fH"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpColH"];
            band.Groups.Add("fDoc", "");
            band.Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpColDoc"];
            #endregion

            // general properties
            band.Columns[COL_RECORD_ID].Hidden = true;
            band.Columns[COL_GAS_ID].Hidden = true;
            band.Columns[COL_IPCC_CODE].Hidden = true;
            band.Columns[COL_MMS_ID].Hidden = true;
            band.Columns[COL_LIVESTOCK_CATEGORY_ID].Hidden = true;
            band.Columns[COL_LIVESTOCK_ID].Hidden = true;
            band.Columns[COL_Q_NK].Hidden = true;
            band.Columns[COL_E_NK].Hidden = true;

            UltraGridColumn column = null;
            UltraDropDown uddEmissionFactors = null;

            #region Texts

            // region
            band.Columns[COL_REGION_CUSTOM].RowLayoutColumnInfo.ParentGroup = band.Groups["fRegion"];
            band.Columns[COL_REGION_CUSTOM].CellAppearance.TextHAlign = HAlign.Left;
            band.Columns[COL_REGION_CUSTOM].CellAppearance.BackColor = Color.LightGray;
            band.Columns[COL_REGION_CUSTOM].CellActivation = Activation.Disabled;
            // Adjacent rows with equal region text are drawn as one merged cell.
            band.Columns[COL_REGION_CUSTOM].MergedCellStyle = MergedCellStyle.Always;

            // A.1.1 livestock category
            band.Columns[COL_LIVESTOCK_TYPE].RowLayoutColumnInfo.ParentGroup = band.Groups["fLegend"];
            band.Columns[COL_LIVESTOCK_TYPE].CellAppearance.TextHAlign = HAlign.Left;
            band.Columns[COL_LIVESTOCK_TYPE].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            band.Columns[COL_LIVESTOCK_TYPE].CellActivation = Activation.Disabled;

            // A.1.1 N(T)
            band.Columns[COL_AMOUNT].RowLayoutColumnInfo.ParentGroup = band.Groups["fA"];
            band.Columns[COL_AMOUNT].CellAppearance.TextHAlign = HAlign.Right;
            band.Columns[COL_AMOUNT].CellAppearance.BackColor = Color.LightGray;
            // Amount, excretion rate, animal mass and fraction are grey and disabled in this grid;
            // their values come from ws.FillIpccDataTable.
            band.Columns[COL_AMOUNT].CellActivation = Activation.Disabled;
            band.Columns[COL_AMOUNT].Tag = UltraUtilities.ColumnTag.skip;

            // A.1.2.1 Annual Nitrogen excretion per head and default value N excretion rates
            band.Columns[COL_EXCRETION_RATE].RowLayoutColumnInfo.ParentGroup = band.Groups["fB"];
            band.Columns[COL_EXCRETION_RATE].CellAppearance.TextHAlign = HAlign.Right;
            band.Columns[COL_EXCRETION_RATE].CellAppearance.BackColor = Color.LightGray;
            band.Columns[COL_EXCRETION_RATE].CellActivation = Activation.Disabled;
            band.Columns[COL_EXCRETION_RATE].Tag = UltraUtilities.ColumnTag.skip;

            // A.1.2.1 Annual Nitrogen excretion per head
            band.Columns[COL_ANIMAL_MASS].RowLayoutColumnInfo.ParentGroup = band.Groups["fC"];
            band.Columns[COL_ANIMAL_MASS].CellAppearance.TextHAlign = HAlign.Right;
            band.Columns[COL_ANIMAL_MASS].CellAppearance.BackColor = Color.LightGray;
            band.Columns[COL_ANIMAL_MASS].CellActivation = Activation.Disabled;
            band.Columns[COL_ANIMAL_MASS].Tag = UltraUtilities.ColumnTag.skip;

            // nitrogen excretion per head
            column = band.Columns.Add(COL_ANNUAL_EXCRETION_PER_HEAD);
            column.RowLayoutColumnInfo.ParentGroup = band.Groups["fD"];
            column.CellAppearance.BackColor = Color.LightGreen;
            column.CellAppearance.TextHAlign = HAlign.Right;
            // Example: rate 0.5 and mass 600 give 0.5 * 600 * 0.001 * 365 = 109.5; 0.001 turns the
            // per-1000-kg rate into a per-kg rate and 365 is the annual factor shown in the fD
            // header.
            column.Formula = string.Format("[{0}] * [{1}] * 0.001 * 365"
                                            , COL_EXCRETION_RATE
                                            , COL_ANIMAL_MASS);
            column.Tag = UltraUtilities.ColumnTag.ef_value;

            // fraction of annual nitrogen excretion
            band.Columns[COL_FRACTION_ANNUAL_EXCRETION].RowLayoutColumnInfo.ParentGroup = band.Groups["fE"];
            band.Columns[COL_FRACTION_ANNUAL_EXCRETION].CellAppearance.TextHAlign = HAlign.Right;
            band.Columns[COL_FRACTION_ANNUAL_EXCRETION].CellAppearance.BackColor = Color.LightGray;
            band.Columns[COL_FRACTION_ANNUAL_EXCRETION].CellActivation = Activation.Disabled;
            band.Columns[COL_FRACTION_ANNUAL_EXCRETION].Tag = UltraUtilities.ColumnTag.skip;

            // total nitrogen excretion for the MMS
            column = band.Columns.Add(COL_TOTAL_EXCRETION_FOR_MMS);
            column.RowLayoutColumnInfo.ParentGroup = band.Groups["fF"];
            column.CellAppearance.BackColor = Color.LightGreen;
            column.CellAppearance.TextHAlign = HAlign.Right;
            // Continuing the example: 100 animals, 109.5 per head and fraction 0.2 give 100 *
            // 109.5 * 0.2 = 2190.
            column.Formula = string.Format("[{0}] * [{1}] * [{2}]"
                                            , COL_AMOUNT
                                            , COL_ANNUAL_EXCRETION_PER_HEAD
                                            , COL_FRACTION_ANNUAL_EXCRETION);
            column.Tag = UltraUtilities.ColumnTag.ef_value;

            // value 
            band.Columns[COL_EF_VALUE].RowLayoutColumnInfo.ParentGroup = band.Groups["fG"];
            band.Columns[COL_EF_VALUE].CellAppearance.TextHAlign = HAlign.Right;
            band.Columns[COL_EF_VALUE].Tag = UltraUtilities.ColumnTag.ef_value;
            // A new drop-down is built on every layout initialization and bound to the cached
            // tblEmissionFactor, so that table must be filled before the grid is bound.
            uddEmissionFactors = new UltraDropDown();
            uddEmissionFactors.DisplayMember = COL_VALUE;
            uddEmissionFactors.ValueMember = COL_VALUE;
            uddEmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(uddEmissionFactor_InitializeLayout);
            uddEmissionFactors.DataSource = this.tblEmissionFactor;
            // The column minimum keeps the factor from going below zero.
            band.Columns[COL_EF_VALUE].MinValue = 0;
            band.Columns[COL_EF_VALUE].ValueList = uddEmissionFactors;

            // direct N2O emassions
            column = band.Columns.Add(COL_ANNUAL_DIRECT_EMISSIONS);
            column.RowLayoutColumnInfo.ParentGroup = band.Groups["fH"];
            column.CellAppearance.BackColor = Color.LightGreen;
            column.CellAppearance.TextHAlign = HAlign.Right;
            // 44/28 is the molar mass ratio that turns N2O-N into N2O. Continuing: 2190 * 0.005 =
            // 10.95, and 10.95 * 44 / 28 is about 17.21.
            column.Formula = string.Format("[{0}] * [{1}] * 44 / 28"
                                            , COL_TOTAL_EXCRETION_FOR_MMS
                                            , COL_EF_VALUE);
            column.Tag = UltraUtilities.ColumnTag.total_gg;

            // Notation keys direct N2O total emission
            EditorButton button = new EditorButton();
            // The button appears only while the cell is active (OnCellActivate) and routes to
            // grid_Emissions_NK_Click.
            button.Appearance.Image = global::PRILANIX.Properties.Resources.NotationKey;
            button.Click += new EditorButtonEventHandler(this.grid_Emissions_NK_Click);
            EditorWithText textEditor = new EditorWithText();
            textEditor.ButtonsRight.Add(button);
            band.Columns[COL_ANNUAL_DIRECT_EMISSIONS].Editor = textEditor;
            band.Columns[COL_ANNUAL_DIRECT_EMISSIONS].ButtonDisplayStyle = ButtonDisplayStyle.OnCellActivate;

            // Places the action buttons from UltraUtilities under fDoc, the last header column.
            UltraUtilities.CreateActionButtons(band.Columns, band.Groups["fDoc"]);

            band.Columns[COL_Q_NK].Hidden = true;
            band.Columns[COL_E_NK].Hidden = true;
            band.Columns[COL_DOCUMENTATION].Hidden = true;

            // enlarge group heigths for texts
            band.Groups["fLegend"].RowLayoutGroupInfo.MinimumLabelSize = new Size(0, 50);
            // Taller label areas leave room for the multi-line livestock legend.
            band.Groups["grpColLegend"].RowLayoutGroupInfo.MinimumLabelSize = new Size(0, 70);
            #endregion
        }
        /// <summary>
        /// Resets only the translated middle-row captions; symbol and formula rows stay as set in
        /// wsData_InitializeLayout.
        /// </summary>
        private void setWsDataGroupText(GroupsCollection gc)
        {
            gc["grpColLegend"].Header.Caption = this.LegendLivestockCategory;
            gc["grpColRegion"].Header.Caption = this.LegendRegion;
            gc["grpColA"].Header.Caption = this.LegendNumberOfAnimals;
            gc["grpColB"].Header.Caption = this.LegendDefaultNExcRate;
            gc["grpColC"].Header.Caption = this.LegendAnimalMass;
            gc["grpColD"].Header.Caption = this.LegendAnnualNExc;
            gc["grpColE"].Header.Caption = this.LegendFractionOfAnnualNitrogen;
            gc["grpColF"].Header.Caption = this.LegendTotalNitrogenExc;
            gc["grpColG"].Header.Caption = this.LegendEFFromMMS;
            gc["grpColH"].Header.Caption = this.LegendAnnualEmissions;
        }

        /// <summary>
        /// Runs each time the emission-factor drop-down binds: id columns are hidden, long text
        /// columns become read-only and wrapped, captions are translated and the style is applied.
        /// </summary>
        private void uddEmissionFactor_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.ViewStyle = ViewStyle.SingleBand;

            e.Layout.Bands[0].Columns[COL_GAS_ID].Hidden = true;
            e.Layout.Bands[0].Columns[COL_MMS_ID].Hidden = true;
            e.Layout.Bands[0].Columns[COL_IPCC_CODE].Hidden = true;
            e.Layout.Bands[0].Columns[COL_LIVESTOCK_CATEGORY_ID].Hidden = true;

            setEFRemarkColumnProperties(e.Layout.Bands[0].Columns[COL_DEFINITION]);
            setEFRemarkColumnProperties(e.Layout.Bands[0].Columns[COL_UNCERTAINTY]);
            setEFRemarkColumnProperties(e.Layout.Bands[0].Columns[COL_SOURCE]);

            this.setColumnTextsEmissionFactor((sender as UltraGridBase).DisplayLayout.Bands[0].Columns);

            UltraUtilities.ApplyStyle2Grid(sender as UltraGridBase, null);
        }

        private void setColumnTextsEmissionFactor(ColumnsCollection cc)
        {
            // emission factor columns
            cc[COL_DEFINITION].Header.Caption = LegendDefinition;
            cc[COL_VALUE].Header.Caption = LegendEFValue;
            cc[COL_UNCERTAINTY].Header.Caption = LegendUncertainty;
            cc[COL_SOURCE].Header.Caption = LegendSource;
        }
        #endregion
        /// <summary>
        /// Returns early while Initialization is true so rows bound during OnUCActivate are not
        /// decorated; changeDynamicTexts later reloads rows, which runs this again. Only child-band
        /// rows are handled.
        /// </summary>
        private void grid_InitializeRow(Object sender, InitializeRowEventArgs e)
        {
            if (this.Initialization) { return; }
            // set color if NK text or error 
            if (e.Row.Band == this.Grid.DisplayLayout.Bands[REL_MMS_WS])
            {
                System.Data.DataRowView row = (DataRowView)e.Row.ListObject;
                if(e.Row.Cells[COL_Q_NK].Value == null || e.Row.Cells[COL_Q_NK].Value == null)
                {
                    return;
                }
                // Both notation-key strings go to the helper together with the row's cells and its
                // underlying DataRow.
                UltraUtilities.SetNKAndErrorToRow(e.Row.Cells
                                                      , row.Row
                                                      , (string)e.Row.Cells[COL_Q_NK].Value
                                                      , (string)e.Row.Cells[COL_E_NK].Value);
            }
        }

        private void grid_BeforeCellDeactivate(Object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void grid_Activity_NK_Click(Object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
        }

        /// <summary>
        /// After the active row and COL_E_NK are passed to the helper, the active cell is
        /// deactivated, which also hides the button that is shown only on activation.
        /// </summary>
        private void grid_Emissions_NK_Click(Object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, COL_E_NK);
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
            {
                Grid.ActiveCell.Activated = false;
            }
        }

        #endregion

        #region EVENTS user control
        /// <summary>
        /// Fills the gas list with the single N2O entry from the gas manager; setting index 0
        /// raises SelectedIndexChanged and so sets SelectedGas.
        /// </summary>
        private void ucTP3A2_Load(object sender, EventArgs e)
        {
            this.changeStaticTexts();

            // add DB values for N2O
            this.cbxGas.Items.Clear();
            this.cbxGas.Items.Add(Data4UC.MngGas.GetItem("Formulae", "N2O"));

            // auto-select N2O
            if (this.cbxGas.Items.Count > 0)
            {
                this.cbxGas.SelectedIndex = 0;
            }
            this.changeStaticTexts();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Loads or reloads all data. Initialization is set first so SelectedGas raises its event
        /// for an unchanged gas and grid rows skip InitializeRow while binding. If no worksheet is
        /// found the method returns before the grid is rebound.
        /// </summary>
        public void OnUCActivate()
        {
            this.Initialization = true;
            this.cbxGas_SelectedIndexChanged(null, null);

            if (this.Data4UC != null)
            {
                ws3A2 ws = this.Data4UC.GetWorksheet("worksheet_3A2") as ws3A2;
                if (ws == null)
                {
                    return;
                }
                // The table must exist before reinitializeDS binds the grid, because the drop-down
                // created in wsData_InitializeLayout binds to it.
                if (this.tblEmissionFactor == null)
                {
                    this.tblEmissionFactor = new IpccEfTable();
                    ws.InitializeEFTable(this.tblEmissionFactor);
                    ws.fillEFTable(this.tblEmissionFactor, null);
                }
                this.reinitializeDS(ws);
            }
            this.Initialization = false;
        }

        /// <summary>
        /// Order matters: the relation is added while both tables are empty, and the parent table
        /// is filled before the child, because the relation's foreign key constraint requires each
        /// child mms_id to match a parent row.
        /// </summary>
        private void reinitializeDS(ws3A2 ws)
        {
            this.ds3A2 = new DataSet("ds3A2");
            this.ds3A2.Tables.Add(new DataTable(TBL_MMS));
            // Created under its worksheet name, then renamed to TBL_WS_DATA so this control can
            // look it up by that key.
            this.ds3A2.Tables.Add(new IpccDataTable("worksheet_3A2") { TableName = TBL_WS_DATA});
            ws.InitializeManureManagementSystemDataTable(this.ds3A2.Tables[TBL_MMS]);
            ws.InitializeIpccDataTable(this.ds3A2.Tables[TBL_WS_DATA] as IpccDataTable);
            this.ds3A2.Relations.Add(new DataRelation(REL_MMS_WS
                                                       , this.ds3A2.Tables[TBL_MMS].Columns[COL_MMS_ID]
                                                       , this.ds3A2.Tables[TBL_WS_DATA].Columns[COL_MMS_ID]));

            ws.FillManureManagementSystemData(this.ds3A2.Tables[TBL_MMS]
                                              , ShrItems.CurrentInventory.InventoryId
                                              , ShrItems.IpccCategory.IpccCode
                                              , ShrItems.Country.Code);
            // Marks the freshly loaded rows as unchanged, so only later edits show as modified.
            this.ds3A2.Tables[TBL_MMS].AcceptChanges();

            ws.FillIpccDataTable(this.ds3A2.Tables[TBL_WS_DATA] as IpccDataTable);
            this.ds3A2.Tables[TBL_WS_DATA].AcceptChanges();

            // Refreshes the shared data of the worksheet currently named in SharedItems.
            this.Data4UC.FillData(this.Data4UC.GetWorksheet(SharedItems.Instance.Worksheet));
            
            // Clearing the data source before assigning the new DataSet makes the grid rebind and
            // run grid_InitializeLayout for the new bands.
            this.Grid.DataSource = null;
            this.Grid.DataSource = this.ds3A2;
        }

        public void OnUCDeactivate()
        {
            // Removal works with a new delegate instance because delegates compare equal by target
            // and method.
            this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
			this.EventDistributor.LanguageChanged    -= new EventHandler<LanguageArgs>(this.OnLanguageChanged);
        }

        /// <summary>
        /// Takes over the selected gas and updates the texts
        /// </summary>
        private void cbxGas_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A missing or non-Gas selection yields null through the as-cast.
            this.SelectedGas = this.cbxGas.SelectedItem as Gas;

            this.changeDynamicTexts();
        }

        /// <summary>
        /// activates save button
        /// </summary>
        public void SetControls(bool enabled)
        {
            // Grid_AfterSelectChange sets the same flag from the active band.
            this.btnRowSave.Enabled = enabled;
        }
        /// <summary>
        /// Both overloads cast Data4UC to IData4UC; if it is null or lacks that interface, the call
        /// throws.
        /// </summary>
        private string getText(int id)
        {
            return (this.Data4UC as IData4UC).getText(id);
        }
        private string getText(Control ctrl)
        {
            return (this.Data4UC as IData4UC).getText(ctrl);
        }
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);
            // Legend labels get a colon and a trailing space after their translated text.
            this.lblLegendSector.Text = String.Format("{0}: ", this.getText(this.lblLegendSector));
            this.lblLegendCategory.Text = String.Format("{0}: ", this.getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = String.Format("{0}: ", this.getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = String.Format("{0}: ", this.getText(this.lblLegendSheet));

            this.gbxData.Text = this.getText(this.gbxData);
            this.btnUncertainties.Text = this.getText(this.btnUncertainties);
            this.btnRowSave.Text = this.getText(this.btnRowSave);

            this.lblGas.Text                = this.getText(this.lblGas);
            this.btnTSEntry.Text            = this.getText(1242); // Time Series data entry...
        }
        private void changeDynamicTexts()
        {
            // Each step checks that its band or column exists, so a call before binding does
            // nothing.
            if (this.Grid != null)
            {
                if (this.Grid.DisplayLayout != null
                    && this.Grid.DisplayLayout.Bands != null
                    && this.Grid.DisplayLayout.Bands.Exists(TBL_MMS))
                {
                    this.setMMSGroupTexts(this.Grid.DisplayLayout.Bands[TBL_MMS].Groups);
                }
                if (this.Grid.DisplayLayout != null
                    && this.Grid.DisplayLayout.Bands != null
                    && this.Grid.DisplayLayout.Bands.Exists(REL_MMS_WS))
                {
                    this.setWsDataGroupText(this.Grid.DisplayLayout.Bands[REL_MMS_WS].Groups);
                }
                if (this.Grid.DisplayLayout.Bands.Exists(REL_MMS_WS)
                    && this.Grid.DisplayLayout.Bands[REL_MMS_WS].Columns.Exists(COL_EF_VALUE) 
                    && this.Grid.DisplayLayout.Bands[REL_MMS_WS].Columns[COL_EF_VALUE].ValueList is UltraGridBase)
                {
                    // Retranslates drop-down headers only when the EF column's value list is a
                    // grid, as it is after wsData_InitializeLayout.
                    this.setColumnTextsEmissionFactor(((UltraGridBase)this.Grid.DisplayLayout.Bands[REL_MMS_WS].Columns[COL_EF_VALUE].ValueList).DisplayLayout.Bands[0].Columns);
                }
                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                    // Reloading rows reruns InitializeRow, which reapplies notation-key marking
                    // with the current texts.
                    this.Grid.Rows.Refresh(RefreshRow.ReloadData);
                }
            }
        }
        #endregion

        #region Selected gas changed
        public event System.EventHandler<GasArgs> SelectedGasChanged;

        private void RaiseSelectedGasChanged(Gas gas)
        {
            // Raised with this control as sender; with no subscribers nothing happens.
            if (this.SelectedGasChanged != null)
            {
                this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
            }
        }

        private Gas selectedGas;

        public Gas SelectedGas
        {
            get
            {
                return this.selectedGas;
            }
            private set
            {
                // Normal assignments raise only on a change; while Initialization is true the
                // event is raised even for the same gas, so listeners refresh on each activation.
                if (this.selectedGas != value || this.Initialization)
                {
                    this.selectedGas = value;

                    this.RaiseSelectedGasChanged(this.selectedGas);
                }
            }
        }

	    #endregion Selected gas changed

        #region category specific events

        #region manure management system events  from livestock manager

        private void btnRowSave_Click(object sender, System.EventArgs e)
        {
            // Saves the whole child table through the worksheet; nothing is saved if Data4UC is
            // null or the worksheet is not found.
            if (this.Data4UC != null)
            {
                ws3A2 ws = this.Data4UC.GetWorksheet("worksheet_3A2") as ws3A2;
                if (ws == null)
                {
                    return;
                }
                ws.SaveIpccDataTable(this.ds3A2.Tables[TBL_WS_DATA] as IpccDataTable);
            }
        }

        /// <summary>
        /// Save button is enabled only if a row of the manure management system band is selected
        /// </summary>
        private void Grid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            // Row and cell selection are handled alike by checking the band of the active row;
            // with no active row or cell the button keeps its state.
            if (e.Type == typeof(UltraGridRow))
            {
                UltraGridRow row = null;
                if ((row = this.Grid.ActiveRow) == null)
                {
                    return;
                }
                this.btnRowSave.Enabled = (row.Band == this.Grid.DisplayLayout.Bands[TBL_MMS]);
            }
            else if (e.Type == typeof(UltraGridCell))
            {
                UltraGridCell cell = null;
                if ((cell = this.Grid.ActiveCell) == null)
                {
                    return;
                }
                this.btnRowSave.Enabled = (cell.Row.Band == this.Grid.DisplayLayout.Bands[TBL_MMS]);
            }
        }

        private void grid3A2_ClickCell(object sender, ClickCellEventArgs e)
        {
            // Clicking an EF value cell narrows the drop-down to the factors of the parent system.
            // Example: parent default_id 3 leaves only factors with mms_id 3; a missing or
            // unconvertible default_id becomes -1 and -1 is the mms_id filter value.
            if (e.Cell.Column.Key == COL_EF_VALUE && sender is UltraGridBase && e.Cell.Column.ValueList is UltraGridBase)
            {
                UltraGridBase valueList = (UltraGridBase)e.Cell.Column.ValueList;
                if (e.Cell.Row.ParentRow != null)
                {
                    int ddId = Utilities.Convert2Int32OrDefault(e.Cell.Row.ParentRow.Cells["default_id"].Value, -1);
                    // Old filters are cleared first so they do not pile up across clicks on rows
                    // of different systems.
                    valueList.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
                    // Only for default_id 1 is the list also narrowed to the current category's
                    // ipcc code.
                    if (ddId == 1)
                    {
                        UltraUtilities.ApplyGenericFilter(
                                                            valueList.DisplayLayout.Bands[0]
                                                              , COL_IPCC_CODE
                                                              , this.ShrItems.IpccCategory.IpccCode
                                                              , false
                                                              );
                    }
                    UltraUtilities.ApplyGenericFilter(
                                                        valueList.DisplayLayout.Bands[0]
                                                          , COL_MMS_ID
                                                          , ddId
                                                          , false
                                                          );
                }
            }


            // The template add row never toggles expansion.
            if (e.Cell.Row.IsAddRow)
            {
                return;
            }
            // A click on any cell of a system row toggles it: collapse if expanded, otherwise
            // expand, with all descendants.
            if (e.Cell.Row.Band == this.Grid.DisplayLayout.Bands[TBL_MMS])
            {
                if (e.Cell.Row.IsExpanded)
                {
                    e.Cell.Row.CollapseAll();
                }
                else
                {
                    e.Cell.Row.ExpandAll();
                }
            }

        }
        private void grid3A2_AfterRowUpdate(object sender, RowEventArgs e)
        {
            // Each committed child-band row edit saves the whole child table and then refreshes
            // the shared data for the current worksheet.
            if (e.Row.Band == this.Grid.DisplayLayout.Bands[REL_MMS_WS])
            {
                if (this.Data4UC != null)
                {
                    ws3A2 ws = this.Data4UC.GetWorksheet("worksheet_3A2") as ws3A2;
                    if (ws == null)
                    {
                        return;
                    }
                    ws.SaveIpccDataTable(this.ds3A2.Tables[TBL_WS_DATA] as IpccDataTable);
                }
                this.Data4UC.FillData(this.Data4UC.GetWorksheet(SharedItems.Instance.Worksheet));
            }
        }

        private void btnLivestock_Click(object sender, EventArgs e)
        {
            // Opens the livestock manager on the main form; this grid is not reloaded here.
            Program.MainForm.OpenLivestockManager();
        }
        #endregion
        #endregion

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog is modal; after it closes OnUCActivate reloads everything so values
            // entered there appear in the grid.
            FormTimeseriesDataEntry form = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            form.ShowDialog(this);
            this.OnUCActivate();
        }

    }
}
