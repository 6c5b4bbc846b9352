/*
 * A worksheet control where the user picks a gas, enters an amount for each plant in a grid, and
 * sees emissions in Gg computed by grid formulas. Load fills the gas combo. Committing a gas,
 * either by the user or through OnUCActivate, raises SelectedGasChanged, shows or hides the red
 * legend, resizes the grid to match, and calls Data4UC.FillData(this). The grid's InitializeLayout
 * builds the stacked group headers and places the columns, branching on whether the selected gas
 * is SF6. Data4UC must be set before Load, because Load, every text lookup and the layout code
 * read it. Language and colour-scheme events arrive from the event distributor and are subscribed
 * only in the constructor.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
    public partial class ucTP2C4_T2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Fields

        /// <summary>
        /// Held only so the Translator property can return it; the text lookups below go through
        /// Data4UC instead.
        /// </summary>
        Spirit.TranslationManager.ITranslator trans;
        IData4WorksheetUC data4UC;
        bool initialization;
        /// <summary>
        /// Tracks whether the grid height currently leaves room for lblLegend. It starts true to
        /// match the designer layout, where the grid spans y 35 to 230 and the legend begins at
        /// 231.
        /// </summary>
        bool legendShown = true;

        #endregion

        #region Properties

        /// <summary>
        /// Set once in the constructor; supplies the colour-scheme and language events.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        #endregion

        #region IGasControl members

        /// <summary>
        /// Raised after a gas is committed, before the legend is toggled and the data is refilled.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        private void raiseSelectedGasChanged(Gas gas)
        {
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
            }
        }

        public Gas SelectedGas
        {
            // Casts the combo's current item, so this is null when nothing is selected.
            get { return (Gas)cbxGas.SelectedItem; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// eventDistributor must not be null, because its events are subscribed at once.
        /// </summary>
        public ucTP2C4_T2(IEventDistributor eventDistributor)
        {
            InitializeComponent();

            Initialization = false;

            EventDistributor = eventDistributor;

            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);

            // SelectionChangeCommitted fires only on user commits, not on programmatic selection,
            // so OnUCActivate calls the handler directly.
            cbxGas.SelectionChangeCommitted += new EventHandler(cbxGas_SelectionChangeCommitted);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Static captions are refreshed first, then the grid group captions and row data.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// EmissionFactors returns null in this control, so only the grid is restyled.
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

        #endregion

        #region WorksheetUC methods

        public void OnUCActivate()
        {
            Initialization = true;
            Initialization = false;

            // Replays the gas commit so the grid is refilled for whichever gas is currently
            // selected.
            cbxGas_SelectionChangeCommitted(cbxGas, new EventArgs());
        }

        /// <summary>
        /// Removing a new delegate for the same target and method detaches the constructor's
        /// subscriptions. Nothing here subscribes again, so after deactivation the control no
        /// longer follows language or colour changes.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        #endregion

        #region IWorksheetUC members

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

        public Spirit.TranslationManager.ITranslator Translator
        {
            get { return trans; }
            set { trans = value; }
        }

        /// <summary>
        /// This worksheet has no emission-factor dropdown, so callers get null here, and likewise
        /// for FuelTypes and GasWTS.
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            get { return null; }
        }

        public UltraGrid Grid
        {
            get { return grid; }
        }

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

        /// <summary>
        /// The setter trims its value, so a null value throws.
        /// </summary>
        public string Category
        {
            get { return lblCategory.Text; }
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

        #region Grid methods

        private string LegendPlant
        {
            get { return getText(1809); }
        }

        /// <summary>
        /// Builds a two-line caption. In the format, {1} is the label, {0} is the line break and
        /// {2} is the unit; for example, label "Mass" and unit "t" give "Mass", a new line, then
        /// "(t)". SF6 uses a different label id.
        /// </summary>
        private string LegendAmount
        {
            get
            {
                if (Data4UC.SelectedGas.Formulae == "SF6")
                {
                    return string.Format("{1}{0}({2})", Environment.NewLine, getText(1811), getText(158));
                }
                return string.Format("{1}{0}({2})", Environment.NewLine, getText(1810), getText(158));
            }
        }

        /// <summary>
        /// Same two-line shape, with a compound unit written as "unit/unit" in parentheses.
        /// </summary>
        private string LegendEmissionFactor
        {
            get { return string.Format("{1}{0}({2}/{3})", new object[] { Environment.NewLine, getText(1812), getText(160), getText(1813) }); }
        }

        /// <summary>
        /// The unit is fixed at Gg; only the label text depends on whether the gas is SF6.
        /// </summary>
        private string LegendEmissionsGg
        {
            get
            {
                if (Data4UC.SelectedGas.Formulae == "SF6")
                {
                    return string.Format("{1}{0}(Gg)", Environment.NewLine, getText(1815));
                }
                return string.Format("{1}{0}(Gg)", Environment.NewLine, getText(1814));
            }
        }

        /// <summary>
        /// Column headers are hidden and replaced by three stacked group rows: a top row lettered
        /// A, B, C, a caption row, and a formula row. Each data column is then placed under a
        /// formula-row group. The bound data must have record_id, plant, amount, ef_value,
        /// documentation, a_nk and e_nk columns; em_gg is added here as a computed column.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;

            //Footers
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            // GroupLayout is what lets the ParentGroup assignments below nest groups and columns.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;


            e.Layout.Bands[0].ColHeadersVisible = false;
            e.Layout.Bands[0].Groups.Add("grp1", "");
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            e.Layout.Bands[0].Groups.Add("col1", LegendPlant);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            // Fixes the plant caption height at 100 pixels.
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
            e.Layout.Bands[0].Groups.Add("colA", LegendAmount);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            // For SF6, column B holds emissions directly and group C is hidden, so only A and B
            // appear. For any other gas, B is the emission factor and C holds emissions.
            if (Data4UC.SelectedGas.Formulae == "SF6")
            {
                e.Layout.Bands[0].Groups.Add("colB", LegendEmissionsGg);
                e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
                e.Layout.Bands[0].Groups["grpC"].Hidden = true;
            }
            else
            {
                e.Layout.Bands[0].Groups.Add("colB", LegendEmissionFactor);
                e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
                e.Layout.Bands[0].Groups.Add("colC", LegendEmissionsGg);
                e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            }
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
            e.Layout.Bands[0].Groups.Add("fA", Data4UC.SelectedGas.Formulae == "SF6" ? "(i)" : "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
            if (Data4UC.SelectedGas.Formulae == "SF6")
            {
                e.Layout.Bands[0].Groups.Add("fB", "B=A/10^3");
                e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
            }
            else
            {
                e.Layout.Bands[0].Groups.Add("fB", "");
                e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
                e.Layout.Bands[0].Groups.Add("fC", "C=A*B/10^3");
                e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            }
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["plant"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];

            e.Layout.Bands[0].Columns["amount"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["amount"].Tag = UltraUtilities.ColumnTag.actvt_data;
            e.Layout.Bands[0].Columns["amount"].MinValue = 0;
            // Adds the not-known button to amount; clicking it runs grid_Activity_NK_Click.
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["amount"], grid_Activity_NK_Click);

            // ef_value is shown only for CO2. For SF6 and every other gas it is hidden.
            if (Data4UC.SelectedGas.Formulae == "CO2")
            {
                e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
                e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
                e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
                e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            }
            else
            {
                e.Layout.Bands[0].Columns["ef_value"].Hidden = true;
            }

            // em_gg is computed by a grid formula. SF6 with amount 2500 gives 2500/1000 = 2.5.
            // Otherwise, amount 2000 and ef_value 1.5 give (2000 × 1.5)/1000 = 3.
            UltraGridColumn ugcG_em = e.Layout.Bands[0].Columns.Add("em_gg");
            ugcG_em.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups[(Data4UC.SelectedGas.Formulae == "SF6") ? "fB" : "fC"];
            ugcG_em.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            ugcG_em.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            ugcG_em.Formula = (Data4UC.SelectedGas.Formulae == "SF6") ? "[amount]/1000" : "([amount] * [ef_value]) / 1000";
            ugcG_em.Tag = UltraUtilities.ColumnTag.total_gg;
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["em_gg"], grid_Emissions_NK_Click);

            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // These columns stay hidden but remain in the row; the row and cell handlers read a_nk
            // and e_nk.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // Footer sums of amount and em_gg, shown centred on the light green set above.
            e.Layout.Bands[0].Summaries.Add("sum_amount", SummaryType.Sum, e.Layout.Bands[0].Columns["amount"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_amount"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";

            UltraUtilities.ApplyStyle2Grid(grid, null);
        }

        /// <summary>
        /// Hands the underlying DataRow and both not-known flags to the helper for each row. "as
        /// string" yields null for a DBNull flag.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // This assumes rows are bound through a DataView.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, ((DataRowView)e.Row.ListObject).Row,
            e.Row.Cells["a_nk"].Value as string, e.Row.Cells["e_nk"].Value as string);
        }

        private void grid_Activity_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            // Passes both flag column names so the helper can update the activity and emission
            // not-known flags of the active row.
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
            {
                Grid.ActiveCell.Activated = false;
            }
        }

        private void grid_Emissions_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            // Only the emission flag column is passed here, unlike the activity button.
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
            {
                Grid.ActiveCell.Activated = false;
            }
        }

        /// <summary>
        /// Needs an active row. Calling ToString on a DBNull flag gives an empty string.
        /// </summary>
        private void grid2B2_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UltraUtilities.OnChangeCell(Grid.ActiveCell,
                        Grid.ActiveRow.Cells["a_nk"].Value.ToString(),
                        Grid.ActiveRow.Cells["e_nk"].Value.ToString());

        }

        private void grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // Cancelled edits skip validation entirely.
            if (e.CancellingEditOperation) return;

            // Only plant edits go through the duplicate check; the other columns leave edit mode
            // unchecked.
            if (Grid.ActiveCell.Column.Key == "plant")
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, null, null);
            }
        }

        #endregion

        #region Combo methods

        /// <summary>
        /// No ValueMember is set, so SelectedValue is the Gas item itself.
        /// </summary>
        private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Gas gas = null;
            if ((gas = (Gas)cbxGas.SelectedValue) == null)
            {
                // With nothing selected, no event is raised and no data is reloaded.
                return;
            }
            // Raised before FillData, so subscribers see the new gas before the grid is refilled.
            raiseSelectedGasChanged(gas);

            // lblLegend is 43 pixels high. Switching from SF6 to another gas grows the grid from
            // 195 to 238, and switching back shrinks it to 195. legendShown stops the same
            // adjustment from being applied twice when two gases of the same kind are committed in
            // a row.
            if (gas.Formulae == "SF6")
            {
                lblLegend.Visible = true;
                if (!legendShown)
                {
                    grid.Height -= lblLegend.Height;
                    legendShown = true;
                }
            }
            else
            {
                lblLegend.Visible = false;
                if (legendShown)
                {
                    grid.Height += lblLegend.Height;
                    legendShown = false;
                }
            }

            Data4UC.FillData(this);
        }

        /// <summary>
        /// Only the save button is toggled, and the designer leaves that button invisible.
        /// </summary>
        public void SetControls(bool enabled)
        {  
            btnRowSave.Enabled = enabled;
        }

        #endregion

        #region Language support

        /// <summary>
        /// Every text lookup depends on Data4UC being set.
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
        /// Legend labels get ": " appended and the delete button gets "...". The time-series button
        /// and the gas label use fixed text ids rather than control lookups.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);

            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = string.Format("{0}...", getText(btnDelSelRows));

            btnTSEntry.Text = getText(1242);

            lblGas.Text = getText(247);
        }

        /// <summary>
        /// The guards skip header captions until InitializeLayout has built the groups. Reloading
        /// the rows then refreshes the cell contents.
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
                    Grid.Rows.Refresh(RefreshRow.ReloadData);
                }
            }
        }

        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["col1"].Header.Caption = LegendPlant;
            gc["colA"].Header.Caption = LegendAmount;
            // colC is recaptioned only for CO2, matching where the emission factor column is
            // shown.
            gc["colB"].Header.Caption = (Data4UC.SelectedGas.Formulae == "SF6") ? LegendEmissionsGg : LegendEmissionFactor;
            if (Data4UC.SelectedGas.Formulae == "CO2")
            {
                gc["colC"].Header.Caption = LegendEmissionsGg;
            }
        }

        #endregion

        /// <summary>
        /// Gases matching the current shared IPCC category code and worksheet are added one by one
        /// to a binding source. Assigning DataSource does not raise SelectionChangeCommitted, so
        /// data loads only on activation or a user commit.
        /// </summary>
        private void ucTP2B2_Load(object sender, EventArgs e)
        {
            changeStaticTexts();

            BindingSource bs = new BindingSource();
            Data4UC.MngGas.LoopAndExecute("IpccCodeWS", (gas) => bs.Add(gas), new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode,SharedItems.Instance.Worksheet));
            cbxGas.DataSource = bs;
            cbxGas.DisplayMember = "FullName";
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry ts = new FormTimeseriesDataEntry(this,SharedItems.Instance.Worksheet);
            // The dialog is modal. After it closes, OnUCActivate reloads the current gas so the
            // grid shows the time-series edits.
            ts.ShowDialog(this);
            this.OnUCActivate();
        }
    }
}
