namespace PRILANIX
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Infragistics.Excel;
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinCalcManager;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinGrid.ExcelExport;
    using Infragistics.Win.UltraWinToolTip;

    using static PRILANIX.Managers;

    using MimeVex.Common.Events;
    using MimeVex.Common.Events.Args;


    public class ucTP3B5_3 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        private IData4WorksheetUC data4UC;
        private bool initialization;
        private SharedItems ShrItems { get; set; }
        private IEventDistributor EventDistributor { get; set; }

        public ucTP3B5_3(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            this.ShrItems = SharedItems.Instance;
            this.Initialization = false;
            this.EventDistributor = eventDistributor;
            this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (this.Grid != null)
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
        }

        #region IWorksheetUC Members

        public void OnUCActivate()
        {
            this.Initialization = true;

            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            raiseSelectedGasChanged(this.SelectedGas);
            this.Data4UC.FillData(this);

            this.Initialization = false;
        }

        public void OnUCDeactivate()
        {
            this.EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            this.EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        public bool Initialization
        {
            get { return this.initialization; }
            set { this.initialization = value; }
        }

        public UltraGrid Grid { get { return this.grid3B5_3; } }

        public Button BtnRowSave { get { return this.btnRowSave; } }

        public Button BtnDelRows { get { return null; } }

        public Button BtnUncertainties { get { return this.btnUncertainties; } }

        public IData4WorksheetUC Data4UC
        {
            get { return this.data4UC; }
            set { this.data4UC = value; }
        }

        public string Sector { get { return this.lblSector.Text; } }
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

        public string Sheet { get { return this.lblSheet.Text; } }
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

        #endregion IWorksheetUC Members

        #region Private properties

        private string Remark { get { return getText(144); } }
        private string NK { get { return getText(202); } }
        private string MissingValue { get { return getText(166); } }
        private string NotEstimated { get { return getText(214); } }
        private string Uncertainties { get { return getText(174); } }
        private string IncludedElsewhere { get { return getText(237); } }
        private string Confidential { get { return getText(238); } }
        private string NotOccuring { get { return getText(239); } }

        #endregion

        #region Private functions

        private string Equation { get { return getText(652); } }
        private string LandUseCategory { get { return getText(653); } }
        private string Area { get { return string.Format("{1}{0}(ha)", Environment.NewLine, getText(709)); } }
        private string DeadWoodNew { get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(710), getText(711)); } }
        private string DeadWoodOld { get { return string.Format("{1}{0}{2}", Environment.NewLine,  getText(712), getText(711)); } }
        private string TimePeriod { get { return string.Format("{1}{0}(yr)", Environment.NewLine, getText(713)); } }
        private string AnnualCarbonStockChange { get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(714), getText(663)); } }
        private string InitLandUse { get { return getText(664); } }
        private string FinalLandUse { get { return getText(665); } }
        private string SubcategoriesForReportingYear { get { return getText(666); } }
        private string NationalStatistics { get { return getText(667); } }
        private string Table2orStatistics { get { return getText(715); } }
        private string DefaultValueZero { get { return getText(716); } }
        private string DefaultValue1 { get { return getText(765); } }
        private string VegetationType { get { return getText(636); } }

        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
            UltraGridCell c = Grid.ActiveCell;
        }

        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // "Automatic" property settings
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Group
            e.Layout.Bands[0].Groups.Add("grp1", this.LandUseCategory);
            e.Layout.Bands[0].Groups.Add("grpB", Equation + " 2.23");
            e.Layout.Bands[0].Groups.Add("grpDoc","");

            // First level subgroup
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpVeget1", "");
            e.Layout.Bands[0].Groups["grpVeget1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpArea1", Area);
            e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpDeadWoodOld1", DeadWoodOld);
            e.Layout.Bands[0].Groups["grpDeadWoodOld1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpDeadWoodNew1", DeadWoodNew);
            e.Layout.Bands[0].Groups["grpDeadWoodNew1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpTimePeriod1", TimePeriod);
            e.Layout.Bands[0].Groups["grpTimePeriod1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpChange1", AnnualCarbonStockChange);
            e.Layout.Bands[0].Groups["grpChange1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // Second level subgroup
            e.Layout.Bands[0].Groups.Add("grpInitLandUse2",InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2",FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpVeget2",this.VegetationType);
            e.Layout.Bands[0].Groups["grpVeget2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget1"];
            e.Layout.Bands[0].Groups.Add("grpArea2", NationalStatistics);
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];
            e.Layout.Bands[0].Groups.Add("grpDeadWoodOld2", Table2orStatistics);
            e.Layout.Bands[0].Groups["grpDeadWoodOld2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDeadWoodOld1"];
            e.Layout.Bands[0].Groups.Add("grpDeadWoodNew2", DefaultValueZero);
            e.Layout.Bands[0].Groups["grpDeadWoodNew2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDeadWoodNew1"];
            e.Layout.Bands[0].Groups.Add("grpTimePeriod2", DefaultValue1);
            e.Layout.Bands[0].Groups["grpTimePeriod2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod1"];
            e.Layout.Bands[0].Groups.Add("grpChange2", "ΔCdom = Aon * (Cn - Co) / Ton");
            e.Layout.Bands[0].Groups["grpChange2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange1"];
            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];


            // Third level subgroup
            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];

            e.Layout.Bands[0].Groups.Add("grpVeget3", "");
            e.Layout.Bands[0].Groups["grpVeget3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget2"];
            e.Layout.Bands[0].Groups.Add("grpArea3","Aon");
            e.Layout.Bands[0].Groups["grpArea3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea2"];
            e.Layout.Bands[0].Groups.Add("grpDeadWoodOld3","Co");
            e.Layout.Bands[0].Groups["grpDeadWoodOld3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDeadWoodOld2"];
            e.Layout.Bands[0].Groups.Add("grpDeadWoodNew3","Cn");
            e.Layout.Bands[0].Groups["grpDeadWoodNew3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDeadWoodNew2"];
            e.Layout.Bands[0].Groups.Add("grpTimePeriod3","Ton");
            e.Layout.Bands[0].Groups["grpTimePeriod3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod2"];
            e.Layout.Bands[0].Groups.Add("grpChange3","ΔCdom");
            e.Layout.Bands[0].Groups["grpChange3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange2"];
            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];

            // Columns
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Always;

            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].MergedCellStyle = MergedCellStyle.Always;

            e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;

            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;

            e.Layout.Bands[0].Columns["vegetation"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget3"];
            e.Layout.Bands[0].Columns["vegetation"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["vegetation"].CellActivation = Activation.Disabled;

            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Right;

            e.Layout.Bands[0].Columns["dead_wood_new"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDeadWoodNew3"];
            e.Layout.Bands[0].Columns["dead_wood_new"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["dead_wood_new"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["dead_wood_new"].MinValue = 0;

            e.Layout.Bands[0].Columns["dead_wood_old"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDeadWoodOld3"];
            e.Layout.Bands[0].Columns["dead_wood_old"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["dead_wood_old"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["dead_wood_old"].MinValue = 0;

            e.Layout.Bands[0].Columns["time_period"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod3"];
            e.Layout.Bands[0].Columns["time_period"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["time_period"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["time_period"].MinValue = 0;

            UltraGridColumn cl;
            cl = e.Layout.Bands[0].Columns.Add("cs_change");
            cl.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange3"];
            cl.CellAppearance.TextHAlign = HAlign.Right;
            cl.Formula = "[area] * ([dead_wood_new] - [dead_wood_old]) / [time_period]";

            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Custom,
                                    new DivideCustomSummaryCalculator(2),
                                    e.Layout.Bands[0].Columns["area"],
                                    SummaryPosition.UseSummaryPositionColumn,
                                    e.Layout.Bands[0].Columns["area"]);
            e.Layout.Bands[0].Summaries.Add("sumChange", SummaryType.Sum,
                                    e.Layout.Bands[0].Columns["cs_change"],
                                    SummaryPosition.UseSummaryPositionColumn);
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);

            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);
        }

        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            System.Data.DataRowView drv = (System.Data.DataRowView)e.Row.ListObject;

            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, string.Empty, string.Empty);

            if ((e.Row.Cells["CustomLandTypeInit"].Value is CustomLandTypeForest) 
                && (Utilities.Convert2StringOrDefault(e.Row.Cells["vegetation"].Value, string.Empty).ToLower() == "litter")
                )
            {
                e.Row.Cells["dead_wood_old"].Activation = Activation.Disabled;
                e.Row.Cells["dead_wood_old"].Appearance.BackColor = Color.LightGray;
            }
        }

        #endregion

        #region Preferences

        private string getText(int id)
        {
            return this.Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return this.Data4UC.getText(ctrl);
        }

        #endregion

        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

        #region Language support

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
            this.btnLandTypeManager.Text = this.getText(671);
            this.btnTSEntry.Text = this.getText(1242);
        }

        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                //grid headers
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null &&
                    this.Grid.DisplayLayout.Bands.Count > 0 && this.Grid.DisplayLayout.Bands[0].Groups != null &&
                    this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    GroupsCollection gc = this.Grid.DisplayLayout.Bands[0].Groups;

                    setGridHeaderTexts(gc);
                }

                //Refresh
                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                    this.Grid.Rows.Refresh(RefreshRow.RefreshDisplay);
                }

                //footer
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0)
                {
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
                }
            }
        }

        void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grp1"].Header.Caption = LandUseCategory;
            gc["grpB"].Header.Caption = Equation + " 2.23";

            gc["grpArea1"].Header.Caption = Area;
            gc["grpDeadWoodNew1"].Header.Caption = DeadWoodNew;
            gc["grpDeadWoodOld1"].Header.Caption = DeadWoodOld;
            gc["grpTimePeriod1"].Header.Caption = TimePeriod;
            gc["grpChange1"].Header.Caption = AnnualCarbonStockChange;

            gc["grpInitLandUse2"].Header.Caption = InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = FinalLandUse;
            gc["grpVeget2"].Header.Caption = VegetationType;

            gc["grpArea2"].Header.Caption = NationalStatistics;
            gc["grpDeadWoodNew2"].Header.Caption = DefaultValueZero;
            gc["grpDeadWoodOld2"].Header.Caption = Table2orStatistics;
            gc["grpTimePeriod2"].Header.Caption = DefaultValue1;
        }

        #endregion

        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenLandTypeManager();
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            var form = new FormTimeseriesDataEntry(
                parentUC: this,
                worksheetName: SharedItems.Instance.Worksheet);
            form.ShowDialog(owner: this);

            this.OnUCActivate();
        }

        #region IGasControl Members

        public event EventHandler<GasArgs> SelectedGasChanged;

        public Gas SelectedGas
        {
            get
            {
                return MngGas.GetItem(GAS.CO2);
            }
        }

        private void raiseSelectedGasChanged(Gas gas)
        {
            if (SelectedGasChanged != null)
                SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
        }

        #endregion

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
            this.btnTSEntry = new System.Windows.Forms.Button();
            this.btnLandTypeManager = new System.Windows.Forms.Button();
            this.grid3B5_3 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid3B5_3)).BeginInit();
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
            this.lblSector.Size = new System.Drawing.Size(199, 13);
            this.lblSector.TabIndex = 1;
            this.lblSector.Text = "Agriculture, Forestry and Other Land Use";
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
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.btnLandTypeManager);
            this.gbxData.Controls.Add(this.grid3B5_3);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.btnRowSave);
            this.gbxData.Location = new System.Drawing.Point(6, 81);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new System.Drawing.Size(755, 305);
            this.gbxData.TabIndex = 8;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            // 
            // btnTSEntry
            // 
            this.btnTSEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTSEntry.Location = new System.Drawing.Point(605, 277);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 64;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // btnLandTypeManager
            // 
            this.btnLandTypeManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLandTypeManager.Location = new System.Drawing.Point(335, 277);
            this.btnLandTypeManager.Name = "btnLandTypeManager";
            this.btnLandTypeManager.Size = new System.Drawing.Size(129, 23);
            this.btnLandTypeManager.TabIndex = 27;
            this.btnLandTypeManager.Text = "Land Type Manager";
            this.btnLandTypeManager.UseVisualStyleBackColor = true;
            this.btnLandTypeManager.Click += new System.EventHandler(this.btnLandTypeManager_Click);
            // 
            // grid3B5_3
            // 
            this.grid3B5_3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid3B5_3.DisplayLayout.Appearance = appearance1;
            this.grid3B5_3.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid3B5_3.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid3B5_3.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid3B5_3.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid3B5_3.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid3B5_3.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid3B5_3.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid3B5_3.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid3B5_3.Location = new System.Drawing.Point(6, 15);
            this.grid3B5_3.Name = "grid3B5_3";
            this.grid3B5_3.Size = new System.Drawing.Size(743, 261);
            this.grid3B5_3.TabIndex = 26;
            this.grid3B5_3.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid3B5_3.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid3B5_3.AfterExitEditMode += new System.EventHandler(this.grid_AfterExitEditMode);
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(470, 277);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
            this.btnUncertainties.TabIndex = 25;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(153, 277);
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
            this.lblSubCategory.Text = "subcategory";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCategory.Location = new System.Drawing.Point(103, 32);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(62, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Settlements";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(379, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "Annual change in carbon stocks in dead organic matter due to land conversion";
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
            // ucTP3B5_3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP3B5_3";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.uc_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid3B5_3)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gbxWorksheet;
        private System.Windows.Forms.Label lblLegendSector;
        private System.Windows.Forms.Label lblSector;
        private System.Windows.Forms.Label lblLegendSubcategory;
        private System.Windows.Forms.GroupBox gbxData;
        private System.Windows.Forms.Button btnRowSave;
        private System.Windows.Forms.Label lblSubCategory;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label lblSheet;
        private System.Windows.Forms.Label lblLegendSheet;
        private System.Windows.Forms.Label lblLegendCategory;
        private System.Windows.Forms.Button btnUncertainties;
        private Infragistics.Win.UltraWinGrid.UltraGrid grid3B5_3;
        private System.Windows.Forms.Button btnLandTypeManager;
        private System.Windows.Forms.Button btnTSEntry;

        #endregion
    }
}
