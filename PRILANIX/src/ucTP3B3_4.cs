/*
 * A worksheet control for one land-conversion sheet. It shows a single-band grid of conversion
 * rows (initial and final land type, vegetation, area, old and new dead wood stock, time period)
 * and adds a computed `cs_change` column from those values. On activation it gets the shared
 * category's land-type conversion data ready, announces the fixed gas, and asks the `Data4UC`
 * provider to fill the grid. From then on, the grid's layout and row events shape headers, locked
 * cells and summaries. Every caption comes from `Data4UC.getText`, so the provider must be
 * assigned before the control loads or activates. Language and colour-scheme events from the
 * distributor re-read the texts and restyle the grid until `OnUCDeactivate` unsubscribes them.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinEditors;

using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
    public partial class ucTP3B3_4 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Variables ++++++++++++++++++++++++

        /// <summary>
        /// Provider for both data and localized texts. `getText`, `FillData` and therefore
        /// `uc_Load` all dereference it, so it has to be set before the control is shown.
        /// </summary>
        private IData4WorksheetUC myData4UC;
        /// <summary>
        /// Backing field for `Initialization`; `OnUCActivate` sets it to true only while the grid
        /// is being filled.
        /// </summary>
        private bool myInitialization;

        #endregion ++++++++++++++++++++++++



        #region Properties ++++++++++++++++++++++++

        /// <summary>
        /// Shared singleton whose `IpccCategory` supplies the land-type conversion data and the
        /// initial and final land type ids checked in the layout handler.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        private IEventDistributor EventDistributor { get; set; }

        #endregion ++++++++++++++++++++++++


        #region generic methods ##############
        #region constructor ----------------
        /// <summary>
        /// Subscribes to the distributor's colour and language events, which stay attached until
        /// `OnUCDeactivate`. Because the subscription goes through the stored distributor, passing
        /// null throws here.
        /// </summary>
        public ucTP3B3_4(IEventDistributor eventDistributor)
        {
            this.InitializeComponent();
            this.ShrItems = SharedItems.Instance;
            Initialization = false;
            this.EventDistributor = eventDistributor;
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Static labels are relabelled first, then the grid group captions, the row
        /// re-initialization and the footer caption.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// The grid may still be null or unstyled at this point, so styling is applied only when it
        /// exists, using the new preferences from the event.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
        }
        #endregion ----------------

        #region UC activating ----------------
        /// <summary>
        /// Fills the land-type conversion data only when it is empty, so repeated activations reuse
        /// it. That data is ready before `FillData` binds the rows that the layout and row handlers
        /// read. The gas notification is raised before the fill, and `Initialization` is true for
        /// the whole sequence.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;

            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            raiseSelectedGasChanged(SelectedGas);
            Data4UC.FillData(this);

            Initialization = false;
        }

        /// <summary>
        /// Only unsubscribes. A later `OnUCActivate`, including the one run after time-series
        /// entry, does not resubscribe, so language and colour changes are no longer received after
        /// this call.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }
        #endregion ----------------

        #region properties ----------------
        public bool Initialization
        {
            get { return myInitialization; }
            set { myInitialization = value; }
        }

        public UltraGrid Grid
        {
            get { return grid3B3_4; }
        }

        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        /// <summary>
        /// This sheet has no delete-rows button, and the layout also forbids deletion. Callers of
        /// the interface get null and must allow for it.
        /// </summary>
        public Button BtnDelRows
        {
            get { return null; }
        }

        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        public IData4WorksheetUC Data4UC
        {
            get { return myData4UC; }
            set { myData4UC = value; }
        }

        public string Sector
        {
            get { return lblSector.Text; }
        }

        /// <summary>
        /// The setter trims the incoming text, so a null value throws rather than clearing the
        /// label.
        /// </summary>
        public string Category
        {
            get
            {
                return lblCategory.Text;
            }
            set
            {
                lblCategory.Text = value.Trim();
            }
        }

        public string Sheet
        {
            get { return lblSheet.Text; }
        }

        /// <summary>
        /// Trimmed like `Category`; the designer text is only a placeholder until this is set.
        /// </summary>
        public string SubCategory
        {
            get
            {
                return lblSubCategory.Text;
            }
            set
            {
                lblSubCategory.Text = value.Trim();
            }
        }
        #endregion ----------------
        #endregion ##############

        #region elementary texts ----------------

        /// <summary>
        /// Each text property below asks the provider for its text on every read, so captions built
        /// from them follow the current language without caching.
        /// </summary>
        private string Remark
        {
            get { return this.getText(144); }
        }

        private string NK
        {
            get { return this.getText(202); }
        }

        private string MissingValue
        {
            get { return this.getText(166); }
        }

        private string NotEstimated
        {
            get { return this.getText(214); }
        }

        private string Uncertainties
        {
            get { return this.getText(174); }
        }

        private string IncludedElsewhere
        {
            get { return this.getText(237); }
        }

        private string Confidential
        {
            get { return this.getText(238); }
        }

        private string NotOccuring
        {
            get { return this.getText(239); }
        }

        private string Equation
        {
            get { return this.getText(652); }
        }

        private string LandUseCategory
        {
            get { return this.getText(653); }
        }

        /// <summary>
        /// The format arguments are swapped: index 0 is the newline and index 1 the looked-up text.
        /// The result is the label, a line break, then "(ha)".
        /// </summary>
        private string Area
        {
            get { return String.Format("{1}{0}(ha)", Environment.NewLine, this.getText(709)); }
        }
        /// <summary>
        /// Two looked-up texts on two lines; `DeadWoodOld` shares the second text and differs only
        /// in the first.
        /// </summary>
        private string DeadWoodNew
        {
            get 
            {
                return String.Format("{1}{0}{2}", Environment.NewLine
                                , this.getText(710)
                                , this.getText(711)); 
            }
        }
        private string DeadWoodOld
        {
            get
            {
                return String.Format("{1}{0}{2}", Environment.NewLine
                                , this.getText(712)
                                , this.getText(711));
            }
        }
        /// <summary>
        /// Same pattern as `Area`, with "(yr)" on the second line.
        /// </summary>
        private string TimePeriod
        {
            get
            {
                return String.Format("{1}{0}(yr)", Environment.NewLine
                                , this.getText(713)); 
            }
        }
        /// <summary>
        /// Two-line caption of the computed change column's top header.
        /// </summary>
        private string AnnualCarbonStockChange
        {
            get
            {
                return String.Format("{1}{0}{2}", Environment.NewLine
                                , this.getText(714)
                                , this.getText(663));
            }
        }
        private string InitLandUse
        {
            get { return this.getText(664); }
        }
        private string FinalLandUse
        {
            get { return this.getText(665); }
        }
        private string SubcategoriesForReportingYear
        {
            get { return this.getText(666); }
        }
        private string NationalStatistics
        {
            get { return this.getText(667); }
        }
        private string Table2orStatistics
        {
            get { return this.getText(715); }
        }
        private string DefaultValueZero
        {
            get { return this.getText(716); }
        }
        private string DefaultValue1
        {
            get { return this.getText(765); }
        }
        private string VegetationType
        {
            get { return this.getText(636); }
        }
        #endregion ----------------


        #region event handlers (grid) ++++++++++++++++++++++++
        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds a four-level header tree with `GroupLayout`. Top groups are `grp1`, `grpB` and
        /// `grpDoc`. Each has a chain of children, and data columns sit only in the level-3 groups.
        /// Column headers are hidden, so these group captions are the only headers. Group keys used
        /// here must match those in `setGridHeaderTexts`.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;

            e.Layout.Override.RowSizing = RowSizing.AutoFree;

            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // `RowLayoutStyle.GroupLayout` is what makes the `ParentGroup` assignments below nest
            // headers; column headers are turned off because the groups carry every caption.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            //groups
            e.Layout.Bands[0].Groups.Add("grp1", this.LandUseCategory);
            // `grpB` spans all the equation columns: vegetation, area, both dead wood stocks, time
            // period and the computed change.
            e.Layout.Bands[0].Groups.Add("grpB", this.Equation + " 2.23");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            // The land-use groups get empty captions at levels 1 and 3 and text only at level 2.
            // This keeps their columns at the same header depth as the equation columns, which
            // have captions on all three levels.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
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
            // Literal formula caption describing the `cs_change` formula. It is not localized, so
            // `setGridHeaderTexts` does not reset it; neither are the symbol captions at level 3.
            e.Layout.Bands[0].Groups.Add("grpChange2", "ΔCdom = Aon * (Cn - Co) / Ton");
            e.Layout.Bands[0].Groups["grpChange2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange1"];
            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];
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

            //columns
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            // Descriptive columns are grey and read-only. `MergedCellStyle.Always` shows runs of
            // equal adjacent values as one merged cell.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].MergedCellStyle = MergedCellStyle.Always;
            // When initial and final land type ids are equal, the plain final land type column is
            // hidden. The custom final land type column below is placed and shown either way.
            if (ShrItems.IpccCategory.LandTypeIdInitial == ShrItems.IpccCategory.LandTypeIdFinal)
            {
                e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;
            }
            else
            {
                e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.NoEdit;
                e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;
            }
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["vegetation"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget3"];
            e.Layout.Bands[0].Columns["vegetation"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["vegetation"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Right;
            // The three input columns are right-aligned and tagged `actvt_data_ass`. With
            // `MinValue` 0 they reject negative entries, though zero is accepted.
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
            // Unbound computed column evaluated per row. For example, area 100, new stock 5, old
            // stock 2 and period 20 gives 100 * (5 - 2) / 20 = 15. An old stock larger than the
            // new one gives a negative change.
            UltraGridColumn newColumn = e.Layout.Bands[0].Columns.Add("cs_change");
            newColumn.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange3"];
            newColumn.CellAppearance.TextHAlign = HAlign.Right;
            newColumn.Formula = "[area] * ([dead_wood_new] - [dead_wood_old]) / [time_period]";

            //attach actions
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            //summaries
            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Custom, new DivideCustomSummaryCalculator(2), e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn, e.Layout.Bands[0].Columns["area"]);
            e.Layout.Bands[0].Summaries.Add("sumChange", SummaryType.Sum, e.Layout.Bands[0].Columns["cs_change"], SummaryPosition.UseSummaryPositionColumn);
            // Footer caption text is looked up for the grid control itself; `changeDynamicTexts`
            // sets it again on language change.
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);

            // Styling is applied with no preferences argument first. The fixed label heights for
            // the initial land use groups are set after it.
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);

        }

        /// <summary>
        /// Runs for each row when data is bound and again whenever `changeDynamicTexts` refreshes
        /// rows with `FireInitializeRow`.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // The grid must be bound to a `DataView` or `DataTable`; any other list object makes
            // this cast throw.
            DataRowView rowView = (DataRowView)e.Row.ListObject;

            // Marks not-known values and errors on the row's cells from the underlying data row,
            // passing empty strings for both extra texts.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, rowView.Row, string.Empty, string.Empty);

            // The old dead wood stock is locked and greyed only for forest initial land types
            // whose vegetation reads "litter" in any case. A null vegetation becomes an empty
            // string and never matches.
            if (e.Row.Cells["CustomLandTypeInit"].Value is CustomLandTypeForest &&
                Utilities.Convert2StringOrDefault(e.Row.Cells["vegetation"].Value, string.Empty).ToLower() == "litter")
            {
                e.Row.Cells["dead_wood_old"].Activation = Activation.NoEdit;
                e.Row.Cells["dead_wood_old"].Appearance.BackColor = Color.LightGray;
            }
        }

        #endregion ++++++++++++++++++++++++



        #region methods to interact with the UC's data 4 worksheets UC
        /// <summary>
        /// Both overloads forward to the provider, so they fail whenever `Data4UC` is unset.
        /// </summary>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Only the hidden row-save button reacts; the other buttons keep their state.
        /// </summary>
        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Legend labels get a trailing ": ". The land type manager and time-series buttons are
        /// looked up by text id instead of by control.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);
            this.lblLegendSector.Text = String.Format("{0}: ", this.getText(this.lblLegendSector));
            this.lblLegendCategory.Text = String.Format("{0}: ", this.getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = String.Format("{0}: ", this.getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = String.Format("{0}: ", this.getText(this.lblLegendSheet));
            this.gbxData.Text = this.getText(this.gbxData);
            this.btnUncertainties.Text = this.getText(this.btnUncertainties);
            this.btnRowSave.Text = this.getText(this.btnRowSave);
            this.btnLandTypeManager.Text = this.getText(671);
            this.btnTSEntry.Text = this.getText(1242);
        }

        /// <summary>
        /// Before data is bound the grid may have no bands or groups, so each step checks its own
        /// part of the layout. Rows are refreshed so `grid_InitializeRow` runs again.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                if (this.Grid.DisplayLayout != null
                    && this.Grid.DisplayLayout.Bands != null
                    && this.Grid.DisplayLayout.Bands.Count > 0
                    && this.Grid.DisplayLayout.Bands[0].Groups != null
                    && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }
                if (this.Grid.Rows != null
                    && this.Grid.Rows.Count > 0)
                {
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
                if (this.Grid.DisplayLayout != null
                    && this.Grid.DisplayLayout.Bands != null
                    && this.Grid.DisplayLayout.Bands.Count > 0)
                {
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
                }
            }
        }
        /// <summary>
        /// Resets only the captions that come from localized texts; empty, symbol and formula
        /// captions keep their layout values. A key missing from the collection would fail the
        /// lookup, so these keys must stay in step with `grid_InitializeLayout`.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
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
        #endregion ------------------

        /// <summary>
        /// Only the static labels are set here; grid captions are produced when the layout is
        /// initialized during the fill.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenLandTypeManager();
        }
        /// <summary>
        /// Opens time-series entry modally for this control and the shared worksheet. After it
        /// closes, `OnUCActivate` refills the grid so changes made in the dialog are shown.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            var frm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frm.ShowDialog(this);
            OnUCActivate();
        }


        #region IGasControl
        //Changing selected gas
        public event EventHandler<GasArgs> SelectedGasChanged;
        /// <summary>
        /// Always the gas manager's item with id 1; this sheet offers no gas choice.
        /// </summary>
        public Gas SelectedGas
        {
            get { return Managers.MngGas.GetItem(1); }
        }
        /// <summary>
        /// Raises the event only when there are subscribers, passing the given gas in new
        /// arguments.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            if (this.SelectedGasChanged != null)
            {
                GasArgs gArgs = new GasArgs();
                gArgs.SelectedGas = gas; ;
                this.SelectedGasChanged(this, gArgs);
            } 
        }
        #endregion
    }
}
