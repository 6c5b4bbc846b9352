/*
 * Shows one worksheet grid in which each row pairs a process with a charge quantity and an
 * emission factor picked from a drop-down, and computes emissions in Gg from the two. OnUCActivate
 * drives the load: it binds the emission-factor table for the selected IPCC category and the fixed
 * gas to the EmissionFactors drop-down, raises SelectedGasChanged, and has Data4UC fill the grid,
 * with Initialization set to true for the whole of that call. Binding the grid fires
 * grid_InitializeLayout, which builds the stacked header groups, the formula column, the summaries
 * and the link to the drop-down. Activating a row narrows the drop-down to factors of that row's
 * process. Language and colour-scheme changes arrive through EventDistributor handlers that the
 * constructor subscribes and OnUCDeactivate removes.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Win.UltraWinGrid;
using Spirit.TranslationManager;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
    public partial class ucTP2G2b_T2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Private Fields

        /// <summary>
        /// Stored and exposed through Translator only; every translated text in this control comes
        /// from Data4UC.getText instead.
        /// </summary>
        private ITranslator trans;
        
        /// <summary>
        /// Supplies the emission-factor table, the grid rows and all translated texts, so it must
        /// be set before OnUCActivate, the Load event or a language change, each of which reads it.
        /// </summary>
        private IData4WorksheetUC data4UC;
        
        private IEventDistributor EventDistributor { get; set; }
        
        /// <summary>
        /// Value list for the grid's ef_value column; created once in the constructor, while its
        /// DataSource is replaced on every activation.
        /// </summary>
        private UltraDropDown emissionFactors;

        /// <summary>
        /// Backing field for Initialization; OnUCActivate sets it to true before it starts loading
        /// and back to false after FillData returns.
        /// </summary>
        private bool initialization;

        /// <summary>
        /// Initialization transition variable. True if the UC is activated for the first time.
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

        #endregion

        /// <summary>
        /// eventDistributor must not be null, because both of its events are subscribed right here;
        /// these handlers stay attached until OnUCDeactivate removes them.
        /// </summary>
        public ucTP2G2b_T2(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            Initialization = false;
            EventDistributor = eventDistributor;
            EmissionFactors = new UltraDropDown();
            // The drop-down's columns only exist once a table is bound, so its column setup lives
            // in this handler instead of running directly in the constructor.
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        /// <summary>
        /// Static labels are translated first, then the grid group headers and the emission-factor
        /// column headers, which only exist once their layouts have been built.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Both grids get the new style from the event arguments, while the layout handlers pass
        /// null when they apply the initial style.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            if (EmissionFactors != null)
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
        }

        /// <summary>
        /// The bound table must have process, ef_value and remark columns, because each is looked
        /// up by key here. Both the display and the value member are ef_value, so picking an entry
        /// writes the factor itself into the grid cell.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            EmissionFactors.DisplayMember = "ef_value";
            EmissionFactors.ValueMember = "ef_value";
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // process stays in the data but is hidden, because grid_AfterRowActivate filters on it
            // to show only the factors of the active row's process.
            e.Layout.Bands[0].Columns["process"].Hidden = true;
            e.Layout.Bands[0].Columns["ef_value"].AutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.Bands[0].Columns["ef_value"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["remark"].AutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.Bands[0].Columns["remark"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["remark"].Width = 300;

            // Headers are translated here as well, so a fresh binding shows texts in the current
            // language without waiting for a language change.
            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }

        /// <summary>
        /// Loads the emission factors and the worksheet data when the UC becomes active.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            // The old binding is cleared first, then the table for the current category and gas is
            // attached.
            EmissionFactors.DataSource = null;
            // The query key is the IPCC code of the selected category plus the id of SelectedGas,
            // which is always the same gas.
            EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode, GasId = SelectedGas.Id });
            // Listeners learn the gas before the grid data is filled.
            raiseSelectedGasChanged();
            Data4UC.FillData(this);
            Initialization = false;
        }

        /// <summary>
        /// Detaches the UC from the application events.
        /// </summary>
        public void OnUCDeactivate()
        {
            // Removing a newly created delegate works because delegate equality compares target
            // and method; the constructor is the only place that subscribes, so calling
            // OnUCActivate again afterwards does not restore these handlers.
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        #region Content delegated to IWorksheetUC

        /// <summary>The grid control that is used within the uc.</summary>
        public UltraGrid Grid { get { return grid; } }
        /// <summary>The ComboBox control that lists the fuel types, if it exists within the uc. If it does not exist,
        /// the property returns null.</summary>
        public ComboBox FuelTypes { get { return null; } }
        /// <summary>The ComboBox control that lists possible gases, if it exists within the uc. If it does not exist,
        /// the property returns null.</summary>
        public ComboBox GasWTS { get { return null; } }
        /// <summary>The button control for saving the current row, if it exists within the uc. If it does not exist,
        /// the property returns null.</summary>
        public Button BtnRowSave { get { return btnRowSave; } }
        /// <summary>The button control for deleting the currently selected rows in the grid, if it exists within the uc.
        /// If it does not exist, the property returns null.</summary>
        public Button BtnDelRows { get { return null; } }
        /// <summary>The button control for uncertainties, if it exists within the uc. If it does not exist,
        /// the property returns null.</summary>
        public Button BtnUncertainties { get { return btnUncertainties; } }
        /// <summary>The sector string for the current worksheet.</summary>
        public string Sector { get { return lblSector.Text; } }
        /// <summary>The category string for the current worksheet.</summary>
        public string Category { get { return lblCategory.Text; } set { lblCategory.Text = value.Trim(); } }
        /// <summary>The subcategory string for the current worksheet.</summary>
        public string SubCategory { get { return lblSubCategory.Text; } set { lblSubCategory.Text = value.Trim(); } }
        /// <summary>The WS name string for the current worksheet.</summary>
        public string Sheet { get { return lblSheet.Text; } }

        #endregion

        #region Methods delegated to IWorksheetUC

        /// <summary>
        /// Sets the enabled state of the controls to the given value.
        /// </summary>
        public void SetControls(bool enabled)
        {
            // Only the row save button is affected; the designer creates it disabled and hidden.
            btnRowSave.Enabled = enabled;
        }
        
        #endregion
        #region Methods delegated to IData4WorksheetUC

        // Get text delegated to Data4WorksheetUC.
        private string getText(int id)
        {
            // Text lookup by numeric text id.
            return Data4UC.getText(id);
        }

        // Get text delegated to Data4WorksheetUC.
        private string getText(Control ctrl)
        {
            // Text lookup keyed by the control itself.
            return Data4UC.getText(ctrl);
        }

        #endregion

        /// <summary>
        /// Each legend gets ": " appended to its translation, so a returned "Sector" is shown as
        /// "Sector: ".
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));

            btnUncertainties.Text = getText(btnUncertainties);
            btnTSEntry.Text = getText(1242); //'Zeitreihen-Assistent'
        }
        
        // Change texts of gridcolumn-headers etc.
        private void changeDynamicTexts()
        {
            // Group headers are only renamed once grid_InitializeLayout has created the groups;
            // the row refresh with FireInitializeRow runs grid_InitializeRow again for every row,
            // so the not-known markers and error colours are redrawn.
            if (Grid != null)
            { 
                if (Grid.DisplayLayout != null)
                    if (Grid.DisplayLayout.Bands != null)
                        if (Grid.DisplayLayout.Bands.Count > 0)
                            if (Grid.DisplayLayout.Bands[0].Groups != null)
                                if (Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                
                if (Grid.Rows != null)
                    if (Grid.Rows.Count > 0)
                        Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
            }

            // Emission-factor headers are renamed only after a table has been bound and its
            // columns exist.
            if (EmissionFactors.DisplayLayout != null)
                if (EmissionFactors.DisplayLayout.Bands != null)
                    if (EmissionFactors.DisplayLayout.Bands.Count > 0)
                        if (EmissionFactors.DisplayLayout.Bands[0].Columns != null)
                            if (EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
                                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
        }

        // ----------------------------------------
        #region Gridsethandler
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Disable insertion of new rows
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // Rows come only from the bound data; the user can neither add nor delete them.
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            // Bands
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            // Column headers are hidden because the captions are carried by the group headers
            // built below.
            e.Layout.Bands[0].ColHeadersVisible = false;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // Create group rows
            e.Layout.Bands[0].Groups.Add("grp1", ""); // Nameless group - has no function except that it has to stand as parent before sub groups
            // Headers stack in levels: top groups carry the letters, the col groups under them
            // carry the translated legends, and the f groups under those carry formula text with
            // the columns underneath. For emissions that reads "C", then the emissions legend,
            // then "C=A*B/10^6", then the em_gg cells.
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            e.Layout.Bands[0].Groups.Add("col1", LegendProcess);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            // Reserves a label height of 100 for the process legend group.
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
            e.Layout.Bands[0].Groups.Add("colA", LegendCharge);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("colB", LegendEmissionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC", LegendEmissionsGg);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            // FormulaGroups are used as parent groups for the columns
            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
            e.Layout.Bands[0].Groups.Add("fC", "C=A*B/10^6");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            // Columns
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            //'process' - The process description
            e.Layout.Bands[0].Columns["process"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            e.Layout.Bands[0].Columns["process"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["process"].CellActivation = Activation.NoEdit;
            //'charge' -  Quantity of new charge
            e.Layout.Bands[0].Columns["charge"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["charge"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // The tag marks the column's role for the shared UltraUtilities routines.
            e.Layout.Bands[0].Columns["charge"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // The charge has a lower bound of 0, and ef_value below gets the same bound.
            e.Layout.Bands[0].Columns["charge"].MinValue = 0;
            // The added button lets the user mark the activity value as not known; a click runs
            // grid_Activity_NK_Click.
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["charge"], new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Activity_NK_Click));
            //'ef_value' -  Emission factor 
            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Linking the drop-down makes every ef_value cell a choice among the loaded factors,
            // which row activation narrows to one process.
            e.Layout.Bands[0].Columns["ef_value"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;

            //'em_gg' -  SF6 Emissions
            UltraGridColumn col_gg = e.Layout.Bands[0].Columns.Add("em_gg");
            col_gg.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            col_gg.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            col_gg.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            col_gg.Formula = "([charge]*[ef_value])/1000000";
            col_gg.Tag = UltraUtilities.ColumnTag.total_gg;
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["em_gg"], new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Emissions_NK_Click));

            // Documentation columns
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            e.Layout.Bands[0].Columns["documentation"].Hidden = true; // Is shown per button, not in an own column
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;          // Is shown as X within Actv-Data
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;          // Is shown as X within Em-SF6

            // Summaries
            e.Layout.Bands[0].Summaries.Add("sum_charge", Infragistics.Win.UltraWinGrid.SummaryType.Sum,
                                        e.Layout.Bands[0].Columns["charge"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            // Only charge and em_gg are summed; "{0}" shows each sum as a plain number.
            e.Layout.Bands[0].Summaries["sum_charge"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_em_gg", Infragistics.Win.UltraWinGrid.SummaryType.Sum,    
                                        e.Layout.Bands[0].Columns["em_gg"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";

            UltraUtilities.ApplyStyle2Grid(grid, null);
        }

        /// <summary>
        /// The cast requires rows bound through DataRowView objects; as string turns a non-string
        /// marker value into null.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Set 'not known'-buttons and colors of error containing values.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells,((DataRowView)e.Row.ListObject).Row, e.Row.Cells["a_nk"].Value as string, e.Row.Cells["e_nk"].Value as string);
        }

        private void grid_Activity_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            // After the not-known marker is toggled, the active cell is deactivated so that it
            // leaves edit mode.
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");
            if (Grid.ActiveCell != null)
                if (Grid.ActiveCell.Activated)
                    Grid.ActiveCell.Activated = false;
        }

        private void grid_Emissions_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            // Same pattern as the activity button, but only the emissions marker column is passed.
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");
            if (Grid.ActiveCell != null)
                if (Grid.ActiveCell.Activated)
                    Grid.ActiveCell.Activated = false;
        }

        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            // Needs an active row; the current not-known markers go along as strings so the
            // changed cell can be judged against them.
            UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["a_nk"].Value.ToString(), Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        private void grid_AfterRowActivate(object sender, EventArgs e)
        {
            // The active row's process text decides which emission factors the drop-down shows for
            // that row.
            string GasProcess = Grid.ActiveRow.Cells["process"].Value.ToString(); // get description of selected process

            UltraUtilities.ApplyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], "process", GasProcess, true);
        }

        #endregion Gridsethandler

        /// <summary>
        /// The keys must match the groups created in grid_InitializeLayout, or the indexer fails.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["col1"].Header.Caption  = LegendProcess;
            gc["colA"].Header.Caption = LegendCharge;
            gc["colB"].Header.Caption = LegendEmissionFactor;
            gc["colC"].Header.Caption = LegendEmissionsGg;
        }

        /// <summary>
        /// Only the two visible columns are renamed; process stays hidden.
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["ef_value"].Header.Caption = LegendDefaultValue;
            cc["remark"].Header.Caption = LegendRemark;
        }

        private string LegendProcess
        {
            get { return getText(460); } //'-- Vorgang --'
        }
        private string LegendCharge
        {
            // Translation 1863, a line break, then translation 1864 in parentheses; with texts X
            // and Y this yields "X", new line, "(Y)".
            get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(1863), getText(1864)); }//'-- Einfüllmengen --'+'(kg SF6/Jahr)'
        }
        private string LegendEmissionFactor
        {
            // Prefixes "SF6 " and wraps translation 1865 as the unit after "kg/".
            get { return String.Format("SF6 {1}{0}(kg/{2})", Environment.NewLine, getText(220), getText(1865)); }//'Emissionsfaktor'+'(kg SF6/kg)'
        }
        private string LegendEmissionsGg
        {
            // Translation 333 followed by "(Gg)" on a second line, matching the Gg unit of the
            // em_gg formula.
            get { return String.Format("{1}{0}(Gg)", Environment.NewLine,getText(333)); }//'Emissionen'
        }
        private string LegendDefaultValue
        {
            get { return getText(452); } //'-- Default-Wert --'
        }
        private string LegendRemark
        {
            get { return getText(144); } //'-- Anmerkung --'
        }

        #region IGasControl Members
        /// <summary>
        /// Event method for sending a new Gas.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        
        /// <summary>
        /// Fires only when there is at least one subscriber, carrying the current SelectedGas.
        /// </summary>
        private void raiseSelectedGasChanged()
        {
            // Event auslösen
            if (this.SelectedGasChanged != null)
            {
                SelectedGasChanged(this, new GasArgs { SelectedGas = this.SelectedGas });
            }
        }

        /// <summary>
        /// Gets the SelectedGas.
        /// </summary>
        public Gas SelectedGas
        {
            // Every read fetches the gas with fixed id 72 from the gas manager again; nothing is
            // cached.
            get { return Managers.MngGas.GetItem((short)72); }
        }
        #endregion

        /// <summary>
        /// Only static texts are set on load; grid and drop-down headers get their texts when their
        /// layouts are built.
        /// </summary>
        private void ucTP2B2_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog receives this control and the shared current worksheet.
            FormTimeseriesDataEntry frmTimeSeriesEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet); //delegate the UC to be evaluated
            frmTimeSeriesEntry.ShowDialog(this);
            // Reloads the factor table and the grid data after the dialog closes, so the control
            // shows what was entered there.
            this.OnUCActivate(); // ensure that the grids are refreshed after timeseries data entry.
        }
    }
}
