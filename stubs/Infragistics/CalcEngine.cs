// Stand-in for Infragistics.Win.CalcEngine (the value type that column formulas compute with),
// written from this project's callers only.
using System;
using System.Globalization;

namespace Infragistics.Win.CalcEngine
{
    public enum FormulaValueType { PercentageAsNumeric }

    /// <summary>A number or an error, as a formula sees a cell value.</summary>
    public class UltraCalcValue
    {
        private readonly double value;

        public UltraCalcValue(int value)
        {
            this.value = value;
        }

        public UltraCalcValue(double value)
        {
            this.value = value;
            IsError = double.IsNaN(value) || double.IsInfinity(value);
        }

        public UltraCalcValue(decimal value)
        {
            this.value = (double)value;
        }

        internal static UltraCalcValue Error
        {
            get { return new UltraCalcValue(double.NaN); }
        }

        public bool IsError { get; private set; }

        public decimal ToDecimal()
        {
            return (decimal)value;
        }

        public double ToDouble()
        {
            return value;
        }

        public override string ToString()
        {
            return IsError ? "#VALUE!" : value.ToString(CultureInfo.CurrentCulture);
        }
    }

    /// <summary>Converts between cell values and formula values for one column.</summary>
    public interface IFormulaValueConverter
    {
        object ConvertFromUltraCalcValue(UltraCalcValue calcValue, object context);

        UltraCalcValue ConvertToUltraCalcValue(object value, object context);
    }
}
