using System;
using System.Data;
using System.Data.Common;

namespace PRILANIX
{
    /// <summary>
    /// Builds and runs commands whose <c>?</c> markers take their values as parameters, in order.
    /// </summary>
    internal static class SqlParams
    {
        /// <summary>
        /// Returns a command of the factory with the given text and one positional parameter per
        /// value; a null value is sent as DBNull.
        /// </summary>
        public static DbCommand Command(ICommandFactory factory, string sql, params object[] values)
        {
            DbCommand cmd = factory.getDbCommand();
            cmd.CommandText = sql;
            foreach (object value in values)
            {
                DbParameter parameter = cmd.CreateParameter();
                parameter.Value = value ?? System.DBNull.Value;
                cmd.Parameters.Add(parameter);
            }
            return cmd;
        }

        /// <summary>
        /// Runs a statement and returns the number of rows it changed.
        /// </summary>
        public static int Execute(CommandExecutor executor, ICommandFactory factory, string sql, params object[] values)
        {
            return executor.executeNonQuery(Command(factory, sql, values));
        }

        /// <summary>
        /// Runs a query and hands each record to the callback.
        /// </summary>
        public static void Read(CommandExecutor executor, ICommandFactory factory, string sql, Action<IDataRecord> append, params object[] values)
        {
            executor.executeReader(Command(factory, sql, values), append);
        }

        /// <summary>
        /// Runs a query and adds one row per record to the table, filling the columns whose names
        /// the query returns.
        /// </summary>
        public static void Fill(CommandExecutor executor, ICommandFactory factory, DataTable table, string sql, params object[] values)
        {
            executor.executeReader(Command(factory, sql, values), rd =>
            {
                DataRow row = table.NewRow();
                for (int i = 0; i < rd.FieldCount; i++)
                    if (table.Columns.Contains(rd.GetName(i)))
                        row[rd.GetName(i)] = rd[i];
                table.Rows.Add(row);
            });
        }

        /// <summary>
        /// Returns the id the last insert gave to a row of the table.
        /// </summary>
        public static int Identity(CommandExecutor executor, ICommandFactory factory, string tableName)
        {
            return Convert.ToInt32(executor.executeScalar(Command(factory, "SELECT @@Identity FROM " + tableName)));
        }

        /// <summary>
        /// Adds columns to a table, given as pairs of name and type; all allow DBNull.
        /// </summary>
        public static void AddColumns(DataTable table, params object[] columns)
        {
            for (int i = 0; i < columns.Length; i += 2)
                table.Columns.Add(new DataColumn((string)columns[i], (Type)columns[i + 1]) { AllowDBNull = true });
        }
    }
}
