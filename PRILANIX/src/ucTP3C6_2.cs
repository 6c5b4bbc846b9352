/*
 * Shows nitrogen inputs in a grid, one row per region, manure management system and livestock,
 * plus a calculated column for available nitrogen with footer sums. The host must set Data4UC
 * first, because every caption and the gas list come through it. Load puts the single N2O gas in
 * the gas box, and OnUCActivate announces the selected gas through SelectedGasChanged and then
 * hands the control to Data4UC.FillData. Grid layout events build a three-level header tree and
 * apply column rules, and language or color events from the distributor re-caption or restyle the
 * grid and its dropdowns. The shared Initialization flag makes grid_InitializeRow skip its row
 * checks and makes SelectedGas raise its event even when the gas has not changed.
 */
namespace PRILANIX
{
    using System;
    using System.Windows.Forms;
    using System.Linq;
    using System.Drawing;
    using System.ComponentModel;
    using System.Data;

    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win;

    using Spirit.TranslationManager;
    using MimeVex.Common.Events;
    using MimeVex.Common.Events.Args;

    public partial class ucTP3C6_2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Private fields

        /// <summary>
        /// Backs the Translator property; the text lookups in this class go through Data4UC, not
        /// through this field.
        /// </summary>
        private ITranslator trans;
        /// <summary>
        /// Supplied from outside through EmissionFactors; changeDynamicTexts re-captions its value,
        /// uncertainty and remark columns only when it is non-null and has a band.
        /// </summary>
        private UltraDropDown emissionFactors;
        /// <summary>
        /// Source of translated texts, the gas manager and worksheets. getText casts it to
        /// IData4UC, so it must be set before any legend is read, before Load and before
        /// OnUCActivate.
        /// </summary>
        private IData4WorksheetUC data4UC;

        /// <summary>
        /// While true, grid_InitializeRow returns early and the SelectedGas setter raises its event
        /// even for an unchanged gas.
        /// </summary>
        private bool initialization;
        private Utilities util = null;

        /// <summary>
        /// Created on first call to getNitrogenFractionUdd. Until then it is null and
        /// changeDynamicTexts skips it.
        /// </summary>
        private UltraDropDown uddFractions;

        #endregion

        #region Public properties

        /// <summary>
        /// Kept so OnUCDeactivate can unsubscribe the same two handlers the constructor attached.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// The distributor must not be null, since the constructor subscribes to it at once.
        /// Initialization stays true across InitializeComponent, so any InitializeRow raised while
        /// the designer wires up the grid returns early. The gas handler is attached after
        /// InitializeComponent, so the item added in Load triggers it when it is selected.
        /// </summary>
        public ucTP3C6_2(IEventDistributor eventDistributor)
        {
            this.Initialization = true;
            InitializeComponent();
            this.util = Utilities.Instance;

            EventDistributor = eventDistributor;
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(this.OnLanguageChanged);

            cbxGas.SelectedIndexChanged += new EventHandler(this.cbxGas_SelectedIndexChanged);
            // The combo shows the FullName of each Gas item it holds.
            cbxGas.DisplayMember = "FullName";

            this.Initialization = false;
        }

        /// <summary>
        /// Static captions come first, then grid headers, row refresh and dropdown columns, which
        /// read the same translated texts.
        /// </summary>
        void OnLanguageChanged(object sender, LanguageArgs e)
        {
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }

        /// <summary>
        /// Restyles the grid and any column value list that is itself a grid-based control, such as
        /// an attached dropdown. Plain value lists are left as they are.
        /// </summary>
        void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);

                foreach (UltraGridColumn c in Grid.DisplayLayout.Bands[0].Columns)
                {
                    if (c.ValueList != null && c.ValueList is UltraGridBase)
                    {
                        UltraUtilities.ApplyStyle2Grid(c.ValueList, e);
                    }
                }
            }
        }

        /// <summary>
        /// Public so the host can also suppress row checks and force gas notifications, as
        /// OnUCActivate does.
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

        public ITranslator Translator
        {
            get
            {
                return this.trans;
            }

            set
            {
                this.trans = value;
            }
        }

        public UltraDropDown EmissionFactors
        {
            get
            {
                return this.emissionFactors;
            }

            set
            {
                this.emissionFactors = value;
            }
        }

        /// <summary>
        /// Exposes the designer-created grid; the layout and row events in this class are wired to
        /// it.
        /// </summary>
        public UltraGrid Grid
        {
            get
            {
                return this.grid3C6_2;
            }
        }

        /// <summary>
        /// Always null; this control has no fuel combo, so callers of the interface must expect
        /// null.
        /// </summary>
        public ComboBox FuelTypes
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Always null, for the same reason: no such combo exists on this control.
        /// </summary>
        public ComboBox GasWTS
        {
            get
            {
                return null;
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
        /// Always null; row deletion is also switched off in grid_InitializeLayout.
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

        public string Sector
        {
            get
            {
                return this.lblSector.Text;
            }
        }

        /// <summary>
        /// The setter trims surrounding whitespace before display, so a null value throws.
        /// </summary>
        public string Category
        {
            get
            {
                return this.lblCategory.Text;
            }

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
        /// <summary>
        /// The setter trims like Category, and a null value throws here too.
        /// </summary>
        public string SubCategory
        {
            get
            {
                return this.lblSubCategory.Text;
            }

            set
            {
                this.lblSubCategory.Text = value.Trim();
            }
        }

        /// <summary>
        /// Each legend property looks up its text by numeric id on every read, so captions built
        /// from it follow the current language. Reading one before Data4UC is set fails.
        /// </summary>
        private string LegendInputType { get { return getText(842); } }

        private string LegendSubcategories { get { return getText(666); } }

        private string LegendN2ONEmmision { get { return getText(852); } }

        private string LegendN2OEmmision { get { return getText(205); } }

        private string LegendMMS { get { return getText(693); } }

        private string LegendMMSCategory { get { return getText(1151); } }

        private string LegendLivestockCategory { get { return getText(566); } }

        private string LegendLivestock { get { return getText(820); } }

        private string LegendRegion { get { return getText(404); } }

        /// <summary>
        /// Format order puts the name first, a line break second and the unit in parentheses last.
        /// With name "A" and unit "B" the header shows "A" over "(B)", which the wrapping headers
        /// display on two lines.
        /// </summary>
        private string LegendNumberOfAnimals { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(576), getText(581)); } }

        /// <summary>
        /// Same pattern, but the unit is in square brackets.
        /// </summary>
        private string LegendNitrogenBedding { get { return string.Format("{1}{0}[{2}]", Environment.NewLine, getText(875), getText(877)); } }

        private string LegendTotalNitrogenExcretion { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(690), getText(844)); } }

        /// <summary>
        /// The fixed "(%)" unit matches the 0 to 100 range set on nitrogen_lost_in_mms.
        /// </summary>
        private string LegendNitrogenAmount { get { return string.Format("{1}{0}(%)", Environment.NewLine, getText(874)); } }

        /// <summary>
        /// "(-)" marks a unitless value, matching the 0 to 1 range of nitrogen_fraction.
        /// </summary>
        private string LegendNitrogenFraction { get { return string.Format("{1}{0}(-)", Environment.NewLine, getText(689)); } }

        private string LegendAmountLossNitrogen { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(864), getText(844)); } }

        private string LegendEmissionFactor { get { return string.Format("{1}{0}[{2}]", Environment.NewLine, getText(865), getText(866)); } }

        private string LegendAvaiableNitrogen { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(876), getText(844)); } }

        private string LegendRemark { get { return getText(144); } }

        private string LegendDefaultValue { get { return getText(452); } }

        private string LegendUncertainty { get { return getText(485); } }

        private string LegendRange { get { return getText(613); } }

        private string NK { get { return getText(202); } }

        private string MissingValue { get { return getText(166); } }

        private string Confidential { get { return getText(238); } }

        private string NotOccuring { get { return getText(239); } }

        private string IncludedElsewhere { get { return getText(237); } }

        private string NotEstimated { get { return getText(214); } }

        private string LegendLimestone { get { return getText(829); } }

        private string LegendDolomite { get { return getText(830); } }
        #endregion

        #region Grid events

        /// <summary>
        /// Runs when the grid takes its data layout. It builds the header groups, hides key
        /// columns, adds the calculated column and the footer sums. All translated legends are read
        /// here, so Data4UC must already be set.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // Rows come only from the bound data; users can neither add nor delete them.
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Left;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // Group layout is what lets columns sit inside the nested groups added below.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            // Column headers are hidden, so the group captions act as the only headers.
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Top level of each header stack: short symbols that also appear in the formula
            // caption, or an empty caption.
            e.Layout.Bands[0].Groups.Add("grpRegion", "");
            e.Layout.Bands[0].Groups.Add("grpMMS", "S");
            e.Layout.Bands[0].Groups.Add("grpLivestockCategory", "");
            e.Layout.Bands[0].Groups.Add("grpLivestock", "T");
            e.Layout.Bands[0].Groups.Add("grpNEmms", "NEmms");
            e.Layout.Bands[0].Groups.Add("grpFrac", "Frac(LossMS)");
            e.Layout.Bands[0].Groups.Add("grpN", "N(T)");
            e.Layout.Bands[0].Groups.Add("grpMS", "MS(T,S)");
            e.Layout.Bands[0].Groups.Add("grpNbedding", "NbeddingMS");
            e.Layout.Bands[0].Groups.Add("grpNMMS", "NMMS_Avb");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Middle level: translated legends. setGridHeaderTexts later re-captions several of
            // these by key, so key names must stay in step with it.
            e.Layout.Bands[0].Groups.Add("grpColRegion", LegendRegion);
            e.Layout.Bands[0].Groups["grpColRegion"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRegion"];

            e.Layout.Bands[0].Groups.Add("grpColMMS", LegendMMS);
            e.Layout.Bands[0].Groups["grpColMMS"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpMMS"];

            e.Layout.Bands[0].Groups.Add("grpColLivestockCategory", LegendLivestockCategory);
            e.Layout.Bands[0].Groups["grpColLivestockCategory"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpLivestockCategory"];

            e.Layout.Bands[0].Groups.Add("grpColLivestock", LegendLivestock);
            e.Layout.Bands[0].Groups["grpColLivestock"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpLivestock"];

            e.Layout.Bands[0].Groups.Add("grpColNEmms", LegendTotalNitrogenExcretion);
            e.Layout.Bands[0].Groups["grpColNEmms"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpNEmms"];

            e.Layout.Bands[0].Groups.Add("grpColFrac", LegendNitrogenAmount);
            e.Layout.Bands[0].Groups["grpColFrac"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFrac"];

            e.Layout.Bands[0].Groups.Add("grpColN", LegendNumberOfAnimals);
            e.Layout.Bands[0].Groups["grpColN"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpN"];

            e.Layout.Bands[0].Groups.Add("grpColMS", LegendNitrogenFraction);
            e.Layout.Bands[0].Groups["grpColMS"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpMS"];

            e.Layout.Bands[0].Groups.Add("grpColNbedding", LegendNitrogenBedding);
            e.Layout.Bands[0].Groups["grpColNbedding"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpNbedding"];

            e.Layout.Bands[0].Groups.Add("grpColNMMS", LegendAvaiableNitrogen);
            e.Layout.Bands[0].Groups["grpColNMMS"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpNMMS"];

            e.Layout.Bands[0].Groups.Add("grpColDoc", "");
            e.Layout.Bands[0].Groups["grpColDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // Bottom level: one group per stack that holds the actual column. Only fNMMS has a
            // caption, the formula text.
            e.Layout.Bands[0].Groups.Add("fRegion", "");
            e.Layout.Bands[0].Groups["fRegion"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColRegion"];

            e.Layout.Bands[0].Groups.Add("fMMS", "");
            e.Layout.Bands[0].Groups["fMMS"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColMMS"];

            e.Layout.Bands[0].Groups.Add("fLivestockCategory", "");
            e.Layout.Bands[0].Groups["fLivestockCategory"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColLivestockCategory"];

            e.Layout.Bands[0].Groups.Add("fLivestock", "");
            e.Layout.Bands[0].Groups["fLivestock"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColLivestock"];

            e.Layout.Bands[0].Groups.Add("fNEmms", "");
            e.Layout.Bands[0].Groups["fNEmms"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColNEmms"];

            e.Layout.Bands[0].Groups.Add("fFrac", "");
            e.Layout.Bands[0].Groups["fFrac"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColFrac"];

            e.Layout.Bands[0].Groups.Add("fN", "");
            e.Layout.Bands[0].Groups["fN"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColN"];

            e.Layout.Bands[0].Groups.Add("fMS", "");
            e.Layout.Bands[0].Groups["fMS"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColMS"];

            e.Layout.Bands[0].Groups.Add("fNbedding", "");
            e.Layout.Bands[0].Groups["fNbedding"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColNbedding"];

            // The caption's "10-2" stands for a division by 100, as in the column formula below.
            e.Layout.Bands[0].Groups.Add("fNMMS", "NMMS_Avb = NEMMS * (1- FracLossMS * 10-2) + N(T) * MS(T,S) * NbeddingMS");
            e.Layout.Bands[0].Groups["fNMMS"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColNMMS"];

            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColDoc"];

            // Key columns stay in the data but are hidden. livestock_category_id and
            // mms_default_id are still read in grid_BeforeCellActivate to filter the fraction
            // dropdown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["country_code"].Hidden = true;
            e.Layout.Bands[0].Columns["custom_mms_id"].Hidden = true;
            e.Layout.Bands[0].Columns["mms_default_id"].Hidden = true;
            e.Layout.Bands[0].Columns["livestock_id"].Hidden = true;
            e.Layout.Bands[0].Columns["livestock_category_id"].Hidden = true;
            e.Layout.Bands[0].Columns["emission_factor_abbr"].Hidden = true;

            UltraGridColumn column = null;

            #region Column Definition
            // Every visible data column below is gray and NoEdit, so users cannot type into the
            // bound values.
            e.Layout.Bands[0].Columns["region_name"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fRegion"];
            e.Layout.Bands[0].Columns["region_name"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["region_name"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["region_name"].CellActivation = Activation.NoEdit;
            // Always merges adjacent cells with the same region into one tall cell, whatever the
            // sort order.
            e.Layout.Bands[0].Columns["region_name"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["region_name"].MergedCellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Bands[0].Columns["region_name"].CellMultiLine = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["custom_mms_name"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fMMS"];
            e.Layout.Bands[0].Columns["custom_mms_name"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["custom_mms_name"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["custom_mms_name"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["custom_mms_name"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["custom_mms_name"].CellMultiLine = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["livestock_category_name"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fLivestockCategory"];
            e.Layout.Bands[0].Columns["livestock_category_name"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["livestock_category_name"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["livestock_category_name"].CellActivation = Activation.NoEdit;
            // Livestock columns merge equal neighbours only while the grid is sorted on that
            // column.
            e.Layout.Bands[0].Columns["livestock_category_name"].MergedCellStyle = MergedCellStyle.OnlyWhenSorted;
            e.Layout.Bands[0].Columns["livestock_category_name"].MergedCellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Bands[0].Columns["livestock_category_name"].CellMultiLine = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["livestock_name"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fLivestock"];
            e.Layout.Bands[0].Columns["livestock_name"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["livestock_name"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["livestock_name"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["livestock_name"].MergedCellStyle = MergedCellStyle.OnlyWhenSorted;
            e.Layout.Bands[0].Columns["livestock_name"].MergedCellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Bands[0].Columns["livestock_name"].CellMultiLine = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["nitrogen_excretion"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fNEmms"];
            e.Layout.Bands[0].Columns["nitrogen_excretion"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["nitrogen_excretion"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["nitrogen_excretion"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["nitrogen_excretion"].MergedCellStyle = MergedCellStyle.OnlyWhenSorted;
            // The grid rejects negative excretion values.
            e.Layout.Bands[0].Columns["nitrogen_excretion"].MinValue = 0;

            e.Layout.Bands[0].Columns["nitrogen_lost_in_mms"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fFrac"];
            e.Layout.Bands[0].Columns["nitrogen_lost_in_mms"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["nitrogen_lost_in_mms"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["nitrogen_lost_in_mms"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["nitrogen_lost_in_mms"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["nitrogen_lost_in_mms"].MinValue = 0;
            // A percentage, kept between 0 and 100; the formula divides it by 100.
            e.Layout.Bands[0].Columns["nitrogen_lost_in_mms"].MaxValue = 100;

            e.Layout.Bands[0].Columns["livestock_amount"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fN"];
            e.Layout.Bands[0].Columns["livestock_amount"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["livestock_amount"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["livestock_amount"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["livestock_amount"].MergedCellStyle = MergedCellStyle.OnlyWhenSorted;

            e.Layout.Bands[0].Columns["nitrogen_fraction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fMS"];
            e.Layout.Bands[0].Columns["nitrogen_fraction"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["nitrogen_fraction"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["nitrogen_fraction"].MinValue = 0;
            // A share, kept between 0 and 1, used as a direct multiplier in the formula.
            e.Layout.Bands[0].Columns["nitrogen_fraction"].MaxValue = 1;
            e.Layout.Bands[0].Columns["nitrogen_fraction"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["nitrogen_fraction"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            e.Layout.Bands[0].Columns["nitrogen_bedding"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fNBedding"];
            e.Layout.Bands[0].Columns["nitrogen_bedding"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["nitrogen_bedding"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["nitrogen_bedding"].MinValue = 0;
            e.Layout.Bands[0].Columns["nitrogen_bedding"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["nitrogen_bedding"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            // An unbound column added at layout time, so it holds no stored data and shows only
            // the formula result.
            column = e.Layout.Bands[0].Columns.Add("emissions");
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fNMMS"];
            column.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            column.CellAppearance.TextHAlign = HAlign.Left;
            // Example: excretion 1000, loss 30, 200 animals, fraction 0.5, bedding 2 gives 1000 *
            // 0.7 + 200 * 0.5 * 2 = 700 + 200 = 900.
            column.Formula = "[nitrogen_excretion] * (1 - [nitrogen_lost_in_mms] / 100) + [livestock_amount] * [nitrogen_fraction] * [nitrogen_bedding]";
            column.Tag = UltraUtilities.ColumnTag.total;
            column.MinWidth = 170;

            // The helper gets the band columns and the fDoc group, the last header stack, which
            // has empty captions at every level.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // These three columns are hidden, but grid_InitializeRow and grid_BeforeCellDeactivate
            // read q_nk and e_nk from each row.
            e.Layout.Bands[0].Columns["q_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            #endregion

            #region Footer summary
            // Footer totals for excretion and for the calculated column, each placed under its own
            // column.
            e.Layout.Bands[0].Summaries.Add("sum_nitrogen_excretion", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["nitrogen_excretion"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            // "{0}" shows only the summed number, with no label text before it.
            e.Layout.Bands[0].Summaries["sum_nitrogen_excretion"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissions", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";

            // The footer caption is looked up through the grid control itself; changeDynamicTexts
            // sets it again after a language change.
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
            #endregion

            // Applies the same styling helper that color-scheme changes call, here with no event
            // data.
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);
            // Fixed label heights for the loss-fraction stack, 120 for the legend level and 60 for
            // the bottom level, with width left to the layout.
            e.Layout.Bands[0].Groups["grpColFrac"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 120);
            e.Layout.Bands[0].Groups["fFrac"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 60);

            this.sortGrid();
        }

        /// <summary>
        /// Creates the dropdown on first call and reuses it afterwards. Each call builds a new
        /// DataTable from the worksheet named "worksheet_3C6_2" and binds it. If Data4UC is null or
        /// that worksheet is not a ws3C6_2, the dropdown is returned with whatever source it
        /// already had.
        /// </summary>
        private UltraDropDown getNitrogenFractionUdd()
        {
            if (this.uddFractions == null)
            {
                this.uddFractions = new UltraDropDown();
            }

            this.uddFractions.InitializeLayout += new InitializeLayoutEventHandler(this.udd_InitializeLayout);

            if (this.Data4UC != null)
            {
                ws3C6_2 ws = null;
                if ((ws = this.Data4UC.GetWorksheet("worksheet_3C6_2") as ws3C6_2) != null)
                {
                    DataTable table = new DataTable();
                    // The table's columns are defined before it is filled, and it is bound only
                    // after both steps.
                    ws.InitializeNitrogenFractionTable(table);
                    ws.fillNitrogenFractionTable(table);
                    this.uddFractions.DataSource = table;
                }
            }

            return this.uddFractions;
        }

        /// <summary>
        /// Sets up any dropdown that raises this event. The sender must be an UltraDropDown,
        /// otherwise nothing happens.
        /// </summary>
        private void udd_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            UltraDropDown udd = sender as UltraDropDown;
            if (udd == null) { return; }

            // Display and value are both the "value" column, so choosing a row stores the number
            // itself in the cell.
            udd.DisplayMember = "value";
            udd.ValueMember = "value";

            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;

            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // These key columns are hidden but still exist, because grid_BeforeCellActivate
            // filters on livestock_category_id and mms_default_id.
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["mms_default_id"].Hidden = true;
            e.Layout.Bands[0].Columns["livestock_category_id"].Hidden = true;

            e.Layout.Bands[0].Columns["custom_mms"].AutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.Bands[0].Columns["custom_mms"].CellMultiLine = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["remark"].AutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.Bands[0].Columns["remark"].CellMultiLine = DefaultableBoolean.True;

            // Uses the same caption method as changeDynamicTexts, so a language change resets the
            // very same headers.
            this.setNitrogenFractionColumnTexts(udd.DisplayLayout.Bands[0].Columns);
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["custom_mms"], System.Drawing.Color.LightGray, HAlign.Center);
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["value"], HAlign.Left);
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["range"], System.Drawing.Color.LightGray, HAlign.Right);
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["remark"], System.Drawing.Color.LightGray, 300, HAlign.Center);

            UltraUtilities.ApplyStyle2Grid(udd, null);
        }

        private void sortGrid()
        {
        }

        /// <summary>
        /// Runs for each row when it is bound or refreshed. During initialization it returns early,
        /// so no error or NK state is set then.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (this.Initialization) { return; }

            //Check errors of the new values
            DataRowView drv = (DataRowView)e.Row.ListObject;
            // The row's ListObject must be a DataRowView, so the grid has to be bound to a
            // DataTable or DataView or the cast throws. The row's q_nk and e_nk strings go to the
            // helper together with the data row.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, e.Row.Cells["q_nk"].Value as string, e.Row.Cells["e_nk"].Value as string);
        }

        /// <summary>
        /// Runs as the active cell is about to lose focus and reads that cell's row, so it expects
        /// an active row to exist.
        /// </summary>
        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            UltraUtilities.OnChangeCell(this.Grid.ActiveCell, this.Grid.ActiveRow.Cells["q_nk"].Value as string, this.Grid.ActiveRow.Cells["e_nk"].Value as string);
        }

        private void grid_BeforeCellActivate(object sender, CancelableCellEventArgs e)
        {
            // Only the nitrogen-loss cell narrows its dropdown. Other columns activate without
            // filtering.
            if (e.Cell.Column.Key == "nitrogen_lost_in_mms")
            {
                UltraDropDown udd = e.Cell.ValueListResolved as UltraDropDown;
                // Cells with no dropdown, or with a value list of another kind, are left alone.
                if (udd == null) { return; }

                // Keys that cannot be converted to int fall back to -1 before being used as filter
                // values.
                int livestockCatID = Utilities.Convert2Int32OrDefault(e.Cell.Row.Cells["livestock_category_id"].Value, -1);
                int mmsID = Utilities.Convert2Int32OrDefault(e.Cell.Row.Cells["mms_default_id"].Value, -1);

                // Both filters are applied, so only dropdown rows matching this row's livestock
                // category and its MMS stay visible.
                UltraUtilities.ApplyGenericFilter(udd.DisplayLayout.Bands[0], "livestock_category_id", livestockCatID, true);
                UltraUtilities.ApplyGenericFilter(udd.DisplayLayout.Bands[0], "mms_default_id", mmsID, true);
            }
        }
        #endregion

        /// <summary>
        /// Load handler. It needs Data4UC and its gas manager, and it puts one N2O gas in the box
        /// looked up by formula.
        /// </summary>
        private void ucTP3C4_1_Load(object sender, EventArgs e)
        {
            this.changeStaticTexts();

            // Clearing first keeps the box at that single entry.
            cbxGas.Items.Clear();
            cbxGas.Items.Add(
                   Data4UC.MngGas.GetItem("Formulae", "N2O")
                );

            if (cbxGas.Items.Count > 0)
            {
                // Selecting the entry fires cbxGas_SelectedIndexChanged, which sets SelectedGas,
                // raises SelectedGasChanged and refreshes dynamic texts.
                cbxGas.SelectedIndex = 0;
            }

            this.changeStaticTexts();
        }

        /// <summary>
        /// Called by the host when this worksheet becomes current, and again after time series
        /// entry.
        /// </summary>
        public void OnUCActivate()
        {
            this.Initialization = true;
            // With Initialization true, the setter raises SelectedGasChanged even if the same gas
            // is still selected, and the row refresh inside changeDynamicTexts skips row checks.
            // The handler ignores its arguments, so passing nulls is enough.
            cbxGas_SelectedIndexChanged(null, null);
            this.Initialization = false;

            // The flag is reset before FillData, so rows initialized during the fill do get their
            // error and NK checks.
            Data4UC.FillData(this);
        }

        /// <summary>
        /// Detaches the distributor handlers; the -= works because a new delegate for the same
        /// method and target compares equal.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(this.OnLanguageChanged);
        }

        /// <summary>
        /// SelectedItem is null when nothing is selected, which makes SelectedGas null as well.
        /// </summary>
        private void cbxGas_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SelectedGas = cbxGas.SelectedItem as Gas;
            this.changeDynamicTexts();
        }
        /// <summary>
        /// Only the row-save button follows the enabled state; nothing else on the control changes.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        #region Language support

        /// <summary>
        /// Both lookups cast Data4UC to IData4UC, so it must be set and must implement that
        /// interface.
        /// </summary>
        private string getText(int id) { return ((IData4UC)Data4UC).getText(id); }

        private string getText(Control ctrl) { return ((IData4UC)Data4UC).getText(ctrl); }

        /// <summary>
        /// Legend labels get a trailing ": " added after the translated text; other controls take
        /// the text as is.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);

            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));

            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));

            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));

            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnRowSave.Text = getText(btnRowSave);

            lblGas.Text = getText(lblGas);
            // This button's text comes by numeric id, not by the control.
            btnTSEntry.Text = getText(1242); //Time Series data entry...
        }

        /// <summary>
        /// Updates only what exists at the moment: grid groups, rows and footer once a band is
        /// built, and each dropdown once it has columns. Calls made before layout therefore do
        /// nothing.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                if (this.Grid.DisplayLayout != null &&
                    this.Grid.DisplayLayout.Bands != null &&
                    this.Grid.DisplayLayout.Bands.Count > 0 &&
                    this.Grid.DisplayLayout.Bands[0].Groups != null &&
                    this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }

                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                    // Fires InitializeRow again for every row, so grid_InitializeRow redoes its
                    // row checks unless Initialization is set.
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }

                if (this.Grid.DisplayLayout != null &&
                    this.Grid.DisplayLayout.Bands != null &&
                    this.Grid.DisplayLayout.Bands.Count > 0)
                {
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
                }
            }

            if (this.EmissionFactors != null &&
                    this.EmissionFactors.DisplayLayout != null &&
                    this.EmissionFactors.DisplayLayout.Bands != null &&
                    this.EmissionFactors.DisplayLayout.Bands.Count > 0 &&
                    this.EmissionFactors.DisplayLayout.Bands[0].Columns != null)
            {
                this.setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
            }

            if (this.uddFractions != null &&
                    this.uddFractions.DisplayLayout != null &&
                    this.uddFractions.DisplayLayout.Bands != null &&
                    this.uddFractions.DisplayLayout.Bands.Count > 0 &&
                    this.uddFractions.DisplayLayout.Bands[0].Columns != null)
            {
                this.setNitrogenFractionColumnTexts(this.uddFractions.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// Re-captions groups by key and skips keys that are not in the collection, so it is safe
        /// to call before or after layout.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            if (gc.Exists("grpColMMS")) { gc["grpColMMS"].Header.Caption = LegendMMS; }
            if (gc.Exists("grpColLivestockCategory")) { gc["grpColLivestockCategory"].Header.Caption = LegendLivestockCategory; }
            if (gc.Exists("grpColLivestock")) { gc["grpColLivestock"].Header.Caption = LegendLivestock; }
            if (gc.Exists("grpColNEmms")) { gc["grpColNEmms"].Header.Caption = LegendTotalNitrogenExcretion; }
            if (gc.Exists("grpColFrac")) { gc["grpColFrac"].Header.Caption = LegendNitrogenAmount; }
            if (gc.Exists("grpColN")) { gc["grpColN"].Header.Caption = LegendNumberOfAnimals; }
            if (gc.Exists("grpColEF")) { gc["grpColEF"].Header.Caption = LegendEmissionFactor; }
            if (gc.Exists("grpColE")) { gc["grpColE"].Header.Caption = LegendAvaiableNitrogen; }
        }

        /// <summary>
        /// Captions for the emission-factor dropdown, used only when one has been set.
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc)
        {
            if (cc.Exists("value")) { cc["value"].Header.Caption = LegendDefaultValue; }
            if (cc.Exists("uncertainty")) { cc["uncertainty"].Header.Caption = LegendUncertainty; }
            if (cc.Exists("remark")) { cc["remark"].Header.Caption = LegendRemark; }
        }

        /// <summary>
        /// Captions for the fraction dropdown; each column is renamed only if it exists.
        /// </summary>
        private void setNitrogenFractionColumnTexts(Infragistics.Win.UltraWinGrid.ColumnsCollection cc)
        {
            if (cc.Exists("custom_mms")) { cc["custom_mms"].Header.Caption = LegendMMS; }
            if (cc.Exists("value")) { cc["value"].Header.Caption = LegendDefaultValue; }
            if (cc.Exists("range")) { cc["range"].Header.Caption = LegendRange; }
            if (cc.Exists("remark")) { cc["remark"].Header.Caption = LegendRemark; }
        }
        #endregion

        #region IGasControl Members

        /// <summary>
        /// Raised by the SelectedGas setter whenever it accepts a value.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Sends the gas in a new GasArgs; with no subscribers nothing is sent.
        /// </summary>
        private void RaiseSelectedGasChanged(Gas gas)
        {
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, new GasArgs(){SelectedGas = gas});
            }
        }

        /// <summary>
        /// Read-only to callers and set only from the gas combo handler.
        /// </summary>
        public Gas SelectedGas
        {
            get
            {
                return selectedGas;
            }
            private set
            {
                // Raises only on a real change, except during initialization, when it raises every
                // time so listeners can resync.
                if (selectedGas != value || this.Initialization)
                {
                    selectedGas = value;
                    RaiseSelectedGasChanged(selectedGas);
                }
            }
        }
        private Gas selectedGas;
        #endregion

        /// <summary>
        /// Opens time series entry as a modal dialog, passing this control and the shared current
        /// worksheet.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry frmTSEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frmTSEntry.ShowDialog(this);
            // After the dialog closes, the worksheet is activated again so the gas is re-announced
            // and the data reloaded through FillData.
            this.OnUCActivate();
        }
    }
}
