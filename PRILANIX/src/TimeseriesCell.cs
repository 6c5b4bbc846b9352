/*
 * Holds one typed value of a timeseries grid, the primary-key values that locate its database row,
 * and a notation key that can replace the value on screen and lock it against editing. A
 * parameter's NewCell builds cells. The record-based constructor converts the column value,
 * resolving lookup types such as Fuel or Unit through their managers. It then stores one key value
 * per key definition and chooses a notation key. ToExcelValue and FromExcelValue carry the value
 * to and from Excel, and GetQueryWhereClause turns the stored keys into a SQL condition.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;

namespace PRILANIX
{
    /// <summary>
    /// Generic time serie cell.
    /// </summary>
    /// <typeparam name="T">The generic type of the cell value.</typeparam>
    public class TimeseriesCell<T> : ITimeseriesCell
    {
        #region Data members

        private T value;

        #endregion

        #region Constructor

        public TimeseriesCell(ITimeseriesParameter parameter)
        {
            Parameter = parameter;
            PrimaryKeys = new PrimaryKeyValueList();
            // Every new cell starts with the notation key that MngNK returns for 1 and is
            // editable; the record constructor may replace both.
            this.NotationKey = Managers.MngNK.GetItem((short)1);
            IsEditable = true;
        }

        public TimeseriesCell(TimeseriesCell<T> srcCell)
        {
            Parameter = srcCell.Parameter;
            // The copy shares the same PrimaryKeyValueList instance, so key changes made through
            // either cell show in both.
            PrimaryKeys = srcCell.PrimaryKeys;
            this.NotationKey = srcCell.NotationKey;
            IsEditable = srcCell.IsEditable;
            this.value = srcCell.value;
        }

        public TimeseriesCell(ITimeseriesParameter parameter, IDataRecord rd)
            : this(parameter)
        {
            // A DBNull column gives default(T), such as null for reference or nullable types, and
            // skips the lookups below, whose unboxing casts need a real value.
            if (rd[Parameter.DbColumnName] == DBNull.Value)
            {
                this.value = default(T);
            }
            else if (ValueType == typeof(Fuel))
            {
                // Lookup types are stored as ids. Each branch unboxes the id with the exact type
                // the column holds (short, string or int) before asking the matching manager, so a
                // column of another type makes the cast throw.
                this.value = (T)Convert.ChangeType(Managers.MngFuel.GetItem((short)rd[Parameter.DbColumnName]), ValueType);
            }
            else if (ValueType == typeof(Unit))
            {
                
                this.value = (T)Convert.ChangeType(UnitManager.Instance.getUnitInstance((short)rd[parameter.DbColumnName]), ValueType);
            }
            else if (ValueType == typeof(IpccCategory))
            {
                this.value = (T)Convert.ChangeType(Managers.MngIpccCategory.GetItem((string)rd[parameter.DbColumnName]), ValueType);
            }
            else if (ValueType == typeof(Gas))
            {
                this.value = (T)Convert.ChangeType(Managers.MngGas.GetItem((short)rd[parameter.DbColumnName]), ValueType);
            }
            else if (ValueType == typeof(RowLegend))
            {
                this.value = (T)Convert.ChangeType(Managers.MngRowLegend.GetItem((int)rd[Parameter.DbColumnName]), ValueType);
            }
            else if (ValueType == typeof(LimeType))
            {
                this.value = (T)Convert.ChangeType(Managers.MngLimeType.GetItem((int)rd[Parameter.DbColumnName]), ValueType);
            }
            else
            {
                this.value = (T)rd[Parameter.DbColumnName];
            }

            // One key value per key definition, read from the record column of the same name.
            foreach (KeyValuePair<string, IPrimaryKeyDefinition> pk in parameter.PrimaryKeyDefinitionList.Items)
            {
                PrimaryKeys.Items.Add(pk.Key, pk.Value.NewPrimaryKeyValue(rd));
            }


            // When the parent has a notation column, the record must also carry an "nkp" column,
            // read as a string.
            if (Parameter.ParentParameter != null &&
                Parameter.ParentParameter.NkColumnName != null)
            {
                this.NotationKey = Managers.MngNK.GetItem("Abbr", (string)rd["nkp"]);
            }

            //Always prefer this param Notation key over it's parent's notation key
            if (Parameter.NkColumnName != null)
            {
                // The own "nk" column is read only while the current abbreviation is empty or "C";
                // any other abbreviation taken from the parent stays.
                if (this.NotationKey.NotationKeyAbbreviation == "" ||
                    this.NotationKey.NotationKeyAbbreviation == "C")
                {
                    this.NotationKey = Managers.MngNK.GetItem("Abbr", (string)rd["nk"]);
                }
            }

            // Any abbreviation other than empty or "C" makes the cell read-only; DisplayValue uses
            // the same test to show the abbreviation instead of the value.
            if (this.NotationKey.NotationKeyAbbreviation != "" &&
                this.NotationKey.NotationKeyAbbreviation != "C")
            {
                IsEditable = false;
            }
        }

        #endregion


        #region ITimeseriesCell interface
        public ITimeseriesParameter Parameter
        {
            get;
            set;
        }

        public object Value
        {
            get { return this.value; }
            set { this.value = (T)value; }
        }

        public object DisplayValue
        {
            get
            {
                if (this.NotationKey.NotationKeyAbbreviation == "" ||
                    this.NotationKey.NotationKeyAbbreviation == "C")
                {
                    return value;
                }
                return this.NotationKey.NotationKeyAbbreviation;
            }
        }
        public Type ValueType
        {
            get { return typeof(T); }
        }

        public PrimaryKeyValueList PrimaryKeys
        {
            get;
            set;
        }

        public NotationKey NotationKey
        {
            get;
            set;
        }

        public bool IsEditable
        {
            get;
            set;
        }

        /// <summary>
        /// Joins "column = value" pairs with AND, formatting each value through
        /// Utilities.FormatPrimaryKeyValueToString; with no keys the result is empty.
        /// </summary>
        public string GetQueryWhereClause()
        {
            string whereClasuse = string.Empty;
            foreach (KeyValuePair<string, IPrimaryKeyValue> pk in PrimaryKeys.Items)
            {
                if (whereClasuse != string.Empty)
                {
                    whereClasuse += " AND ";
                }
                whereClasuse += pk.Key + " = " + Utilities.FormatPrimaryKeyValueToString(pk.Value);
            }

            return whereClasuse;
        }

        public ITimeseriesCell CreateCopy()
        {
            var copy = new TimeseriesCell<T>(this);
            return copy;
        }


        /// <summary>
        /// Lookup types export their readable name; every other type exports DisplayValue, which
        /// may be a notation abbreviation.
        /// </summary>
        public object ToExcelValue()
        {
            if (ValueType == typeof(Fuel))
            {
                return ((Fuel)Value).FuelName;
            }
            if (ValueType == typeof(Unit))
            {
                return ((Unit)Value).Abbreviation;
            }
            if (ValueType == typeof(IpccCategory))
            {
                return ((IpccCategory)Value).FullName;
            }
            if (ValueType == typeof(Gas))
            {
                return ((Gas)Value).FullName;
            }
            if (ValueType == typeof(RowLegend))
            {
                return ((RowLegend)Value).Description;
            }
            if (ValueType == typeof(LimeType))
            {
                return ((LimeType)Value).Name;
            }
           
            return this.DisplayValue;
        }


        /// <summary>
        /// For Nullable&lt;U&gt;, a null input gives null and any other input is converted to U,
        /// because Convert.ChangeType cannot target a Nullable type directly. Non-nullable types
        /// convert straight to T.
        /// </summary>
        public void FromExcelValue(object excelValue)
        {
            var nullableType = Nullable.GetUnderlyingType(ValueType);
            if (nullableType != null)
            {
                if (excelValue == null)
                {
                    value = default(T);
                    return;
                }

                value = (T)Convert.ChangeType(excelValue, nullableType);
                return; 
            }

            value = (T)Convert.ChangeType(excelValue, ValueType);

        }

        #endregion


        #region Operator overloading

        /// <summary>
        /// Two cells are equal when their ValueType matches and their values are equal; parameters,
        /// keys and notation keys are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ITimeseriesCell))
            {
                return false;
            }

            if (((ITimeseriesCell)obj).ValueType != ValueType)
            {
                return false;
            }

            TimeseriesCell<T> otc = (TimeseriesCell<T>)obj;
            if (otc.value == null)
            {
                return (value == null);
            }
            else
            {
                if (otc.value.Equals(value))
                {
                    return true;
                }
            }

            return false;
        }


        public override int GetHashCode()
        {
            return base.GetHashCode();
        }




        #endregion


    }
}
