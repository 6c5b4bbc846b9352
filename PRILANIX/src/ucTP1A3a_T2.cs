/*
 * Shows an editable grid of aircraft LTO records for the gas picked in the combo box, computing
 * emissions and total fuel use per row. The constructor wires the events. Load fills the gas list.
 * OnUCActivate rebinds the emission-factor drop-down from Data4UC and then replays the gas
 * selection, which filters that drop-down by gas_id, raises SelectedGasChanged and asks Data4UC to
 * fill the grid. When the grid's layout is built, it nests every column under translated, lettered
 * group headers and adds two formula columns. Choosing an aircraft type copies its default factor
 * and fuel use from the filtered drop-down. Data4UC must be assigned before Load or activation,
 * because every text, the gas list and the data come from it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using static PRILANIX.Managers;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Spirit.TranslationManager;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace PRILANIX
{
    public partial class ucTP1A3a_T2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region variables

        private ITranslator trans;
        public ITranslator Translator
        {
            get { return this.trans; }
            set { this.trans = value; }
        }

        /// <summary>
        /// Supplies translated texts, the gas list, the emission-factor table and the grid data.
        /// getText, Load and OnUCActivate all dereference it without a null check.
        /// </summary>
        private IData4WorksheetUC data4UC;
        public IData4WorksheetUC Data4UC
        {
            get { return this.data4UC; }
            set { this.data4UC = value; }
        }

        /// <summary>
        /// Created in the constructor. It serves both as the value list of the grid's aircraft_type
        /// column and as the lookup table that AfterCellUpdate and AfterCellActivate scan for
        /// ef_value and fc.
        /// </summary>
        private UltraDropDown emissionFactors;

        public UltraDropDown EmissionFactors
        {
            get { return this.emissionFactors; }
            set { this.emissionFactors = value; }
        }

        /// <summary>
        /// Subscribed to in the constructor and unsubscribed in OnUCDeactivate, so the two handlers
        /// stay attached only between those calls.
        /// </summary>
        private IEventDistributor eventDistributor;
        private IEventDistributor EventDistributor
        {
            get { return this.eventDistributor; }
            set { this.eventDistributor = value; }
        }

        /// <summary>
        /// OnUCActivate holds this true only while it swaps the drop-down's data source, then
        /// resets it before the grid refill starts.
        /// </summary>
        private bool initialization;

        public bool Initialization
        {
            get { return this.initialization; }
            set { this.initialization = value; }
        }

        #endregion

        /// <summary>
        /// InitializeComponent must run first so that cbxGas and grid exist before handlers are
        /// attached to them. A null eventDistributor fails at the first subscription.
        /// </summary>
        public ucTP1A3a_T2(IEventDistributor eventDistributor)
        {
            InitializeComponent();

            this.Initialization = false;
            this.EventDistributor = eventDistributor;
            this.EmissionFactors = new UltraDropDown();
            // Attached before any DataSource is assigned, so the drop-down's columns get their
            // layout and captions on the first bind in OnUCActivate.
            this.EmissionFactors.InitializeLayout += this.EmissionFactors_InitializeLayout;

            this.EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            this.EventDistributor.LanguageChanged += OnLanguageChanged;

            // SelectionChangeCommitted fires only when the user commits a choice, not when code
            // changes the selection, which is why OnUCActivate calls the handler directly.
            this.cbxGas.SelectionChangeCommitted += cbxGas_SelectionChangeCommitted;
        }

        #region Event Handling

        /// <summary>
        /// Static labels are re-translated first, then the grid group headers and drop-down column
        /// captions that exist by then.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (this.Grid != null) UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            if (this.EmissionFactors != null) UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, e);
        }

        /// <summary>
        /// Clears the old binding before binding a fresh table, then replays the current gas
        /// choice. The new rows get filtered and the grid is refilled. If no gas is selected, the
        /// handler returns early and the grid is not refilled.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;

            this.EmissionFactors.DataSource = null;
            this.EmissionFactors.DataSource = this.Data4UC.GetEFTable(null);

            Initialization = false;

            cbxGas_SelectionChangeCommitted(cbxGas, new EventArgs());
        }

        /// <summary>
        /// Only the subscriptions made in the constructor are undone. After this, language and
        /// colour changes no longer reach the control.
        /// </summary>
        public void OnUCDeactivate()
        {
            this.EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            this.EventDistributor.LanguageChanged -= OnLanguageChanged;
        }


        #endregion

        #region Properties

        public Infragistics.Win.UltraWinGrid.UltraGrid Grid
        {
            get { return this.grid; }
        }

        /// <summary>
        /// This worksheet has no fuel-type or gas combo of those kinds, so both getters always
        /// return null and callers must cope with that.
        /// </summary>
        public ComboBox FuelTypes
        {
            get { return null; }
        }

        public ComboBox GasWTS
        {
            get { return null; }
        }

        public Button BtnRowSave
        {
            get { return this.btnRowSave; }
        }

        public Button BtnDelRows
        {
            get { return this.btnDelSelRows; }
        }

        public Button BtnUncertainties
        {
            get { return this.btnUncertainties; }
        }

        public string Sector
        {
            get { return this.lblSector.Text; }
        }

        /// <summary>
        /// The setter trims the incoming text, so a null value throws rather than clearing the
        /// label.
        /// </summary>
        public string Category
        {
            set { this.lblCategory.Text = value.Trim(); }
            get { return this.lblCategory.Text; }
        }

        public string SubCategory
        {
            set { this.lblSubCategory.Text = value.Trim(); }
            get { return this.lblSubCategory.Text; }
        }

        public string Sheet
        {
            get { return this.lblSheet.Text; }
        }
        #endregion

        #region texts

        private string LegendAircraftType
        {
            get { return this.getText(1868); }
        }

        private string LegendFuel
        {
            get { return string.Format("{0}", this.getText(199)); }
        }

        private string LegendLto
        {
            get { return string.Format("{0}", this.getText(1869)); }
        }

        /// <summary>
        /// The format puts the translated text first, then a line break, then the unit, producing a
        /// two-line header such as "&lt;text&gt;" over "(kg/LTO)". WrapHeaderText lets the header
        /// show both lines.
        /// </summary>
        private string LegendEmissionFactor
        {
            get { return string.Format("{1}{0}(kg/LTO)", Environment.NewLine, this.getText(1870)); }
        }

        private string LegendFcPerLto
        {
            get { return string.Format("{1}{0}(kg/LTO)", Environment.NewLine, this.getText(1871)); }
        }

        private string LegendFcForLto
        {
            get { return string.Format("{1}{0}(kg)", Environment.NewLine, this.getText(1873)); }
        }

        private string LegendEmissionsGg
        {
            get { return string.Format("{1}{0}(Gg)", Environment.NewLine, this.getText(1872)); }
        }

        private string LegendAircraftGroup
        {
            get { return this.getText(1874); }
        }

        #endregion

        #region methods
        /// <summary>
        /// Builds a three-level header per column: a top group with a letter (A–E) or blank, a
        /// middle group with the translated legend, and a bottom group carrying a formula hint or
        /// blank. Each data column sits in a bottom group. Column headers are hidden, so these
        /// groups are the only headings. A group must be added before its key is used as a
        /// ParentGroup.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;

            // The fixed add-row at the top is where users enter new records; deletion is enabled
            // alongside it.
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;

            e.Layout.Override.RowSizing = RowSizing.AutoFixed;

            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            // The header text of this column displays using three lines - the column auto-size needs  
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // grouping the columns
            e.Layout.Bands[0].Groups.Add("grp1", "");
            e.Layout.Bands[0].Groups.Add("grp2", "");
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Gives this middle-level label a height of 100 so the wrapped, multi-line captions of
            // the same level have room.
            e.Layout.Bands[0].Groups.Add("col1", LegendAircraftType);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
            e.Layout.Bands[0].Groups.Add("col2", LegendFuel);
            e.Layout.Bands[0].Groups["col2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];

            e.Layout.Bands[0].Groups.Add("colA", LegendLto);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("colB", LegendEmissionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC", LegendEmissionsGg);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("colD", LegendFcPerLto);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("colE", LegendFcForLto);
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
            e.Layout.Bands[0].Groups.Add("f2", "");
            e.Layout.Bands[0].Groups["f2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col2"];
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
            e.Layout.Bands[0].Groups.Add("fC", "C=A*B/10^6");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            e.Layout.Bands[0].Groups.Add("fD", "");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
            e.Layout.Bands[0].Groups.Add("fE", "E=A*D");
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            e.Layout.Bands[0].Columns["aircraft_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            e.Layout.Bands[0].Columns["aircraft_type"].ValueList = this.EmissionFactors;
            // The Fuels list lives on the layout, so the Exists check stops a second layout
            // initialisation from adding the same key twice. It holds exactly two fuel items.
            if (!e.Layout.ValueLists.Exists("Fuels"))
            {
                e.Layout.ValueLists.Add("Fuels");
                e.Layout.ValueLists["Fuels"].ValueListItems.Add(MngFuel.GetItem(6));
                e.Layout.ValueLists["Fuels"].ValueListItems.Add(MngFuel.GetItem(7));
            }
            e.Layout.Bands[0].Columns["fuel"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f2"];
            e.Layout.Bands[0].Columns["fuel"].ValueList = e.Layout.ValueLists["Fuels"];
            // DropDownValidate limits the fuel cell to values from the Fuels list.
            e.Layout.Bands[0].Columns["fuel"].Style = ColumnStyle.DropDownValidate;

            e.Layout.Bands[0].Columns["lto"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["lto"].CellAppearance.TextHAlign = HAlign.Right;
            // The Tag marks the column's role for UltraUtilities. MinValue 0 rejects negative LTO
            // counts, and the NK button lets the user flag the activity as not known.
            e.Layout.Bands[0].Columns["lto"].Tag = UltraUtilities.ColumnTag.actvt_data;
            e.Layout.Bands[0].Columns["lto"].MinValue = 0;
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["lto"], this.grid_Activity_NK_Click);

            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;

            UltraGridColumn oCol;
            // Unbound formula column C = A*B/10^6, turning kg into Gg. For example, 1200 LTO × 850
            // kg/LTO = 1,020,000 kg, which shows as 1.02.
            oCol = e.Layout.Bands[0].Columns.Add("em_gg");
            oCol.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            oCol.CellAppearance.BackColor = Color.LightGreen;
            oCol.CellAppearance.TextHAlign = HAlign.Right;
            oCol.Formula = "([lto] * [ef_value]) / 1000000";
            // since it's a formula column, .NET doesn't automatically populates u05 property (which is needed when saving data)
            // this should take care of that
            e.Layout.Bands[0].Columns["em_gg"].Tag = UltraUtilities.ColumnTag.total_gg;
            // NK Button
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["em_gg"], this.grid_Emissions_NK_Click);

            // Fuel use per LTO (D). It is normally filled from the drop-down when an aircraft type
            // is chosen, and users can overwrite it.
            e.Layout.Bands[0].Columns["fc"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["fc"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["fc"].MinValue = 0;
            e.Layout.Bands[0].Columns["fc"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;

            // Unbound formula column E = A*D in kg. For example, 1200 LTO × 850 kg/LTO gives
            // 1,020,000. Its skip tag keeps it out of saving.
            oCol = e.Layout.Bands[0].Columns.Add("fcTotal");
            oCol.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            oCol.CellAppearance.BackColor = Color.LightGreen;
            oCol.CellAppearance.TextHAlign = HAlign.Right;
            oCol.Formula = "([lto] * [fc])";
            // this column shouldn't be part of the u05 saving process
            e.Layout.Bands[0].Columns["fcTotal"].Tag = UltraUtilities.ColumnTag.skip;

            // adding action button to the grid
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // These columns stay in the data but are hidden. a_nk and e_nk hold the not-known
            // markers that InitializeRow, the NK buttons and BeforeCellDeactivate read.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            UltraGridSummary oSummary;
            // calculates the Total EMISSION
            oSummary = e.Layout.Bands[0].Summaries.Add("sum_lto", SummaryType.Sum, e.Layout.Bands[0].Columns["lto"], SummaryPosition.UseSummaryPositionColumn);
            oSummary.DisplayFormat = "{0}";
            oSummary = e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], SummaryPosition.UseSummaryPositionColumn);
            oSummary.DisplayFormat = "{0}";
            oSummary = e.Layout.Bands[0].Summaries.Add("sum_fc_total", SummaryType.Sum, e.Layout.Bands[0].Columns["fcTotal"], SummaryPosition.UseSummaryPositionColumn);
            oSummary.DisplayFormat = "{0}";

            //appy styles to grid
            UltraUtilities.ApplyStyle2Grid(this.grid, null);
        }

        /// <summary>
        /// Passes each row's cells, its underlying DataRow and its two NK strings to
        /// UltraUtilities. The cast assumes the grid is bound to a DataView-backed source, so each
        /// ListObject is a DataRowView.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, ((DataRowView)e.Row.ListObject).Row, e.Row.Cells["a_nk"].Value as string, e.Row.Cells["e_nk"].Value as string);
        }

        /// <summary>
        /// After the activity NK markers are updated, the active cell is deactivated so it leaves
        /// edit mode with the new state.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnActivityNKClick(this.Grid.ActiveRow, "a_nk", "e_nk");
            if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.Activated)
                this.Grid.ActiveCell.Activated = false;
        }

        /// <summary>
        /// Same pattern as the activity button, but only the emission NK marker is passed on.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(this.Grid.ActiveRow, "e_nk");
            if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.Activated)
                this.Grid.ActiveCell.Activated = false;
        }

        /// <summary>
        /// Hands the cell being left and the row's current NK strings to UltraUtilities before
        /// focus moves on.
        /// </summary>
        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            UltraUtilities.OnChangeCell(this.Grid.ActiveCell, this.Grid.ActiveRow.Cells["a_nk"].Value.ToString(), this.Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        /// <summary>
        /// Cancelled edits are let through unchecked. Only the two key columns, aircraft type and
        /// fuel, trigger the duplicate check, which uses text 1875 as its message.
        /// </summary>
        private void grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            if (e.CancellingEditOperation) return;
            // check required data for specified columns
            if (this.Grid.ActiveCell.Column.Key == "aircraft_type" || this.Grid.ActiveCell.Column.Key == "fuel")
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, this.Grid.ActiveCell, this.hasDuplicateRow, this.getText(1875));
        }

        /// <summary>
        /// Walks every data row in the band, skipping the edited row by index, and compares the
        /// displayed aircraft type and fuel case-insensitively. For example, editing row 2 to "type
        /// x"/"kerosene" while row 0 holds "Type X"/"Kerosene" returns true on row 0. Empty texts
        /// on both rows also count as a match.
        /// </summary>
        private bool hasDuplicateRow(UltraGridCell cell)
        {
            foreach (UltraGridRow row in cell.Band.GetRowEnumerator(GridRowType.DataRow))
            {
                if (row.Index != cell.Row.Index
                    && cell.Row.Cells["aircraft_type"].Text.ToLower() == row.Cells["aircraft_type"].Text.ToLower()
                    && cell.Row.Cells["fuel"].Text.ToLower() == row.Cells["fuel"].Text.ToLower())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// On a new aircraft type, scans every drop-down row for the same type text whose gas_id
        /// equals the selected gas. It copies that row's ef_value and fc into the active row. With
        /// several matches, the last one wins. With none, the old values stay. gas_id must be
        /// stored as a short for the cast to succeed.
        /// </summary>
        private void grid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            // this will cause updating of the B,D grid cells
            if (e.Cell.Column.Key == "aircraft_type")
            {
                UltraDropDown ud = (UltraDropDown)e.Cell.ValueListResolved;
                string valueString = Utilities.Convert2StringOrDefault(e.Cell.Value, "");
                foreach (UltraGridRow ugr in ud.Rows)
                {
                    if (ugr.Cells["aircraft_type"].Value.ToString() == valueString && (short)ugr.Cells["gas_id"].Value == this.SelectedGas.Id)
                    {
                        grid.ActiveRow.Cells["ef_value"].Value = ugr.Cells["ef_value"].Value;
                        grid.ActiveRow.Cells["fc"].Value = ugr.Cells["fc"].Value;
                    }
                }
            }
        }

        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
        }

        /// <summary>
        /// Fires when the user enters an empty, editable ef_value cell whose row uses the
        /// drop-down. It fills in the default factor for the row's aircraft type and selected gas,
        /// but leaves fc alone.
        /// </summary>
        void grid_AfterCellActivate(object sender, EventArgs e)
        {
            if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.Column.Key == "ef_value" && this.Grid.ActiveCell.Value == DBNull.Value
                && this.Grid.ActiveCell.Activation == Activation.AllowEdit && this.Grid.ActiveRow.Cells["aircraft_type"].ValueListResolved is UltraDropDown)
            {
                UltraDropDown ud = (this.Grid.ActiveCell.Row.Cells["aircraft_type"].ValueListResolved) as UltraDropDown;
                string valueString = Utilities.Convert2StringOrDefault(this.Grid.ActiveRow.Cells["aircraft_type"].Value, "");
                foreach (UltraGridRow ugr in ud.Rows)
                {
                    if (ugr.Cells["aircraft_type"].Value.ToString() == valueString && (short)ugr.Cells["gas_id"].Value == this.SelectedGas.Id)
                        this.Grid.ActiveCell.Value = ugr.Cells["ef_value"].Value;
                }
            }
        }

        /// <summary>
        /// With no ValueMember set, SelectedValue is the Gas item itself, and null means nothing to
        /// do. The drop-down is filtered before FillData runs, so the refilled grid resolves
        /// aircraft types only against this gas's factors.
        /// </summary>
        private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Gas selectedGas = null;
            if ((selectedGas = (Gas)this.cbxGas.SelectedValue) == null) return;

            UltraUtilities.ApplyGenericFilter(this.EmissionFactors.DisplayLayout.Bands[0], "gas_id", selectedGas.Id, true);

            raiseSelectedGasChanged(selectedGas);

            this.Data4UC.FillData((IWorksheetUC)this);
        }

        /// <summary>
        /// Display and value member are both aircraft_type, so grid cells store the type text that
        /// the lookups later compare against.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            this.EmissionFactors.DisplayMember = "aircraft_type";
            this.EmissionFactors.ValueMember = "aircraft_type";

            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            //set the Visible.. property
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;

            // Merging lets consecutive rows of the same aircraft group show as a single grey cell.
            e.Layout.Bands[0].Columns["aircraft_group"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["aircraft_group"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["aircraft_group"].Width = 200;

            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["fc"].CellAppearance.TextHAlign = HAlign.Right;

            setEfColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);

            //appy styles to grid
            UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, null);

        }
        #endregion

        #region IWorksheetUC Members


        /// <summary>
        /// Only the save-row button is toggled. It is created hidden, so the effect is not visible.
        /// </summary>
        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

        #endregion

        #region Translation
        /// <summary>
        /// Every translated text goes through Data4UC, by numeric id or by control.
        /// </summary>
        private string getText(int id)
        {
            return this.Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return this.Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Legend labels get a trailing ": " and the delete button a trailing "...", matching the
        /// designer texts they replace.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);

            this.lblLegendSector.Text = string.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", getText(this.lblLegendSheet));

            this.btnUncertainties.Text = getText(this.btnUncertainties);
            this.btnDelSelRows.Text = string.Format("{0}...", getText(this.btnDelSelRows));

            this.btnTSEntry.Text = getText(1242);
            this.lblGas.Text = getText(247);
        }

        /// <summary>
        /// The guards let this run before the grid or drop-down layouts exist. Reloading rows
        /// re-reads their data so row-level state is refreshed in the new language.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0
                    && this.Grid.DisplayLayout.Bands[0].Groups != null && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);

                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                    this.Grid.Rows.Refresh(Infragistics.Win.UltraWinGrid.RefreshRow.ReloadData);
            }
            if (this.EmissionFactors.DisplayLayout != null && this.EmissionFactors.DisplayLayout.Bands != null && this.EmissionFactors.DisplayLayout.Bands.Count > 0
                && this.EmissionFactors.DisplayLayout.Bands[0].Columns != null && this.EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
                setEfColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
        }

        /// <summary>
        /// Only the middle-level captions are translated. The letter groups and the formula hints
        /// keep their fixed text.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["col1"].Header.Caption = this.LegendAircraftType;
            gc["col2"].Header.Caption = this.LegendFuel;
            gc["colA"].Header.Caption = this.LegendLto;
            gc["colB"].Header.Caption = this.LegendEmissionFactor;
            gc["colC"].Header.Caption = this.LegendEmissionsGg;
            gc["colD"].Header.Caption = this.LegendFcPerLto;
            gc["colE"].Header.Caption = this.LegendFcForLto;
        }

        /// <summary>
        /// Captions for the four drop-down columns that carry a meaning. gas_id is hidden and gets
        /// none.
        /// </summary>
        private void setEfColumnTexts(ColumnsCollection cc)
        {
            cc["aircraft_group"].Header.Caption = this.LegendAircraftGroup;
            cc["aircraft_type"].Header.Caption = this.LegendAircraftType;
            cc["ef_value"].Header.Caption = this.LegendEmissionFactor;
            cc["fc"].Header.Caption = this.LegendFcPerLto;
        }
        #endregion

        #region IGasControl Members
        /// <summary>
        /// Raised from the gas handler after the drop-down filter is applied but before the grid is
        /// refilled.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        private void raiseSelectedGasChanged(Gas gas)
        {
            if (this.SelectedGasChanged != null)
                this.SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
        }

        /// <summary>
        /// Casts the combo's current item, so this is null until the gas list is bound and an item
        /// is selected.
        /// </summary>
        public Gas SelectedGas
        {
            get { return (Gas)this.cbxGas.SelectedItem; }
        }
        #endregion

        /// <summary>
        /// Shows translated labels, then binds the gases that MngGas yields for the current IPCC
        /// category code and worksheet. The "IpccCodeWS" index selects them, and each is shown by
        /// its FullName.
        /// </summary>
        private void ucTP2B2_Load(object sender, EventArgs e)
        {
            changeStaticTexts();

            BindingSource bs = new BindingSource();
            Data4UC.MngGas.LoopAndExecute("IpccCodeWS", (Gas x) => bs.Add(x), new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode, SharedItems.Instance.Worksheet));
            cbxGas.DataSource = bs;
            cbxGas.DisplayMember = "FullName";

        }

        /// <summary>
        /// The time-series dialog is modal. Calling OnUCActivate afterwards reloads the factor
        /// table and the grid so that edits made in the dialog appear.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry ftsde = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            ftsde.ShowDialog(this);
            this.OnUCActivate();
        }
    }
}
