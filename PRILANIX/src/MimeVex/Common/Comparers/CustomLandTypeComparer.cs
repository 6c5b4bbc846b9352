/*
 * Three comparers that sort land-type values for grids and typed lists. Each first checks its
 * inputs, throwing ArgumentException for a wrong type or ArgumentNullException for a null, and
 * then hands the ordering to CLTComparer.Compare. One reads the LandType from a grid cell's Value,
 * one compares ICustomLandType objects directly, and one reads an ICustomLandType from a cell's
 * Tag.
 */
using System;
using System.Collections.Generic;

using Infragistics.Win.UltraWinGrid;

using PRILANIX;

namespace MimeVex.Common.Comparers
{
    /// <summary>
    /// A non-generic comparer for grid cells whose Value holds a LandType.
    /// </summary>
    public class LandType4UltraGridCellsComparer : System.Collections.IComparer
		{

        #region IComparer Members

        public int Compare(object x, object y)
        {
            if (!(x is UltraGridCell))
                throw new ArgumentException("x is not UltraTreeCell");

            if (!(y is UltraGridCell))
                throw new ArgumentException("y is not UltraTreeCell");

            if (!(((UltraGridCell)x).Value is LandType))
                throw new ArgumentException("x.Tag is not LandType");

            if (!(((UltraGridCell)y).Value is LandType))
                throw new ArgumentException("y.Tag is not LandType");

            LandType clt1 = (LandType)(((UltraGridCell)x).Value);
            LandType clt2 = (LandType)(((UltraGridCell)y).Value);

            return CLTComparer.Compare(clt1, clt2);
        }

        #endregion

    }


    /// <summary>
    /// Typed comparer, for example for sorting a List of ICustomLandType.
    /// </summary>
    public class CustomLandTypeComparer : IComparer<ICustomLandType>
    {

        public int Compare(ICustomLandType cltX, ICustomLandType cltY)
        {
            if (cltX == null)
            {
                throw new ArgumentNullException("cltX is Null");
            }

            if (cltY == null)
            {
                throw new ArgumentNullException("cltY is Null");
            }

            // Both objects need LandTypeCommonData set before the shared comparison runs.
            if (cltX.LandTypeCommonData == null)
            {
                throw new ArgumentNullException("cltX.LandTypeCommonData is Null");
            }

            if (cltY.LandTypeCommonData == null)
            {
                throw new ArgumentNullException("cltY.LandTypeCommonData is Null");
            }

            return CLTComparer.Compare(cltX, cltY);
        }
    }

    /// <summary>
    /// Sorts by the object in the cell's Tag, so the text a cell shows can differ from the object
    /// that decides its order.
    /// </summary>
    public class CustomLandType4UltraGridCellsTagComparer : System.Collections.IComparer
    {

        #region IComparer Members

        public int Compare(object x, object y)
        {
            if (!(x is UltraGridCell))
                throw new ArgumentException("x is not UltraTreeCell");

            if (!(y is UltraGridCell))
                throw new ArgumentException("y is not UltraTreeCell");

            if (!(((UltraGridCell)x).Tag is ICustomLandType))
                throw new ArgumentException("x.Tag is not ICustomLandType");

            if (!(((UltraGridCell)y).Tag is ICustomLandType))
                throw new ArgumentException("y.Tag is not ICustomLandType");

            ICustomLandType clt1 = (ICustomLandType)(((UltraGridCell)x).Tag);
            ICustomLandType clt2 = (ICustomLandType)(((UltraGridCell)y).Tag);

            return CLTComparer.Compare(clt1, clt2);
        }

        #endregion
    }

}
