/*
 * Concrete row-identifier parameter that adds constructor overloads. They take either explicit
 * table and column names or a DataColumn, and read the table and column names from the DataColumn.
 * Every overload ends in the base five-argument constructor, where the passive flag decides
 * whether a key definition is registered.
 */
using System.Data;

namespace PRILANIX
{
    public class RowIdentifierParameter<T, KT> : ARowIdentifierParameter<T, KT>
    {
        #region Constructors

        public RowIdentifierParameter(string dbTableName,
                                      string dbColumnName,
                                      string caption,
                                      string pkDbColumnName,
                                      bool passive)
            : base(dbTableName, dbColumnName, caption, pkDbColumnName, passive)
        {
        }

        public RowIdentifierParameter(string dbTableName,
                                      string dbColumnName,
                                      string caption,
                                      string pkDbColumnName)
            : this(dbTableName, dbColumnName, caption, pkDbColumnName, false)
        {
        }

        /// <summary>
        /// The DataColumn must belong to a table, since its table name is read here.
        /// </summary>
        public RowIdentifierParameter(DataColumn col,
                                      string caption,
                                      string pkDbColumnName,
                                      bool passive)
            : this(col.Table.TableName, col.ColumnName, caption, pkDbColumnName, passive)
        {
        }

        /// <summary>
        /// The DataColumn's own name doubles as the primary-key column.
        /// </summary>
        public RowIdentifierParameter(DataColumn col,
                                      string caption,
                                      bool passive)
            : this(col.Table.TableName, col.ColumnName, caption, col.ColumnName, passive)
        {
        }
        /// <summary>
        /// Defaults to an active parameter keyed on the column itself.
        /// </summary>
        public RowIdentifierParameter(DataColumn col,
                                      string caption)
            : this(col, caption, false)
        {
        }
        #endregion
    }
}
