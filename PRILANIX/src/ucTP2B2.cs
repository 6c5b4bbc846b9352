/*
 * Provides a data-entry worksheet for one N2O source: each grid row holds an amount produced and
 * an emission factor chosen from a drop-down, and grid formulas derive emissions in kg and Gg,
 * with column sums in a footer. All texts, the emission-factor table and the row data come from
 * Data4UC, which must be set before the control loads or activates. OnUCActivate raises the gas
 * event, rebinds the factor drop-down for the selected IPCC category and N2O, then calls
 * Data4UC.FillData with this control. Language and color-scheme events from the distributor
 * relabel and restyle the grid and the drop-down until OnUCDeactivate detaches them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using MimeVex.Common.Events;
using Spirit.TranslationManager;

namespace PRILANIX
{
    public partial class ucTP2B2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Backing field for Translator only; the control's own texts are fetched through
        /// Data4UC.getText instead.
        /// </summary>
        private ITranslator trans;
        /// <summary>
        /// Drop-down created in the constructor and used as the ValueList of the ef_value column;
        /// only that first instance has the InitializeLayout handler, so an instance assigned
        /// through EmissionFactors does not get it.
        /// </summary>
        private UltraDropDown emissionFactors;
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// True only between the start of OnUCActivate and the call to FillData.
        /// </summary>
        private bool initialization;

        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// eventDistributor must not be null, since both event subscriptions below dereference it;
        /// they stay in place until OnUCDeactivate runs.
        /// </summary>
        public ucTP2B2(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            initialization = false;
            EventDistributor = eventDistributor;
            emissionFactors = new UltraDropDown();
            // Attached before any DataSource is set, so the handler runs on the first binding.
            emissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);
        }

        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            // Both steps read texts through Data4UC, so a language change before Data4UC is set
            // throws NullReferenceException.
            changeStaticTexts();
            changeDynamicTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            if (emissionFactors != null)
                UltraUtilities.ApplyStyle2Grid(emissionFactors, e);
        }

        /// <summary>
        /// Runs on each binding of the drop-down and expects the bound table to have the columns
        /// prod_process and value.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            ((UltraDropDownBase)emissionFactors).DisplayMember = "value";
            ((UltraDropDownBase)emissionFactors).ValueMember = "value";

            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            // Two header lines leave room for the N2OEmissionFactor caption, which contains a line
            // break.
            e.Layout.Bands[0].ColHeaderLines = 2;

            e.Layout.Bands[0].Columns["prod_process"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["prod_process"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["prod_process"].CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["prod_process"].Width = 250;
            e.Layout.Bands[0].Columns["value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;

            // Captions are set here on every binding, so each rebind in OnUCActivate picks up the
            // current language.
            setEFColumnTexts(emissionFactors.DisplayLayout.Bands[0].Columns);

            // Passes null where OnColorSchemeChanged passes the event args.
            UltraUtilities.ApplyStyle2Grid(emissionFactors, null);
        }

        public void OnUCActivate()
        {
            // Initialization stays true while the gas event is raised and the drop-down is
            // rebound, and is set back to false before FillData.
            Initialization = true;
            raiseSelectedGasChanged(new GasArgs { SelectedGas = SelectedGas });

            // Clearing the binding first makes the next assignment a change even when GetEFTable
            // returns the same table object.
            emissionFactors.DataSource = null;
            // Data4UC.SelectedIPCCCategory must be set; the factors are filtered by that
            // category's code and the N2O gas id.
            emissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode, GasId = SelectedGas.Id });

            Initialization = false;
            Data4UC.FillData(this);
        }

        public void OnUCDeactivate()
        {
            // Removing with new delegate instances works because delegates compare equal by target
            // and method. OnUCActivate does not subscribe again; only the constructor does.
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);
        }

        public bool Initialization { get { return initialization; } set { initialization = value; } }
        public IData4WorksheetUC Data4UC { get { return data4UC; } set { data4UC = value; } }
        public ITranslator Translator { get { return trans; } set { trans = value; } }
        public UltraDropDown EmissionFactors { get { return emissionFactors; } set { emissionFactors = value; } }

        public UltraGrid Grid { get { return grid2B2; } }
        /// <summary>
        /// This worksheet has no fuel-type or gas combo, so callers get null.
        /// </summary>
        public ComboBox FuelTypes { get { return null; } }
        public ComboBox GasWTS { get { return null; } }

        public Button BtnRowSave { get { return btnRowSave; } }
        public Button BtnDelRows { get { return btnDelSelRows; } }
        public Button BtnUncertainties { get { return btnUncertainties; } }

        public string Sector { get { return lblSector.Text; }}
        /// <summary>
        /// The setter trims its value, so assigning null throws NullReferenceException.
        /// </summary>
        public string Category { get { return lblCategory.Text; } set { this.lblCategory.Text = value.Trim(); } }
        public string SubCategory { get { return lblSubCategory.Text; } set { this.lblSubCategory.Text = value.Trim(); } }
        public string Sheet { get { return lblSheet.Text; } }

        /// <summary>
        /// Each caption is rebuilt from Data4UC text ids on every read, with the unit in
        /// parentheses after a line break, so it follows the current language.
        /// </summary>
        string NitricAcidProduced { get { return string.Format("{0}\n\r({1})", getText(241), getText(158)); } }
        string EmissionFactor { get { return string.Format("{0}\n\r({1})", getText(220), getText(242)); } }
        string N2OEmissions { get { return string.Format("{0}\n\r(kg)", getText(205)); } }
        string N2OEmissionsGg { get { return string.Format("{0}\n\r(Gg)", getText(205)); } }
        private string Remark { get { return getText(144); } }

        string ProductionProcess { get { return getText(487); } }
        /// <summary>
        /// The arguments are placed out of order: "N2O ", then text 220, a newline, and text 531 in
        /// parentheses.
        /// </summary>
        string N2OEmissionFactor { get { return string.Format("N2O {1}{0}({2})", Environment.NewLine, getText(220), getText(531)); } }


        /// <summary>
        /// Builds a three-tier group header above the data: a letter tier (A–D), a translated
        /// caption tier, and a formula tier. Column headers are hidden, so these groups form the
        /// whole header.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;

            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // These caption groups are keyed colA–colD; setGridHeaderTexts relies on these keys
            // when the language changes.
            e.Layout.Bands[0].Groups.Add("colA", NitricAcidProduced);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("colB", EmissionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC", N2OEmissions);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("colD", N2OEmissionsGg);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // The bottom tier shows the formula for each computed column and is left blank for the
            // input columns.
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
            e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^6");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            e.Layout.Bands[0].Columns["na_produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["na_produced"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["na_produced"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // A MinValue of 0 rejects negative production amounts.
            e.Layout.Bands[0].Columns["na_produced"].MinValue = 0;
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["na_produced"], grid_Activity_NK_Click);

            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["ef_value"].Tag = "ef_value";
            // Binding the drop-down lets the user pick a factor row whose value is stored in this
            // cell.
            e.Layout.Bands[0].Columns["ef_value"].ValueList = emissionFactors;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;

            // Unbound column computed by the grid. Example: na_produced 2000 and ef_value 7 give
            // em_kg 14000.
            UltraGridColumn c = e.Layout.Bands[0].Columns.Add("em_kg");
            c.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            c.CellAppearance.BackColor = Color.LightGreen;
            c.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            c.Formula = "[na_produced] * [ef_value]";
            e.Layout.Bands[0].Columns["em_kg"].Tag = UltraUtilities.ColumnTag.total;

            // Continuing the example, 14000 / 1000000 gives em_gg 0.014, matching the "D = C /
            // 10^6" caption.
            c = e.Layout.Bands[0].Columns.Add("em_gg");
            c.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            c.CellAppearance.BackColor = Color.LightGreen;
            c.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            c.Formula = "[em_kg] / 1000000";
            e.Layout.Bands[0].Columns["em_gg"].Tag = UltraUtilities.ColumnTag.total_gg;

            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["em_gg"], grid_Emissions_NK_Click);

            // The action buttons are placed under the fDoc group.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // These columns are hidden but stay in the band: InitializeRow and
            // BeforeCellDeactivate read a_nk and e_nk.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // Three sums are added: production, kg and Gg. The "{0}" format shows each bare sum
            // without a label.
            e.Layout.Bands[0].Summaries.Add("sum_na_produced", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["na_produced"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_na_produced"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_em_kg", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["em_kg"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_kg"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_em_gg", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            UltraUtilities.ApplyStyle2Grid(grid2B2, null);
            // Gives the colA caption group a label 100 pixels high.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
        }

        /// <summary>
        /// A DBNull a_nk or e_nk is passed as null, which counts as no key.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e) { UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, ((DataRowView)e.Row.ListObject).Row, e.Row.Cells["a_nk"].Value as string, e.Row.Cells["e_nk"].Value as string); }

        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // The key column names are passed in by name, so renaming a_nk or e_nk in the data
            // table requires changing them here too. Afterwards the active cell is deactivated if
            // it was active.
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");
            if ((Grid.ActiveCell != null) && (Grid.ActiveCell.Activated)) Grid.ActiveCell.Activated = false;
        }

        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");
            if ((Grid.ActiveCell != null) && (Grid.ActiveCell.Activated)) Grid.ActiveCell.Activated = false;
        }

        /// <summary>
        /// ToString turns a DBNull key into an empty string before it is passed on.
        /// </summary>
        private void grid2B2_BeforeCellDeactivate(object sender, CancelEventArgs e) { UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["a_nk"].Value.ToString(), Grid.ActiveRow.Cells["e_nk"].Value.ToString()); }

        /// <summary>
        /// Only the save button is toggled; that button is hidden in the designer.
        /// </summary>
        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Both overloads go through Data4UC and throw NullReferenceException while it is null.
        /// </summary>
        private string getText(int id) { return Data4UC.getText(id); }
        private string getText(Control ctrl) { return Data4UC.getText(ctrl); }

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

            // The time-series button text is looked up by numeric id rather than by control.
            btnTSEntry.Text = getText(1242);
        }

        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null &&
                    Grid.DisplayLayout.Bands != null &&
                    Grid.DisplayLayout.Bands.Count > 0 &&
                    Grid.DisplayLayout.Bands[0].Groups != null &&
                    Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    // Only the caption tier is retranslated; the letter and formula groups keep
                    // fixed texts.
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                // Firing InitializeRow again reruns the per-row setup in grid_InitializeRow after
                // the language changes.
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }

            // Skips the drop-down until it has been bound and has columns.
            if (emissionFactors.DisplayLayout != null &&
                emissionFactors.DisplayLayout.Bands != null &&
                emissionFactors.DisplayLayout.Bands.Count > 0 &&
                emissionFactors.DisplayLayout.Bands[0].Columns != null &&
                emissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setEFColumnTexts(emissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["colA"].Header.Caption = NitricAcidProduced;
            gc["colB"].Header.Caption = EmissionFactor;
            gc["colC"].Header.Caption = N2OEmissions;
            gc["colD"].Header.Caption = N2OEmissionsGg;
        }

        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["prod_process"].Header.Caption = ProductionProcess;
            cc["value"].Header.Caption = N2OEmissionFactor;
        }

        public event EventHandler<GasArgs> SelectedGasChanged;
        /// <summary>
        /// Nothing is raised when no handler is attached.
        /// </summary>
        private void raiseSelectedGasChanged(GasArgs e) { if (this.SelectedGasChanged != null) this.SelectedGasChanged(this, e); }

        /// <summary>
        /// The gas is looked up anew on each read, always under the "Formulae" key "N2O", so this
        /// control always reports N2O.
        /// </summary>
        public Gas SelectedGas { get { return Data4UC.MngGas.GetItem("Formulae", "N2O"); } }

        /// <summary>
        /// Only static texts are set on load; the grid and drop-down captions are set by their
        /// layout handlers.
        /// </summary>
        private void ucTP2B2_Load(object sender, EventArgs e) { changeStaticTexts(); }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog is modal; after it closes, OnUCActivate reruns the whole activation path:
            // gas event, drop-down rebind and FillData.
            FormTimeseriesDataEntry fdt1 = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            fdt1.ShowDialog(this);

            OnUCActivate();
        }

    }
}
