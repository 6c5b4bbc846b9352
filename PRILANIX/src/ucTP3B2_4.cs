/*
 * A Windows Forms control that shows a conversion worksheet in an UltraGrid and computes a per-row
 * carbon change from bound columns through a grid formula. The host sets Data4UC and then calls
 * OnUCActivate. That call loads land-type conversion data if it is empty, raises
 * SelectedGasChanged and has Data4UC fill the grid. Filling the grid leads to
 * grid_InitializeLayout, which builds a four-tier header tree, places the bound columns and adds
 * the unbound carbon_change column with its totals, and to grid_InitializeRow, which marks each
 * row's cells from its DataRow. Every caption comes from Data4UC.getText by id or by control, and
 * a language change re-applies the label texts and then the grid captions. State is shared through
 * SharedItems.Instance and the event distributor passed to the constructor.
 */
namespace PRILANIX
{
    using System;
    using System.ComponentModel;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    using MimeVex.Common.Comparers;
    using MimeVex.Common.Events;
    using MimeVex.Common.Events.Args;

    /// <summary>
    /// User control of worksheet (gain-lost) for land use Cropland
    /// </summary>
    public class ucTP3B2_4 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// data for UC
        /// </summary>
        private IData4WorksheetUC data4UC = null;

        /// <summary>
        /// True while OnUCActivate refills the grid.
        /// </summary>
        private bool initialization;
        /// <summary>
        /// Released in Dispose, but only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GroupBox gbxWorksheet;
        private Label lblLegendSector;
        private Label lblSector;
        private Label lblLegendSubcategory;
        private GroupBox gbxData;
        private Button btnRowSave;
        private Label lblSubCategory;
        private Label lblCategory;
        private Label lblSheet;
        private Label lblLegendSheet;
        private Label lblLegendCategory;
        private Button btnUncertainties;
        /// <summary>
        /// Its InitializeLayout, InitializeRow and AfterExitEditMode events are wired to this
        /// class's handlers in InitializeComponent.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid grid3B2_4;
        private Button btnLandTypeManager;
        private Button btnResetData;
        private Button btnTSEntry;
        private Label lblFootNote;

        /// <summary>
        /// Holds SharedItems.Instance. It supplies the IPCC category (land type ids and conversion
        /// data), the current worksheet and the current inventory.
        /// </summary>
        private SharedItems ShrItems { get; set; }

        /// <summary>
        /// Kept so that OnUCDeactivate can unsubscribe from the same distributor instance the
        /// constructor subscribed to.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ucTP3B2_4(IEventDistributor eventDistributor)
        {
            // Controls must exist before any handler is attached, because a language change
            // touches the labels and buttons.
            InitializeComponent();
            // Shared state comes from the process-wide SharedItems instance, not from the caller.
            ShrItems = SharedItems.Instance;
            // The flag starts false. In this class only OnUCActivate sets it to true.
            Initialization = false;
            // The distributor is not checked, so passing null makes the next line throw
            // NullReferenceException.
            EventDistributor = eventDistributor;
            // These handlers are removed in OnUCDeactivate.
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Событие - был изменен язык интерфейса
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Static texts are changed before the grid texts.
            changeStaticTexts();
            // changeDynamicTexts checks each layout level before use, so a language change that
            // arrives before the grid has bands updates only the parts that exist.
            changeDynamicTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // The colour scheme is applied only once the grid exists.
            if (Grid != null)
            {
                // The changed-preferences arguments are passed through here, whereas
                // grid_InitializeLayout passes null to the same helper.
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
        }

        public void OnUCActivate()
        {
            // Initialization stays true for the whole refill, so code reading it can tell
            // programmatic changes from user edits. The conversion data is filled first, then the
            // gas event is raised, and FillData runs last.
            Initialization = true;
            // if data empty, fill them
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                // Conversion data is filled only when the category reports it empty, so repeated
                // activations reuse what is already loaded.
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }
            // raise selected gas event
            raiseSelectedGasChanged(SelectedGas);
            // Data4UC must be assigned before this call. FillData receives the control itself, so
            // it can reach Grid, the buttons and the Initialization flag.
            Data4UC.FillData(this);
            // No try/finally surrounds the refill, so an exception from a gas handler or from
            // FillData leaves the flag at true.
            Initialization = false;
        }

        public void OnUCDeactivate()
        {
            // Subscriptions are made only in the constructor. After this runs, colour and language
            // changes no longer reach the control, and OnUCActivate does not restore them.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        #region Accessors

        /// <summary>
        /// Plain wrapper over the field. It is public so that code given this control, such as
        /// FillData, can read it.
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }
        /// <summary>
        /// Return worksheet grid
        /// </summary>
        public UltraGrid Grid
        {
            // Returns the designer field grid3B2_4, which exists once the constructor has run.
            get { return grid3B2_4; }
        }

        /// <summary>
        /// The button is created hidden and disabled in InitializeComponent. SetControls changes
        /// only its Enabled state, never its visibility.
        /// </summary>
        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        /// <summary>
        /// This worksheet has no delete button, and rows cannot be deleted in the grid.
        /// </summary>
        public Button BtnDelRows
        {
            get { return null; }
        }

        /// <summary>
        /// No Click handler for this button is attached in this class, so any action comes from
        /// code that receives it through this accessor.
        /// </summary>
        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        /// <summary>
        /// Plain setter. Nothing is refreshed on assignment, so a new value takes effect on the
        /// next caption read or OnUCActivate.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        /// <summary>
        /// There is no setter, and changeStaticTexts leaves lblSector untouched, so within this
        /// class it keeps its designer text.
        /// </summary>
        public string Sector
        {
            get { return lblSector.Text; }
        }

        /// <summary>
        /// The getter returns the label text as displayed, which is the trimmed value after any
        /// assignment through the setter.
        /// </summary>
        public string Category
        {
            get { return lblCategory.Text; }
            // value must not be null, because Trim is called on it.
            set { lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Read-only like Sector. lblSheet is changed by no member of this class after
        /// InitializeComponent.
        /// </summary>
        public string Sheet
        {
            get { return lblSheet.Text; }
        }

        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            // value must not be null, because Trim is called on it.
            set { lblSubCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Each caption property below looks up its text by id through getText on every read, so
        /// the result follows the language currently active in Data4UC.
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
        private string Area
        {
            // Produces the text from getText(756), a line break, and then "(ha)".
            get { return string.Format("{1}{0}(ha)", Environment.NewLine, getText(756)); }
        }
        /// <summary>
        /// Argument 0 is the newline and is placed between the two localized texts. For example,
        /// texts "A" and "B" give "A", a line break, then "B".
        /// </summary>
        private string StocksBeforeConv
        {
            get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(757), getText(703)); }
        }
        /// <summary>
        /// Same two-line pattern as StocksBeforeConv: the first localized text, a line break, then
        /// the second.
        /// </summary>
        private string CarbonFraction
        {
            get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(660), getText(661)); }
        }
        private string GrowthRate
        {
            // The markers "(1)" and "(2)" follow the unit line of GrowthRate and
            // CarbonStockRemoved.
            get { return string.Format("{1}{0}{2} (1)", Environment.NewLine, getText(758), getText(663)); }
        }
        private string CarbonStockRemoved
        {
            get { return string.Format("{1}{0}{2} (2)", Environment.NewLine, getText(759), getText(663)); }
        }
        /// <summary>
        /// Built like StocksBeforeConv. It reuses text 663 as its second line, as GrowthRate and
        /// CarbonStockRemoved do, but without a footnote marker.
        /// </summary>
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
        /// Only the word before the number is localized. The " 5.8" suffix is fixed, so a text
        /// "Table" yields "Table 5.8".
        /// </summary>
        private string Table58
        {
            get { return string.Format("{0} 5.8", getText(762)); }
        }
        private string Table59
        {
            get { return getText(1738); }
        }
        private string Table51
        {
            get { return getText(743); }
        }

        #endregion

        #region UltraGrid events

        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
            UltraGridCell currcell = Grid.ActiveCell;
        }

        /// <summary>
        /// Every column key indexed below must exist in band 0 of the bound data, or the lookup
        /// fails. Groups are created before any column is assigned to them, because a ParentGroup
        /// must refer to an existing group.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Errors are shown per cell only. SetNKAndErrorToRow in grid_InitializeRow supplies
            // them.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            // Rows can be added but not deleted, which matches BtnDelRows returning null.
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            // AutoFree lets rows size to their content and be resized one by one, which suits
            // wrapped multi-line values.
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // GroupLayout is the style under which RowLayoutGroupInfo.ParentGroup and
            // RowLayoutColumnInfo.ParentGroup take effect. All the nesting below depends on it.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            // Column headers are hidden. The fourth-tier groups carry the symbols in their place.
            e.Layout.Bands[0].ColHeadersVisible = false;
            // The header is a four-tier group tree. The top tier holds grp1, grpB, grpC and
            // grpDoc. The second tier holds the quantity name, the third the table or equation
            // reference, and the fourth the symbol. Columns sit only in the fourth-tier "...3"
            // groups. These keys are also looked up in setGridHeaderTexts, so renaming one means
            // renaming it there too.
            e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory);
            // Each caption joins a localized word with a fixed equation number. setGridHeaderTexts
            // rebuilds the same strings, so any change here must be repeated there.
            e.Layout.Bands[0].Groups.Add("grpB", Equation + " 2.16");
            e.Layout.Bands[0].Groups.Add("grpC", Equation + " 2.15,2.16");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            // For the land-use branches the second tier is empty and the name sits on the third
            // tier. This is why grpInitLandUse1 and grpInitLandUse2 receive fixed label heights
            // further down.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpArea1", Area);
            e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpSBC1", StocksBeforeConv);
            e.Layout.Bands[0].Groups["grpSBC1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpCF1", CarbonFraction);
            e.Layout.Bands[0].Groups["grpCF1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpGrowthRate1", GrowthRate);
            e.Layout.Bands[0].Groups["grpGrowthRate1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("grpCsRemoved1", CarbonStockRemoved);
            e.Layout.Bands[0].Groups["grpCsRemoved1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("grpCarbonChange1", CarbonChange);
            e.Layout.Bands[0].Groups["grpCarbonChange1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpArea2", "");
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];
            e.Layout.Bands[0].Groups.Add("grpSBC2", Table58);
            e.Layout.Bands[0].Groups["grpSBC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC1"];
            // The "0.5" caption is a literal and is not localized, so setGridHeaderTexts does not
            // touch it.
            e.Layout.Bands[0].Groups.Add("grpCF2", "0.5");
            e.Layout.Bands[0].Groups["grpCF2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF1"];
            e.Layout.Bands[0].Groups.Add("grpGrowthRate2", Table59);
            e.Layout.Bands[0].Groups["grpGrowthRate2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthRate1"];
            e.Layout.Bands[0].Groups.Add("grpCsRemoved2", Table51);
            e.Layout.Bands[0].Groups["grpCsRemoved2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCsRemoved1"];
            e.Layout.Bands[0].Groups.Add("grpCarbonChange2", "∆Cb = ΔCg + ((0 - Bb) * ΔA) * CF - ΔCl");
            e.Layout.Bands[0].Groups["grpCarbonChange2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonChange1"];
            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];
            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];
            // The fourth-tier symbols are literal strings and stay the same in every language.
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

            // record_id stays in the band, so its value remains available in each row, but it is
            // not shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            // Land type cells are grey and NoEdit: they display conversion data but cannot be
            // typed into.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.NoEdit;
            // Cells are never merged here, so a land type repeated on consecutive rows is still
            // shown on each row.
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;
            // CustomLandTypeInit shares grpInitLandUse3 with LandTypeInit, so both appear under
            // the single initial-land-use header.
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.NoEdit;
            // When the initial and final land type ids are equal, LandTypeFinal is hidden and
            // never placed in a group. CustomLandTypeFinal still fills grpFinalLandUse3.
            if (ShrItems.IpccCategory.LandTypeIdInitial == ShrItems.IpccCategory.LandTypeIdFinal)
            {
                // A hidden column stays in the band, so its values remain in each row even though
                // no group holds it.
                e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;
            }
            else
            {
                e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.NoEdit;
                e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Never;
            }
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.NoEdit;
            // area cannot be edited in the grid, yet it feeds both the carbon_change formula and
            // the sumArea total.
            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["stocks_before_conv"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC3"];
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellAppearance.TextHAlign = HAlign.Right;
            // The tag value comes from UltraUtilities.ColumnTag. This column is tagged skip, while
            // growth_rate and cs_removed are tagged actvt_data_ass.
            e.Layout.Bands[0].Columns["stocks_before_conv"].Tag = UltraUtilities.ColumnTag.skip;
            // The lower bound of 0 applies to values in this column even though NoEdit blocks
            // typing into it.
            e.Layout.Bands[0].Columns["stocks_before_conv"].MinValue = 0;
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["carbon_fraction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF3"];
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellActivation = Activation.NoEdit;
            // The carbon fraction is kept within 0 to 1. The "0.5" caption in grpCF2 shows the
            // factor next to the column.
            e.Layout.Bands[0].Columns["carbon_fraction"].MinValue = 0;
            e.Layout.Bands[0].Columns["carbon_fraction"].MaxValue = 1;
            e.Layout.Bands[0].Columns["growth_rate"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthRate3"];
            e.Layout.Bands[0].Columns["growth_rate"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["growth_rate"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["growth_rate"].MinValue = 0;
            e.Layout.Bands[0].Columns["cs_removed"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCsRemoved3"];
            e.Layout.Bands[0].Columns["cs_removed"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["cs_removed"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["cs_removed"].MinValue = 0;
            // Only growth_rate and cs_removed are left without NoEdit activation among the value
            // columns, so they are the values the user types. Both reject values below 0.
            UltraGridColumn column = e.Layout.Bands[0].Columns.Add("carbon_change");
            // Columns.Add creates an unbound column, so carbon_change exists only in the grid and
            // is not part of the bound rows.
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonChange3"];
            column.CellAppearance.TextHAlign = HAlign.Right;
            // carbon_change is a column added by the layout, and its value comes only from this
            // formula, which mirrors the header text set on grpCarbonChange2. Keep the two in
            // step. Example: growth_rate 2, stocks_before_conv 10, area 3, carbon_fraction 0.5 and
            // cs_removed 1 give 2 + ((0 - 10) * 3) * 0.5 - 1 = -14.
            column.Formula = "[growth_rate] + ((0 - [stocks_before_conv]) * [area]) * [carbon_fraction] - [cs_removed]";
            // The documentation column stays hidden, and the action buttons are placed under
            // grpDoc3.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            // This lookup throws if band 0 has no documentation column once CreateActionButtons
            // has run.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Totals are kept only for area and carbon_change. Both sums appear in the band
            // footer.
            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum, e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn);
            // UseSummaryPositionColumn places each sum under its own column. For example,
            // carbon_change values of -14 and 6 give a footer total of -8.
            e.Layout.Bands[0].Summaries.Add("sumCarbonChange", SummaryType.Sum, e.Layout.Bands[0].Columns["carbon_change"], SummaryPosition.UseSummaryPositionColumn);
            // The footer caption is localized through the grid control's own text.
            // changeDynamicTexts sets it again on a language change.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            // Passing null styles the grid without any preference-change arguments. The label
            // heights set below come after this call.
            UltraUtilities.ApplyStyle2Grid(Grid, null);
            // Only the land-use group labels get fixed heights, and they are set after
            // ApplyStyle2Grid has styled the grid.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);
            // Only the heights are given (80 and 60), with a width of 0. The third-tier land-use
            // caption sits under the empty second tier.
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);

            // Rows are sorted ascending by the final custom land type, using a comparer specific
            // to that column.
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = SortIndicator.Ascending;
        }
        /// <summary>
        /// Runs for each row as the grid creates it, and again when that row is re-initialized.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // The grid must be bound to a DataView or DataTable. Any other list object makes this
            // cast throw.
            DataRowView rv = (DataRowView)e.Row.ListObject;
            // Cell state is derived from the underlying DataRow, not from the displayed cell
            // values.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, rv.Row);
        }
        #endregion

        #region Localization
        /// <summary>
        /// Every caption property goes through Data4UC. Data4UC must be assigned before Load fires
        /// and before the grid lays out, or these calls throw NullReferenceException.
        /// </summary>
        private string getText(int id)
        {
            // The text is fetched again on every call. Nothing is cached here, so a language
            // switch in Data4UC shows up on the next read.
            return Data4UC.getText(id);
        }
        private string getText(Control ctrl)
        {
            // The lookup is keyed by the control, not by an id. The grid itself is passed to
            // obtain the summary footer caption.
            return Data4UC.getText(ctrl);
        }
        #endregion

        /// <summary>
        /// Only the save button follows the enabled flag. The other buttons are unaffected.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }
        /// <summary>
        /// Change static texts (Label, Button) according to choosen language
        /// </summary>
        private void changeStaticTexts()
        {
            // Legend labels get ": " appended after the localized text, so "Sector" becomes
            // "Sector: ". The value labels lblSector, lblCategory, lblSubCategory and lblSheet are
            // not changed.
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));
            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnRowSave.Text = getText(btnRowSave);
            // These three buttons take their texts by id rather than by control, unlike the other
            // buttons above.
            btnLandTypeManager.Text = getText(671);
            btnResetData.Text = getText(678);
            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// Change dynamic texts (generated programatically) according to choosen language
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                // layout texts
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    // setGridHeaderTexts indexes fourteen group keys, and any key missing from the
                    // collection makes it throw. This check only ensures that some groups exist.
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }
                // values texts
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Redraws the cells so texts that depend on the language are read again. The
                    // data is not reloaded.
                    Grid.Rows.Refresh(RefreshRow.RefreshDisplay);
                }
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    // The footer caption is reset separately because it does not belong to any
                    // group. It uses the same lookup as grid_InitializeLayout.
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }
        }

        /// <summary>
        /// Only captions that come from localized texts are reset here. The symbols, "0.5" and the
        /// equation caption do not depend on the language and are left as set in
        /// grid_InitializeLayout.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Group lookups are by key, and each caption is rebuilt from the same properties
            // grid_InitializeLayout used, so both methods give identical text in a given language.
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
            gc["grpGrowthRate2"].Header.Caption = Table59;
            gc["grpCsRemoved2"].Header.Caption = Table51;
        }

        /// <summary>
        /// Only the static texts are set here. Grid captions are built in grid_InitializeLayout and
        /// refreshed in changeDynamicTexts.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            // Attached to Load in InitializeComponent. Data4UC must already be set, because every
            // text goes through it.
            changeStaticTexts();
        }

        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            // Nothing here refreshes the grid after the manager opens, unlike the time-series
            // button, which reactivates the control.
            Program.MainForm.OpenLandTypeManager();
        }

        private void btnResetData_Click(object sender, EventArgs e)
        {
            // Reset is offered only when the worksheet implements IDataResetable. It runs only
            // after the user answers Yes, and then the grid is refilled.
            IDataResetable dataResetable = Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable;
            // When the worksheet does not support reset, the click does nothing and shows no
            // message.
            if (dataResetable == null)
            {
                return;
            }
            // The message text and title both come from getText. Any answer other than Yes,
            // including closing the box, cancels the reset.
            DialogResult res = MessageBox.Show(getText(677), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (res != DialogResult.Yes)
            {
                return;
            }
            // The reset applies to the current inventory. The refill below runs without setting
            // Initialization to true, unlike OnUCActivate.
            dataResetable.ResetData(ShrItems.CurrentInventory);
            Data4UC.FillData(this);
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog receives this control and the shared worksheet. ShowDialog is modal, so
            // OnUCActivate runs only after the form closes.
            FormTimeseriesDataEntry form = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            form.ShowDialog(this);
            // Reactivating after the dialog reloads rows changed in the time-series form and
            // raises the gas event again.
            OnUCActivate();
        }

        /// <summary>
        /// Raised from raiseSelectedGasChanged, which OnUCActivate calls before FillData.
        /// Subscribers therefore see the gas before the grid is refilled.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// The value is not cached, so each read calls MngGas.GetItem again.
        /// </summary>
        public Gas SelectedGas
        {
            // The gas is always the item with id 1, whatever the state of the control.
            get { return Managers.MngGas.GetItem(1); }
        }

        /// <summary>
        /// The handler is invoked with no check for whether the control is initializing.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            // With no subscribers the call does nothing. Otherwise every subscriber receives this
            // control as the sender and new GasArgs.
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
            }
        }

        /// <summary>
        /// The distributor subscriptions are removed only in OnUCDeactivate, not here. base.Dispose
        /// disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built setup. Controls are created, layout is suspended while their properties
        /// are set and they are nested, and then layout resumes. The grid's BeginInit/EndInit pair
        /// brackets its configuration, lblFootNote reads its text from resources, and btnRowSave
        /// and btnResetData are created hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucTP3B2_4));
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
            this.lblFootNote = new System.Windows.Forms.Label();
            this.btnTSEntry = new System.Windows.Forms.Button();
            this.btnResetData = new System.Windows.Forms.Button();
            this.btnLandTypeManager = new System.Windows.Forms.Button();
            this.grid3B2_4 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid3B2_4)).BeginInit();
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
            this.gbxData.Controls.Add(this.lblFootNote);
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.btnResetData);
            this.gbxData.Controls.Add(this.btnLandTypeManager);
            this.gbxData.Controls.Add(this.grid3B2_4);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.btnRowSave);
            this.gbxData.Location = new System.Drawing.Point(6, 81);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new System.Drawing.Size(755, 305);
            this.gbxData.TabIndex = 8;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            // 
            // lblFootNote
            // 
            this.lblFootNote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFootNote.ForeColor = System.Drawing.Color.Red;
            this.lblFootNote.Location = new System.Drawing.Point(6, 216);
            this.lblFootNote.Name = "lblFootNote";
            this.lblFootNote.Size = new System.Drawing.Size(743, 56);
            this.lblFootNote.TabIndex = 57;
            this.lblFootNote.Text = resources.GetString("lblFootNote.Text");
            // 
            // btnTSEntry
            // 
            this.btnTSEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTSEntry.Location = new System.Drawing.Point(605, 276);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 56;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // btnResetData
            // 
            this.btnResetData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResetData.Location = new System.Drawing.Point(52, 276);
            this.btnResetData.Name = "btnResetData";
            this.btnResetData.Size = new System.Drawing.Size(20, 23);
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
            // grid3B2_4
            // 
            this.grid3B2_4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid3B2_4.DisplayLayout.Appearance = appearance1;
            this.grid3B2_4.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid3B2_4.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid3B2_4.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid3B2_4.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid3B2_4.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid3B2_4.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid3B2_4.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid3B2_4.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid3B2_4.Location = new System.Drawing.Point(6, 15);
            this.grid3B2_4.Name = "grid3B2_4";
            this.grid3B2_4.Size = new System.Drawing.Size(743, 198);
            this.grid3B2_4.TabIndex = 26;
            this.grid3B2_4.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid3B2_4.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid3B2_4.AfterExitEditMode += new System.EventHandler(this.grid_AfterExitEditMode);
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
            this.btnRowSave.Location = new System.Drawing.Point(22, 276);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(24, 23);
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
            this.lblCategory.Size = new System.Drawing.Size(49, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Cropland";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(212, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "Annual change in carbon stocks in biomass";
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
            // ucTP3B2_4
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP3B2_4";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.uc_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid3B2_4)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
