/*
 * Runs the cement production worksheet, which has two grids. The main grid (grid2A1) and the
 * secondary grid (gridCem) each build their layout in an InitializeLayout handler, and their
 * formula columns are computed by the shared UltraCalcManager from the designer. A
 * calculation-type combo bound to bsCalcType switches the main grid between a cement-based layout
 * ("CEM") and a clinker-based layout ("CLI"). In "CEM" the main grid computes clinker from cement
 * mass and fraction, hides its emission groups, and shows gridCem. In "CLI" clinker is entered
 * directly, the emission groups are shown, and gridCem is hidden. The required order is
 * constructor (event subscriptions), then Load (fills the calculation types, creates ws), then
 * OnUCActivate (selects the stored type, binds gridCem, reloads data through Data4UC.FillData).
 * The Initialization flag marks these code-driven steps so the calculation-type handler does not
 * prompt the user during them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Spirit.TranslationManager;
using System.Data.OleDb;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

namespace PRILANIX
{
    /// <summary>
    /// 2A1 - Mineral Products, Cement Production
    /// </summary>
    public partial class ucTP2A1 : UserControl, IWorksheetUC,  IFormWorksheetUC, IGasControl
    {

        /// <summary>Nyelvi elemekért felelős objektum.</summary>
        private ITranslator trans;

        /// <summary>A felület adatkezeléseiért felelős objektum.</summary>
        private IData4WorksheetUC data4UC;
       
        /// <summary>Parametredll jelzi, hogy folyamatban van-e kódból használatos függvény (pl. ki- és bekapcsolások stb.).</summary>
        private bool initialization;

        /// <summary>
        /// Lists the calculation types shown in cbxCalcType; it is created only in ucTP2A1_Load,
        /// and its PositionChanged event drives bsCalcType_CurrentChanged.
        /// </summary>
        private BindingSource bsCalcType;

        /// <summary>
        /// One-shot flag set just before a declined calculation-type choice is reverted, so that
        /// the revert's own position change is not handled as a new user choice.
        /// </summary>
        private bool bsCalcTypeBlocked;

        /// <summary>
        /// Set once in the constructor; the two subscriptions made there are removed again in
        /// OnUCDeactivate.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Exposes the secondary grid, whose data source is ws.CemDataTable once OnUCActivate has
        /// run with a non-null ws.
        /// </summary>
        public UltraGrid GridCem
        {
            get { return gridCem; }
        }

        /// <summary>
        /// Created by name in ucTP2A1_Load through an `as` cast, so it stays null if the created
        /// worksheet is not a ws2A1; OnUCActivate then leaves gridCem without a data source.
        /// </summary>
        private ws2A1 ws { get; set; }

        #region Constructors

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="eventDistributor"></param>
        public ucTP2A1(IEventDistributor eventDistributor)
        {       
            // Creates all controls and hooks the grid and Load handlers; everything below touches
            // these controls, so it must come first.
            InitializeComponent();

            EventDistributor = eventDistributor;

            Initialization = true;

            // The handlers are later detached with new delegate instances of the same methods,
            // which works because delegate removal compares target and method, not instance.
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
            Initialization = false;
        }

        /// <summary>
        /// Método que o EventDistributor chama após a mudança de idioma, por la camada de Presentation.
        /// Reponsável a alterar os texts na aplicação para o novo idioma.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Static control texts are refreshed first, then the grid-dependent texts (group
            // headers, row data, footer caption).
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Método que o EventDistributor chama após a mudança de esquema de cores, por la camada de Presentation.
        /// Reponsável a alterar o esquema de cores na aplicação.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Restyles only the main grid; gridCem is not restyled on a colour scheme change here.
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
        }

        #endregion


        #region IWorksheetUC interface members

        /// <summary>Parametredll jelzi, hogy folyamatban van-e kódból használatos függvény (pl. ki- és bekapcsolások stb.).</summary>
        public bool Initialization 
	    {
		    // Read by bsCalcType_CurrentChanged to ignore position changes made while code is
		    // setting up the control.
		    get { return initialization; }
		    set { initialization = value; }
	    }

        /// <summary>A felület adatkezeléseiért felelős objektum.</summary>
        public IData4WorksheetUC Data4UC
	    {
            get { return data4UC; }
            set { data4UC = value; }
	    }

        /// <summary>Nyelvi elemekért felelős objektum.</summary>
        public ITranslator Translator
	    {
            get { return trans; }
            set { trans = value; }
	    }

        /// <summary>
        /// The main worksheet grid; most of the code below goes through this property rather than
        /// the grid2A1 field.
        /// </summary>
        public UltraGrid Grid
        {
            get { return grid2A1; }
        }

        #endregion


        #region IFormWorksheetUC Members

        public ComboBox FuelTypes
        {
            // This worksheet has no fuel-type selector, so null is returned.
            get { return null; }
        }

        public ComboBox GasWTS
        {
            // No gas combo exists on this control either; the gas is fixed through SelectedGas
            // instead.
            get { return null; }
        }

        public Button BtnRowSave
        {
            // The designer creates this button hidden and disabled; SetControls is the only code
            // here that changes its Enabled state.
            get { return btnRowSave; }
        }

        public Button BtnDelRows
        {
            get { return btnDelSelRows; }
        }
        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }
        public string Sector
        {
            get { return lblSector.Text; }
        }

        public string Category
        {
            get { return lblCategory.Text; }
            // The value is trimmed before display, so passing null throws a
            // NullReferenceException.
            set { lblCategory.Text = value.Trim(); }
        }

        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            // Trimmed like Category; a null value throws.
            set { lblSubCategory.Text = value.Trim(); }
        }

        public string Sheet
        {
            get { return lblSheet.Text; }
        }

        #endregion



        #region grid layout texts

        private string TypeOfCement
        {
            // Header captions are looked up by translator id through getText, so they follow the
            // current language each time they are read.
            get { return getText(181); }
        }

        private string TypeOfClinker
        {
            get { return getText(1218); }
        }

        private string MassOfCement
        {
            // Builds a two-line caption: the label, a newline, then the unit in parentheses; the
            // other mass captions below follow the same pattern.
            get { return string.Format("{0}{1}({2})", getText(182), Environment.NewLine, getText(158)); }
        }

        private string ClinkerFraction
        {
            get { return string.Format("{0}{1}({2})", getText(183), Environment.NewLine, getText(162)); }
        }

        private string MassOfClinker
        {
            get { return string.Format("{0}{1}({2})", getText(184), Environment.NewLine, getText(158)); }
        }
        private string Import
        {
            get { return string.Format("{0}{1}({2})", getText(185), Environment.NewLine, getText(158)); }
        }
        private string Export
        {
            get { return string.Format("{0}{1}({2})", getText(186), Environment.NewLine, getText(158)); }
        }

        private string MassOfClinkerProducedInCountry
        {
            get { return string.Format("{0}{1}({2})", getText(187), Environment.NewLine, getText(158)); }
        }

        private string MassOfClinkerInCountry
        {
            get { return string.Format("{0}{1}({2})", getText(1712), Environment.NewLine, getText(158)); }
        }


        private string EmissionFactor
        {
            // Same two-line form, but the unit line joins two translated parts with a slash inside
            // the parentheses.
            get { return string.Format("{0}{1}({2}/{3})", getText(188), Environment.NewLine, getText(160), getText(189)); }
        }

        private string CO2Emissions
        {
            // The label and unit are separated by the literal "\n\r" rather than
            // Environment.NewLine.
            get { return string.Format("{0}\n\r({1})", getText(163), getText(160)); }
        }

        private string CO2EmissionsGg
        {
            get { return string.Format("{0}\n\r({1})", getText(163), getText(165)); }
        }

        private string Remark
        {
            get { return getText(144); }
        }

        private string MissingValue
        {
            get { return getText(166); }
        }

        #endregion

        /// <summary>
        /// Builds a three-level header for the main grid: letter groups (grpA..grpF) on top,
        /// translated caption groups (colA..colF) beneath them, and formula groups (fA..fF) holding
        /// the actual columns. The bound table must contain every column key referenced here, or
        /// the indexer throws.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            // Keeps a fixed add-new row at the top of the grid, so new records are typed there.
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;

            //Erezzuk a summary ertekek szineben a "Sum" felirat es a vegosszeg informaciot
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // GroupLayout is required for the RowLayoutGroupInfo.ParentGroup nesting below to take
            // effect; plain column headers are hidden because the group headers replace them.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // csoportok
            e.Layout.Bands[0].Groups.Add("grp1", "");
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");


            // oszlopcsoportok
            e.Layout.Bands[0].Groups.Add("col1", TypeOfCement);
            // Each caption group is hung under its letter group, and each formula group under its
            // caption group, giving, for example, "A" above the cement mass caption above the
            // cement_produced column.
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            
            e.Layout.Bands[0].Groups.Add("colA", MassOfCement);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            
            e.Layout.Bands[0].Groups.Add("colB", ClinkerFraction);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("colC", MassOfClinker);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            
            e.Layout.Bands[0].Groups.Add("colD", EmissionFactor);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];

            e.Layout.Bands[0].Groups.Add("colE", CO2Emissions);
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];

            e.Layout.Bands[0].Groups.Add("colF", CO2EmissionsGg);
            e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];

            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];


            // fejlecek
            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];

            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];

            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];

            e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];

            e.Layout.Bands[0].Groups.Add("fD", "");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];

            e.Layout.Bands[0].Groups.Add("fE", "E = C * D");
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];

            e.Layout.Bands[0].Groups.Add("fF", "F = E / 10^3");
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colF"];

            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            // The key column stays bound but is never shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["cement_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            e.Layout.Bands[0].Columns["cement_type"].ButtonDisplayStyle = ButtonDisplayStyle.Always;

            e.Layout.Bands[0].Columns["cement_produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["cement_produced"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["cement_produced"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // Negative cement masses are rejected by the grid's min value check.
            e.Layout.Bands[0].Columns["cement_produced"].MinValue = 0;

            e.Layout.Bands[0].Columns["clinker_fraction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["clinker_fraction"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["clinker_fraction"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["clinker_fraction"].MinValue = 0;
            // The clinker fraction is limited to the range 0 to 1.
            e.Layout.Bands[0].Columns["clinker_fraction"].MaxValue = 1;

            UltraGridColumn col = e.Layout.Bands[0].Columns["clinker_produced"];
            col.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            col.CellAppearance.TextHAlign = HAlign.Right;
            col.ButtonDisplayStyle = ButtonDisplayStyle.Always;
            col.MinValue = 0;
            // Computed by the calc manager: 1000 t cement with fraction 0.75 gives 750 t clinker.
            // SetGridLayoutForCalculationType later keeps or removes this formula depending on the
            // calculation type.
            col.Formula = "[cement_produced] * [clinker_fraction]";

            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            
            // Unbound column added to the band; with 750 t clinker and an emission factor of 0.52
            // it shows 390.
            col = e.Layout.Bands[0].Columns.Add("em_tonne");
            col.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            col.CellAppearance.BackColor = Color.LightGreen;
            col.CellAppearance.TextHAlign = HAlign.Right;
            col.Formula = "[clinker_produced] * [ef_value]";
            col.Tag = UltraUtilities.ColumnTag.total;

            // Unbound column converting column E by 1000, so 390 becomes 0.39.
            col = e.Layout.Bands[0].Columns.Add("em_gg");
            col.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
            col.CellAppearance.BackColor = Color.LightGreen;
            col.CellAppearance.TextHAlign = HAlign.Right;
            col.Formula = "[em_tonne] / 1000";
            col.Tag = UltraUtilities.ColumnTag.total_gg;

            // Attaches the emission NK button to the em_gg column; a click runs
            // grid_Emissions_NK_Click.
            UltraUtilities.AddNKButtonControl2Column(col, grid_Emissions_NK_Click);

            // Puts the action buttons into the fDoc group; the documentation column itself is then
            // hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // The NK flags stay in the row for InitializeRow and BeforeCellDeactivate to read, but
            // are not displayed.
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // Footer sums for the two mass columns and the two emission columns; the "{0}" format
            // shows the raw sum without a caption prefix.
            e.Layout.Bands[0].Summaries.Add("sum_cement_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["cement_produced"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_cement_produced"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_clinker_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["clinker_produced"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_clinker_produced"].DisplayFormat = "{0}"; 
            e.Layout.Bands[0].Summaries.Add("sum_em_tonne", SummaryType.Sum, e.Layout.Bands[0].Columns["em_tonne"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_tonne"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";
            
            // Headers are first set from the stored calculation type, then the layout is switched
            // using bsCalcType.Current. SetGridLayoutForCalculationType does nothing if the grid
            // has no data source yet or no calculation type is current.
            setGridHeaderTexts(e.Layout.Bands[0].Groups);
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            UltraUtilities.ApplyStyle2Grid(grid2A1, null);
            SetGridLayoutForCalculationType();
            // Fixes the label size of the colC caption group to width 0 and height 100.
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
        }

        /// <summary>
        /// Runs for each row the grid initializes. The cast requires the grid to be bound to a
        /// DataView-backed source. DBNull flag values become empty strings through ToString.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            DataRowView drv = (DataRowView)e.Row.ListObject;
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, e.Row.Cells["a_nk"].Value.ToString(), e.Row.Cells["e_nk"].Value.ToString());
        }


        /// <summary>
        /// Builds gridCem as single-level groups lettered D to J with no add or delete rows. The
        /// chain is G = D - E + F, then I = G * H, then J = I / 1000. For example D=750, E=50,
        /// F=100 gives G=800; with H=0.52 this gives I=416 and J=0.416.
        /// </summary>
        private void gridCem_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;

            //Erezzuk a summary ertekek szineben a "Sum" felirat es a vegosszeg informaciot
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // csoportok
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups.Add("grpG", "G");
            e.Layout.Bands[0].Groups.Add("grpH", "H");
            e.Layout.Bands[0].Groups.Add("grpI", "I");
            e.Layout.Bands[0].Groups.Add("grpJ", "J");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");


            // Only the emission NK flag is used in this grid, so it is hidden here and passed to
            // SetNKAndErrorToRow with an empty activity flag.
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            e.Layout.Bands[0].Columns["clinker_produced"].Group = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Columns["clinker_produced"].Header.Caption = MassOfClinker;
            // Clinker mass is shown read-only and grey here; its value comes from the bound table,
            // not from editing in this grid.
            e.Layout.Bands[0].Columns["clinker_produced"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["clinker_produced"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["clinker_produced"].CellAppearance.TextHAlign = HAlign.Right;
            // Tagged skip, like the other computed columns of this grid.
            e.Layout.Bands[0].Columns["clinker_produced"].Tag = UltraUtilities.ColumnTag.skip;

            e.Layout.Bands[0].Columns["import"].Group = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Columns["import"].Header.Caption = Import;
            e.Layout.Bands[0].Columns["import"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["import"].MinValue = 0;

            e.Layout.Bands[0].Columns["import"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;

            e.Layout.Bands[0].Columns["export"].Group = e.Layout.Bands[0].Groups["grpF"];
            e.Layout.Bands[0].Columns["export"].Header.Caption = Export;
            e.Layout.Bands[0].Columns["export"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["export"].MinValue = 0;

            e.Layout.Bands[0].Columns["export"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;


            // Added as an unbound formula column whose caption carries its own formula line,
            // because this grid has no separate formula header row.
            UltraGridColumn col = e.Layout.Bands[0].Columns.Add("clinker_total", MassOfClinkerInCountry + Environment.NewLine + "G = D - E + F");
            col.Group = e.Layout.Bands[0].Groups["grpG"];
            col.CellActivation = Activation.Disabled;
            col.CellAppearance.TextHAlign = HAlign.Right;
            col.Formula = "[clinker_produced] - [import] + [export]";
            col.Tag = UltraUtilities.ColumnTag.skip;

            e.Layout.Bands[0].Columns["ef_value"].Group = e.Layout.Bands[0].Groups["grpH"];
            e.Layout.Bands[0].Columns["ef_value"].Header.Caption = EmissionFactor;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;

            col = e.Layout.Bands[0].Columns.Add("total", CO2Emissions + Environment.NewLine + "I = G * H");
            col.Group = e.Layout.Bands[0].Groups["grpI"];
            col.CellActivation = Activation.Disabled;
            col.CellAppearance.TextHAlign = HAlign.Right;
            col.Formula = "[clinker_total] * [ef_value]";
            col.Tag = UltraUtilities.ColumnTag.total;

            col = e.Layout.Bands[0].Columns.Add("total_gg", CO2EmissionsGg + Environment.NewLine + "J = I / 1000");
            col.Group = e.Layout.Bands[0].Groups["grpJ"];
            col.CellAppearance.TextHAlign = HAlign.Right;
            col.Formula = "[total] / 1000";
            col.Tag = UltraUtilities.ColumnTag.total_gg;

            UltraUtilities.AddNKButtonControl2Column(col, gridCem_Emissions_NK_Click);

            // Same action buttons as the main grid, with the third argument set to false for this
            // grid.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc"], false);

            UltraUtilities.ApplyStyle2Grid(gridCem, null);
        }

        /// <summary>
        /// Runs for each row of gridCem. It sets the NK state and flags the export cell when export
        /// exceeds clinker produced plus import. Missing values count as 0, so D=750, import 50 and
        /// export 900 marks export with text 1711, while export 800 does not.
        /// </summary>
        private void gridCem_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            DataRowView drv = (DataRowView)e.Row.ListObject;

            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, "", e.Row.Cells["e_nk"].Value.ToString());

            double clinker_produced = Utilities.Convert2DoubleOrDefault(e.Row.Cells["clinker_produced"].Value, 0.0);
            double import = Utilities.Convert2DoubleOrDefault(e.Row.Cells["import"].Value, 0.0);

            double export = Utilities.Convert2DoubleOrDefault(e.Row.Cells["export"].Value, 0.0);

            if (export > clinker_produced + import)
            {
                drv.Row.SetColumnError("export", getText(1711));
            }
        }

        private void gridCem_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Toggles the emission NK flag of the active row, then deactivates the active cell so
            // the change is shown outside edit mode.
            UltraUtilities.OnEmissionNKClick(gridCem.ActiveRow, "e_nk");
            if (gridCem.ActiveCell != null && gridCem.ActiveCell.Activated)
            {
                gridCem.ActiveCell.Activated = false;
            }
        }

        /// <summary>
        /// Applies the export limit while the user edits, before the value is committed. The editor
        /// text is parsed with the current culture; text that does not parse is let through
        /// unchecked.
        /// </summary>
        private void gridCem_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            if (gridCem.ActiveCell == null || e.CancellingEditOperation) return;

            if (gridCem.ActiveCell.Column.Key == "export")
            {
                double value = 0.0d;
                if (!double.TryParse(gridCem.ActiveCell.Text, out value)) return;

                double clinker_produced = Utilities.Convert2DoubleOrDefault(gridCem.ActiveCell.Row.Cells["clinker_produced"].Value, 0.0);
                double import = Utilities.Convert2DoubleOrDefault(gridCem.ActiveCell.Row.Cells["import"].Value, 0.0);

                // With D=750 and import 50, typing 900 opens the warning. Retry cancels the exit
                // so the editor stays open; Cancel discards the typed value through CancelUpdate.
                if (value > clinker_produced + import)
                {
                    DialogResult res = MessageBox.Show(getText(1711), getText(122), MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);

                    if (res == DialogResult.Cancel)
                    {
                        gridCem.ActiveCell.CancelUpdate();
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }

            }
        }

        /// <summary>
        /// The legend labels get ": " appended and the delete button gets "..." after the
        /// translated text; the time series button is looked up by id because it is translated by
        /// number rather than by control.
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
            btnDelSelRows.Text = string.Format("{0}...", getText(btnDelSelRows));
            btnRowSave.Text = getText(btnRowSave);
            lblCalcType.Text = getText(lblCalcType);
            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// Each step checks that the layout, bands, groups or rows exist, so it can run before the
        /// grid has been bound or laid out.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 &&
                    Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Reloads the cell values of every row from the data source.
                    Grid.Rows.Refresh(RefreshRow.ReloadData);
                }

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }
        }

        /// <summary>
        /// Only the col1 and colC captions depend on the calculation type: "CEM" gives cement-based
        /// captions, and any other stored type gives clinker-based ones. If no type is stored,
        /// those two captions are left as they were. This needs Data4UC with a current inventory
        /// and a selected IPCC category.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            CalculationType calcType = Managers.MngCalcType.getStoredCalculationType(Data4UC.CurrentInventory.InventoryId, Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_2A1");
            if (calcType != null)
            {
                if (calcType.Abbreviation == "CEM")
                {
                    gc["col1"].Header.Caption = TypeOfCement;
                    gc["colC"].Header.Caption = MassOfClinker;
                }
                else
                {
                    gc["col1"].Header.Caption = TypeOfClinker;
                    gc["colC"].Header.Caption = MassOfClinkerProducedInCountry;
                }
            }

            gc["colA"].Header.Caption = MassOfCement;
            gc["colB"].Header.Caption = ClinkerFraction;
            gc["colD"].Header.Caption = EmissionFactor;
            gc["colE"].Header.Caption = CO2Emissions;
            gc["colF"].Header.Caption = CO2EmissionsGg;
        }


        /// <summary>
        /// Initialization is raised first so that setting the combo's selection does not trigger
        /// the confirm dialog. The grid is then resized and gridCem bound. The flag is cleared
        /// before a fresh IpccDataTable is created and FillData reloads the worksheet.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;

            CalculationType calcType = Managers.MngCalcType.getStoredCalculationType(Data4UC.CurrentInventory.InventoryId, Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_2A1");
            cbxCalcType.SelectedItem = calcType;

            // Announces the fixed gas from SelectedGas to any SelectedGasChanged subscribers.
            raiseSelectedGasChanged(SelectedGas);

            // With the designer positions (button top 290, grid top 37) this gives 290 - 37 - 5 =
            // 248 pixels; "CEM" mode later shrinks it further to make room for gridCem.
            Grid.Height = btnUncertainties.Top - Grid.Top - 5;


            if (ws != null)
            {
                gridCem.DataSource = ws.CemDataTable;
            }
            Initialization = false;
            Utilities.Instance.DataTable = new IpccDataTable("worksheet_2A1");
            Utilities.Instance.DataTable.Initialize();
            Data4UC.FillData(this);
        }

        /// <summary>
        /// Removes the two subscriptions added in the constructor; OnUCActivate does not add them
        /// again.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        private string getText(int id)
        {
            // All translations go through data4UC, so Data4UC must be assigned before Load,
            // InitializeLayout or any caption property runs.
            return data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return data4UC.getText(ctrl);
        }

        /// <summary>
        /// Only the row-save button follows the enabled state; the other buttons are unaffected.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        #region IGasControl Members

        public event EventHandler<GasArgs> SelectedGasChanged
        {
            // Stores subscribers in the private bgf delegate, which raiseSelectedGasChanged
            // invokes.
            add { bgf += value; }
            remove { bgf -= value; }
        }

        private void raiseSelectedGasChanged(Gas gas)
        {
            // With no subscribers bgf is null, so nothing is raised.
            if (bgf != null)
            {
                bgf(this, new GasArgs { SelectedGas = gas });
            }
        }

        public Gas SelectedGas
        {
            get
            {
                // Always returns the gas item with key 1 from the gas manager, whatever the
                // inventory.
                return data4UC.MngGas.GetItem((short)1);
            }
        }

        #endregion


        private void ucTP2A1_Load(object sender, EventArgs e)
        {
            // The flag is raised while the binding source and combo are set up, so the position
            // changes they cause are ignored by the handler; it is cleared through the field at
            // the end, which has the same effect as the property.
            Initialization = true;
            changeStaticTexts();

            bsCalcType = new BindingSource();
            // Mono's BindingSource raises CurrentChanged twice for one change; PositionChanged comes once.
            bsCalcType.PositionChanged += new EventHandler(bsCalcType_CurrentChanged);
            // Fills the list for the selected IPCC category and this worksheet;
            // Data4UC.SelectedIPCCCategory must already be set.
            Managers.MngCalcType.FillCalculationType(bsCalcType, Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_2A1");
            cbxCalcType.DataSource = bsCalcType;
            cbxCalcType.DisplayMember = "Value";

            // Creates the worksheet object used by OnUCActivate to bind gridCem.
            ws = WSManager.CreateWSByName("worksheet_2A1") as ws2A1;

            initialization = false;
        }

        /// <summary>
        /// Handles a user's change of calculation type. Code-driven changes are skipped, and the
        /// one position change caused by a revert is swallowed. Otherwise the user confirms:
        /// declining restores the stored type, and accepting stores the new type, resets the data
        /// and reloads.
        /// </summary>
        private void bsCalcType_CurrentChanged(object sender, EventArgs e)
        {
            if (Initialization) return;

            // The flag swallows exactly one PositionChanged event: the one raised when the declined
            // choice is reverted below. It is cleared as soon as it is consumed, so the next real
            // user change prompts again.
            if (bsCalcTypeBlocked)
            {
                bsCalcTypeBlocked = false;
                return;
            }

            CalculationType curCalcType = bsCalcType.Current as CalculationType;
            // A position change that leaves no CalculationType current, such as an empty list, is
            // ignored.
            if (curCalcType == null) return;

            DialogResult res = MessageBox.Show(getText(1635), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (res != DialogResult.Yes)
            {
                bsCalcTypeBlocked = true;

                // The stored type is read again rather than remembered, so the combo returns to
                // whatever is persisted for this inventory and category.
                CalculationType calcType = Managers.MngCalcType.getStoredCalculationType(Data4UC.CurrentInventory.InventoryId, Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_2A1");
                cbxCalcType.SelectedItem = calcType;
                return;
            }

            // The new type is persisted before the layout and data are reset, so the reload
            // through FillData already sees the new type.
            Managers.MngCalcType.UpdateSelectedCalculationType(Data4UC.CurrentInventory.InventoryId, Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_2A1", curCalcType);
            UpdateDataForCalculationType();

            Utilities.Instance.DataTable = new IpccDataTable("worksheet_2A1");
            Utilities.Instance.DataTable.Initialize();
            Data4UC.FillData(this);
        }

        /// <summary>
        /// Switches the main grid between the two calculation types. "CEM" shows groups A and B,
        /// hides D, E and F, and makes clinker a read-only computed column. "CLI" hides A and B,
        /// shows D, E and F, and turns clinker into an editable activity column. Any other
        /// abbreviation changes nothing.
        /// </summary>
        private void SetGridLayoutForCalculationType()
        {
            if (Grid.DataSource == null) return;

            CalculationType curCalcType = bsCalcType.Current as CalculationType;
            if (curCalcType == null) return;
            if (curCalcType.Abbreviation == "CEM")
            {
                Grid.DisplayLayout.Bands[0].Groups["col1"].Header.Caption = TypeOfCement;
                Grid.DisplayLayout.Bands[0].Groups["grpA"].Hidden = false;
                Grid.DisplayLayout.Bands[0].Groups["grpB"].Hidden = false;
                Grid.DisplayLayout.Bands[0].Groups["grpD"].Hidden = true;
                Grid.DisplayLayout.Bands[0].Groups["grpE"].Hidden = true;
                Grid.DisplayLayout.Bands[0].Groups["grpF"].Hidden = true;

                Grid.DisplayLayout.Bands[0].Groups["fC"].Header.Caption = "C = A * B";
                Grid.DisplayLayout.Bands[0].Groups["colC"].Header.Caption = MassOfClinker;

                Grid.DisplayLayout.Bands[0].Columns["cement_produced"].Tag = UltraUtilities.ColumnTag.actvt_data;
                // In "CEM" mode the activity NK button sits on cement_produced, since clinker is
                // derived from it.
                UltraUtilities.AddNKButtonControl2Column(Grid.DisplayLayout.Bands[0].Columns["cement_produced"], grid_Activity_NK_Click);
                Grid.DisplayLayout.Bands[0].Columns["clinker_produced"].CellAppearance.BackColor = Color.LightGreen;
                Grid.DisplayLayout.Bands[0].Columns["clinker_produced"].Formula = "[cement_produced] * [clinker_fraction]";
                Grid.DisplayLayout.Bands[0].Columns["clinker_produced"].CellActivation = Activation.Disabled;
                // Clinker is tagged skip here, because in this mode it is computed rather than
                // entered.
                Grid.DisplayLayout.Bands[0].Columns["clinker_produced"].Tag = UltraUtilities.ColumnTag.skip;

                gridCem.Visible = true;

                // With the designer sizes: 290 - 37 - (116 + 5) = 132 pixels, which leaves room
                // for gridCem below the main grid.
                Grid.Height = btnUncertainties.Top - Grid.Top - (gridCem.Height + 5);
            }
            else if (curCalcType.Abbreviation == "CLI")
            {
                Grid.DisplayLayout.Bands[0].Groups["col1"].Header.Caption = TypeOfClinker;
                Grid.DisplayLayout.Bands[0].Groups["grpA"].Hidden = true;
                Grid.DisplayLayout.Bands[0].Groups["grpB"].Hidden = true;
                Grid.DisplayLayout.Bands[0].Groups["grpD"].Hidden = false;
                Grid.DisplayLayout.Bands[0].Groups["grpE"].Hidden = false;
                Grid.DisplayLayout.Bands[0].Groups["grpF"].Hidden = false;

                Grid.DisplayLayout.Bands[0].Groups["fC"].Header.Caption = "";
                Grid.DisplayLayout.Bands[0].Groups["colC"].Header.Caption = MassOfClinkerProducedInCountry;

                Grid.DisplayLayout.Bands[0].Columns["cement_produced"].Tag = UltraUtilities.ColumnTag.skip;
                Grid.DisplayLayout.Bands[0].Columns["clinker_produced"].CellAppearance.ResetBackColor();
                // Clearing the formula makes clinker_produced a plain data column that the user
                // types directly.
                Grid.DisplayLayout.Bands[0].Columns["clinker_produced"].Formula = "";
                Grid.DisplayLayout.Bands[0].Columns["clinker_produced"].Tag = UltraUtilities.ColumnTag.actvt_data;
                Grid.DisplayLayout.Bands[0].Columns["clinker_produced"].CellActivation = Activation.AllowEdit;
                // The activity NK button moves to clinker_produced because in this mode it is the
                // entered activity value.
                UltraUtilities.AddNKButtonControl2Column(Grid.DisplayLayout.Bands[0].Columns["clinker_produced"], grid_Activity_NK_Click);

                gridCem.Visible = false;

                Grid.Height = btnUncertainties.Top - Grid.Top - 5;
            }
        }

        /// <summary>
        /// Applies the new layout first, so that in "CLI" mode clinker_produced has no formula
        /// before it is cleared. Then every row's clinker value is emptied; switching to "CLI" also
        /// empties cement mass, fraction and emission factor. Each row is committed to the data
        /// source.
        /// </summary>
        private void UpdateDataForCalculationType()
        {
            if (Grid.DataSource == null) return;

            CalculationType curCalcType = bsCalcType.Current as CalculationType;
            if (curCalcType == null) return;

            SetGridLayoutForCalculationType();

            foreach (UltraGridRow row in Grid.Rows)
            {
                row.Cells["clinker_produced"].Value = DBNull.Value;
                if (curCalcType.Abbreviation == "CLI")
                {
                    row.Cells["cement_produced"].Value = DBNull.Value;
                    row.Cells["clinker_fraction"].Value = DBNull.Value;
                    row.Cells["ef_value"].Value = DBNull.Value;
                }
                // Commits the cleared cells of this row to the bound data row.
                row.Update();
            }
        }

        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Toggles the activity NK state of the active row through the shared helper, passing
            // both flag columns.
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");
        }

        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Same handling as in gridCem, but for the main grid's e_nk flag.
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
            {
                Grid.ActiveCell.Activated = false;
            }
        }

        private void grid2A1_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            // Passes the row's activity and emission NK flags so the helper can process the cell
            // being left.
            UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["a_nk"].Value.ToString(), Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        private void grid2A1_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            if (e.CancellingEditOperation) return;
            // Only the cement_type column is checked, for duplicate values across rows; edits in
            // other columns exit without checks.
            switch (Grid.ActiveCell.Column.Key)
            {
                case "cement_type":
                    UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, null, null);
                    break;
            }
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The time series form is modal; afterwards OnUCActivate reloads the worksheet so the
            // grids show data the dialog may have changed.
            FormTimeseriesDataEntry fr = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            fr.ShowDialog(this);
            OnUCActivate();
        }

    }
}
