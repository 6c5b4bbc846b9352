using System;
using System.Data;

namespace PRILANIX
{
    /// <summary>
    /// The values of one time series row for the chart of the time series data entry: one row
    /// per year ("year", "value") and the legend of the row.
    /// </summary>
    public class TimeseriesChartData
    {
        public TimeseriesChartData()
        {
            this.DataTable = new DataTable();
            this.DataTable.Columns.Add("year", typeof(string));
            this.DataTable.Columns.Add("value", typeof(double));
            this.ActiveRowLegend = String.Empty;
        }

        public DataTable DataTable { get; private set; }

        /// <summary>
        /// The identifying values of the row, separated by ", ".
        /// </summary>
        public string ActiveRowLegend { get; set; }
    }
}
