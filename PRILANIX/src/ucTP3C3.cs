/*
 * Provides a worksheet editor whose grid rows each pick a land type and subcategory, take an
 * amount and an emission factor, and show two computed emission columns with column sums in the
 * footer. The constructor creates the emission-factor and land-type drop-downs. Load fills the
 * texts, the one-item gas list and the land-type list, and OnUCActivate binds the emission-factor
 * table and asks Data4UC to fill the grid. The Initialization flag, raised during construction and
 * activation, skips per-row setup and forces the gas event to fire. Every visible text is looked
 * up through Data4UC, so Data4UC must be assigned before Load and is read again on each language
 * change.
 */
using System;
using static PRILANIX.Managers;
using MimeVex.Common.Events;
using Spirit.TranslationManager;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using PRILANIX.Properties;
using MimeVex.Common.Events.Args;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

namespace PRILANIX
    {
    public class ucTP3C3 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
        {
        /// <summary>
        /// Backing field for Translator; nothing else in this class reads it.
        /// </summary>
        private ITranslator trans;
        /// <summary>
        /// Backing field for EmissionFactors; it is replaced in the constructor by a new drop-down
        /// whose InitializeLayout handler sets captions and hides the gas id.
        /// </summary>
        UltraDropDown emissionFactors;
        /// <summary>
        /// Set from outside through Data4UC. Every getText call, Load, OnUCActivate and the legend
        /// properties dereference it, so it must be assigned before the control loads or translates
        /// anything.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// True while the control is being built or re-activated. grid_InitializeRow returns early
        /// while it is set, and the SelectedGas setter raises its event even for an unchanged gas.
        /// </summary>
        private bool initialization = false;
        private Utilities util;

        /// <summary>
        /// Value list for the land_type_name grid column. It is created in the constructor and
        /// bound to a fresh table in fillLandTypeUdd on Load.
        /// </summary>
        UltraDropDown uddLandTypes;

        public IData4WorksheetUC Data4UC { get { return data4UC; } set { data4UC = value; } }
        /// <summary>
        /// Raised by the SelectedGas setter through RaiseSelectedGasChanged.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Keeps Initialization true across the whole setup, subscribes to the distributor's color
        /// and language events, and wires the gas combo handler. The combo handler must exist
        /// before Load so that selecting index 0 there runs cbxGas_SelectedIndexChanged.
        /// </summary>
        public ucTP3C3(IEventDistributor eventDistributor)
            : base()
            {
            Initialization = true;

            // initialize singletons and controls
            InitializeComponent();
            util = Utilities.Instance;
            EventDistributor = eventDistributor;

            // register for application events
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;

            //register for initializing method for the drop down menu for the EF grid
            this.EmissionFactors = 
                new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.EmissionFactors.InitializeLayout += 
                new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.EmissionFactors_InitializeLayout);

            // Wired here rather than in InitializeComponent, so Load's SelectedIndex = 0 already
            // goes through this handler.
            cbxGas.SelectedIndexChanged += new EventHandler(this.cbxGas_SelectedIndexChanged);
            // Gas items are shown by their FullName property.
            cbxGas.DisplayMember = "FullName";

            uddLandTypes = new UltraDropDown();
            Initialization = false;
            }

        #region Eventhandling
        /// <summary>
        /// Static texts first, then the grid, drop-down captions and footer that depend on the
        /// current layout.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
            {
            changeStaticTexts();
            changeDynamicTexts();
            }
        /// <summary>
        /// Restyles the grid and every column value list that is itself a grid. That covers the
        /// land-type and emission-factor drop-downs, because both are UltraDropDown instances
        /// assigned as value lists in grid_InitializeLayout.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
            {
            if (Grid != null)
                {
                UltraUtilities.ApplyStyle2Grid(Grid, e);

                foreach (UltraGridBand band in Grid.DisplayLayout.Bands)
                    {
                    foreach (UltraGridColumn col in band.Columns)
                        {
                        if (col.ValueList != null && col.ValueList is UltraGridBase)
                            {
                            UltraUtilities.ApplyStyle2Grid(col.ValueList, e);
                            }
                        }
                    } //for each band
                } //if not null
            } //OnColorSchemeChanged


        /// <summary>
        /// Runs when a table is bound to EmissionFactors in OnUCActivate. The bound table must have
        /// "value" and "gas_id" columns; "value" is both shown and stored, so an ef_value cell
        /// receives the chosen number itself.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
            {
            this.EmissionFactors.DisplayMember = "value";
            this.EmissionFactors.ValueMember = "value";
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;

            // Captions come from the same helper that changeDynamicTexts uses, so a later language
            // change relabels these columns the same way.
            setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
            
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
            }

        #endregion

        #region Properties

        /// <summary>
        /// Plain flag with no side effects; only the code that reads it changes its behavior.
        /// </summary>
        public bool Initialization
            {
            get { return this.initialization; }
            set { this.initialization = value; }
            }

        public ITranslator Translator { get { return trans; } set { trans = value; } }
        public UltraDropDown EmissionFactors
            {
            get { return this.emissionFactors; }
            set { this.emissionFactors = value; }
            }
        /// <summary>
        /// Exposes the designer grid; most handlers go through this property instead of the field.
        /// </summary>
        public UltraGrid Grid { get { return grid3C3; } }
        /// <summary>
        /// Always returns null.
        /// </summary>
        public ComboBox FuelTypes { get { return null; } }
        /// <summary>
        /// Always returns null.
        /// </summary>
        public ComboBox GasWTS { get { return null; } }
        public Button BtnRowSave { get { return btnRowSave; } }
        public Button BtnDelRows { get { return btnDelSelRows; } }
        public Button BtnUncertainties { get { return btnUncertainties; } }
        /// <summary>
        /// Reads the designer label text.
        /// </summary>
        public string Sector { get { return lblSector.Text; } }
        /// <summary>
        /// The setter trims the value before it is shown, so leading or trailing spaces from the
        /// caller are dropped.
        /// </summary>
        public string Category { get { return lblCategory.Text; } set { lblCategory.Text = value.Trim(); } }
        public string Sheet { get { return lblSheet.Text; } }
        /// <summary>
        /// The setter trims in the same way as Category.
        /// </summary>
        public string SubCategory { get { return lblSubCategory.Text; } set { lblSubCategory.Text = value.Trim(); } }

        /// <summary>
        /// The legend properties look the text up on every access, so their results follow the
        /// current language without any caching.
        /// </summary>
        private string LegendLandType { get { return getText(834); } }
        private string LegendSubcategories { get { return getText(666); } }
        private string LegendCO2CEmmision { get { return getText(840); } }
        private string LegendCO2Emmision { get { return getText(163); } }
        /// <summary>
        /// Puts the first text on one line and the second in parentheses on the next: with texts
        /// "A" and "B" the result is "A", a newline, then "(B)".
        /// </summary>
        private string LegendAmount { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(898), getText(824)); } } 
        private string LegendEmissionFactor { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(220), getText(899)); } }
        /// <summary>
        /// Same layout as LegendAmount but with no parentheses around the second text.
        /// </summary>
        private string LegendEmissions { get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(900), getText(5157)); } }
        private string LegendEmissionsCO2 { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(901), getText(828)); } }
        private string LegendRemark { get { return getText(144); } }
        private string LegendDefaultValue { get { return getText(452); } }

        /// <summary>
        /// The notation-key texts are also looked up on every access.
        /// </summary>
        private string NK { get { return getText(202); } }
        private string MissingValue { get { return getText(166); } }
        private string Confidential { get { return getText(238); } }
        private string NotOccuring { get { return getText(239); } }
        private string IncludedElsewhere { get { return getText(237); } }
        private string NotEstimated { get { return getText(214); } }

        private string LegendLimestone { get { return getText(829); } }
        private string LegendDolomite { get { return getText(830); } }


        /// <summary>
        /// Gets or sets the event distributor.
        /// </summary>
        /// <value>The event distributor.</value>
        private IEventDistributor EventDistributor
            {
            get; set;
            }
        #endregion

        #region Helpers
        /// <summary>
        /// Resets the given table to four nullable columns: two Int32 ids and two names. These are
        /// the columns customLandType2Row writes and udd_InitializeLayout hides or captions. Both
        /// rows and columns are cleared, so a reused table loses its old schema.
        /// </summary>
        private void initializeLandTypeTable(DataTable table)
            {
            table.Clear();
            table.Columns.Clear();

            DataColumn col = null;
            col = new DataColumn("land_type_id", Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            table.Columns.Add(col);

            col = new DataColumn("custom_land_type_id", Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            table.Columns.Add(col);

            col = new DataColumn("land_type_name", Type.GetType("System.String"));
            col.AllowDBNull = true;
            table.Columns.Add(col);

            col = new DataColumn("custom_land_type_name", Type.GetType("System.String"));
            col.AllowDBNull = true;
            table.Columns.Add(col);            
            } //initializeTable()

        /// <summary>
        /// Writes one drop-down row. A null land type or custom land type becomes id -1 with the
        /// name "(Total)", which is the marker grid_InitializeRow and validateRow look for. Every
        /// row therefore has both ids set, never DBNull, so grid_CellListSelect can convert them
        /// directly.
        /// </summary>
        private void customLandType2Row(DataRow row, LandType lt, ICustomLandType iClt)
            {
            int ltID = -1;
            int iCltID = -1;

            if (lt == null)
                {
                ltID = -1;
                row["land_type_id"] = ltID;
                row["land_type_name"] = "(Total)";
                }
            else
                {
                ltID = lt.Id;
                row["land_type_id"] = lt.Id;
                // The land type's ToString result is the name the grid cell later stores, because
                // the drop-down's value member is this name column.
                row["land_type_name"] = lt.ToString();
                }

            if (iClt == null)
                {
                iCltID = -1;
                row["custom_land_type_id"] = iCltID;
                row["custom_land_type_name"] = "(Total)";
                }
            else
                {
                iCltID = iClt.Id;
                row["custom_land_type_id"] = iClt.Id;
                // The subcategory name comes from the custom land type's common data, not from its
                // own ToString.
                row["custom_land_type_name"] = iClt.LandTypeCommonData.CustomName;
                }
            } //customLandType2Row()

        /// <summary>
        /// Builds the land-type list. The first row is the (-1, "(Total)", -1, "(Total)") entry,
        /// followed by one row per managed custom land type of each land type the manager visits.
        /// Unmanaged custom types are left out. With two land types holding one and two managed
        /// subtypes, the table has four rows.
        /// </summary>
        private void fillLandTypeUdd()
            {
            DataTable tbl = new DataTable();
            initializeLandTypeTable(tbl);            

            DataRow addingRow = tbl.NewRow();
            customLandType2Row(addingRow, null, null);
            tbl.Rows.Add(addingRow);
            // The delegate runs once per land type and appends its managed subtypes, in the order
            // the manager and its lists give them.
            Managers.MngLandType.LoopAndExecute(delegate(LandType landType)
                {                
                foreach (ICustomLandType iCustomLandType in landType.ListCustomLandType)
                    {
                    if (iCustomLandType.LandTypeCommonData.Managed)
                        {
                        addingRow = tbl.NewRow();
                        customLandType2Row(addingRow, landType, iCustomLandType);
                        tbl.Rows.Add(addingRow);
                        }
                    }
                }
            );
                        

            // add initialize layout                        
            uddLandTypes.InitializeLayout += new InitializeLayoutEventHandler(udd_InitializeLayout);
            // The data source is cleared before the new table is assigned, so the drop-down
            // rebinds and raises InitializeLayout for the new table.
            uddLandTypes.DataSource = null;
            uddLandTypes.DataSource = tbl;
            } //fillLandTypeUdd()

        /// <summary>
        /// Shared layout handler for the land-type drop-down. It returns at once for any sender
        /// that is not an UltraDropDown.
        /// </summary>
        private void udd_InitializeLayout(object sender, InitializeLayoutEventArgs e)
            {
            if (!(sender is UltraDropDown))
                {
                return;
                }

            UltraDropDown resultUdd = (UltraDropDown)sender;
            // Display and value are both the land-type name, so the grid cell stores only the
            // name. The matching ids are copied into the grid row separately in
            // grid_CellListSelect.
            resultUdd.DisplayMember = "land_type_name";
            resultUdd.ValueMember = "land_type_name";

            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["land_type_id"].Hidden = true;
            e.Layout.Bands[0].Columns["custom_land_type_id"].Hidden = true;

            setLandTypeColumnTexts(resultUdd.DisplayLayout.Bands[0].Columns);
            // Merging shows consecutive rows with the same land-type name as one cell, so the
            // subcategories sit under one label.
            e.Layout.Bands[0].Columns["land_type_name"].MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["land_type_name"].MergedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["land_type_name"], Color.LightGray);
            // Subcategory names may wrap onto several lines inside their cell.
            e.Layout.Bands[0].Columns["custom_land_type_name"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;

            UltraUtilities.ApplyStyle2Grid(resultUdd, null);
            } //udd_InitializeLayout()

        /// <summary>
        /// Marks both name columns for ascending sort in the given collection, land type first and
        /// then subcategory.
        /// </summary>
        private void SortUddCustomLandTypes(ColumnsCollection cc)
            {
            cc["land_type_name"].SortIndicator = SortIndicator.Ascending;
            cc["custom_land_type_name"].SortIndicator = SortIndicator.Ascending;
            } //SortUddCustomLandTypes()

        /// <summary>
        /// Sets captions only for columns that exist, so it works on any column set.
        /// </summary>
        private void setLandTypeColumnTexts(ColumnsCollection cc)
            {
            if (cc.Exists("land_type_name"))
                {
                cc["land_type_name"].Header.Caption = LegendLandType;
                }
            if (cc.Exists("custom_land_type_name"))
                {
                cc["custom_land_type_name"].Header.Caption = LegendSubcategories;
                }
            } //setLandTypeColumnTexts()

        /// <summary>
        /// Builds a three-level header layout. Each top-level group (grpLandType, grpM, ...) holds
        /// a captioned group (grpCol...), which holds an inner group (f...) that carries the
        /// columns. Column headers are turned off, so only these group headers are visible. The
        /// bound table must provide every key used here, from record_id to documentation, because
        /// each is fetched by key.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
            {
            #region set display behavior
            e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            // New rows are entered through a template row at the bottom; grid_AfterRowInsert then
            // stamps their hidden key values.
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.TemplateOnBottom;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            e.Layout.Bands[0].RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;
            e.Layout.Bands[0].Groups.Add("grpLandType", "");
            e.Layout.Bands[0].Groups.Add("grpCustomLandType", "");
            e.Layout.Bands[0].Groups.Add("grpM", "M");
            e.Layout.Bands[0].Groups.Add("grpEF", "EF");
            // grpE and grpECO2 get translated captions here, while grpM and grpEF keep the fixed
            // letters "M" and "EF"; setGridHeaderTexts later refreshes only the translated ones.
            e.Layout.Bands[0].Groups.Add("grpE", LegendCO2CEmmision);
            e.Layout.Bands[0].Groups.Add("grpECO2", LegendCO2Emmision);
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            e.Layout.Bands[0].Groups.Add("grpColLandType", LegendLandType);
            e.Layout.Bands[0].Groups["grpColLandType"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpLandType"];

            e.Layout.Bands[0].Groups.Add("grpColCustomLandType", LegendSubcategories);
            e.Layout.Bands[0].Groups["grpColCustomLandType"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCustomLandType"];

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

            // Create a subgroup inside the "ColumnHeaderGroup" that will contain
            // all of the pre-existing columns
            e.Layout.Bands[0].Groups.Add("fLandType", "");
            e.Layout.Bands[0].Groups["fLandType"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColLandType"];

            e.Layout.Bands[0].Groups.Add("fCustomLandType", "");
            e.Layout.Bands[0].Groups["fCustomLandType"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColCustomLandType"];
            
            e.Layout.Bands[0].Groups.Add("fM", "");
            e.Layout.Bands[0].Groups["fM"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColM"];

            e.Layout.Bands[0].Groups.Add("fEF", "");
            e.Layout.Bands[0].Groups["fEF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColEF"];

            // The inner header spells out the formula of the column below it, matching
            // e01.Formula.
            e.Layout.Bands[0].Groups.Add("fE", string.Format("{0} = M * EF", LegendCO2CEmmision));
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColE"];

            e.Layout.Bands[0].Groups.Add("fECO2", string.Format("{0} = {1} * 44/12", LegendCO2Emmision, LegendCO2CEmmision));
            e.Layout.Bands[0].Groups["fECO2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColECO2"];

            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColDoc"];

            // hide key fields
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["country_code"].Hidden = true;
            e.Layout.Bands[0].Columns["land_type_id"].Hidden = true;
            e.Layout.Bands[0].Columns["custom_land_type_id"].Hidden = true;
            #endregion

            #region Set Grid Columns
            //############### LAND TYPE ###############
            e.Layout.Bands[0].Columns["land_type_name"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fLandType"];
            e.Layout.Bands[0].Columns["land_type_name"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Columns["land_type_name"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["land_type_name"].MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["land_type_name"].MergedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[0].Columns["land_type_name"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            // Land type is picked only from the list; the choice also sets the hidden ids and the
            // subcategory through grid_CellListSelect.
            e.Layout.Bands[0].Columns["land_type_name"].ValueList = uddLandTypes;
            
            //############### CUSTOM LAND TYPE SUBCATEGORY ###############
            e.Layout.Bands[0].Columns["custom_land_type_name"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fCustomLandType"];
            e.Layout.Bands[0].Columns["custom_land_type_name"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Columns["custom_land_type_name"].CellAppearance.BackColor = Color.LightGray;
            // The subcategory cannot be typed in; it changes only through the land-type selection.
            e.Layout.Bands[0].Columns["custom_land_type_name"].CellActivation = Activation.NoEdit;

            //############### AMOUNT ###############            
            e.Layout.Bands[0].Columns["amount"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fM"];
            e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = HAlign.Right;
            // The amount cell gets a text editor with a notation-key button on its right. The
            // button is shown once the cell is activated, and clicking it runs
            // grid_Activity_NK_Click for the active row.
            EditorWithText ewt = new EditorWithText();
            EditorButton btnNotationKey = new EditorButton();
            btnNotationKey.Appearance.Image = Resources.NotationKey;
            btnNotationKey.Click += new EditorButtonEventHandler(grid_Activity_NK_Click);
            ewt.ButtonsRight.Add(btnNotationKey);
            e.Layout.Bands[0].Columns["amount"].Editor = ewt;
            e.Layout.Bands[0].Columns["amount"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.OnCellActivate;
            e.Layout.Bands[0].Columns["amount"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // The grid applies a lower bound of 0 to amounts.
            e.Layout.Bands[0].Columns["amount"].MinValue = 0;
            
            //############# EF ###############
            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fEF"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            // The emission-factor drop-down is attached as a value list, and the ef_value column
            // also has a lower bound of 0.
            e.Layout.Bands[0].Columns["ef_value"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            
            //############ EMISSIONS ###########
            UltraGridColumn e01 = e.Layout.Bands[0].Columns.Add("emissions");
            e01.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            e01.CellAppearance.BackColor = Color.LightGreen;
            e01.CellAppearance.TextHAlign = HAlign.Right;
            e01.Formula = "[amount] * [ef_value]";
            e01.Tag = UltraUtilities.ColumnTag.total;
            
            // A new editor and button are built here, so the emissions column's notation-key click
            // goes to grid_Emissions_NK_Click rather than the amount handler.
            ewt = new EditorWithText();
            btnNotationKey = new EditorButton();
            btnNotationKey.Appearance.Image = Resources.NotationKey;
            btnNotationKey.Click += new EditorButtonEventHandler(grid_Emissions_NK_Click);
            ewt.ButtonsRight.Add(btnNotationKey);
            e01.Editor = ewt;
            e01.ButtonDisplayStyle = ButtonDisplayStyle.OnCellActivate;

            //############ EMISSIONS CO2 ###########
            UltraGridColumn e01Conv = e.Layout.Bands[0].Columns.Add("emissions_co2");
            e01Conv.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fECO2"];
            e01Conv.CellAppearance.BackColor = Color.LightGreen;
            e01Conv.CellAppearance.TextHAlign = HAlign.Right;
            e01Conv.Formula = "[emissions] * 44 / 12";
            e01Conv.ButtonDisplayStyle = ButtonDisplayStyle.OnCellActivate;
            e01Conv.Tag = UltraUtilities.ColumnTag.total_gg;

            // Adds the row action buttons under the fDoc group.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            
            // The two notation-key columns and the documentation column are hidden; the notation
            // keys are still read from the row cells by the row, cell and button handlers.
            e.Layout.Bands[0].Columns["q_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;


            #endregion
            #region Set Summaries
            // Footer sums for amount and both computed columns, shown with the plain "{0}" format.
            e.Layout.Bands[0].Summaries.Add("sum_amount", SummaryType.Sum, e.Layout.Bands[0].Columns["amount"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_amount"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";
            /* For "CO2 Emissions Equivalent (Gg)" */
            e.Layout.Bands[0].Summaries.Add("sum_emissions_co2", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_co2"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions_co2"].DisplayFormat = "{0}";
            // The footer caption is the text registered for the grid control, and
            // changeDynamicTexts refreshes it.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            #endregion
            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // Fixed label heights for the amount's captioned and inner groups.
            e.Layout.Bands[0].Groups["grpColM"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);            
            e.Layout.Bands[0].Groups["fM"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 40);
            
            // Rows start sorted by land type and then subcategory; grid3C3_AfterRowUpdate applies
            // the same order again after each edit.
            e.Layout.Bands[0].Columns["land_type_name"].SortIndicator = SortIndicator.Ascending;
            e.Layout.Bands[0].Columns["custom_land_type_name"].SortIndicator = SortIndicator.Ascending;
            } //grid initializelayout


        /// <summary>
        /// Skipped while Initialization is true. Otherwise it writes "(Total)" into the underlying
        /// data row for each id equal to -1, then lets the shared helper apply the row's notation
        /// keys and error marks. Because 0 is passed as the default, only an id that converts to
        /// exactly -1 counts as a total.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
            {
            if (Initialization == true)
                {
                return;
                }

            DataRowView rowView = (DataRowView)e.Row.ListObject;

            if (Utilities.Convert2Int32OrDefault(e.Row.Cells["land_type_id"].Value, 0) == -1)
                {
                // The name is written to the DataRow behind the grid row, so the total label comes
                // from the id, not from whatever name was stored.
                rowView.Row["land_type_name"] = "(Total)";
                }

            if (Utilities.Convert2Int32OrDefault(e.Row.Cells["custom_land_type_id"].Value, 0) == -1)
                {
                rowView.Row["custom_land_type_name"] = "(Total)";
                }

            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, rowView.Row, e.Row.Cells["q_nk"].Value as string, e.Row.Cells["e_nk"].Value as string);
            }//grid_InitializeRow()


        /// <summary>
        /// Hands the cell being left, and its row's two notation keys, to the shared change
        /// handler.
        /// </summary>
        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e)
                        {
            UltraUtilities.OnChangeCell(this.Grid.ActiveCell, this.Grid.ActiveRow.Cells["q_nk"].Value as string, this.Grid.ActiveRow.Cells["e_nk"].Value as string);
            } //grid_BeforeCellDeactivate


        /// <summary>
        /// Runs only for a list pick in land_type_name whose resolved value list is an
        /// UltraDropDown with a selected row. It copies the chosen row's two ids and subcategory
        /// name into the grid row, because the cell value itself carries only the land-type name.
        /// </summary>
        private void grid_CellListSelect(object sender, CellEventArgs e)
            {
            if (e.Cell.Column.Key != "land_type_name")
                {
                return;
                }

            if (!(e.Cell.ValueListResolved is UltraDropDown))
                {
                return;
                }

            UltraDropDown resultUdd = (UltraDropDown)e.Cell.ValueListResolved;            
            UltraGridRow rowSelected = resultUdd.SelectedRow;
            if (rowSelected == null)
                {
                return;
                }

            // Every drop-down row has numeric ids from customLandType2Row, so these conversions
            // see -1 or a real id.
            int ltID = Convert.ToInt32(rowSelected.Cells["land_type_id"].Value);
            int iCltID = Convert.ToInt32(rowSelected.Cells["custom_land_type_id"].Value);

            e.Cell.Row.Cells["land_type_id"].Value = ltID;
            e.Cell.Row.Cells["custom_land_type_id"].Value = iCltID;
            e.Cell.Row.Cells["custom_land_type_name"].Value = rowSelected.Cells["custom_land_type_name"].Value;
            } //grid_CellListSelect()


        /// <summary>
        /// Stamps a new row with the IPCC code, country and gas currently held by SharedItems.
        /// These fill the hidden key columns the user cannot edit.
        /// </summary>
        private void grid_AfterRowInsert(object sender, RowEventArgs e)
            {
            e.Row.Cells["ipcc_code"].Value = SharedItems.Instance.IpccCategory.IpccCode;
            e.Row.Cells["country_code"].Value = SharedItems.Instance.Country.Code;
            e.Row.Cells["gas_id"].Value = SharedItems.Instance.Gas.Id;            
            }//grid_AfterRowInsert()


        /// <summary>
        /// Setting the indicators again re-sorts the grid so that an edited row moves to its place
        /// by land type and then subcategory.
        /// </summary>
        private void grid3C3_AfterRowUpdate(object sender, RowEventArgs e)
            {
            Grid.DisplayLayout.Bands[0].Columns["land_type_name"].SortIndicator = SortIndicator.Ascending;
            Grid.DisplayLayout.Bands[0].Columns["custom_land_type_name"].SortIndicator = SortIndicator.Ascending;
            }

        /// <summary>
        /// Lets the shared helper set the activity and emission notation keys on the active row. If
        /// a cell is still active, it is then deactivated so it leaves its active state.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
            {
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "q_nk", "e_nk");
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
                {
                Grid.ActiveCell.Activated = false;
                }
            } //grid_Activity_NK_Click()


        /// <summary>
        /// Same as the activity handler, but only the emission notation-key column is passed.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
            {
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
                {
                Grid.ActiveCell.Activated = false;
                }
            } //grid_Emissions_NK_Click



        /// <summary>
        /// Checks only land_type_name edits that are not being cancelled. If validateRow fails, two
        /// more texts are appended and a Retry/Cancel box appears. Cancel undoes the cell and the
        /// row edits. Retry sets e.Cancel, which keeps the cell in edit mode so another land type
        /// can be picked.
        /// </summary>
        private void grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
            {
            if (e.CancellingEditOperation ||
                Grid.ActiveCell == null)
                {
                return;
                }

            string errMsg = string.Empty;
            
            if (Grid.ActiveCell.Column.Key == "land_type_name" &&
                validateRow(out errMsg) == false)
                {
                errMsg += string.Format("{0}{1}", Environment.NewLine, getText(1570));
                errMsg += string.Format("{0}{1}", Environment.NewLine, getText(1571));
                DialogResult dlgRes = MessageBox.Show(errMsg, getText(122/*Error*/), MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                if (dlgRes == DialogResult.Cancel)
                    {
                    Grid.ActiveCell.CancelUpdate();
                    Grid.ActiveRow.CancelUpdate();
                    }
                else
                    {
                    e.Cancel = true;
                    }
                }
            } //grid_BeforeExitEditMode

        #endregion

        #region Events

        /// <summary>
        /// Order matters. Texts are filled first, then the one gas item is added and selected,
        /// which runs cbxGas_SelectedIndexChanged and raises SelectedGasChanged. The land-type list
        /// is built last. Data4UC must already be set, since both the texts and the gas lookup go
        /// through it.
        /// </summary>
        private void ucTP3C3_Load(object sender, EventArgs e)
            {
            changeStaticTexts();//first fill the texts        

            cbxGas.Items.Clear();
            // The list holds one gas, fetched from the gas manager by its formula.
            cbxGas.Items.Add(Data4UC.MngGas.GetItem("Formulae", "CO2"));

            if (cbxGas.Items.Count > 0)
                {
                cbxGas.SelectedIndex = 0;
                }

            // The static texts are filled a second time after the gas has been selected.
            changeStaticTexts();            

            // Binds the land-type drop-down, which runs udd_InitializeLayout.
            fillLandTypeUdd();
            }//ucTP3C3_Load


        /// <summary>
        /// Call procedures when activating this user control
        /// </summary>
        public void OnUCActivate()
            {
            // Rebinds the emission-factor drop-down to a fresh table (the data source is cleared
            // first so it rebinds) and re-runs the gas handler while Initialization is true, so
            // SelectedGasChanged fires even for the same gas. The flag is lowered before FillData,
            // so rows loaded then go through grid_InitializeRow.
            Initialization = true;
            // Data for the EF UltraDropDown:
            EmissionFactors.DataSource = null;
            this.EmissionFactors.DataSource = Data4UC.GetEFTable(null);
            cbxGas_SelectedIndexChanged(null, null);
            
            Initialization = false;            
            Data4UC.FillData(this);
            }//OnUCActivate()


        /// <summary>
        /// Call procedures when deactivating this user control
        /// </summary>
        public void OnUCDeactivate()
            {
            //deregister for application events
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
            }//OnUCDeactivate

        #endregion

        #region Public Functions

        /// <summary>
        /// Also called directly with null arguments from OnUCActivate. A selected item that is not
        /// a Gas gives null.
        /// </summary>
        private void cbxGas_SelectedIndexChanged(object sender, EventArgs e)
            {
            SelectedGas = cbxGas.SelectedItem as Gas;

            changeDynamicTexts();
            }

        /// <summary>
        /// Only the save button is affected; it is also hidden by the designer settings.
        /// </summary>
        public void SetControls(bool enabled)
            {
            btnRowSave.Enabled = enabled;
            }//SetControls()

        

        #endregion

        #region Private Functions
        /// <summary>
        /// get the text from the IData4UC for the given id 
        /// </summary>
        /// <param name="id">the identifier</param>
        /// <returns>null when the id is not in the dictionary, the wanted text otherwise</returns>
        private string getText(int id)
            {            
            return Data4UC.getText(id);
            }

        /// <summary>
        /// get a text from the IData4UC for a given control
        /// </summary>
        /// <param name="ctrl">the control you need the text for</param>
        private string getText(Control ctrl)
            {
            // Looks up text by control rather than by id; used for labels, buttons and the grid's
            // footer caption.
            return Data4UC.getText(ctrl);
            }

        /// <summary>
        /// Changes texts of components during the start of this user control
        /// </summary>
        private void changeStaticTexts()
            {
            //gbxWorksheet
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));
            //gbxData
            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            //other controls
            btnRowSave.Text = getText(btnRowSave);
            lblGas.Text = getText(lblGas);
            btnTSEntry.Text = getText(1242);
            }//changeStaticTexts()

        /// <summary>
        /// May run before the grid or drop-downs have a layout, for example from the gas handler
        /// during Load, so each part is guarded by null and count checks. It relabels the group
        /// headers, reloads existing rows, resets the footer caption and recaptions both
        /// drop-downs.
        /// </summary>
        private void changeDynamicTexts()
            {
            // GRID
            if (Grid != null)
                {
                if (Grid.DisplayLayout != null &&
                    Grid.DisplayLayout.Bands != null &&
                    Grid.DisplayLayout.Bands.Count > 0 &&
                    Grid.DisplayLayout.Bands[0].Groups != null &&
                    Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);

                // Rows are reloaded only when there are some.
                if (Grid.Rows != null &&
                    Grid.Rows.Count > 0)
                    Grid.Rows.Refresh(Infragistics.Win.UltraWinGrid.RefreshRow.ReloadData);
                if (Grid.DisplayLayout != null &&
                    Grid.DisplayLayout.Bands != null &&
                    Grid.DisplayLayout.Bands.Count > 0)
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }

            // Land Type Dropdown
            if (uddLandTypes.DisplayLayout != null &&
                uddLandTypes.DisplayLayout.Bands != null &&
                uddLandTypes.DisplayLayout.Bands.Count > 0 &&
                uddLandTypes.DisplayLayout.Bands[0].Columns != null)
                {                
                setLandTypeColumnTexts(uddLandTypes.DisplayLayout.Bands[0].Columns);
                }

            // EF Dropdown
            if (EmissionFactors.DisplayLayout != null &&
                EmissionFactors.DisplayLayout.Bands != null &&
                EmissionFactors.DisplayLayout.Bands.Count > 0 &&
                EmissionFactors.DisplayLayout.Bands[0].Columns != null)
                {
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
                }
            }//changeDynamicTexts

        /// <summary>
        /// Rewrites the same captions grid_InitializeLayout set, including the two formula headers,
        /// skipping any group that does not exist.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
            {
            if (gc.Exists("grpE"))
                {
                gc["grpE"].Header.Caption = LegendCO2CEmmision;
                }
            if (gc.Exists("grpECO2"))
                {
                gc["grpECO2"].Header.Caption = LegendCO2Emmision;
                }
            if (gc.Exists("grpColLandType"))
                {
                gc["grpColLandType"].Header.Caption = LegendLandType;
                }
            if (gc.Exists("grpColCustomLandType"))
                {
                gc["grpColCustomLandType"].Header.Caption = LegendSubcategories;
                }
            if (gc.Exists("grpColM"))
                {
                gc["grpColM"].Header.Caption = LegendAmount;
                }
            if (gc.Exists("grpColEF"))
                {
                gc["grpColEF"].Header.Caption = LegendEmissionFactor;
                }
            if (gc.Exists("grpColE"))
                {
                gc["grpColE"].Header.Caption = LegendEmissions;
                }
            if (gc.Exists("grpColECO2"))
                {
                gc["grpColECO2"].Header.Caption = LegendEmissionsCO2;
                }
            if (gc.Exists("fE"))
                {
                gc["fE"].Header.Caption = string.Format("{0} = M * EF", LegendCO2CEmmision);
                }
            if (gc.Exists("fECO2"))
                {
                gc["fECO2"].Header.Caption = string.Format("{0} = {1} * 44/12", LegendCO2Emmision, LegendCO2CEmmision);
                }            
            } //setGridHeaderTexts()

        /// <summary>
        /// Captions the emission-factor drop-down's value and remark columns, if present.
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc)
            {
            if (cc.Exists("value"))
                {
                cc["value"].Header.Caption = LegendDefaultValue;
                }
            if (cc.Exists("remark"))
                {
                cc["remark"].Header.Caption = LegendRemark;
                }
            } //setEFColumnTexts()

        #region Validations

        /// <summary>
        /// Validates if the selects subcategory is already exists in the table
        /// </summary>
        private bool validateRow(out string errMsg)
            {
            errMsg = string.Empty;
            if (this.Grid.ActiveCell == null)
                {
                // Without an active cell there is nothing to compare, so the row passes.
                return true;
                }            

            foreach (UltraGridRow row in Grid.Rows)
                {
                // The row being edited is skipped by index.
                if (row.Index == Grid.ActiveCell.Row.Index)
                    continue;
                if ((Grid.ActiveCell.Value).ToString() == "(Total)")
                    {
                    if (row.Cells["land_type_name"].Value.ToString() != "(Total)")
                        {
                        errMsg = getText(1687);

                        return false;
                        }
                    else
                        {
                        errMsg = getText(1690);

                        return false;
                        }
                    }
                else
                    {
                    if (row.Cells["land_type_name"].Value.ToString() == "(Total)")
                        {
                        errMsg = getText(1688);

                        return false;
                        }
                    }
                }
            return true;
            
            } //validateRow()
        #endregion
        #endregion

        #region IGasControl Members

        /// <summary>
        /// Raises SelectedGasChanged with this control as sender, or does nothing when there are no
        /// subscribers.
        /// </summary>
        private void RaiseSelectedGasChanged(Gas gas)
            {
            if (SelectedGasChanged != null)
                {
                SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
                }
            }

        private Gas selectedGas;
        /// <summary>
        /// Readable from outside, but set only through cbxGas_SelectedIndexChanged. The setter
        /// stores and announces the gas when it differs or while Initialization is true.
        /// </summary>
        public Gas SelectedGas
            {
            get
                {
                return selectedGas;
                }
            private set
                {
                if (selectedGas != value || Initialization)
                    {
                    selectedGas = value;
                    RaiseSelectedGasChanged(selectedGas);
                    }
                }
            }

        #endregion

        #region Time Series Functions

        /// <summary>
        /// Opens the time-series entry dialog modally with the current worksheet, then runs
        /// OnUCActivate so the emission factors and grid data are loaded again after the dialog
        /// closes.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
            {
            FormTimeseriesDataEntry formTE = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            formTE.ShowDialog(this);

            //Refresh screen
            OnUCActivate();
            } //btnTSEntry_Click()

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer component container when disposing, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        /// <summary>
        /// Builds the layout: a worksheet group holding the sector, category, subcategory and sheet
        /// labels, and a data group holding the gas combo, the grid and the buttons. All grid event
        /// handlers used above are wired here. The save and delete buttons start disabled, and the
        /// save button is also hidden.
        /// </summary>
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
            this.btnDelSelRows = new System.Windows.Forms.Button();
            this.cbxGas = new System.Windows.Forms.ComboBox();
            this.lblGas = new System.Windows.Forms.Label();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.grid3C3 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid3C3)).BeginInit();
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
            this.lblSector.Size = new System.Drawing.Size(202, 13);
            this.lblSector.TabIndex = 1;
            this.lblSector.Text = "Agriculture, Forestry, and Other Land Use";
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
            this.gbxData.Controls.Add(this.btnDelSelRows);
            this.gbxData.Controls.Add(this.cbxGas);
            this.gbxData.Controls.Add(this.lblGas);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.grid3C3);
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
            this.btnTSEntry.TabIndex = 72;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // btnDelSelRows
            // 
            this.btnDelSelRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelSelRows.Enabled = false;
            this.btnDelSelRows.Location = new System.Drawing.Point(473, 277);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new System.Drawing.Size(126, 23);
            this.btnDelSelRows.TabIndex = 28;
            this.btnDelSelRows.Text = "Delete selected rows...";
            this.btnDelSelRows.UseVisualStyleBackColor = true;
            // 
            // cbxGas
            // 
            this.cbxGas.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxGas.FormattingEnabled = true;
            this.cbxGas.Location = new System.Drawing.Point(42, 11);
            this.cbxGas.Name = "cbxGas";
            this.cbxGas.Size = new System.Drawing.Size(170, 21);
            this.cbxGas.TabIndex = 25;
            // 
            // lblGas
            // 
            this.lblGas.AutoSize = true;
            this.lblGas.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblGas.Location = new System.Drawing.Point(7, 15);
            this.lblGas.Name = "lblGas";
            this.lblGas.Size = new System.Drawing.Size(29, 13);
            this.lblGas.TabIndex = 24;
            this.lblGas.Text = "Gas";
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
            // grid3C3
            // 
            this.grid3C3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid3C3.DisplayLayout.Appearance = appearance1;
            this.grid3C3.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid3C3.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid3C3.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid3C3.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid3C3.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid3C3.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid3C3.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid3C3.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid3C3.Location = new System.Drawing.Point(6, 38);
            this.grid3C3.Name = "grid3C3";
            this.grid3C3.Size = new System.Drawing.Size(743, 237);
            this.grid3C3.TabIndex = 9;
            this.grid3C3.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid3C3.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid3C3.AfterRowInsert += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grid_AfterRowInsert);
            this.grid3C3.AfterRowUpdate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grid3C3_AfterRowUpdate);
            this.grid3C3.CellListSelect += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid_CellListSelect);
            this.grid3C3.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grid_BeforeCellDeactivate);
            this.grid3C3.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.grid_BeforeExitEditMode);
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(122, 277);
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
            this.lblCategory.Size = new System.Drawing.Size(299, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Aggregate Sources and Non-CO2 Emissions Sources on Land";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(34, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "1 of 1";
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
            // ucTP3C3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP3C3";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.ucTP3C3_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            this.gbxData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid3C3)).EndInit();
            this.ResumeLayout(false);
            }

        /// <summary>
        /// Designer-created controls. Their display texts are replaced at load through
        /// changeStaticTexts, except the sector, category, subcategory and sheet value labels,
        /// whose text is set or read through the public properties.
        /// </summary>
        private System.Windows.Forms.GroupBox gbxWorksheet;
        private System.Windows.Forms.Label lblLegendSector;
        private System.Windows.Forms.Label lblSector;
        private System.Windows.Forms.Label lblLegendSubcategory;
        private System.Windows.Forms.GroupBox gbxData;
        private System.Windows.Forms.Button btnUncertainties;
        private Infragistics.Win.UltraWinGrid.UltraGrid grid3C3;
        private System.Windows.Forms.Button btnRowSave;
        private System.Windows.Forms.Label lblSubCategory;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label lblSheet;
        private System.Windows.Forms.Label lblLegendSheet;
        private System.Windows.Forms.Label lblLegendCategory;
        private System.Windows.Forms.ComboBox cbxGas;
        private System.Windows.Forms.Label lblGas;
        private System.Windows.Forms.Button btnDelSelRows;
        private System.Windows.Forms.Button btnTSEntry;

        #endregion
        }//class ucTP3C3
    }//namespace PRILANIX
