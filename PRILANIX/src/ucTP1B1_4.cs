/*
 * Shows one worksheet grid of transformed activity data and CO2, CH4 and N2O emissions, where
 * hidden notation-key columns decide which value cells can be edited, which get an icon and
 * tooltip, and which are flagged as missing. Data4UC supplies both the row data (FillData in
 * OnUCActivate) and every localized text, so it must be set before the control loads or lays out
 * its grid. grid_InitializeLayout attaches a notation-key button editor to each value column, and
 * each button handler opens FormNotationKey, writes the chosen key into the matching hidden
 * column, clears the value where needed and commits the row. grid_InitializeRow resets and then
 * reapplies icons, activation and column errors from those keys, while grid1B1_4_BeforeCellUpdate
 * refuses edits to a value whose key blocks it. The constructor subscribes to colour and language
 * events and OnUCDeactivate removes those subscriptions.
 */
#region Using Directives

using System;
using System.Data;
using System.Windows.Forms;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using PRILANIX.Properties;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

#endregion Using Directives

namespace PRILANIX {
    public partial class ucTP1B1_4: UserControl, IWorksheetUC, IFormWorksheetUC {

        #region IWorksheetUC Members

        /// <summary>
        /// Written by OnUCActivate and the constructor; within this class it is never read.
        /// </summary>
        public bool Initialization {
            get;
            set;
        }

        public UltraGrid Grid {
            get {
                return grid1B1_4;
            }
        }

        public Button BtnRowSave {
            get {
                return btnRowSave;
            }
        }
        /// <summary>
        /// This worksheet has no delete-rows button, so callers of the interface get null here.
        /// </summary>
        public Button BtnDelRows {
            get { return null; }
        }
        /// <summary>
        /// No uncertainties button either; the uncertainty column added in grid_InitializeLayout
        /// stands in the grid instead.
        /// </summary>
        public Button BtnUncertainties {
            get { return null; }
        }
        /// <summary>
        /// Every getText call goes through this object, so it must be assigned before Load,
        /// InitializeLayout or a language change runs.
        /// </summary>
        public IData4WorksheetUC Data4UC {
            get;
            set;
        }

        /// <summary>
        /// Read-only: the text is the one set on the label at design time, and changeStaticTexts
        /// only translates the legend labels.
        /// </summary>
        public string Sector {
            get {
                return lblSector.Text;
            }
        }

        public string Category {
            get {
                return lblCategory.Text;
            }
            // Trim is called on the value, so assigning null throws.
            set {
                lblCategory.Text = value.Trim();
            }
        }

        public string SubCategory {
            get {
                return lblSubCategory.Text;
            }
            set {
                lblSubCategory.Text = value.Trim();
            }
        }

        public string Sheet {
            get {
                return lblSheet.Text;
            }
        }

		#endregion IWorksheetUC Members

        #region Constructor

        /// <summary>
        /// eventDistributor is used straight away to subscribe, so it cannot be null.
        /// </summary>
        public ucTP1B1_4(IEventDistributor eventDistributor) {
            InitializeComponent();

            // keep Event Distributor
            EventDistributor = eventDistributor;
            // subscribe to ColorSchemeChanged event
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            // subscribe to LanguageChanged event
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
            // allow row saving
            Initialization = false;
        }

        #endregion Constructor

        #region Event Reactions

        /// <summary>
        /// Static labels are translated first, then the grid headers and footer caption.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e) {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Passes the event arguments on to the grid styling; grid_InitializeLayout calls the same
        /// helper with null.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e) {
            if (  (Grid != null) ) { // apply coloring to grid and labels
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
        }

        #endregion Event Reactions

        #region Private Members

        /// <summary>
        /// Builds a two-line header: text 260 on the first line and text 261 in parentheses on the
        /// second; the placeholders are ordered {1}{0}({2}) so the newline sits between them.
        /// WrapHeaderText is enabled in grid_InitializeLayout so both lines show.
        /// </summary>
        private string A_Transformed {
            get { 
                return string.Format("{1}{0}({2})",Environment.NewLine,getText(260),getText(261));
            }
        }

        /// <summary>
        /// These properties fetch their text anew on each read, so headers and tooltips follow the
        /// current language without caching.
        /// </summary>
        private string Emissions_CO2 {
            get {
                return getText(163);
            }
        }

        private string Emissions_CH4 {
            get {
                return getText(203);
            }
        }

        private string Emissions_N2O {
            get {
                return getText(205);
            }
        }

        private string Remark {
            get {
                return getText(144);
            }
        }

        private string NK {
            get {
                return getText(202);
            }
        }

        private string MissingValue {
            get {
                return getText(166);
            }
        }

        private string NotEstimated {
            get {
                return getText(214);
            }
        }

        private string Uncertainties {
            get {
                return getText(174);
            }
        }

        private string IncludedElsewhere {
            get {
                return getText(237);
            }
        }

        private string Confidential {
            get {
                return getText(238);
            }
        }

        private string NotOccuring {
            get {
                return getText(239);
            }
        }

        #endregion Private Members

        #region Grid Methods

        /// <summary>
        /// Cancels the edit whenever the row's notation key rules out a typed value. The activity
        /// cell is locked only for IE and NO, so a confidential ("C") activity can still be typed;
        /// each emission cell is locked while its own key column holds any non-empty text, which
        /// the dialogs here only set to "NE".
        /// </summary>
        private void grid1B1_4_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e) {
            if (e.Cell.Column.Key == "a_transformed") {
                if ((string)e.Cell.Row.Cells["a_nk"].Value == "IE" ||
                    (string)e.Cell.Row.Cells["a_nk"].Value == "NO") { e.Cancel = true; } // no activity data --> no change of value
            }
            if (e.Cell.Column.Key == "em_co2") {
                if ((string)e.Cell.Row.Cells["nk_co2"].Value != "") { e.Cancel = true; } // notation key --> no change of value
            }
            if (e.Cell.Column.Key == "em_ch4") {
                if ((string)e.Cell.Row.Cells["nk_ch4"].Value != "") { e.Cancel = true; } // notation key --> no change of value
            }
            if (e.Cell.Column.Key == "em_n2o") { 
                if ((string)e.Cell.Row.Cells["nk_n2o"].Value != "") { e.Cancel = true; } // notation key --> no change of value
            }
        }

        /// <summary>
        /// Initialize the Grid Layout.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e) {

            // set layout properties which differ from the ones defined in the grid designer
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // Headers wrap (set on the line above) and align to the top, so the two-line activity
            // header lines up with single-line ones.
            e.Layout.Override.HeaderAppearance.TextVAlign = VAlign.Top;
         
            // Makes the SetColumnError calls in grid_InitializeRow show as error indicators on
            // rows and cells.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // Rows come only from the bound data; the user can neither add nor delete them.
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
     
            e.Layout.Override.RowSizing = RowSizing.AutoFree;

            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;

            // Identifier, code, documentation and the four notation-key columns stay in the bound
            // data but are hidden; every key named here must exist in the data source or the
            // column indexer fails.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["nk_co2"].Hidden = true;
            e.Layout.Bands[0].Columns["nk_ch4"].Hidden = true;
            e.Layout.Bands[0].Columns["nk_n2o"].Hidden = true;
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Each value column gets its own text editor with a right-hand notation-key button
            // shown at all times, and each button is wired to the handler for that column;
            // MinValue 0 rejects negative entries.
            e.Layout.Bands[0].Columns["a_transformed"].CellAppearance.TextHAlign = HAlign.Right;
            Infragistics.Win.EditorWithText editor = new Infragistics.Win.EditorWithText();
            Infragistics.Win.UltraWinEditors.EditorButton button = new Infragistics.Win.UltraWinEditors.EditorButton();
            button.Appearance.Image = Resources.NotationKey;
            button.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Activity_NK_Click);
            editor.ButtonsRight.Add(button);
            e.Layout.Bands[0].Columns["a_transformed"].Editor = editor;
            e.Layout.Bands[0].Columns["a_transformed"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            e.Layout.Bands[0].Columns["a_transformed"].MinValue = 0;

            e.Layout.Bands[0].Columns["em_co2"].CellAppearance.TextHAlign = HAlign.Right;
            editor = new Infragistics.Win.EditorWithText();
            button = new Infragistics.Win.UltraWinEditors.EditorButton();
            button.Appearance.Image = Resources.NotationKey;
            button.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_CO2_NK_Click);
            editor.ButtonsRight.Add(button);
            e.Layout.Bands[0].Columns["em_co2"].Editor = editor;
            e.Layout.Bands[0].Columns["em_co2"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            e.Layout.Bands[0].Columns["em_co2"].MinValue = 0;

            e.Layout.Bands[0].Columns["em_ch4"].CellAppearance.TextHAlign = HAlign.Right;
            editor = new Infragistics.Win.EditorWithText();
            button = new Infragistics.Win.UltraWinEditors.EditorButton();
            button.Appearance.Image = Resources.NotationKey;
            button.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_CH4_NK_Click);
            editor.ButtonsRight.Add(button);
            e.Layout.Bands[0].Columns["em_ch4"].Editor = editor;
            e.Layout.Bands[0].Columns["em_ch4"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            e.Layout.Bands[0].Columns["em_ch4"].MinValue = 0;

            e.Layout.Bands[0].Columns["em_n2o"].CellAppearance.TextHAlign = HAlign.Right;
            editor = new Infragistics.Win.EditorWithText();
            button = new Infragistics.Win.UltraWinEditors.EditorButton();
            button.Appearance.Image = Resources.NotationKey;
            button.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_N2O_NK_Click);
            editor.ButtonsRight.Add(button);
            e.Layout.Bands[0].Columns["em_n2o"].Editor = editor;
            e.Layout.Bands[0].Columns["em_n2o"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            e.Layout.Bands[0].Columns["em_n2o"].MinValue = 0;

            // An unbound column added here rather than taken from the data; it is captioned with
            // the localized uncertainties text and shows an edit image button in every row.
            UltraGridColumn uncertainty = e.Layout.Bands[0].Columns.Add("uncertainty", Uncertainties);
            uncertainty.Style = ColumnStyle.Button;
            uncertainty.ButtonDisplayStyle = ButtonDisplayStyle.Always;
            uncertainty.CellButtonAppearance.Image = Resources.edit;
            uncertainty.CellButtonAppearance.ImageHAlign = HAlign.Center;
            uncertainty.CellButtonAppearance.ImageVAlign = VAlign.Middle;

            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns);

            // Must come after the uncertainty column is added, because setGridHeaderTexts looks up
            // "uncertainty" by key.
            setGridHeaderTexts(e.Layout.Bands[0].Columns);
            grid1B1_4.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);

            UltraUtilities.ApplyStyle2Grid(Grid, null);
        }

        // if NK changed, check MissingValue
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e) {
            // Icons, tooltips, activation and errors are cleared first, so a key removed since the
            // last pass leaves nothing stale behind.
            e.Row.Cells["a_transformed"].Appearance.Image = null;
            e.Row.Cells["a_transformed"].ToolTipText = "";

            e.Row.Cells["em_co2"].Appearance.Image = null;
            e.Row.Cells["em_co2"].ToolTipText = "";
            e.Row.Cells["em_co2"].Activation = Activation.AllowEdit;

            e.Row.Cells["em_ch4"].Appearance.Image = null;
            e.Row.Cells["em_ch4"].ToolTipText = "";
            e.Row.Cells["em_ch4"].Activation = Activation.AllowEdit;

            e.Row.Cells["em_n2o"].Appearance.Image = null;
            e.Row.Cells["em_n2o"].ToolTipText = "";
            e.Row.Cells["em_n2o"].Activation = Activation.AllowEdit;

            // The grid's rows must be bound to a DataView, because each row's list object is cast
            // to DataRowView to reach the DataRow that holds column errors.
            DataRowView rv = (DataRowView)e.Row.ListObject;
            rv.Row.SetColumnError("a_transformed","");
            rv.Row.SetColumnError("em_co2", "");
            rv.Row.SetColumnError("em_ch4", "");
            rv.Row.SetColumnError("em_n2o", "");

            // An empty or "C" activity key means values are expected: missing ones get an error
            // unless their own key is "NE". Any other activity key (IE, NO) disables the three
            // emission cells and sets no errors. Example: a_nk "C", a_transformed empty, nk_co2
            // "NE", em_ch4 5.2, em_n2o empty gives a confidential icon plus a missing-value error
            // on activity, an NE icon without error on CO2, nothing on CH4 and an error on N2O.
            if ((string)e.Row.Cells["a_nk"].Value == "" ||
                (string)e.Row.Cells["a_nk"].Value == "C") {
                if ((string)e.Row.Cells["a_nk"].Value == "C") {
                    e.Row.Cells["a_transformed"].Appearance.Image = Resources.c;
                    e.Row.Cells["a_transformed"].ToolTipText = this.Confidential;
                }
                if (e.Row.Cells["a_transformed"].Value == DBNull.Value) { rv.Row.SetColumnError("a_transformed", this.MissingValue); }
                // An "NE" key replaces the missing-value check, so an emission marked not
                // estimated is never flagged as missing.
                if ((string)e.Row.Cells["nk_co2"].Value == "NE") {
                    e.Row.Cells["em_co2"].Appearance.Image = Resources.ne;
                    e.Row.Cells["em_co2"].ToolTipText = this.NotEstimated;
                } else 
                    if (e.Row.Cells["em_co2"].Value == DBNull.Value) { rv.Row.SetColumnError("em_co2", this.MissingValue); } 
                if ((string)e.Row.Cells["nk_ch4"].Value == "NE") {
                    e.Row.Cells["em_ch4"].Appearance.Image = Resources.ne;
                    e.Row.Cells["em_ch4"].ToolTipText = this.NotEstimated;
                } else
                    if (e.Row.Cells["em_ch4"].Value == DBNull.Value) { rv.Row.SetColumnError("em_ch4", this.MissingValue); }
                if ((string)e.Row.Cells["nk_n2o"].Value == "NE") {
                    e.Row.Cells["em_n2o"].Appearance.Image = Resources.ne;
                    e.Row.Cells["em_n2o"].ToolTipText = this.NotEstimated;
                } else 
                    if (e.Row.Cells["em_n2o"].Value == DBNull.Value) { rv.Row.SetColumnError("em_n2o", this.MissingValue); }
            } else {
                // The activity cell itself stays enabled here; edits to it are refused by
                // grid1B1_4_BeforeCellUpdate instead.
                if ((string)e.Row.Cells["a_nk"].Value == "IE") {
                    e.Row.Cells["a_transformed"].Appearance.Image = Resources.ie;
                    e.Row.Cells["a_transformed"].ToolTipText = this.IncludedElsewhere;
                }
                if ((string)e.Row.Cells["a_nk"].Value == "NO") {
                    e.Row.Cells["a_transformed"].Appearance.Image = Resources.no;
                    e.Row.Cells["a_transformed"].ToolTipText = this.NotOccuring;
                }
                e.Row.Cells["em_co2"].Activation = Activation.Disabled;
                e.Row.Cells["em_ch4"].Activation = Activation.Disabled;
                e.Row.Cells["em_n2o"].Activation = Activation.Disabled;
            }            
        }

        #endregion Grid Methods

        #region Methods

        /// <summary>
        /// Both overloads hand the lookup to Data4UC, one by text number and one by control.
        /// </summary>
        string getText(int id) {
            return Data4UC.getText(id);
        }

        string getText(Control ctrl) {
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Only toggles the save button, which the designer keeps hidden.
        /// </summary>
        public void SetControls(bool enabled) {
            this.btnRowSave.Enabled = enabled;
        }

		#endregion Methods

		#region Event-Handling

        /// <summary>
        /// Set enabled on NK selection
        /// </summary>
        /// <param name="enabled"></param>
        private void setEnabledOnNK(bool enabled) {
            this.Grid.Enabled = enabled;

        }

        /// <summary>
        /// Change static texts from using the selected language.
        /// </summary>
        private void changeStaticTexts() {

            // Worksheet
            gbxWorksheet.Text = getText(gbxWorksheet);
            // Each legend label gets its localized text followed by ": ".
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            // General
            gbxData.Text = getText(gbxData);
            btnRowSave.Text = getText(btnRowSave);

            // The time-series button is translated by text number rather than by control.
            btnTSEntry.Text = getText(1242);
		}

        /// <summary>
        /// Change texts on run time without dependance on what is selected in the worksheet.
        /// </summary>
        private void changeDynamicTexts() {

            // Change ultragrid headers
            if (this.Grid != null) {
                // Guards cover a language change arriving before the grid has been bound and laid
                // out; in that case headers are set later by grid_InitializeLayout.
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0 && this.Grid.DisplayLayout.Bands[0].Columns != null && this.Grid.DisplayLayout.Bands[0].Columns.Count > 0) {
                    setGridHeaderTexts(grid1B1_4.DisplayLayout.Bands[0].Columns);
                }
                // Rows are reloaded from the data source only if there are any.
                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0) { this.Grid.Rows.Refresh(RefreshRow.ReloadData); }
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0) {
                    grid1B1_4.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
                }
            }
        }

        /// <summary>
        /// Needs all five columns, including the unbound uncertainty column, to exist in the
        /// collection.
        /// </summary>
        private void setGridHeaderTexts(ColumnsCollection cc) {
            cc["a_transformed"].Header.Caption = A_Transformed;
            cc["em_co2"].Header.Caption = Emissions_CO2;
            cc["em_ch4"].Header.Caption = Emissions_CH4;
            cc["em_n2o"].Header.Caption = Emissions_N2O;
            cc["uncertainty"].Header.Caption = Uncertainties;
        }

        /// <summary>
        /// NK on activity data
        /// </summary>
        private void grid_Activity_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e) {
            // The activity dialog offers IE, C and NO; closing it with anything but OK leaves the
            // row untouched.
            FormNotationKey dlg = new FormNotationKey();
            dlg.NkList.Add("IE");
            dlg.NkList.Add("C");
            dlg.NkList.Add("NO");
            dlg.ShowDialog(this);
            if (dlg.DialogResult != DialogResult.OK) { return; }
            // Drops any text still pending in the cell editor first, so it cannot overwrite the
            // values set below.
            this.Grid.ActiveRow.Cells["a_transformed"].CancelUpdate();
            // Clearing the key leaves the activity and emission values as they are.
            if (dlg.SelectedNotationKey == null) { // no NK chosen --> delete it
                this.Grid.ActiveRow.Cells["a_nk"].Value = "";
            } else
                if (dlg.SelectedNotationKey.NotationKeyAbbreviation == "IE" ||
                    dlg.SelectedNotationKey.NotationKeyAbbreviation == "NO") {
                    // IE or NO wipes the activity value, all three emissions and their NE keys,
                    // then stores the activity key. Example: a row with activity 120, CO2 3.4 and
                    // CH4 keyed "NE" becomes four empty values, three empty emission keys and a_nk
                    // "NO".
                    this.Grid.ActiveRow.Cells["a_transformed"].Value = DBNull.Value;
                    this.Grid.ActiveRow.Cells["em_co2"].Value = DBNull.Value;
                    this.Grid.ActiveRow.Cells["em_ch4"].Value = DBNull.Value;
                    this.Grid.ActiveRow.Cells["em_n2o"].Value = DBNull.Value;
                    this.Grid.ActiveRow.Cells["nk_co2"].Value = "";
                    this.Grid.ActiveRow.Cells["nk_ch4"].Value = "";
                    this.Grid.ActiveRow.Cells["nk_n2o"].Value = "";
                    this.Grid.ActiveRow.Cells["a_nk"].Value = dlg.SelectedNotationKey.NotationKeyAbbreviation;
                } else
                    if(dlg.SelectedNotationKey.NotationKeyAbbreviation == "C") {
                        // A confidential key keeps all entered values; only the key changes.
                        this.Grid.ActiveRow.Cells["a_nk"].Value = "C";
                    }
            // Commits the row.
            this.Grid.ActiveRow.Update();
        }

        /// <summary>
        /// NK on methane data
        /// </summary>
        private void grid_CH4_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e) {
            // The emission dialogs offer only NE; OK with no selection removes the key, and NE
            // also empties the value so no number sits beside the key.
            FormNotationKey dlg = new FormNotationKey();
            dlg.NkList.Add("NE");
            dlg.ShowDialog(this);
            if (dlg.DialogResult != DialogResult.OK) { return; }
            // Any pending text in the CH4 editor is dropped first, as in the activity handler.
            this.Grid.ActiveRow.Cells["em_ch4"].CancelUpdate();
            if (dlg.SelectedNotationKey == null) { // no NK chosen --> delete it
                this.Grid.ActiveRow.Cells["nk_ch4"].Value = "";
            } else
                if (dlg.SelectedNotationKey.NotationKeyAbbreviation == "NE") {
                    this.Grid.ActiveRow.Cells["em_ch4"].Value = DBNull.Value;
                    this.Grid.ActiveRow.Cells["nk_ch4"].Value = "NE";
                }
            // Commits the row with the new key and value.
            this.Grid.ActiveRow.Update();
        }

        /// <summary>
        /// NK on CO2 data
        /// </summary>
        private void grid_CO2_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e) {
            // Same steps as the CH4 handler, applied to em_co2 and nk_co2.
            FormNotationKey dlg = new FormNotationKey();
            dlg.NkList.Add("NE");
            dlg.ShowDialog(this);
            if (dlg.DialogResult != DialogResult.OK) { return; }
            this.Grid.ActiveRow.Cells["em_co2"].CancelUpdate();
            if (dlg.SelectedNotationKey == null) { // no NK chosen --> delete it
                this.Grid.ActiveRow.Cells["nk_co2"].Value = "";
            } else {
                if (dlg.SelectedNotationKey.NotationKeyAbbreviation == "NE") { 
                    this.Grid.ActiveRow.Cells["em_co2"].Value = DBNull.Value;
                    this.Grid.ActiveRow.Cells["nk_co2"].Value = "NE";
                }
            }
            this.Grid.ActiveRow.Update();
        }

        /// <summary>
        /// NK on N2O data
        /// </summary>
        private void grid_N2O_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e) {
            // Same steps as the CH4 handler, applied to em_n2o and nk_n2o.
            FormNotationKey dlg = new FormNotationKey();
            dlg.NkList.Add("NE");
            dlg.ShowDialog(this);
            if (dlg.DialogResult != DialogResult.OK) { return; }
            this.Grid.ActiveRow.Cells["em_n2o"].CancelUpdate();
            if (dlg.SelectedNotationKey == null) { // no NK chosen --> delete it
                this.Grid.ActiveRow.Cells["nk_n2o"].Value = "";
            } else
                if (dlg.SelectedNotationKey.NotationKeyAbbreviation == "NE") {
                    this.Grid.ActiveRow.Cells["em_n2o"].Value = DBNull.Value;
                    this.Grid.ActiveRow.Cells["nk_n2o"].Value = "NE";
                }
            this.Grid.ActiveRow.Update();
        }

        /// <summary>
        /// Only static labels are translated on load; grid headers get their text in
        /// grid_InitializeLayout.
        /// </summary>
        private void ucTP1B1_4_Load(object sender, EventArgs e) {
            changeStaticTexts();
        }

        private void btnTSEntry_Click(object sender, EventArgs e) {
            // The dialog is modal and receives this control together with the shared worksheet;
            // once it closes, OnUCActivate refills the grid from Data4UC so it shows what the
            // dialog changed.
            FormTimeseriesDataEntry dlg = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            dlg.ShowDialog(this);
            OnUCActivate();
        }

        #endregion Event-Handling

        /// <summary>
        /// User control activation. Called by WorksheetFactory when clicked on a worksheet in the gui tree
        /// </summary>
        public void OnUCActivate() {
            // Both assignments run before FillData, so the flag is false while the data is filled.
            Initialization = true; // not allow save on startup
            Initialization = false; // allow save
            // restore data
            Data4UC.FillData(this);
        }

        /// <summary>
        /// User control deactivation. Called by Worksheet facotry when user clicks siewhere else 
        /// </summary>
        public void OnUCDeactivate() {
            // Removing a new delegate for the same method on the same instance works because
            // delegates compare equal by target and method; OnUCActivate does not subscribe again.
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
        }


        /// <summary>
        /// Set only in the constructor and used to subscribe and unsubscribe the two handlers.
        /// </summary>
        private IEventDistributor EventDistributor {
            get;
            set;
        }
    }
}
