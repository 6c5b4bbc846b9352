/*
 * Hosts a worksheet grid where each row holds a plant, a fluorinated compound and seven
 * quantities, and a grid formula turns them into emissions in Gg. Grid rows, the gas drop-down,
 * localized texts and filling are all supplied through the Data4UC object, which must be set
 * before the control loads or is activated, because every getText call goes through it. The
 * constructor attaches handlers to the event distributor and OnUCDeactivate detaches them.
 * OnUCActivate rebinds the gas drop-down, then asks Data4UC to fill the grid. Row activation and
 * the SelectedGas property report the active row's gas to SelectedGasChanged listeners.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using MimeVex.Common.Events;
using Infragistics.Win.UltraWinDock;


namespace PRILANIX
{
    public partial class ucTP2E4_T2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Backing field for the public Initialization property; OnUCActivate sets it to true only
        /// while it rebinds the gas drop-down.
        /// </summary>
        bool initialization;
        /// <summary>
        /// Drop-down of gases, used as the value list of the grid's gas_id column, so cells store a
        /// gas id but show its name.
        /// </summary>
        UltraDropDown emissionFactors;

        /// <summary>
        /// Taken from the SharedItems singleton in the constructor.
        /// </summary>
        SharedItems ShrItems { get; set; }
        /// <summary>
        /// Source of the language and colour-scheme events; it keeps references to this control's
        /// handlers until OnUCDeactivate removes them.
        /// </summary>
        MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        // activities
        IData4WorksheetUC data4UC;

        #region Constructor
        /// <summary>
        /// The designer controls must exist before anything else, so InitializeComponent runs
        /// first. The drop-down's InitializeLayout handler is attached before it has any data
        /// source, so the handler runs when OnUCActivate binds the first table.
        /// </summary>
        public ucTP2E4_T2(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            InitializeComponent();

            ShrItems = SharedItems.Instance;

            EventDistributor = eventDistributor;

            Initialization = false;

            // init DDLs
            EmissionFactors = new UltraDropDown();
            EmissionFactors.InitializeLayout += EmissionFactors_InitializeLayout;


            // subscribe to events
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            // These two subscriptions are made only here; OnUCDeactivate removes them.
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }
        #endregion
        #region EventHandlers on EventDistributor
        /// <summary>
        /// Static texts (group boxes, legend labels, buttons) are reset first, then the grid's
        /// group captions and rows are refreshed.
        /// </summary>
        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Each control is styled only if it exists, so a colour change that arrives before the
            // controls are created does nothing.
            if (Grid != null) UltraUtilities.ApplyStyle2Grid(Grid, e);
            if (EmissionFactors != null) UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
        }
        #endregion
        #region SetGrids - Data source is table

        /// <summary>
        /// Runs when a table is bound to the drop-down. The table must contain gas_id,
        /// gas_group_name and gas_name columns, since they are looked up by key here. Merging
        /// gas_group_name shows one group cell over consecutive gases of the same group.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // here we have column definitions and eventualy loaded grid!!!
            EmissionFactors.DisplayMember = "gas_name";
            EmissionFactors.ValueMember = "gas_id";

            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_group_name"].MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["gas_name"].Width = 150;

            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }
        #endregion
        #region Management related
        /// <summary>
        /// The order matters. Listeners first get the currently selected gas. The drop-down is then
        /// cleared and bound to the emission-factor table for the IPCC code of Data4UC's selected
        /// category. Only after that is the grid filled, so the gas_id column already has its value
        /// list when rows arrive. Initialization is true only around the rebinding.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            raiseSelectedGasChanged(SelectedGas);
            // Clearing the source first drops the previous table before the new one is bound.
            EmissionFactors.DataSource = null;

            // set combo datasource; 
            EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams() { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode });

            Initialization = false;

            // Passes this control so Data4UC can reach the grid and buttons through the public
            // properties below.
            Data4UC.FillData(this);

        }

        /// <summary>
        /// Detaches only the two handlers attached in the constructor; the grid and drop-down
        /// handlers stay attached.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }
        #endregion
        #region properties

        /// <summary>
        /// A plain flag with no side effects; OnUCActivate holds it true while the drop-down's data
        /// source is replaced.
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }
        #endregion
        #region properties
        /// <summary>
        /// Settable, but the grid's gas_id column keeps whichever drop-down instance was assigned
        /// when grid_InitializeLayout ran.
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }
        public UltraGrid Grid
        {
            get { return grid; }
        }
        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }
        public Button BtnDelRows
        {
            get { return btnDelSelRows; }
        }
        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }
        /// <summary>
        /// Supplies texts, the emission-factor table and row data. Each getText call uses it, so a
        /// null value makes uc_Load, the legend properties and OnUCActivate throw.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }
        #endregion
        #region IWorksheetUC Members


        /// <summary>
        /// Returns the label's designer text; changeStaticTexts does not translate lblSector, only
        /// its legend label.
        /// </summary>
        public String Sector
        {
            get { return lblSector.Text; }
        }
        public String Category
        {
            get { return lblCategory.Text; }
            // The value is trimmed before display, so a null value throws.
            set { lblCategory.Text = value.Trim(); }
        }
        public String Sheet
        {
            get { return lblSheet.Text; }
        }
        public String SubCategory
        {
            get { return lblSubCategory.Text; }
            // Trimmed like Category, so a null value throws here as well.
            set { lblSubCategory.Text = value.Trim(); }
        }

        #endregion
        /// <summary>
        /// Touches only btnRowSave; the delete and uncertainty buttons are left as they are.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }
        #region Legend constants
        /// <summary>
        /// Each legend is fetched again on every read, so reading it after a language change gives
        /// the new text.
        /// </summary>
        string LegendPlant
        {
            get { return getText(1764); } // Plant
        }
        string LegendFluorinatedCompound
        {
            get { return String.Format("{0}", getText(1819)); } //Fluorinated compound
        }
        string LegendDensity
        {
            // Builds the text for id 1833, a line break, then "(kg/" followed by the text for id
            // 1834 and ")", giving a two-line header.
            get { return String.Format("{1}{0}(kg/{2})", Environment.NewLine, getText(1833), getText(1834)); } // Density (kg/m3)
        }
        string LegendInventoryPrev
        {
            // Same two-line pattern as the other quantity legends: the caption text on the first
            // line and the text for id 1834 in parentheses on the second.
            get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(1835), getText(1834)); } // Inventory (year t-1) (HFC charge in charged equipment)
        }
        string LegendPurchase
        {
            get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(1837), getText(1834)); } // Purchase (HFC purchase during the year)
        }
        string LegendChargeInstalled
        {
            get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(1838), getText(1834)); } // Charge in new installed equipment
        }
        string LegendChargeSold
        {
            get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(1839), getText(1834)); } // Charge in sold used equipment
        }
        string LegendInventoryEnd
        {
            get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(1840), getText(1834)); } // Inventory (year t) (HFC charge in charged equipment)
        }
        string LegendRecovered
        {
            get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(1841), getText(1834)); } // HFC recovered from running or decommissioned equipment
        }
        string LegendEmissions
        {
            // Unlike the other quantity legends, the unit line is the literal "(Gg)", matching the
            // division by 10^6 in the emissions formula.
            get { return String.Format("{1}{0}(Gg)", Environment.NewLine, getText(1842)); } // Emissions
        }
        #endregion

        #region Grid processing
        /// <summary>
        /// Builds a three-level header, because column headers are hidden and only group headers
        /// show. The top level holds letter captions A to H. The middle level holds the localized
        /// legends. The bottom level is captionless except for fH, which shows the formula. Each
        /// data column is placed under one bottom group.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Lets cells show the errors that the bound data rows report.
            e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.CellsOnly;
            // Keeps a fixed add-row at the top of the grid.
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;


            #region create Groups

            // The top groups give each column its letter; grp1 spans plant and compound, and
            // grpDoc spans the documentation action buttons.
            e.Layout.Bands[0].Groups.Add("grp1", "");
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups.Add("grpG", "G");
            e.Layout.Bands[0].Groups.Add("grpH", "H");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");


            // Middle groups carry the translated captions; setGridHeaderTexts later rewrites only
            // these col groups by key.
            e.Layout.Bands[0].Groups.Add("col0", LegendPlant);
            e.Layout.Bands[0].Groups["col0"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("col1", LegendFluorinatedCompound);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            // A label height of 100 gives room for the tallest wrapped legend on this header row.
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);

            e.Layout.Bands[0].Groups.Add("colA", LegendDensity);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("colB", LegendInventoryPrev);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC", LegendPurchase);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("colD", LegendChargeInstalled);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("colE", LegendChargeSold);
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Groups.Add("colF", LegendInventoryEnd);
            e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];
            e.Layout.Bands[0].Groups.Add("colG", LegendRecovered);
            e.Layout.Bands[0].Groups["colG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpG"];
            e.Layout.Bands[0].Groups.Add("colH", LegendEmissions);
            e.Layout.Bands[0].Groups["colH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH"];

            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // Bottom groups are one per column and mostly captionless, so each column sits at the
            // same depth under its legend.
            e.Layout.Bands[0].Groups.Add("f0", "");
            e.Layout.Bands[0].Groups["f0"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col0"];
            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];

            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
            e.Layout.Bands[0].Groups.Add("fC", "");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            e.Layout.Bands[0].Groups.Add("fD", "");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
            e.Layout.Bands[0].Groups.Add("fE", "");
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];
            e.Layout.Bands[0].Groups.Add("fF", "");
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colF"];
            e.Layout.Bands[0].Groups.Add("fG", "");
            e.Layout.Bands[0].Groups["fG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colG"];
            // The formula caption names the same columns as gc_e.Formula below, in letter order A
            // to G.
            e.Layout.Bands[0].Groups.Add("fH", "H=A*(B+C-D+E-F-G)/10^6");
            e.Layout.Bands[0].Groups["fH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colH"];
            e.Layout.Bands[0].Groups["fH"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 30);
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            #endregion
            #region Set columns
            // The record key stays in the data but is never shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            e.Layout.Bands[0].Columns["plant"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f0"];
            e.Layout.Bands[0].Columns["plant"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            // Together with the ascending sort on plant at the end of this method, merging shows
            // one plant cell over all of that plant's rows.
            e.Layout.Bands[0].Columns["plant"].MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["plant"].Width = 120;

            e.Layout.Bands[0].Columns["gas_id"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            // The cell value is the gas id; the drop-down shows its gas_name through its
            // DisplayMember and ValueMember.
            e.Layout.Bands[0].Columns["gas_id"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["gas_id"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            e.Layout.Bands[0].Columns["gas_id"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["gas_id"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["gas_id"].Width = 120;

            e.Layout.Bands[0].Columns["density"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["density"].CellAppearance.TextHAlign = HAlign.Center;
            // MinValue 0 stops negative values being entered in each quantity column.
            e.Layout.Bands[0].Columns["density"].MinValue = 0;
            e.Layout.Bands[0].Columns["density"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // Adds an NK editor button to the density cell; clicking it runs
            // grid_Activity_NK_Click.
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["density"], grid_Activity_NK_Click);

            e.Layout.Bands[0].Columns["inv_end_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["inv_end_prev"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["inv_end_prev"].MinValue = 0;
            // These columns, B to G, are tagged ef_value, while density is tagged actvt_data and
            // emissions total_gg; the UltraUtilities helpers receive these ColumnTag values.
            e.Layout.Bands[0].Columns["inv_end_prev"].Tag = UltraUtilities.ColumnTag.ef_value;

            e.Layout.Bands[0].Columns["purchase"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["purchase"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["purchase"].MinValue = 0;
            e.Layout.Bands[0].Columns["purchase"].Tag = UltraUtilities.ColumnTag.ef_value;

            e.Layout.Bands[0].Columns["charge_installed"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["charge_installed"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["charge_installed"].MinValue = 0;
            e.Layout.Bands[0].Columns["charge_installed"].Tag = UltraUtilities.ColumnTag.ef_value;

            e.Layout.Bands[0].Columns["charge_sold"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            e.Layout.Bands[0].Columns["charge_sold"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["charge_sold"].MinValue = 0;
            e.Layout.Bands[0].Columns["charge_sold"].Tag = UltraUtilities.ColumnTag.ef_value;

            e.Layout.Bands[0].Columns["inv_end"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
            e.Layout.Bands[0].Columns["inv_end"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["inv_end"].MinValue = 0;
            e.Layout.Bands[0].Columns["inv_end"].Tag = UltraUtilities.ColumnTag.ef_value;

            e.Layout.Bands[0].Columns["recovered"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fG"];
            e.Layout.Bands[0].Columns["recovered"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["recovered"].MinValue = 0;
            e.Layout.Bands[0].Columns["recovered"].Tag = UltraUtilities.ColumnTag.ef_value;

            // An unbound column added here that the grid computes per row. For example, density
            // 1.5 with B=100, C=50, D=20, E=10, F=80, G=10 gives 1.5*(100+50-20+10-80-10)/1000000
            // = 1.5*50/1000000 = 0.000075.
            UltraGridColumn gc_e = e.Layout.Bands[0].Columns.Add("emissions");
            gc_e.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fH"];
            gc_e.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            gc_e.CellAppearance.TextHAlign = HAlign.Center;
            gc_e.Formula = "([density] * ([inv_end_prev]+[purchase]-[charge_installed]+[charge_sold]-[inv_end]-[recovered]))/1000000";
            gc_e.Tag = UltraUtilities.ColumnTag.total_gg;
            // The emissions cell gets its own NK button, which changes only e_nk.
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["emissions"], grid_Emissions_NK_Click);

            // The action buttons are placed under the fDoc group, the last top-level group.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // hide some columns
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            // The NK flags stay in the row as data; they are read by grid_InitializeRow,
            // grid_BeforeCellDeactivate and the NK click handlers.
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            #endregion

            // Adds the total of all emission values, placed under the emissions column.
            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";

            // The style is applied after all groups and columns exist so that it covers them.
            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // sorting
            e.Layout.Bands[0].SortedColumns.Add("plant", false);
        }
        /// <summary>
        /// Applies each row's NK and error state as the row is initialized. The direct casts
        /// require the row to come from a DataRowView and both NK cells to hold string values.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, ((DataRowView)e.Row.ListObject).Row, (string)e.Row.Cells["a_nk"].Value, (string)e.Row.Cells["e_nk"].Value);
        }
        private void grid_AfterRowActivate(object sender, EventArgs e)
        {
            // The grid can raise this with no active row.
            if (Grid.ActiveRow == null) return;

            // An empty or non-numeric gas_id becomes -1, and the event is raised only when MngGas
            // returns a gas for the id.
            short tmp_gas_id = Utilities.Convert2Int16OrDefault(Grid.ActiveRow.Cells["gas_id"].Value, -1);
            Gas tmp_gas = Managers.MngGas.GetItem(tmp_gas_id);
            if (tmp_gas != null) raiseSelectedGasChanged(tmp_gas);
        }
        private void grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // When the user cancels the edit (for example with Esc), the value is discarded, so
            // there is nothing to check.
            if (e.CancellingEditOperation) return;

            string key = Grid.ActiveCell.Column.Key;
            // Plant and gas together form the row key, so only edits to these two columns can
            // create a duplicate.
            if (key == "plant" || key == "gas_id")
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, hasDuplicateRow, getText(1825)); // Duplicate rows found for this plant and gas. Overwrite the conflicting row? Click YES to overwrite, or NO to edit the conflicting cells.
            }

        }
        /// <summary>
        /// Walks the band's data rows and skips the row being edited by comparing indices. A row
        /// counts as a duplicate only when both the plant text and the gas display text match,
        /// ignoring case; for example, "Plant 1" matches "plant 1" for the same gas.
        /// </summary>
        private bool hasDuplicateRow(UltraGridCell cell)
        {
            foreach (UltraGridRow gr in cell.Band.GetRowEnumerator(GridRowType.DataRow))
            {
                if (gr.Index != cell.Row.Index &&
                    cell.Row.Cells["plant"].Text.ToLower() == gr.Cells["plant"].Text.ToLower() &&
                    cell.Row.Cells["gas_id"].Text.ToLower() == gr.Cells["gas_id"].Text.ToLower()) return true;
            }
            return false;
        }
        private void grid_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Passes the row's current NK flags as strings, so each value's ToString is used.
            UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["a_nk"].Value.ToString(), Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        #endregion
        string getText(int id)
        {
            // Every localized text comes from Data4UC, which must be set before any call.
            return Data4UC.getText(id);
        }
        string getText(System.Windows.Forms.Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }
        #region NK events
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Changes the row's a_nk and e_nk flags for the density button.
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");
            // The null and Activated checks let the click work when no cell is active.
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
                Grid.ActiveCell.Activated = false;
        }
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Changes only the row's e_nk flag for the emissions button.
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
                Grid.ActiveCell.Activated = false;
        }
        #endregion

        #region changeTexts
        /// <summary>
        /// Legend labels get ": " appended and the delete button gets "..." appended. lblSector,
        /// lblCategory, lblSubCategory and lblSheet keep their values.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));

            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = String.Format("{0}...", getText(btnDelSelRows));
            // The time series button takes its text from a fixed id instead of from the control.
            btnTSEntry.Text = getText(1242); // time series data entry
        }
        /// <summary>
        /// Runs on a language change, possibly before the grid layout exists, so group captions are
        /// set only when band 0 already has groups.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null
                    && Grid.DisplayLayout.Bands != null
                    && Grid.DisplayLayout.Bands.Count > 0
                    && Grid.DisplayLayout.Bands[0].Groups != null
                    && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);

                // Reloads row data so the cells are redisplayed after the captions change.
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                    Grid.Rows.Refresh(RefreshRow.ReloadData);
            }
        }
        /// <summary>
        /// Only the middle col groups are renamed; the letter groups and the fH formula caption
        /// keep their fixed text. The groups are looked up by key, so they must have been created
        /// by grid_InitializeLayout.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {

            gc["col0"].Header.Caption = LegendPlant;
            gc["col1"].Header.Caption = LegendFluorinatedCompound;
            gc["colA"].Header.Caption = LegendDensity;
            gc["colB"].Header.Caption = LegendInventoryPrev;
            gc["colC"].Header.Caption = LegendPurchase;
            gc["colD"].Header.Caption = LegendChargeInstalled;
            gc["colE"].Header.Caption = LegendChargeSold;
            gc["colF"].Header.Caption = LegendInventoryEnd;
            gc["colG"].Header.Caption = LegendRecovered;
            gc["colH"].Header.Caption = LegendEmissions;
        }
        #endregion
        #region IGasControl Members

        /// <summary>
        /// Raised by OnUCActivate with SelectedGas and by row activation with the gas of the active
        /// row.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        private void raiseSelectedGasChanged(Gas gas)
        {
            // With no subscribers nothing is created or raised.
            if (SelectedGasChanged != null)
            {
                GasArgs ea = new GasArgs();
                ea.SelectedGas = gas;

                SelectedGasChanged(this, ea);
            }
        }

        public Gas SelectedGas
        {
            get
            {
                // Uses one fixed gas id when no row is active, and a different fixed default id
                // when the active row's gas_id cannot be converted.
                Gas selected_gas = Grid.ActiveRow == null ? Managers.MngGas.GetItem(67) : Managers.MngGas.GetItem(Utilities.Convert2Int16OrDefault(Grid.ActiveRow.Cells["gas_id"].Value, 61));
                return selected_gas;
            }
        }

        #endregion
        #region
        /// <summary>
        /// Only the static texts are set on load; the grid captions are set when the layout is
        /// built.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }
        #endregion

        /// <summary>
        /// The dialog is modal, so the next line runs only after it closes.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // Passes this control together with the worksheet held by the SharedItems singleton.
            FormTimeseriesDataEntry f = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            // After the dialog closes, OnUCActivate is called again, which rebinds the gas
            // drop-down and refills the grid from Data4UC.
            f.ShowDialog(this);

            // reopen Active worksheet
            OnUCActivate();


        }
    }
}
