// Stand-in for System.Data.OleDb (the Jet/Access provider does not exist under Mono): the data
// reader. It gives values as Jet's CLR types, taken from the declared column type.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Forward-only rows of a command. SMALLINT gives Int16; INT, INTEGER, LONG and autonumbers Int32;
    /// DOUBLE Double; YESNO Boolean; DATETIME DateTime; TEXT and MEMO String. Columns without a declared
    /// type (expressions) give Int32 for integers and Double for reals.
    /// </summary>
    public sealed class OleDbDataReader : DbDataReader
    {
        #region Fields

        private readonly SqliteCommand command;
        private readonly SqliteDataReader inner;

        #endregion

        #region Constructor

        internal OleDbDataReader(SqliteCommand command)
        {
            this.command = command;
            try
            {
                inner = command.ExecuteReader();
            }
            catch
            {
                command.Dispose();
                throw;
            }
        }

        #endregion

        #region Properties

        public override int Depth
        {
            get { return 0; }
        }

        public override int FieldCount
        {
            get { return inner.FieldCount; }
        }

        public override bool HasRows
        {
            get { return inner.HasRows; }
        }

        public override bool IsClosed
        {
            get { return inner.IsClosed; }
        }

        public override int RecordsAffected
        {
            get { return inner.RecordsAffected; }
        }

        public override object this[int ordinal]
        {
            get { return GetValue(ordinal); }
        }

        public override object this[string name]
        {
            get { return GetValue(GetOrdinal(name)); }
        }

        #endregion

        #region Methods

        public override bool Read()
        {
            return inner.Read();
        }

        public override bool NextResult()
        {
            return inner.NextResult();
        }

        public override void Close()
        {
            if (!inner.IsClosed)
                inner.Close();
            // Closing also disposes the command that produced this reader; the System.Data.OleDb
            // reader's Close leaves its command alone.
            command.Dispose();
        }

        public override string GetName(int ordinal)
        {
            return inner.GetName(ordinal);
        }

        public override int GetOrdinal(string name)
        {
            for (int i = 0; i < inner.FieldCount; i++)
            {
                if (string.Equals(inner.GetName(i), name, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            throw new IndexOutOfRangeException(name);
        }

        /// <summary>
        /// This gives the column's declared SQLite type text, such as INTEGER, whereas
        /// System.Data.OleDb gives OLE DB type names such as DBTYPE_I4.
        /// </summary>
        public override string GetDataTypeName(int ordinal)
        {
            return inner.GetDataTypeName(ordinal);
        }

        public override Type GetFieldType(int ordinal)
        {
            return JetType(inner.GetDataTypeName(ordinal)) ?? typeof(object);
        }

        public override DataTable GetSchemaTable()
        {
            return inner.GetSchemaTable();
        }

        public override bool IsDBNull(int ordinal)
        {
            return inner.IsDBNull(ordinal);
        }

        public override object GetValue(int ordinal)
        {
            if (inner.IsDBNull(ordinal))
                return DBNull.Value;

            object value = inner.GetValue(ordinal);
            Type type = JetType(inner.GetDataTypeName(ordinal));
            try
            {
                if (type == typeof(DateTime) && value is string)
                    return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
                if (type != null)
                    return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
            }
            catch (InvalidCastException)
            {
            }
            catch (OverflowException)
            {
            }
            if (value is long)
            {
                long number = (long)value;
                return number >= int.MinValue && number <= int.MaxValue ? (object)(int)number : (double)number;
            }
            return value;
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
                values[i] = GetValue(i);
            return count;
        }

        public override bool GetBoolean(int ordinal)
        {
            return Convert.ToBoolean(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override byte GetByte(int ordinal)
        {
            return Convert.ToByte(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override char GetChar(int ordinal)
        {
            return Convert.ToChar(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override DateTime GetDateTime(int ordinal)
        {
            return (DateTime)GetValue(ordinal);
        }

        public override decimal GetDecimal(int ordinal)
        {
            return Convert.ToDecimal(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override double GetDouble(int ordinal)
        {
            return Convert.ToDouble(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override float GetFloat(int ordinal)
        {
            return Convert.ToSingle(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override Guid GetGuid(int ordinal)
        {
            return (Guid)GetValue(ordinal);
        }

        public override short GetInt16(int ordinal)
        {
            return Convert.ToInt16(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override int GetInt32(int ordinal)
        {
            return Convert.ToInt32(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override long GetInt64(int ordinal)
        {
            return Convert.ToInt64(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override string GetString(int ordinal)
        {
            return (string)GetValue(ordinal);
        }

        public override IEnumerator GetEnumerator()
        {
            return new DbEnumerator(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Jet's CLR type for a declared column type, null when there is none (an expression).
        /// </summary>
        private static Type JetType(string declared)
        {
            if (string.IsNullOrEmpty(declared))
                return null;
            string name = declared.Trim().ToUpperInvariant();
            int end = name.IndexOfAny(new[] { '(', ' ' });
            if (end >= 0)
                name = name.Substring(0, end);
            switch (name)
            {
                case "SMALLINT":
                    return typeof(short);
                case "INT":
                case "INTEGER":
                case "LONG":
                case "COUNTER":
                case "AUTOINCREMENT":
                    return typeof(int);
                case "DOUBLE":
                case "REAL":
                case "FLOAT":
                case "NUMERIC":
                    return typeof(double);
                case "YESNO":
                case "BIT":
                case "BOOLEAN":
                    return typeof(bool);
                case "DATETIME":
                case "DATE":
                    return typeof(DateTime);
                case "TEXT":
                case "MEMO":
                case "CHAR":
                case "VARCHAR":
                    return typeof(string);
                default:
                    return null;
            }
        }

        #endregion
    }
}
