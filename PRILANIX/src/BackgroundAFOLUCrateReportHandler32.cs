/*
 * Builds an AFOLU carbon report table and shows it both in an Infragistics grid and as an Excel
 * worksheet export. InitializeDataSource rebuilds the DataTable schema: thirteen visible columns,
 * from category through CO2 emissions, plus hidden bookkeeping columns. ComputeAggregatedValues
 * then fills each row flagged aggregated by summing the numeric columns of non-aggregated rows
 * whose IPCC code lies beneath it in the category tree. InitializeLayout nests the grid columns
 * under header groups that mirror the merged cells CreateHeader writes to the worksheet, and
 * InitializeRow and ApplyStyleToGrid colour and lock the aggregated rows. A bound checkbox stores
 * its state in the table's ExtendedProperties and triggers a reload.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Excel;

namespace PRILANIX
{
    internal class BackgroundAFOLUCrateReportHandler32 : AbstractCrateReportHandler
    {
        /// <summary>
        /// Checkbox taken from the host's control dictionary in BindControls. It stays null if the
        /// key maps to something that is not a CheckBox, so every use of it first checks for null.
        /// </summary>
        private CheckBox IncludeCarbonFromCH4andCO
        {
            get;
            set;
        }

        /// <summary>
        /// The caption properties below return localized text through getText. Several of them add
        /// a line break so the unit (ha, Gg C, Gg CO2) sits on its own line in the wrapped grid
        /// headers and in the worksheet cells.
        /// </summary>
        private string Categories
        {
            get
            {
                return getText(481);
            }
        }

        private string MissingValue
        {
            get
            {
                return getText(166);
            }
        }

        private string ActivityData
        {
            get
            {
                return getText(551);
            }
        }

        /// <summary>
        /// Serves two places: the header of the last column (CO2 emissions), in both the grid and
        /// the worksheet, and the base of EmissionsWithAddLabel.
        /// </summary>
        private string LegendEmissions
        {
            get
            {
                return string.Format("{1}{0}(Gg CO2)", Environment.NewLine, getText(906));
            }
        }

        private string LegendNetCarbonStockChangeAndEmissions
        {
            get
            {
                return getText(905);
            }
        }

        private string EmissionsWithAddLabel
        {
            get { return string.Format("{0} (3)", LegendEmissions); }
        }

        private string LegendAreaTotal
        {
            get
            {
                return string.Format("{1}{0}(ha)", Environment.NewLine, getText(907));
            }
        }

        private string LegendAreaOrganicSoils
        {
            get
            {
                return string.Format("{1}{0}(ha)", Environment.NewLine, getText(908));
            }
        }

        private string LegendBiomass
        {
            get
            {
                return getText(909);
            }
        }

        private string LegendDOM
        {
            get
            {
                return getText(910);
            }
        }

        private string LegendSoils
        {
            get
            {
                return getText(911);
            }
        }

        private string LegendIncrease
        {
            get
            {
                return string.Format("{1}{0}(Gg C)", Environment.NewLine, getText(912));
            }
        }

        private string LegendDecrease
        {
            get
            {
                return string.Format("{1}{0}(Gg C)", Environment.NewLine, getText(913));
            }
        }

        /// <summary>
        /// The "(1)" after the text is a footnote marker that becomes part of the visible caption.
        /// The same caption heads both the biomass fires column and the dead organic matter fires
        /// column.
        /// </summary>
        private string LegendCarbonEmmitedFromFires
        {
            get
            {
                return string.Format("{1} (1){0}(Gg C)", Environment.NewLine, getText(914));
            }
        }

        private string LegendNetCarbonStockChange
        {
            get
            {
                return string.Format("{1}{0}(Gg C)", Environment.NewLine, getText(915));
            }
        }

        private string LegendCarbonStockChange
        {
            get
            {
                return string.Format("{1}{0}(Gg C)", Environment.NewLine, getText(916));
            }
        }

        private string LegendNetCarbonStockChangeInMineralSoils
        {
            get
            {
                // Carries the "(2)" footnote marker in the header text for the soil net stock
                // change column.
                return string.Format("{1} (2){0}(Gg C)", Environment.NewLine, getText(917));
            }
        }

        private string LegendCarbonLoss
        {
            get
            {
                return string.Format("{1}{0}(Gg C)", Environment.NewLine, getText(918));
            }
        }

        //TABLE FIELDS
        private string CATEGORY = "category";
        /// <summary>
        /// Each of these names is the column name in the DataTable built by
        /// CreateColumns4DataSource and also the key used to look up grid columns and cells. A name
        /// must therefore stay identical in all places, or the lookups by name in InitializeLayout,
        /// InitializeRow and the aggregation methods stop finding the column.
        /// </summary>
        private string AREA_TOTAL = "area_total";
        private string AREA_ORG_SOILS = "area_org_soils";
        private string BIOMASS_INCREASE = "biomass_increase";
        private string BIOMASS_DECREASE = "biomass_decrease";
        private string BIOMASS_CARBON_FROM_FIRES = "biomass_carbon_from_fires";
        private string BIOMASS_NET_CARBON_STOCK_CHANGE = "biomass_net_carbon_stock_change";
        private string DOM_CARBON_STOCK_CHANGE = "dom_carbon_stock_change";
        private string DOM_CARBON_FROM_FIRES = "dom_carbon_from_fires";
        private string DOM_NET_CARBON_STOCK_CHANGE = "dom_net_carbon_stock_change";
        private string SOILS_NET_CARBON_STOCK_CHANGE = "soils_net_carbon_stock_change";
        private string SOILS_CARBON_LOSS = "soils_carbon_loss";
        private string EMISSIONS_CO2 = "em_CO2";


        /// <summary>
        /// Stores the table before InitializeDataSource adds its schema. The flag is added with
        /// ExtendedProperties.Add, which throws if the table already holds that key, so each table
        /// can be passed to this constructor only once. The flag starts as false.
        /// </summary>
        public BackgroundAFOLUCrateReportHandler32(string reportName, DataTable dataSource, Action loopMethod)
            : base(4, reportName, loopMethod)
        {
            dataSource.ExtendedProperties.Add("IncludeCarbonFromCH4andCO", false);
            DataSource = dataSource;
        }

        /// <summary>
        /// Copies the checkbox state into the table's ExtendedProperties, where code that reads the
        /// data table can see it. It then calls Reload so the table is rebuilt with the new
        /// setting.
        /// </summary>
        private void IncludeCarbonFromCH4andCO_CheckedChanged(object sender, EventArgs e)
        {
            DataSource.ExtendedProperties["IncludeCarbonFromCH4andCO"] = IncludeCarbonFromCH4andCO.Checked;
            Reload();
        }

        public override string TabText
        {
            get
            {
                return getText(1364);
            }
        }

        /// <summary>
        /// Makes the bound checkbox visible, then rebuilds the column schema. AcceptChanges
        /// afterwards marks the freshly built table as unchanged, so the rebuild itself is not
        /// reported as pending edits. With no data source the method stops after showing the
        /// checkbox.
        /// </summary>
        public override void InitializeDataSource()
        {
            if (this.IncludeCarbonFromCH4andCO != null)
            {
                this.IncludeCarbonFromCH4andCO.Visible = true;
            }

            if (DataSource == null)
            {
                return;
            }

            CreateColumns4DataSource();

            DataSource.AcceptChanges();
        }

        /// <summary>
        /// Writes the three-row report header into the worksheet. Row and column indices are
        /// zero-based, and each Add call takes first row, first column, last row, last column. Cell
        /// A1 (row 0) holds the inventory year. Rows 1 to 3 form the header tree over columns 0 to
        /// 12, one per visible data column in schema order. Example: column 0 (categories) and
        /// column 12 (CO2) span all three rows. Activity data spans columns 1–2 on row 1, and the
        /// carbon block spans columns 3–11, split on row 2 into biomass (3–6), DOM (7–9) and soils
        /// (10–11).
        /// </summary>
        public override void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor)
        {
            WorksheetMergedCellsRegion wsMCR = null;

            ws.GetCell("A1").Value = getText(91) + ": " + SharedItems.Instance.CurrentInventory.Year;

            // Each region is formatted with the header colours before its value is set. The same
            // pattern repeats for every region below.
            wsMCR = ws.MergedCellsRegions.Add(1, 0, 3, 0);
            UltraUtilities.SetCellFormat(wsMCR.CellFormat, headerBackColor, headerForeColor);
            wsMCR.Value = Categories;

            wsMCR = ws.MergedCellsRegions.Add(1, 1, 1, 2);
            UltraUtilities.SetCellFormat(wsMCR.CellFormat, headerBackColor, headerForeColor);
            wsMCR.Value = ActivityData;

            wsMCR = ws.MergedCellsRegions.Add(1, 3, 1, 11);
            UltraUtilities.SetCellFormat(wsMCR.CellFormat, headerBackColor, headerForeColor);
            wsMCR.Value = LegendNetCarbonStockChangeAndEmissions;

            wsMCR = ws.MergedCellsRegions.Add(1, 12, 3, 12);
            UltraUtilities.SetCellFormat(wsMCR.CellFormat, headerBackColor, headerForeColor);
            wsMCR.Value = LegendEmissions;

            // The area columns merge rows 2 and 3 because they have no third-level split under
            // activity data.
            wsMCR = ws.MergedCellsRegions.Add(2, 1, 3, 1);
            UltraUtilities.SetCellFormat(wsMCR.CellFormat, headerBackColor, headerForeColor);
            wsMCR.Value = LegendAreaTotal;

            wsMCR = ws.MergedCellsRegions.Add(2, 2, 3, 2);
            UltraUtilities.SetCellFormat(wsMCR.CellFormat, headerBackColor, headerForeColor);
            wsMCR.Value = LegendAreaOrganicSoils;

            wsMCR = ws.MergedCellsRegions.Add(2, 3, 2, 6);
            UltraUtilities.SetCellFormat(wsMCR.CellFormat, headerBackColor, headerForeColor);
            wsMCR.Value = LegendBiomass;

            wsMCR = ws.MergedCellsRegions.Add(2, 7, 2, 9);
            UltraUtilities.SetCellFormat(wsMCR.CellFormat, headerBackColor, headerForeColor);
            wsMCR.Value = LegendDOM;

            wsMCR = ws.MergedCellsRegions.Add(2, 10, 2, 11);
            UltraUtilities.SetCellFormat(wsMCR.CellFormat, headerBackColor, headerForeColor);
            wsMCR.Value = LegendSoils;

            // From here on, each region covers a single cell on row 3 and labels exactly one data
            // column. Column index N here lines up with the Nth column created in
            // CreateColumns4DataSource.
            wsMCR = ws.MergedCellsRegions.Add(3, 3, 3, 3);
            UltraUtilities.SetCellFormat(wsMCR.CellFormat, headerBackColor, headerForeColor);
            wsMCR.Value = LegendIncrease;

            wsMCR = ws.MergedCellsRegions.Add(3, 4, 3, 4);
            UltraUtilities.SetCellFormat(wsMCR.CellFormat, headerBackColor, headerForeColor);
            wsMCR.Value = LegendDecrease;

            wsMCR = ws.MergedCellsRegions.Add(3, 5, 3, 5);
            UltraUtilities.SetCellFormat(wsMCR.CellFormat, headerBackColor, headerForeColor);
            wsMCR.Value = LegendCarbonEmmitedFromFires;

            wsMCR = ws.MergedCellsRegions.Add(3, 6, 3, 6);
            UltraUtilities.SetCellFormat(wsMCR.CellFormat, headerBackColor, headerForeColor);
            wsMCR.Value = LegendNetCarbonStockChange;

            wsMCR = ws.MergedCellsRegions.Add(3, 7, 3, 7);
            UltraUtilities.SetCellFormat(wsMCR.CellFormat, headerBackColor, headerForeColor);
            wsMCR.Value = LegendCarbonStockChange;

            wsMCR = ws.MergedCellsRegions.Add(3, 8, 3, 8);
            UltraUtilities.SetCellFormat(wsMCR.CellFormat, headerBackColor, headerForeColor);
            wsMCR.Value = LegendCarbonEmmitedFromFires;

            wsMCR = ws.MergedCellsRegions.Add(3, 9, 3, 9);
            UltraUtilities.SetCellFormat(wsMCR.CellFormat, headerBackColor, headerForeColor);
            wsMCR.Value = LegendNetCarbonStockChange;

            wsMCR = ws.MergedCellsRegions.Add(3, 10, 3, 10);
            UltraUtilities.SetCellFormat(wsMCR.CellFormat, headerBackColor, headerForeColor);
            wsMCR.Value = LegendNetCarbonStockChangeInMineralSoils;

            wsMCR = ws.MergedCellsRegions.Add(3, 11, 3, 11);
            UltraUtilities.SetCellFormat(wsMCR.CellFormat, headerBackColor, headerForeColor);
            wsMCR.Value = LegendCarbonLoss;
        }

        /// <summary>
        /// Configures the grid band. In any mode other than "export", it builds a group hierarchy
        /// that mirrors the worksheet header and places every visible column at the bottom of it.
        /// In export mode it skips the groups and only sets column formats and widths, because the
        /// worksheet header comes from CreateHeader. Adding and deleting rows are switched off in
        /// both modes.
        /// </summary>
        public override void InitializeLayout(InitializeLayoutEventArgs e, string initializationType)
        {
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;

            // Top level: four groups matching the four header blocks in row 1 of the worksheet.
            // The groups with empty captions fill header rows for columns that have no label at
            // that level.
            if (initializationType != "export")
            {
                e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
                e.Layout.Bands[0].ColHeadersVisible = false;

                e.Layout.Bands[0].Groups.Add("grp0", "");
                e.Layout.Bands[0].Groups.Add("grp1", ActivityData);
                e.Layout.Bands[0].Groups.Add("grp2", LegendNetCarbonStockChangeAndEmissions);
                e.Layout.Bands[0].Groups.Add("grp3", "");

                UltraGridGroup group;

                // grp00 under grp0, and grp10 and grp30 further down, are empty middle-level
                // groups. They push the category, area and CO2 columns to the same third header
                // level as the biomass, DOM and soil leaf groups, so all columns line up.
                group = e.Layout.Bands[0].Groups.Add("grp00", "");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp0"];

                group = e.Layout.Bands[0].Groups.Add("grpCategories", Categories);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp00"];

                group = e.Layout.Bands[0].Groups.Add("grp10", "");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

                group = e.Layout.Bands[0].Groups.Add("grpAreaTotal", LegendAreaTotal);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp10"];

                group = e.Layout.Bands[0].Groups.Add("grpAreaOrgSoils", LegendAreaOrganicSoils);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp10"];

                group = e.Layout.Bands[0].Groups.Add("grpBiomass", LegendBiomass);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];

                group = e.Layout.Bands[0].Groups.Add("grpDOM", LegendDOM);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];

                group = e.Layout.Bands[0].Groups.Add("grpSoils", LegendSoils);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];

                group = e.Layout.Bands[0].Groups.Add("grpBiomassIncrease", LegendIncrease);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpBiomass"];

                group = e.Layout.Bands[0].Groups.Add("grpBiomassDecrease", LegendDecrease);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpBiomass"];

                // The biomass and DOM branches reuse the same fires and net stock change captions.
                // Group keys are therefore prefixed with the branch name to stay unique within the
                // band.
                group = e.Layout.Bands[0].Groups.Add("grpBiomassCarbonEmmitedFromFires", LegendCarbonEmmitedFromFires);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpBiomass"];

                group = e.Layout.Bands[0].Groups.Add("grpBiomassNetCarbonStockChange", LegendNetCarbonStockChange);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpBiomass"];

                group = e.Layout.Bands[0].Groups.Add("grpDOMCarbonStockChange", LegendCarbonStockChange);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDOM"];

                group = e.Layout.Bands[0].Groups.Add("grpDOMCarbonEmmitedFromFires", LegendCarbonEmmitedFromFires);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDOM"];

                group = e.Layout.Bands[0].Groups.Add("grpDOMNetCarbonStockChange", LegendNetCarbonStockChange);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDOM"];

                group = e.Layout.Bands[0].Groups.Add("grpSoilsNetCarbonStockChange", LegendNetCarbonStockChangeInMineralSoils);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSoils"];

                group = e.Layout.Bands[0].Groups.Add("grpSoilsCarbonLoss", LegendCarbonLoss);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSoils"];

                group = e.Layout.Bands[0].Groups.Add("grp30", "");
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp3"];

                group = e.Layout.Bands[0].Groups.Add("grpCO2", LegendEmissions);
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp30"];
            }

            // Column placement must follow group creation, because each ParentGroup lookup by key
            // needs the groups added above to exist in non-export mode.
            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns[CATEGORY].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];
                e.Layout.Bands[0].Columns[CATEGORY].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[CATEGORY], Color.LightGray);
            }
            else
            {
                // In export mode the category column gets only a fixed format and size and no
                // group assignment, since no groups were created.
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[CATEGORY], Color.LightGray, 300, 300);
            }

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns[AREA_TOTAL].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAreaTotal"];
            }
            // Every numeric column gets the same silver, right-aligned, width-70 format in both
            // modes. Only the group assignment depends on the mode.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[AREA_TOTAL], Color.Silver, 70, Infragistics.Win.HAlign.Right);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns[AREA_ORG_SOILS].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAreaOrgSoils"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[AREA_ORG_SOILS], Color.Silver, 70, Infragistics.Win.HAlign.Right);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns[BIOMASS_INCREASE].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpBiomassIncrease"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[BIOMASS_INCREASE], Color.Silver, 70, Infragistics.Win.HAlign.Right);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns[BIOMASS_DECREASE].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpBiomassDecrease"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[BIOMASS_DECREASE], Color.Silver, 70, Infragistics.Win.HAlign.Right);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns[BIOMASS_CARBON_FROM_FIRES].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpBiomassCarbonEmmitedFromFires"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[BIOMASS_CARBON_FROM_FIRES], Color.Silver, 70, Infragistics.Win.HAlign.Right);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns[BIOMASS_NET_CARBON_STOCK_CHANGE].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpBiomassNetCarbonStockChange"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[BIOMASS_NET_CARBON_STOCK_CHANGE], Color.Silver, 70, Infragistics.Win.HAlign.Right);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns[DOM_CARBON_STOCK_CHANGE].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDOMCarbonStockChange"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[DOM_CARBON_STOCK_CHANGE], Color.Silver, 70, Infragistics.Win.HAlign.Right);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns[DOM_CARBON_FROM_FIRES].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDOMCarbonEmmitedFromFires"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[DOM_CARBON_FROM_FIRES], Color.Silver, 70, Infragistics.Win.HAlign.Right);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns[DOM_NET_CARBON_STOCK_CHANGE].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDOMNetCarbonStockChange"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[DOM_NET_CARBON_STOCK_CHANGE], Color.Silver, 70, Infragistics.Win.HAlign.Right);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns[SOILS_NET_CARBON_STOCK_CHANGE].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSoilsNetCarbonStockChange"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[SOILS_NET_CARBON_STOCK_CHANGE], Color.Silver, 70, Infragistics.Win.HAlign.Right);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns[SOILS_CARBON_LOSS].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSoilsCarbonLoss"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[SOILS_CARBON_LOSS], Color.Silver, 70, Infragistics.Win.HAlign.Right);

            if (initializationType != "export")
            {
                e.Layout.Bands[0].Columns[EMISSIONS_CO2].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO2"];
            }
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[EMISSIONS_CO2], Color.Silver, 70, Infragistics.Win.HAlign.Right);

            // Bookkeeping columns stay in the band for lookups in InitializeRow and the
            // aggregation code, but are hidden from view. Rows are shown in ascending sort_order.
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;

            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;

            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;

            e.Layout.Bands[0].Columns["e_nk_CO2"].Hidden = true;

            e.Layout.Bands[0].Columns["a_nk_CO2"].Hidden = true;

            e.Layout.Bands[0].Columns["sort_order"].Hidden = true;
            e.Layout.Bands[0].Columns["sort_order"].SortIndicator = SortIndicator.Ascending;

            // Styling and fixed label heights apply only to the on-screen grid. The taller label
            // for the categories group leaves room for its header text.
            if (initializationType != "export")
            {
                ApplyStyleToGrid(e.Layout.Grid, null);

                e.Layout.Bands[0].Groups["grp0"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
                e.Layout.Bands[0].Groups["grp00"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
                e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);
            }
        }

        /// <summary>
        /// Called for each grid row. Rows with ipcc_level at or below 1 get a bold category name.
        /// Aggregated rows get computed-cell colours and disabled cells, so their summed values
        /// cannot be edited. All other rows have their numeric cells enabled through the base
        /// class. The ipcc_level and aggregated casts assume both cells hold values, since an int
        /// or bool unboxing cast fails on DBNull.
        /// </summary>
        public override void InitializeRow(InitializeRowEventArgs e)
        {
            DataRowView row = (DataRowView)e.Row.ListObject;

            if ((int)e.Row.Cells["ipcc_level"].Value <= 1)
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            }

            if ((bool)e.Row.Cells["aggregated"].Value)
            {
                ApplyStyleToCell(e.Row.Cells[AREA_TOTAL]);
                e.Row.Cells[AREA_TOTAL].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells[AREA_ORG_SOILS]);
                e.Row.Cells[AREA_ORG_SOILS].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells[BIOMASS_INCREASE]);
                e.Row.Cells[BIOMASS_INCREASE].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells[BIOMASS_DECREASE]);
                e.Row.Cells[BIOMASS_DECREASE].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells[BIOMASS_CARBON_FROM_FIRES]);
                e.Row.Cells[BIOMASS_CARBON_FROM_FIRES].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells[BIOMASS_NET_CARBON_STOCK_CHANGE]);
                e.Row.Cells[BIOMASS_NET_CARBON_STOCK_CHANGE].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells[DOM_CARBON_STOCK_CHANGE]);
                e.Row.Cells[DOM_CARBON_STOCK_CHANGE].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells[DOM_CARBON_FROM_FIRES]);
                e.Row.Cells[DOM_CARBON_FROM_FIRES].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells[DOM_NET_CARBON_STOCK_CHANGE]);
                e.Row.Cells[DOM_NET_CARBON_STOCK_CHANGE].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells[SOILS_NET_CARBON_STOCK_CHANGE]);
                e.Row.Cells[SOILS_NET_CARBON_STOCK_CHANGE].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells[SOILS_CARBON_LOSS]);
                e.Row.Cells[SOILS_CARBON_LOSS].Activation = Activation.Disabled;

                ApplyStyleToCell(e.Row.Cells[EMISSIONS_CO2]);
                e.Row.Cells[EMISSIONS_CO2].Activation = Activation.Disabled;
            }
            else
            {
                EnableCell(e.Row.Cells[AREA_TOTAL]);
                EnableCell(e.Row.Cells[AREA_ORG_SOILS]);
                EnableCell(e.Row.Cells[BIOMASS_INCREASE]);
                EnableCell(e.Row.Cells[BIOMASS_DECREASE]);
                EnableCell(e.Row.Cells[BIOMASS_CARBON_FROM_FIRES]);
                EnableCell(e.Row.Cells[BIOMASS_NET_CARBON_STOCK_CHANGE]);
                EnableCell(e.Row.Cells[DOM_CARBON_STOCK_CHANGE]);
                EnableCell(e.Row.Cells[DOM_CARBON_FROM_FIRES]);
                EnableCell(e.Row.Cells[DOM_NET_CARBON_STOCK_CHANGE]);
                EnableCell(e.Row.Cells[SOILS_NET_CARBON_STOCK_CHANGE]);
                EnableCell(e.Row.Cells[SOILS_CARBON_LOSS]);
                EnableCell(e.Row.Cells[EMISSIONS_CO2]);
            }

            // A string in an area cell marks a missing value in place of a number. That cell is
            // shown in bold red, while sum skips strings when aggregating.
            if (e.Row.Cells[AREA_TOTAL].Value is string)
            {
                e.Row.Cells[AREA_TOTAL].Appearance.ForeColor = Color.Red;
                e.Row.Cells[AREA_TOTAL].Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            }

            if (e.Row.Cells[AREA_ORG_SOILS].Value is string)
            {
                e.Row.Cells[AREA_ORG_SOILS].Appearance.ForeColor = Color.Red;
                e.Row.Cells[AREA_ORG_SOILS].Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            }
        }

        public override void SaveChanges()
        {
        }

        /// <summary>
        /// Applies one numeric format string to the twelve numeric columns. The category column is
        /// left untouched because it holds text.
        /// </summary>
        public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
        {
            columnsCollection[AREA_TOTAL].Format = format;
            columnsCollection[AREA_ORG_SOILS].Format = format;
            columnsCollection[BIOMASS_INCREASE].Format = format;
            columnsCollection[BIOMASS_DECREASE].Format = format;
            columnsCollection[BIOMASS_CARBON_FROM_FIRES].Format = format;
            columnsCollection[BIOMASS_NET_CARBON_STOCK_CHANGE].Format = format;
            columnsCollection[DOM_CARBON_STOCK_CHANGE].Format = format;
            columnsCollection[DOM_CARBON_FROM_FIRES].Format = format;
            columnsCollection[DOM_NET_CARBON_STOCK_CHANGE].Format = format;
            columnsCollection[SOILS_NET_CARBON_STOCK_CHANGE].Format = format;
            columnsCollection[SOILS_CARBON_LOSS].Format = format;
            columnsCollection[EMISSIONS_CO2].Format = format;
        }

        /// <summary>
        /// Runs the shared grid styling first, then applies the computed-cell colours to aggregated
        /// rows on top of it. It returns early for a sender that is not an UltraGrid or a grid with
        /// no data source. It also serves as a preferences-changed handler, and InitializeLayout
        /// calls it with null arguments.
        /// </summary>
        public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args)
        {
            UltraUtilities.ApplyStyle2Grid(sender, args);

            if (!(sender is UltraGrid))
            {
                return;
            }

            UltraGrid grid = (UltraGrid)sender;

            if (grid.DataSource == null)
            {
                return;
            }

            //Apply style to computed cells
            foreach (UltraGridRow row in grid.Rows)
            {
                // Unboxing to bool assumes every row has a non-null aggregated value, as
                // InitializeRow also does.
                if ((bool)row.Cells["aggregated"].Value)
                {
                    ApplyStyleToCell(row.Cells[AREA_TOTAL]);
                    ApplyStyleToCell(row.Cells[AREA_ORG_SOILS]);
                    ApplyStyleToCell(row.Cells[BIOMASS_INCREASE]);
                    ApplyStyleToCell(row.Cells[BIOMASS_DECREASE]);
                    ApplyStyleToCell(row.Cells[BIOMASS_CARBON_FROM_FIRES]);
                    ApplyStyleToCell(row.Cells[BIOMASS_NET_CARBON_STOCK_CHANGE]);
                    ApplyStyleToCell(row.Cells[DOM_CARBON_STOCK_CHANGE]);
                    ApplyStyleToCell(row.Cells[DOM_CARBON_FROM_FIRES]);
                    ApplyStyleToCell(row.Cells[DOM_NET_CARBON_STOCK_CHANGE]);
                    ApplyStyleToCell(row.Cells[SOILS_NET_CARBON_STOCK_CHANGE]);
                    ApplyStyleToCell(row.Cells[SOILS_CARBON_LOSS]);
                    ApplyStyleToCell(row.Cells[EMISSIONS_CO2]);
                }
            }
        }

        /// <summary>
        /// Walks every row of the table. Each aggregated row first has its twelve numeric columns
        /// set to the base class default through setDefaultValue, then gets the child totals added
        /// in. Non-aggregated rows are left as entered. Example: with aggregated row 3.B and leaf
        /// rows under it, each leaf value is added into 3.B's column after that reset.
        /// </summary>
        protected override void ComputeAggregatedValues()
        {
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                if ((bool)DataSource.Rows[i]["aggregated"])
                {
                    setDefaultValue(DataSource.Rows[i], AREA_TOTAL);
                    setDefaultValue(DataSource.Rows[i], AREA_ORG_SOILS);
                    setDefaultValue(DataSource.Rows[i], BIOMASS_INCREASE);
                    setDefaultValue(DataSource.Rows[i], BIOMASS_DECREASE);
                    setDefaultValue(DataSource.Rows[i], BIOMASS_CARBON_FROM_FIRES);
                    setDefaultValue(DataSource.Rows[i], BIOMASS_NET_CARBON_STOCK_CHANGE);
                    setDefaultValue(DataSource.Rows[i], DOM_CARBON_STOCK_CHANGE);
                    setDefaultValue(DataSource.Rows[i], DOM_CARBON_FROM_FIRES);
                    setDefaultValue(DataSource.Rows[i], DOM_NET_CARBON_STOCK_CHANGE);
                    setDefaultValue(DataSource.Rows[i], SOILS_NET_CARBON_STOCK_CHANGE);
                    setDefaultValue(DataSource.Rows[i], SOILS_CARBON_LOSS);
                    setDefaultValue(DataSource.Rows[i], EMISSIONS_CO2);
                    ComputeAggregatedValue4Row((string)DataSource.Rows[i]["ipcc_code"], DataSource.Rows[i]);
                }
            }
        }

        /// <summary>
        /// Looks up the checkbox by key, subscribes the reload handler and shows the box. The
        /// dictionary indexer throws if the key is absent. A control of another type yields null,
        /// and the handler is then not attached.
        /// </summary>
        public override void BindControls(IDictionary<string, Control> controls)
        {
            this.IncludeCarbonFromCH4andCO = controls["chkAfolu32_1"] as CheckBox;

            if (this.IncludeCarbonFromCH4andCO != null)
            {
                this.IncludeCarbonFromCH4andCO.CheckedChanged += new EventHandler(IncludeCarbonFromCH4andCO_CheckedChanged);
                this.IncludeCarbonFromCH4andCO.Visible = true;
            }
        }

        /// <summary>
        /// Drops all rows and columns of the table, then recreates the schema in a fixed order. The
        /// first thirteen columns line up with worksheet columns 0 to 12 used by CreateHeader. Any
        /// data present before the call is lost, so the table must be filled again afterwards.
        /// </summary>
        private void CreateColumns4DataSource()
        {
            if (DataSource == null)
            {
                return;
            }

            DataSource.Clear();
            DataSource.Columns.Clear();

            DataColumn c = null;

            //Column IPCC CATEGORIES
            c = new DataColumn(CATEGORY, typeof(string));
            // Category text is required: adding a row with a null category fails on this
            // constraint.
            c.AllowDBNull = false;
            DataSource.Columns.Add(c);

            //Column AREA
            c = new DataColumn(AREA_TOTAL, typeof(double));
            DataSource.Columns.Add(c);

            //Column AREA ORGANIC SOILS
            c = new DataColumn(AREA_ORG_SOILS, typeof(double));
            DataSource.Columns.Add(c);

            //Column BIOMASS INCREASE
            c = new DataColumn(BIOMASS_INCREASE, typeof(double));
            DataSource.Columns.Add(c);

            //Column BIOMASS DECREASE
            c = new DataColumn(BIOMASS_DECREASE, typeof(double));
            DataSource.Columns.Add(c);

            //Column BIOMASS CARBON FROM FIRES
            c = new DataColumn(BIOMASS_CARBON_FROM_FIRES, typeof(double));
            DataSource.Columns.Add(c);

            //Column BIOMASS NET CARBON STOCK CHANGE
            c = new DataColumn(BIOMASS_NET_CARBON_STOCK_CHANGE, typeof(double));
            DataSource.Columns.Add(c);

            //Column DOM_CARBON_STOCK_CHANGE
            c = new DataColumn(DOM_CARBON_STOCK_CHANGE, typeof(double));
            DataSource.Columns.Add(c);

            //Column DOM_CARBON_FROM_FIRES
            c = new DataColumn(DOM_CARBON_FROM_FIRES, typeof(double));
            DataSource.Columns.Add(c);

            //Column DOM_NET_CARBON_STOCK_CHANGE
            c = new DataColumn(DOM_NET_CARBON_STOCK_CHANGE, typeof(double));
            DataSource.Columns.Add(c);

            //Column SOILS_NET_CARBON_STOCK_CHANGE
            c = new DataColumn(SOILS_NET_CARBON_STOCK_CHANGE, typeof(double));
            DataSource.Columns.Add(c);

            //Column SOILS_CARBON_LOSS
            c = new DataColumn(SOILS_CARBON_LOSS, typeof(double));
            DataSource.Columns.Add(c);

            //Column EMISSIONS_CO2
            c = new DataColumn(EMISSIONS_CO2, typeof(double));
            DataSource.Columns.Add(c);

            //COLUMN NOT KEY CO2
            c = new DataColumn("e_nk_CO2", typeof(string));
            // The two status columns default to an empty string, so new rows have text rather than
            // DBNull there.
            c.DefaultValue = string.Empty;
            DataSource.Columns.Add(c);

            //COLUMN NOT KEY CO2
            c = new DataColumn("a_nk_CO2", typeof(string));
            c.DefaultValue = string.Empty;
            DataSource.Columns.Add(c);

            //COLUMN IPCC CODE
            c = new DataColumn("ipcc_code", typeof(string));
            DataSource.Columns.Add(c);

            //COLUMN IPCC CODE LEVEL
            c = new DataColumn("ipcc_level", typeof(int));
            DataSource.Columns.Add(c);

            //COLUMN AGGREGATED
            c = new DataColumn("aggregated", typeof(Boolean));
            // Read with direct bool casts elsewhere, so rows are expected to set this column. A
            // DBNull left here would make those casts throw.
            DataSource.Columns.Add(c);

            //COLUMN sorting order
            c = new DataColumn("sort_order", typeof(int));
            DataSource.Columns.Add(c);
        }

        /// <summary>
        /// Colours a cell with the user-configured computed-cell settings from application
        /// settings. Changes to those settings show up only when this runs again, through
        /// InitializeRow or ApplyStyleToGrid.
        /// </summary>
        private void ApplyStyleToCell(UltraGridCell cell)
        {
            cell.Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
        }

        /// <summary>
        /// Adds into aggRow the numeric columns of every non-aggregated row whose code isChild
        /// places under aggIpccCode. Aggregated rows are skipped as sources, so intermediate totals
        /// are never counted on top of the leaf rows they already summarise. Each call scans the
        /// whole table and runs the recursive isChild check per candidate row, so cost grows with
        /// rows times tree depth. Example: aggregated 3.B with leaf rows 3.B.1.a area 100 and
        /// 3.B.1.b area 50 receives 150 for area, added onto whatever setDefaultValue left there.
        /// </summary>
        public void ComputeAggregatedValue4Row(string aggIpccCode, DataRow aggRow)
        {
            {
                DataRow row;

                for (int i = 0; i < DataSource.Rows.Count; i++)
                {
                    row = DataSource.Rows[i];

                    if (!(bool)row["aggregated"])
                    {
                        //filter only childs
                        if (isChild(aggIpccCode, (string)row["ipcc_code"]))
                        {
                            sum(aggRow, row, AREA_TOTAL);
                            sum(aggRow, row, AREA_ORG_SOILS);
                            sum(aggRow, row, BIOMASS_INCREASE);
                            sum(aggRow, row, BIOMASS_DECREASE);
                            sum(aggRow, row, BIOMASS_CARBON_FROM_FIRES);
                            sum(aggRow, row, BIOMASS_NET_CARBON_STOCK_CHANGE);
                            sum(aggRow, row, DOM_CARBON_STOCK_CHANGE);
                            sum(aggRow, row, DOM_CARBON_FROM_FIRES);
                            sum(aggRow, row, DOM_NET_CARBON_STOCK_CHANGE);
                            sum(aggRow, row, SOILS_NET_CARBON_STOCK_CHANGE);
                            sum(aggRow, row, SOILS_CARBON_LOSS);
                            sum(aggRow, row, EMISSIONS_CO2);
                        }
                    }
                }
            }
        }

        //update the aggregated values
        private void sum(DataRow aggRow, DataRow addRow, string columnName)
        {
            if (addRow[columnName] != DBNull.Value && !(addRow[columnName] is string))
            {
                aggRow[columnName] = (aggRow[columnName] == DBNull.Value ? 0.0 : Convert.ToDouble(aggRow[columnName])) + Convert.ToDouble(addRow[columnName]);
            }
        }

        /// <summary>
        /// Verifica si el codigo del IPCC es hijo del codigo IPCC padre especificado. 
        /// Tambien retorna true si el codigo es el mismo
        /// </summary>
        private bool isChild(string ipccParentCode, string ipccChildCode)
        {
            // Walks the items the category manager returns for the parent code. The search
            // descends only into an item whose code is a substring of the child code and stops at
            // the first exact match. Example: if parent 3.B yields 3.B.1 and 3.B.2, child 3.B.1.a
            // contains only 3.B.1. The search then recurses into 3.B.1, and if that yields 3.B.1.a
            // it returns true. Because containment is plain substring matching, any item whose
            // code text occurs inside the child code is searched as a candidate branch.
            foreach (IpccCategory ipccCategoryItem in Managers.MngIpccCategory.GetItems("TreeIndex", ipccParentCode))
            {
                if (ipccChildCode.Contains(ipccCategoryItem.IpccCode))
                {
                    if (ipccChildCode.Equals(ipccCategoryItem.IpccCode))
                    {
                        return true;
                    }
                    else
                    {
                        if (isChild(ipccCategoryItem.IpccCode, ipccChildCode))
                        {
                            return true;
                        }
                    }
                }
            }

            // Reached when no returned item matches or leads to a match, including when the
            // manager returns no items for the parent code.
            return false;
        }
    }
}
