/*
 * Each test starts from a fresh database made by TestDatabase.CreateNew, then drives the domain
 * objects and forms directly, the way the administration forms do. The tests read and change
 * shared state between steps: SharedItems.Instance (current inventory, category, gas, worksheet),
 * Program's current user and Properties.Settings.Default. So CreateNew has to run before anything
 * that touches the database or that state. The private helpers replay the new-inventory-year steps
 * in order, first initializing the first year and then inserting and copying into a second one.
 * Rows turns a table's rows for one inventory into sorted text, so that two years can be compared
 * as lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Xunit;

namespace PRILANIX.Tests
{
    /// <summary>
    /// What the main window's administration forms do: users (FormUsers), inventory years
    /// (FormInventoryNew), preferences (FormPreferences) and GWP sets (FormGwp).
    /// </summary>
    public class AdministrationTests
    {
        [Fact]
        public void UserWithPasswordAndTwoCategoriesLogsInAndEditsOnlyThose()
        {
            TestDatabase.CreateNew("users");
            // As FormUsers saves a new user, then sets the password through FormSetPassword
            User user = new User();
            user.Login = "clerk";
            // The categories tree of FormUsers offers the level-2 categories
            user.AllowedIpccCategories = new List<string> { "2.A", "1.A" };
            user.Insert();
            user.SetPassword("secret", "hint");

            // A second, fresh User object logs in, so DoLogin has to find "clerk" through the
            // login it is given, not through the fields of the object saved above.
            User login = new User();
            Assert.False(login.DoLogin("clerk", "wrong"));
            Assert.True(login.DoLogin("clerk", "secret"));
            // Each allowed code is checked through a child (2.A.1 under 2.A, 1.A.1 under 1.A),
            // while 2.B.1 falls under neither and is refused.
            Assert.True(login.CanEdit(Managers.MngIpccCategory.GetItem("2.A.1")));
            Assert.True(login.CanEdit(Managers.MngIpccCategory.GetItem("1.A.1")));
            Assert.False(login.CanEdit(Managers.MngIpccCategory.GetItem("2.B.1")));
        }

        [Fact]
        public void AnAddRefusedForATakenLoginLeavesTheSelectedUserToSave()
        {
            // The user that CreateNew returns is set by reflection as Program's currentUser before
            // the form is built.
            typeof(Program).GetProperty("currentUser").SetValue(null, TestDatabase.CreateNew("users-add-refused"));
            User user = new User();
            user.Login = "clerk";
            user.AllowedIpccCategories = new List<string>();
            user.Insert();
            using (FormUsers form = new FormUsers())
            {
                form.Show();
                // DoEvents lets the shown form handle its pending messages before its controls are
                // searched. Controls.Find with true searches nested children, and [0] throws if no
                // control has that name.
                System.Windows.Forms.Application.DoEvents();
                Infragistics.Win.UltraWinTree.UltraTree users = (Infragistics.Win.UltraWinTree.UltraTree)form.Controls.Find("treeUsers", true)[0];
                // The tree's node keys are user ids as text, so this selects the clerk just
                // inserted.
                users.ActiveNode = users.GetNodeByKey(user.UserId.ToString());
                System.Windows.Forms.Control login = form.Controls.Find("txtLogin", true)[0];
                // Add with the login of the administrator, then the clerk renamed and saved
                login.Text = "admin";
                ExchangeTests.Answering(null, ((System.Windows.Forms.Button)form.Controls.Find("btnAdd", true)[0]).PerformClick);
                login.Text = "clerk2";
                ExchangeTests.Answering(null, ((System.Windows.Forms.Button)form.Controls.Find("btnSave", true)[0]).PerformClick);
            }
            // "clerk2" exists only if the refused add left the clerk selected, so that the save
            // renamed that user.
            Assert.True(User.LoginExists("clerk2"));
        }

        [Fact]
        public void NewInventoryYearCopiedFromTheFirstCarriesItsRows()
        {
            TestDatabase.CreateNew("inventory-copy");
            // The first year is the inventory that CreateNew leaves as current.
            Inventory first = SharedItems.Instance.CurrentInventory;
            InitializeAsFormInventoryNew(first);
            // The shared selection points at 2.A.3, CO2 and worksheet_2A3 before the worksheet's
            // table is loaded, filled and saved.
            SharedItems.Instance.IpccCategory = Managers.MngIpccCategory.GetItem("2.A.3");
            SharedItems.Instance.Gas = Managers.MngGas.GetItem(GasId.CO2);
            SharedItems.Instance.Worksheet = "worksheet_2A3";
            IWorksheet ws = WSManager.CreateWSByName("worksheet_2A3");
            IpccDataTable table = TestDatabase.Reload(ws, "worksheet_2A3");
            DataRow row = table.NewRow();
            // Only glass_produced is checked after the copy; ef_value just completes the row.
            row["glass_produced"] = 1000.0;
            row["ef_value"] = 0.2;
            table.Rows.Add(row);
            ws.SaveIpccDataTable(table);

            Inventory second = CopyAsFormInventoryNew(first);

            // The reload below then expects the second year to hold 1000 in its first row, which
            // it can only have through CopyInventoryData.
            SharedItems.Instance.CurrentInventory.Copy(second);
            // The comparison allows a difference up to 9 decimal places.
            Assert.Equal(1000.0, (double)TestDatabase.Reload(ws, "worksheet_2A3").Rows[0]["glass_produced"], 9);
        }

        [Fact]
        public void NewInventoryYearCopiedFromTheFirstHasItsUncertaintyAndCalculationTypeRows()
        {
            TestDatabase.CreateNew("inventory-copy-defaults");
            Inventory first = SharedItems.Instance.CurrentInventory;
            InitializeAsFormInventoryNew(first);

            // Both lists are ordered by code and worksheet in Rows, so equality means the same set
            // of rows in each year; two empty lists would also compare equal.
            Inventory second = CopyAsFormInventoryNew(first);
            // A new year's default rows, among them 2.B.5's uncertainties and 3.B.4.a.i's calculation type
            foreach (string table in new[] { "uncertainty_ad", "uncertainty_ef", "worksheet_calculation_type" })
                Assert.Equal(Rows(table, first), Rows(table, second));
        }

        [Fact]
        public void ABackupWhoseArchiverDoesNotStartKeepsTheCopyAndCanBeClosed()
        {
            TestDatabase.CreateNew("backup");
            // As the main window's backup: the copy of the database handed to FormCompress, here
            // with no 7za.exe beside the program.
            string copy = System.IO.Path.GetTempFileName();
            using (FormCompress form = new FormCompress())
            {
                form.FileName = copy;
                form.Show();
                System.Windows.Forms.Application.DoEvents();
                Assert.True(form.Controls.Find("btnOK", true)[0].Enabled);
            }
            // GetTempFileName has already created the file, so this shows that the form, once
            // disposed, left the copy in place.
            Assert.True(System.IO.File.Exists(copy));
        }

        [Fact]
        public void SavedPreferenceSurvivesANewSettingsLoad()
        {
            Properties.Settings.Default.WorksheetMaxDecimalPlaces = 5;
            Properties.Settings.Default.Save();
            // A new Settings instance reads the stored values instead of the Default object that
            // was just changed, so 5 comes from what Save wrote.
            Assert.Equal(5m, new Properties.Settings().WorksheetMaxDecimalPlaces);
            // Reset puts the preferences back to their defaults for later tests.
            Properties.Settings.Default.Reset();
        }

        [Fact]
        public void NewGwpSetChangesTheCo2Equivalent()
        {
            TestDatabase.CreateNew("gwp");
            // 1 Gg of CH4 (unit 40 = Gg)
            Emission emission = new Emission(GasId.CH4, 1.0, Emission.EmissionUnits.Unit_Gg);
            // The emission's CO2 equivalent is taken under the default GWP set that CreateNew
            // leaves.
            double before = emission.ToGgCO2Equivalent(GasId.CH4).Value;

            // As FormGwp: a new set, its CH4 value edited in the grid, then set as default
            GwpType gwpType = GwpType.Insert("Test set");
            // FillData returns the table itself, filled with the new set's rows, one for each
            // gas_id.
            GwpDataTable gwpTable = new GwpDataTable().FillData(gwpType.GwpTypeId);
            foreach (DataRow row in gwpTable.Rows)
                if (Convert.ToInt16(row["gas_id"]) == GasId.CH4)
                    row["gwp_value"] = 30.0;
            gwpTable.SaveChanges(gwpType.GwpTypeId);
            // Once the edited set is the default, 1 Gg of CH4 at a GWP of 30 gives 30 Gg CO2
            // equivalent.
            gwpTable.SetDefaultGwp(gwpType);

            // The old value must differ from 30, so the last check can only pass because the
            // default set changed.
            Assert.NotEqual(30.0, before);
            Assert.Equal(30.0, emission.ToGgCO2Equivalent(GasId.CH4).Value, 9);
        }

        /// <summary>
        /// FormInventoryNew.InitializeInventoryData: the worksheets' own data of a new year.
        /// </summary>
        private static void InitializeAsFormInventoryNew(Inventory inventory)
        {
            // Each key of the "WSName" index holds a worksheet name in key[0]. Worksheets that are
            // IInventoryDataManager also get the country; the others get the call without it.
            WSManager.MngWSNeutralName.LoopSecondaryIndexKeys("WSName", key =>
            {
                IInventoryDataManager manager = WSManager.CreateWSByName((string)key[0]) as IInventoryDataManager;
                if (manager != null)
                    manager.InitializeInventoryData(inventory, SharedItems.Instance.Country);
                else
                    WSManager.CreateWSByName((string)key[0]).InitializeInventoryData(inventory);
            });
            // The reference approach tables are initialized here as well, apart from the worksheet
            // loop.
            new ReferenceApproachData().InitializeInventoryData(inventory, SharedItems.Instance.Country);
            new ReferenceApproachAuxiliaryData().InitializeInventoryData(inventory, SharedItems.Instance.Country);
        }

        /// <summary>
        /// FormInventoryNew.CopyDataFromPreviousInventory: a year 2021 with livestock, then each worksheet.
        /// </summary>
        private static Inventory CopyAsFormInventoryNew(Inventory first)
        {
            Inventory second = new Inventory();
            second.Year = 2021;
            // Insert gives the second year the InventoryId that CopyLivestock and each copy below
            // take.
            second.Insert();
            LivestockManager.CopyLivestock(first.InventoryId, second.InventoryId);
            // Both flags are static, so they keep whatever value an earlier copy in the same
            // process left; they are cleared before this copy.
            LandType.CopyAETProcessed = LandType.CopyAATProcessed = false;
            WSManager.MngWSNeutralName.LoopSecondaryIndexKeys("WSName", key =>
                WSManager.CreateWSByName((string)key[0]).CopyInventoryData(first, second));
            new ReferenceApproachData().CopyInventoryData(first, second, SharedItems.Instance.Country);
            return second;
        }

        private static List<string> Rows(string table, Inventory inventory)
        {
            List<string> rows = new List<string>();
            // The table name is joined into the SQL, while the inventory id goes in as the ?
            // parameter. Each row becomes "ipcc_code worksheet", and the ORDER BY makes two years'
            // lists line up.
            SqlParams.Read(DatabaseManager.Instance.CommandExecutor, DatabaseManager.Instance.CommandFactory,
                "SELECT ipcc_code, worksheet FROM " + table + " WHERE inventory_id = ? ORDER BY ipcc_code, worksheet",
                record => rows.Add(record["ipcc_code"] + " " + record["worksheet"]), inventory.InventoryId);
            return rows;
        }
    }
}
