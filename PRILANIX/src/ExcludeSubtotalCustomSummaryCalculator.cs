using System;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    /// <summary>
    /// A Custom Summary Calculator that sums the column of the summary over the rows that are not
    /// subtotals; a subtotal row has the text "Subtotal" in the marker column.
    /// </summary>
    internal class ExcludeSubtotalCustomSummaryCalculator : ICustomSummaryCalculator
    {
        private const string SUBTOTAL = "Subtotal";

        private double sum;

        /// <param name="markerColumnKey">Key of the column that marks the subtotal rows.</param>
        public ExcludeSubtotalCustomSummaryCalculator(string markerColumnKey)
        {
            this.MarkerColumnKey = markerColumnKey;
        }

        public string MarkerColumnKey { get; private set; }

        public void BeginCustomSummary(SummarySettings summarySettings, RowsCollection rows)
        {
            sum = 0.0;
        }

        /// <summary>
        /// Adds the row's value unless the row is a subtotal; empty cells count as 0.
        /// </summary>
        public void AggregateCustomSummary(SummarySettings summarySettings, UltraGridRow row)
        {
            if (Convert.ToString(row.GetCellValue(summarySettings.SourceColumn.Band.Columns[MarkerColumnKey])) == SUBTOTAL)
                return;

            sum += Utilities.Convert2DoubleOrDefault(row.GetCellValue(summarySettings.SourceColumn), 0);
        }

        public object EndCustomSummary(SummarySettings summarySettings, RowsCollection rows)
        {
            return sum;
        }
    }
}
