/*
 * Drives one land-use worksheet grid: it builds a three-level header of caption groups over the
 * bound columns, recomputes each row's carbon change from its growth, stock, area, fraction and
 * removal cells, and writes per-group sums into rows whose vegetation cell reads "Subtotal". Data
 * arrives through Data4UC.FillData during OnUCActivate, which also prepares shared land-type
 * conversion data and announces the fixed gas first. Every caption and label text is looked up
 * through Data4UC.getText, so Data4UC must be assigned before the layout is built or the control
 * loads. Language changes re-resolve static and grid texts; colour scheme changes restyle the
 * grid, until OnUCDeactivate unsubscribes.
 */
using System;
using System.Windows.Forms;
using System.Data;

using Infragistics.Win.UltraWinGrid;

using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;


using static PRILANIX.Managers;
using Infragistics.Win;
using Infragistics.Win.UltraWinCalcManager;

namespace PRILANIX
{
    public partial class ucTP3B5_2_GL : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Fields and Properties

        /// <summary>
        /// Backing store for Data4UC; every getText call in this class goes through it, so it has
        /// to be set before any caption property is read.
        /// </summary>
        private IData4WorksheetUC data4UC;

        /// <summary>
        /// Set once in the constructor to the shared singleton; supplies the current worksheet,
        /// inventory and IPCC category data used by activation and reset.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        private IEventDistributor EventDistributor { get; set; }
        /// <summary>
        /// True only while OnUCActivate is filling the grid; it is set back to false once FillData
        /// returns.
        /// </summary>
        public bool Initialization { set; get; }

        public UltraGrid Grid { get { return grid3B5_2_GL; } }
        public Button BtnRowSave { get { return btnRowSave; } }
        /// <summary>
        /// This worksheet has no delete-rows button, so callers of the interface get null here and
        /// must handle it.
        /// </summary>
        public Button BtnDelRows { get { return null; } }
        public Button BtnUncertainties { get { return btnUncertainties; } }
        public IData4WorksheetUC Data4UC { get { return data4UC; } set { data4UC = value; } }

        public string Sector { get { return lblSector.Text; } }
        /// <summary>
        /// The setter trims the incoming text before showing it; the getter returns the label as
        /// displayed.
        /// </summary>
        public string Category { get { return lblCategory.Text; } set { lblCategory.Text = value.Trim(); } }
        public string Sheet { get { return lblSheet.Text; } }
        public string SubCategory { get { return lblSubCategory.Text; } set { lblSubCategory.Text = value.Trim(); } }

        /// <summary>
        /// Each caption property calls getText on every read, so re-reading them after a language
        /// change gives the new language's text.
        /// </summary>
        private string Remark { get { return getText(144); } }
        private string NK { get { return getText(202); } }
        private string MissingValue { get { return getText(166); } }
        private string NotEstimated { get { return getText(214); } }
        private string Uncertainties { get { return getText(174); } }
        private string IncludedElsewhere { get { return getText(237); } }

        private string Confidential { get { return getText(238); } }
        private string NotOccuring { get { return getText(239); } }

        private string Equation { get { return getText(652); } }
        private string LandUseCategory { get { return getText(653); } }
        /// <summary>
        /// Built as the text for id 774, a line break, then "(ha)", giving a two-line header whose
        /// unit sits on the second line.
        /// </summary>
        private string Area { get { return string.Format("{1}{0}(ha)", Environment.NewLine, getText(774)); } }
        /// <summary>
        /// These two-line captions put the first text id on the top line and the second below it,
        /// joined by Environment.NewLine.
        /// </summary>
        private string StocksBeforeConv { get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(757), getText(703)); } }
        private string CarbonFraction { get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(660), getText(661)); } }
        private string GrowthRate { get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(758), getText(663)); } }
        private string CarbonStockRemoved { get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(759), getText(663)); } }
        private string CarbonChange { get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(742), getText(663)); } }
        private string InitLandUse { get { return getText(664); } }
        private string FinalLandUse { get { return getText(665); } }
        private string SubcategoriesForReportingYear { get { return getText(666); } }
        /// <summary>
        /// The text for id 762 followed by a fixed table number; Table59 uses the same pattern.
        /// </summary>
        private string Table58 { get { return string.Format("{0} 5.8", getText(762)); } }
        private string Table59 { get { return string.Format("{0} 5.9", getText(762)); } }
        private string NationalEstimates { get { return getText(1684); } }
        private string VegetationType { get { return getText(636); } }
        #endregion

        /// <summary>
        /// Handlers are subscribed here, once per instance, and removed in OnUCDeactivate; nothing
        /// else in this class subscribes them again.
        /// </summary>
        public ucTP3B5_2_GL(IEventDistributor eventDistributor)
        {
            // Runs first so that the labels, buttons and grid exist before any handler can touch
            // them.
            this.InitializeComponent();
            this.ShrItems = SharedItems.Instance;

            this.Initialization = false;
            this.EventDistributor = eventDistributor;
            this.EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            this.EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        #region Event Handling
        /// <summary>
        /// Static control texts and grid headers, rows and footer are refreshed together so that
        /// the whole worksheet switches language at once.
        /// </summary>
        void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Passes the event args to the shared styling helper; grid_InitializeLayout calls the same
        /// helper with null.
        /// </summary>
        void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
        }
        #endregion

        /// <summary>
        /// Activation sequence: fill land-type conversion data if it is missing, announce the gas,
        /// then let Data4UC bind and fill the grid; btnTSEntry_Click reuses it to reload after the
        /// dialog.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;

            // Runs before FillData, so the land-type conversion data is present by the time the
            // rows are filled.
            if (this.ShrItems.IpccCategory.LandTypeConversionDataEmpty)
                this.ShrItems.IpccCategory.FillLandTypeConversionData();

            // Raised before the fill; subscribers learn the gas even though SelectedGas never
            // changes for this worksheet.
            raiseSelectedGasChanged(this.SelectedGas);

            this.Data4UC.FillData(this);

            Initialization = false;
        }

        /// <summary>
        /// Detaches both shared-event handlers; after this the control no longer follows language
        /// or colour scheme changes.
        /// </summary>
        public void OnUCDeactivate()
        {
            this.EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            this.EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        #region Methods for grid events

        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs when the grid binds data; it expects the band to contain the columns named below
        /// (record_id, LandTypeInit, area, carbon_change and so on) and fails on a missing one.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Rows cannot be added or deleted from the grid; the row set comes only from the data
            // source.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;

            e.Layout.Override.AllowDelete = DefaultableBoolean.False;

            e.Layout.Override.RowSizing = RowSizing.AutoFree;

            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;

            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // GroupLayout with column headers hidden means only group captions show; the
            // level-three groups carry the symbols that stand in for column headers.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            #region Setup Groups
            // First define ROW labels
            e.Layout.Bands[0].Groups.Add("grp1", this.LandUseCategory);
            // Top-level groups: land use, the equation 2.16 inputs, the equation 2.15/2.16
            // results, and an unlabelled documentation group.
            e.Layout.Bands[0].Groups.Add("grpB", this.Equation + " 2.16");
            e.Layout.Bands[0].Groups.Add("grpC", this.Equation + " 2.15,2.16");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Then the land use category with its three subheadings
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            // Each ParentGroup link nests a group one level down; later lookups by key depend on
            // the keys used in these Add calls.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpVeget1", "");
            e.Layout.Bands[0].Groups["grpVeget1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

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


            // Second level: translated sub-captions, table references and the formula text; empty
            // captions keep the levels aligned across all columns.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", this.InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", this.FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpVeget2", VegetationType);
            e.Layout.Bands[0].Groups["grpVeget2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget1"];

            e.Layout.Bands[0].Groups.Add("grpArea2", "");
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];
            e.Layout.Bands[0].Groups.Add("grpSBC2", this.Table58);
            e.Layout.Bands[0].Groups["grpSBC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC1"];
            e.Layout.Bands[0].Groups.Add("grpCF2", "0.5"); // no units to include
            e.Layout.Bands[0].Groups["grpCF2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF1"];


            e.Layout.Bands[0].Groups.Add("grpGrowthRate2", this.NationalEstimates);
            e.Layout.Bands[0].Groups["grpGrowthRate2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthRate1"];
            e.Layout.Bands[0].Groups.Add("grpCsRemoved2", this.NationalEstimates);
            e.Layout.Bands[0].Groups["grpCsRemoved2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCsRemoved1"];
            // The formula shown here matches the arithmetic in updateCarbonChange, including the
            // literal zero term.
            e.Layout.Bands[0].Groups.Add("grpCarbonChange2", "∆Cb = ΔCg + ((0 - Bb) * ΔA) * CF - ΔCl");
            e.Layout.Bands[0].Groups["grpCarbonChange2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonChange1"];

            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];


            // Third level: short symbols such as ΔA and Bb that label each data column; the
            // land-use and documentation groups stay blank.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpVeget3", "");
            e.Layout.Bands[0].Groups["grpVeget3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget2"];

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
            #endregion

            // record_id stays bound but hidden, so rows keep their key without showing it.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // The land use source cells
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;

            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["vegetation"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget3"];
            e.Layout.Bands[0].Columns["vegetation"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["vegetation"].CellActivation = Activation.NoEdit;

            // The data cells, start from area
            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Center;

            // Initial stocks
            e.Layout.Bands[0].Columns["stocks_before_conv"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC3"];
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellAppearance.TextHAlign = HAlign.Center;
            // Column tags classify columns for UltraUtilities; the values set here are skip,
            // actvt_data_ass and total.
            e.Layout.Bands[0].Columns["stocks_before_conv"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["stocks_before_conv"].MinValue = 0;
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            // Carbon fraction
            e.Layout.Bands[0].Columns["carbon_fraction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF3"];
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["carbon_fraction"].MinValue = 0;
            e.Layout.Bands[0].Columns["carbon_fraction"].MaxValue = 1;

            // Growth rate
            e.Layout.Bands[0].Columns["growth_rate"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthRate3"];
            e.Layout.Bands[0].Columns["growth_rate"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["growth_rate"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["growth_rate"].MinValue = 0;

            // Carbon stock removed
            e.Layout.Bands[0].Columns["cs_removed"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCsRemoved3"];
            e.Layout.Bands[0].Columns["cs_removed"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["cs_removed"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["cs_removed"].MinValue = 0;

            // Carbon change
            UltraGridColumn col = e.Layout.Bands[0].Columns["carbon_change"];
            // carbon_change is computed, never typed: updateCarbonChange writes it for data rows
            // and for Subtotal rows.
            col.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonChange3"];
            col.CellAppearance.TextHAlign = HAlign.Center;
            col.Tag = UltraUtilities.ColumnTag.total;
            col.CellActivation = Activation.NoEdit;

            // Action buttons are placed under the documentation group; the raw documentation
            // column is then hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Use summaries to calculate the sums of some columns' cells
            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum, e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn);

            // The custom calculator is given the vegetation column name; unlike the plain sum on
            // area, the carbon_change total is left to this calculator, since Subtotal rows also
            // hold values in carbon_change.
            ExcludeSubtotalCustomSummaryCalculator esc =
                new ExcludeSubtotalCustomSummaryCalculator("vegetation");

            e.Layout.Bands[0].Summaries.Add("sumCarbonChange", SummaryType.Custom, esc, e.Layout.Bands[0].Columns["carbon_change"], SummaryPosition.UseSummaryPositionColumn, e.Layout.Bands[0].Columns["carbon_change"]);

            // The footer caption is looked up by passing the grid itself, the same lookup
            // changeDynamicTexts repeats on a language change.
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);

            // Styling runs after all column appearances are set; null means no colour scheme event
            // args are supplied.
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);

            // Fixed label heights for the land-use caption levels, 80 and 60 pixels, are applied
            // last, after styling.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 80);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 60);
        }

        /// <summary>
        /// Fires for each row on binding and again on any refresh with FireInitializeRow, such as
        /// the one after a language change.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            DataRowView drv = (DataRowView)e.Row.ListObject;

            // Format Subtotal rows
            if ((string)e.Row.Cells["vegetation"].Value == "Subtotal")
            {
                // Every cell is hidden first, then only the label and the green carbon_change sum
                // are shown, so subtotal rows show no inputs.
                foreach (UltraGridCell cell_i in e.Row.Cells)
                    cell_i.Hidden = true;

                e.Row.Cells["vegetation"].Hidden = false;
                e.Row.Cells["vegetation"].Appearance.FontData.Bold = DefaultableBoolean.True;

                e.Row.Cells["carbon_change"].Hidden = false;
                e.Row.Cells["carbon_change"].Appearance.BackColor = System.Drawing.Color.Green;
            }
            else
            {
                // Data rows get their carbon change recomputed, then their cells and underlying
                // DataRow are passed to UltraUtilities for NK and error marking.
                this.updateCarbonChange(e.Row);
                UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, String.Empty, String.Empty);
            }
        }


        /// <summary>
        /// Any committed cell edit recomputes the edited row's result and all subtotals.
        /// </summary>
        private void grid3B5_2_GL_AfterCellUpdate(object sender, CellEventArgs e)
        {
            this.updateCarbonChange(e.Cell.Row);
        }

        /// <summary>
        /// Writes into the DataRow behind the grid row, not the grid cell, so the value reaches the
        /// bound data.
        /// </summary>
        private void updateCarbonChange(UltraGridRow row)
        {
            // Non-numeric or empty inputs count as 0; for example growth 10, stocks 20, area 2,
            // fraction 0.5 and removed 3 give 10 + 0 - 20*2*0.5 - 3 = -13.
            DataRowView drv = (DataRowView)row.ListObject;
            // Recalculate the carbon change
            drv.Row["carbon_change"] =
                Utilities.Convert2DoubleOrDefault(row.Cells["growth_rate"].Value, 0) +
                0 - Utilities.Convert2DoubleOrDefault(row.Cells["stocks_before_conv"].Value, 0) *
                Utilities.Convert2DoubleOrDefault(row.Cells["area"].Value, 0) *
                Utilities.Convert2DoubleOrDefault(row.Cells["carbon_fraction"].Value, 0) -
                Utilities.Convert2DoubleOrDefault(row.Cells["cs_removed"].Value, 0);

            // correct the subtotals
            Double subtotal = 0;
            // Walks every grid row in order, adding up carbon_change until a Subtotal row, which
            // receives the running sum before it resets to 0; rows -13 and 5 followed by Subtotal
            // give -8. Each call walks the whole grid.
            foreach (UltraGridRow row_iter in this.Grid.Rows)
            {
                // drv is reused here for each row in the loop, so it no longer points at the row
                // recomputed above.
                drv = (DataRowView)row_iter.ListObject;
                if (row_iter.Cells["vegetation"].Value.ToString() == "Subtotal")
                {
                    drv.Row["carbon_change"] = subtotal;
                    subtotal = 0;
                }
                else
                    subtotal += Utilities.Convert2DoubleOrDefault(row_iter.Cells["carbon_change"].Value, 0);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Both overloads delegate to Data4UC, which must be assigned or the call throws.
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
        /// Only the row-save button is toggled; it starts disabled and hidden in the designer.
        /// </summary>
        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Legend labels get a colon and trailing space appended to the looked-up text; some
        /// buttons are keyed by their control, others by a numeric text id.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);

            this.lblLegendSector.Text = string.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", getText(this.lblLegendSheet));

            this.gbxData.Text = getText(this.gbxData);

            this.btnUncertainties.Text = getText(this.btnUncertainties);
            this.btnRowSave.Text = getText(this.btnRowSave);
            this.btnLandTypeManager.Text = getText(671);
            this.btnResetData.Text = getText(678);

            this.btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// Each step checks the grid parts it needs, so it is harmless when the layout or rows do
        /// not exist yet.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                // Header texts
                if (this.Grid.DisplayLayout != null &&
                    this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0 &&
                    this.Grid.DisplayLayout.Bands[0].Groups != null && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    // Re-applies translated captions; symbol captions and blank groups need no
                    // translation and are left as they are.
                    this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }

                // Grid data
                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);

                // Footer
                if (this.Grid.DisplayLayout != null &&
                    this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0)
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
            }
        }

        /// <summary>
        /// Group keys here must match those created in grid_InitializeLayout, or the indexer fails.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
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
            gc["grpVeget2"].Header.Caption = this.VegetationType;

            gc["grpSBC2"].Header.Caption = this.Table58;

            gc["grpGrowthRate2"].Header.Caption = this.NationalEstimates;
            gc["grpCsRemoved2"].Header.Caption = this.NationalEstimates;
        }
        #endregion

        #region UI events
        /// <summary>
        /// Static texts are set at load; grid headers are set when the layout is initialised.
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
        /// The button is hidden in the designer. Reset only proceeds if the current worksheet
        /// supports IDataResetable and the user answers Yes; then the current inventory is reset
        /// and the grid refilled.
        /// </summary>
        private void btnResetData_Click(object sender, EventArgs e)
        {
            IDataResetable ws = Data4UC.GetWorksheet(this.ShrItems.Worksheet) as IDataResetable;
            if (ws == null) return;

            DialogResult rslt = MessageBox.Show(getText(677), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (rslt != DialogResult.Yes) return;

            ws.ResetData(this.ShrItems.CurrentInventory);
            this.Data4UC.FillData(this);
        }

        /// <summary>
        /// The dialog is modal; once it closes, OnUCActivate reloads the grid so entries made in
        /// the dialog appear.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            Form frm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frm.ShowDialog(this);
            this.OnUCActivate();
        }
        #endregion

        #region IGasControl
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Fixed to the item the gas manager returns for 1; this worksheet offers no gas choice.
        /// </summary>
        public Gas SelectedGas { get { return MngGas.GetItem(1); } }

        /// <summary>
        /// Raises only when there are subscribers; with none it does nothing.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            if (null != SelectedGasChanged)
                SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
        }
        #endregion
    }
}
