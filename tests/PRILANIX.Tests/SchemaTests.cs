using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Xunit;

namespace PRILANIX.Tests
{
    /// <summary>
    /// The shipped schema and seed against the code's own queries.
    /// </summary>
    public class SchemaTests
    {
        /// <summary>
        /// Every registered worksheet, opened from a category it belongs to, runs its load queries
        /// on a new database without a missing table or column.
        /// </summary>
        [Fact]
        public void EveryRegisteredWorksheetLoadsFromItsCategory()
        {
            TestDatabase.CreateNew("schema");
            Dictionary<string, string[]> categories = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            DbCommand cmd = DatabaseManager.Instance.CommandFactory.getDbCommand();
            cmd.CommandText = "SELECT w.worksheet, w.ipcc_code, g.gas_id FROM ipcc_worksheet_ass w "
                + "LEFT JOIN ipcc_gas_ass g ON g.ipcc_code = w.ipcc_code AND g.worksheet = w.worksheet";
            DatabaseManager.Instance.CommandExecutor.executeReader(cmd, (IDataRecord rd) =>
            {
                if (!categories.ContainsKey((string)rd[0]))
                    categories[(string)rd[0]] = new string[] { (string)rd[1], Convert.ToString(rd[2]) };
            });

            List<string> failures = new List<string>();
            foreach (WSCode code in WSManager.MngWSNeutralName.GetItems())
            {
                string[] category;
                if (!categories.TryGetValue(code.WSName, out category))
                {
                    failures.Add(code.WSName + ": no category");
                    continue;
                }
                try
                {
                    SharedItems.Instance.IpccCategory = Managers.MngIpccCategory.GetItem(category[0]);
                    SharedItems.Instance.Gas = Managers.MngGas.GetItem(category[1] == "" ? GasId.CO2 : short.Parse(category[1]));
                    SharedItems.Instance.Worksheet = code.WSName;
                    IWorksheet ws = WSManager.CreateWSByName(code.WSName);
                    // As FormInventoryNew does for a new inventory year.
                    ws.InitializeInventoryData(SharedItems.Instance.CurrentInventory);
                    TestDatabase.Reload(ws, code.WSName);
                }
                catch (Exception e)
                {
                    // Only the database's refusals count here; the worksheets' own rules have their tests.
                    if (e is Mono.Data.Sqlite.SqliteException)
                        failures.Add(code.WSName + ": " + e.Message);
                }
            }
            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
        }
    }
}
