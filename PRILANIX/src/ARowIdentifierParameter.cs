/*
 * Abstract base for row-identifier parameters. It holds the table, column and caption metadata
 * that ITimeseriesParameter exposes, sets ParameterType to RowIdentifier, and builds
 * TimeseriesCell<T> objects from data records. The shorter constructors chain into the
 * five-argument one. That constructor registers one primary-key definition of type KT unless the
 * parameter is passive. Cell merging starts enabled and wrapping starts disabled.
 */
using System;
using System.Data;

namespace PRILANIX
{
    public abstract class ARowIdentifierParameter<T, KT> : ITimeseriesParameter
    {
        #region Constructors

        public ARowIdentifierParameter(
            string dbTableName,
            string dbColumnName,
            string caption,
            string pkDbColumnName,
            bool passive)
        {
            DbTableName = dbTableName;
            DbColumnName = dbColumnName;
            Caption = caption;
            ParameterType = ParameterType.RowIdentifier;
            ParentParameter = null;


            PrimaryKeyDefinitionList = new PrimaryKeyDefinitionList();
            // A passive parameter gets no key definition, so its PrimaryKeyDefinitionList stays
            // empty and cells built from it collect no primary-key values.
            if (!passive)
            {
                // The key column name is also the dictionary key; the list was just created, so
                // after this it holds exactly one entry.
                PrimaryKeyDefinitionList.Items.Add(pkDbColumnName, new PrimaryKeyDefinition<KT>(pkDbColumnName));
            }
            IsPassive = passive;
            NkColumnName = null;
            AllowCellMerging = true;
            AllowCellWrapping = false;
        }

        public ARowIdentifierParameter(
            string dbTableName,
            string dbColumnName,
            string caption,
            string pkDbColumnName)
            : this(dbTableName, dbColumnName, caption, pkDbColumnName, false)
        {
        }

        /// <summary>
        /// With no key column given, the displayed column itself serves as the primary-key column,
        /// and the parameter is active.
        /// </summary>
        public ARowIdentifierParameter(
            string dbTableName,
            string dbColumnName,
            string caption)
            : this(dbTableName, dbColumnName, caption, dbColumnName)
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

        public string NkColumnName
        {
            get;
            set;
        }


        public string Caption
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

        public bool IsPassive
        {
            get;
            private set;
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
        /// A null record yields a cell holding default(T); otherwise the cell reads its value, key
        /// values and notation key from the record.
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
    }
}
