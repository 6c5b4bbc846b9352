/*
 * Builds a fresh named test database for each test, fills a few worksheets through the same table
 * save path the worksheet windows use, and then checks the figures that the summary, sectoral,
 * background, key category, uncertainty and reference approach reports compute, show or export.
 * CreateWithTwoSectors writes the default rows of every worksheet and then rows in three sectors,
 * and Save points the shared SharedItems singleton at a category, gas and worksheet before
 * writing, so every step depends on that global selection. Window tests show the form and pump
 * Application.DoEvents so the grids load. They then read the cells, or an .xls file that the form
 * writes through a save dialog answered by ExchangeTests.Answering, which NPOI's HSSFWorkbook
 * reads back.
 */
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Excel;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinTabControl;
using MimeVex.Common.Events;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using PRILANIX.Forms.ReferenceApproach;
using Xunit;

namespace PRILANIX.Tests
{
    /// <summary>
    /// The reports computed from a new database with rows in worksheets of three sectors:
    /// fuel combustion (1.A.1.a.i, CO2 28 Gg), glass production (2.A.3, CO2 0.25 Gg) and biological treatment
    /// of waste (4.B, CH4 0.043 Gg).
    /// </summary>
    public class ReportTests
    {
        /// <summary>
        /// Returns the user of the new database so that window tests can hand it to
        /// GridTests.StartSession. Tests that only compute tables ignore it. The inventory and
        /// country passed to the worksheets are read from SharedItems after CreateNew has run.
        /// </summary>
        private static User CreateWithTwoSectors(string name)
        {
            User user = TestDatabase.CreateNew(name);
            // The default rows of every worksheet, as the new-inventory window gives them.
            WSManager.MngWSNeutralName.LoopSecondaryIndexKeys("WSName", keys =>
            {
                // Each key of the "WSName" secondary index carries a worksheet name as its first
                // value. A worksheet that is an IInventoryDataManager gets both the current
                // inventory and the country.
                IInventoryDataManager manager = WSManager.CreateWSByName((string)keys[0]) as IInventoryDataManager;
                if (manager != null)
                {
                    manager.InitializeInventoryData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);
                }
                else
                {
                    // Any other worksheet is created again by name and gets only the inventory.
                    // The null-conditional skips a name for which CreateWSByName returns null.
                    WSManager.CreateWSByName((string)keys[0])?.InitializeInventoryData(SharedItems.Instance.CurrentInventory);
                }
            });
            // 10 TJ * 40 * 70000 kg/TJ / 1e6 = 28 Gg CO2
            Save("worksheet_1A", "1.A.1.a.i", GasId.CO2, new object[] { "fuel", Managers.MngFuel.GetItem(1), "a_consumption", 10.0, "b_conversion_factor", 40.0, "d_co2_ef", 70000.0 });
            // 1000 t * 0.2 * (1 - 0.25) + 500 t * 0.2 = 250 t CO2 = 0.25 Gg
            Save("worksheet_2A3", "2.A.3", GasId.CO2, new object[] { "glass_produced", 1000.0, "ef_value", 0.2, "cullet_ratio", 0.25 },
                new object[] { "glass_produced", 500.0, "ef_value", 0.2 });
            // 10 Gg * 4 g/kg + 5 Gg * 0.8 g/kg = 44 t, less 0.001 Gg recovered = 43 t CH4 = 0.043 Gg
            Save("worksheet_4B", "4.B", GasId.CH4,
                new object[] { "bio_treatment_type_id", 1, "waste_composition_type", "MSW", "waste_component", "Food", "waste_basis_id", 2, "amount", 10.0, "gas_id", 2, "ef_value", 4.0 },
                new object[] { "bio_treatment_type_id", 2, "waste_composition_type", "MSW", "waste_component", "Garden", "waste_basis_id", 2, "amount", 5.0, "gas_id", 2, "ef_value", 0.8, "recovered_ch4", 0.001 });
            return user;
        }

        /// <summary>
        /// Each params array is one row, given as flat name/value pairs: an even index holds a
        /// column name and the next index holds its value. An odd-length array throws when values[i
        /// + 1] is read. The rows are appended to the table that Reload returns, so the existing
        /// rows stay. Calling Save again for the same worksheet and category adds further rows,
        /// which is how the key category test raises 2.A.3 to 2.25 Gg.
        /// </summary>
        private static void Save(string worksheet, string ipccCode, short gasId, params object[][] rows)
        {
            // The category, the gas and the worksheet name are set on SharedItems before the
            // worksheet is created, reloaded and saved, so all three calls run with this selection
            // in place.
            SharedItems.Instance.IpccCategory = Managers.MngIpccCategory.GetItem(ipccCode);
            SharedItems.Instance.Gas = Managers.MngGas.GetItem(gasId);
            SharedItems.Instance.Worksheet = worksheet;
            IWorksheet ws = WSManager.CreateWSByName(worksheet);
            IpccDataTable table = TestDatabase.Reload(ws, worksheet);
            foreach (object[] values in rows)
            {
                DataRow row = table.NewRow();
                // Steps by two, one name/value pair at a time. For example, { "glass_produced",
                // 1000.0, "ef_value", 0.2, "cullet_ratio", 0.25 } sets three columns and leaves
                // the others at their defaults.
                for (int i = 0; i < values.Length; i += 2)
                {
                    row[(string)values[i]] = values[i + 1];
                }
                table.Rows.Add(row);
            }
            // One save per call writes every row added above in a single pass.
            ws.SaveIpccDataTable(table);
        }

        /// <summary>
        /// Returns the first row whose cell, read as a string, equals value, or null when no row
        /// matches. Cells that are not strings, DBNull included, become null through the as cast
        /// and never match. The callers index the result directly, so a missing row fails the test
        /// with a NullReferenceException. value must not be null, because Equals is called on it.
        /// </summary>
        private static DataRow Find(DataTable table, string column, string value)
        {
            foreach (DataRow row in table.Rows)
            {
                if (value.Equals(row[column] as string))
                {
                    return row;
                }
            }
            return null;
        }

        [Fact]
        public void SummaryTable()
        {
            // The summary rows are checked against the three sectors written by
            // CreateWithTwoSectors plus the aviation row saved next.
            CreateWithTwoSectors("report-summary");
            // International aviation, a memo item: 1 TJ * 1 * 70000 kg/TJ = 0.07 Gg CO2 under bunkers only.
            Save("worksheet_1A", "1.A.3.a.i", GasId.CO2, new object[] { "fuel", Managers.MngFuel.GetItem(5), "a_consumption", 1.0, "b_conversion_factor", 1.0, "d_co2_ef", 70000.0 });
            // Initialize is called before FillData, the same order used for every report table in
            // these tests.
            SummaryTable table = new SummaryTable();
            table.Initialize();
            table.FillData();

            // Sector 2 holds the 0.25 Gg of 2.A.3 and sector 4 holds the 0.043 Gg CH4 of 4.B.
            // Every comparison is to 9 decimal places.
            Assert.Equal(0.25, (double)Find(table, "ipcc_code", "2")["em_co2"], 9);
            Assert.Equal(0.043, (double)Find(table, "ipcc_code", "4")["em_ch4"], 9);
            Assert.Equal(28.0, (double)Find(table, "ipcc_code", "1")["em_co2"], 9);
            // The total is 28 + 0.25 = 28.25. It leaves out the 0.07 Gg of international aviation,
            // and CH4 is kept in its own column.
            Assert.Equal(28.25, (double)Find(table, "ipcc_code", "total")["em_co2"], 9);
            // The aviation CO2 appears only in the bunkers memo row.
            Assert.Equal(0.07, (double)Find(table, "ipcc_code", "bunkers")["em_co2"], 9);
        }

        [Fact]
        public void ShortSummaryTable()
        {
            CreateWithTwoSectors("report-short-summary");
            // The short summary gives the same sector totals, here for energy CO2 and waste CH4.
            ShortSummaryTable table = new ShortSummaryTable();
            table.Initialize();
            table.FillData();

            Assert.Equal(28.0, (double)Find(table, "ipcc_code", "1")["em_co2"], 9);
            Assert.Equal(0.043, (double)Find(table, "ipcc_code", "4")["em_ch4"], 9);
        }

        [Fact]
        public void EnergySectoralTable()
        {
            CreateWithTwoSectors("report-energy-sectoral");
            EnergySectoralTable table = new EnergySectoralTable();
            table.Initialize();
            table.FillData();

            Assert.Equal(28.0, (double)Find(table, "ipcc_code", "1.A.1")["em_co2"], 9);
        }

        [Fact]
        public void BackgroundReportIppu21()
        {
            CreateWithTwoSectors("report-background");
            // A report handler is taken from its manager by key. InitializeDataSource builds the
            // table and Reload then fills it from the database.
            ICrateReportHandler handler = new BackgroundIPPUReportManager().Reports["backReport21"];
            handler.InitializeDataSource();
            handler.Reload();

            Assert.Equal(0.25, (double)Find(handler.DataSource, "ipcc_code", "2.A.3")["em_co2"], 9);
        }

        [Fact]
        public void BackgroundReportIppu23Export()
        {
            // StartSession opens a session for the returned user before the report window is
            // shown.
            GridTests.StartSession(CreateWithTwoSectors("report-background-23"));
            // Ammonia production of 1000 t is added so that the exported table 2.3 has a data row
            // to check.
            Save("worksheet_2B1", "2.B.1", GasId.CO2, new object[] { "amm_produced", 1000.0, "fuel_req", 1.0, "cc_factor", 1.0, "co_factor", 1.0 });
            ISheet report = ExportBackgroundTable("Table 2.3");

            // The header texts come from the translator, so the test compares them with the
            // translated strings for those ids rather than with fixed text.
            Assert.Equal(Program.Translator.getTextByID(481), report.GetRow(1).GetCell(0).StringCellValue);
            Assert.Equal(Program.Translator.getTextByID(553), report.GetRow(3).GetCell(2).StringCellValue);
            // The first data row, below the four header rows: 1000 t ammonia
            Assert.StartsWith("2.B.1", report.GetRow(4).GetCell(0).StringCellValue.Trim());
            // The activity column of that first data row holds the 1000 t.
            Assert.Equal(1000.0, report.GetRow(4).GetCell(2).NumericCellValue, 9);
        }

        [Fact]
        public void BackgroundReportIppu210()
        {
            GridTests.StartSession(CreateWithTwoSectors("report-background-210"));
            // Other mineral industry: 10 * 0.5 = 5 Gg CO2
            Save("worksheet_other", "2.A.5", GasId.CO2, new object[] { "source", "Other", "activity", 10.0, "activity_unit", "t", "ef_value", 0.5 });
            // The export writes every background table, and the test reads only the sheet named
            // for table 2.10.
            ISheet report = ExportBackgroundTable("Table 2.10");

            // Under its gas: N2O, CO2 and CH4 head two columns each (emissions, reduction) from column E on
            Assert.Equal("CO2 (Gg)", report.GetRow(2).GetCell(6).StringCellValue);
            // Looks for the 2.A.5 line among the data rows. Range(4, LastRowNum - 3) yields the
            // indexes 4 to LastRowNum inclusive; for example, a LastRowNum of 10 gives the seven
            // rows 4 to 10. First throws when no row starts with 2.A.5.
            IRow row = Enumerable.Range(4, report.LastRowNum - 3).Select(report.GetRow).First(r => r.GetCell(0).StringCellValue.Trim().StartsWith("2.A.5"));
            // Column 6 is the CO2 emissions column whose heading was checked above, and it holds
            // 10 * 0.5 = 5.
            Assert.Equal(5.0, row.GetCell(6).NumericCellValue, 9);
        }

        /// <summary>
        /// The IPPU background report window's Export to Excel, its save dialog answered: the sheet of one table.
        /// </summary>
        private static ISheet ExportBackgroundTable(string sheetName)
        {
            // The process id in the file name keeps concurrent test runs apart. The file is
            // deleted first so that a file left by an earlier run cannot satisfy the read below if
            // the export writes nothing. File.Delete does nothing when the file is absent.
            string file = Path.Combine(Path.GetTempPath(), "prilanix-" + System.Diagnostics.Process.GetCurrentProcess().Id + "-ippu-background.xls");
            File.Delete(file);
            // Show creates the form's controls, so the Excel button can be found and clicked.
            FormReportCommon form = new FormReportCommon(new BackgroundIPPUReportManager());
            try
            {
                form.Show();
                // The click runs while ExchangeTests.Answering supplies the file path to the save
                // dialog that the export opens.
                ExchangeTests.Answering(file, ((Button)form.Controls.Find("btnExcel", true)[0]).PerformClick);
            }
            finally
            {
                // The form is closed even when the export throws.
                form.Close();
            }
            // The file is read only after the form has closed. GetSheet returns null if no sheet
            // has that name.
            using (FileStream stream = File.OpenRead(file))
                return new HSSFWorkbook(stream).GetSheet(sheetName);
        }

        [Fact]
        public void SectoralReportWaste()
        {
            CreateWithTwoSectors("report-sectoral");
            ICrateReportHandler handler = new SectoralWASTEReportManager().Reports["secReport"];
            handler.InitializeDataSource();
            handler.Reload();

            // The 0.043 Gg CH4 of 4.B appears in the waste sectoral report.
            Assert.Equal(0.043, (double)Find(handler.DataSource, "ipcc_code", "4.B")["em_ch4"], 9);
        }

        [Fact]
        public void SectoralReportWasteSavesAnEditedPrecursor()
        {
            // A real window is needed here, because the form wires the manager's report to its
            // grid.
            GridTests.StartSession(CreateWithTwoSectors("report-sectoral-precursor"));
            SectoralWASTEReportManager manager = new SectoralWASTEReportManager();
            FormReportCommon form = new FormReportCommon(manager);
            try
            {
                form.Show();
                // Lets the form load the report's data source before the test edits it.
                Application.DoEvents();
                // NOx of 4.B as the grid commits a typed value: the changed row is initialized again, then saved.
                Find(manager.Reports["secReport"].DataSource, "ipcc_code", "4.B")["em_nox"] = 0.5;
                manager.Reports["secReport"].SaveChanges();
            }
            finally
            {
                form.Close();
            }
            // A new manager reloads from the database, which proves the value was saved and not
            // only kept in the form's table.
            ICrateReportHandler handler = new SectoralWASTEReportManager().Reports["secReport"];
            handler.InitializeDataSource();
            handler.Reload();

            Assert.Equal(0.5, System.Convert.ToDouble(Find(handler.DataSource, "ipcc_code", "4.B")["em_nox"]), 9);
        }

        [Fact]
        public void UncertaintyReport()
        {
            CreateWithTwoSectors("report-uncertainty");
            // The base year and year T are the same inventory, so em_year_t is simply that year's
            // own 0.25 Gg.
            UncertaintyReportDataTable table = new UncertaintyReportDataTable();
            table.BaseYear = SharedItems.Instance.CurrentInventory;
            table.YearT = SharedItems.Instance.CurrentInventory;
            table.FillData();

            Assert.Equal(0.25, (double)Find(table, "ipcc_code", "2.A.3")["em_year_t"], 9);
        }

        [Fact]
        public void KeyCategoryLevel()
        {
            CreateWithTwoSectors("report-kca");
            KCA1LevelData data = new KCA1LevelData();
            // FillData takes the inventory and the country explicitly rather than reading them
            // from SharedItems.
            data.FillData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);

            Assert.Equal(0.25, (double)Find(data.DataTable, "ipcc_code", "2.A.3")["emission"], 9);
        }

        [Fact]
        public void KeyCategoryLevelMarksTheRowsUpToTheFirstPast95PercentBold()
        {
            // A session is opened because the key category window is shown below.
            GridTests.StartSession(CreateWithTwoSectors("report-kca-bold"));
            // 10000 t * 0.2 more glass: 2.A.3 is 2.25 Gg, so 1.A.1 (28 Gg) stays below 0.95 and 2.A.3 passes it
            Save("worksheet_2A3", "2.A.3", GasId.CO2, new object[] { "glass_produced", 10000.0, "ef_value", 0.2 });
            FormKeyCategoryAnalysis form = new FormKeyCategoryAnalysis();
            try
            {
                form.Show();
                Application.DoEvents();
                // The level assessment grid is found by name anywhere in the form's control tree.
                UltraGrid grid = (UltraGrid)form.Controls.Find("gridKCA1Level", true)[0];
                // The rows are taken in their displayed order, which is the order the cumulative
                // share runs in.
                UltraGridRow[] rows = grid.Rows.GetFilteredInNonGroupByRows();
                // The index of the first row whose cumulative share lxt_cum exceeds 0.95, or -1
                // when no row does.
                int past = System.Array.FindIndex(rows, r => (double)r.Cells["lxt_cum"].Value > 0.95);

                // past > 0 rules out both -1 and a first row that passes 0.95 on its own, so at
                // least one row lies below the threshold.
                Assert.True(past > 0);
                // The row that crosses 0.95 is bold and the row after it is not, so the bold
                // marking stops at the first row past 95 percent.
                Assert.Equal(Infragistics.Win.DefaultableBoolean.True, rows[past].Cells["lxt"].Appearance.FontData.Bold);
                Assert.Equal(Infragistics.Win.DefaultableBoolean.False, rows[past + 1].Cells["lxt"].Appearance.FontData.Bold);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void EnergyBackgroundTable()
        {
            CreateWithTwoSectors("report-energy-background");
            // Initialize and then FillData build the energy background table from the saved
            // worksheets.
            EnergyBackgroundTable1 table = new EnergyBackgroundTable1(1);
            table.Initialize();
            table.FillData();

            // Crude oil is a liquid fuel: 10 TJ * 40 and 28 Gg CO2 (see CreateWithTwoSectors)
            DataRow row = Find(table, "ipcc_code", "1.A.1.a.i");
            // The 28 Gg of 1.A.1.a.i appears in the liquid fuel CO2 column.
            Assert.Equal(28.0, (double)row["e_liquid_co2"], 9);
        }

        [Fact]
        public void EnergyBackgroundReferenceApproachTable()
        {
            // The report opened from the main window beside the worksheets window.
            FormWorksheets worksheets = GridTests.OpenWorksheet("report-energy-background-15", "1.A.1.a.i", GasId.CO2, "worksheet_1A");
            // InitializeInventoryData runs before FillData, as for a new inventory, so the fuel
            // rows exist before values are set.
            ReferenceApproachData data = new ReferenceApproachData();
            data.InitializeInventoryData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);
            data.FillData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);
            Fuel crudeOil = Managers.MngFuel.GetItem(1);
            // Select() takes a snapshot of the rows, and the crude oil row is matched by comparing
            // Fuel objects. First throws if no row carries that fuel.
            DataRow crude = data.DataTable.Select().First(r => r["fuel"].Equals(crudeOil));
            crude["prod"] = 1000.0;
            crude["import"] = 200.0;
            crude["export"] = 100.0;
            crude["fraction_oxidised"] = 1.0;
            // Saved before the window opens, so the report reads these values from the database.
            data.SaveData();
            FormReportEnergyBackground form = new FormReportEnergyBackground(Program.Translator);
            try
            {
                form.Show();
                UltraTabControl tab = (UltraTabControl)form.Controls.Find("tab", true)[0];
                // Table 1.5 sits on the ebt5 tab, and its grid is grid15.
                tab.SelectedTab = tab.Tabs["ebt5"];
                UltraGrid grid = (UltraGrid)form.Controls.Find("grid15", true)[0];
                UltraGridRow row = grid.Rows.GetFilteredInNonGroupByRows().First(r => r.Cells["fuel"].Value.Equals(crudeOil));

                // 1000 + 200 - 100 = 1100 Gg * 42.3 TJ/Gg = 46530 TJ * 20 t C/TJ = 930.6 Gg C, * 44/12 = 3412.2 Gg CO2
                Assert.Equal(1100.0, (double)row.Cells["colF"].Value, 9);
                // 1100 * 42.3 = 46530 TJ, and 46530 * 20 / 1000 = 930.6 Gg C, so colH and colL
                // hold the energy and the carbon.
                Assert.Equal(46530.0, (double)row.Cells["colH"].Value, 9);
                Assert.Equal(930.6, (double)row.Cells["colL"].Value, 9);
                Assert.Equal(930.6 * 44 / 12, (double)row.Cells["colO"].Value, 9);

                // exported as the form exports its grid
                Workbook workbook = new Workbook();
                // Export writes the grid to the worksheet "1.5", starting at row 1 and column 0.
                new UltraGridExcelExporter().Export((UltraGrid)form.Controls.Find("grid15", true)[0], workbook.Worksheets.Add("1.5"), 1, 0);
                // A fixed name in the temp folder, overwritten by each run.
                string file = Path.Combine(Path.GetTempPath(), "prilanix-table15.xls");
                workbook.Save(file);

                using (FileStream stream = File.OpenRead(file))
                {
                    // The columns headed by their groups only (fuel, production, imports, ...) have an empty header
                    IRow header = new HSSFWorkbook(stream).GetSheet("1.5").GetRow(2);
                    // Row 2 of the sheet holds the lowest header row. Its first ten cells are
                    // compared, and only the tenth carries a unit.
                    Assert.Equal(new[] { "", "", "", "", "", "", "", "", "", "TJ/Unit" }, header.Cells.GetRange(0, 10).ConvertAll(c => c.StringCellValue));
                }
            }
            finally
            {
                // Both windows are closed, including the worksheets window that OpenWorksheet left
                // open.
                form.Close();
                worksheets.Close();
            }
        }

        [Fact]
        public void EnergyBackgroundExportStaysOnEveryTab()
        {
            // The report opened from the main window beside the worksheets window, then enlarged.
            FormWorksheets worksheets = GridTests.OpenWorksheet("report-energy-background-resize", "1.A.1.a.i", GasId.CO2, "worksheet_1A");
            FormReportEnergyBackground form = new FormReportEnergyBackground(Program.Translator);
            try
            {
                form.Show();
                Application.DoEvents();
                UltraTabControl tab = (UltraTabControl)form.Controls.Find("tab", true)[0];
                Button export = (Button)form.Controls.Find("btnExcel", true)[0];
                // The distance from the button's bottom edge to the bottom of its parent's client
                // area, measured before any resizing.
                int gap = export.Parent.ClientSize.Height - export.Bottom;
                // The form grows by 400 by 300 pixels, and DoEvents lets the layout run before any
                // tab is checked.
                form.Size = new Size(form.Width + 400, form.Height + 300);
                Application.DoEvents();
                // Visits ebt2, then ebt5, then back to ebt1, so every visit, the return to the
                // first tab included, happens at the new size.
                foreach (string key in new[] { "ebt2", "ebt5", "ebt1" })
                {
                    tab.SelectedTab = tab.Tabs[key];
                    Application.DoEvents();

                    // At the bottom of the page, as far from its edge as on the first tab at the first size
                    Assert.Same(tab.SelectedTab.TabPage, export.Parent);
                    // The bottom gap must match the one measured before resizing.
                    Assert.Equal(gap, export.Parent.ClientSize.Height - export.Bottom);
                }
            }
            finally
            {
                form.Close();
                worksheets.Close();
            }
        }

        [Fact]
        public void EnergyBackgroundKeepsUnsavedNoteOnActivation()
        {
            GridTests.StartSession(CreateWithTwoSectors("report-energy-background-note"));
            // The summary table window reloads its note box on activation the same way.
            foreach (Form form in new Form[] { new FormReportEnergyBackground(Program.Translator), new FormReportSummary() })
            {
                try
                {
                    form.Show();
                    Application.DoEvents();
                    // The note box is found by name in both forms.
                    Control box = form.Controls.Find("txtDocBox", true)[0];
                    box.Text = "Note typed, not saved";

                    // The window loses focus and gets it back, as when the user looks at another window.
                    foreach (string raise in new[] { "OnDeactivate", "OnActivated" })
                    {
                        // Reflection calls the protected Form.OnDeactivate and OnActivated
                        // methods, which raise Deactivate and then Activated without a real change
                        // of focus.
                        typeof(Form).GetMethod(raise, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { System.EventArgs.Empty });
                    }

                    // The activation must not reload the note box over the unsaved text.
                    Assert.Equal("Note typed, not saved", box.Text);
                    box.Text = "";
                }
                finally
                {
                    form.Close();
                }
            }
        }

        [Fact]
        public void EnergyBackgroundReferenceApproachFuelTypeSubtotals()
        {
            GridTests.StartSession(CreateWithTwoSectors("report-energy-background-15-groups"));
            ReferenceApproachData data = new ReferenceApproachData();
            // Loads the reference approach rows for the current inventory and country so that
            // three fuels can be given quantities.
            data.FillData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);
            // Crude oil and gas/diesel oil are liquid fuels, anthracite a solid one.
            foreach (var entry in new[] { ((short)1, "prod", 1100.0), ((short)10, "import", 250.0), ((short)23, "import", 100.0) })
            {
                DataRow fuel = data.DataTable.Select().First(r => r["fuel"].Equals(Managers.MngFuel.GetItem(entry.Item1)));
                fuel[entry.Item2] = entry.Item3;
                // A fraction oxidised of 1 keeps the carbon figures equal to the carbon content
                // times the energy.
                fuel["fraction_oxidised"] = 1.0;
            }
            // Saved before the window opens, so the window reads these values.
            data.SaveData();
            FormReportEnergyBackground form = new FormReportEnergyBackground(Program.Translator);
            try
            {
                form.Show();
                UltraTabControl tab = (UltraTabControl)form.Controls.Find("tab", true)[0];
                tab.SelectedTab = tab.Tabs["ebt5"];
                UltraGrid grid = (UltraGrid)form.Controls.Find("grid15", true)[0];
                Application.DoEvents();

                // Liquid: 1100 Gg * 42.3 + 250 Gg * 43 = 57280 TJ, * 20 and 20.2 t C/TJ = 1147.75 Gg C = 4208.417 Gg CO2;
                // solid: 100 Gg * 26.7 = 2670 TJ, * 26.8 t C/TJ = 71.556 Gg C = 262.372 Gg CO2.
                // On screen the group rows come in the order of the fuel types' ids, each over its rows.
                DataGridView view = (DataGridView)grid.Controls[0];
                // A group row's first cell holds the fuel type with its item count.
                int liquid = Enumerable.Range(0, view.RowCount).First(i => "Liquid Fuels: 22 item(s)".Equals(view.Rows[i].Cells[0].Value));
                int solid = Enumerable.Range(0, view.RowCount).First(i => "Solid Fuels: 15 item(s)".Equals(view.Rows[i].Cells[0].Value));
                // Liquid Fuels is the first row. Its group row and 22 fuel rows take indexes 0 to
                // 22, so Solid Fuels starts at 23.
                Assert.Equal(new[] { 0, 23 }, new[] { liquid, solid });
                // The cell values become strings, and the subtotals are looked for in their
                // formatted form with thousands separators.
                string[] texts = view.Rows[liquid].Cells.Cast<DataGridViewCell>().Select(c => System.Convert.ToString(c.Value)).ToArray();
                Assert.Contains("57,280", texts);
                Assert.Contains("1,147.75", texts);
                // 1147.75 * 44 / 12 = 4208.4167, shown as 4,208.417.
                Assert.Contains("4,208.417", texts);

                // The window's Export to Excel writes the same group rows with their subtotals.
                string file = Path.Combine(Path.GetTempPath(), "prilanix-" + System.Diagnostics.Process.GetCurrentProcess().Id + "-table15-groups.xls");
                File.Delete(file);
                // The window's Export to Excel is clicked while the save dialog is answered with
                // the temp file.
                ExchangeTests.Answering(file, ((Button)form.Controls.Find("btnExcel", true)[0]).PerformClick);
                using (FileStream stream = File.OpenRead(file))
                {
                    HSSFWorkbook workbook = new HSSFWorkbook(stream);
                    // The sheet is chosen by a name that contains "1.5" rather than by an exact
                    // name.
                    ISheet sheet = workbook.GetSheetAt(Enumerable.Range(0, workbook.NumberOfSheets).First(i => workbook.GetSheetName(i).Contains("1.5")));
                    // Data starts at row 3, below the headers, and the solid group lies 23 rows
                    // further down, the same offset as on screen.
                    IRow liquidRow = sheet.GetRow(3), solidRow = sheet.GetRow(3 + 23);
                    Assert.Equal("Liquid Fuels: 22 item(s)", liquidRow.GetCell(0).StringCellValue);
                    Assert.Equal("Solid Fuels: 15 item(s)", solidRow.GetCell(0).StringCellValue);
                    // Collects the numeric cells of a row, so the checks do not depend on which
                    // column each subtotal sits in.
                    double[] numbers(IRow r) => r.Cells.Where(c => c.CellType == CellType.Numeric).Select(c => c.NumericCellValue).ToArray();
                    Assert.Contains(57280.0, numbers(liquidRow));
                    // The CO2 subtotal is compared with a tolerance of 1e-6 because 44/12 does not
                    // divide exactly.
                    Assert.Contains(numbers(liquidRow), n => System.Math.Abs(n - 1147.75 * 44 / 12) < 1e-6);
                    Assert.Contains(2670.0, numbers(solidRow));
                    Assert.Contains(numbers(solidRow), n => System.Math.Abs(n - 71.556 * 44 / 12) < 1e-6);
                }
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void EnergyBackgroundDecimalPlacesShowAtOnce()
        {
            GridTests.StartSession(CreateWithTwoSectors("report-energy-background-decimals"));
            ReferenceApproachData data = new ReferenceApproachData();
            // Only gas/diesel oil is given a value, so its figure is also the liquid fuel subtotal
            // and the total.
            data.FillData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);
            // Gas/diesel oil (liquid): 250 Gg * 43 TJ/Gg * 20.2 t C/TJ = 217.15 Gg C = 796.21667 Gg CO2.
            DataRow fuel = data.DataTable.Select().First(r => r["fuel"].Equals(Managers.MngFuel.GetItem(10)));
            fuel["import"] = 250.0;
            fuel["fraction_oxidised"] = 1.0;
            data.SaveData();
            FormReportEnergyBackground form = new FormReportEnergyBackground(Program.Translator);
            try
            {
                form.Show();
                UltraTabControl tab = (UltraTabControl)form.Controls.Find("tab", true)[0];
                tab.SelectedTab = tab.Tabs["ebt5"];
                UltraGrid grid = (UltraGrid)form.Controls.Find("grid15", true)[0];
                Application.DoEvents();
                DataGridView view = (DataGridView)grid.Controls[0];
                // Collects each cell's FormattedValue, the text that is actually displayed with
                // the current number of decimal places.
                string[] texts(DataGridViewRow r) => r.Cells.Cast<DataGridViewCell>().Select(c => c.FormattedValue as string).ToArray();
                int liquid = Enumerable.Range(0, view.RowCount).First(i => "Liquid Fuels: 22 item(s)".Equals(view.Rows[i].Cells[0].FormattedValue));
                // The gas/diesel oil row is found by its energy figure, 250 * 43 = 10750 TJ.
                int gasDiesel = Enumerable.Range(0, view.RowCount).First(i => texts(view.Rows[i]).Contains("10,750"));
                // First shown in the window's setting (3 places).
                Assert.Contains("796.217", texts(view.Rows[gasDiesel]));

                ((NumericUpDown)form.Controls.Find("numDecimal", true)[0]).Value = 1;
                // DoEvents lets the new setting reach the grid before the cells are read again.
                Application.DoEvents();

                // The cell, the liquid fuels' subtotal and the total show one decimal place, on the same tab.
                Assert.Contains("796.2", texts(view.Rows[gasDiesel]));
                Assert.Contains("796.2", texts(view.Rows[liquid]));
                // grid.Controls[1] is a second DataGridView, and its first row holds the total.
                Assert.Contains("796.2", texts(((DataGridView)grid.Controls[1]).Rows[0]));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void EnergyBackgroundExportLeavesTable15AsShown()
        {
            GridTests.StartSession(CreateWithTwoSectors("report-energy-background-15-export"));
            ReferenceApproachData data = new ReferenceApproachData();
            data.FillData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);
            Fuel crudeOil = Managers.MngFuel.GetItem(1);
            // Crude oil production of 1100 Gg gives known values for every column of its row.
            data.DataTable.Select().First(r => r["fuel"].Equals(crudeOil))["prod"] = 1100.0;
            data.SaveData();
            FormReportEnergyBackground form = new FormReportEnergyBackground(Program.Translator);
            try
            {
                form.Show();
                UltraTabControl tab = (UltraTabControl)form.Controls.Find("tab", true)[0];
                tab.SelectedTab = tab.Tabs["ebt5"];
                ((NumericUpDown)form.Controls.Find("numDecimal", true)[0]).Value = 2;
                ((CheckBox)form.Controls.Find("chkDecimalStrict", true)[0]).Checked = true;
                UltraGrid grid = (UltraGrid)form.Controls.Find("grid15", true)[0];
                UltraGridRow crude = grid.Rows.GetFilteredInNonGroupByRows().First(r => r.Cells["fuel"].Value.Equals(crudeOil));
                // A snapshot of every column's key, visible position and crude oil cell text,
                // followed by every summary's key and display format. Comparing two snapshots
                // catches any change to the layout or the formats.
                string[] shown() => grid.DisplayLayout.Bands[0].Columns.Select(c => c.Key + " " + c.Header.VisiblePosition + " " + crude.Cells[c.Key].Text)
                    .Concat(grid.DisplayLayout.Bands[0].Summaries.Select(s => s.Key + " " + s.DisplayFormat)).ToArray();
                string[] before = shown();
                // Crude oil's apparent consumption in 2 decimal places, ticked
                Assert.Equal("1,100.00", crude.Cells["colF"].Text);

                string file = Path.Combine(Path.GetTempPath(), "prilanix-" + System.Diagnostics.Process.GetCurrentProcess().Id + "-table15-shown.xls");
                File.Delete(file);
                // Exported with the same button and save dialog answer as in the other tests.
                ExchangeTests.Answering(file, ((Button)form.Controls.Find("btnExcel", true)[0]).PerformClick);

                // The window keeps Table 1.5 as it was; the sheet has its columns in the grid's order, each group caption
                // over its own columns, and crude oil's figures.
                Assert.Equal(before, shown());
                DataGridView view = (DataGridView)grid.Controls[0];
                using (FileStream stream = File.OpenRead(file))
                {
                    HSSFWorkbook workbook = new HSSFWorkbook(stream);
                    ISheet sheet = workbook.GetSheetAt(Enumerable.Range(0, workbook.NumberOfSheets).First(i => workbook.GetSheetName(i).Contains("1.5")));
                    // header(c) joins the non-empty texts of sheet rows 1 and 2 of column c with
                    // newlines, giving the group caption above the column caption.
                    string header(int c) => string.Join("\n", new[] { 1, 2 }.Select(r => sheet.GetRow(r).GetCell(c)?.StringCellValue).Where(t => !string.IsNullOrEmpty(t)));
                    // Each grid header is split at its newlines, trimmed and stripped of empty
                    // parts, so that it can be compared with the two sheet rows.
                    Assert.Equal(view.Columns.Cast<DataGridViewColumn>().Select(c => string.Join("\n", c.HeaderText.Split('\n').Select(t => t.Trim()).Where(t => t != ""))),
                        Enumerable.Range(0, view.ColumnCount).Select(header));
                    // Searches rows 3 to 32 for the cell "Crude Oil", since group rows may come
                    // before it.
                    IRow row = Enumerable.Range(3, 30).Select(sheet.GetRow).First(r => r.Cells.Any(c => c.CellType == CellType.String && c.StringCellValue == "Crude Oil"));
                    // The numeric cells in column order: 1100 production, 1100 apparent
                    // consumption, 42.3, 46530 TJ, 20 and 930.6 twice. Rounding to 9 places
                    // removes floating point noise.
                    Assert.Equal(new[] { 1100.0, 1100, 42.3, 46530, 20, 930.6, 930.6, 0, 0 }, row.Cells.Where(c => c.CellType == CellType.Numeric).Select(c => System.Math.Round(c.NumericCellValue, 9)));
                }
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void ReferenceApproachCompared()
        {
            CreateWithTwoSectors("report-reference-approach");
            ReferenceApproachData data = new ReferenceApproachData();
            data.FillData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);
            Fuel crudeOil = Managers.MngFuel.GetItem(1);
            // Only the crude oil row is changed: 10 Gg imported at 40 TJ per unit and 20 t C per
            // TJ.
            foreach (DataRow row in data.DataTable.Rows)
            {
                if (row["fuel"].Equals(crudeOil))
                {
                    row["import"] = 10.0;
                    row["conv_factor"] = 40.0;
                    row["carbon_content"] = 20.0;
                    row["fraction_oxidised"] = 1.0;
                }
            }
            // The comparison below reads the saved reference approach, so the changes must be
            // saved first.
            data.SaveData();
            ReferenceApproachDataCompared compared = new ReferenceApproachDataCompared();
            // The reference approach figures are set against the sectoral ones for the same
            // inventory and country.
            compared.FillData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);

            // 10 * 40 TJ * 20 t C/TJ / 1000 * 44/12 = 29.333 Gg CO2 against the sectoral 28 Gg: 4.762 % more
            int found = 0;
            // Counts the crude oil rows so that the test fails on a missing row as well as on a
            // duplicate one.
            foreach (DataRow row in compared.DataTable.Rows)
            {
                if (row["fuel"].Equals(crudeOil))
                {
                    found++;
                    Assert.Equal(400.0 * 20 / 1000 * 44 / 12, (double)row["ra_emissions"], 9);
                    Assert.Equal(28.0, (double)row["sa_emissions"], 9);
                    // The difference is a percentage of the sectoral value: (29.333 - 28) / 28 *
                    // 100 = 4.762.
                    Assert.Equal((400.0 * 20 / 1000 * 44 / 12 - 28) / 28 * 100, (double)row["diff_emissions"], 9);
                }
            }
            // Exactly one crude oil row is expected.
            Assert.Equal(1, found);
        }

        [Fact]
        public void ReferenceApproachDocumentationIsKeptPerInventory()
        {
            TestDatabase.CreateNew("report-reference-approach-documentation");
            Inventory year2020 = SharedItems.Instance.CurrentInventory;
            Inventory year2021 = new Inventory();
            year2021.Year = 2021;
            // A second inventory for 2021 is inserted, which starts with no note.
            year2021.Insert();
            // The note of Table 1.5 as the energy background report saves it
            ReferenceApproachData data = new ReferenceApproachData();
            // Selects the note of report 5, Table 1.5.
            data.ReportId = 5;
            data.FillData(year2020, SharedItems.Instance.Country);
            // SaveData is never called, so the note must be kept by the Documentation setter for
            // the inventory that is loaded.
            data.Documentation = "Stocks from the 2020 survey";

            // Loading 2021 gives an empty note, and reloading 2020 brings back its own note, so
            // notes are kept per inventory.
            data.FillData(year2021, SharedItems.Instance.Country);
            Assert.Equal("", data.Documentation);
            data.FillData(year2020, SharedItems.Instance.Country);
            Assert.Equal("Stocks from the 2020 survey", data.Documentation);
        }

        [Fact]
        public void ReferenceApproachFuelsAreNotTypedOver()
        {
            TestDatabase.CreateNew("report-reference-approach-fuels");
            // The first step control of the reference approach is hosted in a bare form, with a
            // new event distributor.
            ucRefApp_Step1 step = new ucRefApp_Step1(new ReferenceApproachData(), new EventDistributor(), Program.Translator);
            Form form = new Form { Controls = { step } };
            form.Show();
            try
            {
                // OnUCActivate loads the control's grid, and DoEvents lets the binding finish.
                step.OnUCActivate();
                Application.DoEvents();
                DataGridView view = (DataGridView)step.Grid.Controls[0];

                // The fuel cell of a row does not open for typing; its production does
                view.CurrentCell = view.Rows[0].Cells[2];
                Assert.Equal("fuel", step.Grid.ActiveCell.Column.Key);
                // BeginEdit returns false for the fuel cell and true for column 4, the production
                // cell.
                Assert.False(view.BeginEdit(true));
                view.CurrentCell = view.Rows[0].Cells[4];
                Assert.True(view.BeginEdit(true));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void KeyCategoryTrend()
        {
            CreateWithTwoSectors("report-kca-trend");
            // The base year is a copy of the current inventory, which holds the saved emissions.
            Inventory baseYear = new Inventory();
            baseYear.Copy(SharedItems.Instance.CurrentInventory);
            Inventory yearT = new Inventory();
            // Year T is a new 2021 inventory with no data.
            yearT.Year = 2021;
            yearT.Insert();
            KCA1TrendData data = new KCA1TrendData();
            data.FillData(baseYear, yearT, SharedItems.Instance.Country);

            // Only the base year has emissions: 2.A.3 falls from 0.25 Gg to nothing.
            DataRow row = Find(data.DataTable, "ipcc_code", "2.A.3");
            Assert.Equal(0.25, (double)row["emission_0"], 9);
            Assert.Equal(0.0, (double)row["emission_t"], 9);
        }

        [Fact]
        public void BackgroundReportAfolu()
        {
            CreateWithTwoSectors("report-background-afolu");
            // Cropland remaining cropland: 1000 ha, growth 2.1 t C, removed 0.6 t C.
            SharedItems.Instance.IpccCategory = Managers.MngIpccCategory.GetItem("3.B.2.a");
            SharedItems.Instance.IpccCategory.FillLandTypeConversionData();
            IWorksheet ws = WSManager.CreateWSByName("worksheet_3B_AET");
            IpccDataTable table = TestDatabase.Reload(ws, "worksheet_3B_AET");
            // AcceptChanges marks the reloaded rows as unchanged, so only the edits below leave
            // them Modified.
            table.AcceptChanges();
            // The first row's "2020" column receives the 1000 ha of the area.
            table.Rows[0]["2020"] = 1000.0;
            ws.SaveIpccDataTable(table);
            ws = WSManager.CreateWSByName("worksheet_3B2_1");
            table = TestDatabase.Reload(ws, "worksheet_3B2_1");
            table.AcceptChanges();
            // Growth and removal figures for the same land, read by the background report 3.2.
            table.Rows[0]["growth_rate"] = 2.1;
            table.Rows[0]["cs_removed"] = 0.6;
            ws.SaveIpccDataTable(table);
            // Urea on cropland: 100 t * 0.2 t C/t * 44/12 = 73.33 t CO2
            Save("worksheet_3C3", "3.C.3", GasId.CO2, new object[] { "country_code", SharedItems.Instance.Country.Code, "ipcc_code", "3.C.3",
                "gas_id", GasId.CO2, "land_type_id", LandTypeId.Cropland, "custom_land_type_id", 1, "amount", 100.0, "ef_value", 0.2 });
            BackgroundAFOLUReportManager manager = new BackgroundAFOLUReportManager();
            // Both reports are initialized and reloaded before either is read.
            foreach (string report in new[] { "backReport32", "backReport36" })
            {
                manager.Reports[report].InitializeDataSource();
                manager.Reports[report].Reload();
            }

            DataRow land = Find(manager.Reports["backReport32"].DataSource, "ipcc_code", "3.B.2.a");
            Assert.Equal(1000.0, (double)land["area_total"], 9);
            // The net carbon stock change is compared to 12 places because of its small size.
            Assert.Equal(0.0015, (double)land["biomass_net_carbon_stock_change"], 12);
            // 100 * 0.2 * 44 / 12 = 73.333 t = 0.0733333333 Gg, reported under 3.C.3.2.
            Assert.Equal(0.0733333333, (double)Find(manager.Reports["backReport36"].DataSource, "ipcc_code", "3.C.3.2")["em_co2"], 9);
        }

        [Fact]
        public void BackgroundReportWaste42()
        {
            CreateWithTwoSectors("report-background-waste");
            ICrateReportHandler handler = new BackgroundWASTEReportManager().Reports["backReport42"];
            handler.InitializeDataSource();
            handler.Reload();

            // Methane recovered in the second row of 4.B (see CreateWithTwoSectors)
            Assert.Equal(0.001, (double)Find(handler.DataSource, "ipcc_code", "4.B")["flared"], 9);
        }

        [Fact]
        public void ExcelExport()
        {
            CreateWithTwoSectors("report-excel");
            Workbook workbook = new Workbook();
            // Background report 2.1 as FormReportCommon exports it: its header, then the grid without the grid's headers.
            ICrateReportHandler handler = new BackgroundIPPUReportManager().Reports["backReport21"];
            handler.InitializeDataSource();
            handler.Reload();
            UltraGrid grid = new UltraGrid();
            grid.DataSource = handler.DataSource;
            Worksheet sheet = workbook.Worksheets.Add("2.1");
            // CreateHeader writes the report's own header rows, which take up HeaderRowsCount
            // rows, in the given colours.
            handler.CreateHeader(sheet, Color.LightBlue, Color.Black);
            UltraGridExcelExporter exporter = new UltraGridExcelExporter();
            // Cancelling HeaderRowExporting keeps the grid's column headers out of the sheet, so
            // the data starts directly below the report header.
            exporter.HeaderRowExporting += (o, e) => e.Cancel = true;
            // Export starts at row HeaderRowsCount and column 0, so each data column keeps its
            // DataSource ordinal.
            exporter.Export(grid, sheet, handler.HeaderRowsCount, 0);
            // The reference approach worksheet as FormReferenceApproach exports it, with its formulas.
            ReferenceApproachData data = new ReferenceApproachData();
            data.FillData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);
            // Only the first fuel row gets an import of 500.
            data.DataTable.Rows[0]["import"] = 500.0;
            data.SaveData();
            // Writes the reference approach worksheet with its formulas into the sheet "1.A".
            data.ExportToExcelWorksheet(workbook.Worksheets.Add("1.A"));
            string file = Path.Combine(Path.GetTempPath(), "prilanix-report.xls");
            workbook.Save(file);

            using (FileStream stream = File.OpenRead(file))
            {
                HSSFWorkbook read = new HSSFWorkbook(stream);
                ISheet report = read.GetSheet("2.1");
                // The report header merges rows 1 to 3 of column 0.
                Assert.Contains(report.MergedRegions, r => r.FirstRow == 1 && r.FirstColumn == 0 && r.LastRow == 3 && r.LastColumn == 0);
                // Because the export starts at column 0, the column's ordinal is also its index in
                // the sheet.
                int emissions = handler.DataSource.Columns["em_co2"].Ordinal;
                bool found = false;
                // Scans the data rows for the 0.25 Gg of 2.A.3. Missing rows or cells count as not
                // found.
                for (int r = handler.HeaderRowsCount; r <= report.LastRowNum; r++)
                {
                    ICell cell = report.GetRow(r)?.GetCell(emissions);
                    found |= cell != null && cell.CellType == CellType.Numeric && System.Math.Abs(cell.NumericCellValue - 0.25) < 1e-9;
                }
                Assert.True(found);
                // Cell H2 of "1.A", row 1 and column 7.
                ICell formula = read.GetSheet("1.A").GetRow(1).GetCell(7);
                Assert.Equal(CellType.Formula, formula.CellType);
                // Apparent consumption is production plus imports minus the next three columns.
                Assert.Equal("(C2+D2-E2-F2-G2)", formula.CellFormula);
                // The apparent consumption is written computed: the 500 imported.
                Assert.Equal(500.0, formula.NumericCellValue, 9);
            }

            // FormImportExcel reads the file into the reference approach of a new database.
            TestDatabase.CreateNew("report-excel-import");
            data = new ReferenceApproachData();
            data.FillData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);
            // The saved file is loaded back with the Infragistics workbook, as the import window
            // would load it.
            Worksheet imported = Workbook.Load(file).Worksheets["1.A"];
            // The worksheet must pass validation before it is imported.
            Assert.True(data.ValidateExcelWorksheet(imported, null));
            data.ImportFromExcelWorksheet(imported);
            // FillData reads from the database again, so the 500 can only come from a save done by
            // the import.
            data.FillData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);
            Assert.Equal(500.0, (double)data.DataTable.Rows[0]["import"], 9);
        }
    }
}
