/*
 * Tests for the waste worksheets of categories 4.A to 4.D. Each test enters rows into a
 * worksheet's IpccDataTable and saves them with SaveIpccDataTable. It then reopens that worksheet
 * or a dependent one and checks the stored rows, derived columns or ComputeEmissions results
 * against figures worked out by hand. A test's first worksheet comes from
 * TestDatabase.OpenWorksheet, either directly or through OpenWasteParameters. Every later
 * worksheet goes through Open, which first points SharedItems at the category, gas and worksheet
 * name, so each worksheet is created with that selection in place. The 4.A tests build a shared
 * chain with SetUpDisposal (parameters, MSW, MCF, deposits, recovery), and the calculation,
 * stored-carbon, HWP and results worksheets read from that chain.
 */
using System.Collections;
using System.Data;
using Xunit;

namespace PRILANIX.Tests.Worksheets
{
    /// <summary>
    /// Waste worksheets 4.A to 4.D: rows saved and loaded through the worksheet's own save path,
    /// and the values and emissions computed from them.
    /// </summary>
    public class WasteTests
    {
        /// <summary>
        /// Checks three defaults of a new inventory, then round-trips StartingYear, DocBulkMSW and
        /// MgrBulkMSW through SaveChanges.
        /// </summary>
        [Fact]
        public void WasteParameters4A()
        {
            WasteParameters parameters = OpenWasteParameters();
            // The defaults of a new inventory: DOCf 0.5, F 0.5, delay 6 months, first year 1950
            Assert.Equal(0.5, parameters.DOCf, 9);
            Assert.Equal(0.5, parameters.CH4Fraction, 9);
            Assert.Equal(1950, parameters.StartingYear);
            parameters.StartingYear = 2018;
            parameters.DocBulkMSW = 0.2;
            parameters.MgrBulkMSW = 0.1;
            new WasteParameterProvider().SaveChanges(parameters);

            // Reads back through a separate provider instance, keyed by the current country's
            // code, the same key the other tests use for reading.
            WasteParameters saved = new WasteParameterProvider().GetWasteParameters(SharedItems.Instance.Country.Code);
            Assert.Equal(2018, saved.StartingYear);
            Assert.Equal(0.2, saved.DocBulkMSW, 9);
            Assert.Equal(0.1, saved.MgrBulkMSW, 9);
        }

        [Fact]
        public void MswActivityData4A()
        {
            // ActivityData 0 is used here with the population and per-capita columns;
            // SetUpDisposal uses 1 with total_msw instead.
            WasteParameters parameters = OpenWasteParameters();
            parameters.StartingYear = 2018;
            parameters.ActivityData = 0;
            new WasteParameterProvider().SaveChanges(parameters);
            IpccDataTable table;
            IWorksheet ws = Open("worksheet_4A_MSW", "4.A", GasId.CH4, out table);
            // The year rows already exist in the loaded table; Select only picks them and no rows
            // are added, so the sheet supplies one row per year.
            foreach (DataRow row in table.Select("year IN (2018, 2019)"))
            {
                row["population"] = 1000.0;
                row["waste_per_capita"] = 0.5;
                // Percentages are entered as whole numbers: 50 means half, and food 40 means 40 %
                // of the deposited waste.
                row["perc_to_swds"] = 50.0;
                row["food"] = 40.0;
            }
            ws.SaveIpccDataTable(table);

            Open("worksheet_4A_MSW", "4.A", GasId.CH4, out table);
            // A count of exactly 2 shows that both edited years persisted and that no other year
            // carries this population.
            Assert.Equal(2, table.Select("population = 1000").Length);
            // Deposited = P * MSW per capita * % to SWDS: 1000 * 0.5 * 0.5 = 250, of it 40 % food = 100
            Open("worksheet_4A_deposit", "4.A", GasId.CH4, out table);
            // 2019 is checked, though 2018 got the same inputs and should give the same deposit.
            DataRow deposit = table.Select("year = 2019")[0];
            Assert.Equal(250.0, (double)deposit["deposited_msw"], 9);
            Assert.Equal(100.0, (double)deposit["food"], 9);
        }

        [Fact]
        public void MethaneCorrectionFactor4A()
        {
            // Bulk MSW mode, so composition type 1 carries MCF 1.0 at swds3 with 100 % for every
            // year before the edits below.
            SetUpDisposal(1);
            IpccDataTable table;
            IWorksheet ws = Open("worksheet_4A_MCF", "4.A", GasId.CH4, out table);
            // The BaseMCF row holds the MCF of each site column. Setting swds1 to 0.4 gives a
            // second site type next to swds3's 1.0.
            table.Select("composition_type_id = 1 AND row_type = " + (int)ws4A_MCF.RowType.BaseMCF)[0]["swds1"] = 0.4;
            DataRow year = table.Select("composition_type_id = 1 AND row_label = '2019'")[0];
            // Year rows hold percentage shares. 2019 becomes 40 % swds1 and 60 % swds3, which
            // replaces the 100 % that SetUpDisposal put in swds3, so the shares still sum to 100.
            year["swds1"] = 40.0;
            year["swds3"] = 60.0;
            ws.SaveIpccDataTable(table);

            Open("worksheet_4A_MCF", "4.A", GasId.CH4, out table);
            Assert.Equal(40.0, System.Convert.ToDouble(table.Select("composition_type_id = 1 AND row_label = '2019'")[0]["swds1"]), 9);
            // Weighted MCF of 2019: 0.4 * 40 % + 1.0 * 60 % = 0.76; 2018 all managed anaerobic: 1.0
            DataTable calc = Calc(17);
            Assert.Equal(1.0, (double)calc.Select("year = 2018")[0]["mcf"], 9);
            Assert.Equal(0.76, (double)calc.Select("year = 2019")[0]["mcf"], 9);
        }

        [Fact]
        public void WasteDeposited4A()
        {
            // Component mode: 10 Gg paper and 2 Gg sludge are deposited each year from 2018 to
            // 2020.
            SetUpDisposal(0);
            IpccDataTable table;
            Open("worksheet_4A_deposit", "4.A", GasId.CH4, out table);

            // The deposit sheet gives back the component values SetUpDisposal entered for 2019.
            Assert.Equal(10.0, (double)table.Select("year = 2019")[0]["paper"], 9);
            Assert.Equal(2.0, (double)table.Select("year = 2019")[0]["sludge"], 9);
            // Bulk MSW deposited = total MSW * % to SWDS = 100 * 50 % = 50
            Assert.Equal(50.0, (double)table.Select("year = 2019")[0]["deposited_msw"], 9);
        }

        [Fact]
        public void FirstOrderDecayOfAComponent4A()
        {
            // Component mode with paper at DOC 0.4 and k 0.06.
            SetUpDisposal(0);
            // Paper: DDOCm = 10 * 0.4 * 0.5 * 1 = 2 a year; 2020: 2 (1 - e^-0.12) decomposes, * 16 / 12 * 0.5
            DataTable calc = Calc(1);
            // 2018 is the first deposit year, so its decomposable DDOCm is the full 10 * 0.4 * 0.5
            // * 1 = 2.
            Assert.Equal(2.0, (double)calc.Select("year = 2018")[0]["decomposable"], 9);
            // At the start of 2020 the stock is 2 + 2e^-0.06, since the 2018 deposit has decayed
            // one year. Times (1 - e^-0.06) this equals 2(1 - e^-0.12). 16/12 turns carbon into
            // CH4 mass and 0.5 is the methane fraction F.
            Assert.Equal(2 * (1 - System.Math.Exp(-0.12)) * 16 / 12 * 0.5, (double)calc.Select("year = 2020")[0]["ch4_generated"], 9);
        }

        [Fact]
        public void FirstOrderDecayChain4A()
        {
            // The returned worksheet is the results sheet, and SharedItems is left on 4.A and CH4.
            IWorksheet ws = SetUpDisposal(1);
            // Bulk MSW: DDOCm deposited each year = 50 * 0.2 * 0.5 * 1 = 5, decomposing from the year after;
            // 2020: (5 + 5 e^-0.1) (1 - e^-0.1) = 5 (1 - e^-0.2), CH4 = that * 16 / 12 * 0.5 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "4.A" }, GasId.CH4);
            // The stock, decay and unit arithmetic is that of Bulk2020: DDOCm 5 a year at k 0.1,
            // from 2018 deposits on.
            Assert.Equal(Bulk2020, emission.ToGg().Value, 9);
            // The time series of 4.A (and so of sector 4) sums the worksheets linked to 4.A
            TimeSeriesDataTable series = new TimeSeriesDataTable();
            // FillData builds one row per inventory year for 4.A and CH4.
            series.FillData("4.A", Managers.MngGas.GetItem(GasId.CH4));
            // The row index 2020 - YearStart assumes rows begin at the first inventory year. The
            // series stores CO2 equivalent, so the Gg result is converted before comparing.
            Assert.Equal(emission.ToGgCO2Equivalent(GasId.CH4).Value, (double)series.Rows[2020 - SharedItems.Instance.YearStart]["emissions"], 9);
        }

        [Fact]
        public void MethaneWithTheRecoverySheetNeverOpened4A()
        {
            // With openRecovery false, the recovery sheet's FillWorksheetData never runs. The
            // results must still come out with no recovery rows present.
            IWorksheet ws = SetUpDisposal(1, false);
            // No methane recovered: the emissions are the methane generated
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "4.A" }, GasId.CH4);
            Assert.Equal(Bulk2020, emission.ToGg().Value, 9);
        }

        [Fact]
        public void SludgeDepositedInAYearWithoutMsw4A()
        {
            // Bulk mode sets the deposit sheet's sludge to 0, so the 2 Gg entered below is the
            // year's only sludge.
            SetUpDisposal(1);
            IpccDataTable table;
            IWorksheet msw = Open("worksheet_4A_MSW", "4.A", GasId.CH4, out table);
            // Clearing 2019's total MSW to DBNull leaves that year with no bulk MSW deposit at
            // all.
            table.Select("year = 2019")[0]["total_msw"] = System.DBNull.Value;
            msw.SaveIpccDataTable(table);
            IWorksheet ws = Open("worksheet_4A_deposit", "4.A", GasId.CH4, out table);
            table.Select("year = 2019")[0]["sludge"] = 2.0;
            ws.SaveIpccDataTable(table);

            // The 2 Gg of sludge are all the year deposits
            double deposited = 0;
            // Summing every activity value of 2019 gives exactly 2, so the missing MSW adds
            // nothing and the sludge is not dropped with it.
            foreach (Activity activity in ws.GetActivityList(2019, "4.A"))
                deposited += activity.Value;
            Assert.Equal(2.0, deposited, 9);
        }

        [Fact]
        public void MethaneRecovery4A()
        {
            SetUpDisposal(1);
            // Re-read after SetUpDisposal saved them, so FillWorksheetData below sees
            // OxidationFactor 0 and the bulk setup.
            WasteParameters parameters = new WasteParameterProvider().GetWasteParameters(SharedItems.Instance.Country.Code);
            IpccDataTable table;
            ws4A_Recovery ws = (ws4A_Recovery)Open("worksheet_4A_recovery", "4.A", GasId.CH4, out table);
            ws.FillWorksheetData(table, parameters);
            // AcceptChanges marks the filled rows Unchanged, so the two edits below are the
            // table's only modified rows when it is saved.
            table.AcceptChanges();
            table.Select("year = 2020")[0]["recovery"] = 0.1;
            // The 2019 recovery does not enter the 2020 figures checked below.
            table.Select("year = 2019")[0]["recovery"] = 0.01;
            ws.SaveIpccDataTable(table);

            // Refilling the same table from storage shows the saved recovery and recomputes total
            // as the CH4 generated in 2020.
            ws.FillWorksheetData(table, parameters);
            Assert.Equal(0.1, (double)table.Select("year = 2020")[0]["recovery"], 9);
            Assert.Equal(Bulk2020, (double)table.Select("year = 2020")[0]["total"], 9);
            // Emitted = (generated - recovered) * (1 - OX)
            Emission emission = WSManager.CreateWSByName("worksheet_4A_results").ComputeEmissions(2020, new ArrayList { "4.A" }, GasId.CH4);
            Assert.Equal(Bulk2020 - 0.1, emission.ToGg().Value, 9);
        }

        [Fact]
        public void LongTermStoredCarbon4A()
        {
            SetUpDisposal(1);
            IpccDataTable table;
            ws4A_StoredC ws = (ws4A_StoredC)Open("worksheet_4A_storedC", "4.A", GasId.CH4, out table);
            // FillWorksheetData computes the stored-carbon rows from the saved chain and
            // parameters; nothing is saved here.
            ws.FillWorksheetData(table, new WasteParameterProvider().GetWasteParameters(SharedItems.Instance.Country.Code));
            // Carbon stored for good each year: 50 * DOC 0.2 * (1 - DOCf 0.5) * MCF 1 = 5, accumulated over 2018 to 2020: 15
            Assert.Equal(5.0, (double)table.Select("year = 2019")[0]["msw"], 9);
            Assert.Equal(15.0, (double)table.Select("year = 2020")[0]["long_term_c_acc"], 9);
        }

        [Fact]
        public void LongTermStoredCarbonOfPaperAndWoodInIndustrialWaste4A()
        {
            SetUpDisposal(1);
            WasteParameters parameters = new WasteParameterProvider().GetWasteParameters(SharedItems.Instance.Country.Code);
            // Paper 10 % and wood 20 % of industrial waste, with wood DOC 0.5. Paper DOC 0.4 is
            // left from SetUpDisposal.
            parameters.PaperInIndustrialWaste = 0.1;
            parameters.WoodInIndustrialWaste = 0.2;
            parameters.DocWoodWaste = 0.5;
            new WasteParameterProvider().SaveChanges(parameters);
            IpccDataTable table;
            ws4A_MSW msw = (ws4A_MSW)Open("worksheet_4A_MSW", "4.A", GasId.CH4, out table);
            IpccDataTable industrial = new IpccDataTable();
            // The industrial rows live in a separate table, set up and filled by the MSW sheet and
            // saved through that sheet's SaveIpccDataTable.
            msw.InitializeIndustrialDataTable(industrial);
            msw.FillIndustrialWorksheetData(industrial);
            // Accepting the filled rows leaves the 2019 edit as the only modified row when saved.
            industrial.AcceptChanges();
            SetRow(industrial.Select("year = 2019")[0], "total_industrial", 100.0, "perc_to_swds", 50.0);
            msw.SaveIpccDataTable(industrial);
            IWorksheet mcf = Open("worksheet_4A_MCF", "4.A", GasId.CH4, out table);
            // Composition type 2 gets the same setup SetUpDisposal gives type 1: MCF 1.0 at swds3
            // in the BaseMCF row and 100 % there in each year row, with header rows skipped.
            foreach (DataRow row in table.Select("composition_type_id = 2 AND row_type <> " + (int)ws4A_MCF.RowType.Header))
                row["swds3"] = (ws4A_MCF.RowType)row["row_type"] == ws4A_MCF.RowType.BaseMCF ? 1.0 : 100.0;
            mcf.SaveIpccDataTable(table);

            ws4A_StoredC ws = (ws4A_StoredC)Open("worksheet_4A_storedC", "4.A", GasId.CH4, out table);
            ws.FillWorksheetData(table, new WasteParameterProvider().GetWasteParameters(SharedItems.Instance.Country.Code));
            // Industrial waste deposited 100 * 50 % = 50; paper: 50 * 0.1 * DOC 0.4 * (1 - 0.5) * MCF 1 = 1,
            // wood: 50 * 0.2 * DOC 0.5 * (1 - 0.5) * MCF 1 = 2.5
            Assert.Equal(1.0, (double)table.Select("year = 2019")[0]["paper_industry"], 9);
            Assert.Equal(2.5, (double)table.Select("year = 2019")[0]["wood_industry"], 9);
        }

        [Fact]
        public void HarvestedWoodProductsInSwds4A()
        {
            // Component mode, so the paper deposits of 10 Gg a year feed the HWP sheet.
            SetUpDisposal(0);
            IpccDataTable table;
            ws4A_HWP ws = (ws4A_HWP)Open("worksheet_4A_hwp", "4.A", GasId.CH4, out table);
            ws.FillWorksheetData(table, new WasteParameterProvider().GetWasteParameters(SharedItems.Instance.Country.Code));
            // Paper: carbon stored 10 * 0.4 * (1 - 0.5) * 1 = 2 a year; CH4 generated in 2020 as in the calculation sheet
            Assert.Equal(2.0, (double)table.Select("year = 2019")[0]["paper_c"], 9);
            // Same expression as the paper check on the calculation sheet, so both sheets must
            // agree on the 2020 CH4 generated from paper.
            Assert.Equal(2 * (1 - System.Math.Exp(-0.12)) * 16 / 12 * 0.5, (double)table.Select("year = 2020")[0]["paper_ch4_gen"], 9);
        }

        [Fact]
        public void BiologicalTreatment4B()
        {
            IpccDataTable table;
            // Opened with TestDatabase.OpenWorksheet, not Open, because this is the test's first
            // worksheet and no 4.A setup is needed.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_4B", "4.B", GasId.CH4, out table);
            // Both rows use gas_id 2 and waste_basis_id 2. The garden row also carries 0.001 Gg
            // recovered CH4, which is subtracted in the result.
            AddRow(table, "bio_treatment_type_id", 1, "waste_composition_type", "MSW", "waste_component", "Food", "waste_basis_id", 2, "amount", 10.0, "gas_id", 2, "ef_value", 4.0);
            AddRow(table, "bio_treatment_type_id", 2, "waste_composition_type", "MSW", "waste_component", "Garden", "waste_basis_id", 2, "amount", 5.0, "gas_id", 2, "ef_value", 0.8, "recovered_ch4", 0.001);
            ws.SaveIpccDataTable(table);

            // Counting the gas_id 2 rows after a reload shows both added rows persisted.
            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_4B").Select("gas_id = 2").Length);
            // Gg * g/kg gives tonnes: 10 * 4 + 5 * 0.8 - 0.001 Gg * 1000 = 43 t = 0.043 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "4.B" }, GasId.CH4);
            Assert.Equal(0.043, emission.ToGg().Value, 9);
        }

        [Fact]
        public void IncinerationFossilLiquidWaste4C1_2()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_4C1_2", "4.C.1", GasId.CO2, out table);
            // The loaded rows are accepted first, so the two AddRow calls are the only added rows
            // when saved.
            table.AcceptChanges();
            AddRow(table, "waste_type", "Solvents", "amount_incinerated", 10.0, "carbon_content", 0.8, "oxidation_factor", 1.0);
            AddRow(table, "waste_type", "Waste oil", "amount_incinerated", 5.0, "carbon_content", 0.5, "oxidation_factor", 0.9);
            ws.SaveIpccDataTable(table);

            // The table can also hold fixed rows, so only the non-fixed ones, the user's two, are
            // counted.
            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_4C1_2").Select("fixed = false").Length);
            // (10 * 0.8 * 1 + 5 * 0.5 * 0.9) * 44 / 12 = 10.25 * 44 / 12 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "4.C.1" }, GasId.CO2);
            Assert.Equal(10.25 * 44 / 12, emission.ToGg().Value, 9);

            // Its activity data limits are kept apart from those of the incineration worksheet of 4.C.1
            CrateUncertaintyParams param = new CrateUncertaintyParams { InventoryId = SharedItems.Instance.CurrentInventory.InventoryId, IpccCategory = SharedItems.Instance.IpccCategory };
            IWorksheet incineration = WSManager.CreateWSByName("worksheet_4C1_1");
            incineration.SaveAdUncertainties(new AdLimits { LowerLimit = -10, UpperLimit = 10 }, param);
            ws.SaveAdUncertainties(new AdLimits { LowerLimit = -20, UpperLimit = 20 }, param);
            AdLimits limits = new AdLimits();
            incineration.FillAdUncertainties(limits, param);
            // The incineration sheet still reads 10 after the liquid-waste sheet saved 20, so each
            // sheet's save does not overwrite the other's.
            Assert.Equal(10.0, limits.UpperLimit, 9);
        }

        [Fact]
        public void Incineration4C1_1()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_4C1_1", "4.C.1", GasId.CO2, out table);
            table.AcceptChanges();
            // Rows for components 12 and 14 already exist in the loaded table; SetRow edits them
            // rather than adding rows.
            SetRow(table.Select("component_id = 12")[0], "amount_incinerated", 10.0, "dry_matter_content", 0.9,
                "carbon_fraction", 0.5, "carbon_fraction_fossil", 0.9, "factor", 1.0);
            SetRow(table.Select("component_id = 14")[0], "amount_incinerated", 2.0, "dry_matter_content", 0.9,
                "carbon_fraction", 0.6, "carbon_fraction_fossil", 0.4, "factor", 1.0);
            ws.SaveIpccDataTable(table);

            // Both edited rows persisted, and no other component row has an amount above zero.
            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_4C1_1").Select("amount_incinerated > 0").Length);
            // Dry matter weight: (10 * 0.9 * 0.5 * 0.9 * 1 + 2 * 0.9 * 0.6 * 0.4 * 1) * 44 / 12 = 4.482 * 44 / 12 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "4.C.1" }, GasId.CO2);
            Assert.Equal(4.482 * 44 / 12, emission.ToGg().Value, 9);
        }

        [Fact]
        public void OpenBurningPopulation4C2_1()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_4C2_1", "4.C.2", GasId.CO2, out table);
            // Each row is a population group with its own fractions; the totals are worked out in
            // the comment below.
            AddRow(table, "population", 1000000.0, "p_fract", 0.3, "msw_p", 0.5, "b_fract", 0.6);
            AddRow(table, "population", 500000.0, "p_fract", 0.2, "msw_p", 0.4, "b_fract", 0.5);
            ws.SaveIpccDataTable(table);

            // A count of 2 shows the table starts empty and that both rows were stored.
            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_4C2_1").Rows.Count);
            // With the amount of waste (wet weight) chosen, the MSW burned = sum of P * Pfrac * MSWp * Bfrac * 365 / 10^6:
            // 1e6 * 0.3 * 0.5 * 0.6 * 365 / 1e6 + 5e5 * 0.2 * 0.4 * 0.5 * 365 / 1e6 = 32.85 + 7.3 = 40.15 Gg
            Open("worksheet_4C2_2", "4.C.2", GasId.CO2, out table);
            CalculationType wetWeight = null;
            // The callback keeps the calculation type whose abbreviation is "AMW", among those
            // listed for this category, worksheet and gas.
            Managers.MngExtendedCalcType.FillCalculationType(ct => { if (ct.Abbreviation == "AMW") wetWeight = ct; }, "4.C.2", "worksheet_4C2_2", GasId.CO2);
            // Stores the choice for the current inventory. The reopen below then shows the amount
            // computed from the population sheet.
            Managers.MngExtendedCalcType.UpdateSelectedCalculationType(SharedItems.Instance.CurrentInventory.InventoryId, "4.C.2", "worksheet_4C2_2", GasId.CO2, wetWeight);
            Open("worksheet_4C2_2", "4.C.2", GasId.CO2, out table);
            // Row 17 carries the computed 40.15 Gg.
            Assert.Equal(40.15, (double)table.Select("waste_component_id = 17")[0]["amount"], 9);
        }

        [Fact]
        public void OpenBurning4C2_2()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_4C2_2", "4.C.2", GasId.CH4, out table);
            table.AcceptChanges();
            // Edits existing rows with gas_id 2 for components 3 and 16. The same 6500 factor
            // makes the CH4 total simply 11 Gg times 6500.
            SetRow(table.Select("gas_id = 2 AND waste_component_id = 3")[0], "amount", 10.0, "factor", 6500.0);
            SetRow(table.Select("gas_id = 2 AND waste_component_id = 16")[0], "amount", 1.0, "factor", 6500.0);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_4C2_2").Select("gas_id = 2 AND factor = 6500").Length);
            // Dry matter weight: MSW components and other waste, (10 + 1) Gg * 6500 kg/Gg = 71500 kg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "4.C.2" }, GasId.CH4);
            // 71500 kg is 0.0715 Gg, since 1 Gg is 10^6 kg.
            Assert.Equal(0.0715, emission.ToGg().Value, 9);
        }

        [Fact]
        public void DomesticWastewaterTow4D1()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_4D1_Tow", "4.D.1", GasId.CH4, out table);
            AddRegions(table);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_4D1_Tow").Rows.Count);
            // TOW = P * BOD * 0.001 * I * 365: 1000 * 60 * 0.001 * 1.25 * 365 = 27375 and 500 * 40 * 0.001 * 365 = 7300 kg BOD
            DataTable tow = ((ws4D1_Emissions)WSManager.CreateWSByName("worksheet_4D1_Emissions")).GetTowTable();
            Assert.Equal(27375.0, (double)tow.Rows[0]["tow"], 9);
            // The rural i_factor of 1.0 leaves its TOW at P * BOD * 0.001 * 365.
            Assert.Equal(7300.0, (double)tow.Rows[1]["tow"], 9);
        }

        [Fact]
        public void DomesticWastewaterEF4D1()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_4D1_EF", "4.D.1", GasId.CH4, out table);
            AddSystems(table);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_4D1_EF").Rows.Count);
            // EF = B0 * MCF: 0.6 * 0.8 = 0.48 and 0.6 * 0.1 = 0.06 kg CH4/kg BOD
            IpccEfTable ef = new IpccEfTable();
            // Like the TOW table, the EF table is built by the emissions sheet from the EF sheet's
            // saved rows. fillEFTable gets null as its second argument.
            IWorksheet emissions = WSManager.CreateWSByName("worksheet_4D1_Emissions");
            emissions.InitializeEFTable(ef);
            emissions.fillEFTable(ef, null);
            Assert.Equal(0.48, (double)ef.Rows[0]["ef"], 9);
            Assert.Equal(0.06, (double)ef.Rows[1]["ef"], 9);
        }

        [Fact]
        public void DomesticWastewaterEmissions4D1()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_4D1_Tow", "4.D.1", GasId.CH4, out table);
            AddRegions(table);
            ws.SaveIpccDataTable(table);
            ws = Open("worksheet_4D1_EF", "4.D.1", GasId.CH4, out table);
            AddSystems(table);
            ws.SaveIpccDataTable(table);
            // Both inputs are saved first, so the emissions sheet can link its rows to their
            // record ids.
            ws = Open("worksheet_4D1_Emissions", "4.D.1", GasId.CH4, out table);
            DataTable tow = ((ws4D1_Emissions)ws).GetTowTable();
            // tow_id and ef_id are record_id values read from the tow and EF tables the emissions
            // sheet builds.
            AddRow(table, "tow_id", tow.Rows[0]["record_id"], "ef_id", Systems(ws, 0), "Ui", 0.6, "Tij", 0.5);
            // Only the second row removes sludge (300) and recovered CH4 (10 kg), so only it shows
            // both subtractions.
            AddRow(table, "tow_id", tow.Rows[1]["record_id"], "ef_id", Systems(ws, 1), "Ui", 0.4, "Tij", 1.0, "sludge", 300.0, "recovery", 10.0);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_4D1_Emissions").Rows.Count);
            // Ui * Tij * EF * (TOW - S) - R: 0.6 * 0.5 * 0.48 * 27375 + 0.4 * 1 * 0.06 * (7300 - 300) - 10 = 3942 + 158 = 4100 kg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "4.D.1" }, GasId.CH4);
            Assert.Equal(0.0041, emission.ToGg().Value, 9);
        }

        [Fact]
        public void DomesticWastewaterTier2_4D1()
        {
            IpccDataTable table;
            // Tier 2 takes EF and TOW as entered, so the 4100 kg check matches the Tier 1 chain of
            // the previous test.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_4D1_t2", "4.D.1", GasId.CH4, out table);
            AddRow(table, "income_group", "Urban high", "treatment_type", "Septic system", "Ui", 0.6, "Tij", 0.5, "ef_value", 0.48, "tow", 27375.0);
            AddRow(table, "income_group", "Rural", "treatment_type", "Latrine", "Ui", 0.4, "Tij", 1.0, "ef_value", 0.06, "tow", 7300.0,
                "sludge", 300.0, "recovery", 10.0);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_4D1_t2").Rows.Count);
            // 0.6 * 0.5 * 0.48 * 27375 + 0.4 * 1 * 0.06 * (7300 - 300) - 10 = 3942 + 158 = 4100 kg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "4.D.1" }, GasId.CH4);
            Assert.Equal(0.0041, emission.ToGg().Value, 9);
        }

        [Fact]
        public void DomesticWastewaterEffluentNitrogen4D1()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_4D1_eff1", "4.D.1", GasId.N2O, out table);
            // The first row subtracts 500 kg N in sludge; the second has no sludge entry.
            AddEffluent(table);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_4D1_eff1").Rows.Count);
            // N effluent = P * Protein * Fnpr * Fnon-con * Find-com - Nsludge:
            // 1000 * 25 * 0.16 * 1.1 * 1.25 - 500 = 5000 and 2000 * 20 * 0.16 * 1.1 * 1.25 = 8800 kg N
            IpccDataTable effluent;
            // The second effluent sheet shows the nitrogen effluent computed from the first
            // sheet's saved rows, one row per row and in the same order.
            Open("worksheet_4D1_eff2", "4.D.1", GasId.N2O, out effluent);
            Assert.Equal(5000.0, (double)effluent.Rows[0]["effluent"], 9);
            Assert.Equal(8800.0, (double)effluent.Rows[1]["effluent"], 9);
        }

        [Fact]
        public void DomesticWastewaterN2O4D1()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_4D1_eff1", "4.D.1", GasId.N2O, out table);
            AddEffluent(table);
            ws.SaveIpccDataTable(table);
            ws = Open("worksheet_4D1_eff2", "4.D.1", GasId.N2O, out table);
            // Only the first row gets 10 kg N2O from wastewater plants; both rows use EF 0.005.
            table.Rows[0]["ef_value"] = 0.005;
            table.Rows[0]["ww_plants"] = 10.0;
            table.Rows[1]["ef_value"] = 0.005;
            ws.SaveIpccDataTable(table);

            Assert.Equal(10.0, (double)TestDatabase.Reload(ws, "worksheet_4D1_eff2").Rows[0]["ww_plants"], 9);
            // (5000 + 8800) * 0.005 * 44 / 28 - 10 kg N2O
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "4.D.1" }, GasId.N2O);
            // 44/28 turns N into N2O: 69 kg N * 44/28 - 10 ≈ 98.43 kg, which is about 9.843e-5 Gg.
            // Hence 12 decimal places rather than 9.
            Assert.Equal((13800 * 0.005 * 44 / 28 - 10) / 1e6, emission.ToGg().Value, 12);
        }

        [Fact]
        public void IndustrialWastewaterSectors4D2_1()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_4D2_1", "4.D.2", GasId.CH4, out table);
            AddSectors(table);
            ws.SaveIpccDataTable(table);

            // Two sector rows were stored, and each one makes the 4D2_3 sheet create an emission
            // row.
            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_4D2_1").Rows.Count);
            // Each sector gets its emission row with TOW = P * W * COD: 1000 * 6.3 * 2.9 = 18270 and 500 * 7 * 2.7 = 9450 kg COD
            Open("worksheet_4D2_3", "4.D.2", GasId.CH4, out table);
            Assert.Equal(18270.0, (double)table.Rows[0]["tow"], 9);
            Assert.Equal(9450.0, (double)table.Rows[1]["tow"], 9);
        }

        [Fact]
        public void IndustrialWastewaterTreatment4D2_2()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_4D2_2", "4.D.2", GasId.CH4, out table);
            AddTreatments(table);
            ws.SaveIpccDataTable(table);

            table = TestDatabase.Reload(ws, "worksheet_4D2_2");
            Assert.Equal(2, table.Rows.Count);
            // The second treatment row keeps its MCF of 0.3 after saving and reloading.
            Assert.Equal(0.3, (double)table.Rows[1]["mcf"], 9);
        }

        [Fact]
        public void IndustrialWastewaterEmissions4D2_3()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_4D2_1", "4.D.2", GasId.CH4, out table);
            AddSectors(table);
            ws.SaveIpccDataTable(table);
            ws = Open("worksheet_4D2_2", "4.D.2", GasId.CH4, out table);
            AddTreatments(table);
            ws.SaveIpccDataTable(table);
            // Record ids are read from the table after its save and become the treatment links on
            // the emission rows.
            object anaerobic = table.Rows[0]["record_id"], lagoon = table.Rows[1]["record_id"];
            ws = Open("worksheet_4D2_3", "4.D.2", GasId.CH4, out table);
            table.Rows[0]["treatment_type_id"] = anaerobic;
            // Only the first row removes 270 kg COD as sludge and subtracts 100 kg recovered.
            table.Rows[0]["sludge_removed"] = 270.0;
            table.Rows[0]["recovered"] = 100.0;
            table.Rows[1]["treatment_type_id"] = lagoon;
            ws.SaveIpccDataTable(table);

            // EF after reload is B0 * MCF of the anaerobic reactor: 0.25 * 0.8 = 0.2.
            Assert.Equal(0.2, (double)TestDatabase.Reload(ws, "worksheet_4D2_3").Rows[0]["ef"], 9);
            // (TOW - S) * B0 * MCF - R: (18270 - 270) * 0.25 * 0.8 - 100 + 9450 * 0.25 * 0.3 = 3500 + 708.75 = 4208.75 kg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "4.D.2" }, GasId.CH4);
            Assert.Equal(0.00420875, emission.ToGg().Value, 12);
        }

        [Fact]
        public void IndustrialWastewaterRowsWithoutTreatmentAndTheirKeysAreCopied4D2_3()
        {
            IpccDataTable table;
            IWorksheet sectors = TestDatabase.OpenWorksheet("worksheet_4D2_1", "4.D.2", GasId.CH4, out table);
            AddSectors(table);
            sectors.SaveIpccDataTable(table);
            IWorksheet treatments = Open("worksheet_4D2_2", "4.D.2", GasId.CH4, out table);
            AddTreatments(table);
            treatments.SaveIpccDataTable(table);
            object anaerobic = table.Rows[0]["record_id"];
            IWorksheet ws = Open("worksheet_4D2_3", "4.D.2", GasId.CH4, out table);
            // Only the first row gets a treatment, plus notation key NE. The second row has no
            // treatment at all.
            SetRow(table.Rows[0], "treatment_type_id", anaerobic, "e_nk", "NE");
            ws.SaveIpccDataTable(table);
            Inventory year2 = new Inventory();
            year2.Year = 2021;
            // A 2021 inventory is inserted, and then each of the three sheets copies its data from
            // the current inventory into it.
            year2.Insert();
            foreach (IWorksheet copied in new[] { sectors, treatments, ws })
                copied.CopyInventoryData(SharedItems.Instance.CurrentInventory, year2);

            SharedItems.Instance.CurrentInventory.Copy(year2);
            // The reload must show both emission rows, the one without treatment included, and the
            // NE key on the first.
            table = TestDatabase.Reload(ws, "worksheet_4D2_3");
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("NE", table.Rows[0]["e_nk"]);
        }

        [Fact]
        public void IndustrialWastewaterTier2_4D2()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_4D2_t2", "4.D.2", GasId.CH4, out table);
            // As in the Tier 1 chain, but EF is entered directly (0.2 and 0.075), so both tiers
            // must give 4208.75 kg.
            AddRow(table, "sector", "Beer & malt", "treatment_type", "Anaerobic reactor", "ef_value", 0.2, "tow", 18270.0,
                "sludge_removed", 270.0, "recovered", 100.0);
            AddRow(table, "sector", "Dairy products", "treatment_type", "Anaerobic shallow lagoon", "ef_value", 0.075, "tow", 9450.0);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_4D2_t2").Rows.Count);
            // (18270 - 270) * 0.2 - 100 + 9450 * 0.075 = 3500 + 708.75 = 4208.75 kg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "4.D.2" }, GasId.CH4);
            Assert.Equal(0.00420875, emission.ToGg().Value, 12);
        }

        /// <summary>
        /// Urban row with i_factor 1.25 and rural row with 1.0, giving TOW 27375 and 7300 kg BOD.
        /// </summary>
        private static void AddRegions(IpccDataTable table)
        {
            AddRow(table, "region", "Urban", "population", 1000.0, "bod", 60.0, "i_factor", 1.25);
            AddRow(table, "region", "Rural", "population", 500.0, "bod", 40.0, "i_factor", 1.0);
        }

        /// <summary>
        /// EF of each system is B0 * MCF: 0.48 for the treated system and 0.06 for the untreated
        /// one.
        /// </summary>
        private static void AddSystems(IpccDataTable table)
        {
            AddRow(table, "system_type", "Treated system", "custom_name", "Anaerobic deep lagoon", "b0", 0.6, "mcf", 0.8);
            AddRow(table, "system_type", "Untreated system", "custom_name", "Sea, river and lake discharge", "b0", 0.6, "mcf", 0.1);
        }

        /// <summary>
        /// Builds the given sheet's EF table and returns the record_id at index. Row order follows
        /// the order the systems were added.
        /// </summary>
        private static object Systems(IWorksheet ws, int index)
        {
            IpccEfTable ef = new IpccEfTable();
            ws.InitializeEFTable(ef);
            ws.fillEFTable(ef, null);
            return ef.Rows[index]["record_id"];
        }

        /// <summary>
        /// Only the first row carries n_sludge (500), which is subtracted from its nitrogen
        /// effluent.
        /// </summary>
        private static void AddEffluent(IpccDataTable table)
        {
            AddRow(table, "population", 1000.0, "protein", 25.0, "f_npr", 0.16, "f_noncon", 1.1, "f_indcom", 1.25, "n_sludge", 500.0);
            AddRow(table, "population", 2000.0, "protein", 20.0, "f_npr", 0.16, "f_noncon", 1.1, "f_indcom", 1.25);
        }

        /// <summary>
        /// TOW is product * wastewater * COD: 18270 and 9450 kg COD.
        /// </summary>
        private static void AddSectors(IpccDataTable table)
        {
            AddRow(table, "sector", "Beer & malt", "product", 1000.0, "ww_generated", 6.3, "cod", 2.9);
            AddRow(table, "sector", "Dairy products", "product", 500.0, "ww_generated", 7.0, "cod", 2.7);
        }

        /// <summary>
        /// Both treatments use B0 0.25; with MCF 0.8 and 0.3 they give EF 0.2 and 0.075.
        /// </summary>
        private static void AddTreatments(IpccDataTable table)
        {
            AddRow(table, "treatment_type", "Anaerobic reactor", "b0", 0.25, "mcf", 0.8);
            AddRow(table, "treatment_type", "Centralized, aerobic treatment plant", "b0", 0.25, "mcf", 0.3);
        }

        /// <summary>
        /// CH4 of 2020 from the bulk MSW of SetUpDisposal: 5 (1 - e^-0.2) * 16 / 12 * 0.5 Gg.
        /// </summary>
        private static readonly double Bulk2020 = 5 * (1 - System.Math.Exp(-0.2)) * 16 / 12 * 0.5;

        /// <summary>
        /// Solid waste disposal from 2018 on as a user enters it: 100 Gg of MSW a year, 50 % of it to
        /// managed anaerobic sites (MCF 1), deposits of 10 Gg paper a year (and 2 Gg sludge without bulk
        /// MSW); bulk MSW (DOC 0.2, k 0.1) or its components (paper: DOC 0.4, k 0.06); no oxidation. Gives the
        /// results worksheet.
        /// </summary>
        private static IWorksheet SetUpDisposal(int bulkMsw, bool openRecovery = true)
        {
            // OpenWasteParameters opens the test's first worksheet, so SetUpDisposal has to run
            // before any other database step of a test.
            WasteParameters parameters = OpenWasteParameters();
            parameters.StartingYear = 2018;
            // 1 selects bulk MSW and 0 the component mode. The sludge deposits below also depend
            // on this value.
            parameters.BulkMSW = bulkMsw;
            parameters.ActivityData = 1;
            parameters.DocBulkMSW = 0.2;
            parameters.MgrBulkMSW = 0.1;
            parameters.DocPaperWaste = 0.4;
            parameters.MgrPaperWaste = 0.06;
            // No oxidation, so the methane emitted equals generated minus recovered.
            parameters.OxidationFactor = 0;
            new WasteParameterProvider().SaveChanges(parameters);

            IpccDataTable table;
            ws4A_MSW msw = (ws4A_MSW)Open("worksheet_4A_MSW", "4.A", GasId.CH4, out table);
            // Only 2018 to 2020 get MSW, which matches StartingYear 2018: 100 Gg at 50 % gives 50
            // Gg deposited each year.
            foreach (DataRow row in table.Select("year >= 2018 AND year <= 2020"))
            {
                row["total_msw"] = 100.0;
                row["perc_to_swds"] = 50.0;
            }
            msw.SaveIpccDataTable(table);
            DataTable industrial = new DataTable();
            // The industrial table is set up and filled but never saved here.
            msw.InitializeIndustrialDataTable(industrial);
            msw.FillIndustrialWorksheetData(industrial);

            IWorksheet ws = Open("worksheet_4A_MCF", "4.A", GasId.CH4, out table);
            // Header rows are skipped. The BaseMCF row gets MCF 1.0 at swds3, and each year row
            // puts 100 % there.
            foreach (DataRow row in table.Select("composition_type_id = 1 AND row_type <> " + (int)ws4A_MCF.RowType.Header))
                row["swds3"] = (ws4A_MCF.RowType)row["row_type"] == ws4A_MCF.RowType.BaseMCF ? 1.0 : 100.0;
            ws.SaveIpccDataTable(table);
            ws = Open("worksheet_4A_deposit", "4.A", GasId.CH4, out table);
            foreach (DataRow row in table.Select("year >= 2018 AND year <= 2020"))
            {
                row["paper"] = 10.0;
                // bulkMsw 0 gives 2.0 Gg of sludge a year and 1 gives 0.0.
                row["sludge"] = 2.0 * (1 - bulkMsw);
            }
            ws.SaveIpccDataTable(table);
            // When the recovery sheet is opened, it is filled from the parameters but not saved.
            if (openRecovery)
            {
                ws = Open("worksheet_4A_recovery", "4.A", GasId.CH4, out table);
                ((ws4A_Recovery)ws).FillWorksheetData(table, parameters);
            }
            // Opening the results sheet last leaves SharedItems on it for callers.
            return Open("worksheet_4A_results", "4.A", GasId.CH4, out table);
        }

        /// <summary>
        /// The first-order decay rows of a component of MSW (composition type 1).
        /// </summary>
        private static DataTable Calc(int componentId)
        {
            IpccDataTable table;
            // The reloaded table is set up and filled in memory for one component; the calculation
            // sheet saves nothing here.
            ws4A_Calc ws = (ws4A_Calc)Open("worksheet_4A_calc", "4.A", GasId.CH4, out table);
            // The component is looked up by id within composition type 1 of the waste code list.
            WasteCompositionComponent component = new CodeListManager<WasteCompositionType, int>(
                new Code_Lists.Common.CodeListInitializerWaste().WasteCompositionTypeInitializer).GetItem(1).GetComponentById(componentId);
            ws.InitializeIpccDataTable(table);
            ws.FillWorksheetData(table, new WasteParameterProvider().GetWasteParameters(SharedItems.Instance.Country.Code), component);
            return table;
        }

        /// <summary>
        /// A new database with the waste parameters a new inventory gets.
        /// </summary>
        private static WasteParameters OpenWasteParameters()
        {
            IpccDataTable table;
            // This is the test's first worksheet, opened through TestDatabase.OpenWorksheet.
            IWorksheet ws = TestDatabase.OpenWorksheet("waste_parameters", "4.A", GasId.CH4, out table);
            ((IInventoryDataManager)ws).InitializeInventoryData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);
            // InitializeInventoryData has written the inventory's defaults, which are read back
            // here by country code.
            return new WasteParameterProvider().GetWasteParameters(SharedItems.Instance.Country.Code);
        }

        /// <summary>
        /// Opens another worksheet on the database the test opened, as the worksheets window does.
        /// </summary>
        private static IWorksheet Open(string worksheet, string ipccCode, short gasId, out IpccDataTable table)
        {
            // The category, gas and worksheet name are set before CreateWSByName, so the new
            // worksheet is created with this selection in place.
            SharedItems.Instance.IpccCategory = Managers.MngIpccCategory.GetItem(ipccCode);
            SharedItems.Instance.Gas = Managers.MngGas.GetItem(gasId);
            SharedItems.Instance.Worksheet = worksheet;
            IWorksheet ws = WSManager.CreateWSByName(worksheet);
            // Reload fills the table from the database.
            table = TestDatabase.Reload(ws, worksheet);
            // After AcceptChanges every loaded row is Unchanged, so later saves see only the
            // test's own edits and additions.
            table.AcceptChanges();
            return ws;
        }

        /// <summary>
        /// Sets the given column/value pairs of a row.
        /// </summary>
        private static void SetRow(DataRow row, params object[] values)
        {
            // Values come in name/value pairs. An odd count makes values[i + 1] throw
            // IndexOutOfRangeException, and a non-string name throws InvalidCastException.
            for (int i = 0; i < values.Length; i += 2)
                row[(string)values[i]] = values[i + 1];
        }

        /// <summary>
        /// Adds a row with the given column/value pairs.
        /// </summary>
        private static void AddRow(IpccDataTable table, params object[] values)
        {
            // NewRow gives the table's columns and defaults. Columns not named in values keep
            // those defaults.
            DataRow row = table.NewRow();
            for (int i = 0; i < values.Length; i += 2)
                row[(string)values[i]] = values[i + 1] ?? System.DBNull.Value;
            // The row is added in the Added state, which is how new rows reach SaveIpccDataTable.
            table.Rows.Add(row);
        }
    }
}
