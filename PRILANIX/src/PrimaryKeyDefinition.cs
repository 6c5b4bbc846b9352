using System;
using System.Data;

namespace PRILANIX
{
    /// <summary>
    /// Primary key defition class.
    /// It also defines a restriction. Only rows matching the restriction will be included in a timeserie.
    /// Only if the RestrictionValue is valid (not null and other than the type devault)
    /// the restriction is valid.
    /// </summary>
    /// <typeparam name="T">Type</typeparam>
    public class PrimaryKeyDefinition<T> : IPrimaryKeyDefinition
    {
        #region Data members

        /// <summary>
        /// Stored as given; the RestrictionValue getter reports the type default as null.
        /// </summary>
        private T restrictionValue;

        #endregion


        #region Constructors

        public PrimaryKeyDefinition(string dbColumnName, T restrictionValue)
        {
            DbColumnName = dbColumnName;
            this.restrictionValue = restrictionValue;
        }

        /// <summary>
        /// With no restriction value the key holds default(T), so RestrictionValue is null and no
        /// restriction applies.
        /// </summary>
        public PrimaryKeyDefinition(string dbColumnName)
            : this(dbColumnName, default(T))
        {
        }

        #endregion


        #region IPrimaryKeyDefinition interface

        public string DbColumnName
        {
            get;
            set;
        }

        public Type ValueType
        {
            get { return typeof(T); }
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

        public object RestrictionValue
        {
            get
            {
                // A value equal to default(T) counts as no restriction and reads as null. For
                // example, 0 for an int key.
                return (restrictionValue == null) || (restrictionValue.Equals(default(T)))
                    ? null
                    : restrictionValue;
            }
            // The value must be a T. Unboxing null into a value-type T throws.
            set { restrictionValue = (T)value; }
        }

        public IPrimaryKeyValue NewPrimaryKeyValue(IDataRecord rd)
        {
            // The record column must hold exactly T. DBNull or another numeric type, such as a
            // short column for an int key, makes the unboxing cast throw.
            var primarkKeyValue = new PrimaryKeyValue<T>((T)rd[DbColumnName]);
            return primarkKeyValue;
        }

        public IPrimaryKeyValue NewPrimaryKeyValue(object value)
        {
            var primarkKeyValue = new PrimaryKeyValue<T>((T)value);
            return primarkKeyValue;
        }

        #endregion
    }
}
