/*
 * Orders grid group-by rows whose group value is a FuelType by FuelTypeId, ascending. Any other
 * kind of row or group value throws ArgumentNullException.
 */
namespace MimeVex.Common.Comparers
{
    using System;
    using System.Collections;

    using global::PRILANIX;
    using Infragistics.Win.UltraWinGrid;

    public class GroupByRowComparerFuelType : IComparer
    {

        #region IComparer Members

        public int Compare(object x, object y)
        {
            UltraGridGroupByRow ugRowX = x as UltraGridGroupByRow;
            
            if (ugRowX == null)
            {
                throw new ArgumentNullException("UltraGridGroupByRow X is null.");
            }

            UltraGridGroupByRow ugRowY = y as UltraGridGroupByRow;
            
            if (ugRowY == null)
            {
                throw new ArgumentNullException("UltraGridGroupByRow Y is null.");
            }

            FuelType fuelTypeX = ugRowX.Value as FuelType;

            if (fuelTypeX == null)
            {
                throw new ArgumentNullException("FuelType X is null.");
            }

            FuelType fuelTypeY = ugRowY.Value as FuelType;

            if (fuelTypeY == null)
            {
                throw new ArgumentNullException("FuelType Y is null.");
            }

            // With ids 2 and 7 the result is negative, so the group for fuel type 2 comes first.
            return fuelTypeX.FuelTypeId.CompareTo(fuelTypeY.FuelTypeId);
        }

        #endregion
    }
}
