using System;

namespace PRILANIX
{
    /// <summary>
    /// Sum of activities kept in the unit of the left operand, with merged descriptions and
    /// notation keys.
    /// </summary>
    public class AggregatedActivity : IValueUnit<double>
    {
        public string Description { get; private set; }
        public string NotationKey { get; private set; }

        public AggregatedActivity (string description, double value, PRILANIX.Unit unit, string notationKey)
        {
            this.Description = description;
            this.Value = value;
            this.Unit = unit;
            this.NotationKey = notationKey;
        }

        /// <summary>
        /// Builds/increments an aggregated activity by an Activity on the RHS
        /// </summary>
        /// <param name="leftVal"></param>
        /// <param name="rightVal"></param>
        /// <returns></returns>
        public static AggregatedActivity operator +(AggregatedActivity leftVal, Activity rightVal)
        {
            double temp = 0;

            // A null left side starts the aggregate from the right activity, taking its unit and
            // notation key as they are.
            if (leftVal == null)
                return new AggregatedActivity(rightVal.Description, rightVal.Value, rightVal.Unit, rightVal.NotationKey.NotationKeyAbbreviation);

            //====Calculate the new value first.....

            // If Unit of the right is the same of the left then there is no need from a calculation...
            if (rightVal.Unit == leftVal.Unit)
                temp = leftVal.Value + rightVal.Value;
            else
                // If they are not the same then a conversion would be required... the conversion factor will be calculated by
                // keeping the left hand side the constant. i.e. Convert to the value of the left
                temp = leftVal.Value + ValueUnitConvertor.getConversionFactor(rightVal.Unit, leftVal.Unit) * rightVal.Value;


            //====Calculate the new description second.....
            string desc = leftVal.Description;

            // Check if the "rightVal.Description" is an empty string or already contains in the description that would be returned
            if (rightVal.Description != "" && !desc.Contains(rightVal.Description))
            {
                // Descriptions are joined with "; " and a description already contained in the
                // text is not added again. The check is a substring test, so a short description
                // inside a longer one is also skipped.
                if (desc == string.Empty)
                    desc = rightVal.Description;
                else
                    desc = desc + "; " + rightVal.Description;
            }

            //====Calculate the new notation key last.....
            string notKey = string.Empty;

            // A null notation key on the left marks an aggregate that has not yet taken a key; an
            // empty string is treated differently below.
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
                            notKey = notKey + ","+ rightVal.NotationKey.NotationKeyAbbreviation;
                    }
                    else
                    {
                        // if the right is empty check if the left has the C key in it. 
                        if (!notKey.Contains("C"))
                            // C is not in the left, so the key is cleared since the right is empty...
                            notKey = string.Empty;
                    }
                }
                else
                {
                    // if right is "C" then the new one is changed to "C"
                    if (rightVal.NotationKey.NotationKeyAbbreviation == "C")
                        notKey = "C";
                }
            }

            // The result always keeps the left unit, so the first activity added fixes the unit of
            // the whole sum.
            return new AggregatedActivity(desc, temp, leftVal.Unit, notKey);
        }

        #region IValueUnit<double> Members

        public double Value { get; set; }

        public PRILANIX.Unit Unit { get; set; }

        #endregion
    }
}
