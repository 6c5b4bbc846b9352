/*
 * Hosts a worksheet grid where each row pairs a land type and subcategory with a lime type, an
 * amount M and an emission factor EF. The grid computes emissions as M * EF and CO2 as that times
 * 44/12, with column sums in a footer. The constructor wires color-scheme and language events and
 * creates two drop-downs: emission factors, filled in OnUCActivate from Data4UC, and land types,
 * filled from MngLandType on Load. OnUCActivate needs Data4UC already set, since it loads the
 * factor table, re-applies the gas and then asks Data4UC to fill the grid. The Initialization
 * flag, raised during construction and activation, makes grid_InitializeRow skip its work and lets
 * SelectedGas raise its event even when unchanged.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Spirit.TranslationManager;
using static PRILANIX.Managers;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using VAlign = Infragistics.Win.VAlign;
using HAlign = Infragistics.Win.HAlign;

namespace PRILANIX
{
    public partial class ucTP3C2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Private fields
        /// <summary>
        /// Backing field for the Translator property; it is assigned only from outside through that
        /// property.
        /// </summary>
        private ITranslator trans;
        /// <summary>
        /// Drop-down bound to the emission-factor table; it serves as the value list of the
        /// ef_value column and is filtered by lime type before that cell activates.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraDropDown emissionFactors;

        /// <summary>
        /// Supplies the gas manager, the factor table, the grid data and every translated text;
        /// getText casts it to IData4UC, so it must be set before Load or any text refresh runs.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// True while the control is being built or reloaded; read and written through the
        /// Initialization property.
        /// </summary>
        bool initialization;
        /// <summary>
        /// Holds the shared Utilities instance taken in the constructor.
        /// </summary>
        Utilities util;

        /// <summary>
        /// Drop-down of land type and subcategory pairs, used as the value list of land_type_name;
        /// fillLandTypeUdd gives it its rows.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraDropDown uddLandTypes;
        #endregion
        #region Events

        /// <summary>
        /// Refreshes the fixed control labels and then the grid, drop-down and footer captions when
        /// the language changes.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Restyles the grid and then every column whose value list is itself a grid, such as the
        /// land-type and emission-factor drop-downs, so they match the new scheme.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
                foreach (UltraGridBand band in Grid.DisplayLayout.Bands)
                {
                    foreach (UltraGridColumn col in band.Columns)
                        if (col.ValueList != null && col.ValueList is UltraGridBase)
                            UltraUtilities.ApplyStyle2Grid(col.ValueList, e);

                }
            }


        }
        #endregion
        #region Properties

        /// <summary>
        /// Source of color-scheme and language events; kept so OnUCDeactivate can unsubscribe the
        /// same handlers.
        /// </summary>
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }
        #endregion
        #region Constructors

        /// <summary>
        /// Initialization is raised around setup so handlers that check it stay idle;
        /// InitializeComponent has to come first because the combo box it creates is wired below.
        /// </summary>
        public ucTP3C2(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            Initialization = true;
            InitializeComponent();
            util = Utilities.Instance;
            EventDistributor = eventDistributor;
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;

            // The factor drop-down is created here but only gets data in OnUCActivate; its
            // InitializeLayout handler sets up its columns once that data is bound.
            EmissionFactors = new UltraDropDown();
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);
            cbxGas.SelectedIndexChanged += new EventHandler(cbxGas_SelectedIndexChanged);
            // Gas items are shown by their FullName property.
            cbxGas.DisplayMember = "FullName";

            // The land-type drop-down starts empty; fillLandTypeUdd fills it during Load.
            uddLandTypes = new UltraDropDown();

            Initialization = false;
        }
        #endregion

        #region EmissionFactors_InitializeLayout
        /// <summary>
        /// Runs when the factor table is bound. Display and value both use the value column, so
        /// choosing a row writes the numeric factor into ef_value. gas_id is hidden and headers are
        /// translated before the style is applied.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            this.emissionFactors.DisplayMember = "value";
            this.emissionFactors.ValueMember = "value";

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            setEFColumnTexts(this.emissionFactors.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }
        #endregion EmissionFactors_InitializeLayout
        #region Public Properties
        /// <summary>
        /// While true, grid_InitializeRow returns early and SelectedGas raises its event even for
        /// an unchanged value.
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }
        /// <summary>
        /// Must be assigned before the control loads, since Load and getText read it without
        /// checking for null.
        /// </summary>
        public IData4WorksheetUC Data4UC { get { return data4UC; } set { data4UC = value; } }
        public ITranslator Translator { get { return trans; } set { trans = value; } }
        public UltraDropDown EmissionFactors { get { return emissionFactors; } set { emissionFactors = value; } }
        public UltraGrid Grid { get { return grid3C2; } }
        /// <summary>
        /// FuelTypes and GasWTS return null for this control.
        /// </summary>
        public ComboBox FuelTypes { get { return null; } }
        public ComboBox GasWTS { get { return null; } }
        public Button BtnRowSave { get { return btnRowSave; } }
        public Button BtnDelRows { get { return btnDelSelRows; } }
        public Button BtnUncertainties { get { return btnUncertainties; } }
        public string Sector { get { return lblSector.Text; } }
        public string Category
        {
            get { return lblCategory.Text; }
            // The setter trims the text, so a null value throws from Trim.
            set { lblCategory.Text = value.Trim(); }
        }
        public string Sheet { get { return lblSheet.Text; } }
        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            set { lblSubCategory.Text = value.Trim(); }
        }
        #endregion Public Properties

        #region Legends

        /// <summary>
        /// Each legend is fetched by numeric id through getText on every read, so it follows the
        /// current language.
        /// </summary>
        private string LegendLimeType
        {
            get { return this.getText(502); }
        }

        private string LegendLandType
        {
            get { return this.getText(834); }
        }

        private string LegendSubcategories
        {
            get { return this.getText(666); }
        }

        private string LegendCO2CEmmision
        {
            get { return this.getText(840); }
        }

        private string LegendCO2Emmision
        {
            get { return this.getText(163); }
        }

        /// <summary>
        /// Format places argument 1 first, then the newline from argument 0, then argument 2 in
        /// parentheses, giving a two-line caption such as X over (Y).
        /// </summary>
        private string LegendAmount
        {
            get { return String.Format("{1}{0}({2})", System.Environment.NewLine, this.getText(823), this.getText(824)); }
        }

        private string LegendEmissionFactor
        {
            get { return String.Format("{1}{0}({2})", System.Environment.NewLine, this.getText(220), this.getText(825)); }
        }

        /// <summary>
        /// Same two-line layout as LegendAmount, but the second text has no parentheses.
        /// </summary>
        private string LegendEmissions
        {
            get { return String.Format("{1}{0}{2}", System.Environment.NewLine, this.getText(826), this.getText(5157)); }
        }

        private string LegendEmissionsCO2
        {
            get { return String.Format("{1}{0}({2})", System.Environment.NewLine, this.getText(827), this.getText(828)); }
        }

        private string LegendRemark
        {
            get { return this.getText(144); }
        }

        private string LegendDefaultValue
        {
            get { return this.getText(452); }
        }

        private string NK
        {
            get { return this.getText(202); }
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

        private string LegendLimestone
        {
            get { return this.getText(829); }
        }
        private string LegendDolomite
        {
            get { return this.getText(830); }
        }


        #endregion

        #region Helper methods
        #region Land Type UDD

        /// <summary>
        /// Resets the table to four nullable columns, two ids and two names, matching the keys that
        /// customLandType2Row writes and udd_InitializeLayout hides or captions. Rows are cleared
        /// before columns so no earlier content remains.
        /// </summary>
        private void initializeLandTypeTable(DataTable table)
        {
            table.Clear();
            table.Columns.Clear();

            DataColumn colId = null;

            colId = new DataColumn("land_type_id", System.Type.GetType("System.Int32"));
            colId.AllowDBNull = true;
            table.Columns.Add(colId);

            colId = new DataColumn("custom_land_type_id", System.Type.GetType("System.Int32"));
            colId.AllowDBNull = true;
            table.Columns.Add(colId);

            colId = new DataColumn("land_type_name", System.Type.GetType("System.String"));
            colId.AllowDBNull = true;
            table.Columns.Add(colId);

            colId = new DataColumn("custom_land_type_name", System.Type.GetType("System.String"));
            colId.AllowDBNull = true;
            table.Columns.Add(colId);
        }

        /// <summary>
        /// Fills one drop-down row. A null land type or subcategory becomes id -1 with name
        /// (Total), the same marker that grid_InitializeRow and validateRow look for; passing null,
        /// null yields -1 and (Total) in both pairs.
        /// </summary>
        private void customLandType2Row(DataRow row, LandType lt, ICustomLandType iClt)
        {
            int idLt = -1;
            int idClt = -1;

            if (lt == null)
            {
                idLt = -1;
                row["land_type_id"] = idLt;
                row["land_type_name"] = "(Total)";
            }
            else
            {
                idLt = lt.Id;
                row["land_type_id"] = lt.Id;
                row["land_type_name"] = lt.ToString();
            }

            if (iClt == null)
            {
                idClt = -1;
                row["custom_land_type_id"] = idClt;
                row["custom_land_type_name"] = "(Total)";
            }
            else
            {
                idClt = iClt.Id;
                row["custom_land_type_id"] = iClt.Id;
                // The subcategory shows the custom name from its common data, while the land type
                // uses its ToString.
                row["custom_land_type_name"] = iClt.LandTypeCommonData.CustomName;
            }
        }

        /// <summary>
        /// Builds the land-type table: first a single (Total) row, then one row for each managed
        /// subcategory of each land type that MngLandType visits. Subcategories whose common data
        /// is not marked Managed are left out.
        /// </summary>
        private void fillLandTypeUdd()
        {
            DataTable tbl = new DataTable();
            initializeLandTypeTable(tbl);

            DataRow addingRow = tbl.NewRow();
            customLandType2Row(addingRow, null, null);
            tbl.Rows.Add(addingRow);
            MngLandType.LoopAndExecute(delegate(LandType landType)
            {
                foreach (ICustomLandType iclt in landType.ListCustomLandType)
                {
                    if (iclt.LandTypeCommonData.Managed)
                    {
                        addingRow = tbl.NewRow();
                        customLandType2Row(addingRow, landType, iclt);
                        tbl.Rows.Add(addingRow);
                    }
                }
            });

            // The layout handler is attached before binding so it runs for the new data; setting
            // DataSource to null first forces a fresh bind.
            uddLandTypes.InitializeLayout += new InitializeLayoutEventHandler(udd_InitializeLayout);
            uddLandTypes.DataSource = null;
            uddLandTypes.DataSource = tbl;
        }

        /// <summary>
        /// Acts only when raised by an UltraDropDown. Display and value are both land_type_name, so
        /// a pick writes the name into the grid cell; grid_CellListSelect then copies the ids and
        /// subcategory name.
        /// </summary>
        private void udd_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            if (!(sender is Infragistics.Win.UltraWinGrid.UltraDropDown))
                return;

            Infragistics.Win.UltraWinGrid.UltraDropDown udd = (Infragistics.Win.UltraWinGrid.UltraDropDown)sender;
            udd.DisplayMember = "land_type_name";
            udd.ValueMember = "land_type_name";

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["land_type_id"].Hidden = true;
            e.Layout.Bands[0].Columns["custom_land_type_id"].Hidden = true;

            setLandTypeColumnTexts(udd.DisplayLayout.Bands[0].Columns);

            // Merging equal land_type_name cells groups the subcategories of one land type under a
            // single gray cell.
            e.Layout.Bands[0].Columns["land_type_name"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["land_type_name"].MergedCellAppearance.TextVAlign = VAlign.Middle;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["land_type_name"], Color.LightGray);
            e.Layout.Bands[0].Columns["custom_land_type_name"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;

            UltraUtilities.ApplyStyle2Grid(udd, null);
        }

        /// <summary>
        /// Sorts the given columns by land type and then by subcategory.
        /// </summary>
        private void SortUddCustomLandTypes(Infragistics.Win.UltraWinGrid.ColumnsCollection cc)
        {
            cc["land_type_name"].SortIndicator = SortIndicator.Ascending;
            cc["custom_land_type_name"].SortIndicator = SortIndicator.Ascending;
        }

        /// <summary>
        /// Exists checks skip absent columns instead of throwing, so this can run on any column
        /// set.
        /// </summary>
        private void setLandTypeColumnTexts(Infragistics.Win.UltraWinGrid.ColumnsCollection cc)
        {
            if (cc.Exists("land_type_name"))
                cc["land_type_name"].Header.Caption = this.LegendLandType;

            if (cc.Exists("custom_land_type_name"))
                cc["custom_land_type_name"].Header.Caption = this.LegendSubcategories;
        }
        #endregion
        #region Grid

        /// <summary>
        /// Builds a three-level header over the bound columns: top groups carry short symbols such
        /// as M and EF, the middle level carries the translated column titles, and the bottom level
        /// holds the fields. Column headers are hidden so only these group captions show.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            #region Global setting
            // Error info on rows and cells lets notation-key and validation markers appear; new
            // rows are typed into a fixed add row at the top.
            e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            #endregion

            // GroupLayout is required for the nested groups and ParentGroup links set below.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            #region Groups (Level 1)
            e.Layout.Bands[0].Groups.Add("grpLandType", "");
            e.Layout.Bands[0].Groups.Add("grpCustomLandType", "");
            e.Layout.Bands[0].Groups.Add("grpLimeType", "");
            e.Layout.Bands[0].Groups.Add("grpM", "M");
            e.Layout.Bands[0].Groups.Add("grpEF", "EF");
            e.Layout.Bands[0].Groups.Add("grpE", this.LegendCO2CEmmision);
            e.Layout.Bands[0].Groups.Add("grpECO2", this.LegendCO2Emmision);
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            #endregion

            #region Columns (Level 2)
            // Each middle group is linked to its top group by ParentGroup; these keys must match
            // the ones setGridHeaderTexts looks up when the language changes.
            e.Layout.Bands[0].Groups.Add("grpColLandType", this.LegendLandType);
            e.Layout.Bands[0].Groups["grpColLandType"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpLandType"];

            e.Layout.Bands[0].Groups.Add("grpColCustomLandType", this.LegendSubcategories);
            e.Layout.Bands[0].Groups["grpColCustomLandType"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCustomLandType"];

            e.Layout.Bands[0].Groups.Add("grpColLimeType", this.LegendLimeType);
            e.Layout.Bands[0].Groups["grpColLimeType"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpLimeType"];

            e.Layout.Bands[0].Groups.Add("grpColM", LegendAmount);
            e.Layout.Bands[0].Groups["grpColM"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpM"];

            e.Layout.Bands[0].Groups.Add("grpColEF", LegendEmissionFactor);
            e.Layout.Bands[0].Groups["grpColEF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEF"];

            e.Layout.Bands[0].Groups.Add("grpColE", LegendEmissions);
            e.Layout.Bands[0].Groups["grpColE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];

            e.Layout.Bands[0].Groups.Add("grpColECO2", LegendEmissionsCO2);
            e.Layout.Bands[0].Groups["grpColECO2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpECO2"];

            e.Layout.Bands[0].Groups.Add("grpColDoc", "");
            e.Layout.Bands[0].Groups["grpColDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            #endregion

            #region Fields (Level 3)
            e.Layout.Bands[0].Groups.Add("fLandType", "");
            e.Layout.Bands[0].Groups["fLandType"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColLandType"];

            e.Layout.Bands[0].Groups.Add("fCustomLandType", "");
            e.Layout.Bands[0].Groups["fCustomLandType"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColCustomLandType"];

            e.Layout.Bands[0].Groups.Add("fLimeType", "");
            e.Layout.Bands[0].Groups["fLimeType"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColLimeType"];

            e.Layout.Bands[0].Groups.Add("fM", "");
            e.Layout.Bands[0].Groups["fM"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColM"];

            e.Layout.Bands[0].Groups.Add("fEF", "");
            e.Layout.Bands[0].Groups["fEF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColEF"];

            // The fE caption states the formula that the emissions column computes below.
            e.Layout.Bands[0].Groups.Add("fE", String.Format("{0} = M * EF", this.LegendCO2CEmmision));
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColE"];

            e.Layout.Bands[0].Groups.Add("fECO2", String.Format("{1} = {1} * 44/12", this.LegendCO2Emmision, this.LegendCO2CEmmision));
            e.Layout.Bands[0].Groups["fECO2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColECO2"];

            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColDoc"];
            #endregion

            #region Columns
            // Key and context columns are hidden; grid_AfterRowInsert fills ipcc_code,
            // country_code and gas_id for new rows, and the two ids come from the land-type
            // drop-down.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["country_code"].Hidden = true;
            e.Layout.Bands[0].Columns["land_type_id"].Hidden = true;
            e.Layout.Bands[0].Columns["custom_land_type_id"].Hidden = true;

            e.Layout.Bands[0].Columns["land_type_name"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fLandType"];
            e.Layout.Bands[0].Columns["land_type_name"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["land_type_name"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["land_type_name"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["land_type_name"].MergedCellAppearance.TextVAlign = VAlign.Middle;
            // The land type is chosen from uddLandTypes, and DropDownValidate rejects text that is
            // not in that list.
            e.Layout.Bands[0].Columns["land_type_name"].ValueList = uddLandTypes;
            e.Layout.Bands[0].Columns["land_type_name"].Style = ColumnStyle.DropDownValidate;

            e.Layout.Bands[0].Columns["custom_land_type_name"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fCustomLandType"];
            e.Layout.Bands[0].Columns["custom_land_type_name"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["custom_land_type_name"].CellAppearance.BackColor = Color.LightGray;
            // The subcategory cannot be typed; it is set only when a land type row is picked, in
            // grid_CellListSelect.
            e.Layout.Bands[0].Columns["custom_land_type_name"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;

            e.Layout.Bands[0].Columns["lime_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fLimeType"];
            e.Layout.Bands[0].Columns["lime_type"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["lime_type"].CellAppearance.BackColor = Color.LightGray;
            // The Exists check keeps the lime_type list from being added again if the layout is
            // initialized more than once.
            if (!e.Layout.ValueLists.Exists("lime_type"))
            {
                e.Layout.ValueLists.Add("lime_type");
                e.Layout.ValueLists["lime_type"].ValueListItems.Add("Limestone"); ;
                e.Layout.ValueLists["lime_type"].ValueListItems.Add("Dolomite"); ;
            }
            // Lime types are the fixed strings Limestone and Dolomite, which also drive the factor
            // filter in grid3C2_BeforeCellActivate.
            e.Layout.Bands[0].Columns["lime_type"].ValueList = e.Layout.ValueLists["lime_type"];
            e.Layout.Bands[0].Columns["lime_type"].Style = ColumnStyle.DropDownValidate;


            e.Layout.Bands[0].Columns["amount"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fM"];
            e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = HAlign.Right;
            // The amount editor carries a notation-key button on its right that runs
            // grid_Activity_NK_Click for the active row; MinValue 0 bars negative amounts.
            Infragistics.Win.EditorWithText ed = new Infragistics.Win.EditorWithText();
            Infragistics.Win.UltraWinEditors.EditorButton b = new Infragistics.Win.UltraWinEditors.EditorButton();
            b.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
            b.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Activity_NK_Click);
            ed.ButtonsRight.Add(b);
            e.Layout.Bands[0].Columns["amount"].Editor = ed;
            e.Layout.Bands[0].Columns["amount"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            e.Layout.Bands[0].Columns["amount"].Tag = UltraUtilities.ColumnTag.actvt_data;
            e.Layout.Bands[0].Columns["amount"].MinValue = 0;


            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fEF"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            // Factors are picked from the EmissionFactors drop-down, which is narrowed to the
            // row's lime type when the cell activates; MinValue 0 bars negative factors.
            e.Layout.Bands[0].Columns["ef_value"].ValueList = this.EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;


            // emissions is an unbound formula column: with amount 200 and ef_value 0.12 it shows
            // 24.
            Infragistics.Win.UltraWinGrid.UltraGridColumn column = e.Layout.Bands[0].Columns.Add("emissions");
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            column.CellAppearance.BackColor = Color.LightGreen;
            column.CellAppearance.TextHAlign = HAlign.Right;
            column.Formula = "[amount] * [ef_value]";
            column.Tag = UltraUtilities.ColumnTag.total;
            // A separate editor and button are created for emissions, wired to
            // grid_Emissions_NK_Click, so the two notation-key buttons act on different fields.
            ed = new Infragistics.Win.EditorWithText();
            b = new Infragistics.Win.UltraWinEditors.EditorButton();
            b.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
            b.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Emissions_NK_Click);
            ed.ButtonsRight.Add(b);
            column.Editor = ed;
            column.ButtonDisplayStyle = ButtonDisplayStyle.Always;

            // emissions_co2 scales emissions by 44/12; the 24 from the example above becomes 24 *
            // 44 / 12 = 88.
            column = e.Layout.Bands[0].Columns.Add("emissions_co2");
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fECO2"];
            column.CellAppearance.BackColor = Color.LightGreen;
            column.CellAppearance.TextHAlign = HAlign.Right;
            column.Formula = "[emissions] * 44 / 12";
            column.ButtonDisplayStyle = ButtonDisplayStyle.Always;
            column.Tag = UltraUtilities.ColumnTag.total_gg;

            // CreateActionButtons places its buttons under the fDoc group; q_nk, e_nk and
            // documentation stay bound but hidden, and the notation-key handlers still read q_nk
            // and e_nk by key.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            e.Layout.Bands[0].Columns["q_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            #endregion

            #region Summaries

            // Sums for amount, emissions and CO2 appear under their own columns in plain {0}
            // format; the footer caption is the translated text for the grid control.
            e.Layout.Bands[0].Summaries.Add("sum_amount", SummaryType.Sum, e.Layout.Bands[0].Columns["amount"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_amount"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissions_co2", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_co2"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions_co2"].DisplayFormat = "{0}";

            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(Grid);
            #endregion

            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // Fixed label heights give the two-line amount captions room: 100 for the title group
            // and 40 for the field group. Rows then sort by land type and subcategory, as SortGrid
            // repeats after each update.
            e.Layout.Bands[0].Groups["grpColM"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
            e.Layout.Bands[0].Groups["fM"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 40);
            e.Layout.Bands[0].Columns["land_type_name"].SortIndicator = SortIndicator.Ascending;
            e.Layout.Bands[0].Columns["custom_land_type_name"].SortIndicator = SortIndicator.Ascending;
        }

        /// <summary>
        /// Skipped while Initialization is true. Otherwise a land type or subcategory id of -1 has
        /// its name cell rewritten to (Total), any other id leaves the name as it is, and the q_nk
        /// and e_nk notation keys are applied to the row's cells.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (Initialization)
                return;

            // Names are written to the underlying DataRow, so the cast expects the grid to be
            // bound to DataRowView items.
            System.Data.DataRowView drv = (System.Data.DataRowView)e.Row.ListObject;

            if (Utilities.Convert2Int32OrDefault(e.Row.Cells["land_type_id"].Value, 0) == -1)
            {
                drv.Row["land_type_name"] = "(Total)";
            }
            if (Utilities.Convert2Int32OrDefault(e.Row.Cells["custom_land_type_id"].Value, 0) == -1)
            {
                drv.Row["custom_land_type_name"] = "(Total)";
            }

            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, e.Row.Cells["q_nk"].Value as string, e.Row.Cells["e_nk"].Value as string);
        }

        /// <summary>
        /// Hands the cell being left and the active row's notation keys to OnChangeCell each time
        /// focus moves off a cell.
        /// </summary>
        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["q_nk"].Value as string, Grid.ActiveRow.Cells["e_nk"].Value as string);
        }

        /// <summary>
        /// When a land type row is picked, copies its land type id, subcategory id and subcategory
        /// name into the grid row, since the drop-down's value carries only the name. Picking the
        /// (Total) row writes -1 into both ids.
        /// </summary>
        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
            if (e.Cell.Column.Key == "land_type_name")
            {
                if (!(e.Cell.ValueListResolved is Infragistics.Win.UltraWinGrid.UltraDropDown))
                    return;

                Infragistics.Win.UltraWinGrid.UltraDropDown uddValueList = (Infragistics.Win.UltraWinGrid.UltraDropDown)e.Cell.ValueListResolved;
                Infragistics.Win.UltraWinGrid.UltraGridRow selectedRow = uddValueList.SelectedRow;
                if (selectedRow == null)
                    return;

                int landTypeId = Convert.ToInt32(selectedRow.Cells["land_type_id"].Value);
                int customLandTypeId = Convert.ToInt32(selectedRow.Cells["custom_land_type_id"].Value);

                e.Cell.Row.Cells["land_type_id"].Value = landTypeId;
                e.Cell.Row.Cells["custom_land_type_id"].Value = customLandTypeId;
                e.Cell.Row.Cells["custom_land_type_name"].Value = selectedRow.Cells["custom_land_type_name"].Value;
            }
        }

        /// <summary>
        /// New rows take the current IPCC category, country and gas from SharedItems for the hidden
        /// key columns.
        /// </summary>
        private void grid_AfterRowInsert(object sender, RowEventArgs e)
        {
            e.Row.Cells["ipcc_code"].Value = SharedItems.Instance.IpccCategory.IpccCode;
            e.Row.Cells["country_code"].Value = SharedItems.Instance.Country.Code;
            e.Row.Cells["gas_id"].Value = SharedItems.Instance.Gas.Id;
        }

        /// <summary>
        /// Re-applies the sort after each committed row so an edited row moves into land type
        /// order.
        /// </summary>
        private void grid3C3_AfterRowUpdate(object sender, RowEventArgs e)
        {
            SortGrid();
        }

        /// <summary>
        /// Setting ascending sort indicators makes the grid sort by land type and then by
        /// subcategory.
        /// </summary>
        private void SortGrid()
        {
            this.Grid.DisplayLayout.Bands[0].Columns["land_type_name"].SortIndicator = SortIndicator.Ascending;
            this.Grid.DisplayLayout.Bands[0].Columns["custom_land_type_name"].SortIndicator = SortIndicator.Ascending;
        }

        /// <summary>
        /// Lets OnActivityNKClick act on q_nk and e_nk of the active row, then deactivates the
        /// active cell if it is still activated.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            UltraUtilities.OnActivityNKClick(this.Grid.ActiveRow, "q_nk", "e_nk");
            if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.Activated)
                this.Grid.ActiveCell.Activated = false;
        }

        /// <summary>
        /// Works like the activity button, but only e_nk is passed to OnEmissionNKClick.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(this.Grid.ActiveRow, "e_nk");
            if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.Activated)
                this.Grid.ActiveCell.Activated = false;
        }

        /// <summary>
        /// Validates on leaving an edited cell unless the edit is being cancelled or no cell is
        /// active. For land_type_name a failed validateRow shows a Retry/Cancel warning: Cancel
        /// rolls back the cell and row, Retry sets e.Cancel so editing stays in the cell. For
        /// lime_type a value already used on a matching row is refused.
        /// </summary>
        private void grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            if (e.CancellingEditOperation || Grid.ActiveCell == null)
                return;

            string errMsg = string.Empty;

            if (Grid.ActiveCell.Column.Key == "land_type_name")
            {
                if (!validateRow(out errMsg))
                {
                    // Two more translated lines are appended under the validation message before
                    // it is shown.
                    errMsg += String.Format("{0}{1}", System.Environment.NewLine, this.getText(1570));
                    errMsg += String.Format("{0}{1}", System.Environment.NewLine, this.getText(1571));

                    DialogResult result = System.Windows.Forms.MessageBox.Show(errMsg, this.getText(122), MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                    if (result == DialogResult.Cancel)
                    {
                        Grid.ActiveCell.CancelUpdate();
                        Grid.ActiveRow.CancelUpdate();
                    }
                    else
                        e.Cancel = true;
                }
            }
            else if (Grid.ActiveCell.Column.Key == "lime_type")
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, limeTypeExists, this.getText(1689));
            }
        }

        /// <summary>
        /// Returns true when another data row has the same land type, subcategory and value in the
        /// checked column, comparing displayed text without regard to case; two rows both land type
        /// A, (Total), Limestone match, while the same lime type under another subcategory does
        /// not.
        /// </summary>
        private bool limeTypeExists(UltraGridCell cell)
        {
            foreach (UltraGridRow oneRow in cell.Band.GetRowEnumerator(GridRowType.DataRow))
            {
                // The row's own index is skipped so a value never matches itself.
                if (oneRow.Index != cell.Row.Index
                    && oneRow.Cells["land_type_name"].Text.ToLower() == cell.Row.Cells["land_type_name"].Text.ToLower()
                    && oneRow.Cells["custom_land_type_name"].Text.ToLower() == cell.Row.Cells["custom_land_type_name"].Text.ToLower()
                    && oneRow.Cells[cell.Column.Key].Text.ToLower() == cell.Text.ToLower())
                    return true;
            }

            return false;
        }
        #endregion
        #endregion

        #region UC events
        #region Sheet
        /// <summary>
        /// The gas list is limited to one item, CO2 looked up by formula through Data4UC.MngGas;
        /// setting index 0 raises cbxGas_SelectedIndexChanged and so SelectedGasChanged. The
        /// land-type drop-down is filled last.
        /// </summary>
        private void ucTP3C3_Load(object sender, EventArgs e)
        {
            changeStaticTexts();

            cbxGas.Items.Clear();
            cbxGas.Items.Add(Data4UC.MngGas.GetItem("Formulae", "CO2"));
            if (cbxGas.Items.Count > 0)
                cbxGas.SelectedIndex = 0;

            this.changeStaticTexts();

            fillLandTypeUdd();
        }

        /// <summary>
        /// Reloads the factor table from GetEFTable(null) and re-applies the gas with
        /// Initialization set, so SelectedGasChanged fires even for the same gas. Initialization is
        /// cleared before FillData, so any InitializeRow events it causes are handled fully.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            EmissionFactors.DataSource = null;
            EmissionFactors.DataSource = Data4UC.GetEFTable(null);
            cbxGas_SelectedIndexChanged(null, null);
            Initialization = false;
            Data4UC.FillData(this);
        }

        /// <summary>
        /// After this, language and color changes no longer reach the control; OnUCActivate does
        /// not subscribe again.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        /// Also called with null arguments from OnUCActivate; an item that is not a Gas sets
        /// SelectedGas to null through the as cast.
        /// </summary>
        private void cbxGas_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedGas = cbxGas.SelectedItem as Gas;
            changeDynamicTexts();
        }
        #endregion
        #endregion

        #region IGasControl

        /// <summary>
        /// Only the row-save button, hidden in the layout, follows the enabled flag.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }
        #endregion

        #region IData3UC methods

        #region message texts
        /// <summary>
        /// Both overloads cast Data4UC to IData4UC, so an object that does not implement it throws
        /// InvalidCastException.
        /// </summary>
        private string getText(int id)
        {
            return ((IData4UC)Data4UC).getText(id);
        }

        private string getText(System.Windows.Forms.Control ctrl)
        {
            return ((IData4UC)Data4UC).getText(ctrl);
        }

        /// <summary>
        /// Re-reads each fixed label by its control and adds ": " after the legend labels; the
        /// time-series button text is fetched by id instead.
        /// </summary>
        private void changeStaticTexts()
        {

            this.gbxWorksheet.Text = getText(this.gbxWorksheet);
            this.lblLegendSector.Text = String.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = String.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = String.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = String.Format("{0}: ", getText(this.lblLegendSheet));
            this.gbxData.Text = getText(this.gbxData);
            this.btnUncertainties.Text = getText(this.btnUncertainties);
            this.btnDelSelRows.Text = this.getText(this.btnDelSelRows);
            this.btnRowSave.Text = getText(this.btnRowSave);
            this.lblGas.Text = getText(this.lblGas);
            btnTSEntry.Text = this.getText(1242);
        }

        /// <summary>
        /// Every step first checks that the layout, bands and groups or columns exist, so it can
        /// run before the grids are bound, such as from Load when the gas is first selected.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                // Refiring InitializeRow re-runs grid_InitializeRow for every row so (Total) names
                // and notation markers are redone.
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
            }

            if (uddLandTypes.DisplayLayout != null && uddLandTypes.DisplayLayout.Bands != null && uddLandTypes.DisplayLayout.Bands.Count > 0 && uddLandTypes.DisplayLayout.Bands[0].Columns != null)
                setLandTypeColumnTexts(uddLandTypes.DisplayLayout.Bands[0].Columns);

            if (emissionFactors.DisplayLayout != null && emissionFactors.DisplayLayout.Bands != null && emissionFactors.DisplayLayout.Bands.Count > 0 && emissionFactors.DisplayLayout.Bands[0].Columns != null)
                setEFColumnTexts(emissionFactors.DisplayLayout.Bands[0].Columns);

        }

        /// <summary>
        /// Re-applies the captions grid_InitializeLayout set, by the same group keys, skipping any
        /// group that is absent.
        /// </summary>
        private void setGridHeaderTexts(Infragistics.Win.UltraWinGrid.GroupsCollection gc)
        {
            if (gc.Exists("grpE"))
                gc["grpE"].Header.Caption = LegendCO2CEmmision;
            if (gc.Exists("grpECO2"))
                gc["grpECO2"].Header.Caption = LegendCO2Emmision;

            if (gc.Exists("grpColLandType"))
                gc["grpColLandType"].Header.Caption = this.LegendLandType;
            if (gc.Exists("grpColCustomLandType"))
                gc["grpColCustomLandType"].Header.Caption = this.LegendSubcategories;
            if (gc.Exists("grpColM"))
                gc["grpColM"].Header.Caption = LegendAmount;
            if (gc.Exists("grpColEF"))
                gc["grpColEF"].Header.Caption = LegendEmissionFactor;
            if (gc.Exists("grpColE"))
                gc["grpColE"].Header.Caption = LegendEmissions;
            if (gc.Exists("grpColECO2"))
                gc["grpColECO2"].Header.Caption = LegendEmissionsCO2;

            if (gc.Exists("fE"))
                gc["fE"].Header.Caption = String.Format("{0} = M * EF", this.LegendCO2CEmmision);
            if (gc.Exists("fECO2"))
                gc["fECO2"].Header.Caption = String.Format("{1} = {1} * 44/12", this.LegendCO2Emmision, this.LegendCO2CEmmision);

        }

        /// <summary>
        /// Captions whichever factor drop-down columns exist: lime type, default value and remark.
        /// </summary>
        private void setEFColumnTexts(Infragistics.Win.UltraWinGrid.ColumnsCollection cc)
        {
            if (cc.Exists("lime_type"))
                cc["lime_type"].Header.Caption = LegendLimeType;
            if (cc.Exists("value"))
                cc["value"].Header.Caption = this.LegendDefaultValue;
            if (cc.Exists("remark"))
                cc["remark"].Header.Caption = this.LegendRemark;
        }
        #endregion

        #region selected gas event
        /// <summary>
        /// Raised when SelectedGas is given a different gas, or any gas while Initialization is
        /// true.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Wraps only the gas in GasArgs; with no subscribers nothing is raised.
        /// </summary>
        private void RaiseSelectedGasChanged(Gas gas)
        {
            if (SelectedGasChanged != null)
                SelectedGasChanged(this, new GasArgs()
                {
                    SelectedGas = gas
                });
        }

        private Gas selectedGas;

        public Gas SelectedGas
        {
            get
            {
                return selectedGas;
            }
            private set
            {
                // Equal values are ignored unless Initialization is set, which makes a reload
                // notify listeners again.
                if (selectedGas != value || Initialization)
                {
                    selectedGas = value;
                    RaiseSelectedGasChanged(selectedGas);
                }
            }
        }
        #endregion

        /// <summary>
        /// Before an ef_value cell activates, filters the factor drop-down to rows whose lime_type
        /// equals this row's lime type, so only matching factors are offered.
        /// </summary>
        private void grid3C2_BeforeCellActivate(object sender, CancelableCellEventArgs e)
        {
            if (e.Cell.Column.Key == "ef_value")
            {
                String lime_type = Convert.ToString(e.Cell.Row.Cells["lime_type"].Value);
                UltraUtilities.ApplyGenericFilter(
                        EmissionFactors.DisplayLayout.Bands[0],
                        "lime_type",
                        lime_type,
                        true);
            }
        }

        /// <summary>
        /// Opens the time-series form modally for this control and the shared worksheet, then calls
        /// OnUCActivate so the factor table and grid are reloaded after the dialog closes.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry frm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frm.ShowDialog(this);
            this.OnUCActivate();
        }

        /// <summary>
        /// Keeps a (Total) land type apart from named ones. If the active cell holds (Total), every
        /// other row must be (Total) too; if it holds a name, no other row may be (Total). With
        /// rows (Total) and X, setting a third row to (Total) fails on X, while setting it to Y
        /// fails on the (Total) row.
        /// </summary>
        private bool validateRow(out string errMsg)
        {
            errMsg = string.Empty;

            // With no active cell there is nothing to compare, so the check passes.
            if (this.Grid.ActiveCell == null)
                return true;

            
            foreach (UltraGridRow row in this.Grid.Rows)
            {
                if (row.Index != this.Grid.ActiveCell.Row.Index)
                {
                    if (this.Grid.ActiveCell.Text == "(Total)")
                    {
                        if (row.Cells["land_type_name"].Value.ToString() == "(Total)")
                        {
                            continue;
                        }
                        else
                        {
                            errMsg = this.getText(1687);
                            return false;
                        }
                    }

                    if (row.Cells["land_type_name"].Value.ToString() == "(Total)")
                    {
                        errMsg = this.getText(1688);
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion
    }
}
