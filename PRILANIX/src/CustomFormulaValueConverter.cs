/*
 * Converts values between cells and the formula engine: empty inputs enter as the constructor's
 * integer, other inputs are parsed as doubles, and results leave as decimals or as "#E" on error.
 */
using Infragistics.Win.CalcEngine;
using System;

namespace PRILANIX
{
    public class CustomFormulaValueConverter : IFormulaValueConverter
    {
        private int DefaultReturnValue { get; set; }

        public CustomFormulaValueConverter(int defRetValue)
        {
            this.DefaultReturnValue = defRetValue;
        }

        #region IFormulaValueConverter Members

        public object ConvertFromUltraCalcValue(UltraCalcValue calcValue, object context)
        {
            UltraCalcValue val = calcValue;
            if (val.IsError)
            {
                return "#E";
            }
            else
            {
                return val.ToDecimal();
            }
        }

        public UltraCalcValue ConvertToUltraCalcValue(object value, object context)
        {
            object val = value;
            if (val == null || DBNull.Value == val)
            {
                return new UltraCalcValue(this.DefaultReturnValue);
            }
            else
            {
                // Goes through ToString and Double.Parse under the current culture, so "3.5"
                // becomes 3.5, while a non-numeric string throws FormatException instead of
                // reaching the engine.
                double retval = Double.Parse((val.ToString()));
                return new UltraCalcValue(retval);
            }
        }

        #endregion
    }
}
