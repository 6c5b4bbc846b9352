/*
 * Grid summary calculator that ignores the rows and reports a preset number. The Begin and
 * Aggregate callbacks do nothing, and EndCustomSummary returns Value.
 */
using System.Data.OleDb;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// A Custom Summary Calculator that returns a preset value
    /// </summary>
    internal class UASummaryCalculator : ICustomSummaryCalculator
    {
        public UASummaryCalculator(double value)
        {
            this.Value = value;
        }
        public double Value { get; set; }

        public void AggregateCustomSummary(Infragistics.Win.UltraWinGrid.SummarySettings summarySettings, Infragistics.Win.UltraWinGrid.UltraGridRow row)
        {
        }

        public void BeginCustomSummary(Infragistics.Win.UltraWinGrid.SummarySettings summarySettings, Infragistics.Win.UltraWinGrid.RowsCollection rows)
        {
        }

        /// <summary>
        /// Value is read only when the summary finishes, so a change to it shows the next time the
        /// grid recalculates the summary.
        /// </summary>
        public object EndCustomSummary(Infragistics.Win.UltraWinGrid.SummarySettings summarySettings, Infragistics.Win.UltraWinGrid.RowsCollection rows)
        {
            return Value;
        }
    }
}
