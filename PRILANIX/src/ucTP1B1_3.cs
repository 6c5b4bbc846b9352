/*
 * Worksheet user control for CH4 emissions from abandoned underground coal mines. It sets up an
 * Infragistics grid whose rows are DataRowViews, adds two calculated columns with sums, and reacts
 * to cell edits and list picks. All texts, the gas lookup, the closure-interval list and the row
 * data come through Data4UC, so the owner must assign it before the control loads or is activated.
 * The constructor's event-distributor subscriptions drive relabelling and restyling until
 * OnUCDeactivate removes them. Picking a closure interval copies its emission factor into the row,
 * and entering an empty factor cell fills it from the row's interval.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace PRILANIX
{
    /// <summary>
    /// worksheet UC '1.B.1.a.i.3 - CH4 Emissions - Coal Mining and Handling - Abandoned Underground Mines': CH4 Emissions - Coal Mining and Handling - Abandoned Underground Mines
    /// 
    /// Used EventDistributor Events: ColorSchemeChanged, LanguageChanged
    /// Raised EventDistributor Events: -
    /// 
    /// Used TableDistributor Tables: -
    /// Raised DataModifiedEvents of TableDistributor Tables: -
    /// 
    /// </summary>
    public partial class ucTP1B1_3 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// event distributor
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// class constructor
        /// </summary>
        /// <param name="eventDistributor">event distributor</param>
        public ucTP1B1_3(IEventDistributor eventDistributor)
        {
            // InitializeComponent runs first so the grid, labels and buttons exist before any
            // distributor event can reach them; Data4UC is not set here, so nothing that calls
            // getText may run inside the constructor.
            InitializeComponent();

            EventDistributor = eventDistributor;
            // From here on the distributor holds a reference to this control, until OnUCDeactivate
            // removes both handlers.
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
            Initialization = false;
        }

        /// <summary>
        /// OnLanguageChanged
        /// change my static and dynamic texts
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">event argument</param>
        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            // Static control texts are rebuilt first, then the grid captions and footer; both read
            // their strings through Data4UC.
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// OnColorSchemeChanged
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">event argument</param>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Grid returns the designer field, which exists once InitializeComponent has run.
            if (Grid != null) UltraUtilities.ApplyStyle2Grid(Grid, e);
        }

        #region interfaces

        #region IWorksheetUC

        /// <summary>
        /// worksheet UC activation
        /// </summary>
        public void OnUCActivate()
        {
            // Initialization is true only while the gas event is raised and the closure-interval
            // list is filled, and it is false again before FillData loads the rows.
            Initialization = true;
            // SelectedGas always resolves to CH4, so listeners always receive CH4 for this
            // worksheet.
            raiseSelectedGasChanged(new GasArgs {SelectedGas = SelectedGas});
            Data4UC.FillClosureIntervalList(Grid);
            Initialization = false;
            Data4UC.FillData(this);
        }

        /// <summary>
        /// worksheet UC deactivation
        /// </summary>
        public void OnUCDeactivate()
        {
            // Removes the handlers added in the constructor, so later language or colour changes
            // no longer reach this control.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        public bool Initialization { get; set; }

        public UltraDropDown EmissionFactors { get; set; }

        public UltraGrid Grid
        {
            get { return grid1B1_3; }
        }

        public Button BtnRowSave
        {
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

        /// <summary>
        /// Source of every text, the gas list, the closure intervals and the row data; getText
        /// throws a NullReferenceException if this is still null.
        /// </summary>
        public IData4WorksheetUC Data4UC { get; set; }

        public string Sector
        {
            get { return lblSector.Text; }
        }

        public string Category
        {
            get { return lblCategory.Text; }
            // A null value throws a NullReferenceException from Trim; surrounding spaces are
            // removed before display.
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

        #endregion

        #endregion // interfaces

        #region columns

        /// <summary>
        /// Captions are rebuilt on every read from the current language strings, so reading them
        /// again after a language change gives the new text; each lettered caption is the letter, a
        /// line break, then the translated label, sometimes with a unit line.
        /// </summary>
        private string Col_ClosureInterval { get { return getText(254); } }

        private string A_NumberOfMines { get {return "A" + Environment.NewLine + getText(255); }}
        private string B_GassyMines { get {return "B" + Environment.NewLine + "% " + getText(256) + Environment.NewLine + getText(258); } }
        private string C_EmissionFactor { get {return "C" + Environment.NewLine + getText(220) + Environment.NewLine + "(m3/" + getText(259) + ")"; }}
        private string D_ConversionFactor { get { return "D" + Environment.NewLine + getText(218) + Environment.NewLine + "(Gg CH4/m3)"; } }
        /// <summary>
        /// The caption shows E=A*B*C*D, while the grid formula also divides B by 100 because B is
        /// entered as a percentage.
        /// </summary>
        private string E_EmissionsCH4 { get {return "E" + Environment.NewLine + getText(228) + Environment.NewLine + "(Gg CH4)" + Environment.NewLine + "E=A*B*C*D"; } }
        private string MethaneRecovered { get { return "F" + Environment.NewLine + getText(1629) + Environment.NewLine + "(Gg CH4)";}}
        private string EmissionsReported { get {return "G" + Environment.NewLine + getText(1630) + Environment.NewLine + "(Gg CH4)" + Environment.NewLine + "G=E-F";}}
        private string Remark { get { return getText(144); } }
        private string Uncertainties { get { return string.Format("{0}", getText(174)); } }
        
        #endregion

        #region grid events

        /// <summary>
        /// Called after a grid cell went into edit mode.
        /// If ef value is null, the one for the selected interval is set
        /// </summary>
        /// <param name="sender">grid</param>
        /// <param name="e">event argument</param>
        private void grid_AfterEnterEditMode(object sender, EventArgs e)
        {
            // Only the emission factor column is handled; ActiveCell is read without a null check
            // because a cell has just entered edit mode.
            if (Grid.ActiveCell.Column.Key == "c_emission_factor")
            {
                // A factor already in the cell is kept; only an empty (DBNull) factor is filled
                // in.
                if (Grid.ActiveCell.Value == DBNull.Value)
                {
                    try
                    {
                        // The factor is looked up from the row's closure interval text; if the
                        // lookup throws, an error box shows the message and the cell stays empty.
                        Grid.ActiveRow.Cells["c_emission_factor"].Value = ClosureInterval.GetEmissionFactorByInterval(Grid.ActiveRow.Cells["closure_interval"].Value.ToString());
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format("{0} {1}", getText(139), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
        private void grid1B1_3_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // A cancelled edit restores the old value, so no duplicate check is needed.
            if (e.CancellingEditOperation) return;

            if (Grid.ActiveCell.Column.Key == "closure_interval")
            {
                // The event args are passed on so the helper can stop the cell from leaving edit
                // mode when the interval is already used.
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell);
            }
        }

        /// <summary>
        /// Called when a new list item is selected in a combo/check combo cell.
        /// Sets ef value fitting to selected closure interval
        /// </summary>
        /// <param name="sender">grid</param>
        /// <param name="e">event argument</param>
        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
            if (e.Cell.Column.Key == "closure_interval")
            {
                // When the chosen interval is already present, a warning is shown and the emission
                // factor is left as it was.
                if (UltraUtilities.DefaultExists(e.Cell))
                {
                    MessageBox.Show(string.Format("{0} {1}", e.Cell.Text, getText(1577)), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Unlike AfterEnterEditMode, this overwrites any factor already in the row; the
                // selected list item must be a ClosureInterval or the cast throws.
                Grid.ActiveRow.Cells["c_emission_factor"].Value = (((ClosureInterval)e.Cell.ValueListResolved.GetValue(e.Cell.ValueListResolved.SelectedItemIndex)).EmissionFactor);
            }
        }

        /// <summary>
        /// InitializeLayout-Event: called once when the grid is initially displayed
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">event argument</param>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            #region grid settings
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Override.HeaderAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // A fixed add-row at the bottom lets users append rows; SupportDataErrorInfo shows
            // DataRow errors on rows and cells.
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnBottom;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            #endregion
            #region columns

            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // The Exists check keeps one ClosureInterval value list even if the layout is
            // initialised again, and the column is bound to that shared list.
            if (!e.Layout.ValueLists.Exists("ClosureInterval")) e.Layout.ValueLists.Add("ClosureInterval");
            e.Layout.Bands[0].Columns["closure_interval"].ValueList = e.Layout.ValueLists["ClosureInterval"];
            e.Layout.Bands[0].Columns["closure_interval"].Style = ColumnStyle.DropDown;
            e.Layout.Bands[0].Columns["closure_interval"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            // Tags are read by shared helpers to decide each column's role; the interval and the
            // conversion factor are both skipped.
            e.Layout.Bands[0].Columns["closure_interval"].Tag = UltraUtilities.ColumnTag.skip;  // column NOT checked in 'DataProvider'

            e.Layout.Bands[0].Columns["a_number_of_mines"].CellAppearance.TextHAlign = HAlign.Center;
            // Counts cannot be negative; B is further limited to 0..100 because it is a
            // percentage.
            e.Layout.Bands[0].Columns["a_number_of_mines"].MinValue = 0;
            e.Layout.Bands[0].Columns["a_number_of_mines"].Tag = UltraUtilities.ColumnTag.actvt_data;  // column checked in 'DataProvider'
            // The not-known button on A routes to grid_Activity_NK_Click, which stores its flag in
            // a_nk.
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["a_number_of_mines"], grid_Activity_NK_Click);

            e.Layout.Bands[0].Columns["b_gassy_mines"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["b_gassy_mines"].MinValue = 0;
            e.Layout.Bands[0].Columns["b_gassy_mines"].MaxValue = 100;
            e.Layout.Bands[0].Columns["b_gassy_mines"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;  // column checked in 'DataProvider'

            e.Layout.Bands[0].Columns["c_emission_factor"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["c_emission_factor"].MinValue = 0;
            e.Layout.Bands[0].Columns["c_emission_factor"].Tag = UltraUtilities.ColumnTag.ef_value;  // column checked in 'DataProvider'

            e.Layout.Bands[0].Columns["d_conversion_factor"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["d_conversion_factor"].CellAppearance.TextHAlign = HAlign.Center;
            // ActivateOnly lets the conversion factor be selected but not edited; the grey
            // background marks it as fixed.
            e.Layout.Bands[0].Columns["d_conversion_factor"].CellActivation = Activation.ActivateOnly;
            e.Layout.Bands[0].Columns["d_conversion_factor"].Tag = UltraUtilities.ColumnTag.skip;  // column NOT checked in 'DataProvider'

            // Unbound calculated column inserted at band position 6; with A=10, B=50, C=1000 and
            // D=0.001 the formula gives 10 * 0.5 * 1000 * 0.001 = 5.
            e.Layout.Bands[0].Columns.Insert(6, "e_emissions"); //calculated field
            e.Layout.Bands[0].Columns["e_emissions"].Header.Caption = E_EmissionsCH4;
            e.Layout.Bands[0].Columns["e_emissions"].CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Bands[0].Columns["e_emissions"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["e_emissions"].Formula = "[a_number_of_mines] * ([b_gassy_mines] / 100) * [c_emission_factor] * [d_conversion_factor]";
            e.Layout.Bands[0].Columns["e_emissions"].Tag = UltraUtilities.ColumnTag.total_gg;  // column checked in 'DataProvider'
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["e_emissions"], grid_Emissions_NK_Click);
            

            e.Layout.Bands[0].Columns["recovered"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["recovered"].Header.Caption = MethaneRecovered;
            // Recovered methane carries the same tag as the emission factor column C.
            e.Layout.Bands[0].Columns["recovered"].Tag = UltraUtilities.ColumnTag.ef_value;  // column checked in 'DataProvider'
            
            // Appended after the bound columns; with E=5 and F=2 the formula gives G = 5 - 2 = 3.
            e.Layout.Bands[0].Columns.Add("em_reported");
            e.Layout.Bands[0].Columns["em_reported"].Header.Caption = EmissionsReported;
            e.Layout.Bands[0].Columns["em_reported"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["em_reported"].Formula = "[e_emissions] - [recovered]";

            // Action buttons are created after the calculated columns exist and before the helper
            // columns are hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns);

            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            // a_nk and e_nk stay in the row data for the not-known logic but are never shown.
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;


            // Footer sums cover A, E and G only; the footer caption is set just below.
            e.Layout.Bands[0].Summaries.Add("a_number_of_mines", SummaryType.Sum, e.Layout.Bands[0].Columns["a_number_of_mines"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("ch4_total", SummaryType.Sum, e.Layout.Bands[0].Columns["e_emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("sum_em_reported", SummaryType.Sum, e.Layout.Bands[0].Columns["em_reported"], SummaryPosition.UseSummaryPositionColumn);

            // Captions are set here because the e_emissions and em_reported columns exist only
            // after the inserts above.
            setGridHeaderTexts(e.Layout.Bands[0].Columns);

            #endregion
            #region Summaries footer settings
            grid1B1_3.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
            UltraUtilities.ApplyStyle2Grid(grid1B1_3);
            #endregion

            // Scientific format for the small conversion factor: 0.00067 displays as 6.7E-4, and
            // the minus sign appears only for negative exponents.
            e.Layout.Bands[0].Columns["d_conversion_factor"].Format = "#.###E-0";
        }

        /// <summary>
        /// InitializeRow-Event: called when a row is initialized for display. Highlight invalid row if blank act data exist
        /// sets NK and error if any a_data and e_data combination is empty
        /// </summary>
        /// <param name="sender">grid</param>
        /// <param name="e">event argument</param>
        private void grid1B1_3_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // The row must be bound to a DataView, or this cast throws; empty flag cells become ""
            // through ToString.
            var cv = (DataRowView)e.Row.ListObject;
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, cv.Row, e.Row.Cells["a_nk"].Value.ToString(), e.Row.Cells["e_nk"].Value.ToString());
        }

        /// <summary>
        /// Activity 'NE, NA'-button has been clicked or escaped: store flag in current grid cell's (column's 'a_nk') DataRow
        /// </summary>
        /// <param name="sender">The "Activity 'NE, NA'-button itself"</param>
        /// <param name="e">event argument</param>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Both flag column names are passed so the helper can work on a_nk together with e_nk;
            // afterwards the active cell is deactivated if it is still active.
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");

            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated) Grid.ActiveCell.Activated = false;
        }

        /// <summary>
        /// Emission 'NE, NA'-button has been clicked or escaped: store flag in active grid cell's (column's 'e_nk') DataRow
        /// </summary>
        /// <param name="sender">The "Emissions 'NE, NA'-button itself"</param>
        /// <param name="e">event argument</param>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Only the emission flag column e_nk is passed here.
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");

            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated) Grid.ActiveCell.Activated = false;
        }

        #endregion

        #region grid functions

        /// <summary>
        /// Called before editmode is deactivated.
        /// Store/Set activity data NK and, if possible, emissions for active cell in grid
        /// </summary>
        /// <param name="sender">grid</param>
        /// <param name="e">event argument</param>
        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            // Runs whenever a cell is left, with the row's current flags as text; it reads
            // ActiveCell and ActiveRow without null checks.
            UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["a_nk"].Value.ToString(), Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        /// <summary>
        /// get text to be displayed from Strings.lsv
        /// </summary>
        /// <param name="id">id of lsv-record</param>
        /// <returns>text string</returns>
        private string getText(int id)
        {
            // Every text in the control is looked up by id through Data4UC.
            return Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        #endregion drives

        #region control managing

        /// <summary>
        /// set 'save row' button Enabled fin dependence of QA/QC
        /// </summary>
        /// <param name="enabled">button Enabled?</param>
        public void SetControls(bool enabled)
        {
            // Only the save button follows the QA/QC state; the grid and other buttons are
            // unaffected.
            btnRowSave.Enabled = enabled;
        }

        private void setEnabledOnNK(bool enabled)
        {
            // The grid and the uncertainties button are switched together.
            Grid.Enabled = enabled;
            btnUncertainties.Enabled = enabled;
        }

        /// <summary>
        /// change static texts (comes from Strings language file)
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);
            // Legend labels receive a colon and a space after the translated text, replacing the
            // designer's fixed English.
            lblLegendSector.Text = string.Format(@"{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format(@"{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format(@"{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format(@"{0}: ", getText(lblLegendSheet));
            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = Uncertainties;
            btnDelSelRows.Text = string.Format(@"{0}...", getText(btnDelSelRows));
            btnRowSave.Text = getText(btnRowSave);
            // The time-series button text comes from a fixed string id rather than from the
            // control itself.
            btnTSEntry.Text = getText(1242);
        }
        
        /// <summary>
        /// change dynamic texts (comes from Strings language file)
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                // Each level is checked, so a language change before the grid has its layout or
                // rows updates only what exists.
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Columns != null && Grid.DisplayLayout.Bands[0].Columns.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Columns);
                }
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Repaints the existing rows so the shown cell texts are redrawn in the new
                    // language.
                    Grid.Rows.Refresh(RefreshRow.RefreshDisplay);
                }
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    // The footer caption is read again because it also depends on the language.
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
                }
            }
        }

        private void setGridHeaderTexts(ColumnsCollection cc)
        {
            // Expects all eight columns to exist, including the two added in
            // grid_InitializeLayout.
            cc["closure_interval"].Header.Caption = Col_ClosureInterval;
            cc["a_number_of_mines"].Header.Caption = A_NumberOfMines;
            cc["b_gassy_mines"].Header.Caption = B_GassyMines;
            cc["c_emission_factor"].Header.Caption = C_EmissionFactor;
            cc["d_conversion_factor"].Header.Caption = D_ConversionFactor;
            cc["e_emissions"].Header.Caption = E_EmissionsCH4;
            cc["recovered"].Header.Caption = MethaneRecovered;
            cc["em_reported"].Header.Caption = EmissionsReported;
        }

        #endregion

        #region IGasControl Members

        public event EventHandler<GasArgs> SelectedGasChanged;

        private void raiseSelectedGasChanged(GasArgs e)
        {
            // Raised only when there is at least one subscriber.
            if (SelectedGasChanged != null) SelectedGasChanged(this, e);
        }

        public Gas SelectedGas
        {
            // Looked up by formula "CH4" on every read, with no cached value.
            get { return Data4UC.MngGas.GetItem("Formulae", "CH4"); }
        }

        #endregion

        private void ucTP1B1_3_Load(object sender, EventArgs e)
        {
            // Load sets only the static texts; grid captions are set when the grid layout
            // initialises.
            changeStaticTexts();
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog is modal; after it closes, OnUCActivate raises the gas event again and
            // reloads the interval list and rows so entries made in the dialog appear.
            var f = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            f.ShowDialog(this);
            OnUCActivate();
        }
    }
}
