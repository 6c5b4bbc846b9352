/*
 * Shows a tier 1 trend key category analysis as a grid bound to the table held by the injected
 * data object, for a base year and a year t that the user picks from two combo boxes. On load the
 * combos are filled from the data object's available years, and LoadData, called on first
 * activation or by the refresh button, passes both selected inventories and the shared country to
 * FillData. The grid's InitializeLayout handler builds the column groups, footer sums and
 * translated headers, and InitializeRow bolds rows until the cumulative trend share passes 0.95.
 * The isKC field carries that bold state from one row event to the next, and LoadData resets it.
 * Texts come from the translator and are refreshed on language events, which stay subscribed from
 * construction until OnUCDeactivate.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using MimeVex.Common.Events;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;

namespace PRILANIX.Forms.ReferenceApproach
{
    /// <summary>
    /// Tier 1 trend Key Category Analysis.
    /// </summary>
    public partial class ucKCA1Trend : UserControl, IUCKeyCategoryAnalysis
    {
        /// <summary>
        /// Process-wide shared settings, which supply the country for FillData and the start year
        /// and current inventory used to preselect the combos.
        /// </summary>
        private SharedItems ShrItems { get; set; }

        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Bold state applied to the next initialized row; it starts True and turns False once a
        /// row's cumulative share exceeds 0.95, so later rows are drawn normal.
        /// </summary>
        private DefaultableBoolean isKC = DefaultableBoolean.True;

        /// <summary>
        /// The data object must already expose DataTable here, because the grid is bound to it
        /// before any load. The event distributor must not be null, since both subscriptions
        /// dereference it.
        /// </summary>
        public ucKCA1Trend(IDataKeyCategoryAnalysis data,
                           MimeVex.Common.Events.IEventDistributor eventDistributor,
                           Spirit.TranslationManager.ITranslator translator)
        {
            InitializeComponent();
            this.ShrItems = SharedItems.Instance;

            this.Translator = translator;
            this.Data = data;

            // The grid gets its own calculation manager before the data source is assigned.
            this.Grid.CalcManager = new Infragistics.Win.UltraWinCalcManager.UltraCalcManager();
            this.Grid.DataSource = this.Data.DataTable;

            // Reacting on color scheme change event.
            this.EventDistributor = eventDistributor;
            // These subscriptions last until OnUCDeactivate removes them; the control keeps
            // receiving both events while it is not active.
            this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);

            // Reacting on language change event.
            this.EventDistributor.LanguageChanged += new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);
        }

        /// <summary>
        /// UserControl load.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            // Changing texts of static controls by language.
            this.changeStaticTexts();

            // Loading/changing combo box options.
            this.InitializeYearCombos();
        }

        /// <summary>
        /// Metod for UC update by selected language event.
        /// </summary>
        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            // Static labels and grid headers are translated separately, because the headers exist
            // only once the grid has columns.
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }

        /// <summary>
        /// Metod for UC update by selected color event.
        /// </summary>
        /// <param name="e">AppPreferencesChangedEventArgs</param>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // A null style argument is also accepted by the same helper; InitializeLayout passes
            // null for the initial style.
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
        }

        #region IUCKeyCategoryAnalysis members

        /// <summary>
        /// UC caption.
        /// </summary>
        public string Caption
        {
            get
            {
                // Joins two translated texts around a literal " 1: ", giving "<text 1609> 1: <text
                // 1613>".
                return String.Format("{0} 1: {1}", this.getText(1609), this.getText(1613));
            }
        }

        /// <summary>
        /// UC data source.
        /// </summary>
        public IDataKeyCategoryAnalysis Data { get; private set; }

        /// <summary>
        /// UC main grid.
        /// </summary>
        public UltraGrid Grid
        {
            get
            {
                return this.gridKCA1Trend;
            }
        }

        /// <summary>
        /// Translator
        /// </summary>
        public Spirit.TranslationManager.ITranslator Translator { get; private set; }

        /// <summary>
        /// UC data loaded status.
        /// </summary>
        public bool DataLoaded { get; private set; }

        /// <summary>
        /// Actions on UC activation.
        /// </summary>
        public void OnUCActivate()
        {
            // filling data on first user control activation
            if (!DataLoaded)
            {
                // If either combo has no selection, LoadData returns early and DataLoaded stays
                // false, so the next activation tries again.
                this.LoadData();
                // Re-raises InitializeRow for rows that already exist, so the key category bolding
                // is applied to every bound row.
                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
            }
        }

        /// <summary>
        /// Actions on UC deactivation.
        /// </summary>
        public void OnUCDeactivate()
        {
            // Unsubscribing from events.
            this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            // A new delegate instance still removes the earlier subscription, because delegates
            // compare equal by target and method. After this call, language and color changes no
            // longer update the control.
            this.EventDistributor.LanguageChanged -= new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);
        }

        /// <summary>
        /// Metod for UC data update from database.
        /// </summary>
        public void LoadData()
        {
            // Cleared first so that a call that returns early leaves the control marked as not
            // loaded.
            this.DataLoaded = false;
            Cursor.Current = Cursors.WaitCursor;
            if (this.comBaseYear.SelectedItem == null || this.comYearT.SelectedItem == null)
            {
                return;
            }
            // Resets the bold state so that the first rows of the new fill are again marked as key
            // categories.
            this.isKC = DefaultableBoolean.True;
            // BeginUpdate and EndUpdate stop the grid from repainting while FillData replaces the
            // rows.
            this.Grid.BeginUpdate();
            this.Data.FillData((Inventory)this.comBaseYear.SelectedItem, (Inventory)this.comYearT.SelectedItem, ShrItems.Country);
            this.Grid.EndUpdate();
            Cursor.Current = Cursors.Default;
            // Set only after FillData has returned, so OnUCActivate does not load again on later
            // activations.
            this.DataLoaded = true;

            // Setting grid header texts according selected language
            this.changeDynamicTexts();
        }

        #endregion IUCKeyCategoryAnalysis members

        #region Get translated text

        /// <summary>
        /// Get legend text for column: IPPC Code.
        /// </summary>
        private string LegendIpccCategoryCode
        {
            get
            {
                // IPCC Code
                return String.Format("IPCC {0}", this.getText(1214));
            }
        }

        /// <summary>
        /// Get legend text for column: IPCC Catrgory.
        /// </summary>
        private string LegendIpccCategory
        {
            get
            {
                // IPCC Category
                return String.Format("IPCC {0}", this.getText(168));
            }
        }

        /// <summary>
        /// Get legend text for column: GHG.
        /// </summary>
        private string LegendGreenhouseGas
        {
            get
            {
                // GHG
                return this.getText(1611);
            }
        }

        /// <summary>
        /// Get legend text for column: Year's estimate.
        /// </summary>
        private string LegendYearEstimate
        {
            get
            {
                // Year's estimate
                return this.getText(1614);
            }
        }

        /// <summary>
        /// Get legend text for column: Trend assessment.
        /// </summary>
        private string LegendTrendAssessment
        {
            get
            {
                // Trend assessment
                return this.getText(1613);
            }
        }

        /// <summary>
        /// Get legend text for column: % Contribution to trend.
        /// </summary>
        private string LegendContributionToTrend
        {
            get
            {
                // % Contribution to trend
                return String.Format("% {0}", this.getText(1616));
            }
        }

        /// <summary>
        /// Get legend text for column: Cumulative % (G).
        /// </summary>
        private string LegendCumulative
        {
            get
            {
                // Cumulative % (G)
                return String.Format("{0} G", this.getText(1612));
            }
        }

        /// <summary>
        /// Get text by text id.
        /// </summary>
        /// <param name="id">Text id.</param>
        /// <returns>Text.</returns>
        private string getText(int id)
        {
            return this.Translator.getTextByID(id);
        }

        /// <summary>
        /// Get text by control name.
        /// </summary>
        /// <param name="ctrl">Control.</param>
        /// <returns>Text.</returns>
        private string getText(Control ctrl)
        {
            // Looks up text by the control's full path as built by UltraUtilities.getFullPath
            // rather than by a numeric text id.
            return this.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
        }

        /// <summary>
        /// Metod for changing texts of static controls by selected language.
        /// </summary>
        private void changeStaticTexts()
        {
            this.lblBaseYear.Text = this.getText(1718);
            // Appends a literal " T" to the translated word, so the label reads "<text 259> T".
            this.lblYearT.Text = this.getText(259) + " T";

            this.btnRefreshData.Text = this.getText(1717);
        }

        /// <summary>
        /// Set texts of grid header by selected language.
        /// </summary>
        private void changeDynamicTexts()
        {
            // Before any data is bound, band 0 may have no columns. The checks let this run on a
            // language change without touching missing columns, while the footer caption needs
            // only a band.
            if (this.Grid != null)
            {
                // Set grid column header texts
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null
                    && this.Grid.DisplayLayout.Bands.Count > 0
                    && this.Grid.DisplayLayout.Bands[0].Columns != null
                    && this.Grid.DisplayLayout.Bands[0].Columns.Count > 0)
                {
                    this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Columns);
                }

                // Set grid summary caption
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null
                    && this.Grid.DisplayLayout.Bands.Count > 0)
                {
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(453);
                }
            }

        }

        /// <summary>
        /// Set grid header texts.
        /// </summary>
        private void setGridHeaderTexts(ColumnsCollection cc)
        {
            string strBaseYear, strYear_t;
            // Reads the years from the data object's inventories, not from the combos, so the
            // headers match the data last loaded even if the combos were changed since. Both
            // inventories must be set before this runs, including when it is called from
            // InitializeLayout.
            short baseYear = this.Data.BaseInventory.Year;
            strBaseYear = baseYear.ToString();
            strYear_t = this.Data.Inventory.Year.ToString();

            // Each key must name a column of the bound table; the same keys are used in
            // grid_InitializeLayout.
            cc["ipcc_code"].Header.Caption = this.LegendIpccCategoryCode; // IPCC Code
            cc["ipcc_name"].Header.Caption = this.LegendIpccCategory; // IPCC Category
            cc["gas"].Header.Caption = this.LegendGreenhouseGas; // GHG
            // Produces three header lines: for base year 1990 the caption is "1990 <year estimate
            // text>", then "Ex0", then "(Gg CO2 Eq)". This matches ColHeaderLines = 3.
            cc["emission_0"].Header.Caption = String.Format("{1} {2}{0}Ex0{0}(Gg CO2 Eq)", Environment.NewLine, strBaseYear, this.LegendYearEstimate); // Year's estimate
            cc["emission_t"].Header.Caption = String.Format("{1} {2}{0}Ext{0}(Gg CO2 Eq)", Environment.NewLine, strYear_t, this.LegendYearEstimate); // Year's estimate 
            // Two lines: the translated trend assessment text, then "(Txt)".
            cc["txt"].Header.Caption = String.Format("{1}{0}(Txt)", Environment.NewLine, this.LegendTrendAssessment); // Trend assessment
            cc["trend_contrib"].Header.Caption = this.LegendContributionToTrend; // % Contribution to trend
            cc["trend_contrib_cum"].Header.Caption = this.LegendCumulative; // Cumulative % (G)
        }

        #endregion Get translated text

        #region Grid events

        /// <summary>
        /// Initialize grid layout.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Setting up main grid.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.None;      // data validation error highlighting
            // Adding rows is allowed, but every column below is disabled for editing and row
            // deletion is off.
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;                         // adding new row
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;                // deleting row(s)
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            // Three header lines fit the tallest captions built in setGridHeaderTexts.
            e.Layout.Bands[0].ColHeaderLines = 3;

            // Groups
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            // Eight groups, A to H, each hold exactly one column below, so each column carries a
            // letter heading above its translated caption.
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups.Add("grpG", "G");
            e.Layout.Bands[0].Groups.Add("grpH", "H");

            // Grouping columns.
            e.Layout.Bands[0].Columns["ipcc_code"].Group = e.Layout.Bands[0].Groups["grpA"];
            // The first three columns are shaded grey and disabled as descriptive columns; the
            // numeric columns from emission_0 onward are right-aligned instead.
            e.Layout.Bands[0].Columns["ipcc_code"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["ipcc_code"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["ipcc_code"].MergedCellStyle = MergedCellStyle.Never;

            e.Layout.Bands[0].Columns["ipcc_name"].Group = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Columns["ipcc_name"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["ipcc_name"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["ipcc_name"].MinWidth = 200;
            e.Layout.Bands[0].Columns["ipcc_name"].MergedCellStyle = MergedCellStyle.Never;

            e.Layout.Bands[0].Columns["gas"].Group = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Columns["gas"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["gas"].CellActivation = Activation.Disabled;

            e.Layout.Bands[0].Columns["emission_0"].Group = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Columns["emission_0"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["emission_0"].CellActivation = Activation.Disabled;

            e.Layout.Bands[0].Columns["emission_t"].Group = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Columns["emission_t"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["emission_t"].CellActivation = Activation.Disabled;

            e.Layout.Bands[0].Columns["txt"].Group = e.Layout.Bands[0].Groups["grpF"];
            e.Layout.Bands[0].Columns["txt"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["txt"].CellActivation = Activation.Disabled;

            e.Layout.Bands[0].Columns["trend_contrib"].Group = e.Layout.Bands[0].Groups["grpG"];
            e.Layout.Bands[0].Columns["trend_contrib"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["trend_contrib"].CellActivation = Activation.Disabled;

            e.Layout.Bands[0].Columns["trend_contrib_cum"].Group = e.Layout.Bands[0].Groups["grpH"];
            e.Layout.Bands[0].Columns["trend_contrib_cum"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["trend_contrib_cum"].CellActivation = Activation.Disabled;

            // Summaries
            e.Layout.Bands[0].Summaries.Add("sum_emission_0",
                                        SummaryType.Sum,
                                        e.Layout.Bands[0].Columns["emission_0"],
                                        SummaryPosition.UseSummaryPositionColumn);
            // Four sums are shown in a footer fixed at the bottom: both emission columns, txt and
            // trend_contrib. The cumulative column gets no sum.
            e.Layout.Bands[0].Summaries["sum_emission_0"].SummaryDisplayArea = SummaryDisplayAreas.BottomFixed;

            e.Layout.Bands[0].Summaries.Add("sum_emission_t",
                                        SummaryType.Sum,
                                        e.Layout.Bands[0].Columns["emission_t"],
                                        SummaryPosition.UseSummaryPositionColumn);
            // Unlike the other sums, this one is also shown in group-by row footers and is hidden
            // from data row footers.
            e.Layout.Bands[0].Summaries["sum_emission_t"].SummaryDisplayArea = SummaryDisplayAreas.BottomFixed | SummaryDisplayAreas.GroupByRowsFooter | SummaryDisplayAreas.HideDataRowFooters;

            e.Layout.Bands[0].Summaries.Add("sum_txt",
                                        SummaryType.Sum,
                                        e.Layout.Bands[0].Columns["txt"],
                                        SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_txt"].SummaryDisplayArea = SummaryDisplayAreas.BottomFixed;

            e.Layout.Bands[0].Summaries.Add("sum_trend_contrib",
                                        SummaryType.Sum,
                                        e.Layout.Bands[0].Columns["trend_contrib"],
                                        SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_trend_contrib"].SummaryDisplayArea = SummaryDisplayAreas.BottomFixed;

            // Setting grid header texts according selected language.
            this.setGridHeaderTexts(e.Layout.Bands[0].Columns);

            // Data grid color style.
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);
        }

        /// <summary>
        /// Initializes each row.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {

            // A row that is re-initialized keeps the font set on its first pass, and isKC is left
            // unchanged by it.
            if (e.ReInitialize) return;

            // modifying grid cell style according KC decision
            foreach (UltraGridCell cell in e.Row.Cells)
            {
                // The font is set before the threshold check, so the row that first crosses 0.95
                // is still bold. With cumulative values 0.50, 0.90, 0.96 and 0.99 in event order,
                // the first three rows are bold and the fourth is not.
                cell.Appearance.FontData.Bold = this.isKC;
            }
            // The cumulative value is a fraction, not a percent. Rows whose value is not a double,
            // such as an empty new row, are not checked against the threshold.
            if (e.Row.Cells["trend_contrib_cum"].Value is double
                && (double)e.Row.Cells["trend_contrib_cum"].Value > 0.95)
            {
                // Once False, isKC stays False for every later row until LoadData sets it back to
                // True.
                this.isKC = DefaultableBoolean.False;
            }
        }

        #endregion Grid events

        #region Other methods and events

        private void InitializeYearCombos()
        {
            // Both combos get the same list in the same order, so one index means the same
            // inventory in each, which the two change handlers rely on.
            this.comBaseYear.Items.Clear();
            this.comYearT.Items.Clear();

            List<Inventory> years = this.Data.GetAvailableYears();

            foreach (Inventory item in years)
            {
                this.comBaseYear.Items.Add(item);
                this.comYearT.Items.Add(item);
            }

            // With no available years, both combos stay empty and LoadData returns without filling
            // the grid.
            if (this.comBaseYear.Items.Count > 0)
            {
                foreach (Inventory item in this.comBaseYear.Items)
                {
                    // Selecting a base year while year t is still empty makes
                    // comBaseYear_SelectedIndexChanged return at once.
                    if (item.Year == this.ShrItems.YearStart)
                    {
                        this.comBaseYear.SelectedItem = item;
                        break;
                    }
                }

                // No inventory matched the shared start year, so the first entry becomes the base.
                if (this.comBaseYear.SelectedItem == null)
                {
                    this.comBaseYear.SelectedIndex = 0;
                }

                // Year t is the shared current inventory when its year is not before the base
                // year, otherwise the last entry. Setting it raises comYearT_SelectedIndexChanged,
                // which may still move the base year.
                if (this.ShrItems.CurrentInventory.Year >= ((Inventory)this.comBaseYear.SelectedItem).Year)
                {
                    this.comYearT.SelectedItem = this.ShrItems.CurrentInventory;
                }
                else
                {
                    this.comYearT.SelectedIndex = this.comYearT.Items.Count - 1;
                }
            }
        }

        private void comBaseYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returns while either combo is empty, as during InitializeYearCombos. Changing a year
            // only adjusts the other combo; new data is loaded only by the refresh button.
            if (this.comBaseYear.SelectedItem == null ||
                this.comYearT.SelectedItem == null) return;

            // Base year
            Inventory baseInv = (Inventory)this.comBaseYear.SelectedItem;

            // Year t
            Inventory yearInv = (Inventory)this.comYearT.SelectedItem;

            // Keeps year t after the base year by setting t to the next index, which is a later
            // year only if the list is in ascending order. With years 1990, 1995 and 2000 and t at
            // 1995, picking base 2000 (the last index) sets t to 2000. The t handler then moves
            // the base to 1995, ending with base 1995 and t 2000.
            if (yearInv.Year <= baseInv.Year)
            {
                // Setting base year inventory to year t inventory.
                if (this.comBaseYear.SelectedIndex < this.comBaseYear.Items.Count - 1)
                {
                    this.comYearT.SelectedIndex = this.comBaseYear.SelectedIndex + 1;
                }
                else
                {
                    // The base is on the last entry, so year t can only match it; the t handler
                    // then moves the base back one entry.
                    this.comYearT.SelectedIndex = this.comBaseYear.SelectedIndex;
                }
            }
        }
        /// <summary>
        /// Combo box selected index has changed.
        /// </summary>
        private void comYearT_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.comBaseYear.SelectedItem == null ||
                this.comYearT.SelectedItem == null) return;

            // Base year
            Inventory baseInv = (Inventory)this.comBaseYear.SelectedItem;

            // Year t
            Inventory yearInv = (Inventory)this.comYearT.SelectedItem;

            // Mirrors the base handler. With years 1990, 1995 and 2000 and base 1995, picking t
            // 1990 (index 0) sets the base to 1990. The base handler then moves t to 1995, ending
            // with base 1990 and t 1995.
            if (yearInv.Year <= baseInv.Year)
            {
                // Setting year t inventory lower than base year inventory.             
                if (this.comYearT.SelectedIndex > 0)
                {
                    // The base moves one entry before year t, and setting it raises
                    // comBaseYear_SelectedIndexChanged again.
                    this.comBaseYear.SelectedIndex = this.comYearT.SelectedIndex - 1;
                }
                else
                {
                    this.comBaseYear.SelectedIndex = this.comYearT.SelectedIndex;
                }
            }
        }

        private void btnRefreshData_Click(object sender, EventArgs e)
        {
            // Reloads for the current combo selection even when data is already loaded, which is
            // the only way a changed year pair reaches the grid.
            this.LoadData();
        }

        #endregion Other methods and events

    }
}
