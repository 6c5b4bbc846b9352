/*
 * Shows and edits one worksheet for the annual change in dead organic matter carbon stocks under
 * land conversion, as a grouped-header UltraGrid bound to data that an IData4WorksheetUC object
 * supplies. OnUCActivate sets the Initialization flag, makes sure the shared category's land type
 * conversion data is loaded, raises SelectedGasChanged and asks Data4UC to fill the control; the
 * grid's InitializeLayout and InitializeRow handlers then build the header tree, lock the derived
 * columns and add the computed cs_change column with its summaries. Every caption comes from
 * Data4UC.getText, so Data4UC must be set before the control loads or any text property is read.
 * Language and colour-scheme events from the IEventDistributor passed to the constructor re-run
 * the text and style steps, and OnUCDeactivate detaches them.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using System.Drawing;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
    public partial class ucTP3B2_5 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Data access object behind the Data4UC property; every getText call and FillData go
        /// through it, so it must be assigned before any text is needed.
        /// </summary>
        private IData4WorksheetUC data4UC;

        /// <summary>
        /// Backing field for Initialization; true only between the start and end of OnUCActivate
        /// while data is being filled.
        /// </summary>
        private bool initialization;

        #region IGasControl Mitglieder

        /// <summary>
        /// Raised by raiseSelectedGasChanged from OnUCActivate, before the data fill.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// This worksheet has no gas choice: it always returns the item that Managers.MngGas gives
        /// for id 1.
        /// </summary>
        public Gas SelectedGas
        {
            get
            {
                return Managers.MngGas.GetItem((short)1);
            }
        }

        /// <summary>
        /// Guards against an event with no subscribers, which would otherwise throw a
        /// NullReferenceException when invoked.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
            }
        }



        #endregion
        #region Properties

        /// <summary>
        /// Set once in the constructor to the SharedItems singleton; the category's land type ids
        /// and conversion data are read through it.
        /// </summary>
        private SharedItems ShrItems
        {
            get;
            set;
        }

        /// <summary>
        /// Source of the language and colour-scheme events; the constructor subscribes to it and
        /// OnUCDeactivate unsubscribes.
        /// </summary>
        private IEventDistributor EventDistributor
        {
            get;
            set;
        }

        #endregion

        #region Construction

        /// <summary>
        /// InitializeComponent has to run first so the grid and labels exist before any handler can
        /// touch them.
        /// </summary>
        public ucTP3B2_5(IEventDistributor eventDistributor)
        {
            InitializeComponent();

            ShrItems = SharedItems.Instance;

            // this variable is needed, to inhibit actions while initialization
            Initialization = false;


            // The subscriptions below are made here only; OnUCActivate does not add them again.
            EventDistributor = eventDistributor;

            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Re-reads both the fixed control texts and the grid captions and row states, so the whole
        /// control follows the new language.
        /// </summary>
        void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Restyles the grid with the event's preferences; layout setup calls the same helper with
        /// null.
        /// </summary>
        void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid == null)
                return;

            UltraUtilities.ApplyStyle2Grid(Grid, e);
        }

        #endregion

        #region Implementation of IWorksheetUC


        /// <summary>
        /// Activates the usercontrol 
        /// </summary>
        public void OnUCActivate()
        {
            // Raised for the duration of the fill so code that checks Initialization can ignore
            // the changes FillData makes.
            Initialization = true;

            // Conversion data is filled only when the shared category reports it as empty, so
            // repeated activations do not reload it.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            raiseSelectedGasChanged(SelectedGas);
            // Data4UC binds the grid here, which fires grid_InitializeLayout and
            // grid_InitializeRow on this control.
            Data4UC.FillData(this);

            // Reset only after FillData returns; if FillData throws, the flag stays true.
            Initialization = false;
        }

        /// <summary>
        /// Deactivates the usercontrol 
        /// </summary>
        public void OnUCDeactivate()
        {
            // Detaches from the shared distributor so that it stops calling into this control.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        #endregion

        #region Implementation of IFormWorksheetUC
        /// <summary>
        /// whether or not changes are used for instant update of active worksheet
        /// </summary>
        public bool Initialization
        {
            // Set by OnUCActivate only; read through IFormWorksheetUC by the code that fills and
            // updates the worksheet.
            get { return initialization; }
            set { initialization = value; }
        }

        #region Implementation of IDataGridUC

        /// <summary>
        /// the UltraGrid
        /// </summary>
        public UltraGrid Grid
        {
            // Exposes the designer grid so shared helpers and Data4UC can work on it.
            get { return grid3B2_5; }
        }

        /// <summary>
        /// the save row button
        /// </summary>
        public Button BtnRowSave
        {
            // The designer makes this button invisible and disabled; SetControls toggles only
            // Enabled, so it stays hidden.
            get { return btnRowSave; }
        }

        /// <summary>
        /// the delete rows button
        /// </summary>
        public Button BtnDelRows
        {
            // This worksheet has no delete button, so callers receive null and must check for it.
            get { return null; }
        }

        /// <summary>
        /// the uncertainties button
        /// </summary>
        public Button BtnUncertainties
        {
            // The designer attaches no click handler to this button here, so any action on it is
            // wired by whoever reads this property.
            get { return btnUncertainties; }
        }

        #endregion

        /// <summary>
        /// get or set the data access object
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            // Must be set before the control loads, because uc_Load already reads texts through
            // it.
            set { data4UC = value; }
            get { return data4UC; }
        }

        /// <summary>
        /// get IPCC sector
        /// </summary>
        public string Sector
        {
            // Read-only: the sector text is the one in the label, either from the designer or as
            // set by changeStaticTexts.
            get { return lblSector.Text; }
        }

        /// <summary>
        /// get or set the IPCC category
        /// </summary>
        public string Category
        {
            get
            {
                // Returns the label text, which the setter has already trimmed.
                return lblCategory.Text;
            }
            set
            {
                // Trims the value before display; a null value throws here.
                lblCategory.Text = value.Trim();
            }
        }

        /// <summary>
        /// get IPCC sheet
        /// </summary>
        public string Sheet
        {
            // Read-only; the sheet title is whatever the label currently shows.
            get { return lblSheet.Text; }
        }

        /// <summary>
        /// get or set the IPCC subcategory
        /// </summary>
        public string SubCategory
        {
            get
            {
                return lblSubCategory.Text;
            }
            set
            {
                // Same trimming and non-null rule as the Category setter.
                lblSubCategory.Text = value.Trim();
            }
        }
        #endregion

        #region Spreadsheet display - non static texts

        /// <summary>
        /// get text: remark
        /// </summary>
        private String Remark
        {
            get
            {
                // Each text property below asks Data4UC for a text id on every read, so captions
                // follow the current language without caching.
                return getText(144); //Remark
            }
        }

        /// <summary>
        /// get text: NK
        /// </summary>
        private String NK
        {
            get
            {
                return getText(202); //NK
            }
        }

        /// <summary>
        /// get text: missing value
        /// </summary>
        private String MissingValue
        {
            get
            {
                return getText(166); //Missing Value
            }
        }

        /// <summary>
        /// get text: not estimated
        /// </summary>
        private String NotEstimated
        {
            get
            {
                return getText(214); //Not Estimated
            }
        }

        /// <summary>
        /// get text: uncertainties
        /// </summary>
        private String Uncertainties
        {
            get
            {
                return getText(174); //Uncertainties
            }
        }

        /// <summary>
        /// get text: include elsewhere
        /// </summary>
        private String IncludedElsewhere
        {
            get
            {
                return getText(237); //Included Elsewhere
            }
        }

        /// <summary>
        /// get text: confidential
        /// </summary>
        private String Confidential
        {
            get
            {
                return getText(238); //Confidential
            }
        }

        /// <summary>
        /// get text: not occuring
        /// </summary>
        private String NotOccuring
        {
            get
            {
                return getText(239); //Not Occuring
            }
        }

        /// <summary>
        /// get text: equation
        /// </summary>
        private String Equation
        {
            get
            {
                return getText(652); //Equation
            }
        }

        /// <summary>
        /// get text: land use category
        /// </summary>
        private String LandUseCategory
        {
            get
            {
                return getText(653); //Land Use Category (k)
            }
        }

        /// <summary>
        /// get text: area
        /// </summary>
        private String Area
        {
            get
            {
                // Puts the text on the first line and the unit on the second: a text T gives "T",
                // a line break, then "(ha)".
                return string.Format("{1}{0}(ha)", Environment.NewLine, getText(709)); //Area
            }
        }

        /// <summary>
        /// get text: dead wood new
        /// </summary>
        private String DeadWoodNew
        {
            get
            {
                // Two-line header: the first text on top, the shared unit text below; DeadWoodOld
                // reuses the same second line.
                return string.Format("{1}{0}{2}", Environment.NewLine, getText(710), getText(711)); //Stock After Deforestation; tonnes d.m./ha from statistics
            }
        }

        /// <summary>
        /// get text: dead wood old
        /// </summary>
        private String DeadWoodOld
        {
            get
            {
                // Shares its second line with DeadWoodNew, so the two column headers show the same
                // unit.
                return string.Format("{1}{0}{2}", Environment.NewLine, getText(712), getText(711)); //Stock Before Deforestation; tonnes d.m./ha from statistics
            }
        }

        /// <summary>
        /// get text: time period
        /// </summary>
        private String TimePeriod
        {
            get
            {
                // Same layout as Area, with "(yr)" on the second line.
                return string.Format("{1}{0}(yr)", Environment.NewLine, getText(713)); //Transition period for dead organic matter
            }
        }

        /// <summary>
        /// get text: annual carbon stock change
        /// </summary>
        private String AnnualCarbonStockChange
        {
            get
            {
                // Two-line header: the stock change text above the text for its unit.
                return string.Format("{1}{0}{2}", Environment.NewLine, getText(714), getText(663)); //Annual Carbon Stock Change; tonnes Carbon
            }
        }

        /// <summary>
        /// get text: land use category (initial)
        /// </summary>
        private String InitLandUse
        {
            get
            {
                // Caption of the second-level group above the initial land type columns.
                return getText(664); //Initial
            }
        }

        /// <summary>
        /// get text: land use category (final)
        /// </summary>
        private String FinalLandUse
        {
            get
            {
                // Caption of the second-level group above the final land type columns.
                return getText(665); //Final
            }
        }

        /// <summary>
        /// get text: subcategories for reporting year
        /// </summary>
        private String SubcategoriesForReportingYear
        {
            get
            {
                return getText(666); //Subcategories for reporting year
            }
        }

        /// <summary>
        /// get text: statistics
        /// </summary>
        private String NationalStatistics
        {
            get
            {
                return getText(667); //National statistics
            }
        }

        /// <summary>
        /// get text: Table 2.3 or statistics
        /// </summary>
        private String Table2orStatistics
        {
            get
            {
                // Subtitle shown under the old-stock header.
                return getText(715); //Table 2.3 or statistics
            }
        }

        /// <summary>
        /// get text: default value 0
        /// </summary>
        private String DefaultValueZero
        {
            get
            {
                // Subtitle shown under the new-stock header.
                return getText(716); //Defaul value: 0
            }
        }

        /// <summary>
        /// get text: default value 1
        /// </summary>
        private String DefaultValue1
        {
            get
            {
                // Subtitle shown under the time period header.
                return getText(765); //Defaul value: 1
            }
        }

        /// <summary>
        /// get text: vegetation type
        /// </summary>
        private String VegetationType
        {
            get
            {
                // Caption of the second-level group above the vegetation column.
                return getText(636); //Vegetation type
            }
        }

        #endregion

        #region Event Handling

        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
            UltraGridCell activeCell = Grid.ActiveCell;
        }

        #endregion

        #region Grid

        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Band-wide behaviour: rows show data errors, cannot be added or deleted by the user,
            // and summaries are right-aligned on light green.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Group layout is needed for the nested header groups below; the plain column headers
            // are hidden so the group captions serve as headers.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            #region Grid Header

            // Builds a header tree three levels deep under three roots; each column later sits in
            // a level-3 group, while level 2 holds subtitles and level 3 the equation symbols.
            e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory);
            e.Layout.Bands[0].Groups.Add("grpB", Equation + " 2.23"); // Annual Carbon Stock Change Due to Deforestation on Managed Forest Land
            // The documentation branch has empty captions at every level and ends in grpDoc3,
            // where the action buttons go.
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Level-1 groups under grp1 have empty captions; their label heights are set at the
            // end of this method.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            // The vegetation, area, stock, period and result branches all hang under the equation
            // group grpB.
            e.Layout.Bands[0].Groups.Add("grpVeget1", "");
            e.Layout.Bands[0].Groups["grpVeget1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpArea1", Area);
            e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpDeadWoodOld1", DeadWoodOld);
            e.Layout.Bands[0].Groups["grpDeadWoodOld1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpDeadWoodNew1", DeadWoodNew);
            e.Layout.Bands[0].Groups["grpDeadWoodNew1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpTimePeriod1", TimePeriod);
            e.Layout.Bands[0].Groups["grpTimePeriod1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpChange1", AnnualCarbonStockChange);
            e.Layout.Bands[0].Groups["grpChange1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];


            // Level-2 captions come from the text properties; setGridHeaderTexts later replaces
            // them by the same keys, so the keys must stay identical in both places.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpVeget2", VegetationType);
            e.Layout.Bands[0].Groups["grpVeget2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget1"];
            e.Layout.Bands[0].Groups.Add("grpArea2", NationalStatistics);
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];

            e.Layout.Bands[0].Groups.Add("grpDeadWoodOld2", Table2orStatistics);
            e.Layout.Bands[0].Groups["grpDeadWoodOld2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDeadWoodOld1"];
            e.Layout.Bands[0].Groups.Add("grpDeadWoodNew2", DefaultValueZero);
            e.Layout.Bands[0].Groups["grpDeadWoodNew2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDeadWoodNew1"];

            e.Layout.Bands[0].Groups.Add("grpTimePeriod2", DefaultValue1);
            e.Layout.Bands[0].Groups["grpTimePeriod2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod1"];

            // The formula caption is a fixed string and setGridHeaderTexts does not change it on a
            // language switch.
            e.Layout.Bands[0].Groups.Add("grpChange2", "ΔCdom = Aon * (Cn - Co) / Ton");
            e.Layout.Bands[0].Groups["grpChange2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange1"];

            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];

            // Level-3 captions are either empty or the fixed symbols from the formula, and none of
            // them is translated.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];

            e.Layout.Bands[0].Groups.Add("grpVeget3", "");
            e.Layout.Bands[0].Groups["grpVeget3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget2"];
            e.Layout.Bands[0].Groups.Add("grpArea3", "Aon");
            e.Layout.Bands[0].Groups["grpArea3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea2"];

            e.Layout.Bands[0].Groups.Add("grpDeadWoodOld3", "Co");
            e.Layout.Bands[0].Groups["grpDeadWoodOld3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDeadWoodOld2"];
            e.Layout.Bands[0].Groups.Add("grpDeadWoodNew3", "Cn");
            e.Layout.Bands[0].Groups["grpDeadWoodNew3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDeadWoodNew2"];

            e.Layout.Bands[0].Groups.Add("grpTimePeriod3", "Ton");
            e.Layout.Bands[0].Groups["grpTimePeriod3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod2"];

            e.Layout.Bands[0].Groups.Add("grpChange3", "ΔCdom");
            e.Layout.Bands[0].Groups["grpChange3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange2"];

            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];

            #endregion

            #region Columns

            // hide database record_id
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // initial land use category
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            // Land type columns are grey and read-only, and MergedCellStyle.Always joins equal
            // adjacent values into one tall cell.
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray; // change cell background
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Always;

            // The custom initial land type sits in the same level-3 group as LandTypeInit, so both
            // show side by side under one header.
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray; // change cell background
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].MergedCellStyle = MergedCellStyle.Always;

            // final land use category
            if (ShrItems.IpccCategory.LandTypeIdInitial == ShrItems.IpccCategory.LandTypeIdFinal)
            {
                // When the initial and final land type ids of the shared category are equal, the
                // final land type column is hidden instead of grouped.
                e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;
            }
            else
            {
                e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = Color.LightGray; // change cell background
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.NoEdit;
                e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;
            }

            // The custom final column is always shown, even when LandTypeFinal is hidden.
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray; // change cell background
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;


            // vegetation
            e.Layout.Bands[0].Columns["vegetation"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget3"];
            // Vegetation is read-only here; grid_InitializeRow compares its text to "litter".
            e.Layout.Bands[0].Columns["vegetation"].CellAppearance.BackColor = Color.LightGray; // change cell background
            e.Layout.Bands[0].Columns["vegetation"].CellActivation = Activation.NoEdit;

            // area
            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            // Area is shown but locked, and it feeds both the cs_change formula and the area
            // summary.
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = Color.LightGray; // change cell background
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Right;

            // The three editable inputs share one ColumnTag and reject values below 0 through
            // MinValue.
            e.Layout.Bands[0].Columns["dead_wood_new"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDeadWoodNew3"];
            e.Layout.Bands[0].Columns["dead_wood_new"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["dead_wood_new"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["dead_wood_new"].MinValue = 0;

            e.Layout.Bands[0].Columns["dead_wood_old"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDeadWoodOld3"];
            e.Layout.Bands[0].Columns["dead_wood_old"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["dead_wood_old"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["dead_wood_old"].MinValue = 0;

            e.Layout.Bands[0].Columns["time_period"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod3"];
            e.Layout.Bands[0].Columns["time_period"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["time_period"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["time_period"].MinValue = 0;

            // cs_change is an unbound column that the grid computes; it is not part of the data
            // source. Example: area 100, new 0, old 5, period 1 gives 100 * (0 - 5) / 1 = -500.
            UltraGridColumn column = e.Layout.Bands[0].Columns.Add("cs_change");
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange3"];
            column.CellAppearance.TextHAlign = HAlign.Right;
            // Column keys inside the brackets must match the bound column keys exactly, or the
            // formula cannot resolve them.
            column.Formula = "[area] * ([dead_wood_new] - [dead_wood_old]) / [time_period]";


            // Puts the shared action button columns into the documentation branch's last group.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);

            // hide documentation string
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            #endregion

            #region Grid Summary

            // The area summary uses the custom calculator constructed with 2, while the cs_change
            // summary is a plain sum of the computed column.
            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Custom, new DivideCustomSummaryCalculator(2), e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn, e.Layout.Bands[0].Columns["area"]);
            e.Layout.Bands[0].Summaries.Add("sumChange", SummaryType.Sum, e.Layout.Bands[0].Columns["cs_change"], SummaryPosition.UseSummaryPositionColumn);

            // The footer caption text comes from the grid control itself; changeDynamicTexts sets
            // it again on a language change.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            #endregion

            // Style is applied with null arguments during layout; OnColorSchemeChanged applies it
            // again later with the event data.
            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // Label heights for the first two levels of the initial land use branch; the width of
            // 0 leaves the width to the grid.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 80);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 60);
        }

        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // The bound list object is cast to DataRowView, so this assumes the grid is bound to a
            // DataView or DataTable.
            DataRowView row = (DataRowView)e.Row.ListObject;
            // The shared helper applies the row's NK and error state to its cells, given empty
            // strings for both texts.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, row.Row, "", "");

            // Rows whose custom initial land type is a CustomLandTypeForest and whose vegetation
            // is "litter", compared in lower case, get the old stock cell locked; a null
            // vegetation becomes an empty string and does not match.
            if (e.Row.Cells["CustomLandTypeInit"].Value is CustomLandTypeForest && Utilities.Convert2StringOrDefault(e.Row.Cells["vegetation"].Value, string.Empty).ToLower() == "litter")
            {
                // The lock is only ever set here, never undone; other rows keep the column's own
                // editable setting.
                e.Row.Cells["dead_wood_old"].Activation = Activation.NoEdit;
                e.Row.Cells["dead_wood_old"].Appearance.BackColor = Color.LightGray;          
            }
        }

        #endregion

        // ===========================================================================================

        #region Methods

        private string getText(int id)
        {
            // Both overloads delegate to Data4UC; calling them before it is set throws a
            // NullReferenceException.
            return Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Only the save row button is affected, and it stays invisible either way.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        private void changeStaticTexts()
        {
            // group box
            gbxWorksheet.Text = getText(gbxWorksheet);
            // Legend labels get the looked-up text followed by a colon and a space.
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            gbxData.Text = getText(gbxData);

            btnUncertainties.Text = getText(btnUncertainties);
            btnRowSave.Text = getText(btnRowSave);
            // Buttons without designer-keyed texts use fixed text ids instead of the control
            // lookup.
            btnLandTypeManager.Text = getText(671); // 671 = Land Type Manager...
            btnTSEntry.Text = getText(1242); //TimeSeries data entry
        }

        private void changeDynamicTexts()
        {
            // Language events can arrive before data binding has built the layout, so every step
            // below first checks that its part of the grid exists.
            if (Grid == null)
                return;

            if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
            {
                // Captions are replaced only when band 0 has groups, meaning grid_InitializeLayout
                // has already run.
                setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
            }

            if (Grid.Rows != null && Grid.Rows.Count > 0)
            {
                // Re-firing InitializeRow re-applies the NK and error state and the litter lock to
                // every row.
                Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
            }

            if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
            {
                // The footer caption is looked up again so it follows the new language.
                Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            }
        
        }

        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Only the translated captions are set; the fixed symbol and formula captions keep
            // their values. Every key used must exist, so it has to match a key created in
            // grid_InitializeLayout.
            gc["grp1"].Header.Caption = LandUseCategory;
            gc["grpB"].Header.Caption = Equation + " 2.23";
            gc["grpArea1"].Header.Caption = Area;

            gc["grpDeadWoodNew1"].Header.Caption = DeadWoodNew;
            gc["grpDeadWoodOld1"].Header.Caption = DeadWoodOld;

            gc["grpTimePeriod1"].Header.Caption = TimePeriod;
            gc["grpChange1"].Header.Caption = AnnualCarbonStockChange;

            gc["grpInitLandUse2"].Header.Caption = InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = FinalLandUse;

            gc["grpVeget2"].Header.Caption = VegetationType;
            gc["grpArea2"].Header.Caption = NationalStatistics;

            gc["grpDeadWoodNew2"].Header.Caption = DefaultValueZero;
            gc["grpDeadWoodOld2"].Header.Caption = Table2orStatistics;

            gc["grpTimePeriod2"].Header.Caption = DefaultValue1;
    }

        #endregion

        #region Event handler

        /// <summary>
        /// Load sets only the fixed texts; the grid captions come from grid_InitializeLayout once
        /// data is bound.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }


        #endregion

        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            // Opens the land type manager through the main form; the grid is not refreshed here.
            Program.MainForm.OpenLandTypeManager();
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog gets this control and the shared worksheet and is shown modally, so this
            // handler waits until it closes.
            FormTimeseriesDataEntry dlg = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            dlg.ShowDialog(this);
            // Running activation again refills the grid so the values entered in the dialog show
            // up.
            OnUCActivate();
        }

        
    }
}
