/*
 * Shows one emissions worksheet as a grid in which each row's emissions are computed as produced
 * amount times emission factor and then converted to Gg, with the divisor set by the selected gas.
 * Committing a gas in cbxGas drives the flow: the sheet label changes, SelectedGasChanged is
 * raised, the emission-factor dropdown is rebound to a table for the current IPCC category and
 * gas, and Data4UC.FillData fills the grid. Binding the grid runs grid_InitializeLayout, which
 * builds the grouped headers and computed columns, and grid_InitializeRow, which applies
 * notation-key rules row by row. Data4UC must be set before the control loads, because loading,
 * layout and every text lookup go through it.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;

using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

#endregion

namespace PRILANIX
{
    public partial class ucTP2B8d : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Private fields

        /// <summary>
        /// Created once in the constructor and used as the value list of the proc_type column; only
        /// its data source is replaced on each gas change.
        /// </summary>
        private UltraDropDown emissionFactors;
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Backing field for the Initialization property; OnUCActivate sets it to true and then
        /// straight back to false.
        /// </summary>
        private bool initialization;

        #endregion

        #region Event - SelectedGasChanged
        /// <summary>
        /// Raised from cbxGas_SelectionChangeCommitted after the sheet label is updated and before
        /// the emission-factor table and grid data are reloaded.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// The null check skips raising when nothing has subscribed.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, new GasArgs() {SelectedGas = gas});
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Source of color-scheme and language notifications; the handlers attached in the
        /// constructor stay attached until OnUCDeactivate.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// InitializeComponent must run first so cbxGas and the grid exist before handlers are
        /// attached; eventDistributor is dereferenced at once, so it must not be null.
        /// </summary>
        public ucTP2B8d(IEventDistributor eventDistributor)
        {
            InitializeComponent();

            Initialization = false;

            EventDistributor = eventDistributor;

            // The dropdown has no data yet; its InitializeLayout handler runs once a data source
            // is bound in cbxGas_SelectionChangeCommitted.
            EmissionFactors = new UltraDropDown();
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);

            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;

            // SelectionChangeCommitted fires only on user selection, not on programmatic changes,
            // which is why OnUCActivate and btnTSEntry_Click reach this handler by calling it
            // directly.
            cbxGas.SelectionChangeCommitted += new EventHandler(cbxGas_SelectionChangeCommitted);
        }

        /// <summary>
        /// Static labels are re-read first, then grid and dropdown captions, so both pick up texts
        /// for the new language.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Each grid is checked for null because the handler can run before layout has created
        /// them.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
                UltraUtilities.ApplyStyle2Grid(Grid, e);

            if (EmissionFactors != null)
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
        }

        /// <summary>
        /// Display and value member are both "process", so the proc_type cell stores the same text
        /// that the dropdown shows. The column keys used here must exist in the table returned by
        /// GetEFTable.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            EmissionFactors.DisplayMember = "process";
            EmissionFactors.ValueMember = "process";

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;

            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Bands[0].ColHeaderLines = 2;

            e.Layout.Bands[0].Columns["process"].CellMultiLine = DefaultableBoolean.True;
            // Merging lets consecutive rows with the same process show as one tall cell.
            e.Layout.Bands[0].Columns["process"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["process"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["process"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["process"].Width = 200;
            e.Layout.Bands[0].Columns["cat_sel"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["fs_consumption"].CellAppearance.TextHAlign = HAlign.Center;

            // For CH4 the catalyst-selectivity and feedstock columns are hidden, leaving process
            // and emission factor visible.
            if (Data4UC.SelectedGas.Formulae == "CH4")
            {
                e.Layout.Bands[0].Columns["cat_sel"].Hidden = true;
                e.Layout.Bands[0].Columns["fs_consumption"].Hidden = true;
            }

            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Center;

            // Captions are set after the layout because the EmissionFactor caption depends on the
            // gas selected when binding happens.
            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);

            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }
        #endregion

        #region methods from IWorksheetUC

        /// <summary>
        /// Replays a gas commit so the emission-factor table and grid data reload for the current
        /// selection; when no Gas is selected the handler returns without reloading.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            Initialization = false;

            cbxGas_SelectionChangeCommitted(cbxGas, new EventArgs());
        }

        /// <summary>
        /// After this call, color and language changes no longer reach this instance; only the
        /// constructor attaches these handlers, so activating again does not reattach them.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        #endregion


        #region properties from IWorksheetUC

        public Boolean Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        public UltraDropDown EmissionFactors
        {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }

        public UltraGrid Grid
        {
            get { return grid2B8d; }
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

        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        /// <summary>
        /// Read straight from the label, so it yields the designer text unless the label is changed
        /// elsewhere.
        /// </summary>
        public String Sector
        {
            get { return lblSector.Text; }
        }

        /// <summary>
        /// The setter trims, so a null value throws rather than clearing the label.
        /// </summary>
        public String Category
        {
            get { return lblCategory.Text; }
            set { lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Returns the combined CO2 and CH4 title in every case, even though
        /// cbxGas_SelectionChangeCommitted swaps lblSheet to a single-gas title.
        /// </summary>
        public String Sheet
        {
            get { return "CO2 and CH4 Emissions from Ethylene Oxide Production"; }
        }

        public String SubCategory
        {
            get { return lblSubCategory.Text; }
            set { lblSubCategory.Text = value.Trim(); }
        }
        /// <summary>
        /// These text properties fetch a string by id through Data4UC on every read, so captions
        /// built from them follow the current language.
        /// </summary>
        private String Remark
        {
            get { return getText(144); }
        }

        private String NK
        {
            get { return getText(202); }
        }
        private String MissingValue
        {
            get { return getText(166); }
        }

        private String NotEstimated
        {
            get { return getText(214); }
        }

        private String Uncertainties
        {
            get { return getText(174); }
        }

        private String ProcessType
        {
            get { return String.Format("{0}", getText(273)); }
        }
        private String Produced
        {
            // Argument {1} is placed first, so the result is the first text, a line break, then
            // the unit in parentheses, for example "Produced\n(t)" if the two texts were
            // "Produced" and "t".
            get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(293), getText(158)); }
        }
        /// <summary>
        /// CO2 builds its unit from two texts, CH4 uses a fixed "kg CH4/" prefix, and any other gas
        /// yields an empty caption.
        /// </summary>
        private String EmissionFactor
        {
            get
            {
                if (Data4UC.SelectedGas.Formulae == "CO2")
                    return String.Format("{1}{0}({2}/{3})", Environment.NewLine, getText(220), getText(160), getText(294));

                if (Data4UC.SelectedGas.Formulae == "CH4")
                    return String.Format("{1}{0}(kg CH4/{2})", Environment.NewLine, getText(220), getText(294));

                return "";
            }
        }
        private String Emissions
        {
            get
            {
                if (Data4UC.SelectedGas.Formulae == "CO2")
                    return String.Format("{1}{0}({2})", Environment.NewLine, getText(163), getText(160));

                if (Data4UC.SelectedGas.Formulae == "CH4")
                    return String.Format("{1}{0}(kg)", Environment.NewLine, getText(203));

                return "";
            }
        }

        /// <summary>
        /// The unit label here is fixed as Gg of the gas, matching the division applied to the
        /// emissions_gg column in grid_InitializeLayout.
        /// </summary>
        private String EmissionsGg
        {
            get
            {
                if (Data4UC.SelectedGas.Formulae == "CO2")
                    return String.Format("{1}{0}(Gg CO2)", Environment.NewLine, getText(163));

                if (Data4UC.SelectedGas.Formulae == "CH4")
                    return String.Format("{1}{0}(Gg CH4)", Environment.NewLine, getText(203));

                return "";
            }
        }

        private String IncludedElsewhere
        {
            get { return getText(237); }
        }

        private String Confidential
        {
            get { return getText(238); }
        }

        private String NotOccuring
        {
            get { return getText(239); }
        }

        private String ProcessConfiguration
        {
            get { return getText(510); }
        }

        private String CatalystSelectivity
        {
            get { return getText(523); }
        }

        private String FeedstockConsumption
        {
            get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(524), getText(525)); }
        }
        #endregion

        #region events for UltraGrid

        /// <summary>
        /// Rejects any edit of the produced cell while the row's activity notation key is IE or NO,
        /// so such rows keep no produced value; other columns pass through.
        /// </summary>
        private void grid2B8d_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            var a_nk = (String) e.Cell.Row.Cells["a_nk"].Value;

            if (e.Cell.Column.Key == "produced")
            {
                if (a_nk == "IE" || a_nk == "NO")
                    e.Cancel = true;
            }
        }
        /// <summary>
        /// Builds a three-level header in group layout: top groups with the letters A to D, middle
        /// groups with gas-dependent captions, and bottom groups with formula captions, with each
        /// data column placed under a bottom group. For example, produced sits under fA, which sits
        /// under colA, which sits under grpA captioned "A".
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnBottom;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;

            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // MULTIROWLAYOUT HAS TO BE USED !!!
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            // Plain column headers are hidden because the nested group headers carry all captions.
            e.Layout.Bands[0].ColHeadersVisible = false;

            e.Layout.Bands[0].Groups.Add("grp1", "");
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Middle row of headers; setGridHeaderTexts rewrites these same captions when the
            // language changes.
            e.Layout.Bands[0].Groups.Add("col1", ProcessType);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("colA", Produced);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("colB", EmissionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("colC", Emissions);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("colD", EmissionsGg);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];

            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // Bottom row of headers; only fC and fD show formulas, and their text must agree with
            // the Formula strings set on the computed columns below.
            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];

            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];

            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];

            e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];

            // The fD caption mirrors the divisor in ncolD's formula: 10^3 for CO2 and 10^6 for
            // CH4.
            if (Data4UC.SelectedGas.Formulae == "CO2") e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^3");
            else if (Data4UC.SelectedGas.Formulae == "CH4") e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^6");

            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];

            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];
            
            // PUT COLUMNS TO GROUPS
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            // The Tag names the dropdown column whose value grid_CellListSelect copies into
            // emission_factor when a process is picked from EmissionFactors.
            e.Layout.Bands[0].Columns["proc_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            e.Layout.Bands[0].Columns["proc_type"].Tag = "ef_value";
            e.Layout.Bands[0].Columns["proc_type"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["proc_type"].Width = 300;

            e.Layout.Bands[0].Columns["produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["produced"].CellAppearance.TextHAlign = HAlign.Center;
            // NK button (NOT OCCURING)
            EditorWithText cuEditorB = new EditorWithText();
            // The editor button on produced opens the activity notation-key dialog and appears
            // only when the cell is active.
            EditorButton cuButtonB = new EditorButton();
            cuButtonB.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
            cuButtonB.Click += new EditorButtonEventHandler(grid_Activity_NK_Click);
            cuEditorB.ButtonsRight.Add(cuButtonB);
            e.Layout.Bands[0].Columns["produced"].Editor = cuEditorB;
            e.Layout.Bands[0].Columns["produced"].ButtonDisplayStyle = ButtonDisplayStyle.OnCellActivation;
            // A minimum of 0 makes the grid reject negative produced amounts.
            e.Layout.Bands[0].Columns["produced"].MinValue = 0;

            e.Layout.Bands[0].Columns["emission_factor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["emission_factor"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["emission_factor"].MinValue = 0;

            // Computed column that is not part of the bound data: produced 200 with
            // emission_factor 1.5 gives emissions 300.
            UltraGridColumn ncolC = e.Layout.Bands[0].Columns.Add("emissions");
            ncolC.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            ncolC.CellAppearance.BackColor = Color.LightGreen;
            ncolC.CellAppearance.TextHAlign = HAlign.Center;
            ncolC.Formula = "[produced] * [emission_factor]";
            ncolC = null;

            // Converts emissions to Gg: for CO2, 300 divided by 1000 gives 0.3; for CH4, 300 kg
            // divided by 1000000 gives 0.0003.
            UltraGridColumn ncolD = e.Layout.Bands[0].Columns.Add("emissions_gg");
            ncolD.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            ncolD.CellAppearance.BackColor = Color.LightGreen;
            ncolD.CellAppearance.TextHAlign = HAlign.Center;
            // Every gas other than CO2 takes the divisor of 1000000, although the fD caption is
            // added only for CO2 and CH4.
            if (Data4UC.SelectedGas.Formulae == "CO2") ncolD.Formula = "[emissions] / 1000";
            else ncolD.Formula = "[emissions] / 1000000";

            // NK button (NOT OCCURING)
            EditorWithText cuEditorN = new EditorWithText();
            // This button sits on the computed Gg column and opens the emissions notation-key
            // dialog, which offers only NE.
            EditorButton cuButtonN = new EditorButton();
            cuButtonN.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
            cuButtonN.Click += new EditorButtonEventHandler(grid_Emissions_NK_Click);
            cuEditorN.ButtonsRight.Add(cuButtonN);
            ncolD.Editor = cuEditorN;
            ncolD.ButtonDisplayStyle = ButtonDisplayStyle.OnCellActivation;

            // Documentation action buttons go under the fDoc group, and the raw documentation and
            // notation-key columns are then hidden, since the keys are shown through cell images
            // instead.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // Footer totals for produced, emissions and Gg emissions, each shown as a plain value
            // with format "{0}".
            e.Layout.Bands[0].Summaries.Add("sum_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["produced"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_produced"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_emissions_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions_gg"].DisplayFormat = "{0}";

            // The footer caption is looked up by the grid control itself, not by a numeric id.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // group height ...
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
        }

        /// <summary>
        /// Rows are reinitialized repeatedly, including after the language refresh, so each run
        /// first restores the editable state and clears images, tooltips and column errors before
        /// applying the notation-key rules again.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            e.Row.Cells["produced"].Activation = Activation.AllowEdit;
            e.Row.Cells["produced"].Appearance.Image = null;
            e.Row.Cells["produced"].ToolTipText = "";
            e.Row.Cells["emission_factor"].Activation = Activation.AllowEdit;
            e.Row.Cells["emissions_gg"].Activation = Activation.AllowEdit;
            e.Row.Cells["emissions_gg"].Appearance.Image = null;
            e.Row.Cells["emissions_gg"].ToolTipText = "";

            // Errors are set on the underlying DataRow, and the grid shows them because
            // SupportDataErrorInfo is set to RowsAndCells in the layout.
            var dsrow = (DataRowView) e.Row.ListObject;
            dsrow.Row.SetColumnError("produced", "");
            dsrow.Row.SetColumnError("emission_factor", "");

            // Both keys are read as strings, with an empty string meaning no key set.
            var a_nk = (String)e.Row.Cells["a_nk"].Value;
            var e_nk = (String)e.Row.Cells["e_nk"].Value;

            // An empty key or C means activity data is expected, so a missing produced value is
            // flagged; a missing emission factor is flagged only when no emissions key is set.
            if (a_nk == "" || a_nk == "C")
            {
                if (e.Row.Cells["produced"].Value == DBNull.Value)
                    dsrow.Row.SetColumnError("produced", MissingValue);

                if (e.Row.Cells["emission_factor"].Value == DBNull.Value && e_nk == "")
                    dsrow.Row.SetColumnError("emission_factor", MissingValue);

                if (a_nk == "C")
                {
                    e.Row.Cells["produced"].Appearance.Image = PRILANIX.Properties.Resources.c;
                    e.Row.Cells["produced"].ToolTipText = Confidential;
                }
            }
            else
            {
                if (a_nk == "IE")
                {
                    e.Row.Cells["produced"].Appearance.Image = PRILANIX.Properties.Resources.ie;
                    e.Row.Cells["produced"].ToolTipText = IncludedElsewhere;
                }
                else if (a_nk == "NO")
                {
                    e.Row.Cells["produced"].Appearance.Image = PRILANIX.Properties.Resources.no;
                    e.Row.Cells["produced"].ToolTipText = NotOccuring;
                }

                e.Row.Cells["emission_factor"].Activation = Activation.Disabled;
                e.Row.Cells["emissions_gg"].Activation = Activation.Disabled;
            }

            // NE applies independently of the activity key, disabling the emission factor even on
            // rows with produced data and marking the Gg cell with its image and tooltip.
            if (e_nk == "NE")
            {
                e.Row.Cells["emission_factor"].Activation = Activation.Disabled;
                e.Row.Cells["emissions_gg"].Appearance.Image = PRILANIX.Properties.Resources.ne;
                e.Row.Cells["emissions_gg"].ToolTipText = NotEstimated;
            }
        }
        #endregion

        #region module specific methods

        /// <summary>
        /// Both overloads pass straight to Data4UC, so every caption and message in this control
        /// depends on Data4UC having been set.
        /// </summary>
        private String getText(Int32 id)
        {
            return Data4UC.getText(id);
        }

        private String getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }
        #endregion

        #region control specific methods

        /// <summary>
        /// Only the save-row button follows the flag; the other buttons are left as they are.
        /// </summary>
        public void SetControls(Boolean enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// SelectedValue is the Gas item itself here, since uc_Load sets no ValueMember; if nothing
        /// is selected the method returns and nothing reloads.
        /// </summary>
        private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var gas = cbxGas.SelectedValue as Gas;

            if (gas == null) return;

            // A gas other than CO2 or CH4 leaves the sheet label unchanged.
            switch (gas.Formulae)
            {
                case "CO2":
                    lblSheet.Text = "CO2 Emissions from Ethylene Oxide Production";
                    break;
                case "CH4":
                    lblSheet.Text = "CH4 Emissions from Ethylene Oxide Production";
                    break;
            }

            raiseSelectedGasChanged(gas);

            // Clearing the data source first forces the dropdown to rebind, and its layout handler
            // runs again with captions for the new gas.
            EmissionFactors.DataSource = null;
            // The emission-factor table is keyed by the current IPCC category code and the
            // selected gas id; it is bound before FillData so the grid layout finds the dropdown
            // already filled.
            EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams
                {
                    IpccCode = Data4UC.SelectedIPCCCategory.IpccCode,
                    GasId = SelectedGas.Id
                });
            Data4UC.FillData(this);
        }

        #endregion

        #region Notation key handlers

        /// <summary>
        /// The dialog offers IE, C and NO. Choosing OK with no key clears a_nk; cancelling leaves
        /// the row untouched.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            var frm = new FormNotationKey();
            frm.NkList.Add("IE");
            frm.NkList.Add("C");
            frm.NkList.Add("NO");

            frm.ShowDialog(this);

            if (frm.DialogResult != DialogResult.OK) return;

            if (frm.SelectedNotationKey == null)
            {
                grid2B8d.ActiveRow.Cells["a_nk"].Value = "";
            }
            else if (frm.SelectedNotationKey.NotationKeyAbbreviation == "IE" ||
                frm.SelectedNotationKey.NotationKeyAbbreviation == "NO")
            {
                // The notation-key button sits on the produced cell, so that is the active cell
                // here. Cancelling first drops any text still in its editor so the cleared value
                // stands.
                grid2B8d.ActiveCell.CancelUpdate();
                // The produced cell is cancelled explicitly as well, then produced and emission
                // factor are emptied and the chosen key stored, with any emissions key cleared.
                grid2B8d.ActiveRow.Cells["produced"].CancelUpdate();
                grid2B8d.ActiveRow.Cells["produced"].Value = DBNull.Value;
                grid2B8d.ActiveRow.Cells["emission_factor"].Value = DBNull.Value;
                grid2B8d.ActiveRow.Cells["a_nk"].Value = frm.SelectedNotationKey.NotationKeyAbbreviation;
                grid2B8d.ActiveRow.Cells["e_nk"].Value = "";
            }
            else if (frm.SelectedNotationKey.NotationKeyAbbreviation == "C")
            {
                // C keeps the entered values and only marks them, so grid_InitializeRow still
                // checks for missing data and shows the confidential image.
                grid2B8d.ActiveRow.Cells["a_nk"].Value = "C"; 
            }


        }

        /// <summary>
        /// Only NE is offered. It empties the emission factor and sets e_nk, while OK with no key
        /// clears e_nk; cancelling changes nothing.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            var frm = new FormNotationKey();
            frm.NkList.Add("NE");

            frm.ShowDialog(this);

            if (frm.DialogResult != DialogResult.OK) return;

            if (frm.SelectedNotationKey == null)
            {
                grid2B8d.ActiveRow.Cells["e_nk"].Value = "";
            }
            else if (frm.SelectedNotationKey.NotationKeyAbbreviation == "NE")
            {
                grid2B8d.ActiveRow.Cells["emission_factor"].Value = DBNull.Value;
                grid2B8d.ActiveRow.Cells["e_nk"].Value = "NE";
            }


        }
        #endregion

        #region Column list event handlers

        /// <summary>
        /// Runs for any cell whose value list is an UltraDropDown, which in this layout is the
        /// proc_type column.
        /// </summary>
        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
            if (!(e.Cell.ValueListResolved is UltraDropDown)) return;

            var cuEditor = (UltraDropDown)e.Cell.ValueListResolved;

            // When the utility reports that the selection already exists, the user is warned and
            // emission_factor is left unchanged.
            if (UltraUtilities.DefaultExists(e.Cell))
            {
                MessageBox.Show(String.Format("{0} {1}", e.Cell.Text, getText(1577)), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Copying ef_value into the row feeds the emissions formula, so picking a process
            // immediately recomputes columns C and D.
            e.Cell.Row.Cells["emission_factor"].Value = cuEditor.ActiveRow.Cells["ef_value"].Value;
        }

        /// <summary>
        /// Edits being cancelled are skipped; otherwise only proc_type edits go to the duplicate
        /// check, which receives the event args and so can stop the exit.
        /// </summary>
        private void grid2B8d_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            if (e.CancellingEditOperation == true) return;

            if (Grid.ActiveCell.Column.Key == "proc_type")
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, null, null);
            }
        }
        #endregion

        #region helper methods for changing static and dynamic texts

        /// <summary>
        /// Legend labels get a ": " suffix and the delete button gets "...", with the base texts
        /// looked up by control.
        /// </summary>
        private void changeStaticTexts()
        {
            // worksheet
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));

            // data
            gbxData.Text = getText(gbxData);

            lblGas.Text = getText(247);

            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = String.Format("{0}...", getText(btnDelSelRows));
            btnRowSave.Text = getText(btnRowSave);
            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// Each guard lets this run before any data is bound, for example on a language change
        /// before the first gas commit. Refreshing with FireInitializeRow reruns grid_InitializeRow
        /// so the tooltips pick up the new texts.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 &&
                    Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);

                if (Grid.Rows != null && Grid.Rows.Count > 0)
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            }

            if (EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands != null && EmissionFactors.DisplayLayout.Bands.Count > 0 && EmissionFactors.DisplayLayout.Bands[0].Columns != null && EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// Captions are rebuilt from the gas-dependent properties, so they also follow the
        /// currently selected gas.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            if (gc["col1"] != null) gc["col1"].Header.Caption = ProcessType;
            gc["colA"].Header.Caption = Produced;
            gc["colB"].Header.Caption = EmissionFactor;
            gc["colC"].Header.Caption = Emissions;
            gc["colD"].Header.Caption = EmissionsGg;
        }

        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["process"].Header.Caption = ProcessConfiguration;
            cc["cat_sel"].Header.Caption = CatalystSelectivity;
            cc["fs_consumption"].Header.Caption = FeedstockConsumption;
            cc["ef_value"].Header.Caption = EmissionFactor;
        }
        #endregion

        #region Properties

        /// <summary>
        /// The items are the Gas objects added to the binding source in uc_Load; with no selection
        /// this returns null.
        /// </summary>
        public Gas SelectedGas
        {
            get { return (Gas)cbxGas.SelectedItem; }
        }

        #endregion

        /// <summary>
        /// Texts are set first, then the gas list is built through MngGas with "CO2" and "CH4"
        /// passed as arguments and each item it hands back added to the binding source; the grid
        /// stays empty until a gas is committed or OnUCActivate runs.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();

            var bs = new BindingSource();
            Data4UC.MngGas.LoopAndExecute("Formulae", x => bs.Add(x), new[] {"CO2"}, new[] { "CH4" });
            cbxGas.DataSource = bs;
            cbxGas.DisplayMember = "FullName";
        }

        /// <summary>
        /// The time-series dialog is modal and gets this control and the shared worksheet;
        /// afterwards OnUCActivate reloads the grid for the current gas so edits made in the dialog
        /// show.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            var frmTSDataEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frmTSDataEntry.ShowDialog(this);
            OnUCActivate();
        }
    }
}
