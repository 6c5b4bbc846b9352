/*
 * Shows a worksheet grid in which each fuel row works out cruise emissions: the row's LTO share of
 * fuel is turned into TJ, taken away from the total consumption, and multiplied by an emission
 * factor chosen from a dropdown. On load, the gas combo box is filled from Data4UC.MngGas.
 * OnUCActivate then binds the emission-factor table and runs the gas handler, which filters that
 * table by gas, raises SelectedGasChanged and asks Data4UC.FillData to fill the grid. When the
 * grid is bound, grid_InitializeLayout builds a three-level header, formula columns and sums.
 * Data4UC must be assigned before Load or activation, because every text lookup and the data
 * loading go through it.
 */
using System;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;

using MimeVex.Common.Events;
using Spirit.TranslationManager;
using System.Data;
using Infragistics.Win;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace PRILANIX
{
    public class ucTP1A3a_2_T2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region member attributes
            /// <summary>
            /// Translator slot for the Translator property; the texts shown here are looked up
            /// through Data4UC instead.
            /// </summary>
            private ITranslator trans;
            /// <summary>
            /// Supplies texts, the gas list, the emission-factor table and the grid rows; it must
            /// be set before the control loads.
            /// </summary>
            private IData4WorksheetUC data4UC;
            /// <summary>
            /// Dropdown that serves as the value list of the ef_value column; it is built in the
            /// constructor rather than by the designer.
            /// </summary>
            private UltraDropDown emissionFactors;
            /// <summary>
            /// Raised only while OnUCActivate rebinds the emission-factor table, and lowered again
            /// before the gas handler runs.
            /// </summary>
            private bool initialization;
        #endregion

        #region private component declaration
            private GroupBox gbxWorksheet;
            private Label lblLegendSector;
            private Label lblSector;
            private Label lblLegendSubcategory;
            private GroupBox gbxData;
            private Button btnUncertainties;
            private Button btnDelSelRows;
            private UltraGrid grid;
            private Button btnRowSave;
            private Label lblSubCategory;
            private Label lblCategory;
            private Label lblSheet;
            private Label lblLegendSheet;
            private Label lblLegendCategory;
            private System.ComponentModel.IContainer components;
            private Button btnTSEntry;
            private ComboBox cbxGas;
            private Label lblGas;
            #endregion

        public ucTP1A3a_2_T2(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            // The designer builds cbxGas, so it must run before the SelectionChangeCommitted
            // handler is attached at the end of the constructor.
            InitializeComponent();
            Initialization = false;
            EventDistributor = eventDistributor;
            // The dropdown is created here, and its layout handler is attached before any
            // DataSource is set, so the layout applies to the first binding in OnUCActivate.
            EmissionFactors = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);
            // These subscriptions stay in place until OnUCDeactivate removes them.
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);
            // SelectionChangeCommitted fires only when the user commits a choice, not when
            // DataSource is set in code, so OnUCActivate calls the handler itself.
            cbxGas.SelectionChangeCommitted += new EventHandler(cbxGas_SelectionChangeCommitted);
        }

        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }
        
        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            // Labels and buttons are updated first; then the grid group captions are rewritten and
            // rows are refreshed.
            changeStaticTexts();
            changeDynamicTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Either grid may not exist yet when the scheme changes, so each one is styled only if
            // present.
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
            if (EmissionFactors != null)
            {
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
            }
        }

        public void OnUCActivate()
        {
            // The flag stays true only for the rebinding of the emission-factor table.
            Initialization = true;
            // reset DS to avoid displayed deallocated rows in ultragrid
            EmissionFactors.DataSource = null;
            // sets DS for comboboxes
            EmissionFactors.DataSource = Data4UC.GetEFTable(null);
            // The flag is cleared before the gas handler, so the grid fill below runs as normal
            // work.
            Initialization = false;
            // Reapplies the current gas filter to the newly bound factor table and reloads the
            // grid rows; if no gas is selected, the handler returns and nothing is loaded.
            cbxGas_SelectionChangeCommitted(cbxGas, new EventArgs());
        }

        public void OnUCDeactivate()
        {
            // Removal works with new delegate instances, because delegates with the same target
            // and method compare equal.
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);
        }

        #region getters/setters

        /// <summary>
        /// Property which gets of sets Initialization
        /// </summary>
        public bool Initialization
        {
            // Plain backing-field access; nothing in this class reads the flag.
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// Property which gets of sets Data4UC
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            // Read by every text lookup and by data loading, so it must be assigned before Load
            // fires.
            get { return data4UC; }
            set { data4UC = value; }
        }

        public ITranslator Translator
        {
            get { return trans; }
            set { trans = value; }
        }

        public UltraDropDown EmissionFactors
        {
            // Replaceable from outside; the ef_value column keeps whichever dropdown was current
            // when the grid layout was first initialized.
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }
        
        public UltraGrid Grid
        {
            get { return grid; }
        }

        public ComboBox FuelTypes
        {
            // This worksheet has no fuel-type combo box, so the member always returns null.
            get { return null; }
        }

        public ComboBox GasWTS
        {
            // Likewise always null; the gas choice is exposed through SelectedGas instead.
            get { return null; }
        }

        /// <summary>
        /// Property which gets the save button for the grid.
        /// </summary>
        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        /// <summary>
        /// Property which gets the delete button for the grid.
        /// </summary>
        public Button BtnDelRows
        {
            get { return btnDelSelRows; }
        }

        /// <summary>
        /// Property which gets the uncertainties button for the grid.
        /// </summary>
        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        /// <summary>
        /// Property which gets Sector
        /// </summary>
        public string Sector
        {
            get { return lblSector.Text; }
        }

        /// <summary>
        /// Property which gets and sets Category
        /// </summary>
        public string Category
        {
            get { return lblCategory.Text; }
            // Trims surrounding whitespace before display; value must not be null, since Trim is
            // called on it.
            set { lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Property which gets and sets SubCategory
        /// </summary>
        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            // Same trimming as Category; a null value would throw here as well.
            set { lblSubCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Property which gets Sheet
        /// </summary>
        public string Sheet
        {
            get { return lblSheet.Text; }
        }

        #endregion

        #region private properties for grid legend
        private string LegendFuel
        {
            // Translated caption for the fuel column, with no unit line.
            get { return string.Format("{0}", getText(199)); }
        }

        private string LegendLto
        {
            get { return string.Format("{0}", getText(1869)); }
        }

        private string LegendFcForLtoKg
        {
            // Argument {1} is the translated text and {0} a line break, so translated text "X"
            // gives "X", then a new line, then "(kg)", and the unit sits under the caption in the
            // wrapped header.
            get { return string.Format("{1}{0}(kg)", Environment.NewLine, getText(1873)); }
        }

        private string LegendFcForLtoTj
        {
            get { return string.Format("{1}{0}(TJ)", Environment.NewLine, getText(1873)); }
        }

        private string LegendConversionFactor
        {
            // The unit TJ/kg is what lets column C = A*B turn kg of LTO fuel into TJ.
            get { return string.Format("{1}{0}(TJ/kg)", Environment.NewLine, getText(218)); }
        }

        private string LegendFuelConsumptionTotal
        {
            get { return string.Format("{1}{0}(TJ)", Environment.NewLine, getText(1877)); }
        }

        private string LegendFuelConsumptionCruise
        {
            get { return string.Format("{1}{0}(TJ)", Environment.NewLine, getText(1879)); }
        }

        private string LegendEmissionFactor
        {
            // The unit kg/TJ, together with TJ in column E, explains why column G divides by 10^6
            // to reach Gg.
            get { return string.Format("{1}{0}(kg/TJ)", Environment.NewLine, getText(1878)); }
        }

        private string LegendEmissionsLto
        {
            get { return string.Format("{1}{0}(Gg)", Environment.NewLine, getText(1872)); }
        }

        private string LegendEmissionsCruise
        {
            get { return string.Format("{1}{0}(Gg)", Environment.NewLine, getText(1880)); }
        }

        private string LegendEmissionsTotal
        {
            // Caption for column I, the sum of the cruise and LTO emissions.
            get { return string.Format("{1}{0}(Gg)", Environment.NewLine, getText(418)); }
        }

        #endregion

        #region private events
        /// <summary>
        /// Init Data Grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Row and cell error info lets SetNKAndErrorToRow show problems on individual cells.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            // Users can add rows but cannot delete them from the grid.
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;

            // grid
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            // Sum rows are right-aligned and tinted green to match the computed columns.
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // GroupLayout is required before groups can be parented into the stacked header built
            // below.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;                       // it is mandatory for band[0]
            // The header text comes only from the groups; column headers would add a fourth header
            // row.
            e.Layout.Bands[0].ColHeadersVisible = false;                        // column headers are defined by groups, so CELLS are needed
            // Top level: grp1, grp2 and grpDoc have no caption, and grpA to grpI carry the letters
            // used in the formula captions.
            e.Layout.Bands[0].Groups.Add("grp1", "");
            e.Layout.Bands[0].Groups.Add("grp2", "");
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups.Add("grpG", "G");
            e.Layout.Bands[0].Groups.Add("grpH", "H");
            e.Layout.Bands[0].Groups.Add("grpI", "I");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            // Middle level: each colX group holds the translated legend and sits under its grpX
            // letter group; setGridHeaderTexts later looks these keys up by name.
            e.Layout.Bands[0].Groups.Add("col1", LegendFuel);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            // Reserves a 100-pixel label height so the wrapped two-line legends fit.
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);

            e.Layout.Bands[0].Groups.Add("col2", LegendLto);
            e.Layout.Bands[0].Groups["col2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];

            e.Layout.Bands[0].Groups.Add("colA", LegendFcForLtoKg);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("colB", LegendConversionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC", LegendFcForLtoTj);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("colD", LegendFuelConsumptionTotal);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("colE", LegendFuelConsumptionCruise);
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Groups.Add("colF", LegendEmissionFactor);
            e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];
            e.Layout.Bands[0].Groups.Add("colG", LegendEmissionsCruise);
            e.Layout.Bands[0].Groups["colG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpG"];
            e.Layout.Bands[0].Groups.Add("colH", LegendEmissionsLto);
            e.Layout.Bands[0].Groups["colH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH"];
            e.Layout.Bands[0].Groups.Add("colI", LegendEmissionsTotal);
            e.Layout.Bands[0].Groups["colI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpI"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            // Bottom level: each fX group sits under colX and holds either nothing or the formula
            // text for that column; the data column is placed inside fX.
            e.Layout.Bands[0].Groups.Add("f1", ""); // to create space between columns
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
            e.Layout.Bands[0].Groups.Add("f2", "");
            e.Layout.Bands[0].Groups["f2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col2"];
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
            // Formula captions describe the unbound columns added below, e.g. C is
            // lto_consumption_tj = lto_consumption * conv_factor.
            e.Layout.Bands[0].Groups.Add("fC", "C=A*B");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            e.Layout.Bands[0].Groups.Add("fD", "");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
            e.Layout.Bands[0].Groups.Add("fE", "E=D-C");
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];
            e.Layout.Bands[0].Groups.Add("fF", "");
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colF"];
            e.Layout.Bands[0].Groups.Add("fG", "G=E*F/10^6");
            e.Layout.Bands[0].Groups["fG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colG"];
            e.Layout.Bands[0].Groups.Add("fH", "");
            e.Layout.Bands[0].Groups["fH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colH"];
            e.Layout.Bands[0].Groups.Add("fI", "I=G+H");
            e.Layout.Bands[0].Groups["fI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colI"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            // record_id
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // fuel
            e.Layout.Bands[0].Columns["fuel"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            // Grey background plus NoEdit marks columns that come from the data and cannot be
            // typed into; green marks computed columns.
            e.Layout.Bands[0].Columns["fuel"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["fuel"].CellActivation = Activation.NoEdit;
            // The tag tells UltraUtilities how to classify this column; skip is used for every
            // column that is neither activity data, emission factor nor total.
            e.Layout.Bands[0].Columns["fuel"].Tag = UltraUtilities.ColumnTag.skip;

            // LTO fuel combustion
            e.Layout.Bands[0].Columns["lto"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f2"];
            e.Layout.Bands[0].Columns["lto"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["lto"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["lto"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["lto"].Tag = UltraUtilities.ColumnTag.skip;
            
            // LTO fuel consumption in kg
            e.Layout.Bands[0].Columns["lto_consumption"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["lto_consumption"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["lto_consumption"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["lto_consumption"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["lto_consumption"].Tag = UltraUtilities.ColumnTag.skip;

            // conversion factor
            e.Layout.Bands[0].Columns["conv_factor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["conv_factor"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["conv_factor"].Tag = UltraUtilities.ColumnTag.skip;

            // calculated LTO fuel consumption in TJ
            UltraGridColumn newColumn = e.Layout.Bands[0].Columns.Add("lto_consumption_tj");
            newColumn.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            newColumn.CellAppearance.BackColor = Color.LightGreen;
            newColumn.CellAppearance.TextHAlign = HAlign.Right;
            newColumn.Formula = "[lto_consumption] * [conv_factor]";
            newColumn.Tag = UltraUtilities.ColumnTag.skip;

            // Total Fuel Consumption
            e.Layout.Bands[0].Columns["consumption"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["consumption"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["consumption"].Tag = UltraUtilities.ColumnTag.actvt_data;
            e.Layout.Bands[0].Columns["consumption"].MinValue = 0;
            // Adds the NK editor button to this cell; a click goes to grid_Activity_NK_Click.
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["consumption"],
                                                        new EditorButtonEventHandler(grid_Activity_NK_Click));

            // calculated Fuel Consumption
            newColumn = e.Layout.Bands[0].Columns.Add("fc_cruise");
            newColumn.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            newColumn.CellAppearance.BackColor = Color.LightGreen;
            newColumn.CellAppearance.TextHAlign = HAlign.Right;
            newColumn.Formula = "[consumption] - [lto_consumption_tj]";
            newColumn.Tag = UltraUtilities.ColumnTag.skip;

            // Emission Factor
            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            // Cell values are picked from the EmissionFactors dropdown, which is filtered by gas
            // and by the row's fuel.
            e.Layout.Bands[0].Columns["ef_value"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;

            // Emissions (cruise) - total GHG emissions
            newColumn = e.Layout.Bands[0].Columns.Add("em_gg_cruise");
            newColumn.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fG"];
            newColumn.CellAppearance.BackColor = Color.LightGreen;
            newColumn.CellAppearance.TextHAlign = HAlign.Right;
            newColumn.Formula = "([fc_cruise] * [ef_value]) / 1000000";
            newColumn.Tag = UltraUtilities.ColumnTag.total_gg;
            // The NK button is attached only after em_gg_cruise exists, since it is looked up by
            // key.
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["em_gg_cruise"],
                                                        new EditorButtonEventHandler(grid_Emissions_NK_Click));
            
            // LTO emissions
            e.Layout.Bands[0].Columns["em_gg_lto"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fH"];
            e.Layout.Bands[0].Columns["em_gg_lto"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_gg_lto"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["em_gg_lto"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["em_gg_lto"].Tag = UltraUtilities.ColumnTag.skip;

            // Total emissions
            newColumn = e.Layout.Bands[0].Columns.Add("em_total");
            newColumn.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fI"];
            newColumn.CellAppearance.BackColor = Color.LightGreen;
            newColumn.CellAppearance.TextHAlign = HAlign.Right;
            newColumn.Formula = "[em_gg_cruise] + [em_gg_lto]";
            newColumn.Tag = UltraUtilities.ColumnTag.skip;

            // Action buttons
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, 
                                                e.Layout.Bands[0].Groups["fDoc"]);

            // Documentation            
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // AD_NK
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;

            // EM_NK
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // Summaries
            e.Layout.Bands[0].Summaries.Add("sum_lto",
                                            SummaryType.Sum,
                                            e.Layout.Bands[0].Columns["lto"],
                                            SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_lto"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_lto_consumption",
                                            SummaryType.Sum,
                                            e.Layout.Bands[0].Columns["lto_consumption"],
                                            SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_lto_consumption"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_lto_consumption_tj",
                                            SummaryType.Sum,
                                            e.Layout.Bands[0].Columns["lto_consumption_tj"],
                                            SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_lto_consumption_tj"].DisplayFormat = "{0}";
            
            e.Layout.Bands[0].Summaries.Add("sum_consumption",
                                            SummaryType.Sum,
                                            e.Layout.Bands[0].Columns["consumption"],
                                            SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_consumption"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_fc_cruise",
                                            SummaryType.Sum,
                                            e.Layout.Bands[0].Columns["fc_cruise"],
                                            SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_fc_cruise"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_em_gg_cruise",
                                            SummaryType.Sum,
                                            e.Layout.Bands[0].Columns["em_gg_cruise"],
                                            SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg_cruise"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_em_gg_lto",
                                            SummaryType.Sum,
                                            e.Layout.Bands[0].Columns["em_gg_lto"],
                                            SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg_lto"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_em_total",
                                            SummaryType.Sum,
                                            e.Layout.Bands[0].Columns["em_total"],
                                            SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_total"].DisplayFormat = "{0}";

            // Styling is applied last with no preference args, after all columns and groups are in
            // place.
            UltraUtilities.ApplyStyle2Grid(grid, null);
        }

        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // The row's list object is cast to DataRowView, so the grid must be bound to a
            // DataTable or DataView; the row's a_nk and e_nk codes are passed as strings. This
            // runs again for every row when the language changes.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, 
                                              ((DataRowView)e.Row.ListObject).Row,
                                              (string)e.Row.Cells["a_nk"].Value,
                                              (string)e.Row.Cells["e_nk"].Value);
        }

        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // The helper updates the active row's a_nk and e_nk codes; the active cell is then
            // deactivated if needed.
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated == true)
            {
                Grid.ActiveCell.Activated = false;
            }
        }
        
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // The emissions button changes only e_nk, unlike the activity button, which gets both
            // codes.
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated == true)
            {
                Grid.ActiveCell.Activated = false;
            }
        }

        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            // ToString turns a DBNull code into an empty string; this assumes a row is active
            // whenever a cell is about to lose focus.
            UltraUtilities.OnChangeCell(Grid.ActiveCell, 
                                        Grid.ActiveRow.Cells["a_nk"].Value.ToString(), 
                                        Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        private void grid_AfterCellActivate(object sender, EventArgs e)
        {
            // When the user enters the factor cell, the dropdown is narrowed to the row's fuel, on
            // top of the gas filter set in cbxGas_SelectionChangeCommitted.
            if (Grid.ActiveCell != null && Grid.ActiveCell.Column.Key == "ef_value")
            {
                // The as cast gives null when the cell does not hold a Fuel, and then no fuel
                // filter is applied.
                Fuel fuel = Grid.ActiveRow.Cells["fuel"].Value as Fuel;
                if (fuel != null)
                {
                    UltraUtilities.ApplyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], "fuel_id", fuel.FuelId, true);
                }
            }
        }

        private void grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // A cancelled edit keeps the old value, so nothing is checked.
            if (e.CancellingEditOperation)
                return;

            // Only total consumption is checked; it is passed with its predicate and a translated
            // message.
            if (Grid.ActiveCell.Column.Key == "consumption")
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, totalConsumptionInvalid,
                    getText(1881));
            }
        }

        /// <summary>
        /// Returns true when the LTO fuel in TJ is larger than the typed total, e.g. 0.05 TJ
        /// against a typed 0.04. It uses the typed text rather than the committed value.
        /// </summary>
        private bool totalConsumptionInvalid(UltraGridCell cell)
        {
            // An empty cell, an a_nk code of IE or NO, or text that does not parse as a number all
            // count as valid.
            if (cell.Text == null || cell.Text.Trim() == string.Empty)
                return false;
            string type = Utilities.Convert2StringOrDefault(cell.Row.Cells["a_nk"].Value, string.Empty);
            if (type == "IE" || type == "NO")
                return false;
            // A missing or non-numeric LTO value counts as 0, so any parsed total of 0 or more is
            // then valid.
            double lto_consumption_tj = Utilities.Convert2DoubleOrDefault(cell.Row.Cells["lto_consumption_tj"].Value, 0);
            double consumption = 0;
            if (!double.TryParse(cell.Text, out consumption))
                return false;
            return lto_consumption_tj > consumption;
        }
        
        #endregion

        #region Gas
        private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Gas gas = null;
            // With only DisplayMember set, SelectedValue is the bound Gas object itself; null
            // means the list is empty or has no selection, and then nothing is filtered or loaded.
            if ((gas = (Gas)cbxGas.SelectedValue) == null)
                return;

            // Filters the factor dropdown first, then notifies listeners, then reloads the grid
            // for the new gas.
            UltraUtilities.ApplyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], "gas_id", gas.Id, true);
            raiseSelectedGasChanged(gas);
            Data4UC.FillData(this);
        }

        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Display and value are the same column, so the grid cell stores the numeric factor
            // itself.
            EmissionFactors.DisplayMember = "ef_value";
            EmissionFactors.ValueMember = "ef_value";
            e.Layout.Bands[0].ColHeadersVisible = false;
            // gas_id and fuel_id are hidden but kept, because the two filters match on them.
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["fuel_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }


        /// <summary>
        /// Apply the desired treatment for the worksheet according to how selected is changed in the worksheet
        /// </summary>
        /// <param name="enabled">True if the worksheet is selected and false otherwise</param>
        public void SetControls(bool enabled)
        {
            // Only the save button follows the selected state; the other buttons are left as they
            // are.
            btnRowSave.Enabled = enabled;
        }

        #region translation methods
        /// <summary>
        /// Both overloads pass straight to Data4UC, so they throw if it is not yet assigned.
        /// </summary>
        private string getText(int id) {return Data4UC.getText(id);}
        private string getText(Control ctrl) { return Data4UC.getText(ctrl); }

        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);
            // Each legend label gets ": " after the translated text.
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));
            
            btnUncertainties.Text = getText(btnUncertainties);
            // Adds "..." after the translated text of the delete button.
            btnDelSelRows.Text = string.Format("{0}...", getText(btnDelSelRows));
            btnTSEntry.Text = getText(1242);
            lblGas.Text = getText(247);
        }

        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                // The grid layout may not be initialized yet, for example if the language changes
                // before data is bound, so groups are touched only when they exist.
                if (Grid.DisplayLayout != null &&
                    Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 &&
                    Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Raises InitializeRow again for every row, so SetNKAndErrorToRow redraws row
                    // state.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
            }

        }

        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Only the middle-level legends are translated; the letter captions and formula
            // captions set in grid_InitializeLayout stay fixed.
            gc["col1"].Header.Caption = LegendFuel;
            gc["col2"].Header.Caption = LegendLto;
            gc["colA"].Header.Caption = LegendFcForLtoKg;
            gc["colB"].Header.Caption = LegendConversionFactor;
            gc["colC"].Header.Caption = LegendFcForLtoTj;
            gc["colD"].Header.Caption = LegendFuelConsumptionTotal;
            gc["colE"].Header.Caption = LegendFuelConsumptionCruise;
            gc["colF"].Header.Caption = LegendEmissionFactor;
            gc["colG"].Header.Caption = LegendEmissionsCruise;
            gc["colH"].Header.Caption = LegendEmissionsLto;
            gc["colI"].Header.Caption = LegendEmissionsTotal;
        }

        #endregion



        /// <summary>
        /// Raised with the new Gas each time a non-null gas is committed, before the grid is
        /// refilled.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        private void raiseSelectedGasChanged(Gas gas)
        {
            // Nothing is raised when no handler is attached.
            if (SelectedGasChanged != null)
                SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
        }

        public Gas SelectedGas
        {
            // Reads SelectedItem, which matches what SelectedValue returns in the change handler,
            // since no ValueMember is set.
            get { return (Gas)cbxGas.SelectedItem; }
        }

        #endregion

        #region private methods
        private void ucTP2B2_Load(object sender, EventArgs e)
        {
            // Runs from the Load event wired in InitializeComponent; static texts are set first,
            // before the gas list is bound.
            changeStaticTexts();
            BindingSource bs = new BindingSource();
            // Gathers the gases indexed by the shared IPCC category code and worksheet into a
            // BindingSource, one call per gas.
            Data4UC.MngGas.LoopAndExecute("IpccCodeWS", new Action<Gas>(gas => { bs.Add(gas); }),
                                            new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode,
                                                            SharedItems.Instance.Worksheet));
            // Binding the list does not raise SelectionChangeCommitted, so the grid is filled only
            // when OnUCActivate runs the gas handler.
            cbxGas.DataSource = bs;
            cbxGas.DisplayMember = "FullName";
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The modal form gets this control and the current worksheet; once it closes,
            // OnUCActivate rebinds the factors and reloads the rows so any edits show.
            FormTimeseriesDataEntry form = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            form.ShowDialog(this);
            OnUCActivate();
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not when finalizing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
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
            this.lblSector.Size = new System.Drawing.Size(40, 13);
            this.lblSector.TabIndex = 1;
            this.lblSector.Text = "Energy";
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
            this.btnUncertainties.Location = new System.Drawing.Point(193, 277);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(27, 23);
            this.btnUncertainties.TabIndex = 19;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            this.btnUncertainties.Visible = false;
            // 
            // btnDelSelRows
            // 
            this.btnDelSelRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelSelRows.Enabled = false;
            this.btnDelSelRows.Location = new System.Drawing.Point(226, 277);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new System.Drawing.Size(26, 23);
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
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid.Location = new System.Drawing.Point(6, 35);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(743, 239);
            this.grid.TabIndex = 9;
            this.grid.AfterCellActivate += new System.EventHandler(this.grid_AfterCellActivate);
            this.grid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grid_BeforeCellDeactivate);
            this.grid.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.grid_BeforeExitEditMode);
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
            this.lblSubCategory.Text = "subcategory";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCategory.Location = new System.Drawing.Point(103, 32);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(130, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Fuel Combustion Activities";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(120, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "Cruise emissions - Tier 2";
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
            // ucTP1A3a_2_T2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP1A3a_2_T2";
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
        #endregion
    }
}
