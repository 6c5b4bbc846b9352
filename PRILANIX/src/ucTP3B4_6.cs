/*
 * Binds one emissions worksheet to an UltraGrid, lays the grid out and keeps its texts in the
 * current language. The constructor subscribes to language and color-scheme events from the event
 * distributor, and OnUCDeactivate removes those subscriptions. OnUCActivate loads land-type
 * conversion data if it is missing, announces the selected gas and asks Data4UC to fill the grid.
 * grid_InitializeLayout then builds three levels of header groups, places the bound columns under
 * them and adds a computed emissions column with sums. Every caption goes through Data4UC, so
 * Data4UC must be assigned before the control loads, is activated or lays out its grid.
 */
#region Using Directives

using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

#endregion

namespace PRILANIX
{
    #region UserControl ucTP3B4_6
    /// <summary>
    /// This ucTP3B4_6 class is the GUI class for the Wetlands-worksheet CO2: Emissions from land converted to flooded land
    /// </summary>
    public partial class ucTP3B4_6 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region fields

        /// <summary>
        /// Data4UC provides connection to database
        /// </summary>
        private IData4WorksheetUC data4UC;

        /// <summary>
        /// Instance of class containing the shared items - properties mostly.
        /// </summary>
        private SharedItems ShrItems { get; set; }

        /// <summary>
        /// Distributor of application-wide events
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Initialization status
        /// </summary>
        private bool initialization;

        #endregion

        #region properties

        /// <summary>
        /// Gets/sets value of initialization. Helps to avoid infinite loop for GUI actions.
        /// </summary>
        public bool Initialization
        {
            // The flag is set to true only while OnUCActivate runs, so code that reads it can tell
            // a data load apart from a user edit.
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// Gets the UltraGrid component of the UC
        /// </summary>
        public UltraGrid Grid
        {
            get { return grid3B4_6; }
        }

        /// <summary>
        /// Gets the SaveRow button component of the UC
        /// </summary>
        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        /// <summary>
        /// Gets the DeleteRows button component of the UC
        /// </summary>
        public Button BtnDelRows
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the Uncertainties button component of the UC
        /// </summary>
        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        /// <summary>
        /// Gets/sets data access object Data4UC providing connection to database
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        /// <summary>
        /// Gets the value from the lblSector label
        /// </summary>
        public string Sector
        {
            get { return lblSector.Text; }
        }

        /// <summary>
        /// Gets/Sets the value for the lblCategory label
        /// </summary>
        public string Category
        {
            get { return lblCategory.Text; }
            // Trims before display; a null value throws NullReferenceException, because Trim is
            // called on it.
            set { lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Gets the value of the lblSheet label
        /// </summary>
        public string Sheet
        {
            get { return lblSheet.Text; }
        }

        /// <summary>
        /// Gets/Sets the value for the lblSubCategory label
        /// </summary>
        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            // Same trimming and null behavior as Category.
            set { lblSubCategory.Text = value.Trim(); }
        }

        private string Remark
        {
            // This and the caption properties below read their text from Data4UC on every access,
            // so each one returns the current language without any caching.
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

        private string Area
        {
            // Produces the looked-up text, a line break, then "(ha)", which gives a two-line group
            // header.
            get { return string.Format("{1}{0}(ha)", Environment.NewLine, getText(813)); }
        }

        private string StocksAfterConv
        {
            // Joins two looked-up texts with a line break, so the header wraps onto two lines; the
            // three properties that follow build their captions the same way.
            get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(770), getText(703)); }
        }

        private string StocksBeforeConv
        {
            get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(757), getText(703)); }
        }

        private string CarbonFraction
        {
            get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(660), getText(661)); }
        }

        private string Emissions
        {
            get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(814), getText(663)); }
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

        private string Zero
        {
            get { return getText(716); }
        }

        private string ZeroPointFiveOrTable43
        {
            // Produces "0.5", then one looked-up text, then another, then "4.3", separated by
            // single spaces.
            get { return string.Format("0.5 {0} {1} 4.3", getText(771), getText(762)); }
        }

        private string Table47
        {
            get { return string.Format("{0} 4.7", getText(762)); }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Constructor of the user control ucTP3B4_6
        /// </summary>
        public ucTP3B4_6(IEventDistributor eventDistributor)
        {
            // InitializeComponent must run first, because the event handlers subscribed below
            // touch the designer-created controls.
            InitializeComponent();
            ShrItems = SharedItems.Instance;
            Initialization = false;
            EventDistributor = eventDistributor;
            // These subscriptions last until OnUCDeactivate removes them; the constructor is the
            // only place that adds them.
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        #endregion

        #region event handlers

        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Static texts cover the labels and buttons; dynamic texts cover grid captions that
            // exist only after the layout has been built.
            changeStaticTexts();
            changeDynamicTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // The grid is styled again with the new preferences passed in the event args, whereas
            // layout initialization styles it with null args.
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
        }

        /// <summary>
        /// This method is called when the UserControl is activated.
        /// </summary>
        /// 
        public void OnUCActivate()
        {
            // Stays true until the data fill finishes; if FillData throws, the flag is left at
            // true.
            Initialization = true;

            // The shared land-type conversion data is filled only when it is reported empty, so
            // repeated activations do not reload it.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            // Subscribers learn the gas before the data is filled, so anything that depends on the
            // gas is ready before FillData runs.
            raiseSelectedGasChanged(SelectedGas);

            Data4UC.FillData(this);

            Initialization = false;

        }

        public void OnUCDeactivate()
        {
            // Undoes the constructor's subscriptions; nothing in this class subscribes again, so
            // language and color changes stop reaching this control after this call.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }


        /// <summary>
        /// This method is called after a cell of the UltraGrid component has left edit mode.
        /// </summary>
        /// <param name="sender">Control that raised the event</param>
        /// <param name="e">Event arguments passed by the raising control</param>
        private void grid_AfterExitEditMode(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// This method is called after the UltraGrid component has initialized its layout.
        /// Mostly used to add additional style, format and functionality.
        /// </summary>
        /// <param name="sender">Control that raised the event</param>
        /// <param name="e">Event arguments passed by the raising control</param>
        private void grid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Applies editing and display rules to the whole layout: error info on cells and rows,
            // a fixed add-row at the top, no deletion, and wrapped header text.
            e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.CellsAndRows;
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // GroupLayout with column headers hidden lets the nested groups below serve as the
            // header rows.
            e.Layout.Bands[0].RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Three top-level groups are created: land-use category, the equation and a
            // documentation group. Each gets a three-level chain of child groups, and the leaf
            // groups hold the columns. The group keys must match those used in setGridHeaderTexts,
            // or a caption refresh will look up a missing group.
            e.Layout.Bands[0].Groups.Add("grp1", this.LandUseCategory);
            e.Layout.Bands[0].Groups.Add("grpB", this.Equation + " 7.10");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Level one under the land-use group has empty captions; only the second level carries
            // the initial and final land-use texts.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            // The equation group holds one chain for each term of the formula: area, stocks after
            // conversion, stocks before conversion, carbon fraction and emissions.
            e.Layout.Bands[0].Groups.Add("grpArea1", this.Area);
            e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpSAC1", this.StocksAfterConv);
            e.Layout.Bands[0].Groups["grpSAC1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpSBC1", this.StocksBeforeConv);
            e.Layout.Bands[0].Groups["grpSBC1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpCF1", this.CarbonFraction);
            e.Layout.Bands[0].Groups["grpCF1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpEmissions1", this.Emissions);
            e.Layout.Bands[0].Groups["grpEmissions1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", this.InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", this.FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];

            // Level two holds the source of each value (zero, a table reference, 0.5 or a table);
            // the area chain has no caption at this level.
            e.Layout.Bands[0].Groups.Add("grpArea2", "");
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];
            e.Layout.Bands[0].Groups.Add("grpSAC2", this.Zero);
            e.Layout.Bands[0].Groups["grpSAC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSAC1"];
            e.Layout.Bands[0].Groups.Add("grpSBC2", this.Table47);
            e.Layout.Bands[0].Groups["grpSBC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC1"];
            e.Layout.Bands[0].Groups.Add("grpCF2", this.ZeroPointFiveOrTable43);
            e.Layout.Bands[0].Groups["grpCF2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF1"];
            // This formula caption is a fixed string, so setGridHeaderTexts leaves it out and a
            // language change does not touch it.
            e.Layout.Bands[0].Groups.Add("grpEmissions2", @"ΔC = ΔA * (Ba - Bb) * CF");
            e.Layout.Bands[0].Groups["grpEmissions2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions1"];

            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];

            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];

            // Level three carries the fixed symbols used in the formula, one for each column
            // placed beneath it.
            e.Layout.Bands[0].Groups.Add("grpArea3", "ΔA");
            e.Layout.Bands[0].Groups["grpArea3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea2"];
            e.Layout.Bands[0].Groups.Add("grpSAC3", "Ba");
            e.Layout.Bands[0].Groups["grpSAC3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSAC2"];
            e.Layout.Bands[0].Groups.Add("grpSBC3", "Bb");
            e.Layout.Bands[0].Groups["grpSBC3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC2"];
            e.Layout.Bands[0].Groups.Add("grpCF3", "CF");
            e.Layout.Bands[0].Groups["grpCF3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF2"];
            e.Layout.Bands[0].Groups.Add("grpEmissions3", "ΔC");
            e.Layout.Bands[0].Groups["grpEmissions3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions2"];

            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];


            // Hides the key column and both columns whose names end in "nk"; they stay in the data
            // row without being displayed.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;

            // Both the initial land-type column and its custom counterpart sit under the same leaf
            // group, shown grey and read-only.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;

            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.NoEdit;

            // For the final land use only the custom column is displayed; the plain final
            // land-type column is hidden.
            e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;

            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.NoEdit;

            // Area is shown read-only here, so it cannot be changed in this grid.
            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Center;

            // The stock columns and carbon fraction are read-only here too; MinValue and MaxValue
            // still record their bounds: stocks at least 0, carbon fraction between 0 and 1.
            e.Layout.Bands[0].Columns["stocks_after_conv"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSAC3"];
            e.Layout.Bands[0].Columns["stocks_after_conv"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["stocks_after_conv"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["stocks_after_conv"].MinValue = 0;
            e.Layout.Bands[0].Columns["stocks_after_conv"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["stocks_after_conv"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            e.Layout.Bands[0].Columns["stocks_before_conv"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC3"];
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["stocks_before_conv"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["stocks_before_conv"].MinValue = 0;
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            e.Layout.Bands[0].Columns["carbon_fraction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF3"];
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["carbon_fraction"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["carbon_fraction"].MinValue = 0;
            e.Layout.Bands[0].Columns["carbon_fraction"].MaxValue = 1;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            // The emissions column is unbound and calculated by the grid from the formula below,
            // so it has no field in the data row.
            UltraGridColumn ugc = e.Layout.Bands[0].Columns.Add("emissions");
            ugc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions3"];
            ugc.CellAppearance.TextHAlign = HAlign.Center;
            // Worked example: area 100, stocks after 0, stocks before 50 and fraction 0.5 give 100
            // * (0 - 50) * 0.5 = -2500; a loss of stock yields a negative value.
            ugc.Formula = "[area] * ([stocks_after_conv] - [stocks_before_conv]) * [carbon_fraction]";
            ugc.Tag = UltraUtilities.ColumnTag.total_gg;

            // The documentation column is hidden only after the action buttons have been placed in
            // the leaf documentation group.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            //------- Add summary ---------------
            e.Layout.Bands[0].Summaries.Add("sumArea", Infragistics.Win.UltraWinGrid.SummaryType.Sum
                                   , e.Layout.Bands[0].Columns["area"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            // The footer sums the area and the calculated emissions; each sum is shown under its
            // own column.
            e.Layout.Bands[0].Summaries.Add("sumEmissions", Infragistics.Win.UltraWinGrid.SummaryType.Sum
                                               , e.Layout.Bands[0].Columns["emissions"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);

            // The footer caption is looked up by control, and changeDynamicTexts reapplies it on a
            // language change.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(Grid);

            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // Fixes the label heights of the first two levels of the initial land-use chain, which
            // sets the height of the whole header stack.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);
        }

        /// <summary>
        /// This method sets the "No Key" and tooltip error text for each cell in the row
        /// where no option from the value list is chosen.
        /// </summary>
        /// <param name="sender">Identifies the object that fired the event</param>
        /// <param name="e">Holds additional information like the row</param>
        private void grid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            // The cast assumes the grid is bound through a DataView; any other list object makes
            // the cast throw InvalidCastException.
            DataRowView drv = (DataRowView)e.Row.ListObject;
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, "", "");
        }

        private string getText(int id)
        {
            // The cast to IData4UC throws InvalidCastException if the assigned object does not
            // implement that interface; it throws NullReferenceException if Data4UC has not been
            // assigned.
            return ((IData4UC)Data4UC).getText(id);
        }

        private string getText(Control ctrl)
        {
            // Control-based lookup, used for controls whose text is keyed by the control itself
            // rather than by a number.
            return ((IData4UC)Data4UC).getText(ctrl);
        }

        public void SetControls(bool enabled)
        {
            // Only the row-save button follows this flag; the other buttons are not affected.
            btnRowSave.Enabled = enabled;
        }

        #endregion

        #region private methods
        private void changeStaticTexts()
        {

            // Group boxes and buttons take the looked-up text as it is, while the legend labels
            // get ": " appended.
            gbxWorksheet.Text = this.getText(gbxWorksheet);
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));
            gbxData.Text = this.getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnRowSave.Text = getText(btnRowSave);

            // These three buttons are looked up by number rather than by control.
            btnLandTypeManager.Text = getText(671);
            btnResetData.Text = getText(678);
            btnTSEntry.Text = getText(1242);
        }

        private void changeDynamicTexts()
        {
            // Before the first layout has been built, bands or groups can be missing or empty, so
            // each step checks first and skips what does not exist yet.
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null
                    && Grid.DisplayLayout.Bands != null
                    && Grid.DisplayLayout.Bands.Count > 0
                    && Grid.DisplayLayout.Bands[0].Groups != null
                    && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                if (Grid.Rows != null
                    && Grid.Rows.Count > 0)
                {
                    // Redraws the existing rows so that the displayed text picks up the new
                    // language without reloading the data.
                    Grid.Rows.Refresh(RefreshRow.RefreshDisplay);
                }

                if (Grid.DisplayLayout != null
                    && Grid.DisplayLayout.Bands != null
                    && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(Grid);
                }
            }
        }

        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Refreshes only the captions that come from language lookups; the fixed symbols, the
            // formula text and the empty captions set in grid_InitializeLayout are left as they
            // are.
            gc["grp1"].Header.Caption = this.LandUseCategory;
            gc["grpB"].Header.Caption = this.Equation + " 7.10";
            gc["grpArea1"].Header.Caption = this.Area;
            gc["grpSAC1"].Header.Caption = this.StocksAfterConv;
            gc["grpSBC1"].Header.Caption = this.StocksBeforeConv;
            gc["grpCF1"].Header.Caption = this.CarbonFraction;
            gc["grpEmissions1"].Header.Caption = this.Emissions;

            gc["grpInitLandUse2"].Header.Caption = this.InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = this.FinalLandUse;

            gc["grpSAC2"].Header.Caption = this.Zero;
            gc["grpSBC2"].Header.Caption = this.Table47;
            gc["grpCF2"].Header.Caption = this.ZeroPointFiveOrTable43;
        }

        /// <summary>
        /// This method is called by the "Load" event of the UserControl.
        /// </summary>
        /// 
        private void uc_Load(object sender, EventArgs e)
        {
            // Only static texts are set at load; grid captions come from grid_InitializeLayout
            // when the data is bound.
            changeStaticTexts();
        }

        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            // The land-type manager is opened through the application's main form.
            Program.MainForm.OpenLandTypeManager();
        }

        private void btnResetData_Click(object sender, EventArgs e)
        {
            // Reset is offered only for worksheets that implement IDataResetable; for any other
            // worksheet the click does nothing.
            IDataResetable worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable;
            if (worksheet == null) { return; }
            DialogResult confirm = MessageBox.Show(getText(677), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // Any answer other than Yes leaves the data untouched.
            if (confirm != DialogResult.Yes) { return; }
            worksheet.ResetData(ShrItems.CurrentInventory);
            // The grid is refilled after the reset, so it shows the data as it now stands for the
            // current inventory.
            Data4UC.FillData(this);
        }

        #endregion

        #region IGasControl

        public event EventHandler<GasArgs> SelectedGasChanged;

        public Gas SelectedGas
        {
            // Every read asks the gas manager again for its item 1, so this control itself keeps
            // no selected gas.
            get { return Data4UC.MngGas.GetItem(1); }
        }

        private void raiseSelectedGasChanged(Gas gas)
        {
            // The null check covers the case where nothing has subscribed.
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
            }
        }

        #endregion

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog is given this control and the current worksheet.
            FormTimeseriesDataEntry tsDataEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            tsDataEntry.ShowDialog(this);
            // Once the modal dialog closes, activation runs again, which re-raises the gas event
            // and refills the grid with any data entered in the dialog.
            OnUCActivate();
        }

    }
    #endregion
}
