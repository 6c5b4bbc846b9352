using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;

namespace PRILANIX
{
    public class ucTP2E_T2B : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region private variables

        private IData4WorksheetUC data4UC;

        #endregion

        #region instances on forms

        Spirit.TranslationManager.ITranslator trans;
        Infragistics.Win.UltraWinGrid.UltraDropDown emissionFactors;
        private MimeVex.Common.Events.IEventDistributor EventDistributor
        {
            get;
            set;
        }

        #endregion

        #region contruction
        public ucTP2E_T2B(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            InitializeComponent();
            Initialization = false;

            this.EventDistributor = eventDistributor;

            this.EmissionFactors = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.EmissionFactors.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);

            this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged += new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);

            this.cbxGas.SelectionChangeCommitted += new EventHandler(cbxGas_SelectionChangeCommitted);
        }

        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }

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

        #endregion

        #region IUC general implementation

        /// <summary>
        /// OnUCActivate called when user control is activated, reloads actual values from db
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;

            this.EmissionFactors.DataSource = null;
            this.EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams {IpccCode = Data4UC.SelectedIPCCCategory.IpccCode});

            Initialization = false;
            
            this.cbxGas_SelectionChangeCommitted(this.cbxGas, new EventArgs());
        }


        public void OnUCDeactivate()
        {
            this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged -= new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(this.OnLanguageChanged);
        }
        #endregion

        #region IWorksheetUC Members

        private bool initialization;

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
            get
            {
                return trans;
            }
            set
            {
                trans = value;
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

        public Infragistics.Win.UltraWinGrid.UltraGrid Grid
        {
            get
            {
                return grid;
            }
        }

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
                return btnRowSave;
            }
        }

        public Button BtnDelRows
        {
            get
            {
                return btnDelSelRows;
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
                return lblSector.Text;
            }
        }

        public string Category
        {
            get
            {
                return lblCategory.Text;
            }
            set
            {
                lblCategory.Text = value.Trim();
            }
        }

        public string SubCategory
        {
            get
            {
                return lblSubCategory.Text;
            }
            set
            {
                lblSubCategory.Text = value.Trim();
            }
        }

        public string Sheet
        {
            get
            {
                return lblSheet.Text;
            }
        }

        #endregion

        #region grid legends

        private void setGridHeaderTexts(Infragistics.Win.UltraWinGrid.GroupsCollection gc)
        {
            gc["grpEtching"].Header.Caption = this.LegendEtching;
            gc["grpCvd"].Header.Caption = this.LegendCVD;
            gc["col1"].Header.Caption = this.LegendPlant;
            gc["colA"].Header.Caption = this.LegendHeel;
            gc["colB"].Header.Caption = this.LegendConsumption;
            gc["colC"].Header.Caption = this.LegendUseRate;
            gc["colD"].Header.Caption = this.LegendEmissionControl;
            gc["colE"].Header.Caption = this.LegendDestroyed;
            gc["colF"].Header.Caption = this.LegendConsumption;
            gc["colG"].Header.Caption = this.LegendUseRate;
            gc["colH"].Header.Caption = this.LegendEmissionControl;
            gc["colI"].Header.Caption = this.LegendDestroyed;
            gc["colJ"].Header.Caption = this.LegendEmissionsGg;
        }
        private string LegendCVD
        {
            get
            {
                return string.Format("{0}", getText(1821));
            }

        }
        private string LegendEtching
        {
            get
            {
                return string.Format("{0}", getText(1822));
            }

        }
        private string LegendPlant
        {
            get
            {
                return this.getText(1764);
            }
        }
        private string LegendConsumption
        {
            get
            {
                return string.Format("{1}{0}(kg)", System.Environment.NewLine,
                    this.getText(1820));
            }
        }
        private string LegendUseRate
        {
            get
            {
                return string.Format("{1}, Ui{0}({2})", System.Environment.NewLine,
                    this.getText(1827), getText(162));
            }
        }

        private string LegendHeel
        {
            get
            {
                return string.Format("{1}, hi{0}({2})", System.Environment.NewLine,
                    this.getText(1818), getText(162));
            }
        }

        private string LegendEmissionControl
        {
            get
            {
                return string.Format("{1}, ai{0}({2})", System.Environment.NewLine,
                    this.getText(1823), getText(162));
            }
        }

        private string LegendDestroyed
        {
            get
            {
                return string.Format("{1}, di{0}({2})", System.Environment.NewLine,
                    this.getText(1824), getText(162));
            }
        }
        private string LegendEmissionsGg
        {
            get
            {
                return string.Format("{1}{0}(Gg)", System.Environment.NewLine,
                    this.getText(311));
            }
        }

        #endregion

        #region grid

        void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // general grid layout
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // grid group layout
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            e.Layout.Bands[0].ColHeadersVisible = false;

            // header groups
            e.Layout.Bands[0].Groups.Add("grpH1", "");
            e.Layout.Bands[0].Groups.Add("grpEtching", LegendEtching);
            e.Layout.Bands[0].Groups.Add("grpCvd", LegendCVD);
            e.Layout.Bands[0].Groups.Add("grpH2", "");

            // level 1 groups
            e.Layout.Bands[0].Groups.Add("grp1", "");
            e.Layout.Bands[0].Groups["grp1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH1"];
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups["grpA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH1"];
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups["grpB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEtching"];
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups["grpC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEtching"];
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups["grpD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEtching"];
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups["grpE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEtching"];

            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups["grpF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCvd"];
            e.Layout.Bands[0].Groups.Add("grpG", "G");
            e.Layout.Bands[0].Groups["grpG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCvd"];
            e.Layout.Bands[0].Groups.Add("grpH", "H");
            e.Layout.Bands[0].Groups["grpH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCvd"];
            e.Layout.Bands[0].Groups.Add("grpI", "I");
            e.Layout.Bands[0].Groups["grpI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCvd"];
            e.Layout.Bands[0].Groups.Add("grpJ", "J");
            e.Layout.Bands[0].Groups["grpJ"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH2"];
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            e.Layout.Bands[0].Groups["grpDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH2"];

            // level 2 groups
            e.Layout.Bands[0].Groups.Add("col1", this.LegendPlant);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);

            e.Layout.Bands[0].Groups.Add("colA", this.LegendHeel);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("colB", this.LegendConsumption);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC", this.LegendUseRate);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("colD", this.LegendEmissionControl);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("colE", this.LegendDestroyed);
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];

            e.Layout.Bands[0].Groups.Add("colF", this.LegendConsumption);
            e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];
            e.Layout.Bands[0].Groups.Add("colG", this.LegendUseRate);
            e.Layout.Bands[0].Groups["colG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpG"];
            e.Layout.Bands[0].Groups.Add("colH", this.LegendEmissionControl);
            e.Layout.Bands[0].Groups["colH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH"];
            e.Layout.Bands[0].Groups.Add("colI", this.LegendDestroyed);
            e.Layout.Bands[0].Groups["colI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpI"];
            e.Layout.Bands[0].Groups.Add("colJ", this.LegendEmissionsGg);
            e.Layout.Bands[0].Groups["colJ"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpJ"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // level 3 groups

            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 50);
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
            e.Layout.Bands[0].Groups.Add("fC", "1- Ui, not Ui");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            e.Layout.Bands[0].Groups.Add("fD", "");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
            e.Layout.Bands[0].Groups.Add("fE", "");
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];

            e.Layout.Bands[0].Groups.Add("fF", "");
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colF"];
            e.Layout.Bands[0].Groups.Add("fG", "");
            e.Layout.Bands[0].Groups["fG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colG"];
            e.Layout.Bands[0].Groups.Add("fH", "");
            e.Layout.Bands[0].Groups["fH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colH"];
            e.Layout.Bands[0].Groups.Add("fI", "");
            e.Layout.Bands[0].Groups["fI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colI"];
            e.Layout.Bands[0].Groups.Add("fJ", "J=(1-A)*{B*(1-C)*(1-D*E)+F*(1-G)*(1-H*I)}/10^6");
            e.Layout.Bands[0].Groups["fJ"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colJ"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            // hide columns
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // plant
            e.Layout.Bands[0].Columns["plant"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            e.Layout.Bands[0].Columns["plant"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["plant"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            // heel
            e.Layout.Bands[0].Columns["heel"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["heel"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["heel"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["heel"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["heel"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            // cons_etching
            e.Layout.Bands[0].Columns["cons_etching"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["cons_etching"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["cons_etching"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["cons_etching"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["cons_etching"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            // use_rate_etching
            e.Layout.Bands[0].Columns["use_rate_etching"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["use_rate_etching"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["use_rate_etching"].MinValue = 0;
            e.Layout.Bands[0].Columns["use_rate_etching"].MaxValue = 1;
            e.Layout.Bands[0].Columns["use_rate_etching"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["use_rate_etching"].Tag = UltraUtilities.ColumnTag.ef_value;

            // ec_etching
            e.Layout.Bands[0].Columns["ec_etching"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["ec_etching"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ec_etching"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["ec_etching"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["ec_etching"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            // dec_etching
            e.Layout.Bands[0].Columns["dec_etching"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            e.Layout.Bands[0].Columns["dec_etching"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["dec_etching"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["dec_etching"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["dec_etching"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            // cons_cvd
            e.Layout.Bands[0].Columns["cons_cvd"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
            e.Layout.Bands[0].Columns["cons_cvd"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["cons_cvd"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["cons_cvd"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["cons_cvd"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            // use_rate_cvd
            e.Layout.Bands[0].Columns["use_rate_cvd"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fG"];
            e.Layout.Bands[0].Columns["use_rate_cvd"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["use_rate_cvd"].MinValue = 0;
            e.Layout.Bands[0].Columns["use_rate_cvd"].MaxValue = 1;
            e.Layout.Bands[0].Columns["use_rate_cvd"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["use_rate_cvd"].Tag = UltraUtilities.ColumnTag.ef_value;

            // ec_cvd
            e.Layout.Bands[0].Columns["ec_cvd"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fH"];
            e.Layout.Bands[0].Columns["ec_cvd"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ec_cvd"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["ec_cvd"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["ec_cvd"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            // dec_cvd
            e.Layout.Bands[0].Columns["dec_cvd"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fI"];
            e.Layout.Bands[0].Columns["dec_cvd"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["dec_cvd"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["dec_cvd"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["dec_cvd"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            // Emissions
            UltraGridColumn gridColumn = e.Layout.Bands[0].Columns.Add("em_gg");
            gridColumn.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fJ"];
            gridColumn.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            gridColumn.CellAppearance.TextHAlign = HAlign.Right;
            gridColumn.Formula = "((1-[heel])*([cons_etching] * (1-[use_rate_etching]) * (1-[ec_etching]*[dec_etching]) + ";
            gridColumn.Formula += "[cons_cvd] * (1-[use_rate_cvd]) * (1-[ec_cvd]*[dec_cvd]))) / 1000000";
            gridColumn.Tag = UltraUtilities.ColumnTag.total_gg;
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["em_gg"],
                new EditorButtonEventHandler(this.grid_Emissions_NK_Click));

            // documentation
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // summaries Band0
            e.Layout.Bands[0].Summaries.Add("sum_cons_etching", SummaryType.Sum,
                e.Layout.Bands[0].Columns["cons_etching"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_cons_etching"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_cons_cvd", SummaryType.Sum,
                e.Layout.Bands[0].Columns["cons_cvd"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_cons_cvd"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum,
                e.Layout.Bands[0].Columns["em_gg"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";
            
            UltraUtilities.ApplyStyle2Grid(this.grid, null);
        }

        /// <summary>
        /// Grid InitializeRow
        /// </summary>
        /// <param name="e"></param>
        void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, ((DataRowView)e.Row.ListObject).Row, "", (string)e.Row.Cells["e_nk"].Value);
        }

        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(this.Grid.ActiveRow, "e_nk");
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
            {
                Grid.ActiveCell.Activated = false;
            }
        }

        private void grid2B2_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UltraUtilities.OnChangeCell(this.Grid.ActiveCell, "", this.Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        private void grid_AfterCellActivate(object sender, EventArgs e)
        {
            if (Grid.ActiveCell.Column.Key == "use_rate_etching")
            {
                UltraUtilities.ApplyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], "ef_type", "ui_etch", true);
            }
            if (Grid.ActiveCell.Column.Key == "use_rate_cvd")
            {
                UltraUtilities.ApplyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], "ef_type", "ui_cvd", true);
            }
        }


        void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            EmissionFactors.DisplayMember = "ef_value";
            EmissionFactors.ValueMember = "ef_value";
            e.Layout.Bands[0].ColHeadersVisible = false;
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ef_type"].Hidden = true;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;

            UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, null);
        }

        void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Gas _gas = null;
            if ((_gas = (Gas)this.cbxGas.SelectedValue) == null) return;

            raiseSelectedGasChanged(_gas);
            UltraUtilities.ApplyGenericFilter(this.EmissionFactors.DisplayLayout.Bands[0], "gas_id", _gas.Id, true);

            Data4UC.FillData(this);
        }
        #endregion

        #region security settings

        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

        #endregion

        #region language

        private string getText(int id)
        {
            return ((IData4UC)Data4UC).getText(id);
        }

        private string getText(Control ctrl)
        {
            return ((IData4UC)Data4UC).getText(ctrl);
        }

        private void changeStaticTexts()
        {
            // label texts
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));
            this.btnUncertainties.Text = getText(this.btnUncertainties);
            this.btnTSEntry.Text = this.getText(1242);
            this.lblGas.Text = this.getText(247);
        }

        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                // Grid Texts
                UltraGridBand _gridBand = this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0
                    ? this.Grid.DisplayLayout.Bands[0]
                    : null;

                if (_gridBand != null && _gridBand.Groups != null && _gridBand.Groups.Count > 0)
                {
                    setGridHeaderTexts(_gridBand.Groups);
                }

                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
            }
        }

        #endregion

        #region IGasControl impl

        public event EventHandler<GasArgs> SelectedGasChanged;
        private void raiseSelectedGasChanged(Gas gas)
        {
            if (this.SelectedGasChanged != null)
            {
                SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
            }
        }

        public Gas SelectedGas
        {
            get
            {
                return (Gas)this.cbxGas.SelectedItem;
            }
        }

        #endregion

        private void ucTP2B2_Load(object sender, EventArgs e)
        {
            this.changeStaticTexts();

            BindingSource _bs = new BindingSource();
            this.Data4UC.MngGas.LoopAndExecute("IpccCodeWS", gas => _bs.Add(gas), new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode, SharedItems.Instance.Worksheet));
            this.cbxGas.DataSource = _bs;
            this.cbxGas.DisplayMember = "FullName";
        }


        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry _fTS = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            _fTS.ShowDialog(this);
            this.OnUCActivate();
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.gbxWorksheet = new System.Windows.Forms.GroupBox();
            this.lblLegendSector = new System.Windows.Forms.Label();
            this.lblSector = new System.Windows.Forms.Label();
            this.lblLegendSubcategory = new System.Windows.Forms.Label();
            this.gbxData = new System.Windows.Forms.GroupBox();
            this.cbxGas = new System.Windows.Forms.ComboBox();
            this.lblGas = new System.Windows.Forms.Label();
            this.btnTSEntry = new System.Windows.Forms.Button();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnDelSelRows = new System.Windows.Forms.Button();
            this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxWorksheet
            // 
            this.gbxWorksheet.Controls.Add(this.lblLegendSector);
            this.gbxWorksheet.Controls.Add(this.lblSector);
            this.gbxWorksheet.Controls.Add(this.lblLegendSubcategory);
            this.gbxWorksheet.Controls.Add(this.gbxData);
            this.gbxWorksheet.Controls.Add(this.lblSubCategory);
            this.gbxWorksheet.Controls.Add(this.lblCategory);
            this.gbxWorksheet.Controls.Add(this.lblSheet);
            this.gbxWorksheet.Controls.Add(this.lblLegendSheet);
            this.gbxWorksheet.Controls.Add(this.lblLegendCategory);
            this.gbxWorksheet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxWorksheet.Location = new System.Drawing.Point(0, 0);
            this.gbxWorksheet.Name = "gbxWorksheet";
            this.gbxWorksheet.Size = new System.Drawing.Size(767, 392);
            this.gbxWorksheet.TabIndex = 14;
            this.gbxWorksheet.TabStop = false;
            this.gbxWorksheet.Text = "Worksheet";
            // 
            // lblLegendSector
            // 
            this.lblLegendSector.AutoSize = true;
            this.lblLegendSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSector.Location = new System.Drawing.Point(8, 16);
            this.lblLegendSector.Name = "lblLegendSector";
            this.lblLegendSector.Size = new System.Drawing.Size(48, 13);
            this.lblLegendSector.TabIndex = 0;
            this.lblLegendSector.Text = "Sector:";
            // 
            // lblSector
            // 
            this.lblSector.AutoSize = true;
            this.lblSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSector.Location = new System.Drawing.Point(103, 16);
            this.lblSector.Name = "lblSector";
            this.lblSector.Size = new System.Drawing.Size(184, 13);
            this.lblSector.TabIndex = 1;
            this.lblSector.Text = "Industrial Processes and Product Use";
            // 
            // lblLegendSubcategory
            // 
            this.lblLegendSubcategory.AutoSize = true;
            this.lblLegendSubcategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSubcategory.Location = new System.Drawing.Point(8, 48);
            this.lblLegendSubcategory.Name = "lblLegendSubcategory";
            this.lblLegendSubcategory.Size = new System.Drawing.Size(82, 13);
            this.lblLegendSubcategory.TabIndex = 4;
            this.lblLegendSubcategory.Text = "Subcategory:";
            // 
            // gbxData
            // 
            this.gbxData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxData.Controls.Add(this.cbxGas);
            this.gbxData.Controls.Add(this.lblGas);
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.btnDelSelRows);
            this.gbxData.Controls.Add(this.grid);
            this.gbxData.Controls.Add(this.btnRowSave);
            this.gbxData.Location = new System.Drawing.Point(6, 81);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new System.Drawing.Size(755, 305);
            this.gbxData.TabIndex = 8;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            // 
            // cbxGas
            // 
            this.cbxGas.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxGas.FormattingEnabled = true;
            this.cbxGas.Location = new System.Drawing.Point(42, 11);
            this.cbxGas.Name = "cbxGas";
            this.cbxGas.Size = new System.Drawing.Size(170, 21);
            this.cbxGas.TabIndex = 39;
            // 
            // lblGas
            // 
            this.lblGas.AutoSize = true;
            this.lblGas.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblGas.Location = new System.Drawing.Point(7, 15);
            this.lblGas.Name = "lblGas";
            this.lblGas.Size = new System.Drawing.Size(29, 13);
            this.lblGas.TabIndex = 38;
            this.lblGas.Text = "Gas";
            // 
            // btnTSEntry
            // 
            this.btnTSEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTSEntry.Location = new System.Drawing.Point(605, 277);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 36;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(470, 277);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
            this.btnUncertainties.TabIndex = 19;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // btnDelSelRows
            // 
            this.btnDelSelRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelSelRows.Enabled = false;
            this.btnDelSelRows.Location = new System.Drawing.Point(193, 277);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new System.Drawing.Size(24, 23);
            this.btnDelSelRows.TabIndex = 15;
            this.btnDelSelRows.Text = "Delete selected rows...";
            this.btnDelSelRows.UseVisualStyleBackColor = true;
            this.btnDelSelRows.Visible = false;
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid.DisplayLayout.Appearance = appearance1;
            this.grid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid.Location = new System.Drawing.Point(6, 35);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(743, 239);
            this.grid.TabIndex = 9;
            this.grid.AfterCellActivate += new System.EventHandler(this.grid_AfterCellActivate);
            this.grid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grid2B2_BeforeCellDeactivate);
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(164, 277);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(23, 23);
            this.btnRowSave.TabIndex = 10;
            this.btnRowSave.Text = "Save current row";
            this.btnRowSave.UseVisualStyleBackColor = true;
            this.btnRowSave.Visible = false;
            // 
            // lblSubCategory
            // 
            this.lblSubCategory.AutoSize = true;
            this.lblSubCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSubCategory.Location = new System.Drawing.Point(103, 48);
            this.lblSubCategory.Name = "lblSubCategory";
            this.lblSubCategory.Size = new System.Drawing.Size(65, 13);
            this.lblSubCategory.TabIndex = 5;
            this.lblSubCategory.Text = "2.E - Tier 2b";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCategory.Location = new System.Drawing.Point(103, 32);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(98, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Electronics industry";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(340, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "Emissions from the gas FCi used in the production process (Ei) - Tier 2b";
            // 
            // lblLegendSheet
            // 
            this.lblLegendSheet.AutoSize = true;
            this.lblLegendSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSheet.Location = new System.Drawing.Point(8, 64);
            this.lblLegendSheet.Name = "lblLegendSheet";
            this.lblLegendSheet.Size = new System.Drawing.Size(44, 13);
            this.lblLegendSheet.TabIndex = 6;
            this.lblLegendSheet.Text = "Sheet:";
            // 
            // lblLegendCategory
            // 
            this.lblLegendCategory.AutoSize = true;
            this.lblLegendCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendCategory.Location = new System.Drawing.Point(8, 32);
            this.lblLegendCategory.Name = "lblLegendCategory";
            this.lblLegendCategory.Size = new System.Drawing.Size(61, 13);
            this.lblLegendCategory.TabIndex = 2;
            this.lblLegendCategory.Text = "Category:";
            // 
            // ucTP2E_T2B
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP2E_T2B";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.ucTP2B2_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            this.gbxData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox gbxWorksheet;
        private System.Windows.Forms.Label lblLegendSector;
        private System.Windows.Forms.Label lblSector;
        private System.Windows.Forms.Label lblLegendSubcategory;
        private System.Windows.Forms.GroupBox gbxData;
        private System.Windows.Forms.Button btnUncertainties;
        private System.Windows.Forms.Button btnDelSelRows;
        private Infragistics.Win.UltraWinGrid.UltraGrid grid;
        private System.Windows.Forms.Button btnRowSave;
        private System.Windows.Forms.Label lblSubCategory;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label lblSheet;
        private System.Windows.Forms.Label lblLegendSheet;
        private System.Windows.Forms.Label lblLegendCategory;
        private System.Windows.Forms.Button btnTSEntry;
        private System.Windows.Forms.ComboBox cbxGas;
        private System.Windows.Forms.Label lblGas;
    }
}
