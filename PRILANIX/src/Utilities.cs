using System;
using System.Collections;
using System.Drawing;
using System.Resources;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Globalization;
using System.Reflection;

namespace PRILANIX
{
	public sealed class Utilities
	{
        private static volatile Utilities singletonInstance = null;
        private static object syncRoot = new Object();

		/* --------------------------------------------- */
		/* private members                               */
		/* --------------------------------------------- */
		private IpccEfTable               efTable;
        private IpccDataTable         dataTable;
        private AFOLUMatrixDataTable afoluMatrixDataTable;

        private Utilities()
		{
            efTable                = new IpccEfTable();
            dataTable              = new IpccDataTable();
            TimeSeriesTable        = new TimeSeriesDataTable();
            afoluMatrixDataTable   = null;
        }

        public void initDataTable()
        {
            dataTable.ConversionFactorType = "NCV";
            dataTable.FuelTypeId = -1;
            dataTable.Worksheet = "";
            dataTable.WorksheetRemark = "";
        }

        public static Utilities Instance
        {
            get
            {
                if (singletonInstance == null)
                {
                    lock (syncRoot)
                    {
                        if (singletonInstance == null)
                            singletonInstance = new Utilities();
                    }
                }

                return singletonInstance;
            }
        }

        /* -------------------------------------------------- */
		/* public properties                                  */
		/* -------------------------------------------------- */
		public IpccEfTable EFTable
		{
			get	{ return efTable;}
			set	{ efTable = value;}
		}

		public IpccDataTable DataTable
		{
			get	{ return dataTable;}
			set	{ dataTable = value;}
        }

        public AFOLUMatrixDataTable AFOLUMatrixDataTable
        {
            get { return afoluMatrixDataTable; }
            set { afoluMatrixDataTable = value; }
        }

        public TimeSeriesDataTable TimeSeriesTable { get; set; }

        /* -------------------------------------------------- */
		/* public methods                                     */
		/* -------------------------------------------------- */
		/// <summary>
        /// Get the build date/time of the currently executing assembly.
		/// </summary>
        /// <returns>The build date/time of the currently executing assembly</returns>
        public DateTime GetAssemblyBuildDateTime()
		{
            Version version = Assembly.GetExecutingAssembly().GetName().Version;

            DateTime dtRet = new DateTime(2000, 1, 1); 
			
            // Number of elapsed days since 2000/01/01:
            dtRet = dtRet.AddDays((double)version.Build);
			// Number of elapsed seconds since midnight (when current build number / 2 was generated):
            dtRet = dtRet.AddSeconds((double)(version.Revision*2));
			
			if ( System.TimeZone.IsDaylightSavingTime(DateTime.Now, System.TimeZone.CurrentTimeZone.GetDaylightChanges(DateTime.Now.Year)) )
				dtRet = dtRet.AddHours(1.0);

            return dtRet;
        }

        public Point getNewPosition(Point currLocation, Size oldSize, Size newSize, ContentAlignment allign)
        {
            switch(allign)
            {
                case ContentAlignment.BottomCenter: return new Point(getCenterAllign(currLocation.X, oldSize.Width, newSize.Width), getRightAllign(currLocation.Y, oldSize.Height, newSize.Height));
                case ContentAlignment.BottomLeft: return new Point(getLeftAllign(currLocation.X, oldSize.Width, newSize.Width), getRightAllign(currLocation.Y, oldSize.Height, newSize.Height));
                case ContentAlignment.BottomRight: return new Point(getRightAllign(currLocation.X, oldSize.Width, newSize.Width), getRightAllign(currLocation.Y, oldSize.Height, newSize.Height));
                case ContentAlignment.MiddleCenter: return new Point(getCenterAllign(currLocation.X, oldSize.Width, newSize.Width), getCenterAllign(currLocation.Y, oldSize.Height, newSize.Height));
                case ContentAlignment.MiddleLeft: return new Point(getLeftAllign(currLocation.X, oldSize.Width, newSize.Width), getCenterAllign(currLocation.Y, oldSize.Height, newSize.Height));
                case ContentAlignment.MiddleRight: return new Point(getRightAllign(currLocation.X, oldSize.Width, newSize.Width), getCenterAllign(currLocation.Y, oldSize.Height, newSize.Height));
                case ContentAlignment.TopCenter: return new Point(getCenterAllign(currLocation.X, oldSize.Width, newSize.Width), getLeftAllign(currLocation.Y, oldSize.Height, newSize.Height));
                case ContentAlignment.TopLeft: return new Point(getLeftAllign(currLocation.X, oldSize.Width, newSize.Width), getLeftAllign(currLocation.Y, oldSize.Height, newSize.Height));
                case ContentAlignment.TopRight: return new Point(getRightAllign(currLocation.X, oldSize.Width, newSize.Width), getLeftAllign(currLocation.Y, oldSize.Height, newSize.Height));
            }

            return new Point();
        }

        private int getLeftAllign(int firstPoint, int oldSize, int newSize)
        {
            return firstPoint;
        }

        private int getCenterAllign(int firstPoint, int oldSize, int newSize)
        {
            return firstPoint + ((oldSize - newSize) / 2);
        }

        private int getRightAllign(int firstPoint, int oldSize, int newSize)
        {
            return firstPoint + (oldSize - newSize);
        }

        #region General Commodities

        /// <summary>
        /// Convert a value to string with its original value and its original type in Culture Invariant way. 
        /// In other words, treat numbers as number, strings as string...etc, regardless of current system culture setting.
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <returns>Converted string</returns>
        public static string ToCultureInvariantString(object value)
        {
            return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Format a number-type value to Sql value.
        /// </summary>
        /// <param name="value">Value to format</param>
        /// <returns>Sql string</returns>
        public static string FormatNumberToQueryValue(object value)
        {
            if ((value == System.DBNull.Value) || (value == null))
            {
                return "NULL";
            }

            return ToCultureInvariantString(value);
        }

        /// <summary>
        /// Format a string-type value to Sql Value.
        /// </summary>
        /// <param name="value">Value to format</param>
        /// <returns>Sql string</returns>
        public static string FormatStringToQueryValue(object value, string retIfNullValue = "")
        {
            if ((value == System.DBNull.Value) || (value == null))
            {
                if (retIfNullValue != string.Empty)
                {
                    return retIfNullValue;
                }

                return "''";
            }

            return string.Format("'{0}'", ((string)value).Replace("'", "`"));
        }
        #endregion

        /// <summary>
        /// Aggregate a collection of activity object (IList) into a aggregation activity
        /// </summary>
        /// <param name="actList"></param>
        /// <returns></returns>
        public static AggregatedActivity AggregateActivityList(System.Collections.Generic.IEnumerable<PRILANIX.Activity> actList)
        {
            AggregatedActivity retActivity = null;

            foreach (Activity act in actList)
            {
                retActivity += act;
            }

            return retActivity;
        }

        /// <summary>
        /// Aggregate a collection of activity object (IList) into a existing aggregated activity object
        /// </summary>
        /// <param name="aggAct"></param>
        /// <param name="actList"></param>
        /// <returns></returns>
        public static void AggregateActivityList(ref AggregatedActivity aggAct, System.Collections.Generic.IEnumerable<PRILANIX.Activity> actList)
        {
            foreach (Activity act in actList)
            {
                aggAct = aggAct + act;                
            }
        }
        #region Database Null Value Conversion
        /// <summary>
        /// Convert a database value into System.Double if it is not System.DBNull.Value
        /// Otherwise returns default value
        /// </summary>
        /// <param name="value">Value to check</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>
        /// System.Double if it is not DBNull.Value
        /// Default value if it is DBNull.Value
        /// </returns>
        public static double Convert2DoubleOrDefault(object value, double defaultValue = 0)
        {
            if ((value == System.DBNull.Value) || (value == null) || Double.IsNaN(Convert.ToDouble(value)))
                return defaultValue;

            return Convert.ToDouble(value);
        }

        /// <summary>
        /// Convert a database value into System.Nullable(System.Double) if it is not System.DBNull.Value
        /// Otherwise returns null
        /// </summary>
        /// <param name="value">Value to check</param>
        /// <returns>
        /// System.Double if it is not DBNull.Value
        /// null if it is DBNull.Value
        /// </returns>
        public static double? Convert2DoubleOrNull(object value)
        {
            if ((value == System.DBNull.Value) || (value == null) || Double.IsNaN(Convert.ToDouble(value)))
                return null;

            return Convert.ToDouble(value);
        }

        /// <summary>
        /// Convert a database value into System.Int16 if it is not System.DBNull.Value
        /// Otherwise returns default value
        /// </summary>
        /// <param name="value">Value to check</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>
        /// System.Int16 if it is not DBNull.Value
        /// Default value if it is DBNull.Value
        /// </returns>
        public static Int16 Convert2Int16OrDefault(object value, Int16 defaultValue = 0)
        {
            if ((value == System.DBNull.Value) || (value == null))
                return defaultValue;

            return Convert.ToInt16(value);
        }

        /// <summary>
        /// Convert a database value into System.Int32 if it is not System.DBNull.Value
        /// Otherwise returns default value
        /// </summary>
        /// <param name="value">Value to check</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>
        /// System.Int32 if it is not DBNull.Value
        /// Default value if it is DBNull.Value
        /// </returns>
        public static Int32 Convert2Int32OrDefault(object value, Int32 defaultValue)
        {
            if ((value == System.DBNull.Value) || (value == null))
                return defaultValue;

            return Convert.ToInt32(value);
        }

        /// <summary>
        /// Convert a database value into System.String if it is not System.DBNull.Value
        /// Otherwise returns default value
        /// </summary>
        /// <param name="value">Value to check</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>
        /// System.String if it is not DBNull.Value
        /// Default value if it is DBNull.Value
        /// </returns>
        public static string Convert2StringOrDefault(object value, string defaultValue = null)
        {
            if ((value == System.DBNull.Value) || (value == null))
                return defaultValue;

            return Convert.ToString(value);
        }

        /// <summary>
        /// Convert a database value into System.Boolean if it is not System.DBNull.Value
        /// Otherwise returns default value
        /// </summary>
        /// <param name="value">Value to check</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>
        /// System.Boolean if it is not DBNull.Value
        /// Default value if it is DBNull.Value
        /// </returns>
        public static bool Convert2BoolOrDefault(object value, bool defaultValue)
        {
            if ((value == System.DBNull.Value) || (value == null))
                return defaultValue;

            return Convert.ToBoolean(value);
        }
        #endregion

        #region Format to String / Sql String
        /// <summary>
        /// Format a timeseries cell into string. This method will take into account
        /// NULL value and whether the native type of the cell is string or not (therefore, 
        /// single quotation mark will be automatically inserted if necessary).
        /// </summary>
        /// <param name="cell">Timeseries cell object (ITimeseriesCell)</param>
        /// <returns>String representation of the timeseries cell</returns>
        public static string FormatTimeseriesCellToQueryValue(ITimeseriesCell cell)
        {
            Type valueType = cell.ValueType;

            if (Nullable.GetUnderlyingType(valueType) != null)
            {
                valueType = Nullable.GetUnderlyingType(valueType);

                if (cell.Value == null)
                    return "NULL";
            }

            if (valueType == typeof(string))
            {
                return Utilities.FormatStringToQueryValue(cell.Value, "NULL");
            }
            else
            {
                return Utilities.FormatNumberToQueryValue(cell.Value);
            }
        }

        /// <summary>
        /// Format a primary key value object into string. 
        /// This will take into account of single-quotation mark by the type of the object.
        /// Invariant culture usage, so there should be no problem when the system culture is changed after assigning the value.
        /// </summary>
        /// <param name="pkValue">IPrimaryKeyValue object</param>
        /// <returns>String representation of the primary key</returns>
        public static string FormatPrimaryKeyValueToString(IPrimaryKeyValue pkValue)
        {
            if (pkValue.ValueType == typeof(string))
            {
                return "'" + Utilities.ToCultureInvariantString(pkValue.Value).Replace("'", "''") + "'";
            }
            else
            {
                return Utilities.ToCultureInvariantString(pkValue.Value);
            }
        }

        /// <summary>
        /// Check whether a type is a numeric type.
        /// </summary>
        /// <param name="dataType">Type to check</param>
        /// <returns>true if it is numeric, false otherwise</returns>
        public static bool IsNumeric(Type dataType)
        {
            System.Collections.Generic.List<Type> numericTypeList = new System.Collections.Generic.List<Type>() { 
                typeof(byte),   typeof(decimal),    typeof(double), typeof(short),  typeof(int), typeof(long), 
                typeof(sbyte),  typeof(float),      typeof(ushort), typeof(uint),   typeof(ulong) };

            return numericTypeList.Contains(dataType);
        }

        /// <summary>
        /// Check whether a type is a decimal type.
        /// </summary>
        /// <param name="dataType">Type to check</param>
        /// <returns>true if it is decimal, false otherwise</returns>
        public static bool IsDecimal(Type dataType)
        {
            System.Collections.Generic.List<Type> decimalTypeList = new System.Collections.Generic.List<Type>() { 
                typeof(decimal), typeof(float), typeof(double) };

            return decimalTypeList.Contains(dataType);
        }
        #endregion
    }

    /// <summary>
    /// The helpers of Utilities that callers write as extension methods (Utilities itself is a singleton, not static).
    /// </summary>
    public static class UtilitiesExtensions
    {
        public static string ToCultureInvariantString(this object value) { return Utilities.ToCultureInvariantString(value); }

        public static string FormatNumberToQueryValue(this object value) { return Utilities.FormatNumberToQueryValue(value); }

        public static string FormatStringToQueryValue(this object value, string retIfNullValue) { return Utilities.FormatStringToQueryValue(value, retIfNullValue); }

        public static double Convert2DoubleOrDefault(this object value, double defaultValue) { return Utilities.Convert2DoubleOrDefault(value, defaultValue); }

        public static Int16 Convert2Int16OrDefault(this object value, Int16 defaultValue) { return Utilities.Convert2Int16OrDefault(value, defaultValue); }
    }
}
