/*
 * A worksheet control that shows land-use conversion rows in a grid and works out, per row, the
 * carbon lost through disturbance and the total annual carbon decrease. OnUCActivate makes sure
 * the shared land-type conversion data exists, raises SelectedGasChanged, and then asks Data4UC to
 * fill the worksheet. When the grid lays itself out, grid_InitializeLayout builds a three-level
 * header hierarchy, places and locks the bound columns, and adds two formula columns with footer
 * sums. grid_BeforeCellUpdate checks each disturbance entry against zero and the row's available
 * area. Every caption comes from Data4UC.getText, so Data4UC must be assigned before the control
 * loads or the language changes.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using MimeVex.Common.Comparers;
using MimeVex.Common.Events;

using static PRILANIX.Managers;

#endregion

namespace PRILANIX
{
    /// <summary>
    /// This worksheet calculates the carbon losses from disturbance.
    /// </summary>
    public class ucTP3B1_4 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Fields

        /// <summary>
        /// Source of localized texts, of the fill operation and of worksheet lookup. It is null
        /// until the Data4UC setter runs, and every getText call dereferences it.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Written only inside this class: OnUCActivate sets it to true while the worksheet is
        /// being refilled and back to false afterwards.
        /// </summary>
        private bool initialization;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ucTP3B1_4"/> class.
        /// </summary>
        /// <param name="eventDistributor">The event distributor.</param>
        public ucTP3B1_4(IEventDistributor eventDistributor)
        {
            // Must run first, because it creates the grid, labels and buttons and attaches the
            // grid event handlers that the rest of the constructor and the properties rely on.
            InitializeComponent();

            // Process-wide shared state; this class reads IpccCategory, Worksheet and
            // CurrentInventory from it.
            ShrItems = SharedItems.Instance;
            Initialization = false;

            EventDistributor = eventDistributor;
            // These subscriptions are made only here and are removed in OnUCDeactivate. After
            // deactivation, colour and language changes no longer reach this instance.
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Raised from OnUCActivate, carrying SelectedGas, before the worksheet data is filled.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        #endregion Events

        #region Properties

        private SharedItems ShrItems { get; set; }

        private IEventDistributor EventDistributor { get; set; }

        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        public UltraGrid Grid
        {
            get { return grid3B1a_4; }
        }

        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        /// <summary>
        /// There is no delete-rows button, so callers always receive null. This matches the
        /// layout's AllowDelete = False.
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
            get { return data4UC; }
            set { data4UC = value; }
        }

        /// <summary>
        /// Read-only: the text is whatever the designer put on lblSector.
        /// </summary>
        public string Sector
        {
            get { return lblSector.Text; }
        }

        /// <summary>
        /// The setter trims the value, so a null value throws from Trim.
        /// </summary>
        public string Category
        {
            get { return lblCategory.Text; }
            set { lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Read-only: the text is whatever the designer put on lblSheet.
        /// </summary>
        public string Sheet
        {
            get { return lblSheet.Text; }
        }

        /// <summary>
        /// The setter trims the value, so a null value throws from Trim.
        /// </summary>
        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            set { lblSubCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Always returns item 1 from MngGas, which comes from the static Managers import. The gas
        /// never depends on the grid's contents.
        /// </summary>
        public Gas SelectedGas
        {
            get { return MngGas.GetItem(1); }
        }

        /// <summary>
        /// These text properties call getText on every access, so each use picks up the language
        /// that is current at that moment.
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
        /// Format argument 0 is the newline and argument 1 is the looked-up text, so the caption
        /// shows the text on one line and "(ha / yr)" on the next.
        /// </summary>
        private string Disturbance
        {
            get { return String.Format("{1}{0}(ha / yr)", Environment.NewLine, getText(697)); }
        }

        /// <summary>
        /// Two looked-up texts joined by a newline, giving a two-line group header. The same
        /// pattern is used for the next four properties.
        /// </summary>
        private string AboveGroundBiomassGrowth
        {
            get { return String.Format("{1}{0}{2}", Environment.NewLine, getText(702), getText(703)); }
        }

        private string RatioBG2AG
        {
            get { return String.Format("{1}{0}{2}", Environment.NewLine, getText(657), getText(658)); }
        }

        private string CarbonFraction
        {
            get { return String.Format("{1}{0}{2}", Environment.NewLine, getText(660), getText(661)); }
        }

        private string AnnualLoss
        {
            get { return String.Format("{1}{0}{2}", Environment.NewLine, getText(699), getText(663)); }
        }

        private string AnnualDecrease
        {
            get { return String.Format("{1}{0}{2}", Environment.NewLine, getText(700), getText(663)); }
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

        private string NationalStatistics
        {
            get { return getText(667); }
        }

        /// <summary>
        /// Appends the literal " 4.7, 4.8" after the looked-up text.
        /// </summary>
        private string Table9
        {
            get { return String.Format("{0} 4.7, 4.8", getText(763)); }
        }

        private string ZeroOrTable4
        {
            get { return getText(669); }
        }

        private string ZeroPointFiveOrTable3
        {
            get { return getText(670); }
        }

        private string FractionLost
        {
            get { return getText(701); }
        }

        /// <summary>
        /// Looked-up text on the first line and the unit "(ha)" on the second.
        /// </summary>
        private string AvailableArea
        {
            get { return String.Format("{1}{0}(ha)", Environment.NewLine, getText(816)); }
        }

        #endregion Properties

        #region  Methods
        #region  Public

        /// <summary>
        /// The order matters. The land-type conversion data is built only when it is still empty,
        /// so repeated activations reuse it, and it is in place before FillData runs. The gas event
        /// fires before the fill. If any step throws, Initialization stays true, because there is
        /// no finally block.
        /// </summary>
        public void OnUCActivate()
        {
            this.Initialization = true;
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }
            raiseSelectedGasChanged(SelectedGas);
            this.Data4UC.FillData(this);
            this.Initialization = false;
        }

        /// <summary>
        /// Only detaches the distributor handlers; the grid and its data are left as they are.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        /// Sets the controls.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        public void SetControls(bool enabled)
        {
            // Only the save button is toggled. The designer sets it to Visible = false, so
            // enabling it does not make it appear.
            this.btnRowSave.Enabled = enabled;
        }

        #endregion
        #region Private

        private void raiseSelectedGasChanged(Gas gas)
        {
            // The handler is copied into a local first, so an unsubscribe between the null check
            // and the call cannot leave a null delegate to invoke.
            EventHandler<GasArgs> handler = SelectedGasChanged;
            if (handler != null)
            {
                handler(this, new GasArgs { SelectedGas = gas });
            }
        }

        private string getText(int id)
        {
            // Looks up a localized text by numeric id through Data4UC.
            return Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            // Looks up a localized text keyed by the control itself through Data4UC.
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Changes the static texts.
        /// </summary>
        private void changeStaticTexts()
        {
            // Designer-named containers and legend labels are looked up by control, and the legend
            // labels get a ": " suffix. The land-type, reset and time-series buttons are looked up
            // by numeric id.
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));
            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnRowSave.Text = getText(btnRowSave);
            btnLandTypeManager.Text = getText(671);
            btnResetData.Text = getText(678);
            this.btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// Changes the dynamic texts.
        /// </summary>
        private void changeDynamicTexts()
        {
            // Every step checks first that the layout, band, groups or rows exist, so a language
            // change before the grid is bound does nothing instead of throwing.
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0
                && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    // Re-applies only the group captions built from localized properties. Literal
                    // captions such as symbols and formulas are left untouched.
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // FireInitializeRow runs grid_InitializeRow again for every row, so row-level
                    // markings are rebuilt after the change.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    // The footer caption is looked up by the grid control, the same way
                    // InitializeLayout sets it.
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }
        }

        /// <summary>
        /// Sets the grid header texts.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // The string indexer needs every key to exist as created in grid_InitializeLayout;
            // renaming a group there means renaming it here too.
            gc["grp1"].Header.Caption = LandUseCategory;
            gc["grpB"].Header.Caption = Equation + " 2.14";
            gc["grpC"].Header.Caption = Equation + " 2.11";
            gc["grpAA1"].Header.Caption = AvailableArea;
            gc["grpDisturbance1"].Header.Caption = Disturbance;
            gc["grpAboveGroundBiomass1"].Header.Caption = AboveGroundBiomassGrowth;
            gc["grpRatioBG2AG1"].Header.Caption = RatioBG2AG;
            gc["grpCarbonFraction1"].Header.Caption = CarbonFraction;
            gc["grpFractionLost1"].Header.Caption = FractionLost;
            gc["grpCarbonLoss1"].Header.Caption = AnnualLoss;
            gc["grpCarbonDecrease1"].Header.Caption = AnnualDecrease;
            gc["grpInitLandUse2"].Header.Caption = InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = FinalLandUse;
            gc["grpDisturbance2"].Header.Caption = NationalStatistics;
            gc["grpAboveGroundBiomass2"].Header.Caption = Table9;
            gc["grpRatioBG2AG2"].Header.Caption = ZeroOrTable4;
            gc["grpCarbonFraction2"].Header.Caption = ZeroPointFiveOrTable3;
        }

        /// <summary>
        /// Grid's AfterExitEditMode event.
        /// </summary>
        private void grid_AfterExitEditMode(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Grid's InitializeRow event.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // The grid must be bound to a DataView-based source. Any other list object makes this
            // cast throw InvalidCastException.
            DataRowView drv = (DataRowView)e.Row.ListObject;
            // Uses the underlying DataRow to mark the row's cells, passing two empty strings.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, "", "");
        }

        /// <summary>
        /// Grids the initialize layout.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Cell-level error display is on. Users cannot add or delete rows; the row set comes
            // only from the data source.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // In GroupLayout each column sits inside nested groups, and column headers are hidden
            // so the group captions form the whole header.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Top-level groups: land-use category, equation 2.14, equation 2.11, and an
            // uncaptioned group for the documentation buttons.
            e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory);
            e.Layout.Bands[0].Groups.Add("grpB", Equation + " 2.14");
            e.Layout.Bands[0].Groups.Add("grpC", Equation + " 2.11");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Each data column ends up under a chain of three nested groups. For example,
            // disturbance sits under grpDisturbance3 ("Adisturb"), then grpDisturbance2 (national
            // statistics), then grpDisturbance1, then grpB. A parent must be added before it is
            // looked up by key.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpAA1", AvailableArea);
            e.Layout.Bands[0].Groups["grpAA1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpDisturbance1", Disturbance);
            e.Layout.Bands[0].Groups["grpDisturbance1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpAboveGroundBiomass1", AboveGroundBiomassGrowth);
            e.Layout.Bands[0].Groups["grpAboveGroundBiomass1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpRatioBG2AG1", RatioBG2AG);
            e.Layout.Bands[0].Groups["grpRatioBG2AG1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpCarbonFraction1", CarbonFraction);
            e.Layout.Bands[0].Groups["grpCarbonFraction1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpFractionLost1", FractionLost);
            e.Layout.Bands[0].Groups["grpFractionLost1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpCarbonLoss1", AnnualLoss);
            e.Layout.Bands[0].Groups["grpCarbonLoss1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpCarbonDecrease1", AnnualDecrease);
            e.Layout.Bands[0].Groups["grpCarbonDecrease1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];


            // Second level: source hints such as national statistics or table references, nested
            // under the matching first-level group.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpAA2", "");
            e.Layout.Bands[0].Groups["grpAA2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA1"];

            e.Layout.Bands[0].Groups.Add("grpDisturbance2", NationalStatistics);
            e.Layout.Bands[0].Groups["grpDisturbance2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDisturbance1"];

            e.Layout.Bands[0].Groups.Add("grpAboveGroundBiomass2", Table9);
            e.Layout.Bands[0].Groups["grpAboveGroundBiomass2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAboveGroundBiomass1"];

            e.Layout.Bands[0].Groups.Add("grpRatioBG2AG2", ZeroOrTable4);
            e.Layout.Bands[0].Groups["grpRatioBG2AG2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRatioBG2AG1"];

            e.Layout.Bands[0].Groups.Add("grpCarbonFraction2", ZeroPointFiveOrTable3);
            e.Layout.Bands[0].Groups["grpCarbonFraction2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonFraction1"];

            e.Layout.Bands[0].Groups.Add("grpFractionLost2", "");
            e.Layout.Bands[0].Groups["grpFractionLost2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFractionLost1"];

            // The formula captions are literal strings, not localized, so setGridHeaderTexts never
            // changes them.
            e.Layout.Bands[0].Groups.Add("grpCarbonLoss2", "Ldisturb = A * Bw * (1+R) * CF * fd");
            e.Layout.Bands[0].Groups["grpCarbonLoss2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonLoss1"];

            e.Layout.Bands[0].Groups.Add("grpCarbonDecrease2", "ΔCl = Lwr + Lfw + Ldisturb");
            e.Layout.Bands[0].Groups["grpCarbonDecrease2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonDecrease1"];

            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];


            // Third level: symbol captions (Adisturb, Bw, R, CF, fd, ΔCl) that the columns attach
            // to directly.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];

            e.Layout.Bands[0].Groups.Add("grpAA3", "");
            e.Layout.Bands[0].Groups["grpAA3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA2"];

            e.Layout.Bands[0].Groups.Add("grpDisturbance3", "Adisturb");
            e.Layout.Bands[0].Groups["grpDisturbance3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDisturbance2"];

            e.Layout.Bands[0].Groups.Add("grpAboveGroundBiomass3", "Bw");
            e.Layout.Bands[0].Groups["grpAboveGroundBiomass3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAboveGroundBiomass2"];

            e.Layout.Bands[0].Groups.Add("grpRatioBG2AG3", "R");
            e.Layout.Bands[0].Groups["grpRatioBG2AG3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRatioBG2AG2"];

            e.Layout.Bands[0].Groups.Add("grpCarbonFraction3", "CF");
            e.Layout.Bands[0].Groups["grpCarbonFraction3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonFraction2"];

            e.Layout.Bands[0].Groups.Add("grpFractionLost3", "fd");
            e.Layout.Bands[0].Groups["grpFractionLost3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFractionLost2"];

            e.Layout.Bands[0].Groups.Add("grpCarbonLoss3", "Ldisturb");
            e.Layout.Bands[0].Groups["grpCarbonLoss3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonloss2"];

            e.Layout.Bands[0].Groups.Add("grpCarbonDecrease3", "ΔCl");
            e.Layout.Bands[0].Groups["grpCarbonDecrease3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonDecrease2"];

            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];

            // Both columns are hidden, but sum_lwr_lfw is still read by the carbon_decrease
            // formula. Every column key used from here on must exist in the bound data.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["sum_lwr_lfw"].Hidden = true;

            // The land-type columns are grey and read-only. MergedCellStyle.Always merges adjacent
            // equal values into one cell.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Always;

            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.NoEdit;

            // When the initial and final land type ids are equal, the final land-type column is
            // hidden. Otherwise it is shown grey, read-only and merged. CustomLandTypeFinal is
            // placed in both cases.
            if (ShrItems.IpccCategory.LandTypeIdInitial == ShrItems.IpccCategory.LandTypeIdFinal)
                e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;
            else
            {
                e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.NoEdit;
                e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;
            }
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.NoEdit;

            // The available area is read-only; grid_BeforeCellUpdate uses it as the upper limit
            // for a disturbance entry.
            e.Layout.Bands[0].Columns["area_max"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA3"];
            e.Layout.Bands[0].Columns["area_max"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["area_max"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["area_max"].CellActivation = Activation.NoEdit;

            // One of only two editable input columns. MinValue 0 adds the grid's own lower bound
            // on top of the check in grid_BeforeCellUpdate.
            e.Layout.Bands[0].Columns["disturbance"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDisturbance3"];
            e.Layout.Bands[0].Columns["disturbance"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["disturbance"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["disturbance"].MinValue = 0;


            // Bw, R and CF are read-only, grey and tagged skip; their values come only from the
            // bound data.
            e.Layout.Bands[0].Columns["above_ground_biomass"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAboveGroundBiomass3"];
            e.Layout.Bands[0].Columns["above_ground_biomass"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["above_ground_biomass"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["above_ground_biomass"].MinValue = 0;
            e.Layout.Bands[0].Columns["above_ground_biomass"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["above_ground_biomass"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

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
            // The carbon fraction is bounded to the range 0 to 1.
            e.Layout.Bands[0].Columns["carbon_fraction"].MaxValue = 1;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            // The second editable input, the disturbed fraction, is bounded to the range 0 to 1.
            e.Layout.Bands[0].Columns["fd"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFractionLost3"];
            e.Layout.Bands[0].Columns["fd"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["fd"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["fd"].MinValue = 0;
            e.Layout.Bands[0].Columns["fd"].MaxValue = 1;

            UltraGridColumn column;
            // An unbound computed column. For disturbance 10, Bw 100, R 0.2, CF 0.47 and fd 0.5
            // the result is 10 × 100 × 1.2 × 0.47 × 0.5 = 282.
            column = e.Layout.Bands[0].Columns.Add("carbon_loss");
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonLoss3"];
            column.CellAppearance.TextHAlign = HAlign.Right;
            column.Formula = "[disturbance] * [above_ground_biomass] * (1 + [ratio]) * [carbon_fraction] * [fd]";

            // Adds the hidden sum_lwr_lfw to carbon_loss. With sum_lwr_lfw 50 and the 282 above,
            // the cell shows 332.
            column = e.Layout.Bands[0].Columns.Add("carbon_decrease");
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonDecrease3"];
            column.CellAppearance.TextHAlign = HAlign.Right;
            column.Formula = "[sum_lwr_lfw] + [carbon_loss]";

            // The action buttons are placed under grpDoc3, and afterwards the documentation column
            // is hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Footer totals for disturbance, carbon loss and carbon decrease; each appears under
            // its own column.
            e.Layout.Bands[0].Summaries.Add("sumDisturbance", SummaryType.Sum, e.Layout.Bands[0].Columns["disturbance"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("sumCarbonLoss", SummaryType.Sum, e.Layout.Bands[0].Columns["carbon_loss"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("sumCarbonDecrease", SummaryType.Sum, e.Layout.Bands[0].Columns["carbon_decrease"], SummaryPosition.UseSummaryPositionColumn);
            // Grid refers to the same control as e.Layout, so the footer caption is set on this
            // layout.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            // A null argument means no colour-scheme event is being handled; OnColorSchemeChanged
            // passes the real event arguments later.
            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // Fixed label heights for the land-use header groups. The width of 0 leaves the width
            // to the layout.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 80);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 60);
            // Rows are sorted ascending by CustomLandTypeFinal using the custom comparer instead
            // of plain text order.
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = SortIndicator.Ascending;
        }

        /// <summary>
        /// Ucs the load.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            // Only the static texts are set here; the group captions are created when the grid
            // lays itself out.
            changeStaticTexts();
        }

        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            // Opening the land type manager is delegated to the main form.
            Program.MainForm.OpenLandTypeManager();
        }

        /// <summary>
        /// Handles the Click event of the btnResetData control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void btnResetData_Click(object sender, EventArgs e)
        {
            // Reset works only when the current worksheet implements IDataResetable; otherwise the
            // click does nothing. The button is hidden in the designer.
            IDataResetable data = Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable;
            if (data == null)
            {
                return;
            }

            // The user must answer Yes; any other answer leaves the data unchanged.
            DialogResult dr = MessageBox.Show(getText(677), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (dr != DialogResult.Yes)
            {
                return;
            }

            // The reset applies to the current inventory, and then FillData reloads the grid so it
            // shows the reset values.
            data.ResetData(ShrItems.CurrentInventory);

            Data4UC.FillData(this);
        }

        /// <summary>
        /// Update evaluation of user input.
        /// </summary>
        private void grid_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            // Only disturbance edits are checked. Clearing the cell (DBNull) is accepted without a
            // check.
            if (e.Cell.Column.Key == "disturbance")
            {
                if (e.NewValue == DBNull.Value)
                {
                    return;
                }

                // The new value must be a boxed double for these casts. A negative value is
                // refused with a warning, and e.Cancel keeps the old value.
                if ((double)e.NewValue < 0)
                {
                    MessageBox.Show(getText(719), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                    return;
                }

                // A value above the row's available area is refused. For example, entering 120
                // with area_max 100 shows the warning text followed by " (100)" and keeps the old
                // value.
                if ((double)e.NewValue > (double)e.Cell.Row.Cells["area_max"].Value)
                {
                    string msg = getText(718) + " (" + e.Cell.Row.Cells["area_max"].Value.ToString() + ")";
                    MessageBox.Show(msg, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                }
            }
            
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // A modal time-series entry dialog for the current worksheet. OnUCActivate then
            // refills the grid so the values entered there are shown, and raises
            // SelectedGasChanged again.
            FormTimeseriesDataEntry ftsde = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            ftsde.ShowDialog(this);
            this.OnUCActivate();
        }

        #endregion Private
        #endregion  Methods

        #region Event Handlers

        /// <summary>
        /// Handles the <see cref="E:LanguageChanged" /> event.
        /// </summary>
        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            // Static texts are updated first, then the grid captions, footer caption and row
            // markings.
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Handles the <see cref="E:ColorSchemeChanged" /> event.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // The guard skips restyling when there is no grid; otherwise the style is applied
            // using the new scheme's event arguments.
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
        }

        #endregion Event Handlers

        #region Component Designer generated code

        /// <summary>
        /// Stays null unless the designer adds components; Dispose checks it before disposing.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gbxWorksheet;
        private System.Windows.Forms.Label lblLegendSector;
        private System.Windows.Forms.Label lblSector;
        private System.Windows.Forms.Label lblLegendSubcategory;
        private System.Windows.Forms.GroupBox gbxData;
        private System.Windows.Forms.Button btnRowSave;
        private System.Windows.Forms.Label lblSubCategory;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label lblSheet;
        private System.Windows.Forms.Label lblLegendSheet;
        private System.Windows.Forms.Label lblLegendCategory;
        private System.Windows.Forms.Button btnUncertainties;
        private Infragistics.Win.UltraWinGrid.UltraGrid grid3B1a_4;
        private System.Windows.Forms.Button btnLandTypeManager;
        private System.Windows.Forms.Button btnResetData;
        private System.Windows.Forms.Button btnTSEntry;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only when disposing is true, that is, on a Dispose
            // call rather than finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.gbxWorksheet = new System.Windows.Forms.GroupBox();
            this.lblLegendSector = new System.Windows.Forms.Label();
            this.lblSector = new System.Windows.Forms.Label();
            this.lblLegendSubcategory = new System.Windows.Forms.Label();
            this.gbxData = new System.Windows.Forms.GroupBox();
            this.btnTSEntry = new System.Windows.Forms.Button();
            this.btnResetData = new System.Windows.Forms.Button();
            this.btnLandTypeManager = new System.Windows.Forms.Button();
            this.grid3B1a_4 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid3B1a_4)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxWorksheet
            // 
            this.gbxWorksheet.Controls.Add(this.lblLegendSector);
            this.gbxWorksheet.Controls.Add(this.lblSector);
            this.gbxWorksheet.Controls.Add(this.lblLegendSubcategory);
            this.gbxWorksheet.Controls.Add(this.gbxData);
            this.gbxWorksheet.Controls.Add(this.lblSubCategory);
            this.gbxWorksheet.Controls.Add(this.lblCategory);
            this.gbxWorksheet.Controls.Add(this.lblSheet);
            this.gbxWorksheet.Controls.Add(this.lblLegendSheet);
            this.gbxWorksheet.Controls.Add(this.lblLegendCategory);
            this.gbxWorksheet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxWorksheet.Location = new System.Drawing.Point(0, 0);
            this.gbxWorksheet.Name = "gbxWorksheet";
            this.gbxWorksheet.Size = new System.Drawing.Size(767, 392);
            this.gbxWorksheet.TabIndex = 14;
            this.gbxWorksheet.TabStop = false;
            this.gbxWorksheet.Text = "Worksheet";
            // 
            // lblLegendSector
            // 
            this.lblLegendSector.AutoSize = true;
            this.lblLegendSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSector.Location = new System.Drawing.Point(8, 16);
            this.lblLegendSector.Name = "lblLegendSector";
            this.lblLegendSector.Size = new System.Drawing.Size(48, 13);
            this.lblLegendSector.TabIndex = 0;
            this.lblLegendSector.Text = "Sector:";
            // 
            // lblSector
            // 
            this.lblSector.AutoSize = true;
            this.lblSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSector.Location = new System.Drawing.Point(103, 16);
            this.lblSector.Name = "lblSector";
            this.lblSector.Size = new System.Drawing.Size(199, 13);
            this.lblSector.TabIndex = 1;
            this.lblSector.Text = "Agriculture, Forestry and Other Land Use";
            // 
            // lblLegendSubcategory
            // 
            this.lblLegendSubcategory.AutoSize = true;
            this.lblLegendSubcategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSubcategory.Location = new System.Drawing.Point(8, 48);
            this.lblLegendSubcategory.Name = "lblLegendSubcategory";
            this.lblLegendSubcategory.Size = new System.Drawing.Size(82, 13);
            this.lblLegendSubcategory.TabIndex = 4;
            this.lblLegendSubcategory.Text = "Subcategory:";
            // 
            // gbxData
            // 
            this.gbxData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.btnResetData);
            this.gbxData.Controls.Add(this.btnLandTypeManager);
            this.gbxData.Controls.Add(this.grid3B1a_4);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.btnRowSave);
            this.gbxData.Location = new System.Drawing.Point(6, 81);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new System.Drawing.Size(755, 305);
            this.gbxData.TabIndex = 8;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            // 
            // btnTSEntry
            // 
            this.btnTSEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTSEntry.Location = new System.Drawing.Point(605, 276);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 50;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // btnResetData
            // 
            this.btnResetData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResetData.Location = new System.Drawing.Point(69, 276);
            this.btnResetData.Name = "btnResetData";
            this.btnResetData.Size = new System.Drawing.Size(22, 23);
            this.btnResetData.TabIndex = 28;
            this.btnResetData.Text = "Reset Data";
            this.btnResetData.UseVisualStyleBackColor = true;
            this.btnResetData.Visible = false;
            this.btnResetData.Click += new System.EventHandler(this.btnResetData_Click);
            // 
            // btnLandTypeManager
            // 
            this.btnLandTypeManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLandTypeManager.Location = new System.Drawing.Point(335, 276);
            this.btnLandTypeManager.Name = "btnLandTypeManager";
            this.btnLandTypeManager.Size = new System.Drawing.Size(129, 23);
            this.btnLandTypeManager.TabIndex = 27;
            this.btnLandTypeManager.Text = "Land Type Manager";
            this.btnLandTypeManager.UseVisualStyleBackColor = true;
            this.btnLandTypeManager.Click += new System.EventHandler(this.btnLandTypeManager_Click);
            // 
            // grid3B1a_4
            // 
            this.grid3B1a_4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid3B1a_4.DisplayLayout.Appearance = appearance1;
            this.grid3B1a_4.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid3B1a_4.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid3B1a_4.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid3B1a_4.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid3B1a_4.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid3B1a_4.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid3B1a_4.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid3B1a_4.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid3B1a_4.Location = new System.Drawing.Point(6, 15);
            this.grid3B1a_4.Name = "grid3B1a_4";
            this.grid3B1a_4.Size = new System.Drawing.Size(743, 261);
            this.grid3B1a_4.TabIndex = 26;
            this.grid3B1a_4.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid3B1a_4.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid3B1a_4.AfterExitEditMode += new System.EventHandler(this.grid_AfterExitEditMode);
            this.grid3B1a_4.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.grid_BeforeCellUpdate);
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(470, 276);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
            this.btnUncertainties.TabIndex = 25;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(46, 276);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(17, 23);
            this.btnRowSave.TabIndex = 10;
            this.btnRowSave.Text = "Save current row";
            this.btnRowSave.UseVisualStyleBackColor = true;
            this.btnRowSave.Visible = false;
            // 
            // lblSubCategory
            // 
            this.lblSubCategory.AutoSize = true;
            this.lblSubCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSubCategory.Location = new System.Drawing.Point(103, 48);
            this.lblSubCategory.Name = "lblSubCategory";
            this.lblSubCategory.Size = new System.Drawing.Size(65, 13);
            this.lblSubCategory.TabIndex = 5;
            this.lblSubCategory.Text = "subcategory";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCategory.Location = new System.Drawing.Point(103, 32);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(63, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Forest Land";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(188, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "4 of 4 Loss of carbon from disturbance";
            // 
            // lblLegendSheet
            // 
            this.lblLegendSheet.AutoSize = true;
            this.lblLegendSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSheet.Location = new System.Drawing.Point(8, 64);
            this.lblLegendSheet.Name = "lblLegendSheet";
            this.lblLegendSheet.Size = new System.Drawing.Size(44, 13);
            this.lblLegendSheet.TabIndex = 6;
            this.lblLegendSheet.Text = "Sheet:";
            // 
            // lblLegendCategory
            // 
            this.lblLegendCategory.AutoSize = true;
            this.lblLegendCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendCategory.Location = new System.Drawing.Point(8, 32);
            this.lblLegendCategory.Name = "lblLegendCategory";
            this.lblLegendCategory.Size = new System.Drawing.Size(61, 13);
            this.lblLegendCategory.TabIndex = 2;
            this.lblLegendCategory.Text = "Category:";
            // 
            // ucTP3B1_4
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP3B1_4";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.uc_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid3B1a_4)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
