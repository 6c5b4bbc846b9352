/*
 * Shows an emissions worksheet built on an UltraGrid: the user enters production, export and
 * import per year, and grid formulas derive total agent, destruction, release and emissions from
 * those inputs and the selected gas's parameters. A gas combo box drives everything. OnUCActivate
 * fills the combo with the gases for the shared IPCC code and worksheet, then calls the selection
 * handler directly. That handler shows the gas's read-only parameters, raises SelectedGasChanged,
 * asks Data4UC to fill this control, and activates the row for the current inventory year.
 * InitializeLayout builds the header groups and formulas. InitializeRow colours rows and attaches
 * the notation-key button, and language events re-read every text through Data4UC.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

// user defined
using Infragistics.Win.UltraWinGrid;
using Spirit.TranslationManager;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

using Infragistics.Win;
using Infragistics.Shared;

namespace PRILANIX
{
    /// <summary>
    /// Represents 2F1 worksheet.
    /// </summary>
    public partial class ucTP2F1 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Private fields

        /// <summary>
        /// The host supplies this provider through Data4UC. Text lookup, the gas list, the selected
        /// category and data filling all go through it, so it must be set before Load, OnUCActivate
        /// or any grid event runs.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Backing store for Initialization. Within this class it is only written: false in the
        /// constructor, and true then false in OnUCActivate.
        /// </summary>
        private bool initialization;

        /// <summary>
        /// Set once in the constructor. It supplies the colour-scheme and language notifications
        /// that this control subscribes to.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        #endregion

        #region Properties from IWorksheetUC

        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        public string Sector
        {
            // There is no setter, and changeStaticTexts rewrites only the legend label, so this
            // returns the text InitializeComponent put on lblSector.
            get { return lblSector.Text; }
        }

        public string Category
        {
            get { return lblCategory.Text; }
            // The value must not be null, because Trim is called on it before it reaches the
            // label.
            set { lblCategory.Text = value.Trim(); }
        }

        public string Sheet
        {
            // Returns a fixed string rather than lblSheet.Text, which the gas handler rewrites to
            // the gas formula plus " Emissions". Callers therefore get the same value whatever gas
            // is chosen.
            get { return "Emissions"; }
        }

        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            // Same rule as Category: the value is trimmed, so it must not be null.
            set { lblSubCategory.Text = value.Trim(); }
        }
        #endregion
        
        #region Constructors

        /// <summary>
        /// The event distributor must be non-null, because both handlers are attached to it
        /// straight after the designer controls are built.
        /// </summary>
        public ucTP2F1(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            EventDistributor = eventDistributor;

            Initialization = false;

            // Subscribing here lets colour and language changes reach the control before its first
            // activation. OnUCActivate removes and re-adds these same handlers.
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);

            // SelectionChangeCommitted fires only when the user commits a choice, not when code
            // sets DataSource or SelectedItem. That is why OnUCActivate calls this handler itself.
            cbxGas.SelectionChangeCommitted += new EventHandler(cbxGas_SelectionChangeCommitted);
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Rebuilds the label texts first, then the grid group captions, the row tooltips and the
        /// footer caption.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Hands the grid and the new preferences to the shared styling helper.
            // InitializeLayout calls the same helper with null args.
            if (Grid != null)
                UltraUtilities.ApplyStyle2Grid(Grid, e);
        }

        /// <summary>
        /// The lng argument is not used. Texts are re-read through Data4UC, and only the active row
        /// is re-initialized, so its notation-key tooltip picks up the new language.
        /// </summary>
        public void OnLanguageChange(Language lng)
        {
            changeStaticTexts();

            if (grid2F1.ActiveRow != null)
                grid_InitializeRow(this, new InitializeRowEventArgs(grid2F1.ActiveRow, true));
        }

        /// <summary>
        /// Called when the worksheet becomes active, and again after each dialog or import that may
        /// change data, to rebuild the gas list and reload the grid.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;

            Initialization = false;

            // Removing before adding leaves exactly one subscription per handler however often
            // this runs. A removed delegate matches an added one when it has the same target and
            // method. For example, after the constructor and two activations there is still one
            // handler of each kind.
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);

            // A new BindingSource on each activation means the combo reflects the gases currently
            // in the gas manager, not a list cached earlier.
            BindingSource bs = new BindingSource();
            // The gas manager is queried through the "IpccCodeWS" index with the shared category
            // code and worksheet. Each gas it passes to the delegate is appended in the order
            // given.
            Data4UC.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) { bs.Add(gas); }, new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode, SharedItems.Instance.Worksheet));

            // Binding a non-empty list selects its first item. DisplayMember makes the combo show
            // each gas's FullName.
            cbxGas.DataSource = bs;
            cbxGas.DisplayMember = "FullName";

            // Restores the gas chosen elsewhere in the application, when there is one, in place of
            // the first item.
            if (SharedItems.Instance.Gas != null)
                cbxGas.SelectedItem = SharedItems.Instance.Gas;

            // Loads parameters and grid rows for whichever gas is now shown. If the list is empty,
            // SelectedValue is null and the handler returns at once.
            cbxGas_SelectionChangeCommitted(cbxGas, new EventArgs());
        }

        /// <summary>
        /// Because activation keeps one subscription each, one removal of each handler here
        /// detaches the control from both notifications.
        /// </summary>
        public void OnUCDeactivate()
        {
            // These handlers are attached in the constructor and again in OnUCActivate.
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        #endregion

        #region Implementation ofIWorksheetUC

        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// Gets grid.
        /// </summary>
        public UltraGrid Grid
        {
            // Exposes the designer grid to the host, which uses it for filling and styling.
            get { return grid2F1; }
        }

        /// <summary>
        /// Gets save row button.
        /// </summary>
        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        /// <summary>
        /// Gets delete rows button.
        /// </summary>
        public Button BtnDelRows
        {
            // This worksheet has no delete-rows button, so callers of the interface receive null
            // and must allow for it.
            get { return null; }
        }

        /// <summary>
        /// Gets uncertainties button.
        /// </summary>
        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        #endregion

        #region IFormWorksheetUC Members

        /// <summary>
        /// Enables/disables controls.
        /// </summary>
        /// <param name="enabled">Flag whether enabled.</param>
        public void SetControls(bool enabled)
        {
            // Only the row-save button is affected. The designer leaves it hidden, so this changes
            // just its Enabled state.
            btnRowSave.Enabled = enabled;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Runs on user commits and on every OnUCActivate call. Gas parameters are shown first,
        /// listeners are notified, then Data4UC fills the grid for this control.
        /// </summary>
        private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // With no ValueMember set, SelectedValue is the selected Gas object itself. It is null
            // when nothing is selected, and then nothing is reloaded.
            Gas gas = (Gas)cbxGas.SelectedValue;
            if (gas == null)
                return;

            // A gas whose Formulae is X makes the sheet label read "X Emissions".
            lblSheet.Text = gas.Formulae + " Emissions";
            FillGasData();
            raiseSelectedGasChanged(gas);

            Data4UC.FillData(this);

            // A year that is missing or not convertible becomes 0, so such a row never matches the
            // inventory year. If several rows match, the last one visited stays active.
            foreach (UltraGridRow row in Grid.Rows)
            {
                if (Utilities.Convert2Int16OrDefault(row.Cells["year"].Value, 0) == SharedItems.Instance.CurrentInventory.Year)
                {
                    row.Activate();
                    row.Selected = true;
                }
            }
        }

        private void FillGasData()
        {
            // All five boxes are reset to "NA" first, so a null gas, or a gas without 2F1 data,
            // shows no values left from the previous gas.
            txtIntroYear.Text = "NA";
            txtGrowthRate.Text = "NA";
            txtLifetime.Text = "NA";
            txtEF.Text = "NA";
            txtDestroyed.Text = "NA";

            if (SelectedGas == null)
                return;

            // Built from the same country, category and gas as in InitializeLayout, so these boxes
            // show the numbers that the grid formulas embed.
            Gas2F1Data gData = new Gas2F1Data(SharedItems.Instance.Country, Data4UC.SelectedIPCCCategory, SelectedGas);

            // A missing IntroYear counts as "no data". The remaining boxes keep "NA", and
            // InitializeLayout uses the same test to forbid adding and deleting rows.
            if (gData.IntroYear == null)
                return;

            txtIntroYear.Text = gData.IntroYear.ToString();
            txtGrowthRate.Text = gData.GrowthRate.ToString();
            txtLifetime.Text = gData.Lifetime.ToString();
            txtEF.Text = gData.EmissionFactor.ToString();
            txtDestroyed.Text = gData.Destroyed.ToString();
        }

        /// <summary>
        /// Handles the production cell's editor button. It offers the IE, C and NO keys and writes
        /// the choice to the hidden a_nk column of the active row.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            FormNotationKey frm = new FormNotationKey();
            frm.NkList.Add("IE");
            frm.NkList.Add("C");
            frm.NkList.Add("NO");
            frm.ShowDialog(this);

            // if user set notation key, put string abbreviation into row cell
            if (frm.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // OK with no key chosen clears a_nk to an empty string, which InitializeRow treats
                // as "no key", so the icon and tooltip disappear.
                if (frm.SelectedNotationKey == null)
                    grid2F1.ActiveRow.Cells["a_nk"].Value = "";
                else
                {
                    // IE and NO cancel the pending edit and null the production value before
                    // storing the key. BeforeCellUpdate then blocks further production edits on
                    // that row. C stores the key and keeps the production value.
                    if (frm.SelectedNotationKey.NotationKeyAbbreviation == "IE" || frm.SelectedNotationKey.NotationKeyAbbreviation == "NO")
                    {
                        grid2F1.ActiveCell.CancelUpdate();
                        grid2F1.ActiveRow.Cells["production"].Value = System.DBNull.Value;
                        grid2F1.ActiveRow.Cells["a_nk"].Value = frm.SelectedNotationKey.NotationKeyAbbreviation;
                    }
                    else
                    if (frm.SelectedNotationKey.NotationKeyAbbreviation == "C")
                    {
                        grid2F1.ActiveRow.Cells["a_nk"].Value = "C";
                    }
                }
            }
        }

        private void grid_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            // Reads this row's notation key from the hidden a_nk column. Both rules below depend
            // on it.
            string nk = (string)e.Cell.Row.Cells["a_nk"].Value;

            if (e.Cell.Column.Key == "production")
            {
                // Keeps a production cell empty while its row is keyed IE or NO, matching the
                // value cleared when that key was chosen.
                if (nk == "IE" || nk == "NO")
                    e.Cancel = true;
            }

            if (e.Cell.Column.Key == "export")
            {
                // Export may not exceed production plus import, with empty cells counting as 0.
                // For example, with production 10 and import 5, an export of 15 is accepted and 16
                // is refused with a message.
                double production = Utilities.Convert2DoubleOrDefault(e.Cell.Row.Cells["production"].Value, 0d);
                double import = Utilities.Convert2DoubleOrDefault(e.Cell.Row.Cells["import"].Value, 0d);

                if (Utilities.Convert2DoubleOrDefault(e.NewValue, 0d) > production + import)
                {
                    System.Windows.Forms.MessageBox.Show(getText(1663), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Rows can be initialized many times, for example by the refresh in changeDynamicTexts.
        /// The production cell is therefore reset first, so a row whose key was removed loses its
        /// old icon and tooltip.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            {
                e.Row.Cells["production"].Activation = Activation.AllowEdit;
                e.Row.Cells["production"].Appearance.Image = null;
                e.Row.Cells["production"].ToolTipText = "";
                DataRowView row = (DataRowView)e.Row.ListObject;

                string nk = (string)e.Row.Cells["a_nk"].Value;

                // Each key gets its own icon and a tooltip read in the current language. An empty
                // or unknown key leaves the cell plain.
                if (nk == "C")
                {
                    e.Row.Cells["production"].Appearance.Image = Properties.Resources.c;
                    e.Row.Cells["production"].ToolTipText = Confidential;
                }
                else if (nk == "IE")
                {
                    e.Row.Cells["production"].Appearance.Image = Properties.Resources.ie;
                    e.Row.Cells["production"].ToolTipText = IncludedElsewhere;
                }
                else if (nk == "NO")
                {
                    e.Row.Cells["production"].Appearance.Image = Properties.Resources.no;
                    e.Row.Cells["production"].ToolTipText = NotOccuring;
                }
                
                // A record_id of 0, or one that cannot be converted, marks a row with no stored
                // record. Its input cells are painted LightSalmon, matching the legend that calls
                // red cells interpolated, and the notation-key button is removed.
                if (Utilities.Convert2Int32OrDefault(e.Row.Cells["record_id"].Value, 0) == 0)
                {
                    e.Row.Cells["year"].Appearance.BackColor = System.Drawing.Color.LightSalmon;
                    e.Row.Cells["production"].Appearance.BackColor = System.Drawing.Color.LightSalmon;
                    e.Row.Cells["import"].Appearance.BackColor = System.Drawing.Color.LightSalmon;
                    e.Row.Cells["export"].Appearance.BackColor = System.Drawing.Color.LightSalmon;

                    ((EditorWithText)e.Row.Cells["production"].EditorResolved).ButtonsRight.Clear();
                }
                else
                {
                    // Stored rows get default colours and a new editor carrying a single
                    // notation-key button. A new editor is created on each initialization rather
                    // than reused.
                    e.Row.Cells["year"].Appearance.ResetBackColor();
                    e.Row.Cells["production"].Appearance.ResetBackColor();
                    e.Row.Cells["import"].Appearance.ResetBackColor();
                    e.Row.Cells["export"].Appearance.ResetBackColor();

                    // Create an EditorWithText for the production cell.
                    EditorWithText editor = new EditorWithText();

                    // Create an EditorButton.
                    Infragistics.Win.UltraWinEditors.EditorButton eb = new Infragistics.Win.UltraWinEditors.EditorButton();
                    eb.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
                    // The click handler works on the grid's ActiveRow and ActiveCell. That fits
                    // because InitializeLayout shows production buttons only on the activated
                    // cell.
                    eb.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Activity_NK_Click);

                    // Add the button to the ButtonsRight collection of the EditorWithText.
                    editor.ButtonsRight.Add(eb);

                    // Assign the EditorWithText to the editor property of the production cell.
                    e.Row.Cells["production"].Editor = editor;
                }
            }
        }


        /// <summary>
        /// Cancelled edits are not checked. For the year column, the shared helper checks the
        /// edited value for duplication before the edit is committed.
        /// </summary>
        private void grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            if (e.CancellingEditOperation)
                return;

            if (Grid.ActiveCell.Column.Key == "year")
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell);
        }

        /// <summary>
        /// Builds the layout once the grid is bound. The gas's destroyed share and emission factor
        /// are written into the formula strings as literal numbers, so later parameter edits reach
        /// the grid only when a new layout is initialized.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            Gas2F1Data gData = new Gas2F1Data(SharedItems.Instance.Country, Data4UC.SelectedIPCCCategory, SelectedGas);

            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // Only a gas with 2F1 data allows a new-row template at the bottom and row deletion.
            // Otherwise the rows are read-only in count.
            if (gData.IntroYear != null)
            {
                e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnBottom;
                e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            }
            else
            {
                e.Layout.Override.AllowAddNew = AllowAddNew.No;
                e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            }
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // Column headers are hidden, so the captions come from stacked groups: a letter group,
            // a localized caption group, then a formula group holding the data column.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Top level: one letter group per worksheet column, plus unlabelled groups above year
            // and documentation.
            e.Layout.Bands[0].Groups.Add("grpYear", "");
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups.Add("grpG", "G");
            e.Layout.Bands[0].Groups.Add("grpH", "H");
            e.Layout.Bands[0].Groups.Add("grpI", "I");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Middle level: localized captions. setGridHeaderTexts later rewrites these same keys
            // when the language changes.
            e.Layout.Bands[0].Groups.Add("colYear", Year);
            e.Layout.Bands[0].Groups["colYear"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpYear"];

            e.Layout.Bands[0].Groups.Add("colA", Production);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("colB", Exports);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            
            e.Layout.Bands[0].Groups.Add("colC", Imports);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            
            e.Layout.Bands[0].Groups.Add("colD", TotalAgent);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            
            e.Layout.Bands[0].Groups.Add("colE", RetiredAgent);
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];

            e.Layout.Bands[0].Groups.Add("colF", Destruction);
            e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];
            
            e.Layout.Bands[0].Groups.Add("colG", Release);
            e.Layout.Bands[0].Groups["colG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpG"];
            
            e.Layout.Bands[0].Groups.Add("colH", Bank);
            e.Layout.Bands[0].Groups["colH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH"];
            
            e.Layout.Bands[0].Groups.Add("colI", Emissions);
            e.Layout.Bands[0].Groups["colI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpI"];
            
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];


            // Bottom level: the formula text shown above each column. Input columns get an empty
            // caption.
            e.Layout.Bands[0].Groups.Add("fYear", "");
            e.Layout.Bands[0].Groups["fYear"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colYear"];

            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];

            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];

            e.Layout.Bands[0].Groups.Add("fC", "");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];

            e.Layout.Bands[0].Groups.Add("fD", "D = A - B + C");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];

            e.Layout.Bands[0].Groups.Add("fE", "");
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];

            e.Layout.Bands[0].Groups.Add("fF", "F = E * Recovery");
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colF"];

            e.Layout.Bands[0].Groups.Add("fG", "G = E - F");
            e.Layout.Bands[0].Groups["fG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colG"];
            
            e.Layout.Bands[0].Groups.Add("fH", "");
            e.Layout.Bands[0].Groups["fH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colH"];

            e.Layout.Bands[0].Groups.Add("fI", "I = H * EF + G");
            e.Layout.Bands[0].Groups["fI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colI"];
            
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];



            // Hidden, but InitializeRow still reads it to tell stored rows from the rest.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            e.Layout.Bands[0].Columns["year"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fYear"];
            e.Layout.Bands[0].Columns["year"].CellAppearance.FontData.Bold = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["production"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["production"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["production"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.OnCellActivate;
            // Production, export and import are the only user inputs, and each has a minimum of 0.
            e.Layout.Bands[0].Columns["production"].MinValue = 0;

            e.Layout.Bands[0].Columns["export"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["export"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["export"].MinValue = 0;

            e.Layout.Bands[0].Columns["import"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["import"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["import"].MinValue = 0;

            // total_agent, destruction, release and emissions are unbound columns computed by
            // formulas. retired_agent and bank come from the data source but are set to
            // ActivateOnly, so users cannot edit them.
            e.Layout.Bands[0].Columns.Add("total_agent", "");
            e.Layout.Bands[0].Columns["total_agent"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["total_agent"].CellAppearance.BackColor = Color.LightGreen;
            e.Layout.Bands[0].Columns["total_agent"].CellAppearance.TextHAlign = HAlign.Center;
            // Example: production 100, export 30 and import 20 give a total agent of 90.
            e.Layout.Bands[0].Columns["total_agent"].Formula = "[production] - [export] + [import]";
            e.Layout.Bands[0].Columns["total_agent"].CellActivation = Activation.ActivateOnly;

            e.Layout.Bands[0].Columns["retired_agent"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            // Marks the column with the shared helper's total tag, which bank also carries.
            e.Layout.Bands[0].Columns["retired_agent"].Tag = UltraUtilities.ColumnTag.total;
            e.Layout.Bands[0].Columns["retired_agent"].CellAppearance.TextHAlign = HAlign.Center; 
            e.Layout.Bands[0].Columns["retired_agent"].CellActivation = Activation.ActivateOnly;

            e.Layout.Bands[0].Columns.Add("destruction", "");
            e.Layout.Bands[0].Columns["destruction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
            e.Layout.Bands[0].Columns["destruction"].CellAppearance.TextHAlign = HAlign.Center;
            // InvariantCulture writes the decimal point as "." in any locale. For example,
            // Destroyed 12.5 gives "[retired_agent] * 12.5 / 100", so a retired agent of 200
            // yields 25.
            e.Layout.Bands[0].Columns["destruction"].Formula = "[retired_agent] * " + Convert.ToString(gData.Destroyed, System.Globalization.CultureInfo.InvariantCulture) + " / 100";
            e.Layout.Bands[0].Columns["destruction"].CellActivation = Activation.ActivateOnly;

            e.Layout.Bands[0].Columns.Add("release", "");
            e.Layout.Bands[0].Columns["release"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fG"];
            e.Layout.Bands[0].Columns["release"].CellAppearance.TextHAlign = HAlign.Center;
            // Continuing the example, release is 200 - 25 = 175.
            e.Layout.Bands[0].Columns["release"].Formula = "[retired_agent] - [destruction]";
            e.Layout.Bands[0].Columns["release"].CellActivation = Activation.ActivateOnly;

            e.Layout.Bands[0].Columns["bank"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fH"];
            e.Layout.Bands[0].Columns["bank"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["bank"].Tag = UltraUtilities.ColumnTag.total;
            e.Layout.Bands[0].Columns["bank"].CellActivation = Activation.ActivateOnly;

            e.Layout.Bands[0].Columns.Add("emissions", "");
            e.Layout.Bands[0].Columns["emissions"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fI"];
            e.Layout.Bands[0].Columns["emissions"].CellAppearance.BackColor = Color.LightGreen;
            e.Layout.Bands[0].Columns["emissions"].CellAppearance.TextHAlign = HAlign.Center;
            // With an emission factor of 3 and a bank of 1000, emissions are 1000 * 3 / 100 + 175
            // = 205.
            e.Layout.Bands[0].Columns["emissions"].Formula = "[bank] * " + Convert.ToString(gData.EmissionFactor, System.Globalization.CultureInfo.InvariantCulture) + " / 100 + [release]";
            e.Layout.Bands[0].Columns["emissions"].CellActivation = Activation.ActivateOnly;


            // The shared helper places the action buttons under the documentation group. The raw
            // documentation and notation-key columns are then hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // The footer caption is looked up by control, the same way changeDynamicTexts
            // refreshes it.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // Gives the Production caption group a label height of 70. The captions are two lines:
            // a text, a line break, then the unit in parentheses.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 70);
            // The second argument is false, so rows are sorted by year in ascending order.
            e.Layout.Bands[0].SortedColumns.Add("year", false);
        }

        private string getText(int id)
        {
            // Data4UC must also implement IData4UC, or this cast throws on the first text lookup.
            return ((IData4UC)Data4UC).getText(id);
        }

        private string getText(Control ctrl)
        {
            return ((IData4UC)Data4UC).getText(ctrl);
        }

        /// <summary>
        /// Texts are looked up either by control or by numeric id. The four legend labels get ": "
        /// appended.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);

            this.lblLegendSector.Text = string.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", getText(this.lblLegendSheet));

            this.gbxData.Text = getText(gbxData);
            this.lblGas.Text = getText(247);
            this.btnUncertainties.Text = getText(this.btnUncertainties);
            this.btnRowSave.Text = getText(this.btnRowSave);
            this.lblIntroYear.Text = getText(386);
            this.lblGrowthRate.Text = getText(387);
            this.lblLifetime.Text = getText(388);
            this.lblDestroyed.Text = getText(389);
            this.btnFGasesData.Text = getText(391);
            this.btnTSEntry.Text = getText(1242);
            this.btnFGasesData.Text = getText(391);
            this.lblLegend.Text = getText(1733);
        }

        /// <summary>
        /// The nested checks make this do nothing until the grid has bands, groups or rows, so it
        /// can run before any data is loaded.
        /// </summary>
        private void changeDynamicTexts()
        {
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

                if (Grid.DisplayLayout != null)
                    if (Grid.DisplayLayout.Bands != null)
                        if (Grid.DisplayLayout.Bands.Count > 0)
                            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            }
        }

        /// <summary>
        /// Only the middle caption groups are rewritten. The letter groups and formula captions are
        /// fixed strings.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["colYear"].Header.Caption = Year;
            gc["colA"].Header.Caption = Production;
            gc["colB"].Header.Caption = Exports;
            gc["colC"].Header.Caption = Imports;
            gc["colD"].Header.Caption = TotalAgent;
            gc["colE"].Header.Caption = RetiredAgent;
            gc["colF"].Header.Caption = Destruction;
            gc["colG"].Header.Caption = Release;
            gc["colH"].Header.Caption = Bank;
            gc["colI"].Header.Caption = Emissions;
        }


        // texts:
        private string Remark { get { return getText(144); } }
        /// <summary>
        /// These properties read their text on every access, so they always return the current
        /// language.
        /// </summary>
        private string NK { get { return getText(202); } }
        private string MissingValue { get { return getText(166); } }
        private string NotEstimated { get { return getText(214); } }
        private string Uncertainties { get { return getText(174); } }

        private string Production
        {
            // Builds the text for id 377, a line break, then the text for id 261 in parentheses.
            // With texts "P" and "u" the result is "P", newline, "(u)".
            get { return string.Format("{1}{0}({2})", System.Environment.NewLine, getText(377), getText(261)); }
        }

        private string Imports
        {
            get { return string.Format("{1}{0}({2})", System.Environment.NewLine, getText(378), getText(261)); }
        }

        private string Exports
        {
            get { return string.Format("{1}{0}({2})", System.Environment.NewLine, getText(379), getText(261)); }
        }

        private string TotalAgent
        {
            get { return string.Format("{1}{0}({2})", System.Environment.NewLine, getText(380), getText(261)); }
        }

        private string RetiredAgent
        {
            get { return string.Format("{1}{0}({2})", System.Environment.NewLine, getText(381), getText(261)); }
        }

        private string Destruction
        {
            get { return string.Format("{1}{0}({2})", System.Environment.NewLine, getText(382), getText(261)); }
        }

        private string Release
        {
            get { return string.Format("{1}{0}({2})", System.Environment.NewLine, getText(383), getText(261)); }
        }

        private string Bank
        {
            get { return string.Format("{1}{0}({2})", System.Environment.NewLine, getText(384), getText(261)); }
        }

        private string EmissionFactor
        {
            // Uses the literal "(%)" in place of a looked-up unit, and adds no parentheses of its
            // own.
            get { return string.Format("{1}{0}{2}", System.Environment.NewLine, getText(385), "(%)"); }
        }

        private string Emissions
        {
            get { return string.Format("{1}{0}({2})", System.Environment.NewLine, getText(311), getText(261)); }
        }

        private string IncludedElsewhere { get { return getText(237); } }
        private string Confidential { get { return getText(238); } }
        private string NotOccuring { get { return getText(239); } }
        private string Year { get { return getText(259); } }
        #endregion

        #region IGasControl Members

        /// <summary>
        /// Raised from the gas handler each time a non-null gas is committed, before the grid is
        /// refilled.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        private void raiseSelectedGasChanged(Gas gas)
        {
            // Skipped when nothing has subscribed.
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
            }
        }

        public Gas SelectedGas
        {
            // Reads SelectedItem, so it is null when the combo is empty or has no selection.
            get { return (Gas)cbxGas.SelectedItem; }
        }
        #endregion

        private void uc_Load(object sender, EventArgs e)
        {
            // Sets the static texts once the control loads. Later changes come through the
            // language handlers.
            changeStaticTexts();
        }

        private void btnFGasesData_Click(object sender, EventArgs e)
        {
            // The dialog receives Data4UC's selected gas rather than the combo's. After it closes,
            // OnUCActivate rebuilds the gas list and grid so any changes made in it appear.
            FormGas2FData frm = new FormGas2FData(Data4UC.SelectedIPCCCategory);
            frm.SelectedGas = Data4UC.SelectedGas;
            frm.ShowDialog(this);

            OnUCActivate();
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // After the time-series dialog closes, the gases and grid rows are reloaded the same
            // way.
            FormTimeseriesDataEntry frm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frm.ShowDialog(this);

            OnUCActivate();
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // Import is offered only when the current worksheet object implements the Excel
            // importer. Otherwise the click does nothing.
            IExcelWorkbookImporter importer = Data4UC.GetWorksheet(SharedItems.Instance.Worksheet) as IExcelWorkbookImporter;
            if (importer == null)
                return;

            System.Windows.Forms.MessageBox.Show(getText(1662), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);

            FormImportExcel excelImportForm = new FormImportExcel(importer);
            // The success handler is attached only while the modal dialog is open, and removed
            // once ShowDialog returns.
            excelImportForm.successfulExcelImport += new EventHandler(frmImport_successfulHwpImport);
            excelImportForm.ShowDialog();
            excelImportForm.successfulExcelImport -= new EventHandler(frmImport_successfulHwpImport);
        }

        private void frmImport_successfulHwpImport(object sender, EventArgs e)
        {
            // A successful import reloads the gases and grid through the normal activation path.
            OnUCActivate();
        }
    }
}
