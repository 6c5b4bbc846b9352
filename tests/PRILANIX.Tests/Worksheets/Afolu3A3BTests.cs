using System.Collections;
using System.Data;
using System.Linq;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;
using Xunit;

namespace PRILANIX.Tests.Worksheets
{
    /// <summary>
    /// AFOLU worksheets 3.A (livestock) and 3.B (land): rows saved and loaded through the worksheet's
    /// own save path, and the emissions it computes from them.
    /// </summary>
    public class Afolu3A3BTests
    {
        [Fact]
        public void EntericFermentation3A1()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_3A1", "3.A.1.a.i", GasId.CH4, out table);
            // The livestock manager creates the worksheet rows of each new animal type.
            AddLivestock(1, "Dairy A", 100);
            AddLivestock(1, "Dairy B", 50);

            table = TestDatabase.Reload(ws, "worksheet_3A1");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[0]["ef_value"] = 128.0;
            table.Rows[1]["ef_value"] = 128.0;
            ws.SaveIpccDataTable(table);

            Assert.Equal(128.0, (double)TestDatabase.Reload(ws, "worksheet_3A1").Rows[1]["ef_value"], 9);
            // (100 + 50) head * 128 kg CH4/head = 19200 kg = 0.0192 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.A.1.a.i" }, GasId.CH4);
            Assert.Equal(0.0192, emission.ToGg().Value, 9);
        }

        [Fact]
        public void ManureManagementN2O3A2()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_3A2", "3.A.2.a.i", GasId.N2O, out table);
            // One region with 100 dairy cows of 600 kg excreting 0.5 kg N/(1000 kg day), their manure
            // in two systems: 60 % and 40 %.
            AddRegionAnimalsAndSystems(false, 0.6, 0.4);

            table = TestDatabase.Reload(ws, "worksheet_3A2");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[0]["ef_value"] = 0.005;
            table.Rows[1]["ef_value"] = 0.02;
            ws.SaveIpccDataTable(table);

            Assert.Equal(0.02, (double)TestDatabase.Reload(ws, "worksheet_3A2").Rows[1]["ef_value"], 9);
            // Nex = 0.5 * 600 / 1000 * 365 = 109.5 kg N/head; 100 * 109.5 * (0.6 * 0.005 + 0.4 * 0.02)
            // = 120.45 kg N2O-N * 44 / 28 = 189.2785714 kg N2O
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.A.2.a.i" }, GasId.N2O);
            Assert.Equal(189.2785714e-6, emission.ToGg().Value, 12);
        }

        [Fact]
        public void ManureManagementCH43A2()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_3A2_CH4", "3.A.2.a.i", GasId.CH4, out table);
            int region = AddRegionAnimalsAndSystems(false, 1.0);
            int livestock = AddLivestock(1, "Dairy B", 50, 500, 0.5);
            ws3ACalculations calc = (ws3ACalculations)WSManager.CreateWSByName("worksheet_3A_calculations");
            DataTable animals = new DataTable();
            calc.InitializeAnimalsTable(animals);
            calc.AddAnimalRow(animals.Rows.Add(null, region, livestock, 50));

            table = TestDatabase.Reload(ws, "worksheet_3A2_CH4");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[0]["ef_value"] = 21.0;
            table.Rows[1]["ef_value"] = 21.0;
            ws.SaveIpccDataTable(table);

            Assert.Equal(21.0, (double)TestDatabase.Reload(ws, "worksheet_3A2_CH4").Rows[1]["ef_value"], 9);
            // (100 + 50) head * 21 kg CH4/head = 3150 kg = 0.00315 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.A.2.a.i" }, GasId.CH4);
            Assert.Equal(0.00315, emission.ToGg().Value, 12);
        }

        [Fact]
        public void ManagedManureNitrogen3A_NApplied()
        {
            IpccDataTable table;
            ws3ANApplied ws = (ws3ANApplied)TestDatabase.OpenWorksheet("worksheet_3A_napplied", "3.A.2.a.i", GasId.N2O, out table);
            // The manure of the 100 cows in daily spread (60 %) and solid storage (40 %).
            AddRegionAnimalsAndSystems(true, 0.6, 0.4);
            // The sheet keeps no rows of its own, only its remark.
            ws.WorksheetRemark = "two systems";
            ws.SaveWorksheetRemark();

            Assert.Equal("two systems", TestDatabase.Reload(ws, "worksheet_3A_napplied").WorksheetRemark);
            // 100 head * 0.5 * 600 / 1000 * 365 kg N/head * (0.6 + 0.4) = 10950 kg N, nothing lost
            int inventoryId = SharedItems.Instance.CurrentInventory.InventoryId;
            Assert.Equal(10950.0, ws.GetManagedManureNforAllMMSExceptPRP(inventoryId, SharedItems.Instance.Country.Code), 9);
        }

        [Fact]
        public void ManureSystemListOffersTheSystemsTickedInTheLivestockManager()
        {
            FormWorksheets form = GridTests.OpenWorksheet("mms-ticks", "3.A.1.a.i", GasId.CH4, "worksheet_3A_calculations", () =>
            {
                // The cows' manure stored in daily spread; then Pasture/Range/Paddock and Dry lot ticked and saved in the manager.
                AddRegionAnimalsAndSystems(true, 1.0);
                LivestockManager manager = new LivestockManager();
                DataTable systems = new DataTable();
                manager.tableCustomMMSInitialize(systems);
                manager.LoadCustomMMS(systems);
                foreach (DataRow system in systems.Select("system IN ('Pasture/Range/Paddock', 'Dry lot')"))
                    system["selected"] = true;
                manager.SaveCustomMMSChanges(systems);
            });
            try
            {
                UltraGrid grid = (UltraGrid)form.Controls.Find("grid3ACalc", true)[0];
                UltraDropDown list = (UltraDropDown)grid.DisplayLayout.Bands["REL_ANIMAL_MMS"].Columns["custom_mms_id"].ValueList;
                Assert.Equal(new[] { "Pasture/Range/Paddock", "Dry lot" },
                    list.Rows.GetFilteredInNonGroupByRows().Where(r => !r.Hidden).Select(r => r.Cells["system"].Text));
                Assert.Equal("Daily spread", grid.Rows[0].ChildBands[0].Rows[0].ChildBands[0].Rows[0].Cells["custom_mms_id"].Text);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void HeadsOfAnAnimalRowSetToZeroAndBackOrGivenAnotherAnimal()
        {
            int dairyB = 0;
            FormWorksheets form = GridTests.OpenWorksheet("heads-zero", "3.A.1.a.i", GasId.CH4, "worksheet_3A_calculations", () =>
            {
                // The region holds all 100 cows of the livestock manager; 50 more of another dairy type.
                AddRegionAnimalsAndSystems(true, 1.0);
                dairyB = AddLivestock(1, "Dairy B", 50);
            });
            try
            {
                UltraGrid grid = (UltraGrid)form.Controls.Find("grid3ACalc", true)[0];
                UltraGridRow animal = grid.Rows[0].ChildBands[0].Rows[0];
                int dairyA = (int)animal.Cells["livestock_id"].Value;
                // The 100 heads set to 0 are free again; the box that refuses too many heads is answered.
                animal.Cells["livestock_amount"].Value = 0;
                ExchangeTests.Answering(null, () => animal.Cells["livestock_amount"].Value = 100);
                Assert.Equal(100, animal.Cells["livestock_amount"].Value);
                // Another animal picked from the list starts at 0 heads, as the grid does it; its 50 can be entered,
                // and the 100 heads of the first are free for it again.
                UltraDropDown list = (UltraDropDown)grid.DisplayLayout.Bands["REL_REGION_ANIMAL"].Columns["livestock_id"].ValueList;
                foreach (int picked in new[] { dairyB, dairyA })
                {
                    animal.Cells["livestock_id"].Value = picked;
                    list.ActiveRow = list.Rows.Cast<UltraGridRow>().First(r => (int)r.Cells["livestock_id"].Value == picked);
                    typeof(UltraGrid).GetMethod("RaiseCellEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(grid, new object[] { "CellListSelect", animal.Cells["livestock_id"] });
                    Assert.Equal(0, animal.Cells["livestock_amount"].Value);
                    ExchangeTests.Answering(null, () => animal.Cells["livestock_amount"].Value = picked == dairyB ? 50 : 100);
                    Assert.Equal(picked == dairyB ? 50 : 100, animal.Cells["livestock_amount"].Value);
                }
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void CroplandBiomass3B2_1()
        {
            IWorksheet ws = OpenLandWorksheet("worksheet_3B2_1", "3.B.2.a");
            // Cropland remaining cropland: the seeded cropland type and a new perennial one of another
            // climate region each give one row.
            AddCustomLandType(new CustomLandTypeCropland(-1, CommonData(LandTypeId.Cropland, "Orchards")) { PerennialCrops = true });

            IpccDataTable table = TestDatabase.Reload(ws, "worksheet_3B2_1");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[0]["growth_rate"] = 100.0;
            table.Rows[0]["cs_removed"] = 40.0;
            table.Rows[1]["growth_rate"] = 20.0;
            ws.SaveIpccDataTable(table);

            Assert.Equal(40.0, (double)TestDatabase.Reload(ws, "worksheet_3B2_1").Rows[0]["cs_removed"], 9);
            // -(100 + 20 - 40) t C * 44 / 12 = -293.333 t CO2 = -0.293333 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.B.2.a" }, GasId.CO2);
            Assert.Equal(-0.2933333333, emission.ToGg().Value, 9);
        }

        [Fact]
        public void AreaEntryAndMatrix3B()
        {
            IWorksheet ws = OpenLandWorksheet("worksheet_3B_AET", "3.B.1.a");
            ICustomLandType plantation = AddForestAreas(ws, 1000.0, 500.0);

            Assert.Equal(500.0, (double)TestDatabase.Reload(ws, "worksheet_3B_AET").Rows[1]["2020"], 9);
            // Forest land remaining forest land: 1000 ha stay seeded forest (id 1), 500 ha stay plantation.
            AFOLUMatrixDataTable matrix = new AFOLUMatrixDataTable().FillData(false);
            DataRow plantationRow = matrix.Select("land_type_id = 1 AND land_type_custom_id = " + plantation.Id)[0];
            Assert.Equal(500.0, (double)plantationRow["1_" + plantation.Id], 9);
            Assert.Equal(500.0, (double)plantationRow["sum_final"], 9);
            DataRow initial = matrix.Select("tag = 'sumInitial'")[0];
            Assert.Equal(1000.0, (double)initial["1_1"], 9);
            Assert.Equal(1500.0, (double)initial["sum_final"], 9);
        }

        [Fact]
        public void AnnualAreaAndMatrix3B_AAT()
        {
            IWorksheet ws = OpenLandWorksheet("worksheet_3B_AAT", "3.B.2.a");
            ICustomLandType orchards = AddCustomLandType(new CustomLandTypeCropland(-1, CommonData(LandTypeId.Cropland, "Orchards")));
            IpccDataTable table = TestDatabase.Reload(ws, "worksheet_3B_AAT");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[0]["area_change"] = 10.0;
            table.Rows[1]["area_change"] = 5.0;
            ws.SaveIpccDataTable(table);

            Assert.Equal(5.0, (double)TestDatabase.Reload(ws, "worksheet_3B_AAT").Rows[1]["area_change"], 9);
            // The annual view of the matrix: 10 ha of seeded cropland (id 1) and 5 ha of orchards stay cropland.
            AFOLUMatrixDataTable matrix = new AFOLUMatrixDataTable().FillData(true);
            Assert.Equal(5.0, (double)matrix.Select("land_type_id = 2 AND land_type_custom_id = " + orchards.Id)[0]["2_" + orchards.Id], 9);
            Assert.Equal(15.0, (double)matrix.Select("tag = 'sumInitial'")[0]["sum_final"], 9);
        }

        [Fact]
        public void LandTypeChangeDeletesItsInvalidConversions3B_AET()
        {
            IWorksheet ws = OpenLandWorksheet("worksheet_3B_AET", "3.B.2.b.i");
            IpccDataTable table = TestDatabase.Reload(ws, "worksheet_3B_AET");
            table.AcceptChanges();
            table.Rows[0]["2020"] = 40.0;
            ws.SaveIpccDataTable(table);
            Assert.Equal(40.0, (double)TestDatabase.Reload(ws, "worksheet_3B_AET").Rows[0]["2020"], 9);

            // The seeded forest land moves to another climate region: its conversion to the seeded
            // cropland is no longer valid and its area leaves the matrix.
            ICustomLandType forest = Managers.MngLandType.GetItem(LandTypeId.Forest).GetCustomLandType(1);
            forest.LandTypeCommonData.ClimateRegion = ManagersAfolu.MngClimateRegion.GetItem(5);
            forest.Save();
            AFOLUMatrixDataTable matrix = new AFOLUMatrixDataTable().FillData(false);
            Assert.Equal(System.DBNull.Value, matrix.Select("land_type_id = 2 AND land_type_custom_id = 1")[0]["1_1"]);
        }

        [Fact]
        public void NewForestTypeSavedWithLookUpIdsOnly()
        {
            OpenLandWorksheet("worksheet_3B_AET", "3.B.1.a");
            // Ecosystem, age class and growing stock level given by id, as the type list loads them.
            CustomLandTypeForest forest = new CustomLandTypeForest(-1, CommonData(LandTypeId.Forest, "Natural"), 1, false, -1, -1, -1, 1, 1);
            forest.Save();
            Assert.NotEqual(-1, forest.Id);
        }

        [Fact]
        public void ForestBiomassIncrease3B1_1()
        {
            AddForestAreas(OpenLandWorksheet("worksheet_3B_AET", "3.B.1.a"), 1000.0, 500.0);
            IWorksheet ws = WSManager.CreateWSByName("worksheet_3B1_1");
            IpccDataTable table = TestDatabase.Reload(ws, "worksheet_3B1_1");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[0]["documentation"] = "national forest inventory";
            table.Rows[1]["documentation"] = "plantation survey";
            ws.SaveIpccDataTable(table);

            Assert.Equal("plantation survey", TestDatabase.Reload(ws, "worksheet_3B1_1").Rows[1]["documentation"]);
            // Only the plantation has a growth: 500 ha * 5 t dm/ha * (1 + 0.2) * 0.47 t C/t dm = 1410 t C,
            // a removal of 1410 * 44 / 12 = 5170 t CO2 = -5.17 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.B.1.a" }, GasId.CO2);
            Assert.Equal(-5.17, emission.ToGg().Value, 9);
        }

        [Fact]
        public void WoodRemovals3B1_2()
        {
            IWorksheet ws = OpenLandWorksheet("worksheet_3B1_2", "3.B.1.a");
            AddPlantation();
            IpccDataTable table = TestDatabase.Reload(ws, "worksheet_3B1_2");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[0]["annual_wood_removal"] = 100.0;
            table.Rows[1]["annual_wood_removal"] = 200.0;
            ws.SaveIpccDataTable(table);

            Assert.Equal(200.0, (double)TestDatabase.Reload(ws, "worksheet_3B1_2").Rows[1]["annual_wood_removal"], 9);
            // The seeded forest type has no BCEF; 200 m3 * 1.2 * (1 + 0.2) * 0.47 = 135.36 t C lost,
            // 135.36 * 44 / 12 = 496.32 t CO2 = 0.49632 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.B.1.a" }, GasId.CO2);
            Assert.Equal(0.49632, emission.ToGg().Value, 9);
        }

        [Fact]
        public void FuelwoodRemovals3B1_3()
        {
            IWorksheet ws = OpenLandWorksheet("worksheet_3B1_3", "3.B.1.a");
            AddPlantation();
            IpccDataTable table = TestDatabase.Reload(ws, "worksheet_3B1_3");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[0]["documentation"] = "no removals";
            table.Rows[1]["fw_removal_whole"] = 10.0;
            table.Rows[1]["fw_removal_parts"] = 20.0;
            table.Rows[1]["density"] = 0.5;
            ws.SaveIpccDataTable(table);

            Assert.Equal(20.0, (double)TestDatabase.Reload(ws, "worksheet_3B1_3").Rows[1]["fw_removal_parts"], 9);
            // (10 m3 * 1.2 * (1 + 0.2) + 20 m3 * 0.5 t/m3) * 0.47 = 11.468 t C lost,
            // 11.468 * 44 / 12 = 42.049333 t CO2 = 0.042049333 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.B.1.a" }, GasId.CO2);
            Assert.Equal(0.0420493333, emission.ToGg().Value, 9);
        }

        [Fact]
        public void DisturbanceLosses3B1_4()
        {
            IWorksheet ws = OpenLandWorksheet("worksheet_3B1_4", "3.B.1.a");
            ((CustomLandTypeForest)AddPlantation()).AboveGroundBiomass = 100.0;
            IpccDataTable table = TestDatabase.Reload(ws, "worksheet_3B1_4");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[0]["fd"] = 0.3;
            table.Rows[1]["disturbance"] = 10.0;
            table.Rows[1]["fd"] = 0.5;
            ws.SaveIpccDataTable(table);

            Assert.Equal(10.0, (double)TestDatabase.Reload(ws, "worksheet_3B1_4").Rows[1]["disturbance"], 9);
            // A row without a disturbed area counts nothing; 10 ha * 100 t dm/ha * (1 + 0.2) * 0.47 * 0.5
            // = 282 t C lost, 282 * 44 / 12 = 1034 t CO2 = 1.034 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.B.1.a" }, GasId.CO2);
            Assert.Equal(1.034, emission.ToGg().Value, 9);
        }

        /// <summary>Dead organic matter; worksheets 3B2_5, 3B3_4 and 3B5_3 compute the same way from their tables.</summary>
        [Fact]
        public void DeadOrganicMatter3B1_6()
        {
            AddForestAreas(OpenLandWorksheet("worksheet_3B_AET", "3.B.1.a"), 1000.0, 500.0);
            IWorksheet ws = WSManager.CreateWSByName("worksheet_3B1_6");
            // A dead wood and a litter row per transition; the litter rows get no time period, so they count nothing.
            IpccDataTable table = TestDatabase.Reload(ws, "worksheet_3B1_6");
            Assert.Equal(4, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[0]["dead_wood_new"] = 10.0;
            table.Rows[0]["dead_wood_old"] = 5.0;
            table.Rows[0]["time_period"] = (short)20;
            table.Rows[1]["time_period"] = (short)0;
            table.Rows[2]["dead_wood_new"] = 4.0;
            table.Rows[2]["dead_wood_old"] = 2.0;
            table.Rows[2]["time_period"] = (short)10;
            table.Rows[3]["time_period"] = (short)0;
            ws.SaveIpccDataTable(table);

            Assert.Equal((short)10, TestDatabase.Reload(ws, "worksheet_3B1_6").Rows[2]["time_period"]);
            // 1000 ha * (10 - 5) / 20 + 500 ha * (4 - 2) / 10 = 350 t C gained,
            // 350 * 44 / 12 = 1283.333 t CO2 removed = -1.283333 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.B.1.a" }, GasId.CO2);
            Assert.Equal(-1.2833333333, emission.ToGg().Value, 9);
        }

        /// <summary>Mineral soils; worksheets 3B1_7, 3B2_2, 3B2_6, 3B3_5, 3B5_4 and 3B6_2 compute the same way from their tables.</summary>
        [Fact]
        public void GrasslandSoilCarbon3B3_1()
        {
            IWorksheet areaEntry = OpenLandWorksheet("worksheet_3B_AET", "3.B.3.b.ii");
            // Cropland (F_LU 0.69) turned into grassland (SOCref 50 t C/ha, all factors 1), beside the
            // seeded cropland turned into the seeded grassland.
            AddCustomLandType(new CustomLandTypeCropland(-1, CommonData(LandTypeId.Cropland, "Tilled")) { RelativeStockChangeFactorLandUse = 0.69 });
            AddCustomLandType(new CustomLandTypeGrassland(-1, CommonData(LandTypeId.Grassland, "Pasture")) { ReferenceCarbonStock = 50.0 });
            EnterAreas(areaEntry, 100.0, 200.0);

            IWorksheet ws = WSManager.CreateWSByName("worksheet_3B3_1");
            IpccDataTable table = TestDatabase.Reload(ws, "worksheet_3B3_1");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[0]["documentation"] = "no period given";
            table.Rows[1]["time_period"] = (short)20;
            ws.SaveIpccDataTable(table);

            Assert.Equal((short)20, TestDatabase.Reload(ws, "worksheet_3B3_1").Rows[1]["time_period"]);
            // A row without a time period counts nothing; 200 ha * (50 * 1 - 50 * 0.69) t C/ha / 20 yr
            // = 155 t C gained, 155 * 44 / 12 = 568.333 t CO2 removed = -0.568333 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.B.3.b.ii" }, GasId.CO2);
            Assert.Equal(-0.5683333333, emission.ToGg().Value, 9);
        }

        [Fact]
        public void CroplandSoilCarbon3B2_2()
        {
            IWorksheet areaEntry = OpenLandWorksheet("worksheet_3B_AET", "3.B.2.b.ii");
            // Grassland (F_LU 0.69) turned into cropland (SOCref 50 t C/ha, all factors 1), beside the
            // seeded grassland turned into the seeded cropland.
            AddCustomLandType(new CustomLandTypeGrassland(-1, CommonData(LandTypeId.Grassland, "Pasture")) { RelativeStockChangeFactorLandUse = 0.69 });
            AddCustomLandType(new CustomLandTypeCropland(-1, CommonData(LandTypeId.Cropland, "Tilled")) { ReferenceCarbonStock = 50.0 });
            EnterAreas(areaEntry, 100.0, 200.0);

            IWorksheet ws = WSManager.CreateWSByName("worksheet_3B2_2");
            IpccDataTable table = TestDatabase.Reload(ws, "worksheet_3B2_2");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[0]["time_period"] = (short)0;
            table.Rows[1]["time_period"] = (short)20;
            ws.SaveIpccDataTable(table);

            // The time-series entry names a row by its initial type, a grassland type here
            ucTimeSeriesDataEntry uc = new ucTimeSeriesDataEntry(null, "worksheet_3B2_2", new EventDistributor(), Program.Translator);
            uc.Data.SelectedParameter = uc.Data.Parameters[0];
            uc.Data.FillTimeseriesData();
            Assert.Contains("Pasture", uc.Data.DataTable.Rows.Cast<DataRow>().Select(r => ((ITimeseriesCell)r["cltInit"]).Value));

            // A row with a time period of 0 counts nothing; 200 ha * (50 * 1 - 50 * 0.69) t C/ha / 20 yr
            // = 155 t C gained, 155 * 44 / 12 = 568.333 t CO2 removed = -0.568333 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.B.2.b.ii" }, GasId.CO2);
            Assert.Equal(-0.5683333333, emission.ToGg().Value, 9);
        }

        /// <summary>Worksheet 3B4_5 is the same code for the wetlands that are not peatland.</summary>
        [Fact]
        public void PeatExtractionN2O3B4_4()
        {
            IWorksheet ws = OpenLandWorksheet("worksheet_3B4_4", "3.B.4.a.i");
            // Two peatlands of different climate regions, each remaining itself.
            AddCustomLandType(new CustomLandTypeWetland(-1, CommonData(LandTypeId.Wetlands, "Raised bog"))
                { CustomWetlandType = CustomLandTypeWetland.WetlandType.Peatland, DefaultEFValueN2O = 1.8 });
            LandTypeCommonData fen = CommonData(LandTypeId.Wetlands, "Fen");
            fen.ClimateRegion = ManagersAfolu.MngClimateRegion.GetItem(7);
            AddCustomLandType(new CustomLandTypeWetland(-1, fen)
                { CustomWetlandType = CustomLandTypeWetland.WetlandType.Peatland, DefaultEFValueN2O = 0.3 });

            IpccDataTable table = TestDatabase.Reload(ws, "worksheet_3B4_4");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[0]["area_rich"] = 100.0;
            table.Rows[1]["area_rich"] = 50.0;
            ws.SaveIpccDataTable(table);

            Assert.Equal(50.0, (double)TestDatabase.Reload(ws, "worksheet_3B4_4").Rows[1]["area_rich"], 9);
            // (100 ha * 1.8 + 50 ha * 0.3) kg N2O-N/ha * 44 / 28 = 306.4285714 kg N2O
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.B.4.a.i" }, GasId.N2O);
            Assert.Equal(306.4285714e-6, emission.ToGg().Value, 12);
        }

        /// <summary>The on-site emissions of peatlands (3B4_1) counted in the peat extraction sheet (3B4_3).</summary>
        [Fact]
        public void PeatlandsOnSite3B4_1And3B4_3()
        {
            IWorksheet onSite = OpenLandWorksheet("worksheet_3B4_1", "3.B.4.a.i");
            // Two peatlands on organic soil (soil type 7) of different climate regions, each remaining itself.
            LandTypeCommonData bog = CommonData(LandTypeId.Wetlands, "Raised bog"), fen = CommonData(LandTypeId.Wetlands, "Fen");
            bog.SoilType = fen.SoilType = ManagersAfolu.MngSoilType.GetItem(SoilType.Organic);
            fen.ClimateRegion = ManagersAfolu.MngClimateRegion.GetItem(7);
            AddCustomLandType(new CustomLandTypeWetland(-1, bog)
                { CustomWetlandType = CustomLandTypeWetland.WetlandType.Peatland, DefaultEFValueRichNutrient = 1.1, DefaultEFValuePoorNutrient = 0.2 });
            AddCustomLandType(new CustomLandTypeWetland(-1, fen) { CustomWetlandType = CustomLandTypeWetland.WetlandType.Peatland, DefaultEFValueRichNutrient = 2.0 });
            IpccDataTable table = TestDatabase.Reload(onSite, "worksheet_3B4_1");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[0]["area_rich"] = 100.0;
            table.Rows[0]["area_poor"] = 50.0;
            table.Rows[1]["area_rich"] = 20.0;
            onSite.SaveIpccDataTable(table);
            Assert.Equal(50.0, (double)TestDatabase.Reload(onSite, "worksheet_3B4_1").Rows[0]["area_poor"], 9);

            // (100 ha * 1.1 + 50 ha * 0.2) t C / 1000 = 0.12 Gg C on site of the bog
            IWorksheet ws = WSManager.CreateWSByName("worksheet_3B4_3");
            table = TestDatabase.Reload(ws, "worksheet_3B4_3");
            Assert.Equal(0.12, (double)table.Rows[0]["em_peat_onsite"], 9);
            table.AcceptChanges();
            table.Rows[1]["documentation"] = "no extraction";
            ws.SaveIpccDataTable(table);
            // No off-site part without a chosen carbon fraction: (0.12 + 20 ha * 2.0 / 1000) Gg C * 44 / 12
            // = 0.5866667 Gg CO2
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.B.4.a.i" }, GasId.CO2);
            Assert.Equal(0.5866666667, emission.ToGg().Value, 9);
        }

        [Fact]
        public void PeatlandAreasTypedIn3B4_1StayWithinTheAvailableArea()
        {
            System.Windows.Forms.Form form = GridTests.OpenWorksheet("view-3B4_1", "3.B.4.a.i", GasId.CO2, "worksheet_3B4_1", () =>
            {
                SharedItems.Instance.IpccCategory.FillLandTypeConversionData();
                LandTypeCommonData data = CommonData(LandTypeId.Wetlands, "Raised bog");
                data.SoilType = ManagersAfolu.MngSoilType.GetItem(SoilType.Organic);
                ICustomLandType bog = AddCustomLandType(new CustomLandTypeWetland(-1, data) { CustomWetlandType = CustomLandTypeWetland.WetlandType.Peatland });
                TestDatabase.Insert("INSERT INTO afolu_area_entry (area, tyear, country_code, land_type_custom_id_initial, land_type_custom_id_final, " +
                    "land_type_id_initial, land_type_id_final) VALUES (100, 2020, ?, ?, ?, 4, 4)", SharedItems.Instance.Country.Code, bog.Id, bog.Id);
            });
            try
            {
                var tabs = (Infragistics.Win.UltraWinTabControl.UltraTabControl)form.Controls.Find("tab", true)[0];
                tabs.SelectedTab = tabs.Tabs["worksheet_3B4_1"];
                System.Windows.Forms.Application.DoEvents();
                UltraGridRow row = ((UltraGrid)form.Controls.Find("grid3B4_1", true)[0]).Rows[0];
                row.Cells["area_poor"].Value = 40.4;
                // 40.4 + 59.8 = 100.2 ha of the 100 ha available: refused
                row.Cells["area_rich"].Value = 59.8;
                Assert.Equal(System.DBNull.Value, row.Cells["area_rich"].Value);
                row.Cells["area_rich"].Value = 59.5;
                Assert.Equal(59.5, row.Cells["area_rich"].Value);
            }
            finally
            {
                form.Close();
            }
        }

        /// <summary>Worksheet 3B4_2 computes the same way (in Gg) for land converted to peatland.</summary>
        [Fact]
        public void LandConvertedToFloodedLand3B4_6()
        {
            IWorksheet annualArea = OpenLandWorksheet("worksheet_3B_AAT", "3.B.4.b.ii");
            // Two grasslands (woody biomass 10 and 20 t dm/ha) flooded into a reservoir without biomass,
            // all on organic soil (soil type 7), which the code requires of land flooded into a reservoir.
            LandTypeCommonData[] data = { CommonData(LandTypeId.Grassland, "Pasture"), CommonData(LandTypeId.Grassland, "Shrubland"), CommonData(LandTypeId.Wetlands, "Reservoir") };
            foreach (LandTypeCommonData d in data)
                d.SoilType = ManagersAfolu.MngSoilType.GetItem(SoilType.Organic);
            AddCustomLandType(new CustomLandTypeGrassland(-1, data[0]) { BiomassStockWoody = 10.0 });
            AddCustomLandType(new CustomLandTypeGrassland(-1, data[1]) { BiomassStockWoody = 20.0 });
            AddCustomLandType(new CustomLandTypeWetland(-1, data[2])
                { CustomWetlandType = CustomLandTypeWetland.WetlandType.FloodedLand, DefaultCarbonFractionDryMatter = 0.5 });
            // The annual area table also lists the seeded grassland turned into the seeded wetland (row 0).
            IpccDataTable areas = TestDatabase.Reload(annualArea, "worksheet_3B_AAT");
            Assert.Equal(3, areas.Rows.Count);
            areas.AcceptChanges();
            areas.Rows[1]["area_change"] = 10.0;
            areas.Rows[2]["area_change"] = 5.0;
            annualArea.SaveIpccDataTable(areas);

            IWorksheet ws = WSManager.CreateWSByName("worksheet_3B4_6");
            IpccDataTable table = TestDatabase.Reload(ws, "worksheet_3B4_6");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[1]["documentation"] = "reservoir survey";
            ws.SaveIpccDataTable(table);

            Assert.Equal("reservoir survey", TestDatabase.Reload(ws, "worksheet_3B4_6").Rows[1]["documentation"]);
            // (10 ha * (0 - 10) + 5 ha * (0 - 20)) t dm * 0.5 = -100 t C, 100 * 44 / 12 = 366.667 t CO2
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.B.4.b.ii" }, GasId.CO2);
            Assert.Equal(0.3666666667, emission.ToGg().Value, 9);
        }

        /// <summary>Organic soils; worksheets 3B1_5, 3B2_3, 3B3_2 and 3B6_3 compute the same way from their tables.</summary>
        [Fact]
        public void SettlementsOrganicSoils3B5_1()
        {
            IWorksheet ws = OpenLandWorksheet("worksheet_3B5_1", "3.B.5.a");
            // Two settlements on organic soil (soil type 7) of different climate regions, each remaining itself.
            LandTypeCommonData town = CommonData(LandTypeId.Settlements, "Town on peat");
            town.SoilType = ManagersAfolu.MngSoilType.GetItem(SoilType.Organic);
            AddCustomLandType(new CustomLandTypeSettlement(-1, town) { AnnualEmissionFactor = 2.5 });
            LandTypeCommonData village = CommonData(LandTypeId.Settlements, "Village on peat");
            village.SoilType = ManagersAfolu.MngSoilType.GetItem(SoilType.Organic);
            village.ClimateRegion = ManagersAfolu.MngClimateRegion.GetItem(7);
            AddCustomLandType(new CustomLandTypeSettlement(-1, village) { AnnualEmissionFactor = 1.0 });

            IpccDataTable table = TestDatabase.Reload(ws, "worksheet_3B5_1");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[0]["area"] = 10.0;
            table.Rows[1]["area"] = 20.0;
            ws.SaveIpccDataTable(table);

            Assert.Equal(20.0, (double)TestDatabase.Reload(ws, "worksheet_3B5_1").Rows[1]["area"], 9);
            // (10 ha * 2.5 + 20 ha * 1.0) t C/ha lost = 45 t C, 45 * 44 / 12 = 165 t CO2 = 0.165 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.B.5.a" }, GasId.CO2);
            Assert.Equal(0.165, emission.ToGg().Value, 9);
        }

        /// <summary>Biomass of converted land; worksheets 3B2_4, 3B3_3 and 3B5_2 compute the same way from their tables.</summary>
        [Fact]
        public void OtherLandBiomass3B6_1()
        {
            IWorksheet ws = OpenLandWorksheet("worksheet_3B6_1", "3.B.6.b.iii");
            // Grassland turned into other land, beside the seeded grassland turned into the seeded other land.
            AddCustomLandType(new CustomLandTypeGrassland(-1, CommonData(LandTypeId.Grassland, "Pasture")));
            AddCustomLandType(new CustomLandTypeOtherLand(-1, CommonData(LandTypeId.OtherLand, "Bare rock")));
            IpccDataTable table = TestDatabase.Reload(ws, "worksheet_3B6_1");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[0]["cs_removed"] = 30.0;
            table.Rows[1]["cs_removed"] = 12.0;
            ws.SaveIpccDataTable(table);

            Assert.Equal(12.0, (double)TestDatabase.Reload(ws, "worksheet_3B6_1").Rows[1]["cs_removed"], 9);
            // No annual area is entered, so only the removed stocks count: (30 + 12) t C lost,
            // 42 * 44 / 12 = 154 t CO2 = 0.154 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "3.B.6.b.iii" }, GasId.CO2);
            Assert.Equal(0.154, emission.ToGg().Value, 9);
        }

        /// <summary>
        /// A forest plantation of another climate region than the seeded forest land type, and the area
        /// of both that remains forest entered in the area entry table.
        /// </summary>
        private static ICustomLandType AddForestAreas(IWorksheet areaEntry, double forestArea, double plantationArea)
        {
            ICustomLandType plantation = AddPlantation();
            EnterAreas(areaEntry, forestArea, plantationArea);
            return plantation;
        }

        /// <summary>
        /// A forest plantation of climate region 1: growth 5 t d.m./ha/yr, BCEF 1.2, R 0.2, CF 0.47.
        /// </summary>
        private static ICustomLandType AddPlantation()
        {
            CustomLandTypeForest plantation = new CustomLandTypeForest(-1, CommonData(LandTypeId.Forest, "Plantation"), -1, true, -1, -1, -1, -1, -1);
            plantation.EcosystemType = new EcosystemType { Id = 1 };
            plantation.AgeClass = new AgeClass { Id = 1 };
            plantation.GrowingStockLevel = new GrowingStockLevel { Id = 1 };
            plantation.AboveGroundGrowthBiomass = 5.0;
            plantation.BCEF = 1.2;
            plantation.Ratio = 0.2;
            plantation.CarbonFraction = 0.47;
            return AddCustomLandType(plantation);
        }

        /// <summary>
        /// Enters the 2020 areas of the two transitions of the area entry table.
        /// </summary>
        private static void EnterAreas(IWorksheet areaEntry, double seededArea, double newArea)
        {
            IpccDataTable table = TestDatabase.Reload(areaEntry, "worksheet_3B_AET");
            Assert.Equal(2, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[0]["2020"] = seededArea;
            table.Rows[1]["2020"] = newArea;
            areaEntry.SaveIpccDataTable(table);
        }

        /// <summary>
        /// Opens a 3.B worksheet on a new database; the category's land types are read first, as
        /// its view does.
        /// </summary>
        private static IWorksheet OpenLandWorksheet(string worksheet, string ipccCode)
        {
            TestDatabase.CreateNew(worksheet);
            SharedItems.Instance.IpccCategory = Managers.MngIpccCategory.GetItem(ipccCode);
            SharedItems.Instance.IpccCategory.FillLandTypeConversionData();
            SharedItems.Instance.Gas = Managers.MngGas.GetItem(GasId.CO2);
            SharedItems.Instance.Worksheet = worksheet;
            return WSManager.CreateWSByName(worksheet);
        }

        /// <summary>
        /// Managed land of climate region 5 and soil type 1, as the land-type manager creates it.
        /// </summary>
        private static LandTypeCommonData CommonData(int landTypeId, string name)
        {
            return new LandTypeCommonData(SharedItems.Instance.Country, Managers.MngLandType.GetItem(landTypeId), name, true,
                ManagersAfolu.MngClimateRegion.GetItem(5), ManagersAfolu.MngSoilType.GetItem(1));
        }

        /// <summary>
        /// Saves a new custom land type and adds it to its land type, as the land-type manager does.
        /// </summary>
        private static ICustomLandType AddCustomLandType(ICustomLandType customLandType)
        {
            customLandType.Save();
            Managers.MngLandType.GetItem(customLandType.LandTypeCommonData.LandType.Id).ListCustomLandType.Add(customLandType);
            return customLandType;
        }

        /// <summary>
        /// As the livestock manager and the 3.A calculations sheet do: a region, 100 dairy cows
        /// in it and a manure system per fraction of their manure: new country systems, or the default
        /// systems after the first (pasture) as the livestock manager lists them; gives the region's record id.
        /// </summary>
        private static int AddRegionAnimalsAndSystems(bool defaultSystems, params double[] fractions)
        {
            LivestockManager manager = new LivestockManager();
            int livestock = AddLivestock(1, "Dairy A", 100, 600, 0.5);
            DataTable regions = new DataTable();
            manager.tableRegionsInitialize(regions);
            DataRow region = regions.Rows.Add(null, "Lowland", 15.0);
            manager.SaveRegionsChanges(regions);

            ws3ACalculations calc = (ws3ACalculations)WSManager.CreateWSByName("worksheet_3A_calculations");
            DataTable wsRegions = new DataTable();
            calc.InitializeRegionsTable(wsRegions);
            DataRow wsRegion = wsRegions.Rows.Add(null, region["id"]);
            calc.AddRegionRow(wsRegion);
            DataTable animals = new DataTable();
            calc.InitializeAnimalsTable(animals);
            DataRow animal = animals.Rows.Add(null, wsRegion["record_id"], livestock, 100);
            calc.AddAnimalRow(animal);

            DataTable systems = new DataTable();
            manager.tableCustomMMSInitialize(systems);
            if (defaultSystems)
                manager.LoadCustomMMS(systems);
            DataTable mms = new DataTable();
            calc.InitializeMMSTable(mms);
            for (int i = 0; i < fractions.Length; i++)
            {
                DataRow system = defaultSystems ? systems.Rows[i + 1] : systems.Rows.Add(null, "System " + i);
                manager.SaveCustomMMSChanges(systems);
                calc.AddMMSRow(mms.Rows.Add(null, animal["record_id"], system["id"], null, fractions[i]));
            }
            return (int)wsRegion["record_id"];
        }

        private static int AddLivestock(int categoryId, string type, int amount, double mass = 0, double rate = 0)
        {
            LivestockManager manager = new LivestockManager();
            DataTable livestock = new DataTable();
            manager.tableLivestockInitialize(livestock);
            DataRow row = livestock.NewRow();
            row["livestock_category_id"] = categoryId;
            row["livestock_type"] = type;
            row["amount"] = amount;
            row["mass"] = mass;
            row["excretion_rate"] = rate;
            livestock.Rows.Add(row);
            manager.SaveLivestockChanges(livestock);
            return (int)row["id"];
        }
    }
}
