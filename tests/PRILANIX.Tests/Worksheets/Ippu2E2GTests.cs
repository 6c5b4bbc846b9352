/*
 * Each test opens one worksheet through TestDatabase, fills its table with AddRow or SetValues,
 * saves it with SaveIpccDataTable, reads it back to check that the save held, and then checks the
 * 2020 emission of one gas against a figure traced by hand. Worksheet selection and the 2.F gas
 * data objects work through the shared state in SharedItems: inventory, category, gas and
 * worksheet name. The 2.E tier 2 tests use Open2ETier2, which saves plant rows in the manager
 * before opening the worksheet that uses them. Some worksheets come prefilled from the inventory
 * through OpenPrefilled. The 2.F tests save year-based gas data first and read the table
 * afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Xunit;

namespace PRILANIX.Tests.Worksheets
{
    /// <summary>
    /// IPPU worksheets 2.E to 2.G: rows saved and loaded through the worksheet's own save path,
    /// and the emissions it computes from them.
    /// </summary>
    public class Ippu2E2GTests
    {
        /// <summary>
        /// Takes alternating column-name and value pairs. Each name must be a string, and the count
        /// must be even, because an odd count makes the read at i + 1 run past the end of the
        /// array.
        /// </summary>
        private static DataRow AddRow(DataTable table, params object[] columnsAndValues)
        {
            // Columns that are not named keep the default NewRow gives them, so a row can leave
            // optional inputs unset, as several tests below do.
            DataRow row = table.NewRow();
            for (int i = 0; i < columnsAndValues.Length; i += 2)
                row[(string)columnsAndValues[i]] = columnsAndValues[i + 1];
            // The row joins the table in the Added state only after all pairs are set, so the save
            // sees it as a new row with its values complete.
            table.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// Opens a worksheet whose rows are set up with the inventory (as a new inventory sets them up
        /// for every worksheet), loaded as the worksheets window loads it.
        /// </summary>
        private static IWorksheet OpenPrefilled(string worksheet, string ipccCode, short gasId, out IpccDataTable table)
        {
            // The table returned here is replaced below by the one read after the inventory setup.
            IWorksheet ws = TestDatabase.OpenWorksheet(worksheet, ipccCode, gasId, out table);
            // Creates the worksheet's starting rows for the current inventory. The tests using
            // this helper then edit those rows instead of adding their own.
            ws.InitializeInventoryData(SharedItems.Instance.CurrentInventory);
            // Reads the rows back as stored, so the table holds what the setup wrote rather than
            // what OpenWorksheet first returned.
            table = TestDatabase.Reload(ws, worksheet);
            // Marks every row Unchanged, so a later save only acts on the cells the test edits.
            table.AcceptChanges();
            return ws;
        }

        /// <summary>
        /// Always computes for 2020 and for a single category, then converts to Gg. The expected
        /// values are therefore kg / 1,000,000 or t / 1,000; for example, 596 kg is asserted as
        /// 0.000596.
        /// </summary>
        private static double EmissionGg(IWorksheet ws, string ipccCode, short gasId)
        {
            return ws.ComputeEmissions(2020, new ArrayList { ipccCode }, gasId).ToGg().Value;
        }

        [Fact]
        public void ElectronicsTier1_2E()
        {
            IpccDataTable table;
            // Opens the 2.E.1 worksheet with CF4 as the current gas. The rows below are added to
            // the empty table it returns.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2E", "2.E.1", GasId.CF4, out table);

            AddRow(table, "gas_id", GasId.CF4, "man_capacity", 0.01, "appcu_fraction", 0.5, "ef_value", 0.9);
            // The C2F6 row counts toward the saved rows but not toward the CF4 figure asserted
            // below.
            AddRow(table, "gas_id", GasId.C2F6, "man_capacity", 0.01, "appcu_fraction", 0.5, "ef_value", 1.0);
            ws.SaveIpccDataTable(table);

            // Two rows read back means both gases were saved as separate rows.
            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2E").Rows.Count);
            // CF4: 0.5 * 0.01 Gm2 * 1 (pv fraction) * 0.9 kg/m2 = 0.0045 Tg = 4.5 Gg (the view's
            // emissions, in Gg CO2 equivalent, are this product * 1000 * GWP)
            Assert.Equal(4.5, EmissionGg(ws, "2.E.1", GasId.CF4), 9);
        }

        /// <summary>
        /// Opens the tier 2 plant manager of 2.E.1 in the given tier (3 = 2a, 4 = 2b) with CF4 used in
        /// plants A and B, and then the worksheet of the same category and tier.
        /// </summary>
        private static IWorksheet Open2ETier2(string worksheet, short tierId, short gasId, out IpccDataTable table)
        {
            // The plant manager is opened first in every case, because the tier 2 worksheets get
            // their plants from it.
            IWorksheet manager = TestDatabase.OpenWorksheet("worksheet_2E_manager", "2.E.1", GasId.CF4, out table);
            // The tier must change for the rows below to match. A refused change fails here,
            // before any row is written.
            Assert.True(SharedItems.Instance.IpccCategory.ChangeTier(Managers.MngTier.GetItem(tierId)));
            // The manager is read again after the tier change, so the table matches the chosen
            // tier.
            table = TestDatabase.Reload(manager, "worksheet_2E_manager");
            // Tier 3 takes whole-plant totals. Tier 4 splits consumption and abatement into
            // etching and CVD columns.
            if (tierId == 3)
            {
                // Plant A carries the heel 0.1 and the abatement pair 0.5 × 0.9 used in the
                // traces. Plant B has zeros, so its emission is only consumption × (1 − use rate).
                AddRow(table, "plant", "A", "gas_id", GasId.CF4, "heel", 0.1, "cons_total", 1000.0, "ec_total", 0.5, "dec_total", 0.9);
                AddRow(table, "plant", "B", "gas_id", GasId.CF4, "heel", 0.0, "cons_total", 500.0, "ec_total", 0.0, "dec_total", 0.0);
            }
            else
            {
                // Only A uses CVD (200). With zero abatement for CVD, its factor is 1 in the tier
                // 2b traces.
                AddRow(table, "plant", "A", "gas_id", GasId.CF4, "heel", 0.1, "cons_etching", 1000.0, "cons_cvd", 200.0,
                       "ec_etching", 0.5, "dec_etching", 0.9, "ec_cvd", 0.0, "dec_cvd", 0.0);
                AddRow(table, "plant", "B", "gas_id", GasId.CF4, "heel", 0.0, "cons_etching", 500.0, "cons_cvd", 0.0,
                       "ec_etching", 0.0, "dec_etching", 0.0, "ec_cvd", 0.0, "dec_cvd", 0.0);
            }
            // Saved before the other worksheet is created. The tests below find plants A and B in
            // that worksheet's rows after this save.
            manager.SaveIpccDataTable(table);
            // The manager itself was asked for, so no second worksheet is opened.
            if (worksheet == "worksheet_2E_manager")
                return manager;

            // CreateWSByName takes only the name, so the gas and worksheet name are set on
            // SharedItems first.
            SharedItems.Instance.Gas = Managers.MngGas.GetItem(gasId);
            SharedItems.Instance.Worksheet = worksheet;
            IWorksheet ws = WSManager.CreateWSByName(worksheet);
            table = TestDatabase.Reload(ws, worksheet);
            // loaded as the worksheets window loads it: the rows are unchanged until edited
            table.AcceptChanges();
            return ws;
        }

        private static IEnumerable<DataRow> ByProduct(DataTable table, short gasId)
        {
            // The cast assumes every row's bp_gas holds a Gas object. The list is built once, so
            // callers iterate a fixed set while editing the rows.
            return table.Rows.Cast<DataRow>().Where(r => ((Gas)r["bp_gas"]).Id == gasId).ToList();
        }

        [Fact]
        public void ElectronicsPlantManager2E()
        {
            IpccDataTable table;
            // With the manager's own name, the helper returns the manager after saving plants A
            // and B in tier 3.
            IWorksheet ws = Open2ETier2("worksheet_2E_manager", 3, GasId.CF4, out table);

            table = TestDatabase.Reload(ws, "worksheet_2E_manager");
            Assert.Equal(2, table.Rows.Count);
            // Select gives an array, and [0] fails if the saved plant A row was not read back.
            Assert.Equal(1000.0, (double)table.Select("plant = 'A'")[0]["cons_total"]);
            // the manager only holds the plants' data; its own emissions are zero
            Assert.Equal(0.0, EmissionGg(ws, "2.E.1", GasId.CF4));

            // deleting plant B keeps the by-product rows of another inventory
            TestDatabase.Insert("INSERT INTO worksheet_2E_manager_bp (inventory_id, ipcc_code, plant, gas_id) VALUES (?, '2.E.1', 'X', ?)",
                                SharedItems.Instance.CurrentInventory.InventoryId + 1, GasId.C2F6);
            // After this, the reloaded rows count as unchanged, so the save below acts only on the
            // deletion of plant B. The row inserted just above belongs to the next inventory id,
            // not the current one.
            table.AcceptChanges();
            // Delete only marks the row; it stays in the table as Deleted, so the save can see
            // which plant went.
            table.Select("plant = 'B'")[0].Delete();
            ws.SaveIpccDataTable(table);
            // Counts straight from the database rather than through the worksheet, which reads
            // only the current inventory's rows.
            System.Data.Common.DbCommand cmd = DatabaseManager.Instance.CommandFactory.getDbCommand();
            cmd.CommandText = "SELECT COUNT(*) FROM worksheet_2E_manager_bp WHERE plant = 'X'";
            // One remaining row means the deletion of plant B left the other inventory's plant X
            // untouched.
            Assert.Equal(1, System.Convert.ToInt32(DatabaseManager.Instance.CommandExecutor.executeScalar(cmd)));
        }

        [Fact]
        public void ElectronicsTier2a_2E()
        {
            IpccDataTable table;
            // Tier 3 opens the 2a worksheet. Its table already holds the two plants saved in the
            // manager.
            IWorksheet ws = Open2ETier2("worksheet_2E_t2a", 3, GasId.CF4, out table);

            Assert.Equal(2, table.Rows.Count);
            // Use rates are entered here, while the heel and abatement of each plant come from the
            // manager rows.
            table.Select("plant = 'A'")[0]["use_rate"] = 0.2;
            table.Select("plant = 'B'")[0]["use_rate"] = 0.6;
            ws.SaveIpccDataTable(table);

            // Reading back plant B's rate shows the save kept the values entered on this
            // worksheet.
            Assert.Equal(0.6, (double)TestDatabase.Reload(ws, "worksheet_2E_t2a").Select("plant = 'B'")[0]["use_rate"]);
            // A: 1000 * (1 - 0.2) * (1 - 0.1) * (1 - 0.5 * 0.9) = 396; B: 500 * 0.4 = 200; 596 kg
            Assert.Equal(0.000596, EmissionGg(ws, "2.E.1", GasId.CF4), 12);
        }

        [Fact]
        public void ElectronicsTier2aByProducts2E()
        {
            IpccDataTable table;
            // Returns the by-product manager after plants A and B are saved, so its table lists
            // the by-product gases per plant.
            IWorksheet ws = Open2ETier2("worksheet_2E_manager_bp", 3, GasId.CF4, out table);

            // by-product gases of the plants that the manager doesn't list: C2F6, C3F8, HFC-23
            Assert.Equal(6, table.Select("m_record_id IS NULL").Length);
            // Only plant A's rows without m_record_id get a destruction fraction. Those are three
            // of the six counted above.
            foreach (DataRow r in table.Select("plant = 'A' AND m_record_id IS NULL"))
                r["dec_total"] = 0.8;
            ws.SaveIpccDataTable(table);
            // The first of plant A's rows is enough, since all three were set to the same value.
            Assert.Equal(0.8, (double)TestDatabase.Reload(ws, "worksheet_2E_manager_bp").Select("plant = 'A' AND m_record_id IS NULL")[0]["dec_total"]);
            // The by-product manager holds data only, so it yields no C2F6 emission.
            Assert.Equal(0.0, EmissionGg(ws, "2.E.1", GasId.C2F6));

            // The worksheet name is set before creating the worksheet, as Open2ETier2 does.
            SharedItems.Instance.Worksheet = "worksheet_2E_t2a_bpg";
            ws = WSManager.CreateWSByName("worksheet_2E_t2a_bpg");
            table = TestDatabase.Reload(ws, "worksheet_2E_t2a_bpg");
            // After this, only the emission factors set below count as changes.
            table.AcceptChanges();
            // Only C2F6 by-product rows get a factor, so the other by-product gases stay at their
            // defaults.
            foreach (DataRow r in ByProduct(table, GasId.C2F6))
                r["ef_value"] = 0.1;
            ws.SaveIpccDataTable(table);

            // Six rows, one per plant and by-product gas, read back after the save.
            Assert.Equal(6, TestDatabase.Reload(ws, "worksheet_2E_t2a_bpg").Rows.Count);
            // C2F6 from CF4: A: 1000 * 0.1 * (1 - 0.1) * (1 - 0.5 * 0.8) = 54; B: 500 * 0.1 = 50; 104 kg
            Assert.Equal(0.000104, EmissionGg(ws, "2.E.1", GasId.C2F6), 12);
        }

        [Fact]
        public void ElectronicsTier2b_2E()
        {
            IpccDataTable table;
            // Tier 4 opens the 2b worksheet, with consumption split into etching and CVD in the
            // manager.
            IWorksheet ws = Open2ETier2("worksheet_2E_t2b", 4, GasId.CF4, out table);

            Assert.Equal(2, table.Rows.Count);
            // Plant A gets both rates. B gets only an etching rate, since its CVD consumption is
            // zero.
            DataRow row = table.Select("plant = 'A'")[0];
            row["use_rate_etching"] = 0.2;
            row["use_rate_cvd"] = 0.5;
            table.Select("plant = 'B'")[0]["use_rate_etching"] = 0.6;
            ws.SaveIpccDataTable(table);

            // The CVD rate read back confirms the second process column was saved.
            Assert.Equal(0.5, (double)TestDatabase.Reload(ws, "worksheet_2E_t2b").Select("plant = 'A'")[0]["use_rate_cvd"]);
            // A: (1 - 0.1) * (1000 * 0.8 * (1 - 0.45) + 200 * 0.5) = 486; B: 500 * 0.4 = 200; 686 kg
            Assert.Equal(0.000686, EmissionGg(ws, "2.E.1", GasId.CF4), 12);
        }

        [Fact]
        public void ElectronicsTier2bByProducts2E()
        {
            IpccDataTable table;
            IWorksheet ws = Open2ETier2("worksheet_2E_t2b_bpg", 4, GasId.CF4, out table);

            // Each C2F6 by-product row gets an etching and a CVD factor. Plant B's CVD consumption
            // of zero leaves only its etching share.
            foreach (DataRow r in ByProduct(table, GasId.C2F6))
            {
                r["ef_value_etching"] = 0.1;
                r["ef_value_cvd"] = 0.2;
            }
            ws.SaveIpccDataTable(table);

            // Six rows, as in the tier 2a by-product worksheet, read back after the save.
            Assert.Equal(6, TestDatabase.Reload(ws, "worksheet_2E_t2b_bpg").Rows.Count);
            // no destruction of the by-product entered: A: (1 - 0.1) * (1000 * 0.1 + 200 * 0.2) = 126;
            // B: 500 * 0.1 = 50; 176 kg
            Assert.Equal(0.000176, EmissionGg(ws, "2.E.1", GasId.C2F6), 12);
        }

        [Fact]
        public void HeatTransferFluidsTier2_2E4()
        {
            IpccDataTable table;
            // The heat transfer fluid worksheet is read per plant, with volumes converted by
            // density.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2E4_t2", "2.E.4", GasId.C6F14, out table);

            // As the trace below shows, charge_sold enters with a plus sign, while
            // charge_installed, inv_end and recovered are subtracted from the opening inventory
            // plus purchases.
            AddRow(table, "plant", "A", "gas_id", GasId.C6F14, "density", 1.7, "inv_end_prev", 100.0, "purchase", 50.0,
                   "charge_installed", 20.0, "charge_sold", 10.0, "inv_end", 90.0, "recovered", 10.0);
            // Plant B has only an opening inventory, so its emission is the whole 10 × 1.7.
            AddRow(table, "plant", "B", "gas_id", GasId.C6F14, "density", 1.7, "inv_end_prev", 10.0, "purchase", 0.0,
                   "charge_installed", 0.0, "charge_sold", 0.0, "inv_end", 0.0, "recovered", 0.0);
            // Both plant rows are saved together.
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2E4_t2").Rows.Count);
            // 1.7 * (100 + 50 - 20 + 10 - 90 - 10) + 1.7 * 10 = 68 + 17 = 85 kg
            Assert.Equal(0.000085, EmissionGg(ws, "2.E.4", GasId.C6F14), 12);
        }

        [Fact]
        public void RefrigerationAndAirConditioning2F1()
        {
            IpccDataTable table;
            // Opens the 2.F.1.a worksheet for HFC-134a. The year-based gas data is saved next.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2F1", "2.F.1.a", GasId.HFC134a, out table);
            // Introduction year 2019, no growth, lifetime 15, emission factor 10 and nothing
            // destroyed. These are the parameters behind the bank trace below.
            SaveGas2F1Data(2019, 0, 15, 10, 0);
            // The year rows edited below are taken from this read, made after the gas data was
            // saved.
            table = TestDatabase.Reload(ws, "worksheet_2F1");

            // The 2019 value starts the bank that the 2020 emission draws on.
            YearRow(table, 2019)["production"] = 100.0;
            // 2020 adds imports and removes exports, giving 220 t of agent.
            DataRow row = YearRow(table, 2020);
            row["production"] = 200.0;
            row["import"] = 50.0;
            row["export"] = 30.0;
            // Both years' changes are saved at once.
            ws.SaveIpccDataTable(table);

            table = TestDatabase.Reload(ws, "worksheet_2F1");
            // Reading the 2020 production back confirms the save.
            Assert.Equal(200.0, (double)YearRow(table, 2020)["production"]);
            // 2019: agent 100, bank 100, emission 10 (10 % of the bank);
            // 2020: agent 200 + 50 - 30 = 220, bank 320 - 10 = 310, emission 31 t = 0.031 Gg
            Assert.Equal(0.031, EmissionGg(ws, "2.F.1.a", GasId.HFC134a), 9);
            // The activity the reports list for 2020 is the year's production
            Assert.Equal(200.0, Assert.Single(ws.GetActivityList(2020, "2.F.1.a")).Value, 9);
        }

        [Fact]
        public void InterpolationOverYears2F1()
        {
            IpccDataTable table;
            // Same worksheet for 2.F.1.b, used here to check how missing years are filled.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2F1", "2.F.1.b", GasId.HFC134a, out table);
            // Introduction in 2016 with a growth rate of 10, the 1.1 divisor in the trace below.
            SaveGas2F1Data(2016, 10, 15, 10, 0);
            table = TestDatabase.Reload(ws, "worksheet_2F1");

            // Only 2018 and 2020 are entered. 2016, 2017 and 2019 are left for the worksheet to
            // fill.
            YearRow(table, 2018)["production"] = 110.0;
            YearRow(table, 2020)["production"] = 300.0;
            // The filled values are checked on the reloaded table, not on the edited one.
            ws.SaveIpccDataTable(table);

            table = TestDatabase.Reload(ws, "worksheet_2F1");
            // before the introduction year: 0; before the first known year the value grows towards it:
            // 2017 = 110 / 1.1 * 2 / 3 = 66.67, 2016 = 66.67 / 1.1 * 1 / 2 = 30.30;
            // between known years the mean of the neighbours: 2019 = (110 + 300) / 2 = 205
            Assert.Equal(0.0, (double)YearRow(table, 2015)["production"]);
            Assert.Equal(30.30, (double)YearRow(table, 2016)["production"], 9);
            Assert.Equal(66.67, (double)YearRow(table, 2017)["production"], 9);
            Assert.Equal(205.0, (double)YearRow(table, 2019)["production"], 9);
        }

        /// <summary>
        /// The data is keyed by whatever country, category and gas SharedItems holds at the call.
        /// It is therefore called after the worksheet is opened.
        /// </summary>
        private static void SaveGas2F1Data(short introYear, double growthRate, short lifetime, double ef, double destroyed)
        {
            Gas2F1Data data = new Gas2F1Data(SharedItems.Instance.Country, SharedItems.Instance.IpccCategory, SharedItems.Instance.Gas);
            data.IntroYear = introYear;
            data.GrowthRate = growthRate;
            data.Lifetime = lifetime;
            data.EmissionFactor = ef;
            data.Destroyed = destroyed;
            // Saved before the worksheet is read again, so the reload follows these parameters.
            data.Save();
        }

        /// <summary>
        /// The filter text is built from the year. [0] fails if the table has no row for that year.
        /// </summary>
        private static DataRow YearRow(DataTable table, short year)
        {
            return table.Select("year = " + year)[0];
        }

        [Fact]
        public void FoamBlowingAgents2F2()
        {
            IpccDataTable table;
            // The foam worksheet uses different emission factors for the first year and for later
            // years of the bank.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2F2", "2.F.2", GasId.HFC134a, out table);
            // Introduction 2019, 10 % in the first year and 5 % afterwards. The gas data is saved
            // before the reload below.
            Gas2F2Data gas = new Gas2F2Data(SharedItems.Instance.Country, SharedItems.Instance.IpccCategory, SharedItems.Instance.Gas);
            gas.IntroYear = 2019;
            gas.EmissionFactorFirstYear = 10;
            gas.EmissionFactorOtherYear = 5;
            gas.Save();
            table = TestDatabase.Reload(ws, "worksheet_2F2");

            // Closed-cell foam of 2019 stays in the bank that the 2020 figure draws on.
            YearRow(table, 2019)["c_closed"] = 100.0;
            YearRow(table, 2020)["c_closed"] = 200.0;
            ws.SaveIpccDataTable(table);

            // Reading the 2020 value back confirms the save.
            Assert.Equal(200.0, (double)YearRow(TestDatabase.Reload(ws, "worksheet_2F2"), 2020)["c_closed"]);
            // first year: 200 * 10 % = 20; from the bank: (100 + 200) * 5 % = 15; 35 t
            Assert.Equal(0.035, EmissionGg(ws, "2.F.2", GasId.HFC134a), 9);
        }

        [Fact]
        public void FireProtection2F3()
        {
            IpccDataTable table;
            // Fire protection with HFC-23, a bank with a lifetime and a yearly emission factor.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2F3", "2.F.3", GasId.HFC23, out table);
            // Introduction 2019, lifetime 10, emission factor 20 %. Saved before the reload so the
            // year rows follow it.
            Gas2F3Data gas = new Gas2F3Data(SharedItems.Instance.Country, SharedItems.Instance.IpccCategory, SharedItems.Instance.Gas);
            gas.IntroYear = 2019;
            gas.Lifetime = 10;
            gas.EmissionFactor = 20;
            gas.Save();
            table = TestDatabase.Reload(ws, "worksheet_2F3");

            // 2019 production starts the bank. 2020 production is added after the 2019 emission is
            // taken out.
            YearRow(table, 2019)["production"] = 50.0;
            YearRow(table, 2020)["production"] = 100.0;
            ws.SaveIpccDataTable(table);

            Assert.Equal(100.0, (double)YearRow(TestDatabase.Reload(ws, "worksheet_2F3"), 2020)["production"]);
            // 2019: bank 50, emission 10; 2020: bank 150 - 10 = 140, emission 20 % = 28 t
            Assert.Equal(0.028, EmissionGg(ws, "2.F.3", GasId.HFC23), 9);
            // The activity reported for 2020 is that year's production, as in 2.F.1.
            Assert.Equal(100.0, Assert.Single(ws.GetActivityList(2020, "2.F.3")).Value, 9);
        }

        [Fact]
        public void SolventsAndOtherApplications2F456()
        {
            IpccDataTable table;
            // Solvents and other applications share one worksheet across 2.F.4 to 2.F.6.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2F456", "2.F.4", GasId.HFC134a, out table);

            AddRow(table, "gas_id", GasId.HFC134a, "quantity", 100.0, "ef_value", 0.1);
            // The HFC-23 row is saved but does not enter the HFC-134a figure asserted below.
            AddRow(table, "gas_id", GasId.HFC23, "quantity", 50.0, "ef_value", 0.2);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2F456").Rows.Count);
            // no previous year: 100 * 0.1 = 10 t of HFC-134a
            Assert.Equal(0.01, EmissionGg(ws, "2.F.4", GasId.HFC134a), 9);

            // the year before, HFC-134a in 2.F.4 (80 t) and 2.F.5 (40 t): a row takes only its own category's
            // previous quantity, 100 * 0.1 + 80 * (1 - 0.1) = 82 t
            Inventory before = new Inventory();
            // A 2019 inventory supplies the previous year's quantities used in the second
            // calculation.
            before.Year = 2019;
            before.Insert();
            // Rows are written straight to the table for the 2019 inventory, one in each of two
            // categories.
            TestDatabase.Insert("INSERT INTO worksheet_2F456 (inventory_id, ipcc_code, gas_id, quantity, ef_value) VALUES (?, '2.F.4', ?, 80, 0.1)", before.InventoryId, GasId.HFC134a);
            TestDatabase.Insert("INSERT INTO worksheet_2F456 (inventory_id, ipcc_code, gas_id, quantity, ef_value) VALUES (?, '2.F.5', ?, 40, 0.1)", before.InventoryId, GasId.HFC134a);
            // Both categories are asked for together, yet the result is only 0.082. This shows the
            // 2.F.5 quantity of 40 t does not enter the 2.F.4 row's carry-over.
            Assert.Equal(0.082, ws.ComputeEmissions(2020, new ArrayList { "2.F.4", "2.F.5" }, GasId.HFC134a).ToGg().Value, 9);
        }

        [Fact]
        public void OtherApplications2F6()
        {
            IpccDataTable table;
            // Other applications are given per application type with manufacture, bank and
            // disposal terms.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2F6_2", "2.F.6", GasId.HFC134a, out table);

            AddRow(table, "application_type", "A", "gas_id", GasId.HFC134a, "sales", 100.0, "ef_manufacture", 0.02,
                   "bank", 500.0, "leakage_rate", 0.1, "disposal", 10.0, "ef_disposal", 1.0);
            // Row B sets only sales and a manufacture factor. The trace counts just its 1 t, so
            // unset bank and disposal add nothing.
            AddRow(table, "application_type", "B", "gas_id", GasId.HFC134a, "sales", 50.0, "ef_manufacture", 0.02);
            ws.SaveIpccDataTable(table);

            // Two application rows read back after the save.
            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2F6_2").Rows.Count);
            // A: 100 * 0.02 + 500 * 0.1 + 10 * 1 = 62; B: 50 * 0.02 = 1; 63 t
            Assert.Equal(0.063, EmissionGg(ws, "2.F.6", GasId.HFC134a), 9);
            // both rows use HFC-134a, which the aggregation lists once
            Assert.Single(((IListUsedGases)ws).GetUsedGasesList(SharedItems.Instance.CurrentInventory, SharedItems.Instance.IpccCategory));
        }

        [Fact]
        public void ElectricalEquipment2G1()
        {
            IpccDataTable table;
            // This worksheet starts prefilled from the inventory, so the test edits existing rows
            // instead of adding them.
            IWorksheet ws = OpenPrefilled("worksheet_2G1", "2.G.1.b", GasId.SF6, out table);

            // Sorting by data_type fixes which of the two SF6 rows is rows[0] and which is
            // rows[1].
            DataRow[] rows = table.Select("gas_id = " + GasId.SF6, "data_type");
            // The prefill gives exactly two SF6 rows for 2.G.1.b.
            Assert.Equal(2, rows.Length);
            rows[0]["activity"] = 1000.0;
            rows[0]["activity_ef_value"] = 0.01;
            rows[1]["activity"] = 500.0;
            rows[1]["activity_ef_value"] = 0.02;
            ws.SaveIpccDataTable(table);

            // The same filter and sort are used on reload, so [0] is the row given 1000.
            Assert.Equal(1000.0, (double)TestDatabase.Reload(ws, "worksheet_2G1").Select("gas_id = " + GasId.SF6, "data_type")[0]["activity"]);
            // 1000 * 0.01 + 500 * 0.02 = 20 t
            Assert.Equal(0.02, EmissionGg(ws, "2.G.1.b", GasId.SF6), 9);
        }

        [Fact]
        public void DisposalOfElectricalEquipmentTier2_2G1c()
        {
            IpccDataTable table;
            // Disposal is prefilled with three rows. Only the first two get values, and the third
            // adds nothing to the 95 t.
            IWorksheet ws = OpenPrefilled("worksheet_2G1c_t2", "2.G.1.c", GasId.SF6, out table);

            Assert.Equal(3, table.Rows.Count);
            // Row 0 loses the share recovered: 100 × 0.9 × (1 − 1 × 0.5 × 1) = 45.
            SetValues(table.Rows[0], "capacity", 100.0, "remaining", 0.9, "retired", 1.0, "recovery_eff", 0.5, "recovered", 1.0);
            // Nothing is retired or recovered in row 1, so its whole 50 × 1 counts.
            SetValues(table.Rows[1], "capacity", 50.0, "remaining", 1.0, "retired", 0.0, "recovery_eff", 0.0, "recovered", 0.0);
            ws.SaveIpccDataTable(table);

            // Reading the first row back shows edits to prefilled rows are saved.
            Assert.Equal(0.9, (double)TestDatabase.Reload(ws, "worksheet_2G1c_t2").Rows[0]["remaining"]);
            // 100 * 0.9 * (1 - 1 * 0.5 * 1) + 50 * 1 * (1 - 0) = 95 t
            Assert.Equal(0.095, EmissionGg(ws, "2.G.1.c", GasId.SF6), 9);
        }

        /// <summary>
        /// Works like AddRow but on an existing row. After AcceptChanges, each edit makes the row
        /// Modified.
        /// </summary>
        private static void SetValues(DataRow row, params object[] columnsAndValues)
        {
            for (int i = 0; i < columnsAndValues.Length; i += 2)
                row[(string)columnsAndValues[i]] = columnsAndValues[i + 1];
        }

        [Fact]
        public void MilitaryApplicationsTier2_2G2a()
        {
            IpccDataTable table;
            // The tier 2 military worksheet is a mass balance per system.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2G2a_t2", "2.G.2.a", GasId.SF6, out table);

            // The charge terms are multiplied by charge_system. With charge_system 1, the new
            // charge of 10 is subtracted whole.
            AddRow(table, "system", "AWACS", "stored_start", 100.0, "stored_end", 80.0, "purchased_prod", 10.0, "purchased_awacs", 0.0,
                   "returned_site", 0.0, "transferred", 5.0, "returned_suppl", 0.0, "recycled", 0.0, "destroyed", 0.0,
                   "charge_system", 1.0, "charge_new", 10.0, "charge_retiring", 0.0);
            // With equal stocks and no transfers or charges, this system's emission is its
            // purchase of 3.
            AddRow(table, "system", "Other", "stored_start", 50.0, "stored_end", 50.0, "purchased_prod", 3.0, "purchased_awacs", 0.0,
                   "returned_site", 0.0, "transferred", 0.0, "returned_suppl", 0.0, "recycled", 0.0, "destroyed", 0.0,
                   "charge_system", 0.0, "charge_new", 0.0, "charge_retiring", 0.0);
            ws.SaveIpccDataTable(table);

            // Both systems read back after the save.
            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2G2a_t2").Rows.Count);
            // (100 - 80) + 10 - 5 - 1 * (10 - 0) = 15; (50 - 50) + 3 = 3; 18 t
            Assert.Equal(0.018, EmissionGg(ws, "2.G.2.a", GasId.SF6), 9);
        }

        [Fact]
        public void ParticleAccelerators2G2b()
        {
            IpccDataTable table;
            // Four prefilled process rows. The test gives values to two and leaves the others
            // unchanged.
            IWorksheet ws = OpenPrefilled("worksheet_2G2b", "2.G.2.b", GasId.SF6, out table);

            Assert.Equal(4, table.Rows.Count);
            // The factors picked from the drop down: use (U), charge (C) and emission (E) factor of each process type
            IpccEfTable defaults = new IpccEfTable();
            ws.InitializeEFTable(defaults);
            ws.fillEFTable(defaults, new CrateEFParams { IpccCode = "2.G.2.b", GasId = GasId.SF6 });
            // Single fails unless exactly one row matches the factor type and process, so each
            // factor looked up must be unique in the defaults.
            System.Func<char, int, object> factor = (type, process) => defaults.Rows.Cast<DataRow>()
                .Single(r => (char)r["factor_type"] == type && (int)r["process_type_id"] == process)["ef_value"];
            // Process 7 gets no use factor, which the trace below counts as 1. The quantity is a
            // short, matching the column's type as read back below.
            SetValues(table.Select("process_type_id = 7")[0], "quantity", (short)2, "cf_value", factor('C', 7), "ef_value", factor('E', 7));
            // Process 10 takes all three factors, including the use factor 0.33 from the defaults.
            SetValues(table.Select("process_type_id = 10")[0], "quantity", (short)3, "uf_value", factor('U', 10), "cf_value", factor('C', 10), "ef_value", factor('E', 10));
            ws.SaveIpccDataTable(table);

            // The reloaded quantity compares as a short, the type it was written with.
            Assert.Equal((short)3, TestDatabase.Reload(ws, "worksheet_2G2b").Select("process_type_id = 10")[0]["quantity"]);
            // 2 * 1 (no use factor) * 1300 * 0.07 = 182; 3 * 0.33 * 2400 * 0.07 = 166.32; 348.32 kg
            Assert.Equal(0.00034832, EmissionGg(ws, "2.G.2.b", GasId.SF6), 12);
        }

        [Fact]
        public void ParticleAcceleratorsTier2_2G2b()
        {
            IpccDataTable table;
            // The tier 2 worksheet is also prefilled with four rows. Only the first two get a
            // charge and factor.
            IWorksheet ws = OpenPrefilled("worksheet_2G2b_t2", "2.G.2.b", GasId.SF6, out table);

            Assert.Equal(4, table.Rows.Count);
            // Row 0 gives 70 kg. Row 1 below gives 6.5 kg, which is 76.5 kg in all.
            SetValues(table.Rows[0], "charge", 1000.0, "ef_value", 0.07);
            SetValues(table.Rows[1], "charge", 500.0, "ef_value", 0.013);
            ws.SaveIpccDataTable(table);

            // Reading row 1 back checks the second edited row.
            Assert.Equal(500.0, (double)TestDatabase.Reload(ws, "worksheet_2G2b_t2").Rows[1]["charge"]);
            // 1000 * 0.07 + 500 * 0.013 = 76.5 kg
            Assert.Equal(0.0000765, EmissionGg(ws, "2.G.2.b", GasId.SF6), 12);
        }

        [Fact]
        public void OtherProductUses2G2c1()
        {
            IpccDataTable table;
            // In this worksheet the activity is the emission itself, with no factor.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2G2c1", "2.G.2.c", GasId.SF6, out table);

            AddRow(table, "gas_id", (int)GasId.SF6, "app_type", "Shoes", "activity", 10.0);
            AddRow(table, "gas_id", (int)GasId.SF6, "app_type", "Tyres", "activity", 5.0);
            ws.SaveIpccDataTable(table);

            // Two rows, one per application type, read back after the save.
            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2G2c1").Rows.Count);
            // the emissions are entered: 10 + 5 = 15 t
            Assert.Equal(0.015, EmissionGg(ws, "2.G.2.c", GasId.SF6), 9);
        }

        [Fact]
        public void SoundProofWindows2G2c2()
        {
            IpccDataTable table;
            // Sound-proof windows combine assembly, leakage in use and end-of-life losses after
            // recovery.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2G2c2", "2.G.2.c", GasId.SF6, out table);

            AddRow(table, "gas_id", (int)GasId.SF6, "purchased_value", 100.0, "assembly_ef_value", 0.1, "windows_capacity", 1000.0,
                   "leakage_ef_value", 0.01, "end_lifetime_value", 50.0, "recovery_factor", 0.8);
            // The second row sets only the assembly terms, so it adds 10 × 0.5 = 5 t.
            AddRow(table, "gas_id", (int)GasId.SF6, "purchased_value", 10.0, "assembly_ef_value", 0.5);
            ws.SaveIpccDataTable(table);

            // Two rows read back after the save.
            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2G2c2").Rows.Count);
            // 100 * 0.1 + 1000 * 0.01 + 50 * (1 - 0.8) = 30; 10 * 0.5 = 5; 35 t
            Assert.Equal(0.035, EmissionGg(ws, "2.G.2.c", GasId.SF6), 9);
        }

        [Fact]
        public void AdiabaticProperty2G2c3()
        {
            IpccDataTable table;
            // Adiabatic uses, where the trace counts half of each activity when there is no
            // previous year.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2G2c3", "2.G.2.c", GasId.SF6, out table);

            AddRow(table, "gas_id", (int)GasId.SF6, "app_type", "Tyres", "activity", 100.0);
            AddRow(table, "gas_id", (int)GasId.SF6, "app_type", "Shoes", "activity", 20.0);
            ws.SaveIpccDataTable(table);

            // Two rows read back after the save.
            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2G2c3").Rows.Count);
            // no previous year: 0.5 * 100 + 0.5 * 20 = 60 t
            Assert.Equal(0.06, EmissionGg(ws, "2.G.2.c", GasId.SF6), 9);
        }

        [Fact]
        public void MilitaryApplications2G2a()
        {
            IpccDataTable table;
            // Tier 1 military uses, where the quantity (a short) times the factor gives kg.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2G2a", "2.G.2.a", GasId.SF6, out table);

            AddRow(table, "gas_id", GasId.SF6, "quantity", (short)100, "ef_value", 5.0);
            AddRow(table, "gas_id", GasId.SF6, "quantity", (short)20, "ef_value", 10.0);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2G2a").Rows.Count);
            // 100 * 5 + 20 * 10 = 700 kg = 0.0007 Gg
            Assert.Equal(0.0007, EmissionGg(ws, "2.G.2.a", GasId.SF6), 12);
        }

        [Fact]
        public void N2OFromProductUses2G3()
        {
            IpccDataTable table;
            // N2O from product uses, where each row also names its own category and sets the data
            // flag.
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2G3", "2.G.3.c", GasId.N2O, out table);

            AddRow(table, "ipcc_code", "2.G.3.c", "gas_id", (int)GasId.N2O, "app_type", "Cream", "quantity", 100.0, "ef_value", 1.0, "data", true);
            AddRow(table, "ipcc_code", "2.G.3.c", "gas_id", (int)GasId.N2O, "app_type", "Racing", "quantity", 200.0, "ef_value", 0.5, "data", true);
            ws.SaveIpccDataTable(table);

            // Two rows read back after the save.
            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2G3").Rows.Count);
            // no previous year: (0.5 * 100) * 1 + (0.5 * 200) * 0.5 = 100 t = 0.1 Gg
            Assert.Equal(0.1, EmissionGg(ws, "2.G.3.c", GasId.N2O), 9);
        }
    }
}
