/*
 * Two custom summaries for an Infragistics UltraGrid, each reporting one total as a percentage
 * difference between two columns. The grid calls BeginCustomSummary to zero the running sums,
 * AggregateCustomSummary once per row to add that row's two cells, and EndCustomSummary to turn
 * the sums into (RA − SA) / SA × 100. Cells go through Utilities.Convert2DoubleOrDefault with 0 as
 * the default. One class compares the emissions columns and the other compares net consumption
 * with sectoral consumption.
 */
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    internal class RAEmissionSummaryCalculator : ICustomSummaryCalculator
    {
        /// <summary>
        /// Running totals for the current summary pass; they are only meaningful between
        /// BeginCustomSummary and EndCustomSummary.
        /// </summary>
        private double sumRaEmission;
        private double sumSaEmission;

        public RAEmissionSummaryCalculator()
        {
            sumRaEmission = 0;
            sumSaEmission = 0;
        }

        #region ICustomSummaryCalculator Members

            /// <summary>
            /// Cells are read from the columns named ra_emissions and sa_emissions in the band that
            /// owns the summary's source column, so the result does not depend on which column the
            /// summary is attached to.
            /// </summary>
            public void AggregateCustomSummary(SummarySettings summarySettings, UltraGridRow row)
            {
                sumRaEmission += Utilities.Convert2DoubleOrDefault(row.GetCellValue(summarySettings.SourceColumn.Band.Columns["ra_emissions"]), 0);
                sumSaEmission += Utilities.Convert2DoubleOrDefault(row.GetCellValue(summarySettings.SourceColumn.Band.Columns["sa_emissions"]), 0);
            }

            public void BeginCustomSummary(SummarySettings summarySettings, RowsCollection rows)
            {
                sumRaEmission = 0;
                sumSaEmission = 0;
            }

            public object EndCustomSummary(SummarySettings summarySettings, RowsCollection rows)
            {
                // The sums are compared, not the per-row percentages: sums 110 and 100 give (110 −
                // 100) / 100 × 100 = 10. A zero SA sum with a nonzero RA sum reports 100 instead
                // of dividing by zero, and both zero gives 0.
                if (sumSaEmission == 0)
                {
                    if (sumRaEmission == 0)
                    {
 	                    return 0d;
                    }
                    return 100d;
                }
                return (sumRaEmission - sumSaEmission) / sumSaEmission * 100;
            }

        #endregion
    }

    internal class RAConsumptionSummaryCalculator : ICustomSummaryCalculator
    {
        private double sumRaConsumption;
        private double sumSaConsumption;

        public RAConsumptionSummaryCalculator()
        {
            sumRaConsumption = 0;
            sumSaConsumption = 0;
        }

        #region ICustomSummaryCalculator Members

            /// <summary>
            /// Reads ra_consumption_net, the apparent consumption after exclusions, and
            /// sa_consumption from the summary's band.
            /// </summary>
            public void AggregateCustomSummary(SummarySettings summarySettings, UltraGridRow row)
            {
                sumRaConsumption += Utilities.Convert2DoubleOrDefault(row.GetCellValue(summarySettings.SourceColumn.Band.Columns["ra_consumption_net"]), 0);
                sumSaConsumption += Utilities.Convert2DoubleOrDefault(row.GetCellValue(summarySettings.SourceColumn.Band.Columns["sa_consumption"]), 0);
            }

            public void BeginCustomSummary(SummarySettings summarySettings, RowsCollection rows)
            {
                sumRaConsumption = 0;
                sumSaConsumption = 0;
            }

            public object EndCustomSummary(SummarySettings summarySettings, RowsCollection rows)
            {
                // Same zero rules as the emissions summary, so the footer matches the per-row
                // diff_consumption values computed by ReferenceApproachDataCompared.
                if (sumSaConsumption == 0)
                {
                    if (sumRaConsumption == 0)
                    {
                        return 0d;
                    }
                    return 100d;
                }
                return (sumRaConsumption - sumSaConsumption) / sumSaConsumption * 100;
            }

        #endregion
    }
}
