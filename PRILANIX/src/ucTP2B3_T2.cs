/*
 * Builds the worksheet that computes N2O emissions per row as E = A*B*(1-C*D)/10^6 from produced
 * amount, emission factor, destruction and utilisation. The grid's header groups, formula column
 * and summaries are set up when the grid lays itself out, and rows are then loaded through
 * Data4UC. A single EmissionFactors drop-down serves as the value list for three input columns and
 * is re-filtered whenever one of those cells becomes active. Data4UC must be assigned before the
 * control loads or activates, since all texts, the gas lookup and data loading go through it.
 * Language and colour events are subscribed in the constructor and removed in OnUCDeactivate.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// User control adipic acid production tier 2
    /// </summary>
    public partial class ucTP2B3_T2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Source of the language and colour-scheme events; kept so the same handlers can be
        /// removed in OnUCDeactivate.
        /// </summary>
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        #region Constructors
        /// <summary>
        /// Constructor of the user control
        /// </summary>
        /// <param name="eventDistributor">Central event distributor</param>
        public ucTP2B3_T2(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            // Must run first so the designer controls exist before anything refers to them.
            InitializeComponent();
            Initialization = false;
            this.EventDistributor = eventDistributor;
            // One drop-down instance is created here and shared by the ef_value, destruction and
            // utilisation columns; its layout handler is attached before any data source is
            // assigned, so the first binding already gets the custom layout.
            EmissionFactors = new UltraDropDown();
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);
            this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
        }
        #endregion

        #region UC Event Handling
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Static labels are updated before grid headers, and both read their texts through
            // Data4UC.
            changeStaticTexts();
            changeDynamicTexts();
        }
        #endregion

        #region UC Event Handling
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Both grids are styled with the same scheme arguments; each is checked for null
            // because EmissionFactors has a public setter and may be replaced.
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

        #region IWorksheetUC implementation
        /// <summary>
        /// Event that activates a user control
        /// </summary>
        public void OnUCActivate()
        {
            // Initialization stays true while the gas is announced and the emission factor table
            // is rebuilt, and is cleared before rows are loaded.
            Initialization = true;
            // The announced gas is always N2O, taken from SelectedGas.
            this.raiseSelectedGasChanged(new GasArgs { SelectedGas = this.SelectedGas });
            // Clearing the data source before assigning the new table makes the drop-down bind
            // afresh, so EmissionFactors_InitializeLayout runs again on the new columns.
            EmissionFactors.DataSource = null;
            // The factor table is selected by the current IPCC category code and the N2O gas id.
            EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams() { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode, GasId = this.SelectedGas.Id });

            Initialization = false;

            // loading data from dbase to grid
            Data4UC.FillData(this);
        }
        /// <summary>
        /// Ewent tat deactivates user control
        /// </summary>
        public void OnUCDeactivate()
        {
            // Removing with a newly created delegate works because delegates compare equal by
            // target and method.
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        public bool Initialization { get; set; }
        /// <summary>
        /// Must be set by the host before Load or OnUCActivate; getText, SelectedGas and data
        /// loading all dereference it.
        /// </summary>
        public IData4WorksheetUC Data4UC { get; set; }

        private ITranslator trans;
        public ITranslator Translator
        {
            get { return trans; }
            set { trans = value; }
        }
        #endregion

        #region IWorksheetUC customization
        /// <summary>
        /// Backing field for the shared drop-down that lists emission, destruction and utilisation
        /// values.
        /// </summary>
        private UltraDropDown emissionFactors;
        public UltraDropDown EmissionFactors
        {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }

        /// <summary>
        /// Enables or disables saving of activity data
        /// </summary>
        /// <param name="enabled">Is it enabled</param>
        public void SetControls(bool enabled)
        {
            // Only the row-save button is toggled; the delete and uncertainty buttons keep their
            // own state.
            btnRowSave.Enabled = enabled;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Looks up a translated text by numeric id through Data4UC.
        /// </summary>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }

        /// <summary>
        /// Looks up a translated text for a control through Data4UC.
        /// </summary>
        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Legend labels get a trailing ": " and the delete button a trailing "...", so the
        /// translations themselves carry no punctuation.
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
            btnRowSave.Text = getText(btnRowSave);

            // This button's text is fetched by id rather than from the control.
            btnTSEntry.Text = getText(1242); // Time Series data entry
        }

        /// <summary>
        /// Every check lets this run before the grid or drop-down has been bound, as when the
        /// language changes before data is loaded.
        /// </summary>
        private void changeDynamicTexts()
        {
            // Grid headers
            if (Grid != null)
            {
                if ((Grid.DisplayLayout != null) && (Grid.DisplayLayout.Bands != null) &&
                    (Grid.DisplayLayout.Bands.Count > 0) &&
                    (Grid.DisplayLayout.Bands[0].Groups != null) && (Grid.DisplayLayout.Bands[0].Groups.Count > 0))
                {
                    // Only the caption groups colA to colE are relabelled; the letter and formula
                    // groups keep the texts set in grid_InitializeLayout.
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                // Grid refresh
                if ((Grid.Rows != null) && (Grid.Rows.Count > 0))
                {
                    // Firing InitializeRow again re-runs grid_InitializeRow, so each row's Not Key
                    // and error state is reapplied after the texts change.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
            }

            // EF Grid headers
            if ((EmissionFactors.DisplayLayout != null) && (EmissionFactors.DisplayLayout.Bands != null) &&
                (EmissionFactors.DisplayLayout.Bands.Count > 0) &&
                (EmissionFactors.DisplayLayout.Bands[0].Columns != null) && (EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0))
            {
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// Keys must match the groups created in grid_InitializeLayout.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["colA"].Header.Caption = LegendProduced;
            gc["colB"].Header.Caption = LegendEmissionFactor;
            gc["colC"].Header.Caption = LegendDestruction;
            gc["colD"].Header.Caption = LegendUtilisation;
            gc["colE"].Header.Caption = LegendN2OEmissionsGg;
        }

        /// <summary>
        /// Only two captions are set here; the value column caption depends on the active grid
        /// column and is set in grid_AfterCellActivate.
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["prod_process"].Header.Caption = LegendEfProductionProcess;
            cc["remark"].Header.Caption = LegendEfUncertaintyEstimate;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Exposes the designer grid to the shared utilities and Data4UC.
        /// </summary>
        public Infragistics.Win.UltraWinGrid.UltraGrid Grid
        {
            get
            {
                return grid;
            }
        }

        /// <summary>
        /// Returns null: this worksheet has no fuel type selector.
        /// </summary>
        public ComboBox FuelTypes
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null: this worksheet has no gas selector.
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
                return btnRowSave;
            }
        }

        public Button BtnDelRows
        {
            get
            {
                return btnDelSelRows;
            }
        }

        public Button BtnUncertainties
        {
            get
            {
                return btnUncertainties;
            }
        }
        #endregion

        #region Sector, Subsector, Sheet, Legend properties
        public string Sector
        {
            get
            {
                return lblSector.Text;
            }
        }

        public string Category
        {
            get
            {
                return lblCategory.Text;
            }
            set
            {
                // Input is trimmed before display; a null value throws here.
                lblCategory.Text = value.Trim();
            }
        }

        public string SubCategory
        {
            get
            {
                return lblSubCategory.Text;
            }
            set
            {
                // Input is trimmed before display; a null value throws here.
                lblSubCategory.Text = value.Trim();
            }
        }

        public string Sheet
        {
            get
            {
                return lblSheet.Text;
            }
        }

        /// <summary>
        /// Format places the caption first, then a line break, then the unit in parentheses; for
        /// caption text "Produced" and unit text "t" the header reads "Produced" over "(t)".
        /// </summary>
        private string LegendProduced
        {
            get
            {
                return string.Format("{1}{0}({2})", Environment.NewLine, getText(1776), getText(261));	// Produced, t
            }
        }

        private string LegendEmissionFactor
        {
            get
            {
                return string.Format("{1}{0}({2})", Environment.NewLine, getText(1773), getText(244));	// Emission Factor, T/t
            }
        }

        private string LegendDestruction
        {
            get
            {
                return string.Format("{1}{0}({2})", Environment.NewLine, getText(1774), getText(162));	// Destruction, factor
            }
        }

        private string LegendUtilisation
        {
            get
            {
                return string.Format("{1}{0}({2})", Environment.NewLine, getText(1775), getText(162));	// Utilisation, factor
            }
        }

        private string LegendN2OEmissionsGg
        {
            get
            {
                // Only the caption is translated; the unit "Gg" is fixed.
                return string.Format("{1}{0}(Gg)", Environment.NewLine, getText(205));	// N2O emissions, Gg
            }
        }

        private string LegendEfProductionProcess
        {
            get
            {
                // Used as returned, with no unit line added.
                return getText(487);	// <html>Production <br/>Process </html>
            }
        }

        private string LegendEfEmissionFactor
        {
            get
            {
                // Caption for the drop-down value column while emission factors are listed; same
                // caption-over-unit layout as the main grid legends.
                return string.Format("{1}{0}({2})", Environment.NewLine, getText(220), getText(244));	// Emission <br> Factor, T/t
            }
        }

        private string LegendEfDestruction
        {
            get
            {
                return string.Format("{1}{0}({2})", Environment.NewLine, getText(1777), getText(162));	// Destruction, factor
            }
        }

        private string LegendEfUtilisation
        {
            get
            {
                return string.Format("{1}{0}({2})", Environment.NewLine, getText(1778), getText(162));	// Utilisation, factor
            }
        }

        private string LegendEfUncertaintyEstimate
        {
            get
            {
                return getText(489);	// Uncertainty <br> estimate
            }
        }
        #endregion

        #region Grid event handling
        #region grid_InitializeLayout
        /// <summary>
        /// Grid initializations
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Errors are shown on cells only, new rows are entered in a template row at the
            // bottom, and row heights are fixed automatically.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.TemplateOnBottom;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // Column headers are hidden, so the header is built from three stacked group levels:
            // letter groups (grpA..grpE), caption groups (colA..colE) and formula groups (fA..fE),
            // each the parent of the next.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // providing a header
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            // Each caption group is nested under its letter group, so the letter appears above the
            // caption.
            e.Layout.Bands[0].Groups.Add("colA", LegendProduced);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("colB", LegendEmissionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC", LegendDestruction);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
			e.Layout.Bands[0].Groups.Add("colD", LegendUtilisation);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("colE", LegendN2OEmissionsGg);
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // The f-groups sit under the caption groups and are the direct parents of the data
            // columns; only fE shows text.
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
            e.Layout.Bands[0].Groups.Add("fC", "");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            e.Layout.Bands[0].Groups.Add("fD", "");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
            // Text shown to users; it must stay in step with the em_gg formula below.
            e.Layout.Bands[0].Groups.Add("fE", "E = A*B*(1-C*D)/10^6");
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            #region Columns visibility and behaviorial settings
            // Row identifier is kept in the data but not displayed.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            
            e.Layout.Bands[0].Columns["produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["produced"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["produced"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // Negative production is rejected.
            e.Layout.Bands[0].Columns["produced"].MinValue = 0;
            // button for Not Key
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["produced"], grid_Activity_NK_Click);

            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            // The shared drop-down offers predefined factors; grid_AfterCellActivate filters it to
            // production-type entries when this column is active.
            e.Layout.Bands[0].Columns["ef_value"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            #endregion

            #region Destruction column
            e.Layout.Bands[0].Columns["destruction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["destruction"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["destruction"].MinValue = 0;
            // Destruction is a factor bounded from 0 to 1, and the same applies to utilisation
            // below.
            e.Layout.Bands[0].Columns["destruction"].MaxValue = 1;
            // Same drop-down as ef_value, filtered to type "destruction" when this column is
            // active.
            e.Layout.Bands[0].Columns["destruction"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["destruction"].Tag = UltraUtilities.ColumnTag.ef_value;
            #endregion

            #region Utilisation column
            e.Layout.Bands[0].Columns["utilisation"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["utilisation"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["utilisation"].MinValue = 0;
            e.Layout.Bands[0].Columns["utilisation"].MaxValue = 1;
            // Same drop-down, filtered to type "utilisation" when this column is active.
            e.Layout.Bands[0].Columns["utilisation"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["utilisation"].Tag = UltraUtilities.ColumnTag.ef_value;
            #endregion

            #region Column for computed emissions in Gg
            // Unbound column added to the bound ones; its value comes only from the formula.
            // Example: produced 1000, ef_value 0.3, destruction 0.9, utilisation 0.5 gives 1 -
            // 0.45 = 0.55, then 1000 * 0.3 * 0.55 = 165, divided by 1000000 = 0.000165 Gg.
            UltraGridColumn c = e.Layout.Bands[0].Columns.Add("em_gg");
            c.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            c.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            c.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
			c.Formula = "([produced] * [ef_value] * (1 - [destruction] * [utilisation])) / 1000000";
            // Tagged as the total emission column and given its own Not Key button, handled by
            // grid_Emissions_NK_Click.
            c.Tag = UltraUtilities.ColumnTag.total_gg;
            UltraUtilities.AddNKButtonControl2Column(c, grid_Emissions_NK_Click);
            #endregion

            #region Corrilation, Comparison and Is Key columns
            // Extra action button columns are placed under the fDoc group.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            #endregion

            #region Columns and Summaries headers
            // description of roles of columns
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // hiding technical columns
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            // a_nk and e_nk stay hidden but are read on every row initialisation, Not Key click
            // and cell change.
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // Totals appear under the produced and em_gg columns, shown with the plain "{0}"
            // format.
            e.Layout.Bands[0].Summaries.Add("sum_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["produced"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_produced"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";
			#endregion

            // styling for grid 
            UltraUtilities.ApplyStyle2Grid(grid, null);
            // Gives the header label area of colA a height of 100.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
        }
        #endregion

        #region grid_InitializeRow
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Expects rows bound through DataRowView and the a_nk and e_nk cells to hold strings
            // or null, because both are cast directly.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, ((DataRowView)e.Row.ListObject).Row, (string)e.Row.Cells["a_nk"].Value, (string)e.Row.Cells["e_nk"].Value);
        }
        #endregion

        #region grid_Activity_NK_Click
        /// <summary>
        /// Activity "Not Key" clicking on the button
        /// </summary>
        /// <param name="sender">Object that has initializes the event</param>
        /// <param name="e">Event arguments</param>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // The activity handler receives both flag column names, while the emission handler
            // receives only e_nk.
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");

            // reseting Cell activation
            if ((Grid.ActiveCell != null) && (Grid.ActiveCell.Activated))
            {
                // Deactivating the active cell ends its edit so the changed row state is applied
                // right away.
                Grid.ActiveCell.Activated = false;
            }
        }
        #endregion

        #region grid_Emissions_NK_Click
        /// <summary>
        /// Emissions "Not Key" clicking on the button
        /// </summary>
        /// <param name="sender">Object that has initializes the event</param>
        /// <param name="e">Event arguments</param>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Only the emission Not Key flag is changed here.
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");

            // reseting Cell activation
            if ((Grid.ActiveCell != null) && (Grid.ActiveCell.Activated))
            {
                Grid.ActiveCell.Activated = false;
            }
        }
        #endregion

        #region grid_BeforeCellDeactivate
        private void grid2B2_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every cell leave with the current flags; ToString turns DBNull flags into
            // empty strings. An active row is required.
            UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["a_nk"].Value.ToString(), Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }
        #endregion

        #region grid_AfterCellActivate
        private void grid_AfterCellActivate(object sender, EventArgs e)
        {
            // Only the three factor columns change the drop-down; other columns leave its last
            // filter in place.
            string key = grid.ActiveCell.Column.Key;
            if ((key == "ef_value") || (key == "destruction") || (key == "utilisation"))
            {
                // ef_value maps to type "production", while destruction and utilisation filter on
                // their own key names; e.g. activating a destruction cell keeps only rows with
                // type "destruction" and titles the value column with LegendEfDestruction.
                string efType = key == "ef_value" ? "production" : key;
                UltraUtilities.ApplyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], "type", efType, true);
                EmissionFactors.DisplayLayout.Bands[0].Columns["value"].Header.Caption =
                    key == "ef_value" ? LegendEfEmissionFactor : (key == "destruction" ? LegendEfDestruction : LegendEfUtilisation);
            }
        }
        #endregion

        #region EmissionFactors_InitializeLayout
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Display and value are both the value column, so choosing a row writes its number
            // into the grid cell.
            EmissionFactors.DisplayMember = "value";
            EmissionFactors.ValueMember = "value";

            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // Two header lines with wrapping leave room for the caption-over-unit headers.
            e.Layout.Bands[0].ColHeaderLines = 2;

            // type is used only for filtering, so it is hidden.
            e.Layout.Bands[0].Columns["type"].Hidden = true;

            e.Layout.Bands[0].Columns["prod_process"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["prod_process"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["prod_process"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["prod_process"].Width = 250;

            e.Layout.Bands[0].Columns["value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;

            e.Layout.Bands[0].Columns["remark"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["remark"].Width = 250;

            // Captions are applied on each rebind, since a new data source brings fresh columns.
            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }

        #endregion
        #endregion

        #region SelectedGasChanged event
        /// <summary>
        /// Raised from OnUCActivate so listeners learn the gas before data is loaded.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        private void raiseSelectedGasChanged(GasArgs e)
        {
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, e);
            }
        }

        public Gas SelectedGas
        {
            get
            {
                // Always looks up the gas whose Formulae is "N2O", whatever the category.
                return Data4UC.MngGas.GetItem("Formulae", "N2O"); // emisja jest tylko N2O
            }
        }
        #endregion

        #region Form and control Load events handling
        #region ucTP2B2_Load
        private void ucTP2B2_Load(object sender, EventArgs e)
        {
            // Only static texts are set here; grid headers get their texts in
            // grid_InitializeLayout.
            changeStaticTexts();
        }
        #endregion
        #endregion

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The time series dialog works on this control and the shared worksheet and is shown
            // modally.
            FormTimeseriesDataEntry frmTSDataEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frmTSDataEntry.ShowDialog(this);

            // After the dialog closes, the factor table and the grid data are reloaded so changes
            // made in the dialog appear.
            OnUCActivate();
        }
    }
}
