/*
 * Builds a table of yearly emissions by fuel type over a year range from the reference-approach
 * worksheet, after subtracting the excluded carbon stored in the auxiliary worksheet.
 * FillTimeSeriesDataTable first adds one row per year in ascending order, keeping a year-to-row
 * dictionary. It then runs a single grouped query and writes each result into the row for its year
 * and the column for its fuel type. The column names made in InitializeTimeSeriesDataTable must
 * match those chosen in the fuel type switch. Rows carry no year column, so a row's year follows
 * only from its position counted from the yearFrom argument.
 */
namespace PRILANIX
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;

    public class ReferenceApproachTimeSeriesData : IReferenceApproachTimeSeries
    {
        private ICommandFactory CmdFactory { get; set; }
        private CommandExecutor CmdExecutor { get; set; }
        public ReferenceApproachTimeSeriesData()
        {
            this.CmdFactory = DatabaseManager.Instance.CommandFactory;
            this.CmdExecutor = DatabaseManager.Instance.CommandExecutor;
            this.TimeSeriesDataTable = new DataTable("Time Series Data Table");
            this.InitializeTimeSeriesDataTable();
        }

        public DataTable TimeSeriesDataTable { get; private set; }

        public Country Country { get; private set; }

        public Int16 YearFrom { get; private set; }

        public Int16 YearTo { get; private set; }

        /// <summary>
        /// A year and fuel type with no query result keeps a null cell in these columns.
        /// </summary>
        public void InitializeTimeSeriesDataTable()
        {
            DataColumn column = null;

            this.TimeSeriesDataTable.Columns.Clear();

            column = new DataColumn("liquid", System.Type.GetType("System.Double"));
            this.TimeSeriesDataTable.Columns.Add(column);
            column = new DataColumn("solid", System.Type.GetType("System.Double"));
            this.TimeSeriesDataTable.Columns.Add(column);
            column = new DataColumn("natural_gas", System.Type.GetType("System.Double"));
            this.TimeSeriesDataTable.Columns.Add(column);
            column = new DataColumn("other", System.Type.GetType("System.Double"));
            this.TimeSeriesDataTable.Columns.Add(column);
            column = new DataColumn("peat", System.Type.GetType("System.Double"));
            this.TimeSeriesDataTable.Columns.Add(column);
        }

        public void FillTimeSeriesDataTable(Int16 yearFrom, Int16 yearTo, Country country)
        {
            DbCommand cmd = this.CmdFactory.getDbCommand();
            String strCommand = String.Empty;

            // For each fuel row, apparent consumption (prod + import − export − bunkers −
            // stock_change) is multiplied by conversion factor and carbon content and divided by
            // 1000. The auxiliary excluded carbon is subtracted, the difference is multiplied by
            // fraction oxidised and by 44/12, and results are summed per year and fuel type.
            // IIF(ISNULL) counts nulls as 0, so a missing fraction oxidised zeroes that fuel.
            // Example: prod 100, factor 40, content 20 gives 80; an exclusion of 10 × 40 × 20 /
            // 1000 = 8 leaves 72, and 72 × 1 × 44/12 = 264. The left outer join keeps fuels with
            // no auxiliary row, whose exclusion counts as 0.
            strCommand =
                string.Format(
                    "SELECT  i.[year], f.fuel_type_id, SUM(\r\n\t\t" +
                                "(\r\n\t\t\t" +
                                    "(\r\n\t\t\t\t" +
                                    "(\r\n\t\t\t\t\t" +
                                    "IIF(ISNULL(w.prod), 0, w.prod) +\r\n\t\t\t\t\t" +
                                    "IIF(ISNULL(w.import), 0, w.import) -\r\n\t\t\t\t\t" +
                                    "IIF(ISNULL(w.export), 0, w.export) - \r\n\t\t\t\t\t" +
                                    "IIF(ISNULL(w.bunkers), 0, w.bunkers) -\r\n\t\t\t\t\t" +
                                    "IIF(ISNULL(w.stock_change), 0, w.stock_change)\r\n\t\t\t\t" +
                                    ") * \r\n\t\t\t\t" +
                                    "IIF(ISNULL(w.conv_factor), 0, w.conv_factor) *\r\n\t\t\t\t" +
                                    "IIF(ISNULL(w.carbon_content), 0, w.carbon_content) / \r\n\t\t\t\t" +
                                    "1000\r\n\t\t\t" +
                                ") - \r\n\t\t\t" +
                                "(\r\n\t\t\t\t" +
                                    "IIF(ISNULL(wa.estimated_quantities), 0, wa.estimated_quantities) *\r\n\t\t\t\t" +
                                    "IIF(ISNULL(wa.conversion_factor), 0, wa.conversion_factor) *\r\n\t\t\t\t" +
                                    "IIF(ISNULL(wa.carbon_content), 0, wa.carbon_content) /\r\n\t\t\t\t" +
                                    "1000\r\n\t\t\t" +
                                ")\r\n\t\t" +
                            ") * \r\n\t\t" +
                            "IIF(ISNULL(w.fraction_oxidised), 0, w.fraction_oxidised) *\r\n\t\t" +
                            "44/12\r\n\t\t" +
                            ") as emissions\r\n" +
                            "FROM (((worksheet_ref_approach w LEFT OUTER JOIN worksheet_ref_approach_auxiliary wa ON (w.inventory_id = wa.inventory_id AND w.fuel_id = wa.fuel_id))\r\n\t" +
                               "INNER JOIN inventory i ON w.inventory_id = i.inventory_id)\r\n" +
                               "    INNER JOIN fuel f ON (w.fuel_id = f.fuel_id))\r\n" +
                            "WHERE (year >= {0} AND year <= {1})\r\n" +
                            "GROUP BY i.[year], f.fuel_type_id\r\n" +
                            "ORDER BY i.[year]",
                    yearFrom,
                    yearTo);

            cmd.CommandText = strCommand;
            this.TimeSeriesDataTable.Clear();

            // first create rows for each year in range and save it into a dictionary (year, dataRowRef)
            DataRow row = null;
            // Capacity is the number of years, so 1990 to 1995 gives 6 rows. yearTo = yearFrom − 1
            // gives no rows, and anything lower makes the capacity negative, so the constructor
            // throws ArgumentOutOfRangeException.
            Dictionary<Int16, DataRow> dictTimeSeriesRows = new Dictionary<Int16, DataRow>(yearTo - yearFrom + 1);
            for (Int16 year = yearFrom; year <= yearTo; year++)
            {
                row = this.TimeSeriesDataTable.NewRow();
                dictTimeSeriesRows.Add(year, row);
                this.TimeSeriesDataTable.Rows.Add(row);
            }

            Int16 dbYear = -1;
            String colKey = "";
            this.CmdExecutor.executeReader(cmd,
                                      delegate(IDataRecord rd)
                                      {
                                          // Convert.ToInt16 accepts whatever numeric type the
                                          // provider returns for year, whereas fuel_type_id is
                                          // cast directly and must arrive as Int16.
                                          dbYear = Convert.ToInt16(rd["year"]);

                                          // Gases: Fuel type id: Name:
                                          //      1           Liquid
                                          //      2           Solids
                                          //      3           Gaseous
                                          //      4           Other Fuels
                                          //      5           Peat
                                          switch ((Int16)rd["fuel_type_id"])
                                          {
                                              case 1:
                                                  colKey = "liquid";
                                                  break;
                                              case 2:
                                                  colKey = "solid";
                                                  break;
                                              case 3:
                                                  colKey = "natural_gas";
                                                  break;
                                              case 4:
                                                  colKey = "other";
                                                  break;
                                              case 5:
                                                  colKey = "peat";
                                                  break;
                                              // Fuel types outside 1–5 are dropped.
                                              default:
                                                  return;
                                          }

                                          // A result for a year with no prepared row is ignored.
                                          if (dictTimeSeriesRows.ContainsKey(dbYear))
                                          {
                                              dictTimeSeriesRows[dbYear][colKey] = Convert.ToDouble(rd["emissions"]);
                                          }
                                      });
            // All rows are left Unchanged for whatever reads the table next.
            this.TimeSeriesDataTable.AcceptChanges();
        }

    }
}
