/*
 * Exercises the IPPU worksheets for categories 2.A to 2.D against a test database. Most tests
 * follow the same steps. They open a worksheet through TestDatabase.OpenWorksheet or the local
 * OpenInitialized helper, fill its IpccDataTable with AddRow or SetValues, and store it with the
 * worksheet's own SaveIpccDataTable. They then reload to check what was kept and compare
 * ComputeEmissions, in Gg, with a figure worked by hand. The current inventory, category, gas and
 * worksheet are shared through SharedItems.Instance, and some tests change them mid-way, so the
 * order of calls inside a test matters. Two tests open the real form and read a grid drop-down
 * instead of the data layer.
 */
using System.Collections;
using System.Data;
using System.Linq;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace PRILANIX.Tests.Worksheets
{
    /// <summary>
    /// IPPU worksheets 2.A to 2.D: two rows saved and loaded through the worksheet's own save path,
    /// and the emissions it computes from them.
    /// </summary>
    public class Ippu2A2DTests
    {
        /// <summary>
        /// The first row carries a cullet ratio and the second leaves it unset. The expected total
        /// only matches if a blank ratio counts as zero: 150 t from the first row plus the full 100
        /// t from the second.
        /// </summary>
        [Fact]
        public void GlassProduction2A3()
        {
            // Filled through the out parameter of OpenWorksheet. The same table object is then
            // edited and passed back to the save.
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2A3", "2.A.3", GasId.CO2, out table);

            // NewRow gives a detached row with the table's columns. It only becomes part of the
            // table at Rows.Add.
            DataRow row = table.NewRow();
            row["glass_produced"] = 1000.0;
            row["ef_value"] = 0.2;
            row["cullet_ratio"] = 0.25;
            // Rows.Add attaches the row in the DataRowState.Added state.
            table.Rows.Add(row);
            row = table.NewRow();
            row["glass_produced"] = 500.0;
            row["ef_value"] = 0.2;
            // cullet_ratio is never assigned here, so it stays DBNull rather than 0.
            table.Rows.Add(row);
            // Both rows are saved before the reload counts them and before emissions are computed.
            ws.SaveIpccDataTable(table);

            // A count of 2 shows that neither row was dropped, including the one with no cullet
            // ratio.
            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2A3").Rows.Count);
            // 1000 * 0.2 * (1 - 0.25) + 500 * 0.2 = 250 tonnes = 0.25 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.A.3" }, GasId.CO2);
            // xUnit's precision argument compares both values rounded to 9 decimal places, which
            // absorbs floating-point noise in the conversion to Gg.
            Assert.Equal(0.25, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Starts from an initialized inventory rather than an empty one, so the worksheet has the
        /// calculation type that a new inventory begins with. The expected total follows the
        /// clinker formula.
        /// </summary>
        [Fact]
        public void CementProduction2A1()
        {
            IpccDataTable table;
            IWorksheet ws = OpenInitialized("worksheet_2A1", "2.A.1", GasId.CO2, out table);
            // AddRow takes column/value pairs. Here each row gives a cement type, the clinker
            // produced and a factor per tonne of clinker.
            AddRow(table, "cement_type", "Portland", "clinker_produced", 1000.0, "ef_value", 0.52);
            AddRow(table, "cement_type", "Masonry", "clinker_produced", 500.0, "ef_value", 0.5);
            ws.SaveIpccDataTable(table);

            // Two rows read back after the save.
            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2A1").Rows.Count);
            // Clinker method: 1000 * 0.52 + 500 * 0.5 = 770 tonnes = 0.77 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.A.1" }, GasId.CO2);
            // 520 t from Portland plus 250 t from masonry gives 770 t.
            Assert.Equal(0.77, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Switches 2.A.1 to the calculation type abbreviated CEM, then checks two things: blank
        /// import and export count as zero, and one save stores edits made to both the worksheet
        /// table and the cement table.
        /// </summary>
        [Fact]
        public void CementMethod2A1TakesBlankImportAndExportAsZero()
        {
            IpccDataTable table;
            // Cast to ws2A1 because FillCemDataTable and CemDataTable are not reached through
            // IWorksheet.
            ws2A1 ws = (ws2A1)OpenInitialized("worksheet_2A1", "2.A.1", GasId.CO2, out table);
            // Stays null if no calculation type has the abbreviation CEM. In that case null is
            // what gets passed as the selection below.
            CalculationType cement = null;
            // The callback runs for each calculation type of 2.A.1 on this worksheet and keeps the
            // one abbreviated CEM. If several matched, the last one visited would win.
            Managers.MngCalcType.FillCalculationType(ct => { if (ct.Abbreviation == "CEM") cement = ct; }, "2.A.1", "worksheet_2A1");
            // Stores the CEM selection for the current inventory, category and worksheet. The
            // expected figures below follow the cement formula, not the clinker one.
            Managers.MngCalcType.UpdateSelectedCalculationType(SharedItems.Instance.CurrentInventory.InventoryId, "2.A.1", "worksheet_2A1", cement);
            // In this method the row gives cement produced and a clinker fraction, but no factor.
            // The factor is set on CemDataTable.
            AddRow(table, "cement_type", "Portland", "cement_produced", 1000000.0, "clinker_fraction", 0.75);
            // The cement row is saved before FillCemDataTable is called for the inventory.
            ws.SaveIpccDataTable(table);
            // Fills the worksheet's secondary cement table for the current inventory id.
            ws.FillCemDataTable(SharedItems.Instance.CurrentInventory.InventoryId);
            // The emission factor sits on the first row of CemDataTable, not on the worksheet row.
            // Import and export on that row are left unset.
            ws.CemDataTable.Rows[0]["ef_value"] = 0.52;
            // Only the main table is passed, yet the figure below needs the 0.52 set on
            // CemDataTable. The assert therefore relies on this call writing that edit too.
            ws.SaveIpccDataTable(table);

            // Import and export left blank: 1000000 * 0.75 * 0.52 = 390000 tonnes = 390 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.A.1" }, GasId.CO2);
            // Traced: 1000000 * 0.75 = 750000 t of clinker, and * 0.52 = 390000 t, so 390 Gg with
            // no import or export deducted.
            Assert.Equal(390.0, emission.ToGg().Value, 9);

            // A row and the import edited together, then one save: (2000000 * 0.75 - 100000) * 0.52 = 728 Gg
            table.Rows[0]["cement_produced"] = 2000000.0;
            ws.CemDataTable.Rows[0]["import"] = 100000.0;
            // If only one table's edit were stored, the result would differ. The new production
            // without the import gives 780 Gg. The import with the old production gives (750000 -
            // 100000) * 0.52 = 338 Gg.
            ws.SaveIpccDataTable(table);
            Assert.Equal(728.0, ws.ComputeEmissions(2020, new ArrayList { "2.A.1" }, GasId.CO2).ToGg().Value, 9);
        }

        /// <summary>
        /// Tier 2 for clinker, where each row also carries a correction factor for cement kiln
        /// dust. The factor is built as a CFckdData object, as the form would build it.
        /// </summary>
        [Fact]
        public void ClinkerProductionTier2A1()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2A1_t2", "2.A.1", GasId.CO2, out table);
            // The correction factor for CKD as the form FormCFckd gives it: 1 + 2 / 100 * 0.5 * 1 * (0.44 / 0.44) = 1.01
            CFckdData cf = new CFckdData { Md = 2, Mcl = 100, Cd = 0.5, Fd = 1, EFc = 0.44, EFcl = 0.44 };
            // Each row stores both the correction factor object (cf_ckd_obj) and its CFckd value
            // (cf_ckd), so reloading keeps the inputs as well as the result.
            AddRow(table, "clinker_type", "A", "produced", 1000.0, "ef_value", 0.52, "cf_ckd_obj", cf, "cf_ckd", cf.CFckd);
            // With Md = 0 the correction term vanishes: 1 + 0 / 100 * 0.5 * 1 * 1 = 1. This row is
            // therefore uncorrected.
            cf = new CFckdData { Md = 0, Mcl = 100, Cd = 0.5, Fd = 1, EFc = 0.44, EFcl = 0.44 };
            AddRow(table, "clinker_type", "B", "produced", 500.0, "ef_value", 0.5, "cf_ckd_obj", cf, "cf_ckd", cf.CFckd);
            ws.SaveIpccDataTable(table);

            // The stored factor comes back as an object and is cast to double. 1.01 shows that the
            // value survived the save.
            Assert.Equal(1.01, (double)TestDatabase.Reload(ws, "worksheet_2A1_t2").Rows[0]["cf_ckd"], 9);
            // 1000 * 0.52 * 1.01 + 500 * 0.5 * 1 = 775.2 tonnes = 0.7752 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.A.1" }, GasId.CO2);
            // 1000 * 0.52 = 520, and * 1.01 = 525.2. Adding 500 * 0.5 = 250 gives 775.2 t.
            Assert.Equal(0.7752, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Tier 1 lime, with a plain text lime type and one factor per row.
        /// </summary>
        [Fact]
        public void LimeProduction2A2()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2A2", "2.A.2", GasId.CO2, out table);
            // At this tier lime_type is free text. The tier 2 test instead stores items from
            // MngLimeType.
            AddRow(table, "lime_type", "High-calcium lime", "lime_produced", 1000.0, "ef_value", 0.75);
            AddRow(table, "lime_type", "Dolomitic lime", "lime_produced", 500.0, "ef_value", 0.77);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2A2").Rows.Count);
            // 1000 * 0.75 + 500 * 0.77 = 1135 tonnes = 1.135 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.A.2" }, GasId.CO2);
            // 750 t from high-calcium lime plus 385 t from dolomitic lime.
            Assert.Equal(1.135, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Tier 2 lime, where each row multiplies two factors, a lime kiln dust correction and a
        /// hydrated lime correction. The corrections are stored both as objects and as values.
        /// </summary>
        [Fact]
        public void LimeProductionTier2A2()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2A2_t2", "2.A.2", GasId.CO2, out table);
            // Correction factors as FormCFlkd and FormCh give them: CFlkd = 1 + 2 / 100 * 0.5 * 1 = 1.01,
            // Ch = 1 - 0.1 * 0.28 = 0.972 (the form's defaults)
            CFlkdData cf = new CFlkdData { Md = 2, Ml = 100, Cd = 0.5, Fd = 1 };
            // A default-constructed ChData, whose Ch gives the 0.972 stated above.
            ChData ch = new ChData();
            // lime_type holds the item that MngLimeType returns for id 1 (id 2 on the next row),
            // not a string. ef_value2 at 1.0 leaves the product unchanged.
            AddRow(table, "plant", "P1", "lime_type", Managers.MngLimeType.GetItem(1), "produced", 1000.0, "ef_value1", 0.75,
                "ef_value2", 1.0, "cf_lkd_obj", cf, "cf_lkd", cf.CFlkd, "c_h_obj", ch, "c_h", ch.Ch);
            // Fresh correction objects, with explicit 1.0 stored in cf_lkd and c_h. The expected
            // total uses these stored values, so this row adds exactly 500 * 0.77 = 385.
            AddRow(table, "plant", "P2", "lime_type", Managers.MngLimeType.GetItem(2), "produced", 500.0, "ef_value1", 0.77,
                "ef_value2", 1.0, "cf_lkd_obj", new CFlkdData(), "cf_lkd", 1.0, "c_h_obj", new ChData(), "c_h", 1.0);
            // Both rows, including their object-valued columns, go through the save.
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2A2_t2").Rows.Count);
            // 1000 * 0.75 * 1 * 1.01 * 0.972 + 500 * 0.77 * 1 * 1 * 1 = 736.29 + 385 = 1121.29 tonnes
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.A.2" }, GasId.CO2);
            // 1000 * 0.75 = 750, then * 1.01 = 757.5, then * 0.972 = 736.29. Adding 385 gives
            // 1121.29 t, or 1.12129 Gg.
            Assert.Equal(1.12129, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Carbonate use under 2.A.4.a. Emissions are the sum of carbonate consumed times its
        /// factor.
        /// </summary>
        [Fact]
        public void CeramicsOtherUsesOfCarbonates2A4()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2A4", "2.A.4.a", GasId.CO2, out table);
            AddRow(table, "type_of_use", "Bricks", "carbonate_consumed", 100.0, "ef_value", 0.44);
            AddRow(table, "type_of_use", "Tiles", "carbonate_consumed", 50.0, "ef_value", 0.48);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2A4").Rows.Count);
            // 100 * 0.44 + 50 * 0.48 = 68 tonnes = 0.068 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.A.4.a" }, GasId.CO2);
            // 44 t for bricks plus 24 t for tiles.
            Assert.Equal(0.068, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// The related worksheet stores a target category on each row. Emissions are then asked for
        /// that target (2.B.1), not for 2.A.4.d, the category the worksheet was opened under.
        /// </summary>
        [Fact]
        public void CarbonatesReportedElsewhere2A4Related()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2A4_related", "2.A.4.d", GasId.CO2, out table);
            // The same category object is given to both rows as their ipccTarget.
            IpccCategory target = Managers.MngIpccCategory.GetItem("2.B.1");
            AddRow(table, "type_of_use", "Flux", "ipccTarget", target, "carbonate_consumed", 100.0, "ef_value", 0.44);
            AddRow(table, "type_of_use", "Other", "ipccTarget", target, "carbonate_consumed", 50.0, "ef_value", 0.48);
            ws.SaveIpccDataTable(table);

            // Both rows read back under the category the worksheet was opened with.
            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2A4_related").Rows.Count);
            // Reported in the target category: 100 * 0.44 + 50 * 0.48 = 68 tonnes = 0.068 Gg
            Emission emission = ((IWorksheetRelated)ws).ComputeRelatedEmissions(2020, new ArrayList { "2.B.1" }, GasId.CO2);
            // The cast to IWorksheetRelated reaches ComputeRelatedEmissions, which is asked for
            // 2.B.1. Both rows point there, so both count: 44 + 24 = 68 t.
            Assert.Equal(0.068, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Checks that activity-data limits saved for the category still hold after a later record
        /// is added.
        /// </summary>
        [Fact]
        public void CarbonatesReportedElsewhereKeepTheCategorysLimits2A4Related()
        {
            IpccDataTable table;
            // Cast to ws2A4Related because SaveAdUncertainties and FillAdUncertainties are used
            // directly.
            ws2A4Related ws = (ws2A4Related)TestDatabase.OpenWorksheet("worksheet_2A4_related", "2.A.4.d", GasId.CO2, out table);
            IpccCategory target = Managers.MngIpccCategory.GetItem("2.B.1");
            AddRow(table, "type_of_use", "Flux", "ipccTarget", target, "carbonate_consumed", 100.0, "ef_value", 0.44);
            // The first record is saved before any limits exist.
            ws.SaveIpccDataTable(table);
            // The limits are keyed by the current inventory id and by the category currently held
            // in SharedItems.
            CrateUncertaintyParams limits = new CrateUncertaintyParams { InventoryId = SharedItems.Instance.CurrentInventory.InventoryId, IpccCategory = SharedItems.Instance.IpccCategory };
            // Stores -5 and +7 as the category's limits.
            ws.SaveAdUncertainties(new AdLimits { LowerLimit = -5, UpperLimit = 7 }, limits);
            // Reloads so the table holds the stored first record rather than the in-memory one.
            table = TestDatabase.Reload(ws, "worksheet_2A4_related");
            // AcceptChanges marks the loaded row Unchanged. The next save then sees only the
            // second record as Added.
            table.AcceptChanges();
            AddRow(table, "type_of_use", "Other", "ipccTarget", target, "carbonate_consumed", 50.0, "ef_value", 0.48);
            // Saves the second record once limits for the category already exist.
            ws.SaveIpccDataTable(table);

            // The second record takes the limits saved for the category, not -10/+10
            AdLimits saved = new AdLimits();
            // Reads the category's limits back into a fresh AdLimits.
            ws.FillAdUncertainties(saved, limits);
            // Comparing two-element arrays checks both bounds in one assert.
            Assert.Equal(new[] { -5.0, 7.0 }, new[] { saved.LowerLimit, saved.UpperLimit });
        }

        /// <summary>
        /// A row entered under 2.A.4.a, with 2.B.1 as its target, must not appear when the same
        /// worksheet is reloaded under 2.A.4.d.
        /// </summary>
        [Fact]
        public void CarbonatesReportedElsewhereShowOnlyTheCategorysRows2A4Related()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2A4_related", "2.A.4.a", GasId.CO2, out table);
            // Saved while SharedItems holds 2.A.4.a, the category the worksheet was opened with.
            AddRow(table, "type_of_use", "Bricks", "ipccTarget", Managers.MngIpccCategory.GetItem("2.B.1"), "carbonate_consumed", 10.0, "ef_value", 0.44);
            ws.SaveIpccDataTable(table);

            // The record of 2.A.4.a is not shown under 2.A.4.d
            SharedItems.Instance.IpccCategory = Managers.MngIpccCategory.GetItem("2.A.4.d");
            // The only change before this reload is the SharedItems category. An empty result
            // shows that Reload filters rows by the current category, not by the target.
            Assert.Empty(TestDatabase.Reload(ws, "worksheet_2A4_related").Rows);
        }

        /// <summary>
        /// Ammonia in kg. The urea term is subtracted from the total of the fuel-based CO2.
        /// </summary>
        [Fact]
        public void AmmoniaProduction2B1()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2B1", "2.B.1", GasId.CO2, out table);
            // The first row records 600 of urea. This is the only urea deduction in the total.
            AddRow(table, "amm_produced", 1000.0, "fuel_req", 30.0, "cc_factor", 15.0, "co_factor", 1.0, "urea_produced", 600.0);
            // An explicit 0 for urea subtracts nothing from this row.
            AddRow(table, "amm_produced", 500.0, "fuel_req", 30.0, "cc_factor", 15.0, "co_factor", 1.0, "urea_produced", 0.0);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2B1").Rows.Count);
            // 1500 * 30 * 15 * 44 / 12 - 600 * 44 / 60 = 2475000 - 440 = 2474560 kg = 2.47456 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.1" }, GasId.CO2);
            // Fuel term: 1500 * 30 = 45000, then * 15 = 675000, then * 44 / 12 = 2475000 kg. Only
            // the first row's 600 of urea is deducted.
            Assert.Equal(2.47456, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Same data as the previous test, except that the second row leaves urea_produced unset
        /// instead of 0.
        /// </summary>
        [Fact]
        public void AmmoniaWithoutUrea2B1()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2B1", "2.B.1", GasId.CO2, out table);
            AddRow(table, "amm_produced", 1000.0, "fuel_req", 30.0, "cc_factor", 15.0, "co_factor", 1.0, "urea_produced", 600.0);
            // urea_produced is omitted, so it stays DBNull on this row.
            AddRow(table, "amm_produced", 500.0, "fuel_req", 30.0, "cc_factor", 15.0, "co_factor", 1.0);
            ws.SaveIpccDataTable(table);

            // The row without a urea figure stays in the total, as in the grid: 2475000 - 440 kg = 2.47456 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.1" }, GasId.CO2);
            // The expected value equals the one with urea 0, so the blank is read as zero.
            // Dropping the row would give 1000 * 30 * 15 * 44 / 12 - 440 = 1649560 kg instead.
            Assert.Equal(2.47456, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Nitric acid in N2O. The result is production times the factor, summed over the rows.
        /// </summary>
        [Fact]
        public void NitricAcidProduction2B2()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2B2", "2.B.2", GasId.N2O, out table);
            AddRow(table, "na_produced", 1000.0, "ef_value", 7.0);
            AddRow(table, "na_produced", 500.0, "ef_value", 2.0);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2B2").Rows.Count);
            // 1000 * 7 + 500 * 2 = 8000 kg = 0.008 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.2" }, GasId.N2O);
            // 7000 kg plus 1000 kg.
            Assert.Equal(0.008, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// A notation key stored on a row must survive CopyInventoryData into a newly inserted
        /// inventory.
        /// </summary>
        [Fact]
        public void NitricAcidNotationKeysAreCopiedToTheNextInventory2B2()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2B2", "2.B.2", GasId.N2O, out table);
            // a_nk is the row's notation key column, here set to C.
            AddRow(table, "na_produced", 1000.0, "ef_value", 7.0, "a_nk", "C");
            ws.SaveIpccDataTable(table);
            // A second inventory, for 2021. It is inserted before the copy so that it exists in
            // storage.
            Inventory year2 = new Inventory();
            year2.Year = 2021;
            year2.Insert();
            // Copies this worksheet's data from the current inventory to year2.
            ws.CopyInventoryData(SharedItems.Instance.CurrentInventory, year2);

            // SharedItems' current inventory is given year2 through Copy before reloading. The
            // assert then expects the copied row to still carry C.
            SharedItems.Instance.CurrentInventory.Copy(year2);
            Assert.Equal("C", TestDatabase.Reload(ws, "worksheet_2B2").Rows[0]["a_nk"]);
        }

        /// <summary>
        /// Tier 2 nitric acid. Each row's emissions are reduced by the destruction fraction times
        /// the utilisation fraction.
        /// </summary>
        [Fact]
        public void NitricAcidProductionTier2B2()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2B2_t2", "2.B.2", GasId.N2O, out table);
            AddRow(table, "produced", 1000.0, "ef_value", 7.0, "destruction", 0.5, "utilisation", 0.8);
            // Destruction and utilisation of 0 make the reduction factor 1 - 0 = 1.
            AddRow(table, "produced", 500.0, "ef_value", 2.0, "destruction", 0.0, "utilisation", 0.0);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2B2_t2").Rows.Count);
            // 1000 * 7 * (1 - 0.5 * 0.8) + 500 * 2 = 4200 + 1000 = 5200 kg = 0.0052 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.2" }, GasId.N2O);
            // 0.5 * 0.8 = 0.4, so the first row keeps 0.6 of 7000, which is 4200.
            Assert.Equal(0.0052, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Adipic acid in N2O, production times factor per row.
        /// </summary>
        [Fact]
        public void AdipicAcidProduction2B3()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2B3", "2.B.3", GasId.N2O, out table);
            AddRow(table, "aa_produced", 1000.0, "ef_value", 300.0);
            AddRow(table, "aa_produced", 500.0, "ef_value", 300.0);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2B3").Rows.Count);
            // 1500 * 300 = 450000 kg = 0.45 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.3" }, GasId.N2O);
            // Both rows use the same factor, so the total is the summed production times 300.
            Assert.Equal(0.45, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Tier 2 adipic acid. It applies the same destruction and utilisation reduction as nitric
        /// acid tier 2.
        /// </summary>
        [Fact]
        public void AdipicAcidProductionTier2B3()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2B3_t2", "2.B.3", GasId.N2O, out table);
            // 0.9 * 0.5 = 0.45, so this row keeps 0.55 of 300000 kg.
            AddRow(table, "produced", 1000.0, "ef_value", 300.0, "destruction", 0.9, "utilisation", 0.5);
            AddRow(table, "produced", 500.0, "ef_value", 300.0, "destruction", 0.0, "utilisation", 0.0);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2B3_t2").Rows.Count);
            // 1000 * 300 * (1 - 0.45) + 500 * 300 = 165000 + 150000 = 315000 kg = 0.315 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.3" }, GasId.N2O);
            Assert.Equal(0.315, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// The initialized inventory already holds the rows, so values are set on existing rows
        /// instead of adding new ones.
        /// </summary>
        [Fact]
        public void CaprolactamProduction2B4()
        {
            IpccDataTable table;
            IWorksheet ws = OpenInitialized("worksheet_2B4", "2.B.4", GasId.N2O, out table);
            // A new inventory brings one row per chemical (caprolactam, glyoxal, glyoxylic acid)
            SetValues(table.Rows[0], "ch_produced", 1000.0, "ef_value", 9.0);
            SetValues(table.Rows[1], "ch_produced", 500.0, "ef_value", 520.0);
            // OpenInitialized accepted the loaded rows, so these edits leave the rows Modified
            // rather than Added.
            ws.SaveIpccDataTable(table);

            // Reading the second row back shows that the edit to an existing row was stored.
            Assert.Equal(500.0, (double)TestDatabase.Reload(ws, "worksheet_2B4").Rows[1]["ch_produced"], 9);
            // 1000 * 9 + 500 * 520 = 269000 kg = 0.269 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.4" }, GasId.N2O);
            // 9000 kg from the first row plus 260000 kg from the second.
            Assert.Equal(0.269, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Tier 2 caprolactam, with free-text technology and chemical plus the destruction and
        /// utilisation fractions.
        /// </summary>
        [Fact]
        public void CaprolactamProductionTier2B4()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2B4_t2", "2.B.4", GasId.N2O, out table);
            // With destruction 0.5 and utilisation 1 this row keeps 1 - 0.5 * 1 = 0.5 of 9000 kg,
            // which is 4500.
            AddRow(table, "technology", "T1", "chemical", "Caprolactam", "produced", 1000.0, "ef_value", 9.0, "destruction", 0.5, "utilisation", 1.0);
            AddRow(table, "technology", "T2", "chemical", "Glyoxal", "produced", 500.0, "ef_value", 520.0, "destruction", 0.0, "utilisation", 0.0);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2B4_t2").Rows.Count);
            // 1000 * 9 * 0.5 + 500 * 520 = 264500 kg = 0.2645 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.4" }, GasId.N2O);
            // 4500 kg plus 260000 kg.
            Assert.Equal(0.2645, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Carbide rows come from the initialized inventory. The test fills the two rows that the
        /// initialization provides.
        /// </summary>
        [Fact]
        public void CarbideProduction2B5a()
        {
            IpccDataTable table;
            IWorksheet ws = OpenInitialized("worksheet_2B5a", "2.B.5", GasId.CO2, out table);
            // A new inventory brings one row per carbide (silicon, calcium)
            Assert.Equal(2, table.Rows.Count);
            SetValues(table.Rows[0], "activity", 1000.0, "ef_value", 2.3);
            SetValues(table.Rows[1], "activity", 500.0, "ef_value", 1.1);
            ws.SaveIpccDataTable(table);

            Assert.Equal(1000.0, (double)TestDatabase.Reload(ws, "worksheet_2B5a").Rows[0]["activity"], 9);
            // 1000 * 2.3 + 500 * 1.1 = 2850 tonnes = 2.85 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.5" }, GasId.CO2);
            // 2300 t plus 550 t.
            Assert.Equal(2.85, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Fills acetylene use, then checks that the 2.B.5 summary sheet adds it to the carbide
        /// figures.
        /// </summary>
        [Fact]
        public void AcetyleneUse2B5bAndSummary2B5c()
        {
            IpccDataTable table;
            IWorksheet ws = OpenInitialized("worksheet_2B5b", "2.B.5", GasId.CO2, out table);
            // A new inventory brings the worksheet's one row (the model adds no others)
            SetValues(table.Rows[0], "activity", 100.0, "ef_value", 1.1);
            ws.SaveIpccDataTable(table);

            Assert.Equal(100.0, (double)TestDatabase.Reload(ws, "worksheet_2B5b").Rows[0]["activity"], 9);
            // 100 * 1.1 = 110 tonnes = 0.11 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.5" }, GasId.CO2);
            // One row: 100 * 1.1 = 110 t.
            Assert.Equal(0.11, emission.ToGg().Value, 9);

            // The summary sheet 2B5c adds carbides (rows of the new inventory, none entered) and acetylene in Gg
            WSManager.CreateWSByName("worksheet_2B5a").InitializeInventoryData(SharedItems.Instance.CurrentInventory);
            IWorksheet summary = WSManager.CreateWSByName("worksheet_2B5c");
            // The summary's first row must total exactly the acetylene 0.11 Gg, since the carbide
            // rows hold no values.
            Assert.Equal(0.11, (double)TestDatabase.Reload(summary, "worksheet_2B5c").Rows[0]["Total"], 9);
        }

        /// <summary>
        /// Titanium dioxide, with rows from the initialized inventory edited in place.
        /// </summary>
        [Fact]
        public void TitaniumDioxideProduction2B6()
        {
            IpccDataTable table;
            IWorksheet ws = OpenInitialized("worksheet_2B6", "2.B.6", GasId.CO2, out table);
            // A new inventory brings one row per product
            SetValues(table.Rows[0], "produced", 1000.0, "ef_value", 1.43);
            SetValues(table.Rows[1], "produced", 500.0, "ef_value", 1.09);
            ws.SaveIpccDataTable(table);

            Assert.Equal(500.0, (double)TestDatabase.Reload(ws, "worksheet_2B6").Rows[1]["produced"], 9);
            // 1000 * 1.43 + 500 * 1.09 = 1975 tonnes = 1.975 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.6" }, GasId.CO2);
            // 1430 t plus 545 t.
            Assert.Equal(1.975, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Tier 2 titanium dioxide. Emissions come from carbon content and oxidation, converted to
        /// CO2 with 44 / 12.
        /// </summary>
        [Fact]
        public void TitaniumDioxideProductionTier2B6()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2B6_t2", "2.B.6", GasId.CO2, out table);
            AddRow(table, "plant", "P1", "product", "Rutile", "amount", 1000.0, "carbon_content", 12.0, "carbon_oxidation", 1.0);
            // An oxidation of 0.5 halves this row's carbon: 500 * 12 * 0.5 = 3000.
            AddRow(table, "plant", "P2", "product", "Slag", "amount", 500.0, "carbon_content", 12.0, "carbon_oxidation", 0.5);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2B6_t2").Rows.Count);
            // (1000 * 12 * 1 + 500 * 12 * 0.5) * 44 / 12 = 15000 * 44 / 12 = 55000 kg = 0.055 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.6" }, GasId.CO2);
            // 12000 + 3000 = 15000 of carbon, and * 44 / 12 = 55000 kg.
            Assert.Equal(0.055, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Soda ash. Checks first that the emission factor list offers exactly one default, then
        /// uses that value on both rows.
        /// </summary>
        [Fact]
        public void SodaAshProduction2B7()
        {
            IpccDataTable table;
            IWorksheet ws = OpenInitialized("worksheet_2B7", "2.B.7", GasId.CO2, out table);
            // The drop down lists the default of the calculation type the inventory starts with (5, trona used)
            IpccEfTable defaults = new IpccEfTable();
            // The worksheet prepares the table before it is filled.
            ws.InitializeEFTable(defaults);
            // Only the IPCC code is set in the parameters.
            ws.fillEFTable(defaults, new CrateEFParams { IpccCode = "2.B.7" });
            // Assert.Single fails unless exactly one default row is returned, and returns that
            // row, whose value is checked.
            Assert.Equal(0.097, (double)Assert.Single(defaults.Rows.Cast<DataRow>())["value"], 9);
            // Both rows use the same default checked above.
            AddRow(table, "activity", 1000.0, "ef_value", 0.097);
            AddRow(table, "activity", 500.0, "ef_value", 0.097);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2B7").Rows.Count);
            // 1500 t trona * 0.097 = 145.5 tonnes = 0.1455 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.7" }, GasId.CO2);
            // 1500 * 0.097 = 145.5 t.
            Assert.Equal(0.1455, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Methanol in CH4. The asserted value needs more decimals because the result is small in
        /// Gg.
        /// </summary>
        [Fact]
        public void MethanolProduction2B8a()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2B8a", "2.B.8.a", GasId.CH4, out table);
            AddRow(table, "proc_type", "Conventional", "meth_produced", 1000.0, "emission_factor", 2.3);
            AddRow(table, "proc_type", "Other", "meth_produced", 500.0, "emission_factor", 2.3);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2B8a").Rows.Count);
            // CH4: 1500 * 2.3 = 3450 kg = 0.00345 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.8.a" }, GasId.CH4);
            // Precision 12 because 0.00345 Gg would lose digits at 9.
            Assert.Equal(0.00345, emission.ToGg().Value, 12);
        }

        /// <summary>
        /// Ethylene. The geographic factor is a percentage, so each row is scaled by geo_factor /
        /// 100.
        /// </summary>
        [Fact]
        public void EthyleneProduction2B8b()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2B8b", "2.B.8.b", GasId.CO2, out table);
            AddRow(table, "feedstock", "Naphtha", "eth_produced", 1000.0, "emission_factor", 1.73, "geo_factor", 110.0);
            AddRow(table, "feedstock", "Ethane", "eth_produced", 500.0, "emission_factor", 0.95, "geo_factor", 100.0);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2B8b").Rows.Count);
            // CO2: 1000 * 1.73 * 110 / 100 + 500 * 0.95 * 100 / 100 = 1903 + 475 = 2378 tonnes
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.8.b" }, GasId.CO2);
            // 1000 * 1.73 * 1.1 = 1903, plus 500 * 0.95 * 1 = 475.
            Assert.Equal(2.378, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Opens the real form, after storing one region with factor 110, and checks that the
        /// grid's drop-down offers that factor.
        /// </summary>
        [Fact]
        public void EthyleneGeographicFactorListGivesTheFactor2B8b()
        {
            // The setup lambda inserts the region, passing the factor as the parameter for the
            // placeholder.
            FormWorksheets form = GridTests.OpenWorksheet("geo-factor", "2.B.8.b", GasId.CO2, "worksheet_2B8b", () =>
                TestDatabase.Insert("INSERT INTO worksheet_2B8b_geo_factors (region, factor, remark) VALUES ('Western Europe', ?, '')", 110.0));
            // The finally block closes the form even when the assert fails.
            try
            {
                // The search includes child controls because of true, and [0] takes the first
                // match. An IndexOutOfRangeException means no such grid exists.
                UltraGrid grid = (UltraGrid)form.Controls.Find("grid2B8b", true)[0];
                // The geo_factor column's value list is cast to UltraDropDown to read its entries.
                UltraDropDown list = (UltraDropDown)grid.DisplayLayout.Bands[0].Columns["geo_factor"].ValueList;
                // Choosing the region puts its factor into the cell
                Assert.Equal(110.0, list.GetValue(0));
            }
            finally
            {
                // The form is closed here whatever the outcome.
                form.Close();
            }
        }

        /// <summary>
        /// Ethylene dichloride. Production times factor per row.
        /// </summary>
        [Fact]
        public void EthyleneDichlorideProduction2B8c()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2B8c", "2.B.8.c", GasId.CO2, out table);
            AddRow(table, "proc_type", "Direct", "produced", 1000.0, "emission_factor", 0.196);
            AddRow(table, "proc_type", "Oxy", "produced", 500.0, "emission_factor", 0.202);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2B8c").Rows.Count);
            // 1000 * 0.196 + 500 * 0.202 = 297 tonnes = 0.297 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.8.c" }, GasId.CO2);
            // 196 t plus 101 t.
            Assert.Equal(0.297, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Ethylene oxide. Production times factor per row.
        /// </summary>
        [Fact]
        public void EthyleneOxideProduction2B8d()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2B8d", "2.B.8.d", GasId.CO2, out table);
            AddRow(table, "proc_type", "Air", "produced", 1000.0, "emission_factor", 0.863);
            AddRow(table, "proc_type", "Oxygen", "produced", 500.0, "emission_factor", 0.663);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2B8d").Rows.Count);
            // 1000 * 0.863 + 500 * 0.663 = 1194.5 tonnes = 1.1945 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.8.d" }, GasId.CO2);
            // 863 t plus 331.5 t.
            Assert.Equal(1.1945, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Acrylonitrile. Production times factor per row.
        /// </summary>
        [Fact]
        public void AcrylonitrileProduction2B8e()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2B8e", "2.B.8.e", GasId.CO2, out table);
            AddRow(table, "proc_type", "Direct", "produced", 1000.0, "emission_factor", 1.0);
            AddRow(table, "proc_type", "Other", "produced", 500.0, "emission_factor", 0.79);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2B8e").Rows.Count);
            // 1000 * 1 + 500 * 0.79 = 1395 tonnes = 1.395 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.8.e" }, GasId.CO2);
            // 1000 t plus 395 t.
            Assert.Equal(1.395, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Carbon black in CH4. The result is small, so a finer precision is used.
        /// </summary>
        [Fact]
        public void CarbonBlackProduction2B8f()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2B8f", "2.B.8.f", GasId.CH4, out table);
            AddRow(table, "proc_type", "Furnace", "produced", 1000.0, "emission_factor", 28.7);
            AddRow(table, "proc_type", "Thermal", "produced", 500.0, "emission_factor", 28.7);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2B8f").Rows.Count);
            // CH4: 1500 * 28.7 = 43050 kg = 0.04305 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.8.f" }, GasId.CH4);
            // Both rows share 28.7, so the total is 1500 * 28.7 kg.
            Assert.Equal(0.04305, emission.ToGg().Value, 12);
        }

        /// <summary>
        /// HCFC-22 production, reporting HFC-23 in kg.
        /// </summary>
        [Fact]
        public void Hcfc22Production2B9()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2B9", "2.B.9.a", GasId.HFC23, out table);
            AddRow(table, "produced", 1000.0, "emission_factor", 40.0);
            AddRow(table, "produced", 500.0, "emission_factor", 30.0);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2B9").Rows.Count);
            // HFC-23: 1000 * 40 + 500 * 30 = 55000 kg = 0.055 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.9.a" }, GasId.HFC23);
            Assert.Equal(0.055, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Tier 2 HFC-23. Each row's factor is built from two terms as stated below, then scaled by
        /// the untreated fraction.
        /// </summary>
        [Fact]
        public void Hcfc22ProductionTier2B9a()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2B9a_t2", "2.B.9.a", GasId.HFC23, out table);
            // cbe and fbe of 0 keep both terms whole, and untreated 1 keeps the full production.
            AddRow(table, "produced", 1000.0, "untreated", 1.0, "cbe", 0.0, "cbe_factor", 3.0, "fbe", 0.0, "fbe_factor", 1.0);
            // fbe 100 removes the second term entirely. cbe 50 halves the first term: 0.5 * 3 *
            // 0.81 = 1.215.
            AddRow(table, "produced", 500.0, "untreated", 0.5, "cbe", 50.0, "cbe_factor", 3.0, "fbe", 100.0, "fbe_factor", 1.0);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2B9a_t2").Rows.Count);
            // EF = ((100 - cbe) / 100 * cbe_factor * 0.81 + (100 - fbe) / 100 * fbe_factor * 0.54) / 2:
            // row 1 (2.43 + 0.54) / 2 = 1.485, row 2 (1.215 + 0) / 2 = 0.6075;
            // 1000 * 1 * 1.485 + 500 * 0.5 * 0.6075 = 1485 + 151.875 = 1636.875 kg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.9.a" }, GasId.HFC23);
            // Precision 12 because the result is below 0.002 Gg.
            Assert.Equal(0.001636875, emission.ToGg().Value, 12);
        }

        /// <summary>
        /// Fluorochemical production. Each row states its gas, and here both are SF6.
        /// </summary>
        [Fact]
        public void FluorochemicalProduction2B9ab()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2B9ab", "2.B.9.b", GasId.SF6, out table);
            AddRow(table, "gas_id", GasId.SF6, "prod_type", "SF6", "produced", 1000.0, "emission_factor", 5.0);
            AddRow(table, "gas_id", GasId.SF6, "prod_type", "SF6", "produced", 500.0, "emission_factor", 2.0);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2B9ab").Rows.Count);
            // SF6: 1000 * 5 + 500 * 2 = 6000 kg = 0.006 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.B.9.b" }, GasId.SF6);
            // 5000 kg plus 1000 kg.
            Assert.Equal(0.006, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Metal production under 2.C.1. Production times factor per row.
        /// </summary>
        [Fact]
        public void MetalProduction2C()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2C", "2.C.1", GasId.CO2, out table);
            AddRow(table, "activity_type", "BOF", "produced", 1000.0, "emission_factor", 1.46);
            AddRow(table, "activity_type", "EAF", "produced", 500.0, "emission_factor", 0.08);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2C").Rows.Count);
            // 1000 * 1.46 + 500 * 0.08 = 1500 tonnes = 1.5 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.C.1" }, GasId.CO2);
            // 1460 t plus 40 t.
            Assert.Equal(1.5, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Tier 2 aluminium in CF4. efficiency and weight_frac are given, but the expected figure
        /// uses only anode times coefficient.
        /// </summary>
        [Fact]
        public void AluminiumProductionTier2C3()
        {
            IpccDataTable table;
            IWorksheet ws = OpenInitialized("worksheet_2C3_t2", "2.C.3", GasId.CF4, out table);
            AddRow(table, "technology", "CWPB", "produced", 1000.0, "anode", 0.5, "coefficient", 0.143, "efficiency", 95.0, "weight_frac", 0.121);
            AddRow(table, "technology", "SWPB", "produced", 500.0, "anode", 1.0, "coefficient", 0.272, "efficiency", 90.0, "weight_frac", 0.252);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2C3_t2").Rows.Count);
            // Slope method, CF4: 1000 * 0.5 * 0.143 + 500 * 1 * 0.272 = 71.5 + 136 = 207.5 kg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.C.3" }, GasId.CF4);
            // 207.5 kg is 0.0002075 Gg, hence precision 12.
            Assert.Equal(0.0002075, emission.ToGg().Value, 12);
        }

        /// <summary>
        /// Magnesium in SF6. With a factor of 1.0 the emission equals the amount used.
        /// </summary>
        [Fact]
        public void MagnesiumProductionTier2C4()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2C4_t2", "2.C.4", GasId.SF6, out table);
            AddRow(table, "plant", "P1", "amount", 10.0, "ef_value", 1.0);
            AddRow(table, "plant", "P2", "amount", 5.0, "ef_value", 1.0);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2C4_t2").Rows.Count);
            // SF6 is the amount used: 10 + 5 = 15 tonnes = 0.015 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.C.4" }, GasId.SF6);
            // 10 + 5 t of SF6 used.
            Assert.Equal(0.015, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Lubricants. Energy times carbon content times the oxidised fraction, converted to CO2.
        /// </summary>
        [Fact]
        public void LubricantUse2D()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2D", "2.D.1", GasId.CO2, out table);
            AddRow(table, "activity", 1000.0, "c_content", 20.0, "odu_factor", 0.2);
            AddRow(table, "activity", 500.0, "c_content", 20.0, "odu_factor", 0.2);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2D").Rows.Count);
            // 1500 TJ * 20 t C/TJ * 0.2 * 44 / 12 = 22000 tonnes = 22 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.D.1" }, GasId.CO2);
            // 1500 * 20 = 30000 t of carbon, * 0.2 = 6000 t, and * 44 / 12 = 22000 t.
            Assert.Equal(22.0, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Opens the real form and checks that the carbon content drop-down's first entry is the
        /// CCDefault of the item that MngFuel returns for id 16.
        /// </summary>
        [Fact]
        public void LubricantCarbonContentListGivesTheDefault2D()
        {
            // No setup lambda is given, so the list is built from what the new database already
            // holds.
            FormWorksheets form = GridTests.OpenWorksheet("carbon-content", "2.D.1", GasId.CO2, "worksheet_2D");
            try
            {
                // Looks for the grid anywhere in the form's control tree.
                UltraGrid grid = (UltraGrid)form.Controls.Find("grid2D", true)[0];
                UltraDropDown list = (UltraDropDown)grid.DisplayLayout.Bands[0].Columns["c_content"].ValueList;
                // Choosing the lubricants' default puts it into the cell
                Assert.Equal(Managers.MngFuel.GetItem(16).CCDefault, list.GetValue(0));
            }
            finally
            {
                // Closes the form whether or not the assert passed.
                form.Close();
            }
        }

        /// <summary>
        /// Opens a worksheet on a new database whose inventory has been initialized as
        /// FormInventoryNew does it (the rows and calculation types a worksheet starts with).
        /// </summary>
        private static IWorksheet OpenInitialized(string worksheet, string ipccCode, short gasId, out IpccDataTable table)
        {
            // Each call starts from a new database for the named worksheet.
            TestDatabase.CreateNew(worksheet);
            // The category, gas and worksheet are placed in SharedItems before the worksheet is
            // created and reloaded.
            SharedItems.Instance.IpccCategory = Managers.MngIpccCategory.GetItem(ipccCode);
            SharedItems.Instance.Gas = Managers.MngGas.GetItem(gasId);
            SharedItems.Instance.Worksheet = worksheet;
            IWorksheet ws = WSManager.CreateWSByName(worksheet);
            // Creates the rows and calculation types that a new inventory starts with.
            ws.InitializeInventoryData(SharedItems.Instance.CurrentInventory);
            // Loads the initialized rows into the table that the test then edits.
            table = TestDatabase.Reload(ws, worksheet);
            // Loaded rows count as unchanged, as IpccDataTable.FillData leaves them
            table.AcceptChanges();
            // The caller gets the worksheet instance, and the table through the out parameter.
            return ws;
        }

        /// <summary>
        /// Sets the given column/value pairs on a row.
        /// </summary>
        private static void SetValues(DataRow row, params object[] values)
        {
            // Arguments are read as name/value pairs. An odd count throws IndexOutOfRangeException
            // on the last name, and a non-string name throws InvalidCastException. Values are
            // assigned as given, so null is not turned into DBNull as it is in AddRow.
            for (int i = 0; i < values.Length; i += 2)
                row[(string)values[i]] = values[i + 1];
        }

        /// <summary>
        /// Adds a row with the given column/value pairs.
        /// </summary>
        private static void AddRow(IpccDataTable table, params object[] values)
        {
            // The row stays detached while its columns are set, so it is added once, with every
            // value in place.
            DataRow row = table.NewRow();
            for (int i = 0; i < values.Length; i += 2)
                row[(string)values[i]] = values[i + 1] ?? System.DBNull.Value;
            // The row joins the table as Added.
            table.Rows.Add(row);
        }
    }
}
