using System;
using System.Collections.Generic;
using System.Data.Common;

namespace PRILANIX
{
    /// <summary>
    /// Brings the open database to the current version: reads db_properties.db_version and runs the
    /// upgrade script that starts at that version, again and again, until the version is reached.
    /// </summary>
    public static class DbUpgradeRunner
    {
        #region Constants

        /// <summary>
        /// Version of the last upgrade script; new databases are created at it.
        /// </summary>
        public const string CurrentVersion = "2.54";

        #endregion

        #region Variables

        /// <summary>
        /// The script for each version it starts from.
        /// </summary>
        private static readonly Dictionary<string, System.Func<DbCommand, IDbUpgradeListener, IDbUpgradeScript>> scripts =
            new Dictionary<string, System.Func<DbCommand, IDbUpgradeListener, IDbUpgradeScript>>
            {
                { "2.00", (c, l) => new DbUpgradeScript200_210(c, l) },
                { "2.10", (c, l) => new DbUpgradeScript210_211(c, l) },
                { "2.11", (c, l) => new DbUpgradeScript211_212(c, l) },
                { "2.12", (c, l) => new DbUpgradeScript212_213(c, l) },
                { "2.13", (c, l) => new DbUpgradeScript213_214(c, l) },
                { "2.14", (c, l) => new DbUpgradeScript214_215(c, l) },
                { "2.15", (c, l) => new DbUpgradeScript215_216(c, l) },
                { "2.16", (c, l) => new DbUpgradeScript216_217(c, l) },
                { "2.17", (c, l) => new DbUpgradeScript217_218(c, l) },
                { "2.18", (c, l) => new DbUpgradeScript217_250(c, l) },
                { "2.50", (c, l) => new DbUpgradeScript250_251(c, l) },
                { "2.51", (c, l) => new DbUpgradeScript251_252(c, l) },
                { "2.52", (c, l) => new DbUpgradeScript252_253(c, l) },
                { "2.53", (c, l) => new DbUpgradeScript253_254(c, l) },
            };

        #endregion

        #region Methods

        /// <summary>
        /// Runs the scripts from the database's version up to CurrentVersion.
        /// </summary>
        public static void Run(IDbUpgradeListener listener)
        {
            DbCommand command = DatabaseManager.Instance.CommandFactory.getDbCommand();
            string version = ReadVersion();

            while (version != CurrentVersion)
            {
                System.Func<DbCommand, IDbUpgradeListener, IDbUpgradeScript> script;
                if (!scripts.TryGetValue(version, out script))
                    throw new InvalidOperationException(string.Format("Database version {0} cannot be upgraded to {1}.", version, CurrentVersion));

                script(command, listener).Execute();
                version = ReadVersion();
            }
        }

        private static string ReadVersion()
        {
            DbCommand cmd = DatabaseManager.Instance.CommandFactory.getDbCommand();
            cmd.CommandText = "SELECT db_version FROM db_properties";
            return Convert.ToString(DatabaseManager.Instance.CommandExecutor.executeScalar(cmd)).Trim();
        }

        #endregion
    }
}
