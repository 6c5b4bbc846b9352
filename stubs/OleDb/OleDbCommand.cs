// Stand-in for System.Data.OleDb (the Jet/Access provider does not exist under Mono): the command,
// its parameters and the parameter types, running on SQLite through Mono.Data.Sqlite.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Parameter types the program names.
    /// </summary>
    public enum OleDbType
    {
        Integer = 3,
        LongVarWChar = 203
    }

    /// <summary>
    /// A command. The Jet SQL is translated when it runs; every marker (? or @name) is bound to the
    /// parameter at the same position, as Jet does.
    /// </summary>
    public sealed class OleDbCommand : DbCommand
    {
        #region Fields

        private string commandText = string.Empty;
        private OleDbConnection connection;
        private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

        #endregion

        #region Constructors

        public OleDbCommand()
        {
        }

        public OleDbCommand(string cmdText)
        {
            CommandText = cmdText;
        }

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            this.connection = connection;
        }

        #endregion

        #region Properties

        public override string CommandText
        {
            get { return commandText; }
            set { commandText = value ?? string.Empty; }
        }

        /// <summary>
        /// The timeout starts at 0 and is never used, whereas System.Data.OleDb defaults it to 30
        /// seconds.
        /// </summary>
        public override int CommandTimeout { get; set; }

        /// <summary>
        /// Starts at 0, which is no CommandType value, and is ignored, so the text always runs as
        /// SQL; System.Data.OleDb defaults to CommandType.Text.
        /// </summary>
        public override CommandType CommandType { get; set; }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new OleDbConnection Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (OleDbConnection)value; }
        }

        public new OleDbParameterCollection Parameters
        {
            get { return parameters; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return parameters; }
        }

        protected override DbTransaction DbTransaction { get; set; }

        #endregion

        #region Methods

        public new OleDbParameter CreateParameter()
        {
            return new OleDbParameter();
        }

        protected override DbParameter CreateDbParameter()
        {
            return CreateParameter();
        }

        public new OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(CreateSqliteCommand());
        }

        public new OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            // The behavior is dropped, so flags such as CloseConnection have no effect here,
            // unlike System.Data.OleDb.
            return ExecuteReader();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader();
        }

        /// <summary>
        /// First column of the first row, null when there is no row.
        /// </summary>
        public override object ExecuteScalar()
        {
            using (OleDbDataReader reader = ExecuteReader())
            {
                return reader.Read() ? reader.GetValue(0) : null;
            }
        }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = CreateSqliteCommand())
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Does nothing here, while System.Data.OleDb prepares the command on the data source.
        /// </summary>
        public override void Prepare()
        {
        }

        public override void Cancel()
        {
        }

        private SqliteCommand CreateSqliteCommand()
        {
            if (connection == null || connection.State != ConnectionState.Open)
                throw new InvalidOperationException("The connection is not open.");

            int markers;
            SqliteCommand cmd = new SqliteCommand(JetSql.Translate(commandText, out markers), connection.Inner);
            // Too few parameters give InvalidOperationException here, where System.Data.OleDb
            // raises an OleDbException.
            if (markers > parameters.Count)
            {
                cmd.Dispose();
                throw new InvalidOperationException("No value given for one or more required parameters.");
            }
            for (int i = 0; i < markers; i++)
                cmd.Parameters.Add(new SqliteParameter("@p" + i, ToSqlite(parameters[i].Value)));
            return cmd;
        }

        private static object ToSqlite(object value)
        {
            if (value == null)
                return DBNull.Value;
            if (value is bool)
                return (bool)value ? 1L : 0L;
            if (value is DateTime)
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (value is decimal || value is float)
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if (value is Enum)
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            return value;
        }

        #endregion
    }

    /// <summary>
    /// A parameter; only its position and value matter.
    /// </summary>
    public sealed class OleDbParameter : DbParameter
    {
        public OleDbParameter()
        {
        }

        public OleDbParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        /// <summary>
        /// DbType and OleDbType are kept apart here, whereas System.Data.OleDb sets each when the
        /// other is set.
        /// </summary>
        public override DbType DbType { get; set; }

        public OleDbType OleDbType { get; set; }

        /// <summary>
        /// Starts at 0, which is no ParameterDirection value, and is never read; System.Data.OleDb
        /// defaults to Input.
        /// </summary>
        public override ParameterDirection Direction { get; set; }

        public override bool IsNullable { get; set; }

        public override string ParameterName { get; set; }

        public override int Size { get; set; }

        public override string SourceColumn { get; set; }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; }

        public override object Value { get; set; }

        public override void ResetDbType()
        {
        }
    }

    /// <summary>
    /// The parameters of a command, in marker order.
    /// </summary>
    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        private readonly List<OleDbParameter> items = new List<OleDbParameter>();

        public new OleDbParameter this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public OleDbParameter Add(OleDbParameter value)
        {
            // Null, or a parameter already held by another collection, is accepted here, where
            // System.Data.OleDb throws.
            items.Add(value);
            return value;
        }

        public OleDbParameter Add(string parameterName, OleDbType oleDbType)
        {
            return Add(new OleDbParameter { ParameterName = parameterName, OleDbType = oleDbType });
        }

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            return Add(new OleDbParameter(parameterName, value));
        }

        public override int Add(object value)
        {
            items.Add((OleDbParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
                Add(value);
        }

        public override void Clear()
        {
            items.Clear();
        }

        public override bool Contains(object value)
        {
            return items.Contains(value as OleDbParameter);
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)items).CopyTo(array, index);
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        protected override DbParameter GetParameter(int index)
        {
            return items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            // An unknown name reaches index -1 and gives ArgumentOutOfRangeException, unlike
            // System.Data.OleDb, which throws IndexOutOfRangeException.
            return items[IndexOf(parameterName)];
        }

        public override int IndexOf(object value)
        {
            return items.IndexOf(value as OleDbParameter);
        }

        public override int IndexOf(string parameterName)
        {
            return items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value)
        {
            items.Insert(index, (OleDbParameter)value);
        }

        public override bool IsFixedSize
        {
            get { return false; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override bool IsSynchronized
        {
            get { return false; }
        }

        public override void Remove(object value)
        {
            items.Remove(value as OleDbParameter);
        }

        public override void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            items.RemoveAt(IndexOf(parameterName));
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            items[index] = (OleDbParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            items[IndexOf(parameterName)] = (OleDbParameter)value;
        }

        public override object SyncRoot
        {
            get { return ((ICollection)items).SyncRoot; }
        }
    }
}
