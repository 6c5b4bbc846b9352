/*
 * Runs a WinForms worksheet control whose UltraGrid takes activity data and emission fractions per
 * row and shows computed emissions, footer sums and notation-key markers. grid_InitializeLayout
 * builds the layout from the IPCC code of Data4UC.SelectedIPCCCategory. For "2.G.1.a" it adds a
 * second activity, factor and emission chain (D to F) that feeds the Gg total G. For any other
 * code only A to C feed the Gg column, which is then lettered D. Picking a gas in cbxGas sets
 * SelectedGas, recaptions the headers, reloads the emission-factor dropdown from
 * Data4UC.GetEFTable and filters grid rows on gas_id. grid_InitializeRow rereads the notation-key
 * columns on each row pass to set editability, icons, tooltips and missing-value errors, and the
 * notation-key dialogs store their keys in those columns. Data4UC must be assigned before Load,
 * because text lookup, gas filling and layout all go through it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Spirit.TranslationManager;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using MimeVex.Common.Events;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;


namespace PRILANIX
{
    public partial class ucTP2G1 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Fields

        private ITranslator trans;
        /// <summary>
        /// Drop-down of emission factors used as the ValueList of the activity_ef_value column; its
        /// data source is replaced on every gas change.
        /// </summary>
        private UltraDropDown emissionFactors;
        /// <summary>
        /// Supplies texts, gases, factor tables and the selected IPCC category; most members
        /// dereference it without a null check.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// While true, assigning SelectedGas raises SelectedGasChanged even when the same gas is
        /// assigned again.
        /// </summary>
        private bool initialization;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Source of the color-scheme and language events subscribed in the constructor and removed
        /// in OnUCDeactivate.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Creates the dropdown and subscribes to app-wide events; no data is loaded here, which
        /// waits for Load and OnUCActivate.
        /// </summary>
        public ucTP2G1(IEventDistributor eventDistributor)
        {
            // Must come first, because the lines below hook events on cbxGas and read fields the
            // designer creates.
            InitializeComponent();

            this.EventDistributor = eventDistributor;
            this.Initialization = false;
            // The dropdown is created in code, so its layout handler is hooked here, before its
            // first binding in cbxGas_SelectedIndexChanged.
            this.EmissionFactors = new UltraDropDown();
            this.EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);

            // Distribute events to controls
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);
            // A GWP type change can alter which gases have a GWP value, so GwpType_GwpTypeChanged
            // rebuilds the gas list.
            SharedItems.Instance.GwpType.GwpTypeChanged += new GwpType.GwpTypeChangedEventHandler(GwpType_GwpTypeChanged);

            this.cbxGas.SelectedIndexChanged += new EventHandler(cbxGas_SelectedIndexChanged);
            // The items are Gas objects, and the combo shows their FullName.
            this.cbxGas.DisplayMember = "FullName";
        }

        /// <summary>
        /// Rebuilds the gas list, then, only while the control is visible, selects a gas again so
        /// that headers, factors and row filter follow the new list.
        /// </summary>
        private void GwpType_GwpTypeChanged(object sender, EventArgs args)
        {
            FillGases();

            if (!this.Visible) return;
            // ComboBox.Items.Clear in FillGases resets the selection, so the first gas is picked,
            // and setting SelectedIndex raises SelectedIndexChanged, which does the reload.
            if (cbxGas.SelectedItem == null)
            {
                this.cbxGas.SelectedIndex = 0;
            }
            else
            {
                // The handler reads neither argument, so it is called directly with nulls to
                // reapply the current gas.
                this.cbxGas_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// Static texts are the fixed labels; dynamic texts depend on the selected gas and the IPCC
        /// code, so both sets are refreshed.
        /// </summary>
        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Restyles both the worksheet grid and the factor dropdown with the scheme carried in e.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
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

        /// <summary>
        /// Runs when the dropdown is bound and expects the factor table to hold remark, ef_value,
        /// ipcc_code, data_type, gas_id and region columns.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // The factor value is both shown and stored, so picking a dropdown row writes its
            // ef_value into the grid's activity_ef_value cell.
            this.EmissionFactors.DisplayMember = "ef_value";
            this.EmissionFactors.ValueMember = "ef_value";

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["remark"].Width = 400;
            e.Layout.Bands[0].Columns["ef_value"].Width = 200;

            // gas_id and data_type stay hidden but are what applyFilter matches on when a factor
            // cell is entered.
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["data_type"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].ColHeaderLines = 3;

            // The same caption method is reused by changeDynamicTexts after a language change.
            setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, null);
        }

        #endregion Constructors

        #region IWorksheetUC Members

        /// <summary>
        /// Read by the SelectedGas setter to force a change event; the constructor sets it false
        /// and OnUCActivate toggles it.
        /// </summary>
        public bool Initialization
        {
            get
            {
                 return initialization;
            }
            set
            {
                initialization = value;
            }
        }

        public IData4WorksheetUC Data4UC
        {
            get
            {
                return data4UC;
            }
            set
            {
                data4UC = value;
            }
        }

        public Spirit.TranslationManager.ITranslator Translator
        {
            get
            {
                return this.trans;
            }
            set
            {
                this.trans = value;
            }
        }

        public Infragistics.Win.UltraWinGrid.UltraDropDown EmissionFactors
        { 
            get
            {
                return emissionFactors;
            }
            set
            {
                emissionFactors = value;
            }
        }

        /// <summary>
        /// Exposes the designer-created worksheet grid through the worksheet interface.
        /// </summary>
        public UltraGrid Grid 
        {
            get 
            {
                return this.grid2G1;
            }
        }

        /// <summary>
        /// This worksheet has no fuel-type, gas-WTS or delete-rows controls, so those interface
        /// members return null.
        /// </summary>
        public ComboBox FuelTypes 
        {
            get 
            {
                return null;
            }
        }

        public ComboBox GasWTS
        {
            get 
            {
                return null;
            }
        }

        public Button BtnRowSave 
        {
            get 
            {
                return this.btnRowSave;
            }
        }

        public Button BtnDelRows 
        {
            get 
            {
                return null;
            }
        }

        public Button BtnUncertainties
        {
            get
            {
                return this.btnUncertainties;
            }
        }

        public string Sector
        {
            get 
            {
                return this.lblSector.Text;
            }
        }

        /// <summary>
        /// The setters of Category and SubCategory trim the text, so a null value throws there.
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

        public string Sheet
        {
            get 
            {
                return this.lblSheet.Text;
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
        /// Caption of the legend column header, looked up by text id through Data4UC.
        /// </summary>
        string EqType
        { 
            get
            {
                return getText(422);
            }
        }

        /// <summary>
        /// Builds a two-line header: the format swaps {0} and {1} so the legend comes first and the
        /// new line follows it, then "(unit formula)". With no gas selected the formula shows as
        /// "?". Example: legend L, unit U and gas formula X give "L", a new line, then "(U X)".
        /// </summary>
        string Activity
        {
            get
            {
                string gas = "?";
                if(this.SelectedGas != null) gas = this.SelectedGas.Formulae;

                return string.Format("{1}{0}({2} {3})", Environment.NewLine, ActivityLegend, Tonne, gas);
            }
        }

        /// <summary>
        /// Chooses the legend by IPCC subcategory; any code other than 2.G.1.b or 2.G.1.c,
        /// including 2.G.1.a, gets the 2.G.1.a text.
        /// </summary>
        string ActivityLegend
        {
            get
            {
                switch (Data4UC.SelectedIPCCCategory.IpccCode)
                {
                    case "2.G.1.a": return getText(423);
                    case "2.G.1.b": return getText(424);
                    case "2.G.1.c": return getText(425);
                    default: return getText(423);
                }
            }
        }

        /// <summary>
        /// Same layout as Activity, used only for the second chain (column D) of 2.G.1.a.
        /// </summary>
        string SecActivity
        {
            get
            {
                string gas = "?";
                if (this.SelectedGas != null) gas = this.SelectedGas.Formulae;

                return string.Format("{1}{0}({2} {3})", Environment.NewLine, SecActivityLegend, Tonne, gas);
            }
        }

        string SecActivityLegend
        {
            get
            {
               return getText(429);
            }
        }


        /// <summary>
        /// Its unit part is the fraction text rather than the tonne text, matching the 0 to 1
        /// bounds set on the factor columns.
        /// </summary>
        string EmissionFactor
        {
            get
            {
                string gas = "?";
                if (this.SelectedGas != null) gas = this.SelectedGas.Formulae;

                return string.Format("{1}{0}({2} {3})", Environment.NewLine, EmissionFactorLegend, Fraction, gas);
            }
        }

        /// <summary>
        /// Same fallback rule as ActivityLegend: unknown codes get the 2.G.1.a text.
        /// </summary>
        string EmissionFactorLegend
        {
            get
            {
                switch (Data4UC.SelectedIPCCCategory.IpccCode)
                {
                    case "2.G.1.a": return getText(426);
                    case "2.G.1.b": return getText(427);
                    case "2.G.1.c": return getText(428);
                    default: return getText(426);
                }
            }
        }

        string SecEmissionFactor
        {
            get
            {
                string gas = "?";
                if (this.SelectedGas != null) gas = this.SelectedGas.Formulae;

                return string.Format("{1}{0}({2} {3})", Environment.NewLine, SecEmissionFactorLegend, Fraction, gas);
            }
        }

        string SecEmissionFactorLegend
        {
            get
            {
               return getText(430);
            }
        }

        /// <summary>
        /// Header of column C, using the tonne unit and the same gas formula rule as Activity.
        /// </summary>
        string Emissions
        {
            get
            {
                string gas = "?";
                if (this.SelectedGas != null) gas = this.SelectedGas.Formulae;

                return string.Format("{1}{0}({2} {3})", Environment.NewLine, EmissionsLegend, Tonne, gas);
            }
        }

        /// <summary>
        /// Same fallback rule as ActivityLegend.
        /// </summary>
        string EmissionsLegend
        {
            get
            {
                switch (Data4UC.SelectedIPCCCategory.IpccCode)
                {
                    case "2.G.1.a": return getText(431);
                    case "2.G.1.b": return getText(432);
                    case "2.G.1.c": return getText(433);
                    default: return getText(431);
                }
            }
        }

        string SecEmissions
        {
            get
            {
                string gas = "?";
                if (this.SelectedGas != null) gas = this.SelectedGas.Formulae;

                return string.Format("{1}{0}({2} {3})", Environment.NewLine, SecEmissionsLegend, Tonne, gas);
            }
        }

        string SecEmissionsLegend
        {
            get
            {
                return getText(434);
            }
        }

        /// <summary>
        /// The format never uses argument {2}, so the unit is a fixed "Gg" instead of the tonne
        /// text. For gas formula X the second line reads "(Gg X)".
        /// </summary>
        string EmissionsGg
        {
            get
            {
                string gas = "?";
                if (this.SelectedGas != null) gas = this.SelectedGas.Formulae;

                return string.Format("{1}{0}(Gg {3})", Environment.NewLine, getText(418), Tonne, gas);
            }
        }

        string Chemical
        {
            get
            {
                return getText(370) + Environment.NewLine + " ";
            }
        }

        string Tonne
        {
            get
            {
                return getText(158);
            }
        }

        string Fraction
        {
            get
            {
                return getText(162);
            }
        }

        /// <summary>
        /// Caption of the factor column in the dropdown, chosen by the same IPCC fallback rule as
        /// the legends.
        /// </summary>
        string EFValue
        {
            get
            {
                switch (Data4UC.SelectedIPCCCategory.IpccCode)
                {
                    case "2.G.1.a": return getText(435);
                    case "2.G.1.b": return getText(436);
                    case "2.G.1.c": return getText(437);
                    default: return getText(435);
                }
            }
        }

        string RegionLegend
        {
            get
            {
                return getText(404);
            }
        }

        string Remark
        { 
            get
            {
                return getText(144);
            }
        }

        string NK
        {
            get
            {
                return getText(202);
            }
        }

        string MissingValue
        {
            get
            {
                return getText(166);
            }
        }

        string Confidential
        {
            get
            {
                return getText(238);
            }
        }

        string NotOccuring
        {
            get
            {
                return getText(239);
            }
        }

        string IncludedElsewhere
        {
            get
            {
                return getText(237);
            }
        }

        string NotEstimated
        {
            get
            {
                return getText(214);
            }
        }
        
        string FormulaEmissions
        {
            get
            {
               return string.Format("({0}){1}D = A * C + B * (1 - C)", getText(158), Environment.NewLine);
            }
        }

        string FormulaEmissionsGg
        {
            get
            {
               return string.Format("(Gg){1}E = D / 10^3", getText(158), Environment.NewLine);
            }
        }

        /// <summary>
        /// Runs when the grid is bound and builds the grouped headers, editors, computed columns
        /// and footer sums. Which groups and columns it creates depends on whether the IPCC code is
        /// 2.G.1.a, and setGridHeaderTexts and grid_InitializeRow rely on the same split.
        /// </summary>
        void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Column errors that grid_InitializeRow sets on the DataRow are shown in the cells
            // only.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // GroupLayout with hidden column headers makes the nested groups act as a three-level
            // header: letter, caption, formula.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Top-level groups carry only the column letters; captions and formulas are nested
            // beneath them below.
            e.Layout.Bands[0].Groups.Add("grpLegend", "");
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            
            if (Data4UC.SelectedIPCCCategory.IpccCode == "2.G.1.a")
            {
                e.Layout.Bands[0].Groups.Add("grpD", "D");
                e.Layout.Bands[0].Groups.Add("grpE", "E");
                e.Layout.Bands[0].Groups.Add("grpF", "F");
                e.Layout.Bands[0].Groups.Add("grpG", "G");
            }
            else
            {
                // Without the second chain, the Gg result keeps the key grpG but is lettered D, so
                // code below can use grpG in both cases.
                e.Layout.Bands[0].Groups.Add("grpG", "D");
            }
            
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Second level: translated captions, each parented to its letter group;
            // setGridHeaderTexts recaptions these same keys later.
            e.Layout.Bands[0].Groups.Add("grpColLegend", EqType);
            e.Layout.Bands[0].Groups["grpColLegend"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpLegend"];

            e.Layout.Bands[0].Groups.Add("grpColA", Activity);
            e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("grpColB", EmissionFactor);
            e.Layout.Bands[0].Groups["grpColB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpColC", Emissions);
            e.Layout.Bands[0].Groups["grpColC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            if (Data4UC.SelectedIPCCCategory.IpccCode == "2.G.1.a")
            {
                e.Layout.Bands[0].Groups.Add("grpColD", SecActivity);
                e.Layout.Bands[0].Groups["grpColD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];

                e.Layout.Bands[0].Groups.Add("grpColE", SecEmissionFactor);
                e.Layout.Bands[0].Groups["grpColE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];

                e.Layout.Bands[0].Groups.Add("grpColF", SecEmissions);
                e.Layout.Bands[0].Groups["grpColF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];
            }
            
            e.Layout.Bands[0].Groups.Add("grpColG", EmissionsGg);
            e.Layout.Bands[0].Groups["grpColG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpG"];

            e.Layout.Bands[0].Groups.Add("grpColDoc", "");
            e.Layout.Bands[0].Groups["grpColDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];


            // Third level: formula text under each caption, which is also the group each data
            // column is parented to.
            e.Layout.Bands[0].Groups.Add("fLegend", "");
            e.Layout.Bands[0].Groups["fLegend"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColLegend"];

            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColA"];

            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColB"];

            e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColC"];

            if (Data4UC.SelectedIPCCCategory.IpccCode == "2.G.1.a")
            {
                e.Layout.Bands[0].Groups.Add("fD", "");
                e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColD"];

                e.Layout.Bands[0].Groups.Add("fE", "");
                e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColE"];

                e.Layout.Bands[0].Groups.Add("fF", "F = D * E");
                e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColF"];

                // Example for 2.G.1.a: C = 2 and F = 3 tonnes give G = (2 + 3) / 1000 = 0.005 Gg.
                e.Layout.Bands[0].Groups.Add("fG", "G = (C + F) / 1000");
                e.Layout.Bands[0].Groups["fG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColG"];
            }
            else
            {
                e.Layout.Bands[0].Groups.Add("fG", "D = C / 1000");
                e.Layout.Bands[0].Groups["fG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColG"];
            }
            
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColDoc"];

            // Record key and filter columns are hidden but stay in the band, so
            // applyGasFilterToGrid can still filter rows on gas_id.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["data_type"].Hidden = true;

            e.Layout.Bands[0].Columns["description"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fLegend"];
            e.Layout.Bands[0].Columns["description"].CellAppearance.BackColor = Color.LightGray;

            EditorWithText ewtActivity = null;
            EditorButton eBtnNKActivity = null;

            e.Layout.Bands[0].Columns["activity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["activity"].CellAppearance.TextHAlign = HAlign.Right;

            // editorbutton Notation Key
            ewtActivity = new EditorWithText();
            // Each numeric column gets its own EditorWithText with a notation-key button on the
            // right; a new editor and button are made each time so each click handler is bound to
            // its own column.
            eBtnNKActivity = new EditorButton();
            eBtnNKActivity.Appearance.Image = Properties.Resources.NotationKey;
            eBtnNKActivity.Click += new EditorButtonEventHandler(grid_Activity_NK_Click);
            ewtActivity.ButtonsRight.Add(eBtnNKActivity);

            e.Layout.Bands[0].Columns["activity"].Editor = ewtActivity;
            e.Layout.Bands[0].Columns["activity"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            // Activity may not be negative.
            e.Layout.Bands[0].Columns["activity"].MinValue = 0;

            e.Layout.Bands[0].Columns["activity_ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["activity_ef_value"].CellAppearance.TextHAlign = HAlign.Right;

            // Activity factors are picked from the EmissionFactors dropdown, and the 0 to 1 bounds
            // match the fraction unit in the header.
            e.Layout.Bands[0].Columns["activity_ef_value"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["activity_ef_value"].Tag = "ef_value";
            e.Layout.Bands[0].Columns["activity_ef_value"].MinValue = 0;
            e.Layout.Bands[0].Columns["activity_ef_value"].MaxValue = 1;

            // Unbound computed column C = A * B. Example: 200 tonnes with factor 0.05 give 10
            // tonnes.
            UltraGridColumn ugcActi = e.Layout.Bands[0].Columns.Add("activity_emissions");
            ugcActi.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            ugcActi.CellAppearance.BackColor = Color.LightGreen;
            ugcActi.CellAppearance.TextHAlign = HAlign.Right;
            ugcActi.Formula = "[activity] * [activity_ef_value]";

            // editorbutton Notation Key
            ewtActivity = new EditorWithText();
            // This button sets the emission notation key (NE) rather than the activity key.
            eBtnNKActivity = new EditorButton();
            eBtnNKActivity.Appearance.Image = Properties.Resources.NotationKey;
            eBtnNKActivity.Click += new EditorButtonEventHandler(grid_Emissions_NK_Click);
            ewtActivity.ButtonsRight.Add(eBtnNKActivity);

            ugcActi.Editor = ewtActivity;
            ugcActi.ButtonDisplayStyle = ButtonDisplayStyle.Always;


            if (Data4UC.SelectedIPCCCategory.IpccCode == "2.G.1.a")
            {
                
                // Sec. Activity

                
                e.Layout.Bands[0].Columns["sec_activity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
                // Second chain: same setup as the activity column, with its own notation-key
                // handler.
                e.Layout.Bands[0].Columns["sec_activity"].CellAppearance.TextHAlign = HAlign.Right;

                // editorbutton Notation Key
                ewtActivity = new EditorWithText();
                eBtnNKActivity = new EditorButton();
                eBtnNKActivity.Appearance.Image = Properties.Resources.NotationKey;
                eBtnNKActivity.Click += new EditorButtonEventHandler(grid_SecActivity_NK_Click);
                ewtActivity.ButtonsRight.Add(eBtnNKActivity);

                e.Layout.Bands[0].Columns["sec_activity"].Editor = ewtActivity;
                e.Layout.Bands[0].Columns["sec_activity"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
                e.Layout.Bands[0].Columns["sec_activity"].MinValue = 0;

                e.Layout.Bands[0].Columns["sec_activity_ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
                e.Layout.Bands[0].Columns["sec_activity_ef_value"].CellAppearance.TextHAlign = HAlign.Right;

                // Unlike activity_ef_value this column gets no ValueList, so its factor is typed
                // in; the same 0 to 1 bounds apply.
                e.Layout.Bands[0].Columns["sec_activity_ef_value"].Tag = "ef_value";
                e.Layout.Bands[0].Columns["sec_activity_ef_value"].MinValue = 0;
                e.Layout.Bands[0].Columns["sec_activity_ef_value"].MaxValue = 1;

                // Computed column F = D * E, added only for 2.G.1.a.
                ugcActi = e.Layout.Bands[0].Columns.Add("sec_activity_emissions");
                ugcActi.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
                ugcActi.CellAppearance.BackColor = Color.LightGreen;
                ugcActi.CellAppearance.TextHAlign = HAlign.Right;
                ugcActi.Formula = "[sec_activity] * [sec_activity_ef_value]";

                // editorbutton Notation Key
                ewtActivity = new EditorWithText();
                eBtnNKActivity = new EditorButton();
                eBtnNKActivity.Appearance.Image = Properties.Resources.NotationKey;
                eBtnNKActivity.Click += new EditorButtonEventHandler(grid_SecEmissions_NK_Click);
                ewtActivity.ButtonsRight.Add(eBtnNKActivity);

                ugcActi.Editor = ewtActivity;
                ugcActi.ButtonDisplayStyle = ButtonDisplayStyle.Always;

            }

            // Final total in Gg. Its formula reads sec_activity_emissions only for 2.G.1.a, where
            // that column was added above. Example: C = 10 and F = 4 tonnes give 0.014 Gg; for
            // other codes C = 10 gives 0.01 Gg.
            ugcActi = e.Layout.Bands[0].Columns.Add("emissions_gg");
            ugcActi.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fG"];
            ugcActi.CellAppearance.BackColor = Color.LightGreen;
            ugcActi.CellAppearance.TextHAlign = HAlign.Right;
            if (Data4UC.SelectedIPCCCategory.IpccCode == "2.G.1.a")
            {
                ugcActi.Formula = "([activity_emissions] + [sec_activity_emissions])/ 1000";
            }
            else
            {
                ugcActi.Formula = "([activity_emissions])/ 1000";
            }
            
            // Adds the shared action-button columns under fDoc; the raw documentation column is
            // hidden right after.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Adding NK columns hidden
            e.Layout.Bands[0].Columns["activity_nk"].Hidden = true;
            // The notation-key columns are hidden but are still read by grid_InitializeRow and
            // written by the notation-key dialogs.
            e.Layout.Bands[0].Columns["activity_e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["sec_activity_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["sec_activity_e_nk"].Hidden = true;

            if (Data4UC.SelectedIPCCCategory.IpccCode != "2.G.1.a")
            {
 	            // Outside 2.G.1.a these data columns exist in the source but are placed in no
 	            // group, so they are hidden.
 	            e.Layout.Bands[0].Columns["sec_activity"].Hidden = true;
                e.Layout.Bands[0].Columns["sec_activity_ef_value"].Hidden = true;
            }

            // Sum the cells
            e.Layout.Bands[0].Summaries.Add("sum_activity", SummaryType.Sum, e.Layout.Bands[0].Columns["activity"], SummaryPosition.UseSummaryPositionColumn);
            // Footer sums cover the activity and emission columns; the factor columns get no sum.
            e.Layout.Bands[0].Summaries["sum_activity"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_activity_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["activity_emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_activity_emissions"].DisplayFormat = "{0}";

            if (Data4UC.SelectedIPCCCategory.IpccCode == "2.G.1.a")
            {
                e.Layout.Bands[0].Summaries.Add("sum_sec_activity", SummaryType.Sum, e.Layout.Bands[0].Columns["sec_activity"], SummaryPosition.UseSummaryPositionColumn);
                e.Layout.Bands[0].Summaries["sum_sec_activity"].DisplayFormat = "{0}";

                e.Layout.Bands[0].Summaries.Add("sum_sec_activity_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["sec_activity_emissions"], SummaryPosition.UseSummaryPositionColumn);
                e.Layout.Bands[0].Summaries["sum_sec_activity_emissions"].DisplayFormat = "{0}";
            }

            e.Layout.Bands[0].Summaries.Add("sum_emissions_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions_gg"].DisplayFormat = "{0}";

            // The footer caption is the text looked up for the grid control itself.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            // Apply Grayscale or Blackwhite
            UltraUtilities.ApplyStyle2Grid(Grid, null);

            e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 40);
        }

        /// <summary>
        /// Runs for each row on binding and on Rows.Refresh(FireInitializeRow). It first resets
        /// each cell it may change, then reapplies the state stored in the notation-key columns, so
        /// a key that was removed leaves no stale icon, lock or error.
        /// </summary>
        void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
           // General Parts of Operations

            // the cells may be changed to NE, NO, IE or reset from NE etc...
            e.Row.Cells["activity"].Activation = Activation.AllowEdit;
            e.Row.Cells["activity"].Appearance.Image = null;
            e.Row.Cells["activity"].ToolTipText = "";

            e.Row.Cells["activity_ef_value"].Activation = Activation.AllowEdit;

            e.Row.Cells["activity_emissions"].Activation = Activation.AllowEdit;
            e.Row.Cells["activity_emissions"].Appearance.Image = null;
            e.Row.Cells["activity_emissions"].ToolTipText = "";

            if (Data4UC.SelectedIPCCCategory.IpccCode == "2.G.1.a")
            {
                // Sec. Activity

                // the cells may be changed to NE, NO, IE or reset from NE etc...
                e.Row.Cells["sec_activity"].Activation = Activation.AllowEdit;
                e.Row.Cells["sec_activity"].Appearance.Image = null;
                e.Row.Cells["sec_activity"].ToolTipText = "";

                e.Row.Cells["sec_activity_ef_value"].Activation = Activation.AllowEdit;

                e.Row.Cells["sec_activity_emissions"].Activation = Activation.AllowEdit;
                e.Row.Cells["sec_activity_emissions"].Appearance.Image = null;
                e.Row.Cells["sec_activity_emissions"].ToolTipText = "";
            }

            // Errors go on the underlying DataRow; the CellsOnly setting from the layout shows
            // them in the grid cells.
            DataRowView drv = (DataRowView)e.Row.ListObject;

            // An empty message clears the error, so SetNKAndErrorToRow starts from a clean row.
            drv.Row.SetColumnError("activity", "");
            drv.Row.SetColumnError("activity_ef_value", "");

            if (Data4UC.SelectedIPCCCategory.IpccCode == "2.G.1.a")
            {
                drv.Row.SetColumnError("sec_activity", "");
                drv.Row.SetColumnError("sec_activity_ef_value", "");
            }
            

            // for performing NK operation in ucTP2G1, the flags which are set with the W1 picture must be checked and reset also with the notation key operations!

            SetNKAndErrorToRow(e.Row.Cells, drv.Row, (e.Row.Cells["activity_nk"].Value != DBNull.Value ? (string)e.Row.Cells["activity_nk"].Value : string.Empty), (e.Row.Cells["activity_e_nk"].Value != DBNull.Value ? (string)e.Row.Cells["activity_e_nk"].Value : string.Empty),
                                                         "activity", "activity_ef_value", "activity_emissions");
            if (Data4UC.SelectedIPCCCategory.IpccCode == "2.G.1.a")
            {
                // A DBNull key cell reads as an empty string, meaning no key is set.
                string a_nk = (e.Row.Cells["sec_activity_nk"].Value != DBNull.Value ? (string)e.Row.Cells["sec_activity_nk"].Value : string.Empty);
                string e_nk = (e.Row.Cells["sec_activity_e_nk"].Value != DBNull.Value ? (string)e.Row.Cells["sec_activity_e_nk"].Value : string.Empty);

                SetNKAndErrorToRow(e.Row.Cells, drv.Row, a_nk, e_nk, "sec_activity", "sec_activity_ef_value", "sec_activity_emissions");
            }
        }

        /// <summary>
        /// Applies the notation keys of one chain. With no activity key or with C, an empty
        /// activity is flagged as missing, and so is an empty factor unless the emission key is NE;
        /// C also adds a confidential icon. With any other activity key the factor and emission
        /// cells are locked, and IE or NO also get their icon and tooltip. Example: empty keys,
        /// activity DBNull and factor 0.1 give one missing-value error, on the activity column
        /// only.
        /// </summary>
        private void SetNKAndErrorToRow(CellsCollection cells, DataRow dr, string a_nk, string e_nk, string actvtCol, string efValueCol, string emissionsCol)
        {
            if (a_nk == string.Empty || a_nk == "C")
            {
                if (cells[actvtCol].Value == DBNull.Value) 
                    dr.SetColumnError(actvtCol, MissingValue);

                // An NE emission key accounts for the empty factor, so no error is set for it.
                if (cells[efValueCol].Value == DBNull.Value && e_nk == string.Empty) 
                    dr.SetColumnError(efValueCol, MissingValue);


                if (a_nk == "C")
                {
                    cells[actvtCol].Appearance.Image = Properties.Resources.c;
                    cells[actvtCol].ToolTipText = Confidential;
                }
            }
            else
            {
                if (a_nk == "IE")
                {
                    cells[actvtCol].Appearance.Image = Properties.Resources.ie;
                    cells[actvtCol].ToolTipText = IncludedElsewhere;
                }
                else if (a_nk == "NO")
                {
                    cells[actvtCol].Appearance.Image = Properties.Resources.no;
                    cells[actvtCol].ToolTipText = NotOccuring;
                }

                cells[efValueCol].Activation = Activation.Disabled;
                cells[emissionsCol].Activation = Activation.Disabled;
            }

            // Checked independently of the activity key, so NE combines with any activity key.
            if (e_nk == "NE")
            {
                cells[efValueCol].Activation = Activation.Disabled;

                cells[emissionsCol].Appearance.Image = Properties.Resources.ne;
                cells[emissionsCol].ToolTipText = NotEstimated;
            }
        }

        #endregion

        #region IMarkable Interface

        /// <summary>
        /// Loads the rows through Data4UC.FillData, then selects the first gas or reapplies the
        /// current one, which binds the factors and filters the rows on gas_id.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            Initialization = false;

            Data4UC.FillData(this);

            if (cbxGas.SelectedItem == null)
            {
                // With an empty gas list nothing is selected, so no factors are loaded and the gas
                // filter is not reapplied.
                if (cbxGas.Items.Count > 0)
                {
                    cbxGas.SelectedIndex = 0;
                }
            }
            else
            {
                cbxGas_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// Removes the handlers added in the constructor; a new delegate to the same method and
        /// target compares equal, so the removal matches.
        /// </summary>
        public void OnUCDeactivate()
        {
            // Unhook events
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);
            SharedItems.Instance.GwpType.GwpTypeChanged -= GwpType_GwpTypeChanged;
        }

        #endregion

        #region IGasControl Interface

        /// <summary>
        /// Main gas-change path: stores SelectedGas (which may raise SelectedGasChanged),
        /// recaptions headers with the gas formula, rebinds the factor dropdown and filters grid
        /// rows to the gas. It is also called directly with null arguments.
        /// </summary>
        private void cbxGas_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cbxGas.SelectedItem == null) 
            {
                return;
            }

            this.SelectedGas = this.cbxGas.SelectedItem as Gas;
            changeDynamicTexts();
            
            this.EmissionFactors.DataSource = null;
            // The factor table is built from the current IPCC code and gas id, so it is reloaded
            // on every gas change.
            this.EmissionFactors.DataSource = this.Data4UC.GetEFTable(new CrateEFParams{IpccCode=this.Data4UC.SelectedIPCCCategory.IpccCode, GasId=this.SelectedGas.Id});
            applyGasFilterToGrid(this.SelectedGas.Id);
        }

        /// <summary>
        /// Only the row-save button, which the designer hides, follows the enabled flag.
        /// </summary>
        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

        #endregion

        #region Helper

        /// <summary>
        /// Texts come from Data4UC cast to IData4UC, so an object without that interface throws
        /// InvalidCastException here.
        /// </summary>
        private string getText(int id)
        {
            return ((IData4UC)Data4UC).getText(id);
        }

        private string getText(Control ctrl)
        {
            return ((IData4UC)Data4UC).getText(ctrl);
        }

        /// <summary>
        /// Legend labels get ": " appended to the translated text; the time-series button text is
        /// looked up by id, not by control.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);
            this.lblLegendSector.Text = string.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", getText(this.lblLegendSheet));

            this.gbxData.Text = getText(this.gbxData);
            this.btnUncertainties.Text = getText(this.btnUncertainties);
            this.btnRowSave.Text = getText(this.btnRowSave);

            this.lblGas.Text = getText(this.lblGas);

            this.btnTSEntry.Text = getText(1242); //"Time Series data entry...";

          
        }

        /// <summary>
        /// Refreshes all text that depends on language, gas or IPCC code; each step is guarded so
        /// it does nothing before the grid or dropdown has a layout.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Refiring InitializeRow re-translates the notation-key tooltips on existing
                    // rows.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }

            if (EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands != null && EmissionFactors.DisplayLayout.Bands.Count > 0 && EmissionFactors.DisplayLayout.Bands[0].Columns != null && EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// Recaptions only the second-level groups; D, E and F exist only for 2.G.1.a, matching
        /// grid_InitializeLayout.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grpColLegend"].Header.Caption = EqType;

            gc["grpColA"].Header.Caption = Activity;
            gc["grpColB"].Header.Caption = EmissionFactor;
            gc["grpColC"].Header.Caption = Emissions;

            if (Data4UC.SelectedIPCCCategory.IpccCode == "2.G.1.a")
            {
                gc["grpColD"].Header.Caption = SecActivity;
                gc["grpColE"].Header.Caption = SecEmissionFactor;
                gc["grpColF"].Header.Caption = SecEmissions;
            }

            gc["grpColG"].Header.Caption = EmissionsGg;
        }

        /// <summary>
        /// Shows only grid rows whose gas_id equals the given gas; the old condition is cleared
        /// first so conditions do not pile up.
        /// </summary>
        private void applyGasFilterToGrid(short gasId) 
        {
            if (this.Grid == null || this.Grid.DisplayLayout == null || this.Grid.DisplayLayout.Bands[0] == null)
            {
                return;
            }
            
            if(this.Grid.DisplayLayout.Bands[0].Columns.Exists("gas_id"))
            {
                FilterCondition fc = null;
                this.Grid.DisplayLayout.Bands[0].ColumnFilters["gas_id"].ClearFilterConditions();
                fc = new FilterCondition(FilterComparisionOperator.Equals, gasId);
                this.Grid.DisplayLayout.Bands[0].ColumnFilters["gas_id"].FilterConditions.Add(fc);
            }
        }

        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["region"].Header.Caption = RegionLegend;
            cc["ef_value"].Header.Caption = EFValue;
            cc["remark"].Header.Caption = Remark;
        }

        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Acts on the grid's active row.
            onActivityNKClick(this.Grid.ActiveRow,
                              "activity", "activity_nk", "activity_ef_value", "activity_e_nk");
            
        }

        private void grid_SecActivity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            onActivityNKClick(this.Grid.ActiveRow,
                              "sec_activity", "sec_activity_nk", "sec_activity_ef_value", "sec_activity_e_nk");
        }

        /// <summary>
        /// Offers IE, C and NO for an activity column. Cancel leaves the row unchanged, and OK with
        /// no key clears the activity key. IE or NO drops pending edits, empties activity and
        /// factor, stores the key and clears the emission key. C only stores the key and keeps the
        /// values.
        /// </summary>
        private void onActivityNKClick(UltraGridRow row, string actvtCol, string actvtNKCol, string efValueCol, string emNKCol)
        {

            FormNotationKey nkDlg = new FormNotationKey();

            nkDlg.NkList.Add("IE");
            nkDlg.NkList.Add("C");
            nkDlg.NkList.Add("NO");

            nkDlg.ShowDialog(this);

            // Only OK applies any change.
            if (nkDlg.DialogResult != DialogResult.OK) return;

            if (nkDlg.SelectedNotationKey == null)
            {
                row.Cells[actvtNKCol].Value = "";
                return;
            }

            if (nkDlg.SelectedNotationKey.NotationKeyAbbreviation == "IE" || nkDlg.SelectedNotationKey.NotationKeyAbbreviation == "NO")
            {
                // the cell show no edit value like this " (IE)"
                row.Cells[actvtCol].CancelUpdate();
                row.Cells[actvtCol].CancelUpdate();
                // Pending edits in the cell are dropped before the cell is emptied.
                row.Cells[actvtCol].Value = DBNull.Value;

                row.Cells[efValueCol].Value = DBNull.Value;

                // set the automatically set flags
                row.Cells[actvtNKCol].Value = nkDlg.SelectedNotationKey.NotationKeyAbbreviation;

                // reset the emission notation key
                row.Cells[emNKCol].Value = "";
            }
            else if (nkDlg.SelectedNotationKey.NotationKeyAbbreviation == "C")
            {
                row.Cells[actvtNKCol].Value = "C";
            }
        }

        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Same pattern as the activity buttons, but for the emission key of the first chain.
            onEmissionNKClick(this.Grid.ActiveRow, "activity_ef_value", "activity_e_nk");
        }

        private void grid_SecEmissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            onEmissionNKClick(this.Grid.ActiveRow, "sec_activity_ef_value", "sec_activity_e_nk");
        }

        /// <summary>
        /// Offers only NE. OK with no key clears the emission key. NE empties the factor and stores
        /// NE, which grid_InitializeRow reads to lock the factor and mark the emission cell.
        /// </summary>
        private void onEmissionNKClick(UltraGridRow row, string efValueCol, string emNKCol)
        {
            FormNotationKey nkDlg = new FormNotationKey();

            nkDlg.NkList.Add("NE");

            nkDlg.ShowDialog(this);

            if (nkDlg.DialogResult != DialogResult.OK) return;

            if (nkDlg.SelectedNotationKey == null)
            {
                row.Cells[emNKCol].Value = "";
                return;
            }

            if (nkDlg.SelectedNotationKey.NotationKeyAbbreviation == "NE")
            {
                // set value to DBNull (empty)
                row.Cells[efValueCol].Value = DBNull.Value;

                // set the automatically set flags
                row.Cells[emNKCol].Value = "NE";
            }
        }

        /// <summary>
        /// Narrows the factor dropdown to rows that match both the gas and the given data type; it
        /// does nothing while the dropdown has no columns, as before its first binding.
        /// </summary>
        private void applyFilter(UltraGridBand ugb, int dataTypeId, short gasId)
        {
            if (ugb.Columns.Count > 0)
            {
                FilterCondition fc = null;

                // Gas
                ugb.ColumnFilters["gas_id"].ClearFilterConditions();
                fc = new FilterCondition(FilterComparisionOperator.Equals, gasId);
                ugb.ColumnFilters["gas_id"].FilterConditions.Add(fc);

                // Data Type
                ugb.ColumnFilters["data_type"].ClearFilterConditions();
                fc = new FilterCondition(FilterComparisionOperator.Equals, dataTypeId);
                ugb.ColumnFilters["data_type"].FilterConditions.Add(fc);
            }
        }

        #endregion

        #region Gas-Handling

        /// <summary>
        /// Raised when SelectedGas changes, and again on each grid row activation while a gas is
        /// selected.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        private void RaiseSelectedGasChanged(Gas gas) 
        {
            if(SelectedGasChanged != null) 
            {
                SelectedGasChanged(this, new GasArgs{SelectedGas=gas});
            }
        }

        Gas selectedGas;
        /// <summary>
        /// Only cbxGas_SelectedIndexChanged assigns this. A different gas, or any gas while
        /// Initialization is true, raises SelectedGasChanged; the same gas otherwise raises
        /// nothing.
        /// </summary>
        public Gas SelectedGas 
        {
            get { return selectedGas; }
            private set 
            {
                if(selectedGas != value || Initialization)
                {
                    selectedGas = value;
                    RaiseSelectedGasChanged(selectedGas);
                }
            }
        }

        #endregion Gas-Handling



        /// <summary>
        /// Re-announces the current gas each time a grid row becomes active.
        /// </summary>
        private void grid_AfterRowActivate(object sender, System.EventArgs e)
        {
            if (this.SelectedGas != null)
            {
                RaiseSelectedGasChanged(SelectedGas);
            }
        }

        /// <summary>
        /// Before an activity factor cell is entered, narrows the dropdown to the row's data_type
        /// and the selected gas. Both are dereferenced, so a gas must be selected and data_type
        /// must not be DBNull.
        /// </summary>
        private void grid_BeforeCellActivate(object sender, CancelableCellEventArgs e)
        {
            if(e.Cell.Column.Key == "activity_ef_value")
            {
                applyFilter(this.EmissionFactors.DisplayLayout.Bands[0], (int)e.Cell.Row.Cells["data_type"].Value, this.SelectedGas.Id);
            }
        }

        /// <summary>
        /// Sets the static labels, then fills the gases; no gas is selected here, which waits for
        /// OnUCActivate or a GWP change.
        /// </summary>
        private void ucTP2G1_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
            FillGases();
        }

        /// <summary>
        /// Rebuilds cbxGas from Data4UC.MngGas and keeps only gases with a GWP value under the
        /// current GWP type. LoopAndExecute gets the GroupId key, the fluorinated and organic group
        /// values, and a delegate run for each gas it yields.
        /// </summary>
        private void FillGases()
        {
            // Clearing also drops the selection, which callers detect through SelectedItem ==
            // null.
            this.cbxGas.Items.Clear();

            this.Data4UC.MngGas.LoopAndExecute("GroupId", delegate(Gas gas)
            {
                if (SharedItems.Instance.GwpType.HasGwpValue(gas.Id))
                {
                    this.cbxGas.Items.Add(gas);
                }
            }, new object[] { (short)Gas.Group.Fluorinated }, new object[] { (short)Gas.Group.Organic });
        }

        /// <summary>
        /// Opens the time-series entry dialog modally for this worksheet, then reruns OnUCActivate
        /// so the grid reloads whatever the dialog changed.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {

            FormTimeseriesDataEntry frmTSE = new FormTimeseriesDataEntry(this,
                SharedItems.Instance.Worksheet);

            frmTSE.ShowDialog(this);

            OnUCActivate();


        }

    }
}
