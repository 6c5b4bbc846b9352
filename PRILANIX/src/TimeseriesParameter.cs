/*
 * Defines column-style timeseries parameters, a grid data filter and a row identifier. The filter
 * moves values between the Infragistics editor and the ITimeseriesCell objects bound in the grid.
 * A TimeseriesParameter describes one column, an optional notation column and one primary-key
 * column, which defaults to "record_id", and creates TimeseriesCell<T> objects from records.
 * TimeseriesRowIdentifier groups parameters of one table and splits them into active and passive
 * ones. It also builds a SELECT DISTINCT query and select-list fragments from them, qualifying
 * columns with table names and skipping repeated key columns.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PRILANIX
{

    /// <summary>
    /// Definition of a parameter, the parameters are displayd both as colums and row title sections.
    /// </summary>
    /// <typeparam name="T">The C# data type of the parameter value</typeparam>
    public abstract class ATimeseriesParameter<T, KT> : ITimeseriesParameter
    {
        #region Constructors

        /// <summary>
        /// Unlike a row identifier, a column parameter always registers exactly one key definition
        /// and is never passive; cell merging starts disabled.
        /// </summary>
        public ATimeseriesParameter(
            string dbTableName,
            string dbColumnName,
            string caption,
            ParameterType parameterType,
            string nkDbColumnName,
            string pkDbColumnName)
        {
            DbTableName = dbTableName;
            DbColumnName = dbColumnName;
            NkColumnName = nkDbColumnName;
            Caption = caption;
            ParameterType = parameterType;
            ParentParameter = null;

            PrimaryKeyDefinitionList = new PrimaryKeyDefinitionList();
            PrimaryKeyDefinitionList.Items.Add(pkDbColumnName, new PrimaryKeyDefinition<KT>(pkDbColumnName));
            AllowCellMerging = false;
            AllowCellWrapping = false;
        }


        /// <summary>
        /// Without an explicit key column, "record_id" is used.
        /// </summary>
        public ATimeseriesParameter(
            string dbTableName,
            string dbColumnName,
            string caption,
            ParameterType parameterType,
            string nkDbColumnName)
            : this(dbTableName, dbColumnName, caption, parameterType, nkDbColumnName, "record_id")
        {
        }
        #endregion


        #region ITimeseriesParameter interface

        public string DbTableName
        {
            get;
            set;
        }

        public string DbColumnName
        {
            get;
            set;
        }

        public string Caption
        {
            get;
            set;
        }

        public string NkColumnName
        {
            get;
            set;
        }

        public ParameterType ParameterType
        {
            get;
            set;
        }

        public PrimaryKeyDefinitionList PrimaryKeyDefinitionList
        {
            get;
            set;
        }

        public Type ValueType
        {
            get { return typeof(T); }
        }

        public ITimeseriesParameter ParentParameter
        {
            get;
            set;
        }

        /// <summary>
        /// Always false, so these parameters always fall into a row identifier's ActiveParameters.
        /// </summary>
        public bool IsPassive
        {
            get { return false; }
        }

        public string Expression
        {
            get;
            set;
        }

        public bool IsExpression
        {
            get { return (Expression != null); }
        }

        public bool AllowCellMerging
        {
            get;
            set;
        }

        public bool AllowCellWrapping
        {
            get;
            set;
        }

        /// <summary>
        /// A null record gives a cell holding default(T); otherwise TimeseriesCell reads value,
        /// keys and notation key from the record.
        /// </summary>
        public virtual ITimeseriesCell NewCell(IDataRecord rd)
        {
            if (rd == null)
            {
                return new TimeseriesCell<T>(this);
            }
            return new TimeseriesCell<T>(this, rd);
        }


        #endregion

        /// <summary>
        /// The caption serves as the text form of the parameter.
        /// </summary>
        public override string ToString()
        {
            return this.Caption;
        }

    }

    /// <summary>
    /// Handles the conversion of the cell value between the displayed and the stored in the data model values.
    /// </summary>
    class TimeseriesCelldataFilter : Infragistics.Win.IEditorDataFilter
    {
        // Implement the Convert method. This is called to convert values back
        // and forth between the editor and the datasource.
        //
        public object Convert(Infragistics.Win.EditorDataFilterConvertArgs conversionArgs)
        {
            // EditorToOwner never writes into the bound cell. It edits a copy and returns it, so a
            // failed conversion leaves the original value untouched and only marks the arguments
            // invalid.
            switch (conversionArgs.Direction)
            {
                // Convert from editor to database
                case Infragistics.Win.ConversionDirection.EditorToOwner:
                    conversionArgs.Handled = true;
                    // The grid cell's current value must be an ITimeseriesCell; the copy keeps its
                    // parameter, keys and notation key.
                    var cell = (conversionArgs.Context as Infragistics.Win.UltraWinGrid.UltraGridCell).Value as ITimeseriesCell;
                    var workcell = cell.CreateCopy();
                    try
                    {
                        // For nullable cell types, null or whitespace-only input clears the value:
                        // "  " becomes null, while "12" is converted to the underlying type.
                        var nullableType = Nullable.GetUnderlyingType(workcell.ValueType);
                        if (nullableType != null)
                        {
                            if (conversionArgs.Value == null)
                            {
                                workcell.Value = null;
                            }
                            else if (conversionArgs.Value.ToString().Trim() == string.Empty)
                            {
                                workcell.Value = null;
                            }
                            else
                            {
                                workcell.Value = System.Convert.ChangeType(conversionArgs.Value, nullableType);
                            }
                        }
                        else
                        {
                            workcell.Value = System.Convert.ChangeType(conversionArgs.Value, workcell.ValueType);
                        }
                    }
                    catch (Exception)
                    {
                        // The assignment happens only after a successful conversion, so on error
                        // the returned copy still holds the old value.
                        conversionArgs.IsValid = false;
                    }
                    return workcell;

                // Convert from database to editor
                case Infragistics.Win.ConversionDirection.OwnerToEditor:
                    conversionArgs.Handled = true;
                    // DBNull passes through unchanged; otherwise the editor shows DisplayValue,
                    // which is the notation abbreviation when one applies.
                    if (conversionArgs.Value == DBNull.Value)
                    {
                        return conversionArgs.Value;
                    }
                    return ((ITimeseriesCell)conversionArgs.Value).DisplayValue;

                // Conversion cannot happen in the specified direction
                default:
                    // Any other direction returns null and leaves Handled unset.
                    return null;
            }
        }


    }


    /// <summary>
    /// Definition of a parameter, the parameters are displayd both as colums and row title sections.
    /// </summary>
    /// <typeparam name="T">The C# data type of the parameter value</typeparam>
    /// <typeparam name="KT">The C# data type of the primary key value</typeparam>
    public class TimeseriesParameter<T, KT> : ATimeseriesParameter<T, KT>
        where KT : struct
    {
        #region Constructors
        public TimeseriesParameter(
            string dbTableName,
            string dbColumnName,
            string caption,
            ParameterType parameterType,
            string nkDbColumnName,
            string pkDbColumnName)
            : base(dbTableName, dbColumnName, caption, parameterType, nkDbColumnName, pkDbColumnName)
        {
        }

        public TimeseriesParameter(
            string dbTableName,
            string dbColumnName,
            string caption,
            ParameterType parameterType,
            string nkDbColumnName)
            : base(dbTableName, dbColumnName, caption, parameterType, nkDbColumnName)
        {
        }

        /// <summary>
        /// No notation column, and the key column defaults to "record_id".
        /// </summary>
        public TimeseriesParameter(
            string dbTableName,
            string dbColumnName,
            string caption,
            ParameterType parameterType)
            : base(dbTableName, dbColumnName, caption, parameterType, null)
        {
        }

        /// <summary>
        /// The column must belong to a table, since its table name is read here.
        /// </summary>
        public TimeseriesParameter(
            DataColumn column,
            string caption,
            ParameterType parameterType,
            string nkDbColumnName)
            : this(column.Table.TableName, column.ColumnName, caption, parameterType, nkDbColumnName)
        {
        }

        public TimeseriesParameter(
            DataColumn column,
            string caption,
            ParameterType parameterType)
            : this(column.Table.TableName, column.ColumnName, caption, parameterType, null)
        {
        }
        #endregion

    }

    /// <summary>
    /// Definition of a generic time serie, describes table name,
    /// column name, human readable name, value unit and primary key
    /// column name for the timeserie parameter.
    /// </summary>
    public class TimeseriesRowIdentifier
    {
        #region Enums

        /// <summary>
        /// DataIndexer is the type used by the one-argument constructor.
        /// </summary>
        public enum TimeseriesRowIdentifierType
        {
            DataIndexer,
            RowIndexer
        }

        #endregion

        #region Constructor

        public TimeseriesRowIdentifier(string dbTableName, TimeseriesRowIdentifierType riType)
        {
            DbTableName = dbTableName;
            // Parameters and Extras start empty and are filled through the lists themselves, since
            // their setters are private.
            Parameters = new List<ITimeseriesParameter>();
            Type = riType;
            Extras = new List<string>();
        }


        public TimeseriesRowIdentifier(string dbTableName)
            : this(dbTableName, TimeseriesRowIdentifierType.DataIndexer)
        {
        }

        #endregion

        #region Properties

        public string DbTableName
        {
            get;
            set;
        }

        public IList<ITimeseriesParameter> Parameters
        {
            get;
            private set;
        }

        /// <summary>
        /// Builds a new list on every read, in Parameters order, so changes to the returned list do
        /// not affect Parameters.
        /// </summary>
        public IList<ITimeseriesParameter> ActiveParameters
        {
            get
            {
                IList<ITimeseriesParameter> actParams = new List<ITimeseriesParameter>();
                foreach (ITimeseriesParameter param in Parameters)
                {
                    if (!param.IsPassive)
                    {
                        actParams.Add(param);
                    }
                }
                return actParams;
            }
        }

        /// <summary>
        /// The complement of ActiveParameters, also rebuilt on each read.
        /// </summary>
        public IList<ITimeseriesParameter> PassiveParameters
        {
            get
            {
                IList<ITimeseriesParameter> passivParams = new List<ITimeseriesParameter>();
                foreach (ITimeseriesParameter param in Parameters)
                {
                    if (param.IsPassive)
                    {
                        passivParams.Add(param);
                    }
                }
                return passivParams;
            }
        }

        public TimeseriesRowIdentifierType Type
        {
            get;
            private set;
        }

        /// <summary>
        /// Extra column names that GetCommaSeparatedExtrasFieldList appends, qualified by this
        /// table.
        /// </summary>
        public IList<string> Extras
        {
            get;
            private set;
        }

        #endregion


        /// <summary>
        /// Returns an empty string when no parameter is active. Otherwise it selects each active
        /// parameter's column or expression plus its other key columns from DbTableName. It filters
        /// by IPCC code and country when these are given, and by every key restriction value.
        /// </summary>
        public string GetDistinctListQuery(IpccCategory ipccCategory, Country country)
        {
            if (ActiveParameters.Count == 0)
            {
                return string.Empty;
            }

            string query = "SELECT DISTINCT ";

            string comma = "";
            foreach (ITimeseriesParameter param in ActiveParameters)
            {
                if (param.IsExpression)
                {
                    query += comma + param.Expression + " AS " + param.DbColumnName;
                }
                else
                {
                    query += comma + param.DbColumnName;
                }
                comma = ", ";

                foreach (KeyValuePair<string, IPrimaryKeyDefinition> pkey in param.PrimaryKeyDefinitionList.Items)
                {
                    // A key named like the parameter's own column is already selected above; this
                    // check compares only with the current parameter's column, unlike the shared
                    // list in GetCommaSeparatedFieldList.
                    if (pkey.Key != param.DbColumnName)
                    {
                        if (pkey.Value.IsExpression)
                        {
                            query += comma + pkey.Value.Expression + " AS " + pkey.Key;
                        }
                        else
                        {
                            query += comma + pkey.Key;
                        }
                    }
                }
            }

            // WHERE 1 = 1 lets every later condition be appended with a leading AND, whether or
            // not any condition comes before it.
            query += " FROM " + DbTableName + " WHERE 1 = 1";

            if (ipccCategory != null)
            {
                // EscapeSqlLiteral doubles single quotes, so the value stays inside its literal:
                // O'X becomes 'O''X'.
                query += " AND ipcc_code = '" + EscapeSqlLiteral(ipccCategory.IpccCode) + "'";
            }
            if (country != null)
            {
                query += " AND country_code = '" + EscapeSqlLiteral(country.Code) + "'";
            }

            foreach (var param in ActiveParameters)
            {
                foreach (var item in param.PrimaryKeyDefinitionList.GetPrimaryKeyDefinitionListWithRestrictions())
                {
                    // The restriction is wrapped in a key value of the definition's type so it is
                    // formatted the same way as cell keys in GetQueryWhereClause.
                    var pkValue = item.Value.NewPrimaryKeyValue(item.Value.RestrictionValue);
                    query += " AND " + item.Key + " = " + Utilities.FormatPrimaryKeyValueToString(pkValue);
                }
            }



            return query;
        }

        private static string EscapeSqlLiteral(object literal)
        {
            // A null literal stays null, and concatenating null adds nothing, so the condition
            // compares with ''.
            return literal == null ? null : literal.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Unlike the distinct query, this includes passive parameters and prefixes plain columns
        /// with each parameter's own table name; expressions are aliased to the column or key name.
        /// </summary>
        public string GetCommaSeparatedFieldList()
        {
            if (this.Parameters.Count == 0)
            {
                return string.Empty;
            }

            string query = "";
            string comma = "";
            var dups = new List<string>();

            foreach (ITimeseriesParameter param in Parameters)
            {
                if (param.IsExpression)
                {
                    query += comma + param.Expression + " AS " + param.DbColumnName;
                }
                else
                {
                    query += comma + param.DbTableName + "." + param.DbColumnName;
                }
                // dups records every column name already emitted, so a key column shared by
                // several parameters appears once. With parameters a and b over table T, both
                // keyed on record_id, the result is "T.a, T.record_id, T.b".
                dups.Add(param.DbColumnName);
                comma = ", ";

                foreach (KeyValuePair<string, IPrimaryKeyDefinition> pkey in param.PrimaryKeyDefinitionList.Items)
                {
                    if (!dups.Contains(pkey.Key))
                    {
                        if (pkey.Value.IsExpression)
                        {
                            query += comma + pkey.Value.Expression + " AS " + pkey.Key;
                        }
                        else
                        {
                            query += comma + param.DbTableName + "." + pkey.Key;
                        }
                        dups.Add(pkey.Key);
                    }
                }
            }

            return query;
        }

        /// <summary>
        /// Qualifies each extra column with this identifier's table: extras x and y on table T give
        /// "T.x, T.y"; no extras gives an empty string.
        /// </summary>
        public string GetCommaSeparatedExtrasFieldList()
        {
            if (Extras.Count == 0)
            {
                return string.Empty;
            }

            string query = string.Empty;
            foreach (string item in Extras)
            {
                if (query != string.Empty)
                {
                    query += ", ";
                }
                query += this.DbTableName + "." + item;
            }

            return query;
        }



    }

}
