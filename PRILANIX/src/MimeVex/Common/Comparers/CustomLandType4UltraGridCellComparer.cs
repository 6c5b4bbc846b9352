using System;
using System.Collections.Generic;
using System.Collections;

using Infragistics.Win.UltraWinGrid;

using PRILANIX;

namespace MimeVex.Common.Comparers
{
    /// <summary>
    /// It is used to compare the custom land type value 'stored' in a <see cref="UltraGridCell"/>
    /// </summary>
    public class CustomLandType4UltraGridCellComparer : IComparer
    {
        #region IComparer Members

        public int Compare(object x, object y)
        {
            if (!(x is UltraGridCell))
            {
                throw new ArgumentException("x is not UltraTreeCell");
            }
            if (!(y is UltraGridCell))
            {
                throw new ArgumentException("y is not UltraTreeCell");
            }

            // check if any of the data does not represent a custom land type...
            if (!(((UltraGridCell)x).Value is ICustomLandType))
            {
                // ... it sorts before a custom land type and equal to another such value
                return ((UltraGridCell)y).Value is ICustomLandType ? -1 : 0;
            }
            if (!(((UltraGridCell)y).Value is ICustomLandType))
            {
                // ... here only y is such a value, so x sorts after it
                return 1;
            }

            var iCltX = (ICustomLandType)((UltraGridCell)x).Value;
            var iCltY = (ICustomLandType)((UltraGridCell)y).Value;
            // Both values are custom land types here, so the order comes from CLTComparer, which
            // throws for two unmanaged types.
            return CLTComparer.Compare(iCltX, iCltY);
        }
        #endregion
    }
}
