/*
 * Shows a single-band grid of clinker rows, where a grid formula computes each row's CO2 emissions
 * from the produced amount, an emission factor and a kiln dust correction factor. The correction
 * factor is edited through a dialog. Data4UC supplies every text, the gas lookup and the data
 * fill, so it must be set before the Load event. Load calls changeStaticTexts, which reads texts
 * through it. Language and color-scheme events from EventDistributor re-read the texts and restyle
 * the grid until OnUCDeactivate unsubscribes. The hidden a_nk and e_nk columns carry NK flags, set
 * by grid buttons and handed to UltraUtilities when rows are initialized and cells are left.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.ComponentModel;

using Spirit.TranslationManager;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Shared;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

#endregion

namespace PRILANIX
{
    public partial class ucTP2A1_T2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Variables

        private ITranslator trans;
        /// <summary>
        /// Provides all texts, the gas manager and the data fill; a null value here makes any text
        /// lookup throw a NullReferenceException.
        /// </summary>
        private IData4WorksheetUC data4UC;

        /// <summary>
        /// True only while OnUCActivate raises SelectedGasChanged; it is exposed through the
        /// Initialization property.
        /// </summary>
        private bool initialization;

        #endregion


        #region Eventdistributor

        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// The two subscriptions made here stay in force until OnUCDeactivate removes them.
        /// </summary>
        public ucTP2A1_T2(IEventDistributor eventDistributor)
        {
            InitializeComponent();

            Initialization = false; // to make sure that there will be only one initialization at the first activation (duplicity of the initialization is not disastrous but it can be lead to small loss of performance)

            EventDistributor = eventDistributor;
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Refreshes the labels and buttons first, then the grid group captions and the row
        /// display; both steps read texts through Data4UC.
        /// </summary>
        void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// EmissionFactors returns null in this control, so only the main grid is restyled.
        /// </summary>
        void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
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


        #region Properties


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

        /// <summary>
        /// Returns null, so callers reaching this control through its interfaces get no drop-down.
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            get { return null; }
        }

        public UltraGrid Grid
        {
            get { return grid; }
        }



        /// <summary>
        /// FuelTypes and GasWTS both return null.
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
        /// The designer hides this button and leaves it disabled; SetControls changes only its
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
            // The value is trimmed, so " Mineral Industry " is shown as "Mineral Industry"; a null
            // value throws.
            set { lblCategory.Text = value.Trim(); }
        }

        public string Sheet
        {
            get { return lblSheet.Text; }
        }

        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            set { lblSubCategory.Text = value.Trim(); }
        }

        #endregion



        #region TranslateGrid Helpers

        // texts
        private string TypeOfClinker
        {
            // Every read asks Data4UC again, so after a language change these properties return
            // the new texts.
            get { return getText(1752); } // Type of Clinker
        }

        private string Produced
        {
            // The "\n\r" between the name and the unit works with WrapHeaderText to put the unit
            // on its own header line.
            get { return String.Format("{0}\n\r({1})", this.getText(1753), this.getText(261)); } // Produced\n\r(t)
        }

        private string EmissionFactor
        {
            get { return String.Format("{0}\n\r({1}/{2})", this.getText(220), this.getText(160), this.getText(189)); } // Emission Factor\n\r(Gg/Unit)
        }

        private string CorrectionFactor
        {
            get { return String.Format("{0}\n\r({1})", this.getText(1754), this.getText(1755)); } // Cement (Clinker) Kiln Dust Correction Factor\n\r(t)
        }

        private string CO2EmissionsGg
        {
            get { return String.Format("{0}\n\r({1})", this.getText(163), this.getText(165)); } // CO2 Emissions\n\r(Gg)
        }

        private string Remark
        {
            get { return getText(144); } // Remark
        }
        #endregion


        #region GridEvents

        /// <summary>
        /// Builds a three-row header from groups instead of column headers, places each bound
        /// column under a group, and adds the calculated column, NK buttons, documentation buttons
        /// and sums.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnBottom;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            // headers
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True; // wrap text in headers (i.e. multiline header)
            // With GroupLayout active and column headers hidden, the groups carry all header text:
            // a letter row (A to D), a caption row, and a row holding the formula.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout; // cell layout
            e.Layout.Bands[0].ColHeadersVisible = false; // hide grid headers


            // column groups - main grid header
            e.Layout.Bands[0].Groups.Add("grp1", ""); e.Layout.Bands[0].Groups.Add("grpA", "A"); e.Layout.Bands[0].Groups.Add("grpB", "B"); e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D"); e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Each caption group colX is nested under a letter group, and each fX group under its
            // colX. setGridHeaderTexts looks these keys up again, so they must stay in step with
            // it.
            e.Layout.Bands[0].Groups.Add("col1", TypeOfClinker);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grp1"];
            // Gives the caption row's label a height of 100 so that the two-line captions have
            // room.
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);

            e.Layout.Bands[0].Groups.Add("colA", Produced);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("colB", EmissionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("colC", CorrectionFactor);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("colD", CO2EmissionsGg);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpD"];

            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpDoc"];

            // column groups 2nd level
            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["col1"];

            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colA"];

            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colB"];

            e.Layout.Bands[0].Groups.Add("fC", "");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colC"];

            // This caption states the formula that the em_gg column below applies.
            e.Layout.Bands[0].Groups.Add("fD", "D = A*B*C/10^3");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colD"];

            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colDoc"];

            // columns

            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // These column keys must exist in the bound data; every later step looks its column up
            // by key.
            e.Layout.Bands[0].Columns["clinker_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];

            e.Layout.Bands[0].Columns["produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["produced"].CellAppearance.TextHAlign = HAlign.Right;            
            // UltraUtilities helpers read these tags: produced is tagged as activity data,
            // ef_value and cf_ckd both as ef_value, and em_gg as the total.
            e.Layout.Bands[0].Columns["produced"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // A minimum of 0 makes the grid refuse negative amounts.
            e.Layout.Bands[0].Columns["produced"].MinValue = 0;

            // Adds an NK button to the produced cells that runs grid_Activity_NK_Click.
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["produced"], grid_Activity_NK_Click);

            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;

            e.Layout.Bands[0].Columns["cf_ckd"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["cf_ckd"].CellAppearance.TextHAlign = HAlign.Right;                        
            // An always-visible edit button; grid_ClickCellButton handles it by opening the
            // correction factor dialog.
            e.Layout.Bands[0].Columns["cf_ckd"].Style = ColumnStyle.EditButton;
            e.Layout.Bands[0].Columns["cf_ckd"].CellButtonAppearance.Image = Properties.Resources.edit;
            e.Layout.Bands[0].Columns["cf_ckd"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            e.Layout.Bands[0].Columns["cf_ckd"].Tag = UltraUtilities.ColumnTag.ef_value;

            // calculated values
            var colD = e.Layout.Bands[0].Columns.Add("em_gg");
            colD.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            colD.CellAppearance.BackColor = Color.LightGreen;
            colD.CellAppearance.TextHAlign = HAlign.Right;
            // For example, produced 1000, ef_value 0.52 and cf_ckd 1.02 give 1000 * 0.52 * 1.02 /
            // 1000 = 0.5304; changing any of the three recalculates the cell.
            colD.Formula = "[produced] * [ef_value] * [cf_ckd] / 1000";
            // em_gg is an unbound column that this handler adds; it is not part of the data
            // source.
            colD.Tag = UltraUtilities.ColumnTag.total_gg;

            UltraUtilities.AddNKButtonControl2Column(colD, grid_Emissions_NK_Click);

            // documentation
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            // The action buttons are placed in the fDoc group, while the raw documentation column
            // stays hidden.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // hidden columns for NK
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            // a_nk and e_nk are read in grid_InitializeRow and grid2A2_BeforeCellDeactivate;
            // cf_ckd_obj holds the CFckdData object that the dialog edits.
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["cf_ckd_obj"].Hidden = true;


            // sums

            // Produced
            e.Layout.Bands[0].Summaries.Add("sum_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["produced"], SummaryPosition.UseSummaryPositionColumn);
            // The "{0}" format shows only the summed number in the summary row.
            e.Layout.Bands[0].Summaries["sum_produced"].DisplayFormat = "{0}";

            // CO2 emissions (Gg)
            e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";

            // inicializace barvy pro vsechny radky gridu
            UltraUtilities.ApplyStyle2Grid(Grid, null);
        }

        /// <summary>
        /// Runs for each row the grid initializes; it hands UltraUtilities the row's cells, the
        /// underlying DataRow and both NK flags as strings, where a DBNull flag becomes "".
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // This cast requires the grid to be bound to a DataView-based source.
            DataRowView rv = (DataRowView)e.Row.ListObject;
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, rv.Row, e.Row.Cells["a_nk"].Value.ToString(), e.Row.Cells["e_nk"].Value.ToString());
        }

        private void grid_ClickCellButton(object sender, CellEventArgs e)
        {
            // Only cf_ckd buttons on cells that are not disabled open the dialog.
            if (e.Cell.Column.Key != "cf_ckd" || e.Cell.Activation == Activation.Disabled) { return; }

            // With "as", a DBNull or foreign value yields null, so rows without a CFckdData object
            // do nothing.
            var cfObj = e.Cell.Row.Cells["cf_ckd_obj"].Value as CFckdData;

            if (cfObj != null)
            {
                FormCFckd f = new FormCFckd(cfObj);
                DialogResult res = f.ShowDialog(this);
                // On OK the row gets the edited object plus its database value, and the em_gg
                // formula recalculates from that value; Cancel leaves the row unchanged.
                if (res == DialogResult.OK)
                {
                    e.Cell.Row.Cells["cf_ckd_obj"].Value = f.Data;
                    e.Cell.Value = f.Data.CFckdDbValue;
                    // Clears any selection of text inside the edited cell.
                    e.Cell.SelLength = 0;
                }
            }
        }

        /// <summary>
        /// Seeds the add-row template so that new rows start with a CFckdData object for the dialog
        /// and a cf_ckd value for the formula, taken from the same object.
        /// </summary>
        private void grid_InitializeTemplateAddRow(object sender, InitializeTemplateAddRowEventArgs e)
        {
            // default value for new CFckdData object 
            CFckdData cfObj = new CFckdData();
            e.TemplateAddRow.Cells["cf_ckd_obj"].Value = cfObj;
            e.TemplateAddRow.Cells["cf_ckd"].Value = cfObj.CFckdDbValue;
        }
        #endregion






        #region UC Events

        /// <summary>
        /// The gas notification is raised inside the initialization flag, and only after the flag
        /// is reset does Data4UC reload the grid; btnTSEntry_Click also calls this to reread the
        /// data.
        /// </summary>
        public void OnUCActivate() // only when tab is changed
        {
            initialization = true;
            raiseSelectedGasChanged(new GasArgs { SelectedGas = SelectedGas });
            initialization = false;
            
            Data4UC.FillData(this);
        }

        /// <summary>
        /// After this call, language and color-scheme changes no longer update this control.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;            
        }

        public void SetControls(bool enabled)
        {
            BtnRowSave.Enabled = enabled;
        }
        #endregion

        #region Translation

        // wrappers
        private String getText(int id)
        {
            // All texts in this control come through Data4UC, by id or by control.
            return Data4UC.getText(id);
        }

        private String getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// The legend labels get ": " appended and the delete button "..."; the time series button
        /// uses a fixed text id because it is looked up by number, not by control.
        /// </summary>
        private void changeStaticTexts()
        {
            // common texts on the form            
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));
            gbxData.Text = getText(gbxData);

            

            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = String.Format("{0}...", getText(btnDelSelRows));
            btnRowSave.Text = getText(btnRowSave);
            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// If the layout has no groups yet, captions are skipped, since grid_InitializeLayout
        /// builds them from the current texts anyway. RefreshDisplay redraws the existing rows.
        /// </summary>
        private void changeDynamicTexts()
        {
            // dynamic texts
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    Grid.Rows.Refresh(RefreshRow.RefreshDisplay);
                }
            }
        }

        /// <summary>
        /// Only the caption groups are retitled; the letter groups and the formula row keep their
        /// fixed text.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // texts for headers
            gc["col1"].Header.Caption = TypeOfClinker;
            gc["colA"].Header.Caption = Produced;
            gc["colB"].Header.Caption = EmissionFactor;
            gc["colC"].Header.Caption = CorrectionFactor;
            gc["colD"].Header.Caption = CO2EmissionsGg;
        }

        #endregion

        #region IGasControl Members

        #region Event
        public event EventHandler<GasArgs> SelectedGasChanged;
        private void raiseSelectedGasChanged(GasArgs e)
        {
            // The null check covers the case where no handler is subscribed.
            if (SelectedGasChanged != null) { SelectedGasChanged(this, e); }
        }
        #endregion

        public Gas SelectedGas
        {
            // Looks the gas up in Data4UC.MngGas by the short key 1 on every read.
            get { return Data4UC.MngGas.GetItem((short)1); }
        }

        #endregion

        #region NK buttons
        /// <summary>
        /// Sets the NK state of the active row's activity and emission flags through
        /// UltraUtilities, then deactivates the active cell.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");

            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
            {
                Grid.ActiveCell.Activated = false;
            }
        }

        /// <summary>
        /// Same as the activity handler, but only the e_nk flag is passed.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");

            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
            {
                Grid.ActiveCell.Activated = false;
            }
        }
        #endregion

        private void grid2A2_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            // Passes the active cell and both current NK flags of its row to UltraUtilities before
            // the cell loses focus.
            UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["a_nk"].Value.ToString(), Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        private void grid2A2_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // cancel check of validity of the new value
            if (e.CancellingEditOperation) { return; }

            // Only clinker_type is checked for duplicates; the event args are passed along with
            // the cell.
            if (Grid.ActiveCell.Column.Key == "clinker_type")
            {
                // check if typeOfClinker column is duplicit
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, null, null);
                // AllRowError handled directly in UltraUtilities
            }
        }

        /// <summary>
        /// The static texts are set once on load; grid captions come from grid_InitializeLayout.
        /// </summary>
        private void ucTP2A2_Load(object sender, EventArgs e)
        {
            this.changeStaticTexts();
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The modal dialog receives this control and the shared worksheet; after it closes,
            // OnUCActivate re-raises the gas event and refills the grid.
            FormTimeseriesDataEntry f = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
			f.ShowDialog(this);
			// reread data from db
            OnUCActivate();
        }
    }
}
