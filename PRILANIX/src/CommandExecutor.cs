/*
 * Runs DbCommands on the connection each command carries and streams reader rows to a callback.
 * Each method first checks that the connection is open; if not, it returns without executing,
 * giving no callbacks, null or 0. The reader methods close the reader in finally, even when the
 * callback throws, but never close the connection or dispose the command.
 */
using System;
using System.Data.Common;
using System.Data;

namespace PRILANIX
{
    // Runs database commands
    public class CommandExecutor
    {
        public delegate void dlgAppendData(params object[] data);

        /// <summary>
        /// Copies each row into a new array sized to the row's field count, so the callback may
        /// keep it after the reader moves on.
        /// </summary>
        public void executeReader(DbCommand cmd, dlgAppendData appendData)
        {
            DbDataReader reader = null;

            try
            {
                if (cmd.Connection.State != ConnectionState.Open) return;

                reader = cmd.ExecuteReader();
                if (reader == null)
                    return;

                object[] values = null;
                while(reader.Read())
                {
                    if (reader.FieldCount > 0)
                    {
                        values = new object[reader.FieldCount];
                        if (reader.GetValues(values) > 0) 
                            appendData(values);
                    }
                }
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                    reader.Close();
            }
        }

        /// <summary>
        /// Passes the reader itself to the callback; its values are valid only during that call and
        /// change on the next Read.
        /// </summary>
        public void executeReader(DbCommand cmd, System.Action<IDataRecord> appendData)
        {
            DbDataReader reader = null;

            try
            {
                if (cmd.Connection.State != System.Data.ConnectionState.Open) return;

                reader = cmd.ExecuteReader();
                if (reader == null)
                    return;

                while (reader.Read())
                    appendData(reader);
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                    reader.Close();
            }
        }

        public object executeScalar(DbCommand cmd)
        {
            if (cmd.Connection.State != System.Data.ConnectionState.Open) return null;

            return cmd.ExecuteScalar();
        }

        public int executeNonQuery(DbCommand cmd)
        {
            if (cmd.Connection.State != System.Data.ConnectionState.Open) return 0;

            return cmd.ExecuteNonQuery();
        }

    }
}
