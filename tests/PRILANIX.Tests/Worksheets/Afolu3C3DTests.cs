/*
 * Tests AFOLU worksheets for 3.C and 3.D.1, along with the 4.A waste sheets that feed 3.D.1. Each
 * test opens a worksheet through TestDatabase, fills or edits rows of its IpccDataTable and saves
 * them with SaveIpccDataTable. It then reloads the table to check what was stored and compares
 * ComputeEmissions, converted to Gg, with a figure worked by hand. Seeded rows are reloaded and
 * AcceptChanges is called on them before editing, so they carry the state of rows loaded from
 * storage. The country, inventory and category come from SharedItems.Instance, which the helpers
 * also read. Data other worksheets would supply (3.A livestock, 3.B areas, land subcategories, HWP
 * and waste parameters) is inserted or saved first, before the sheet under test is reloaded.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Xunit;

namespace PRILANIX.Tests.Worksheets
{
    /// <summary>
    /// AFOLU worksheets 3.C (aggregate sources) and 3.D.1 (harvested wood products): rows saved and
    /// loaded through the worksheet's own save path, and the emissions it computes from them.
    /// </summary>
    public class Afolu3C3DTests
    {
        /// <summary>
        /// Two 3.C.1.a burning rows, then one row saved while the current category is 3.C.1.b, then
        /// a notation key on a stored row. This checks that a save keeps the category in force when
        /// it is made and keeps edits to stored rows.
        /// </summary>
        [Fact]
        public void BiomassBurningOther3C1_3()
        {
            IpccDataTable table;
            // OpenWorksheet returns the worksheet for the given category and gas, and hands back
            // through the out parameter the table its rows are entered in.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_3C1_3", "3.C.1.a", GasId.CH4, out table);

            DataRow row = table.NewRow();
            row["description"] = "Residues";
            row["amount"] = 2000.0;
            row["ef_value"] = 4.0;
            table.Rows.Add(row);
            row = table.NewRow();
            row["description"] = "Litter";
            row["amount"] = 1000.0;
            row["ef_value"] = 4.0;
            table.Rows.Add(row);
            // Both new rows are saved in one call, so the reload below must find exactly two.
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_3C1_3").Rows.Count);
            // (2000 + 1000) kg dm * 4 g/kg = 12000 g CH4 = 1.2e-5 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.C.1.a" }, GasId.CH4);
            // 3000 kg dm × 4 g/kg gives 12000 g, which is 12 kg or 1.2e-5 Gg. Comparing to 12
            // decimal places makes the small Gg value meaningful.
            Assert.Equal(1.2e-5, emission.ToGg().Value, 12);

            // A row of 3.C.1.b counts only in that category's activity, as the reports ask for it
            SharedItems.Instance.IpccCategory = Managers.MngIpccCategory.GetItem("3.C.1.b");
            // The current category has just been switched to 3.C.1.b, so the row added to this
            // reloaded table is expected to be stored under that category, not 3.C.1.a.
            table = TestDatabase.Reload(ws, "worksheet_3C1_3");
            row = table.NewRow();
            row["description"] = "Straw";
            row["amount"] = 500.0;
            row["ef_value"] = 4.0;
            table.Rows.Add(row);
            ws.SaveIpccDataTable(table);
            // The earlier 2000 + 1000 stay in 3.C.1.a and the new 500 counts only in 3.C.1.b. A
            // save that re-tagged the older rows would shift these sums.
            Assert.Equal(3000.0, Utilities.AggregateActivityList(ws.GetActivityList(2020, "3.C.1.a")).Value, 9);
            Assert.Equal(500.0, Utilities.AggregateActivityList(ws.GetActivityList(2020, "3.C.1.b")).Value, 9);

            // A notation key put on the stored row's activity is kept
            table = TestDatabase.Reload(ws, "worksheet_3C1_3");
            // AcceptChanges marks every reloaded row Unchanged, so the edit below leaves only row
            // 0 Modified. That is the state of a stored row the user then edits.
            table.AcceptChanges();
            table.Rows[0]["a_nk"] = "NO";
            ws.SaveIpccDataTable(table);
            // The reloaded row 0 must still hold "NO", so the notation key set on the activity
            // survives the save.
            Assert.Equal("NO", TestDatabase.Reload(ws, "worksheet_3C1_3").Rows[0]["a_nk"]);
        }

        /// <summary>
        /// Two liming rows of different lime types with different carbon factors, summed into a
        /// single CO2 result.
        /// </summary>
        [Fact]
        public void Liming3C2()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_3C2", "3.C.2", GasId.CO2, out table);

            // NewRow does not add the row to the table, which lets lime_type be set before the row
            // is added.
            DataRow row = NewRow(table, "3.C.2", GasId.CO2, 1000.0, 0.12);
            row["lime_type"] = "Limestone";
            table.Rows.Add(row);
            row = NewRow(table, "3.C.2", GasId.CO2, 500.0, 0.13);
            row["lime_type"] = "Dolomite";
            table.Rows.Add(row);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_3C2").Rows.Count);
            // (1000 * 0.12 + 500 * 0.13) t C * 44/12 = 678.333 t CO2
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.C.2" }, GasId.CO2);
            // 1000 × 0.12 + 500 × 0.13 = 185 t C, or 0.185 Gg C, and × 44/12 converts C to CO2.
            Assert.Equal(0.185 * 44 / 12, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Urea rows share the factor 0.2 t C per t, so only the summed amount matters.
        /// </summary>
        [Fact]
        public void UreaApplication3C3()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_3C3", "3.C.3", GasId.CO2, out table);

            table.Rows.Add(NewRow(table, "3.C.3", GasId.CO2, 1000.0, 0.2));
            table.Rows.Add(NewRow(table, "3.C.3", GasId.CO2, 500.0, 0.2));
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_3C3").Rows.Count);
            // (1000 + 500) t urea * 0.2 t C/t * 44/12 = 1100 t CO2
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.C.3" }, GasId.CO2);
            // 1500 t × 0.2 = 300 t C, and × 44/12 gives 1100 t CO2, which is 1.1 Gg.
            Assert.Equal(1.1, emission.ToGg().Value, 9);
        }

        [Fact]
        public void DirectN2OManagedSoils3C4_1()
        {
            IpccDataTable table;
            // This sheet seeds its own rows when opened, so the test edits those rows instead of
            // adding new ones.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_3C4_1", "3.C.4", GasId.N2O, out table);

            table.AcceptChanges();  // the rows the worksheet seeds, loaded as the view loads them
            // The filter leaves the seeded rows whose fertilizer_id is not 2. The test edits the
            // first two of them and needs at least two.
            DataRow[] rows = table.Select("fertilizer_id <> 2");
            rows[0]["amount"] = 100000.0;
            rows[0]["ef_value"] = 0.01;
            rows[1]["amount"] = 50000.0;
            rows[1]["ef_value"] = 0.01;
            ws.SaveIpccDataTable(table);

            table = TestDatabase.Reload(ws, "worksheet_3C4_1");
            // rows[0] belongs to the table from before the reload, but its record_id still finds
            // the same stored row in the new one.
            Assert.Equal(100000.0, (double)table.Select("record_id = " + rows[0]["record_id"])[0]["amount"]);
            // (100000 + 50000) kg N * 0.01 * 44/28 = 2357.14 kg N2O
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.C.4" }, GasId.N2O);
            // 150000 kg N × 0.01 gives 1500 kg N2O-N. Multiplying by 44/28 converts N2O-N to N2O,
            // and dividing by 1e6 converts kg to Gg.
            Assert.Equal(1500 * 44 / 28.0 / 1e6, emission.ToGg().Value, 12);

            // 1000 kg N of compost, a quarter of it to flooded rice: the organic N of the managed soils (EF1) is 750.
            new Ws3AParametersProvider().SaveChanges(SharedItems.Instance.CurrentInventory.InventoryId, SharedItems.Instance.Country.Code,
                new ws3AParams { CompostApplied = 1000.0, FractionOfNAppliedToFloodedRice = 0.25 });
            // The cast reaches the extended activity list of this sheet. 1000 kg of compost less
            // the quarter sent to flooded rice leaves 1000 × (1 − 0.25) = 750.
            IList<Activity> organic = ((ws3C4_1)ws).GetActivityListExtended(2020, "3.C.4", NitrogenAdditionsEnum.Fertilizers_SyntheticFertilizer, 2);
            Assert.Equal(750.0, Utilities.AggregateActivityList(organic).Value, 9);
        }

        [Fact]
        public void IndirectN2OVolatilisation3C5_1()
        {
            // Two volatilisation rows with the same emission factor. Only the first has organic N,
            // and only the first has PRP N.
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_3C5_1", "3.C.5", GasId.N2O, out table);

            // NewLandRow has already added the row to the table, so the columns set after it still
            // reach the saved data.
            DataRow row = NewLandRow(table, 1000.0, 300.0, 0.01);
            row["frac_gasf"] = 0.1;
            row["f_prp"] = 200.0;
            row["frac_gasm"] = 0.2;
            // A null organic N is stored as DBNull, and this row's sum uses synthetic N alone:
            // 2000 × 0.1 = 200 kg N.
            row = NewLandRow(table, 2000.0, null, 0.01);
            row["frac_gasf"] = 0.1;
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_3C5_1").Rows.Count);
            // ((1000 * 0.1 + (300 + 200) * 0.2) + 2000 * 0.1) kg N * 0.01 * 44/28 = 6.2857 kg N2O
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.C.5" }, GasId.N2O);
            // 1000 × 0.1 + (300 + 200) × 0.2 + 200 gives 400 kg N. × 0.01 gives 4 kg N2O-N, then ×
            // 44/28 converts it to N2O and / 1e6 converts it to Gg.
            Assert.Equal(4 * 44 / 28.0 / 1e6, emission.ToGg().Value, 12);
        }

        [Fact]
        public void IndirectN2OLeaching3C5_2()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_3C5_2", "3.C.5", GasId.N2O, out table);

            // The first leaching row has every N source set, including crop residue and soil
            // organic matter. The second has synthetic N only.
            DataRow row = NewLandRow(table, 1000.0, 500.0, 0.0075);
            row["f_cr"] = 200.0;
            row["f_som"] = 300.0;
            row["frac_leach"] = 0.3;
            row = NewLandRow(table, 2000.0, null, 0.0075);
            row["frac_leach"] = 0.3;
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_3C5_2").Rows.Count);
            // (1000 + 500 + 200 + 300 + 2000) kg N * 0.3 * 0.0075 * 44/28 = 14.1429 kg N2O
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.C.5" }, GasId.N2O);
            // All N sources sum to 4000 kg. × 0.3 × 0.0075 gives 9 kg N2O-N, and 44/28 and 1e6
            // convert it to Gg N2O.
            Assert.Equal(9 * 44 / 28.0 / 1e6, emission.ToGg().Value, 12);
        }

        [Fact]
        public void HarvestedWoodProductsStockChangeApproach()
        {
            IpccDataTable table;
            // The 3.D.1 data sheet holds production by year. The emission itself is computed by
            // the separate results sheet further down.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_3D1_data", "3.D.1", GasId.CO2, out table);

            HWPParameterProvider provider = new HWPParameterProvider();
            HWPParameters parameters = provider.GetHWPParameters(SharedItems.Instance.Country.Code);
            parameters.StartingYear = 1900;
            parameters.Approach = 1;
            parameters.CFSawnwood = 0.25;
            parameters.SolidWoodProductsHalfLife = 1;
            parameters.PaperProductsHalfLife = 2;
            // The parameters are saved before the data sheet is reloaded. The reload builds one
            // row per year from StartingYear, so it needs the new value of 1900.
            provider.SaveChanges(parameters);

            // The data sheet holds one row per year from the starting year on.
            table = TestDatabase.Reload(ws, "worksheet_3D1_data");
            // AcceptChanges again makes the generated year rows count as stored, so only the two
            // edited years change.
            table.AcceptChanges();
            table.Select("hwp_year = 2019")[0]["sw_prod"] = 2e6;
            table.Select("hwp_year = 2020")[0]["sw_prod"] = 4e6;
            ws.SaveIpccDataTable(table);
            table = TestDatabase.Reload(ws, "worksheet_3D1_data");
            // There is one row for each year from 1900 through YearEnd inclusive. With YearEnd
            // 2020, for example, that is 121 rows.
            Assert.Equal(SharedItems.Instance.YearEnd - 1900 + 1, table.Rows.Count);
            Assert.Equal(4e6, (double)table.Select("hwp_year = 2020")[0]["sw_prod"]);

            // Inflow I = 0.25 t C/m3 * sw_prod / 1e6: 0.5 (2019), 1.0 (2020). Half life 1 year:
            // decay e^-k = 0.5, share kept in the year of inflow (1 - 0.5) / ln 2.
            // Stock 2020 = 0.5 * 0.5 / ln 2, stock 2021 = 0.5 * stock 2020 + 1.0 * 0.5 / ln 2,
            // change 2020 = 0.75 * 0.5 / ln 2 = 0.54101 Gg C; approach 1: -44/12 * 1000 * 0.54101
            IWorksheet results = WSManager.CreateWSByName("worksheet_3D1_results");
            // The results sheet is created by name and reads the saved parameters and production
            // itself. Nothing is passed to it besides year, category and gas.
            Emission emission = results.ComputeEmissions(2020, new ArrayList { "3.D.1" }, GasId.CO2);
            // The expected change is 0.375 / ln 2 Gg C. It is negated and multiplied by 44/12 ×
            // 1000, and compared to 6 decimals because of the logarithm.
            Assert.Equal(-44.0 / 12 * 1000 * 0.375 / System.Math.Log(2), emission.ToGg().Value, 6);
        }

        [Fact]
        public void HarvestedWoodProductsInSwdsOfDomesticWood()
        {
            // Wood deposited in solid waste disposal sites from 2018 on (4.A)
            IpccDataTable table;
            // Opening the waste parameters sheet and initialising its inventory data creates the
            // stored waste parameters that the provider call below reads back.
            IWorksheet ws = TestDatabase.OpenWorksheet("waste_parameters", "4.A", GasId.CH4, out table);
            ((IInventoryDataManager)ws).InitializeInventoryData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);
            WasteParameters waste = new WasteParameterProvider().GetWasteParameters(SharedItems.Instance.Country.Code);
            waste.StartingYear = 2018;
            waste.BulkMSW = 0;
            waste.ActivityData = 1;
            // A fresh provider saves the edited parameters. The MSW, MCF and deposit sheets are
            // opened only afterwards, so they see starting year 2018.
            new WasteParameterProvider().SaveChanges(waste);
            ws4A_MSW msw = (ws4A_MSW)WSManager.CreateWSByName("worksheet_4A_MSW");
            // The MSW table is saved as reloaded, with no edits, before the industrial data table
            // is initialised and filled from it.
            msw.SaveIpccDataTable(TestDatabase.Reload(msw, "worksheet_4A_MSW"));
            DataTable industrial = new DataTable();
            msw.InitializeIndustrialDataTable(industrial);
            msw.FillIndustrialWorksheetData(industrial);
            ws = WSManager.CreateWSByName("worksheet_4A_MCF");
            table = TestDatabase.Reload(ws, "worksheet_4A_MCF");
            table.AcceptChanges();
            // For the non-header rows of composition type 1, a BaseMCF row gets 1.0 and every
            // other row gets 100.0 in swds3.
            foreach (DataRow row in table.Select("composition_type_id = 1 AND row_type <> " + (int)ws4A_MCF.RowType.Header))
                row["swds3"] = (ws4A_MCF.RowType)row["row_type"] == ws4A_MCF.RowType.BaseMCF ? 1.0 : 100.0;
            ws.SaveIpccDataTable(table);
            ws = WSManager.CreateWSByName("worksheet_4A_deposit");
            table = TestDatabase.Reload(ws, "worksheet_4A_deposit");
            table.AcceptChanges();
            // Only deposit years from 2018 on get wood, matching the waste starting year.
            foreach (DataRow row in table.Select("year >= 2018"))
                row["wood"] = 10.0;
            ws.SaveIpccDataTable(table);

            // Half of the industrial roundwood imported each year (3.D.1)
            HWPParameterProvider provider = new HWPParameterProvider();
            // These HWP parameters start in 2018 as well, so the data sheet and the SWDS wood
            // deposits cover the same years.
            HWPParameters parameters = provider.GetHWPParameters(SharedItems.Instance.Country.Code);
            parameters.StartingYear = 2018;
            parameters.CFSawnwood = 0.25;
            parameters.CFBark = 1.0;
            provider.SaveChanges(parameters);
            ws = WSManager.CreateWSByName("worksheet_3D1_data");
            table = TestDatabase.Reload(ws, "worksheet_3D1_data");
            table.AcceptChanges();
            // Production and import of industrial roundwood are equal in every year, which is what
            // makes the asserted domestic share come out at one half.
            foreach (DataRow row in table.Rows)
            {
                row["ir_prod"] = 1e6;
                row["ir_imp"] = 1e6;
            }
            ws.SaveIpccDataTable(table);

            // The 3D1_v2b table is built in memory, initialised and filled from the parameters
            // saved above, without a save or reload.
            ws3D1_V2B v2b = (ws3D1_V2B)WSManager.CreateWSByName("worksheet_3D1_v2b");
            table = new IpccDataTable("worksheet_3D1_v2b");
            v2b.InitializeIpccDataTable(table);
            v2b.FillWorksheetData(table, parameters);
            DataRow row2019 = table.Select("year = 2019")[0];
            // Row 2020 is read only to check that 2019's stock_change equals the 2020 stock minus
            // the 2019 stock.
            DataRow row2020 = table.Select("year = 2020")[0];
            Assert.Equal(0.5, (double)row2019["percentage"], 9);
            // A nonzero stock keeps the difference check from passing trivially as 0 = 0.
            Assert.NotEqual(0.0, (double)row2019["stock"]);
            // The domestic share of the change in the carbon stock
            Assert.Equal((double)row2020["stock"] - (double)row2019["stock"], (double)row2019["stock_change"], 9);
        }

        [Fact]
        public void HarvestedWoodProductsGrowthRateOfTheCountryBeforeOneOfItsRegion()
        {
            // A new test database is created so the growth rate rows inserted below are the only
            // ones for this country and region.
            TestDatabase.CreateNew("hwp-growth-rate");
            Country country = SharedItems.Instance.Country;
            System.Data.Common.DbCommand cmd = DatabaseManager.Instance.CommandFactory.getDbCommand();
            // Clearing hwp_parameters leaves no stored parameters, so the provider has to take the
            // defaults the inventory initialisation writes.
            cmd.CommandText = "DELETE FROM hwp_parameters";
            DatabaseManager.Instance.CommandExecutor.executeNonQuery(cmd);
            // The country-specific row has rate 0.02 and the region-wide row, which has no country
            // code, has rate 0.05. The assert expects the country's rate to win.
            TestDatabase.Insert("INSERT INTO hwp_growth_rate (region_id, subregion, country_code, default_value) VALUES (?, ?, ?, ?)", (int)country.Region.Id, "Country", country.Code, 0.02);
            TestDatabase.Insert("INSERT INTO hwp_growth_rate (region_id, subregion, default_value) VALUES (?, ?, ?)", (int)country.Region.Id, "Region", 0.05);

            // The defaults a new inventory year gives the country: its own growth rate, not its region's.
            IWorksheet ws = WSManager.CreateWSByName("hwp_parameters");
            ((IInventoryDataManager)ws).InitializeInventoryData(SharedItems.Instance.CurrentInventory, country);
            // The rate read back must be the country's 0.02. Getting the region's 0.05 would mean
            // the region row had been chosen first.
            Assert.Equal(0.02, new HWPParameterProvider().GetHWPParameters(country.Code).EstimatedHWPGrowthRate, 9);
        }

        [Fact]
        public void BiomassBurningLandRemaining3C1_1()
        {
            IpccDataTable table;
            // The land type conversion data is filled on the current category before rows that
            // refer to land types are added.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_3C1_1", "3.C.1.c", GasId.CH4, out table);
            SharedItems.Instance.IpccCategory.FillLandTypeConversionData();  // as the view does
            // AddLandType saves the new grassland subcategory and registers it with its land type
            // before any row refers to it.
            ICustomLandType grassland = AddLandType(new CustomLandTypeGrassland(-1, Common(LandTypeId.Grassland, "Savanna", 1)));

            // Passing null as the initial type makes the row land remaining in the final land
            // type. The two rows carry 1000 t and 1000 t of fuel.
            AddBurningRow(table, null, grassland, 100.0, 10.0);
            AddBurningRow(table, null, grassland, 50.0, 20.0);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_3C1_1").Rows.Count);
            // (100 ha * 10 t/ha + 50 * 20) * 0.5 * 6.8 g/kg = 6800 kg CH4
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.C.1.c" }, GasId.CH4);
            // 2000 t × 0.5 combustion gives 1000 t, or 1e6 kg, of fuel burned. × 6.8 g/kg gives
            // 6800 kg CH4, which is 0.0068 Gg.
            Assert.Equal(6800 / 1e6, emission.ToGg().Value, 12);
        }

        [Fact]
        public void BiomassBurningLandConverted3C1_2()
        {
            IpccDataTable table;
            // The same burning figures as the 3C1_1 test, entered as cropland and forest converted
            // to the grassland subcategory.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_3C1_2", "3.C.1.c", GasId.CH4, out table);
            SharedItems.Instance.IpccCategory.FillLandTypeConversionData();  // as the view does
            ICustomLandType grassland = AddLandType(new CustomLandTypeGrassland(-1, Common(LandTypeId.Grassland, "Savanna", 1)));

            AddBurningRow(table, Managers.MngLandType.GetItem(LandTypeId.Cropland), grassland, 100.0, 10.0);
            AddBurningRow(table, Managers.MngLandType.GetItem(LandTypeId.Forest), grassland, 50.0, 20.0);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_3C1_2").Rows.Count);
            // (100 ha * 10 t/ha + 50 * 20) * 0.5 * 6.8 g/kg = 6800 kg CH4
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.C.1.c" }, GasId.CH4);
            // Converted land gives the same 6800 kg CH4, because only area, fuel mass and the
            // factors enter the product.
            Assert.Equal(6800 / 1e6, emission.ToGg().Value, 12);
            // The rows copied into a new inventory year keep their areas.
            Inventory year2 = new Inventory();
            // The second inventory is for the year after the current one and is inserted before
            // the data is copied into it.
            year2.Year = 2021;
            year2.Insert();
            ws.CopyInventoryData(SharedItems.Instance.CurrentInventory, year2);
            // The copied rows must give the same result for 2021, so the areas and factors carry
            // over in the copy.
            Assert.Equal(6800 / 1e6, ws.ComputeEmissions(2021, new ArrayList { "3.C.1.c" }, GasId.CH4).ToGg().Value, 12);
        }

        [Fact]
        public void RiceCultivation3C7()
        {
            IpccDataTable table;
            // The paddy subcategory is flagged as a rice ecosystem before it is saved.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_3C7", "3.C.7", GasId.CH4, out table);
            CustomLandTypeCropland paddy = new CustomLandTypeCropland(-1, Common(LandTypeId.Cropland, "Paddy", 1));
            paddy.RiceEcosystem = true;
            AddLandType(paddy);

            // The first row has water factor 1.0 and no organic amendment, so its emission is area
            // × days × 1.3 = 156000 kg.
            AddRiceRow(table, paddy, 1000.0, 120, 1.0, 0.0, 0.0);
            // The second row gives 500 × 100 × 1.3 × 0.6 = 39000 kg, scaled by the amendment term
            // (1 + 2.0 × 0.5)^0.59 = 2^0.59.
            AddRiceRow(table, paddy, 500.0, 100, 0.6, 2.0, 0.5);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_3C7").Rows.Count);
            // 1000 ha * 120 d * 1.3 kg/ha/d + 500 * 100 * 1.3 * 0.6 * (1 + 2 * 0.5)^0.59 kg CH4
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.C.7" }, GasId.CH4);
            // Both rows are summed and divided by 1e6. The power term keeps the expected value
            // from being a round number.
            Assert.Equal((156000 + 39000 * System.Math.Pow(2, 0.59)) / 1e6, emission.ToGg().Value, 12);
        }

        [Fact]
        public void DirectN2OOrganicSoils3C4_2()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_3C4_2", "3.C.4", GasId.N2O, out table);
            // Both subcategories are created with the organic soil type. The worksheet seeds a row
            // for each only when its land carries an area.
            ICustomLandType peat = AddLandType(new CustomLandTypeCropland(-1, Common(LandTypeId.Cropland, "Drained peat", SoilType.Organic)));
            ICustomLandType meadow = AddLandType(new CustomLandTypeGrassland(-1, Common(LandTypeId.Grassland, "Wet meadow", SoilType.Organic)));
            string country = SharedItems.Instance.Country.Code;
            int inventory = SharedItems.Instance.CurrentInventory.InventoryId;
            // The 100 ha of drained peat and the 50 ha of wet meadow are inserted directly,
            // against the saved subcategory ids, into the 3.B tables this sheet reads.
            TestDatabase.Insert("INSERT INTO worksheet_3B2_3 (country_code, inventory_id, clt_id_final, area) VALUES (?, ?, ?, 100)", country, inventory, peat.Id);
            TestDatabase.Insert("INSERT INTO worksheet_3B3_2 (country_code, inventory_id, clt_id_final, area) VALUES (?, ?, ?, 50)", country, inventory, meadow.Id);

            table = TestDatabase.Reload(ws, "worksheet_3C4_2");
            table.AcceptChanges();  // the rows the worksheet makes for organic soils, loaded as the view loads them
            // Every seeded row gets the same factor of 8, so the result depends only on the total
            // area.
            foreach (DataRow row in table.Rows)
                row["ef_value"] = 8.0;
            ws.SaveIpccDataTable(table);

            // Row 1 is checked, which means the sheet is expected to have made at least two rows,
            // one per subcategory.
            Assert.Equal(8.0, (double)TestDatabase.Reload(ws, "worksheet_3C4_2").Rows[1]["ef_value"]);
            // (100 + 50) ha * 8 kg N2O-N/ha * 44/28 = 1885.71 kg N2O
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.C.4" }, GasId.N2O);
            // 150 ha × 8 gives 1200 kg N2O-N. × 44/28 and / 1e6 convert this to Gg N2O.
            Assert.Equal(1200 * 44 / 28.0 / 1e6, emission.ToGg().Value, 12);
        }

        private static LandTypeCommonData Common(int landTypeId, string name, int soilTypeId)
        {
            // The climate region and soil type are looked up by id, and each id is passed again
            // next to the object it found. The subcategory is marked true and belongs to the
            // current country.
            return new LandTypeCommonData(SharedItems.Instance.Country, Managers.MngLandType.GetItem(landTypeId), name, true,
                ManagersAfolu.MngClimateRegion.GetItem(7), 7, ManagersAfolu.MngSoilType.GetItem(soilTypeId), soilTypeId);
        }

        /// <summary>
        /// Saves a subcategory of a land type as the land type window does.
        /// </summary>
        private static ICustomLandType AddLandType(ICustomLandType clt)
        {
            // Save comes first so the subcategory has stored data before it is added to its land
            // type's list, where worksheets that look up land types can find it.
            clt.Save();
            clt.LandTypeCommonData.LandType.ListCustomLandType.Add(clt);
            return clt;
        }

        private static void AddBurningRow(IpccDataTable table, LandType initial, ICustomLandType final, double area, double fuelMass)
        {
            DataRow row = table.NewRow();
            // A null initial land type falls back to the final subcategory's own land type. This
            // is how the land-remaining rows are made.
            row["LandTypeInit"] = initial ?? final.LandTypeCommonData.LandType;
            row["LandTypeFinal"] = final.LandTypeCommonData.LandType;
            row["CustomLandType"] = final;
            row["area"] = area;
            row["fuel_mass"] = fuelMass;
            // The combustion factor 0.5 and the CH4 factor 6.8 g/kg are the same for every burning
            // row, so the tests vary only area and fuel mass.
            row["comb_factor"] = 0.5;
            row["ef_value"] = 6.8;
            table.Rows.Add(row);
        }

        private static void AddRiceRow(IpccDataTable table, ICustomLandType paddy, double area, short days, double sfw, double roa, double cfoa)
        {
            DataRow row = table.NewRow();
            // Each rice row has the same ecosystem id, a CH4 factor of 1.3 kg/ha/day, and
            // pre-season and straw scaling factors of 1.0.
            row["rice_ecosys_id"] = 1;
            row["CustomLandType"] = paddy;
            row["area"] = area;
            row["cult_period"] = days;
            row["ef_c"] = 1.3;
            row["sfw"] = sfw;
            row["sfp"] = 1.0;
            // roa and cfoa go in as given. With both at 0.0 the amendment term is 1.
            row["roa"] = roa;
            row["cfoa"] = cfoa;
            row["sfsr"] = 1.0;
            table.Rows.Add(row);
        }

        /// <summary>
        /// Urine and dung rows seeded from the 3.A livestock that AddManureSystems inserts, with
        /// separate factors for the two input types.
        /// </summary>
        [Fact]
        public void DirectN2OUrineAndDung3C4_3()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_3C4_3", "3.C.4", GasId.N2O, out table);
            // The 3.A data is inserted before the sheet is reloaded, so the seeded rows reflect
            // it.
            AddManureSystems();

            table = TestDatabase.Reload(ws, "worksheet_3C4_3");
            table.AcceptChanges();  // the rows the worksheet seeds, loaded as the view loads them
            // input_type_id 1 gets factor 0.02 and input type 2 gets 0.01. The asserted result
            // uses only the 0.02 row.
            table.Select("input_type_id = 1")[0]["ef_value"] = 0.02;
            table.Select("input_type_id = 2")[0]["ef_value"] = 0.01;
            ws.SaveIpccDataTable(table);

            Assert.Equal(0.02, (double)TestDatabase.Reload(ws, "worksheet_3C4_3").Select("input_type_id = 1")[0]["ef_value"]);
            // Cattle on pasture: 1000 head * 500 / 1000 * 0.4 * 365 * 0.6 = 43800 kg N (none of the
            // other animals): 43800 * 0.02 * 44/28 = 1376.57 kg N2O
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.C.4" }, GasId.N2O);
            // 43800 kg N × 0.02 gives 876 kg N2O-N, and 44/28 and 1e6 convert it to Gg N2O.
            Assert.Equal(876 * 44 / 28.0 / 1e6, emission.ToGg().Value, 12);
        }

        [Fact]
        public void IndirectN2OManureManagement3C6_1()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_3C6_1", "3.C.6", GasId.N2O, out table);
            AddManureSystems();

            table = TestDatabase.Reload(ws, "worksheet_3C6_1");
            table.AcceptChanges();  // one row per manure management system of 3.A, as the view loads them
            // Every system row gets the same fraction and factor, so the result rests on the total
            // N excreted.
            foreach (DataRow row in table.Rows)
            {
                row["nitrogen_fraction"] = 0.2;
                row["ef_value"] = 0.01;
            }
            ws.SaveIpccDataTable(table);

            // Row 1 is read back, so both systems' rows must exist after the save.
            Assert.Equal(0.2, (double)TestDatabase.Reload(ws, "worksheet_3C6_1").Rows[1]["nitrogen_fraction"]);
            // N excreted 1000 head * 500 kg / 1000 * 0.4 kg N/(t mass day) * 365 = 73000 kg N, all
            // in the two systems (0.6 + 0.4); 73000 * 0.2 * 0.01 * 44/28 = 229.43 kg N2O
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.C.6" }, GasId.N2O);
            // 73000 kg N × 0.2 × 0.01 gives 146 kg N2O-N, and 44/28 and 1e6 convert it to Gg N2O.
            Assert.Equal(146 * 44 / 28.0 / 1e6, emission.ToGg().Value, 12);
        }

        [Fact]
        public void ManagedManureNitrogen3C6_2()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_3C6_2", "3.C.6", GasId.N2O, out table);
            // Documentation and notation key edits are checked here, along with the N excretion
            // the sheet derives from 3.A.
            AddManureSystems();

            table = TestDatabase.Reload(ws, "worksheet_3C6_2");
            table.AcceptChanges();
            // Row 0 gets a documentation text and row 1 a notation key, so each column's round
            // trip is checked separately.
            table.Rows[0]["documentation"] = "Census 2020";
            table.Rows[1]["q_nk"] = "NE";
            ws.SaveIpccDataTable(table);

            table = TestDatabase.Reload(ws, "worksheet_3C6_2");
            Assert.Equal("Census 2020", table.Rows[0]["documentation"]);
            Assert.Equal("NE", table.Rows[1]["q_nk"]);
            // 1000 head * 500 kg / 1000 * 0.4 * 365 = 73000 kg N, 0.6 and 0.4 of it in the systems
            Assert.Equal(43800.0, (double)table.Select("custom_mms_name = 'Pasture'")[0]["nitrogen_excretion"], 6);
            // 73000 kg N × 0.4 gives 29200 for solid storage, and × 0.6 gives 43800 for pasture,
            // checked to 6 decimals.
            Assert.Equal(29200.0, (double)table.Select("custom_mms_name = 'Solid storage'")[0]["nitrogen_excretion"], 6);
        }

        /// <summary>
        /// One region of 3.A with 1000 dairy cows whose manure goes to two systems (0.6 and 0.4).
        /// </summary>
        private static void AddManureSystems()
        {
            // Every insert uses the current country and inventory, which the worksheets under test
            // read from SharedItems as well.
            string country = SharedItems.Instance.Country.Code;
            int inventory = SharedItems.Instance.CurrentInventory.InventoryId;
            // TestDatabase.Insert returns the new row's id. Each id is passed as a key into the
            // next insert, so the statements must stay in this order.
            int region = TestDatabase.Insert("INSERT INTO custom_regions (custom_region, country_code) VALUES ('North', ?)", country);
            // region is reused: it first holds the custom region id and then the 3.A region id
            // that the animals are attached to.
            region = TestDatabase.Insert("INSERT INTO worksheet_3A_regions (country_code, custom_region_id, inventory_id) VALUES (?, ?, ?)", country, region, inventory);
            int type = TestDatabase.Insert("INSERT INTO livestock_type (country_code, livestock_category_id, livestock_type) VALUES (?, 1, 'Dairy')", country);
            // A mass of 500 kg and an excretion rate of 0.4 give 1000 × 500 / 1000 × 0.4 × 365 =
            // 73000 kg N a year for the 1000 animals inserted next.
            int livestock = TestDatabase.Insert("INSERT INTO livestock (livestock_type_id, inventory_id, country_code, livestock_category_id, mass, excretion_rate) VALUES (?, ?, ?, 1, 500, 0.4)", type, inventory, country);
            int animal = TestDatabase.Insert("INSERT INTO worksheet_3A_animals (ws3A_region_id, livestock_id, livestock_amount) VALUES (?, ?, 1000)", region, livestock);
            // The system column name is bracket-quoted in the SQL. Pasture and solid storage
            // become the two systems named in the assertions.
            int pasture = TestDatabase.Insert("INSERT INTO custom_mms (default_id, country_code, [system]) VALUES (1, ?, 'Pasture')", country);
            int storage = TestDatabase.Insert("INSERT INTO custom_mms (default_id, country_code, [system]) VALUES (2, ?, 'Solid storage')", country);
            // The fractions 0.6 and 0.4 add up to 1, so all the excreted N is split between the
            // two systems.
            TestDatabase.Insert("INSERT INTO worksheet_3A_mms (animal_id, custom_mms_id, fract_manure) VALUES (?, ?, 0.6)", animal, pasture);
            TestDatabase.Insert("INSERT INTO worksheet_3A_mms (animal_id, custom_mms_id, fract_manure) VALUES (?, ?, 0.4)", animal, storage);
        }

        private static DataRow NewLandRow(IpccDataTable table, double fsn, double? fon, double ef)
        {
            DataRow row = table.NewRow();
            // Every land row uses the cropland land type and custom land type id 1.
            row["land_type_id"] = LandTypeId.Cropland;
            row["custom_land_type_id"] = 1;
            row["f_sn"] = fsn;
            // The cast boxes the nullable, and a null double? boxes to null, so ?? stores DBNull
            // for a missing organic N.
            row["f_on"] = (object)fon ?? System.DBNull.Value;
            row["ef_value"] = ef;
            // Unlike NewRow, this helper adds the row before returning it. Columns set later by
            // the caller still take effect on the added row.
            table.Rows.Add(row);
            return row;
        }

        private static DataRow NewRow(IpccDataTable table, string ipccCode, short gasId, double amount, double ef)
        {
            DataRow row = table.NewRow();
            // Country, category and gas are written explicitly on each row from the values passed
            // in and the current country.
            row["country_code"] = SharedItems.Instance.Country.Code;
            row["ipcc_code"] = ipccCode;
            row["gas_id"] = gasId;
            row["land_type_id"] = LandTypeId.Cropland;
            row["custom_land_type_id"] = 1;
            row["amount"] = amount;
            row["ef_value"] = ef;
            // The row is returned without being added, so callers set any other columns and then
            // add it themselves.
            return row;
        }
    }
}
