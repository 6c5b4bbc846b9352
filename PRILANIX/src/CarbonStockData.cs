/*
 * Combines carbon stock changes of different pool types into one carbon dioxide emission. Each
 * entry's value is converted to the result's unit, summed into a running total for its pool type,
 * and then the pool totals are combined into a single signed figure. Instances are plain value and
 * unit holders, and the string constructor resolves the unit through UnitManager.
 */
using System.Collections.Generic;
using System.Diagnostics.Contracts;

namespace PRILANIX
{
    public class CarbonStockData:IValueUnit<double>
    {
        #region Fields

        public CarbonStockType CarbonStockType
        {
            get;
            set;
        }
        #endregion

        #region Constructors

        public CarbonStockData(CarbonStockType csType, double value, Unit unit)
        {
            CarbonStockType = csType;
            Value = value;
            Unit = unit;
        }

        public CarbonStockData(CarbonStockType csType, double value, string unitAbbr)
            : this(csType, value, UnitManager.Instance.getUnitInstance(unitAbbr)){}
        #endregion

        #region Data

        /// <summary>
        /// Data value
        /// </summary>
        public double Value
        {
            get;
            set;
        }

        /// <summary>
        /// Unit of the data value
        /// </summary>
        public Unit Unit
        {
            get;
            set;
        }

        #endregion

        public static Emission ComputeEmissions(IList<CarbonStockData> csdList)
        {
            // The result starts at 0.0, so an empty list yields 0.0. Its unit is also the target
            // of every conversion factor below.
            Emission eResult = new Emission(1/*gasId=1:CO2*/, 0.0, "Gg");
            double csBioDec = 0.0, csBioInc = 0.0, csDOM = 0.0, csSoilsMin = 0.0, csSoilsOrg = 0.0;
            foreach (CarbonStockData csd in csdList)
            {
                // biomass loss or accumulation - step 2 for container land-use
                switch (csd.CarbonStockType)
                {
                    case CarbonStockType.BiomassDecrease: 
                        // Decreases are subtracted, so a positive decrease value makes a negative
                        // contribution.
                        csBioDec -= csd.Value * ValueUnitConvertor.getConversionFactor(csd.Unit, eResult.Unit);
                        break;
                    case CarbonStockType.BiomassIncrease: 
                        csBioInc += csd.Value * ValueUnitConvertor.getConversionFactor(csd.Unit, eResult.Unit);
                        break;
                    case CarbonStockType.DOM:
                        csDOM += csd.Value * ValueUnitConvertor.getConversionFactor(csd.Unit, eResult.Unit);
                        break;
                    case CarbonStockType.SoilsMineral:
                        csSoilsMin += csd.Value * ValueUnitConvertor.getConversionFactor(csd.Unit, eResult.Unit);
                        break;
                    case CarbonStockType.SoilsOrganic:
                        csSoilsOrg += csd.Value * ValueUnitConvertor.getConversionFactor(csd.Unit, eResult.Unit);
                        break;
                }
            }

            // Organic soil totals are subtracted from mineral ones, and the sum is multiplied by a
            // negative factor. For example, with values already in Gg, a decrease of 2 and an
            // increase of 5 give (-2 + 5) * -3.6666666666666665 = -11.0.
            eResult.Value = (csBioDec + csBioInc + csDOM + (csSoilsMin-csSoilsOrg))*(-3.6666666666666665);
            return eResult;
        }
    }
}
