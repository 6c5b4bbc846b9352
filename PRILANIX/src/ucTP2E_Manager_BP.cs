/*
 * A WinForms user control shows a grid of by-product gases per plant and lets the user enter, per
 * row, the fraction of gas destroyed. The grid layout depends on the current tier of the selected
 * category: tier 3 has one fraction column, and any other tier has separate etching and CVD
 * fractions whose sum is checked not to exceed 1. Rows whose m_record_id holds a value are locked
 * as read-only. Texts come from the injected Data4UC object, and colour-scheme and language
 * changes arrive through the event distributor. Activating the control raises SelectedGasChanged
 * and then asks Data4UC to fill the grid; a modal time-series dialog re-runs that activation when
 * it closes.
 */
namespace PRILANIX 
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Shared;
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinEditors;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinTabControl;
    using Infragistics.Win.UltraWinTree;
    using MimeVex.Common.Events;

    /// <summary>
    /// uc for by-product manager
    /// </summary>
    public class ucTP2E_Manager_BP : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region ' private data members '

        private Spirit.TranslationManager.ITranslator trans;
        /// <summary>
        /// Backing field for Data4UC; it supplies every translated text, the tier that picks the
        /// grid layout, and the data fill, so it must be set before the control loads or is
        /// activated.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Backing field for Initialization; it is true only while OnUCActivate raises the
        /// SelectedGasChanged event.
        /// </summary>
        private Boolean initialization;
        #endregion ' private data members '

        #region ' getters '

        /// <summary>
        /// Source of the colour-scheme and language events; it is kept so that OnUCDeactivate can
        /// detach the same handlers.
        /// </summary>
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }
        #endregion ' getters '

        /// <summary>
        /// constructor
        /// </summary>
        public ucTP2E_Manager_BP(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            // The designer controls must exist before any handler that touches Grid or the labels
            // can run.
            this.InitializeComponent();
            this.Initialization = false;

            this.EventDistributor = eventDistributor;

            // Handlers are attached only here, so each instance subscribes once, at construction.
            this.EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            this.EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Change language
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            // Labels and buttons are retranslated first, then the grid group captions.
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }

        /// <summary>
        ///  Change color sheme
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Both grids are null-checked because the helper is called with whatever these
            // properties return.
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }

            if (this.EmissionFactors != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, e);
            }
        }

        /// <summary>
        /// Activate uc
        /// </summary>
        public void OnUCActivate()
        {
            // The flag brackets the event so that listeners can tell an activation-time
            // notification from one caused by the user moving to another row.
            this.Initialization = true;
            this.raiseSelectedGasChanged(this.SelectedGas);
            this.Initialization = false;

            // Data loading comes after the gas notification and receives this control itself.
            this.Data4UC.FillData(this);
        }

        /// <summary>
        /// Deactivate uc
        /// </summary>
        public void OnUCDeactivate()
        {
            // Unsubscribe UC from color sheme and language changing
            this.EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            // After this, colour and language changes no longer reach the control, and
            // OnUCActivate does not attach the handlers again.
            this.EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        ///  Initialization
        /// </summary>
        public Boolean Initialization
        {
            get { return this.initialization; }
            set { this.initialization = value; }
        }

        /// <summary>
        /// Select data for this UC
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            // A null value here makes getText, grid_InitializeLayout and OnUCActivate throw.
            get { return this.data4UC; }
            set { this.data4UC = value; }
        }

        /// <summary>
        /// Translator (supplied by form)
        /// </summary>
        public Spirit.TranslationManager.ITranslator Translator
        {
            get { return trans; }
            set { trans = value; }
        }

        /// <summary>
        /// grid (ALWAYS NULL)
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            get { return null; }
        }

        /// <summary>
        /// grid for data entry
        /// </summary>
        public UltraGrid Grid
        {
            get { return grid; }
        }

        /// <summary>
        /// combo (ALWAYS NULL)
        /// </summary>
        public ComboBox FuelTypes
        {
            get { return null; }
        }

        /// <summary>
        /// combo (ALWAYS NULL)
        /// </summary>
        public ComboBox GasWTS
        {
            get { return null; }
        }

        /// <summary>
        /// button
        /// </summary>
        public Button BtnRowSave
        {
            // The button is created hidden and disabled by the designer; SetControls changes only
            // its Enabled state.
            get { return btnRowSave; }
        }

        /// <summary>
        /// button
        /// </summary>
        public Button BtnDelRows
        {
            // Returns btnDelSelRows, which the designer creates hidden and disabled.
            get { return btnDelSelRows; }
        }

        /// <summary>
        /// button (ALWAYS NULL)
        /// </summary>
        public Button BtnUncertainties
        {
            get { return null; }
        }

        /// <summary>
        /// sector name
        /// </summary>
        public string Sector
        {
            // Read-only; the text set in the designer is never translated or changed here.
            get { return this.lblSector.Text; }
        }

        /// <summary>
        /// category name
        /// </summary>
        public string Category
        {
            get { return this.lblCategory.Text; }
            // A null value throws when Trim is called; surrounding whitespace is removed before
            // display.
            set { this.lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// subcategory name
        /// </summary>
        public string SubCategory
        {
            get { return this.lblSubCategory.Text; }
            set { this.lblSubCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// sheet name
        /// </summary>
        public string Sheet
        {
            get { return this.lblSheet.Text; }
        }

        #region ' private : getters '

        /// <summary>
        /// Caption for the plant column group; the number is a text id that getText resolves.
        /// </summary>
        private String LegendPlant
        {
            get { return getText(1764); }
        }

        private String LegendBpGas
        {
            // Formatting with "{0}" returns the translated text unchanged and turns a null text
            // into an empty string.
            get { return String.Format("{0}", getText(1828)); }
        }

        private String LegendCVD
        {
            get { return String.Format("{0}", getText(1821)); }
        }

        private String LegendEtching
        {
            get { return String.Format("{0}", getText(1822)); }
        }

        private String LegendTotal
        {
            get { return getText(520); }
        }

        private String LegendDestroyed
        {
            // Format arguments are reordered: text 1831 comes first, then ", di", a line break,
            // and text 162 in parentheses. For texts "X" and "Y" the result is "X, di", a new
            // line, then "(Y)".
            get { return String.Format("{1}, di{0}({2})", Environment.NewLine, getText(1831), getText(162)); }
        }
        #endregion ' private : getters '

        #region ' grid event handlers '

        /// <summary>
        /// grid initialization
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Only tier id 3 gets the single-fraction layout; every other tier id falls through to
            // the two-fraction layout.
            if (this.Data4UC.SelectedIPCCCategory.CurrentTier.Id == 3)
            {
                initializeLayoutForTier3(e);
            }
            else
            {
                initializeLayoutForTier4(e);
            }
        }

        /// <summary>
        /// Initialize layout for Tier 3
        /// </summary>
        private void initializeLayoutForTier3(InitializeLayoutEventArgs e)
        {
            // Adding rows is allowed, deleting is not, and the grid shows per-cell error info.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            // Column headers are hidden, so the named groups below act as the only visible
            // headers.
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Create header groups manualy
            e.Layout.Bands[0].Groups.Add("col1", this.LegendPlant);
            // The 100-pixel label height on the first group sets the height of the whole header
            // row.
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
            e.Layout.Bands[0].Groups.Add("col2", this.LegendBpGas);
            e.Layout.Bands[0].Groups.Add("col3", this.LegendDestroyed);
            // An empty-caption group that later receives the action buttons.
            e.Layout.Bands[0].Groups.Add("colDoc", "");

            // The id columns stay in the data source but are never shown; grid_InitializeRow still
            // reads m_record_id.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["m_record_id"].Hidden = true;

            e.Layout.Bands[0].Columns["plant"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
            e.Layout.Bands[0].Columns["plant"].MergedCellStyle = MergedCellStyle.Never;
            // Plant and gas names are shown for context only and cannot be edited.
            e.Layout.Bands[0].Columns["plant"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["plant"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["plant"].Width = 120;

            e.Layout.Bands[0].Columns["bp_gas"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col2"];
            e.Layout.Bands[0].Columns["bp_gas"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["bp_gas"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["bp_gas"].Width = 100;

            e.Layout.Bands[0].Columns["dec_total"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col3"];
            e.Layout.Bands[0].Columns["dec_total"].CellAppearance.TextHAlign = HAlign.Center;
            // The fraction is limited to the range 0 to 1.
            e.Layout.Bands[0].Columns["dec_total"].MinValue = 0;
            e.Layout.Bands[0].Columns["dec_total"].MaxValue = 1;
            // The tag marks the column for UltraUtilities; what the helpers do with it is decided
            // there.
            e.Layout.Bands[0].Columns["dec_total"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;

            // Actions editing
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["colDoc"]);
            // The documentation column is hidden after CreateActionButtons has run, so the helper
            // still sees it.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Same styling helper as the colour-scheme handler, called here without event args.
            UltraUtilities.ApplyStyle2Grid(Grid, null);
        }

        /// <summary>
        /// Initialize layout for Tier 4
        /// </summary>
        private void initializeLayoutForTier4(InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Create header groups manualy
            e.Layout.Bands[0].Groups.Add("grp1", "");
            // A two-level header: grp3 carries the destroyed caption above both fraction groups,
            // col3 and col4, while grp1, grp2 and grpDoc carry no text.
            e.Layout.Bands[0].Groups["grp1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 50);
            e.Layout.Bands[0].Groups.Add("grp2", "");
            e.Layout.Bands[0].Groups.Add("grp3", this.LegendDestroyed);
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            e.Layout.Bands[0].Groups.Add("col1", this.LegendPlant);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
            e.Layout.Bands[0].Groups.Add("col2", this.LegendBpGas);
            e.Layout.Bands[0].Groups["col2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
            e.Layout.Bands[0].Groups.Add("col3", this.LegendEtching);
            e.Layout.Bands[0].Groups["col3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp3"];
            e.Layout.Bands[0].Groups.Add("col4", this.LegendCVD);
            e.Layout.Bands[0].Groups["col4"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp3"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["m_record_id"].Hidden = true;

            e.Layout.Bands[0].Columns["plant"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
            e.Layout.Bands[0].Columns["plant"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["plant"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["plant"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["plant"].Width = 120;

            e.Layout.Bands[0].Columns["bp_gas"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col2"];
            e.Layout.Bands[0].Columns["bp_gas"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["bp_gas"].CellAppearance.BackColor = Color.LightGray;
            // The gas column is 150 pixels wide here, against 100 in the tier 3 layout.
            e.Layout.Bands[0].Columns["bp_gas"].Width = 150;

            // The etching fraction is limited to 0 to 1 and its sum with the CVD fraction is
            // checked in grid_BeforeExitEditMode.
            e.Layout.Bands[0].Columns["dec_etching"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col3"];
            e.Layout.Bands[0].Columns["dec_etching"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["dec_etching"].MinValue = 0;
            e.Layout.Bands[0].Columns["dec_etching"].MaxValue = 1;
            e.Layout.Bands[0].Columns["dec_etching"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;

            // Same range and tag as the etching column; together the two columns form the pair
            // that checkFractionSum adds up.
            e.Layout.Bands[0].Columns["dec_cvd"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["col4"];
            e.Layout.Bands[0].Columns["dec_cvd"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["dec_cvd"].MinValue = 0;
            e.Layout.Bands[0].Columns["dec_cvd"].MaxValue = 1;
            e.Layout.Bands[0].Columns["dec_cvd"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;

            // Actions editing
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["colDoc"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            UltraUtilities.ApplyStyle2Grid(Grid, null);
        }

        /// <summary>
        /// Initialize grid row - rows coloring
        /// </summary>
        private void grid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            // add KeyNumbers - identification numbers
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, ((DataRowView)e.Row.ListObject).Row, "", "");

            // test if user can edit cell
            if (e.Row.Cells.Exists("dec_cvd"))
            {
                // Every fraction cell is first made editable and given its default colour, so a
                // row initialised again does not keep an older lock. Exists guards the columns
                // that only one layout creates.
                e.Row.Cells["dec_cvd"].Activation = Activation.AllowEdit;
                e.Row.Cells["dec_cvd"].Appearance.ResetBackColor();
            }

            if (e.Row.Cells.Exists("dec_etching"))
            {
                e.Row.Cells["dec_etching"].Activation = Activation.AllowEdit;
                e.Row.Cells["dec_etching"].Appearance.ResetBackColor();
            }

            if (e.Row.Cells.Exists("dec_total"))
            {
                e.Row.Cells["dec_total"].Activation = Activation.AllowEdit;
                e.Row.Cells["dec_total"].Appearance.ResetBackColor();
            }

            if (e.Row.Cells.Exists("remark"))
            {
                // Remark cells can be focused but are set to NoEdit below for locked rows.
                e.Row.Cells["remark"].Activation = Activation.ActivateOnly;
            }

            // if not template row
            if ((e.Row.Cells["m_record_id"].Value) != DBNull.Value)
            {
                // dec cvd
                if (e.Row.Cells.Exists("dec_cvd"))
                {
                    // A row whose m_record_id holds a value has all its fraction cells disabled
                    // and greyed; only rows where it is DBNull stay editable.
                    e.Row.Cells["dec_cvd"].Activation = Activation.Disabled;
                    e.Row.Cells["dec_cvd"].Appearance.BackColor = Color.LightGray;
                }

                // etching
                if (e.Row.Cells.Exists("dec_etching"))
                {
                    e.Row.Cells["dec_etching"].Activation = Activation.Disabled;
                    e.Row.Cells["dec_etching"].Appearance.BackColor = Color.LightGray;
                }

                // dec total
                if (e.Row.Cells.Exists("dec_total"))
                {
                    e.Row.Cells["dec_total"].Activation = Activation.Disabled;
                    e.Row.Cells["dec_total"].Appearance.BackColor = Color.LightGray;
                }

                // remark
                if (e.Row.Cells.Exists("remark"))
                {
                    // Locked rows keep the remark selectable but not editable.
                    e.Row.Cells["remark"].Activation = Activation.NoEdit;
                }
            }
        }

        /// <summary>
        /// Grid - before cell deactivate
        /// </summary>
        private void grid2B2_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Grid - cell (cell group) edit end
        /// </summary>
        private void grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // A cancelled edit discards the new value, so there is nothing to validate.
            if (e.CancellingEditOperation)
            {
                // the user did not change editing cell - nothing to do
                return;
            }

            // The key of the cell being left decides whether validation runs; the tier 3 column
            // dec_total is never checked.
            String key = this.Grid.ActiveCell.Column.Key;

            // dec CVD or Etching
            if (key == "dec_cvd" || key == "dec_etching")
            {
                // Passes checkFractionSum as the test and text 1826 as the message; the helper
                // uses e to accept or reject leaving edit mode.
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, new Func<bool, UltraGridCell>(this.checkFractionSum), getText(1826));
            }
        }

        /// <summary>
        /// Check sum of fractions
        /// </summary>
        /// <returns>true - sum exceeds 1</returns>
        private Boolean checkFractionSum(UltraGridCell cell)
        {
            // Only the two tier 4 fraction columns are summed; any other cell passes.
            if (cell.Column.Key == "dec_cvd" || cell.Column.Key == "dec_etching")
            {
                // Both fractions are read from the cells' Text; an empty or unparseable text
                // counts as 0.
                double dec_cvd = String.IsNullOrEmpty(cell.Row.Cells["dec_cvd"].Text) ? 0 : Utilities.Convert2DoubleOrDefault(cell.Row.Cells["dec_cvd"].Text, 0);
                double dec_etching = String.IsNullOrEmpty(cell.Row.Cells["dec_etching"].Text) ? 0 : Utilities.Convert2DoubleOrDefault(cell.Row.Cells["dec_etching"].Text, 0);

                // The limit is strict: 0.4 + 0.6 = 1.0 passes, while 0.6 + 0.5 = 1.1 returns true
                // and fails.
                return (dec_cvd + dec_etching > 1);
            }

            // Any other column never exceeds.
            return false;
        }

        private void grid_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
        }

        private void grid_AfterRowUpdate(object sender, RowEventArgs e)
        {
        }

        private void grid_AfterRowActivate(object sender, EventArgs e)
        {
            // Row activation can fire with no active row, for example when the grid has no rows.
            if (Grid.ActiveRow == null)
            {
                return;
            }

            // The event is raised only when the gas cell holds a Gas object; other values are
            // ignored silently.
            Gas gas = Grid.ActiveRow.Cells["bp_gas"].Value as Gas;
            if (gas != null)
            {
                this.raiseSelectedGasChanged(gas);
            }
        }

        #endregion ' grid event handlers '

        #region ' public methods '

        /// <summary>
        /// enable or disable form controls by Save button
        /// </summary>
        /// <param name="enabled">save button enabled</param>
        public void SetControls(Boolean enabled)
        {
            // Only the save button is touched, and it stays hidden.
            this.btnRowSave.Enabled = enabled;
        }

        #endregion ' public methods '

        #region ' protected and private methods '

        /// <summary>
        /// translating of texts
        /// </summary>
        private string getText(int id)
        {
            // Data4UC must also implement IData4UC, or the cast throws InvalidCastException.
            return ((IData4UC)this.Data4UC).getText(id);
        }

        /// <summary>
        /// translating of texts
        /// </summary>
        private string getText(Control ctrl)
        {
            return ((IData4UC)this.Data4UC).getText(ctrl);
        }

        /// <summary>
        /// translating of texts
        /// </summary>
        private void changeStaticTexts()
        {
            // Control-based texts are looked up by the control; the legend labels get a trailing
            // ": " and the delete button gets "...".
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);
            this.lblLegendSector.Text = String.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = String.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = String.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = String.Format("{0}: ", getText(this.lblLegendSheet));
            this.btnDelSelRows.Text = String.Format("{0}...", getText(this.btnDelSelRows));
            // These two have no control-based key and use numeric text ids instead.
            this.btnTSEntry.Text = getText(1242);
            this.lblLegend.Text = getText(1885);
        }

        /// <summary>
        /// translating of column headers
        /// </summary>
        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                // Each layer of the grid is checked in turn, so a retranslation before data
                // binding only skips the header update.
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0)
                {
                    // HEADERS of columns
                    if (this.Grid.DisplayLayout.Bands[0].Groups != null && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    {
                        setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                    }
                }

                // ROWS -> refresh
                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                    // Refreshing the display redraws cells after the captions change, without
                    // reloading data.
                    this.Grid.Rows.Refresh(RefreshRow.RefreshDisplay);
                }
            }
        }

        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // The tier test must match the one used when the layout was built, because the group
            // keys differ: grp3 and col4 exist only in the two-fraction layout.
            if (this.Data4UC.SelectedIPCCCategory.CurrentTier.Id == 3)
            {
                // tier 3
                gc["col1"].Header.Caption = this.LegendPlant;
                gc["col2"].Header.Caption = this.LegendBpGas;
                gc["col3"].Header.Caption = this.LegendDestroyed;
            }
            else
            {
                // tier 4
                gc["grp3"].Header.Caption = this.LegendDestroyed;
                // The col1 to col4 captions are rebuilt from the same getters that the layout code
                // used.
                gc["col1"].Header.Caption = this.LegendPlant;
                gc["col2"].Header.Caption = this.LegendBpGas;
                gc["col3"].Header.Caption = this.LegendEtching;
                gc["col4"].Header.Caption = this.LegendCVD;
            }
        }
        #endregion ' protected and private methods '

        #region ' SelectedGasChanged '

        /// <summary>
        /// Raised on activation and whenever a row holding a Gas becomes active.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        private void raiseSelectedGasChanged(Gas gas)
        {
            // Without subscribers nothing is created or sent.
            if (this.SelectedGasChanged != null)
            {
                this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
            }
        }

        public Gas SelectedGas
        {
            get
            {
                // The default is the gas that MngGas returns for id 61; it is replaced only when
                // an active row's bp_gas cell holds a Gas.
                Gas gas = Managers.MngGas.GetItem((short)61);
                if (Grid.ActiveRow != null && Grid.ActiveRow.Cells["bp_gas"].Value is Gas)
                {
                    gas = (Gas)Grid.ActiveRow.Cells["bp_gas"].Value;
                }

                return gas;
            }
        }

        #endregion

        /// <summary>
        ///  translates texts on load
        /// </summary>
        private void ucTP2B2_Load(object sender, EventArgs e)
        {
            // On load only the fixed texts are set; group captions come from the layout code.
            this.changeStaticTexts();
        }

        /// <summary>
        /// Time series data entry for emitted by-product
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog receives this control and the shared worksheet, and ShowDialog blocks
            // until it closes.
            FormTimeseriesDataEntry frm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frm.ShowDialog(this);

            // After the dialog closes, activation runs again to raise the gas event and refill the
            // grid with any changed data.
            OnUCActivate();
        }
        #region " Dispose "

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose call, not during
            // finalisation.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion " Dispose "

        #region " Component Designer generated code "

        /// <summary>
        /// Container for designer-created components, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbxWorksheet;
        private System.Windows.Forms.Label lblLegendSector;
        private System.Windows.Forms.Label lblSector;
        private System.Windows.Forms.Label lblLegendSubcategory;
        private System.Windows.Forms.GroupBox gbxData;
        private System.Windows.Forms.Button btnDelSelRows;
        /// <summary>
        /// The data-entry grid exposed through Grid; its layout is built in grid_InitializeLayout
        /// and not in the designer.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid grid;
        private System.Windows.Forms.Button btnRowSave;
        private System.Windows.Forms.Label lblSubCategory;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label lblSheet;
        private System.Windows.Forms.Label lblLegendSheet;
        private System.Windows.Forms.Label lblLegendCategory;
        private System.Windows.Forms.Button btnTSEntry;
        private System.Windows.Forms.Label lblLegend;

        /// <summary>
        /// Builds the controls, wires the grid and button handlers and the Load handler; the
        /// default label texts set here are replaced by changeStaticTexts on load.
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
            this.lblLegend = new System.Windows.Forms.Label();
            this.btnTSEntry = new System.Windows.Forms.Button();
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
            this.gbxData.Controls.Add(this.lblLegend);
            this.gbxData.Controls.Add(this.btnTSEntry);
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
            // lblLegend
            // 
            this.lblLegend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLegend.AutoSize = true;
            this.lblLegend.ForeColor = System.Drawing.Color.Red;
            this.lblLegend.Location = new System.Drawing.Point(5, 250);
            this.lblLegend.Name = "lblLegend";
            this.lblLegend.Size = new System.Drawing.Size(396, 13);
            this.lblLegend.TabIndex = 62;
            this.lblLegend.Text = "Data for by-product gas is editable only when not already present in F-gas manager";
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
            // btnDelSelRows
            // 
            this.btnDelSelRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelSelRows.Enabled = false;
            this.btnDelSelRows.Location = new System.Drawing.Point(413, 276);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new System.Drawing.Size(28, 23);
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
            this.grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid.Location = new System.Drawing.Point(6, 19);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(743, 231);
            this.grid.TabIndex = 9;
            this.grid.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid_AfterCellUpdate);
            this.grid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid.AfterRowActivate += new System.EventHandler(this.grid_AfterRowActivate);
            this.grid.AfterRowUpdate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grid_AfterRowUpdate);
            this.grid.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grid2B2_BeforeCellDeactivate);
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
            this.lblSheet.Size = new System.Drawing.Size(103, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "By-product Manager";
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
            // ucTP2E_Manager_BP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP2E_Manager_BP";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.ucTP2B2_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            this.gbxData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion " Component Designer generated code "
    }
}
