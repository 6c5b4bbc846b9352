using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
namespace PRILANIX
{
    public class ucTP2C3_T2 : System.Windows.Forms.UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Gets and sets the event distributor.
        /// </summary>
        /// <value>The event distributor.</value>
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        #region Constructor
        public ucTP2C3_T2(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            InitializeComponent();
            Initialization = false;
            EventDistributor = eventDistributor;
            EmissionFactors = new UltraDropDown();
            // subscribe ditributor events
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);
            EventDistributor.ColorSchemeChanged += new System.EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new System.EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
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

        #region IWorksheetUC Members

        /// <summary>
        /// Called when [uc activate].
        /// </summary>
        public void OnUCActivate()
        {
            this.Initialization = true;
            CalculationType defaultCT = Managers.MngCalcType.getStoredCalculationType(Data4UC.CurrentInventory.InventoryId, Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_2C3_t2");
            this.cbxCalcType.SelectedItem = defaultCT;
            this.raiseSelectedGasChanged(new GasArgs() { SelectedGas = SelectedGas });
            this.EmissionFactors.DataSource = null;
            this.EmissionFactors.DataSource = this.Data4UC.GetEFTable(null);
            this.Initialization = false;
            Data4UC.FillData(this);
        }

        /// <summary>
        /// Called when [uc deactivate].
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= new System.EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new System.EventHandler<LanguageArgs>(OnLanguageChanged);
        }
        #endregion

        #region Controls
        #region IWorksheetUC Members

        /// <summary>
        /// Gets or sets the  flag that indicates if the UC is being loaded, used for avoiding user events raising
        /// </summary>
        /// <value><c>true</c> if if the UC is being initialized; otherwise, <c>false</c>.</value>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }
        /// <summary>
        /// Gets or sets the data4Uc.
        /// </summary>
        /// <value>The data4Uc.</value>
        public IData4WorksheetUC Data4UC
        {
            get { return this.data4UC; }
            set { this.data4UC = value; }
        }
        /// <summary>
        /// Gets or sets the translator.
        /// </summary>
        /// <value>The translator.</value>
        public Spirit.TranslationManager.ITranslator Translator
        {
            get { return this.trans; }
            set { this.trans = value; }
        }
        /// <summary>
        /// Gets or sets the emission factors grid.
        /// </summary>
        /// <value>The emission factors grid.</value>
        public UltraDropDown EmissionFactors { get; set; }

        /// <summary>
        /// Gets a reference to the grid.
        /// </summary>
        /// <value>The grid.</value>
        public UltraGrid Grid
        {
            get { return grid; }
        }
        /// <summary>
        /// Gets the combobox Fuel Types.
        /// </summary>
        /// <value>The fuel types.</value>
        public ComboBox FuelTypes
        {
            get {
                return null;
            }
        }
        /// <summary>
        /// Gets the combobox Gas WTs.
        /// </summary>
        /// <value>The gas WTS.</value>
        public ComboBox GasWTS
        {
            get {
                return null;
            }
        }
        /// <summary>
        /// Gets the Save row button.
        /// </summary>
        /// <value>The save row button.</value>
        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }
        /// <summary>
        /// Gets the Delete rows button
        /// </summary>
        /// <value>The delete rows button.</value>
        public Button BtnDelRows
        {
            get { return btnDelSelRows; }
        }
        /// <summary>
        /// Gets the uncertainties button.
        /// </summary>
        /// <value>The uncertainties button.</value>
        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }
        /// <summary>
        /// Sets the controls.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }
        /// <summary>
        /// Gets the sector.
        /// </summary>
        /// <value>The sector.</value>
        public string Sector
        {
            get { return lblSector.Text; }
        }
        /// <summary>
        /// Gets and sets the category.
        /// </summary>
        /// <value>The category.</value>
        public string Category
        {
            get { return lblCategory.Text; }
            set { lblCategory.Text = value.Trim(); }
        }
        /// <summary>
        /// Gets and sets the sub category.
        /// </summary>
        /// <value>The sub category.</value>
        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            set { lblSubCategory.Text = value.Trim(); }
        }
        /// <summary>
        /// Gets the sheet.
        /// </summary>
        /// <value>The sheet.</value>
        public string Sheet
        {
            get { return lblSheet.Text; }
        }
        #endregion

        #endregion

        #region TextHandling
        #region Legend TEXTS
        /// <summary>
        /// Gets the legend for technology.
        /// </summary>
        /// <value>The legend for technology.</value>
        private string LegendTechnology
        {
            get
            {
                return getText(319);
            }
        }
        /// <summary>
        /// Gets the legend for produced.
        /// </summary>
        /// <value>The legend for produced.</value>
        private string LegendProduced
        {
            get
            {
                return (string.Format("{1}{0}({2})",
                    System.Environment.NewLine,
                    getText(325),
                    getText(158)));
            }
        }
        /// <summary>
        /// Gets the legend for anode.
        /// </summary>
        /// <value>The legend for anode.</value>
        private string LegendAnode(CalculationType ct)
        {
            if (ct.Abbreviation == "SLP")
            {
                return (string.Format("{1}{0}({2})",
                    System.Environment.NewLine,
                    getText(1798),
                    getText(1799)));
            }
            else
            {
                return (string.Format("{1}{0}(mV)",
                    System.Environment.NewLine,
                    getText(1805)));
            }
        }
        /// <summary>
        /// Gets the legend for coefficient.
        /// </summary>
        /// <value>The legend for coefficient.</value>
        private string LegendCoefficient(CalculationType ct)
        {
            if (ct.Abbreviation == "SLP")
            {
                return (string.Format("{1}{0}(({2})/({3}))",
                    System.Environment.NewLine,
                    getText(1800),
                    getText(1801),
                    getText(1799)));
            }
            else
            {
                return (string.Format("{1}{0}(({2})/mV)",
                    System.Environment.NewLine,
                    getText(1802),
                    getText(1801)));
            }
        }
        /// <summary>
        /// Gets the legend for efficiency.
        /// </summary>
        /// <value>The legend for efficiency.</value>
        private string LegendEfficiency
        {
            get
            {
                return (string.Format("{1}{0}({2})",
                    System.Environment.NewLine,
                    getText(1803),
                    getText(1789)));
            }
        }
        /// <summary>
        /// Gets the legend for the weight fraction.
        /// </summary>
        /// <value>The legend for weight fraction.</value>
        private string LegendWeightFraction
        {
            get
            {
                return (string.Format("{1}{0}(kg C2F6/kg CF4)",
                    System.Environment.NewLine,
                    getText(1804)));
            }
        }
        /// <summary>
        /// Gets the legend for CF4 emissions.
        /// </summary>
        /// <value>The legend for CF4 emissions.</value>
        private string LegendCF4Emissions
        {
            get
            {
                return (string.Format("{1}{0}(Gg CF4)",
                    System.Environment.NewLine,
                    getText(1806)));
            }
        }
        /// <summary>
        /// Gets the legend for C2F6 emissions.
        /// </summary>
        /// <value>The legend for C2F6 emissions.</value>
        private string LegendC2F6Emissions
        {
            get
            {
                return (string.Format("{1}{0}(Gg C2F6)",
                    System.Environment.NewLine,
                    getText(1807)));
            }
        }
        #endregion Legend TEXTS

        #endregion TextHandling

        #region grid Handling

        #region GRID INITIALIZATIONS
        /// <summary>
        /// Handles the InitializeLayout event of the grid2B2 control.
        /// Fill static header texts for the grid. Then initialize layout for producing form.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs"/> instance containing the event data.</param>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            CalculationType ct = this.bsCalcType.Current as CalculationType;

            //Cells cannot be edited when their contents fail validation. Data error icons are displayed as cells cannot be left until edit is correct
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            //Allows adding one empty row at the end (cannot use blank value)
            e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnBottom;
            //Allows deleting rows
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            //Resizing of rows is not allowed
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            //enable the group display style
            e.Layout.Bands[0].RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.GroupLayout;
            //disable the column header row from showing
            e.Layout.Bands[0].ColHeadersVisible = false;

            e.Layout.Bands[0].Groups.Add("grp1", "");
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups.Add("grpG", "G");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            e.Layout.Bands[0].Groups.Add("col1", LegendTechnology);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
            e.Layout.Bands[0].Groups.Add("colA", LegendProduced);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("colB", LegendAnode(ct));
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC", LegendCoefficient(ct));
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            if (ct.Abbreviation == "SLP")
            {
                e.Layout.Bands[0].Groups.Add("colD", LegendCF4Emissions);
                e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
                e.Layout.Bands[0].Groups.Add("colE", LegendWeightFraction);
                e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
                e.Layout.Bands[0].Groups.Add("colF", LegendC2F6Emissions);
                e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];
                e.Layout.Bands[0].Groups["grpG"].Hidden = true;
            }
            else
            {
                e.Layout.Bands[0].Groups.Add("colD", LegendEfficiency);
                e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
                e.Layout.Bands[0].Groups.Add("colE", LegendCF4Emissions);
                e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
                e.Layout.Bands[0].Groups.Add("colF", LegendWeightFraction);
                e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];
                e.Layout.Bands[0].Groups.Add("colG", LegendC2F6Emissions);
                e.Layout.Bands[0].Groups["colG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpG"];
            }
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
            e.Layout.Bands[0].Groups.Add("fC", "");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            if (ct.Abbreviation == "SLP")
            {
                e.Layout.Bands[0].Groups.Add("fD", "D=A*B*C/10^6");
                e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
                e.Layout.Bands[0].Groups.Add("fE", "");
                e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];
                e.Layout.Bands[0].Groups.Add("fF", "F=D*E");
                e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colF"];
            }
            else
            {
                e.Layout.Bands[0].Groups.Add("fD", "");
                e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
                e.Layout.Bands[0].Groups.Add("fE", "E=A*B*C/(D/100)/10^6");
                e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];
                e.Layout.Bands[0].Groups.Add("fF", "");
                e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colF"];
                e.Layout.Bands[0].Groups.Add("fG", "");
                e.Layout.Bands[0].Groups["fG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colG"];
            }
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            // hide the first column
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            #region valueSLists
            if (!e.Layout.ValueLists.Exists("technologiesSlope"))
            {
                e.Layout.ValueLists.Add("technologiesSlope");

                e.Layout.ValueLists["technologiesSlope"].ValueListItems.Add("CWPB");
                e.Layout.ValueLists["technologiesSlope"].ValueListItems.Add("SWPB");
                e.Layout.ValueLists["technologiesSlope"].ValueListItems.Add("VSS");
                e.Layout.ValueLists["technologiesSlope"].ValueListItems.Add("HSS");
            }
            if (!e.Layout.ValueLists.Exists("technologiesOvervoltage"))
            {
                e.Layout.ValueLists.Add("technologiesOvervoltage");

                e.Layout.ValueLists["technologiesOvervoltage"].ValueListItems.Add("CWPB");
                e.Layout.ValueLists["technologiesOvervoltage"].ValueListItems.Add("SWPB");
            }
            #endregion

            e.Layout.Bands[0].Columns["technology"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            e.Layout.Bands[0].Columns["technology"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownValidate;
            e.Layout.Bands[0].Columns["technology"].ValueList = (ct.Abbreviation == "SLP") ? e.Layout.ValueLists["technologiesSlope"] : e.Layout.ValueLists["technologiesOvervoltage"];

            e.Layout.Bands[0].Columns["produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["produced"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["produced"].Tag = UltraUtilities.ColumnTag.actvt_data;
            e.Layout.Bands[0].Columns["produced"].MinValue = 0;
            UltraUtilities.AddNKButtonControl2Column((UltraGridColumn)e.Layout.Bands[0].Columns["produced"], new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Activity_NK_Click));

            e.Layout.Bands[0].Columns["anode"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["anode"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["anode"].MinValue = 0;
            e.Layout.Bands[0].Columns["anode"].Tag = UltraUtilities.ColumnTag.ef_value;

            e.Layout.Bands[0].Columns["coefficient"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["coefficient"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["coefficient"].MinValue = 0;
            e.Layout.Bands[0].Columns["coefficient"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["coefficient"].Tag = UltraUtilities.ColumnTag.ef_value;

            UltraGridColumn gC;
            if (ct.Abbreviation == "SLP")
            {
                gC = e.Layout.Bands[0].Columns.Add("em_cf4");
                gC.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
                gC.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
                gC.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
                gC.Formula = "([produced] * [anode] * [coefficient]) / 1000000";
                e.Layout.Bands[0].Columns["em_cf4"].Tag = UltraUtilities.ColumnTag.total_gg;
                UltraUtilities.AddNKButtonControl2Column((UltraGridColumn)e.Layout.Bands[0].Columns["em_cf4"], new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Emissions_NK_Click));

                e.Layout.Bands[0].Columns["weight_frac"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
                e.Layout.Bands[0].Columns["weight_frac"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
                e.Layout.Bands[0].Columns["weight_frac"].MinValue = 0;
                e.Layout.Bands[0].Columns["weight_frac"].MaxValue = 1;
                e.Layout.Bands[0].Columns["weight_frac"].ValueList = EmissionFactors;
                e.Layout.Bands[0].Columns["weight_frac"].Tag = UltraUtilities.ColumnTag.ef_value;

                gC = e.Layout.Bands[0].Columns.Add("em_c2f6");
                gC.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
                gC.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
                gC.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
                gC.Formula = "[em_cf4] * [weight_frac]";
                e.Layout.Bands[0].Columns["em_c2f6"].Tag = UltraUtilities.ColumnTag.total_gg;

                e.Layout.Bands[0].Columns["efficiency"].Hidden = true;
            }
            else
            {
                e.Layout.Bands[0].Columns["efficiency"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
                e.Layout.Bands[0].Columns["efficiency"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
                e.Layout.Bands[0].Columns["efficiency"].MinValue = 0;
                e.Layout.Bands[0].Columns["efficiency"].MaxValue = 100;
                e.Layout.Bands[0].Columns["efficiency"].Tag = UltraUtilities.ColumnTag.ef_value;

                gC = e.Layout.Bands[0].Columns.Add("em_cf4");
                gC.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
                gC.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
                gC.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
                gC.Formula = "([produced] * [anode] * [coefficient] / ([efficiency]/100)) / 1000000";
                e.Layout.Bands[0].Columns["em_cf4"].Tag = UltraUtilities.ColumnTag.total_gg;
                UltraUtilities.AddNKButtonControl2Column((UltraGridColumn)e.Layout.Bands[0].Columns["em_cf4"], new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Emissions_NK_Click));

                e.Layout.Bands[0].Columns["weight_frac"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
                e.Layout.Bands[0].Columns["weight_frac"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
                e.Layout.Bands[0].Columns["weight_frac"].MinValue = 0;
                e.Layout.Bands[0].Columns["weight_frac"].MaxValue = 1;
                e.Layout.Bands[0].Columns["weight_frac"].ValueList = EmissionFactors;
                e.Layout.Bands[0].Columns["weight_frac"].Tag = UltraUtilities.ColumnTag.ef_value;

                gC = e.Layout.Bands[0].Columns.Add("em_c2f6");
                gC.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fG"];
                gC.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
                gC.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
                gC.Formula = "[em_cf4] * [weight_frac]";
                e.Layout.Bands[0].Columns["em_c2f6"].Tag = UltraUtilities.ColumnTag.total_gg;
            }

            //doc columns
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // hide the name columns
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;


            // summaries
            e.Layout.Bands[0].Summaries.Add("sum_produced", Infragistics.Win.UltraWinGrid.SummaryType.Sum,
                e.Layout.Bands[0].Columns["produced"], SummaryPosition.Right);
            e.Layout.Bands[0].Summaries["sum_produced"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_em_cf4", Infragistics.Win.UltraWinGrid.SummaryType.Sum,
                e.Layout.Bands[0].Columns["em_cf4"], SummaryPosition.Right);
            e.Layout.Bands[0].Summaries["sum_em_cf4"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_em_c2f6", Infragistics.Win.UltraWinGrid.SummaryType.Sum,
                e.Layout.Bands[0].Columns["em_c2f6"], SummaryPosition.Right);
            e.Layout.Bands[0].Summaries["sum_em_c2f6"].DisplayFormat = "{0}";

            UltraUtilities.ApplyStyle2Grid(grid, null);
        }
        #endregion GRID INITIALIZATIONS

        #region GRID ROW HANDLER
        /// <summary>
        /// Handles the InitializeRow event of the grid2B2 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.Win.UltraWinGrid.InitializeRowEventArgs"/> instance containing the event data.</param>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            UltraUtilities.SetNKAndErrorToRow(
                e.Row.Cells,
                ((System.Data.DataRowView)e.Row.ListObject).Row,
                e.Row.Cells["a_nk"].Value as string,
                e.Row.Cells["e_nk"].Value as string);
        }
        #endregion GRID ROW HANDLER

        #region GRID EVENT HANDLERS

        //when click on set as 'nk' button
        private void grid_Activity_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            UltraUtilities.OnActivityNKClick(this.Grid.ActiveRow, "a_nk", "e_nk");
            if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.Activated)
                this.Grid.ActiveCell.Activated = false;
        }

        private void grid_Emissions_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(this.Grid.ActiveRow, "e_nk");
            if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.Activated)
                this.Grid.ActiveCell.Activated = false;
        }

        private void grid2B2_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UltraUtilities.OnChangeCell(this.Grid.ActiveCell,
                this.Grid.ActiveRow.Cells["a_nk"].Value.ToString(),
                this.Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        /// <summary>
        /// Handles the BeforeExitEditMode event of the grid object.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventArgs"/> instance containing the event data.</param>
        private void grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            if (e.CancellingEditOperation)
                return;

            if (this.Grid.ActiveCell.Column.Key == "technology")
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell);
            }
        }

        /// <summary>
        /// Handles the AfterCellActivate event of the grid2B2 control.
        /// Returns selectable values for some columns if the cell is from the correct column
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void grid_AfterCellActivate(object sender, System.EventArgs e)
        {
            string key = this.grid.ActiveCell.Column.Key;

            if (key == "coefficient" || key == "weight_frac")
            {
                this.EmissionFactors.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();

                string tech = Utilities.Convert2StringOrDefault(this.grid.ActiveRow.Cells["technology"].Value);

                UltraUtilities.ApplyGenericFilter(this.EmissionFactors.DisplayLayout.Bands[0], "technology", tech);

                if (key == "coefficient")
                {
                    CalculationType ct = bsCalcType.Current as CalculationType;
                    UltraUtilities.ApplyGenericFilter(this.EmissionFactors.DisplayLayout.Bands[0], "ef_type", ct.Abbreviation == "SLP" ? "Slope Coefficient" : "Overvoltage Coefficient", false);
                }
                else
                {
                    UltraUtilities.ApplyGenericFilter(this.EmissionFactors.DisplayLayout.Bands[0], "ef_type", "Weight Fraction", false);
                }
            }
        }

        /// <summary>
        /// Handles the InitializeLayout event of the EmissionFactors control.
        /// Prepares the layout of the drop down.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs"/> instance containing the event data.</param>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            this.EmissionFactors.DisplayMember = "ef_value";
            this.EmissionFactors.ValueMember = "ef_value";

            e.Layout.Bands[0].ColHeadersVisible = false;

            foreach (UltraGridColumn col in e.Layout.Bands[0].Columns)
                col.Hidden = true;

            e.Layout.Bands[0].Columns["ef_value"].Hidden = false;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value"].Width = 200;
        }
        #endregion Grid Handling
        #endregion


        #region IGasControl Members

        /// <summary>
        /// Gets the translated text for the given id.
        /// </summary>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }
        private string getText(System.Windows.Forms.Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }
        /// <summary>
        /// Changes the static texts.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);

            this.lblLegendSector.Text = string.Format("{0}: ",
                getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ",
                getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ",
                getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ",
                getText(this.lblLegendSheet));
            this.btnUncertainties.Text = getText(this.btnUncertainties);
            this.btnDelSelRows.Text = string.Format("{0}...",
                getText(this.btnDelSelRows));
            this.btnRowSave.Text = getText(this.btnRowSave);
            this.btnTSEntry.Text =getText(1242);
            this.lblCalcType.Text = string.Format("{0}: ", getText(this.lblCalcType));
        }
        /// <summary>
        /// Changes the dynamic texts.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                if (this.Grid.DisplayLayout != null &&
                    this.Grid.DisplayLayout.Bands != null &&
                    this.Grid.DisplayLayout.Bands.Count > 0 &&
                    this.Grid.DisplayLayout.Bands[0].Groups != null &&
                    this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }
                // reload the row data so that the displayed texts are refreshed
                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                     this.Grid.Rows.Refresh(RefreshRow.ReloadData);
                }
            }
        }
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            CalculationType ct = bsCalcType.Current as CalculationType;

            ((HeaderBase)gc["col1"].Header).Caption = LegendTechnology;
            ((HeaderBase)gc["colA"].Header).Caption = LegendProduced;
            ((HeaderBase)gc["colB"].Header).Caption = this.LegendAnode(ct);
            ((HeaderBase)gc["colC"].Header).Caption = LegendCoefficient(ct);
            ((HeaderBase)gc["colD"].Header).Caption = (ct.Abbreviation == "SLP") ? LegendCF4Emissions : LegendEfficiency;
            ((HeaderBase)gc["colE"].Header).Caption = (ct.Abbreviation == "SLP") ? LegendWeightFraction : LegendCF4Emissions;
            ((HeaderBase)gc["colF"].Header).Caption = (ct.Abbreviation == "SLP") ? LegendC2F6Emissions : LegendWeightFraction;
            if (gc.Exists("colG"))
            {
                ((HeaderBase)gc["colG"].Header).Caption = LegendC2F6Emissions;
            }
        }

        public event System.EventHandler<GasArgs> SelectedGasChanged;

        private void raiseSelectedGasChanged(GasArgs e)
        {
            if (this.SelectedGasChanged != null)
                this.SelectedGasChanged(this, e);
        }

        public Gas SelectedGas
        {
            get { return Data4UC.MngGas.GetItem("Formulae", "CF4"); }
        }

        #endregion
        #region Form Event Handler
        /// <summary>
        /// Handles the Load event of the uc control - sets the language and fills the calculation type combobox
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void uc_Load(object sender, System.EventArgs e)
        {
            this.Initialization = true;

            this.changeStaticTexts();

            this.bsCalcType = new System.Windows.Forms.BindingSource();
            // Mono's BindingSource raises CurrentChanged twice for one change; PositionChanged comes once.
            this.bsCalcType.PositionChanged += new EventHandler(bsCalcType_CurrentChanged);
            Managers.MngCalcType.FillCalculationType(this.bsCalcType, this.Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_2C3_t2");
            this.cbxCalcType.DataSource = this.bsCalcType;
            this.cbxCalcType.DisplayMember = "Value";

            this.Initialization = false;
        }

        private void bsCalcType_CurrentChanged(object sender, System.EventArgs e)
        {
            if (this.Initialization) return;

            //confirm deleting 'plant' table if changing the approach
            CalculationType ct = this.bsCalcType.Current as CalculationType;
            if (ct == null) return;
            System.Windows.Forms.DialogResult sdRes = System.Windows.Forms.MessageBox.Show(getText(1635),
                                        getText(122), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation);
            if (sdRes != System.Windows.Forms.DialogResult.Yes)
            {
                this.Initialization = true;
                this.cbxCalcType.SelectedItem = Managers.MngCalcType.getStoredCalculationType(Data4UC.CurrentInventory.InventoryId, Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_2C3_t2");
                this.Initialization = false;
                return;
            }

            Managers.MngCalcType.UpdateSelectedCalculationType(this.Data4UC.CurrentInventory.InventoryId, this.Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_2C3_t2", ct);
            ws2C3_T2 ws = WSManager.CreateWSByName("worksheet_2C3_t2") as ws2C3_T2;
            ws.OnCalculationTypeChanged(ct);
            Data4UC.FillData(this);
        }


        #endregion

        #region TimeSeries
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry tsEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            tsEntry.ShowDialog(this);

            this.OnUCActivate();
        }
        #endregion

        #region Component Designer generated code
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
        private System.Windows.Forms.ComboBox cbxCalcType;
        private System.Windows.Forms.Label lblCalcType;
        private Spirit.TranslationManager.ITranslator trans;
        private IData4WorksheetUC data4UC;
        private System.Windows.Forms.BindingSource bsCalcType;
        private bool initialization;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance57 = new Infragistics.Win.Appearance();
            this.gbxWorksheet = new System.Windows.Forms.GroupBox();
            this.lblLegendSector = new System.Windows.Forms.Label();
            this.lblSector = new System.Windows.Forms.Label();
            this.lblLegendSubcategory = new System.Windows.Forms.Label();
            this.gbxData = new System.Windows.Forms.GroupBox();
            this.cbxCalcType = new System.Windows.Forms.ComboBox();
            this.lblCalcType = new System.Windows.Forms.Label();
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
            this.gbxData.Controls.Add(this.cbxCalcType);
            this.gbxData.Controls.Add(this.lblCalcType);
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
            // cbxCalcType
            // 
            this.cbxCalcType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCalcType.FormattingEnabled = true;
            this.cbxCalcType.Location = new System.Drawing.Point(138, 11);
            this.cbxCalcType.Name = "cbxCalcType";
            this.cbxCalcType.Size = new System.Drawing.Size(198, 21);
            this.cbxCalcType.TabIndex = 38;
            // 
            // lblCalcType
            // 
            this.lblCalcType.AutoSize = true;
            this.lblCalcType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCalcType.Location = new System.Drawing.Point(5, 14);
            this.lblCalcType.Name = "lblCalcType";
            this.lblCalcType.Size = new System.Drawing.Size(130, 13);
            this.lblCalcType.TabIndex = 37;
            this.lblCalcType.Text = "Calculation based on:";
            // 
            // btnTSEntry
            // 
            this.btnTSEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTSEntry.Location = new System.Drawing.Point(473, 277);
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
            this.btnUncertainties.Location = new System.Drawing.Point(338, 277);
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
            this.btnDelSelRows.Location = new System.Drawing.Point(623, 277);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new System.Drawing.Size(126, 23);
            this.btnDelSelRows.TabIndex = 15;
            this.btnDelSelRows.Text = "Delete selected rows...";
            this.btnDelSelRows.UseVisualStyleBackColor = true;
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance22.BackColor = System.Drawing.Color.White;
            this.grid.DisplayLayout.Appearance = appearance22;
            this.grid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance1.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance1.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid.DisplayLayout.CaptionAppearance = appearance1;
            appearance40.BackColor = System.Drawing.Color.Transparent;
            this.grid.DisplayLayout.Override.CardAreaAppearance = appearance40;
            appearance33.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance33.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance33.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
            appearance33.FontData.BoldAsString = "True";
            appearance33.FontData.Name = "Arial";
            appearance33.FontData.SizeInPoints = 10F;
            appearance33.ForeColor = System.Drawing.Color.White;
            appearance33.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid.DisplayLayout.Override.HeaderAppearance = appearance33;
            appearance36.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance36.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance36.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
            this.grid.DisplayLayout.Override.RowSelectorAppearance = appearance36;
            appearance57.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance57.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance57.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance57.ForeColor = System.Drawing.Color.Black;
            this.grid.DisplayLayout.Override.SelectedRowAppearance = appearance57;
            this.grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid.Location = new System.Drawing.Point(6, 36);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(743, 237);
            this.grid.TabIndex = 9;
            this.grid.AfterCellActivate += new System.EventHandler(this.grid_AfterCellActivate);
            this.grid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grid2B2_BeforeCellDeactivate);
            this.grid.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.grid_BeforeExitEditMode);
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
            this.lblSubCategory.Size = new System.Drawing.Size(177, 13);
            this.lblSubCategory.TabIndex = 5;
            this.lblSubCategory.Text = "2.C.3 - Aluminium production - Tier 2";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCategory.Location = new System.Drawing.Point(103, 32);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(73, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Metal Industry";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(76, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "PFC Emissions";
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
            // ucTP2C3_T2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP2C3_T2";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.uc_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            this.gbxData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
