/*
 * A worksheet control for metal-industry emissions: the user picks a gas, then enters rows in a
 * grid where produced times emission factor gives emissions, which is then scaled to Gg.
 * OnUCActivate fills the gas combo and calls the selection handler directly. That handler raises
 * SelectedGasChanged, rebinds the emission-factor dropdown and asks Data4UC to fill the grid,
 * whose InitializeLayout builds headers and formulas for the current category and gas.
 * InitializeRow and the notation-key buttons share the hidden a_nk and e_nk columns: the activity
 * key governs produced and the emission key governs the emission factor.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;

using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
    public partial class ucTP2C : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl, IDynamicLabel
    {
        /// <summary>
        /// Dropdown listing the emission factors for the current category and gas. It serves as the
        /// value list of the activity_type column, and its ef_value feeds emission_factor in
        /// grid_CellListSelect.
        /// </summary>
        private UltraDropDown emissionFactors;
        /// <summary>
        /// Data source, text lookup and current category and gas; nearly every member reads through
        /// it, so it must be set before OnUCActivate or any layout event runs.
        /// </summary>
        private IData4WorksheetUC data4UC;
        private bool initialization;

        private IEventDistributor EventDistributor { get; set; }


        /// <summary>
        /// The event distributor must not be null, since the constructor subscribes to it at once.
        /// The dropdown gets only its layout handler here; its data is bound later in
        /// cbxGas_SelectionChangeCommitted, which fires that handler.
        /// </summary>
        public ucTP2C(IEventDistributor eventDistributor)
        {
            InitializeComponent();

            initialization = false;
            this.EventDistributor = eventDistributor;

            this.emissionFactors = new UltraDropDown();
            emissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);

            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);

            // Hooked up in code rather than in the designer; SelectionChangeCommitted fires only
            // on a user pick, so OnUCActivate calls the handler itself after binding.
            cbxGas.SelectionChangeCommitted += new EventHandler(cbxGas_SelectionChangeCommitted);
        }

        /// <summary>
        /// Static texts are label and button captions; dynamic texts are grid headers, row tooltips
        /// and dropdown captions, which depend on the current gas and category.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Restyles both the main grid and the emission-factor dropdown with the new scheme,
        /// skipping whichever is null.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (grid2C != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.grid2C, e);
            }
            if (emissionFactors != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.emissionFactors, e);
            }
        }

        /// <summary>
        /// Runs each time the dropdown gets a new data source. It expects columns ef_type, ef_desc,
        /// ef_value, ef_unit and remark; if any is absent, the column indexer throws.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Both members are the description, so a pick stores the description text in
            // activity_type; the numeric factor is copied separately in grid_CellListSelect.
            emissionFactors.DisplayMember = "ef_desc";
            emissionFactors.ValueMember = "ef_desc";

            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["ef_type"].MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Never;

            e.Layout.Bands[0].Columns["ef_type"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["ef_type"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["ef_type"].CellAppearance.FontData.Bold = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["ef_desc"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["ef_desc"].Width = 150;

            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;

            e.Layout.Bands[0].Columns["remark"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["remark"].Width = 300;

            // Captions are set here and again in changeDynamicTexts, so a language switch also
            // reaches an already bound dropdown.
            setEFColumnTexts(emissionFactors.DisplayLayout.Bands[0].Columns);

            // A null argument is passed here, unlike the scheme-change path, which passes the
            // event args.
            UltraUtilities.ApplyStyle2Grid(this.emissionFactors, null);
        }

        #region IWorksheetUC Members

        /// <summary>
        /// Rebuilds the gas list each time the worksheet is shown, and again after the time-series
        /// dialog closes.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            Initialization = false;

            BindingSource gasSrc = new BindingSource();
            // LoopAndExecute calls the delegate for each gas under the "IpccCodeWS" key of the
            // shared category and worksheet; returning early just skips that gas.
            Data4UC.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas)
            {
                // For category 2.C.3 at tier 2, gases with Id 61 and 62 are left out. The combo is
                // then hidden, so the remaining gas is used without the user choosing.
                if ((Data4UC.SelectedIPCCCategory.IpccCode == "2.C.3") && (Data4UC.SelectedIPCCCategory.CurrentTier.Id == 2))
                {
                    if ((gas.Id == 61) || (gas.Id == 62))
                        return;
                }
                gasSrc.Add(gas);
            }
            , new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode, SharedItems.Instance.Worksheet));

            // DisplayMember is set but ValueMember is not, so SelectedValue yields the Gas object
            // itself; cbxGas_SelectionChangeCommitted relies on that cast.
            this.cbxGas.DataSource = gasSrc;
            this.cbxGas.DisplayMember = "FullName";

            // Forces the first gas through the same path as a user pick, so the sheet label, the
            // dropdown data and the grid all load. If the list is empty the handler returns early.
            cbxGas_SelectionChangeCommitted(cbxGas, new EventArgs());

            lblGas.Visible = cbxGas.Visible = !((Data4UC.SelectedIPCCCategory.IpccCode == "2.C.3") && (Data4UC.SelectedIPCCCategory.CurrentTier.Id == 2));
        }

        /// <summary>
        /// The handlers removed are the ones added in the constructor. Delegates with the same
        /// target and method compare equal, so new instances remove them. The control stops
        /// following color and language changes after this.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
        }
        #endregion

        #region ##### public properties #####
        /// <summary>
        /// Only stored here; the control itself never reads it.
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        public UltraDropDown EmissionFactors
        {
            get { return this.emissionFactors; }
            set { this.emissionFactors = value; }
        }

        public UltraGrid Grid
        {
            get { return this.grid2C; }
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

        /// <summary>
        /// Must be assigned before activation; the text getters and formula setup dereference it
        /// without checking.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        #region properties for printing a text header
        public string Sector
        {
            get { return lblSector.Text; }
        }

        public string Category
        {
            get { return lblCategory.Text; }
            set { lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Always the fixed word, while lblSheet shows the gas formula before it.
        /// </summary>
        public string Sheet
        {
            get { return "Emissions"; }
        }

        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            set { lblSubCategory.Text = value.Trim(); }
        }
        #endregion

        #region properties for stylesheets and printing

        /// <summary>
        /// The texts below come from Data4UC by numeric id; the trailing comments give the English
        /// meaning.
        /// </summary>
        private string Remark
        {
            get { return getText(144); }//Remark
        }
        private string NK { get { return getText(202); } }//NK

        private string MissingValue { get { return this.getText(166); } }
        private string NotEstimated { get { return this.getText(214); } }
        private string Uncertainties { get { return this.getText(174); } }



        /// <summary>
        /// Caption of the first grid column, chosen by IPCC code and, for 2.C.1 and 2.C.4, by gas.
        /// A code or gas with no case, such as 2.C.4 with CH4, falls through the break to an empty
        /// caption.
        /// </summary>
        public string ActivityType
        {
            get
            {
                switch (Data4UC.SelectedIPCCCategory.IpccCode)
                {
                    case "2.C.1":
                        switch (Data4UC.SelectedGas.Formulae)
                        {
                            case "CO2":
                                return String.Format("{0}", getText(317));//Iron and Steel Production
                            case "CH4":
                                return String.Format("{0}", getText(251));//Iron and Steel Production
                        }
                        break;
                    case "2.C.2":
                        return String.Format("{0}", getText(318));//Ferroalloys Production
                    case "2.C.3":
                        return String.Format("{0}", getText(319));//Aluminium Production
                    case "2.C.4":
                        switch (Data4UC.SelectedGas.Formulae)
                        {
                            case "CO2":
                                return String.Format("{0}", getText(320));//Magnesium Production
                            case "SF6":
                                return String.Format("{0}", getText(321));//Magnesium Production
                        }
                        break;
                    case "2.C.5":
                        return String.Format("{0}", getText(322));//Lead Production
                    case "2.C.6":
                        return String.Format("{0}", getText(273));//Zinc Production
                }
                return "";
            }
        }

        /// <summary>
        /// Column A caption: a name, a line break, then a unit in parentheses. Format argument {1}
        /// comes first, so for 2.C.2 it is getText(324), a newline, then "(" + getText(158) + ")".
        /// Unmatched code and gas pairs give "".
        /// </summary>
        public string Produced
        {
            get
            {
                switch (Data4UC.SelectedIPCCCategory.IpccCode)
                {
                    case "2.C.1":
                        switch (Data4UC.SelectedGas.Formulae)
                        {
                            case "CO2":
                                return String.Format("{1}{0}({2})", Environment.NewLine, getText(323), getText(158));//t
                            case "CH4":
                                return String.Format("{1}{0}({2})", Environment.NewLine, getText(252), getText(158));//t
                        }
                        break;
                    case "2.C.2":
                        return String.Format("{1}{0}({2})", Environment.NewLine, getText(324), getText(158));//t
                    case "2.C.3":
                        return String.Format("{1}{0}({2})", Environment.NewLine, getText(325), getText(158));//t
                    case "2.C.4":
                        switch (Data4UC.SelectedGas.Formulae)
                        {
                            case "CO2":
                                return String.Format("{1}{0}({2})", Environment.NewLine, getText(326), getText(158));//t
                            case "SF6":
                                return String.Format("{1}{0}({2})", Environment.NewLine, getText(327), getText(158));//t
                        }
                        break;
                    case "2.C.5":
                        return String.Format("{1}{0}({2})", Environment.NewLine, getText(328), getText(158));//t
                    case "2.C.6":
                        return String.Format("{1}{0}({2})", Environment.NewLine, getText(329), getText(158));//t
                }
                return "";
            }
        }

        /// <summary>
        /// Column B caption. It has the same layout as Produced, but the numerator depends on the
        /// gas: CO2 uses getText(160), while CH4, CF4, C2F6 and SF6 use a literal "kg &lt;gas&gt;".
        /// The 2.C.4 SF6 denominator is getText(330); every other case uses getText(253).
        /// </summary>
        public string EmissionFactor
        {
            get
            {
                switch (Data4UC.SelectedIPCCCategory.IpccCode)
                {
                    case "2.C.1":
                        switch (Data4UC.SelectedGas.Formulae)
                        {
                            case "CO2":
                                return String.Format("{1}{0}({2}/{3})", Environment.NewLine, getText(220), getText(160), getText(253));
                            case "CH4":
                                return String.Format("{1}{0}(kg CH4/{2})", Environment.NewLine, getText(220), getText(253));
                        }
                        break;
                    case "2.C.2":
                        switch (Data4UC.SelectedGas.Formulae)
                        {
                            case "CO2":
                                return String.Format("{1}{0}({2}/{3})", Environment.NewLine, getText(220), getText(160), getText(253));
                            case "CH4":
                                return String.Format("{1}{0}(kg CH4/{2})", Environment.NewLine, getText(220), getText(253));
                        }
                        break;
                    case "2.C.3":
                        switch (Data4UC.SelectedGas.Formulae)
                        {
                            case "CO2":
                                return String.Format("{1}{0}({2}/{3})", Environment.NewLine, getText(220), getText(160), getText(253));
                            case "CF4":
                                return String.Format("{1}{0}(kg CF4/{2})", Environment.NewLine, getText(220), getText(253));
                            case "C2F6":
                                return String.Format("{1}{0}(kg C2F6/{2})", Environment.NewLine, getText(220), getText(253));
                        }
                        break;
                    case "2.C.4":
                        switch (Data4UC.SelectedGas.Formulae)
                        {
                            case "CO2":
                                return String.Format("{1}{0}({2}/{3})", Environment.NewLine, getText(220), getText(160), getText(253));
                            case "SF6":
                                return String.Format("{1}{0}(kg SF6/{2})", Environment.NewLine, getText(220), getText(330));
                        }
                        break;
                    case "2.C.5":
                        return String.Format("{1}{0}({2}/{3})", Environment.NewLine, getText(220), getText(160), getText(253));
                    case "2.C.6":
                        return String.Format("{1}{0}({2}/{3})", Environment.NewLine, getText(220), getText(160), getText(253));
                }
                return "";
            }
        }

        /// <summary>
        /// Column C caption, chosen only by gas. The units match the fD divisor set up in
        /// grid_InitializeLayout: CO2 is in getText(160) units and divided by 10^3, while the other
        /// listed gases are in kg and divided by 10^6.
        /// </summary>
        private string Emissions
        {
            get
            {
                switch (Data4UC.SelectedGas.Formulae)
                {
                    case "CO2":
                        return String.Format("{1}{0}({2})", Environment.NewLine, getText(163), getText(160));
                    case "CH4":
                        return String.Format("{1}{0}(kg)", Environment.NewLine, getText(203));
                    case "CF4":
                        return String.Format("{1}{0}(kg)", Environment.NewLine, getText(331));
                    case "C2F6":
                        return String.Format("{1}{0}(kg)", Environment.NewLine, getText(332));
                    case "SF6":
                        return String.Format("{1}{0}(kg)", Environment.NewLine, getText(333));
                }
                return "";
            }
        }

        /// <summary>
        /// Column D caption: the same gas name as Emissions, always with unit Gg. An unlisted gas
        /// gives "".
        /// </summary>
        private string EmissionsGg
        {
            get
            {
                switch (Data4UC.SelectedGas.Formulae)
                {
                    case "CO2":
                        return String.Format("{1}{0}(Gg)", Environment.NewLine, getText(163));
                    case "CH4":
                        return String.Format("{1}{0}(Gg)", Environment.NewLine, getText(203));
                    case "CF4":
                        return String.Format("{1}{0}(Gg)", Environment.NewLine, getText(331));
                    case "C2F6":
                        return String.Format("{1}{0}(Gg)", Environment.NewLine, getText(332));
                    case "SF6":
                        return String.Format("{1}{0}(Gg)", Environment.NewLine, getText(333));
                }
                return "";
            }
        }

        #region notation-keys
        private string IncludedElsewhere { get { return getText(237); } }//IE
        private string Confidential { get { return getText(238); } }//C 
        private string NotOccuring { get { return getText(239); } }//NO
        #endregion

        #region EF columns header text
        /// <summary>
        /// These captions label the columns of the emission-factor dropdown, applied by
        /// setEFColumnTexts.
        /// </summary>
        private string EFType { get { return getText(541); } }
        private string EFDescription { get { return getText(542); } }
        private string EFValue { get { return getText(220); } }
        private string EFUnit { get { return getText(543); } }
        #endregion

        #endregion

        /// <summary>
        /// Only the save button follows this flag; the button is also hidden in the designer.
        /// </summary>
        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }
        #endregion

        #region GridEvents1

        /// <summary>
        /// A row flagged IE or NO in a_nk refuses edits to produced, so the cell stays empty. Other
        /// columns and other keys pass through.
        /// </summary>
        private void grid2C_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            string aNK = (string)e.Cell.Row.Cells["a_nk"].Value;
            if (e.Cell.Column.Key == "produced")
            {
                if (aNK == "IE" || aNK == "NO")//IE NO
                    e.Cancel = true;

            }
        }

        #region grid_InitializeLayout+Properties
        /// <summary>
        /// Builds a three-level header for each column: a top group with the letter (A to D, or
        /// blank), a middle group with the localized caption, and a bottom group with the formula
        /// text. The data columns then sit under the bottom groups. Column headers are hidden, so
        /// these groups are the only labels.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnBottom;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;

            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            // Without this, each column's own key would show under the group headers.
            e.Layout.Bands[0].ColHeadersVisible = false;//hide col headers

            e.Layout.Bands[0].Groups.Add("grp1", "");
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Captions are read from the properties at this moment, so they reflect Data4UC's
            // current category and gas; setGridHeaderTexts later rewrites only these five middle
            // groups.
            e.Layout.Bands[0].Groups.Add("col1", ActivityType);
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

            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];

            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];

            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];

            e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];

            // The label shows the divisor used by the emissions_gg formula below; the two switches
            // must stay in step.
            switch (Data4UC.SelectedGas.Formulae)
            {
                case "CO2":
                    e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^3");
                    break;
                case "CH4":
                case "CF4":
                case "C2F6":
                case "SF6":
                    e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^6");
                    break;
                default:
                    e.Layout.Bands[0].Groups.Add("fD", "");
                    break;
            }
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];

            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            // The record_id key column stays in the data but is never shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            e.Layout.Bands[0].Columns["activity_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            // The Tag names the dropdown column holding the factor value, the same one
            // grid_CellListSelect copies from.
            e.Layout.Bands[0].Columns["activity_type"].Tag = "ef_value";
            e.Layout.Bands[0].Columns["activity_type"].ValueList = this.EmissionFactors;
            e.Layout.Bands[0].Columns["activity_type"].Width = 300;

            e.Layout.Bands[0].Columns["produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["produced"].CellAppearance.TextHAlign = HAlign.Right;
            // The notation-key button opens grid_Activity_NK_Click, which can set a_nk to IE, C or
            // NO.
            EditorWithText NKEditorProduced = new EditorWithText();
            EditorButton NKButtonProduced = new EditorButton();
            NKButtonProduced.Appearance.Image = Properties.Resources.NotationKey;
            NKButtonProduced.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.grid_Activity_NK_Click);
            NKEditorProduced.ButtonsRight.Add(NKButtonProduced);
            e.Layout.Bands[0].Columns["produced"].Editor = NKEditorProduced;
            e.Layout.Bands[0].Columns["produced"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            // MinValue 0 keeps produced and emission_factor from taking negative numbers.
            e.Layout.Bands[0].Columns["produced"].MinValue = 0;

            e.Layout.Bands[0].Columns["emission_factor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["emission_factor"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["emission_factor"].MinValue = 0;

            UltraGridColumn gridcol;
            // An unbound column computed by formula. For example, produced 1200 with factor 1.5
            // gives emissions 1800.
            gridcol = e.Layout.Bands[0].Columns.Add("emissions");
            gridcol.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            gridcol.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            gridcol.CellAppearance.TextHAlign = HAlign.Right;
            gridcol.Formula = "[produced] * [emission_factor]";

            // A second computed column built from emissions. For CO2, 1800 becomes 1.8; for CH4,
            // CF4, C2F6 and SF6, 2,500,000 becomes 2.5. Any other gas copies emissions unchanged.
            gridcol = e.Layout.Bands[0].Columns.Add("emissions_gg");
            gridcol.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            gridcol.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            gridcol.CellAppearance.TextHAlign = HAlign.Right;
            switch (Data4UC.SelectedGas.Formulae)
            {
                case "CO2":
                    gridcol.Formula = "[emissions] / 1000";
                    break;
                case "CH4":
                case "CF4":
                case "C2F6":
                case "SF6":
                    gridcol.Formula = "[emissions] / 1000000";
                    break;
                default:
                    gridcol.Formula = "[emissions]";
                    break;
            }
            //NK-Editor for Emissions
            EditorWithText NKEditorEmissions = new EditorWithText();
            EditorButton NKButtonEmissions = new EditorButton();
            NKButtonEmissions.Appearance.Image = Properties.Resources.NotationKey;
            NKButtonEmissions.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.grid_Emissions_NK_Click);
            NKEditorEmissions.ButtonsRight.Add(NKButtonEmissions);
            gridcol.Editor = NKEditorEmissions;
            gridcol.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;

            // Adds the row action buttons under the documentation group; the raw documentation
            // column is then hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // The notation keys are kept in hidden columns and shown only as cell images and
            // tooltips by grid_InitializeRow.
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;


            //summaries
            if (Data4UC.SelectedIPCCCategory.IpccCode != "2.C.1")
            {
                e.Layout.Bands[0].Summaries.Add("sum_produced", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["produced"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
                e.Layout.Bands[0].Summaries["sum_produced"].DisplayFormat = "{0}";
            }
            
            e.Layout.Bands[0].Summaries.Add("sum_emissions", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissions_gg", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions_gg"].DisplayFormat = "{0}";

            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            UltraUtilities.ApplyStyle2Grid(this.grid2C, null);
            // A fixed label height of 100 for column A's header group.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
        }
        #endregion


        #region grid_InitializeRow+Settings
        /// <summary>
        /// Fires for each row on load, on change and on refresh, so every cell state is first reset
        /// to default and then rebuilt from a_nk and e_nk. Without the reset, an image or disabled
        /// state would remain after a key is removed.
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

            System.Data.DataRowView drv = (System.Data.DataRowView)e.Row.ListObject;
            // Clearing errors on the underlying DataRow first means only errors that still apply
            // are shown after this pass.
            drv.Row.SetColumnError("produced", "");
            drv.Row.SetColumnError("emission_factor", "");

            string ank = (string)e.Row.Cells["a_nk"].Value;
            string enk = (string)e.Row.Cells["e_nk"].Value;

            //Produced - check and notation key
            if (ank == "" || ank == "C")
            {
                if (e.Row.Cells["produced"].Value == DBNull.Value)
                {
                    drv.Row.SetColumnError("produced", MissingValue);
                }

                if (e.Row.Cells["emission_factor"].Value == DBNull.Value && enk == "")
                {
                    drv.Row.SetColumnError("emission_factor", MissingValue);
                }

                if (ank == "C")//C
                {
                    e.Row.Cells["produced"].Appearance.Image = Properties.Resources.c;
                    e.Row.Cells["produced"].ToolTipText = this.Confidential;
                }
            }
            else
            {
                // IE and NO show an image and disable the factor and Gg cells; produced is locked
                // through grid2C_BeforeCellUpdate instead.
                if (ank == "IE")//IE
                {
                    e.Row.Cells["produced"].Appearance.Image = Properties.Resources.ie;
                    e.Row.Cells["produced"].ToolTipText = this.IncludedElsewhere;
                }
                else if (ank == "NO")//NO
                {
                    e.Row.Cells["produced"].Appearance.Image = Properties.Resources.no;
                    e.Row.Cells["produced"].ToolTipText = this.NotOccuring;
                }
                e.Row.Cells["emission_factor"].Activation = Activation.Disabled;

                e.Row.Cells["emissions_gg"].Activation = Activation.Disabled;
            }

            // NE
            if (enk == "NE")//NE
            {
                e.Row.Cells["emission_factor"].Activation = Activation.Disabled;

                e.Row.Cells["emissions_gg"].Appearance.Image = Properties.Resources.ne;
                e.Row.Cells["emissions_gg"].ToolTipText = this.NotEstimated;
            }
        }
        #endregion


        /// <summary>
        /// Both overloads pass the lookup to Data4UC, by numeric id or by control.
        /// </summary>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }
        #endregion

        /// <summary>
        /// Ignores a null selection. Otherwise it updates the sheet label, tells listeners the gas
        /// changed, rebinds the dropdown and reloads the grid, in that order.
        /// </summary>
        private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Gas newGas = null;
            newGas = (Gas)this.cbxGas.SelectedValue;

            if (newGas == null)
                return;

            lblSheet.Text = newGas.Formulae + " Emissions";

            // Raised before the dropdown is rebuilt. The EF table request below reads
            // Data4UC.SelectedGas rather than newGas, so it uses whatever Data4UC holds once
            // listeners have run.
            raiseSelectedGasChanged(newGas);

            // Clearing the data source first makes the new table bind afresh, which fires
            // EmissionFactors_InitializeLayout again.
            this.EmissionFactors.DataSource = null;
            this.EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams() 
                                                    { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode
                                                    , GasId = Data4UC.SelectedGas.Id });


            // FillData gets this control, so the grid is filled, and grid_InitializeLayout runs,
            // with the new gas in place.
            Data4UC.FillData(this);
        }

        #region grid_..._NK_Click()
        /// <summary>
        /// Offers IE, C and NO for the active row. Cancelling the dialog changes nothing; pressing
        /// OK with nothing selected clears the activity key.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            FormNotationKey frm = new FormNotationKey();
            frm.NkList.Add("IE");//IE
            frm.NkList.Add("C");//C
            frm.NkList.Add("NO");//NO
            frm.ShowDialog(this);

            if (frm.DialogResult != DialogResult.OK)
                return;

            if (frm.SelectedNotationKey != null)
            {
                //NO IE
                if ((frm.SelectedNotationKey.NotationKeyAbbreviation == "IE") ||
                    (frm.SelectedNotationKey.NotationKeyAbbreviation == "NO")) //IE NO
                {
                    // The pending edit is cancelled before produced is cleared, so the typed text
                    // cannot be written back over the empty value.
                    grid2C.ActiveCell.CancelUpdate();
                    grid2C.ActiveRow.Cells["produced"].CancelUpdate();
                    grid2C.ActiveRow.Cells["produced"].Value = DBNull.Value;
                    grid2C.ActiveRow.Cells["emission_factor"].Value = DBNull.Value;
                    grid2C.ActiveRow.Cells["a_nk"].Value = frm.SelectedNotationKey.NotationKeyAbbreviation;
                    // IE or NO also drops any NE key, since the factor is cleared with the
                    // activity data.
                    grid2C.ActiveRow.Cells["e_nk"].Value = "";
                }
                else if (frm.SelectedNotationKey.NotationKeyAbbreviation == "C")//C
                {
                    // C only marks the value as confidential; produced and emission_factor keep
                    // their values and are still checked for missing data.
                    grid2C.ActiveRow.Cells["a_nk"].Value = "C";
                }
            }
            else
                grid2C.ActiveRow.Cells["a_nk"].Value = "";
        }

        /// <summary>
        /// Offers only NE for the active row's emissions. NE clears the emission factor; OK with no
        /// selection removes the key.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            FormNotationKey frm = new FormNotationKey();
            frm.NkList.Add("NE");//NE
            frm.ShowDialog(this);

            if (frm.DialogResult != DialogResult.OK)
                return;

            if (frm.SelectedNotationKey != null)
            {
                if (frm.SelectedNotationKey.NotationKeyAbbreviation == "NE")//NE
                {
                    grid2C.ActiveRow.Cells["emission_factor"].Value = DBNull.Value;
                    grid2C.ActiveRow.Cells["e_nk"].Value = "NE";
                }
            }
            else
                grid2C.ActiveRow.Cells["e_nk"].Value = "";
        }
        #endregion

        #region set values in the grid if dropdown values changed
        /// <summary>
        /// Runs when an item is picked from the emission-factor dropdown in activity_type and
        /// copies the chosen row's ef_value into emission_factor. If UltraUtilities.DefaultExists
        /// reports a default value, a warning is shown and the factor is left as it was.
        /// </summary>
        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
            if (e.Cell.ValueListResolved is Infragistics.Win.UltraWinGrid.UltraDropDown)
            {
                UltraDropDown dd = (UltraDropDown)e.Cell.ValueListResolved;
                if (UltraUtilities.DefaultExists(e.Cell))
                {
                    MessageBox.Show(String.Format("{0} {1}", e.Cell.Text, getText(1577))//The default value cannot be removed. Please delete this row, if you need to insert other value.
                                   , getText(122)//Warning
                                   , MessageBoxButtons.OK
                                   , MessageBoxIcon.Warning);
                    return;
                }
                e.Cell.Row.Cells["emission_factor"].Value = dd.ActiveRow.Cells["ef_value"].Value;
            }
        }
        #endregion

        /// <summary>
        /// Nothing is checked when the edit is being cancelled. For activity_type, UltraUtilities
        /// checks the new value for duplicates before the cell leaves edit mode.
        /// </summary>
        private void grid2C_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            if (e.CancellingEditOperation) return;
            if (Grid.ActiveCell.Column.Key == "activity_type")
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, null, null);
            }
        }
        #region Language-Support
        /// <summary>
        /// Captions looked up by control come from Data4UC by control; lblGas and btnTSEntry use
        /// numeric ids. Called on load and on each language change.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = getText(gbxWorksheet);
            //
            this.lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            this.lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            this.lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
            this.lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));
            this.gbxData.Text = getText(gbxData);
            this.lblGas.Text = getText(247);//Gas
            this.btnUncertainties.Text = getText(btnUncertainties);
            this.btnDelSelRows.Text = String.Format("{0}...", getText(btnDelSelRows));
            this.btnRowSave.Text = getText(btnRowSave);
            this.btnTSEntry.Text = getText(1242);//Time Series data entry...
        }

		/// <summary>
		/// Each step first checks that the grid or dropdown has a band and groups or columns.
		/// Before data is bound, those steps are simply skipped.
		/// </summary>
		private void changeDynamicTexts()
        {

            if (this.grid2C != null)
            {
                if (this.grid2C.DisplayLayout != null &&
                    this.grid2C.DisplayLayout.Bands != null &&
                    this.grid2C.DisplayLayout.Bands.Count > 0 &&
                    this.grid2C.DisplayLayout.Bands[0].Groups != null &&
                    this.grid2C.DisplayLayout.Bands[0].Groups.Count > 0)

                    setGridHeaderTexts(this.grid2C.DisplayLayout.Bands[0].Groups);

                // Refiring InitializeRow re-applies the notation-key tooltips in the new language.
                if (this.grid2C.Rows != null && this.grid2C.Rows.Count > 0)
                    this.grid2C.Rows.Refresh(RefreshRow.FireInitializeRow);

                if (this.grid2C.DisplayLayout != null &&
                    this.grid2C.DisplayLayout.Bands != null &&
                    this.grid2C.DisplayLayout.Bands.Count > 0)
                    this.grid2C.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            }
            if (this.emissionFactors.DisplayLayout != null &&
                this.emissionFactors.DisplayLayout.Bands != null &&
                this.emissionFactors.DisplayLayout.Bands.Count > 0 &&
                this.emissionFactors.DisplayLayout.Bands[0].Columns != null &&
                this.emissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setEFColumnTexts(emissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// Expects the groups made in grid_InitializeLayout; the letter and formula groups keep
        /// their text.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["col1"].Header.Caption = ActivityType;
            gc["colA"].Header.Caption = Produced;
            gc["colB"].Header.Caption = EmissionFactor;
            gc["colC"].Header.Caption = Emissions;
            gc["colD"].Header.Caption = EmissionsGg;
        }

        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["ef_type"].Header.Caption = EFType;//Type
            cc["ef_desc"].Header.Caption = EFDescription;//Description
            cc["ef_value"].Header.Caption = EFValue;//Value
            cc["ef_unit"].Header.Caption = EFUnit;//Unit
            cc["remark"].Header.Caption = Remark;//Remark
        }
		#endregion

        #region SelectedGas
        public event EventHandler<GasArgs> SelectedGasChanged;
        /// <summary>
        /// The handler is copied to a local first, so a listener removed between the null check and
        /// the call cannot cause a null call.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            EventHandler<GasArgs> handler = SelectedGasChanged;
            if (handler != null)
                handler(this, new GasArgs() { SelectedGas = gas });
        }

        /// <summary>
        /// Reads SelectedItem, while the change handler reads SelectedValue; with no ValueMember
        /// both give the same Gas.
        /// </summary>
        public Gas SelectedGas { get { return (Gas)this.cbxGas.SelectedItem; } }
        #endregion

        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        /// <summary>
        /// The dialog is modal. Afterwards OnUCActivate reloads the gas list and the grid, so rows
        /// entered in the dialog appear here.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry frm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frm.ShowDialog(this);
            OnUCActivate();
        }

        /// <summary>
        /// The 2.C.3 tier 2 case, the same one that hides the gas picker, gets its own label; every
        /// other category gets the general metal-industry label.
        /// </summary>
        public string GetLabel(IpccCategory ipccCategory)
		{
			if ((ipccCategory.IpccCode == "2.C.3") && (ipccCategory.CurrentTier.Id == 2))
				return "CO2 emissions from Aluminium production - Tier 1";

			return "Emissions from Metal Industry";
		}
    }
}
