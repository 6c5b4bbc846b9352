/*
 * Shows a worksheet grid of per-plant rows for the gas chosen in a combo box, where users pick
 * etching and CVD emission factors from one shared drop-down and the grid computes by-product
 * emissions in Gg. On Load the combo is filled with the gases for the current IPCC category and
 * worksheet. OnUCActivate then rebinds the factor table and replays the gas selection, which
 * raises SelectedGasChanged, filters the factors by gas_id and asks Data4UC to fill the grid.
 * grid_InitializeLayout builds a nested tree of header groups and adds the formula column, and
 * entering a factor cell narrows the drop-down to that row and column. Language and colour events
 * from the event distributor retranslate the headers and restyle both grids until OnUCDeactivate
 * unsubscribes, and Data4UC must be assigned before the control loads or activates.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Xml.Xsl;

using Spirit.TranslationManager;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet for by-product fluorinated-gas emissions per plant, from etching and CVD chamber
    /// cleaning, for one selected gas at a time.
    /// </summary>
    public class ucTP2E_T2B_BPG : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Designer container, disposed in Dispose only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Label lblLegendSector;
        private Label lblSector;
        private Label lblLegendSubcategory;
        private GroupBox gbxWorksheet;
        private Button btnUncertainties;
        private Button btnDelSelRows;
        private UltraGrid grid;
        private GroupBox gbxData;
        private Button btnRowSave;
        private Label lblSubCategory;
        private Label lblCategory;
        private Label lblSheet;
        private Label lblLegendSheet;
        private Label lblLegendCategory;
        /// <summary>
        /// Exposed through Translator, but every text in this class is looked up through
        /// Data4UC.getText instead.
        /// </summary>
        private ITranslator trans;
        /// <summary>
        /// Supplies the factor table, translated texts, the gas manager and the grid fill. It is
        /// assigned from outside through Data4UC, and most methods here dereference it without a
        /// null check.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// One list instance serves both factor columns, so its row filters are whatever the most
        /// recently entered factor cell left behind.
        /// </summary>
        private UltraDropDown emissionFactors;
        private Button btnTSEntry;
        private ComboBox cbxGas;
        private Label lblGas;
        /// <summary>
        /// Set to true only for the span of the factor-table rebind in OnUCActivate, and false
        /// otherwise.
        /// </summary>
        private bool initialization;

        /// <summary>
        /// Kept so OnUCDeactivate can unsubscribe from the same distributor the constructor
        /// subscribed to.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Needs a non-null distributor, because both of its events are subscribed here without a
        /// check.
        /// </summary>
        public ucTP2E_T2B_BPG(IEventDistributor eventDistributor)
        {
            // Must run first: cbxGas and the grid are created inside it, and cbxGas is subscribed
            // to at the end of this constructor.
            InitializeComponent();
            Initialization = false;
            EventDistributor = eventDistributor;
            // The drop-down must exist before the grid's InitializeLayout assigns it as ValueList
            // to both factor columns.
            EmissionFactors = new UltraDropDown();
            // EmissionFactors is created here rather than in the designer. Its layout handler must
            // be attached before OnUCActivate first sets its DataSource, or the column setup there
            // never runs.
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);

            // Colour changes restyle both the worksheet grid and the factor drop-down.
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            // Language changes retranslate labels, group captions and row contents.
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);

            // SelectionChangeCommitted fires on a user's choice only. Programmatic refreshes call
            // the handler directly, as OnUCActivate does.
            cbxGas.SelectionChangeCommitted += new EventHandler(cbxGas_SelectionChangeCommitted);
        }

        /// <summary>
        /// Static labels are translated before the grid headers, and the grid rows are reloaded
        /// last, inside changeDynamicTexts.
        /// </summary>
        void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Reapplies the shared grid style with the new preferences carried in the event arguments.
        /// </summary>
        void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Either component may still be null when the event arrives.
            if (Grid != null) UltraUtilities.ApplyStyle2Grid(Grid, e);
            if (EmissionFactors != null) UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
        }

        #region Implementation of IWorksheetUC

        /// <summary>
        /// Requires Data4UC and its SelectedIPCCCategory to be set. It is also called after the
        /// time series dialog closes, so it must stay safe to repeat.
        /// </summary>
        public void OnUCActivate()
        {
            // Marks the rebind below as programmatic.
            Initialization = true;
            // solves the dirty-doc problem
            EmissionFactors.DataSource = null;
            // The factor table is rebound on every activation. Initialization stays true while the
            // rebind happens, so code that reads the flag can tell this rebind apart from user
            // changes.
            EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode });
            // Cleared right after binding, so user edits that follow are not treated as part of
            // the rebind.
            Initialization = false;

            // Replays the gas selection against the freshly bound factor table, so the gas_id
            // filter is applied and the grid is refilled. If no gas is selected, the handler
            // returns early and the grid is not refilled.
            cbxGas_SelectionChangeCommitted(cbxGas, new EventArgs());
        }

        /// <summary>
        /// Method performs important deactivation cleanup
        /// </summary>
        public void OnUCDeactivate()
        {
            // Removal works with new delegate instances because delegates with the same target and
            // method compare equal. Only the constructor subscribes, so after this call language
            // and colour changes no longer reach this control.
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            // The matching removal for the language subscription made in the constructor.
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        #endregion

        /// <summary>
        /// Public so that other code can check whether the factor table is being rebound.
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// Must be set before Load, because loading the gas list and every text lookup go through
        /// it.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get { return this.data4UC; }
            set { this.data4UC = value; }
        }

        /// <summary>
        /// Plain storage for the translator; nothing in this class reads it.
        /// </summary>
        public ITranslator Translator
        {
            get { return this.trans; }
            set { this.trans = value; }
        }

        /// <summary>
        /// The grid columns receive whichever instance this holds at the time grid_InitializeLayout
        /// runs.
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            get { return this.emissionFactors; }
            set { this.emissionFactors = value; }
        }

        #region Implementation of IWorksheetUC

        /// <summary>
        /// Read-only, and returns the designer-created grid.
        /// </summary>
        public UltraGrid Grid
        {
            get { return this.grid; }
        }

        /// <summary>
        /// This sheet has no fuel or gas-with-time-series combo, so callers receive null.
        /// </summary>
        public ComboBox FuelTypes
        {
            get { return null; }
        }

        public ComboBox GasWTS
        {
            get { return null; }
        }

        /// <summary>
        /// The designer hides and disables this button, and SetControls is the only code here that
        /// changes its Enabled state.
        /// </summary>
        public Button BtnRowSave
        {
            get { return this.btnRowSave; }
        }

        /// <summary>
        /// Hidden and disabled in the designer, and nothing in this class enables it.
        /// </summary>
        public Button BtnDelRows
        {
            get { return this.btnDelSelRows; }
        }

        /// <summary>
        /// This class attaches no Click handler to the uncertainties button.
        /// </summary>
        public Button BtnUncertainties
        {
            get { return this.btnUncertainties; }
        }

        /// <summary>
        /// Read-only, and returns the designer text, because changeStaticTexts translates only the
        /// legend labels and not this value label.
        /// </summary>
        public string Sector
        {
            get { return this.lblSector.Text; }
        }

        public string Category
        {
            get { return this.lblCategory.Text; }
            // A null value throws on Trim. Surrounding blanks are dropped before display.
            set { this.lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Same rule as Category: a null value throws, and surrounding blanks are dropped.
        /// </summary>
        public string SubCategory
        {
            get { return this.lblSubCategory.Text; }
            set { this.lblSubCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Read-only, and keeps the designer text for the sheet title.
        /// </summary>
        public string Sheet
        {
            get { return this.lblSheet.Text; }
        }

        #endregion

        #region Header Legend Texts

        /// <summary>
        /// Wrapping the text in "{0}" returns it unchanged, except that a null text becomes an
        /// empty string. LegendEtching and LegendBpGas use the same wrapper.
        /// </summary>
        private string LegendCVD
        {
            get { return string.Format("{0}", getText(1821)); }
        }

        private string LegendEtching
        {
            get { return string.Format("{0}", getText(1822)); }
        }

        /// <summary>
        /// Returned as looked up, without the format wrapper, so a null text stays null.
        /// </summary>
        private string LegendPlant
        {
            get { return getText(1764); }
        }

        private string LegendBpGas
        {
            get { return string.Format("{0}", getText(1828)); }
        }

        private string LegendConsumption
        {
            // {1} is the translated text and {0} a line break, so the unit sits on a second header
            // line.
            get { return string.Format("{1}{0}(kg)", Environment.NewLine, getText(1820)); }
        }

        private string LegendEmissionFactor
        {
            // The symbol B stays fixed next to the translated text, and the unit is built from two
            // translated parts.
            get { return string.Format("{1}, B{0}({2}/{3})", Environment.NewLine, getText(220), getText(1829), getText(1830)); }
        }

        /// <summary>
        /// Translated name, then the fixed symbol hi, then a line break and the unit text 162 in
        /// parentheses. The control and destroyed legends use the same unit text with the symbols
        /// ai and di.
        /// </summary>
        private string LegendHeel
        {
            get { return string.Format("{1}, hi{0}({2})", Environment.NewLine, getText(1818), getText(162)); }
        }

        private string LegendEmissionControl
        {
            get { return string.Format("{1}, ai{0}({2})", Environment.NewLine, getText(1823), getText(162)); }
        }

        private string LegendDestroyed
        {
            get { return string.Format("{1}, di{0}({2})", Environment.NewLine, getText(1831), getText(162)); }
        }

        /// <summary>
        /// Only the name is translated here; the symbol BPEi and the unit Gg are fixed.
        /// </summary>
        private string LegendEmissionsGg
        {
            get { return string.Format("{1} i, BPEi{0}(Gg)", Environment.NewLine, getText(1832)); }
        }

        #endregion

        /// <summary>
        /// Runs when the grid gets its data. It looks up by key the bound columns record_id, plant,
        /// bp_gas, heel, the etching and CVD consumption, factor, control and destroyed columns,
        /// documentation and e_nk.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Lets the grid show the row and cell errors stored on the bound DataRow, which
            // DataRowView exposes through IDataErrorInfo.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // Allows an add-new row even though almost every column below is read-only.
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            // Rows cannot be deleted from the grid.
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            // Row heights are sized to fit the wrapped content.
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;

            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            // Summary values appear centred on light green, the same colour as the computed em_gg
            // cells.
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // With GroupLayout, the position of each column comes from its ParentGroup link below,
            // not from its order in the table.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            // Column headers are hidden. All captions come from nested groups: top sections,
            // letter groups A–K, caption groups col*, then the f* groups that hold the columns.
            e.Layout.Bands[0].ColHeadersVisible = false;

            #region Groups

            // There are four top groups: grpH1 holds plant and the letters A and B, grpEtching
            // holds C to F, grpCvd holds G to J, and grpH2 holds K and the documentation buttons.
            // grpH1 and grpH2 have empty captions.
            e.Layout.Bands[0].Groups.Add("grpH1", "");
            e.Layout.Bands[0].Groups.Add("grpEtching", LegendEtching);
            e.Layout.Bands[0].Groups.Add("grpCvd", LegendCVD);
            e.Layout.Bands[0].Groups.Add("grpH2", "");

            e.Layout.Bands[0].Groups.Add("grp1", "");
            // Group keys are looked up again by setGridHeaderTexts, so a renamed key must change
            // in both places.
            e.Layout.Bands[0].Groups["grp1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH1"];

            // The letter groups carry fixed captions that are never translated, so they keep
            // matching the letters used in the fK formula caption.
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups["grpA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH1"];

            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups["grpB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH1"];

            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups["grpC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEtching"];

            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups["grpD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEtching"];

            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups["grpE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEtching"];

            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups["grpF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEtching"];

            e.Layout.Bands[0].Groups.Add("grpG", "G");
            e.Layout.Bands[0].Groups["grpG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCvd"];

            e.Layout.Bands[0].Groups.Add("grpH", "H");
            e.Layout.Bands[0].Groups["grpH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCvd"];

            e.Layout.Bands[0].Groups.Add("grpI", "I");
            e.Layout.Bands[0].Groups["grpI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCvd"];

            e.Layout.Bands[0].Groups.Add("grpJ", "J");
            e.Layout.Bands[0].Groups["grpJ"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCvd"];

            e.Layout.Bands[0].Groups.Add("grpK", "K");
            e.Layout.Bands[0].Groups["grpK"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH2"];

            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            e.Layout.Bands[0].Groups["grpDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH2"];

            // The col groups carry the translated captions. setGridHeaderTexts rewrites these same
            // keys when the language changes.
            e.Layout.Bands[0].Groups.Add("col1", LegendPlant);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            // Fixed label heights keep the multi-line captions from being clipped.
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);

            // Each col group below col1 takes its caption from a legend property and hangs under
            // the letter group with the same letter.
            e.Layout.Bands[0].Groups.Add("colA", LegendBpGas);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("colB", LegendHeel);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("colC", LegendConsumption);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("colD", LegendEmissionFactor);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];

            e.Layout.Bands[0].Groups.Add("colE", LegendEmissionControl);
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];

            e.Layout.Bands[0].Groups.Add("colF", LegendDestroyed);
            e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];

            e.Layout.Bands[0].Groups.Add("colG", LegendConsumption);
            e.Layout.Bands[0].Groups["colG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpG"];

            e.Layout.Bands[0].Groups.Add("colH", LegendEmissionFactor);
            e.Layout.Bands[0].Groups["colH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH"];

            e.Layout.Bands[0].Groups.Add("colI", LegendEmissionControl);
            e.Layout.Bands[0].Groups["colI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpI"];

            e.Layout.Bands[0].Groups.Add("colJ", LegendDestroyed);
            e.Layout.Bands[0].Groups["colJ"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpJ"];

            e.Layout.Bands[0].Groups.Add("colK", LegendEmissionsGg);
            e.Layout.Bands[0].Groups["colK"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpK"];

            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // The f groups are the innermost level and hold the actual columns. Only fK has a
            // caption, and only f1 gets a fixed label height.
            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 50);

            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];

            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];

            e.Layout.Bands[0].Groups.Add("fC", "");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];

            e.Layout.Bands[0].Groups.Add("fD", "");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];

            e.Layout.Bands[0].Groups.Add("fE", "");
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];

            e.Layout.Bands[0].Groups.Add("fF", "");
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colF"];

            e.Layout.Bands[0].Groups.Add("fG", "");
            e.Layout.Bands[0].Groups["fG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colG"];

            e.Layout.Bands[0].Groups.Add("fH", "");
            e.Layout.Bands[0].Groups["fH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colH"];

            e.Layout.Bands[0].Groups.Add("fI", "");
            e.Layout.Bands[0].Groups["fI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colI"];

            e.Layout.Bands[0].Groups.Add("fJ", "");
            e.Layout.Bands[0].Groups["fJ"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colJ"];

            // The letters match the groups: B heel, C/G consumption, D/H factor, E/I control, F/J
            // destroyed, for etching and CVD respectively.
            e.Layout.Bands[0].Groups.Add("fK", "K=(1-B)*{C*D*(1-E*F)+G*H*(1-I*J)}/10^6");
            e.Layout.Bands[0].Groups["fK"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colK"];

            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            #endregion

            #region Columns

            // The record key stays in the bound data but is not shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            e.Layout.Bands[0].Columns["plant"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            // Every data column except the two factor columns is read-only and grey. Users only
            // pick or type emission factors here.
            e.Layout.Bands[0].Columns["plant"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["plant"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["plant"].MergedCellStyle = MergedCellStyle.Never;

            // The cells of this column hold Gas objects, which grid_AfterCellActivate reads to
            // filter the factor list.
            e.Layout.Bands[0].Columns["bp_gas"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["bp_gas"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["bp_gas"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["bp_gas"].Width = 80;

            e.Layout.Bands[0].Columns["heel"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["heel"].CellAppearance.TextHAlign = HAlign.Center;
            // The skip tag marks input columns that UltraUtilities treats differently from the
            // ef_value and total_gg columns. The heel and the other grey inputs all carry it.
            e.Layout.Bands[0].Columns["heel"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["heel"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["heel"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["cons_etching"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["cons_etching"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["cons_etching"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["cons_etching"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["cons_etching"].CellAppearance.BackColor = Color.LightGray;

            // Unlike its neighbours, the etching factor column is left editable: it takes a value
            // from the list or a typed number.
            e.Layout.Bands[0].Columns["ef_value_etching"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["ef_value_etching"].CellAppearance.TextHAlign = HAlign.Center;
            // Emission factors below zero are rejected by the grid.
            e.Layout.Bands[0].Columns["ef_value_etching"].MinValue = 0;
            // Assigning the list turns the cell into a drop-down of factors from the bound factor
            // table.
            e.Layout.Bands[0].Columns["ef_value_etching"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value_etching"].Tag = UltraUtilities.ColumnTag.ef_value;

            e.Layout.Bands[0].Columns["ec_etching"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            e.Layout.Bands[0].Columns["ec_etching"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["ec_etching"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["ec_etching"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["ec_etching"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["dec_etching"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
            e.Layout.Bands[0].Columns["dec_etching"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["dec_etching"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["dec_etching"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["dec_etching"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["cons_cvd"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fG"];
            e.Layout.Bands[0].Columns["cons_cvd"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["cons_cvd"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["cons_cvd"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["cons_cvd"].CellAppearance.BackColor = Color.LightGray;

            // The CVD factor column mirrors the etching one: same minimum, same shared list and
            // same tag.
            e.Layout.Bands[0].Columns["ef_value_cvd"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fH"];
            e.Layout.Bands[0].Columns["ef_value_cvd"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["ef_value_cvd"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value_cvd"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value_cvd"].Tag = UltraUtilities.ColumnTag.ef_value;

            e.Layout.Bands[0].Columns["ec_cvd"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fI"];
            e.Layout.Bands[0].Columns["ec_cvd"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["ec_cvd"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["ec_cvd"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["ec_cvd"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["dec_cvd"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fJ"];
            e.Layout.Bands[0].Columns["dec_cvd"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["dec_cvd"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["dec_cvd"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["dec_cvd"].CellAppearance.BackColor = Color.LightGray;

            // Columns.Add creates a column with no counterpart in the bound table, so its value
            // exists only in the grid.
            UltraGridColumn fKcol = e.Layout.Bands[0].Columns.Add("em_gg");
            fKcol.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fK"];
            fKcol.CellAppearance.BackColor = Color.LightGreen;
            fKcol.CellAppearance.TextHAlign = HAlign.Center;
            // em_gg is an unbound column computed by the grid from the bracketed column keys, so
            // renaming any source column breaks the formula silently. It follows the caption
            // K=(1-B)*{C*D*(1-E*F)+G*H*(1-I*J)}/10^6. The division by 10^6 turns kg into Gg. For
            // example, heel 0.1, etching consumption 1000 kg, factor 0.2, control 0.5, destroyed
            // 0.9, no CVD use: 0.9*(1000*0.2*(1-0.45)) = 99 kg = 0.000099 Gg.
            fKcol.Formula = "((1-[heel])*([cons_etching]*[ef_value_etching]*(1-[ec_etching]*[dec_etching]) + ";
            fKcol.Formula += "[cons_cvd]*[ef_value_cvd]*(1-[ec_cvd]*[dec_cvd]))) / 1000000";
            // The total_gg tag and the skip and ef_value tags are read by UltraUtilities to tell
            // column roles apart.
            fKcol.Tag = UltraUtilities.ColumnTag.total_gg;
            // The NK button on the total column calls grid_Emissions_NK_Click, which toggles the
            // hidden e_nk value of the active row.
            UltraUtilities.AddNKButtonControl2Column(fKcol, grid_Emissions_NK_Click);

            // Action buttons are placed in the fDoc group at the right end of the layout.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // Both columns stay in the data. InitializeRow, the NK click and BeforeCellDeactivate
            // all read e_nk.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            #endregion

            // A null preferences argument applies the initial style, before any colour-change
            // event has arrived.
            UltraUtilities.ApplyStyle2Grid(grid, null);

        }
        /// <summary>
        /// Runs for each row when it is bound, and again when changeDynamicTexts reloads the rows.
        /// It passes the DataRow behind the grid row and its e_nk text to UltraUtilities.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // The grid must be bound to a DataView, and e_nk must hold a string in every row,
            // because the direct cast rejects DBNull.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, ((DataRowView)e.Row.ListObject).Row, "", (string)e.Row.Cells["e_nk"].Value);
        }

        /// <summary>
        /// Uses Grid.ActiveRow, so it depends on the button click having made its row active.
        /// </summary>
        void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // After the NK state is toggled, the active cell is deactivated so the grid leaves the
            // current cell.
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
                Grid.ActiveCell.Activated = false;
        }

        /// <summary>
        /// The cancel argument is not touched here, so deactivation always goes ahead.
        /// </summary>
        private void grid2B2_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs before every cell deactivation. It needs an active row whose e_nk value is not
            // null.
            UltraUtilities.OnChangeCell(Grid.ActiveCell, "", Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        /// <summary>
        /// Dereferences ActiveCell without a check, so it relies on the grid raising this event
        /// only while a cell is active.
        /// </summary>
        private void grid_AfterCellActivate(object sender, System.EventArgs e)
        {
            string k = Grid.ActiveCell.Column.Key;
            // Only the two factor columns pass this test. Entering any other cell leaves the
            // drop-down filters as they are.
            if (k.StartsWith("ef_value"))
            {
                // The gas in this cell is the row's by-product gas, not the gas chosen in the
                // combo.
                Gas g = Grid.ActiveCell.Row.Cells["bp_gas"].Value as Gas;
                // ef_value_cvd maps to "bpg_cvd". Every other column that starts with ef_value,
                // here only ef_value_etching, maps to "bpg_etch".
                string t = (k == "ef_value_cvd") ? "bpg_cvd" : "bpg_etch";
                // Both factor columns share the one EmissionFactors drop-down. Each time one of
                // them is entered, the list is narrowed to the row's by-product gas and to the
                // process type of that column. The bp_gas cell must hold a Gas.
                UltraUtilities.ApplyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], "bp_gas_id", g.Id, true);
                // For example, entering ef_value_cvd in a row whose by-product gas has Id 7
                // filters the list to bp_gas_id 7 and ef_type "bpg_cvd". The gas_id filter set
                // from the combo is still in place.
                UltraUtilities.ApplyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], "ef_type", t, true);
            }
        }

        /// <summary>
        /// Runs when the factor table is bound in OnUCActivate. It expects that table to have the
        /// columns gas_id, bp_gas_id, ef_type and ef_value.
        /// </summary>
        void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            EmissionFactors.DisplayMember = "ef_value";
            // Display and value are both ef_value, so choosing an entry writes the factor number
            // itself into the cell, not a key.
            EmissionFactors.ValueMember = "ef_value";
            e.Layout.Bands[0].ColHeadersVisible = false;
            // These columns stay in the table only for filtering by gas, by-product gas and
            // process type.
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["bp_gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ef_type"].Hidden = true;
            // Only ef_value stays visible, so the drop-down shows a single centred list of
            // numbers.
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Center;
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }

        /// <summary>
        /// Also called directly from OnUCActivate with the combo as sender, so it must not depend
        /// on the event having come from the user.
        /// </summary>
        void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Gas gas;
            // No ValueMember is set on the combo, so SelectedValue is the Gas item itself.
            if ((gas = (Gas)cbxGas.SelectedValue) == null) return;

            // first raise the gasevent and then re-fill the data, when both events are realized at the same time
            raiseSelectedGasChanged(gas);
            // Restricts the factor list to the chosen gas. The by-product gas and process-type
            // filters are added later, in grid_AfterCellActivate.
            UltraUtilities.ApplyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], "gas_id", gas.Id, true);
            // The control passes itself, so the fill can reach this worksheet's grid and selected
            // gas through the interfaces it implements.
            Data4UC.FillData(this);
        }

        #region Implementation of IWorksheetUC

        /// <summary>
        /// Part of the worksheet interface. Callers switch editing on or off through it, but here
        /// it changes only the save button.
        /// </summary>
        public void SetControls(bool enabled)
        {
            // Only the save button is affected, and it is hidden in the designer.
            this.btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Numeric ids are resolved by Data4UC, so reading any legend property before Data4UC is
        /// set throws.
        /// </summary>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }

        /// <summary>
        /// Looks up a control's text through Data4UC, which receives the control itself.
        /// </summary>
        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Runs on Load and on every language change. Each legend label gets ": " appended, so a
        /// translation "Sector" becomes "Sector: ". The buttons and the gas label get no suffix.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);
            this.lblLegendSector.Text = string.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", getText(this.lblLegendSheet));

            this.btnUncertainties.Text = getText(this.btnUncertainties);
            this.btnTSEntry.Text = getText(1242);
            this.lblGas.Text = getText(247);
        }

        /// <summary>
        /// Both steps are guarded, so a language change before the grid is bound, or while it has
        /// no rows, does nothing to the grid.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (grid != null)
            {
                // A language change can arrive before the grid has a layout, so groups are only
                // renamed once they exist.
                if (grid.DisplayLayout != null && grid.DisplayLayout.Bands != null &&
                    grid.DisplayLayout.Bands.Count > 0 &&
                    grid.DisplayLayout.Bands[0].Groups != null &&
                    grid.DisplayLayout.Bands[0].Groups.Count > 0
                    )
                {
                    setGridHeaderTexts(grid.DisplayLayout.Bands[0].Groups);
                }

                // Reloads the rows so that cell texts built from translated strings are rebuilt.
                if (grid.Rows != null && grid.Rows.Count > 0)
                    grid.Rows.Refresh(RefreshRow.ReloadData);
            }
        }

        /// <summary>
        /// Only these keys are recaptioned. The letter groups, the empty groups and the fK formula
        /// caption keep the texts they were given in grid_InitializeLayout.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // worksheet specific header texts
            gc["grpEtching"].Header.Caption = LegendEtching;
            gc["grpCvd"].Header.Caption = LegendCVD;
            gc["col1"].Header.Caption = LegendPlant;
            gc["colA"].Header.Caption = LegendBpGas;
            gc["colB"].Header.Caption = LegendHeel;
            gc["colC"].Header.Caption = LegendConsumption;
            gc["colD"].Header.Caption = LegendEmissionFactor;
            gc["colE"].Header.Caption = LegendEmissionControl;
            gc["colF"].Header.Caption = LegendDestroyed;
            gc["colG"].Header.Caption = LegendConsumption;
            gc["colH"].Header.Caption = LegendEmissionFactor;
            gc["colI"].Header.Caption = LegendEmissionControl;
            gc["colJ"].Header.Caption = LegendDestroyed;
            gc["colK"].Header.Caption = LegendEmissionsGg;
        }

        #endregion
        #region SelectedGas

        /// <summary>
        /// Raised from cbxGas_SelectionChangeCommitted, both on user choice and when OnUCActivate
        /// replays the selection.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Listeners are read once and checked for null before the call, so raising the event with
        /// no subscribers does nothing.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            // Raised before the grid is refilled, so listeners see the new gas first.
            if (this.SelectedGasChanged != null)
                this.SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
        }
        /// <summary>
        /// SelectedItem returns the same Gas object that the handler reads through SelectedValue,
        /// because the combo has no ValueMember.
        /// </summary>
        public Gas SelectedGas
        {
            // Null when the combo has no selection.
            get { return (Gas)cbxGas.SelectedItem; }

        }

        #endregion SelectedGas

        /// <summary>
        /// Static texts are translated first, then the gas list is loaded.
        /// </summary>
        private void ucTP2B2_Load(object sender, EventArgs e)
        {
            // Labels are translated before the combo is bound, so the gas label has its text
            // before any gas is shown.
            changeStaticTexts();

            // A BindingSource collects the Gas objects, so the combo binds to them directly.
            BindingSource bs = new BindingSource();

            // Lists only the gases registered for the current IPCC category and worksheet. Setting
            // DataSource does not raise SelectionChangeCommitted, because that event fires only on
            // user choice. The first fill of the grid therefore comes from OnUCActivate. Data4UC
            // must be assigned before Load.
            Data4UC.MngGas.LoopAndExecute("IpccCodeWS", (Gas gas) => { bs.Add(gas); },
                                          new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode, SharedItems.Instance.Worksheet));
            // Binding a non-empty list selects its first gas, so OnUCActivate later finds a
            // selection to replay. An empty list leaves the selection null, and the handler then
            // returns early.
            cbxGas.DataSource = bs;
            // FullName is the text shown for each gas, and the Gas object itself stays the value.
            cbxGas.DisplayMember = "FullName";
        }

        /// <summary>
        /// The time series form receives this control and the current worksheet from SharedItems.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry tsForm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            tsForm.ShowDialog(this);
            // The dialog is modal. Reactivating afterwards reloads the factor table and the grid,
            // so values entered in the time series form show up.
            OnUCActivate();
        }

        /// <summary>
        /// Disposes the designer container when it is present, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer code. The grid event handlers and the Load handler are wired here, so renaming
        /// any of those methods means changing them here as well. The label texts set here are the
        /// defaults until changeStaticTexts replaces the legend labels.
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
            this.cbxGas = new System.Windows.Forms.ComboBox();
            this.lblGas = new System.Windows.Forms.Label();
            this.btnTSEntry = new System.Windows.Forms.Button();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnDelSelRows = new System.Windows.Forms.Button();
            this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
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
            this.lblSector.Size = new System.Drawing.Size(184, 13);
            this.lblSector.TabIndex = 1;
            this.lblSector.Text = "Industrial Processes and Product Use";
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
            this.gbxData.Controls.Add(this.cbxGas);
            this.gbxData.Controls.Add(this.lblGas);
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.btnDelSelRows);
            this.gbxData.Controls.Add(this.grid);
            this.gbxData.Controls.Add(this.btnRowSave);
            this.gbxData.Location = new System.Drawing.Point(6, 81);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new System.Drawing.Size(755, 305);
            this.gbxData.TabIndex = 8;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            // 
            // cbxGas
            // 
            this.cbxGas.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxGas.FormattingEnabled = true;
            this.cbxGas.Location = new System.Drawing.Point(42, 11);
            this.cbxGas.Name = "cbxGas";
            this.cbxGas.Size = new System.Drawing.Size(170, 21);
            this.cbxGas.TabIndex = 39;
            // 
            // lblGas
            // 
            this.lblGas.AutoSize = true;
            this.lblGas.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblGas.Location = new System.Drawing.Point(7, 15);
            this.lblGas.Name = "lblGas";
            this.lblGas.Size = new System.Drawing.Size(29, 13);
            this.lblGas.TabIndex = 38;
            this.lblGas.Text = "Gas";
            // 
            // btnTSEntry
            // 
            this.btnTSEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTSEntry.Location = new System.Drawing.Point(605, 277);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 36;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(470, 277);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
            this.btnUncertainties.TabIndex = 19;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // btnDelSelRows
            // 
            this.btnDelSelRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelSelRows.Enabled = false;
            this.btnDelSelRows.Location = new System.Drawing.Point(193, 277);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new System.Drawing.Size(24, 23);
            this.btnDelSelRows.TabIndex = 15;
            this.btnDelSelRows.Text = "Delete selected rows...";
            this.btnDelSelRows.UseVisualStyleBackColor = true;
            this.btnDelSelRows.Visible = false;
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid.DisplayLayout.Appearance = appearance1;
            this.grid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.grid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid.Location = new System.Drawing.Point(6, 35);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(743, 239);
            this.grid.TabIndex = 9;
            this.grid.AfterCellActivate += new System.EventHandler(this.grid_AfterCellActivate);
            this.grid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grid2B2_BeforeCellDeactivate);
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(164, 277);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(23, 23);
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
            this.lblSubCategory.Text = "2.E - Tier 2b";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCategory.Location = new System.Drawing.Point(103, 32);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(98, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Electronics industry";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(407, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "By-product emissions from the gas FCi used in the production process (BPEi) - Tier 2b";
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
            // ucTP2E_T2B_BPG
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP2E_T2B_BPG";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.ucTP2B2_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            this.gbxData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
