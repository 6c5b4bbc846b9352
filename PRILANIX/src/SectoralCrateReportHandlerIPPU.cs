/*
 * Builds and runs the grid and Excel export for the industrial-process emissions table, with one
 * row per IPCC category and columns for direct gases, CO2-equivalent groups and four precursor
 * gases. InitializeDataSource must run first: it creates the fixed column schema, and the layout,
 * row, style and aggregation methods all look columns up by name and cast several of them
 * directly. After a reload, the PrecursorManager fills the table. InitializeRow then styles each
 * grid row: aggregated rows are shown as computed, and leaf rows become editable unless locked.
 * ComputeAggregatedValues rebuilds every aggregated row by summing its non-aggregated descendant
 * rows, which it finds with a recursive category lookup. SaveChanges writes back only leaf rows
 * that are Added or Modified and then accepts all changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PRILANIX.Properties;
using Infragistics.Excel;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    /// <summary>
    /// Sectoral Crate report handler for the IPPU sector
    /// </summary>
    public class SectoralCrateReportHandlerIPPU : AbstractCrateReportHandler
    {
        /// <summary>
        /// Gets the precursor manager.
        /// </summary>
        /// <value>The precursor manager.</value>
        public PrecursorDbManager PrecursorManager { get; private set; }

        /// <summary>
        /// Localized string properties
        /// </summary>
        private string Categories { get { return getText(481); } }
        /// <summary>
        /// Joins the localized text directly to "(Gg)" with no separator; the same string heads
        /// Excel region E2:H2 and grid group grp2, so changing it changes both.
        /// </summary>
        private string CO2Equivalents { get { return getText(62) + @"(Gg)"; } }
        /// <summary>
        /// Used both as the Excel cell H3 label and as the grid group caption for the em_ohg1
        /// column.
        /// </summary>
        private string OHGWithCF { get { return getText(482); } }
        /// <summary>
        /// Used both as the Excel cell I3 label and as the grid group caption for the em_ohg2
        /// column.
        /// </summary>
        private string OHGWithoutCF { get { return getText(483); } }
        private string MissingValue { get { return getText(166); } }

        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SectoralCrateReportHandlerIPPU"/> class.
        /// </summary>
        /// <param name="reportName">Name of the report.</param>
        /// <param name="dataSource">The data source.</param>
        public SectoralCrateReportHandlerIPPU(string reportName, DataTable dataSource, Action loopMethod)
            : base(3, reportName, loopMethod)
        {
            // Only the reference is stored here; the table has no columns until
            // InitializeDataSource runs, and the layout and row methods fail on name lookups if it
            // has not.
            this.DataSource = dataSource;
            // A single manager serves both loading (AfterDataReloading) and writing (SaveChanges)
            // for this handler's table.
            this.PrecursorManager = new PrecursorDbManager();
        }
        #endregion

        #region overriden methods

        /// <summary>
        /// Gets the name of the tab.
        /// </summary>
        public override string TabText
        {
            get
            {
                // The caption is fetched through getText on every read rather than cached.
                return getText(1363);
            }
        }

        /// <summary>
        /// Initializes the data source. Creates the schema and adds initial rows depending on the data source type.
        /// </summary>
        public override void InitializeDataSource()
        {
            // Without a table there is nothing to build, so the handler keeps no schema and
            // returns silently.
            if (this.DataSource == null)
            {
                return;
            }            
            // Rebuilds the schema from scratch, which discards any rows already in the table.
            this.CreateColumns4DataSource();            
            
            // Clears the change tracking so the freshly built table starts with nothing pending
            // for SaveChanges.
            this.DataSource.AcceptChanges();
        }        

        /// <summary>
        /// Creates DataSource columns
        /// </summary>
        private void CreateColumns4DataSource()
        {
            // Repeats the null guard so the method stays harmless if it is called on its own.
            if (this.DataSource == null)
            {
                return;
            }

            // just in case: support reinitialize
            this.DataSource.Clear();
            // Removing the old columns lets the method run again on a table that already has this
            // schema; otherwise re-adding a column with an existing name would throw
            // DuplicateNameException.
            this.DataSource.Columns.Clear();
            
            // One variable is reused for every column; each block below creates a fresh
            // DataColumn, sets it up and adds it before the next one replaces it.
            DataColumn dc = null;
            // The category label is the one column that rejects nulls.
            dc = new DataColumn("category",System.Type.GetType("System.String"));
            dc.Caption = "Categories";
            // With AllowDBNull false, adding or editing a row so that category is DBNull throws
            // NoNullAllowedException.
            dc.AllowDBNull = false;
            this.DataSource.Columns.Add(dc);

            // The gas columns are typed Object rather than Double, so a cell can hold either a
            // number or a text value. sum skips text and DBNull, and ApplyNKToolTip results are
            // written back into these cells. The DBNull default keeps "not entered" distinct from
            // zero.
            dc = new DataColumn("em_co2",System.Type.GetType("System.Object"));
            dc.Caption = "CO2";
            dc.DefaultValue = DBNull.Value;
            this.DataSource.Columns.Add(dc);

            dc = new DataColumn("em_ch4",System.Type.GetType("System.Object"));
            dc.Caption = "CH4";
            dc.DefaultValue = DBNull.Value;
            this.DataSource.Columns.Add(dc);

            dc = new DataColumn("em_n2o",System.Type.GetType("System.Object"));
            dc.Caption = "N2O";
            dc.DefaultValue = DBNull.Value;
            this.DataSource.Columns.Add(dc);
            
            dc = new DataColumn("em_hfc",System.Type.GetType("System.Object"));
            dc.Caption = "HFC";
            dc.DefaultValue = DBNull.Value;
            this.DataSource.Columns.Add(dc);
            
            dc = new DataColumn("em_pfc",System.Type.GetType("System.Object"));
            dc.Caption = "PFC";
            dc.DefaultValue = DBNull.Value;
            this.DataSource.Columns.Add(dc);
            
            dc = new DataColumn("em_sf6",System.Type.GetType("System.Object"));
            dc.Caption = "SF6";
            dc.DefaultValue = DBNull.Value;
            this.DataSource.Columns.Add(dc);

            dc = new DataColumn("em_ohg1",System.Type.GetType("System.Object"));
            dc.Caption = "OHG with CO2";
            dc.DefaultValue = DBNull.Value;
            this.DataSource.Columns.Add(dc);
            
            dc = new DataColumn("em_ohg2",System.Type.GetType("System.Object"));
            dc.Caption = "OHG without CO2";
            dc.DefaultValue = DBNull.Value;
            this.DataSource.Columns.Add(dc);
            
            // Unlike the gas columns, the four precursor columns are typed Double with a default
            // of 0.0, so a new row starts at zero and cannot hold text.
            dc = new DataColumn("em_nox",System.Type.GetType("System.Double"));
            dc.Caption = "NOx";
            dc.DefaultValue = 0.0;
            this.DataSource.Columns.Add(dc);

            // A hidden flag paired with em_nox; when it is true, InitializeRow disables and greys
            // the NOx cell of a non-aggregated row. The same pattern repeats for CO, NMVOCs and
            // SO2.
            dc = new DataColumn("em_nox_locked",System.Type.GetType("System.Boolean"));
            dc.DefaultValue = false;
            this.DataSource.Columns.Add(dc);
            
            dc = new DataColumn("em_co",System.Type.GetType("System.Double"));
            dc.Caption = "CO";
            dc.DefaultValue = 0.0;
            this.DataSource.Columns.Add(dc);

            dc = new DataColumn("em_co_locked",System.Type.GetType("System.Boolean"));
            dc.DefaultValue = false;
            this.DataSource.Columns.Add(dc);
            
            dc = new DataColumn("em_nmvoc",System.Type.GetType("System.Double"));
            dc.Caption = "NMVOCs";
            dc.DefaultValue = 0.0;
            this.DataSource.Columns.Add(dc);

            dc = new DataColumn("em_nmvoc_locked",System.Type.GetType("System.Boolean"));
            dc.DefaultValue = false;
            this.DataSource.Columns.Add(dc);
            
            dc = new DataColumn("em_so2",System.Type.GetType("System.Double"));
            dc.Caption = "SO2";
            dc.DefaultValue = 0.0;
            this.DataSource.Columns.Add(dc);

            dc = new DataColumn("em_so2_locked", System.Type.GetType("System.Boolean"));
            dc.DefaultValue = false;
            this.DataSource.Columns.Add(dc);

            // The category code is cast straight to string in ComputeAggregatedValues and
            // ComputeAggregatedValue4Row, so every row needs a non-null code before aggregation
            // runs.
            dc = new DataColumn("ipcc_code",System.Type.GetType("System.String"));                                            
            this.DataSource.Columns.Add(dc);

            // Cast to int in InitializeRow, where a level of 1 or less makes the category text
            // bold, so it must not be DBNull on grid rows.
            dc = new DataColumn("ipcc_level",System.Type.GetType("System.Int32"));                                            
            this.DataSource.Columns.Add(dc);

            dc = new DataColumn("memo_item",System.Type.GetType("System.String"));                                            
            this.DataSource.Columns.Add(dc);

            // Cast to bool in InitializeRow, the aggregation loops, SaveChanges and
            // ApplyStyleToGrid. True marks a computed row whose values are rebuilt from its
            // children and never saved.
            dc = new DataColumn("aggregated",System.Type.GetType("System.Boolean"));                                            
            this.DataSource.Columns.Add(dc);
            
            // Seven per-gas text columns, one for each Object-typed gas column except em_ohg2.
            // InitializeRow passes each one with its value column to ApplyNKToolTip; they are
            // hidden in the grid.
            dc = new DataColumn("co2_nk",System.Type.GetType("System.String"));
            dc.DefaultValue = DBNull.Value;             
            this.DataSource.Columns.Add(dc);

            dc = new DataColumn("ch4_nk",System.Type.GetType("System.String"));
            dc.DefaultValue = DBNull.Value;             
            this.DataSource.Columns.Add(dc);
            
            dc = new DataColumn("n2o_nk",System.Type.GetType("System.String"));
            dc.DefaultValue = DBNull.Value;             
            this.DataSource.Columns.Add(dc);
            
            dc = new DataColumn("pfc_nk",System.Type.GetType("System.String"));
            dc.DefaultValue = DBNull.Value;             
            this.DataSource.Columns.Add(dc);
            
            dc = new DataColumn("hfc_nk",System.Type.GetType("System.String"));
            dc.DefaultValue = DBNull.Value;             
            this.DataSource.Columns.Add(dc);
            
            dc = new DataColumn("sf6_nk",System.Type.GetType("System.String"));
            dc.DefaultValue = DBNull.Value;             
            this.DataSource.Columns.Add(dc);
            
            dc = new DataColumn("ohg1_nk",System.Type.GetType("System.String"));
            dc.DefaultValue = DBNull.Value;             
            this.DataSource.Columns.Add(dc);            
        }

        /// <summary>
        /// Creates the header depending on the export file type that's passed in as an argument.
        /// </summary>
        /// <param name="ws">Worksheet (=excel file) to add the header to.</param>
        /// <param name="headerBackColor">The desired header background color.</param>
        /// <param name="headerForeColor">The desired header font color.</param>
        public override void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor)
        {
            // Both variables are reused for each header element; every block below reassigns one,
            // formats it and sets its text.
            WorksheetMergedCellsRegion mcr = null;
            WorksheetCell cell = null;

            // first row: layout 'section' headers
            ws.GetCell("A1").Value = getText(91) + ": " + SharedItems.Instance.CurrentInventory.Year;

            // MergedCellsRegions.Add takes zero-based (firstRow, firstColumn, lastRow,
            // lastColumn), so (1, 0, 2, 0) is A2:A3 and the Categories label spans both header
            // rows.
            mcr = ws.MergedCellsRegions.Add(1, 0, 2, 0);
            UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
            mcr.Value = Categories;
            
            // (1, 1, 1, 3) is B2:D2, the unit label above the CO2, CH4 and N2O labels in row 3.
            mcr = ws.MergedCellsRegions.Add(1, 1, 1, 3);
            UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
            mcr.Value = @"(Gg)";

            // (1, 4, 1, 7) is E2:H2, the CO2-equivalents label above HFCs, PFCs, SF6 and OHG with
            // CF.
            mcr = ws.MergedCellsRegions.Add(1, 4, 1, 7);
            UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
            mcr.Value = CO2Equivalents;

            // (1, 8, 1, 12) is I2:M2, covering OHG without CF and the four precursor columns, the
            // same split the grid uses for group grp3.
            mcr = ws.MergedCellsRegions.Add(1, 8, 1, 12);
            UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
            mcr.Value = @"(Gg)";

            // second row header
            cell = ws.GetCell("B3");
            // The row-3 labels B3 to M3 follow the order of the visible value columns in the
            // schema, em_co2 through em_so2, with the hidden lock columns skipped; reordering the
            // schema would misalign them.
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "CO2";

            cell = ws.GetCell("C3");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "CH4";

            cell = ws.GetCell("D3");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "N2O";

            cell = ws.GetCell("E3");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "HFCs";

            cell = ws.GetCell("F3");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "PFCs";

            cell = ws.GetCell("G3");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "SF6";

            cell = ws.GetCell("H3");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = OHGWithCF;

            cell = ws.GetCell("I3");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = OHGWithoutCF;

            cell = ws.GetCell("J3");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "NOx";

            cell = ws.GetCell("K3");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "CO";

            cell = ws.GetCell("L3");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "NMVOCs";

            cell = ws.GetCell("M3");
            UltraUtilities.SetCellFormat(cell.CellFormat, headerBackColor, headerForeColor);
            cell.Value = "SO2";
        }

        /// <summary>
        /// Initializes the layout.
        /// </summary>
        /// <param name="e">The <see cref="Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs"/> instance containing the event data.</param>
        /// <param name="initializationType">Type of the initialization.</param>
        public override void InitializeLayout(InitializeLayoutEventArgs e, string initializationType)
        {
            // Rows come only from the loaded category list, and aggregation depends on that exact
            // set, so the grid may neither add nor delete rows.
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            //create groups
            if (initializationType != "export")
            {
                // Group layout with column headers hidden means that every heading on screen comes
                // from the groups built below.
                e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
                e.Layout.Bands[0].ColHeadersVisible = false;

                // Four top-level groups mirror the Excel row 2: grp0 (blank) over Categories, grp1
                // over the three direct gases, grp2 over the CO2-equivalent columns, and grp3 over
                // OHG without CF and the precursors.
                e.Layout.Bands[0].Groups.Add("grp0", "");
                e.Layout.Bands[0].Groups.Add("grp1", "(Gg)");
                e.Layout.Bands[0].Groups.Add("grp2", CO2Equivalents);
                e.Layout.Bands[0].Groups.Add("grp3", "(Gg)");

                UltraGridGroup ug = null;
                
                // Each column gets its own second-level group, named so that the column
                // assignments below can find it; a renamed group here breaks those lookups.
                ug = e.Layout.Bands[0].Groups.Add("grpCategories", Categories);
                ug.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp0"];

                ug = e.Layout.Bands[0].Groups.Add("grpCO2", "CO2");
                ug.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

                ug = e.Layout.Bands[0].Groups.Add("grpCH4", "CH4");
                ug.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

                ug = e.Layout.Bands[0].Groups.Add("grpN2O", "N2O");
                ug.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

                ug = e.Layout.Bands[0].Groups.Add("grpHFC", "HFC");
                ug.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
                ug = e.Layout.Bands[0].Groups.Add("grpPFC", "PFC");
                ug.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
                ug = e.Layout.Bands[0].Groups.Add("grpSF6", "SF6");
                ug.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
                ug = e.Layout.Bands[0].Groups.Add("grpOHG1", OHGWithCF);
                ug.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
                // em_ohg2 sits under grp3, not grp2 with em_ohg1, matching the Excel merge I2:M2.
                ug = e.Layout.Bands[0].Groups.Add("grpOHG2", OHGWithoutCF);
                ug.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp3"];

                ug = e.Layout.Bands[0].Groups.Add("grpNOx", "NOx");
                ug.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp3"];
                ug = e.Layout.Bands[0].Groups.Add("grpCO", "CO");
                ug.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp3"];
                ug = e.Layout.Bands[0].Groups.Add("grpNMVOC", "NMVOCs");
                ug.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp3"];
                ug = e.Layout.Bands[0].Groups.Add("grpSO2", "SO2");
                ug.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp3"];
            }

            // asign groups to columns
            if (initializationType != "export")
            {
                // first row
                e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];
            }
            // The category column's look, width and disabled state apply in both the export and
            // the screen layout; only the group assignment is skipped for export.
            e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["category"].CellActivation = Activation.Disabled;
            // A 400-pixel width with a fixed header keeps the category labels in view while the
            // value columns scroll sideways.
            e.Layout.Bands[0].Columns["category"].Width = 400;
            e.Layout.Bands[0].Columns["category"].Header.Fixed = true;

            // layout edit columns
            if (initializationType != "export")
            {
                // Each gas column starts greyed and disabled at column level; for non-aggregated
                // rows InitializeRow passes these cells to EnableCell, and for aggregated rows it
                // disables them again at cell level.
                e.Layout.Bands[0].Columns["em_co2"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO2"];
            }
            e.Layout.Bands[0].Columns["em_co2"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_co2"].CellAppearance.BackColor = Color.Silver;
            e.Layout.Bands[0].Columns["em_co2"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["em_co2"].Width = 70;

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_ch4"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCH4"];
            }
            e.Layout.Bands[0].Columns["em_ch4"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_ch4"].CellAppearance.BackColor = Color.Silver;
            e.Layout.Bands[0].Columns["em_ch4"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["em_ch4"].Width = 70;
            
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_n2o"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpN2O"];            
            }
            e.Layout.Bands[0].Columns["em_n2o"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_n2o"].CellAppearance.BackColor = Color.Silver;
            e.Layout.Bands[0].Columns["em_n2o"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["em_n2o"].Width = 70;

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_hfc"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHFC"];
            }
            e.Layout.Bands[0].Columns["em_hfc"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_hfc"].CellAppearance.BackColor = Color.Silver;
            e.Layout.Bands[0].Columns["em_hfc"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["em_hfc"].Width = 70;

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_pfc"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpPFC"];
            }
            e.Layout.Bands[0].Columns["em_pfc"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_pfc"].CellAppearance.BackColor = Color.Silver;
            e.Layout.Bands[0].Columns["em_pfc"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["em_pfc"].Width = 70;

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_sf6"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSF6"];
            }
            e.Layout.Bands[0].Columns["em_sf6"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_sf6"].CellAppearance.BackColor = Color.Silver;
            e.Layout.Bands[0].Columns["em_sf6"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["em_sf6"].Width = 70;

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_ohg1"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpOHG1"];
            }
            e.Layout.Bands[0].Columns["em_ohg1"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_ohg1"].CellAppearance.BackColor = Color.Silver;
            e.Layout.Bands[0].Columns["em_ohg1"].CellActivation = Activation.Disabled;
            // The two OHG columns are 150 pixels wide, twice the 70 used for single gases, to fit
            // their longer captions.
            e.Layout.Bands[0].Columns["em_ohg1"].Width = 150;

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_ohg2"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpOHG2"];
            }
            e.Layout.Bands[0].Columns["em_ohg2"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_ohg2"].CellAppearance.BackColor = Color.Silver;
            e.Layout.Bands[0].Columns["em_ohg2"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["em_ohg2"].Width = 150;

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_nox"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpNOx"];
            }
            // The precursor columns get no column-level disabling or colour, so their cells are
            // editable unless InitializeRow locks them for the row; their lock flags stay hidden.
            e.Layout.Bands[0].Columns["em_nox"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_nox_locked"].Hidden = true;

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_co"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO"];
            }
            e.Layout.Bands[0].Columns["em_co"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_co_locked"].Hidden = true;

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_nmvoc"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpNMVOC"];
            }
            e.Layout.Bands[0].Columns["em_nmvoc"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_nmvoc_locked"].Hidden = true;

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["em_so2"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSO2"];
            }
            e.Layout.Bands[0].Columns["em_so2"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_so2_locked"].Hidden = true;

            // set invisible columns (ipcc_code, ipcc_level, memo_item, aggregated)
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            // These bookkeeping columns drive styling and aggregation and are never shown, in
            // either the screen or the export layout.
            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
            e.Layout.Bands[0].Columns["memo_item"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;
            
            // The nk columns are hidden in both layouts; their content reaches the grid only
            // through ApplyNKToolTip in InitializeRow.
            e.Layout.Bands[0].Columns["co2_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["ch4_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["n2o_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["pfc_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["hfc_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["sf6_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["ohg1_nk"].Hidden = true;

            if (initializationType != "export")
            {
                // Passing null preference arguments restyles the grid once and recolours
                // aggregated rows; the label sizes give the blank top group a 30-pixel height and
                // the Categories group 70.
                this.ApplyStyleToGrid(e.Layout.Grid, null);
                e.Layout.Bands[0].Groups["grp0"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
                e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 70);
            }
        }

        /// <summary>
        /// Inits the row.
        /// </summary>
        /// <param name="e">The <see cref="Infragistics.Win.UltraWinGrid.InitializeRowEventArgs"/> instance containing the event data.</param>
        public override void InitializeRow(InitializeRowEventArgs e)
        {
            // The bound list object is expected to be a DataRowView, as a grid bound to a
            // DataTable provides. Its row state is captured before anything below writes into the
            // row.
            DataRowView drv = (DataRowView)e.Row.ListObject;
            DataRowState stateBeforeInit = drv.Row.RowState;

            // apply ipcc tree display
            if ((int)e.Row.Cells["ipcc_level"].Value <= 1)
            {
                // Level 0 and level 1 categories are bold; level 2 and deeper stay plain, giving
                // the tree an indented look.
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }

            // style apropriate for computed cells
            if ((bool)e.Row.Cells["aggregated"].Value)
            {
                // Aggregated rows get the computed-cell colours and disabled activation on all
                // twelve value cells, because ComputeAggregatedValues overwrites their values.
                ApplyStyleToCell(e.Row.Cells["em_co2"]);
                e.Row.Cells["em_co2"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["em_ch4"]);
                e.Row.Cells["em_ch4"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["em_n2o"]);
                e.Row.Cells["em_n2o"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["em_hfc"]);
                e.Row.Cells["em_hfc"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["em_pfc"]);
                e.Row.Cells["em_pfc"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["em_sf6"]);
                e.Row.Cells["em_sf6"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["em_ohg1"]);
                e.Row.Cells["em_ohg1"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["em_ohg2"]);
                e.Row.Cells["em_ohg2"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["em_nox"]);
                e.Row.Cells["em_nox"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["em_co"]);
                e.Row.Cells["em_co"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["em_nmvoc"]);
                e.Row.Cells["em_nmvoc"].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells["em_so2"]);
                e.Row.Cells["em_so2"].Activation = Activation.Disabled;
            }
            else
            {
                // reset editable (color) cell style to default values
                EnableCell(e.Row.Cells["em_co2"]);
                // Only the eight gas columns go through EnableCell; the four precursor columns
                // keep their column settings and are governed by the lock flags below.
                EnableCell(e.Row.Cells["em_ch4"]);
                EnableCell(e.Row.Cells["em_n2o"]);
                EnableCell(e.Row.Cells["em_hfc"]);
                EnableCell(e.Row.Cells["em_pfc"]);
                EnableCell(e.Row.Cells["em_sf6"]);
                EnableCell(e.Row.Cells["em_ohg1"]);
                EnableCell(e.Row.Cells["em_ohg2"]);
                
                // apply NK styling
                drv.Row["em_co2"] = this.ApplyNKToolTip(e.Row, "em_co2", "co2_nk") ?? drv.Row["em_co2"];
                // When ApplyNKToolTip returns null, the ?? fallback writes the current value back,
                // so each of these seven columns is assigned on every row init. em_ohg2 has no nk
                // column and is left alone.
                drv.Row["em_ch4"] = this.ApplyNKToolTip(e.Row, "em_ch4", "ch4_nk") ?? drv.Row["em_ch4"];
                drv.Row["em_n2o"] = this.ApplyNKToolTip(e.Row, "em_n2o", "n2o_nk") ?? drv.Row["em_n2o"];
                drv.Row["em_pfc"] = this.ApplyNKToolTip(e.Row, "em_pfc", "pfc_nk") ?? drv.Row["em_pfc"];
                drv.Row["em_hfc"] = this.ApplyNKToolTip(e.Row, "em_hfc", "hfc_nk") ?? drv.Row["em_hfc"];
                drv.Row["em_sf6"] = this.ApplyNKToolTip(e.Row, "em_sf6", "sf6_nk") ?? drv.Row["em_sf6"];
                drv.Row["em_ohg1"] = this.ApplyNKToolTip(e.Row, "em_ohg1", "ohg1_nk") ?? drv.Row["em_ohg1"];
                
                // memo item locks
                if ((bool) e.Row.Cells["em_nox_locked"].Value)
                {
                    // A locked precursor cell becomes disabled and LightGray, so the user cannot
                    // edit a value that the lock flag protects.
                    e.Row.Cells["em_nox"].Activation = Activation.Disabled;
                    e.Row.Cells["em_nox"].Appearance.BackColor = Color.LightGray;
                }

                // Same lock handling for CO, driven by its own hidden flag.
                if ((bool) e.Row.Cells["em_co_locked"].Value)
                {
                    e.Row.Cells["em_co"].Activation = Activation.Disabled;
                    e.Row.Cells["em_co"].Appearance.BackColor = Color.LightGray;
                }

                // Same lock handling for NMVOCs.
                if ((bool) e.Row.Cells["em_nmvoc_locked"].Value)
                {
                    e.Row.Cells["em_nmvoc"].Activation = Activation.Disabled;
                    e.Row.Cells["em_nmvoc"].Appearance.BackColor = Color.LightGray;
                }
                // Same lock handling for SO2; all four lock casts rely on the false default, so a
                // lock flag must never be DBNull.
                if ((bool) e.Row.Cells["em_so2_locked"].Value)
                {
                    e.Row.Cells["em_so2"].Activation = Activation.Disabled;
                    e.Row.Cells["em_so2"].Appearance.BackColor = Color.LightGray;
                }

            }

            // The NK substitution above writes back into the row. Accepting here, for rows that had
            // no pending changes, keeps those display-only writes from marking the row as Modified,
            // which would otherwise make SaveChanges store it.
            if (stateBeforeInit == DataRowState.Unchanged)
            {
                // Rows that were already Added or Modified before init keep that state, so their
                // real edits still reach SaveChanges.
                drv.Row.AcceptChanges();
            }
        }
        #endregion

        #region helper methods
        protected override void AfterDataReloading()
        {
            // After each reload, the manager fills the table's rows for the current inventory's
            // id, replacing whatever the grid showed before.
            this.PrecursorManager.FillPrecursors(this.DataSource, SharedItems.Instance.CurrentInventory.InventoryId);
        }

        /// <summary>
        /// Computes the aggregated values.
        /// </summary>
        protected override void ComputeAggregatedValues()
        {
            // Every row is visited, but only aggregated rows are rebuilt. Each one sums only
            // non-aggregated descendants, so one aggregated row's total never feeds another and
            // the row order does not matter.
            for (int i = 0; i < this.DataSource.Rows.Count; i++)
            {
                if ((bool)this.DataSource.Rows[i]["aggregated"])
                {
                    // set all values to default instead of setting to zero - then the aggregated value will be 0 for child rows with empty values
                    setDefaultValue(this.DataSource.Rows[i],"em_co2");
                    // The twelve columns reset here are exactly the twelve that
                    // ComputeAggregatedValue4Row sums.
                    setDefaultValue(this.DataSource.Rows[i],"em_ch4");
                    setDefaultValue(this.DataSource.Rows[i],"em_n2o");
                    setDefaultValue(this.DataSource.Rows[i],"em_pfc");
                    setDefaultValue(this.DataSource.Rows[i],"em_hfc");
                    setDefaultValue(this.DataSource.Rows[i],"em_sf6");
                    setDefaultValue(this.DataSource.Rows[i],"em_ohg1");
                    setDefaultValue(this.DataSource.Rows[i],"em_ohg2");
                    setDefaultValue(this.DataSource.Rows[i],"em_nox");
                    setDefaultValue(this.DataSource.Rows[i],"em_co");
                    setDefaultValue(this.DataSource.Rows[i],"em_nmvoc");
                    setDefaultValue(this.DataSource.Rows[i],"em_so2");
                    // The row's own category code picks which rows count as its descendants; a
                    // DBNull code fails this string cast.
                    this.ComputeAggregatedValue4Row((string)this.DataSource.Rows[i]["ipcc_code"], this.DataSource.Rows[i]);
                }
            }
        }

        /// <summary>
        /// Scans the whole table for one aggregated row, adding every non-aggregated row that
        /// isChild places under aggIpccCode. For example, with leaf values 5.0, DBNull and 2.5 in
        /// em_co2 and the total starting at DBNull, the result is 7.5. The cost grows with rows
        /// times aggregated rows times tree depth.
        /// </summary>
        public void ComputeAggregatedValue4Row(string aggIpccCode, DataRow aggRow)
        {
            // go through data rows and check which ones have the ipccCode as parent and compute the aggregated value
            for (int currentRow = 0; currentRow < this.DataSource.Rows.Count; currentRow++)
            {
                DataRow row = this.DataSource.Rows[currentRow];
                // Aggregated rows are skipped as addends, so intermediate totals are not counted
                // twice when a higher-level row is summed.
                if (((bool)row["aggregated"] == false) && (isChild(aggIpccCode, (string)row["ipcc_code"])))
                {
                    // All twelve value columns are summed independently; a child with text in
                    // em_co2 can still contribute to em_ch4.
                    sum(aggRow, row, "em_co2");
                    sum(aggRow, row, "em_ch4");
                    sum(aggRow, row, "em_n2o");
                    sum(aggRow, row, "em_pfc");
                    sum(aggRow, row, "em_hfc");
                    sum(aggRow, row, "em_sf6");
                    sum(aggRow, row, "em_ohg1");
                    sum(aggRow, row, "em_ohg2");
                    sum(aggRow, row, "em_nox");
                    sum(aggRow, row, "em_co");
                    sum(aggRow, row, "em_nmvoc");
                    sum(aggRow, row, "em_so2");
                    
                }
            }
        }
        
        /// <summary>
        /// Adds one column of addRow into aggRow, ignoring DBNull and text, so placeholder entries
        /// never turn into numbers.
        /// </summary>
        private void sum(DataRow aggRow, DataRow addRow, string columnName)
        {
            if (addRow[columnName] != DBNull.Value && !(addRow[columnName] is string))
            {
                aggRow[columnName] = (aggRow[columnName] == DBNull.Value ? 0 : Convert.ToDouble(aggRow[columnName])) + Convert.ToDouble(addRow[columnName]);
            }
        }

        /// <summary>
        /// Descends from ipccParentCode one tree level at a time and returns true once a code equal
        /// to ipccChildCode turns up. Only branches whose code occurs inside ipccChildCode are
        /// followed. For example, for parent X and child X.1.a, the item X.1 matches as a
        /// substring, the method recurses into X.1, and the item X.1.a matches exactly.
        /// </summary>
        private bool isChild(string ipccParentCode, string ipccChildCode)
        {
            // The items returned for the parent code under "TreeIndex" are copied into a list
            // before iterating; each recursion level makes a fresh query.
            List<IpccCategory> l = new List<IpccCategory>(Managers.MngIpccCategory.GetItems("TreeIndex", ipccParentCode));
            foreach (IpccCategory aChild in l)
            {
                // Contains is a plain substring test, not a prefix test, so it only prunes
                // branches; the exact Equals check decides the match.
                if (ipccChildCode.Contains(aChild.IpccCode))
                {
                    if (ipccChildCode.Equals(aChild.IpccCode))
                    {
                        return true;
                    }
                    else
                    {
                        if (isChild(aChild.IpccCode, ipccChildCode))
                        {
                            return true;
                        }
                    }
                }
            }
            // Reached when the parent has no items or no branch leads to the code, so a leaf
            // parent, or a code outside its subtree, yields false.
            return false;
        }

        /// <summary>
        /// Persists edits for the current inventory, then marks the whole table unchanged.
        /// Aggregated rows are skipped because they are rebuilt from their children.
        /// </summary>
        public override void SaveChanges()
        {
            if (this.DataSource == null)
            {
                return;
            }

            // Only leaf rows in the Added or Modified state are written; Unchanged rows, including
            // those reset by InitializeRow's AcceptChanges, are passed over.
            foreach (DataRow row in this.DataSource.Rows)
            {
                if (!(bool)row["aggregated"])
                {
                    switch (row.RowState)
                    {
                        // New and edited rows take the same save call, keyed by the current
                        // inventory's id.
                        case DataRowState.Added:
                            this.PrecursorManager.SavePrecursors(row, SharedItems.Instance.CurrentInventory.InventoryId);
                            break;
                        case DataRowState.Modified:
                            this.PrecursorManager.SavePrecursors(row, SharedItems.Instance.CurrentInventory.InventoryId);
                            break;
                        default:
                            break;
                    }
                }
            }
            
            // Runs only after every save call returns, so an exception thrown during the loop
            // leaves all rows with their pending states.
            this.DataSource.AcceptChanges();
        }

        /// <summary>
        /// Applies one display format to the twelve value columns; the category and hidden
        /// bookkeeping columns keep their own.
        /// </summary>
        public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
        {                        
            // gas value cells
            columnsCollection["em_co2"].Format = format;
            columnsCollection["em_ch4"].Format = format;
            columnsCollection["em_n2o"].Format = format;
            columnsCollection["em_hfc"].Format = format;
            columnsCollection["em_pfc"].Format = format;
            columnsCollection["em_sf6"].Format = format;
            columnsCollection["em_ohg1"].Format = format;
            columnsCollection["em_ohg2"].Format = format;
            // memo items
            columnsCollection["em_nox"].Format = format;
            columnsCollection["em_co"].Format = format;
            columnsCollection["em_nmvoc"].Format = format;
            columnsCollection["em_so2"].Format = format;
        }

        public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args)
        {
            // The shared grid styling runs first, so the computed-cell colours set below are the
            // last ones applied to aggregated rows.
            UltraUtilities.ApplyStyle2Grid(sender, args);
            // The sender is typed as object; for anything other than an UltraGrid, only the shared
            // styling above takes effect.
            if((sender is UltraGrid))
            {
                UltraGrid grid = (UltraGrid)sender;
                // An unbound grid has no rows to recolour, and the lookup of the aggregated cell
                // below needs the bound schema.
                if (grid.DataSource != null)
                {
                    foreach (UltraGridRow row in grid.Rows)
                    {
                        // Repeats InitializeRow's colouring of aggregated rows without changing
                        // activation, so a preference change recolours the grid without rebinding
                        // it.
                        if ((bool)row.Cells["aggregated"].Value)
                        {
                            ApplyStyleToCell(row.Cells["em_co2"]);
                            ApplyStyleToCell(row.Cells["em_ch4"]);
                            ApplyStyleToCell(row.Cells["em_n2o"]);
                            ApplyStyleToCell(row.Cells["em_hfc"]);
                            ApplyStyleToCell(row.Cells["em_pfc"]);
                            ApplyStyleToCell(row.Cells["em_sf6"]);
                            ApplyStyleToCell(row.Cells["em_ohg1"]);
                            ApplyStyleToCell(row.Cells["em_ohg2"]);
                            ApplyStyleToCell(row.Cells["em_nox"]);
                            ApplyStyleToCell(row.Cells["em_co"]);
                            ApplyStyleToCell(row.Cells["em_nmvoc"]);
                            ApplyStyleToCell(row.Cells["em_so2"]);
                        }
                    }
                }
            }
        }

        private void ApplyStyleToCell(UltraGridCell cell)
        {
            // All four appearance values come from application settings, so changing those
            // settings and calling ApplyStyleToGrid again recolours every computed cell.
            cell.Appearance.ForeColor = Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = Settings.Default.GridComputedCellGradientStyle;
        }
        #endregion      
    }
}
