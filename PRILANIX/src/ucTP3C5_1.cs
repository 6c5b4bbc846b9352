/*
 * Drives one emissions worksheet in an Infragistics grid. Each row pairs a final land use and
 * subcategory with nitrogen inputs and factors, and an unbound formula column computes N2O-N,
 * which grid_InitializeRow converts to N2O. OnUCActivate loads the factor dropdown and the gas
 * list, calls the gas handler that makes Data4UC fill the grid, and then reads reference totals
 * from two companion worksheets. The Initialization flag keeps grid_InitializeRow idle during that
 * load and during validation. A row with land type id -1 is a total row: its activity cells are
 * filled from those totals and locked, and validateActivityData marks rows whose column sums
 * differ from the totals.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlTypes;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Resources;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win.UltraWinTabControl;

using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
#endregion

namespace PRILANIX
{
    /// <summary>
    /// Implements methods for worksheet 3C5_1 grid behaviour.
    /// </summary>
    public partial class ucTP3C5_1 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region private fields
        /// <summary>
        /// Source of texts, emission factor tables and data filling. getText, OnUCActivate and
        /// cbxGas_SelectionChangeCommitted all dereference it, and Load reaches getText through
        /// changeStaticTexts. It must therefore be assigned before the control loads or is
        /// activated.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Backing field for Initialization. While it is true, grid_InitializeRow returns at once,
        /// so rows created during activation or touched during validation skip per-row setup.
        /// </summary>
        private bool initialization;

        /// <summary>
        /// Dropdown for emission factors
        /// </summary>
        private UltraDropDown emissionFactors;

        /// <summary>
        /// Companion worksheet 3C4_1
        /// </summary>
        private ws3C4_1 ws3C41;

        /// <summary>
        /// Companion worksheet 3A+N applied
        /// </summary>
        private ws3ANApplied wsNapplied;

        /// <summary>
        /// Total fsn
        /// </summary>
        double totalFsn = 0d;

        /// <summary>
        /// Total fprp
        /// </summary>
        double totalFprp = 0d;

        /// <summary>
        /// Total fon
        /// </summary>
        double totalFon = 0d;
        #endregion

        /// <summary>
        /// Singleton holding the current inventory and country. Their ids are passed to the
        /// companion worksheets when the reference totals are read.
        /// </summary>
        private SharedItems ShrItems { get; set; }

        /// <summary>
        /// Event source received by the constructor. Its color scheme and language events are
        /// subscribed there and removed in OnUCDeactivate.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Dropdown of land type and custom land type pairs, used as the value list of the
        /// land_type_name column. It is filled by fillLandTypeUdd when the control loads.
        /// </summary>
        UltraDropDown uddLandTypes;

        public ucTP3C5_1(IEventDistributor eventDistributor)
        {
            InitializeComponent();

            ShrItems = SharedItems.Instance;

            // Starts with row initialization enabled; OnUCActivate turns it off only while it
            // binds data.
            Initialization = false;

            this.EventDistributor = eventDistributor;

            //emission factors dropdown
            EmissionFactors = new UltraDropDown();
            
            //grid emission factor dropdown event
            this.EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);

            // gui text event
            this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            // Both handlers stay attached until OnUCDeactivate removes them.
            this.EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);

            uddLandTypes = new UltraDropDown();

            // Both companions are looked up by name and cast with as, so either may be null. Every
            // later use checks for null first: the total fetch, the total row fill and
            // validateActivityData.
            ws3C41 = WSManager.CreateWSByName("worksheet_3C4_1") as ws3C4_1;
            wsNapplied = WSManager.CreateWSByName("worksheet_3A_napplied") as ws3ANApplied;
        }
        
        /// <summary>
        /// Emission factors table initial layout.
        /// </summary>
        /// <param name="sender">dropdown</param>
        /// <param name="e">args</param>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Display and value members are both ef_value. A pick in the frac_gasf, frac_gasm or
            // ef_value grid columns therefore stores the factor value itself.
            this.EmissionFactors.DisplayMember = "ef_value";
            this.EmissionFactors.ValueMember = "ef_value";

            // Rows and columns size to their content and headers wrap, because remark text can be
            // long and is shown multi-line.
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // The abbreviation column is shaded and bold; it is the key that
            // grid_BeforeEnterEditMode filters on.
            e.Layout.Bands[0].Columns["ef_abbr"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["ef_abbr"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["uncertainty"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["remark"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["remark"].Width = 300;

            // Captions come from localized texts. changeDynamicTexts calls the same method again
            // when the language changes.
            setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);

            UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, null);
        }

        #region Event handler
        /// <summary>
        /// Hanle GUI text changes.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event args</param>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Static texts cover the group boxes, legends and buttons. Dynamic ones cover grid
            // group captions, the summary caption and factor captions. Both reread texts through
            // Data4UC.
            changeStaticTexts();
            changeDynamicTexts();
        }
        
        /// <summary>
        /// Handle color scheme changes.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event args</param>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Each grid is restyled with the event args, whereas the layout handlers apply the
            // style with null args.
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

        #region IWorksheetUC implementation
        /// <summary>
        /// React on user control activation.
        /// </summary>
        public void OnUCActivate()
        {
            // Set before any binding, so rows created by the rebinding below skip
            // grid_InitializeRow. The reference totals are not read yet at this point.
            Initialization = true;

            //activate emission factors grid
            EmissionFactors.DataSource = null;
            // Clearing the source first detaches the previous table before the fresh factor table
            // is attached.
            EmissionFactors.DataSource = Data4UC.GetEFTable(null);

            BindingSource bs = new BindingSource();
            // Collects the gases indexed under the current IPCC category code and worksheet into a
            // binding source. The combo shows them by full name.
            Data4UC.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas)
            {
                bs.Add(gas);
            }, new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode, SharedItems.Instance.Worksheet));
            cbxGas.DataSource = bs;
            cbxGas.DisplayMember = "FullName";

            // Assigning DataSource does not raise SelectionChangeCommitted, which fires only for
            // user choices. The handler is called directly so the first gas is announced and the
            // grid is filled.
            cbxGas_SelectionChangeCommitted(this.cbxGas, new EventArgs());

            if (ws3C41 != null)
            {
                // Reference total for the f_sn column, read for the current inventory and country.
                totalFsn = ws3C41.GetFsnAmount(ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code);
            }

            if (wsNapplied != null)
            {
                // Reference total for f_prp, the sum of the two managed manure amounts read for
                // the same inventory and country.
                totalFprp = wsNapplied.GetManagedManureNforPRP_CPP(ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code) +
                    wsNapplied.GetManagedManureNforPRP_SO(ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code);

                // Reference total for the f_on column.
                totalFon = wsNapplied.GetTotalFON(ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code);
            }
            // From here on, grid_InitializeRow writes these totals into total rows and validates
            // column sums against them.
            Initialization = false;
        }
        
        /// <summary>
        /// React on user control deactivation.
        /// </summary>
        public void OnUCDeactivate()
        {
            // Removing a newly created delegate for the same method detaches the one added in the
            // constructor. After deactivation, language and color changes no longer reach this
            // control.
            this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
        }
        #endregion

        /// <summary>
        /// Also switched on and off by validateActivityData, not only by OnUCActivate.
        /// </summary>
        public bool Initialization
        {
            get
            {
                return this.initialization;
            }
            set
            {
                this.initialization = value;
            }
        }

        #region IFormWorksheetUC Members
        public UltraGrid Grid
        {
            get
            {
                return this.grid3C5_1;
            }
        }

        public Button BtnRowSave
        {
            get
            {
                return this.btnRowSave;
            }
        }

        /// <summary>
        /// There is no delete rows button for this worksheet, so we return null.
        /// </summary>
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

        /// <summary>
        /// Must be assigned by the host before use; see the field it wraps.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get
            {
                return this.data4UC;
            }
            set
            {
                this.data4UC = value;
            }
        }
        #endregion

        #region IWorksheetUC Members
        /// <summary>
        /// Read-only texts come straight from labels whose values are set in the designer.
        /// </summary>
        public string Sector
        {
            get
            {
                return this.lblSector.Text;
            }
        }

        public string Category
        {
            get
            {
                return this.lblCategory.Text;
            }
            set
            {
                // Surrounding whitespace is removed before display.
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
        /// Created in the constructor. It serves as the value list of three factor columns and is
        /// filtered per column when editing starts.
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            get
            {
                return this.emissionFactors;
            }
            set
            {
                this.emissionFactors = value;
            }
        }
        #endregion

        #region worksheet specific texts
        /// <summary>
        /// Gets a remark text.
        /// </summary>
        private String Remark
        {
            get
            {
                // Each localized text is fetched on every read, so it follows the current language
                // without caching.
                return getText(144);
            }
        }

        /// <summary>
        /// Gets an NK text.
        /// </summary>
        private String NK
        {
            get
            {
                return getText(202);
            }
        }
        /// <summary>
        /// Gets a mv text.
        /// </summary>
        private String MissingValue
        {
            get
            {
                return getText(166);
            }
        }
        /// <summary>
        /// Gets a NE text.
        /// </summary>
        private String NotEstimated
        {
            get
            {
                return getText(214);
            }
        }

        private String Uncertainties
        {
            get
            {
                return getText(174);
            }
        }
        /// <summary>
        /// Gets an IE text.
        /// </summary>
        private String IncludedElsewhere
        {
            get
            {
                return getText(237);
            }
        }
        /// <summary>
        /// Gets a C text.
        /// </summary>
        private String Confidential
        {
            get
            {
                return getText(238);
            }
        }
        private String NotOccuring
        {
            get
            {
                return getText(239);
            }
        }
        
        private String Equation
        {
            get
            {
                return getText(652);
            }
        }

        private String Fsn
        {
            get
            {
                // Puts the localized label on one line and the unit on the next; for a label X the
                // result is X, a line break, then (kg N / yr). Header wrapping is on, so both
                // lines show.
                return String.Format("{1}{0}(kg N / yr)", System.Environment.NewLine, getText(856));
            }
        }
        private String FracGasf
        {
            get
            {
                return String.Format("{1}{0}[(kg NH3-N+NOx-N) / (kg N)]", System.Environment.NewLine, getText(857));
            }
        }
        private String Fon
        {
            get
            {
                return String.Format("{1}{0}(kg N / yr)", System.Environment.NewLine, getText(858));
            }
        }
        private String Fprp
        {
            get
            {
                return String.Format("{1}{0}(kg N / yr)", System.Environment.NewLine, getText(859));
            }
        }
        private String FracGasm
        {
            get
            {
                return String.Format("{1}{0}[(kg NH3-N+NOx-N) / (kg N)]", System.Environment.NewLine, getText(860));
            }
        }
        private String EmissionFactor
        {
            get
            {
                return String.Format("{1}{0}[kg N2O-N/(kg NH3-N+NOx-N)]", System.Environment.NewLine, getText(861));
            }
        }
        private String Emissions
        {
            get
            {
                return String.Format("{1}{0}(kg N2O-N/yr)", System.Environment.NewLine, getText(862));
            }
        }
        private String N2OEmissions
        {
            get
            {
                // Here a fixed N2O prefix comes before the localized label, unlike the other
                // headers, where the label comes first.
                return String.Format("N2O {1}{0}(kg N2O/yr)", System.Environment.NewLine, getText(311));
            }
        }
        private String FinalLandUse
        {
            get
            {
                return getText(665);
            }
        }
        private String SubcategoriesForReportingYear
        {
            get
            {
                return getText(666);
            }
        }
        private String Table113
        {
            get
            {
                // Appends the table number to a localized word; a word W yields W 11.3.
                return String.Format("{0} 11.3", getText(762));
            }
        }
        #endregion

        #region Sorting of land type columns
        /// <summary>
        /// Clears the table and defines four nullable columns: the id and name of the land type and
        /// of its custom subtype. The dropdown layout and grid_CellListSelect address these columns
        /// by key.
        /// </summary>
        private void initializeLandTypeTable(DataTable table)
        {
            table.Clear();
            table.Columns.Clear();
            DataColumn c = null;

            c = new DataColumn("land_type_id", Type.GetType("System.Int32"));
            c.AllowDBNull = true;
            table.Columns.Add(c);

            c = new DataColumn("custom_land_type_id", Type.GetType("System.Int32"));
            c.AllowDBNull = true;
            table.Columns.Add(c);

            c = new DataColumn("land_type_name", Type.GetType("System.String"));
            c.AllowDBNull = true;
            table.Columns.Add(c);

            c = new DataColumn("custom_land_type_name", Type.GetType("System.String"));
            c.AllowDBNull = true;
            table.Columns.Add(c);
        }

        private void customLandType2Row(DataRow row, LandType lt, ICustomLandType iClt)
        {
            int ltId = -1;
            int iltId = -1;

            // A null land type stands for the total entry. It gets id -1 and the name (Total), the
            // same markers that grid_InitializeRow and validateRow test.
            if (lt == null)
            {
                ltId = -1;
                row["land_type_id"] = ltId;
                row["land_type_name"] = "(Total)";
            }
            else
            {
                ltId = lt.Id;
                row["land_type_id"] = lt.Id;
                row["land_type_name"] = lt.ToString();
            }

            // Likewise, a null custom land type writes -1 and (Total) into the custom columns.
            if (iClt == null)
            {
                iltId = -1;
                row["custom_land_type_id"] = iltId;
                row["custom_land_type_name"] = "(Total)";
            }
            else
            {
                iltId = iClt.Id;
                row["custom_land_type_id"] = iClt.Id;
                // The displayed subcategory name comes from the custom land type's common data,
                // not from its ToString.
                row["custom_land_type_name"] = iClt.LandTypeCommonData.CustomName;
            }
        }

        private void fillLandTypeUdd()
        {
            DataTable tbl = new DataTable();
            initializeLandTypeTable(tbl);

            // The total entry goes first, before any land type.
            DataRow newRow = tbl.NewRow();
            customLandType2Row(newRow, null, null);
            tbl.Rows.Add(newRow);

            // Adds one dropdown row per custom land type of each land type; a land type without
            // custom types adds no row.
            Managers.MngLandType.LoopAndExecute(delegate(LandType landType)
            {
                foreach (ICustomLandType ilt in landType.ListCustomLandType)
                {
                    newRow = tbl.NewRow();
                    customLandType2Row(newRow, landType, ilt);
                    tbl.Rows.Add(newRow);
                }
            });

            // The layout handler is attached before the source is set, so it runs when the table
            // is bound.
            this.uddLandTypes.InitializeLayout += new InitializeLayoutEventHandler(udd_InitializeLayout);
            
            uddLandTypes.DataSource = null;
            uddLandTypes.DataSource = tbl;
        }

        private void udd_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Ignores senders that are not dropdowns, since the handler sets members on the sender
            // itself.
            if (!(sender is UltraDropDown))
            {
                return;
            }

            UltraDropDown dd = (UltraDropDown)sender;
            // Display and value are both the land type name, so the grid cell keeps only the name.
            // grid_CellListSelect copies the ids separately.
            dd.DisplayMember = "land_type_name";
            dd.ValueMember = "land_type_name";

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Ids stay hidden; only the two names are shown.
            e.Layout.Bands[0].Columns["land_type_id"].Hidden = true;
            e.Layout.Bands[0].Columns["custom_land_type_id"].Hidden = true;
            setLandTypeColumnTexts(dd.DisplayLayout.Bands[0].Columns);
            e.Layout.Bands[0].Columns["land_type_name"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["land_type_name"].MergedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["land_type_name"], Color.LightGray);
            e.Layout.Bands[0].Columns["custom_land_type_name"].CellMultiLine = DefaultableBoolean.True;

            UltraUtilities.ApplyStyle2Grid(dd, null);
        }

        /// <summary>
        /// Sorts dropdown rows ascending by land type, then by subcategory.
        /// </summary>
        private void SortUddCustomLandTypes(ColumnsCollection cc)
        {
            cc["land_type_name"].SortIndicator = SortIndicator.Ascending;
            cc["custom_land_type_name"].SortIndicator = SortIndicator.Ascending;
        }
        
        private void setLandTypeColumnTexts(ColumnsCollection cc)
        {
            // Each caption is set only when its column exists, so a table missing one of them is
            // skipped rather than indexed.
            if (cc.Exists("land_type_name"))
            {
                cc["land_type_name"].Header.Caption = FinalLandUse;
            }
            if (cc.Exists("custom_land_type_name"))
            {
                cc["custom_land_type_name"].Header.Caption = SubcategoriesForReportingYear;
            }
        }
        #endregion

        #region Grid event handler
        /// <summary>
        /// Grid initial layout.
        /// </summary>
        /// <param name="sender">grid</param>
        /// <param name="e">args</param>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Row and cell errors set on the bound data rows, such as those from
            // validateActivityData, are displayed in the grid.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // New rows are entered in an add row fixed at the top, and deleting rows is allowed.
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // With group layout and column headers hidden, the nested groups below make up the
            // whole header.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Three top groups: a blank one over the land use columns, one captioned with the
            // equation number over the calculation columns, and a blank one over the action
            // buttons.
            e.Layout.Bands[0].Groups.Add("grp1", "");
            
            e.Layout.Bands[0].Groups.Add("grpA", Equation + " 11.9");
            
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            #region Grouping
            #region Grouping Final Land Use
            // Groups are chained by ParentGroup under the top groups. Suffix 1 holds names with
            // units, suffix 2 holds table references or formulas, and suffix 3 holds short
            // symbols. Each data column is placed in a suffix 3 group.
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpSubcategories1", "");
            e.Layout.Bands[0].Groups["grpSubcategories1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("grpFsn1", Fsn);
            e.Layout.Bands[0].Groups["grpFsn1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("grpFracGasf1", FracGasf);
            e.Layout.Bands[0].Groups["grpFracGasf1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("grpFon1", Fon);
            e.Layout.Bands[0].Groups["grpFon1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("grpFprp1", Fprp);
            e.Layout.Bands[0].Groups["grpFprp1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("grpFracGasm1", FracGasm);
            e.Layout.Bands[0].Groups["grpFracGasm1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("grpEF1", EmissionFactor);
            e.Layout.Bands[0].Groups["grpEF1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("grpEmissions1", Emissions);
            e.Layout.Bands[0].Groups["grpEmissions1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("grpEmissionsN2O1", N2OEmissions);
            e.Layout.Bands[0].Groups["grpEmissionsN2O1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            #endregion
            #region Grouping equations
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpSubcategories2", SubcategoriesForReportingYear);
            e.Layout.Bands[0].Groups["grpSubcategories2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSubcategories1"];

            e.Layout.Bands[0].Groups.Add("grpFsn2", "");
            e.Layout.Bands[0].Groups["grpFsn2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFsn1"];

            e.Layout.Bands[0].Groups.Add("grpFracGasf2", Table113);
            e.Layout.Bands[0].Groups["grpFracGasf2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFracGasf1"];

            e.Layout.Bands[0].Groups.Add("grpFon2", "");
            e.Layout.Bands[0].Groups["grpFon2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFon1"];

            e.Layout.Bands[0].Groups.Add("grpFprp2", "");
            e.Layout.Bands[0].Groups["grpFprp2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFprp1"];

            e.Layout.Bands[0].Groups.Add("grpFracGasm2", Table113);
            e.Layout.Bands[0].Groups["grpFracGasm2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFracGasm1"];

            e.Layout.Bands[0].Groups.Add("grpEF2", Table113);
            e.Layout.Bands[0].Groups["grpEF2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEF1"];

            // This caption states the same computation as the Formula of the emissions column
            // further down.
            e.Layout.Bands[0].Groups.Add("grpEmissions2", "N2O-N=[(Fsn*Frac(GASF)) + ((Fon + Fprp) * Frac(GASM))]*EF4");
            e.Layout.Bands[0].Groups["grpEmissions2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions1"];

            // States the 44/28 factor that grid_InitializeRow applies to get emissions_n2o.
            e.Layout.Bands[0].Groups.Add("grpEmissionsN2O2", "N2O = N2O-N * (44/28)");
            e.Layout.Bands[0].Groups["grpEmissionsN2O2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissionsN2O1"];

            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];
            #endregion
            #region Grouping Cobmo Variables
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];

            e.Layout.Bands[0].Groups.Add("grpSubcategories3", "");
            e.Layout.Bands[0].Groups["grpSubcategories3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSubcategories2"];

            e.Layout.Bands[0].Groups.Add("grpFsn3", "Fsn");
            e.Layout.Bands[0].Groups["grpFsn3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFsn2"];

            e.Layout.Bands[0].Groups.Add("grpFracGasf3", "Frac(GASF)");
            e.Layout.Bands[0].Groups["grpFracGasf3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFracGasf2"];

            e.Layout.Bands[0].Groups.Add("grpFon3", "Fon");
            e.Layout.Bands[0].Groups["grpFon3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFon2"];

            e.Layout.Bands[0].Groups.Add("grpFprp3", "Fprp");
            e.Layout.Bands[0].Groups["grpFprp3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFprp2"];

            e.Layout.Bands[0].Groups.Add("grpFracGasm3", "Frac(GASM)");
            e.Layout.Bands[0].Groups["grpFracGasm3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFracGasm2"];

            e.Layout.Bands[0].Groups.Add("grpEF3", "EF4");
            e.Layout.Bands[0].Groups["grpEF3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEF2"];

            e.Layout.Bands[0].Groups.Add("grpEmissions3", "N2O-N");
            e.Layout.Bands[0].Groups["grpEmissions3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions2"];

            e.Layout.Bands[0].Groups.Add("grpEmissionsN2O3", "N2O");
            e.Layout.Bands[0].Groups["grpEmissionsN2O3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissionsN2O2"];

            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];

            #endregion
            #endregion

            #region Hidden
            // Ids and NK markers stay in the data but are hidden; grid_InitializeRow and the NK
            // handlers read them.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["land_type_id"].Hidden = true;
            e.Layout.Bands[0].Columns["custom_land_type_id"].Hidden = true;
            #endregion

            #region Initializing Cobmo Variables
            e.Layout.Bands[0].Columns["land_type_name"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["land_type_name"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["land_type_name"].CellAppearance.BackColor = Color.LightGray;
            // Editable only through a dropdown list, so a value must come from uddLandTypes.
            e.Layout.Bands[0].Columns["land_type_name"].CellActivation = Activation.AllowEdit;
            e.Layout.Bands[0].Columns["land_type_name"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["land_type_name"].MergedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[0].Columns["land_type_name"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            e.Layout.Bands[0].Columns["land_type_name"].ValueList = this.uddLandTypes;

            e.Layout.Bands[0].Columns["custom_land_type_name"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSubcategories3"];
            e.Layout.Bands[0].Columns["custom_land_type_name"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["custom_land_type_name"].CellAppearance.BackColor = Color.LightGray;
            // Disabled, because the subcategory follows the chosen land type through
            // grid_CellListSelect.
            e.Layout.Bands[0].Columns["custom_land_type_name"].CellActivation = Activation.Disabled;

            e.Layout.Bands[0].Columns["f_sn"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFsn3"];
            e.Layout.Bands[0].Columns["f_sn"].CellAppearance.TextHAlign = HAlign.Right;
            // The tag marks the column's role for UltraUtilities helpers. f_sn also gets an NK
            // button handled by grid_Activity_NK_Click.
            e.Layout.Bands[0].Columns["f_sn"].Tag = UltraUtilities.ColumnTag.actvt_data;
            e.Layout.Bands[0].Columns["f_sn"].MinValue = 0;
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["f_sn"], new EditorButtonEventHandler(grid_Activity_NK_Click)); 

            e.Layout.Bands[0].Columns["frac_gasf"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFracGasf3"];
            e.Layout.Bands[0].Columns["frac_gasf"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["frac_gasf"].ValueList = this.EmissionFactors;
            e.Layout.Bands[0].Columns["frac_gasf"].Tag = UltraUtilities.ColumnTag.ef_value;
            // Fractions are bounded to the range 0 to 1 and can be picked from the factor
            // dropdown.
            e.Layout.Bands[0].Columns["frac_gasf"].MinValue = 0;
            e.Layout.Bands[0].Columns["frac_gasf"].MaxValue = 1;

            e.Layout.Bands[0].Columns["f_on"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFon3"];
            e.Layout.Bands[0].Columns["f_on"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["f_on"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["f_on"].MinValue = 0;

            e.Layout.Bands[0].Columns["f_prp"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFprp3"];
            e.Layout.Bands[0].Columns["f_prp"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["f_prp"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["f_prp"].MinValue = 0;

            e.Layout.Bands[0].Columns["frac_gasm"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFracGasm3"];
            e.Layout.Bands[0].Columns["frac_gasm"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["frac_gasm"].ValueList = this.EmissionFactors;
            e.Layout.Bands[0].Columns["frac_gasm"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["frac_gasm"].MinValue = 0;
            e.Layout.Bands[0].Columns["frac_gasm"].MaxValue = 1;

            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEF3"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value"].ValueList = this.EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            // The EF4 column has only a lower bound of 0.
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;

            // Unbound column computed per row. With f_sn 1000, frac_gasf 0.1, f_on 200, f_prp 300,
            // frac_gasm 0.2 and ef_value 0.01, the formula gives (100 + 500 × 0.2) × 0.01 = 2.
            UltraGridColumn c = e.Layout.Bands[0].Columns.Add("emissions");
            c.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions3"];
            c.CellAppearance.TextHAlign = HAlign.Right;
            c.Tag = UltraUtilities.ColumnTag.total;
            c.Formula = "(([f_sn] * [frac_gasf]) + (([f_on] + [f_prp]) * [frac_gasm])) * [ef_value]";
            UltraUtilities.AddNKButtonControl2Column(c, new EditorButtonEventHandler(grid_Emissions_NK_Click));

            // Unbound and disabled; grid_InitializeRow writes its value from the emissions cell.
            c = e.Layout.Bands[0].Columns.Add("emissions_n2o");
            c.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissionsN2O3"];
            c.CellAppearance.TextHAlign = HAlign.Right;
            c.Tag = UltraUtilities.ColumnTag.total_gg;
            c.CellAppearance.BackColor = Color.LightGreen;
            c.CellActivation = Activation.Disabled;

            // Action buttons go into the documentation group, while the documentation column
            // itself is hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);

            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            #endregion

            // Footer sums of both emission columns, each shown under its own column.
            e.Layout.Bands[0].Summaries.Add("sumEmissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("sumEmissionsN2O", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_n2o"], SummaryPosition.UseSummaryPositionColumn);
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);

            UltraUtilities.ApplyStyle2Grid(this.Grid, null);

            //grp header height
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 170);
            // Sets the label height of the second land use group; the group above it was set to
            // 170 just before.
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);

            //sorting of the land type columns  
            e.Layout.Bands[0].Columns["land_type_name"].SortIndicator = SortIndicator.Ascending;
            // Rows show sorted by land type, then subcategory. grid3C3_AfterRowUpdate reapplies
            // this order after each row update.
            e.Layout.Bands[0].Columns["custom_land_type_name"].SortIndicator = SortIndicator.Ascending;
        }

        /// <summary>
        /// Grid row initialization. It causes error underlines and validation when the active row is loaded.
        /// </summary>
        /// <param name="sender">grid</param>
        /// <param name="e">args</param>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Skipped during activation and validation. This also keeps validateActivityData from
            // re-entering itself through rows it touches.
            if (Initialization)
            {
                return;
            }

            // Each row is bound to a DataRowView, and writes go to its DataRow.
            DataRowView drv = (DataRowView)e.Row.ListObject;

            // Applies NK markers and error marks to the cells, based on the row's a_nk and e_nk
            // values.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, e.Row.Cells["a_nk"].Value as string,
                e.Row.Cells["e_nk"].Value as string);

            // Activity cells are made editable for every row first. A row whose land type changes
            // away from the total therefore regains normal cells.
            e.Row.Cells["f_sn"].Activation = Activation.AllowEdit;
            e.Row.Cells["f_sn"].Appearance.ResetBackColor();
            e.Row.Cells["f_on"].Activation = Activation.AllowEdit;
            e.Row.Cells["f_on"].Appearance.ResetBackColor();
            e.Row.Cells["f_prp"].Activation = Activation.AllowEdit;
            e.Row.Cells["f_prp"].Appearance.ResetBackColor();

            // Total row, found by land type id -1 with 0 as fallback. Its three activity inputs
            // come from the companion worksheets, so they are locked, grayed and overwritten, and
            // the activity NK marker is cleared. With totalFsn 5000, for example, f_sn shows 5000
            // whatever was stored.
            if (Utilities.Convert2Int32OrDefault(e.Row.Cells["land_type_id"].Value, 0) == -1)
            {
                drv.Row["land_type_name"] = "(Total)";

                e.Row.Cells["f_sn"].Activation = Activation.Disabled;
                e.Row.Cells["f_sn"].Appearance.BackColor = Color.LightGray;
                e.Row.Cells["f_sn"].Appearance.Image = null;
                e.Row.Cells["f_on"].Activation = Activation.Disabled;
                e.Row.Cells["f_on"].Appearance.BackColor = Color.LightGray;
                e.Row.Cells["f_prp"].Activation = Activation.Disabled;
                e.Row.Cells["f_prp"].Appearance.BackColor = Color.LightGray;

                drv.Row["a_nk"] = "";

                // Each total is written only when its companion worksheet exists; otherwise the
                // stored value stays.
                if (ws3C41 != null)
                {
                    drv.Row["f_sn"] = totalFsn;
                }
                if (wsNapplied != null)
                {
                    drv.Row["f_on"] = totalFon;
                    drv.Row["f_prp"] = totalFprp;
                }
            }
            // A subcategory id of -1 makes the name (Total), independent of what was stored.
            if (Utilities.Convert2Int32OrDefault(e.Row.Cells["custom_land_type_id"].Value, 0) == -1)
            {
                drv.Row["custom_land_type_name"] = "(Total)";
            }

            // Converts N2O-N to N2O by 44/28, with 0 as the fallback for a missing value; 2 kg
            // N2O-N gives about 3.143 kg N2O.
            e.Row.Cells["emissions_n2o"].Value = Utilities.Convert2DoubleOrDefault(e.Row.Cells["emissions"].Value, 0.0) * (44d / 28d);

            // Rechecks the activity column sums of all rows against the reference totals after
            // each row initialization.
            validateActivityData();
        }

        /// <summary>
        /// Event handle of the emission NK button click.
        /// </summary>
        /// <param name="sender">button</param>
        /// <param name="e">args</param>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Hands the active row and the e_nk column to UltraUtilities.
            UltraUtilities.OnEmissionNKClick(this.Grid.ActiveRow, "e_nk");

            //release btn state
            if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.Activated)
            {
                this.Grid.ActiveCell.Activated = false;
            }
        }

        /// <summary>
        /// Event handle of the activity NK button click.
        /// </summary>
        /// <param name="sender">button</param>
        /// <param name="e">args</param>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Passes both the a_nk and the e_nk column of the active row to UltraUtilities.
            UltraUtilities.OnActivityNKClick(this.Grid.ActiveRow, "a_nk", "e_nk");

            //release btn state
            if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.Activated)
            {
                this.Grid.ActiveCell.Activated = false;
            }
        }

        /// <summary>
        /// Event handler for grid cell exit. 
        /// </summary>
        /// <param name="sender">grid</param>
        /// <param name="e">args</param>
        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            // Runs on every cell exit with the active row's NK markers, read from the active row.
            UltraUtilities.OnChangeCell(this.Grid.ActiveCell, this.Grid.ActiveRow.Cells["a_nk"].Value as string,
                this.Grid.ActiveRow.Cells["e_nk"].Value as string);
        }
        
        /// <summary>
        /// Event handler for grid cell enter. 
        /// </summary>
        /// <param name="sender">grid</param>
        /// <param name="e">args</param>
        private void grid_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            // Before a factor column opens, the shared factor dropdown is filtered to rows whose
            // ef_abbr matches that column's symbol, so each column offers only its own factors.
            // Other columns leave the current filter as it is.
            switch (this.Grid.ActiveCell.Column.Key)
            {
                case "frac_gasf":
                    UltraUtilities.ApplyGenericFilter(this.EmissionFactors.DisplayLayout.Bands[0], "ef_abbr", "Frac(GASF)", true);
                    break;
                case "frac_gasm":
                    UltraUtilities.ApplyGenericFilter(this.EmissionFactors.DisplayLayout.Bands[0], "ef_abbr", "Frac(GASM)", true);
                    break;
                case "ef_value":
                    UltraUtilities.ApplyGenericFilter(this.EmissionFactors.DisplayLayout.Bands[0], "ef_abbr", "EF4", true);
                    break;
                default:
                    break;
            }
        }

        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
            // On a land type pick, the hidden ids and the subcategory name are copied from the
            // chosen dropdown row, since the cell itself keeps only the land type name.
            if (e.Cell.Column.Key == "land_type_name")
            {
                if (!(e.Cell.ValueListResolved is UltraDropDown))
                {
                    return;
                }

                UltraDropDown ud = (UltraDropDown)(e.Cell.ValueListResolved);
	            UltraGridRow dr = ud.SelectedRow;

	            // With no selected dropdown row there is nothing to copy.
	            if(dr == null)
	            {
                    return;
                }

	            int ltId = Convert.ToInt32(dr.Cells["land_type_id"].Value);
	            int iltId = Convert.ToInt32(dr.Cells["custom_land_type_id"].Value);

	            // For the total entry both ids become -1, which grid_InitializeRow then treats as
	            // a total row.
	            e.Cell.Row.Cells["land_type_id"].Value = ltId;
	            e.Cell.Row.Cells["custom_land_type_id"].Value = iltId;
                e.Cell.Row.Cells["custom_land_type_name"].Value = dr.Cells["custom_land_type_name"].Value;
            }
        }

        /// <summary>
        /// Handle after row update event.
        /// </summary>
        /// <param name="sender">grid</param>
        /// <param name="e">args</param>
        private void grid3C3_AfterRowUpdate(object sender, RowEventArgs e)
        {
            // Reapplies the ascending sort so an edited or added row moves to its place.
            this.Grid.DisplayLayout.Bands[0].Columns["land_type_name"].SortIndicator = SortIndicator.Ascending;
            this.Grid.DisplayLayout.Bands[0].Columns["custom_land_type_name"].SortIndicator = SortIndicator.Ascending;
        }
        #endregion

        /// <summary>
        /// Trigger cancel, if land types are entierly equal.
        /// </summary>
        /// <param name="sender">grid</param>
        /// <param name="e">args</param>
        private void grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // Nothing to check when the edit is already being cancelled or no cell is active.
            if ((e.CancellingEditOperation == true) || (this.Grid.ActiveCell == null))
            {
                return;
            }

            String msg = String.Empty;

            // Only land type edits are checked, by validateRow against the other rows.
            if (this.Grid.ActiveCell.Column.Key == "land_type_name" && !validateRow(out msg))
            {
                // Two more localized lines are appended to the reason before it is shown.
                msg += String.Format("{0}{1}", Environment.NewLine, getText(1570));
                msg += String.Format("{0}{1}", Environment.NewLine, getText(1571));

                DialogResult qdResult = MessageBox.Show(msg, getText(122), MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                // Cancel reverts both the cell and the whole row. Retry cancels the exit instead,
                // so the editor stays open for another choice.
                if (qdResult == DialogResult.Cancel)
                {
                    this.Grid.ActiveCell.CancelUpdate();
                    this.Grid.ActiveRow.CancelUpdate();
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        #region IUcWS implementation
        /// <summary>
        /// Get text by id.
        /// </summary>
        /// <param name="id">id</param>
        /// <returns>text</returns>
        private String getText(int id)
        {
            // Texts are resolved by Data4UC, so it must already be set.
            return this.Data4UC.getText(id);
        }

        /// <summary>
        /// Get text for control.
        /// </summary>
        /// <param name="ctrl">control</param>
        /// <returns>window caption</returns>
        private String getText(Control ctrl)
        {
            return this.Data4UC.getText(ctrl);
        }
        
        /// <summary>
        /// Set specific control states based on business rules.
        /// </summary>
        /// <param name="enabled">enabled?</param>
        public void SetControls(bool enabled)
        {
            // Only the row save button follows this state; the designer leaves that button hidden
            // and disabled.
            this.btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Change all texts, that are widely static.
        /// </summary>
        private void changeStaticTexts()
        {
            // Captions are looked up per control; legend labels get a trailing colon and space.
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);
            
            this.lblLegendSector.Text = string.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", getText(this.lblLegendSheet));

            this.gbxData.Text = getText(this.gbxData);
            this.btnUncertainties.Text = getText(btnUncertainties);
            this.btnRowSave.Text = getText(this.btnRowSave);

            lblGas.Text = getText(247);

            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// Change all texts, that are widely dynamic.
        /// </summary>
        private void changeDynamicTexts()
        {
            // Guards let this run before the grid has bands or groups, for example when the
            // language changes before any data is bound.
            if (this.Grid != null)
            {
                // header texts
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0 &&
                    this.Grid.DisplayLayout.Bands[0].Groups != null && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }

                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                    // Reloads row data only when rows exist.
                    this.Grid.Rows.Refresh(RefreshRow.ReloadData);
                }

                // totals
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0)
                {
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
                }
            }

            // emission factor table texts
            if (this.EmissionFactors.DisplayLayout != null && this.EmissionFactors.DisplayLayout.Bands != null && this.EmissionFactors.DisplayLayout.Bands.Count > 0 &&
                this.EmissionFactors.DisplayLayout.Bands[0].Columns != null && this.EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// Set the grid headertexts.
        /// </summary>
        /// <param name="gc">group collection</param>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Only the localized captions are updated. Blank groups, symbol captions and formula
            // captions keep their fixed text.
            gc["grpA"].Header.Caption = Equation + " 11.9";
            gc["grpFsn1"].Header.Caption = Fsn;
            gc["grpFracGasf1"].Header.Caption = FracGasf;
            gc["grpFon1"].Header.Caption = Fon;
            gc["grpFprp1"].Header.Caption = Fprp;
            gc["grpFracGasm1"].Header.Caption = FracGasm;
            gc["grpEF1"].Header.Caption = EmissionFactor;
            gc["grpEmissions1"].Header.Caption = Emissions;
            gc["grpFinalLandUse2"].Header.Caption = FinalLandUse;
            gc["grpSubcategories2"].Header.Caption = SubcategoriesForReportingYear;
            gc["grpFracGasf2"].Header.Caption = Table113;
            gc["grpFracGasm2"].Header.Caption = Table113;
            gc["grpEF2"].Header.Caption = Table113;
        }

        /// <summary>
        /// Set the emission factor column header texts.
        /// </summary>
        /// <param name="cc">column collection</param>
        private void setEFColumnTexts(ColumnsCollection cc)
        {
            // Captions of the factor dropdown, keyed the same way as in
            // EmissionFactors_InitializeLayout.
            cc["ef_abbr"].Header.Caption = getText(541);
            cc["ef_value"].Header.Caption = getText(347);
            cc["uncertainty"].Header.Caption = getText(485);
            cc["remark"].Header.Caption = Remark;
        }
        #endregion

        /// <summary>
        /// Check whether the current SubCategory is unique (with Final Land Use column).
        /// </summary>
        /// <param name="errMsg">error message</param>
        private Boolean validateRow(out String errMsg)
        {
            // An empty message with true means the row passed.
            errMsg = String.Empty;
            if (this.Grid.ActiveCell == null)
            {
                return true;
            }

            // Compares the active cell with the land type name of every other row; the first
            // failing case returns false with its message.
            foreach (UltraGridRow row in this.Grid.Rows)
            {
                if (row.Index != this.Grid.ActiveCell.Row.Index)
                {
                    // Choosing (Total) fails as soon as any other row exists, with a different
                    // message depending on whether that row is also a total. With rows A and B,
                    // setting B to (Total) fails on A.
                    if (this.Grid.ActiveCell.Text == "(Total)")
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
                        // Choosing a named land type fails when another row is the total row.
                        if (row.Cells["land_type_name"].Value.ToString() == "(Total)")
                        {
                            errMsg = getText(1688);
                            return false;
                        }
                    }
                }
            }
            // Reached when no other row matched a failing case, including a grid with the active
            // row alone.
            return true;
        }

        /// <summary>
        /// Validate total values of QA-reference
        /// </summary>
        private void validateActivityData()
        {
            // Needs both companions. Without either, no column errors are set or cleared.
            if(ws3C41 == null || wsNapplied == null)
            {
                return;
            }

            // Set while column errors are written, so any row initialization raised in between
            // returns early.
            Initialization = true;

            double totalFsn_ = 0;
            double totalFprp_ = 0;
            double totalFon_ = 0;

            // getting current total of columns
            foreach (UltraGridRow row in this.Grid.DisplayLayout.Bands[0].GetRowEnumerator(GridRowType.DataRow))
            {
                // Sums each activity column over all data rows, with 0 as fallback for missing
                // values, and clears earlier errors on the same pass.
                totalFsn_ += Utilities.Convert2DoubleOrDefault(row.Cells["f_sn"].Value, 0.0d);
                totalFprp_ += Utilities.Convert2DoubleOrDefault(row.Cells["f_prp"].Value, 0.0d);
                totalFon_ += Utilities.Convert2DoubleOrDefault(row.Cells["f_on"].Value, 0.0d);

                //resetting errors
                DataRowView drv = (DataRowView)row.ListObject;
                drv.Row.SetColumnError("f_sn", "");
                drv.Row.SetColumnError("f_prp", "");
                drv.Row.SetColumnError("f_on", "");
            }

            // setting errors in case of wrong values
            if (Math.Round(totalFsn_) != Math.Round(totalFsn))
            {
                // Sums are compared after rounding with Math.Round, which by default rounds halves
                // to even. 1000.4 against 1000 passes, 1000.6 becomes 1001 and fails, and 1000.5
                // becomes 1000 and passes. A mismatch marks the column in every row, with the
                // expected total in brackets.
                foreach (UltraGridRow row in this.Grid.DisplayLayout.Bands[0].GetRowEnumerator(GridRowType.DataRow))
                {
                    DataRowView drv = (DataRowView)row.ListObject;
                    drv.Row.SetColumnError("f_sn", String.Format("{0} ({1})", getText(1691), totalFsn));
                }
            }
            if (Math.Round(totalFprp_) != Math.Round(totalFprp))
            {
                foreach (UltraGridRow row in this.Grid.DisplayLayout.Bands[0].GetRowEnumerator(GridRowType.DataRow))
                {
                    DataRowView drv = (DataRowView)row.ListObject;
                    drv.Row.SetColumnError("f_prp", String.Format("{0} ({1})", getText(1692), totalFprp));
                }
            }
            if (Math.Round(totalFon_) != Math.Round(totalFon))
            {
                foreach (UltraGridRow row in this.Grid.DisplayLayout.Bands[0].GetRowEnumerator(GridRowType.DataRow))
                {
                    DataRowView drv = (DataRowView)row.ListObject;
                    drv.Row.SetColumnError("f_on", String.Format("{0} ({1})", getText(1693), totalFon));
                }
            }

            // Row initialization is enabled again once all errors are written.
            Initialization = false;
        }

        #region IGasControl Members
        /// <summary>
        /// Raised by cbxGas_SelectionChangeCommitted before the grid is refilled.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        public Gas SelectedGas
        {
            // Null when nothing is selected in the combo.
            get { return (Gas)this.cbxGas.SelectedItem; }
        }

        private void raiseSelectedGasChanged(Gas gas)
        {
            // Raised only when a listener is attached.
            if (SelectedGasChanged != null)
            {
                this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
            }
        }
        #endregion

        private void uc_Load(object sender, EventArgs e)
        {
            // Texts are set before the land type dropdown is filled. Both reach getText, so
            // Data4UC must be assigned by the time the control loads.
            changeStaticTexts();
            fillLandTypeUdd();
        }

        private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Gas g = null;
            // With no ValueMember set, SelectedValue is the Gas item itself. With nothing
            // selected, the handler stops without notifying anyone or filling data.
            if ((g = (Gas)this.cbxGas.SelectedValue) == null)
            {
                return;
            }

            // Listeners learn the new gas before Data4UC.FillData refills this control.
            raiseSelectedGasChanged(g);

            Data4UC.FillData(this);
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry f = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            // Opens modally. After it closes, OnUCActivate reloads the factors, the gases, the
            // grid data and the reference totals, so edits made in the dialog show up.
            f.ShowDialog(this);

            OnUCActivate();
        }
    }
}
