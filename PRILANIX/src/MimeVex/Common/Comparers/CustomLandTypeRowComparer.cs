/*
 * Orders grid cells so that rows flagged as managed come before unmanaged rows, and compares two
 * managed rows by the text of the sorted cells. Each cell's row must have a "managed" cell whose
 * value is not DBNull, or ArgumentException is thrown. Two unmanaged rows cannot be ordered and
 * raise ApplicationException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;


namespace MimeVex.Common.Comparers
{
    public class CustomLandTypeRowComparer : IComparer
    {
        /// <summary>
        /// Return codes for x sorting before y and after y in ascending order.
        /// </summary>
        const int X_L_Y = -1;
        const int X_G_Y = 1;
        const int X_E_Y = 0;
        const string MANAGED = "managed";
        
        public int Compare(Object x, Object y)
        {
            if(!(x is UltraGridCell))
            {
                throw new ArgumentException("x is not UltraGridCell");
            }
            if (!(y is UltraGridCell))
            {
                throw new ArgumentException("y is not UltraGridCell");
            }
            if (!((x as UltraGridCell).Row.Cells.Exists(MANAGED)))
            {
                throw new ArgumentException("row associated with cell x doesn't have cell with key 'managed'");
            }
            if (!((y as UltraGridCell).Row.Cells.Exists(MANAGED)))
            {
                throw new ArgumentException("row associated with cell y doesn't have cell with key 'managed'");
            }

            UltraGridCell xManaged = (x as UltraGridCell).Row.Cells[MANAGED];
            UltraGridCell yManaged = (y as UltraGridCell).Row.Cells[MANAGED];

            // Only DBNull is rejected here; a null Value passes, and Convert.ToBoolean turns it
            // into false, which counts as unmanaged.
            if(xManaged.Value == System.DBNull.Value)
            {
                throw new ArgumentException("cell with key managed for row associated with cell x has null value");
            }
            if (yManaged.Value == System.DBNull.Value)
            {
                throw new ArgumentException("cell with key managed for row associated with cell y has null value");
            }

            if (Convert.ToBoolean(xManaged.Value))
            {
                if (Convert.ToBoolean(yManaged.Value))
                {
                    // When both rows are managed, the values are compared as culture-sensitive
                    // strings, so "10" sorts before "9" because the first characters '1' and '9'
                    // decide.
                    return String.Compare(Convert.ToString((x as UltraGridCell).Value), Convert.ToString((y as UltraGridCell).Value));
                }
                else
                {
                    // A managed x against an unmanaged y returns -1, which puts x first.
                    return X_L_Y;
                }
            }
            else
            {
                if (Convert.ToBoolean(yManaged.Value))
                {
                    return X_G_Y;
                }
                else
                {
                    // A sort with two unmanaged rows stops here. An unmanaged cell compared with
                    // itself also throws.
                    throw new ApplicationException("Two unmanaged nodes has same parent");
                }
            }
            
            
        }
        

    }
}
