/*
 * A worksheet user control that shows land-use conversion rows in one grid and adds a computed
 * carbon-change column to each row. The constructor subscribes to colour-scheme and language
 * events, and OnUCDeactivate is the only place that removes those subscriptions. On activation the
 * control loads land-type conversion data if it is missing, announces its fixed gas, and asks
 * Data4UC to fill the grid. Binding then triggers grid_InitializeLayout, which builds a
 * four-branch, three-level header tree and puts every bound column under a third-level group. All
 * visible text passes through Data4UC, so Data4UC must be set before load, activation or any
 * language change.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinTabControl;
using MimeVex.Common.Comparers;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
    public partial class ucTP3B5_2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region === Constructors =====================================================================================

        /// <summary>
        /// InitializeComponent has to run before anything else here, because the label-backed
        /// properties and the Grid property read the designer controls it creates.
        /// </summary>
        public ucTP3B5_2(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            ShrItems = SharedItems.Instance;

            Initialization = false;

            EventDistributor = eventDistributor;
            // The distributor holds references to these handlers until OnUCDeactivate removes
            // them, and no other code shown adds them again.
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Static captions come first, then grid captions and rows. Both steps read text through
        /// Data4UC.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // The grid gets the scheme from the event arguments here. The first styling, in
            // grid_InitializeLayout, passes null instead.
            if (this.Grid != null)
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
        }

        #endregion === Constructors ==================================================================================

        #region === Implementation of IWorksheetUC ===================================================================

        /// <summary>
        /// Supplier of both the worksheet data and the localized strings. It stays null until a
        /// caller assigns it, and every getText call dereferences it.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Backing field for Initialization. OnUCActivate sets it to true while the grid is being
        /// filled and sets it back to false afterwards.
        /// </summary>
        private bool initialization;

        private SharedItems ShrItems { get; set; }
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// The order matters. Conversion data is filled lazily, and only when the shared category
        /// reports it empty. Gas listeners are notified before FillData binds rows, so they see gas
        /// 1 before the data loads.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            raiseSelectedGasChanged(SelectedGas);

            this.Data4UC.FillData(this);
            Initialization = false;
        }

        /// <summary>
        /// Somebody switches another sheet or workbook.
        /// </summary>
        public void OnUCDeactivate()
        {
            // After this the control no longer reacts to language or colour changes, because the
            // constructor is the only place these handlers are attached.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// Exposes the designer grid. FillData and the text-refresh code work on the grid through
        /// this property.
        /// </summary>
        public UltraGrid Grid 
        {
            get { return this.grid3B5_2; } 
        }

        public Button BtnRowSave 
        {
            get { return this.btnRowSave;}
        }

        /// <summary>
        /// The control has no delete button, so callers get null. The grid layout also turns row
        /// deletion off.
        /// </summary>
        public Button BtnDelRows 
        {
            get { return null; }
        }

        public Button BtnUncertainties 
        {
            get { return this.btnUncertainties;}
        }

        public IData4WorksheetUC Data4UC 
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        /// <summary>
        /// Read-only and taken from the designer label text. Category and SubCategory can be set,
        /// and they trim their value, so a null value would throw there.
        /// </summary>
        public string Sector 
        {
            get { return this.lblSector.Text; }
        }

        public string Category 
        {
            get { return this.lblCategory.Text; }
            set { this.lblCategory.Text = value.Trim(); }
        }

        public string Sheet 
        {
            get { return this.lblSheet.Text; }
        }

        public string SubCategory 
        {
            get{ return this.lblSubCategory.Text;}
            set{ this.lblSubCategory.Text = value.Trim();}
        }

        /// <summary>
        /// Each localized property below calls getText on every read, so it always shows the
        /// current language. None of them caches a string.
        /// </summary>
        private string Remark
        {
            get { return getText(144); }
        }

        private string NK
        {
            get { return getText(202); }
        }

        private string MissingValue
        {
            get { return getText(166); }
        }

        private string NotEstimated
        {
            get { return getText(214); }
        }

        private string Uncertainties
        {
            get { return getText(174); }
        }

        private string IncludedElsewhere
        {
            get { return getText(237); }
        }

        private string Confidential
        {
            get { return getText(238); }
        }

        private string NotOccuring
        {
            get { return getText(239); }
        }

        private string Equation
        {
            get { return getText(652); }
        }

        private string LandUseCategory
        {
            get { return getText(653); }
        }

        /// <summary>
        /// The localized word goes on the first line and the unit on the second. For a resource
        /// text "X" the caption becomes "X", a newline, then "(ha)". The header wrapping set in the
        /// layout shows both lines.
        /// </summary>
        private string Area
        {
            get { return string.Format("{1}{0}(ha)", Environment.NewLine, getText(774)); }
        }

        /// <summary>
        /// The same two-line pattern follows: resource text, a newline, then a second resource
        /// text.
        /// </summary>
        private string StocksBeforeConv
        {
            get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(757), getText(703)); }
        }

        private string CarbonFraction
        {
            get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(660), getText(661)); }
        }

        private string GrowthRate
        {
            get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(758), getText(663)); }
        }

        private string CarbonStockRemoved
        {
            get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(759), getText(663)); }
        }

        private string CarbonChange
        {
            get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(742), getText(663)); }
        }

        private string InitLandUse
        {
            get { return getText(664); }
        }

        private string FinalLandUse
        {
            get { return getText(665); }
        }

        private string SubcategoriesForReportingYear
        {
            get { return getText(666); }
        }

        /// <summary>
        /// The localized word is followed by a fixed table number. For a resource text "T" the
        /// result is "T 5.8".
        /// </summary>
        private string Table58
        {
            get { return string.Format("{0} 5.8", getText(762)); }
        }

        private string Table59
        {
            get { return string.Format("{0} 5.9", getText(762)); }
        }

        private string NationalEstimates
        {
            get { return getText(1684); }
        }
        #endregion Implementation of IWorksheetUC

        #region === Ultra grid Events ================================================================================

        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
            var ch = Grid.ActiveCell;
        }

        /// <summary>
        /// Column headers are hidden and GroupLayout is used, so the nested group headers form the
        /// whole multi-row header. Group keys such as "grp1" and "grpSBC2" are looked up again in
        /// setGridHeaderTexts and below, so a renamed key must be changed in every place.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Errors reported by the bound rows are shown on single cells only. New rows can be
            // added, but rows cannot be deleted.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            // The right-aligned, light-green look applies to the two footer sums added further
            // down.
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // These are the four top-level branches: land use, the area/stock/fraction inputs, the
            // change terms, and a documentation branch with an empty caption.
            var gpLandUseCategory = e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory);
            var gpCalculations = e.Layout.Bands[0].Groups.Add("grpB", Equation + " 2.16");
            var gpCarbonChange = e.Layout.Bands[0].Groups.Add("grpC", Equation + " 2.15,2.16");
            var gpDoc = e.Layout.Bands[0].Groups.Add("grpDoc", "");
            //first level
            var gpInitLandUse1 = e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            gpInitLandUse1.RowLayoutGroupInfo.ParentGroup = gpLandUseCategory;
            var gpFinalLandUse1 = e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            gpFinalLandUse1.RowLayoutGroupInfo.ParentGroup = gpLandUseCategory;
            var gpArea1 = e.Layout.Bands[0].Groups.Add("grpArea1", Area);
            gpArea1.RowLayoutGroupInfo.ParentGroup = gpCalculations;
            var gpSBC1 = e.Layout.Bands[0].Groups.Add("grpSBC1", StocksBeforeConv);
            gpSBC1.RowLayoutGroupInfo.ParentGroup = gpCalculations;
            var gpCarbonFraction1 = e.Layout.Bands[0].Groups.Add("grpCF1", CarbonFraction);
            gpCarbonFraction1.RowLayoutGroupInfo.ParentGroup = gpCalculations;
            var gpGrowthRate1 = e.Layout.Bands[0].Groups.Add("grpGrowthRate1", GrowthRate);
            gpGrowthRate1.RowLayoutGroupInfo.ParentGroup = gpCarbonChange;
            var gpCsRemoved1 = e.Layout.Bands[0].Groups.Add("grpCsRemoved1", CarbonStockRemoved);
            gpCsRemoved1.RowLayoutGroupInfo.ParentGroup = gpCarbonChange;
            var gpCarbonChange1 = e.Layout.Bands[0].Groups.Add("grpCarbonChange1", CarbonChange);
            gpCarbonChange1.RowLayoutGroupInfo.ParentGroup = gpCarbonChange;
            var gpDoc1 = e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            gpDoc1.RowLayoutGroupInfo.ParentGroup = gpDoc;

            //second level
            var gpInitLandUse2 = e.Layout.Bands[0].Groups.Add("grpInitLandUse2", InitLandUse);
            gpInitLandUse2.RowLayoutGroupInfo.ParentGroup = gpInitLandUse1;
            var gpFinalLandUse2 = e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
            gpFinalLandUse2.RowLayoutGroupInfo.ParentGroup = gpFinalLandUse1;
            var gpArea2 = e.Layout.Bands[0].Groups.Add("grpArea2", "");
            gpArea2.RowLayoutGroupInfo.ParentGroup = gpArea1;
            var gpSBC2 = e.Layout.Bands[0].Groups.Add("grpSBC2", Table58);
            gpSBC2.RowLayoutGroupInfo.ParentGroup = gpSBC1;
            // This caption is a fixed text, so setGridHeaderTexts leaves it unchanged on a
            // language switch.
            var gpCarbonFraction2 = e.Layout.Bands[0].Groups.Add("grpCF2", "0.5");
            gpCarbonFraction2.RowLayoutGroupInfo.ParentGroup = gpCarbonFraction1;
            var gpGrowthRate2 = e.Layout.Bands[0].Groups.Add("grpGrowthRate2", NationalEstimates);
            gpGrowthRate2.RowLayoutGroupInfo.ParentGroup = gpGrowthRate1;
            var gpCsRemoved2 = e.Layout.Bands[0].Groups.Add("grpCsRemoved2", NationalEstimates);
            gpCsRemoved2.RowLayoutGroupInfo.ParentGroup = gpCsRemoved1;
            // The caption shows in symbols the same arithmetic that the carbon_change column
            // formula carries out.
            var gpCarbonChange2 = e.Layout.Bands[0].Groups.Add("grpCarbonChange2", "∆Cb = ΔCg + ((0 - Bb) * ΔA) * CF - ΔCl");
            gpCarbonChange2.RowLayoutGroupInfo.ParentGroup = gpCarbonChange1;
            var gpDoc2 = e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            gpDoc2.RowLayoutGroupInfo.ParentGroup = gpDoc1;            
            //third level
            var gpInitLandUse3 = e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            gpInitLandUse3.RowLayoutGroupInfo.ParentGroup = gpInitLandUse2;
            var gpFinalLandUse3 = e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            gpFinalLandUse3.RowLayoutGroupInfo.ParentGroup = gpFinalLandUse2;
            var gpArea3 = e.Layout.Bands[0].Groups.Add("grpArea3", "ΔA");
            gpArea3.RowLayoutGroupInfo.ParentGroup = gpArea2;
            var gpSBC3 = e.Layout.Bands[0].Groups.Add("grpSBC3", "Bb");
            gpSBC3.RowLayoutGroupInfo.ParentGroup = gpSBC2;
            var gpCarbonFraction3 = e.Layout.Bands[0].Groups.Add("grpCF3", "CF");
            gpCarbonFraction3.RowLayoutGroupInfo.ParentGroup = gpCarbonFraction2;
            var gpGrowthRate3 = e.Layout.Bands[0].Groups.Add("grpGrowthRate3", "ΔCg");
            gpGrowthRate3.RowLayoutGroupInfo.ParentGroup = gpGrowthRate2;
            var gpCsRemoved3 = e.Layout.Bands[0].Groups.Add("grpCsRemoved3", "ΔCl");
            gpCsRemoved3.RowLayoutGroupInfo.ParentGroup = gpCsRemoved2;
            var gpCarbonChange3 = e.Layout.Bands[0].Groups.Add("grpCarbonChange3", "∆Cb");
            gpCarbonChange3.RowLayoutGroupInfo.ParentGroup = gpCarbonChange2;
            var gpDoc3 = e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            gpDoc3.RowLayoutGroupInfo.ParentGroup = gpDoc2;            

            e.Layout.Bands[0].Columns["record_id"].Hidden = true;           

            // The land-type columns are grey and disabled, so they cannot be edited. The two
            // non-custom ones are also kept from merging equal neighbouring cells.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = gpInitLandUse3;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = gpInitLandUse3;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.Disabled;

            e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = gpFinalLandUse3;
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = gpFinalLandUse3;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.Disabled;

            // Area can only be displayed here. It gets its value from the bound data and not from
            // user input.
            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = gpArea3;
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.Disabled;            
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

            // The column is disabled, grey, tagged skip and has no negative values allowed.
            e.Layout.Bands[0].Columns["stocks_before_conv"].RowLayoutColumnInfo.ParentGroup = gpSBC3;
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["stocks_before_conv"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["stocks_before_conv"].MinValue = 0;
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            // The column is disabled and limited to the range 0 to 1. Its header above shows 0.5.
            e.Layout.Bands[0].Columns["carbon_fraction"].RowLayoutColumnInfo.ParentGroup = gpCarbonFraction3;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["carbon_fraction"].MinValue = 0;
            e.Layout.Bands[0].Columns["carbon_fraction"].MaxValue = 1;

            // Growth rate and carbon stock removed are the only numeric inputs left enabled. Both
            // are tagged actvt_data_ass and have a lower limit of 0.
            e.Layout.Bands[0].Columns["growth_rate"].RowLayoutColumnInfo.ParentGroup = gpGrowthRate3;
            e.Layout.Bands[0].Columns["growth_rate"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["growth_rate"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["growth_rate"].MinValue = 0;

            e.Layout.Bands[0].Columns["cs_removed"].RowLayoutColumnInfo.ParentGroup = gpCsRemoved3;
            e.Layout.Bands[0].Columns["cs_removed"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["cs_removed"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["cs_removed"].MinValue = 0;

            // This is an unbound column added to the bound ones, with no stored value of its own.
            // As an example, growth_rate 2, stocks_before_conv 10, area 3, carbon_fraction 0.5 and
            // cs_removed 1 give 2 + ((0 − 10) × 3) × 0.5 − 1 = 2 − 15 − 1 = −14.
            var colCarbonChange = e.Layout.Bands[0].Columns.Add("carbon_change");
            colCarbonChange.RowLayoutColumnInfo.ParentGroup = gpCarbonChange3;
            colCarbonChange.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            colCarbonChange.Formula = "[growth_rate] + ((0 - [stocks_before_conv]) * [area]) * [carbon_fraction] - [cs_removed]";                       
           
            // The action buttons go into the innermost documentation group. The documentation
            // column is hidden after they are placed.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, gpDoc3);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Footer totals are kept for area and for the computed carbon change. Each one is
            // shown under its own column.
            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum, e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("sumCarbonChange", SummaryType.Sum, e.Layout.Bands[0].Columns["carbon_change"], SummaryPosition.UseSummaryPositionColumn);

            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // These fix the header label heights of the first two initial-land-use levels at 80
            // and 60 pixels. A width of 0 leaves the width to the layout.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);

            // Rows are sorted ascending by the final custom land type, using its own comparer
            // instead of the default cell comparison.
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = SortIndicator.Ascending;

        }

        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // The cast assumes the grid is bound to a DataView or DataTable. Any other list source
            // would throw InvalidCastException here.
            var rw = (DataRowView)e.Row.ListObject;
            // The helper gets the grid cells and the underlying DataRow together with two empty
            // strings.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, rw.Row, "", "");
        }

        #endregion Ultra grid Events

        /// <summary>
        /// Get the text to display from a language file.
        /// </summary>
        /// <param name="id">Id of the text to display</param>
        /// <returns>the text to display</returns>
        private string getText(int id)
        {
            // All string ids go through Data4UC, so it must be non-null. Id-based and
            // control-based lookups share this one path.
            return Data4UC.getText(id);
        }

        /// <summary>
        /// Get the text to display from a language file.
        /// </summary>
        /// <param name="ctrl">Control which has a text which is to translate</param>
        /// <returns>the text to display</returns>
        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Only the row-save button is switched, and the designer keeps that button hidden.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        #region === Text handling ====================================================================================

        /// <summary>
        /// This runs on Load and on every language change. Legend labels get ": " added, while
        /// group boxes and buttons take the text as it is. Three buttons use fixed string ids
        /// instead of control lookup.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);
            this.lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));
            this.gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnRowSave.Text = getText(btnRowSave);
            this.btnLandTypeManager.Text = getText(671);
            this.btnResetData.Text = getText(678);
            this.btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// Each level is checked because a language change can arrive before the grid has any
        /// layout, bands, groups or rows.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null &&
                    Grid.DisplayLayout.Bands != null &&
                    Grid.DisplayLayout.Bands.Count > 0 &&
                    Grid.DisplayLayout.Bands[0].Groups != null &&
                    Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);

                // Cell values are reloaded from the data source, but only when rows exist.
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                    Grid.Rows.Refresh(RefreshRow.ReloadData);

                // Refreshes the footer caption that InitializeLayout first set, so the sum row
                // follows the language change too.
                if (Grid.DisplayLayout != null &&
                    Grid.DisplayLayout.Bands != null && 
                    Grid.DisplayLayout.Bands.Count > 0)
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            }

        }

        /// <summary>
        /// Refreshes the group headers of the ultra-grid with the (new) language specific captions from
        /// the resource file.
        /// </summary>
        /// <param name="gc">The ultra-grid group collection object.</param>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Only captions that come from text resources are renewed. Symbol captions, fixed
            // numbers and empty captions stay as InitializeLayout set them. Every key must match a
            // group created there.
            gc["grp1"].Header.Caption = LandUseCategory;
            gc["grpB"].Header.Caption = Equation + " 2.16";
            gc["grpC"].Header.Caption = Equation + " 2.15,2.16";
            gc["grpArea1"].Header.Caption = Area;
            gc["grpSBC1"].Header.Caption = StocksBeforeConv;
            gc["grpCF1"].Header.Caption = CarbonFraction;
            gc["grpGrowthRate1"].Header.Caption = GrowthRate;
            gc["grpCsRemoved1"].Header.Caption = CarbonStockRemoved;
            gc["grpCarbonChange1"].Header.Caption = CarbonChange;
            gc["grpInitLandUse2"].Header.Caption = InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = FinalLandUse;
            gc["grpSBC2"].Header.Caption = Table58;
            gc["grpGrowthRate2"].Header.Caption = NationalEstimates;
            gc["grpCsRemoved2"].Header.Caption = NationalEstimates;
        }

        #endregion Text handling

        private void uc_Load(object sender, EventArgs e)
        {
            // Only static texts are set at load time. The grid captions are produced later, when
            // binding triggers grid_InitializeLayout.
            changeStaticTexts();
        }

        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            // Opens the land type manager through the main form, which this control reaches
            // through Program.MainForm.
            Program.MainForm.OpenLandTypeManager();
        }

        private void btnResetData_Click(object sender, EventArgs e)
        {
            // The designer keeps this button hidden. The method does nothing if the current
            // worksheet cannot be reset, or if the user answers anything other than Yes.
            IDataResetable idr = this.Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable;
            if (idr == null)
                return;

            if (DialogResult.Yes != MessageBox.Show(getText(677), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                return;

            // The reset applies to the current inventory, and the grid is filled again afterwards
            // so it shows the reset values.
            idr.ResetData(ShrItems.CurrentInventory);
            this.Data4UC.FillData(this);
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog is modal and gets this control plus the current worksheet. After it
            // closes, OnUCActivate reloads the grid and raises the gas event again.
            var frmTime = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frmTime.ShowDialog(this);
            this.OnUCActivate();
        }

        #region === Implementation of IGasControl ====================================================================

        public event EventHandler<GasArgs> SelectedGasChanged;

        public Gas SelectedGas
        {
            // Every read returns the gas with id 1 from the gas manager. This control offers no
            // gas choice.
            get { return Managers.MngGas.GetItem((short)1); }
        }

        private void raiseSelectedGasChanged(Gas gas)
        {
            // The event is raised only when it has subscribers. Its arguments carry the gas passed
            // in, which in OnUCActivate is SelectedGas.
            if (SelectedGasChanged != null)
                SelectedGasChanged(this, new GasArgs {SelectedGas = gas});
        }

        #endregion Implementation of IGasControl
    }
}
