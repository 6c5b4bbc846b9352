/*
 * A worksheet control for N2O emissions from chemical production. Each grid row holds a chemical,
 * an amount produced (A) and an emission factor (B) picked from a dropdown. Grid formulas then
 * derive kilograms (C = A * B) and gigagrams (D = C / 10^6). Data4UC supplies the data, the texts
 * and the gas list, and it must be set before Load or OnUCActivate, because both reach it through
 * getText or SelectedGas. OnUCActivate loads the factor table for the selected IPCC category and
 * N2O, then asks Data4UC to fill the grid. The hidden a_nk and e_nk columns hold notation keys
 * that decide editability, icons and row errors. Language and colour events from the distributor
 * retranslate and restyle both grids.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Spirit.TranslationManager;

namespace PRILANIX
{
    public partial class ucTP2B4 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Global variables

        /// <summary>
        /// Backing field for Translator; texts shown by this control come from Data4UC, not from
        /// this field.
        /// </summary>
        ITranslator trans;
        /// <summary>
        /// Dropdown that lists emission factors; it is bound as the ValueList of the ef_value
        /// column and is never added to Controls.
        /// </summary>
        private UltraDropDown emissionFactors = null;

        /// <summary>
        /// Source of the grid data, the factor table, the translated texts and the gas list;
        /// getText and SelectedGas dereference it.
        /// </summary>
        IData4WorksheetUC data4UC;

        /// <summary>
        /// True only while OnUCActivate raises the gas event and rebinds the factor table; other
        /// code can read it through Initialization.
        /// </summary>
        bool initialization;

        #endregion

        #region Properties
        IEventDistributor EventDistributor { get; set; }
        #endregion

        /// <summary>
        /// The designer call runs first so grid2B4 and the labels exist before anything below
        /// refers to them.
        /// </summary>
        public ucTP2B4(IEventDistributor eventDistributor)
        {
            InitializeComponent();

            Initialization = false;


            //
            // the eventdistributor that will distribute the events
            EventDistributor = eventDistributor;

            // The layout handler is attached before any DataSource is set, so it runs for the
            // first factor table bound in OnUCActivate.
            EmissionFactors = new UltraDropDown();

            EmissionFactors.InitializeLayout +=
                new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);


            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Runs when a factor table is bound. The table must have chemical, prod_process, value and
        /// remark columns, because this method and setEFColumnTexts index each of them by key.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Display and value member are both "value", so the number the user picks is exactly
            // what ef_value stores.
            EmissionFactors.DisplayMember = "value";
            EmissionFactors.ValueMember = "value";

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;

            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // Two header lines leave room for captions such as N2OEmissionFactor, which contain a
            // line break.
            e.Layout.Bands[0].ColHeaderLines = 2;

            e.Layout.Bands[0].Columns["chemical"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["chemical"].CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["prod_process"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["prod_process"].CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);

            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }


        /// <summary>
        /// Static texts cover the labels and buttons; dynamic texts cover grid captions, row error
        /// messages and factor headers.
        /// </summary>
        void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Both grids are restyled; each is null-checked because the event can arrive at any time
        /// after construction.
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

        #region IWorksheetUC Members

        /// <summary>
        /// Order matters. Listeners learn the gas first, then the factor table is rebound, and only
        /// then is the grid filled, so ef_value's ValueList already holds the current factors.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            raiseSelectedGasChanged(new GasArgs { SelectedGas = SelectedGas });

            // Clearing DataSource first makes the next assignment a real change, even if
            // GetEFTable returns the same table object.
            EmissionFactors.DataSource = null;
            EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams
            {
                IpccCode = Data4UC.SelectedIPCCCategory.IpccCode,
                GasId = SelectedGas.Id
            });

            Initialization = false;

            data4UC.FillData(this);
        }

        /// <summary>
        /// Detaches the handlers attached in the constructor; after this, language and colour
        /// changes no longer reach this control.
        /// </summary>
        public void OnUCDeactivate()
        {
            //
            // Kill event
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }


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

        /// <summary>
        /// Exposes the designer grid so Data4UC can bind and read it.
        /// </summary>
        public UltraGrid Grid
        { get { return grid2B4; } }

        /// <summary>
        /// This worksheet has no fuel list, gas selector or delete button, so these three members
        /// return null and callers must expect null.
        /// </summary>
        public ComboBox FuelTypes
        { get { return null; } }

        public ComboBox GasWTS
        { get { return null; } }

        public Button BtnRowSave
        { get { return btnRowSave; } }

        public Button BtnDelRows
        { get { return null; } }

        public Button BtnUncertainties
        { get { return btnUncertainties; } }

        public string Sector
        {
            get { return lblSector.Text; }
        }

        public string Category
        {
            get { return lblCategory.Text; }
            // Trims the incoming text; a null value would throw here.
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

        /// <summary>
        /// Header texts are rebuilt from Data4UC on every read, so they follow the current
        /// language. "\n\r" splits a caption into a name line and a unit line.
        /// </summary>
        string Chemical
        { get { return string.Format("{0}", getText(245)); } }

        string ChemicalProduced
        { get { return string.Format("{0}\n\r({1})", getText(246), getText(158)); } }

        string EmissionFactor
        { get { return string.Format("{0}\n\r({1})", getText(220), getText(1219)); } }

        string N2OEmissions
        { get { return string.Format("{0}\n\r(kg)", getText(205)); } }

        string N2OEmissionsGg
        { get { return string.Format("{0}\n\r(Gg)", getText(205)); } }

        string Remark
        { get { return getText(144); } }

        string Uncertainty
        { get { return getText(485); } }

        /// <summary>
        /// The placeholders are out of order on purpose: with texts X for 220 and Y for 529 the
        /// caption reads "N2O X", a newline, then "(Y)".
        /// </summary>
        string N2OEmissionFactor
        { get { return string.Format("N2O {1}{0}({2})", Environment.NewLine, getText(220), getText(529)); } }

        string ProductionProcess
        { get { return getText(487);} }

        #endregion

        #region Grid items

        /// <summary>
        /// Builds a three-level header. The top groups carry the letters A to D, the middle groups
        /// carry translated captions, and the bottom groups carry the formula text. Columns sit in
        /// the bottom groups, and column headers are hidden so the groups act as headers. The data
        /// source must contain every column referenced here.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // The group keys are reused by setGridHeaderTexts; renaming one here breaks the
            // retranslation.
            e.Layout.Bands[0].Groups.Add("grp1", "");
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            e.Layout.Bands[0].Groups.Add("col1", Chemical);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("colA", ChemicalProduced);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("colB", EmissionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC", N2OEmissions);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("colD", N2OEmissionsGg);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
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


            // The notation key columns stay hidden but drive grid_InitializeRow and
            // BeforeCellUpdate.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            e.Layout.Bands[0].Columns["chemical"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            e.Layout.Bands[0].Columns["chemical"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            e.Layout.Bands[0].Columns["ch_produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["ch_produced"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["ch_produced"].MinValue = 0;
            // A button on the right of the ch_produced editor opens the activity notation key
            // dialog.
            Infragistics.Win.EditorWithText ew = new Infragistics.Win.EditorWithText();
            Infragistics.Win.UltraWinEditors.EditorButton edit1 = new Infragistics.Win.UltraWinEditors.EditorButton();
            edit1.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
            edit1.Click += grid_Activity_NK_Click;
            ew.ButtonsRight.Add(edit1);
            e.Layout.Bands[0].Columns["ch_produced"].Editor = ew;
            e.Layout.Bands[0].Columns["ch_produced"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;


            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["ef_value"].Tag = "ef_value";
            // Binds the factor dropdown set up in the constructor, so B is chosen from the loaded
            // factor table.
            e.Layout.Bands[0].Columns["ef_value"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;


            // em_kg is an unbound formula column; e.g. A = 200 and B = 0.5 give C = 100 kg.
            UltraGridColumn column = e.Layout.Bands[0].Columns.Add("em_kg");
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            column.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            column.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            //
            // formula formatting
            column.Formula = "[ch_produced] * [ef_value]";


            // em_gg divides em_kg by 10^6, so the 100 kg above becomes 0.0001 Gg.
            column = e.Layout.Bands[0].Columns.Add("em_gg");
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];

            column.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            column.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            //
            // formula formatting
            column.Formula = "[em_kg] / 1000000";
            // A new editor and button are built for em_gg, so that column opens the emissions
            // notation key dialog instead of the activity one.
            ew = new Infragistics.Win.EditorWithText();
            edit1 = new Infragistics.Win.UltraWinEditors.EditorButton();
            edit1.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
            edit1.Click += grid_Emissions_NK_Click;
            ew.ButtonsRight.Add(edit1);
            e.Layout.Bands[0].Columns["em_gg"].Editor = ew;
            e.Layout.Bands[0].Columns["em_gg"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;  
         


            // Action buttons are placed in the fDoc group; the raw documentation column is then
            // hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            //
            // Add summaries
            e.Layout.Bands[0].Summaries.Add("sum_ch_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["ch_produced"], SummaryPosition.UseSummaryPositionColumn);
            // Footer sums cover A, C and D; the "{0}" format shows the bare sum with no label.
            e.Layout.Bands[0].Summaries["sum_ch_produced"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_em_kg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_kg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_kg"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";
            // The footer caption is translated text looked up for the grid control itself.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // Gives the colA header label a fixed height of 100.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
        }

        /// <summary>
        /// Only NE is offered. OK with no key clears e_nk, while NE empties the factor and stores
        /// NE. Cancel, or any other result, leaves the row untouched. The dialog acts on ActiveRow,
        /// which is the row whose em_gg button was clicked.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            FormNotationKey fnk = new FormNotationKey();
            fnk.NkList.Add("NE");
            fnk.ShowDialog(this);
            if (fnk.DialogResult != DialogResult.OK) return;
            if (fnk.SelectedNotationKey == null)
            {
                grid2B4.ActiveRow.Cells["e_nk"].Value = "";
            }
            else
            {
                if (fnk.SelectedNotationKey.NotationKeyAbbreviation == "NE")
                {
                    grid2B4.ActiveRow.Cells["ef_value"].Value = DBNull.Value;
                    grid2B4.ActiveRow.Cells["e_nk"].Value = "NE";
                }
            }
        }

        /// <summary>
        /// Offers IE, C and NO for the amount produced. OK with no key clears a_nk; any other
        /// result than OK leaves the row unchanged.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            FormNotationKey fnk = new FormNotationKey();
            fnk.NkList.Add("IE");
            fnk.NkList.Add("C");
            fnk.NkList.Add("NO");
            fnk.ShowDialog(this);
            if (fnk.DialogResult != DialogResult.OK) return;
            if (fnk.SelectedNotationKey == null)
            {
                grid2B4.ActiveRow.Cells["a_nk"].Value = "";
            }
            else
            {
                if (fnk.SelectedNotationKey.NotationKeyAbbreviation == "IE" ||
                    fnk.SelectedNotationKey.NotationKeyAbbreviation == "NO")
                {
                    // IE and NO also clear the factor and any NE key, so the row holds no numbers
                    // at all.
                    // The typed text still pending in the active cell is dropped first, so it
                    // cannot be committed over the values cleared below when the edit ends.
                    grid2B4.ActiveCell.CancelUpdate();
                    grid2B4.ActiveRow.Cells["ch_produced"].Value = DBNull.Value;
                    grid2B4.ActiveRow.Cells["ef_value"].Value = DBNull.Value;
                    grid2B4.ActiveRow.Cells["a_nk"].Value = fnk.SelectedNotationKey.NotationKeyAbbreviation;
                    grid2B4.ActiveRow.Cells["e_nk"].Value = "";
                }
                else if (fnk.SelectedNotationKey.NotationKeyAbbreviation == "C")
                {
                    grid2B4.ActiveRow.Cells["a_nk"].Value = "C";
                }
            }
        }

        /// <summary>
        /// First resets every editability flag, icon, tooltip and error, because this runs again
        /// for the same row on refresh and value changes. Then it reapplies them from the keys.
        /// With a_nk "" or "C", a missing A gets the error text, and a missing B gets it too when
        /// e_nk is empty.
        /// </summary>
        void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            e.Row.Cells["ch_produced"].Activation = Activation.AllowEdit;
            e.Row.Cells["ch_produced"].Appearance.Image = null;
            e.Row.Cells["ch_produced"].ToolTipText = "";
            e.Row.Cells["ef_value"].Activation = Activation.AllowEdit;
            e.Row.Cells["em_gg"].Activation = Activation.AllowEdit;
            e.Row.Cells["em_gg"].Appearance.Image = null;
            e.Row.Cells["em_gg"].ToolTipText = "";
            // The grid must be bound to a DataTable view, since ListObject is cast to DataRowView
            // to set column errors.
            DataRowView drv = (DataRowView)e.Row.ListObject;
            drv.Row.SetColumnError("ch_produced", "");
            drv.Row.SetColumnError("ef_value", "");
            string a_nk = e.Row.Cells["a_nk"].Value as string;
            string e_nk = e.Row.Cells["e_nk"].Value as string;

            if (a_nk == "" || a_nk == "C")
            {
                if (e.Row.Cells["ch_produced"].Value == DBNull.Value) drv.Row.SetColumnError("ch_produced", getText(166));
                if (e.Row.Cells["ef_value"].Value == DBNull.Value && e_nk == "") drv.Row.SetColumnError("ef_value", getText(166));
                if (a_nk == "C")
                {
                    e.Row.Cells["ch_produced"].Appearance.Image = PRILANIX.Properties.Resources.c;
                    e.Row.Cells["ch_produced"].ToolTipText = "Confidential";
                }
            }
            else
            {
                if (a_nk == "IE")
                {
                    e.Row.Cells["ch_produced"].Appearance.Image = PRILANIX.Properties.Resources.ie;
                    e.Row.Cells["ch_produced"].ToolTipText = "Included Elsewhere";
                }
                else if (a_nk == "NO")
                {
                    e.Row.Cells["ch_produced"].Appearance.Image = PRILANIX.Properties.Resources.no;
                    e.Row.Cells["ch_produced"].ToolTipText = "Not Occuring";
                }
                e.Row.Cells["ef_value"].Activation = Activation.Disabled;
                e.Row.Cells["em_gg"].Activation = Activation.Disabled;
            }

            // NE disables the factor cell whatever the activity key, and marks the Gg cell as not
            // estimated.
            if (e_nk == "NE")
            {
                e.Row.Cells["ef_value"].Activation = Activation.Disabled;
                e.Row.Cells["em_gg"].Appearance.Image = PRILANIX.Properties.Resources.ne;
                e.Row.Cells["em_gg"].ToolTipText = "Not Estimated";
            }
        }


        /// <summary>
        /// Rejects any change to ch_produced while a_nk holds a key other than "" or "C".
        /// Convert.ToString turns DBNull into "", so a row with no key accepts edits.
        /// </summary>
        private void grid2B4_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            if (e.Cell.Column.Key == "ch_produced" &&
                Convert.ToString(e.Cell.Row.Cells["a_nk"].Value) != "" && Convert.ToString(e.Cell.Row.Cells["a_nk"].Value) != "C")
            {
                e.Cancel = true;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Only toggles the save button, which the designer keeps hidden.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Both overloads forward to Data4UC, so any text lookup before Data4UC is set throws.
        /// </summary>
        string getText(int id)
        {
            return Data4UC.getText(id);
        }

        string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Legend labels get a ": " suffix after the translated text; the time series button is
        /// looked up by number.
        /// </summary>
        void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));
            btnRowSave.Text = getText(btnRowSave);
            btnUncertainties.Text = getText(btnUncertainties);
            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// The guards let this run before the grid or dropdown has a layout. Refreshing with
        /// FireInitializeRow reruns grid_InitializeRow, so row error texts are retranslated too.
        /// </summary>
        void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null &&
                    Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null &&
                    Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }
                if (Grid.Rows != null && Grid.Rows.Count > 0) Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null &&
                    Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }

            if (EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands != null && 
                EmissionFactors.DisplayLayout.Bands.Count > 0 &&
                EmissionFactors.DisplayLayout.Bands[0].Columns != null && 
                EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            }

        }

        /// <summary>
        /// Only colA to colD are retitled; col1 keeps the caption set when the layout was built.
        /// </summary>
        void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["colA"].Header.Caption = ChemicalProduced;
            gc["colB"].Header.Caption = EmissionFactor;
            gc["colC"].Header.Caption = N2OEmissions;
            gc["colD"].Header.Caption = N2OEmissionsGg;
        }

        void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["chemical"].Header.Caption = Chemical;
            cc["prod_process"].Header.Caption = ProductionProcess; 
            cc["value"].Header.Caption = N2OEmissionFactor;
            cc["remark"].Header.Caption = Uncertainty;
        }
        #endregion



        /// <summary>
        /// Interface member that does no work for this worksheet.
        /// </summary>
        public void BeforeFillData()
        {
        }

        #region IGasControl Members

        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// The null check skips raising when no listener is attached.
        /// </summary>
        void raiseSelectedGasChanged(GasArgs e)
        {
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, e);
            }
        }

        /// <summary>
        /// Each read looks up N2O by its formula in Data4UC's gas list; this control never uses
        /// another gas.
        /// </summary>
        public Gas SelectedGas
        {
            get
            {
                return Data4UC.MngGas.GetItem("Formulae", "N2O");
            }
        }

        #endregion

        /// <summary>
        /// Only static texts are set here; grid captions are set when the grid's layout
        /// initializes.
        /// </summary>
        private void ucTP2B4_Load(object sender, EventArgs e)
        {

            changeStaticTexts();
        }

        /// <summary>
        /// Opens the time series dialog modally for the shared worksheet. OnUCActivate then runs
        /// again, so the factors and rows are reloaded and the gas event is raised once more.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry f = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            f.ShowDialog(this);
            this.OnUCActivate();
        }
    }
}
