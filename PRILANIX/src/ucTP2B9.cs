/*
 * Hosts a worksheet where each grid row holds an HCFC-22 produced amount and an HFC-23 emission
 * factor, and the grid derives emissions in kg and Gg through column formulas. The constructor
 * creates the emission-factor drop-down and subscribes to colour and language events. OnUCActivate
 * then has Data4UC fill the control, raises the gas event for CHF3 and rebinds the drop-down.
 * grid_InitializeLayout builds the grouped headers and formula columns, and grid_InitializeRow
 * turns each row's notation keys (a_nk, e_nk) into disabled cells, icons and missing-value errors.
 * The two notation-key buttons write those keys, and grid2B9_BeforeCellUpdate refuses edits to
 * produced while a_nk is IE or NO.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;

namespace PRILANIX
{
    public partial class ucTP2B9 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Subscribed to in the constructor and unsubscribed in OnUCDeactivate.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }
     
        /// <summary>
        /// The constructor does not set Data4UC. It must be assigned before the Load event,
        /// activation or a language change, because every getText call goes through it.
        /// </summary>
        public ucTP2B9(IEventDistributor eventDistributor) 
        {
            // Creates grid2B9 and the other designer controls and wires their handlers, so it must
            // run before any control is touched.
            InitializeComponent();
            // Initialization is true only while OnUCActivate is refilling data.
            Initialization = false;
            EventDistributor = eventDistributor;

            // EmissionFactors
            EmissionFactors = new UltraDropDown();
            // The drop-down gets its data only in OnUCActivate. Its layout handler indexes the
            // columns "technology" and "ef_value", so the table from GetEFTable must contain both.
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);

            // The constructor is the only place that subscribes. After OnUCDeactivate removes the
            // handlers, colour and language changes no longer reach this instance.
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Called when the language has changed
        /// </summary>
        /// <param name="sender">the sender of the event</param>
        /// <param name="e">the event arguments</param>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Static labels are localized first. changeDynamicTexts then refreshes the grid rows,
            // so tooltips set in grid_InitializeRow pick up the new language.
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Called when the color scheme has changed
        /// </summary>
        /// <param name="sender">the sender of the event</param>
        /// <param name="e">the event arguments</param>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Each target is checked for null before the style is applied to it.
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }

            if (EmissionFactors != null)
            {
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
            }
        }

        #region EmissionFactors

        /// <summary>
        /// Runs when the drop-down is bound. It sets up the list of emission factors offered in the
        /// emission_factor cells.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Both members are ef_value, so picking a list row shows the numeric factor and also
            // stores it in the grid cell.
            EmissionFactors.DisplayMember = "ef_value";
            EmissionFactors.ValueMember = "ef_value";

            // Rows are sized to their content and columns to all rows. With AutoFit off, the fixed
            // technology width of 250 is kept.
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.None;

            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // Grid
            e.Layout.Bands[0].ColHeaderLines = 2;

            // technology is the wide, multi-line, grey and bold descriptive column. ef_value is
            // right-aligned like the other numbers.
            e.Layout.Bands[0].Columns["technology"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["technology"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["technology"].CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["technology"].Width = 250;

            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

            // The same captions are set again by changeDynamicTexts when the language changes.
            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);

            // A null argument applies the style without a colour-change event, the same way
            // grid_InitializeLayout does.
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }

       #endregion
        
        #region IWorksheetUC

        /// <summary>
        /// Called when the user is changing to this user control
        /// </summary>
        public void OnUCActivate()
        {
           
            // Set for the length of the refill and cleared at the end. If FillData or GetEFTable
            // throws, the flag stays true.
            Initialization = true;

            // Passes the whole control to the provider, which can reach the grid, labels and
            // buttons through the public interface properties.
            Data4UC.FillData(this);

            // For worksheet, set always the gas to CHF3
            raiseSelectedGasChanged(Data4UC.MngGas.GetItem("Formulae", "CHF3"));

            // Cleared before the assignment, so each activation binds a freshly queried table for
            // the IPCC code of the currently selected category. This includes the call after
            // time-series entry.
            EmissionFactors.DataSource = null;
            EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams() { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode});


            Initialization = false;
        }

        /// <summary>
        /// Called when the user is changing from this user control to another
        /// </summary>
        public void OnUCDeactivate()
        {
            // Removes exactly the two handlers that the constructor added.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        #endregion

        #region IWorksheetUC members

        /// <summary>
        /// Indicates whether the control is being initialized
        /// </summary>
        public bool Initialization { get; set; }

        /// <summary>
        /// Get the grid holding the main data
        /// </summary>
        public UltraGrid Grid
        {
            // Returns the designer grid, so it is non-null once InitializeComponent has run.
            get { return this.grid2B9; }
        }

        /// <summary>
        /// Get the save row button
        /// </summary>
        public Button BtnRowSave
        {
            // The button starts hidden and disabled in the designer. SetControls changes only its
            // Enabled state.
            get { return this.btnRowSave; }
        }

        /// <summary>
        /// Get the delete selected rows button
        /// </summary>
        public Button BtnDelRows
        {
            get { return this.btnDelSelRows; }
        }

        /// <summary>
        /// Get the uncertainties button
        /// </summary>
        public Button BtnUncertainties
        {
            get { return this.btnUncertainties; }
        }

        /// <summary>
        /// The data provider
        /// </summary>
        public IData4WorksheetUC Data4UC { get; set; }

        /// <summary>
        /// The emission factors drop down
        /// </summary>
        public UltraDropDown EmissionFactors { get; set; }

        /// <summary>
        /// The sector label
        /// </summary>
        public string Sector
        {
            // Sector and Sheet have no setter, so their text comes from the designer.
            get { return lblSector.Text; }
        }

        /// <summary>
        /// The category label
        /// </summary>
        public string Category
        {
            get { return this.lblCategory.Text; }
            // Surrounding whitespace is trimmed. Assigning null throws, because Trim is called on
            // the value.
            set { this.lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// The sheet label
        /// </summary>
        public string Sheet
        {
            get { return this.lblSheet.Text; }
        }

        /// <summary>
        /// The subcategory label
        /// </summary>
        public string SubCategory
        {
            get { return this.lblSubCategory.Text; }
            set { this.lblSubCategory.Text = value.Trim(); }
        }

        #endregion

        #region Texts

        /// <summary>
        /// Each text property looks up a localized string by numeric id through Data4UC on every
        /// read, so captions follow the current language.
        /// </summary>
        private string Remark
        {
            get { return getText(144); }
        }

        private string NK
        {
            get { return this.getText(202); }
        }

        private string MissingValue
        {
            get { return this.getText(166); }
        }

        private string NotEstimated
        {
            get { return this.getText(214); }
        }

        private string Uncertainties
        {
            get { return getText(174); }
        }

        private string Produced
        {
            // Puts the localized text above the unit: text "T" yields "T", a newline, then "(kg)",
            // which fills two header lines.
            get { return String.Format("{1}{0}(kg)", Environment.NewLine, getText(300)); }
        }

        private string EmissionFactor
        {
            // Joins text 220 with a unit built from a literal and text 301 on a second line.
            get { return String.Format("{1}{0}(kg HFC-23/{2})", Environment.NewLine, getText(220), getText(301)); }
        }

        private string Emissions
        {
            get { return String.Format("{1}{0}(kg)", Environment.NewLine, getText(1797)); }
        }

        private string EmissionsGg
        {
            // Uses the same text as Emissions, but the unit is Gg, matching the emissions_gg
            // column.
            get { return String.Format("{1}{0}(Gg)", Environment.NewLine, getText(1797)); }
        }
              
        private string IncludedElsewhere
        {
            get { return getText(237); }
        }

        private string Confidential
        {
            get { return getText(238); }
        }

        private string NotOccuring
        {
            get { return getText(239); }
        }

        private string Technology
        {
            get { return getText(539); }
        }

        private string EFValue
        {
            // Caption for the drop-down's ef_value column, not for the grid.
            get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(220), getText(540)); }
        }

        #endregion

        /// <summary>
        /// Only the produced column is guarded. a_nk must hold a string rather than DBNull, because
        /// the cast would throw.
        /// </summary>
        private void grid2B9_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            string aNK = (string)e.Cell.Row.Cells["a_nk"].Value;

            if (e.Cell.Column.Key == "produced")
            {
                if ((aNK == "IE") || (aNK == "NO"))
                {
                    // Cancelling keeps the previous cell value, so an IE or NO row cannot receive
                    // a produced amount until its key changes.
                    e.Cancel = true;
                }
            }
        }

        #region Grid

        /// <summary>
        /// Called when initializing the grid
        /// </summary>
        /// <param name="sender">The sender of the event (i.e. this <see cref="Grid"/>)</param>
        /// <param name="e">the event arguments</param>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Makes the errors that grid_InitializeRow sets with SetColumnError appear on the
            // individual cells.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            // A fixed add-row sits on top of the data rows for entering new records.
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // With the group layout and column headers hidden, all headings come from a tree of
            // groups. The top level holds letters, colX holds a localized caption with its unit,
            // and fX holds a formula text or is blank; the data column sits inside fX.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // first Level - Groups
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            // Letters A to D are the names used in the formula captions "C = A * B" and "D = C /
            // 10^6". grpDoc stays blank and holds the documentation column group.
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // second Level - Groups & Columns
            e.Layout.Bands[0].Groups.Add("colA", Produced);
            // setGridHeaderTexts looks these keys up again on a language change, so renaming a
            // group here needs the same change there.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("colB", EmissionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC", Emissions);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("colD", EmissionsGg);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // Columns & Groups
            // Group A
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];

            // record_id stays bound but is not shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // produced
            e.Layout.Bands[0].Columns["produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["produced"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

            // Adds an image button on the right of the produced editor. Its click opens the
            // activity notation-key dialog, grid_Activity_NK_Click.
            var produced = new Infragistics.Win.EditorWithText();
            EditorButton notationKey = new EditorButton();
            notationKey.Appearance.Image = Properties.Resources.NotationKey;
            notationKey.Click += grid_Activity_NK_Click;
            produced.ButtonsRight.Add(notationKey);

            e.Layout.Bands[0].Columns["produced"].Editor = produced;
            // Always shows the button, not only while the cell is being edited.
            e.Layout.Bands[0].Columns["produced"].ButtonDisplayStyle = ButtonDisplayStyle.Always;

            // Values below zero are rejected for produced, and the same floor applies to
            // emission_factor.
            e.Layout.Bands[0].Columns["produced"].MinValue = 0;

            // Group B
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];

            // Emission factor
            e.Layout.Bands[0].Columns["emission_factor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["emission_factor"].Tag = "ef_value";
            // The cell draws its choices from the emission-factor drop-down. Its ValueMember is
            // ef_value, so a pick stores the factor value.
            e.Layout.Bands[0].Columns["emission_factor"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["emission_factor"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["emission_factor"].MinValue = 0;

            // Group C
            e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];

            // emissions
            UltraGridColumn emissions = e.Layout.Bands[0].Columns.Add("emissions");

            // emissions is an unbound column added here, not part of the data table. Its value
            // comes only from its formula.
            emissions.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            emissions.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            emissions.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Example: produced 1000 kg and factor 0.03 give 30 kg. An empty operand leaves
            // nothing to multiply.
            emissions.Formula = "[produced] * [emission_factor]";

            // Group D
            e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^6");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];

            // Group documentation
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            // emissions_gg
            UltraGridColumn emissions_gg = e.Layout.Bands[0].Columns.Add("emissions_gg");

            // emissions_gg is also unbound and sits under the "D = C / 10^6" group.
            emissions_gg.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            emissions_gg.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            emissions_gg.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Converts kg to Gg: 30 kg / 1000000 = 0.00003 Gg.
            emissions_gg.Formula = "[emissions] / 1000000";

            // The NE notation-key button sits on emissions_gg, although its handler writes e_nk
            // and clears emission_factor.
            var emissionsGg = new Infragistics.Win.EditorWithText();
            EditorButton notationKeyEmissions = new EditorButton();
            notationKeyEmissions.Appearance.Image = Properties.Resources.NotationKey;
            notationKeyEmissions.Click += grid_Emissions_NK_Click;
            emissionsGg.ButtonsRight.Add(notationKeyEmissions);

            emissions_gg.Editor = emissionsGg;
            emissions_gg.ButtonDisplayStyle = ButtonDisplayStyle.Always;

            // Group documentation
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            // documentation, a_nk and e_nk stay bound but hidden. The keys are still read and
            // written through row cells by the row, update and notation-key handlers.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // Footer
            // total produced HCFC-22
            e.Layout.Bands[0].Summaries.Add("sum_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["produced"], SummaryPosition.Right);
            // "{0}" shows only the summed number, right-aligned on a light green background.
            e.Layout.Bands[0].Summaries["sum_produced"].DisplayFormat = "{0}";

            // total HFC-23 emissions 
            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.Right);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissions_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.Right);
            e.Layout.Bands[0].Summaries["sum_emissions_gg"].DisplayFormat = "{0}";

            // The footer caption is looked up by control and is set again in changeDynamicTexts.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            UltraUtilities.ApplyStyle2Grid(Grid, null);
    
            // small rowheight for produced, emissios
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
        }

        /// <summary>
        /// Called when initializing a row
        /// </summary>
        /// <param name="sender">The sender of the event <see cref="Grid"/></param>
        /// <param name="e">the event arguments</param>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // enable produced
            e.Row.Cells["produced"].Activation = Activation.AllowEdit;
            // Every row starts from the fully editable, unmarked state. This handler runs again on
            // refresh, so icons, tooltips, disabled cells and errors from an earlier key must be
            // cleared first.
            e.Row.Cells["produced"].Appearance.Image = null;
            e.Row.Cells["produced"].ToolTipText = "";

            // enable emission_factor
            e.Row.Cells["emission_factor"].Activation = Activation.AllowEdit;

            // enable emissions
            e.Row.Cells["emissions_gg"].Activation = Activation.AllowEdit;

            // reset the emissions field
            e.Row.Cells["emissions_gg"].Appearance.Image = null;
            e.Row.Cells["emissions_gg"].ToolTipText = "";

            // The row must be bound to a DataRowView. Errors are stored on the underlying DataRow,
            // and SupportDataErrorInfo shows them on the cells.
            System.Data.DataRowView dr = (System.Data.DataRowView)e.Row.ListObject;

            // An empty string removes a column error.
            dr.Row.SetColumnError("produced", "");
            dr.Row.SetColumnError("emission_factor", "");

            // Both keys are cast to string, so a DBNull key would throw here.
            string aNK = (string)e.Row.Cells["a_nk"].Value;
            string eNK = (string)e.Row.Cells["e_nk"].Value;

            #region a_nk

            // "" or C means real values are expected. A missing produced value is marked, and a
            // missing factor is marked only when no e_nk is set. Any other a_nk value disables the
            // factor and the Gg cell. Example: NO shows its icon and marks no error, even though
            // produced is empty.
            if ((aNK == "") || (aNK == "C"))
            {
                // is there a missing value for produced?
                if (e.Row.Cells["produced"].Value == DBNull.Value)
                {
                    // MissingValue is localized, so after a language change the error text follows
                    // once rows are refreshed.
                    dr.Row.SetColumnError("produced", MissingValue);
                }

                // is there a missing value for emission factor?
                if ((e.Row.Cells["emission_factor"].Value == DBNull.Value) && (eNK == ""))
                {
                    // When eNK is NE, the factor is allowed to be empty and no error is set.
                    dr.Row.SetColumnError("emission_factor", MissingValue);
                }

                // C keeps all values editable and only marks the produced cell as confidential.
                if (aNK == "C")
                {
                    e.Row.Cells["produced"].Appearance.Image = Properties.Resources.c;
                    e.Row.Cells["produced"].ToolTipText = Confidential;
                }
            }
            else
            {
                // produced itself stays editable, but grid2B9_BeforeCellUpdate refuses edits to
                // it, and the cell keeps its notation-key button.
                if (aNK == "IE")
                {
                    e.Row.Cells["produced"].Appearance.Image = Properties.Resources.ie;
                    e.Row.Cells["produced"].ToolTipText = IncludedElsewhere;
                }
                else if (aNK == "NO")
                {
                    e.Row.Cells["produced"].Appearance.Image = Properties.Resources.no;
                    e.Row.Cells["produced"].ToolTipText = NotOccuring;
                }

                // disable emission_factor
                e.Row.Cells["emission_factor"].Activation = Activation.Disabled;

                // disable the emissions field
                e.Row.Cells["emissions_gg"].Activation = Activation.Disabled;
            }

            #endregion

            #region e_nk

            // disable emission_factor
            if (eNK == "NE")
            {
                // Runs after the a_nk block, so NE disables the factor whatever a_nk holds. The NE
                // icon goes on the Gg cell, where its button sits.
                e.Row.Cells["emission_factor"].Activation = Activation.Disabled;
                e.Row.Cells["emissions_gg"].Appearance.Image = Properties.Resources.ne;
                e.Row.Cells["emissions_gg"].ToolTipText = NotEstimated;
            }
            #endregion
        }

        #endregion

        #region Texts

        /// <summary>
        /// Looks up text by numeric id.
        /// </summary>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }

        /// <summary>
        /// Looks up text by control.
        /// </summary>
        private string getText(System.Windows.Forms.Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        #endregion
        
        #region SetControls

        /// <summary>
        /// Sets the enabled property of the common controls
        /// </summary>
        /// <param name="enabled">the status</param>
        public void SetControls(bool enabled)
        {
            // Only the save-row button is affected.
            btnRowSave.Enabled = enabled;
        }

        #endregion

        #region NK

        /// <summary>
        /// Called when the user can choose the notation key
        /// </summary>
        /// <param name="sender">The sender of the event <see cref="Grid"/></param>
        /// <param name="e">the event arguments</param>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // The dialog offers the three activity keys, IE, C and NO.
            FormNotationKey dlg = new FormNotationKey();
            
            dlg.NkList.Add("IE");
            dlg.NkList.Add("C");
            dlg.NkList.Add("NO");

            dlg.ShowDialog(this);

            // Closing without OK leaves the row unchanged.
            if (dlg.DialogResult != DialogResult.OK) { return; }

            // nothing selected
            if (dlg.SelectedNotationKey == null) 
            { 
                // OK with no selection clears a_nk, so the next grid_InitializeRow treats the row
                // as normal entry again. Values that were cleared earlier are not restored.
                grid2B9.ActiveRow.Cells["a_nk"].Value = "";
                return;
            }
            
            // somthing selected
            if ((dlg.SelectedNotationKey.NotationKeyAbbreviation == "IE") || (dlg.SelectedNotationKey.NotationKeyAbbreviation == "NO"))
            {
                // First discards the pending editor text of the cell whose button was pressed, so
                // typed text is not committed over the cleared value.
                grid2B9.ActiveCell.CancelUpdate();
                // produced is cleared and emission_factor emptied. a_nk is written after these
                // clears, and e_nk is reset so an earlier NE does not linger on an IE or NO row.
                grid2B9.ActiveRow.Cells["produced"].CancelUpdate();
                grid2B9.ActiveRow.Cells["produced"].Value = System.DBNull.Value;
                grid2B9.ActiveRow.Cells["emission_factor"].Value = System.DBNull.Value;
                grid2B9.ActiveRow.Cells["a_nk"].Value = dlg.SelectedNotationKey.NotationKeyAbbreviation;
                grid2B9.ActiveRow.Cells["e_nk"].Value = "";
            }
            else if (dlg.SelectedNotationKey.NotationKeyAbbreviation == "C")
            {
                // Confidential rows keep their values; only the key changes.
                grid2B9.ActiveRow.Cells["a_nk"].Value = "C";
            }
        }

        /// <summary>
        /// Called when the user can choose the notation key
        /// </summary>
        /// <param name="sender">The sender of the event <see cref="Grid"/></param>
        /// <param name="e">the event arguments</param>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            FormNotationKey dlg = new FormNotationKey();

            // NE is the only key offered for emissions.
            dlg.NkList.Add("NE");

            dlg.ShowDialog(this);

            if (dlg.DialogResult != DialogResult.OK) { return; }
            
            // nothing selected
            if (dlg.SelectedNotationKey == null)
            {
                // Clearing e_nk re-enables the factor cell, which is then flagged as missing if it
                // is empty.
                grid2B9.ActiveRow.Cells["e_nk"].Value = "";
                return;
            }

            // somthing selected
            if (dlg.SelectedNotationKey.NotationKeyAbbreviation == "NE")
            {
                // The factor is emptied because NE replaces it, which leaves the emissions formula
                // without an operand.
                grid2B9.ActiveRow.Cells["emission_factor"].Value = System.DBNull.Value;
                grid2B9.ActiveRow.Cells["e_nk"].Value = "NE";
            }
        }

        #endregion

        #region Actions

        private void changeStaticTexts()
        {
            // Legend labels get a ": " suffix and the delete button gets "...". The value labels
            // for sector, category, subcategory and sheet are not touched here.
            gbxWorksheet.Text = getText(gbxWorksheet);

            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));

            // gbxData
            gbxData.Text = getText(gbxData);

            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = String.Format("{0}...", getText(btnDelSelRows));
            btnRowSave.Text = getText(btnRowSave);

            // This button's text is looked up by id, not by control.
            btnTSEntry.Text = getText(1242);
        }

        private void changeDynamicTexts()
        {

            if (Grid != null)
            {
                // Header captions are set only once grid_InitializeLayout has created band 0 and
                // its groups.
                if ((Grid.DisplayLayout != null) && (Grid.DisplayLayout.Bands != null) && (Grid.DisplayLayout.Bands.Count > 0) &&
                    (Grid.DisplayLayout.Bands[0].Groups != null) && (Grid.DisplayLayout.Bands[0].Groups.Count > 0))
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                if ((Grid.Rows != null) && (Grid.Rows.Count > 0))
                    {
                        // Fires grid_InitializeRow for every row, so tooltips and error texts take
                        // the new language.
                        Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                    }

                if ((Grid.DisplayLayout != null) && (Grid.DisplayLayout.Bands != null) && (Grid.DisplayLayout.Bands.Count > 0))
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }

            // The drop-down columns exist only after OnUCActivate has bound its table.
            if ((EmissionFactors.DisplayLayout != null) && (EmissionFactors.DisplayLayout.Bands != null) && (EmissionFactors.DisplayLayout.Bands.Count > 0) &&
                (EmissionFactors.DisplayLayout.Bands[0].Columns != null) && (EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0))
            {
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Only the colX captions are localized. The letter groups and formula captions keep
            // their fixed text.
            gc["colA"].Header.Caption = Produced;
            gc["colB"].Header.Caption = EmissionFactor;
            gc["colC"].Header.Caption = Emissions;
            gc["colD"].Header.Caption = EmissionsGg;
        }


        private void setEFColumnTexts(ColumnsCollection cc)
        {
            // Column keys must match the EF table columns used in
            // EmissionFactors_InitializeLayout.
            cc["technology"].Header.Caption = Technology;
            cc["ef_value"].Header.Caption = EFValue;
        }
        #endregion

        #region IGasContrl Members

        private void raiseSelectedGasChanged(Gas gas)
        {
            // The event is raised only when at least one handler is attached.
            if (SelectedGasChanged != null) 
            { 
                SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });    
            }
        }

        /// <summary>
        /// Called when the gas has changed
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// The currently selected gas
        /// </summary>
        public Gas SelectedGas
        {
            // Always returns the CHF3 item, the same gas that OnUCActivate announces.
            get { return Data4UC.MngGas.GetItem("Formulae", "CHF3"); }
        }

        #endregion

        private void ucTP2B9_Load(object sender, EventArgs e)
        {
            // Runs on Load, so Data4UC must already be assigned.
            changeStaticTexts();
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog gets this control and the shared worksheet and is shown modally.
            FormTimeseriesDataEntry dlg = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            dlg.ShowDialog(this);
            // Reruns the full activation after the dialog closes. The grid and drop-down are
            // refilled from the provider, and the CHF3 gas event is raised again.
            this.OnUCActivate();
        }
    } // class
} // namespace
