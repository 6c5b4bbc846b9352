/*
 * Shows land-conversion rows in an UltraGrid and computes a carbon-change column from them.
 * grid_InitializeLayout builds the header as four levels of nested groups over the bound columns.
 * It looks up every caption by numeric text id through Data4UC, so Data4UC must be assigned before
 * the control loads or the grid is bound. OnUCActivate prepares the shared land-type data, raises
 * SelectedGasChanged and then asks Data4UC to fill the grid; the time-series dialog and the reset
 * button both end by refilling it. Language and color-scheme events, attached in the constructor
 * and detached in OnUCDeactivate, relabel and restyle the grid in place.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using static PRILANIX.Managers;
using MimeVex.Common.Comparers;

namespace PRILANIX
{
    public partial class ucTP3B6_1 : System.Windows.Forms.UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Backing field for Data4UC; it is assigned from outside through the property, and every
        /// text lookup and data fill goes through it.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Backing field for Initialization; it is true only while OnUCActivate runs its load
        /// steps.
        /// </summary>
        private bool initialization;

        #region Properties

        /// <summary>
        /// Set once in the constructor to SharedItems.Instance; the worksheet, current inventory
        /// and IPCC category data used here are read from it.
        /// </summary>
        private SharedItems ShrItems { get; set; }

        /// <summary>
        /// Source of the color-scheme and language events; it is kept so OnUCDeactivate can detach
        /// the same handlers it attached.
        /// </summary>
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }   

        #endregion P r o p e r t i e s


        /// <summary>
        /// Builds the designer controls first, then attaches to the distributor. Data4UC is still
        /// null at this point, so nothing that looks up text may run from here.
        /// </summary>
        public ucTP3B6_1(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            InitializeComponent();
            ShrItems = SharedItems.Instance;
            // The control starts outside the loading phase.
            this.Initialization = false;

            EventDistributor = eventDistributor;
            this.EventDistributor.ColorSchemeChanged += this.OnColorSchemeChanged;
            this.EventDistributor.LanguageChanged += this.OnLanguageChanged;
        }

        /// <summary>
        /// Change language of static and dynamic texts
        /// </summary>
        /// <param name="sender"> The event sender </param>
        /// <param name="e"> A LanguageArgs-object </param>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            //language of static texts
            this.changeStaticTexts();
            //language of dynamic texts
            this.changeDynamicTexts();
        }

        /// <summary>
        /// Restyles the grid with the event's arguments on each color-scheme change. The first
        /// styling, with null arguments, happens in grid_InitializeLayout.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
        }

        /// <summary>
        /// Runs the load sequence for this page. It is also called again after the time-series
        /// dialog closes, so each step runs again then: conversion data is read only while still
        /// empty, and FillData refills the grid.
        /// </summary>
        public void OnUCActivate()
        {
            // Marks the loading phase for code that reads Initialization. If any step below
            // throws, the flag is not cleared here.
            this.Initialization = true;

            // read land type conversion data
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            // call SelectedGasChanged, so that landtypes are loaded if they are missing
            this.raiseSelectedGasChanged(this.SelectedGas);

            // Fills the grid through Data4UC, passing this control. Data4UC has to be assigned
            // before activation, because this call and all text lookups dereference it.
            this.Data4UC.FillData(this);

            this.Initialization = false;
        }

        /// <summary>
        /// Detaches the two handlers attached in the constructor. OnUCActivate does not attach them
        /// again, so language and color updates no longer reach this control afterwards.
        /// </summary>
        public void OnUCDeactivate()
        {
            //unregister the events
            this.EventDistributor.ColorSchemeChanged -= this.OnColorSchemeChanged;
            this.EventDistributor.LanguageChanged -= this.OnLanguageChanged;
        }

        #region IWorksheetUC - Properties

        /// <summary>
        /// Read and written through IWorksheetUC; OnUCActivate sets it to true for the duration of
        /// its load steps.
        /// </summary>
        public bool Initialization
        {
            get
            {
                return this.initialization;
            }
            set
            {
                this.initialization = value;
            }
        }

        /// <summary>
        /// Exposes the designer grid to interface callers, such as the styling helpers and the
        /// Data4UC fill.
        /// </summary>
        public UltraGrid Grid
        {
            get
            {
                return this.grid3B6_1;
            }
        }

        public Button BtnRowSave
        {
            get
            {
                return this.btnRowSave;
            }
        }

        /// <summary>
        /// The page has no delete-rows button. This getter always returns null, so callers going
        /// through the interface must handle null.
        /// </summary>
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
        /// Assigned by the owner after construction. Because getText casts it, the object set here
        /// must also implement IData4UC.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get
            {
                return this.data4UC;
            }
            set
            {
                this.data4UC = value;
            }
        }

        // Read additional labels from worksheet
        #region Additional Label Properties
        public string Sector
        {
            // Returns the designer-set label text; nothing in this class changes lblSector.
            get
            {
                return this.lblSector.Text;
            }
        }
        public string Category
        {
            get
            {
                return this.lblCategory.Text;
            }
            // Trims the value before storing it, so a null value throws NullReferenceException
            // instead of clearing the label.
            set
            {
                this.lblCategory.Text = value.Trim();
            }
        }
        public string Sheet
        {
            get
            {
                return this.lblSheet.Text;
            }
        }
        public string SubCategory
        {
            get
            {
                return this.lblSubCategory.Text;
            }
            // Trims like Category, so null is not accepted here either.
            set
            {
                this.lblSubCategory.Text = value.Trim();
            }
        }
        #endregion

        // Read values from static texts in grid column headings/captions
        #region Column Headings
        private string Remark
        {
            // Each heading property calls getText on every read. It therefore returns the text in
            // the current language and needs Data4UC to be set.
            get
            {
                return this.getText(144);
            }
        }
        private string NK
        {
            get
            {
                return this.getText(202);
            }
        }
        private string MissingValue
        {
            get
            {
                return this.getText(166);
            }
        }
        private string NotEstimated
        {
            get
            {
                return this.getText(214);
            }
        }
        private string Uncertainties
        {
            get
            {
                return this.getText(174);
            }
        }
        private string IncludedElsewhere
        {
            get
            {
                return this.getText(237);
            }
        }
        private string Confidential
        {
            get
            {
                return this.getText(238);
            }
        }
        private string NotOccuring
        {
            get
            {
                return this.getText(239);
            }
        }

        private string Equation
        {
            get
            {
                return this.getText(652);
            }
        }
        private string LandUseCategory
        {
            get
            {
                return this.getText(653);
            }
        }
        private string Area
        {
            get
            {
                // Puts the looked-up text on the first line and the unit on the second. With text
                // T, the caption is T, a line break, then (ha).
                return String.Format("{1}{0}(ha)", Environment.NewLine, this.getText(773));
            }
        }
        private string StocksBeforeConv
        {
            get
            {
                // Joins two looked-up texts with a line break to make a two-line header. The
                // following properties use the same pattern, and GrowthRate, CarbonStockRemoved
                // and CarbonChange share the second-line text 663.
                return String.Format("{1}{0}{2}", Environment.NewLine, this.getText(757), this.getText(703));
            }
        }
        private string CarbonFraction
        {
            get
            {
                return String.Format("{1}{0}{2}", Environment.NewLine, this.getText(660), this.getText(661));
            }
        }
        private string GrowthRate
        {
            get
            {
                return String.Format("{1}{0}{2}", Environment.NewLine, this.getText(758), this.getText(663));
            }
        }
        private string CarbonStockRemoved
        {
            get
            {
                return String.Format("{1}{0}{2}", Environment.NewLine, this.getText(759), this.getText(663));
            }
        }
        private string CarbonChange
        {
            get
            {
                return String.Format("{1}{0}{2}", Environment.NewLine, this.getText(742), this.getText(663));
            }
        }
        private string InitLandUse
        {
            get
            {
                return this.getText(664);
            }
        }
        private string FinalLandUse
        {
            get
            {
                return this.getText(665);
            }
        }
        private string SubcategoriesForReportingYear
        {
            get
            {
                return this.getText(666);
            }
        }
        private string Table58
        {
            get
            {
                // Appends a fixed table number to the looked-up word; Table59 is built the same
                // way with 5.9.
                return String.Format("{0} 5.8", this.getText(762));
            }
        }
        private string Table59
        {
            get
            {
                return String.Format("{0} 5.9", this.getText(762));
            }
        }
        private string NationalEstimates
        {
            get
            {
                return this.getText(1684);
            }
        }
        #endregion

        #endregion P r o p e r t i e s

        #region GUI Event Handlers

        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
            UltraGridCell currentCell = this.Grid.ActiveCell;
        }

        /// <summary>
        /// Builds the whole band layout when the grid is bound: group headers, column placement and
        /// editing rules, the computed carbon_change column, summaries, styling and sort order. It
        /// reads captions through Data4UC and columns such as record_id, area and cs_removed from
        /// the bound table, so both must be in place before the data is bound.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Errors can be shown on single cells, and rows cannot be added or deleted from the
            // grid.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // GroupLayout places columns under nested groups. The column headers themselves are
            // hidden, so the group captions are the only header text.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;
            // Add groups and set grouping and order
            e.Layout.Bands[0].Groups.Add("grp1", this.LandUseCategory);
            // Top-level groups are the land-use category, the two equation groups and an untitled
            // documentation group.
            e.Layout.Bands[0].Groups.Add("grpB", this.Equation + " 2.16");
            e.Layout.Bands[0].Groups.Add("grpC", this.Equation + " 2.15,2.16");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            // Each column sits under a chain of four groups, one per header row; for example,
            // grp1, grpInitLandUse1, grpInitLandUse2 and grpInitLandUse3 stand above LandTypeInit.
            // Chains with fewer text rows use empty-caption groups, so every column ends at the
            // same depth and the header rows line up.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpArea1", this.Area);
            e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpSBC1", this.StocksBeforeConv);
            e.Layout.Bands[0].Groups["grpSBC1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpCF1", this.CarbonFraction);
            e.Layout.Bands[0].Groups["grpCF1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpGrowthRate1", this.GrowthRate);
            e.Layout.Bands[0].Groups["grpGrowthRate1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("grpCsRemoved1", this.CarbonStockRemoved);
            e.Layout.Bands[0].Groups["grpCsRemoved1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("grpCarbonChange1", this.CarbonChange);
            e.Layout.Bands[0].Groups["grpCarbonChange1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", this.InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", this.FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpArea2", "");
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];
            // Keys whose caption comes from getText are relabelled by setGridHeaderTexts under the
            // same key, so an added or renamed key must also change there. Fixed captions, such as
            // 0.5, the formula line and the symbols, are set only here.
            e.Layout.Bands[0].Groups.Add("grpSBC2", this.Table58);
            e.Layout.Bands[0].Groups["grpSBC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC1"];
            e.Layout.Bands[0].Groups.Add("grpCF2", "0.5");
            e.Layout.Bands[0].Groups["grpCF2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF1"];
            e.Layout.Bands[0].Groups.Add("grpGrowthRate2", this.NationalEstimates);
            e.Layout.Bands[0].Groups["grpGrowthRate2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthRate1"];
            e.Layout.Bands[0].Groups.Add("grpCsRemoved2", this.NationalEstimates);
            e.Layout.Bands[0].Groups["grpCsRemoved2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCsRemoved1"];
            // This header text mirrors the Formula of carbon_change set below; change both
            // together.
            e.Layout.Bands[0].Groups.Add("grpCarbonChange2", "∆Cb = ΔCg + ((0 - Bb) * ΔA) * CF - ΔCl");
            e.Layout.Bands[0].Groups["grpCarbonChange2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonChange1"];
            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];
            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];
            // The third level holds the symbols used in the header formula line.
            e.Layout.Bands[0].Groups.Add("grpArea3", "ΔA");
            e.Layout.Bands[0].Groups["grpArea3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea2"];
            e.Layout.Bands[0].Groups.Add("grpSBC3", "Bb");
            e.Layout.Bands[0].Groups["grpSBC3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC2"];
            e.Layout.Bands[0].Groups.Add("grpCF3", "CF");
            e.Layout.Bands[0].Groups["grpCF3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF2"];
            e.Layout.Bands[0].Groups.Add("grpGrowthRate3", "ΔCg");
            e.Layout.Bands[0].Groups["grpGrowthRate3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthRate2"];
            e.Layout.Bands[0].Groups.Add("grpCsRemoved3", "ΔCl");
            e.Layout.Bands[0].Groups["grpCsRemoved3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCsRemoved2"];
            e.Layout.Bands[0].Groups.Add("grpCarbonChange3", "∆Cb");
            e.Layout.Bands[0].Groups["grpCarbonChange3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonChange2"];
            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];
            // Initialize all columns
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            // Land-type columns are gray and disabled, so they are shown but cannot be edited
            // here. Merging is turned off for the two plain land-type columns, so repeated values
            // show on each row.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.Disabled;
            // Area is read-only and right-aligned; its values feed both the carbon_change formula
            // and the sumArea summary.
            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["stocks_before_conv"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC3"];
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellAppearance.TextHAlign = HAlign.Right;
            // stocks_before_conv is tagged skip, unlike the two input columns below that are
            // tagged actvt_data_ass, and it is disabled with a floor of 0.
            e.Layout.Bands[0].Columns["stocks_before_conv"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["stocks_before_conv"].MinValue = 0;
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["carbon_fraction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF3"];
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellActivation = Activation.Disabled;
            // Carbon fraction is limited to the range 0 to 1 and disabled, so it is displayed but
            // not typed in here.
            e.Layout.Bands[0].Columns["carbon_fraction"].MinValue = 0;
            e.Layout.Bands[0].Columns["carbon_fraction"].MaxValue = 1;
            // Of the bound columns set up here, growth_rate and cs_removed are the only inputs
            // left enabled; both reject values below 0.
            e.Layout.Bands[0].Columns["growth_rate"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthRate3"];
            e.Layout.Bands[0].Columns["growth_rate"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["growth_rate"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["growth_rate"].MinValue = 0;
            e.Layout.Bands[0].Columns["cs_removed"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCsRemoved3"];
            e.Layout.Bands[0].Columns["cs_removed"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["cs_removed"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["cs_removed"].MinValue = 0;
            // carbon_change is not in the data source; it is added here as an unbound column.
            UltraGridColumn c = e.Layout.Bands[0].Columns.Add("carbon_change");
            c.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonChange3"];
            c.CellAppearance.TextHAlign = HAlign.Right;
            // The value is computed per row. For example, growth_rate 10, stocks_before_conv 2,
            // area 3, carbon_fraction 0.5 and cs_removed 1 give 10 + (0 - 2) * 3 * 0.5 - 1 = 6.
            c.Formula = "[growth_rate] + ((0 - [stocks_before_conv]) * [area]) * [carbon_fraction] - [cs_removed]";
            // Action-button columns are created under grpDoc3 by UltraUtilities, and the bound
            // documentation column is hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            // Set up summations for area and carbon change columns
            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum, e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn);
            // Sums of area and carbon_change appear in the band's summary footer. The footer
            // caption is looked up from the grid control and set again on each language change.
            e.Layout.Bands[0].Summaries.Add("sumCarbonChange", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["carbon_change"], SummaryPosition.UseSummaryPositionColumn);
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
            // Apply grid styling
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);
            // Add extra space to header caption
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 80);
            // Extra label heights, 80 for the first nested land-use level and 60 for the second,
            // leave room for the wrapped captions enabled above.
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 60);
            // custom sorting
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
            // Rows start sorted ascending by the final custom land type, compared with
            // CustomLandType4UltraGridCellComparer rather than plain text order.
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = SortIndicator.Ascending;
        }

        /// <summary>
        /// Runs for each row when it is created, and again on every Refresh with FireInitializeRow
        /// from changeDynamicTexts. It assumes a DataRowView list, because ListObject is cast to
        /// DataRowView; any other list type throws InvalidCastException.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            DataRowView drv = ((DataRowView)(e.Row.ListObject));
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, "", "");
        }
        #endregion C o n t r o l E v e n t H a n d l e r s

        #region Helper Methods

        private string getText(int id)
        {
            // Both overloads cast Data4UC to IData4UC. A null Data4UC throws
            // NullReferenceException, and an object lacking that interface throws
            // InvalidCastException.
            return ((IData4UC)this.Data4UC).getText(id);
        }

        private string getText(System.Windows.Forms.Control ctrl)
        {
            return ((IData4UC)this.Data4UC).getText(ctrl);
        }

        /// <summary>
        /// Only the save-row button follows the flag; the grid and the other buttons are left as
        /// they are.
        /// </summary>
        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }


        //region for language -------------------------------------
        #region Language
        /// <summary>
        /// Change language of static texts
        /// </summary>
        private void changeStaticTexts()
        {
            //sheet
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);
            // Each legend gets a colon and a space appended to its translated text.
            this.lblLegendSector.Text = string.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", getText(this.lblLegendSheet));
            //raw data
            this.gbxData.Text = getText(this.gbxData);
            this.btnUncertainties.Text = getText(this.btnUncertainties);
            this.btnRowSave.Text = getText(this.btnRowSave);
            //land type manager
            this.btnLandTypeManager.Text = this.getText(671); //"open Land Type Manager";
            //reset grid
            this.btnResetData.Text = this.getText(678);
            //open ts data entry
            this.btnTSEntry.Text = this.getText(1242);
        }

        /// <summary>
        /// Change language of dynamic texts
        /// </summary>
        private void changeDynamicTexts()
        {
            // Each step is guarded because a language change can arrive before the grid is bound
            // and its band and groups exist.
            if (this.Grid != null)
            {
                //dynamic texts of grid
                if (this.Grid.DisplayLayout != null
                    && this.Grid.DisplayLayout.Bands != null
                    && this.Grid.DisplayLayout.Bands.Count > 0
                    && this.Grid.DisplayLayout.Bands[0].Groups != null
                    && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }
                // Refresh the rows to update the status of input values
                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                    // Refiring InitializeRow reruns SetNKAndErrorToRow on every row, so row status
                    // text also switches language.
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
                // Explicitly set caption of summary footer through code.
                if (this.Grid.DisplayLayout != null
                    && this.Grid.DisplayLayout.Bands != null
                    && this.Grid.DisplayLayout.Bands.Count > 0)
                {
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
                }
            }
        }

        /// <summary>
        /// Changes texts in grid header
        /// </summary>
        /// <param name="gc">Group collection representing all groups of a band</param>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Relabels only the groups whose captions come from getText, using the same keys as
            // grid_InitializeLayout.
            gc["grp1"].Header.Caption = this.LandUseCategory;
            gc["grpB"].Header.Caption = this.Equation + " 2.16";
            gc["grpC"].Header.Caption = this.Equation + " 2.15,2.16";
            gc["grpArea1"].Header.Caption = this.Area;
            gc["grpSBC1"].Header.Caption = this.StocksBeforeConv;
            gc["grpCF1"].Header.Caption = this.CarbonFraction;
            gc["grpGrowthRate1"].Header.Caption = this.GrowthRate;
            gc["grpCsRemoved1"].Header.Caption = this.CarbonStockRemoved;
            gc["grpCarbonChange1"].Header.Caption = this.CarbonChange;
            gc["grpInitLandUse2"].Header.Caption = this.InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = this.FinalLandUse;
            gc["grpSBC2"].Header.Caption = this.Table58;
            gc["grpGrowthRate2"].Header.Caption = this.NationalEstimates;
            gc["grpCsRemoved2"].Header.Caption = this.NationalEstimates;
        }
        #endregion
       
        /// <summary>
        /// Load translates only the static texts. Grid texts are set when the layout is built, and
        /// both are redone on LanguageChanged.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            //change language
            this.changeStaticTexts();
        }

        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenLandTypeManager();
        }

        private void btnResetData_Click(object sender, EventArgs e)
        {
            // Only worksheets implementing IDataResetable can be reset; for any other worksheet
            // the click does nothing.
            var iWs = this.Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable;
            if (iWs == null)
            {
                return;
            }


            // ask user for security reason
            var dr = MessageBox.Show(
                this.getText(677),
                this.getText(122), //Title "Warning"
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

            if (dr != DialogResult.Yes)
            {
                return;
            }

            // Resets this worksheet's data for the current inventory, then refills the grid so it
            // shows the reset values.
            iWs.ResetData(ShrItems.CurrentInventory);
            this.Data4UC.FillData(this);
        }
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog receives this control and the shared current worksheet.
            FormTimeseriesDataEntry tSeries = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            tSeries.ShowDialog(this);
            // After the modal dialog closes, the full activation sequence runs again so data
            // entered there is reloaded into the grid.
            this.OnUCActivate();
        }
        #endregion


        #region IGasControl Members

        /// <summary>
        /// Raised from OnUCActivate so listeners can load missing land types for the selected gas.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        public Gas SelectedGas
        {
            get
            {
                // Always the gas returned by MngGas.GetItem(1); this page offers no gas choice.
                return MngGas.GetItem(1);
            }
        }

        private void raiseSelectedGasChanged(Gas gas)
        {
            // Raising is skipped when nothing is subscribed.
            if (this.SelectedGasChanged != null)
            {
                this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
            }
        }
        #endregion
    }
}
