/*
 * Shows an editable worksheet grid in which each row pairs a type of use and an amount of
 * carbonate consumed with an emission factor picked from a drop-down, and derives emissions in two
 * columns. The constructor creates the factor drop-down and subscribes to language and colour
 * events. OnUCActivate announces the gas, loads the factor table into the drop-down and then asks
 * Data4UC to fill the grid, whose InitializeLayout handler builds the headers, formula columns and
 * summaries. Notation keys stored in a_nk and e_nk are written by the two key dialogs, turned into
 * locks, icons and cell errors by grid_InitializeRow, and enforced on edit by
 * grid2A4_BeforeCellUpdate. Every text comes through Data4UC, so it must be assigned before the
 * control loads.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Spirit.TranslationManager;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// Implementation of Other Process Uses of Carbonates Worksheet UserControl
    /// </summary>
    public class ucTP2A4 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Private fields
        /// <summary>
        /// Exposed through Translator only; getText reads translations through Data4UC, not through
        /// this field.
        /// </summary>
        private ITranslator trans;
        /// <summary>
        /// The list behind ef_value; it is bound in OnUCActivate and laid out by
        /// EmissionFactors_InitializeLayout.
        /// </summary>
        private UltraDropDown emissionFactors;
        /// <summary>
        /// Supplies the factor table, the gas list, the grid data and every translated text; also
        /// cast to IData4UC by getText.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Set only by OnUCActivate and the constructor; no shown code reads it except the
        /// Initialization getter.
        /// </summary>
        private bool initialization;
        #endregion        

        #region Constructors
        public ucTP2A4(IEventDistributor eventDistributor)
        {
            // This call is required by the Visual Designer.
            InitializeComponent();
            // The flag starts false and becomes true only inside OnUCActivate.
            this.Initialization = false;
            // eventDistributor must not be null, because the subscriptions below dereference it at
            // once.
            this.EventDistributor = eventDistributor;
            // The drop-down is created here, and its layout handler is attached before any data
            // source is set, so the handler runs on the first binding.
            this.emissionFactors = new UltraDropDown();
            this.emissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);
            // These subscriptions stay in place until OnUCDeactivate removes them.
            this.EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            this.EventDistributor.LanguageChanged += OnLanguageChanged;
        } 
        #endregion

        #region Handlers
        /// <summary>
        /// All labels come from getText, so both static and dynamic texts are rebuilt in the new
        /// language.
        /// </summary>
        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }
        /// <summary>
        /// Restyles both the grid and the factor drop-down with the new scheme; either may be null,
        /// so each is checked on its own.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (grid2A4 != null)
                UltraUtilities.ApplyStyle2Grid(grid2A4, e);
            if (emissionFactors != null)
                UltraUtilities.ApplyStyle2Grid(emissionFactors, e);
        }
        /// <summary>
        /// Only the fixed labels are translated here; grid captions are set when the grid layout is
        /// built.
        /// </summary>
        private void ucTP2A4_Load(object sender, EventArgs e)
        {
            this.changeStaticTexts();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Set once in the constructor and used to subscribe and unsubscribe the two handlers.
        /// </summary>
        private IEventDistributor EventDistributor
        {
            get;
            set;
        }
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }
        public IData4WorksheetUC Data4UC
        {
            set { data4UC = value; }
            get { return data4UC; }
        }
        public ITranslator Translator
        {
            get { return trans; }
            set { trans = value; }
        }
        /// <summary>
        /// A drop-down assigned through this setter does not get the InitializeLayout handler that
        /// the constructor attaches to the one it creates. The grid reads this property when it
        /// builds its layout, so a replacement must be set before binding.
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            set { emissionFactors = value; }
            get { return emissionFactors; }
        }
        public UltraGrid Grid
        {
            get { return grid2A4; }
        }
        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }
        public Button BtnDelRows
        {
            // Always null, so callers must allow for it.
            get { return null; }
        }
        public Button BtnUncertainties
        {
            get { return this.btnUncertainties; }
        }
        /// <summary>
        /// Returns the designer text of the label, which has no setter here.
        /// </summary>
        public string Sector
        {
            get { return lblSector.Text; }
        }
        /// <summary>
        /// The setter trims the text, so a null value throws NullReferenceException.
        /// </summary>
        public string Category
        {
            get { return lblCategory.Text; }
            set { lblCategory.Text = value.Trim(); }
        }
        public string SubCategory
        {
            // The getter always returns this fixed text. The setter changes only the label and
            // does not affect what the getter returns.
            get { return "2.A.4 - Other Process Uses of Carbonates"; }
            set { lblSubCategory.Text = value.Trim(); }
        }
        /// <summary>
        /// Returns the designer text of the sheet label; nothing in this control changes it.
        /// </summary>
        public string Sheet
        {
            get { return lblSheet.Text; }
        }
        /// <summary>
        /// Each of these caption properties looks its text up on every access, so setEFColumnTexts
        /// always receives the current language.
        /// </summary>
        private string Carbonate
        {
            get
            {
                return this.getText(496);
            }
        }
        private string MineralName
        {
            get
            {
                return this.getText(497);
            }
        }
        private string FormulaWeight
        {
            get
            {
                return this.getText(498);
            }
        }
        private string EmissionFactor
        {
            get
            {
                return this.getText(220);
            }
        }
        private string Remark
        {
            get
            {
                return this.getText(144);
            }
        }
        #endregion

        #region Grid handlers
        /// <summary>
        /// Runs when the grid gets its data source. The bound table must provide record_id,
        /// ipcc_code, a_nk, e_nk, type_of_use, carbonate_consumed, ef_value and documentation,
        /// because each of them is looked up by key below.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Errors set with SetColumnError in grid_InitializeRow are shown on the cells.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            // New rows are typed into a template row shown above the data rows.
            e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            // Summary values
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // GroupLayout lets groups nest inside groups, which the three-level header below
            // depends on.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            // Column headers are hidden, so the nested group headers serve as the column labels.
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Groups
            e.Layout.Bands[0].Groups.Add("grp1", "");
            // Top header level: one group per worksheet column, lettered A to D; the first and the
            // documentation groups carry no letter.
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            
            // Each column has three header rows: the group letter, a translated caption in col*,
            // and the formula line in f*. The col* captions are rebuilt by setGridHeaderTexts, so
            // change both together.
            e.Layout.Bands[0].Groups.Add("col1", this.getText(198));
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grp1"];

            // The caption line is followed by the unit in parentheses on a new line;
            // setGridHeaderTexts builds the same string.
            e.Layout.Bands[0].Groups.Add("colA", string.Format("{0}\n\r({1})", this.getText(195), this.getText(158)));
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("colB", string.Format("{0}\n\r({1}/{2})", this.getText(196), this.getText(160), this.getText(197)));
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("colC", string.Format("{0}\n\r({1})", this.getText(163), this.getText(160)));
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("colD", string.Format("{0}\n\r({1})", this.getText(163), this.getText(165)));
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpD"];

            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpDoc"];
            
            // The f* level carries the formula line; only fC and fD have text, and the data
            // columns are placed under these groups.
            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["col1"];
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colA"];
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colB"];
            e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colC"];
            e.Layout.Bands[0].Groups.Add("fD", "D = C/10^3");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colD"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colDoc"];

            //Columns
            //Hide Key Columns
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            // The key columns are hidden; their state is shown through the icons and locks set in
            // grid_InitializeRow.
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // The wide first column holds the free text that is checked for duplicates in
            // grid2A4_BeforeExitEditMode.
            e.Layout.Bands[0].Columns["type_of_use"].RowLayoutColumnInfo.ParentGroup =
                e.Layout.Bands[0].Groups["f1"];
            e.Layout.Bands[0].Columns["type_of_use"].Width = 250;

            e.Layout.Bands[0].Columns["carbonate_consumed"].RowLayoutColumnInfo.ParentGroup =
                e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["carbonate_consumed"].CellAppearance.TextHAlign = HAlign.Right;
            // Builds a text editor with a notation key button on its right; clicking it opens the
            // activity key dialog.
            EditorWithText editor = new EditorWithText();
            EditorButton NK_Button = new EditorButton();
            NK_Button.Appearance.Image = global::PRILANIX.Properties.Resources.NotationKey;
            NK_Button.Click += new EditorButtonEventHandler(grid_Activity_NK_Click);
            editor.ButtonsRight.Add(NK_Button);
            e.Layout.Bands[0].Columns["carbonate_consumed"].Editor = editor;
            // The button is always visible, so a key can be chosen without entering edit mode
            // first.
            e.Layout.Bands[0].Columns["carbonate_consumed"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            // MinValue 0 rejects negative amounts; ef_value follows the same rule.
            e.Layout.Bands[0].Columns["carbonate_consumed"].MinValue = 0;

            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup =
                e.Layout.Bands[0].Groups["fB"];
            // The cell offers the rows of EmissionFactors. Because ValueMember is "value", the
            // cell stores the factor number itself.
            e.Layout.Bands[0].Columns["ef_value"].ValueList = this.EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;

            // Formula columns
            UltraGridColumn colC = e.Layout.Bands[0].Columns.Add("em_tonne");
            colC.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            colC.CellAppearance.BackColor = Color.LightGreen;
            colC.CellAppearance.TextHAlign = HAlign.Right;
            // em_tonne and em_gg are formula columns added here, not taken from the data source.
            // For example, carbonate_consumed 1000 with ef_value 0.44 gives em_tonne 440 and em_gg
            // 0.44.
            colC.Formula = "[carbonate_consumed] * [ef_value]";

            // Second formula column; it reads em_tonne, so it depends on the column added above.
            UltraGridColumn colD = e.Layout.Bands[0].Columns.Add("em_gg");
            colD.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            colD.CellAppearance.BackColor = Color.LightGreen;
            colD.CellAppearance.TextHAlign = HAlign.Right;
            // Divides column C by 1000, matching the "D = C/10^3" header.
            colD.Formula = "[em_tonne] / 1000";

            // A fresh editor and button are created because this button opens the emissions key
            // dialog, not the activity one.
            editor = new EditorWithText();
            NK_Button = new EditorButton();
            NK_Button.Appearance.Image = global::PRILANIX.Properties.Resources.NotationKey;
            NK_Button.Click += new EditorButtonEventHandler(this.grid_Emissions_NK_Click);
            editor.ButtonsRight.Add(NK_Button);
            e.Layout.Bands[0].Columns["em_gg"].Editor = editor;
            e.Layout.Bands[0].Columns["em_gg"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;

            // The action buttons are placed under the fDoc group; the documentation data column
            // itself is kept hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;


            // Summary
            e.Layout.Bands[0].Summaries.Add("sum_carbonate_consumed", Infragistics.Win.UltraWinGrid.SummaryType.Sum,
                e.Layout.Bands[0].Columns["carbonate_consumed"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_carbonate_consumed"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_em_tonne", Infragistics.Win.UltraWinGrid.SummaryType.Sum,
                e.Layout.Bands[0].Columns["em_tonne"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_tonne"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_em_gg", Infragistics.Win.UltraWinGrid.SummaryType.Sum,
                e.Layout.Bands[0].Columns["em_gg"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";


            // Summary footer caption
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
            //Apply grid style
            UltraUtilities.ApplyStyle2Grid(this.grid2A4, null);
            // Gives the col1 caption row a height of 100.
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
        }
        #region Event on grid
        /// <summary>
        /// Offers only NE for the emissions side. Acting on ActiveRow, it writes e_nk and may clear
        /// ef_value, and the next InitializeRow pass turns that key into a lock and an icon.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            FormNotationKey FrmNK = new FormNotationKey();
            FrmNK.NkList.Add("NE");
            FrmNK.ShowDialog(this);
            // Cancelling the dialog leaves the row unchanged.
            if (FrmNK.DialogResult == DialogResult.OK)
            {
                // With OK and no selection, NKey stays empty and the key is cleared.
                string NKey = FrmNK.SelectedNotationKey == null ? "" : FrmNK.SelectedNotationKey.NotationKeyAbbreviation;
                if (FrmNK.SelectedNotationKey == null)
                {
                    // Clearing NE leaves ef_value empty, so a factor must be chosen again.
                    this.grid2A4.ActiveRow.Cells["e_nk"].Value = "";
                }
                else
                {
                    // NE is the only key offered here; choosing it drops the selected factor.
                    if (NKey == "NE")
                    {
                        // ef_value is emptied before e_nk is set, and em_tonne and em_gg are
                        // computed from ef_value.
                        this.grid2A4.ActiveRow.Cells["ef_value"].Value = System.DBNull.Value;
                        this.grid2A4.ActiveRow.Cells["e_nk"].Value = "NE";
                    }
                }
            }
        }

        /// <summary>
        /// Offers IE, C and NO for the activity side and writes the choice into a_nk of the active
        /// row.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            FormNotationKey FrmNK = new FormNotationKey();
            FrmNK.NkList.Add("IE");
            FrmNK.NkList.Add("C");
            FrmNK.NkList.Add("NO");
            FrmNK.ShowDialog(this);
            if (FrmNK.DialogResult == DialogResult.OK)
            {
                // With OK and no selection, the key is cleared and the amount becomes editable
                // again on the next InitializeRow pass.
                string NKey = FrmNK.SelectedNotationKey == null ? "" : FrmNK.SelectedNotationKey.NotationKeyAbbreviation;
                if (FrmNK.SelectedNotationKey == null)
                {
                    this.grid2A4.ActiveRow.Cells["a_nk"].Value = "";
                }
                else if (NKey == "IE" || NKey == "NO")
                {
                    // Keep this order: carbonate_consumed and ef_value are cleared while a_nk
                    // still holds the previous key, and grid2A4_BeforeCellUpdate rejects changes
                    // to carbonate_consumed once a_nk holds anything other than empty or C.
                    // Drops the edit still pending in the active cell first, so text typed before
                    // the button was pressed does not overwrite the value cleared below.
                    this.grid2A4.ActiveCell.CancelUpdate();
                    this.grid2A4.ActiveRow.Cells["carbonate_consumed"].Value = System.DBNull.Value;
                    this.grid2A4.ActiveRow.Cells["ef_value"].Value = System.DBNull.Value;
                    this.grid2A4.ActiveRow.Cells["a_nk"].Value = NKey;
                    // An activity key of IE or NO also clears any NE on emissions, so only the
                    // activity key locks ef_value and em_gg.
                    this.grid2A4.ActiveRow.Cells["e_nk"].Value = "";
                }
                else if (NKey == "C")
                    this.grid2A4.ActiveRow.Cells["a_nk"].Value = "C";
            }
        }
        #endregion
        
        /// <summary>
        /// Turns the a_nk and e_nk keys of one row into cell locks, icons, tooltips and
        /// missing-value errors.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // InitializeRow runs again for every row when texts are refreshed in
            // changeDynamicTexts. Activation, images, tooltips and column errors are therefore
            // reset first, so a key removed since the last pass leaves no lock or icon behind.
            e.Row.Cells["carbonate_consumed"].Activation = Activation.AllowEdit;
            e.Row.Cells["carbonate_consumed"].Appearance.Image = null;
            e.Row.Cells["carbonate_consumed"].ToolTipText = "";
            e.Row.Cells["ef_value"].Activation = Activation.AllowEdit;
            e.Row.Cells["em_gg"].Activation = Activation.AllowEdit;
            e.Row.Cells["em_gg"].Appearance.Image = null;
            e.Row.Cells["em_gg"].ToolTipText = "";


            // The row must come from a DataView or DataTable; errors are set on the underlying
            // DataRow, and SupportDataErrorInfo shows them on the cells.
            DataRowView viewRow = (DataRowView)e.Row.ListObject;
            viewRow.Row.SetColumnError("carbonate_consumed", "");
            viewRow.Row.SetColumnError("ef_value", "");
            // An empty string means no notation key is set.
            string A_NK = (string)e.Row.Cells["a_nk"].Value;
            string E_NK = (string)e.Row.Cells["e_nk"].Value;
            // Empty or C means a value is still expected. A missing carbonate_consumed is always
            // flagged, but a missing ef_value is flagged only when no emissions key accounts for
            // it. C keeps the value and only adds the icon.
            if (A_NK == "" || A_NK == "C")
            {
                if ((e.Row.Cells["carbonate_consumed"].Value == System.DBNull.Value))
                    viewRow.Row.SetColumnError("carbonate_consumed", getText(166));
                // Example: a_nk empty, ef_value empty and e_nk NE gives no ef_value error, while
                // the NE branch below still locks that cell.
                if ((e.Row.Cells["ef_value"].Value == System.DBNull.Value) && E_NK == "")
                    viewRow.Row.SetColumnError("ef_value", getText(166));
                if (A_NK == "C")
                {
                    e.Row.Cells["carbonate_consumed"].Appearance.Image = global::PRILANIX.Properties.Resources.c;
                    e.Row.Cells["carbonate_consumed"].ToolTipText = "Confidential";
                }
            }
            else
            {
                // This branch covers every a_nk other than empty and C; IE and NO get an icon, and
                // any other value only gets the locks.
                if (A_NK == "IE")
                {
                    e.Row.Cells["carbonate_consumed"].Appearance.Image = global::PRILANIX.Properties.Resources.ie;
                    e.Row.Cells["carbonate_consumed"].ToolTipText = "Included Elsewhere";
                }
                else if (A_NK == "NO")
                {
                    e.Row.Cells["carbonate_consumed"].Appearance.Image = global::PRILANIX.Properties.Resources.no;
                    e.Row.Cells["carbonate_consumed"].ToolTipText = "Not Occuring";
                }
                // IE and NO leave nothing to compute, so the factor and the emissions cell are
                // locked.
                e.Row.Cells["ef_value"].Activation = Activation.NoEdit;
                e.Row.Cells["em_gg"].Activation = Activation.NoEdit;

            }
            // NE locks ef_value whatever the activity key is.
            if (E_NK == "NE")
            {
                // The em_gg cell is not locked here; it shows the NE icon and tooltip.
                e.Row.Cells["ef_value"].Activation = Activation.NoEdit;
                e.Row.Cells["em_gg"].Appearance.Image = global::PRILANIX.Properties.Resources.ne;
                e.Row.Cells["em_gg"].ToolTipText = "Not Estimated";
            }
        }

        /// <summary>
        /// Once a_nk holds a key other than C, the consumed amount cannot be edited until the key
        /// is cleared through the notation key dialog.
        /// </summary>
        private void grid2A4_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            // Only carbonate_consumed is guarded here; ef_value and em_gg rely on the Activation
            // set in grid_InitializeRow. Example: with a_nk NO, typing 50 is cancelled; with a_nk
            // C it is accepted.
            if (e.Cell.Column.Key == "carbonate_consumed" && (string)e.Cell.Row.Cells["a_nk"].Value != "" && (string)e.Cell.Row.Cells["a_nk"].Value != "C")
                e.Cancel = true;
        }

        private void grid2A4_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // Only type_of_use is checked for duplicates when leaving edit mode.
            if (this.Grid.ActiveCell.Column.Key == "type_of_use")
            {
                // Uses ActiveCell, so an active cell is required whenever edit mode ends.
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, this.Grid.ActiveCell, null, null);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The factor list is reloaded before FillData, so ef_value already has its choices when
        /// the grid binds. Initialization is true only while the gas is announced and the list is
        /// loaded.
        /// </summary>
        public void OnUCActivate()
        {
            this.Initialization = true;
            // Subscribers to SelectedGasChanged hear of the gas before the factor list or the grid
            // is loaded.
            this.raiseSelectedGasChanged(new GasArgs() { SelectedGas = this.SelectedGas });
            // Clearing the source first detaches the previous table before the new factor table is
            // assigned.
            this.EmissionFactors.DataSource = null;
            // The list is filtered by the selected category's IPCC code and the selected gas.
            this.EmissionFactors.DataSource = this.Data4UC.GetEFTable(new CrateEFParams()
            {
                IpccCode = this.Data4UC.SelectedIPCCCategory.IpccCode,
                GasId = this.SelectedGas.Id
            });
            this.Initialization = false;
            // FillData receives this control and works through its public members such as Grid.
            this.Data4UC.FillData(this);
        }

        /// <summary>
        /// Event subscriptions are made only in the constructor, so after this the control stops
        /// following language and colour scheme changes.
        /// </summary>
        public void OnUCDeactivate()
        {
            // Removing these handlers again is harmless, since C# event removal ignores a handler
            // that is not attached.
            this.EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            this.EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        /// The table from GetEFTable must contain the columns carbonate, mineral_name,
        /// formula_weight, value and remark.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Display and value are both the factor number. For example, picking a row whose value
            // is 0.44 shows 0.44 in ef_value and stores 0.44 there.
            this.EmissionFactors.DisplayMember = "value";
            this.EmissionFactors.ValueMember = "value";
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            // Columns size to the widest content in all rows, and AutoFitStyle None keeps them
            // from being stretched to the drop-down width.
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["formula_weight"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["value"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["remark"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["remark"].Width = 300;
            // Captions are set here on first layout and again by changeDynamicTexts on language
            // change.
            this.setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, null);
        }
        
        /// <summary>
        /// Only the row save button is affected; the designer creates it disabled and hidden.
        /// </summary>
        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }
        /// <summary>
        /// Both overloads require Data4UC to also implement IData4UC; otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        private string getText(int id)
        {
            // The id selects a text from Data4UC; a null Data4UC throws NullReferenceException
            // here.
            return ((IData4UC)this.Data4UC).getText(id);
        }
        /// <summary>
        /// This overload asks for the text that belongs to the given control.
        /// </summary>
        private string getText(Control ctrl)
        {
            return ((IData4UC)this.Data4UC).getText(ctrl);
        }

        /// <summary>
        /// Legend labels get a colon and space added after the translated text, so translations
        /// should not include them.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);
            this.lblLegendSector.Text = String.Format("{0}: ", this.getText(this.lblLegendSector));
            this.lblLegendCategory.Text = String.Format("{0}: ", this.getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = String.Format("{0}: ", this.getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = String.Format("{0}: ", this.getText(this.lblLegendSheet));
            this.gbxData.Text = this.getText(this.gbxData);
            // The time series button is translated by id rather than by control.
            this.btnTSEntry.Text = this.getText(1242);
            this.btnUncertainties.Text = this.getText(this.btnUncertainties);
        }
        private void changeDynamicTexts()
        {
            // The grid and drop-down layouts exist only after data binding, so each step checks
            // that they are present before touching them.
            if (this.Grid != null)
            {
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null &&
                    this.Grid.DisplayLayout.Bands.Count > 0 && this.Grid.DisplayLayout.Bands[0].Groups != null && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Re-running InitializeRow rebuilds the translated missing-value errors on
                    // existing rows.
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null &&
                   this.Grid.DisplayLayout.Bands.Count > 0)
                {
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
                }
            }
            if (this.EmissionFactors.DisplayLayout != null && this.EmissionFactors.DisplayLayout.Bands != null &&
                    this.EmissionFactors.DisplayLayout.Bands.Count > 0 && this.EmissionFactors.DisplayLayout.Bands[0].Columns != null && this.EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                this.setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }
        /// <summary>
        /// These captions must match those built in grid_InitializeLayout; this method replaces
        /// them when the language changes.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Only the col* captions are translated; the group letters and the formula lines stay
            // fixed.
            gc["col1"].Header.Caption = this.getText(198);
            gc["colA"].Header.Caption = string.Format("{0}\n\r({1})", this.getText(195), this.getText(158));
            gc["colB"].Header.Caption = string.Format("{0}\n\r({1}/{2})", this.getText(196), this.getText(160), this.getText(197));
            gc["colC"].Header.Caption = string.Format("{0}\n\r({1})", this.getText(163), this.getText(160));
            gc["colD"].Header.Caption = string.Format("{0}\n\r({1})", this.getText(163), this.getText(165));
        }
        /// <summary>
        /// Called from the drop-down layout handler and from changeDynamicTexts; the factor table
        /// must have all five columns named here.
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["carbonate"].Header.Caption = this.Carbonate;
            cc["mineral_name"].Header.Caption = this.MineralName;
            cc["formula_weight"].Header.Caption = this.FormulaWeight;
            cc["value"].Header.Caption = this.EmissionFactor;
            cc["remark"].Header.Caption = this.Remark;
        }

       
        #endregion
        #region IGasControl implementation
        /// <summary>
        /// Raised by OnUCActivate each time the control is activated.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        private void raiseSelectedGasChanged(GasArgs e)
        {
            // With no subscriber the call does nothing.
            if (SelectedGasChanged != null)
                SelectedGasChanged(this, e);
        }
        /// <summary>
        /// Always item 1 of MngGas.
        /// </summary>
        public Gas SelectedGas
        {
            // Read again on each access, so OnUCActivate queries MngGas once for the event and
            // once for the factor filter.
            get { return this.Data4UC.MngGas.GetItem((Int16)1); }
        }
        #endregion

        /// <summary>
        /// Opens the time series entry form modally, passing this control and the shared worksheet.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // Open TimeSeries data entry form
            FormTimeseriesDataEntry frmEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            // ShowDialog blocks until the form closes; the reload below runs whatever result the
            // form returns.
            frmEntry.ShowDialog(this);
            // Reloads the factor list and grid data after the time series form closes.
            this.OnUCActivate(); // set the data table and load the grid
        }

        #region Component Designer generated code
        /// <summary>
        /// Disposed in Dispose only when not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gbxWorksheet;
        private System.Windows.Forms.Label lblLegendSector;
        private System.Windows.Forms.Label lblSector;
        private System.Windows.Forms.Label lblLegendSubcategory;
        private System.Windows.Forms.GroupBox gbxData;
        private Infragistics.Win.UltraWinGrid.UltraGrid grid2A4;
        private System.Windows.Forms.Button btnRowSave;
        private System.Windows.Forms.Label lblSubCategory;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label lblSheet;
        private System.Windows.Forms.Label lblLegendSheet;
        private System.Windows.Forms.Label lblLegendCategory;
        private System.Windows.Forms.Button btnTSEntry;
        private System.Windows.Forms.Button btnUncertainties;

        /// <summary>
        /// Disposes the component container when called from Dispose; base.Dispose releases the
        /// child controls.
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
        /// Builds the designer layout and wires the grid handlers for InitializeLayout,
        /// InitializeRow, BeforeExitEditMode and BeforeCellUpdate, plus the Load and time series
        /// button handlers. The grid starts in a single band with columns resized to fit, which
        /// grid_InitializeLayout then changes to a grouped layout.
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
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnTSEntry = new System.Windows.Forms.Button();
            this.grid2A4 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid2A4)).BeginInit();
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
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.grid2A4);
            this.gbxData.Controls.Add(this.btnRowSave);
            this.gbxData.Location = new System.Drawing.Point(6, 81);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new System.Drawing.Size(755, 305);
            this.gbxData.TabIndex = 8;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(470, 276);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
            this.btnUncertainties.TabIndex = 36;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // btnTSEntry
            // 
            this.btnTSEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTSEntry.Location = new System.Drawing.Point(605, 276);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 35;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // grid2A4
            // 
            this.grid2A4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid2A4.DisplayLayout.Appearance = appearance1;
            this.grid2A4.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid2A4.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid2A4.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid2A4.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid2A4.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid2A4.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid2A4.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid2A4.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid2A4.Location = new System.Drawing.Point(6, 19);
            this.grid2A4.Name = "grid2A4";
            this.grid2A4.Size = new System.Drawing.Size(743, 252);
            this.grid2A4.TabIndex = 9;
            this.grid2A4.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid2A4.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid2A4.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.grid2A4_BeforeExitEditMode);
            this.grid2A4.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.grid2A4_BeforeCellUpdate);
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(408, 275);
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
            this.lblSubCategory.Size = new System.Drawing.Size(204, 13);
            this.lblSubCategory.TabIndex = 5;
            this.lblSubCategory.Text = "2.A.4 - Other Process Uses of Carbonates";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCategory.Location = new System.Drawing.Point(103, 32);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(81, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Mineral Industry";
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
            // ucTP2A4
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP2A4";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.ucTP2A4_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid2A4)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
} 
