/*
 * Shows one worksheet as a grid of equipment rows and computes an emissions value for each row
 * from the entered capacity and fractions. All data goes through Data4UC: Load fills the gas combo
 * from Data4UC.MngGas, and a committed gas selection raises SelectedGasChanged and then calls
 * Data4UC.FillData to rebind the grid. grid_InitializeLayout builds a nested group header, sets
 * column limits and adds the em_gg formula column. InitializeRow, cell deactivation and the NK
 * buttons hand each row's a_nk and e_nk values to UltraUtilities. Translated texts also come from
 * Data4UC, so it must be assigned before the control loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Spirit.TranslationManager;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
    /// <summary>
    /// User control for data input intended for 2.G.1.c - Disposal of Electrical Equipment - Tier 2 of the 2006 IPCC Guidelines.
    /// </summary>
    public partial class ucTP2G1c_T2 : System.Windows.Forms.UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region events
        /// <summary>
        /// Raised with the chosen gas when a committed combo selection yields a non-null Gas,
        /// before the grid is refilled.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Handlers are invoked only when at least one is subscribed; the GasArgs carries just the
        /// selected gas.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            if (SelectedGasChanged != null)
                SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
        }

        /// <summary>
        /// Set once by the constructor and used again by OnUCDeactivate, which must detach the same
        /// handlers from the same distributor.
        /// </summary>
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        #endregion events

        #region constructors
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public ucTP2G1c_T2(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            // Controls must exist before any handler that touches cbxGas is attached.
            InitializeComponent();
            Initialization = false;
            EventDistributor = eventDistributor;
            // From here the distributor holds a reference to this control until OnUCDeactivate
            // removes both handlers.
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
            // SelectionChangeCommitted fires only when the user commits a choice, not when Load
            // assigns the DataSource, so setting up the combo does not fill the grid.
            cbxGas.SelectionChangeCommitted += new EventHandler(cbxGas_SelectionChangeCommitted);
        }

        /// <summary>
        /// Static labels are retranslated first, then the grid group captions, and then the rows
        /// are re-initialized.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// EmissionFactors always returns null in this class, so only the grid is restyled.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            if (EmissionFactors != null)
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
        }

        /// <summary>
        /// Calls the gas handler directly so the grid is refilled for the gas currently selected;
        /// if nothing is selected the handler returns before filling. btnTSEntry_Click also calls
        /// this after its dialog closes.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            Initialization = false;
            cbxGas_SelectionChangeCommitted(cbxGas, new System.EventArgs());
        }

        /// <summary>
        /// Detaches both handlers added in the constructor; after this call, language and colour
        /// scheme changes are no longer applied to this control.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        #endregion

        #region auxiliar properties

        public bool Initialization { get; set; }

        private IData4WorksheetUC data4UC;
        /// <summary>
        /// getText, Load and the gas handler all dereference this, so it must be set before the
        /// control is loaded or activated.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        private Spirit.TranslationManager.ITranslator trans;
        public Spirit.TranslationManager.ITranslator Translator
        {
            get { return trans; }
            set { trans = value; }
        }

        #endregion

        #region IWorksheetUC Members

        /// <summary>
        /// This worksheet has no emission-factor dropdown, so callers must handle null here, as
        /// OnColorSchemeChanged does.
        /// </summary>
        public Infragistics.Win.UltraWinGrid.UltraDropDown EmissionFactors
        {
            get { return null; }
        }

        public UltraGrid Grid
        {
            get { return grid; }
        }

        /// <summary>
        /// FuelTypes, GasWTS and BtnDelRows return null because this worksheet has no such
        /// controls.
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
        /// The designer creates this button hidden and disabled; SetControls changes only Enabled.
        /// </summary>
        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        public Button BtnDelRows
        {
            get { return null; }
        }

        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        /// <summary>
        /// Sector and Sheet are read-only and return whatever text the designer or a translation
        /// left in the labels.
        /// </summary>
        public string Sector { get { return lblSector.Text; } }

        /// <summary>
        /// The value must not be null, because the setter trims it before storing it in the label.
        /// </summary>
        public string Category { get { return lblCategory.Text; } set { lblCategory.Text = value.Trim(); } }

        public string SubCategory { get { return lblSubCategory.Text; } set { lblSubCategory.Text = value.Trim(); } }

        public string Sheet { get { return lblSheet.Text; } }

        #endregion

        #region static column names

        /// <summary>
        /// Captions are rebuilt from translation ids on every read, so reading them after a
        /// language change gives the new text. The format places the second argument, then a line
        /// break, then the third argument in parentheses: texts T and U become T, a new line, then
        /// (U).
        /// </summary>
        private string LegendEquipment { get { return getText(422); } }
        private string LegendCapacity { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(425), getText(261)); } }
        private string LegendRemaining { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(428), getText(162)); } }
        private string LegendRetired { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(1843), getText(162)); } }
        private string LegendRecoveryEff { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(1844), getText(162)); } }
        private string LegendRecovered { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(1845), getText(162)); } }
        /// <summary>
        /// Unlike the other captions, the unit suffix Gg is fixed text and is not translated.
        /// </summary>
        private string LegendEmissionsGg { get { return string.Format("{1}{0}(Gg)", Environment.NewLine, getText(433)); } }

        #endregion

        #region events

        #region grid events

        /// <summary>
        /// Builds a three-level header. Top groups carry blank or letter captions, the col groups
        /// under them carry the translated captions, and the f groups under those are blank except
        /// fF. Bound columns are then placed in the f groups, so every column needs its group
        /// created first.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            // Set summary value appearance
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // base layout
            e.Layout.Bands[0].RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.GroupLayout;
            // Column headers are hidden because the nested groups supply all the header text.
            e.Layout.Bands[0].ColHeadersVisible = false;

            #region groups

            // groups
            e.Layout.Bands[0].Groups.Add("grp1", "");
            // The letters A–F match the letters used in the fF formula caption.
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpF", "F");

            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // columns group
            e.Layout.Bands[0].Groups.Add("col1", LegendEquipment);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            // Fixes the label height of the first caption group at 100.
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
            e.Layout.Bands[0].Groups.Add("colA", LegendCapacity);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("colB", LegendRemaining);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC", LegendRetired);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("colD", LegendRecoveryEff);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("colE", LegendRecovered);
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Groups.Add("colF", LegendEmissionsGg);
            e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];

            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];


            // fields group
            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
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
            // This caption shows the formula only as letters; the actual computation is the em_gg
            // Formula below, where 10^3 is written as 1000.
            e.Layout.Bands[0].Groups.Add("fF", "F=A*B*(1-C*D*E)/10^3");
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colF"];

            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];
            #endregion

            #region columns

            // record_id stays in the bound data but is not shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            e.Layout.Bands[0].Columns["equipment"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            e.Layout.Bands[0].Columns["equipment"].CellAppearance.BackColor = Color.LightGray;
            // Equipment names are display-only, shown on grey and not editable.
            e.Layout.Bands[0].Columns["equipment"].CellActivation = Activation.Disabled;


            e.Layout.Bands[0].Columns["capacity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["capacity"].CellAppearance.TextHAlign = HAlign.Center;
            // The actvt_data tag marks this column for UltraUtilities; its NK button is handled by
            // grid_Activity_NK_Click.
            e.Layout.Bands[0].Columns["capacity"].Tag = UltraUtilities.ColumnTag.actvt_data;
            e.Layout.Bands[0].Columns["capacity"].MinValue = 0;
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["capacity"],
                new EditorButtonEventHandler(this.grid_Activity_NK_Click));

            e.Layout.Bands[0].Columns["remaining"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["remaining"].CellAppearance.TextHAlign = HAlign.Center;
            // Columns B to E hold fractions limited to the range 0 to 1 and are tagged ef_value.
            e.Layout.Bands[0].Columns["remaining"].MinValue = 0;
            e.Layout.Bands[0].Columns["remaining"].MaxValue = 1;
            e.Layout.Bands[0].Columns["remaining"].Tag = UltraUtilities.ColumnTag.ef_value;


            e.Layout.Bands[0].Columns["retired"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["retired"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["retired"].MinValue = 0;
            e.Layout.Bands[0].Columns["retired"].MaxValue = 1;
            e.Layout.Bands[0].Columns["retired"].Tag = UltraUtilities.ColumnTag.ef_value;

            e.Layout.Bands[0].Columns["recovery_eff"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["recovery_eff"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["recovery_eff"].MinValue = 0;
            e.Layout.Bands[0].Columns["recovery_eff"].MaxValue = 1;
            e.Layout.Bands[0].Columns["recovery_eff"].Tag = UltraUtilities.ColumnTag.ef_value;


            e.Layout.Bands[0].Columns["recovered"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            e.Layout.Bands[0].Columns["recovered"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["recovered"].MinValue = 0;
            e.Layout.Bands[0].Columns["recovered"].MaxValue = 1;
            e.Layout.Bands[0].Columns["recovered"].Tag = UltraUtilities.ColumnTag.ef_value;

            // emissions column
            UltraGridColumn ugc = e.Layout.Bands[0].Columns.Add("em_gg");
            ugc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
            ugc.CellAppearance.BackColor = Color.LightGreen;
            ugc.CellAppearance.TextHAlign = HAlign.Center;
            ugc.Formula = "([capacity]*[remaining]*(1-[retired]*[recovery_eff]*[recovered]))/1000";
            // The total_gg tag marks the result column for UltraUtilities; its NK button goes to
            // grid_Emissions_NK_Click.
            ugc.Tag = UltraUtilities.ColumnTag.total_gg;
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["em_gg"],
                new EditorButtonEventHandler(this.grid_Emissions_NK_Click));

            // documentation column
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // a_nk and e_nk are hidden but stay in each row, because InitializeRow, the NK
            // handlers and BeforeCellDeactivate read them.
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            #region summaries
            // Footer totals are shown for capacity (A) and emissions (F), using a plain {0}
            // format.
            e.Layout.Bands[0].Summaries.Add("sum_capacity", SummaryType.Sum,
                e.Layout.Bands[0].Columns["capacity"],
                SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_capacity"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum,
                e.Layout.Bands[0].Columns["em_gg"],
                SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";
            #endregion
            #endregion
            // Applies the same style helper that OnColorSchemeChanged uses, here with no
            // preferences argument.
            UltraUtilities.ApplyStyle2Grid(grid, null);
        }

        /// <summary>
        /// Runs for each row when the grid binds and again when changeDynamicTexts refreshes the
        /// rows, passing the row's a_nk and e_nk strings to UltraUtilities.
        /// </summary>
        private void grid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            // The grid must be bound to DataRowView rows.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, ((System.Data.DataRowView)e.Row.ListObject).Row, e.Row.Cells["a_nk"].Value as String, e.Row.Cells["e_nk"].Value as String);
        }

        /// <summary>
        /// UltraUtilities toggles the active row's activity NK state using the a_nk and e_nk column
        /// names; the active cell is then deactivated.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");
            // reset button isChecked BUG IG grid
            if (Grid.ActiveCell != null)
                if (Grid.ActiveCell.Activated == true)
                    Grid.ActiveCell.Activated = false;
        }

        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Same pattern as the activity button, but only the e_nk column name is passed.
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");
            // reset button isChecked BUG IG grid
            if (Grid.ActiveCell != null)
                if (Grid.ActiveCell.Activated == true)
                    Grid.ActiveCell.Activated = false;
        }

        /// <summary>
        /// Before focus leaves a cell, the active cell and the current a_nk and e_nk strings of its
        /// row are passed to UltraUtilities.OnChangeCell.
        /// </summary>
        private void grid_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UltraUtilities.OnChangeCell(
                Grid.ActiveCell,
                Grid.ActiveRow.Cells["a_nk"].Value.ToString(),
                Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        #endregion

        #region cbxGas event

        /// <summary>
        /// With no ValueMember set, SelectedValue is the Gas item itself. A null selection returns
        /// with no event and no fill. Otherwise subscribers get the new gas before FillData reloads
        /// the grid.
        /// </summary>
        private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Gas gas;
            if ((gas = (Gas)cbxGas.SelectedValue) == null)
                return;
            raiseSelectedGasChanged(gas);
            Data4UC.FillData(this);
        }

        #endregion

        #endregion

        #region METHODS

        /// <summary>
        /// Enable or disable Save row button
        /// </summary>
        /// <param name="enabled"></param>
        public void SetControls(bool enabled)
        {
            // Only Enabled changes; Visible keeps its designer value.
            btnRowSave.Enabled = enabled;
        }

        #region translations
        /// <summary>
        /// Both overloads pass the request to Data4UC, one with a numeric text id and the other
        /// with a control.
        /// </summary>
        private string getText(int id) { return Data4UC.getText(id); }
        private string getText(Control ctrl) { return Data4UC.getText(ctrl); }

        private void changeStaticTexts()
        {
            // static texts
            gbxWorksheet.Text = getText(gbxWorksheet);
            // Each legend label gets ": " appended after translation, replacing the designer text.
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            btnUncertainties.Text = getText(btnUncertainties);
            // These two are translated by numeric id rather than by control.
            btnTSEntry.Text = getText(1242);
            lblGas.Text = getText(247);
        }

        private void changeDynamicTexts()
        {

            // dynamic texts
            if (Grid != null)
            {
                // Each level is checked because a language change can arrive before the grid is
                // bound and laid out; captions are set only once groups exist.
                if (Grid.DisplayLayout != null)
                    if (Grid.DisplayLayout.Bands != null)
                        if (Grid.DisplayLayout.Bands.Count > 0)
                            if (Grid.DisplayLayout.Bands[0].Groups != null)
                                if (Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                // FireInitializeRow re-runs grid_InitializeRow for every row, so the row-level NK
                // and error state is applied again.
                if (Grid.Rows != null)
                    if (Grid.Rows.Count > 0)
                        Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
            }
        }

        /// <summary>
        /// Set column headers text in the supplied collection
        /// </summary>
        /// <param name="gc">Collection of grid column headers.</param>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Only the seven caption groups col1 and colA–colF are retranslated; the letter groups
            // and the fF formula caption stay fixed.
            gc["col1"].Header.Caption = LegendEquipment;
            gc["colA"].Header.Caption = LegendCapacity;
            gc["colB"].Header.Caption = LegendRemaining;
            gc["colC"].Header.Caption = LegendRetired;
            gc["colD"].Header.Caption = LegendRecoveryEff;
            gc["colE"].Header.Caption = LegendRecovered;
            gc["colF"].Header.Caption = LegendEmissionsGg;
        }
        #endregion

        #region data source for combo boxes
        #region gas

        /// <summary>
        /// Returns SelectedItem; with no ValueMember set it is the same Gas object that
        /// SelectedValue gives the gas handler.
        /// </summary>
        public Gas SelectedGas { get { return (Gas)cbxGas.SelectedItem; } }

        #endregion
        #endregion

        #endregion METHODS

        /// <summary>
        /// Wired to Load by the designer. It translates the static labels, then collects the gases
        /// found through the "IpccCodeWS" index for the shared IPCC code and worksheet. Assigning
        /// DataSource commits no selection, so the grid is filled only by a committed selection or
        /// by OnUCActivate.
        /// </summary>
        private void ucTP2B2_Load(object sender, EventArgs e)
        {
            changeStaticTexts();

            BindingSource bs = new BindingSource();
            // Adding combo item
            // Adding combo item

            Data4UC.MngGas.LoopAndExecute("IpccCodeWS", (gas) =>
            {
                bs.Add(gas);
            }, new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode, SharedItems.Instance.Worksheet));
            // The combo is bound only after all gases are added, and each entry shows its
            // FullName.
            cbxGas.DataSource = bs;
            cbxGas.DisplayMember = "FullName";
        }

        #region ts entry

        /// <summary>
        /// opens a time series data entry form
        /// </summary>
        private void btnTSEntry_Click(object sender, System.EventArgs e)
        {
            // The dialog gets this control and the shared worksheet and is shown modally; once it
            // closes, OnUCActivate reloads the grid for the current gas.
            FormTimeseriesDataEntry tsentry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            tsentry.ShowDialog(this);
            OnUCActivate();
        }

        #endregion ts entry

        #region IGasControl Members

        #endregion

    }
}
