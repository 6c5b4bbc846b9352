/*
 * Builds one report over a caller-supplied DataTable. It defines the table's thirteen visible and
 * four hidden columns, draws a two-row header both as merged Excel cells and as nested UltraGrid
 * groups, styles each row, and rolls leaf-row values up into aggregated rows. InitializeDataSource
 * rebuilds the schema, so it has to run before rows are loaded and before the grid binds.
 * InitializeLayout, InitializeRow, ApplyStyleToGrid and the aggregation code all look columns up
 * by the names created there. ComputeAggregatedValues resets each aggregated row's nine numeric
 * columns to zero and then adds in every non-aggregated row whose ipcc code begins with the
 * aggregated row's code. Aggregated rows are drawn with the computed-cell colours and their
 * numeric cells are locked.
 */
using System;
using System.Data;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Excel;
using System.Drawing;
using Infragistics.Win;
using PRILANIX.Properties;
using System.Windows.Forms;

namespace PRILANIX
{
    /// <summary>
    /// Column names are private string constants shared by schema creation, header layout, row
    /// styling and aggregation, so renaming one changes all of them together. Header captions are
    /// properties re-read through getText on each access.
    /// </summary>
    class BackgroundAFOLUCrateReportHandler34 : AbstractCrateReportHandler
    {
        #region DataSource's column names

        /// <summary>
        /// These four bookkeeping columns are hidden in the grid. ipcc_code drives the prefix match
        /// in aggregation, ipcc_level decides bold categories, aggregated marks subtotal rows, and
        /// sortorder fixes the row order.
        /// </summary>
        private const string IPCC_CODE = "ipcc_code";
        private const string IPCC_LEVEL = "ipcc_level";
        private const string AGGREGATED = "aggregated";
        private const string SORTORDER = "sortorder";
        #endregion

        /// <summary>
        /// Only stores the table; its columns are not created until InitializeDataSource runs.
        /// </summary>
        public BackgroundAFOLUCrateReportHandler34(string reportName, DataTable dataSource, Action loopMethod) : base(3,reportName, loopMethod)
        {
            DataSource = dataSource;
        }

        #region Properties
        /// <summary>
        /// Caption of the report's tab, taken from the localized text table on each read.
        /// </summary>
        public override string TabText
        {
            get
            {
                return getText(1366);
            }
        }

        /// <summary>
        /// Header caption for the first column, shared by the worksheet header and the grid group
        /// of the same name.
        /// </summary>
        private string LegendCategories
        {
            get
            {
                return getText(481);
            }
        }

        private string MissingValue
        {
            get { return getText(166); }
        }

        private string LegendActivityData //activity data
        {
            get
            {
                return getText(551);
            }
        }
        private string LegendEmissions //emissions
        {
            get
            {
                // The format uses only placeholder {1}, so the NewLine argument is ignored and the
                // result is exactly the looked-up text.
                return string.Format("{1}", Environment.NewLine, getText(311));
            }
        }

        private string LegendInformationItem //information items
        {
            get
            {
                // Appends the marker " (5)" to the looked-up caption, e.g. "X" becomes "X (5)".
                return string.Format("{0} (5)", getText(919));
            }
        }
        private string EmissionsWithAddLabel //emissions
        {
            get
            {
                // Builds on LegendEmissions, so the result is the emissions caption followed by "
                // (3)".
                return string.Format("{0} (3)", LegendEmissions);
            }
        }

        private string LegendDescription //description
        {
            get
            {
                // Adds the " (2)" marker after the looked-up description caption.
                return string.Format("{0} (2)", getText(542));
            }
        }

        private string LegendUnit //unit
        {
            get
            {
                // Two-line caption: with texts "A" and "B" it yields "A", a line break, then
                // "(B)".
                return string.Format("{1}{0}({2})", Environment.NewLine,getText(543),getText(920));
            }
        }

        private string LegendValue //value
        {
            get
            {
                return getText(347);
            }
        }

        private string LegendEmissionCO2
        {
            get
            {
                // Fixed, non-localized gas label; the line break puts the unit on a second header
                // line.
                return string.Format("CO2 (3){0}(Gg)", Environment.NewLine);
            }
        }

        private string LegendEmissionCH4Bio
        {
            get
            {
                // Three-line caption: gas with marker, unit, then the localized qualifier. The CH4
                // DOM caption differs only in that third line.
                return string.Format("CH4 (4){0}(Gg){0}{1}", Environment.NewLine,getText(909));
            }
        }

        private string LegendEmissionCH4DOM
        {
            get
            {
                return string.Format("CH4 (4){0}(Gg){0}{1}", Environment.NewLine, getText(921));
            }
        }
        private string LegendEmissionN2O
        {
            get
            {
                // Plain gas label with the unit on a second line and no marker.
                return string.Format("N2O{0}(Gg)", Environment.NewLine);
            }
        }

        private string LegendEmissionCOBio
        {
            get
            {
                // Same three-line shape as the CH4 captions: the two CO captions share the first
                // two lines and differ only in the last one.
                return string.Format("CO (4){0}(Gg){0}{1}", Environment.NewLine, getText(909));
            }
        }
        private string LegendEmissionCODOM
        {
            get
            {
                return string.Format("CO (4){0}(Gg){0}{1}", Environment.NewLine, getText(921));
            }
        }

        private string LegendEmissionNOx
        {
            get
            {
                return string.Format("NOx{0}(Gg)", Environment.NewLine);
            }
        }
        private string LegendCarbonBio
        {
            get
            {
                // Localized qualifier on the first line, with the carbon unit below it.
                // LegendCarbonDOM follows the same pattern with its own text.
                return string.Format("{1}{0}(C Gg)", Environment.NewLine, getText(909));
            }
        }
        
        private string LegendCarbonDOM
        {
            get
            {
                return string.Format("{1}{0}(C Gg)", Environment.NewLine, getText(921));
            }
        }


        #endregion
    
    #region crate report abstract implementation
        /// <summary>
        /// A null table is left alone. Otherwise the schema is rebuilt, and AcceptChanges commits
        /// the empty table so only later edits count as pending changes.
        /// </summary>
        public override void InitializeDataSource()
        {
            if (DataSource == null) return;

            CreateColumns4DataSource();
            DataSource.AcceptChanges();
        }

        /// <summary>
        /// Writes the header with the same hierarchy the grid shows. Regions are given as
        /// (firstRow, firstColumn, lastRow, lastColumn), zero-based, and column positions 0 to 12
        /// follow the order in which CreateColumns4DataSource adds the visible columns.
        /// </summary>
        public override void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor)
        {
            WorksheetMergedCellsRegion merg = null;

            // Cell A1 holds a localized label followed by the current inventory's year.
            ws.GetCell("A1").Value = getText(91) + ": "+SharedItems.Instance.CurrentInventory.Year;

            //row 1
            merg = ws.MergedCellsRegions.Add(1, 0, 2, 0);
            UltraUtilities.SetCellFormat(merg.CellFormat, headerBackColor, headerForeColor);
            merg.Value = LegendCategories;

            // Columns 1 to 3 of row 1, i.e. B2:D2 in sheet terms, covering description, unit and
            // value.
            merg = ws.MergedCellsRegions.Add(1, 1, 1, 3);
            UltraUtilities.SetCellFormat(merg.CellFormat, headerBackColor, headerForeColor);
            merg.Value = LegendActivityData;

            // Columns 4 to 10 cover the seven emission columns, from em_co2 through em_nox.
            merg = ws.MergedCellsRegions.Add(1, 4, 1, 10);
            UltraUtilities.SetCellFormat(merg.CellFormat, headerBackColor, headerForeColor);
            merg.Value = LegendEmissions;
            
            // Columns 11 and 12 cover the two carbon columns.
            merg = ws.MergedCellsRegions.Add(1, 11, 1, 12);
            UltraUtilities.SetCellFormat(merg.CellFormat, headerBackColor, headerForeColor);
            merg.Value = LegendInformationItem;

            //row 2
            merg = ws.MergedCellsRegions.Add(2, 1, 2, 1);
            UltraUtilities.SetCellFormat(merg.CellFormat, headerBackColor, headerForeColor);
            merg.Value = LegendDescription; //description

            merg = ws.MergedCellsRegions.Add(2, 2, 2, 2);
            UltraUtilities.SetCellFormat(merg.CellFormat, headerBackColor, headerForeColor);
            merg.Value = LegendUnit;

            merg = ws.MergedCellsRegions.Add(2, 3, 2, 3);
            UltraUtilities.SetCellFormat(merg.CellFormat, headerBackColor, headerForeColor);
            merg.Value = LegendValue;

            merg = ws.MergedCellsRegions.Add(2, 4, 2, 4);
            UltraUtilities.SetCellFormat(merg.CellFormat, headerBackColor, headerForeColor);
            merg.Value = LegendEmissionCO2;

            merg = ws.MergedCellsRegions.Add(2, 5, 2, 5);
            UltraUtilities.SetCellFormat(merg.CellFormat, headerBackColor, headerForeColor);
            merg.Value = LegendEmissionCH4Bio;

            merg = ws.MergedCellsRegions.Add(2, 6, 2, 6);
            UltraUtilities.SetCellFormat(merg.CellFormat, headerBackColor, headerForeColor);
            merg.Value = LegendEmissionCH4DOM;

            merg = ws.MergedCellsRegions.Add(2, 7, 2, 7);
            UltraUtilities.SetCellFormat(merg.CellFormat, headerBackColor, headerForeColor);
            merg.Value = LegendEmissionN2O;

            merg = ws.MergedCellsRegions.Add(2, 8, 2, 8);
            UltraUtilities.SetCellFormat(merg.CellFormat, headerBackColor, headerForeColor);
            merg.Value = LegendEmissionCOBio;

            merg = ws.MergedCellsRegions.Add(2, 9, 2, 9);
            UltraUtilities.SetCellFormat(merg.CellFormat, headerBackColor, headerForeColor);
            merg.Value = LegendEmissionCODOM;

            merg = ws.MergedCellsRegions.Add(2, 10, 2, 10);
            UltraUtilities.SetCellFormat(merg.CellFormat, headerBackColor, headerForeColor);
            merg.Value = LegendEmissionNOx;

            merg = ws.MergedCellsRegions.Add(2, 11, 2, 11);
            UltraUtilities.SetCellFormat(merg.CellFormat, headerBackColor, headerForeColor);
            merg.Value = LegendCarbonBio;

            merg = ws.MergedCellsRegions.Add(2, 12, 2, 12);
            UltraUtilities.SetCellFormat(merg.CellFormat, headerBackColor, headerForeColor);
            merg.Value = LegendCarbonDOM;
        }

        /// <summary>
        /// Outside export, band 0 switches to group layout with column headers hidden. Nested
        /// groups then reproduce the worksheet header, and each column is attached to its leaf
        /// group. In export mode, only the column formats, hidden flags and sort are applied.
        /// </summary>
        public override void InitializeLayout(InitializeLayoutEventArgs e, string initializationType)
        {

            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.Synchronized;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Columns autosize to the content of every row in the band, then are stretched to fill
            // the grid width.
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            //group rows to rows Style
            if (initializationType!="export")
            {
                // With column headers hidden, the group captions are the only header text the user
                // sees.
                e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
                e.Layout.Bands[0].ColHeadersVisible = false;

                // grp0 has an empty caption and holds grpCategories, which gives the category
                // column a two-level header like the other columns.
                e.Layout.Bands[0].Groups.Add("grp0", "");

                e.Layout.Bands[0].Groups.Add("grp1", LegendActivityData);
                e.Layout.Bands[0].Groups.Add("grp2", LegendEmissions);
                e.Layout.Bands[0].Groups.Add("grp3", LegendInformationItem);
                
                UltraGridGroup grp = null;
                grp = e.Layout.Bands[0].Groups.Add("grpCategories", LegendCategories);
                // Groups are fetched by key, so each parent must be added before its children.
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp0"];

                grp = e.Layout.Bands[0].Groups.Add("grpDescription", LegendDescription);
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                grp = e.Layout.Bands[0].Groups.Add("grpUnit", LegendUnit);
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
                grp = e.Layout.Bands[0].Groups.Add("grpValue", LegendValue);
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

                grp = e.Layout.Bands[0].Groups.Add("grpEmCO2", LegendEmissionCO2);
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
                grp = e.Layout.Bands[0].Groups.Add("grpEmCH4Bio", LegendEmissionCH4Bio);
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
                grp = e.Layout.Bands[0].Groups.Add("grpEmCH4DOM", LegendEmissionCH4DOM);
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
                grp = e.Layout.Bands[0].Groups.Add("grpEmN2O", LegendEmissionN2O);
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
                grp = e.Layout.Bands[0].Groups.Add("grpEmCOBio", LegendEmissionCOBio);
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
                grp = e.Layout.Bands[0].Groups.Add("grpEmCODOM", LegendEmissionCODOM);
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
                grp = e.Layout.Bands[0].Groups.Add("grpEmNOx", LegendEmissionNOx);
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
                grp = e.Layout.Bands[0].Groups.Add("grpCarbonBio", LegendCarbonBio);
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp3"];
                grp = e.Layout.Bands[0].Groups.Add("grpCarbonDOM", LegendCarbonDOM);
                grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp3"];
            
            }

            if (initializationType!="export")
            {
                // Every ParentGroup assignment below looks up a group by key, so it only works
                // after the group-creation block above has run in the same call.
                e.Layout.Bands[0].Columns[CATEGORY].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];
                e.Layout.Bands[0].Columns[CATEGORY].CellMultiLine = DefaultableBoolean.True;
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[CATEGORY], Color.LightGray);
                
            }
            else
            {
                // Export takes a different SetColumnFormat overload for the category column, with
                // two extra numeric arguments.
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[CATEGORY], Color.LightGray, 300, 300);
            }

            if (initializationType!="export")
            {
                e.Layout.Bands[0].Columns[DESCRIPTION].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDescription"];
            }
            // The colour, numeric argument and right alignment apply in both modes; only the group
            // assignment is skipped on export.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[DESCRIPTION], Color.Silver, 70, HAlign.Right);

            if (initializationType!="export")
            {
                e.Layout.Bands[0].Columns[UNIT].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpUnit"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[UNIT], Color.Silver, 70, HAlign.Right);

            if (initializationType!="export")
            {
                e.Layout.Bands[0].Columns[VALUE].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpValue"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[VALUE], Color.Silver, 70, HAlign.Right);

            if (initializationType!="export")
            {
                e.Layout.Bands[0].Columns[EM_CO2].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmCO2"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[EM_CO2], Color.Silver, 70, HAlign.Right);

            if (initializationType!="export")
            {
                e.Layout.Bands[0].Columns[EM_CH4_BIO].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmCH4Bio"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[EM_CH4_BIO], Color.Silver, 70, HAlign.Right);

            if (initializationType!="export")
            {
                e.Layout.Bands[0].Columns[EM_CH4_DOM].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmCH4DOM"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[EM_CH4_DOM], Color.Silver, 70, HAlign.Right);

            if (initializationType!="export")
            {
                e.Layout.Bands[0].Columns[EM_N2O].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmN2O"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[EM_N2O], Color.Silver, 70, HAlign.Right);

            if (initializationType!="export")
            {
                e.Layout.Bands[0].Columns[EM_CO_BIO].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmCOBio"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[EM_CO_BIO], Color.Silver, 70, HAlign.Right);

            if (initializationType!="export")
            {
                e.Layout.Bands[0].Columns[EM_CO_DOM].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmCODOM"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[EM_CO_DOM], Color.Silver, 70, HAlign.Right);

            if (initializationType!="export")
            {
                e.Layout.Bands[0].Columns[EM_NOX].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmNOx"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[EM_NOX], Color.Silver, 70, HAlign.Right);
            
            if (initializationType!="export")
            {
                e.Layout.Bands[0].Columns[CARBON_BIO].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonBio"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[CARBON_BIO], Color.Silver, 70, HAlign.Right);

            if (initializationType!="export")
            {
                e.Layout.Bands[0].Columns[CARBON_DOM].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonDOM"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[CARBON_DOM], Color.Silver, 70, HAlign.Right);

            // The hidden columns stay bound, so InitializeRow and ApplyStyleToGrid can still read
            // them.
            e.Layout.Bands[0].Columns[IPCC_CODE].Hidden = true;
            e.Layout.Bands[0].Columns[IPCC_LEVEL].Hidden = true;
            e.Layout.Bands[0].Columns[AGGREGATED].Hidden = true;

            //sorting
            e.Layout.Bands[0].Columns[SORTORDER].Hidden = true;
            // An ascending indicator on the hidden sortorder column makes the grid order rows by
            // that value.
            e.Layout.Bands[0].Columns[SORTORDER].SortIndicator = SortIndicator.Ascending;

            if (initializationType != "export")
            {
                //apply grid style 
                ApplyStyleToGrid(e.Layout.Grid, null);

                // Label heights for the two category groups; grp0 gets 40 and grpCategories 60.
                e.Layout.Bands[0].Groups["grp0"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 40);
                e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);

            }
        }

        /// <summary>
        /// Runs per grid row. The unboxing casts need ipcc_level to hold an int and aggregated to
        /// hold a bool; a DBNull in either throws InvalidCastException.
        /// </summary>
        public override void InitializeRow(InitializeRowEventArgs e)
        {
            DataRowView currentDataView = (DataRowView)e.Row.ListObject;

            // Rows at level 0 or 1 get a bold category; deeper levels keep the default font.
            if ((int)e.Row.Cells[IPCC_LEVEL].Value <= 1)
                e.Row.Cells[CATEGORY].Appearance.FontData.Bold = DefaultableBoolean.True;

            // Aggregated rows show computed values, so all nine numeric cells are coloured and set
            // to NoEdit. The description, unit and value cells are not locked here.
            if ((bool)e.Row.Cells[AGGREGATED].Value)
            {
                ApplyStyleToCell(e.Row.Cells[EM_CO2]);
                e.Row.Cells[EM_CO2].Activation = Activation.NoEdit;
                ApplyStyleToCell(e.Row.Cells[EM_CH4_BIO]);
                e.Row.Cells[EM_CH4_BIO].Activation = Activation.NoEdit;
                ApplyStyleToCell(e.Row.Cells[EM_CH4_DOM]);
                e.Row.Cells[EM_CH4_DOM].Activation = Activation.NoEdit;
                ApplyStyleToCell(e.Row.Cells[EM_N2O]);
                e.Row.Cells[EM_N2O].Activation = Activation.NoEdit;
                ApplyStyleToCell(e.Row.Cells[EM_CO_BIO]);
                e.Row.Cells[EM_CO_BIO].Activation = Activation.NoEdit;
                ApplyStyleToCell(e.Row.Cells[EM_CO_DOM]);
                e.Row.Cells[EM_CO_DOM].Activation = Activation.NoEdit;
                ApplyStyleToCell(e.Row.Cells[EM_NOX]);
                e.Row.Cells[EM_NOX].Activation = Activation.NoEdit;
                ApplyStyleToCell(e.Row.Cells[CARBON_BIO]);
                e.Row.Cells[CARBON_BIO].Activation = Activation.NoEdit;
                ApplyStyleToCell(e.Row.Cells[CARBON_DOM]);
                e.Row.Cells[CARBON_DOM].Activation = Activation.NoEdit;
            }
            else
            {
                // Non-aggregated rows pass the same nine cells to the base class's EnableCell.
                EnableCell(e.Row.Cells[EM_CO2]);
                EnableCell(e.Row.Cells[EM_CH4_BIO]);
                EnableCell(e.Row.Cells[EM_CH4_DOM]);
                EnableCell(e.Row.Cells[EM_N2O]);
                EnableCell(e.Row.Cells[EM_CO_BIO]);
                EnableCell(e.Row.Cells[EM_CO_DOM]);
                EnableCell(e.Row.Cells[EM_NOX]);
                EnableCell(e.Row.Cells[CARBON_BIO]);
                EnableCell(e.Row.Cells[CARBON_DOM]);
            }
        }
        
        /// <summary>
        /// Does nothing: this handler writes no edits back anywhere.
        /// </summary>
        public override void SaveChanges()
        {
        }

        /// <summary>
        /// Only the nine emission and carbon columns receive the format string, e.g. "0.00"; the
        /// value column keeps its own format.
        /// </summary>
        public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
        {
            columnsCollection[EM_CO2].Format = format;
            columnsCollection[EM_CH4_BIO].Format = format;
            columnsCollection[EM_CH4_DOM].Format = format;
            columnsCollection[EM_N2O].Format = format;
            columnsCollection[EM_CO_BIO].Format = format;
            columnsCollection[EM_CO_DOM].Format = format;
            columnsCollection[EM_NOX].Format = format;
            columnsCollection[CARBON_BIO].Format = format;
            columnsCollection[CARBON_DOM].Format = format;
        }

        /// <summary>
        /// Visible column names, in the order CreateColumns4DataSource adds them; that order
        /// matches the worksheet column positions 0 to 12 used by CreateHeader.
        /// </summary>
        private const string CATEGORY = "category";
        private const string DESCRIPTION = "description";
        private const string UNIT = "unit";
        private const string VALUE = "value";
        private const string EM_CO2 = "em_co2";
        private const string EM_CH4_BIO = "em_ch4_bio";
        private const string EM_CH4_DOM = "em_ch4_dom";
        private const string EM_N2O = "em_n2o";
        private const string EM_CO_BIO = "em_co_bio";
        private const string EM_CO_DOM = "em_co_dom";
        private const string EM_NOX = "em_nox";
        private const string CARBON_BIO = "carbon_bio";
        private const string CARBON_DOM = "carbon_dom";

        /// <summary>
        /// Shared grid styling runs first, then aggregated rows get the computed-cell colours on
        /// all twelve data cells. A sender that is not an UltraGrid receives only the shared
        /// styling.
        /// </summary>
        public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args)
        {
            UltraUtilities.ApplyStyle2Grid(sender, args);

            if (sender is UltraGrid)
            {
                UltraGrid grid = (UltraGrid)sender;   
                //colors aggregated cells
                if (grid.DataSource != null)
                {
                    // Only top-level rows are visited; every row must hold a bool in aggregated
                    // for the cast to succeed.
                    foreach (UltraGridRow row in grid.Rows)
                    {
                        if ((bool)row.Cells[AGGREGATED].Value)
                        {
                            ApplyStyleToCell(row.Cells[DESCRIPTION]);
                            ApplyStyleToCell(row.Cells[UNIT]);
                            ApplyStyleToCell(row.Cells[VALUE]);
                            ApplyStyleToCell(row.Cells[EM_CO2]);
                            ApplyStyleToCell(row.Cells[EM_CH4_BIO]);
                            ApplyStyleToCell(row.Cells[EM_CH4_DOM]);
                            ApplyStyleToCell(row.Cells[EM_N2O]);
                            ApplyStyleToCell(row.Cells[EM_CO_BIO]);
                            ApplyStyleToCell(row.Cells[EM_CO_DOM]);
                            ApplyStyleToCell(row.Cells[EM_NOX]);
                            ApplyStyleToCell(row.Cells[CARBON_BIO]);
                            ApplyStyleToCell(row.Cells[CARBON_DOM]);
                        } //end of aggregated row
                    }
                }
            } //end of sender is grid
        }

        /// <summary>
        /// Each aggregated row is summed directly from leaf rows, never from other aggregated rows.
        /// Nested subtotals are therefore independent, and the row order of the table does not
        /// matter.
        /// </summary>
        protected override void ComputeAggregatedValues()
        {
            DataRow aggRow;

            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                //filters only the aggregated rows
                if ((bool)DataSource.Rows[i][AGGREGATED])
                {
                    //sets the record to ZERO before summing (also avoids a conversion error)
                    DataSource.Rows[i][EM_CO2] = 0.0;
                    DataSource.Rows[i][EM_CH4_BIO] = 0.0;
                    DataSource.Rows[i][EM_CH4_DOM] = 0.0;
                    DataSource.Rows[i][EM_N2O] = 0.0;
                    DataSource.Rows[i][EM_CO_BIO] = 0.0;
                    DataSource.Rows[i][EM_CO_DOM] = 0.0;
                    DataSource.Rows[i][EM_NOX] = 0.0;
                    DataSource.Rows[i][CARBON_BIO] = 0.0;
                    DataSource.Rows[i][CARBON_DOM] = 0.0;

                    // The same DataRow object is passed on, so ComputeAggregatedValue4Row writes
                    // the sums straight into the table.
                    aggRow = DataSource.Rows[i];

                    // The code is read through the "ipcc_code" column name, so it must stay
                    // equal to the IPCC_CODE column created in CreateColumns4DataSource. A
                    // DBNull code here fails the string cast.
                    ComputeAggregatedValue4Row((string)DataSource.Rows[i]["ipcc_code"], aggRow);
                }
            }
        }

        /// <summary>
        /// Discards every existing row and column, so calling it after data is loaded loses that
        /// data. Defaults decide what a new row holds: description and unit become empty strings,
        /// the nine numeric columns become 0.0, and value and the four bookkeeping columns stay
        /// DBNull until set.
        /// </summary>
        private void CreateColumns4DataSource()
        {
            if (DataSource == null) return;
            DataSource.Clear();
            DataSource.Columns.Clear();
            
            //create columns manually
            System.Data.DataColumn col = null;

            col = new System.Data.DataColumn(CATEGORY, typeof(string));
            // Adding a row with no category raises an exception, so every row must have one.
            col.AllowDBNull = false;
            DataSource.Columns.Add(col);

            col = new System.Data.DataColumn(DESCRIPTION, typeof(string));
            col.DefaultValue = string.Empty;
            DataSource.Columns.Add(col);

            col = new System.Data.DataColumn(UNIT, typeof(string));
            col.DefaultValue = string.Empty;
            DataSource.Columns.Add(col);

            // Value has no default, unlike the emission columns, so an unset value stays DBNull.
            col = new System.Data.DataColumn(VALUE, typeof(double));
            DataSource.Columns.Add(col);

            col = new System.Data.DataColumn(EM_CO2, typeof(double));
            col.DefaultValue = 0.0;
            DataSource.Columns.Add(col);

            col = new System.Data.DataColumn(EM_CH4_BIO, typeof(double));
            col.DefaultValue = 0.0;
            DataSource.Columns.Add(col);

            col = new System.Data.DataColumn(EM_CH4_DOM, typeof(double));
            col.DefaultValue = 0.0;
            DataSource.Columns.Add(col);

            col = new System.Data.DataColumn(EM_N2O, typeof(double));
            col.DefaultValue = 0.0;
            DataSource.Columns.Add(col);

            col = new System.Data.DataColumn(EM_CO_BIO, typeof(double));
            col.DefaultValue = 0.0;
            DataSource.Columns.Add(col);

            col = new System.Data.DataColumn(EM_CO_DOM, typeof(double));
            col.DefaultValue = 0.0;
            DataSource.Columns.Add(col);

            col = new System.Data.DataColumn(EM_NOX, typeof(double));
            col.DefaultValue = 0.0;
            DataSource.Columns.Add(col);

            col = new System.Data.DataColumn(CARBON_BIO, typeof(double));
            col.DefaultValue = 0.0;
            DataSource.Columns.Add(col);

            col = new System.Data.DataColumn(CARBON_DOM, typeof(double));
            col.DefaultValue = 0.0;
            DataSource.Columns.Add(col);

            // The bookkeeping columns have no defaults. Aggregation and row styling cast them
            // directly, so every loaded row needs real values here.
            col = new System.Data.DataColumn(IPCC_CODE, typeof(string));
            DataSource.Columns.Add(col);

            col = new System.Data.DataColumn(IPCC_LEVEL, typeof(int));
            DataSource.Columns.Add(col);

            col = new System.Data.DataColumn(AGGREGATED, typeof(bool));
            DataSource.Columns.Add(col);

            col = new System.Data.DataColumn(SORTORDER, typeof(int));
            DataSource.Columns.Add(col);
        }

        /// <summary>
        /// Reads the four appearance values from application settings on each call, so a changed
        /// preference applies the next time a cell is styled.
        /// </summary>
        private void ApplyStyleToCell(UltraGridCell cell)
        {
            cell.Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;

        }
        #endregion
    
        #region RM related methods
        /// <summary>
        /// Adds the numeric columns of every leaf row whose code falls under aggIpccCode onto
        /// aggRow. It adds to the value aggRow already holds, so the caller must reset that value
        /// first.
        /// </summary>
        public void ComputeAggregatedValue4Row(string aggIpccCode, DataRow aggRow)
        {
            // Scans the whole table for each aggregated row, so the total cost grows with
            // aggregated rows times all rows.
            DataRow poi;
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                poi = DataSource.Rows[i];
                // Aggregated rows are skipped, so subtotals are never added into one another.
                if (!(bool)poi[AGGREGATED])
                {
                    // ipcc_code must hold a string on every leaf row; a DBNull there throws on the
                    // cast.
                    if (isChild(aggIpccCode, (string)poi[IPCC_CODE]))
                    {
                        // Worked example: an aggregated row "3.B", reset to 0.0, with leaves
                        // "3.B.1" (em_co2 2.5) and "3.b.2" (em_co2 1.0) ends with em_co2 3.5.
                        sum(aggRow, poi, EM_CO2);
                        sum(aggRow, poi, EM_CH4_BIO);
                        sum(aggRow, poi, EM_CH4_DOM);
                        sum(aggRow, poi, EM_N2O);
                        sum(aggRow, poi, EM_CO_BIO);
                        sum(aggRow, poi, EM_CO_DOM);
                        sum(aggRow, poi, EM_NOX);
                        sum(aggRow, poi, CARBON_BIO);
                        sum(aggRow, poi, CARBON_DOM);
                    }        
                }
            }
        }

        /// <summary>
        /// Adds one column of addRow into aggRow, converting both values to double. DBNull and
        /// string values in addRow are skipped and leave aggRow unchanged. For example, aggRow 0.0
        /// plus addRow 2.5 gives 2.5.
        /// </summary>
        private void sum(DataRow aggRow, DataRow addRow, string columnName)
        {
            if (addRow[columnName] != DBNull.Value && !(addRow[columnName] is string))
            {
                aggRow[columnName] = aggRow[columnName] == DBNull.Value ? 0.0 :Convert.ToDouble(aggRow[columnName]) +Convert.ToDouble(addRow[columnName]);
            }
        }

        /// <summary>
        /// Case-insensitive prefix test over the parent's length. "3.B" matches "3.B.1" and "3.b.2"
        /// and also matches itself. "3.C" does not match "3.B.1", and a child shorter than the
        /// parent, such as "3" against "3.B", fails.
        /// </summary>
        private bool isChild(string ipccParentCode,string ipccChildCode)
        {
            return String.Compare(ipccParentCode, 0, ipccChildCode, 0, ipccParentCode.Length, true) == 0;
        }
        #endregion
    }
}
