/*
 * Hosts the worksheet grid for IPCC categories 2.F.4, 2.F.5 and 2.F.6, where each row holds a gas,
 * its quantity for the current year (A), the quantity for the prior year (B), a fraction (C), and
 * two calculated emission columns, D = A * C + B * (1 - C) and E = D / 1000. grid_InitializeLayout
 * builds a three-level header of groups and attaches each data column to the lowest group, and
 * grid_InitializeRow re-checks each row's notation keys and missing values every time it fires.
 * OnUCActivate sets the tab caption and then hands the control to Data4UC.FillData, so Data4UC and
 * its selected IPCC category must be set before activation and before layout, because the header
 * texts and value lists all read from it. The notation-key dialogs write the hidden a_nk and e_nk
 * columns, and InitializeRow reads them back. Language and color-scheme events from the
 * EventDistributor re-run the text and style setup on a grid that already exists.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace PRILANIX
{
    public partial class ucTP2F456 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Private fields

        /// <summary>
        /// Only read and written through Translator; every text in this control is fetched through
        /// Data4UC.getText instead.
        /// </summary>
        private Spirit.TranslationManager.ITranslator trans;
        /// <summary>
        /// Set from outside through Data4UC; the text properties, the layout handler and
        /// OnUCActivate all dereference it, so it must be assigned before the grid lays out or the
        /// control is activated.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// OnUCActivate raises this flag only while it sets the prior-data legend and the tab
        /// caption, and lowers it again before calling FillData.
        /// </summary>
        private bool initialization;

        /// <summary>
        /// Looked up by name once in the constructor; grid_CellListSelect uses it to read the prior
        /// year's quantity for a gas.
        /// </summary>
        private ws2F456 ws;

        /// <summary>
        /// Source of the color-scheme and language events; the constructor subscribes to them and
        /// OnUCDeactivate removes both handlers.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        #endregion
        #region Ctor

        /// <summary>
        /// InitializeComponent runs first so that grid2F456 and the labels exist before any event
        /// handler can touch them.
        /// </summary>
        public ucTP2F456(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            EventDistributor = eventDistributor;
            Initialization = false;

            // Each handler added here has a matching removal in OnUCDeactivate, which detaches
            // both handlers together.
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);

            this.ws = WSManager.CreateWSByName("worksheet_2F456") as ws2F456;


        }


        #endregion

        #region Common Worksheet Interface

        /// <summary>
        /// Static labels are refreshed first, then the grid's group captions, row tooltips and
        /// footer caption.
        /// </summary>
        void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// The null check lets this run before the designer grid exists; UltraUtilities receives
        /// the event args so it can apply the new scheme.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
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
        public Spirit.TranslationManager.ITranslator Translator
        {
            get { return trans; }
            set { trans = value; }
        }

        /// <summary>
        /// Every grid access in this control goes through this property, which returns the
        /// designer's grid2F456.
        /// </summary>
        public Infragistics.Win.UltraWinGrid.UltraGrid Grid
        {
            get { return this.grid2F456; }
        }

        /// <summary>
        /// This worksheet has no fuel-type selector, so interface callers always receive null here.
        /// </summary>
        public ComboBox FuelTypes
        {
            get { return null; }
        }

        /// <summary>
        /// No gas combo exists on this control; the gas is chosen per row in the gas_id column
        /// instead.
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
        /// <summary>
        /// The setter trims the value, so a null value throws a NullReferenceException instead of
        /// clearing the label.
        /// </summary>
        public string Category
        {
            get { return this.lblCategory.Text; }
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

        #endregion

        #region Private Props

        /// <summary>
        /// Caption of group A, chosen by the selected IPCC code; for example "2.F.5" gives text
        /// 371, and any code outside the three cases falls back to 365, the same as 2.F.4.
        /// </summary>
        string CurrentQuantity
        {
            get
            {
                switch (Data4UC.SelectedIPCCCategory.IpccCode)
                {
                    case "2.F.4":
                        return getText(365);
                    case "2.F.5":
                        return getText(371);
                    case "2.F.6":
                        return getText(374);
                    default:
                        return getText(365);
                }
            }
        }

        /// <summary>
        /// Caption of group B. The 2.F.4, 2.F.5 and 2.F.6 cases give texts 366, 372 and 375; any
        /// other code falls back to text 365.
        /// </summary>
        string PreviousQuantity
        {
            get 
            {
                switch (Data4UC.SelectedIPCCCategory.IpccCode)
                {
                    case "2.F.4":
                        return getText(366);
                    case "2.F.5":
                        return getText(372);
                    case "2.F.6":
                        return getText(375);
                    default:
                        return getText(365);
                }
            }
        }

        string EmissionFactor
        {
            get
            {
                return getText(367);
            }
        }
        /// <summary>
        /// Used as the caption of both the D and E groups, so those two columns share one heading
        /// and differ only in their unit and formula lines.
        /// </summary>
        string Emissions
        {
            get
            {
                switch (Data4UC.SelectedIPCCCategory.IpccCode)
                {
                    case "2.F.4":
                        return getText(368);
                    case "2.F.5":
                        return getText(373);
                    case "2.F.6":
                        return getText(376);
                    default:
                        return getText(365);
                }
            }
        }

        /// <summary>
        /// The trailing line break and space give this caption a second, blank line, matching the
        /// unit captions that sit beside it.
        /// </summary>
        string Chemical
        {
            get { return getText(370) + Environment.NewLine + " "; }
        }

        string Tonne
        {
            get { return string.Format("({0})", getText(158)) + Environment.NewLine + " "; }
        }

        string Fraction
        {
            get { return string.Format("({0})", getText(162)) + Environment.NewLine + " "; }
        }

        string Remark
        {
            get { return getText(144); }
        }

        string NK
        {
            get { return getText(202); }
        }

        string MissingValue
        {
            get { return getText(166); }
        }

        string Confidential 
        { 
            get { return getText(238); }
        }

        string NotOccuring
        {
            get { return getText(239); }
        }

        string IncludedElsewhere
        {
            get { return getText(237); }
        }

        string NotEstimated
        {
            get { return getText(214); }
        }

        /// <summary>
        /// Shown above column D. For example, with A = 10, B = 4 and C = 0.2, D = 10 * 0.2 + 4 *
        /// 0.8 = 5.2 in the unit of text 158.
        /// </summary>
        string FormulaEmissions
        {
            get { return string.Format("({0}){1}D = A * C + B * (1 - C)", getText(158), Environment.NewLine); }
        }

        /// <summary>
        /// Only the line break ({1}) is substituted into the format, so the unit line always reads
        /// the literal "(Gg)" whatever text 158 holds.
        /// </summary>
        string FormulaEmissionsGg
        {
            get { return string.Format("(Gg){1}E = D / 10^3", getText(158), Environment.NewLine); }
        }
        #endregion
        #region Worksheet Specific Stuff

        /// <summary>
        /// Builds the header as a tree: the letter groups A to E plus a documentation group, a
        /// caption group under each, and unit or formula groups below those. Data columns are
        /// parented to the lowest level, and column headers are hidden, so the groups alone serve
        /// as headers.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Lets the column errors set through SetColumnError in grid_InitializeRow show as
            // error marks on individual cells.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnBottom;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;

            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // GroupLayout must be set before the ParentGroup assignments below; the group tree
            // only takes effect in this row-layout style.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;
            // Parent grupps
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            // Column grupps
            e.Layout.Bands[0].Groups.Add("grpColA", CurrentQuantity);
            e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("grpColB", PreviousQuantity);
            e.Layout.Bands[0].Groups["grpColB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpColC", EmissionFactor);
            e.Layout.Bands[0].Groups["grpColC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("grpColD", Emissions);
            e.Layout.Bands[0].Groups["grpColD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("grpColE", Emissions);
            e.Layout.Bands[0].Groups["grpColE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Groups.Add("grpColDoc", "");
            e.Layout.Bands[0].Groups["grpColDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            // Header grupps
            e.Layout.Bands[0].Groups.Add("f1", Chemical);
            // Both f1 and fA sit under grpColA, so the gas column and the quantity column share
            // the A heading.
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColA"];
            e.Layout.Bands[0].Groups.Add("fA", Tonne);
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColA"];
            e.Layout.Bands[0].Groups.Add("fB", Tonne);
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColB"];
            e.Layout.Bands[0].Groups.Add("fC", Fraction);
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColC"];
            e.Layout.Bands[0].Groups.Add("fD", FormulaEmissions);
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColD"];
            e.Layout.Bands[0].Groups.Add("fE", FormulaEmissionsGg);
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColE"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColDoc"];

            // Hidden columns
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // Gas or Product column
            e.Layout.Bands[0].Columns["gas_id"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            // The list maps gas ids to full names, filtered by the IPCC code and worksheet held in
            // SharedItems.Instance rather than in Data4UC.
            ValueList vl = new ValueList();
            vl.Key = "gases";
            vl.DisplayStyle = ValueListDisplayStyle.DisplayText;
            Data4UC.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) { vl.ValueListItems.Add(gas.Id, gas.FullName); }, new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode, SharedItems.Instance.Worksheet));
            e.Layout.Bands[0].Columns["gas_id"].ValueList = vl;
            // DropDownList restricts the cell to items in the list, so gas_id can only hold an id
            // that the filter above produced.
            e.Layout.Bands[0].Columns["gas_id"].Style = ColumnStyle.DropDownList;
            e.Layout.Bands[0].Columns["gas_id"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["gas_id"].Width = 150;

            // Quantity
            e.Layout.Bands[0].Columns["quantity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["quantity"].CellAppearance.TextHAlign = HAlign.Center;
            // The button on the right of the quantity editor opens the activity notation-key
            // dialog in grid_Activity_NK_Click; it is shown only while the mouse is over the cell.
            EditorWithText ewt = new EditorWithText();
            EditorButton btnNK = new EditorButton();
            btnNK.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
            btnNK.Click += new EditorButtonEventHandler(grid_Activity_NK_Click);
            ewt.ButtonsRight.Add(btnNK);
            e.Layout.Bands[0].Columns["quantity"].Editor = ewt;
            e.Layout.Bands[0].Columns["quantity"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.OnMouseEnter;
            e.Layout.Bands[0].Columns["quantity"].MinValue = 0;

            // Qty prior year
            e.Layout.Bands[0].Columns["prev_quantity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["prev_quantity"].CellAppearance.TextHAlign = HAlign.Center;
            // Prior-year quantity can be typed only in the first year of the series. In any later
            // year, for example YearStart 1990 and current year 1991, the cell is greyed and
            // disabled, and grid_CellListSelect fills it from the previous inventory.
            if (Data4UC.CurrentInventory.Year > SharedItems.Instance.YearStart)
            {
                e.Layout.Bands[0].Columns["prev_quantity"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
                e.Layout.Bands[0].Columns["prev_quantity"].CellActivation = Activation.Disabled;
            }

            //ef_value
            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Center;
            // The Tag gives the column a plain key that code reading columns by Tag can match.
            e.Layout.Bands[0].Columns["ef_value"].Tag = "ef_value";
            e.Layout.Bands[0].Columns["ef_value"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.OnMouseEnter;
            // C weights A against B in the emissions formula, so it is kept within 0 to 1; at 1
            // the result is A, and at 0 it is B.
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value"].MaxValue = 1;

            // emissions column (calculated)
            UltraGridColumn emissions = e.Layout.Bands[0].Columns.Add("emissions");
            // This column is added here and does not come from the data source; the grid computes
            // its values from the formula.
            emissions.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            emissions.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            emissions.CellAppearance.TextHAlign = HAlign.Center;
            // Uses the example from FormulaEmissions: 10 * 0.2 + 4 * (1 - 0.2) = 5.2.
            emissions.Formula = "[quantity] * [ef_value] + [prev_quantity] * (1 - [ef_value])";
            // The variable is reused, so from here on it refers to emissions_gg and no longer to
            // the emissions column.
            emissions = e.Layout.Bands[0].Columns.Add("emissions_gg");
            emissions.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            emissions.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            emissions.CellAppearance.TextHAlign = HAlign.Center;
            // Converts D to Gg by dividing by 1000; for example, 5.2 becomes 0.0052.
            emissions.Formula = "[emissions] / 1000";
            // This second editor, with its NE notation-key button, is attached to emissions_gg,
            // because the variable now points at that column.
            ewt = new EditorWithText();
            btnNK = new EditorButton();
            btnNK.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
            btnNK.Click += new EditorButtonEventHandler(grid_Emissions_NK_Click);
            ewt.ButtonsRight.Add(btnNK);
            emissions.Editor = ewt;
            emissions.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.OnMouseEnter;

            // Re-arrange the action buttons
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            // Reference, documentation and other hidden columns
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // These hidden columns store the notation keys that the dialogs write and that
            // grid_InitializeRow reads.
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // Configure column summaries
            e.Layout.Bands[0].Summaries.Add("sum_quantity", SummaryType.Sum, e.Layout.Bands[0].Columns["quantity"], SummaryPosition.UseSummaryPositionColumn);
            // Each summary sums its column over all rows; the "{0}" format shows the raw sum
            // without units or labels.
            e.Layout.Bands[0].Summaries["sum_quantity"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_prev_quantity", SummaryType.Sum, e.Layout.Bands[0].Columns["prev_quantity"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_prev_quantity"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_emissions_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions_gg"].DisplayFormat = "{0}";

            // The footer caption is looked up by the grid control itself; changeDynamicTexts
            // repeats this lookup after a language change.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            UltraUtilities.ApplyStyle2Grid(Grid, null);
            // Adjust the group height
            e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 40);

        }

        /// <summary>
        /// Runs for every row, and runs again whenever rows are refreshed with FireInitializeRow,
        /// so all activations, icons, tooltips and errors are reset first; otherwise a key removed
        /// by the user would leave its old icon or disabled cell behind.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            e.Row.Cells["quantity"].Activation = Activation.AllowEdit;
            e.Row.Cells["quantity"].Appearance.Image = null;
            e.Row.Cells["quantity"].ToolTipText = "";
            e.Row.Cells["ef_value"].Activation = Activation.AllowEdit;
            e.Row.Cells["emissions_gg"].Activation = Activation.AllowEdit;
            e.Row.Cells["emissions_gg"].Appearance.Image = null;
            e.Row.Cells["emissions_gg"].ToolTipText = "";
            
            // The row's ListObject is cast to DataRowView, so the grid must be bound to a
            // DataTable or DataView for this to work.
            System.Data.DataRowView rw = (System.Data.DataRowView)e.Row.ListObject;
            rw.Row.SetColumnError("quantity", "");
            rw.Row.SetColumnError("ef_value", "");
             
            // Both notation-key cells are cast straight to string, so they must hold strings; a
            // DBNull value here throws an InvalidCastException.
            string nk = (string)e.Row.Cells["a_nk"].Value;
            string enk = (string)e.Row.Cells["e_nk"].Value;
            // No key, or C, means the values are required. For example, with nk "" and quantity
            // DBNull, quantity gets the MissingValue error; ef_value is flagged only when e_nk is
            // also empty, because an NE key waives it.
            if (nk == string.Empty || nk == "C")
            {
                if (e.Row.Cells["quantity"].Value == System.DBNull.Value)
                {
                    rw.Row.SetColumnError("quantity", MissingValue);
                }
                if (e.Row.Cells["ef_value"].Value == System.DBNull.Value && enk == string.Empty)
                {
                    rw.Row.SetColumnError("ef_value", MissingValue);
                }
                if (nk == "C")
                {
                    e.Row.Cells["quantity"].Appearance.Image = PRILANIX.Properties.Resources.c;
                    e.Row.Cells["quantity"].ToolTipText = Confidential;
                }

            }
            else
            {
                // Any other non-empty key disables C and E; only IE and NO also get an icon and a
                // tooltip on the quantity cell.
                if (nk == "IE")
                {
                    e.Row.Cells["quantity"].Appearance.Image = PRILANIX.Properties.Resources.ie;
                    e.Row.Cells["quantity"].ToolTipText = IncludedElsewhere;
                }
                else if (nk == "NO")
                {
                    e.Row.Cells["quantity"].Appearance.Image = PRILANIX.Properties.Resources.no;
                    e.Row.Cells["quantity"].ToolTipText = NotOccuring;
                }
                e.Row.Cells["ef_value"].Activation = Activation.Disabled;
                e.Row.Cells["emissions_gg"].Activation = Activation.Disabled;
            }
            // Checked apart from the activity key, so NE can be combined with an empty key or with
            // C.
            if (enk == "NE")
            {
                e.Row.Cells["ef_value"].Activation = Activation.Disabled;
                e.Row.Cells["emissions_gg"].Appearance.Image = PRILANIX.Properties.Resources.ne;
                e.Row.Cells["emissions_gg"].ToolTipText = NotEstimated;
            }
            
        }

        #endregion
        #region Worksheet Common: IWorksheetUC, IFormWorksheetUC

        /// <summary>
        /// The parent must be an UltraTabPageControl, or the casts below throw. The prior-data
        /// legend is shown only when the current year equals YearStart, the same year in which
        /// prev_quantity stays editable.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;

            lblLegendPriorData.Visible = Data4UC.CurrentInventory.Year == SharedItems.Instance.YearStart;

            if (Data4UC.SelectedIPCCCategory.IpccCode == "2.F.6")
            {
                ((UltraTabPageControl)this.Parent).Tab.Text = "Emissive Application";
            }
            else
            {
                ((UltraTabPageControl)this.Parent).Tab.Text = "Product Uses as Substitutes for Ozone Depleting Substances";
            }


            // The flag is lowered before FillData runs, so it is false while the data is filled
            // in.
            Initialization = false;
            Data4UC.FillData(this);

        }

        /// <summary>
        /// Removes both handlers added in the constructor; calling OnUCActivate afterwards does not
        /// add them again.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        /// Only the save button is affected, and the designer leaves that button invisible.
        /// </summary>
        public void SetControls(bool enabled)
        {

            this.btnRowSave.Enabled = enabled;
        }

        #endregion

        #region Texts

        /// <summary>
        /// Every text id in this control resolves through Data4UC, so it must be set before any
        /// caption is read.
        /// </summary>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Legend labels get ": " appended to the translated text; btnTSEntry and the prior-data
        /// legend use fixed ids 1242 and 1595 instead of a lookup by control.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = getText(gbxWorksheet);
            this.lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            this.gbxData.Text = getText(gbxData);
            this.btnUncertainties.Text = getText(btnUncertainties);
            this.btnDelSelRows.Text = getText(btnDelSelRows);
            this.btnRowSave.Text = getText(btnRowSave);
            this.btnTSEntry.Text = getText(1242);
            this.lblLegendPriorData.Text = getText(1595);
        }

        /// <summary>
        /// Changes all texts which are displayed dynamically in the UltraGrids
        /// </summary>
        private void changeDynamicTexts()
        {
            // Each level is guarded, so this can run before the grid has a layout, bands, groups
            // or rows.
            if (Grid != null)
            {
                // Band group header texts
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    if (Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    {
                        setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                    }
                }
                // Rows
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Re-running grid_InitializeRow refreshes the translated tooltips and
                    // MissingValue errors on existing rows.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
                // Summary footer caption
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }
        }

        /// <summary>
        /// Changes the texts in Group header captions
        /// </summary>
        /// <param name="gc"></param>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // The keys must match those added in grid_InitializeLayout, and each caption must use
            // the same property as there.
            gc["grpColA"].Header.Caption = CurrentQuantity;
            gc["grpColB"].Header.Caption = PreviousQuantity;
            gc["grpColC"].Header.Caption = EmissionFactor;
            gc["grpColD"].Header.Caption = Emissions;
            gc["grpColE"].Header.Caption = Emissions;
            gc["f1"].Header.Caption = Chemical;
            gc["fA"].Header.Caption = Tonne;
            gc["fB"].Header.Caption = Tonne;
            gc["fC"].Header.Caption = Fraction;
            gc["fD"].Header.Caption = FormulaEmissions;
            gc["fE"].Header.Caption = FormulaEmissionsGg;
        }

        #endregion

        #region Grid Notation Key, Combobox changed

        /// <summary>
        /// Offers IE, C and NO for the active row. Cancelling does nothing; choosing no key clears
        /// a_nk but keeps the entered values. IE or NO wipes A and C and clears e_nk, while C keeps
        /// the values because they are still required.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            FormNotationKey dlg = new FormNotationKey();
            dlg.NkList.Add("IE");
            dlg.NkList.Add("C");
            dlg.NkList.Add("NO");
            dlg.ShowDialog(this);
            if (dlg.DialogResult != DialogResult.OK)
            {
                return;
            }
            if (dlg.SelectedNotationKey == null)
            {
                Grid.ActiveRow.Cells["a_nk"].Value = "";
            }
            else
            {
                if (dlg.SelectedNotationKey.NotationKeyAbbreviation == "IE" || dlg.SelectedNotationKey.NotationKeyAbbreviation == "NO")
                {
                    // Pending edits are discarded first so that a value still being typed cannot
                    // overwrite the DBNull assigned below.
                    Grid.ActiveCell.CancelUpdate();
                    Grid.ActiveRow.Cells["quantity"].CancelUpdate();
                    Grid.ActiveRow.Cells["quantity"].Value = System.DBNull.Value;
                    Grid.ActiveRow.Cells["ef_value"].Value = System.DBNull.Value;
                    Grid.ActiveRow.Cells["a_nk"].Value = dlg.SelectedNotationKey.NotationKeyAbbreviation;
                    Grid.ActiveRow.Cells["e_nk"].Value = "";
                }
                else if (dlg.SelectedNotationKey.NotationKeyAbbreviation == "C")
                {
                    Grid.ActiveRow.Cells["a_nk"].Value = "C";
                }
            }
        }

        /// <summary>
        /// Offers only NE. Choosing NE clears ef_value and sets e_nk, and choosing no key clears
        /// e_nk; after that, grid_InitializeRow disables C and shows the NE icon on E.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            FormNotationKey dlg = new FormNotationKey();
            dlg.NkList.Add("NE");
            dlg.ShowDialog(this);
            if (dlg.DialogResult != DialogResult.OK)
            {
                return;
            }
            if (dlg.SelectedNotationKey == null)
            {
                Grid.ActiveRow.Cells["e_nk"].Value = "";
            }
            else
            {
                if (dlg.SelectedNotationKey.NotationKeyAbbreviation == "NE")
                {
                    Grid.ActiveRow.Cells["ef_value"].Value = System.DBNull.Value;
                    Grid.ActiveRow.Cells["e_nk"].Value = "NE";
                }
            }
        }

        /// <summary>
        /// Translates the static labels once on load; later changes arrive through
        /// OnLanguageChanged.
        /// </summary>
        private void ucTP2F456_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        /// <summary>
        /// When a gas is picked, a DefaultExists hit only shows a warning (the gas name followed by
        /// text 1577, with title 122). Otherwise, after the first year, prev_quantity is loaded
        /// from the previous year's inventory for the same IPCC code and gas.
        /// </summary>
        private void grid_CellListSelect(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {

            if (e.Cell.Column.Key == "gas_id")
            {
                if (UltraUtilities.DefaultExists(e.Cell))
                {
                    MessageBox.Show(string.Format("{0} {1}", e.Cell.Text, getText(1577))
                        , getText(122)
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Exclamation);
                }
                else
                {
                    // Automatically fill Prev. Year Amount
                    if (SharedItems.Instance.CurrentInventory.Year > SharedItems.Instance.YearStart)
                    {
                        // The gas id is read from the value list's selected item rather than from
                        // the cell's value.
                        object o = e.Cell.ValueListResolved.GetValue(e.Cell.ValueListResolved.SelectedItemIndex);
                        Int32 gasId = Convert.ToInt32(o);
                        e.Cell.Row.Cells["prev_quantity"].SetValue(ws.get2F456Quantity(Inventory.GetInventoryIdOfPreviousYear(Data4UC.CurrentInventory.Year), Data4UC.SelectedIPCCCategory.IpccCode, gasId), false);
                    }
                }
            }
        }

        private void grid2F456_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // Editing that is being cancelled is let through without the gas check.
            if (e.CancellingEditOperation) return; // in case we want to cancel editing   

            // Only gas_id edits are checked, and the event args are passed so the helper can act
            // on leaving edit mode.
            if (Grid.ActiveCell.Column.Key == "gas_id")
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell);
            }
        }

        /// <summary>
        /// Raised from grid_AfterRowActivate whenever the newly active row holds a gas.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        private void RaiseSelectedGasChanged(Gas gas)
        {
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, new PRILANIX.GasArgs() { SelectedGas = gas });
            }
        }

        /// <summary>
        /// Returns null when there is no active row, no gas_id cell or an empty value; otherwise
        /// the stored value is unboxed as Int16, so gas_id must hold a short.
        /// </summary>
        public Gas SelectedGas
        {
            get
            {
                UltraGridRow r = Grid.ActiveRow;
                if (r == null || !r.Cells.Exists("gas_id")) return null;
                if (r.Cells["gas_id"].Value == null || r.Cells["gas_id"].Value == System.DBNull.Value) return null;
                Gas g = Data4UC.MngGas.GetItem((Int16)r.Cells["gas_id"].Value);
                return g;
            }
        }

        private void grid_AfterRowActivate(object sender, EventArgs e)
        {
            // SelectedGas is evaluated twice here, once for the check and once for the argument,
            // so the gas is looked up twice.
            if (SelectedGas != null)
            {
                RaiseSelectedGasChanged(SelectedGas);
            }
        }
        #endregion
        /// <summary>
        /// After the modal time-series dialog closes, OnUCActivate runs again, which resets the tab
        /// caption and calls FillData again.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry dlg = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            dlg.ShowDialog(this);
            OnUCActivate();
        }

    }
}
