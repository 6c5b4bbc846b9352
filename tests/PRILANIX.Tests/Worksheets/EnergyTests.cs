/*
 * Runs the energy worksheets end to end against the test database. Each test opens one worksheet
 * for a category and gas through TestDatabase.OpenWorksheet and fills rows, either by adding new
 * ones or by editing the rows that InitializeInventoryData creates. It saves them with
 * SaveIpccDataTable, reloads to check what was stored, and then compares the Gg result of
 * ComputeEmissions for 2020 with a value worked out by hand. The tests share the current inventory
 * in SharedItems.Instance and the fuel and gas managers. The cruise test saves its LTO rows before
 * it creates and loads the cruise worksheet, whose rows are built from them.
 */
using System.Collections;
using System.Data;
using Xunit;

namespace PRILANIX.Tests.Worksheets
{
    /// <summary>
    /// Energy worksheets 1.A, 1.B and 1.C: two rows saved and loaded through the worksheet's own save path,
    /// and the emissions it computes from them.
    /// </summary>
    public class EnergyTests
    {
        /// <summary>
        /// The second row sets z_co2_capture to 0.4, and the expected total takes that off the
        /// row's own Gg figure: 1400 - 0.4 = 1399.6. The first row leaves capture unset and counts
        /// in full.
        /// </summary>
        [Fact]
        public void FuelCombustion1A()
        {
            IpccDataTable table;
            // OpenWorksheet returns the worksheet, and its out parameter returns the table bound
            // to it; rows must be added to that table for the save to see them.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_1A", "1.A.1.a.i", GasId.CO2, out table);

            DataRow row = table.NewRow();
            // Both rows use the fuel with id 1 from the fuel manager, and the column is given the
            // returned item itself.
            row["fuel"] = Managers.MngFuel.GetItem(1);
            row["a_consumption"] = 1000.0;
            row["b_conversion_factor"] = 42.3;
            row["d_co2_ef"] = 73300.0;
            table.Rows.Add(row);
            row = table.NewRow();
            row["fuel"] = Managers.MngFuel.GetItem(1);
            row["a_consumption"] = 500.0;
            row["b_conversion_factor"] = 40.0;
            row["d_co2_ef"] = 70000.0;
            row["z_co2_capture"] = 0.4;
            table.Rows.Add(row);
            // One save stores both rows. The reload below counts what the database holds, so a row
            // lost in saving fails the count before any emission is checked.
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_1A").Rows.Count);
            // 1000 * 42.3 * 73300 / 1e6 + (500 * 40 * 70000 / 1e6 - 0.4) = 3100.59 + 1399.6 = 4500.19 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "1.A.1.a.i" }, GasId.CO2);
            // The precision argument rounds both values to six decimal places, which absorbs
            // floating-point error in products such as 42.3 * 73300.
            Assert.Equal(4500.19, emission.ToGg().Value, 6);
        }

        [Fact]
        public void UncertaintyBaseYearIsYearT1A()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_1A", "1.A.1.a.i", GasId.CO2, out table);
            DataRow row = table.NewRow();
            row["fuel"] = Managers.MngFuel.GetItem(1);
            row["a_consumption"] = 1000.0;
            row["b_conversion_factor"] = 42.3;
            row["d_co2_ef"] = 73300.0;
            table.Rows.Add(row);
            ws.SaveIpccDataTable(table);

            // A first inventory is the base year and year T: 1000 * 42.3 * 73300 / 1e6 = 3100.59 Gg in both columns
            UncertaintyAnalysisDataTable uaTable = new UncertaintyAnalysisDataTable(Managers.MngGas);
            // Both year arguments are 2020, so the one saved row must feed both columns. The
            // Select below takes the first CO2 row, and indexing [0] throws if no such row was
            // written.
            ws.FillUncertaintyAnalysisDataTable(uaTable, 2020, 2020);
            DataRow co2 = uaTable.Select("gas = 'CO2'")[0];
            // Unboxing with (double) requires the cell to hold a double; any other numeric type
            // throws an InvalidCastException.
            Assert.Equal(3100.59, (double)co2["em_base_year"], 6);
            Assert.Equal(3100.59, (double)co2["em_year_t"], 6);
        }

        /// <summary>
        /// The first row sets both ef_value and fc, and the second sets only ef_value. The expected
        /// CO2 uses lto times ef_value for both rows, so fc plays no part in this figure.
        /// </summary>
        [Fact]
        public void AviationLto1A3aT2()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_1A3a_t2", "1.A.3.a.ii", GasId.CO2, out table);

            DataRow row = table.NewRow();
            row["aircraft_type"] = "A300";
            row["fuel"] = Managers.MngFuel.GetItem(7);
            row["lto"] = 100;
            row["ef_value"] = 5450.0;
            row["fc"] = 1720.0;
            table.Rows.Add(row);
            row = table.NewRow();
            row["aircraft_type"] = "A310";
            row["fuel"] = Managers.MngFuel.GetItem(7);
            row["lto"] = 50;
            row["ef_value"] = 4760.0;
            table.Rows.Add(row);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_1A3a_t2").Rows.Count);
            // 100 * 5450 + 50 * 4760 = 783000 kg = 0.783 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "1.A.3.a.ii" }, GasId.CO2);
            Assert.Equal(0.783, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// Two LTO rows are saved, for fuels 6 and 7, each with 100 LTOs at fc 1000. In the
        /// expected value, each cruise row takes its LTO fuel, 100 * 1000 * 0.04 = 4000, off the
        /// consumption of 10000. That leaves 6000 * 70000 = 420000000 kg per row, and twice that
        /// overall.
        /// </summary>
        [Fact]
        public void AviationCruise1A3a2T2()
        {
            IpccDataTable table;
            IWorksheet lto = TestDatabase.OpenWorksheet("worksheet_1A3a_t2", "1.A.3.a.ii", GasId.CO2, out table);
            foreach (short fuelId in new short[] { 6, 7 })
            {
                DataRow ltoRow = table.NewRow();
                ltoRow["aircraft_type"] = "A300";
                ltoRow["fuel"] = Managers.MngFuel.GetItem(fuelId);
                ltoRow["lto"] = 100;
                ltoRow["fc"] = 1000.0;
                table.Rows.Add(ltoRow);
            }
            lto.SaveIpccDataTable(table);

            // The cruise worksheet has one row per fuel of the LTO worksheet.
            SharedItems.Instance.Worksheet = "worksheet_1A3a_2_t2";
            IWorksheet ws = WSManager.CreateWSByName("worksheet_1A3a_2_t2");
            table = TestDatabase.Reload(ws, "worksheet_1A3a_2_t2");
            Assert.Equal(2, table.Rows.Count);
            // AcceptChanges marks the loaded rows Unchanged, so the edits below leave them
            // Modified rather than Added.
            table.AcceptChanges();
            foreach (DataRow row in table.Rows)
            {
                row["conv_factor"] = 0.04;
                row["consumption"] = 10000.0;
                row["ef_value"] = 70000.0;
            }
            ws.SaveIpccDataTable(table);

            // Index 1 is the second fuel's row, so this checks that the edit was stored beyond the
            // first row.
            Assert.Equal(10000.0, (double)TestDatabase.Reload(ws, "worksheet_1A3a_2_t2").Rows[1]["consumption"]);
            // 2 * (10000 - 100 * 1000 * 0.04) * 70000 = 840000000 kg = 840 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "1.A.3.a.ii" }, GasId.CO2);
            Assert.Equal(840.0, emission.ToGg().Value, 6);
        }

        [Fact]
        public void UreaCatalysts1A3bvi()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_1A3bvi", "1.A.3.b.vi", GasId.CO2, out table);

            // The new inventory gets the worksheet's one fixed row, as the new-inventory window gives it.
            ws.InitializeInventoryData(SharedItems.Instance.CurrentInventory);
            table = TestDatabase.Reload(ws, "worksheet_1A3bvi");
            // As in the cruise test, the initialized rows are marked Unchanged so that the edits
            // that follow count as modifications.
            table.AcceptChanges();
            table.Rows[0]["amount"] = 10.0;
            table.Rows[0]["ef_value"] = 0.2;
            ws.SaveIpccDataTable(table);

            Assert.Equal(10.0, (double)TestDatabase.Reload(ws, "worksheet_1A3bvi").Rows[0]["amount"]);
            // 10 * (12/60) * 0.2 * (44/12) = 1.466667 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "1.A.3.b.vi" }, GasId.CO2);
            // The ratio 12/60 is written here as the literal 0.2, so the expected value is 10 *
            // 0.2 * 0.2 * 44 / 12.
            Assert.Equal(10 * 0.2 * 0.2 * 44 / 12.0, emission.ToGg().Value, 9);
        }

        [Fact]
        public void CoalMining1B11()
        {
            IpccDataTable table;
            // The worksheet is opened for 1.B.1.a.i.1, but the emission call below lists both
            // 1.B.1.a.i.1 and 1.B.1.a.i.2, and the expected figure adds the underground and
            // surface rows together.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_1B1_1", "1.B.1.a.i.1", GasId.CH4, out table);

            // The new inventory gets the underground and surface rows, as the new-inventory window gives them.
            ws.InitializeInventoryData(SharedItems.Instance.CurrentInventory);
            table = TestDatabase.Reload(ws, "worksheet_1B1_1");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            // c_emissions is filled with the product of a and b (1e6 * 18 = 18e6), and the
            // expected Gg figure is built from c_emissions.
            table.Rows[0]["a_coal_produced"] = 1000000.0;
            table.Rows[0]["b_emission_factor"] = 18.0;
            table.Rows[0]["c_emissions"] = 18000000.0;
            table.Rows[1]["a_coal_produced"] = 1000000.0;
            table.Rows[1]["b_emission_factor"] = 2.5;
            table.Rows[1]["c_emissions"] = 2500000.0;
            // The 0.5 Gg recovered applies only to the surface row: 1.675 - 0.5 = 1.175.
            table.Rows[1]["recovered"] = 0.5;
            ws.SaveIpccDataTable(table);

            Assert.Equal(2500000.0, (double)TestDatabase.Reload(ws, "worksheet_1B1_1").Rows[1]["c_emissions"]);
            // 18e6 * 0.00000067 + (2.5e6 * 0.00000067 - 0.5) = 12.06 + 1.175 = 13.235 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "1.B.1.a.i.1", "1.B.1.a.i.2" }, GasId.CH4);
            Assert.Equal(13.235, emission.ToGg().Value, 9);
        }

        [Fact]
        public void FlaringOfDrainedMethane1B12()
        {
            IpccDataTable table;
            // The table is opened for CO2, but the same saved table answers both gases below, CO2
            // from one row and CH4 from the other.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_1B1_2", "1.B.1.a.i.4", GasId.CO2, out table);

            // The new inventory gets the CO2 and CH4 rows, as the new-inventory window gives them.
            ws.InitializeInventoryData(SharedItems.Instance.CurrentInventory);
            table = TestDatabase.Reload(ws, "worksheet_1B1_2");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            // Only the methane combusted is set; the shares 0.98 and 0.02 and the factors 2.75 and
            // 1 in the expected values are not written by the test.
            table.Rows[0]["a_methane_combusted"] = 1000000.0;
            table.Rows[1]["a_methane_combusted"] = 1000000.0;
            ws.SaveIpccDataTable(table);

            Assert.Equal(1000000.0, (double)TestDatabase.Reload(ws, "worksheet_1B1_2").Rows[1]["a_methane_combusted"]);
            // CO2: 1e6 * 0.00000067 * 0.98 * 2.75 = 1.80565 Gg; CH4: 1e6 * 0.00000067 * 0.02 * 1 = 0.0134 Gg
            Assert.Equal(1.80565, ws.ComputeEmissions(2020, new ArrayList { "1.B.1.a.i.4" }, GasId.CO2).ToGg().Value, 9);
            // With a CH4 factor of 1, the CH4 result is 1e6 m3 times 0.00000067 times the 0.02
            // share left unburnt.
            Assert.Equal(0.0134, ws.ComputeEmissions(2020, new ArrayList { "1.B.1.a.i.4" }, GasId.CH4).ToGg().Value, 9);
        }

        [Fact]
        public void AbandonedMines1B13()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_1B1_3", "1.B.1.a.i.3", GasId.CH4, out table);

            DataRow row = table.NewRow();
            row["closure_interval"] = "1901-1925";
            row["a_number_of_mines"] = (short)10;
            // b_gassy_mines is entered as a percentage, so 50 enters the expected value as 0.5 and
            // 25 as 0.25.
            row["b_gassy_mines"] = 50.0;
            row["c_emission_factor"] = 1000000.0;
            row["d_conversion_factor"] = 0.00000067;
            table.Rows.Add(row);
            row = table.NewRow();
            row["closure_interval"] = "1926-1950";
            row["a_number_of_mines"] = (short)4;
            row["b_gassy_mines"] = 25.0;
            row["c_emission_factor"] = 2000000.0;
            row["d_conversion_factor"] = 0.00000067;
            // The recovery applies to the second interval only: 4 * 0.25 * 2e6 * 0.00000067 =
            // 1.34, and 1.34 - 0.34 = 1.0.
            row["recovered"] = 0.34;
            table.Rows.Add(row);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_1B1_3").Rows.Count);
            // 10 * 0.5 * 1e6 * 0.00000067 + (4 * 0.25 * 2e6 * 0.00000067 - 0.34) = 3.35 + 1.0 = 4.35 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "1.B.1.a.i.3" }, GasId.CH4);
            Assert.Equal(4.35, emission.ToGg().Value, 9);
        }

        [Fact]
        public void OilAndNaturalGas1B2()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_1B2", "1.B.2.a.ii", GasId.CH4, out table);

            // Both rows have the category Oil Production and differ only in subcategory. Neither
            // sets any column beyond a_activity and d_ch4_ef, so each adds just their product.
            DataRow row = table.NewRow();
            row["category"] = "Oil Production";
            row["subcategory"] = "Conventional Oil";
            row["a_activity"] = 100.0;
            row["d_ch4_ef"] = 0.000025;
            table.Rows.Add(row);
            row = table.NewRow();
            row["category"] = "Oil Production";
            row["subcategory"] = "Heavy Oil/Cold Bitumen";
            row["a_activity"] = 50.0;
            row["d_ch4_ef"] = 0.00014;
            table.Rows.Add(row);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_1B2").Rows.Count);
            // 100 * 0.000025 + 50 * 0.00014 = 0.0025 + 0.007 = 0.0095 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "1.B.2.a.ii" }, GasId.CH4);
            // Nine places are enough to tell 0.0095 from a total that is missing either row.
            Assert.Equal(0.0095, emission.ToGg().Value, 9);
        }

        [Fact]
        public void CarbonCaptureTransportStorage1C()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_1C", "1.C.1.a", GasId.CO2, out table);

            // The new inventory gets a row for every 1.C category, as the new-inventory window gives them.
            ws.InitializeInventoryData(SharedItems.Instance.CurrentInventory);
            table = TestDatabase.Reload(ws, "worksheet_1C");
            table.AcceptChanges();
            // Rows are found by ipcc_code rather than by position, because the initialized table
            // holds one row per 1.C category. Indexing [0] throws if the code is absent.
            DataRow pipelines = table.Select("ipcc_code = '1.C.1.a'")[0];
            DataRow injection = table.Select("ipcc_code = '1.C.2.a'")[0];
            // The pipeline row gets a transported amount and the injection row an injected amount,
            // but only the two fugitive values enter the expected 0.5 Gg.
            pipelines["transported"] = 1000.0;
            pipelines["fugitive"] = 0.4;
            injection["injected"] = 900.0;
            injection["fugitive"] = 0.1;
            ws.SaveIpccDataTable(table);

            Assert.Equal(0.4, (double)TestDatabase.Reload(ws, "worksheet_1C").Select("ipcc_code = '1.C.1'")[0]["fugitive"], 9);
            // 0.4 + 0.1 = 0.5 Gg CO2
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "1.C.1.a", "1.C.2.a" }, GasId.CO2);
            Assert.Equal(0.5, emission.ToGg().Value, 9);
        }
    }
}
