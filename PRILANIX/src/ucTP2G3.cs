/*
 * Implements a worksheet control for one IPCC subcategory, where each grid row gives an
 * application type, a current and a prior-year quantity, and an emission factor, and the grid
 * works out emissions in two units. Data4UC supplies texts, the emission-factor table and the row
 * data; OnUCActivate rebinds the emission-factor dropdown, re-raises the gas selection and asks
 * Data4UC.FillData to bind the grid, which then fires InitializeLayout once and InitializeRow per
 * row. The Initialization flag is shared state: while it is true, InitializeRow does nothing and
 * the SelectedGas setter raises its event even for an unchanged gas. Only rows whose ipcc_code is
 * "2.G.3.c" can be added, renamed or deleted.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Spirit.TranslationManager;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
    public partial class ucTP2G3 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl, IMultiCategoryUC
    {        
        /// <summary>
        /// Translator set from outside; the texts shown here are read through Data4UC instead.
        /// </summary>
        private ITranslator trans;        
        /// <summary>
        /// Dropdown that serves as the ValueList of the ef_value column; OnUCActivate binds it and
        /// BeforeRowActivate filters it.
        /// </summary>
        private UltraDropDown emissionFactors;
        /// <summary>
        /// Source of texts, inventory year, selected category and row data; nearly every handler
        /// dereferences it, so it must be set before the control loads or binds.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Backing field of Initialization.
        /// </summary>
        private bool initialization;
        private Utilities util = Utilities.Instance;
        
        /// <summary>
        /// Worksheet object used to look up prior-year quantities when an application type changes.
        /// </summary>
        private ws2G3 ws;

        /// <summary>
        /// Source of color-scheme and language events; subscribed in the constructor and
        /// unsubscribed in OnUCDeactivate.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Requires a non-null distributor, since its events are subscribed right away.
        /// </summary>
        public ucTP2G3(IEventDistributor eventDistributor)
        {
            InitializeComponent();

            this.EventDistributor = eventDistributor;
            // Starts false, so InitializeRow and the SelectedGas setter behave normally until
            // OnUCActivate or AfterRowInsert raise it.
            this.Initialization = false;

            this.EventDistributor.ColorSchemeChanged += this.OnColorSchemeChanged;
            this.EventDistributor.LanguageChanged += this.OnLanguageChanged;

            // The dropdown is created here, before any data, so its InitializeLayout handler is in
            // place when OnUCActivate later sets its DataSource.
            this.EmissionFactors = new UltraDropDown();
            this.EmissionFactors.InitializeLayout += this.EmissionFactors_InitializeLayout;

            // Subscribed after InitializeComponent, so only selections made from Load onward reach
            // the handler.
            this.cbxGas.SelectedIndexChanged += this.cbxGas_SelectedIndexChanged;
            this.cbxGas.DisplayMember = "FullName";

            // The "as" cast yields null if the created worksheet is not a ws2G3.
            this.ws = WSManager.CreateWSByName("worksheet_2G3") as ws2G3;
        }

        /// <summary>
        /// Static texts cover labels and buttons; dynamic texts cover grid group captions, the
        /// footer and the dropdown headers, which depend on the selected gas.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }

        /// <summary>
        /// Both grids are restyled with the new preferences; the null checks keep this harmless if
        /// the event arrives before a grid exists.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }

            if (this.EmissionFactors != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, e);
            }
        }

        /// <summary>
        /// Runs when the dropdown is bound; it shows and stores ef_value, so choosing an entry
        /// writes that number into the ef_value cell.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            this.EmissionFactors.DisplayMember = "ef_value";
            this.EmissionFactors.ValueMember = "ef_value";
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Bottom;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // Kept in the bound table but hidden: ipcc_code is what BeforeRowActivate filters on.
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;

            setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);

            // Passing null applies the style without a color-scheme event.
            UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, null);
        }

        #region Properties

        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        public IData4WorksheetUC Data4UC
        {
            get { return this.data4UC; }
            set { this.data4UC = value; }
        }

        public ITranslator Translator
        {
            get { return this.trans; }
            set { trans = value; }
        }

        public UltraDropDown EmissionFactors
        {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }

        public Infragistics.Win.UltraWinGrid.UltraGrid Grid
        {
            get { return this.grid2G2c3; }
        }

        /// <summary>
        /// No fuel-type selector exists on this worksheet, so the interface member returns null.
        /// </summary>
        public ComboBox FuelTypes
        {
            get { return null; }
        }

        /// <summary>
        /// Returns null; this worksheet has no gas combo box of this kind, only cbxGas.
        /// </summary>
        public ComboBox GasWTS
        {
            get { return null; }
        }

        public Button BtnRowSave
        {
            get { return this.btnRowSave; }
        }

        public Button BtnDelRows
        {
            get { return this.btnDelSelRows; }
        }

        public Button BtnUncertainties
        {
            get { return this.btnUncertainties; }
        }

        public string Sector
        {
            get { return this.lblSector.Text; }
        }

        public string Category
        {
            get { return this.lblCategory.Text; }
            // Trims the assigned text; a null value would throw here.
            set { this.lblCategory.Text = value.Trim(); }
        }

        public string Sheet
        {
            get { return this.lblSheet.Text; }
        }

        public string SubCategory
        {
            get { return this.lblSubCategory.Text; }
            set { this.lblSubCategory.Text = value.Trim(); }
        }

        private string Legend
        {
            get { return this.getText(1697); }
        }

        /// <summary>
        /// Caption of column A; with a gas selected, its formula is put before the text, e.g. a
        /// formula F gives "F &lt;text 478&gt;", a new line, then "(&lt;text 158&gt;)".
        /// </summary>
        private string Quantity
        {
            get
            {
                if (this.SelectedGas != null)
                { 
                    return String.Format("{3} {1}{0}({2})", Environment.NewLine,
                        this.getText(478), this.getText(158), this.SelectedGas.Formulae); 
                }
                return String.Format("{1}{0}({2})", Environment.NewLine, this.getText(478), this.getText(158));
            }
        }

        /// <summary>
        /// Same layout as Quantity, but with text 479 for the prior-year column B.
        /// </summary>
        private string PrevQuantity
        {
            get
            {
                if (this.SelectedGas != null)
                { 
                    return String.Format("{3} {1}{0}({2})", Environment.NewLine,
                        this.getText(479), this.getText(158), this.SelectedGas.Formulae); 
                }
                return String.Format("{1}{0}({2})", Environment.NewLine, this.getText(479), this.getText(158));
            }
        }

        /// <summary>
        /// Caption of column C; it does not depend on the selected gas.
        /// </summary>
        private string EmissionFactor
        {
            get { return String.Format("{1}{0}({2})", Environment.NewLine, this.getText(220), this.getText(162)); }
        }

        /// <summary>
        /// Caption of column D: gas formula, then text 466, a new line and the unit text 158 in
        /// brackets.
        /// </summary>
        private string Emissions
        {
            get
            {
                if (this.SelectedGas != null)
                {
                    return String.Format("{1} {2}{0}({3})", Environment.NewLine, 
                        this.SelectedGas.Formulae, this.getText(466), this.getText(158));
                }
                return String.Format("{1}{0}({2})", Environment.NewLine, this.getText(466), this.getText(158));
            }
        }

        /// <summary>
        /// Caption of column E, with a fixed "(Gg)" unit instead of a translated one.
        /// </summary>
        private string EmissionsGg
        {
            get
            {
                if (this.SelectedGas != null)
                { 
                    return String.Format("{1} {2}{0}(Gg)", Environment.NewLine, this.SelectedGas.Formulae, this.getText(466));
                }
                return String.Format("{1}{0}(Gg)", Environment.NewLine, this.getText(466));
            }
        }

        private string Remark
        {
            get { return this.getText(144); }
        }

        private string EFValue
        {
            get { return this.getText(452); }
        }

        private string NK
        {
            get { return this.getText(202); }
        }

        private string DefaultValue
        {
            get { return this.getText(452); }
        }

        private string MissingValue
        {
            get { return this.getText(166); }
        }

        private string Confidential
        {
            get { return this.getText(238); }
        }

        private string NotOccuring
        {
            get { return this.getText(239); }
        }

        private string IncludedElsewhere
        {
            get { return this.getText(237); }
        }

        private string NotEstimated
        {
            get { return this.getText(214); }
        }

        #endregion

        #region Grid Events

        /// <summary>
        /// Builds the grid layout once per binding: group headers, per-column editors and rules,
        /// the two computed emission columns, summaries, and the first active row.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Lets the grid show row and cell errors, which the notation-key and error helpers set
            // on the bound rows.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;

            // Rows may be added (template row at the bottom) and deleted only when the selected
            // category is 2.G.3.c; for any other category the row set is fixed.
            if (this.Data4UC.SelectedIPCCCategory.IpccCode == "2.G.3.c")
            {
                e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnBottom;
                e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            }
            else
            {
                e.Layout.Override.AllowAddNew = AllowAddNew.No;
                e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            }

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // Group layout with hidden column headers means every caption the user sees comes from
            // the groups built below.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Three levels of groups are built: top groups carrying the column letters A to E,
            // child groups carrying translated captions, and innermost groups carrying the formula
            // text, which hold the actual columns.
            e.Layout.Bands[0].Groups.Add("grpLegend", "");
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // These caption groups are the ones setGridHeaderTexts renames when the language or
            // gas changes, so their keys must stay the same.
            e.Layout.Bands[0].Groups.Add("grpColLegend", this.Legend);
            e.Layout.Bands[0].Groups["grpColLegend"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpLegend"];

            e.Layout.Bands[0].Groups.Add("grpColA", this.Quantity);
            e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("grpColB", this.PrevQuantity);
            e.Layout.Bands[0].Groups["grpColB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpColC", this.EmissionFactor);
            e.Layout.Bands[0].Groups["grpColC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("grpColD", this.Emissions);
            e.Layout.Bands[0].Groups["grpColD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];

            e.Layout.Bands[0].Groups.Add("grpColE", this.EmissionsGg);
            e.Layout.Bands[0].Groups["grpColE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];

            e.Layout.Bands[0].Groups.Add("grpColDoc", "");
            e.Layout.Bands[0].Groups["grpColDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("fLegend", "");
            e.Layout.Bands[0].Groups["fLegend"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColLegend"];

            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColA"];

            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColB"];

            e.Layout.Bands[0].Groups.Add("fC", "");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColC"];

            // Only D and E show a formula; the matching column formulas are set further down and
            // must agree with these texts.
            e.Layout.Bands[0].Groups.Add("fD", "D = (0.5 * A + 0.5 * B) * C");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColD"];

            e.Layout.Bands[0].Groups.Add("fE", "E = D / 10^3");
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColE"];

            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColDoc"];

            // Kept in the bound row but hidden; ipcc_code and gas_id identify the row for saving,
            // filtering and deletion checks.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;

            #region app_type

            e.Layout.Bands[0].Columns["app_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fLegend"];
            e.Layout.Bands[0].Columns["app_type"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Columns["app_type"].CellAppearance.BackColor = Color.LightGray;
            // Editable at column level; InitializeRow then disables it for rows of other
            // categories.
            e.Layout.Bands[0].Columns["app_type"].CellActivation = Activation.AllowEdit;

            #endregion

            #region quantity

            e.Layout.Bands[0].Columns["quantity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["quantity"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            // Adds an image button on the right of the quantity editor that opens the notation-key
            // handling for the activity value.
            Infragistics.Win.EditorWithText editor = new Infragistics.Win.EditorWithText();
            Infragistics.Win.UltraWinEditors.EditorButton button = new Infragistics.Win.UltraWinEditors.EditorButton();
            button.Appearance.Image = Properties.Resources.NotationKey;
            button.Click += this.grid_Activity_NK_Click;
            editor.ButtonsRight.Add(button);
            e.Layout.Bands[0].Columns["quantity"].Editor = editor;
            e.Layout.Bands[0].Columns["quantity"].ButtonDisplayStyle = ButtonDisplayStyle.OnCellActivate;
            // Column tags tell the shared UltraUtilities helpers what role each column plays, e.g.
            // activity data or a total.
            e.Layout.Bands[0].Columns["quantity"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // Negative quantities are out of range.
            e.Layout.Bands[0].Columns["quantity"].MinValue = 0;

            #endregion

            #region prev_quantity

            e.Layout.Bands[0].Columns["prev_quantity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["prev_quantity"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["prev_quantity"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            
            // Prior-year quantity can be typed in only for the start year of the series; for any
            // later year the column is disabled, grayed, tagged skip and filled from the previous
            // inventory by AfterCellUpdate.
            if (this.Data4UC.CurrentInventory.Year > SharedItems.Instance.YearStart)
            {
                e.Layout.Bands[0].Columns["prev_quantity"].Tag = UltraUtilities.ColumnTag.skip;
                e.Layout.Bands[0].Columns["prev_quantity"].CellActivation = Activation.Disabled;
                e.Layout.Bands[0].Columns["prev_quantity"].CellAppearance.BackColor = Color.LightGray;
            }

            #endregion
            
            #region ef_value

            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            // Editing uses the emission-factor dropdown, already filtered per row by
            // BeforeRowActivate.
            e.Layout.Bands[0].Columns["ef_value"].ValueList = this.EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            // Factors must lie between 0 and 1.
            e.Layout.Bands[0].Columns["ef_value"].MaxValue = 1;

            #endregion

            #region emissions

            // An unbound column computed by the grid, so its value is not stored in the row data.
            Infragistics.Win.UltraWinGrid.UltraGridColumn e2  = e.Layout.Bands[0].Columns.Add("emissions");
            e2.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e2.CellAppearance.BackColor = Color.LightGreen;
            e2.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            // Averages the two years and applies the factor; e.g. quantity 100, prior 80 and
            // factor 0.5 give (50 + 40) * 0.5 = 45.
            e2.Formula = "(0.5 * [quantity] + 0.5 * [prev_quantity]) * [ef_value]";
            e2.Tag = UltraUtilities.ColumnTag.total;

            #endregion

            #region emissions_gg

            e2 = e.Layout.Bands[0].Columns.Add("emissions_gg");
            e2.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            e2.CellAppearance.BackColor = Color.LightGreen;
            e2.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            // Refers to the emissions column by key, so that column must exist first; 45 from the
            // example above becomes 0.045.
            e2.Formula = "[emissions] / 1000";
            e2.ButtonDisplayStyle = ButtonDisplayStyle.OnCellActivate;
            e2.Tag = UltraUtilities.ColumnTag.total_gg;
            // A new editor and button are needed here, since the quantity column keeps its own
            // editor instance.
            editor = new Infragistics.Win.EditorWithText();
            button = new Infragistics.Win.UltraWinEditors.EditorButton();
            button.Appearance.Image = Properties.Resources.NotationKey;
            button.Click += this.grid_Emissions_NK_Click;
            editor.ButtonsRight.Add(button);
            e2.Editor = editor;
            e2.ButtonDisplayStyle = ButtonDisplayStyle.OnCellActivate;

            #endregion

            // Adds the row action buttons under the fDoc group; it runs before the next lines hide
            // the documentation and data columns.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // Notation keys and flags stay in the row data but are not shown; q_nk and e_nk are
            // read by the handlers below.
            e.Layout.Bands[0].Columns["q_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["data"].Hidden = true;

            #region summaries

            // Column sums appear in the footer; SummaryPosition.UseSummaryPositionColumn puts each
            // sum under its own column.
            e.Layout.Bands[0].Summaries.Add("sum_quantity", SummaryType.Sum, e.Layout.Bands[0].Columns["quantity"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_quantity"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_prev_quantity", SummaryType.Sum, e.Layout.Bands[0].Columns["prev_quantity"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_prev_quantity"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissions_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions_gg"].DisplayFormat = "{0}";

            #endregion

            // Footer caption is looked up by the grid control itself.
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);
            
            // Fixes label heights so the two-line captions and the formula row fit.
            e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 40);

            // Activates and selects the first row whose ipcc_code equals the shared current
            // category, which in turn fires the row-activation handlers; a DBNull code would make
            // the cast throw.
            foreach (UltraGridRow row in this.Grid.Rows)
            {
                if ((string)row.Cells["ipcc_code"].Value == SharedItems.Instance.IpccCategory.IpccCode)
                {
                    row.Activate();
                    row.Selected = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets per-row editing state; it is skipped while Initialization is true, so that grid
        /// events raised during activation or while a new row is being filled do not run it.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (this.Initialization)
            {
                return;
            }

            DataRowView dr = (DataRowView)e.Row.ListObject;

            // A DBNull data flag counts like true, so a fresh row gets the editable treatment.
            if (e.Row.Cells["data"].Value == DBNull.Value || (bool)e.Row.Cells["data"].Value)
            {
                // Only rows of 2.G.3.c, or rows with no code yet, allow the application type to be
                // edited; the others keep their type fixed.
                if (e.Row.Cells["ipcc_code"].Value == DBNull.Value || (string)e.Row.Cells["ipcc_code"].Value == "2.G.3.c")
                {
                    e.Row.Cells["app_type"].Appearance.BackColor = Color.White;
                    e.Row.Cells["app_type"].Activation = Activation.AllowEdit;
                }
                else
                {
                    e.Row.Cells["app_type"].Activation = Activation.Disabled;
                }
                
                // AfterRowInsert starts q_nk and e_nk as empty strings; a DBNull one is passed as
                // null, which counts as no key.
                UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, dr.Row, e.Row.Cells["q_nk"].Value as string, e.Row.Cells["e_nk"].Value as string);
            }
            else
            {
                // Rows flagged with data false only show their application type: their value cells
                // are hidden and the whole row is disabled and grayed.
                e.Row.Cells["quantity"].Hidden = true;
                e.Row.Cells["prev_quantity"].Hidden = true;
                e.Row.Cells["ef_value"].Hidden = true;
                e.Row.Cells["emissions"].Hidden = true;
                e.Row.Cells["emissions_gg"].Hidden = true;
                e.Row.Cells["remark"].Hidden = true;
                e.Row.Activation = Activation.Disabled;
                e.Row.Appearance.BackColor = Color.LightGray;
            }
        }

        /// <summary>
        /// Hands the cell being left and the row's two notation keys to the shared helper; "as
        /// string" turns a DBNull key into null.
        /// </summary>
        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            UltraUtilities.OnChangeCell(this.Grid.ActiveCell, this.Grid.ActiveRow.Cells["q_nk"].Value as string, this.Grid.ActiveRow.Cells["e_nk"].Value as string);
        }

        /// <summary>
        /// Updates the activity notation key of the active row, then deactivates the cell so the
        /// change is shown outside edit mode.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            UltraUtilities.OnActivityNKClick(this.Grid.ActiveRow, "q_nk", "e_nk");
         
            if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.Activated)
            {
                this.Grid.ActiveCell.Activated = false;
            }
        }

        /// <summary>
        /// Same as the activity button, but only the emissions notation key is changed.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(this.Grid.ActiveRow, "e_nk");

            if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.Activated)
            {
                this.Grid.ActiveCell.Activated = false;
            }
        }

        /// <summary>
        /// Fills a row added from the template; Initialization stays true meanwhile so the
        /// InitializeRow handling above is skipped for these writes.
        /// </summary>
        private void grid_AfterRowInsert(object sender, RowEventArgs e)
        {
            this.Initialization = true;

            e.Row.Cells["data"].Value = true;
            // New rows always belong to 2.G.3.c, the only category in which adding is allowed.
            e.Row.Cells["ipcc_code"].Value = "2.G.3.c";
            e.Row.Cells["app_type"].Appearance.BackColor = Color.White;
            e.Row.Cells["q_nk"].Value = string.Empty;
            e.Row.Cells["e_nk"].Value = string.Empty;            
            
            if (this.SelectedGas != null)
            {
                // With no gas selected, gas_id is left unset.
                e.Row.Cells["gas_id"].Value = this.SelectedGas.Id;
            }

            this.Initialization = false;
        }

        /// <summary>
        /// When the application type changes in a year after the series start, the prior-year
        /// quantity is looked up from the previous year's inventory by category code, gas id and
        /// the new type, formatted as a query value.
        /// </summary>
        private void grid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            if (e.Cell.Column.Key == "app_type")
            {
                if (this.Data4UC.CurrentInventory.Year > SharedItems.Instance.YearStart)
                {
                    e.Cell.Row.Cells["prev_quantity"].Value = this.ws.getQuantity(Inventory.GetInventoryIdOfPreviousYear(this.Data4UC.CurrentInventory.Year), 
                        this.Data4UC.SelectedIPCCCategory.IpccCode, this.SelectedGas.Id, Utilities.FormatStringToQueryValue(e.Cell.Value, "''"));
                }
            }
        }

        /// <summary>
        /// All rows of the deletion must be 2.G.3.c rows flagged with data true; one row failing
        /// this cancels the whole deletion and shows an error.
        /// </summary>
        private void grid_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            bool isDeletable = true;
            foreach (UltraGridRow row in e.Rows)
            {
                if ((string)row.Cells["ipcc_code"].Value != "2.G.3.c" || !((bool)row.Cells["data"].Value))
                {
                    isDeletable = false;
                    break;
                }
            }

            if (!isDeletable)
            {
                 MessageBox.Show(((IData4UC)this.Data4UC).getText(1529), this.getText(122), 
                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                 e.Cancel = true;
            }
        }

        /// <summary>
        /// Filters the emission-factor dropdown to the codes of the row about to be active; a row
        /// without a code uses an empty string.
        /// </summary>
        private void grid_BeforeRowActivate(object sender, RowEventArgs e)
        {
            string ipcc_code = e.Row.Cells["ipcc_code"].Value != DBNull.Value ? (string)e.Row.Cells["ipcc_code"].Value : string.Empty;

            // The dropdown has no bands until it is bound, so filtering is skipped before
            // OnUCActivate binds it.
            if (this.EmissionFactors != null && this.EmissionFactors.DisplayLayout != null && this.EmissionFactors.DisplayLayout.Bands.Count > 0)
            {
                UltraUtilities.ApplyGenericFilter(this.EmissionFactors.DisplayLayout.Bands[0], "ipcc_code", ipcc_code, true);
            }

        }

        /// <summary>
        /// Tells listeners which category the newly active row belongs to, using an empty string
        /// for a row without a code.
        /// </summary>
        private void grid_AfterRowActivate(object sender, EventArgs e)
        {
            string ipcc_code = this.Grid.ActiveRow.Cells["ipcc_code"].Value != DBNull.Value ? (string)this.Grid.ActiveRow.Cells["ipcc_code"].Value : string.Empty;
            this.raiseSelectedCategoryChanged(ipcc_code);
        }

        /// <summary>
        /// Runs the duplicate check only when an edit is committed, not when it is cancelled, and
        /// only for the application type column.
        /// </summary>
        private void grid2G2c3_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            if (e.CancellingEditOperation)
            {
                return;
            }

            if (this.Grid.ActiveCell.Column.Key == "app_type")
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, this.Grid.ActiveCell, this.ApplicationTypeExists, null);
            }
        }

        /// <summary>
        /// Returns true when another data row of 2.G.3.c has the same text in this column, ignoring
        /// case; e.g. "Abc" against "ABC" counts as a match, and rows of other codes or with data
        /// false are ignored.
        /// </summary>
        private bool ApplicationTypeExists(UltraGridCell cell)
        {
            foreach (UltraGridRow row in cell.Band.GetRowEnumerator(GridRowType.DataRow))
            {
                if (row.Index != cell.Row.Index)
                {
                    if ((string)row.Cells["ipcc_code"].Value != "2.G.3.c")
                    {
                        continue;
                    }

                    if ((bool)row.Cells["data"].Value)
                    {
                        if (row.Cells[cell.Column.Key].Text.ToLower() == cell.Text.ToLower())
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Loads the gas list with the single gas whose formula is N2O and selects it, which sets
        /// SelectedGas and refreshes the dynamic texts through cbxGas_SelectedIndexChanged.
        /// </summary>
        private void ucTP2G2b_Load(object sender, EventArgs e)
        {
            this.changeStaticTexts();

            this.cbxGas.Items.Clear();
            this.cbxGas.Items.Add(this.Data4UC.MngGas.GetItem("Formulae", "N2O"));

            if (this.cbxGas.Items.Count > 0)
            {
                this.cbxGas.SelectedIndex = 0;
            }

            this.changeStaticTexts();
        }

        /// <summary>
        /// Rebinds the dropdown, re-raises the gas selection with Initialization true so the
        /// SelectedGasChanged event fires even for the same gas, and only then resets the flag and
        /// fills the grid, so that its rows are initialized normally.
        /// </summary>
        public void OnUCActivate()
        {            
            this.Initialization = true;

            // Clearing the source first makes the dropdown rebind, so a new table fires its
            // InitializeLayout again.
            this.EmissionFactors.DataSource = null;
            this.EmissionFactors.DataSource = this.Data4UC.GetEFTable(null);

            this.cbxGas_SelectedIndexChanged(null, null);
            // The hint about entering the prior-year quantity by hand appears only in the series
            // start year, the same rule InitializeLayout uses to unlock the column.
            this.lblLegendPriorData.Visible = this.Data4UC.CurrentInventory.Year == SharedItems.Instance.YearStart;

            this.Initialization = false;
            this.Data4UC.FillData(this);
        }

        /// <summary>
        /// Removes the handlers added in the constructor; OnUCActivate does not add them again.
        /// </summary>
        public void OnUCDeactivate()
        {
            this.EventDistributor.ColorSchemeChanged -= this.OnColorSchemeChanged;
            this.EventDistributor.LanguageChanged -= this.OnLanguageChanged;
        }

        /// <summary>
        /// A selected item that is not a Gas gives null, and the captions then drop the formula.
        /// </summary>
        private void cbxGas_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SelectedGas = this.cbxGas.SelectedItem as Gas;
            this.changeDynamicTexts();
        }

        /// <summary>
        /// Only the save button follows the enabled flag.
        /// </summary>
        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

        private string getText(int id)
        {
            return ((IData4UC)this.Data4UC).getText(id);
        }

        private string getText(Control ctrl)
        {
            return ((IData4UC)this.Data4UC).getText(ctrl);
        }

        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);
            this.lblLegendSector.Text = string.Format("{0}: ", this.getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", this.getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", this.getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", this.getText(this.lblLegendSheet));
            this.gbxData.Text = this.getText(this.gbxData);
            this.btnUncertainties.Text = this.getText(this.btnUncertainties);
            this.btnRowSave.Text = this.getText(this.btnRowSave);
            this.btnDelSelRows.Text = this.getText(this.btnDelSelRows);
            this.lblGas.Text = this.getText(this.lblGas);
            this.btnTSEntry.Text = this.getText(1242);
            this.lblLegendPriorData.Text = this.getText(1741);
        }

        /// <summary>
        /// Called before and after the grid is bound, so each step first checks that the layout,
        /// bands, groups or columns it touches exist.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0
                    && this.Grid.DisplayLayout.Bands[0].Groups != null && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }

                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                    // Reruns InitializeRow for every row so per-row states and notation-key texts
                    // are set again.
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }

                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0)
                {
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
                }
            }

            // The dropdown columns exist only after it is bound, so before that the headers are
            // set by its InitializeLayout instead.
            if (this.EmissionFactors.DisplayLayout != null && this.EmissionFactors.DisplayLayout.Bands != null && this.EmissionFactors.DisplayLayout.Bands.Count > 0
                && this.EmissionFactors.DisplayLayout.Bands[0].Columns != null && this.EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                this.setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// The keys must match the caption groups created in grid_InitializeLayout; a missing key
        /// would fail here.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grpColLegend"].Header.Caption = this.Legend;
            gc["grpColA"].Header.Caption = this.Quantity;
            gc["grpColB"].Header.Caption = this.PrevQuantity;
            gc["grpColC"].Header.Caption = this.EmissionFactor;
            gc["grpColD"].Header.Caption = this.Emissions;
            gc["grpColE"].Header.Caption = this.EmissionsGg;
        }

        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["ef_value"].Header.Caption = this.EFValue;
            cc["remark"].Header.Caption = this.Remark;
        }

        #region IGasControl implementations

        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Sends the current gas, which may be null, to all subscribers.
        /// </summary>
        private void RaiseSelectedGasChanged(Gas gas)
        {
            if (this.SelectedGasChanged != null)
            {
                this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
            }
        }

        /// <summary>
        /// Set only inside this control; the setter raises SelectedGasChanged when the value
        /// changes, or on every set while Initialization is true.
        /// </summary>
        public Gas SelectedGas
        {
            get { return this.selectedGas; }
            private set
            {
                if (this.selectedGas != value || this.Initialization)
                {
                    this.selectedGas = value;
                    this.RaiseSelectedGasChanged(this.selectedGas);
                }
            }
        }

        private Gas selectedGas = null;

        #endregion

        #region IMultiCategoryUC implementations

        public event EventHandler<MultiCategoryUCArgs> SelectedCategoryChanged;

        /// <summary>
        /// Raised from AfterRowActivate with the active row's category code.
        /// </summary>
        private void raiseSelectedCategoryChanged(string ipccCode)
        {
            if (this.SelectedCategoryChanged != null)
            {
                this.SelectedCategoryChanged(this, new MultiCategoryUCArgs() { IpccCode = ipccCode });
            }
        }

        #endregion

        /// <summary>
        /// Opens the time-series entry form modally and then runs OnUCActivate, so the grid and
        /// dropdown show any data changed in the form.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry tsForm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            tsForm.ShowDialog(this);
            this.OnUCActivate();
        }
    }
}
