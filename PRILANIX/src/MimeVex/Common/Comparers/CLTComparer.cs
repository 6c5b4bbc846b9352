using System;
using System.Collections.Generic;

using PRILANIX;

namespace MimeVex.Common.Comparers
{
    /// <summary>
    /// Ordering helpers for land types: managed custom types come before unmanaged ones.
    /// </summary>
    public static class CLTComparer
    {
        private const int X_L_Y = -1;
        private const int X_G_Y = +1;
        private const int X_E_Y = 0;
        
        /// <summary>
        /// CompareTo on the basis of the relationship User-Defined subland types are for sure after the Managed and FLU-related. The only constraint is that
        /// two custom land types can not be both unmanaged at this step, because they would have been the same parent land.
        /// </summary>
        /// <param name="iCltX">Left operand</param>
        /// <param name="iCltY">Right operand</param>
        /// <returns>-1 x less than y, 0 x equal to y, 1 x greater than y</returns>
        public static int Compare(ICustomLandType iCltX, ICustomLandType iCltY)
        {
            // the first one is Managed
            if (iCltX.LandTypeCommonData.Managed)
            {
                // the second one is managed too
                if (iCltY.LandTypeCommonData.Managed)
                {
                    // both of them are managed - compare the custom names
                    return Comparer<string>.Default.Compare(iCltX.LandTypeCommonData.CustomName, iCltY.LandTypeCommonData.CustomName);
                }
                else
                {
                    return X_L_Y;
                }
            }
            else
            {
                // the second one is managed
                if (iCltY.LandTypeCommonData.Managed)
                {
                    return X_G_Y;
                }
                else
                {
                    // Two unmanaged types cannot be ordered, so this throws instead of returning a
                    // value.
                    throw new ApplicationException("Two unmanaged custom land types have same parent");
                }
            }
        }

        /// <summary>
        /// Compares the identifiers (Ids) of the specified land types
        /// </summary>
        /// <param name="ltX"></param>
        /// <param name="ltY"></param>
        /// <returns>-1 left operand IDs is less than right operand IDs,
        /// 0 left and right operands ID are equal,
        /// 1 left operand IDs is greater than right operand IDs</returns>
        public static int Compare(LandType ltX, LandType ltY)
        {
            // Orders by Id only.
            return ltX.Id.CompareTo(ltY.Id);
        }
    }
}
