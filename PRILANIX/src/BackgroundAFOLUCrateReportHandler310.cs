/*
 * Turns a DataTable into a read-only grid of yearly values and writes a matching four-row heading
 * into an Excel worksheet. InitializeDataSource wipes the table and rebuilds its schema: a year
 * column, ten numeric columns, an approach_used text column and a hidden ipcc_code column.
 * InitializeLayout either builds a four-level group hierarchy over those columns for on-screen
 * display, or, when called with "export", only formats them. CreateHeader writes the same labels
 * into merged worksheet cells, with one header column per visible grid column. The layout and
 * format methods look columns up by the names CreateColumns4DataSource gives them, so the table
 * must be rebuilt before the grid binds to it.
 */
using System;
using System.Data;
using System.Drawing;
using Infragistics.Excel;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using PRILANIX.Properties;

namespace PRILANIX
{
    /// <summary>
    /// This class handles the Background AFOLU Crate Report
    /// </summary>
    internal class BackgroundAFOLUCrateReportHandler310 : AbstractCrateReportHandler
    {
        #region private constants

        /// <summary>
        /// Each label property calls getText when read rather than caching, so every read returns
        /// whatever text getText currently gives for its key.
        /// </summary>
        private string Categories
        {
            get { return getText(481); }
        }

        private string MissingValue
        {
            get { return getText(166); }
        }

        private string ActivityData
        {
            get { return getText(551); }
        }

        private string Emissions
        {
            get { return getText(311); }
        }

        /// <summary>
        /// Appends the fixed suffix " (3)" to the Emissions text, so the result is that text, a
        /// space, then "(3)".
        /// </summary>
        private string EmissionsWithAddLabel
        {
            get { return String.Format("{0} (3)", Emissions); }
        }

        /// <summary>
        /// The area label is the text for key 895 followed by the fixed unit suffix " (ha)".
        /// </summary>
        private string LegendAmount
        {
            get { return String.Format("{0} (ha)", getText(895)); }
        }

        private string LegendVariableNumber
        {
            get { return getText(1190); }
        }

        /// <summary>
        /// The unit combines the fixed prefix "Gg C/" with the text for key 582; LegendUnitGgCO2yr
        /// uses the same key with "Gg CO2/" instead.
        /// </summary>
        private string LegendUnitGgCyr
        {
            get { return String.Format("Gg C/{0}", getText(582)); }
        }

        private string LegendUnitGgCO2yr
        {
            get { return String.Format("Gg CO2/{0}", getText(582)); }
        }

        /// <summary>
        /// Uses key 91, the same text CreateHeader puts in cell A1 before the inventory year.
        /// </summary>
        private string LegendInventoryYear
        {
            get { return getText(91); }
        }

        /// <summary>
        /// The numbered legends share one pattern: a fixed number, a line break, then the text for
        /// a key. For example, this one yields "1A", a newline and then the text for key 1191. The
        /// prefixes 1A, 1B, 2A, 2B and 3 through 9 give the eleven data columns, left to right, the
        /// numbers shown in both the worksheet header and the grid.
        /// </summary>
        private string LegendHWP_IU_DC
        {
            get { return String.Format("1A{0}{1}", Environment.NewLine, getText(1191)); }
        }

        private string LegendHWP_SWDS_DC
        {
            get { return String.Format("1B{0}{1}", Environment.NewLine, getText(1192)); }
        }

        private string LegendHWP_IU_DH
        {
            get { return String.Format("2A{0}{1}", Environment.NewLine, getText(1193)); }
        }

        private string LegendHWP_SWDS_DH
        {
            get { return String.Format("2B{0}{1}", Environment.NewLine, getText(1194)); }
        }

        private string LegendPim
        {
            get { return String.Format("3{0}{1}", Environment.NewLine, getText(1195)); }
        }

        private string LegendPex
        {
            get { return String.Format("4{0}{1}", Environment.NewLine, getText(1196)); }
        }

        /// <summary>
        /// Legend 5 heads the "H" column in both the worksheet header and the grid.
        /// </summary>
        private string LegendAnnualDomesticHarvest
        {
            get { return String.Format("5{0}{1}", Environment.NewLine, getText(1197)); }
        }

        private string LegendHWP_DC
        {
            get { return String.Format("6{0}{1}", Environment.NewLine, getText(1198)); }
        }

        private string LegendHWP_DH
        {
            get { return String.Format("7{0}{1}", Environment.NewLine, getText(1199)); }
        }

        /// <summary>
        /// Legend 8 is the only legend under the Gg CO2 unit, in both the worksheet header (column
        /// 10) and the grid (group r1Grp2).
        /// </summary>
        private string LegendHWPContribution
        {
            get { return String.Format("8{0}{1}", Environment.NewLine, getText(1200)); }
        }

        /// <summary>
        /// Legend 9 heads the text column approach_used, which has a blank unit cell above it.
        /// </summary>
        private string LegendApproachUsed
        {
            get { return String.Format("9{0}{1}", Environment.NewLine, getText(1201)); }
        }

        




        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BackgroundAFOLUCrateReportHandler310 "/> class.
        /// </summary>
        /// <param name="reportName">Name of the report.</param>
        /// <param name="dataSource">The data source.</param>
        /// <param name="loopMethod">The loop method.</param>
        public BackgroundAFOLUCrateReportHandler310(string reportName, DataTable dataSource, Action loopMethod)
            : base(5, reportName, loopMethod)
        {
            // The table is only stored here. Its rows and columns are replaced when
            // InitializeDataSource runs.
            this.DataSource = dataSource;
        }

        #region AbstractCrateReportHandler Members


        /// <summary>
        /// Gets the tab text.
        /// </summary>
        /// <value>The tab text.</value>
        public override string TabText
        {
            // The tab caption is the text getText returns for key 1365.
            get { return getText(1365); }
        }

        /// <summary>
        /// Initializes the data source.
        /// </summary>
        public override void InitializeDataSource()
        {
            // A handler built without a table does nothing here, and the table stays null.
            if (this.DataSource == null)
            {
                return;
            }

            // Rebuilding the schema also removes every existing row.
            this.CreateColumns4DataSource();

            // Commits the cleared, re-schemed table so it starts with no pending row changes.
            this.DataSource.AcceptChanges();
        }

        /// <summary>
        /// Creates the header.
        /// </summary>
        /// <param name="ws">The ws.</param>
        /// <param name="headerBackColor">Color of the header back.</param>
        /// <param name="headerForeColor">Color of the header fore.</param>
        public override void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor)
        {
            // Cell indices passed to MergedCellsRegions.Add are zero-based (first row, first
            // column, last row, last column). The header takes worksheet rows 0 to 4 and columns 0
            // to 11, one column for each visible grid column.
            WorksheetMergedCellsRegion header;

            // Row 0 is a single unmerged cell holding the inventory-year label, ": " and the
            // current inventory's year. Only the rows below it get the header colours.
            ws.GetCell("A1").Value = getText(91) + ": " + SharedItems.Instance.CurrentInventory.Year;
            header = ws.MergedCellsRegions.Add(1, 0, 1, 0);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = String.Empty;
            
            // Row 1: the variable-number label spans columns 1 to 11, all data columns. The year
            // column's cell on the left stays blank.
            header = ws.MergedCellsRegions.Add(1, 1, 1, 11);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = LegendVariableNumber;

            header = ws.MergedCellsRegions.Add(2, 0, 2, 0);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = String.Empty;

            // Row 2 holds the units. Gg C spans columns 1 to 9, Gg CO2 covers only column 10, and
            // column 11 (approach used) is blank. This matches the grid, where nine legend groups
            // sit under r1Grp1.
            header = ws.MergedCellsRegions.Add(2, 1, 2, 9);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = LegendUnitGgCyr;

            header = ws.MergedCellsRegions.Add(2, 10, 2, 10);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = LegendUnitGgCO2yr;

            header = ws.MergedCellsRegions.Add(2, 11, 2, 11);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = String.Empty;

            // Row 3 puts one legend in each column. Column 0 holds the inventory-year label, and
            // columns 1 to 11 hold the numbered legends 1A through 9 in the same order as the
            // table's columns.
            header = ws.MergedCellsRegions.Add(3, 0, 3, 0);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = LegendInventoryYear;

            header = ws.MergedCellsRegions.Add(3, 1, 3, 1);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = LegendHWP_IU_DC;

            header = ws.MergedCellsRegions.Add(3, 2, 3, 2);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = LegendHWP_SWDS_DC;

            header = ws.MergedCellsRegions.Add(3, 3, 3, 3);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = LegendHWP_IU_DH;

            header = ws.MergedCellsRegions.Add(3, 4, 3, 4);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = LegendHWP_SWDS_DH;

            header = ws.MergedCellsRegions.Add(3, 5, 3, 5);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = LegendPim;

            header = ws.MergedCellsRegions.Add(3, 6, 3, 6);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = LegendPex;

            header = ws.MergedCellsRegions.Add(3, 7, 3, 7);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = LegendAnnualDomesticHarvest;

            header = ws.MergedCellsRegions.Add(3, 8, 3, 8);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = LegendHWP_DC;

            header = ws.MergedCellsRegions.Add(3, 9, 3, 9);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = LegendHWP_DH;

            header = ws.MergedCellsRegions.Add(3, 10, 3, 10);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = LegendHWPContribution;

            header = ws.MergedCellsRegions.Add(3, 11, 3, 11);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = LegendApproachUsed;

            // Row 4 holds the short symbol for each numeric column. These strings must stay
            // identical to the r3 group captions in InitializeLayout so that the export and the
            // screen read the same.
            header = ws.MergedCellsRegions.Add(4, 0, 4, 0);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = String.Empty;

            header = ws.MergedCellsRegions.Add(4, 1, 4, 1);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            // The symbol is built by joining "ΔC" and " HWP IU DC", which gives "ΔC HWP IU DC",
            // the same text as the grid caption of r3Grp1A.
            header.Value = "ΔC" + " HWP IU DC";

            header = ws.MergedCellsRegions.Add(4, 2, 4, 2);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = "ΔC" + " HWP SWDS DC";

            header = ws.MergedCellsRegions.Add(4, 3, 4, 3);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = "ΔC" + " HWP IU DH";

            header = ws.MergedCellsRegions.Add(4, 4, 4, 4);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = "ΔC" + " HWP SWDS DH";

            header = ws.MergedCellsRegions.Add(4, 5, 4, 5);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = "Pim";

            header = ws.MergedCellsRegions.Add(4, 6, 4, 6);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = "Pex";

            header = ws.MergedCellsRegions.Add(4, 7, 4, 7);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = "H";

            header = ws.MergedCellsRegions.Add(4, 8, 4, 8);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            // The joined text "↑C HWP DC" matches the caption of grid group r3Grp6.
            header.Value = "↑" + "C" + " HWP DC";

            header = ws.MergedCellsRegions.Add(4, 9, 4, 9);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = "↑" + "C" + " HWP DH";

            // Columns 10 and 11 have no symbol, matching the empty captions of r3Grp8 and r3Grp9.
            header = ws.MergedCellsRegions.Add(4, 10, 4, 10);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = string.Empty;

            header = ws.MergedCellsRegions.Add(4, 11, 4, 11);
            UltraUtilities.SetCellFormat(header.CellFormat, headerBackColor, headerForeColor);
            header.Value = string.Empty;
        }

        /// <summary>
        /// Initializes the layout.
        /// </summary>
        /// <param name="e">The <see cref="InitializeLayoutEventArgs"/> instance containing the event data.</param>
        /// <param name="initializationType">Type of the initialization.</param>
        public override void InitializeLayout(InitializeLayoutEventArgs e, string initializationType)
        {
            // do not allow users to add / remove rows
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            // size rows automatically
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            // set to true to display labels across a number of columns
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // auto size columns based on all rows in the band
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            // resize all columns to fit the grid width
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            // Outside export, the band switches to group layout so headers can stack in four
            // levels. An export instead keeps the plain column layout and relies on CreateHeader
            // for its labels.
            if (initializationType != "export")
            {
                // display header by groups
                e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

                // Column headers are hidden because the innermost r3 groups provide each column's
                // caption. Without this, a second caption row would appear beneath them.
                e.Layout.Bands[0].ColHeadersVisible = false;

                // add group for the header
                e.Layout.Bands[0].Groups.Add("r0Grp0", "");
                // Level r0 has two top groups. r0Grp0 sits over the year column and has an empty
                // caption. r0Grp1 carries the variable-number label over every data column,
                // mirroring worksheet row 1.
                e.Layout.Bands[0].Groups.Add("r0Grp1", LegendVariableNumber);

                UltraGridGroup group;

                // Level r1 holds the units. Each group is given its parent right after it is
                // created, and every parent is added before any child looks it up by key.
                group = e.Layout.Bands[0].Groups.Add("r1Grp0", "");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r0Grp0"];
                group = e.Layout.Bands[0].Groups.Add("r1Grp1", LegendUnitGgCyr);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r0Grp1"];
                group = e.Layout.Bands[0].Groups.Add("r1Grp2", LegendUnitGgCO2yr);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r0Grp1"];
                group = e.Layout.Bands[0].Groups.Add("r1Grp3", "");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r0Grp1"];

                // Level r2 holds the legends. Nine groups hang under the Gg C unit, legend 8 under
                // Gg CO2, and legend 9 under the blank r1Grp3. This is the same 9/1/1 split as the
                // merged cells in worksheet row 2.
                group = e.Layout.Bands[0].Groups.Add("r2Grp0", LegendInventoryYear);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r1Grp0"];
                group = e.Layout.Bands[0].Groups.Add("r2Grp1A", LegendHWP_IU_DC);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r1Grp1"];
                group = e.Layout.Bands[0].Groups.Add("r2Grp1B", LegendHWP_SWDS_DC);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r1Grp1"];
                group = e.Layout.Bands[0].Groups.Add("r2Grp2A", LegendHWP_IU_DH);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r1Grp1"];
                group = e.Layout.Bands[0].Groups.Add("r2Grp2B", LegendHWP_SWDS_DH);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r1Grp1"];
                group = e.Layout.Bands[0].Groups.Add("r2Grp3", LegendPim);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r1Grp1"];
                group = e.Layout.Bands[0].Groups.Add("r2Grp4", LegendPex);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r1Grp1"];
                group = e.Layout.Bands[0].Groups.Add("r2Grp5", LegendAnnualDomesticHarvest);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r1Grp1"];
                group = e.Layout.Bands[0].Groups.Add("r2Grp6", LegendHWP_DC);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r1Grp1"];
                group = e.Layout.Bands[0].Groups.Add("r2Grp7", LegendHWP_DH);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r1Grp1"];
                group = e.Layout.Bands[0].Groups.Add("r2Grp8", LegendHWPContribution);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r1Grp2"];
                group = e.Layout.Bands[0].Groups.Add("r2Grp9", LegendApproachUsed);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r1Grp3"];

                // Level r3 holds the symbols, one group per column. The column assignments below
                // place each column under one of these groups.
                group = e.Layout.Bands[0].Groups.Add("r3Grp0", "");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r2Grp0"];
                group = e.Layout.Bands[0].Groups.Add("r3Grp1A", "ΔC HWP IU DC");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r2Grp1A"];
                group = e.Layout.Bands[0].Groups.Add("r3Grp1B", "ΔC HWP SWDS DC");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r2Grp1B"];
                group = e.Layout.Bands[0].Groups.Add("r3Grp2A", "ΔC HWP IU DH");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r2Grp2A"];
                group = e.Layout.Bands[0].Groups.Add("r3Grp2B", "ΔC HWP SWDS DH");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r2Grp2B"];
                group = e.Layout.Bands[0].Groups.Add("r3Grp3", "Pim");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r2Grp3"];

                group = e.Layout.Bands[0].Groups.Add("r3Grp4", "Pex");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r2Grp4"];
                group = e.Layout.Bands[0].Groups.Add("r3Grp5", "H");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r2Grp5"];
                group = e.Layout.Bands[0].Groups.Add("r3Grp6", "↑C HWP DC");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r2Grp6"];
                group = e.Layout.Bands[0].Groups.Add("r3Grp7", "↑C HWP DH");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r2Grp7"];
                group = e.Layout.Bands[0].Groups.Add("r3Grp8", "");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r2Grp8"];
                group = e.Layout.Bands[0].Groups.Add("r3Grp9", "");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["r2Grp9"];
            }

            // set group for columns
            if (initializationType != "export")
            {
                // The r3 groups are created only outside export, so each ParentGroup assignment
                // below is guarded by the same test as the code that creates them.
                e.Layout.Bands[0].Columns["year"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["r3Grp0"];
                
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["year"], Color.LightGray, HAlign.Center);
            }
            else
            {
                // In export mode the year column gets the light-gray format overload that takes
                // two numbers, 100 and 100, instead of centered alignment.
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["year"], Color.LightGray, 100, 100);
            }

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["C_HWP_IU_DC"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["r3Grp1A"];
            }
            // The format calls run in both modes. All ten numeric columns receive the same number,
            // 70, and centered alignment.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["C_HWP_IU_DC"], 70, HAlign.Center);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["C_HWP_SWDS_DC"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["r3Grp1B"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["C_HWP_SWDS_DC"], 70, HAlign.Center);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["C_HWP_IU_DH"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["r3Grp2A"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["C_HWP_IU_DH"], 70, HAlign.Center);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["C_HWP_SWDS_DH"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["r3Grp2B"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["C_HWP_SWDS_DH"], 70, HAlign.Center);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["Pim"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["r3Grp3"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Pim"], 70, HAlign.Center);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["Pex"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["r3Grp4"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Pex"], 70, HAlign.Center);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["H"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["r3Grp5"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["H"], 70, HAlign.Center);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["C_HWP_DC"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["r3Grp6"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["C_HWP_DC"], 70, HAlign.Center);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["C_HWP_DH"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["r3Grp7"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["C_HWP_DH"], 70, HAlign.Center);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["HWP_Contribution"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["r3Grp8"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["HWP_Contribution"], 70, HAlign.Center);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns["approach_used"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["r3Grp9"];
            }
            // The text column gets a silver colour and left alignment, unlike the centered numeric
            // columns.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["approach_used"], Color.Silver, 70, HAlign.Left);

            // ipcc_code is hidden in both modes. No group is assigned to it, so it never appears
            // in the group layout.
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;

            // Styling and label heights apply only to the on-screen grid. ApplyStyleToGrid
            // receives the grid itself and null event arguments.
            if (initializationType != "export")
            {
                //Apply Apearance
                ApplyStyleToGrid(e.Layout.Grid, null);

                // Label heights are set along the year column's chain of groups, r0Grp0 to r3Grp0.
                // Each is 30 except the legend level, which gets 150 because its labels hold a
                // number, a line break and text.
                e.Layout.Bands[0].Groups["r0Grp0"].RowLayoutGroupInfo.ActualLabelSize = new Size(0,30);
                e.Layout.Bands[0].Groups["r1Grp0"].RowLayoutGroupInfo.ActualLabelSize = new Size(0,30);
                e.Layout.Bands[0].Groups["r2Grp0"].RowLayoutGroupInfo.ActualLabelSize = new Size(0,150);
                e.Layout.Bands[0].Groups["r3Grp0"].RowLayoutGroupInfo.ActualLabelSize = new Size(0,30);
            }
        }
        

        /// <summary>
        /// Initializes the row.
        /// </summary>
        /// <param name="e">The <see cref="InitializeRowEventArgs"/> instance containing the event data.</param>
        public override void InitializeRow(InitializeRowEventArgs e)
        {
        }


        /// <summary>
        /// Saves the changes.
        /// </summary>
        public override void SaveChanges()
        {
        }


        /// <summary>
        /// Sets the column format.
        /// </summary>
        /// <param name="format">The format.</param>
        public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
        {
            // The format string reaches only the ten numeric columns; year, approach_used and
            // ipcc_code are left unchanged. For example, the standard .NET format "N2" would show
            // 1234.5 as "1,234.50" under an English culture.
            columnsCollection["C_HWP_IU_DC"].Format = format;
            columnsCollection["C_HWP_SWDS_DC"].Format = format;
            columnsCollection["C_HWP_IU_DH"].Format = format;
            columnsCollection["C_HWP_SWDS_DH"].Format = format;
            columnsCollection["Pim"].Format = format;
            columnsCollection["Pex"].Format = format;
            columnsCollection["H"].Format = format;
            columnsCollection["C_HWP_DC"].Format = format;
            columnsCollection["C_HWP_DH"].Format = format;
            columnsCollection["HWP_Contribution"].Format = format;
        }


        /// <summary>
        /// Apply style to grid appearance.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args)
        {
            // The shared grid style is applied first, whatever the sender is.
            UltraUtilities.ApplyStyle2Grid(sender, args);

            // If the sender is not an UltraGrid, the method stops after the shared style.
            if (!(sender is UltraGrid)) return;

            UltraGrid ultraGrid = (UltraGrid)sender;

            if (ultraGrid.DataSource != null)
            {
                foreach (UltraGridRow row in ultraGrid.Rows)
                {
                }
            }
        }

        /// <summary>
        /// Computes the aggregated values.
        /// </summary>
        protected override void ComputeAggregatedValues()
        {
        }

        #endregion

        #region private methods

        /// <summary>
        /// Creates the columns4 data source.
        /// </summary>
        private void CreateColumns4DataSource()
        {
            // The method checks for null itself as well, so it does not depend on its caller's
            // check.
            if (this.DataSource == null) return;

            // Rows are cleared before the columns so the schema can be replaced on a table that
            // already holds data.
            this.DataSource.Clear();
            this.DataSource.Columns.Clear();

            // Columns are added in header order: year, ten Double columns, approach_used, then
            // ipcc_code. Their names must stay the same as the keys used in InitializeLayout and
            // SetColumnFormat, which look columns up by these strings.
            DataColumn col = null;

            // The year is Int32. Type.GetType with a core type name like "System.Int32" resolves
            // to that type.
            col = new DataColumn("year", Type.GetType("System.Int32"));
            col.Caption = "Year";
            this.DataSource.Columns.Add(col);

            col = new DataColumn("C_HWP_IU_DC", Type.GetType("System.Double"));
            // Data columns get empty captions because the visible labels come from the grid groups
            // and the worksheet header, not from the column.
            col.Caption = "";
            this.DataSource.Columns.Add(col);

            col = new DataColumn("C_HWP_SWDS_DC", Type.GetType("System.Double"));
            col.Caption = "";
            this.DataSource.Columns.Add(col);

            col = new DataColumn("C_HWP_IU_DH", Type.GetType("System.Double"));
            col.Caption = "";
            this.DataSource.Columns.Add(col);

            col = new DataColumn("C_HWP_SWDS_DH", Type.GetType("System.Double"));
            col.Caption = "";
            this.DataSource.Columns.Add(col);

            col = new DataColumn("Pim", Type.GetType("System.Double"));
            col.Caption = "";
            this.DataSource.Columns.Add(col);

            col = new DataColumn("Pex", Type.GetType("System.Double"));
            col.Caption = "";
            this.DataSource.Columns.Add(col);

            col = new DataColumn("H", Type.GetType("System.Double"));
            col.Caption = "";
            this.DataSource.Columns.Add(col);
            
            col = new DataColumn("C_HWP_DC", Type.GetType("System.Double"));
            col.Caption = "";
            this.DataSource.Columns.Add(col);

            col = new DataColumn("C_HWP_DH", Type.GetType("System.Double"));
            col.Caption = "";
            this.DataSource.Columns.Add(col);

            col = new DataColumn("HWP_Contribution", Type.GetType("System.Double"));
            col.Caption = "";
            this.DataSource.Columns.Add(col);

            // approach_used is the only visible String column, so SetColumnFormat's numeric format
            // never reaches it.
            col = new DataColumn("approach_used", Type.GetType("System.String"));
            col.Caption = "";
            this.DataSource.Columns.Add(col);

            // ipcc_code is added last with no caption, and InitializeLayout hides it.
            col = new DataColumn("ipcc_code", Type.GetType("System.String"));
            this.DataSource.Columns.Add(col);
        }

        /// <summary>
        /// Applies the appearance to cell.
        /// </summary>
        /// <param name="cell">The cell.</param>
        private void ApplyStyleToCell(UltraGridCell cell)
        {
            // The colours come from the Settings.Default computed-cell settings. BackColor and
            // BackColor2 are the two ends of the gradient drawn in the configured GradientStyle.
            cell.Appearance.ForeColor = Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = Settings.Default.GridComputedCellGradientStyle;
        }


        #endregion
    }
}
