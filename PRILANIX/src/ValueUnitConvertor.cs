/*
 * Keeps a table of direct unit-to-unit conversion factors loaded from unit_convert and multiplies
 * values by them. initialization reads every row, resolves both unit ids through UnitManager, and
 * stores the factor in a two-level dictionary keyed by source unit, then target unit, so
 * UnitManager must be initialized first. Only pairs that exist as rows can be used: no inverse or
 * chained factor is derived, and a missing pair throws.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace PRILANIX
{
    public static class ValueUnitConvertor
    {
        /// <summary>
        /// Keyed by Unit objects, which compare and hash by ID, so any Unit instance with the same
        /// ID finds the entry.
        /// </summary>
        private static Dictionary<Unit, Dictionary<Unit, double>> dictConvFactors;

        static ValueUnitConvertor()
        {
            dictConvFactors = new Dictionary<Unit, Dictionary<Unit, double>>();
        }

        public static void initialization()
        {
            dictConvFactors.Clear();

            string queryStr = string.Format("SELECT unit_id_from, unit_id_to, factor FROM unit_convert");

            DbCommand dbCommand = DatabaseManager.Instance.CommandFactory.getDbCommand();
            dbCommand.CommandText = queryStr;

            DatabaseManager.Instance.CommandExecutor.executeReader(dbCommand, (object[] data) =>
            {
                if (data.Length != 3)
                    return;

                int unitId_from = System.Convert.ToInt32(data[0]);
                int unitId_to = System.Convert.ToInt32(data[1]);
                double factor = System.Convert.ToDouble(data[2]);

                // Returns null for an id UnitManager does not hold, and Dictionary rejects a null
                // key, so the load then ends with an exception.
                Unit fromUnit = UnitManager.Instance.getUnitInstance(unitId_from);
                Unit toUnit = UnitManager.Instance.getUnitInstance(unitId_to);

                // When a from/to pair appears more than once, the first row read keeps its factor
                // and later rows are ignored.
                if (dictConvFactors.ContainsKey(fromUnit))
                {
                    if (!dictConvFactors[fromUnit].ContainsKey(toUnit))
                        dictConvFactors[fromUnit].Add(toUnit, factor);
                }
                else
                {
                    Dictionary<Unit, double> _to = new Dictionary<Unit, double>();
                    _to.Add(toUnit, factor);
                    dictConvFactors.Add(fromUnit, _to);
                }
            });
        }

        /// <summary>
        /// Writes source.Value times the factor into target.Value; for example, 2.5 with a factor
        /// of 1000 gives 2500.
        /// </summary>
        public static void Convert(IValueUnit<double> source, IValueUnit<double> target)
        {
            double factor = getConversionFactor(source.Unit, target.Unit);

            target.Value = source.Value * factor;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException naming source or target, whichever has no entry in
        /// the table.
        /// </summary>
        public static double getConversionFactor(Unit source, Unit target)
        {
            if (dictConvFactors.ContainsKey(source))
            {
                if (dictConvFactors[source].ContainsKey(target))
                {
                    return dictConvFactors[source][target];
                }
                else
                    throw new ArgumentOutOfRangeException("target", "Unable to find unit in conversion table");
            }
            else
                throw new ArgumentOutOfRangeException("source", "Unable to find unit in conversion table");
        }
    }
}
