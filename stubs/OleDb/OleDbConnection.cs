// Stand-in for System.Data.OleDb (the Jet/Access provider does not exist under Mono).
// The database is an SQLite file reached through Mono.Data.Sqlite; see JetSql.cs for the
// translation of the Jet SQL the program gives. Only the members the program calls are here.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Schema row sets known to GetOleDbSchemaTable.
    /// </summary>
    public sealed class OleDbSchemaGuid
    {
        public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
    }

    /// <summary>
    /// Connection to a database file; "Data Source" of the connection string is the file.
    /// </summary>
    public sealed class OleDbConnection : DbConnection
    {
        #region Fields

        private string connectionString = string.Empty;
        private SqliteConnection inner;

        #endregion

        #region Constructors

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        #endregion

        #region Properties

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? string.Empty; }
        }

        /// <summary>
        /// Full path of the database file.
        /// </summary>
        public override string DataSource
        {
            get
            {
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
                builder.ConnectionString = connectionString;
                object source;
                if (!builder.TryGetValue("Data Source", out source) || string.IsNullOrEmpty(source as string))
                    return string.Empty;
                // The path is made absolute here, whereas System.Data.OleDb returns the Data
                // Source value as written.
                return Path.GetFullPath((string)source);
            }
        }

        public override string Database
        {
            get { return string.Empty; }
        }

        public override string ServerVersion
        {
            // Gives the SQLite version even while closed, whereas System.Data.OleDb reports the
            // provider's version and throws InvalidOperationException on a closed connection.
            get { return SqliteConnection.SQLiteVersion; }
        }

        public override ConnectionState State
        {
            get { return inner == null ? ConnectionState.Closed : inner.State; }
        }

        internal SqliteConnection Inner
        {
            get { return inner; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Opens the file; unlike Jet, a missing file is created empty (as SQLite does).
        /// </summary>
        public override void Open()
        {
            if (State == ConnectionState.Open)
                throw new InvalidOperationException("The connection is already open.");

            JetSql.RegisterFunctions();
            inner = new SqliteConnection("Data Source=" + DataSource);
            inner.Open();
        }

        public override void Close()
        {
            if (inner != null)
            {
                inner.Close();
                inner.Dispose();
                inner = null;
            }
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // The isolation level is ignored, and before Open there is no inner connection to
            // call, whereas System.Data.OleDb passes the level on and throws
            // InvalidOperationException when closed.
            return inner.BeginTransaction();
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OleDbCommand("", this);
        }

        /// <summary>
        /// Columns: TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, COLUMN_NAME, ORDINAL_POSITION, DATA_TYPE_NAME,
        /// IS_NULLABLE; restrictions are catalog, schema, table, column (null = any).
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            if (schema != OleDbSchemaGuid.Columns)
                throw new NotSupportedException(schema.ToString());

            // Catalog and schema restrictions are ignored, and the table has just these seven
            // columns, whereas System.Data.OleDb returns the provider's full Columns rowset.
            string table = restrictions != null && restrictions.Length > 2 ? restrictions[2] as string : null;
            string column = restrictions != null && restrictions.Length > 3 ? restrictions[3] as string : null;

            DataTable result = new DataTable("Columns");
            result.Columns.Add("TABLE_CATALOG", typeof(string));
            result.Columns.Add("TABLE_SCHEMA", typeof(string));
            result.Columns.Add("TABLE_NAME", typeof(string));
            result.Columns.Add("COLUMN_NAME", typeof(string));
            result.Columns.Add("ORDINAL_POSITION", typeof(long));
            result.Columns.Add("DATA_TYPE_NAME", typeof(string));
            result.Columns.Add("IS_NULLABLE", typeof(bool));

            var tables = new System.Collections.Generic.List<string>();
            using (SqliteCommand cmd = new SqliteCommand("SELECT name FROM sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite%' AND (@t IS NULL OR name = @t COLLATE NOCASE) ORDER BY name", inner))
            {
                cmd.Parameters.Add(new SqliteParameter("@t", (object)table ?? DBNull.Value));
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                        tables.Add(reader.GetString(0));
                }
            }
            foreach (string name in tables)
            {
                using (SqliteCommand cmd = new SqliteCommand("PRAGMA table_info([" + name + "])", inner))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string columnName = Convert.ToString(reader["name"]);
                        if (column != null && !string.Equals(column, columnName, StringComparison.OrdinalIgnoreCase))
                            continue;
                        result.Rows.Add(null, null, name, columnName, Convert.ToInt64(reader["cid"]) + 1,
                                        Convert.ToString(reader["type"]), Convert.ToInt64(reader["notnull"]) == 0);
                    }
                }
            }
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }

        #endregion
    }
}
