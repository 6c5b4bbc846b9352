using System;
using System.IO;
using Xunit;

// The program has one database connection (DatabaseManager.Instance): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PRILANIX.Tests
{
    /// <summary>
    /// A new database opened as the start opens it: shared items and code lists loaded, the
    /// administrator logged in and an inventory year chosen.
    /// </summary>
    internal static class TestDatabase
    {
        public static User CreateNew(string name, short year = 2020)
        {
            if (Program.Translator == null)
            {
                // The texts are made anew from the shipped translations.sql.
                File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "translations.db"));
                Program.OpenTranslator();
            }
            string file = Path.Combine(Path.GetTempPath(), "prilanix-" + System.Diagnostics.Process.GetCurrentProcess().Id + "-" + name + ".mdb");
            DatabaseManager.Instance.CloseDatabase();
            DatabaseManager.Instance.CreateDatabase(file);
            DatabaseManager.Instance.OpenDatabase(file);
            SharedItems.Instance.Load();
            Managers.Initialize();

            User user = new User();
            user.DoLogin("admin", "");

            Inventory inventory = new Inventory();
            inventory.Year = year;
            inventory.Insert();
            SharedItems.Instance.CurrentInventory.Copy(inventory);
            return user;
        }

        /// <summary>
        /// Opens the worksheet of a category on a new database, as the worksheets window does.
        /// </summary>
        public static IWorksheet OpenWorksheet(string worksheet, string ipccCode, short gasId, out IpccDataTable table)
        {
            CreateNew(worksheet);
            SharedItems.Instance.IpccCategory = Managers.MngIpccCategory.GetItem(ipccCode);
            SharedItems.Instance.Gas = Managers.MngGas.GetItem(gasId);
            SharedItems.Instance.Worksheet = worksheet;

            IWorksheet ws = WSManager.CreateWSByName(worksheet);
            table = Reload(ws, worksheet);
            return ws;
        }

        /// <summary>
        /// Runs an INSERT of data another window keeps and gives the new record id.
        /// </summary>
        public static int Insert(string sql, params object[] values)
        {
            System.Data.Common.DbCommand cmd = DatabaseManager.Instance.CommandFactory.getDbCommand();
            cmd.CommandText = sql;
            foreach (object value in values)
            {
                System.Data.Common.DbParameter parameter = cmd.CreateParameter();
                parameter.Value = value;
                cmd.Parameters.Add(parameter);
            }
            DatabaseManager.Instance.CommandExecutor.executeNonQuery(cmd);
            cmd.Parameters.Clear();
            cmd.CommandText = "SELECT @@IDENTITY";
            return (int)DatabaseManager.Instance.CommandExecutor.executeScalar(cmd);
        }

        /// <summary>
        /// Loads the saved rows of the worksheet into a new table.
        /// </summary>
        public static IpccDataTable Reload(IWorksheet ws, string worksheet)
        {
            IpccDataTable table = new IpccDataTable(worksheet);
            ws.InitializeIpccDataTable(table);
            ws.FillIpccDataTable(table);
            return table;
        }
    }
}
