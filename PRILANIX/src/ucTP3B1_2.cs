/*
 * A worksheet user control that shows wood-removal rows in an Infragistics grid and works out each
 * row's annual carbon loss with a grid formula. The constructor subscribes to colour-scheme and
 * language events on the distributor, and OnUCDeactivate removes those subscriptions. OnUCActivate
 * loads data by way of Data4UC, with the Initialization flag raised while the fill runs. Binding
 * the data triggers grid_InitializeLayout, which builds a three-level header tree, sets up the
 * columns and adds the loss formula and its sums. Every text comes from Data4UC by numeric id, so
 * Data4UC must be assigned before the control loads or is activated.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

using MimeVex.Common.Comparers;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using static PRILANIX.Managers;

namespace PRILANIX
{
    public partial class ucTP3B1_2 : System.Windows.Forms.UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Data provider set from outside through Data4UC; it supplies localized texts (after a
        /// cast to IData4UC), fills the grid and returns the worksheet object used for resets.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// True only while OnUCActivate is filling data; the constructor starts it at false.
        /// </summary>
        private bool initialization;

        /// <summary>
        /// The event subscriptions are made only here, so once OnUCDeactivate removes them, this
        /// instance stops getting colour and language changes even if it is activated again.
        /// </summary>
        public ucTP3B1_2(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            // Must run first so the grid, labels and buttons exist before any handler or property
            // touches them.
            InitializeComponent();

            // Shared application state; this control reads the current IPCC category, worksheet
            // and inventory from it.
            ShrItems = SharedItems.Instance;
            this.Initialization = false;
            EventDistributor = eventDistributor;

            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        private SharedItems ShrItems { get; set; }
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Static texts are refreshed before dynamic ones; both read the current language through
        /// getText.
        /// </summary>
        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Passes the event arguments on so the grid picks up the new scheme. The constructor calls
        /// InitializeComponent, so Grid is set at this point.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
        }

        #region UserControl Members

        /// <summary>
        /// Steps run in this order: raise the flag, load land-type conversion data if it is empty,
        /// announce the fixed gas, fill the grid, lower the flag. There is no try/finally, so if
        /// FillData throws, Initialization stays true.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            // Lazy load: conversion data is filled only the first time it is found empty, not on
            // every activation.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }
            // SelectedGas always returns gas item 1, so subscribers get the same gas every time.
            raiseSelectedGasChanged(this.SelectedGas);
            this.Data4UC.FillData(this);
            Initialization = false;
        }

        public void OnUCDeactivate()
        {
            this.EventDistributor.ColorSchemeChanged -= this.OnColorSchemeChanged;
            this.EventDistributor.LanguageChanged -= this.OnLanguageChanged;
        }

        public bool Initialization { get { return initialization; } set { initialization = value; } }
        public Infragistics.Win.UltraWinGrid.UltraGrid Grid { get { return this.grid3B1a_2; } }
        public System.Windows.Forms.Button BtnRowSave { get { return this.btnRowSave; } }
        /// <summary>
        /// This worksheet has no delete-rows button, so callers get null and must handle it.
        /// </summary>
        public System.Windows.Forms.Button BtnDelRows { get { return null; } }
        public System.Windows.Forms.Button BtnUncertainties { get { return this.btnUncertainties; } }
        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        public string Sector { get { return lblSector.Text; } }
        /// <summary>
        /// The setter trims the value, so " Forest Land " is shown as "Forest Land"; a null value
        /// throws.
        /// </summary>
        public string Category { get { return lblCategory.Text; } set { lblCategory.Text = value.Trim(); } }
        public string Sheet { get { return lblSheet.Text; } }
        public string SubCategory { get { return lblSubCategory.Text; } set { lblSubCategory.Text = value.Trim(); } }

        /// <summary>
        /// Each caption property looks up its text by id on every read, so after a language change
        /// it returns the new text without caching.
        /// </summary>
        private string Remark { get { return this.getText(144); } }
        private string NK { get { return this.getText(202); } }
        private string MissingValue { get { return this.getText(166); } }
        private string NotEstimated { get { return this.getText(214); } }
        private string Uncertainties { get { return this.getText(174); } }
        private string IncludedElsewhere { get { return this.getText(237); } }
        private string Confidential { get { return this.getText(238); } }
        private string NotOccuring { get { return this.getText(239); } }
        private string Equation { get { return this.getText(652); } }
        private string LandUseCategory { get { return this.getText(653); } }
        /// <summary>
        /// Argument {1} comes before {0}, so the result is the text for 672, then a line break,
        /// then "(m3/yr)".
        /// </summary>
        private string AnnualWoodRemoval { get { return string.Format("{1}{0}(m3/yr)", Environment.NewLine, this.getText(672)); } }
        /// <summary>
        /// Two texts joined by a line break so the wrapped group header shows them on two lines;
        /// the properties below follow the same pattern.
        /// </summary>
        private string BCEF { get { return string.Format("{1}{0}{2}", Environment.NewLine, this.getText(673), this.getText(674)); } }
        private string RatioBG2AG { get { return string.Format("{1}{0}{2}", Environment.NewLine, this.getText(657), this.getText(658)); } }
        private string CarbonFraction { get { return string.Format("{1}{0}{2}", Environment.NewLine, this.getText(660), this.getText(661)); } }
        private string CarbonLoss { get { return string.Format("{1}{0}{2}", Environment.NewLine, this.getText(675), this.getText(663)); } }
        private string InitLandUse { get { return this.getText(664); } }
        private string FinalLandUse { get { return this.getText(665); } }
        private string SubcategoriesForReportingYear { get { return this.getText(666); } }
        private string NationalStatistics { get { return this.getText(667); } }
        /// <summary>
        /// Appends the literal " 4.5" to text 762; only the word is localized.
        /// </summary>
        private string Table5 { get { return string.Format("{0} 4.5", this.getText(762)); } }
        private string ZeroOrTable4 { get { return this.getText(669); } }
        private string ZeroPointFiveOrTable3 { get { return this.getText(670); } }

        //--- Form events for UltraGrid -----------------------
        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
            UltraGridCell cell = this.Grid.ActiveCell;
        }

        /// <summary>
        /// Column headers are hidden and replaced by a tree of groups. Level 1 holds grp1, grpB and
        /// grpDoc; level 2 holds the long captions; level 3 holds short symbols. Each data column
        /// is then placed under a level-3 group.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;

            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // GroupLayout is needed for the ParentGroup links below to take effect. Plain column
            // headers are turned off because the group headers carry every caption.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // creating different groups
            e.Layout.Bands[0].Groups.Add("grp1", this.LandUseCategory);
            // The equation number is a literal suffix; setGridHeaderTexts sets the same string so
            // both stay the same.
            e.Layout.Bands[0].Groups.Add("grpB", this.Equation + " 2.12");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Land-use groups with empty captions give the land-type columns the same three-level
            // depth as the formula columns, so all header rows line up.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpWoodRemoval1", this.AnnualWoodRemoval);
            e.Layout.Bands[0].Groups["grpWoodRemoval1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpBCEF1", this.BCEF);
            e.Layout.Bands[0].Groups["grpBCEF1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpRatioBG2AG1", this.RatioBG2AG);
            e.Layout.Bands[0].Groups["grpRatioBG2AG1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpCarbonFraction1", this.CarbonFraction);
            e.Layout.Bands[0].Groups["grpCarbonFraction1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpCarbonLoss1", this.CarbonLoss);
            e.Layout.Bands[0].Groups["grpCarbonLoss1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];


            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", this.InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", this.FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpWoodRemoval2", this.NationalStatistics);
            e.Layout.Bands[0].Groups["grpWoodRemoval2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpWoodRemoval1"];
            e.Layout.Bands[0].Groups.Add("grpBCEF2", this.Table5);
            e.Layout.Bands[0].Groups["grpBCEF2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpBCEF1"];
            e.Layout.Bands[0].Groups.Add("grpRatioBG2AG2", this.ZeroOrTable4);
            e.Layout.Bands[0].Groups["grpRatioBG2AG2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRatioBG2AG1"];
            e.Layout.Bands[0].Groups.Add("grpCarbonFraction2", this.ZeroPointFiveOrTable3);
            e.Layout.Bands[0].Groups["grpCarbonFraction2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonFraction1"];
            // The formula caption and the level-3 symbols are literals and are not localized;
            // setGridHeaderTexts leaves them unchanged.
            e.Layout.Bands[0].Groups.Add("grpCarbonLoss2", "Lwr = H * BCEFr * (1+R) * CF");
            e.Layout.Bands[0].Groups["grpCarbonLoss2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonLoss1"];

            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];


            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];

            e.Layout.Bands[0].Groups.Add("grpWoodRemoval3", "H");
            e.Layout.Bands[0].Groups["grpWoodRemoval3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpWoodRemoval2"];
            e.Layout.Bands[0].Groups.Add("grpBCEF3", "BCEFr");
            e.Layout.Bands[0].Groups["grpBCEF3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpBCEF2"];
            e.Layout.Bands[0].Groups.Add("grpRatioBG2AG3", "R");
            e.Layout.Bands[0].Groups["grpRatioBG2AG3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRatioBG2AG2"];
            e.Layout.Bands[0].Groups.Add("grpCarbonFraction3", "CF");
            e.Layout.Bands[0].Groups["grpCarbonFraction3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonFraction2"];
            e.Layout.Bands[0].Groups.Add("grpCarbonLoss3", "Lwr");
            e.Layout.Bands[0].Groups["grpCarbonLoss3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonLoss2"];

            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];


            // Setting up the columns
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // Land-type columns are filled by the data source and are shown grey and read-only.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.NoEdit;

            // When the initial and final land type ids match, the final land-type column is
            // hidden. CustomLandTypeFinal stays visible in both cases.
            if (ShrItems.IpccCategory.LandTypeIdInitial == ShrItems.IpccCategory.LandTypeIdFinal)
            {
                e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;
            }
            else
            {
                e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.NoEdit;
                e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Never;
            }

            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.NoEdit;

            // Annual wood removal is the only editable factor in the loss formula. It is tagged as
            // activity data and rejects negative values.
            e.Layout.Bands[0].Columns["annual_wood_removal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpWoodRemoval3"];
            e.Layout.Bands[0].Columns["annual_wood_removal"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["annual_wood_removal"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["annual_wood_removal"].MinValue = 0;

            // BCEF, ratio and carbon fraction are grey, read-only and tagged skip; each has a
            // minimum of 0.
            e.Layout.Bands[0].Columns["bcef"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpBCEF3"];
            e.Layout.Bands[0].Columns["bcef"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["bcef"].MinWidth = 150;
            e.Layout.Bands[0].Columns["bcef"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["bcef"].MinValue = 0;
            e.Layout.Bands[0].Columns["bcef"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["bcef"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            e.Layout.Bands[0].Columns["ratio"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRatioBG2AG3"];
            e.Layout.Bands[0].Columns["ratio"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ratio"].MinWidth = 150;
            e.Layout.Bands[0].Columns["ratio"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["ratio"].MinValue = 0;
            e.Layout.Bands[0].Columns["ratio"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["ratio"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            e.Layout.Bands[0].Columns["carbon_fraction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonFraction3"];
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["carbon_fraction"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["carbon_fraction"].MinValue = 0;
            // Carbon fraction is the only factor with an upper bound, so it must lie between 0 and
            // 1.
            e.Layout.Bands[0].Columns["carbon_fraction"].MaxValue = 1;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            UltraGridColumn col;
            // Unbound column computed per row. For example, removal 100, BCEF 1.2, ratio 0.25 and
            // CF 0.5 give 100 × 1.2 × 1.25 × 0.5 = 75.
            col = e.Layout.Bands[0].Columns.Add("annual_loss");
            col.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonLoss3"];
            col.CellAppearance.TextHAlign = HAlign.Right;
            col.Formula = "[annual_wood_removal] * [bcef] * (1 + [ratio]) * [carbon_fraction]";

            // The documentation and action columns go under grpDoc3; the documentation column
            // itself is then hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            //Setting up the summaries for the columns
            e.Layout.Bands[0].Summaries.Add("sumWoodRemoval", SummaryType.Sum, e.Layout.Bands[0].Columns["annual_wood_removal"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("sumAnnualLoss", SummaryType.Sum, e.Layout.Bands[0].Columns["annual_loss"], SummaryPosition.UseSummaryPositionColumn);

            // Assigning the Caption text to the SummaryFooter
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);

            // Null event arguments apply the default style when the layout is built;
            // OnColorSchemeChanged later passes the real scheme.
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);

            //Size-adjustments
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 130);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);

            // Rows are sorted ascending by final custom land type using the project comparer
            // rather than plain text order.
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = SortIndicator.Ascending;
        }

        /// <summary>
        /// Runs for every row, including after Rows.Refresh in changeDynamicTexts. The cast needs
        /// the grid to be bound to a DataView, so each ListObject is a DataRowView.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            DataRowView drv = (DataRowView)e.Row.ListObject;
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, "", "");
        }


        /// <summary>
        /// Both overloads cast Data4UC to IData4UC. A provider that does not implement it throws an
        /// InvalidCastException, and a null provider throws on access.
        /// </summary>
        private string getText(int id)
        {
            return ((IData4UC)Data4UC).getText(id);
        }
        private string getText(System.Windows.Forms.Control ctrl)
        {
            return ((IData4UC)Data4UC).getText(ctrl);
        }
        #endregion

        /// <summary>
        /// Toggles only the row-save button, which the designer hides.
        /// </summary>
        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Legend labels get a trailing ": " added to the translated word. The three fixed buttons
        /// use numeric ids instead of control lookups.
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
            this.btnResetData.Text = this.getText(678);
            this.btnTSEntry.Text = this.getText(1242);
        }

        /// <summary>
        /// Each part checks that the grid has bands, groups or rows first, because a language
        /// change can come before any data was bound and before the layout exists.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                if (
                    this.Grid.DisplayLayout != null
                    && this.Grid.DisplayLayout.Bands != null
                    && this.Grid.DisplayLayout.Bands.Count > 0
                    && this.Grid.DisplayLayout.Bands[0].Groups != null
                    && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0
                    )
                {
                    setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }
                if (
                    this.Grid.Rows != null
                    && this.Grid.Rows.Count > 0
                    )
                {
                    // Fires InitializeRow again for each row so the per-row markings are reapplied
                    // with the new language.
                    this.Grid.Rows.Refresh(Infragistics.Win.UltraWinGrid.RefreshRow.FireInitializeRow);
                }

                if (
                    this.Grid.DisplayLayout != null
                    && this.Grid.DisplayLayout.Bands != null
                    && this.Grid.DisplayLayout.Bands.Count > 0
                    )
                {
                    // Assigning the Caption text to the SummaryFooter
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
                }
            }
        }

        /// <summary>
        /// Must stay in step with the captions in grid_InitializeLayout. Only the localized level-1
        /// and level-2 groups are updated here.
        /// </summary>
        private void setGridHeaderTexts(Infragistics.Win.UltraWinGrid.GroupsCollection gc)
        {
            gc["grp1"].Header.Caption = this.LandUseCategory;
            gc["grpB"].Header.Caption = this.Equation + " 2.12";
            gc["grpWoodRemoval1"].Header.Caption = this.AnnualWoodRemoval;
            gc["grpBCEF1"].Header.Caption = this.BCEF;
            gc["grpRatioBG2AG1"].Header.Caption = this.RatioBG2AG;
            gc["grpCarbonFraction1"].Header.Caption = this.CarbonFraction;
            gc["grpCarbonLoss1"].Header.Caption = this.CarbonLoss;
            gc["grpInitLandUse2"].Header.Caption = this.InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = this.FinalLandUse;
            gc["grpWoodRemoval2"].Header.Caption = this.NationalStatistics;
            gc["grpBCEF2"].Header.Caption = this.Table5;
            gc["grpRatioBG2AG2"].Header.Caption = this.ZeroOrTable4;
            gc["grpCarbonFraction2"].Header.Caption = this.ZeroPointFiveOrTable3;
        }

        /// <summary>
        /// Only static texts are set on load; grid captions are built when the layout is created.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        /// <summary>
        /// The land-type manager is opened on the main form, not by this control.
        /// </summary>
        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenLandTypeManager();
        }

        /// <summary>
        /// Worksheets that do not support resetting are skipped silently. Otherwise the user must
        /// confirm with Yes before data for the current inventory is reset and the grid is
        /// refilled.
        /// </summary>
        private void btnResetData_Click(object sender, EventArgs e)
        {
            IDataResetable reset_data = Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable;
            if (reset_data == null)
            {
                return;
            }
            DialogResult dialogResult = MessageBox.Show(getText(677), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dialogResult != DialogResult.Yes)
            {
                return;
            }

            reset_data.ResetData(ShrItems.CurrentInventory);
            Data4UC.FillData(this);
        }
        /// <summary>
        /// The dialog is modal, so activation runs again only after it closes and reloads any data
        /// it changed.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry form_TS = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            form_TS.ShowDialog(this);

            this.OnUCActivate();
        }
        #region IGasControl Members
        /// <summary>
        /// Raised from OnUCActivate with the fixed gas.
        /// </summary>
        public event System.EventHandler<GasArgs> SelectedGasChanged;
        public Gas SelectedGas
        {
            get { return MngGas.GetItem(1); }
        }

        /// <summary>
        /// Raised only when there are subscribers, so without them the activation step does
        /// nothing.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            if (this.SelectedGasChanged != null)
            {
                this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
            }
        }

        #endregion
        /// <summary>
        /// Disposes designer components when called from Dispose(); event subscriptions are not
        /// removed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
