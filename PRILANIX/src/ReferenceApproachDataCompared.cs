/*
 * Builds a per-fuel table comparing reference-approach consumption and CO2 with the figures
 * produced by the worksheet named "worksheet_1A". FillData merges three sources:
 * ReferenceApproachData rows give apparent consumption and emissions,
 * ReferenceApproachAuxiliaryData gives excluded quantities and excluded carbon, and the worksheet
 * gives consumption and emissions per fuel. Rows are staged in dictRows, keyed by fuel, and only
 * added to DataTable once every column is set. ExportToExcelWorksheet writes two header rows,
 * calls FillData with the shared current inventory and country, and fills the data cells. Import
 * only recomputes the table, and SaveData does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Excel;
using System.Drawing;

namespace PRILANIX
{
    public class ReferenceApproachDataCompared : IDataReferenceApproach
    {
        #region Private Fields

            private ICommandFactory CmdFactory { get; set; }
            private CommandExecutor CmdExecutor { get; set; }

            /// <summary>
            /// Staging map from each fuel to its new row. A fuel that appears twice in the
            /// reference-approach rows makes Dictionary.Add throw.
            /// </summary>
            private Dictionary<Fuel, DataRow> dictRows { set; get; }
        
        #endregion

        public ReferenceApproachDataCompared()
        {
            CmdFactory = DatabaseManager.Instance.CommandFactory;
            CmdExecutor = DatabaseManager.Instance.CommandExecutor;
            new CodeListInitializer();
            dictRows = new Dictionary<Fuel, DataRow>();
            // The table must exist before FillData, which clears it rather than creating it.
            InitializeDatatable();
        }

        private void InitializeDatatable()
        {
            DataTable = new DataTable();
            // fuel_type and fuel_level carry no EXPORTABLE property, so they stay in the table but
            // get no Excel column.
            var column = new DataColumn("fuel_type", Type.GetType("PRILANIX.FuelType"));
            DataTable.Columns.Add(column);
            column = new DataColumn("fuel_level", Type.GetType("System.String"));            
            DataTable.Columns.Add(column);
            column = new DataColumn("fuel", Type.GetType("PRILANIX.Fuel"));
            column.Caption = LegendFuel;
            // The EXPORTABLE columns, in this order, become Excel columns 0–8: fuel, four RA
            // columns, two SA columns and two differences. This must match the merged header
            // regions in ExportToExcelWorksheet.
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);
            column = new DataColumn("ra_consumption", Type.GetType("System.Double"));
            column.Caption = string.Format("{0} (TJ)", LegendApparentConsumption);
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);
            column = new DataColumn("ra_consumption_exc", Type.GetType("System.Double"));
            column.Caption = string.Format("{0} (TJ)", LegendExcludedConsumption);
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);
            column = new DataColumn("ra_consumption_net", Type.GetType("System.Double"));
            column.Caption = string.Format("{0} (TJ)", LegendApparentConsumptionExcluded);
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);
            column = new DataColumn("ra_emissions", Type.GetType("System.Double"));
            column.Caption = string.Format("{0} (Gg)", LegendCO2Emissions);
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);
            column = new DataColumn("sa_consumption", Type.GetType("System.Double"));
            column.Caption = string.Format("{0} (TJ)", LegendEnergyConsumption);
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);
            column = new DataColumn("sa_emissions", Type.GetType("System.Double"));
            // This caption is the same as the one on ra_emissions. In Excel the two columns are
            // told apart only by the group header row above them.
            column.Caption = string.Format("{0} (Gg)", LegendCO2Emissions);
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);
            column = new DataColumn("diff_consumption", Type.GetType("System.Double"));
            column.Caption = string.Format("{0} (%)", LegendEnergyConsumption);
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);
            column = new DataColumn("diff_emissions", Type.GetType("System.Double"));
            column.Caption = string.Format("{0} (%)", LegendCO2Emissions);
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);
        }

        #region Implementation of IDataReferenceApproach

            public EventHandler<EventArgs> DataUpdated { get; set; }
            public DataTable DataTable { get; private set; }
            public Inventory Inventory { get; private set; }
            public Country Country { get; private set; }

            /// <summary>
            /// Order matters: RA rows are built first, excluded consumption is added next, then
            /// worksheet values and differences. The rows join DataTable only at the end.
            /// </summary>
            public void FillData(Inventory inventory, Country country)
            {
                Inventory = inventory;
                Country = country;
                IDbCommand cmd = CmdFactory.getDbCommand();

                // Both are cleared so that repeated calls, from export or import, don't duplicate
                // rows or hit duplicate dictionary keys.
                DataTable.Clear();
                dictRows.Clear();

                ReferenceApproachData raData = new ReferenceApproachData();
                raData.FillData(inventory, country);

                ReferenceApproachAuxiliaryData raAuxData = new ReferenceApproachAuxiliaryData();
                raAuxData.FillData(inventory, country);
                raAuxData.DataTable.PrimaryKey = new DataColumn[] { raAuxData.DataTable.Columns["fuel"] };
                IDictionary<Fuel, double> carbonExcluded = raAuxData.getExcludedCarbon(inventory, country);

                #region First we need data from RA
                DataRow dr;
                double speci_exc;
                foreach (DataRow row in raData.DataTable.Rows)
                {
                    dr = DataTable.NewRow();
                    dr["fuel_type"] = row["fuel_type"];
                    dr["fuel_level"] = row["fuel_level"];
                    dr["fuel"] = row["fuel"];
                    // Apparent consumption in TJ: prod 100 + import 50 − export 20 − bunkers 5 −
                    // stock_change 25 = 100, times conv_factor 0.5 gives 50. A missing conv_factor
                    // counts as 0 and zeroes the whole value.
                    dr["ra_consumption"] = (Utilities.Convert2DoubleOrDefault(row["prod"], 0) +
                                                 Utilities.Convert2DoubleOrDefault(row["import"], 0) -
                                                 Utilities.Convert2DoubleOrDefault(row["export"], 0) -
                                                 Utilities.Convert2DoubleOrDefault(row["bunkers"], 0) -
                                                 Utilities.Convert2DoubleOrDefault(row["stock_change"], 0)) *
                                                    Utilities.Convert2DoubleOrDefault(row["conv_factor"], 0);
                    // Reset for each fuel so that a fuel with no excluded-carbon entry does not
                    // keep the previous fuel's value.
                    speci_exc = 0;
                    if (carbonExcluded.ContainsKey((Fuel)dr["fuel"]))
                    {
                        speci_exc = Utilities.Convert2DoubleOrDefault(carbonExcluded[(Fuel)dr["fuel"]], 0);
                    }
                    // Consumption × carbon_content / 1000, minus excluded carbon, then ×
                    // fraction_oxidised × 44/12 (the CO2-to-carbon mass ratio). For example, 50 ×
                    // 20 / 1000 = 1.0, minus 0.1 gives 0.9, × 1.0 × 44/12 gives 3.3.
                    dr["ra_emissions"] = ((double)dr["ra_consumption"] *
                                                Utilities.Convert2DoubleOrDefault(row["carbon_content"], 0) / 1000 - speci_exc) *
							                    Utilities.Convert2DoubleOrDefault(row["fraction_oxidised"], 0) * 44 / 12;
                    dictRows.Add((Fuel)row["fuel"], dr);
                }
                foreach (DataRow row in raAuxData.DataTable.Rows)
                {
                    // Auxiliary rows for fuels absent from the RA data are ignored. Fuels without
                    // an auxiliary row keep ra_consumption_exc as DBNull, which is read as 0
                    // below.
                    if (dictRows.ContainsKey((Fuel)row["fuel"]))
                    {
                        var fuel = (Fuel)row["fuel"];
                        // Excluded consumption in TJ is estimated_quantities × conversion_factor;
                        // for example, 20 × 0.5 = 10.
                        dictRows[fuel]["ra_consumption_exc"] = Utilities.Convert2DoubleOrDefault(row["estimated_quantities"], 0) * Utilities.Convert2DoubleOrDefault(row["conversion_factor"], 0);
                    }
                }
                #endregion
                 
                #region Now we have to compute data from WS

                // The 'as' cast gives null for any other type. The whole block is then skipped, so
                // ra_consumption_net, the SA columns and the differences stay empty for every row.
                ws1A ws1A = WSManager.CreateWSByName("worksheet_1A") as ws1A;

                if (ws1A != null)
                {
                    IDictionary<Fuel, IList<double>> dataWS1A = ws1A.GetConsumptionAndCO2EmissionByFuel(inventory);
                    foreach (KeyValuePair<Fuel, DataRow> pair in dictRows)
                    {
                        // Net consumption is apparent minus excluded, e.g. 50 − 10 = 40. Only net
                        // consumption is compared with the worksheet value.
                        pair.Value["ra_consumption_net"] = Utilities.Convert2DoubleOrDefault(pair.Value["ra_consumption"], 0) - Utilities.Convert2DoubleOrDefault(pair.Value["ra_consumption_exc"], 0);

                        if (dataWS1A.ContainsKey(pair.Key))
                        {
                            // Index 0 holds consumption and index 1 holds CO2 emissions. Fuels
                            // missing from the worksheet keep DBNull here, which the checks below
                            // treat as 0.
                            pair.Value["sa_consumption"] = dataWS1A[pair.Key][0];
                            pair.Value["sa_emissions"] = dataWS1A[pair.Key][1];
                        }
                        // Same rule as RAConsumptionSummaryCalculator: net 40 against sectoral 50
                        // gives (40 − 50) / 50 × 100 = −20. A zero sectoral value gives 100, or 0
                        // when net is also zero.
                        if (Utilities.Convert2DoubleOrDefault(pair.Value["sa_consumption"], 0) == 0)
                        {
                            if (Utilities.Convert2DoubleOrDefault(pair.Value["ra_consumption_net"], 0) == 0)
                            {
                                pair.Value["diff_consumption"] = 0;
                            }
                            else
                            {
                                pair.Value["diff_consumption"] = 100;
                            }
                        }
                        else
                        {
                            pair.Value["diff_consumption"] = (Utilities.Convert2DoubleOrDefault(pair.Value["ra_consumption_net"], 0) - Utilities.Convert2DoubleOrDefault(pair.Value["sa_consumption"], 0)) / Utilities.Convert2DoubleOrDefault(pair.Value["sa_consumption"], 0) * 100;
                        }
                        // Emissions follow the same zero rules. For example, RA 3.3 against SA 3.0
                        // gives 10.
                        if (Utilities.Convert2DoubleOrDefault(pair.Value["sa_emissions"], 0) == 0)
                        {
                            if (Utilities.Convert2DoubleOrDefault(pair.Value["ra_emissions"], 0) == 0)
                            {
                                pair.Value["diff_emissions"] = 0;
                            }
                            else
                            {
                                pair.Value["diff_emissions"] = 100;
                            }
                        }
                        else
                        {
                            pair.Value["diff_emissions"] = (Utilities.Convert2DoubleOrDefault(pair.Value["ra_emissions"], 0) - Utilities.Convert2DoubleOrDefault(pair.Value["sa_emissions"], 0)) / Utilities.Convert2DoubleOrDefault(pair.Value["sa_emissions"], 0) * 100;
                        }
                    }
                }

                // Rows are added in dictionary enumeration order, which is also the order they are
                // exported in.
                foreach (KeyValuePair<Fuel, DataRow> pair in dictRows)
                {
                    DataTable.Rows.Add(pair.Value);
                }
                // Marks every added row Unchanged, so the table holds no pending edits; nothing
                // here persists them.
                DataTable.AcceptChanges();

                #endregion
            }

            /// <summary>
            /// The table is always recomputed from other data, so there is nothing to store.
            /// </summary>
            public void SaveData()
            {}

            /// <summary>
            /// Row 0 holds the group headers and row 1 the column captions. Data starts at row 2,
            /// and a footer note goes two rows below the last data row.
            /// </summary>
            public void ExportToExcelWorksheet(Worksheet sheet)
            {
                sheet.Rows[0].Cells[0].CellFormat.FillPattern = FillPatternStyle.Solid;
                sheet.Rows[0].Cells[0].CellFormat.FillPatternForegroundColor = Color.DarkGray;
                sheet.Rows[0].Cells[0].CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
                // Arguments are first row, first column, last row, last column. Columns 1–4 sit
                // over the four RA columns, 5–6 over SA and 7–8 over the differences.
                WorksheetMergedCellsRegion wmr = sheet.MergedCellsRegions.Add(0, 1, 0, 4);
                wmr.Value = LegendReferenceApproach;
                wmr = sheet.MergedCellsRegions.Add(0, 5, 0, 6);
                wmr.Value = LegendSectoralApproach;
                wmr = sheet.MergedCellsRegions.Add(0, 7, 0, 8);
                wmr.Value = LegendDifference;

                // Styles every merged region in the sheet, not only the three added above.
                foreach (WorksheetMergedCellsRegion item in sheet.MergedCellsRegions)
                {
                    item.CellFormat.Alignment = HorizontalCellAlignment.Center;
                    item.CellFormat.VerticalAlignment = VerticalCellAlignment.Center;
                    item.CellFormat.FillPattern = FillPatternStyle.Solid;
                    item.CellFormat.FillPatternForegroundColor = Color.DarkGray;
                    item.CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
                    item.CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
                    item.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
                    item.CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;
                    item.CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                }

                WorksheetCell cell;

                int columnNum = 0;
                foreach (DataColumn column in DataTable.Columns)
                {
                    if (column.ExtendedProperties.ContainsKey(ExcelUtilities.ColumnProperties.EXPORTABLE))
                    {
                        // The column name given here is what ExcelUtilities.GetColumnName(cel, 1)
                        // reads back below to match each data cell to its table column.
                        cell = ExcelUtilities.AddDataColumn(sheet, 1, columnNum, column.Caption, column.ColumnName);
                        cell.CellFormat.WrapText = ExcelDefaultableBoolean.True;
                        columnNum++;
                    }
                }

                // The table is refilled before writing, so the export reflects the current shared
                // inventory and country rather than the last FillData arguments.
                FillData(SharedItems.Instance.CurrentInventory,SharedItems.Instance.Country);

                Fuel fuel = null;
                int colIndex;
                WorksheetCell cel;
                string name;
                // Starts at 1 and is incremented before use, so the first data row lands on row 2,
                // directly under the captions.
                int rowNumber = 1;
                foreach (DataRow dataRow in DataTable.Rows)
                {
                    rowNumber++;
                    fuel = dataRow["fuel"] as Fuel;

                    colIndex = -1;
                    // Scans columns left to right and stops at the first cell whose header gives
                    // no name. Named columns that are not in the table are skipped without ending
                    // the scan.
                    while (true)
                    {
                        colIndex++;
                        cel = sheet.Rows[rowNumber].Cells[colIndex];
                        name = ExcelUtilities.GetColumnName(cel,1);
                        if (name == null)
                        {
                            break;
                        }
                        if (DataTable.Columns.Contains(name))
                        {
                            // The fuel cell shows the fuel's name rather than the object itself,
                            // and is the only locked cell.
                            if (name == "fuel")
                            {
                                cel.CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                                cel.Value = fuel.FuelName;
                                //lock data ...
                                ExcelUtilities.LockCell(cel);
                            }
                            else
                            {
                                //no locking !
                                cel.Value = dataRow[name];
                            }

                            ExcelUtilities.AdjustCellWidth(cel);
                        }
                    }
                }

                // Placed two rows below the last data row. With no data rows, rowNumber stays 1
                // and the note lands on row 3.
                ExcelUtilities.InsertFooterNote(sheet, rowNumber + 2, "NOTE: this is read-only snapshot without links to other worksheets' data");
            }

            /// <summary>
            /// No checks are made; every sheet is accepted.
            /// </summary>
            public bool ValidateExcelWorksheet(Worksheet sheet,EventHandler<ExcelWorkbookValidateEventArgs> validationHandler)
            {
                return true;
            }
            

            /// <summary>
            /// The sheet's contents are not read; the table is simply recomputed from the shared
            /// inventory and country.
            /// </summary>
            public void ImportFromExcelWorksheet(Worksheet sheet)
            {
                FillData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country); 
            }

        #endregion

        /// <summary>
        /// Looks up translated text by numeric id. Captions are read once, when the constructor
        /// builds the table, so a later language change does not alter them.
        /// </summary>
        private string getText(int id)
        {
            return Program.Translator.getTextByID(id);
        }

        private string LegendFuel
        {
            get { return getText(199); }
        }

        private string LegendApparentConsumption
        {
            get { return getText(1205); }
        }

        private string LegendExcludedConsumption
        {
            get { return getText(1619); }
        }

        private string LegendApparentConsumptionExcluded
        {
            get { return getText(1620); }
        }

        private string LegendEnergyConsumption
        {
            get { return getText(200); }
        }

        private string LegendReferenceApproach
        {
            get { return getText(1352); }
        }

        private string LegendSectoralApproach
        {
            get { return getText(1617); }
        }

        private string LegendDifference
        {
            get { return getText(1618); }
        }

        private string LegendCO2Emissions
        {
            get { return getText(163); }
        }
        
    }
}
