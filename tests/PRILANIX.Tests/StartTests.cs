/*
 * Checks the start sequence on a new database: creating and opening the file, loading the shared
 * items, then the code lists, then logging in. The later tests start from TestDatabase.CreateNew,
 * which runs the same steps, and then add rows, build a secondary index or add a gas, and check
 * what the code lists and indexes hold afterwards.
 */
using System.IO;
using System.Linq;
using PRILANIX;
using Xunit;

namespace PRILANIX.Tests
{
    /// <summary>
    /// The start as Program and the main window join it: a new database, the shared items and the
    /// code lists loaded from it, then the login.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void NewDatabaseLoadsCodeListsAndLogsInOnlyWithTheRightPassword()
        {
            // A fixed temp name, unlike TestDatabase.CreateNew, which adds the process id and a
            // test name.
            string file = Path.Combine(Path.GetTempPath(), "prilanix-start-test.mdb");
            DatabaseManager.Instance.CreateDatabase(file);
            DatabaseManager.Instance.OpenDatabase(file);
            try
            {
                SharedItems.Instance.Load();
                // Runs after SharedItems.Instance.Load, the same order TestDatabase.CreateNew
                // uses.
                Managers.Initialize();

                Assert.NotEmpty(Managers.MngGas.GetItems());
                Assert.NotNull(Managers.MngIpccCategory.GetItem("1.A"));

                User user = new User();
                Assert.False(user.DoLogin("admin", "wrong"));
                Assert.True(user.DoLogin("admin", ""));
                Assert.True(user.Superuser);
            }
            finally
            {
                // Closing in finally frees the single shared connection even when an assertion
                // fails, since the tests run one at a time on it.
                DatabaseManager.Instance.CloseDatabase();
            }
        }

        [Fact]
        public void ACountryWithoutARegionIsLoadedWithTheOthers()
        {
            TestDatabase.CreateNew("country-without-region");
            TestDatabase.Insert("INSERT INTO country (country_code, country_name) VALUES (?, ?)", "YYY", "No region");
            // Initialize runs again after the insert so the country lists are loaded with the new
            // row in them.
            Managers.Initialize();
            Assert.NotNull(Managers.MngCountry.GetItem("YYY"));
        }

        [Fact]
        public void AnIndexWithoutDuplicatesHoldsEveryKey()
        {
            TestDatabase.CreateNew("index-without-duplicates");
            // Most gases share their group with another gas.
            Managers.MngGas.CreateSecondaryIndex("OneGasOfEachGroup", false, "GroupId");
            int keys = 0;
            Managers.MngGas.LoopSecondaryIndexKeys("OneGasOfEachGroup", key => keys++);
            // Each distinct GroupId must give one key: gases in groups 1, 1 and 2 would give 2
            // keys.
            Assert.Equal(Managers.MngGas.GetItems().Select(gas => gas.GroupId).Distinct().Count(), keys);
        }

        [Fact]
        public void AnItemAddedToACodeListKeepsTheValuesAttachedToAnIndex()
        {
            TestDatabase.CreateNew("add-to-code-list");
            // The gases of each category and worksheet are attached to "IpccCodeWS" at the start.
            IpccWsIndex cement = new IpccWsIndex("2.A.1", "worksheet_2A1_t2");
            // Checked before the add, so the check after it shows that AddCodeListItem kept this
            // index's values.
            Assert.NotEmpty(Managers.MngGas.GetItems("IpccCodeWS", cement));
            Gas gas = new Gas { Id = 999, GroupId = 1, Name = "Test gas", Formulae = "TG" };
            Managers.MngGas.AddCodeListItem(gas.Id, gas);
            Assert.Same(gas, Managers.MngGas.GetItem("Formulae", "TG"));
            Assert.NotEmpty(Managers.MngGas.GetItems("IpccCodeWS", cement));
        }
    }
}
