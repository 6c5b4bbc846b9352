/*
 * Shows an Infragistics grid of per-plant gas records, with a gas drop-down, and keeps its layout,
 * captions and edit rules in step with the selected tier and the current language. The constructor
 * wires the color-scheme and language events and creates the gas drop-down. The host must assign
 * Data4UC before the control loads, because the Load handler, the layout handler and every text
 * lookup go through it. OnUCActivate binds the drop-down to an emission-factor table and asks
 * Data4UC to fill the grid, which triggers grid_InitializeLayout. The edit handlers reject
 * duplicate plant/gas pairs and paired fractions above 1, and keep one heel value per plant. Row
 * activation announces the row's gas through SelectedGasChanged.
 */
using System;
using System.Windows.Forms;

using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

using Spirit.TranslationManager;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using static PRILANIX.Managers;

namespace PRILANIX
{

    public partial class ucTP2E_Manager : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Only reached through the Translator property; text lookups in this class go through
        /// Data4UC instead.
        /// </summary>
        private ITranslator trans;
        IData4WorksheetUC data4UC = null;

        /// <summary>
        /// Drop-down list used as the ValueList of the gas_id column in both tier layouts. It is
        /// created in the constructor and rebound on every OnUCActivate.
        /// </summary>
        UltraDropDown emissionFactors = null;
        /// <summary>
        /// Backing field for the Initialization flag, which OnUCActivate raises while it rebinds
        /// the drop-down. Nothing in this class reads the flag; it is exposed through the worksheet
        /// interface.
        /// </summary>
        private bool initialization = false;
        /// <summary>
        /// Data4UC is still null when the constructor finishes, so it must be assigned before Load
        /// fires or the first getText call will throw.
        /// </summary>
        public ucTP2E_Manager(IEventDistributor eventDistributor)
        {
            InitializeComponent();

            Initialization = false;

            EventDistributor = eventDistributor;

            // The layout handler is attached here, before any data source is set, so it runs on
            // the first binding made in OnUCActivate.
            EmissionFactors = new UltraDropDown();
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);

            // Nastaveni StyleManager(FC)
            eventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            // Nastaveni TranslationManager
            eventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        //
        // Nastaveni TransaltionManager
        //
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Static texts cover the frame, legend labels and buttons. Dynamic texts cover the
            // grid group captions and the per-row initialization.
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Restyles both the grid and the gas drop-down with the new preferences. The layout
        /// handlers pass null instead when they apply the initial style.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
            {
               UltraUtilities.ApplyStyle2Grid(Grid, e);
            }

            if (EmissionFactors != null)
            {
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
            }
        }

        /// <summary>
        /// Called on activation and again after the time-series dialog closes. The order matters:
        /// announce the gas, rebind the drop-down, then fill the grid, so the gas_id column's value
        /// list already holds the new table when rows load.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;

            // Announces the active row's gas, or gas id 61 when there is no active row, before the
            // data is reloaded.
            raiseSelectedGasChanged(SelectedGas);

            ((UltraGridBase)EmissionFactors).DataSource = null;
            ((UltraGridBase)EmissionFactors).DataSource = Data4UC.GetEFTable(
                new CrateEFParams { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode });

            // Lowered before FillData, so the flag only spans the drop-down rebinding and not the
            // grid fill.
            Initialization = false;

            // Data4UC fills the grid, which raises grid_InitializeLayout and grid_InitializeRow.
            Data4UC.FillData(this);
        }

        /// <summary>
        /// Detaches the two handlers the constructor attached, so the distributor no longer holds
        /// this control through them.
        /// </summary>
        public void OnUCDeactivate()
        {
            // Nastaveni TranslationManager
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        #region implementation of IWorksheetUC interface

        /// <summary>
        /// Plain flag with no side effects; OnUCActivate sets it true around the drop-down
        /// rebinding and false afterwards.
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        public IData4WorksheetUC Data4UC
        {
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
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }

        /// <summary>
        /// Read-only access to the designer grid; every handler in this class uses this grid.
        /// </summary>
        public Infragistics.Win.UltraWinGrid.UltraGrid Grid
        {
            get { return grid; }
        }

        /// <summary>
        /// This worksheet has no fuel-type or gas combo boxes, so both interface members return
        /// null.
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
        /// The designer creates this button disabled and hidden; SetControls only toggles its
        /// Enabled state.
        /// </summary>
        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        public Button BtnDelRows
        {
            get { return btnDelSelRows; }
        }

        /// <summary>
        /// This worksheet has no uncertainties button, so the interface member returns null.
        /// </summary>
        public Button BtnUncertainties
        {
            get { return null; }
        }

        /// <summary>
        /// Sector and Sheet are read-only and return whatever text the label currently shows.
        /// </summary>
        public string Sector
        {
            get { return lblSector.Text; }
        }

        public string Category
        {
            get { return lblCategory.Text; }

            // Trims the value before showing it, so a null value throws here instead of clearing
            // the label.
            set { lblCategory.Text = value.Trim(); }
        }

        public string SubCategory
        {
            get { return lblSubCategory.Text; }

            set { lblSubCategory.Text = value.Trim(); }
        }

        public string Sheet
        {
            get { return lblSheet.Text; }
        }

        private string LegendPlant
        {
            get { return getText(1764); }
        }

        private string LegendGas
        {
            get { return string.Format("{0}", getText(1819)); }
        }

        private string LegendConsumption
        {
            // Puts the translated text first and "(kg)" on a second line; for a text "X" the
            // caption is "X", a line break, then "(kg)".
            get { return string.Format("{1}{0}(kg)", Environment.NewLine, getText(1820)); }
        }
        private string LegendEtching
        {
            get { return string.Format("{0}", getText(1822)); }
        }

        private string LegendCVD { get { return string.Format("{0}", getText(1821)); } }


        private string LegendTotal
        {
            get { return getText(520); }
        }


        /// <summary>
        /// Builds a two-line caption: translated text 1823 followed by ", ai" on the first line,
        /// and text 162 in parentheses on the second. LegendDestroyed and LegendHeel follow the
        /// same pattern with ", di" and ", h".
        /// </summary>
        private string LegendEmissionControl
        {
            get { return string.Format("{1}, ai{0}({2})", Environment.NewLine, getText(1823), getText(162)); }
        }


        private string LegendDestroyed
        {
            get { return string.Format("{1}, di{0}({2})", Environment.NewLine, getText(1824), getText(162)); }
        }


        private string LegendHeel
        {
            get { return string.Format("{1}, h{0}({2})", Environment.NewLine, getText(1818), getText(162)); }
        }






        #region Events
        /// <summary>
        /// Tier id 3 gets the single-level layout with totals; any other tier id gets the two-level
        /// layout that splits each quantity into etching and CVD. setGridHeaderTexts makes the same
        /// choice and relies on the group keys created here.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            if (Data4UC.SelectedIPCCCategory.CurrentTier.Id == 3)
            {
                initializeLayoutForTier3(e);
            }
            else
            {
                initializeLayoutForTier4(e);
            }

        }

        /// <summary>
        /// Expects the bound table to have the columns record_id, plant, gas_id, heel, cons_total,
        /// ec_total, dec_total and documentation. Looking up a missing key fails.
        /// </summary>
        private void initializeLayoutForTier3(InitializeLayoutEventArgs e)
        {

            e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.TemplateOnBottom;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            e.Layout.Bands[0].RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.GroupLayout;
            // Column headers are hidden, so the group captions act as the visible headings.
            e.Layout.Bands[0].ColHeadersVisible = false;

            e.Layout.Bands[0].Groups.Add("col1", LegendPlant);
            // Sets the label height of the first group to 100; the captions wrap and some of them
            // contain explicit line breaks.
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
            e.Layout.Bands[0].Groups.Add("col2", LegendGas);
            e.Layout.Bands[0].Groups.Add("col3", LegendHeel);
            e.Layout.Bands[0].Groups.Add("col4", LegendConsumption);
            e.Layout.Bands[0].Groups.Add("col5", LegendEmissionControl);
            e.Layout.Bands[0].Groups.Add("col6", LegendDestroyed);
            e.Layout.Bands[0].Groups.Add("colDoc", "");


            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // Merging the plant cells, together with the plant-first sort below, shows one plant
            // cell spanning all of that plant's gas rows.
            e.Layout.Bands[0].Columns["plant"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
            e.Layout.Bands[0].Columns["plant"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["plant"].Width = 120;

            e.Layout.Bands[0].Columns["gas_id"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col2"];
            // Each cell stores a gas_id, and the drop-down shows gas_name for it, as set in
            // EmissionFactors_InitializeLayout.
            e.Layout.Bands[0].Columns["gas_id"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            e.Layout.Bands[0].Columns["gas_id"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["gas_id"].Width = 150;

            e.Layout.Bands[0].Columns["heel"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col3"];
            e.Layout.Bands[0].Columns["heel"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["heel"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // Heel, the emission-control total and the destroyed total are limited to the range 0
            // to 1. Consumption has only a lower bound of 0.
            e.Layout.Bands[0].Columns["heel"].MinValue = 0;
            e.Layout.Bands[0].Columns["heel"].MaxValue = 1;

            e.Layout.Bands[0].Columns["cons_total"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col4"];
            e.Layout.Bands[0].Columns["cons_total"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["cons_total"].MinValue = 0;
            e.Layout.Bands[0].Columns["cons_total"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;

            e.Layout.Bands[0].Columns["ec_total"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col5"];
            e.Layout.Bands[0].Columns["ec_total"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["ec_total"].MinValue = 0;
            e.Layout.Bands[0].Columns["ec_total"].MaxValue = 1;
            e.Layout.Bands[0].Columns["ec_total"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;

            e.Layout.Bands[0].Columns["dec_total"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col6"];
            e.Layout.Bands[0].Columns["dec_total"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["dec_total"].MinValue = 0;
            e.Layout.Bands[0].Columns["dec_total"].MaxValue = 1;
            e.Layout.Bands[0].Columns["dec_total"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;

            // Adds the action-button columns under the colDoc group; the raw documentation column
            // is then hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["colDoc"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Nastaveni vzhledu gridu - FC
            UltraUtilities.ApplyStyle2Grid(grid, null);

            // Serazeni sloupcu podle abecedy
            e.Layout.Bands[0].SortedColumns.Add("plant", false);
            // Rows are sorted by plant, then by gas, in ascending order (the second argument is
            // false). grid_AfterRowUpdate re-sorts a row after it is edited.
            e.Layout.Bands[0].SortedColumns.Add("gas_id", false);

        }

        /// <summary>
        /// Two-level layout: the outer groups grp1–grp6 and grpDoc hold the inner groups that carry
        /// the columns. grp1–grp3 have empty captions, so the plant, gas and heel captions come
        /// from their inner groups. grp4–grp6 carry the consumption, emission-control and destroyed
        /// captions over Etching/CVD pairs.
        /// </summary>
        private void initializeLayoutForTier4(InitializeLayoutEventArgs e)
        {

                e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.TemplateOnBottom;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            e.Layout.Bands[0].RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;
            e.Layout.Bands[0].Groups.Add("grp1", "");
            // Only the outer first group gets a label height of 60; its inner col1 group gets 100
            // below.
            e.Layout.Bands[0].Groups["grp1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 60);
            e.Layout.Bands[0].Groups.Add("grp2", "");
            e.Layout.Bands[0].Groups.Add("grp3", "");
            e.Layout.Bands[0].Groups.Add("grp4", LegendConsumption);
            e.Layout.Bands[0].Groups.Add("grp5", LegendEmissionControl);
            e.Layout.Bands[0].Groups.Add("grp6", LegendDestroyed);
            e.Layout.Bands[0].Groups.Add("grpDoc", "");


            e.Layout.Bands[0].Groups.Add("col1", LegendPlant);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
            e.Layout.Bands[0].Groups.Add("col2", LegendGas);
            e.Layout.Bands[0].Groups["col2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
            e.Layout.Bands[0].Groups.Add("col3", LegendHeel);
            e.Layout.Bands[0].Groups["col3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp3"];
            // The inner group keys are col4 and col5 under grp4, col7 and col8 under grp5, and
            // col10 and col11 under grp6. setGridHeaderTexts looks up these exact keys.
            e.Layout.Bands[0].Groups.Add("col4", LegendEtching);
            e.Layout.Bands[0].Groups["col4"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp4"];
            e.Layout.Bands[0].Groups.Add("col5", LegendCVD);
            e.Layout.Bands[0].Groups["col5"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp4"];
            e.Layout.Bands[0].Groups.Add("col7", LegendEtching);
            e.Layout.Bands[0].Groups["col7"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp5"];
            e.Layout.Bands[0].Groups.Add("col8", LegendCVD);
            e.Layout.Bands[0].Groups["col8"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp5"];
            e.Layout.Bands[0].Groups.Add("col10", LegendEtching);
            e.Layout.Bands[0].Groups["col10"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp6"];
            e.Layout.Bands[0].Groups.Add("col11", LegendCVD);
            e.Layout.Bands[0].Groups["col11"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp6"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Columns["record_id"].Hidden = true;


            e.Layout.Bands[0].Columns["plant"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
            e.Layout.Bands[0].Columns["plant"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["plant"].Width = 120;

            e.Layout.Bands[0].Columns["gas_id"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col2"];
            e.Layout.Bands[0].Columns["gas_id"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            e.Layout.Bands[0].Columns["gas_id"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["gas_id"].Width = 150;

            e.Layout.Bands[0].Columns["heel"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col3"];
            e.Layout.Bands[0].Columns["heel"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["heel"].Tag = UltraUtilities.ColumnTag.actvt_data;
            e.Layout.Bands[0].Columns["heel"].MinValue = 0;
            e.Layout.Bands[0].Columns["heel"].MaxValue = 1;


            // Both consumption columns have only a lower bound of 0, while the ec_* and dec_*
            // columns are limited to 0 to 1. grid_BeforeExitEditMode also checks that each
            // etching/CVD pair adds up to no more than 1.
            e.Layout.Bands[0].Columns["cons_etching"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col4"];
            e.Layout.Bands[0].Columns["cons_etching"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["cons_etching"].MinValue = 0;
            e.Layout.Bands[0].Columns["cons_etching"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["cons_cvd"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col5"];
            e.Layout.Bands[0].Columns["cons_cvd"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["cons_cvd"].MinValue = 0;
            e.Layout.Bands[0].Columns["cons_cvd"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;

            e.Layout.Bands[0].Columns["ec_etching"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col7"];
            e.Layout.Bands[0].Columns["ec_etching"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["ec_etching"].MinValue = 0;
            e.Layout.Bands[0].Columns["ec_etching"].MaxValue = 1;
            e.Layout.Bands[0].Columns["ec_etching"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["ec_cvd"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col8"];
            e.Layout.Bands[0].Columns["ec_cvd"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["ec_cvd"].MinValue = 0;
            e.Layout.Bands[0].Columns["ec_cvd"].MaxValue = 1;
            e.Layout.Bands[0].Columns["ec_cvd"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;

            e.Layout.Bands[0].Columns["dec_etching"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col10"];
            e.Layout.Bands[0].Columns["dec_etching"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["dec_etching"].MinValue = 0;
            e.Layout.Bands[0].Columns["dec_etching"].MaxValue = 1;
            e.Layout.Bands[0].Columns["dec_etching"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["dec_cvd"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col11"];
            e.Layout.Bands[0].Columns["dec_cvd"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["dec_cvd"].MinValue = 0;
            e.Layout.Bands[0].Columns["dec_cvd"].MaxValue = 1;
            e.Layout.Bands[0].Columns["dec_cvd"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;


            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["colDoc"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Nastaveni vzhledu gridu - FC
            UltraUtilities.ApplyStyle2Grid(grid, null);

            // Serazeni sloupcu podle abecedy
            e.Layout.Bands[0].SortedColumns.Add("plant", false);
            e.Layout.Bands[0].SortedColumns.Add("gas_id", false);

        }

        /// <summary>
        /// The cast needs each row's list object to be a DataRowView, meaning a grid bound to a
        /// DataTable or DataView; any other source throws InvalidCastException. changeDynamicTexts
        /// refires this handler for every row.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, ((System.Data.DataRowView)e.Row.ListObject).Row, "", "");
        }

        private void grid2B2_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void grid_BeforeExitEditMode(object sender, Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventArgs e)
        {
            // Nothing is validated when the user abandons the edit.
            if (e.CancellingEditOperation) return;

            string colKey = grid.ActiveCell.Column.Key;

            // A change to plant or gas is checked for a duplicate plant/gas pair, using
            // hasDuplicateRow as the predicate and text 1825 as the message.
            if (colKey == "plant" || colKey == "gas_id")
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, grid.ActiveCell, hasDuplicateRow, getText(1825));
            }

            // The same helper is reused for the fraction columns, with checkFractionSum as the
            // predicate and text 1826 as the message.
            if (colKey == "ec_cvd" || colKey == "ec_etching" || colKey == "dec_cvd" || colKey == "dec_etching")
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, grid.ActiveCell, checkFractionSum, getText(1826));
            }
        }

        /// <summary>
        /// Returns true when another data row has the same plant and gas display text, ignoring
        /// case. For example, "Line A" with gas G clashes with "line a" with gas G. Rows are told
        /// apart by Index, so the edited row never matches itself.
        /// </summary>
        private bool hasDuplicateRow(UltraGridCell cell)
        {
            foreach (UltraGridRow row in cell.Band.GetRowEnumerator(GridRowType.DataRow))
            {
                if ((row.Index != cell.Row.Index) &&
                    cell.Row.Cells["plant"].Text.ToLower() == row.Cells["plant"].Text.ToLower() &&
                    cell.Row.Cells["gas_id"].Text.ToLower() == row.Cells["gas_id"].Text.ToLower())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds up the pair that the edited column belongs to: ec_cvd with ec_etching, or dec_cvd
        /// with dec_etching. It returns true only when the sum is above 1: 0.6 and 0.5 give 1.1,
        /// which is true, while 0.5 and 0.5 give exactly 1, which is false. Empty or unparsable
        /// text counts as 0.
        /// </summary>
        private bool checkFractionSum(Infragistics.Win.UltraWinGrid.UltraGridCell cell)
        {
            if (cell.Column.Key == "ec_cvd" || cell.Column.Key == "ec_etching")
            {
                double ec_cvd = string.IsNullOrEmpty(cell.Row.Cells["ec_cvd"].Text) ? 0 : Utilities.Convert2DoubleOrDefault(cell.Row.Cells["ec_cvd"].Text, 0);
                double ec_etching = string.IsNullOrEmpty(cell.Row.Cells["ec_etching"].Text) ? 0 : Utilities.Convert2DoubleOrDefault(cell.Row.Cells["ec_etching"].Text, 0);
                return ec_cvd + ec_etching > 1;
            }
            else if (cell.Column.Key == "dec_cvd" || cell.Column.Key == "dec_etching")
            {
                double dec_cvd = string.IsNullOrEmpty(cell.Row.Cells["dec_cvd"].Text) ? 0 : Utilities.Convert2DoubleOrDefault(cell.Row.Cells["dec_cvd"].Text, 0);
                double dec_etching = string.IsNullOrEmpty(cell.Row.Cells["dec_etching"].Text) ? 0 : Utilities.Convert2DoubleOrDefault(cell.Row.Cells["dec_etching"].Text, 0);
                return dec_cvd + dec_etching > 1;
            }
            // Any other column never counts as a violation.
            return false;
        }

        /// <summary>
        /// When a row's plant changes to a name already in use, ignoring case, the row takes the
        /// heel value of the first such row found. All rows of one plant then share one heel.
        /// </summary>
        private void grid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            if (e.Cell.Column.Key == "plant")
            {
                foreach (UltraGridRow row in e.Cell.Band.GetRowEnumerator(GridRowType.DataRow))
                {
                    if ((row.Index != e.Cell.Row.Index) &&
                          e.Cell.Row.Cells["plant"].Text.ToLower() == row.Cells["plant"].Text.ToLower())
                    {
                        e.Cell.Row.Cells["heel"].Value = row.Cells["heel"].Value;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// The reverse direction: after a row is committed, its heel is written straight into the
        /// DataRow of every other row with the same plant, ignoring case. The row is then moved to
        /// its place in the plant/gas sort order.
        /// </summary>
        private void grid_AfterRowUpdate(object sender, RowEventArgs e)
        {
            System.Data.DataRow dr;
            foreach (UltraGridRow row in e.Row.Band.GetRowEnumerator(GridRowType.DataRow))
            {
                if ((row.Index != e.Row.Index) &&
                    e.Row.Cells["plant"].Text.ToLower() == row.Cells["plant"].Text.ToLower())
                {
                    dr = (row.ListObject as System.Data.DataRowView).Row;
                    dr["heel"] = e.Row.Cells["heel"].Value;
                }
            }
            e.Row.RefreshSortPosition();
        }
        private void grid_AfterRowActivate(object sender, EventArgs e)
        {
            // Activation can fire with no active row, for example while rows are being cleared.
            if (Grid.ActiveRow == null) return;

            // A gas_id that is empty or cannot be converted becomes -1 before the lookup. Only a
            // non-null gas is announced.
            short gasId = Utilities.Convert2Int16OrDefault(Grid.ActiveRow.Cells["gas_id"].Value, -1);
            Gas gas = MngGas.GetItem(gasId);

            if (gas != null)
            {
                raiseSelectedGasChanged(gas);
            }
        }

        /// <summary>
        /// Requires the emission-factor table to have gas_id, gas_name and gas_group_name columns.
        /// The grid's gas_id cells store gas_id and display gas_name.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            ((UltraDropDownBase)EmissionFactors).DisplayMember = "gas_name";
            ((UltraDropDownBase)EmissionFactors).ValueMember = "gas_id";

            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            // Merges consecutive rows of the same gas group into one cell in the drop-down list.
            e.Layout.Bands[0].Columns["gas_group_name"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["gas_name"].Width = 150;

            // Nastaveni vzhledu gridu - FC
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }

        #endregion

        /// <summary>
        /// Only changes the row-save button, which the designer leaves hidden. The delete button is
        /// not touched here.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        #endregion


        #region private methods

        /// <summary>
        /// Both overloads send the lookup to Data4UC, so they throw until Data4UC is assigned.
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
        /// Adds ": " after each legend label and "..." after the delete button text. The
        /// time-series button uses text id 1242 instead of a lookup by control.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);
            this.lblLegendSector.Text = string.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", getText(this.lblLegendSheet));
            this.btnDelSelRows.Text = string.Format("{0}...", getText(this.btnDelSelRows));
            this.btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// The guards skip the caption update while the grid has no bands or groups yet, because
        /// setGridHeaderTexts looks groups up by key.
        /// </summary>
        private void changeDynamicTexts()
        {
            // nastavi dynamicke texty - to co jsou nazvy sloupcu a listBoxu

            if (Grid != null)
            {
                if (Grid.DisplayLayout != null &&
                     Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 &&
                     Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Rerunning InitializeRow reapplies the per-row setup from grid_InitializeRow
                    // under the new language.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
            }
        }

        /// <summary>
        /// Must use the same tier test and group keys as grid_InitializeLayout. In the tier 3
        /// layout the keys col7–col11 do not exist, and in the other layout the outer groups
        /// grp4–grp6 are captioned in addition to the inner ones.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            if (Data4UC.SelectedIPCCCategory.CurrentTier.Id == 3)
            {
                gc["col1"].Header.Caption = LegendPlant;
                gc["col2"].Header.Caption = LegendGas;
                gc["col3"].Header.Caption = LegendHeel;
                gc["col4"].Header.Caption = LegendConsumption;
                gc["col5"].Header.Caption = LegendEmissionControl;
                gc["col6"].Header.Caption = LegendDestroyed;

            }
            else
            {
                gc["grp4"].Header.Caption = LegendConsumption;
                gc["grp5"].Header.Caption = LegendEmissionControl;
                gc["grp6"].Header.Caption = LegendDestroyed;

                gc["col1"].Header.Caption = LegendPlant;
                gc["col2"].Header.Caption = LegendGas;
                gc["col3"].Header.Caption = LegendHeel;
                gc["col4"].Header.Caption = LegendEtching;
                gc["col5"].Header.Caption = LegendCVD;
                gc["col7"].Header.Caption = LegendEtching;
                gc["col8"].Header.Caption = LegendCVD;
                gc["col10"].Header.Caption = LegendEtching;
                gc["col11"].Header.Caption = LegendCVD;
            }
        }

        #endregion

        #region IGasControl

        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Raises the event only when it has subscribers. The GasArgs payload may hold a null gas
        /// when OnUCActivate passes SelectedGas on.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            if (SelectedGasChanged != null)
                SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
        }

        /// <summary>
        /// Reads the active row's gas_id and looks it up. Gas id 61 is used both when there is no
        /// active row and when the cell value cannot be converted.
        /// </summary>
        public Gas SelectedGas
        {
            get
            {
                Gas gas = (Grid.ActiveRow != null) ?
                     MngGas.GetItem(Utilities.Convert2Int16OrDefault(Grid.ActiveRow.Cells["gas_id"].Value, (short) 61))
                    : MngGas.GetItem((short) 61);

                return gas;
            }
        }

        #endregion IGasControl


        /// <summary>
        /// Only the static texts are set here; the grid captions come from the Legend properties
        /// when grid_InitializeLayout runs.
        /// </summary>
        private void ucTP2B2_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }


        /// <summary>
        /// Stored by the constructor so that OnUCDeactivate can detach the same handlers.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// The dialog is modal, so OnUCActivate runs only after it closes. That call re-announces
        /// the gas, rebinds the emission-factor table and refills the grid.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry form = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            form.ShowDialog(this);

            // notify worksheet to update emission factors after reclaculation of time series
            this.OnUCActivate();
        }

    }
}
