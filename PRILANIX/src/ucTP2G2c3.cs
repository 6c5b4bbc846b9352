/*
 * Shows and edits one inventory worksheet in which each row pairs an application type with current
 * and prior-year activity for one gas, and the grid derives emissions from those two values. The
 * gas combo box is filled from Data4UC's gas manager, keeping only gases that have a value in the
 * current GWP type. Choosing a gas stores it in SelectedGas, rewrites the grid group captions and
 * filters the grid on gas_id, so one grid holds every gas but shows one at a time. Rows are loaded
 * when OnUCActivate hands the control to Data4UC.FillData, and each new row is stamped with the
 * selected gas's id. Language, colour scheme and GWP type handlers attached in the constructor
 * keep texts, style and the gas list current until OnUCDeactivate detaches them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;

using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Spirit.TranslationManager;

namespace PRILANIX
{
    public class ucTP2G2c3 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        private Spirit.TranslationManager.ITranslator trans;
        /// <summary>
        /// Supplies translated texts, the current inventory, the selected IPCC category and the gas
        /// manager; almost every method reads it, so it must be set before the control loads or
        /// activates.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Read by the SelectedGas setter: while true, assigning a gas raises SelectedGasChanged
        /// even if it equals the current one.
        /// </summary>
        private bool initialization = false;
        private IEventDistributor EventDistributor { get; set; }
        private Utilities util;
        /// <summary>
        /// Worksheet object used only to look up previous-year activity when an application type is
        /// edited; it is null if the factory returns some other type.
        /// </summary>
        private ws2G2c3 ws = null;

        public ucTP2G2c3(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            // Must run first, because the lines below subscribe to events of cbxGas, which the
            // designer code creates.
            InitializeComponent();
            util = Utilities.Instance;
            this.EventDistributor = eventDistributor;
            this.Initialization = false;

            // These subscriptions use new delegates to named methods, so the matching -= lines in
            // OnUCDeactivate remove them by delegate equality.
            this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
            SharedItems.Instance.GwpType.GwpTypeChanged += new GwpType.GwpTypeChangedEventHandler(GwpType_GwpTypeChanged);
            cbxGas.SelectedIndexChanged += new EventHandler(cbxGas_SelectedIndexChanged);
            // The combo box holds Gas objects and shows their FullName property.
            cbxGas.DisplayMember = "FullName";

            ws = WSManager.CreateWSByName("worksheet_2G2c3") as ws2G2c3;
        }

        /// <summary>
        /// GWP Type was changed in Application Preferences so we refill gases
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void GwpType_GwpTypeChanged(object sender, EventArgs args)
        {
            // The list is rebuilt even when the control is hidden, so it is already correct when
            // shown again.
            FillGases();
            if (!this.Visible)
                return;
            // if there is no gas selected then select first
            if (this.cbxGas.SelectedItem == null)
                this.cbxGas.SelectedIndex = 0;
            else
                cbxGas_SelectedIndexChanged(null, null);
        }

        #region Translation

        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }

        private void OnColorSchemeChanged(Object sender, AppPreferencesChangedEventArgs e)
        {
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
        }
        /// <summary>
        /// Same work as OnLanguageChanged, offered as a public entry point that ignores the
        /// language argument.
        /// </summary>
        public void OnLanguageChange(Language lng)
        {
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }

        #endregion

        #region IWorksheetUC Members

        public bool Initialization
        {
            get
            {
                return this.initialization;
            }
            set
            {
                this.initialization = value;
            }
        }

        public IData4WorksheetUC Data4UC
        {
            get
            {
                return this.data4UC;
            }
            set
            {
                this.data4UC = value;
            }
        }

        public ITranslator Translator
        {
            get
            {
                return this.trans;
            }
            set
            {
                this.trans = value;
            }
        }

        public UltraGrid Grid
        {
            get
            {
                return this.grid2G2c3;
            }
        }

        /// <summary>
        /// No fuel-type combo exists on this worksheet, so the interface member returns null.
        /// </summary>
        public ComboBox FuelTypes
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// No such combo exists here either, so null is returned.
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
                return this.btnRowSave;
            }
        }

        public Button BtnDelRows
        {
            get
            {
                return this.btnDelSelRows;
            }
        }

        public Button BtnUncertainties
        {
            get
            {
                return this.btnUncertainties;
            }
        }

        #endregion

        #region Worksheet navigation

        public string Sector
        {
            get
            {
                return this.lblSector.Text;
            }
        }

        public string Category
        {
            get
            {
                return this.lblCategory.Text;
            }
            set
            {
                // Surrounding whitespace is trimmed before display.
                this.lblCategory.Text = value.Trim();
            }
        }

        public string Sheet
        {
            get
            {
                return this.lblSheet.Text;
            }
        }

        public string SubCategory
        {
            get
            {
                return this.lblSubCategory.Text;
            }
            set
            {
                this.lblSubCategory.Text = value.Trim();
            }
        }

        #endregion

        #region worksheet groups header messages

        private string Legend
        {
            get
            {
                return getText(1697);
            }
        }

        private string Activity
        {
            get
            {
                // Builds a two-line header: the translated title, a line break, then the
                // translated unit text in brackets.
                return string.Format("{1}{0}({2})", Environment.NewLine, getText(476), getText(158));
            }
        }

        private string PrevActivity
        {
            get
            {
                return string.Format("{1}{0}({2})", Environment.NewLine, getText(477), getText(158));
            }
        }

        private string DefaultValue
        {
            get
            {
                return getText(452);
            }
        }

        private string Emissions
        {
            get
            {
                if (SelectedGas != null)
                {
                    // With a gas selected, its formula precedes the title on the first line; for a
                    // formula F the caption reads "F <title>", then "(<unit>)" on the second line.
                    return string.Format("{1} {2}{0}({3})", Environment.NewLine, SelectedGas.Formulae, getText(466), getText(158));
                }
                return string.Format("{1}{0}({2})", Environment.NewLine, getText(466), getText(158));
            }
        }

        private string EmissionsGg
        {
            get
            {
                if (SelectedGas != null)
                {
                    // Same layout as Emissions, but the unit line is the fixed text "(Gg)" instead
                    // of a translated one.
                    return string.Format("{1} {2}{0}(Gg)", Environment.NewLine, SelectedGas.Formulae, getText(466));
                }
                return string.Format("{1}{0}(Gg)", Environment.NewLine, getText(466));
            }
        }

        private string Remark
        {
            get
            {
                return getText(144);
            }
        }

        private string NK
        {
            get
            {
                return getText(202);
            }
        }

        private string MissingValue
        {
            get
            {
                return getText(166);
            }
        }

        private string Confidential
        {
            get
            {
                return getText(238);
            }
        }

        private string NotOccuring
        {
            get
            {
                return getText(239);
            }
        }

        private string IncludedElsewhere
        {
            get
            {
                return getText(237);
            }
        }

        private string NotEstimated
        {
            get
            {
                return getText(214);
            }
        }
        #endregion

        /// <summary>
        /// Runs when the grid binds its data source and builds the whole layout. Headers form three
        /// nested group levels: a top group per column letter, a translated title group, and a
        /// formula group that holds the real column. Column headers are hidden, so these groups are
        /// the only headings. Two unbound formula columns are added and every numeric column gets a
        /// footer sum.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Setting up notations (N/A, NO, etc.)
            e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            // Setting up default values
            e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnBottom;
            // Rows can be deleted, and a new-row template sits at the bottom of the grid.
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // -------- columns' groups header -------- //
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            // stack the headings together and hide the column headers
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Add logical groups. The header captions are left empty, the values are set in change methods
            e.Layout.Bands[0].Groups.Add("grpLegend", "");
            // The top-level captions A to D are the letters that the formula captions below refer
            // to.
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Add column headers to the logical groups
            e.Layout.Bands[0].Groups.Add("grpColLegend", this.Legend);
            e.Layout.Bands[0].Groups["grpColLegend"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpLegend"];
            e.Layout.Bands[0].Groups.Add("grpColA", this.Activity);
            e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("grpColB", this.PrevActivity);
            e.Layout.Bands[0].Groups["grpColB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpColC", this.Emissions);
            e.Layout.Bands[0].Groups["grpColC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("grpColD", this.EmissionsGg);
            e.Layout.Bands[0].Groups["grpColD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("grpColDoc", "");
            e.Layout.Bands[0].Groups["grpColDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // Добавление в группу колонок
            e.Layout.Bands[0].Groups.Add("fLegend", "");
            // Third level: these groups hold the columns; fC and fD show the formulas used by the
            // computed columns.
            e.Layout.Bands[0].Groups["fLegend"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColLegend"];
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColA"];
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColB"];
            e.Layout.Bands[0].Groups.Add("fC", "C = 0.5 * (A + B)");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColC"];
            e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^3");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColD"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColDoc"];

            // Key columns stay in the data source for filtering and saving but are never shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;

            // -------- columns' settings -------- //
            #region columns' settings

            e.Layout.Bands[0].Columns["app_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fLegend"];

            e.Layout.Bands[0].Columns["activity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["activity"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Setting up button that enables us to enter NK in the cell
            Infragistics.Win.EditorWithText txt = new Infragistics.Win.EditorWithText();
            // The editor button on the activity cell opens notation-key entry, stored in the
            // hidden a_nk column.
            Infragistics.Win.UltraWinEditors.EditorButton btnActivity = new Infragistics.Win.UltraWinEditors.EditorButton();
            btnActivity.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
            btnActivity.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.grid_Activity_NK_Click);
            txt.ButtonsRight.Add(btnActivity);
            e.Layout.Bands[0].Columns["activity"].Editor = txt;
            e.Layout.Bands[0].Columns["activity"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            // setting column tag that will be used for nk checking
            e.Layout.Bands[0].Columns["activity"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // activity minimum is 0 because this is also valid value
            e.Layout.Bands[0].Columns["activity"].MinValue = 0;

            e.Layout.Bands[0].Columns["prev_activity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["prev_activity"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // By default prior-year activity is typed in like normal activity data.
            e.Layout.Bands[0].Columns["prev_activity"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // if we are not in the beginning of the inventory the set skip tag to the column and disable it
            if (Data4UC.CurrentInventory.Year > SharedItems.Instance.YearStart)
            {
                // After the first inventory year the prior-year value is filled automatically from
                // the previous year's inventory (see grid_AfterCellUpdate), so the column is
                // tagged to be skipped and greyed out and disabled for editing.
                e.Layout.Bands[0].Columns["prev_activity"].Tag = UltraUtilities.ColumnTag.skip;
                e.Layout.Bands[0].Columns["prev_activity"].CellActivation = Activation.Disabled;
                e.Layout.Bands[0].Columns["prev_activity"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            }

            // adding column emissions
            UltraGridColumn ugcEmissions = e.Layout.Bands[0].Columns.Add("emissions");
            ugcEmissions.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            ugcEmissions.CellAppearance.BackColor = Color.LightGreen;
            ugcEmissions.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Computed column C: the mean of current and prior activity, e.g. activity 120 and
            // prev_activity 80 give 0.5 * (120 + 80) = 100.
            ugcEmissions.Formula = "0.5 * ([activity] + [prev_activity])";
            // setting column tag in order to reflect column type for calculations
            ugcEmissions.Tag = UltraUtilities.ColumnTag.total;

            // adding column emissions in Gg
            UltraGridColumn ugcEmissionsGg = e.Layout.Bands[0].Columns.Add("emissions_gg");
            ugcEmissionsGg.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            ugcEmissionsGg.CellAppearance.BackColor = Color.LightGreen;
            ugcEmissionsGg.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Column D rescales C by 1000; continuing the example, 100 becomes 0.1 in the Gg
            // column.
            ugcEmissionsGg.Formula = "[emissions] / 1000";
            // setting column tag in order to reflect column type for calculations
            ugcEmissionsGg.Tag = UltraUtilities.ColumnTag.total_gg;

            // Action buttons are placed in the fDoc group; the a_nk and documentation columns are
            // hidden after that call.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            #endregion

            //-------- footer's summaries --------//
            #region footers' summaries

            e.Layout.Bands[0].Summaries.Add("sum_activity", SummaryType.Sum, e.Layout.Bands[0].Columns["activity"], SummaryPosition.UseSummaryPositionColumn);
            // The "{0}" format shows only the summed number, without a label.
            e.Layout.Bands[0].Summaries["sum_activity"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_prev_activity", SummaryType.Sum, e.Layout.Bands[0].Columns["prev_activity"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_prev_activity"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissions_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions_gg"].DisplayFormat = "{0}";

            #endregion

            // Footer caption text is looked up by the grid control itself rather than a numeric
            // text id.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            // apply styles
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);
            // These label heights are set after the style is applied; the title group gets 100 and
            // the formula group 40.
            e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 40);
        }

        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Each grid row is bound to a DataRowView, so the underlying DataRow can be read for
            // notation and error state.
            DataRowView rView = (DataRowView)e.Row.ListObject;
            // Re-applies notation keys from a_nk and any error marking; this also runs again
            // whenever changeDynamicTexts refreshes rows.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, rView.Row, e.Row.Cells["a_nk"].Value as string, String.Empty);
        }

        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            // Hands the cell being left and its row's notation key to the shared check before
            // focus moves on.
            UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["a_nk"].Value as string, String.Empty);
        }

        private void grid_Activity_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            // Lets the user set a notation key for activity into a_nk, then deactivates the active
            // cell if it is still active.
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", String.Empty);
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
                Grid.ActiveCell.Activated = false;
        }

        private void grid_Emissions_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
        }

        private void grid_AfterRowInsert(object sender, RowEventArgs e)
        {
            // Ties a new row to the gas currently shown, so it passes the gas_id filter; with no
            // gas selected gas_id is left as it is.
            if (SelectedGas != null)
                e.Row.Cells["gas_id"].Value = SelectedGas.Id;
        }

        private void grid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            // Only after the first inventory year, and only for edits of app_type: prior-year
            // activity is fetched for the previous year's inventory, the selected IPCC category,
            // the selected gas and the new application type text.
            if (e.Cell.Column.Key == "app_type" && Data4UC.CurrentInventory.Year > SharedItems.Instance.YearStart)
                e.Cell.Row.Cells["prev_activity"].Value = ws.getActivity(Inventory.GetInventoryIdOfPreviousYear(Data4UC.CurrentInventory.Year), Data4UC.SelectedIPCCCategory.IpccCode, SelectedGas.Id, Utilities.FormatStringToQueryValue(e.Cell.Value, "''"));
        }

        /// <summary>
        /// dont allow to change application type to such one that already exists for belonging gas
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid2G2c3_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // When the edit is being cancelled the old value stays, so there is nothing to check.
            if (e.CancellingEditOperation)
                return;
            if (Grid.ActiveCell.Column.Key == "app_type")
            {
                // Only application type is checked; the shared helper uses ApplicationTypeExists
                // to decide whether the new value is rejected.
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, ApplicationTypeExists);
            }
        }

        // Method that tests whether the row with specific value exists
        private bool ApplicationTypeExists(UltraGridCell cell)
        {
            // test for duplicities
            foreach (UltraGridRow r in cell.Band.GetRowEnumerator(GridRowType.DataRow))
            {
                // A duplicate is another row (different index) with the same text ignoring case
                // and the same gas id; e.g. "Foam" and "foam" clash for one gas, but not across
                // two gases.
                if (r.Index != cell.Row.Index && r.Cells[cell.Column.Key].Text.ToLower() == cell.Text.ToLower()
                    && SelectedGas.Id == (int) r.Cells["gas_id"].Value)
                return true;
            }
            return false;
        }

        private void ucTP2G2b_Load(object sender, EventArgs e)
        {
            // Static texts first, then the gas list; neither selects a gas, which happens in
            // OnUCActivate.
            changeStaticTexts();
            FillGases();
        }

        /// <summary>
        /// Fill combobox with gases according to the selected gwpType
        /// </summary>
        private void FillGases()
        {
            cbxGas.Items.Clear();
            // The callback is given to MngGas.LoopAndExecute together with the key "GroupId" and
            // two short values; each gas it receives is added only if the current GWP type has a
            // value for its id.
            Data4UC.MngGas.LoopAndExecute("GroupId", new Action<Gas>(
                    // add gases to combobox
                    gas =>
                    {
                        // add only gases which has GWP value in selected type of GWP
                        if (SharedItems.Instance.GwpType.HasGwpValue(gas.Id))
                            this.cbxGas.Items.Add(gas);
                    }
                ),
                    new object[] { Convert.ToInt16(7) },
                        new object[] { Convert.ToInt16(5) }
            );
        }

        /// <summary>
        /// Called each time the worksheet is shown. Order matters: data is loaded first, then the
        /// gas selection is reapplied so the gas filter and header texts act on the freshly loaded
        /// rows.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            // The hint about entering prior-year data by hand shows only in the first inventory
            // year, the same case in which prev_activity stays editable.
            lblLegendPriorData.Visible = this.Data4UC.CurrentInventory.Year == SharedItems.Instance.YearStart;
            Initialization = false;

            this.Data4UC.FillData(this);

            // If there is no gas for the first time selected then select first one
            if (cbxGas.SelectedItem == null)
                cbxGas.SelectedIndex = 0;
            // Otherwise try to select the gas that was selected before (see SelectedGas property)
            else
                cbxGas_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Detaches the three handlers attached in the constructor; the control then no longer
        /// follows language, colour or GWP type changes.
        /// </summary>
        public void OnUCDeactivate()
        {
            this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
            SharedItems.Instance.GwpType.GwpTypeChanged -= new GwpType.GwpTypeChangedEventHandler(GwpType_GwpTypeChanged);
        }

        /// <summary>
        /// Gas was changed so we have to reflect this and apply filter for grid data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbxGas_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Assigning through the property raises SelectedGasChanged when the gas differs;
            // headers then show the new gas formula and the grid shows only that gas's rows.
            this.SelectedGas = cbxGas.SelectedItem as Gas;
            changeDynamicTexts();
            applyFilter(Grid.DisplayLayout.Bands[0], SelectedGas.Id);
        }

        public void SetControls(bool enabled)
        {
            // Only the save button is switched; the other buttons are left as they are.
            btnRowSave.Enabled = enabled;
        }

        private string getText(int id)
        {
            // Both overloads pass straight to Data4UC, so they fail if Data4UC has not been set.
            return Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = getText(gbxWorksheet);
            // Legend labels get a trailing colon and space after the translated text.
            this.lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));
            this.gbxData.Text = getText(gbxData);
            this.btnUncertainties.Text = getText(btnUncertainties);
            this.btnRowSave.Text = getText(btnRowSave);
            this.btnDelSelRows.Text = getText(btnDelSelRows);
            this.lblGas.Text = getText(lblGas);
            this.btnTSEntry.Text = getText(1242);
            this.lblLegendPriorData.Text = getText(1740);
        }

        /// <summary>
        /// Safe to call before the grid layout exists, e.g. on a language change before the grid is
        /// bound: each step checks that the band and its groups are present first.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0
                    && this.Grid.DisplayLayout.Bands[0].Groups != null && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }
                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                    // Makes grid_InitializeRow run for every row again so notation texts are
                    // re-applied in the new language.
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0)
                {
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }
        }

        /// <summary>
        /// Only the translated title groups are updated; letter and formula captions do not depend
        /// on language or gas.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grpColLegend"].Header.Caption = this.Legend;
            gc["grpColA"].Header.Caption = this.Activity;
            gc["grpColB"].Header.Caption = this.PrevActivity;
            gc["grpColC"].Header.Caption = this.Emissions;
            gc["grpColD"].Header.Caption = this.EmissionsGg;
        }

        /// <summary>
        /// Apply filter for displaying rows for selected gas
        /// </summary>
        /// <param name="ugb"></param>
        /// <param name="gasId"></param>
        private void applyFilter(UltraGridBand ugb, short gasId)
        {
            // filter rows for selected gas
            if (ugb.Columns.Exists("gas_id"))
            {
                Infragistics.Win.UltraWinGrid.FilterCondition fc = null;
                // Old conditions are cleared first so exactly one Equals condition stays on
                // gas_id; otherwise each gas change would add a further condition.
                ugb.ColumnFilters["gas_id"].ClearFilterConditions();
                fc = new Infragistics.Win.UltraWinGrid.FilterCondition(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.Equals, gasId);
                ugb.ColumnFilters["gas_id"].FilterConditions.Add(fc);
            }
        }

        #region Selected Gas
        /// <summary>
        /// Fire an event when the selected object is changed
        /// </summary>
        /// <param name="gas"></param>
        private void RaiseSelectedGasChanged(Gas gas)
        {
            // No event is raised when nothing is subscribed.
            if (SelectedGasChanged != null)
            {
                GasArgs ga = new GasArgs();
                ga.SelectedGas = gas;
                SelectedGasChanged(this, ga);
            }
        }

        /// <summary>
        /// The event notifies classes/objects that the selected object is changed
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        /// <summary>
        /// Backing field for SelectedGas; null until a gas is first selected.
        /// </summary>
        Gas selectedGas;

        /// <summary>
        /// Gets or sets the selected Gas. If value is changed then fire an event SelectedGasChanged
        /// </summary>
        public Gas SelectedGas
        {
            get { return selectedGas; }
            private set
            {
                // Reference comparison: setting the same Gas object does nothing unless
                // Initialization is true.
                if (selectedGas != value || Initialization)
                {
                    selectedGas = value;
                    RaiseSelectedGasChanged(selectedGas);
                }
            }
        }
        #endregion

        /// <summary>
        /// Show the time series data entry form
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog is modal; once it closes, OnUCActivate reloads the grid and restores the
            // gas filter so edits made in the dialog are shown.
            FormTimeseriesDataEntry ft = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            ft.ShowDialog(this);
            // Reload data
            this.OnUCActivate();
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only designer-managed components are disposed here; child controls are disposed by
            // the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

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
            this.btnTSEntry = new System.Windows.Forms.Button();
            this.btnDelSelRows = new System.Windows.Forms.Button();
            this.cbxGas = new System.Windows.Forms.ComboBox();
            this.lblGas = new System.Windows.Forms.Label();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.grid2G2c3 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.lblLegendPriorData = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid2G2c3)).BeginInit();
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
            this.gbxWorksheet.Size = new System.Drawing.Size(767, 438);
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
            this.gbxData.Controls.Add(this.lblLegendPriorData);
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.btnDelSelRows);
            this.gbxData.Controls.Add(this.cbxGas);
            this.gbxData.Controls.Add(this.lblGas);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.grid2G2c3);
            this.gbxData.Controls.Add(this.btnRowSave);
            this.gbxData.Location = new System.Drawing.Point(6, 81);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new System.Drawing.Size(755, 351);
            this.gbxData.TabIndex = 8;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            // 
            // btnTSEntry
            // 
            this.btnTSEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTSEntry.Location = new System.Drawing.Point(473, 322);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 61;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // btnDelSelRows
            // 
            this.btnDelSelRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelSelRows.Enabled = false;
            this.btnDelSelRows.Location = new System.Drawing.Point(623, 322);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new System.Drawing.Size(126, 23);
            this.btnDelSelRows.TabIndex = 26;
            this.btnDelSelRows.Text = "Delete selected rows...";
            this.btnDelSelRows.UseVisualStyleBackColor = true;
            // 
            // cbxGas
            // 
            this.cbxGas.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxGas.FormattingEnabled = true;
            this.cbxGas.Location = new System.Drawing.Point(42, 37);
            this.cbxGas.Name = "cbxGas";
            this.cbxGas.Size = new System.Drawing.Size(170, 21);
            this.cbxGas.TabIndex = 25;
            // 
            // lblGas
            // 
            this.lblGas.AutoSize = true;
            this.lblGas.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblGas.Location = new System.Drawing.Point(7, 41);
            this.lblGas.Name = "lblGas";
            this.lblGas.Size = new System.Drawing.Size(29, 13);
            this.lblGas.TabIndex = 24;
            this.lblGas.Text = "Gas";
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(338, 322);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
            this.btnUncertainties.TabIndex = 19;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // grid2G2c3
            // 
            this.grid2G2c3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid2G2c3.DisplayLayout.Appearance = appearance1;
            this.grid2G2c3.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid2G2c3.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid2G2c3.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid2G2c3.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid2G2c3.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid2G2c3.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid2G2c3.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid2G2c3.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid2G2c3.Location = new System.Drawing.Point(6, 62);
            this.grid2G2c3.Name = "grid2G2c3";
            this.grid2G2c3.Size = new System.Drawing.Size(743, 258);
            this.grid2G2c3.TabIndex = 9;
            this.grid2G2c3.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid_AfterCellUpdate);
            this.grid2G2c3.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid2G2c3.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid2G2c3.AfterRowInsert += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grid_AfterRowInsert);
            this.grid2G2c3.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grid_BeforeCellDeactivate);
            this.grid2G2c3.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.grid2G2c3_BeforeExitEditMode);
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(158, 321);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(25, 23);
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
            this.lblSubCategory.Size = new System.Drawing.Size(283, 13);
            this.lblSubCategory.TabIndex = 5;
            this.lblSubCategory.Text = "2.G.2 -  Emissions from Other Prompt Emissive Applications";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCategory.Location = new System.Drawing.Point(103, 32);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(375, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Other Product Manufacture and Use - SF6 and PFCs from Other Product Uses";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(34, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "1 of 1";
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
            // lblLegendPriorData
            // 
            this.lblLegendPriorData.AutoSize = true;
            this.lblLegendPriorData.ForeColor = System.Drawing.Color.Red;
            this.lblLegendPriorData.Location = new System.Drawing.Point(7, 16);
            this.lblLegendPriorData.Name = "lblLegendPriorData";
            this.lblLegendPriorData.Size = new System.Drawing.Size(519, 13);
            this.lblLegendPriorData.TabIndex = 62;
            this.lblLegendPriorData.Text = "Since this is the first year of inventory series it is possbile to enter Sales into application in Prior Year manually.";
            this.lblLegendPriorData.Visible = false;
            // 
            // ucTP2G2c3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP2G2c3";
            this.Size = new System.Drawing.Size(767, 438);
            this.Load += new System.EventHandler(this.ucTP2G2b_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            this.gbxData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid2G2c3)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox gbxWorksheet;
        private System.Windows.Forms.Label lblLegendSector;
        private System.Windows.Forms.Label lblSector;
        private System.Windows.Forms.Label lblLegendSubcategory;
        private System.Windows.Forms.GroupBox gbxData;
        private System.Windows.Forms.Button btnUncertainties;
        /// <summary>
        /// Main data grid; its layout, formulas and event handling are all set up by the grid_
        /// handlers above.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid grid2G2c3;
        private System.Windows.Forms.Button btnRowSave;
        private System.Windows.Forms.Label lblSubCategory;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label lblSheet;
        private System.Windows.Forms.Label lblLegendSheet;
        private System.Windows.Forms.Label lblLegendCategory;
        private System.Windows.Forms.ComboBox cbxGas;
        private System.Windows.Forms.Label lblGas;
        private System.Windows.Forms.Button btnDelSelRows;
        private System.Windows.Forms.Button btnTSEntry;
        private System.Windows.Forms.Label lblLegendPriorData;
    }
}
