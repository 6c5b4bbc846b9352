/*
 * Shows and edits one emissions worksheet as a grid whose rows each carry an income group, a
 * treatment type picked from an emission-factor drop-down, five input factors and a computed
 * emissions value. OnUCActivate fills the gas combo and the drop-down, announces the selected gas,
 * then has Data4UC fill the grid and rebuilds a map of rows by income group. The grid's update
 * handlers use that map to keep the Ui share inside a group equal and to keep shares within 0..1.
 * Language and colour events from the event distributor restyle and relabel both grids until
 * OnUCDeactivate unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;
using Infragistics.Excel;
using Infragistics.Win.UltraWinTree;
using MimeVex.Common.Events;
using Infragistics.Win.UltraWinEditors;
using MimeVex.Common.Events.Args;

namespace PRILANIX {
    public partial class ucTP4D1_T2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl {
        /// <summary>
        /// Supplies all data and localized texts; it must be set before the control loads, because
        /// uc_Load already asks it for texts.
        /// </summary>
        private IData4WorksheetUC data4UC;
        private SharedItems ShrItems { get; set; }
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }
        private bool initialization;
        /// <summary>
        /// Drop-down grid used as the value list of the treatment_type column; it is created once
        /// in the constructor and rebound on each activation.
        /// </summary>
        private UltraDropDown emissionFactors;
        /// <summary>
        /// Maps the hash code of an income group's text to the grid rows in that group. It is only
        /// rebuilt in ReloadData, so it reflects the rows present at the last reload.
        /// </summary>
        private Dictionary<int, IList<UltraGridRow>> dictIncomeGroups;
        /// <summary>
        /// Set while AfterCellUpdate copies a Ui value to sibling rows, so the writes it makes do
        /// not start another round of copying.
        /// </summary>
        private bool updateCellsInGroup;

        #region UC constructor
        /// <summary>
        /// Subscribes to language and colour changes here; OnUCDeactivate removes them and nothing
        /// subscribes again afterwards.
        /// </summary>
        public ucTP4D1_T2(MimeVex.Common.Events.IEventDistributor eventDistributor) {
            InitializeComponent();
            ShrItems = SharedItems.Instance;
            Initialization = false;
            EventDistributor = eventDistributor;

            // The layout handler runs when the drop-down is bound, so it must be attached before
            // OnUCActivate sets a DataSource.
            this.EmissionFactors = new UltraDropDown();
            this.EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(emissionFactors_InitializeLayout);

            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;

            dictIncomeGroups = new Dictionary<int, IList<UltraGridRow>>();
        }

        /// <summary>
        /// Formats the emission-factor drop-down. It assumes the bound table has system_type,
        /// custom_name and custom_comment columns.
        /// </summary>
        private void emissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e){
            // Both display and value are custom_name, so the treatment_type cell stores the chosen
            // name text itself rather than an ID.
            EmissionFactors.DisplayMember = "custom_name";
            EmissionFactors.ValueMember = "custom_name";
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["system_type"], Properties.Settings.Default.ColumnColorAdditionalInfo, HAlign.Center, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["system_type"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["system_type"].MergedCellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Bands[0].Columns["system_type"].MergedCellAppearance.TextHAlign = HAlign.Center;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["custom_name"], Properties.Settings.Default.ColumnColorAdditionalInfo, HAlign.Center, DefaultableBoolean.True);
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["custom_comment"], Properties.Settings.Default.ColumnColorAdditionalInfo, HAlign.Center, DefaultableBoolean.True);
            // Applies the current language to the drop-down headers, since the column objects only
            // exist once the layout is initialized.
            setEfColumnTexts(((UltraGridBase)EmissionFactors).DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null); 
        }

        /// <summary>
        /// A language switch needs both the fixed labels and the grid captions rebuilt; the grid
        /// captions are not covered by changeStaticTexts.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e) {
            changeStaticTexts();
            changeDynamicTexts();
        }
        /// <summary>
        /// Null checks keep a colour change that arrives before the grids exist from failing.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e) {
            if (Grid != null) {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }

            if (EmissionFactors != null){
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
            }
        }

        /// <summary>
        /// Refills the grid through Data4UC, then regroups its rows by income group so the Ui and
        /// Tij checks can find sibling rows.
        /// </summary>
        private void ReloadData(){
            Data4UC.FillData(this as IWorksheetUC);

            #region - dictIncomeGroups -
            // Cleared first so groups or rows left over from an earlier fill do not take part in
            // the checks.
            dictIncomeGroups.Clear();

            int hash = -1;
            string strKey;

            foreach (UltraGridRow gridRow in Grid.Rows) {
                strKey = Utilities.Convert2StringOrDefault(gridRow.Cells["income_group"].Value, string.Empty);
                // Rows with no income group are left out of every group, so their Ui and Tij
                // values are never summed with others.
                if (strKey != string.Empty) {
                    hash = strKey.GetHashCode();
                    if (!dictIncomeGroups.ContainsKey(hash)) {
                        dictIncomeGroups.Add(hash, new List<UltraGridRow>());
                    }

                    dictIncomeGroups[hash].Add(gridRow);
                }
            }
            #endregion //- dictIncomeGroups -
        }
        /// <summary>
        /// Reloads everything the worksheet shows; Initialization is true for the whole reload so
        /// other code can tell loading from user edits.
        /// </summary>
        public void OnUCActivate() {
            Initialization = true;

            // Setting null first forces the drop-down to rebind even when GetEFTable returns the
            // same table object.
            EmissionFactors.DataSource = null;
            EmissionFactors.DataSource = Data4UC.GetEFTable(null);

            // Clearing the items also clears the selection, so the first gas is picked again below
            // on every activation.
            cbxGas.Items.Clear();
            // Only gases indexed under the current IPCC category code and worksheet are added.
            Data4UC.MngGas.LoopAndExecute("IpccCodeWS", new Action<Gas>((Gas gas) => {
                cbxGas.Items.Add(gas);
            }), new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode, SharedItems.Instance.Worksheet));
            cbxGas.DisplayMember = "FullName";
            cbxGas.ValueMember = "Instance";

            // On an empty list SelectedItem stays null and SelectedGas below is null.
            if (cbxGas.Items.Count > 0 && cbxGas.SelectedItem == null) {
                cbxGas.SelectedItem = cbxGas.Items[0];
            }
            // Raised by hand because SelectionChangeCommitted fires only for user choices, not for
            // setting SelectedItem in code. Listeners hear of the gas before the data is reloaded.
            raiseSelectedGasChanged(SelectedGas);

            ReloadData();

            Initialization = false;
        }

        /// <summary>
        /// After this call the control no longer follows language or colour-scheme changes.
        /// </summary>
        public void OnUCDeactivate() {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Public flag that is true only while OnUCActivate runs.
        /// </summary>
        public bool Initialization {
            get { return initialization; }
            set { initialization = value; }
        }

        public UltraGrid Grid {
            get { return grid; }
        }

        public Button BtnRowSave {
            get { return btnRowSave; }
        }

        public Button BtnDelRows {
            get { return btnDelSelRows; }
        }

        public Button BtnUncertainties {
            get { return btnUncertainties; }
        }

        public IData4WorksheetUC Data4UC {
            get { return data4UC; }
            set { data4UC = value; }
        }

        public string Sector {
            get { return lblSector.Text; }
        }

        public string Category {
            get { return this.lblCategory.Text; }
            // Trims the text; a null value would throw here. SubCategory below works the same way.
            set { this.lblCategory.Text = value.Trim(); }
        }

        public string Sheet {
            get { return this.lblSheet.Text; }
        }

        public string SubCategory {
            get { return this.lblSubCategory.Text; }
            set { this.lblSubCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Exposed so other code can reach the drop-down that feeds the treatment_type column.
        /// </summary>
        public UltraDropDown EmissionFactors {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }

        #region - Legend + Grid header items -
        private string LegendIncomeGroup { get { return getText(1085); } }
        private string LegendTypeOfTreatmentSystemOrPathway { get { return getText(1086); } }
        /// <summary>
        /// Yields a two-line header: the localized name, a line break, then the unit in brackets.
        /// </summary>
        private string LegendFractionOfPopulation { get { return String.Format("{1}{0}[{2}]", System.Environment.NewLine, getText(1087), getText(162)); } }
        private string LegendDegreeOfUtilization { get { return String.Format("{1}{0}[{2}]", System.Environment.NewLine, getText(1088), getText(162)); } }
        private string LegendEmissionFactor { get { return String.Format("{1}{0}[kg CH4 / kg BOD]", System.Environment.NewLine, getText(220), getText(162)); } }
        private string LegendNetEmissions { get { return String.Format("{1}{0}[{2}]", System.Environment.NewLine, getText(1084), getText(1090)); } }
        private string LegendDocumentation { get { return getText(484); } }
        private string LegendDefaultValue { get { return getText(452); } }
        private string LegendRange { get { return getText(613); } }
        private string LegendRemark { get { return getText(144); } }
        private string LegendManagementType { get { return getText(1059); } }
        private string LegendTOW { get { return String.Format("{1}{0}[{2}]", System.Environment.NewLine, getText(1063), getText(1064)); } } // Legend in Band I
        private string LegendSludgeRemoved { get { return String.Format("{1}{0}[{2}]", System.Environment.NewLine, getText(1585), getText(1064)); } }
        private string LegendCH4Recovered { get { return String.Format("{1}{0}[{2}]", System.Environment.NewLine, getText(1586), getText(1090)); } }

        // AD, T - Legends in Band II
        private string LegendSystemType { get { return getText(1115); } }
        private string LegendTreatmentType { get { return getText(1076); } }
        private string LegendComments { get { return getText(1079); } }
        #endregion //- Legend + Grid header items -
        #endregion //Properties

        #region Grid 
        /// <summary>
        /// Builds a three-level header above the first band: a row of letters A to G, a row of
        /// localized legends and a row of symbols; every data column hangs under its level-three
        /// group.
        /// </summary>
        void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
            UltraGridLayout layout = e.Layout;
            layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            layout.Override.AllowDelete = DefaultableBoolean.True;
            layout.Override.RowSizing = RowSizing.AutoFree;
            layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            layout.Override.WrapHeaderText = DefaultableBoolean.True;
            layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            #region - Layout of bands, columns, and groups -
            #region - Columns and groups for the 1st band (row) -

            // Group layout is what lets the nested header groups replace the normal column
            // headers, which are hidden on the next line.
            layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            layout.Bands[0].ColHeadersVisible = false;

            #region - RowHeader Layout -
            // Groups with blank captions keep the income group, treatment type and documentation
            // columns aligned under the lettered headers.
            layout.Bands[0].Groups.Add("grpR1C1", "");
            layout.Bands[0].Groups.Add("grpR1C2", "");

            layout.Bands[0].Groups.Add("grpR1A", "A");
            layout.Bands[0].Groups.Add("grpR1B", "B");
            layout.Bands[0].Groups.Add("grpR1C", "C");
            layout.Bands[0].Groups.Add("grpR1D", "D");
            layout.Bands[0].Groups.Add("grpR1E", "E");
            layout.Bands[0].Groups.Add("grpR1F", "F");
            layout.Bands[0].Groups.Add("grpR1G", "G");

            layout.Bands[0].Groups.Add("grpR1Doc", "");
            #endregion //- RowHeader Layout -

            #region - ColumnHeader Level2 Layout -
            // Level-two groups carry the localized legends; setGridHeaderTexts refreshes exactly
            // these captions after a language switch.
            layout.Bands[0].Groups.Add("grpR2C1", LegendIncomeGroup);
            layout.Bands[0].Groups["grpR2C1"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR1C1"];

            layout.Bands[0].Groups.Add("grpR2C2", LegendTypeOfTreatmentSystemOrPathway);
            layout.Bands[0].Groups["grpR2C2"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR1C2"];

            layout.Bands[0].Groups.Add("grpR2A", LegendFractionOfPopulation);
            layout.Bands[0].Groups["grpR2A"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR1A"];

            layout.Bands[0].Groups.Add("grpR2B", LegendDegreeOfUtilization);
            layout.Bands[0].Groups["grpR2B"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR1B"];

            layout.Bands[0].Groups.Add("grpR2C", LegendEmissionFactor);
            layout.Bands[0].Groups["grpR2C"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR1C"];

            layout.Bands[0].Groups.Add("grpR2D", LegendTOW);
            layout.Bands[0].Groups["grpR2D"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR1D"];

            layout.Bands[0].Groups.Add("grpR2E", LegendSludgeRemoved);
            layout.Bands[0].Groups["grpR2E"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR1E"];

            layout.Bands[0].Groups.Add("grpR2F", LegendCH4Recovered);
            layout.Bands[0].Groups["grpR2F"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR1F"];

            layout.Bands[0].Groups.Add("grpR2G", LegendNetEmissions);
            layout.Bands[0].Groups["grpR2G"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR1G"];

            layout.Bands[0].Groups.Add("grpR2Doc", "");
            layout.Bands[0].Groups["grpR2Doc"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR1Doc"];
            #endregion //- ColumnHeader Level2 Layout -

            #region - ColumnHeader Level3 Layout -
            // Level-three captions are fixed symbols that are never translated; grpR3G states the
            // formula that the emissions column computes.
            layout.Bands[0].Groups.Add("grpR3C1", "");
            layout.Bands[0].Groups["grpR3C1"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR2C1"];

            layout.Bands[0].Groups.Add("grpR3C2", "");
            layout.Bands[0].Groups["grpR3C2"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR2C2"];

            layout.Bands[0].Groups.Add("grpR3A", "Ui");
            layout.Bands[0].Groups["grpR3A"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR2A"];

            layout.Bands[0].Groups.Add("grpR3B", "Tij");
            layout.Bands[0].Groups["grpR3B"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR2B"];

            layout.Bands[0].Groups.Add("grpR3C", "EFj");
            layout.Bands[0].Groups["grpR3C"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR2C"];

            layout.Bands[0].Groups.Add("grpR3D", "TOW");
            layout.Bands[0].Groups["grpR3D"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR2D"];

            layout.Bands[0].Groups.Add("grpR3E", "Sj");
            layout.Bands[0].Groups["grpR3E"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR2E"];

            layout.Bands[0].Groups.Add("grpR3F", "Rj");
            layout.Bands[0].Groups["grpR3F"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR2F"];

            layout.Bands[0].Groups.Add("grpR3G", "D = (A x B x C) x (D - E) - F");
            layout.Bands[0].Groups["grpR3G"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR2G"];

            layout.Bands[0].Groups.Add("grpR3Doc", "");
            layout.Bands[0].Groups["grpR3Doc"].RowLayoutGroupInfo.ParentGroup = layout.Bands[0].Groups["grpR2Doc"];
            #endregion //- ColumnHeader Level3 Layout -
            #endregion //- Columns and groups for the 1st band (row) -

            // Key and flag columns stay in the data but are not shown; a_nk and e_nk are still
            // read by the row and cell handlers.
            layout.Bands[0].Columns["record_id"].Hidden = true;
            layout.Bands[0].Columns["inventory_id"].Hidden = true;
            layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            layout.Bands[0].Columns["gas_id"].Hidden = true;
            layout.Bands[0].Columns["e_nk"].Hidden = true;
            layout.Bands[0].Columns["a_nk"].Hidden = true;

            #region - Column INCOME_GROUP (rural/urban...) -
            // The layout can be initialized more than once, and the Exists check stops the three
            // entries from being added again each time.
            if (!layout.ValueLists.Exists("incomeGroups")) {
                layout.ValueLists.Add("incomeGroups");
                layout.ValueLists["incomeGroups"].ValueListItems.Add("Rural");
                layout.ValueLists["incomeGroups"].ValueListItems.Add("Urban high income");
                layout.ValueLists["incomeGroups"].ValueListItems.Add("Urban low income");
            }
            layout.Bands[0].Columns["income_group"].RowLayoutColumnInfo.ParentGroup = layout.Bands[0].Groups["grpR3C1"];
            layout.Bands[0].Columns["income_group"].MergedCellStyle = MergedCellStyle.Never;
            layout.Bands[0].Columns["income_group"].ValueList = layout.ValueLists["incomeGroups"];
            layout.Bands[0].Columns["income_group"].Tag = UltraUtilities.ColumnTag.skip;
            #endregion //- Column INCOME_GROUP (rural/urban...) -

            #region - Column treatment_type (TREATMENT_TYPE "custom_name") -EF description -
            layout.Bands[0].Columns["treatment_type"].RowLayoutColumnInfo.ParentGroup = layout.Bands[0].Groups["grpR3C2"];
            layout.Bands[0].Columns["treatment_type"].CellActivation = Activation.AllowEdit;
            // Using the drop-down as value list means a treatment type is picked from the
            // emission-factor table rather than typed freely.
            layout.Bands[0].Columns["treatment_type"].ValueList = EmissionFactors;
            layout.Bands[0].Columns["treatment_type"].Tag = UltraUtilities.ColumnTag.skip;
            #endregion //- Column treatment_type (TREATMENT_TYPE "custom_name") -EF description -

            #region - Column Ui (Value of A ...) -
            layout.Bands[0].Columns["Ui"].RowLayoutColumnInfo.ParentGroup = layout.Bands[0].Groups["grpR3A"];
            layout.Bands[0].Columns["Ui"].CellAppearance.TextHAlign = HAlign.Right;
            layout.Bands[0].Columns["Ui"].Tag = UltraUtilities.ColumnTag.ef_value;
            // Ui and Tij are shares bounded to 0..1 per cell; their sums across rows are checked
            // in grid_BeforeCellUpdate.
            layout.Bands[0].Columns["Ui"].MinValue = 0;
            layout.Bands[0].Columns["Ui"].MaxValue = 1;
            #endregion //- Column Ui (Value of A ...) -

            #region - Column Tij (Value of B ...) -
            layout.Bands[0].Columns["Tij"].RowLayoutColumnInfo.ParentGroup = layout.Bands[0].Groups["grpR3B"];
            layout.Bands[0].Columns["Tij"].CellAppearance.TextHAlign = HAlign.Right;
            layout.Bands[0].Columns["Tij"].Tag = UltraUtilities.ColumnTag.ef_value;
            layout.Bands[0].Columns["Tij"].MinValue = 0;
            layout.Bands[0].Columns["Tij"].MaxValue = 1;
            #endregion //- Column Tij (Value of B ...) -

            #region - Column EFj (Value of C ...) -
            layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = layout.Bands[0].Groups["grpR3C"];
            layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            // The remaining inputs have only a lower bound of zero.
            layout.Bands[0].Columns["ef_value"].MinValue = 0;
            #endregion //- Column EFj (Value of C ...) -

            #region - Column TOW (Value of D ...) -
            layout.Bands[0].Columns["tow"].RowLayoutColumnInfo.ParentGroup = layout.Bands[0].Groups["grpR3D"];
            layout.Bands[0].Columns["tow"].CellAppearance.TextHAlign = HAlign.Right;
            layout.Bands[0].Columns["tow"].Tag = UltraUtilities.ColumnTag.ef_value;
            layout.Bands[0].Columns["tow"].MinValue = 0;
            #endregion //- Column TOW (Value of D ...) -

            #region - Column Sj (Value of E ...) -
            layout.Bands[0].Columns["sludge"].RowLayoutColumnInfo.ParentGroup = layout.Bands[0].Groups["grpR3E"];
            layout.Bands[0].Columns["sludge"].CellAppearance.TextHAlign = HAlign.Right;
            layout.Bands[0].Columns["sludge"].Tag = UltraUtilities.ColumnTag.ef_value;
            layout.Bands[0].Columns["sludge"].MinValue = 0;
            #endregion //- Column Sj (Value of E ...) -

            #region - Column Rj (Value of F ...) -
            layout.Bands[0].Columns["recovery"].RowLayoutColumnInfo.ParentGroup = layout.Bands[0].Groups["grpR3F"];
            layout.Bands[0].Columns["recovery"].CellAppearance.TextHAlign = HAlign.Right;
            layout.Bands[0].Columns["recovery"].Tag = UltraUtilities.ColumnTag.ef_value;
            layout.Bands[0].Columns["recovery"].MinValue = 0;
            #endregion //- Column Rj (Value of F ...) -

            #region - Column (Total Total Emissions)  = D -
            // An unbound column computed by the grid from the row's inputs. Example: Ui 0.5, Tij
            // 0.4, ef_value 0.6, tow 1000, sludge 100, recovery 10 gives 0.12 × 900 − 10 = 98.
            UltraGridColumn columnAA;
            columnAA = layout.Bands[0].Columns.Add("emissions");
            columnAA.RowLayoutColumnInfo.ParentGroup = layout.Bands[0].Groups["grpR3G"];
            columnAA.CellAppearance.TextHAlign = HAlign.Right;
            columnAA.Tag = UltraUtilities.ColumnTag.total_gg;
            columnAA.Formula = "([Ui] * [Tij] * [ef_value]) * ([tow] - [sludge]) - [recovery]";
            // The button on the emissions cell runs grid_Emissions_NK_Click for the active row.
            UltraUtilities.AddNKButtonControl2Column(columnAA, grid_Emissions_NK_Click);
            #endregion //- Column (Total Total Emissions) = D -

            #region - Documentation columns -
            // Action buttons are placed under the documentation group, while the raw documentation
            // column itself stays hidden.
            UltraUtilities.CreateActionButtons(layout.Bands[0].Columns, layout.Bands[0].Groups["grpR3Doc"]);
            layout.Bands[0].Columns["documentation"].Hidden = true;
            #endregion //- Documentation columns -

            #region - Sum of values - 
            // The footer total sums the computed emissions of all rows; its caption is set in
            // changeDynamicTexts.
            layout.Bands[0].Summaries.Add("sumEmissions", SummaryType.Sum, layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            #endregion //- Sum of values - 

            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // Fixes the label heights of the income-group header column; the 80 leaves room for
            // the legends, which take two lines.
            layout.Bands[0].Groups["grpR1C1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
            layout.Bands[0].Groups["grpR2C1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);
            layout.Bands[0].Groups["grpR3C1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);

            // The second argument false gives ascending order, by income group and then by
            // treatment type; grid_AfterRowUpdate keeps edited rows in this order.
            layout.Bands[0].SortedColumns.Add("income_group", false);
            layout.Bands[0].SortedColumns.Add("treatment_type", false);           
            #endregion //- Layout of bands, columns, and groups -
        }

        /// <summary>
        /// Casts the list object to DataRowView, so the grid has to be bound to a DataTable or
        /// DataView; the row's NK flags and DataRow are passed on for marking.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e) {
            DataRowView drv = (DataRowView)e.Row.ListObject;

            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, e.Row.Cells["a_nk"].Value as string, e.Row.Cells["e_nk"].Value as string);
        }

        /// <summary>
        /// Handles the NK button of the emissions cell through the active row's e_nk flag.
        /// </summary>
        void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e) {
            UltraUtilities.OnEmissionNKClick(this.Grid.ActiveRow, "e_nk", true, getText(1632));
            // Deactivates the cell that was active when the button was used, so the grid no longer
            // holds it as the active cell.
            if (this.Grid.ActiveCell != null && Grid.ActiveCell.Activated) {
                Grid.ActiveCell.Activated = false;
            }
        }

        void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e) {

        }

        /// <summary>
        /// Hands the cell being left and its row's NK flags to the shared cell-change logic. It
        /// reads ActiveRow without a null check.
        /// </summary>
        void grid_BeforeCellDeactivate(object sender, CancelEventArgs e) {
            UltraUtilities.OnChangeCell(Grid.ActiveCell, this.Grid.ActiveRow.Cells["a_nk"].Value as string, this.Grid.ActiveRow.Cells["e_nk"].Value as string);
        }

        #endregion //Grid

        #region Texts
        /// <summary>
        /// Both overloads forward to Data4UC, which looks up text by numeric ID or by control.
        /// </summary>
        private string getText(int id) {
            return Data4UC.getText(id);
        }
        private string getText(Control ctrl) {
            return Data4UC.getText(ctrl);
        }
        #endregion


        // Manipulate UC controls according to user management rights
        public void SetControls(bool enabled) {
            // User rights only switch the save-row button, which the designer keeps hidden.
            btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Print the label texts based on the selected language
        /// With each language selected the static label texts should be refreshed, not only after the language is changed.
        /// </summary>
        private void changeStaticTexts() {
            // Group boxes
            gbxWorksheet.Text = getText(gbxWorksheet);

            // Legend labels
            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            // Each looked-up legend gets ": " appended here, so the lookup returns only the bare
            // word.
            lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));

            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = getText(btnDelSelRows);
            lblGas.Text = getText(247);
            btnTSEntry.Text = getText(1242);
        }
        /// <summary>
        /// Updates texts that live in the grids. The guards skip grids or bands whose layout has
        /// not been built yet.
        /// </summary>
        private void changeDynamicTexts() {
            #region - Grid header texts -
            if (Grid != null) {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0) {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                // Reloading row data redraws the rows so they pick up the new language.
                if (Grid.Rows != null && Grid.Rows.Count > 0) {
                    Grid.Rows.Refresh(RefreshRow.ReloadData);
                }

                // Sum row
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0) {
                    // The footer caption is looked up by the grid control itself.
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }

            #region - EmissionFactors grid -
            // The drop-down columns exist only after it has been bound, so the guard also covers a
            // language switch before the first activation.
            if (EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands != null && EmissionFactors.DisplayLayout.Bands.Count > 0 && EmissionFactors.DisplayLayout.Bands[0].Columns != null && EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0) {
                setEfColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
            #endregion //- EmissionFactors grid -
            #endregion //- Grid header texts -
        }

        /// <summary>
        /// Only the level-two captions are localized; level-one letters and level-three symbols
        /// stay as set in grid_InitializeLayout. Groups that do not exist are skipped.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc) {
            if (gc.Exists("grpR2C1")) {
                gc["grpR2C1"].Header.Caption = LegendIncomeGroup;
            }
            if (gc.Exists("grpR2C2")) {
                gc["grpR2C2"].Header.Caption = LegendTypeOfTreatmentSystemOrPathway;
            }
            if (gc.Exists("grpR2A")) {
                gc["grpR2A"].Header.Caption = LegendFractionOfPopulation;
            }
            if (gc.Exists("grpR2B")) {
                gc["grpR2B"].Header.Caption = LegendDegreeOfUtilization;
            }
            if (gc.Exists("grpR2C")) {
                gc["grpR2C"].Header.Caption = LegendEmissionFactor;
            }
            if (gc.Exists("grpR2D")) {
                gc["grpR2D"].Header.Caption = LegendTOW;
            }
            if (gc.Exists("grpR2E")) {
                gc["grpR2E"].Header.Caption = LegendSludgeRemoved;
            }
            if (gc.Exists("grpR2F")) {
                gc["grpR2F"].Header.Caption = LegendCH4Recovered;
            }
            if (gc.Exists("grpR2G")) {
                gc["grpR2G"].Header.Caption = LegendNetEmissions;
            }
        }

        /// <summary>
        /// Renames the three drop-down headers that exist; any other columns keep their captions.
        /// </summary>
        private void setEfColumnTexts(ColumnsCollection cc){
            if (cc.Exists("system_type")) {
                cc["system_type"].Header.Caption = LegendSystemType;
            }
            if (cc.Exists("custom_name")) {
                cc["custom_name"].Header.Caption = LegendTreatmentType;
            }
            if (cc.Exists("custom_comment")) {
                cc["custom_comment"].Header.Caption = LegendComments;
            }
        }

        /// <summary>
        /// Raised on user selection in the gas combo and on every activation.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        public Gas SelectedGas {
            get { return (Gas)cbxGas.SelectedItem; }
        }

        /// <summary>
        /// The handler is copied to a local first, so a listener removed between the null check and
        /// the call cannot cause a null invoke.
        /// </summary>
        void raiseSelectedGasChanged(Gas gas) {
            EventHandler<GasArgs> handler = SelectedGasChanged;
            if (handler != null) {
                handler.Invoke(this, new GasArgs() { SelectedGas = gas });
            }
        }


        private void uc_Load(object sender, EventArgs e) {
            changeStaticTexts();
        }

        /// <summary>
        /// Runs only when the user commits a choice; an empty selection raises nothing.
        /// </summary>
        private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e) {
            Gas gas = null;

            if ((gas = (Gas)cbxGas.SelectedItem) == null) {
                return;
            }

            raiseSelectedGasChanged(gas);
        }

        /// <summary>
        /// Checks an edit before it is stored and cancels it with a warning when a rule is broken.
        /// Clearing a cell to DBNull is always accepted.
        /// </summary>
        private void grid_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e) {
            if (e.Cell.Column.Key == "Ui") {
                if (e.NewValue == System.DBNull.Value) {
                    return; // nothing was changed
                }

                // Ui sum across income groups: the new value plus the Ui of each other group. Only
                // the first row of a group is read, because AfterCellUpdate copies Ui to the
                // group's other rows.
                double dblSumAiVal = Convert.ToDouble(e.NewValue);
                int hash = Utilities.Convert2StringOrDefault(e.Cell.Row.Cells["income_group"].Value, string.Empty).GetHashCode();

                // Example: Urban high 0.5 and Urban low 0.3 are stored, and Rural is set to 0.3,
                // so the sum is 1.1 and the edit is cancelled. A row without a group hashes as
                // empty text, which no key has, so every group counts.
                foreach (int groupHash in dictIncomeGroups.Keys) {
                    if (groupHash != hash && dictIncomeGroups[groupHash].Count > 0) {
                        dblSumAiVal += dictIncomeGroups[groupHash][0].Cells["Ui"].Value == DBNull.Value ? 0 : Convert.ToDouble(dictIncomeGroups[groupHash][0].Cells["Ui"].Value);
                    }
                }
                
                // The sum may be at most 1; a total of exactly 1 passes.
                if (dblSumAiVal > 1) {
                    MessageBox.Show(getText(1091),
                        getText(122),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    e.Cancel = true;

                    return;
                }
            } else if (e.Cell.Column.Key == "Tij") {
                if (e.NewValue == System.DBNull.Value) {
                    return; // nothing was changed
                }

                // Tij sum within one income group: the new value plus the other rows' Tij in the
                // same group, with empty cells counted as 0.
                double dblSumTijVal = Convert.ToDouble(e.NewValue);
                int hash = Utilities.Convert2StringOrDefault(e.Cell.Row.Cells["income_group"].Value, string.Empty).GetHashCode();

                if (dictIncomeGroups.ContainsKey(hash)) {
                    foreach (var row in dictIncomeGroups[hash]) {
                        // The edited cell is skipped because its stored value is the old one,
                        // which the new value replaces.
                        if ((row.Cells["Tij"] != e.Cell)) {
                            dblSumTijVal += row.Cells["Tij"].Value == DBNull.Value ? 0 : Convert.ToDouble(row.Cells["Tij"].Value);
                        }
                    }
                }

                // Example: other rows hold 0.6 and 0.3, and the new value 0.2 makes 1.1, so the
                // edit is cancelled.
                if (dblSumTijVal > 1) {
                    MessageBox.Show(getText(1092),
                        getText(122),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    e.Cancel = true;

                    return;
                }
            } else if (e.Cell.Column.Key == "sludge") {
                // Sludge is only compared when tow has a value; with tow empty any non-negative
                // sludge is accepted.
                if ((e.NewValue == System.DBNull.Value) || e.Cell.Row.Cells["tow"].Value == DBNull.Value) {
                    return;
                }

                // Sj must be <= D
                if (!UltraUtilities.ValidateDependentCellValue<double>(e.NewValue, e.Cell.Row.Cells["tow"].Value, UltraUtilities.CellValueContidion.LowerOrEqual)) {
                    // The edit is cancelled and the cell made active again, so the user stays on
                    // the value that was rejected.
                    MessageBox.Show(getText(1587),
                        getText(122),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    e.Cancel = true;
                    e.Cell.Activate();

                    return;
                }
            } else if (e.Cell.Column.Key == "recovery") {
                // Recovery may not exceed the value before subtraction. Missing inputs count as 0.
                // Example: Ui 0.5, Tij 0.4, ef_value 0.6, tow 1000, sludge 100 caps recovery at
                // 108.
                if (e.NewValue == System.DBNull.Value) {
                    return;
                }

                // Rj must be <= (A x B x C) x (D - E)
                double valF = (Utilities.Convert2DoubleOrDefault(e.Cell.Row.Cells["Ui"].Value, 0)
                    * Utilities.Convert2DoubleOrDefault(e.Cell.Row.Cells["Tij"].Value, 0)
                    * Utilities.Convert2DoubleOrDefault(e.Cell.Row.Cells["ef_value"].Value, 0)
                    * (Utilities.Convert2DoubleOrDefault(e.Cell.Row.Cells["tow"].Value, 0)
                    - Utilities.Convert2DoubleOrDefault(e.Cell.Row.Cells["sludge"].Value, 0)));
                // With any input factor empty the cap is 0, so only a recovery of 0 or less
                // passes.
                if (!UltraUtilities.ValidateDependentCellValue<double>(e.NewValue, valF, UltraUtilities.CellValueContidion.LowerOrEqual)) {
                    MessageBox.Show(getText(1588),
                        getText(122),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    e.Cancel = true;
                    e.Cell.Activate();

                    return;
                }
            }
        }

        /// <summary>
        /// After a Ui edit, commits the row and copies the same Ui to the other rows of its income
        /// group, so all rows of a group share one share value.
        /// </summary>
        private void grid4D1_Emissions_AfterCellUpdate(object sender, CellEventArgs e) {
            if (e.Cell.Column.Key == "Ui") {
                // Each copied value fires this handler again; the flag makes those calls return at
                // once.
                if (updateCellsInGroup) {
                    return;
                }
                // The edited row is committed before its siblings are changed.
                e.Cell.Row.Update();

                int hash = Utilities.Convert2StringOrDefault(e.Cell.Row.Cells["income_group"].Value, string.Empty).GetHashCode();
                updateCellsInGroup = true;

                if (dictIncomeGroups.ContainsKey(hash)) {
                    foreach (var row in dictIncomeGroups[hash]) {
                        // Rows with an e_nk flag set keep their own Ui and are not overwritten.
                        if ((e.Cell != row.Cells["Ui"]) && (Convert.ToString(row.Cells["e_nk"].Value) == string.Empty)) { 
                            row.Cells["Ui"].Value = e.Cell.Value;
                            row.Update();
                        }
                    }
                }

                // Reset only after the loop. An exception inside it would leave the flag set and
                // block later propagation.
                updateCellsInGroup = false;
            }
        }
        
        /// <summary>
        /// Before the user leaves an income group or treatment type cell, checks that this pair is
        /// not already used by another row.
        /// </summary>
        private void grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e) {
            // Prevent validation if cancel is pressed
            if (e.CancellingEditOperation) {
                return;
            }

            // Only these two columns form the row's key; edits to other columns are not checked
            // here.
            if (Grid.ActiveCell.Column.Key == "income_group" || Grid.ActiveCell.Column.Key == "treatment_type") {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, hasDuplicateRow, getText(1867));
            }
        }

        /// <summary>
        /// True when any other data row has the same income group and treatment type text, compared
        /// without regard to case. Rows are told apart by Index.
        /// </summary>
        private bool hasDuplicateRow(UltraGridCell cell) {
            foreach (UltraGridRow gridRow in (cell.Band as UltraGridBand).GetRowEnumerator(GridRowType.DataRow)) {
                if ((gridRow.Index != cell.Row.Index) && (cell.Row.Cells["income_group"].Text.ToLower() == gridRow.Cells["income_group"].Text.ToLower()) 
                    && cell.Row.Cells["treatment_type"].Text.ToLower() == gridRow.Cells["treatment_type"].Text.ToLower()) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Moves an edited row to its place in the income group and treatment type sort.
        /// </summary>
        private void grid_AfterRowUpdate(object sender, RowEventArgs e) {
            e.Row.RefreshSortPosition();
        }

        /// <summary>
        /// Opens the time-series entry form modally for the current worksheet.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e) {
            FormTimeseriesDataEntry frmEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frmEntry.ShowDialog(this);

            // Because the form may have changed the data, the whole activation runs again: gases,
            // emission factors, grid rows and the income group map.
            OnUCActivate();
        }

    }
}
