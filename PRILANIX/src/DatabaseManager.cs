using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.Text;
using Mono.Data.Sqlite;

namespace PRILANIX
{
    /// <summary>
    /// Holds the one connection to the open inventory database and the objects that run commands
    /// on it; opens, closes, creates and compacts database files.
    /// </summary>
    public class DatabaseManager
    {
        #region Constants

        private const string CONNECTION_STRING = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}";

        /// <summary>
        /// Folder beside the executable with the SQL files a new database is made from.
        /// </summary>
        private const string SCHEMA_FOLDER = "db";

        #endregion

        #region Variables

        private static readonly DatabaseManager instance = new DatabaseManager();

        #endregion

        #region Constructor

        private DatabaseManager()
        {
            Connection = new OleDbConnection();
            CommandExecutor = new CommandExecutor();
            CommandFactory = new OleDbCommandFactory();
        }

        #endregion

        #region Properties

        public static DatabaseManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The shared connection; the same object for every database, closed when none is open.
        /// </summary>
        public OleDbConnection Connection { get; private set; }

        public CommandExecutor CommandExecutor { get; private set; }

        public ICommandFactory CommandFactory { get; private set; }

        /// <summary>
        /// The transaction pending on the connection, null when none; every command that
        /// CommandFactory makes joins it.
        /// </summary>
        public DbTransaction Transaction { get; set; }

        public bool IsOpen
        {
            get { return Connection.State == ConnectionState.Open; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after the database has been closed.
        /// </summary>
        public event Action OnConnectionClosed;

        #endregion

        #region Methods

        /// <summary>
        /// Opens a database file (closing the open one) and upgrades it to the current version.
        /// </summary>
        public void OpenDatabase(string fileName)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException(fileName, fileName);

            CloseDatabase();
            Connection.ConnectionString = string.Format(CONNECTION_STRING, Path.GetFullPath(fileName));
            Connection.Open();

            try
            {
                using (DbUpgradeListener listener = new DbUpgradeListener())
                {
                    DbUpgradeRunner.Run(listener);
                }
            }
            catch
            {
                CloseDatabase();
                throw;
            }
        }

        /// <summary>
        /// Closes the open database and raises OnConnectionClosed; nothing happens when none is open.
        /// </summary>
        public void CloseDatabase()
        {
            if (!IsOpen)
                return;

            Connection.Close();
            if (OnConnectionClosed != null)
                OnConnectionClosed();
        }

        /// <summary>
        /// Creates a new database file from the SQL files in the db folder beside the executable (in
        /// file name order; statements end with a semicolon at the end of a line). It is not opened.
        /// </summary>
        public void CreateDatabase(string fileName)
        {
            if (File.Exists(fileName))
                File.Delete(fileName);

            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SCHEMA_FOLDER);
            string[] scripts = Directory.GetFiles(folder, "*.sql");
            Array.Sort(scripts, StringComparer.Ordinal);
            RunScripts(fileName, scripts);
        }

        /// <summary>
        /// Runs SQL files on a database file, which is created when missing, in one transaction;
        /// statements end with a semicolon at the end of a line.
        /// </summary>
        internal static void RunScripts(string fileName, params string[] scripts)
        {
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + Path.GetFullPath(fileName)))
            {
                conn.Open();
                using (SqliteTransaction transaction = conn.BeginTransaction())
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    cmd.Transaction = transaction;
                    foreach (string script in scripts)
                    {
                        StringBuilder statement = new StringBuilder();
                        foreach (string line in File.ReadAllLines(script))
                        {
                            statement.AppendLine(line);
                            if (line.TrimEnd().EndsWith(";"))
                            {
                                cmd.CommandText = statement.ToString();
                                cmd.ExecuteNonQuery();
                                statement.Length = 0;
                            }
                        }
                        if (statement.ToString().Trim().Length > 0)
                        {
                            cmd.CommandText = statement.ToString();
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Rebuilds the open database file to reclaim unused space. The connection is opened anew
        /// first (without OnConnectionClosed), as a reader left open would stop the rebuild.
        /// </summary>
        public void CompactCurrentDatabase()
        {
            if (!IsOpen)
                return;

            Connection.Close();
            Connection.Open();
            DbCommand cmd = CommandFactory.getDbCommand();
            cmd.CommandText = "VACUUM";
            CommandExecutor.executeNonQuery(cmd);
        }

        #endregion
    }
}
