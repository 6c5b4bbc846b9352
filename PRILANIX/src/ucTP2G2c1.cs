/*
 * Shows one worksheet grid of activity rows, one per application type, and limits it to the rows
 * of the gas picked in a combo box that lists HFC and PFC gases. OnUCActivate loads the data
 * through Data4UC and then selects a gas. The combo handler sets SelectedGas, which retitles the
 * emission headers and raises SelectedGasChanged, and then filters the grid on gas_id.
 * grid_InitializeLayout builds grouped headers, adds the computed tonne and gigagram emission
 * columns, and adds footer sums. Data4UC must be assigned before Load, because the gas list and
 * every translated text are read through it.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;

using Spirit.TranslationManager;
using MimeVex.Common.Events;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet control for the fluorinated-gas sheet: one grid row per application type and gas,
    /// filtered to the gas chosen in the combo box.
    /// </summary>
    public class ucTP2G2c1 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        # region Private Fields

        private ITranslator trans;

        /// <summary>
        /// Supplies the gas list, the grid data and all translated texts. It is cast to IData4UC
        /// for text lookups.
        /// </summary>
        private IData4WorksheetUC data4UC;
        private bool initialization;
        private Utilities util = Utilities.Instance;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gbxWorksheet;
        private System.Windows.Forms.Label lblLegendSector;
        private System.Windows.Forms.Label lblSector;
        private System.Windows.Forms.Label lblLegendSubcategory;
        private System.Windows.Forms.GroupBox gbxData;
        private System.Windows.Forms.Button btnUncertainties;
        private Infragistics.Win.UltraWinGrid.UltraGrid grid2G2c1;
        private System.Windows.Forms.Button btnRowSave;
        private System.Windows.Forms.Label lblSubCategory;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label lblSheet;
        private System.Windows.Forms.Label lblLegendSheet;
        private System.Windows.Forms.Label lblLegendCategory;
        /// <summary>
        /// Holds Gas objects rather than strings, shown by their FullName, so the selected item can
        /// be cast back to Gas.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxGas;
        private System.Windows.Forms.Label lblGas;
        private System.Windows.Forms.Button btnDelSelRows;
        private System.Windows.Forms.Button btnTSEntry;

        #endregion
        #region Properties

        /// <summary>
        /// Kept so that OnUCDeactivate can remove the handlers added in the constructor.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Subscribes to color scheme, language and GWP type changes. The event distributor must
        /// not be null, because subscribing to it is the first thing done with it.
        /// </summary>
        public ucTP2G2c1(IEventDistributor eventDistributor)
        {
            InitializeComponent();

            EventDistributor = eventDistributor; 

            Initialization = false;
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
            // These subscriptions are removed in OnUCDeactivate.
            SharedItems.Instance.GwpType.GwpTypeChanged += new GwpType.GwpTypeChangedEventHandler(GwpType_GwpTypeChanged);
            // The handler is also called directly with null arguments, which it ignores. It reads
            // only the combo's current item.
            cbxGas.SelectedIndexChanged += new EventHandler(cbxGas_SelectedIndexChanged);
            cbxGas.DisplayMember = "FullName";
        }

        void GwpType_GwpTypeChanged(object sender, EventArgs args)
        {
            // Only gases with a GWP value under the current GWP type are listed, so the list is
            // rebuilt whenever the type changes.
            FillGases();

            // While hidden, only the gas list is rebuilt. Selecting a gas and filtering are left
            // to OnUCActivate.
            if (!Visible)
                return;

            // When no gas is selected, setting the index raises SelectedIndexChanged, which sets
            // the gas and applies the filter. Index 0 needs a non-empty gas list.
            if (cbxGas.SelectedItem == null)
            {
                cbxGas.SelectedIndex = 0;
            }
            else
                cbxGas_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Static labels and grid captions are both looked up again through Data4UC, so switching
        /// language needs no reload of the data.
        /// </summary>
        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Restyles an existing grid with the new preferences. The first styling happens at the end
        /// of grid_InitializeLayout.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
        }

        /// <summary>
        /// While true, the SelectedGas setter raises SelectedGasChanged even when the same gas is
        /// assigned again.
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

        /// <summary>
        /// Exposes the designer grid, so shared code such as UltraUtilities and the data loader can
        /// work on it.
        /// </summary>
        public UltraGrid Grid
        {
            get { return grid2G2c1; }
        }

        /// <summary>
        /// This worksheet has no such combo box, so callers always get null.
        /// </summary>
        public ComboBox FuelTypes
        {
            get { return null; }
        }

        /// <summary>
        /// Also always null on this worksheet, like FuelTypes.
        /// </summary>
        public ComboBox GasWTS
        {
            get { return null; }
        }

        /// <summary>
        /// The designer creates this button hidden and disabled. SetControls changes only its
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

        /// <summary>
        /// Read-only. The text comes from the designer and is not translated by changeStaticTexts.
        /// </summary>
        public string Sector
        {
            get { return lblSector.Text; }
        }

        public string Category
        {
            get { return lblCategory.Text; }
            // The text is trimmed before display. A null value throws.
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



        /// <summary>
        /// Builds the column groups, hides key columns, adds the computed emission columns, and
        /// adds footer sums. It runs when the grid gets its data source.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Row and cell error info lets the notation-key helpers mark cells. New rows are typed
            // into a template row at the bottom, which then fires AfterRowInsert.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnBottom;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // Column headers are hidden, so every caption the user sees comes from the groups
            // built below.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Headers have three levels: a letter group (A, B, C), a translated caption group, and
            // a formula group that holds the column.
            e.Layout.Bands[0].Groups.Add("grpLegend", "");
            // The letters A, B and C are fixed and are not translated. They match the letters used
            // in the formula captions.
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // The caption groups take their text from the Legend, Activity, Emissions and
            // EmissionsGg properties. setGridHeaderTexts retitles the same four keys, so renaming
            // a key here means renaming it there too.
            e.Layout.Bands[0].Groups.Add("grpColLegend", Legend);
            e.Layout.Bands[0].Groups["grpColLegend"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpLegend"];

            e.Layout.Bands[0].Groups.Add("grpColA", Activity);
            e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("grpColB", Emissions);
            e.Layout.Bands[0].Groups["grpColB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpColC", EmissionsGg);
            e.Layout.Bands[0].Groups["grpColC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("grpColDoc", "");
            e.Layout.Bands[0].Groups["grpColDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("fLegend", "");
            e.Layout.Bands[0].Groups["fLegend"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColLegend"];

            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColA"];

            // The formula captions repeat the column formulas below and must be changed together
            // with them.
            e.Layout.Bands[0].Groups.Add("fB", "B = A");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColB"];

            e.Layout.Bands[0].Groups.Add("fC", "C = B / 10^3");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColC"];

            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColDoc"];

            // The key columns stay in the data. gas_id is still needed by applyFilter, by
            // ApplicationTypeExists and by the insert handler.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;

            // Total is reused for both added columns, and each use sets up its column completely
            // before the variable is reassigned.
            EditorWithText ewt;
            EditorButton changeNKButton;
            UltraGridColumn Total;

            // The application type sits under the empty-titled legend group and is the value
            // checked for duplicates per gas.
            e.Layout.Bands[0].Columns["app_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fLegend"];

            e.Layout.Bands[0].Columns["activity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["activity"].CellAppearance.TextHAlign = HAlign.Right;
            // The editor's right-hand button opens the notation-key change through
            // grid_Activity_NK_Click. ButtonDisplayStyle Always shows it even when the cell is not
            // in edit mode.
            ewt = new EditorWithText();
            changeNKButton = new EditorButton();
            changeNKButton.Appearance.Image = Properties.Resources.NotationKey;
            changeNKButton.Click += new EditorButtonEventHandler(grid_Activity_NK_Click);
            ewt.ButtonsRight.Add(changeNKButton);
            e.Layout.Bands[0].Columns["activity"].Editor = ewt;
            e.Layout.Bands[0].Columns["activity"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            // The tag tells UltraUtilities which role this column plays, such as activity data or
            // a total.
            e.Layout.Bands[0].Columns["activity"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // Negative activity amounts are rejected by the grid.
            e.Layout.Bands[0].Columns["activity"].MinValue = 0;

            // The emission columns are added here as unbound columns, so their values come only
            // from their formulas and are not stored in the data source.
            Total = e.Layout.Bands[0].Columns.Add("emissions");
            Total.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            Total.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            Total.CellAppearance.TextHAlign = HAlign.Right;
            // Emissions in tonnes equal activity, matching the "B = A" header.
            Total.Formula = "[activity]";
            Total.Tag = UltraUtilities.ColumnTag.total;

            Total = e.Layout.Bands[0].Columns.Add("emissions_gg");
            Total.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            Total.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            Total.CellAppearance.TextHAlign = HAlign.Right;
            // Converts tonnes to gigagrams, for example 2500 t gives 2.5 Gg. This must stay in
            // step with the "C = B / 10^3" header.
            Total.Formula = "[emissions] / 1000";
            Total.Tag = UltraUtilities.ColumnTag.total_gg;

            // The row action buttons are placed in the fDoc group, while the documentation column
            // itself is hidden below.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // These columns remain in the data but are never displayed. The notation key is shown
            // through the activity cell instead.
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            //summary
            e.Layout.Bands[0].Summaries.Add("sum_activity", SummaryType.Sum, e.Layout.Bands[0].Columns["activity"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_activity"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_emissions_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions_gg"].DisplayFormat = "{0}";
            // Grid.DisplayLayout is the layout being set up here. The footer caption is looked up
            // by the grid control, and changeDynamicTexts sets it again on language change.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            // Styles the grid once with no preference arguments. Later scheme changes arrive
            // through OnColorSchemeChanged.
            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // Fixed label heights give the two-line activity caption room (100) and keep the
            // formula row short (40).
            e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 40);
        }

        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Each bound row is expected to wrap a DataRowView, so the cast fails for any other
            // list object. The underlying DataRow is handed on together with the row's cells.
            DataRowView drv = (DataRowView)e.Row.ListObject;
            // Only activity carries a notation key (a_nk). The emission key argument is always
            // empty on this sheet.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, (String)(e.Row.Cells["a_nk"].Value), string.Empty);
        }

        private void grid_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Before the cell loses focus, the entered value is checked against the row's activity
            // notation key.
            UltraUtilities.OnChangeCell(Grid.ActiveCell, (String)(Grid.ActiveRow.Cells["a_nk"].Value), string.Empty);
        }

        /// <summary>
        /// Changes a_nk on the active row. The second key is empty because this sheet has no
        /// emission notation key.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", string.Empty);
            // Deactivating the cell ends editing once the notation key has been changed through
            // the button.
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
                Grid.ActiveCell.Activated = false;
        }

        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
        }

        private void grid2G2c1_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // A cancelled edit (for example Esc) restores the old value, so the duplicate check is
            // skipped and cannot block the cancel.
            if (e.CancellingEditOperation) return;
            // Only app_type edits are checked, with ApplicationTypeExists as the callback that
            // decides whether the value is a duplicate.
            if (Grid.ActiveCell.Column.Key == "app_type")
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, ApplicationTypeExists);

        }

        /// <summary>
        /// Returns true when another data row of the selected gas has the same text in the edited
        /// column. For example, with gas 5 selected, a row "Foam" with gas_id 5 makes a new "foam"
        /// a duplicate, but a row "Foam" with gas_id 7 does not. SelectedGas must not be null here.
        /// </summary>
        private bool ApplicationTypeExists(UltraGridCell cell)
        {
            foreach (UltraGridRow o in cell.Band.GetRowEnumerator(GridRowType.DataRow))
            {
                // Rows of other gases are hidden by the gas_id filter but still enumerated, so the
                // gas_id test makes an application type unique per gas only. The text is compared
                // case-insensitively, so "Foam" and "foam" count as duplicates. The row being
                // edited is skipped by index.
                if (o.Index != cell.Row.Index
                    && o.Cells[cell.Column.Key].Text.ToLower() == cell.Text.ToLower()
                    && SelectedGas.Id == (int)o.Cells["gas_id"].Value)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Runs on the Load event: it fills the gas list and translates the fixed texts before the
        /// control is first shown.
        /// </summary>
        private void ucTP2G2b_Load(object sender, EventArgs e)
        {
            FillGases();
            changeStaticTexts();
        }

        /// <summary>
        /// Clearing the items also clears the selection, so afterwards SelectedItem is null. The
        /// callers then pick index 0.
        /// </summary>
        private void FillGases()
        {
            cbxGas.Items.Clear();

            // The list is limited to the HFC and PFC groups, and each gas also needs a GWP value
            // under the active GWP type.
            Data4UC.MngGas.LoopAndExecute("GroupId", delegate(Gas gas)
                {
                    if (SharedItems.Instance.GwpType.HasGwpValue(gas.Id))
                        cbxGas.Items.Add(gas);
                },
                new object[] {(short) GasGroup.HFCs},
                new object[] {(short) GasGroup.PFCs});
        }

        /// <summary>
        /// Runs when the worksheet is shown and again after the time series dialog closes. The data
        /// is filled first, so the band already has its gas_id column when the filter is applied.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            Initialization = false;
            Data4UC.FillData(this);

            // Index 0 needs at least one gas in the list. When a gas is already selected, the
            // handler is called directly because keeping the same selection raises no
            // SelectedIndexChanged, and the gas filter must still be reapplied to the newly filled
            // data.
            if (cbxGas.SelectedItem == null)
            {
                cbxGas.SelectedIndex = 0;
            }
            else
                cbxGas_SelectedIndexChanged(null, null);
            
        }

        /// <summary>
        /// Removes the three subscriptions made in the constructor. The combo's own handler stays
        /// attached, and OnUCActivate does not subscribe again.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
            // A new delegate instance still removes the handler, because delegates compare equal
            // by target and method.
            SharedItems.Instance.GwpType.GwpTypeChanged -= new GwpType.GwpTypeChangedEventHandler(GwpType_GwpTypeChanged);
        }

        /// <summary>
        /// The setter may raise SelectedGasChanged and retitle the headers before the filter runs.
        /// SelectedGas.Id needs a selected item.
        /// </summary>
        void cbxGas_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedGas = cbxGas.SelectedItem as Gas;
            applyFilter(Grid.DisplayLayout.Bands[0], SelectedGas.Id);
        }

        /// <summary>
        /// Only the save-row button follows this flag. The other buttons keep their own state.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Looks up a translated text by numeric id through Data4UC seen as IData4UC.
        /// </summary>
        private string getText(int id)
        {
            return ((IData4UC)Data4UC).getText(id);
        }

        /// <summary>
        /// Looks up the translated text that belongs to the given control.
        /// </summary>
        private string getText(Control ctrl)
        {
            return ((IData4UC)Data4UC).getText(ctrl);
        }

        public void InitializeLayoutOfUddEmmisionFactors(UltraDropDown sender, InitializeLayoutEventArgs e)
        {
        }

        /// <summary>
        /// Legend labels get a trailing ": " after their translated text. The sector, category and
        /// sheet value labels are left as they are. The time series button is looked up by id
        /// rather than by control.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);

            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnRowSave.Text = getText(btnRowSave);
            btnDelSelRows.Text = getText(btnDelSelRows);
            lblGas.Text = getText(lblGas);
            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// Called on language change and from RaiseSelectedGasChanged, so the emission captions
        /// always show the gas that is currently selected.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                // Language changes can arrive before the grid layout exists, so each level is
                // checked before headers or the footer are retitled.
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                if (Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);

                // Rows are only redrawn, not reloaded, so the new texts appear without touching
                // the data.
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                    Grid.Rows.Refresh(RefreshRow.RefreshDisplay);

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            }
        }
        
        /// <summary>
        /// All four group keys must exist, because the collection indexer is used without checks.
        /// The letter groups and formula groups keep their fixed captions.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grpColLegend"].Header.Caption = Legend;
            gc["grpColA"].Header.Caption = Activity;
            gc["grpColB"].Header.Caption = Emissions;
            gc["grpColC"].Header.Caption = EmissionsGg;
        }

        private string Legend
        {
            get
            {
                    return getText(1697);
            }
        }

        /// <summary>
        /// Puts the text for id 465 on the first line and the text for id 158 in brackets on the
        /// second line.
        /// </summary>
        private string Activity
        {
            get
            {
                    return string.Format("{1}{0}({2})", Environment.NewLine, getText(465), getText(158));
            }
        }

        private string DefaultValue
        {
            get { return getText(452); }
        }

        /// <summary>
        /// For a gas whose formula is F, the first line reads F followed by the text for id 466,
        /// and the second line holds the text for id 158 in brackets.
        /// </summary>
        private string Emissions
        {
            get
            {
                // With a gas selected, the caption starts with its formula. Without one, the plain
                // caption is used.
                if (SelectedGas != null)
                    return string.Format("{1} {2}{0}({3})", Environment.NewLine, SelectedGas.Formulae, getText(466), getText(158));
                else
                    return string.Format("{1}{0}({2})", Environment.NewLine, getText(466), getText(158));
            }
        }

        /// <summary>
        /// Built like Emissions, but the second line always shows the fixed unit "(Gg)", matching
        /// the divide-by-1000 column.
        /// </summary>
        private string EmissionsGg
        {
            get
            {
                if (SelectedGas != null)
                    return string.Format("{1} {2}{0}(Gg)", Environment.NewLine, SelectedGas.Formulae, getText(466));
                else
                    return string.Format("{1}{0}(Gg)", Environment.NewLine, getText(466));
            }
        }

        private string Remark
        {
            get { return getText(144); }
        }

        private string NK
        {
            get { return getText(202); }
        }

        private string MissingValue
        {
            get { return getText(166); }
        }
        private string Confidential
        {
            get { return getText(238); }
        }

        private string NotOccuring
        {
            get { return getText(239); }
        }

        private string IncludedElsewhere
        {
            get { return getText(237); }
        }

        private string NotEstimated
        {
            get { return getText(214); }
        }

        /// <summary>
        /// When the band has no gas_id column, nothing is filtered and every row stays visible.
        /// </summary>
        private void applyFilter(UltraGridBand ugb, short gasId)
        {
            if (ugb.Columns.Exists("gas_id"))
            {
                // Existing conditions are cleared first so that exactly one gas is shown. Adding
                // to them would stack conditions for several gases.
                ugb.ColumnFilters["gas_id"].ClearFilterConditions();
                // Only rows whose gas_id equals gasId stay visible. For example, gas 12 shows only
                // rows with gas_id 12.
                FilterCondition fc = new FilterCondition(FilterComparisionOperator.Equals, gasId);
                ugb.ColumnFilters["gas_id"].FilterConditions.Add(fc);
            }
        }

        # region GasControl Members

        /// <summary>
        /// Informs, that selected gas has changed.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Runs from the SelectedGas setter, so subscribers always see the gas that has just been
        /// stored.
        /// </summary>
        private void RaiseSelectedGasChanged(Gas gas)
        {
            // Headers are retitled before subscribers are notified, because the emission captions
            // include the selected gas formula.
            changeDynamicTexts();

            // Copying the delegate to a local keeps the null check and the call on the same
            // invocation list.
            EventHandler<GasArgs> selectedGasChanged = SelectedGasChanged;
            if (selectedGasChanged != null)
                selectedGasChanged(this, new GasArgs() { SelectedGas = gas });
        }

        /// <summary>
        /// Only the combo handler assigns this value, through the private setter.
        /// </summary>
        public Gas SelectedGas
        {
            get { return selectedGas; }
            private set
            {
                // The change event is raised only when a different gas is assigned, or for any
                // assignment while Initialization is true, so re-selecting the same gas is
                // normally silent.
                if (selectedGas != value || Initialization)
                {
                    // The field is set before the event is raised, so the header captions and the
                    // subscribers read the new gas.
                    selectedGas = value;
                    RaiseSelectedGasChanged(selectedGas);
                }
            }
        }

        #endregion

        // sets gas_id to current gas id, when new row created 
        private Gas selectedGas = null;

        private void grid2G2b_AfterRowInsert(object sender, RowEventArgs e)
        {
            // A new row takes the current gas id so it passes the gas filter and the per-gas
            // duplicate check. With no gas selected, gas_id stays unset.
            if (SelectedGas != null)
                e.Row.Cells["gas_id"].Value = SelectedGas.Id;
        }

        /// <summary>
        /// Opens the modal time series dialog for this control and the shared worksheet.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry form = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            form.ShowDialog(this);
            // Reloads data and reapplies the gas selection after the modal dialog closes, since
            // the dialog works on the same worksheet.
            OnUCActivate();
        }

        /// <summary>
        /// Disposes the designer components when disposing is true, then lets the base class
        /// dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. It wires the grid events and the Load event, while the combo
        /// handler is attached in the constructor. The English texts set here are replaced by
        /// changeStaticTexts on load.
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
            this.btnTSEntry = new System.Windows.Forms.Button();
            this.btnDelSelRows = new System.Windows.Forms.Button();
            this.cbxGas = new System.Windows.Forms.ComboBox();
            this.lblGas = new System.Windows.Forms.Label();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.grid2G2c1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid2G2c1)).BeginInit();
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
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.btnDelSelRows);
            this.gbxData.Controls.Add(this.cbxGas);
            this.gbxData.Controls.Add(this.lblGas);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.grid2G2c1);
            this.gbxData.Controls.Add(this.btnRowSave);
            this.gbxData.Location = new System.Drawing.Point(6, 81);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new System.Drawing.Size(755, 305);
            this.gbxData.TabIndex = 8;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            // 
            // btnTSEntry
            // 
            this.btnTSEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTSEntry.Location = new System.Drawing.Point(473, 276);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 59;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // btnDelSelRows
            // 
            this.btnDelSelRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelSelRows.Enabled = false;
            this.btnDelSelRows.Location = new System.Drawing.Point(623, 276);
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
            this.cbxGas.Location = new System.Drawing.Point(42, 11);
            this.cbxGas.Name = "cbxGas";
            this.cbxGas.Size = new System.Drawing.Size(170, 21);
            this.cbxGas.TabIndex = 25;
            // 
            // lblGas
            // 
            this.lblGas.AutoSize = true;
            this.lblGas.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblGas.Location = new System.Drawing.Point(7, 15);
            this.lblGas.Name = "lblGas";
            this.lblGas.Size = new System.Drawing.Size(29, 13);
            this.lblGas.TabIndex = 24;
            this.lblGas.Text = "Gas";
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(338, 276);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
            this.btnUncertainties.TabIndex = 19;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // grid2G2c1
            // 
            this.grid2G2c1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid2G2c1.DisplayLayout.Appearance = appearance1;
            this.grid2G2c1.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid2G2c1.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid2G2c1.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid2G2c1.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid2G2c1.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid2G2c1.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid2G2c1.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid2G2c1.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid2G2c1.Location = new System.Drawing.Point(6, 38);
            this.grid2G2c1.Name = "grid2G2c1";
            this.grid2G2c1.Size = new System.Drawing.Size(743, 236);
            this.grid2G2c1.TabIndex = 9;
            this.grid2G2c1.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid2G2c1.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid2G2c1.AfterRowInsert += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grid2G2b_AfterRowInsert);
            this.grid2G2c1.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grid_BeforeCellDeactivate);
            this.grid2G2c1.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.grid2G2c1_BeforeExitEditMode);
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(155, 275);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(20, 23);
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
            this.lblSubCategory.Size = new System.Drawing.Size(188, 13);
            this.lblSubCategory.TabIndex = 5;
            this.lblSubCategory.Text = "2.G.2 -  Emissions from Adiabatic Uses";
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
            // ucTP2G2c1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP2G2c1";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.ucTP2G2b_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            this.gbxData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid2G2c1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
