using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

using Spirit.TranslationManager;
using Infragistics.Win.CalcEngine;
using MimeVex.Common.Events;
using PRILANIX.Properties;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

namespace PRILANIX
{ 
    public partial class ucTP2G2c2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl 
    {
        #region Private Fields
        /// <summary>
        /// Backing field for Translator; the text lookups in this control go through Data4UC
        /// instead.
        /// </summary>
        private ITranslator trans;
        /// <summary>
        /// One dropdown is shared as the value list of assembly_ef_value, leakage_ef_value and
        /// recovery_factor; grid_BeforeCellActivate filters it by factor_type so each column lists
        /// only its own factors.
        /// </summary>
        private UltraDropDown emissionFactors;
        /// <summary>
        /// Must be assigned before Load, OnUCActivate or any getText call, because all of them
        /// dereference it.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// While true, the SelectedGas setter raises SelectedGasChanged even when the same gas
        /// object is assigned again.
        /// </summary>
        private bool initialization;
        private Utilities util;
        #endregion

        private IEventDistributor EventDistributor { get; set; }

        #region Constructor
        /// <summary>
        /// Subscribes to the color-scheme, language and GWP-type events; OnUCDeactivate removes
        /// these same three subscriptions.
        /// </summary>
        public ucTP2G2c2(IEventDistributor eventDistributor) {
            InitializeComponent();
            util = Utilities.Instance;

            EventDistributor = eventDistributor;
            Initialization = false;
            // The dropdown has no data yet; its InitializeLayout handler only runs once
            // cbxGas_SelectedIndexChanged binds an EF table to it.
            EmissionFactors = new UltraDropDown();
            EmissionFactors.InitializeLayout +=new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);
            EventDistributor.ColorSchemeChanged +=new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged +=new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);

            // GwpType belongs to a shared singleton, so this subscription keeps the control
            // reachable from it until OnUCDeactivate detaches the handler.
            SharedItems.Instance.GwpType.GwpTypeChanged += GwpType_GwpTypeChanged;

            this.cbxGas.SelectedIndexChanged += cbxGas_SelectedIndexChanged;
            // The combo holds Gas objects, and DisplayMember makes it show each gas's FullName
            // property.
            this.cbxGas.DisplayMember = "FullName";
        }

    	/// <summary>
    	/// The set of gases with a GWP value depends on the GWP type, so the list is rebuilt first.
    	/// After that the gas selection is refreshed only when the control is visible.
    	/// </summary>
    	private void GwpType_GwpTypeChanged(object sender, EventArgs args)
    	{
            FillGases();

            // A hidden control skips the refresh; OnUCActivate runs the same select-or-refresh
            // step when the worksheet is shown again.
            if (!this.Visible)
            {
                return;
            }
            if (cbxGas.SelectedItem == null)
            {
                cbxGas.SelectedIndex = 0;
            }
            else
            {
                cbxGas_SelectedIndexChanged(null, null); //Just to represent data with the current selected Gwp
            }
    	}

    	/// <summary>
    	/// Static texts cover labels and buttons; dynamic texts cover the grid group captions, the
    	/// summary footer and the EF dropdown headers.
    	/// </summary>
    	private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e) {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Restyles both grids; the null checks let the handler run even if either grid has not
        /// been created.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e) {
            if (Grid != null) {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
            if (EmissionFactors != null) {
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
            }
        }

        #region EF InitializeLayout Event
        /// <summary>
        ///  Initializes an UltraDropDown control's grid 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e) {

            // ef_value serves as both display and value member, so picking a dropdown row writes
            // the numeric factor itself into the grid cell.
            this.EmissionFactors.DisplayMember = "ef_value";
            this.EmissionFactors.ValueMember = "ef_value";
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Bottom;

            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // The EF table returned by GetEFTable must contain remark, ef_value and factor_type.
            // factor_type is hidden from the user but is the column used to filter the dropdown.
            e.Layout.Bands[0].Columns["remark"].Width = 400;
            e.Layout.Bands[0].Columns["ef_value"].Width = 200;
            e.Layout.Bands[0].Columns["factor_type"].Hidden = true;
            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }
        #endregion

        #endregion

        #region Public properties
        /// <summary>
        /// Read by the SelectedGas setter to force the change event.
        /// </summary>
        public bool Initialization {
            get { return initialization; }
            set { initialization = value; }
        }
        /// <summary>
        /// Source of worksheet rows, the gas manager, the EF table and every translated text used
        /// here.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }
        public ITranslator Translator {
            get { return trans; }
            set { trans = value; }
        }
        public UltraDropDown EmissionFactors {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }
        public UltraGrid Grid {
            get { return this.grid2G2c2; }
        }
        /// <summary>
        /// This worksheet has no fuel-type or GasWTS combo, so both interface members return null.
        /// </summary>
        public ComboBox FuelTypes {
            get { return null; }
        }
        public ComboBox GasWTS {
            get { return null; }
        }
        /// <summary>
        /// Exposes the designer's hidden, disabled save button; SetControls is the only code shown
        /// here that toggles it.
        /// </summary>
        public Button BtnRowSave {
            get { return btnRowSave; }
        }
        public Button BtnDelRows {
            get { return btnDelSelRows; }
        }
        public Button BtnUncertainties {
            get { return btnUncertainties; }
        }
        /// <summary>
        /// Read-only; the sector text comes from the designer, or from changeStaticTexts when the
        /// label itself is translated.
        /// </summary>
        public string Sector {
            get { return this.lblSector.Text; }
        }
        public string Category {
            get { return this.lblCategory.Text; }
            // The value is trimmed before display, so a null assignment throws on Trim.
            set { this.lblCategory.Text = value.Trim(); }
        }
        public string Sheet {
            get { return this.lblSheet.Text; }
        }
        public string SubCategory {
            get { return this.lblSubCategory.Text; }
            set { this.lblSubCategory.Text = value.Trim(); }
        }
        #endregion

        #region Private properties

        /// <summary>
        /// Unlike the other mass headers, this one puts the gas formula before both the label and
        /// the unit. With label "L", unit "U" and formula "G" it gives "G L", a newline, then "(G
        /// U)". Without a gas it gives "L", a newline, then "(U)".
        /// </summary>
        private string PurchasedValue {
            get { 
                if (this.SelectedGas != null){
                    return (string.Format("{3} {1}{0}({3} {2})", Environment.NewLine, getText(467), getText(158), SelectedGas.Formulae));
                }else {
                    return (string.Format("{1}{0}({2})", Environment.NewLine, getText(467), getText(158)));
                }
            }
        }

        /// <summary>
        /// Factor headers use a different unit text and never include the gas formula, so they do
        /// not change when the gas changes.
        /// </summary>
        private string AssemblyEfValue {
            get { return (string.Format("{1}{0}({2})", Environment.NewLine, getText(468), getText(162))); }
        }

        /// <summary>
        /// Builds the label, a newline, then "(unit formula)". For label "L", unit "U" and formula
        /// "G" that is "L" and "(U G)"; with no gas it is just "(U)".
        /// </summary>
        private string AssemblyEmissions {
            get {
                if (SelectedGas != null) {
                    return (string.Format("{1}{0}({2} {3})", Environment.NewLine, getText(469), getText(158), SelectedGas.Formulae));
                } else {
                    return (string.Format("{1}{0}({2})", Environment.NewLine, getText(469), getText(158)));
                }
            }
        }

        private string WindowsCapacity
        {
            get
            {
                if (SelectedGas != null)
                {
                    return (string.Format("{1}{0}({2} {3})", Environment.NewLine, getText(470), getText(158), SelectedGas.Formulae));
                }
                else
                {
                    return (string.Format("{1}{0}({2})", Environment.NewLine, getText(470), getText(158)));
                }
            }
        }

        private string LeakageEfValue {
            get { return (string.Format("{1}{0}({2})", Environment.NewLine, getText(471), getText(162))); }
        }

        private string LeakageEmissions {
            get {
                if (SelectedGas != null) {
                    return (string.Format("{1}{0}({2} {3})", Environment.NewLine, getText(472), getText(158), SelectedGas.Formulae));
                } else {
                    return (string.Format("{1}{0}({2})", Environment.NewLine, getText(472), getText(158)));
                }
            }
        }

        private string EndLifetimeValue
        {
            get
            {
                if (SelectedGas != null)
                {
                    return (string.Format("{1}{0}({2} {3})", Environment.NewLine, getText(473), getText(158), SelectedGas.Formulae));
                }
                else
                {
                    return (string.Format("{1}{0}({2})", Environment.NewLine, getText(473), getText(158)));
                }
            }
        }

        private string RecoveryFactor {
            get { return (string.Format("{1}{0}({2})", Environment.NewLine, getText(474), getText(162))); }
        }

        private string DisposalEmissions {
            get {
                if (SelectedGas != null) {
                    return (string.Format("{1}{0}({2} {3})", Environment.NewLine, getText(475), getText(158), SelectedGas.Formulae));
                } else {
                    return (string.Format("{1}{0}({2})", Environment.NewLine, getText(475), getText(158)));
                }
            }
        }

        private string DefaultValue {
            get { return getText(452); }
        }

        private string Emissions
        {
            get
            {
                if (SelectedGas != null)
                {
                    return (string.Format("{1}{0}({2} {3})", Environment.NewLine, getText(466), getText(158), SelectedGas.Formulae));
                }
                else
                {
                    return (string.Format("{1}{0}({2})", Environment.NewLine, getText(466), getText(158)));
                }
            }
        }

        /// <summary>
        /// The unit "Gg" is written literally instead of looked up, which matches the division by
        /// 1000 in the emissions_gg formula.
        /// </summary>
        private string EmissionsGg
        {
            get
            {
                if (SelectedGas != null)
                {
                    return (string.Format("{1}{0}(Gg {2})", Environment.NewLine, getText(466), SelectedGas.Formulae));
                }
                else
                {
                    return (string.Format("{1}{0}(Gg)", Environment.NewLine, getText(466)));
                }
            }
        }

        /// <summary>
        /// Returns the same text as DefaultValue; it captions the ef_value column of the EF
        /// dropdown.
        /// </summary>
        private string EFValue
        {
            get { return getText(452); }
        }

        private string Remark {
            get { return getText(144); }
        }

        private string NK {
            get { return getText(202); }
        }

        private string MissingValue {
            get { return getText(166); }
        }
        
        private string Confidential
        {
            get { return getText(238); }
        }

        private string NotOccuring {
            get { return getText(239); }
        }

        private string IncludedElsewhere {
            get { return getText(237); }
        }

        private string NotEstimated {
            get { return getText(214); }
        } 
        #endregion

        #region Grid Events

        /// <summary>
        /// Builds three header levels per column: a lettered group (A to K plus a documentation
        /// group), a translated caption group under it, and a formula-text group under that. Each
        /// data column is then parented to its bottom group. Because ColHeadersVisible is false,
        /// these groups act as the only headers. The data source must supply every column key named
        /// here, or the lookups fail.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
           
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // New rows are typed into a template row at the bottom; grid2G2b_AfterRowInsert then
            // stamps them with the selected gas id.
            e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnBottom;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // GroupLayout is what makes the RowLayoutGroupInfo.ParentGroup and
            // RowLayoutColumnInfo.ParentGroup settings below take effect.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            //Configuring the layout
            #region Defining Groups, hidden
            UltraGridGroup grpA = e.Layout.Bands[0].Groups.Add("grpA", "A");
            UltraGridGroup grpB = e.Layout.Bands[0].Groups.Add("grpB", "B");
            UltraGridGroup grpC = e.Layout.Bands[0].Groups.Add("grpC", "C");
            UltraGridGroup grpD = e.Layout.Bands[0].Groups.Add("grpD", "D");
            UltraGridGroup grpE = e.Layout.Bands[0].Groups.Add("grpE", "E");
            UltraGridGroup grpF = e.Layout.Bands[0].Groups.Add("grpF", "F");
            UltraGridGroup grpG = e.Layout.Bands[0].Groups.Add("grpG", "G");
            UltraGridGroup grpH = e.Layout.Bands[0].Groups.Add("grpH", "H");
            UltraGridGroup grpI = e.Layout.Bands[0].Groups.Add("grpI", "I");
            UltraGridGroup grpJ = e.Layout.Bands[0].Groups.Add("grpJ", "J");
            UltraGridGroup grpK = e.Layout.Bands[0].Groups.Add("grpK", "K");
            UltraGridGroup grpDoc = e.Layout.Bands[0].Groups.Add("grpDoc", "");
            //Header Columns Groups
            UltraGridGroup grpColA = e.Layout.Bands[0].Groups.Add("grpColA", this.PurchasedValue);
            grpColA.RowLayoutGroupInfo.ParentGroup = grpA;
            UltraGridGroup grpColB = e.Layout.Bands[0].Groups.Add("grpColB", this.AssemblyEfValue);
            grpColB.RowLayoutGroupInfo.ParentGroup = grpB;
            UltraGridGroup grpColC = e.Layout.Bands[0].Groups.Add("grpColC", this.AssemblyEmissions);
            grpColC.RowLayoutGroupInfo.ParentGroup = grpC;
            UltraGridGroup grpColD = e.Layout.Bands[0].Groups.Add("grpColD", this.WindowsCapacity);
            grpColD.RowLayoutGroupInfo.ParentGroup = grpD;
            UltraGridGroup grpColE = e.Layout.Bands[0].Groups.Add("grpColE", this.LeakageEfValue);
            grpColE.RowLayoutGroupInfo.ParentGroup = grpE;
            UltraGridGroup grpColF = e.Layout.Bands[0].Groups.Add("grpColF", this.LeakageEmissions);
            grpColF.RowLayoutGroupInfo.ParentGroup = grpF;
            UltraGridGroup grpColG = e.Layout.Bands[0].Groups.Add("grpColG", this.EndLifetimeValue);
            grpColG.RowLayoutGroupInfo.ParentGroup = grpG;
            UltraGridGroup grpColH = e.Layout.Bands[0].Groups.Add("grpColH", this.RecoveryFactor);
            grpColH.RowLayoutGroupInfo.ParentGroup = grpH;
            UltraGridGroup grpColI = e.Layout.Bands[0].Groups.Add("grpColI", this.DisposalEmissions);
            grpColI.RowLayoutGroupInfo.ParentGroup = grpI;
            UltraGridGroup grpColJ = e.Layout.Bands[0].Groups.Add("grpColJ", this.Emissions);
            grpColJ.RowLayoutGroupInfo.ParentGroup = grpJ;
            UltraGridGroup grpColK = e.Layout.Bands[0].Groups.Add("grpColk", this.EmissionsGg);
            grpColK.RowLayoutGroupInfo.ParentGroup = grpK;
            UltraGridGroup grpColDoc = e.Layout.Bands[0].Groups.Add("grpColDoc", "");
            grpColDoc.RowLayoutGroupInfo.ParentGroup = grpDoc;
            
            //Header and Footer Rows for columns inside the Group columns
            UltraGridGroup fA = e.Layout.Bands[0].Groups.Add("fA", "");
            fA.RowLayoutGroupInfo.ParentGroup = grpColA;
            UltraGridGroup fB = e.Layout.Bands[0].Groups.Add("fB", "");
            fB.RowLayoutGroupInfo.ParentGroup = grpColB;
            UltraGridGroup fC = e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
            fC.RowLayoutGroupInfo.ParentGroup = grpColC;
            UltraGridGroup fD = e.Layout.Bands[0].Groups.Add("fD", "");
            fD.RowLayoutGroupInfo.ParentGroup = grpColD;
            UltraGridGroup fE = e.Layout.Bands[0].Groups.Add("fE", "");
            fE.RowLayoutGroupInfo.ParentGroup = grpColE;
            UltraGridGroup fF = e.Layout.Bands[0].Groups.Add("fF", "F = D * E");
            fF.RowLayoutGroupInfo.ParentGroup = grpColF;
            UltraGridGroup fG = e.Layout.Bands[0].Groups.Add("fG", "");
            fG.RowLayoutGroupInfo.ParentGroup = grpColG;
            UltraGridGroup fH = e.Layout.Bands[0].Groups.Add("fH", "");
            fH.RowLayoutGroupInfo.ParentGroup = grpColH;
            UltraGridGroup fI = e.Layout.Bands[0].Groups.Add("fI", "I = G * (1 - H)");
            fI.RowLayoutGroupInfo.ParentGroup = grpColI;
            UltraGridGroup fJ = e.Layout.Bands[0].Groups.Add("fJ", "J = C + F + I");
            fJ.RowLayoutGroupInfo.ParentGroup = grpColJ;
            UltraGridGroup fK = e.Layout.Bands[0].Groups.Add("fK", "K = J / 10^3");
            fK.RowLayoutGroupInfo.ParentGroup = grpColK;
            UltraGridGroup fDoc = e.Layout.Bands[0].Groups.Add("fDoc", "");
            fDoc.RowLayoutGroupInfo.ParentGroup = grpColDoc;

            // gas_id stays hidden but drives the per-gas row filter and is set on row insert.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            
            #endregion

            #region Grouping and Data columns styles
            
            //Activity groupdata 
            e.Layout.Bands[0].Columns["purchased_value"].RowLayoutColumnInfo.ParentGroup = fA;
            e.Layout.Bands[0].Columns["purchased_value"].CellAppearance.TextHAlign = HAlign.Center;
            // The editor adds an always-visible button on the right that opens the activity
            // notation-key handler, which works on the hidden a_nk column.
            EditorWithText activityValueEditor = new EditorWithText();
            EditorButton activityNkEditor = new EditorButton();
            activityNkEditor.Appearance.Image = Resources.NotationKey;

            activityNkEditor.Click += grid_Activity_NK_Click;
            activityValueEditor.ButtonsRight.Add(activityNkEditor);
            e.Layout.Bands[0].Columns["purchased_value"].Editor = activityValueEditor;
            e.Layout.Bands[0].Columns["purchased_value"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            
            e.Layout.Bands[0].Columns["purchased_value"].Tag = UltraUtilities.ColumnTag.actvt_data;
            e.Layout.Bands[0].Columns["purchased_value"].MinValue = 0;

            //Emission Factor groupdata
            e.Layout.Bands[0].Columns["assembly_ef_value"].RowLayoutColumnInfo.ParentGroup = fB;
            e.Layout.Bands[0].Columns["assembly_ef_value"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["assembly_ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            // MinValue 0 and MaxValue 1 confine the factor to the range 0 to 1, while the shared
            // dropdown offers the assembly-type factors.
            e.Layout.Bands[0].Columns["assembly_ef_value"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["assembly_ef_value"].MinValue = 0;
            e.Layout.Bands[0].Columns["assembly_ef_value"].MaxValue = 1;
            
            UltraGridColumn assembly_em = e.Layout.Bands[0].Columns.Add("assembly_em");
            e.Layout.Bands[0].Columns["assembly_em"].RowLayoutColumnInfo.ParentGroup = fC;
            e.Layout.Bands[0].Columns["assembly_em"].CellAppearance.TextHAlign = HAlign.Center;
            assembly_em.CellAppearance.BackColor = Color.LightGreen;
            assembly_em.CellAppearance.TextHAlign = HAlign.Center;
            // Calculated column C. For example, 200 purchased times a factor of 0.05 gives 10.
            assembly_em.Formula = "[purchased_value] * [assembly_ef_value]";
            assembly_em.Tag = UltraUtilities.ColumnTag.total;

            // Windows Capacity groupdata 
            e.Layout.Bands[0].Columns["windows_capacity"].RowLayoutColumnInfo.ParentGroup = fD;
            e.Layout.Bands[0].Columns["windows_capacity"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["windows_capacity"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["windows_capacity"].MinValue = 0;

            // Emission Factor groupdata
            e.Layout.Bands[0].Columns["leakage_ef_value"].RowLayoutColumnInfo.ParentGroup = fE;
            e.Layout.Bands[0].Columns["leakage_ef_value"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["leakage_ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["leakage_ef_value"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["leakage_ef_value"].MinValue = 0;
            e.Layout.Bands[0].Columns["leakage_ef_value"].MaxValue = 1;

            UltraGridColumn leakage_em = e.Layout.Bands[0].Columns.Add("leakage_em");
            e.Layout.Bands[0].Columns["leakage_em"].RowLayoutColumnInfo.ParentGroup = fF;
            e.Layout.Bands[0].Columns["leakage_em"].CellAppearance.TextHAlign = HAlign.Center;
            leakage_em.CellAppearance.BackColor = Color.LightGreen;
            leakage_em.CellAppearance.TextHAlign = HAlign.Center;
            // Calculated column F. For example, a capacity of 500 times a leakage factor of 0.01
            // gives 5.
            leakage_em.Formula = "[windows_capacity] * [leakage_ef_value]";
            leakage_em.Tag = UltraUtilities.ColumnTag.total;

            // End Lifetime Value groupdata
            e.Layout.Bands[0].Columns["end_lifetime_value"].RowLayoutColumnInfo.ParentGroup = fG;
            e.Layout.Bands[0].Columns["end_lifetime_value"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["end_lifetime_value"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["end_lifetime_value"].MinValue = 0;

            //Recovery Factor groupdata
            e.Layout.Bands[0].Columns["recovery_factor"].RowLayoutColumnInfo.ParentGroup = fH;
            e.Layout.Bands[0].Columns["recovery_factor"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["recovery_factor"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["recovery_factor"].ValueList = EmissionFactors;
            // The converter set here governs how recovery_factor's value is handed to the
            // disposal_em formula; the cell is still limited to 0 to 1.
            e.Layout.Bands[0].Columns["recovery_factor"].FormulaValueConverter = new CustomFormulaValueConverter((int)FormulaValueType.PercentageAsNumeric);
            e.Layout.Bands[0].Columns["recovery_factor"].MinValue = 0;
            e.Layout.Bands[0].Columns["recovery_factor"].MaxValue = 1;

            UltraGridColumn disposal_em = e.Layout.Bands[0].Columns.Add("disposal_em");
            e.Layout.Bands[0].Columns["disposal_em"].RowLayoutColumnInfo.ParentGroup = fI;
            e.Layout.Bands[0].Columns["windows_capacity"].CellAppearance.TextHAlign = HAlign.Center;
            disposal_em.CellAppearance.BackColor = Color.LightGreen;
            disposal_em.CellAppearance.TextHAlign = HAlign.Center;
            // Column I. For example, G = 100 with H read as 0.3 gives 100 * 0.7 = 70, so a
            // recovery factor of 1 yields zero disposal emissions.
            disposal_em.Formula = "[end_lifetime_value] * (1 - [recovery_factor])";
            disposal_em.Tag = UltraUtilities.ColumnTag.total;

            UltraGridColumn emissions = e.Layout.Bands[0].Columns.Add("emissions");
            emissions.RowLayoutColumnInfo.ParentGroup = fJ;
            emissions.CellAppearance.BackColor = Color.LightGreen;
            emissions.CellAppearance.TextHAlign = HAlign.Center;
            // Column J sums the three calculated parts. With the examples above, 10 + 5 + 70 = 85.
            emissions.Formula = "[assembly_em] + [leakage_em] + [disposal_em]";
            emissions.Tag = UltraUtilities.ColumnTag.total;
            
            UltraGridColumn emissionsGg = e.Layout.Bands[0].Columns.Add("emissions_gg");
            emissionsGg.RowLayoutColumnInfo.ParentGroup = fK;
            emissionsGg.CellAppearance.BackColor = Color.LightGreen;
            emissionsGg.CellAppearance.TextHAlign = HAlign.Center;
            // Column K converts the total; 85 / 1000 = 0.085.
            emissionsGg.Formula = "[emissions] / 1000";
            emissionsGg.ButtonDisplayStyle = ButtonDisplayStyle.Always;
            emissionsGg.Tag = UltraUtilities.ColumnTag.total_gg;

            // This second notation-key button sits on the Gg total and routes to the emission
            // notation-key handler, which uses e_nk.
            EditorWithText emissionValueEditor = new EditorWithText();
            EditorButton emissionNkEditor = new EditorButton();
            emissionNkEditor.Appearance.Image = Resources.NotationKey;

            emissionNkEditor.Click += grid_Emissions_NK_Click;
            
            emissionValueEditor.ButtonsRight.Add(emissionNkEditor);
            emissionsGg.Editor = emissionValueEditor;
            emissionsGg.ButtonDisplayStyle = ButtonDisplayStyle.Always;

            //Documentations groupdata
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            #endregion

            #region NK, Documentation

            //Hiding all NK columns
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            #endregion

            #region Summaries
            // Each summary is shown beneath its own column, and the "{0}" format shows the raw sum
            // without a number format. The Sum summaries cover purchased_value, windows_capacity,
            // end_lifetime_value and the calculated columns.
            e.Layout.Bands[0].Summaries.Add("sum_activity", SummaryType.Sum, e.Layout.Bands[0].Columns["purchased_value"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_activity"].DisplayFormat = "{0}";
            
            e.Layout.Bands[0].Summaries.Add("sum_assembly_em", SummaryType.Sum, e.Layout.Bands[0].Columns["assembly_em"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_assembly_em"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_capacity", SummaryType.Sum, e.Layout.Bands[0].Columns["windows_capacity"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_capacity"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_leakage_em", SummaryType.Sum, e.Layout.Bands[0].Columns["leakage_em"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_leakage_em"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_end_lifetime_value", SummaryType.Sum, e.Layout.Bands[0].Columns["end_lifetime_value"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_end_lifetime_value"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_disposal_em", SummaryType.Sum, e.Layout.Bands[0].Columns["disposal_em"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_disposal_em"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissions_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions_gg"].DisplayFormat = "{0}";
            // The footer caption is looked up by the grid control itself; changeDynamicTexts sets
            // it again when the language changes.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
            #endregion
            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // Sets a label height of 100 on the caption group and 40 on the formula group of
            // column A only; the width argument is 0.
            grpColA.RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);fA.RowLayoutGroupInfo.ActualLabelSize = new Size(0, 40);
        }
        
        /// <summary>
        /// Runs for each row on binding and again when changeDynamicTexts refreshes rows. It
        /// reapplies notation-key and error state from that row's a_nk and e_nk values. Rows must
        /// be DataRowView items, or the cast throws.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            DataRowView drv = (DataRowView) e.Row.ListObject;
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, e.Row.Cells["a_nk"].Value as string, e.Row.Cells["e_nk"].Value as string);
        }

        /// <summary>
        /// The shared dropdown is filtered just before one of its three columns is activated. Only
        /// the factor_type condition is replaced, so switching from an assembly cell to a leakage
        /// cell swaps the filter value.
        /// </summary>
        private void grid_BeforeCellActivate(object sender, CancelableCellEventArgs e)
        {
            if (e.Cell.Column.Key == "assembly_ef_value")
            {
                applyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], "factor_type", "assembly", false);
            }
            else if (e.Cell.Column.Key == "leakage_ef_value")
            {
                applyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], "factor_type", "leakage", false);
            }
            else if (e.Cell.Column.Key == "recovery_factor")
            {
                applyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], "factor_type", "recovery", false);
            }
        }
        
        /// <summary>
        /// Passes the active cell, the row's activity notation key and an empty emission key to the
        /// shared change handler before the cell loses focus.
        /// </summary>
        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e) {
            UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["a_nk"].Value as string, string.Empty);
        }
        #endregion
        
        #region NK events
        /// <summary>
        /// Sets the activity key through a_nk and e_nk, then ends activation of the active cell if
        /// one is activated.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e) {
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");
            if (
                (this.Grid.ActiveCell != null) &&
                (this.Grid.ActiveCell.Activated)) {
                this.Grid.ActiveCell.Activated = false;
            }
        }

        /// <summary>
        /// Sets the emission notation key on e_nk only, then ends activation of the active cell the
        /// same way.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e) {
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");
            if ((this.Grid.ActiveCell != null) &&
                (this.Grid.ActiveCell.Activated)) {
                this.Grid.ActiveCell.Activated = false;
            }
        }
        #endregion
        
        /// <summary>
        /// Load fills the list and texts but selects no gas; the first selection happens in
        /// OnUCActivate.
        /// </summary>
        private void ucTP2G2b_Load(object sender, EventArgs e) {
            FillGases();
            changeStaticTexts();
        }

        /// <summary>
        /// Clearing first keeps repeated calls from duplicating entries. The gas manager runs the
        /// delegate over gases matching GroupId values HFC and FC, and only gases with a value
        /// under the current GWP type are added.
        /// </summary>
        private void FillGases()
        {
            cbxGas.Items.Clear();
            Data4UC.MngGas.LoopAndExecute("GroupId", delegate(Gas gas)
            {
                if (SharedItems.Instance.GwpType.HasGwpValue(gas.Id))
                {
                    cbxGas.Items.Add(gas);
                }
            }, new object[] { (short)GasGroup.HFC }, new object[] { (short)GasGroup.FC });

        }

        #region IWorksheetUC Members

        /// <summary>
        /// Loads rows through FillData before choosing a gas. With nothing selected, index 0 is
        /// chosen, which fires the selection handler; otherwise the handler is called directly so
        /// filters and headers follow the current gas.
        /// </summary>
        public void OnUCActivate() {
            Initialization = true;
            Initialization = false;

            Data4UC.FillData(this);
            if (cbxGas.SelectedItem == null) {
                cbxGas.SelectedIndex = 0;
            } else {
                cbxGas_SelectedIndexChanged(null, null); //Just to represent data with the current selected Gwp
            }
        }
        /// <summary>
        /// Detaches exactly the three handlers attached in the constructor. Nothing shown
        /// re-attaches them, so afterwards the control no longer follows language, color-scheme or
        /// GWP changes.
        /// </summary>
        public void OnUCDeactivate() {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
            SharedItems.Instance.GwpType.GwpTypeChanged -= GwpType_GwpTypeChanged;
        }
        #endregion

        #region Gas ComboBox

        /// <summary>
        /// SelectedGas must be set first, because changeDynamicTexts builds headers from it. The
        /// dropdown is cleared and then bound to a newly fetched EF table, and finally the rows are
        /// filtered to the gas id.
        /// </summary>
        private void cbxGas_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedGas = cbxGas.SelectedItem as Gas;

            EmissionFactors.DataSource = null;
            EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams());
            changeDynamicTexts();

            applyFilter(Grid.DisplayLayout.Bands[0], SelectedGas.Id);
        }
        /// <summary>
        /// Only the save button's Enabled state is affected.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }
        #endregion

        #region Dynamic texts
        /// <summary>
        /// Both overloads delegate to Data4UC, one by numeric text id and one by the control
        /// itself.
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
        /// The legend labels get ": " appended to the looked-up text. The time-series button is
        /// looked up by id rather than by control.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);
            this.lblLegendSector.Text = string.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", getText(this.lblLegendSheet));
            this.gbxData.Text = getText(this.gbxData);
            this.btnUncertainties.Text = getText(btnUncertainties);
            this.btnRowSave.Text = getText(btnRowSave);
            this.btnDelSelRows.Text = getText(btnDelSelRows);
            this.lblGas.Text = getText(lblGas);
            this.btnTSEntry.Text = getText(1242); // Time Series data entry...
        }
        /// <summary>
        /// The guards let this run before the grid or dropdown has a layout, for example on a
        /// language change before data is bound. Refreshing with FireInitializeRow reapplies the
        /// per-row notation-key state.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 &&
                    Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
                }
            }
            if (EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands != null && EmissionFactors.DisplayLayout.Bands.Count > 0 &&
                EmissionFactors.DisplayLayout.Bands[0].Columns != null && EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// The keys must match those created in grid_InitializeLayout; the caption properties are
        /// read again, so the current gas and language are picked up.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grpColA"].Header.Caption = this.PurchasedValue;
            gc["grpColB"].Header.Caption = this.AssemblyEfValue;
            gc["grpColC"].Header.Caption = this.AssemblyEmissions;
            gc["grpColD"].Header.Caption = this.WindowsCapacity;
            gc["grpColE"].Header.Caption = this.LeakageEfValue;
            gc["grpColF"].Header.Caption = this.LeakageEmissions;
            gc["grpColG"].Header.Caption = this.EndLifetimeValue;
            gc["grpColH"].Header.Caption = this.RecoveryFactor;
            gc["grpColI"].Header.Caption = this.DisposalEmissions;
            gc["grpColJ"].Header.Caption = this.Emissions;
            gc["grpColK"].Header.Caption = this.EmissionsGg;
        }

        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["ef_value"].Header.Caption = this.EFValue;
            cc["remark"].Header.Caption = this.Remark;
        }
        #endregion

        #region Gas Selection

        #region Private Fields

        /// <summary>
        /// Backing delegate for the SelectedGasChanged event.
        /// </summary>
        private EventHandler<GasArgs> GasChanged;
        private Gas selectedGas;
        #endregion

        /// <summary>
        /// Applies filter to show only rows which have specific gasId 
        /// </summary>
        /// <param name="ugb"></param>
        /// <param name="gasId"></param>
        private void applyFilter(UltraGridBand ugb, short gasId)
        {
            if (ugb.Columns.Exists("gas_id"))
            {
                FilterCondition fc;
                ugb.ColumnFilters["gas_id"].ClearFilterConditions();
                fc = new FilterCondition(FilterComparisionOperator.Equals, gasId);
                ugb.ColumnFilters["gas_id"].FilterConditions.Add(fc);
            }
        }

        /// <summary>
        /// Applies a simple filter 
        /// </summary>
        /// <param name="ugb"></param>
        /// <param name="columnName"></param>
        /// <param name="filterValue"></param>
        /// <param name="removePreviousFilters"></param>
        private void applyGenericFilter(UltraGridBand ugb, string columnName, Object filterValue, Boolean removePreviousFilters)
        {
            if (ugb.Columns.Exists(columnName))
            {
                FilterCondition fc;
                if (removePreviousFilters)
                {
                    ugb.ColumnFilters.ClearAllFilters();
                }
                ugb.ColumnFilters[columnName].ClearFilterConditions();
                fc = new FilterCondition(FilterComparisionOperator.Equals, filterValue);
                ugb.ColumnFilters[columnName].FilterConditions.Add(fc);
            }
        }

        #region Event gas changed notification

        /// <summary>
        /// The add and remove accessors route subscriptions to the private GasChanged delegate.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged
        {
            add { GasChanged += value; }
            remove { GasChanged -= value; }
        }

        /// <summary>
        /// Raises the event with the new gas, which may be null when the combo has no selection.
        /// </summary>
        private void RaiseSelectedGasChanged(Gas gas)
        {
            if (GasChanged != null)
            {
                GasChanged(this, new GasArgs() { SelectedGas = gas });
            }
        }

        #endregion

        /// <summary>
        /// The setter raises SelectedGasChanged only when a different object is assigned, or when
        /// Initialization is true. Reassigning the same Gas instance is otherwise silent, while an
        /// equal but distinct instance still raises the event.
        /// </summary>
        public Gas SelectedGas
        {
            get { return selectedGas; }
            private set
            {
                //We should not take care whether the previous or current value is null or not,
                //we are interested in equality(reference)
                if (!object.ReferenceEquals(selectedGas, value) || Initialization)
                {
                    selectedGas = value;
                    RaiseSelectedGasChanged(selectedGas);
                }
            }
        }

        #endregion

        /// <summary>
        /// Stamping gas_id keeps a newly added row inside the current gas filter. With no gas
        /// selected, gas_id keeps whatever value the new row already had.
        /// </summary>
        private void grid2G2b_AfterRowInsert(object sender, RowEventArgs e)
		{
			if (SelectedGas != null)
			{
                e.Row.Cells["gas_id"].Value = SelectedGas.Id;
			}
		}

        /// <summary>
        /// The dialog is modal; once it closes, OnUCActivate reloads the rows and reapplies the gas
        /// selection so entries made in the dialog are shown.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry formTs = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            formTs.ShowDialog(this);
            OnUCActivate();
        }
    }

}
