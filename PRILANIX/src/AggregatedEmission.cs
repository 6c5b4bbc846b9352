using System;

namespace PRILANIX
{
    /// <summary>
    /// Sum of emissions kept in the unit of the left operand, with merged notation keys.
    /// </summary>
    public class AggregatedEmission : IValueUnit<double>
    {
        public string NotationKey { get; private set; }

        public AggregatedEmission(double value, PRILANIX.Unit unit, string notationKey)
        {
            this.Value      = value;
            this.Unit       = unit;
            this.NotationKey = notationKey;
        }

        /// <summary>
        /// Builds/increments an aggregated emission by an emission on the RHS
        /// </summary>
        /// <param name="leftVal"></param>
        /// <param name="rightVal"></param>
        /// <returns></returns>
        public static AggregatedEmission operator +(AggregatedEmission leftVal, Emission rightVal)
        {
            double temp = 0;

            // A null left side starts the aggregate from the right emission, taking its unit and
            // notation key as they are.
            if (leftVal == null)
                return new AggregatedEmission(rightVal.Value, rightVal.Unit, rightVal.NotationKey.NotationKeyAbbreviation);

            //====Calculate the new value first.....

            // If Unit of the right is the same of the left then there is no need from a calculation...
            if (rightVal.Unit == leftVal.Unit)
                temp = leftVal.Value + rightVal.Value;

            // If they are not the same then a conversion would be required... the conversion factor will be calculated by
            // keeping the left hand side the constant. i.e. Convert to the value of the left
            else
                temp = leftVal.Value + ValueUnitConvertor.getConversionFactor(rightVal.Unit, leftVal.Unit) * rightVal.Value;

            //====Calculate the new notation key last.....
            string notKey = string.Empty;

            // Unlike the activity sum, an empty right key always clears the aggregate key here,
            // even when the left key contains "C". An empty left key also stays empty whatever the
            // right key is.
            if (leftVal.NotationKey == null)
            {
                // Mean's aggregated activity is being initialisaed....
                notKey = rightVal.NotationKey.NotationKeyAbbreviation;

            }
            else
            {
                    // Notation key left hand side are not empty then apply the rules....
                if (leftVal.NotationKey != string.Empty)
                {
                    // build upon the left 
                    notKey = leftVal.NotationKey;

                    // if right is not empty check if it contains the right
                    if (rightVal.NotationKey.NotationKeyAbbreviation != string.Empty)
                    {
                        // if the left notation key doesn't contain the right notation key then add it
                        if (!leftVal.NotationKey.Contains(rightVal.NotationKey.NotationKeyAbbreviation))
                            notKey = notKey+"," + rightVal.NotationKey.NotationKeyAbbreviation;
                    }
                    else
                    {
                        //if the right is empty then clear the notation key
                        notKey = string.Empty;
                    }

                }
                                
            }

            // The result keeps the left unit, so the first emission added fixes the unit of the
            // whole sum.
            return new AggregatedEmission(temp, leftVal.Unit, notKey);
        }

        #region IValueUnit<double> Members

        public double Value { get; set; }

        public PRILANIX.Unit Unit
        {
            get;
            set;
        }

        #endregion
    }
}
