/*
 * Runs one worksheet: a grid whose rows hold production inputs and whose formula columns work out
 * CO2 totals, plus a drop-down of emission-factor rows attached to the fuel_req column.
 * OnUCActivate loads the factor table into the drop-down and then asks Data4UC to fill the grid.
 * Both InitializeLayout handlers build headers, formulas and summaries when data is bound. Picking
 * a factor row copies its cc_factor and co_factor into the grid row. Every caption is read through
 * Data4UC.getText, so Data4UC must be set before Load and before any language-change event.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Spirit.TranslationManager;

namespace PRILANIX
{
    public partial class ucTP2B1 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {

        /// <summary>
        /// Backs the Translator property only; this control reads all its own texts through
        /// Data4UC.getText, not through this field.
        /// </summary>
        private ITranslator trans = null;
        /// <summary>
        /// Backs EmissionFactors; the constructor fills it, so it is non-null unless a caller later
        /// assigns null through the setter.
        /// </summary>
        private UltraDropDown emissionFactors = null;

        #region Properties

        /// <summary>
        /// Kept so OnUCDeactivate can detach the same two handlers the constructor attached.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        #endregion


        #region Constructor

        /// <summary>
        /// The distributor must be non-null, because its events are subscribed here without a
        /// check.
        /// </summary>
        public ucTP2B1(IEventDistributor eventDistributor)
        {
            // Must run first: it creates grid2B1 and the buttons and wires the grid, button and
            // Load handlers that the code below relies on.
            InitializeComponent();
            this.Initialization = false;

            this.EventDistributor = eventDistributor;
            // Created before any data is bound, so grid_InitializeLayout can hand a non-null
            // drop-down to fuel_req as its ValueList.
            this.EmissionFactors = new UltraDropDown();
            // Attached before a DataSource is set, so the handler runs when OnUCActivate binds the
            // factor table.
            this.EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(this.EmissionFactors_InitializeLayout);

            // These subscriptions keep the control reachable from the distributor until
            // OnUCDeactivate removes them; nothing in this class adds them again after that.
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        /// <summary>
        /// Labels and buttons are retranslated first, then grid and drop-down captions, which only
        /// exist once their layouts have been built.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Grid is the designer field, so it is set after construction; the check matters
            // mostly for EmissionFactors, whose setter accepts null.
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
            if (EmissionFactors != null)
            {
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
            }
        }

        #endregion

        #region Public fields

        /// <summary>
        /// Set true only while OnUCActivate reloads the factor table and false again before the
        /// grid is filled; no code in this class reads it.
        /// </summary>
        private bool initialization = false;
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// Every translated text goes through this object, so a null value makes Load, language
        /// changes, header building and SelectedGas throw.
        /// </summary>
        private IData4WorksheetUC data4UC = null;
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
        /// Replacing the drop-down after the grid layout is built does not update fuel_req, whose
        /// ValueList was set once in grid_InitializeLayout.
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }

        public UltraGrid Grid
        {
            get
            {
                return this.grid2B1;
            }
        }

        /// <summary>
        /// This worksheet has no fuel-type combo, so callers of the interface get null and must
        /// allow for it.
        /// </summary>
        public ComboBox FuelTypes
        {
            get { return null; }
        }

        /// <summary>
        /// Same as FuelTypes: no gas combo exists here, so null is returned.
        /// </summary>
        public ComboBox GasWTS
        {
            get { return null; }
        }

        /// <summary>
        /// Exposed so outside code can drive the button; SetControls only changes its Enabled
        /// state, and the designer keeps it hidden.
        /// </summary>
        public Button BtnRowSave
        {
            get
            {
                return btnRowSave;
            }
        }

        /// <summary>
        /// No Click handler is attached to this button inside this control; any action comes from
        /// code wired through this property.
        /// </summary>
        public Button BtnDelRows
        {
            get { return this.btnDelSelRows; }
        }

        /// <summary>
        /// Like BtnDelRows, this button gets no Click handler inside this control.
        /// </summary>
        public Button BtnUncertainties
        {
            get
            {
                return btnUncertainties;
            }
        }

        /// <summary>
        /// Read-only and never retranslated; the value is the designer text.
        /// </summary>
        public string Sector
        {
            get { return this.lblSector.Text; }
        }

        /// <summary>
        /// The setter trims the value, so a null value throws NullReferenceException.
        /// </summary>
        public string Category
        {
            get
            {
                return this.lblCategory.Text;
            }
            set
            {
                this.lblCategory.Text = value.Trim();
            }
        }

        public string SubCategory
        {
            get
            {
                return this.lblSubCategory.Text;
            }
            set
            {
                this.lblSubCategory.Text = value.Trim();
            }
        }

        /// <summary>
        /// Read-only; no code here changes the designer text.
        /// </summary>
        public string Sheet
        {
            get
            {
                return this.lblSheet.Text;
            }
        }

        /// <summary>
        /// Each header property rebuilds its text on every read, so reading it after a language
        /// change gives the new language; captions end in a unit on a second line.
        /// </summary>
        private string AmmoniaProduced
        {
            get
            {
                return string.Format("{0}\n\r({1})", this.getText(229), this.getText(158));
            }
        }
        private string FuelReq
        {
            get
            {
                return string.Format("{0}\n\r({1})", this.getText(230), this.getText(231));
            }
        }
        private string CarbonContent
        {
            get
            {
                // Unlike its neighbours, the unit here is fixed text and is not translated.
                return string.Format("{0}\n\r(kg C/GJ)", this.getText(232));
            }
        }
        private string CarbonOxidation
        {
            get
            {
                return string.Format("{0}\n\r({1})", this.getText(233), this.getText(162));
            }
        }
        private string CO2Generated
        {
            get
            {
                return string.Format("{0}\n\r(kg CO2)", this.getText(234));
            }
        }
        private string AmountOfUrea
        {
            get
            {
                return string.Format("{0}\n\r(kg)", this.getText(235));
            }
        }
        private string CO2Recovered
        {
            get
            {
                return string.Format("{0}\n\r(kg CO2)", this.getText(236));
            }
        }
        private string CO2Emissions
        {
            get
            {
                return string.Format("{0}\n\r(kg CO2)", this.getText(163));
            }
        }
        private string CO2EmissionsGg
        {
            get
            {
                // Uses the same label as CO2Emissions but a different translated unit, giving the
                // column for em_gg.
                return string.Format("{0}\n\r({1})", this.getText(163), this.getText(165));
            }
        }
        private string Remark
        {
            get
            {
                return this.getText(144);
            }
        }
        private string ProcessType
        {
            get
            {
                return this.getText(491);
            }
        }
        private string ProcessName
        {
            get
            {
                return this.getText(487);
            }
        }
        /// <summary>
        /// Three lines joined by Environment.NewLine: a label, a parenthesised text, then a third
        /// text, used as the drop-down's fuel_req header.
        /// </summary>
        private string TotalFuelReq
        {
            get
            {
                return string.Format("{1}{0}({2}){0}{3}", Environment.NewLine, this.getText(492), this.getText(532), this.getText(533));
            }
        }
        private string CCFactor
        {
            get
            {
                // The fixed text between the translated label and the unit appears as written on
                // the middle line.
                return string.Format("{1}{0}[CCF]1{0}(kg/GJ)", Environment.NewLine, this.getText(493), this.getText(232));
            }
        }
        private string COFactor
        {
            get
            {
                return string.Format("{1}{0}[COF]1{0}{2}", Environment.NewLine, this.getText(494), this.getText(162));
            }
        }
        private string EFValue
        {
            get
            {
                // The CO2 prefix stays untranslated; only the label and the parenthesised text
                // come from getText.
                return string.Format("CO2 {1}{0}({2})", Environment.NewLine, this.getText(220), this.getText(535));
            }
        }
        #endregion

        #region Private methods

        // Initialize the designated columns of the relative DataSource grid
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            //SupportDataErrorInfo property indicates whether UltraGrid and its elements
            //will expose data error information to the end-user.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // Keeps the new-row line pinned at the top of the grid for data entry.
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            // Lets row heights vary so wrapped header and cell text can fit.
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            // Needed because every column caption below holds line breaks.
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            //Main column header
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            // Column headers are hidden; the three levels of groups below form the whole header.
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Define the groups
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            // Top level: one group per letter A to I, plus an untitled one for the documentation
            // buttons.
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups.Add("grpG", "G");
            e.Layout.Bands[0].Groups.Add("grpH", "H");
            e.Layout.Bands[0].Groups.Add("grpI", "I");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Define the columns
            e.Layout.Bands[0].Groups.Add("colA", AmmoniaProduced);
            // Middle level: each colX group holds the translated caption and sits under its letter
            // group; setGridHeaderTexts later rewrites these same keys.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("colB", FuelReq);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("colC", CarbonContent);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("colD", CarbonOxidation);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];

            e.Layout.Bands[0].Groups.Add("colE", CO2Generated);
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];

            e.Layout.Bands[0].Groups.Add("colF", AmountOfUrea);
            e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];

            e.Layout.Bands[0].Groups.Add("colG", CO2Recovered);
            e.Layout.Bands[0].Groups["colG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpG"];

            e.Layout.Bands[0].Groups.Add("colH", CO2Emissions);
            e.Layout.Bands[0].Groups["colH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH"];

            e.Layout.Bands[0].Groups.Add("colI", CO2EmissionsGg);
            e.Layout.Bands[0].Groups["colI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpI"];

            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // Fake Column (empty column headers that is created by group names above)
            e.Layout.Bands[0].Groups.Add("fA", "");
            // Bottom level: each fX group sits under its colX group and carries either a formula
            // text or nothing, and the data column is then placed inside it.
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];

            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];

            e.Layout.Bands[0].Groups.Add("fC", "");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];

            e.Layout.Bands[0].Groups.Add("fD", "");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];

            e.Layout.Bands[0].Groups.Add("fE", "E = (A * B * C * D) * 44/12");
            // Shows the formula that co2_gen computes below, so the two must be kept in step.
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];

            e.Layout.Bands[0].Groups.Add("fF", "");
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colF"];

            e.Layout.Bands[0].Groups.Add("fG", "G = F * 44/60");
            e.Layout.Bands[0].Groups["fG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colG"];

            e.Layout.Bands[0].Groups.Add("fH", "H = E - G");
            e.Layout.Bands[0].Groups["fH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colH"];

            e.Layout.Bands[0].Groups.Add("fI", "I = H / 10^6");
            e.Layout.Bands[0].Groups["fI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colI"];

            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            // Record ID
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // Group "A"
            e.Layout.Bands[0].Columns["amm_produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            // Columns with a MinValue of zero refuse negative input.
            e.Layout.Bands[0].Columns["amm_produced"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // The Tag marks the column's role for the shared UltraUtilities code.
            e.Layout.Bands[0].Columns["amm_produced"].Tag = UltraUtilities.ColumnTag.actvt_data;
            e.Layout.Bands[0].Columns["amm_produced"].MinValue = 0;
            // Adds a button to the cell whose click handler is grid_Activity_NK_Click, which works
            // on both a_nk and e_nk.
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["amm_produced"], grid_Activity_NK_Click);

            // Group "B"
            e.Layout.Bands[0].Columns["fuel_req"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["fuel_req"].Tag = "ef_value";
            // The drop-down supplies fuel_req values; its ValueMember is fuel_req_val, so the
            // stored number comes from that hidden column of the picked row.
            e.Layout.Bands[0].Columns["fuel_req"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["fuel_req"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["fuel_req"].MinValue = 0;
            e.Layout.Bands[0].Columns["fuel_req"].Tag = UltraUtilities.ColumnTag.ef_value;

            // Group "C"
            e.Layout.Bands[0].Columns["cc_factor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["cc_factor"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["cc_factor"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["cc_factor"].MinValue = 0;

            // Group "D"
            e.Layout.Bands[0].Columns["co_factor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["co_factor"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["co_factor"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["co_factor"].MinValue = 0;
            // Together with MinValue this limits the value to the range 0 to 1.
            e.Layout.Bands[0].Columns["co_factor"].MaxValue = 1;

            // Group "E"
            UltraGridColumn calcColumn = e.Layout.Bands[0].Columns.Add("co2_gen");
            // Formula columns are added to the band, not read from the data source, so they are
            // computed and shown in light green.
            calcColumn.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            calcColumn.CellAppearance.BackColor = Color.LightGreen;
            calcColumn.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Example: A=1000, B=30, C=17, D=0.99 gives 1000*30*17*0.99 = 504900, times 44/12 =
            // 1851300.
            calcColumn.Formula = "([amm_produced] * [fuel_req] * [cc_factor] * [co_factor]) * 44/12";

            // Group "F"
            e.Layout.Bands[0].Columns["urea_produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
            e.Layout.Bands[0].Columns["urea_produced"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["urea_produced"].MinValue = 0;
            e.Layout.Bands[0].Columns["urea_produced"].Tag = UltraUtilities.ColumnTag.ef_value;

            // Group "G"
            calcColumn = e.Layout.Bands[0].Columns.Add("co2_rec");
            calcColumn.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fG"];
            calcColumn.CellAppearance.BackColor = Color.LightGreen;
            calcColumn.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Example: urea_produced = 500 gives 500 * 44 / 60 = 366.67.
            calcColumn.Formula = "[urea_produced] * 44/60";

            // Group "H"
            calcColumn = e.Layout.Bands[0].Columns.Add("em_kg");
            calcColumn.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fH"];
            calcColumn.CellAppearance.BackColor = Color.LightGreen;
            calcColumn.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Depends on the two formula columns above; with the numbers there, 1851300 - 366.67 =
            // 1850933.33.
            calcColumn.Formula = "[co2_gen] - [co2_rec]";
            // Tagged as the row total so shared code can tell it apart from input columns.
            calcColumn.Tag = UltraUtilities.ColumnTag.total;

            // Group "I"
            calcColumn = e.Layout.Bands[0].Columns.Add("em_gg");
            calcColumn.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fI"];
            calcColumn.CellAppearance.BackColor = Color.LightGreen;
            calcColumn.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Example: 1850933.33 / 1000000 = 1.85093333; a change in any input column flows
            // through E, G and H into this value.
            calcColumn.Formula = "[em_kg] / 1000000";
            calcColumn.Tag = UltraUtilities.ColumnTag.total_gg;
            // This button goes to grid_Emissions_NK_Click, which changes only e_nk.
            UltraUtilities.AddNKButtonControl2Column(calcColumn, grid_Emissions_NK_Click);

            // Group "Documentation"
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            // The data column stays bound but hidden; its contents are reached through the action
            // buttons placed in the fDoc group.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // These hold the notation flags read by grid_InitializeRow and the NK handlers; they
            // stay hidden but must exist in the data source.
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // Summary defenition
            e.Layout.Bands[0].Summaries.Add("sum_amm_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["amm_produced"], SummaryPosition.UseSummaryPositionColumn);
            // A format of just {0} shows the bare sum in the footer, with no label text before it.
            e.Layout.Bands[0].Summaries["sum_amm_produced"].DisplayFormat = "{0}";

            // Summaries can target formula columns as well as bound ones; all six sum a column
            // over every row.
            e.Layout.Bands[0].Summaries.Add("sum_co2_gen", SummaryType.Sum, e.Layout.Bands[0].Columns["co2_gen"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_co2_gen"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_urea_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["urea_produced"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_urea_produced"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_co2_rec", SummaryType.Sum, e.Layout.Bands[0].Columns["co2_rec"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_co2_rec"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_em_kg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_kg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_kg"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";

            // The footer caption is translated through the grid control itself and is set again in
            // changeDynamicTexts.
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);

            // Null is passed as the event argument because this is not a response to a
            // colour-scheme change.
            UltraUtilities.ApplyStyle2Grid(this.grid2B1, null);

            //Corrections
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
            // Fixed label heights for column A's middle and bottom header levels.
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 30);

        }

        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // The grid must be bound to a DataView or DataTable; any other list object makes this
            // cast throw.
            DataRowView dataRow = (DataRowView)e.Row.ListObject;
            // a_nk and e_nk must not hold null, since ToString is called on them; a DBNull value
            // turns into an empty string.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, dataRow.Row, e.Row.Cells["a_nk"].Value.ToString(), e.Row.Cells["e_nk"].Value.ToString());
        }

        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // The drop-down shows and returns the same hidden column, so the grid cell stores
            // fuel_req_val.
            this.EmissionFactors.DisplayMember = "fuel_req_val";
            this.EmissionFactors.ValueMember = "fuel_req_val";

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            // Columns size to their contents instead of being squeezed to the control width.
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Make sure view the user the correct info
            e.Layout.Bands[0].ColHeaderLines = 3;

            #region Column Grouping

            // Always merges equal proc_type cells that sit next to each other, so one process type
            // spans its rows.
            e.Layout.Bands[0].Columns["proc_type"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["proc_type"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["proc_type"].CellAppearance.BackColor = Color.LightGray;	
            e.Layout.Bands[0].Columns["proc_type"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["proc_name"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["proc_name"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["proc_name"].CellAppearance.FontData.Bold = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["fuel_req"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Hidden here but still used as both display and value member, as set above.
            e.Layout.Bands[0].Columns["fuel_req_val"].Hidden = true;
            e.Layout.Bands[0].Columns["cc_factor"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

            #endregion

            // Captions are set here after the columns exist; changeDynamicTexts calls the same
            // method on a language change.
            this.setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);

            UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, null);
        }

        #endregion


        #region IWorksheetUC implementation


        // Occurrs when IPCC 2B1 Activated (Make all initialization...)
        public void OnUCActivate()
        {
            // Raised before the table is loaded so listeners learn the gas used for this load.
            this.Initialization = true;

            this.raiseSelectedGasChanged(new GasArgs() { SelectedGas = this.SelectedGas });

            // Load EF Table
            this.EmissionFactors.DataSource = null;
            // The drop-down is cleared and then rebound to the factor table for the current IPCC
            // category and gas, which fires EmissionFactors_InitializeLayout.
            this.EmissionFactors.DataSource = this.Data4UC.GetEFTable(new CrateEFParams()
            {
                IpccCode = this.Data4UC.SelectedIPCCCategory.IpccCode,
                GasId = this.SelectedGas.Id
            });

            // Reset before FillData, so the flag is false while the grid is filled.
            this.Initialization = false;

            // Load data
            this.Data4UC.FillData(this);
        }

        // Occurrs when IPCC 2B1 deactivated (make your last finalization)
        public void OnUCDeactivate()
        {
            // Removing a newly built delegate works because delegate equality compares target and
            // method; after this the control no longer reacts to language or colour changes.
            this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(this.OnLanguageChanged);
        }

        /// <summary>
        /// Changes only btnRowSave; the other buttons keep their state.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// The overloads send numeric text ids or a control to Data4UC, which is set from outside.
        /// </summary>
        private string getText(int id)
        {
            return this.Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return this.Data4UC.getText(ctrl);
        }

        #region ITranslatable-Elements

        private void changeStaticTexts()
        {
            // Legend labels get a colon and space added here, so the translated text should not
            // include one.
            this.gbxWorksheet.Text = this.getText(gbxWorksheet);
            this.lblLegendSector.Text = string.Format("{0}: ", this.getText(lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", this.getText(lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", this.getText(lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", this.getText(lblLegendSheet));

            this.btnUncertainties.Text = this.getText(btnUncertainties);
            this.btnDelSelRows.Text = string.Format("{0}...", this.getText(btnDelSelRows));
            this.btnRowSave.Text = this.getText(btnRowSave);
            // This button is translated by a numeric id, unlike the others, which are looked up by
            // control.
            this.btnTSEntry.Text = this.getText(1242);
        }

        private void changeDynamicTexts()
        {
            // Checked step by step because a language change can come before data is bound and
            // before groups or bands exist.
            if (this.Grid != null)
            {
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0 &&
                    this.Grid.DisplayLayout.Bands[0].Groups != null && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }
                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                    // Fires grid_InitializeRow again for every row, so the settings it applies to
                    // each row are rebuilt.
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0)
                {
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
                }
            }
            // EmissionFactors itself is not checked for null here; this relies on the constructor
            // having created it.
            if (this.EmissionFactors.DisplayLayout != null && this.EmissionFactors.DisplayLayout.Bands != null && this.EmissionFactors.DisplayLayout.Bands.Count > 0 &&
                this.EmissionFactors.DisplayLayout.Bands[0].Columns != null && this.EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                this.setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Only the middle-level captions are translated; letter groups and formula texts stay
            // as set in grid_InitializeLayout.
            gc["colA"].Header.Caption = this.AmmoniaProduced;
            gc["colB"].Header.Caption = this.FuelReq;
            gc["colC"].Header.Caption = this.CarbonContent;
            gc["colD"].Header.Caption = this.CarbonOxidation;
            gc["colE"].Header.Caption = this.CO2Generated;
            gc["colF"].Header.Caption = this.AmountOfUrea;
            gc["colG"].Header.Caption = this.CO2Recovered;
            gc["colH"].Header.Caption = this.CO2Emissions;
            gc["colI"].Header.Caption = this.CO2EmissionsGg;
        }

        private void setEFColumnTexts(ColumnsCollection cc)
        {
            // All six keys must exist in the factor table's columns, or the indexer fails.
            cc["proc_type"].Header.Caption = this.ProcessType;
            cc["proc_name"].Header.Caption = this.ProcessName;
            cc["fuel_req"].Header.Caption = this.TotalFuelReq;
            cc["cc_factor"].Header.Caption = this.CCFactor;
            cc["co_factor"].Header.Caption = this.COFactor;
            cc["ef_value"].Header.Caption = this.EFValue;
        }




        #endregion

        #endregion

        #region IFormWorksheetUC implementation

        public event EventHandler<GasArgs> SelectedGasChanged;
        /// <summary>
        /// The handler is called only when at least one subscriber is attached.
        /// </summary>
        private void raiseSelectedGasChanged(GasArgs e)
        {
            if (this.SelectedGasChanged != null)
            {
                this.SelectedGasChanged(this, e);
            }
        }
        /// <summary>
        /// Item 1 is requested from Data4UC on every read, so Data4UC must be set first.
        /// </summary>
        public Gas SelectedGas
        {
            //Gas is always CO2
            get { return this.Data4UC.MngGas.GetItem(1); }
        }

        // NK click event handler
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Uses the active row, so it acts on the row whose button was clicked only while that
            // row is active; afterwards the cell is left edit mode.
            UltraUtilities.OnActivityNKClick(this.Grid.ActiveRow, "a_nk", "e_nk");
            if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.Activated) { this.Grid.ActiveCell.Activated = false; }
        }

        // NK click event handler
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Same pattern as the activity handler, but only e_nk is passed.
            UltraUtilities.OnEmissionNKClick(this.Grid.ActiveRow, "e_nk");
            if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.Activated) { this.Grid.ActiveCell.Activated = false; }
        }

        // Set default K-Value after change of cell value
        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            // Needs an active row with a_nk and e_nk cells holding non-null values, since ToString
            // is called on both.
            UltraUtilities.OnChangeCell(
              Grid.ActiveCell,
              Grid.ActiveRow.Cells["a_nk"].Value.ToString(),
              Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        /// <summary>
        /// Fires for any list cell, but only UltraDropDown lists are handled, which here means
        /// fuel_req.
        /// </summary>
        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
            // EF Factor
            if (!(e.Cell.ValueListResolved is UltraDropDown)) { return; }

            // The drop-down's active row is the factor row just picked by the user.
            UltraDropDown dd = (UltraDropDown)e.Cell.ValueListResolved;

            // Copies both factors into the grid row so that co2_gen is recomputed from the chosen
            // values; other columns of the factor row are not copied.
            e.Cell.Row.Cells["cc_factor"].Value = dd.ActiveRow.Cells["cc_factor"].Value;
            e.Cell.Row.Cells["co_factor"].Value = dd.ActiveRow.Cells["co_factor"].Value;
        }
   
        #endregion

        #region Event handling
        /// <summary>
        /// Only static texts are set on load; grid captions come from grid_InitializeLayout when
        /// data is bound.
        /// </summary>
        private void ucTP2B1_Load(object sender, EventArgs e)
        {
            this.changeStaticTexts();
        }
        /// <summary>
        /// The dialog is modal; when it closes, OnUCActivate reloads the factor table and refills
        /// the grid so the worksheet shows what was entered.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry f = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            f.ShowDialog(this);
            this.OnUCActivate();
        }
        #endregion

    }
}
