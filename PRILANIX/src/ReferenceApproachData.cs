/*
 * Keeps the Reference Approach worksheet for one inventory in a DataTable, with one row per fuel,
 * and moves it between the database, an Excel sheet and XML. FillData must run first: it sets
 * Inventory and Country, creates the inventory's fuel rows on first use, loads them, fills in
 * default conversion factors and carbon contents, and adds excluded carbon from
 * ReferenceApproachAuxiliaryData. SaveData writes back only rows in the Modified state, so Excel
 * import and grid edits both end in it. XML export and import handle this worksheet's section and
 * then pass the same element or reader on to the auxiliary data. Documentation is stored
 * separately under ReportId and the inventory, and is loaded lazily.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using Infragistics.Excel;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    /// <summary>
    /// Works as the worksheet's data source for the grid, for inventory setup and copying, and for
    /// XML exchange. It keeps the loaded rows in memory between calls.
    /// </summary>
    public class ReferenceApproachData : IDataReferenceApproach, IInventoryDataManager, IXmlExportImport
    {
        /// <summary>
        /// True once the documentation text has been loaded or set. FillData clears it so the next
        /// read of Documentation queries the database again for the new inventory.
        /// </summary>
        private bool loadedDocumentation = false;

        /// <summary>
        /// Taken from the DatabaseManager singleton when the object is built. Each method gets a
        /// fresh command from it.
        /// </summary>
        private ICommandFactory CmdFactory { get; set; }
        private CommandExecutor CmdExecutor { get; set; }

        /// <summary>
        /// Maps each loaded fuel to its table row. FillData rebuilds it and uses it to place
        /// excluded carbon values. Each fuel may appear only once, because Dictionary.Add throws on
        /// a duplicate key.
        /// </summary>
        private Dictionary<Fuel, DataRow> dictRows { get; set; }

        /// <summary>
        /// Cached documentation text, valid only while loadedDocumentation is true.
        /// </summary>
        private string documentation = string.Empty;


        /// <summary>
        /// Builds the empty table schema. No rows exist until FillData is called.
        /// </summary>
        public ReferenceApproachData()
        {
            this.CmdFactory = DatabaseManager.Instance.CommandFactory;
            this.CmdExecutor = DatabaseManager.Instance.CommandExecutor;

            dictRows = new Dictionary<Fuel, DataRow>();

            InitializeDatatable();
        }

        /// <summary>
        /// The order of the exportable columns sets the spreadsheet column letters that the
        /// formulas in ExportToExcelWorksheet refer to. Reordering, adding or removing an
        /// exportable column therefore shifts those letters and breaks the formulas.
        /// </summary>
        private void InitializeDatatable()
        {
            DataTable = new DataTable();

            DataColumn column;

            // record_id, fuel_type, fuel_level and excluded carry no EXPORTABLE property. They
            // stay out of the Excel header and are not checked by ValidateExcelWorksheet.
            column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            DataTable.Columns.Add(column);

            column = new DataColumn("fuel_type", System.Type.GetType("PRILANIX.FuelType"));
            DataTable.Columns.Add(column);

            column = new DataColumn("fuel_level", System.Type.GetType("System.String"));
            DataTable.Columns.Add(column);

            column = new DataColumn("fuel", System.Type.GetType("PRILANIX.Fuel"));
            column.Caption = Fuel;
            // Captions are read through getText when the table is built, so they stay in the
            // language that was active at construction.
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);

            column = new DataColumn("unit", System.Type.GetType("System.String"));
            column.Caption = Unit;
            // The table rejects a row whose unit is null, so every row read from the database or
            // imported needs a unit.
            column.AllowDBNull = false;
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);

            column = new DataColumn("prod", System.Type.GetType("System.Double"));
            column.Caption = Production;
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);

            column = new DataColumn("import", System.Type.GetType("System.Double"));
            column.Caption = Imports;
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);

            column = new DataColumn("export", System.Type.GetType("System.Double"));
            column.Caption = Exports;
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);

            column = new DataColumn("bunkers", System.Type.GetType("System.Double"));
            column.Caption = InternationalBunkers;
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);

            column = new DataColumn("stock_change", System.Type.GetType("System.Double"));
            column.Caption = StockChange;
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);

            column = new DataColumn("conv_factor", System.Type.GetType("System.Double"));
            column.Caption = ConversionFactor;
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);

            column = new DataColumn("carbon_content", System.Type.GetType("System.Double"));
            column.Caption = CarbonContent;
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);

            // Holds excluded carbon per fuel, filled in by FillData from the auxiliary data. It is
            // never written by SaveData and has no EXPORTABLE property.
            column = new DataColumn("excluded", System.Type.GetType("System.Double"));       // auxiliary column
            DataTable.Columns.Add(column);

            column = new DataColumn("fraction_oxidised", System.Type.GetType("System.Double"));
            column.Caption = FractionOfCarbonOxidised;
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);

            column = new DataColumn("documentation", System.Type.GetType("System.String"));
            column.Caption = DocumentationCaption;
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            DataTable.Columns.Add(column);
        }

        /// <summary>
        /// Notifies listeners set on DataUpdated. It does nothing when no handler is assigned.
        /// </summary>
        private void OnDataUpdated()
        {
            if (DataUpdated != null)
            {
                DataUpdated(this, new EventArgs());
            }
        }

        #region IDataReferenceApproach Members

        /// <summary>
        /// This is a delegate-typed property, not an event. Subscribers assign to it or combine
        /// with it directly.
        /// </summary>
        public EventHandler<EventArgs> DataUpdated { get; set; }

        public DataTable DataTable { get; private set; }

        public Inventory Inventory { get; private set; }

        public Country Country { get; private set; }
        
        /// <summary>
        /// Loads the worksheet for an inventory. A first visit creates one row per reference fuel
        /// with NULL values. Each row then gets defaults where values are missing: a conversion
        /// factor for units of "gg", and a carbon content for every fuel. These defaults are
        /// written to the database at once. Example: a fresh inventory shows every row with
        /// CCDefault, saved, and only the Gg rows with DefaultNcv.
        /// </summary>
        public void FillData(Inventory inventory, Country country)
        {
            this.Inventory = inventory;
            this.Country = country;
            // The documentation may belong to another inventory, so it is marked as not loaded and
            // re-read on the next access.
            loadedDocumentation = false;

            DbCommand cmd = CmdFactory.getDbCommand();

            string SQL = String.Empty;

            // Empty the table first!!!
            DataTable.Clear();

            // Cleared together with the table so the fuel-to-row map never points at rows of a
            // previous load.
            dictRows.Clear();

            // Verify that the inventory is initialized
            InitializeInventoryData(inventory, country);

            // Rows come back in record_id order, which is the insertion order used by
            // InitializeInventoryData, so the table and the export list fuels in a stable order.
            SQL =  "SELECT record_id, fuel_id, unit, prod, import, export, ";
            SQL += "bunkers, stock_change, conv_factor, carbon_content, fraction_oxidised, documentation ";
            SQL += "FROM worksheet_ref_approach WHERE ";
            SQL += "inventory_id = " + inventory.InventoryId.ToString() + " ";
            SQL += "ORDER BY record_id";

            cmd.CommandText = SQL;
            
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    DataRow row = DataTable.NewRow();
                    
                    // Expects fuel_id to come back as a short. The Fuel object is the row's key
                    // and display value.
                    Fuel fuel = Managers.MngFuel.GetItem((short)rd["fuel_id"]);
                    
                    row["record_id"] = rd["record_id"];
                    row["fuel_type"] = Managers.MngFuelType.GetItem(fuel.FuelTypeId);
                    // fuel_level is derived from the fuel, not stored. ExportToExcelWorksheet also
                    // uses RefAppPrimary to decide whether the production cell is editable.
                    row["fuel_level"] = fuel.RefAppPrimary ? "Primary Fuels" : "Secondary Fuels";
                    row["fuel"] = fuel;
                    row["unit"] = rd["unit"];
                    row["prod"] = rd["prod"];
                    row["import"] = rd["import"];
                    row["export"] = rd["export"];
                    row["bunkers"] = rd["bunkers"];
                    row["stock_change"] = rd["stock_change"];
                    row["conv_factor"] = rd["conv_factor"];

                    // If conversion factor is not present sets a default value and save it
                    if (row["conv_factor"] == DBNull.Value && ((string)rd["unit"]).Trim().ToLower() == "gg")
                    {
                        row["conv_factor"] = fuel.DefaultNcv;
                        
                        SaveConvFactor(row);
                    }

                    row["carbon_content"] = rd["carbon_content"];

                    // If carbon content is not present sets a default value and save it
                    if (row["carbon_content"] == DBNull.Value)
                    {
                        row["carbon_content"] = fuel.CCDefault;

                        SaveCarbonContent(row);
                    }

                    row["fraction_oxidised"] = rd["fraction_oxidised"];
                    row["documentation"] = rd["documentation"];

                    // A second database row for the same fuel makes Add throw, which stops the
                    // load partway through.
                    dictRows.Add(fuel, row);
                    
                    DataTable.Rows.Add(row);
                });

            // SaveData writes only rows in the Modified state. Here it mainly accepts changes and
            // raises DataUpdated, and the defaults above are already saved by their own UPDATEs.
            SaveData();

            ReferenceApproachAuxiliaryData d = new ReferenceApproachAuxiliaryData();
            // Excluded carbon comes from the auxiliary worksheet for the same inventory and
            // country. Fuels without a row in this table are ignored.
            IDictionary<Fuel, double> dictExcludedCarbon = d.getExcludedCarbon(inventory, country);

            foreach (Fuel fuel in dictExcludedCarbon.Keys)
            {
                // Keys are matched by the Fuel type's equality, so a fuel the auxiliary data
                // returns must equal the one loaded from MngFuel.
                if (dictRows.ContainsKey(fuel))
                {
                    dictRows[fuel]["excluded"] = dictExcludedCarbon[fuel];
                }
            }
            
            // Setting the excluded values marked the rows as Modified. Accepting changes here
            // stops the next SaveData from issuing an UPDATE for every row that only received
            // auxiliary data.
            DataTable.AcceptChanges();

            OnDataUpdated();
        }

        /// <summary>
        /// Writes only the conversion factor of one row, matched by record_id. FillData uses it
        /// right after filling in a default.
        /// </summary>
        private void SaveConvFactor(DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string SQL = string.Empty;

            SQL = "UPDATE worksheet_ref_approach SET ";
            SQL += "conv_factor = " + Utilities.FormatNumberToQueryValue(row["conv_factor"]) + " ";
            SQL += "WHERE record_id = " + (int)row["record_id"];

            cmd.CommandText = SQL;
            
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Writes only the carbon content of one row, matched by record_id. FillData uses it right
        /// after applying CCDefault.
        /// </summary>
        private void SaveCarbonContent(DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string SQL = string.Empty;

            SQL = "UPDATE worksheet_ref_approach SET ";
            SQL += "carbon_content = " + Utilities.FormatNumberToQueryValue(row["carbon_content"]) + " ";
            SQL += "WHERE record_id = " + (int)row["record_id"];

            cmd.CommandText = SQL;

            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Issues one UPDATE per Modified row, using all editable columns, and then accepts all
        /// changes and raises DataUpdated. Added or Unchanged rows are not written, and excluded is
        /// never part of the statement. A single command object is reused, with its text replaced
        /// for each row.
        /// </summary>
        public void SaveData()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string SQL = string.Empty;
            
            foreach (DataRow row in DataTable.Rows)
            {
                // Rows in the Modified state are those edited in the grid, imported from Excel, or
                // changed since the last AcceptChanges.
                if (row.RowState == DataRowState.Modified)
                {
                    SQL = "UPDATE worksheet_ref_approach SET ";
                    // Unit and documentation go through the string formatter with a different
                    // second argument each, while numeric columns go through the number formatter.
                    SQL += "unit = " + Utilities.FormatStringToQueryValue(row["unit"], "'N/A'") + ", ";
                    SQL += "prod = " + Utilities.FormatNumberToQueryValue(row["prod"]) + ", ";
                    SQL += "import = " + Utilities.FormatNumberToQueryValue(row["import"]) + ", ";
                    SQL += "export = " + Utilities.FormatNumberToQueryValue(row["export"]) + ", ";
                    SQL += "bunkers = " + Utilities.FormatNumberToQueryValue(row["bunkers"]) + ", ";
                    SQL += "stock_change = " + Utilities.FormatNumberToQueryValue(row["stock_change"]) + ", ";
                    SQL += "conv_factor = " + Utilities.FormatNumberToQueryValue(row["conv_factor"]) + ", ";
                    SQL += "carbon_content = " + Utilities.FormatNumberToQueryValue(row["carbon_content"]) + ", ";
                    SQL += "fraction_oxidised = " + Utilities.FormatNumberToQueryValue(row["fraction_oxidised"]) + ", ";
                    SQL += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
                    SQL += "WHERE record_id = " + (int)row["record_id"];

                    cmd.CommandText = SQL;

                    CmdExecutor.executeNonQuery(cmd);
                }
            }

            // All rows become Unchanged, so calling SaveData again without further edits writes
            // nothing.
            DataTable.AcceptChanges();

            OnDataUpdated();
        }

        public void ExportToExcelWorksheet(Worksheet sheet)
        {
            int col = 0;

            // col counts header cells, so each calculated column inserted after a data column
            // pushes every later data column one letter to the right.
            foreach (DataColumn column in DataTable.Columns)
            {
                if (column.ExtendedProperties.ContainsKey(ExcelUtilities.ColumnProperties.EXPORTABLE))
                {
                    ExcelUtilities.AddDataColumn(sheet, col, column.Caption, column.ColumnName);

                    // Apparent consumption in H is production plus imports minus exports, bunkers
                    // and stock change. Example: 100 + 50 − 20 − 5 − 10 = 115 units.
                    if (column.ColumnName == "stock_change")
                    {
                        ExcelUtilities.AddCalculatedColumn(sheet, ++col, ApparentConsumption, "=(C[R]+D[R]-E[R]-F[R]-G[R])");
                    }
                    else if (column.ColumnName == "conv_factor")
                    {
                        // Apparent consumption in TJ (J) is H times the conversion factor in I.
                        // Example: 115 units × 4 TJ/unit = 460 TJ.
                        ExcelUtilities.AddCalculatedColumn(sheet, ++col, ApparentConsumptionTJ, "=(H[R]*I[R])");
                    }
                    else if (column.ColumnName == "carbon_content")
                    {
                        // Total carbon in Gg C (L) is TJ times t C/TJ divided by 1000. Example:
                        // 460 × 20 = 9200 t C, which is 9.2 Gg C. Excluded carbon (M) follows,
                        // then net carbon N = L − M.
                        ExcelUtilities.AddCalculatedColumn(sheet, ++col, TotalCarbon, "=(J[R]*K[R]/1000)");
                        // Column M carries the name excluded_carbon instead of a formula. The data
                        // loop below locks its cells and writes no value into them.
                        ExcelUtilities.AddCalculatedColumn(sheet, ++col, ExcludedCarbon, "excluded_carbon");
                        ExcelUtilities.AddCalculatedColumn(sheet, ++col, NetCarbonEmissions, "=(L[R]-M[R])");
                    }
                    else if (column.ColumnName == "fraction_oxidised")
                    {
                        // CO2 in P is net carbon times fraction oxidised times 44/12, the mass
                        // ratio of CO2 to carbon. Example: 9 Gg C × 1 × 44/12 = 33 Gg CO2.
                        ExcelUtilities.AddCalculatedColumn(sheet, ++col, ActualCO2Emissions, "=(N[R]*O[R]*44/12)");
                    }

                    // Moves past the data column just written. Together with the pre-increments
                    // above, this keeps each header in its own cell.
                    col++; 
                }
            }

            // Exportable data

            int row = 0;
            Fuel fuel;

            foreach (DataRow rowData in DataTable.Rows)
            {
                // Sheet row 0 is the header, so the first fuel goes in row 1.
                row++;
                
                fuel = rowData["fuel"] as Fuel;

                // Starts at −1 because the loop increments before use, so column 0 is visited
                // first.
                col = -1;

                while (true)
                {
                    col++;

                    // Walks the sheet's header columns rather than DataTable.Columns, so
                    // calculated columns receive cells in the same pass.
                    WorksheetCell cell = sheet.Rows[row].Cells[col];

                    string colname = ExcelUtilities.GetColumnName(cell);

                    // A null column name marks the cell past the last header, which ends this row.
                    if (colname == null)
                    {
                        break;
                    }

                    // Every visited cell starts unlocked. Only the branches below lock the
                    // read-only ones, and ImportFromExcelWorksheet later skips exactly the locked
                    // cells.
                    cell.CellFormat.Locked = ExcelDefaultableBoolean.False;

                    // Formula placeholders are resolved with row + 1 because Excel row numbers are
                    // 1-based, while sheet row indices here are 0-based. For example, data row
                    // index 1 becomes Excel row 2.
                    if (ExcelUtilities.IsCalculatedCell(colname))
                    {
                        // Add formula to cell, locking the cell
                        cell.ApplyFormula(ExcelUtilities.ResolveFormula(colname, row + 1));
                        ExcelUtilities.LockCell(cell, Color.LightGreen);
                    }
                    else if (colname == "excluded_carbon")
                    {
                        // Left empty and read-only. The footer note below tells users where the
                        // values in column M come from.
                        ExcelUtilities.LockCell(cell);
                    }
                    else
                    {
                        if (DataTable.Columns.Contains(colname))
                        {
                            // The fuel name is locked because import looks fuels up by the name in
                            // column A.
                            if (colname == "fuel")
                            {
                                cell.CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                                cell.Value = fuel.FuelName;
                                ExcelUtilities.LockCell(cell);
                            }
                            else if (colname == "prod")
                            {
                                // Production is editable only for primary fuels. For secondary
                                // fuels the cell stays empty and locked, so import leaves the
                                // stored value untouched.
                                if (!fuel.RefAppPrimary)
                                {
                                    ExcelUtilities.LockCell(cell);
                                }
                                else
                                {
                                    cell.Value = rowData[colname];
                                }
                            }
                            else if (colname == "bunkers")
                            {
                                // Bunkers are editable only for fuels flagged RefAppBunkers.
                                // Otherwise the cell stays empty and locked and is skipped on
                                // import.
                                if (!fuel.RefAppBunkers)
                                {
                                    ExcelUtilities.LockCell(cell);
                                }
                                else
                                {
                                    cell.Value = rowData[colname];
                                }
                            }
                            else
                            {
                                cell.Value = rowData[colname];
                            }

                            ExcelUtilities.AdjustCellWidth(cell);

                        }
                    }

                }
            }

            // The last data row is row, so row + 1 stays empty. That blank row is where
            // ImportFromExcelWorksheet stops counting fuel rows, which keeps the notes out of the
            // import.
            ExcelUtilities.InsertFooterNote(sheet, row + 2,
                "NOTE: do not modify fuel names nor column configuration nor header colum comments to maintain import format compatibility");

            ExcelUtilities.InsertFooterNote(sheet, row + 3,
                "Values in column M are taken from column G of Estimating Excluded Carbon worksheet");
        }

        /// <summary>
        /// Accepts a sheet only if every exportable column name appears as a header comment. Each
        /// scan starts at column 0 and stops at the first header cell without a comment, so a gap
        /// in the commented headers hides the columns after it. The first missing column reports
        /// one message, if a handler is given, and returns false.
        /// </summary>
        public bool ValidateExcelWorksheet(Worksheet sheet, EventHandler<ExcelWorkbookValidateEventArgs> validationHandler)
        {
            WorksheetRow row0 = sheet.Rows[0];
            int i;
            bool found;

            foreach (DataColumn column in DataTable.Columns)
            {
                if (column.ExtendedProperties.ContainsKey(ExcelUtilities.ColumnProperties.EXPORTABLE))
                {
                    i = 0;
                    found = false;

                    // Calculated columns are scanned here too, but only the exportable data
                    // columns are required to be present.
                    while (row0.Cells[i].HasComment)
                    {
                        if (row0.Cells[i].Comment.Text != null && row0.Cells[i].Comment.Text.ToString() == column.ColumnName)
                        {
                            found = true;
                            break;
                        }

                        i++;
                    }

                    // Validation stops at the first missing column, so only one message is ever
                    // reported per sheet.
                    if (!found)
                    {
                        if (validationHandler != null)
                        {
                            validationHandler(this, new ExcelWorkbookValidateEventArgs(string.Format("{0}: {1}", sheet.Name, getText(1743)), false));
                        }

                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Reads values back from a sheet laid out by ExportToExcelWorksheet. Rows are matched by
        /// fuel name and columns by header comment, and locked cells are skipped. The result is
        /// stored through SaveData, so only rows whose cells were assigned get written.
        /// </summary>
        public void ImportFromExcelWorksheet(Worksheet sheet)
        {
            int maxrows = 0;
            int i = 1;

            // Counts data rows from row 1 until the first row with an empty first cell. Example:
            // three fuels in rows 1 to 3 and a blank row 4 give maxrows = 3.
            while (sheet.Rows[i++].Cells[0].Value != null)
            {
                maxrows++;
            }

            for (i = 1; i <= maxrows; i++)
            {
                // The fuel is looked up by its displayed name. A row with a name that matches no
                // fuel, or no loaded row, is skipped without notice.
                Fuel fuel = Managers.MngFuel.GetItem("FuelName", sheet.Rows[i].Cells[0].Value);

                if (fuel != null)
                {
                    // findDataRowByFuel scans the table linearly. dictRows would give the same row
                    // for fuels loaded by FillData.
                    DataRow row = findDataRowByFuel(fuel);

                    if (row != null)
                    {
                        int j = 0;

                        // The pre-increment starts at column 1, skipping the fuel name column. The
                        // walk stops at the first header cell without a comment.
                        while (sheet.Rows[0].Cells[++j].HasComment)
                        {
                            string header = sheet.Rows[0].Cells[j].Comment.Text.ToString();

                            if (DataTable.Columns.Contains(header))
                            {
                                // Locked cells are the calculated ones, excluded carbon, the fuel
                                // name, and production or bunkers where the fuel does not allow
                                // them. Skipping them keeps stored values for cells the user was
                                // not meant to edit.
                                if (sheet.Rows[i].Cells[j].CellFormat.Locked != ExcelDefaultableBoolean.True)
                                {
                                    // An empty cell clears the stored value. Non-empty values are
                                    // assigned as Excel holds them, leaving conversion to the
                                    // column type to the DataRow.
                                    row[header] = (sheet.Rows[i].Cells[j].Value == null ? DBNull.Value : sheet.Rows[i].Cells[j].Value);
                                }
                            }
                        }
                    }
                }
            }

            // Only rows that received a value in the loop are in the Modified state and get
            // written.
            SaveData();
        }

        /// <summary>
        /// Returns the first row whose fuel equals the given one, or null when no row matches.
        /// </summary>
        private DataRow findDataRowByFuel(Fuel fuel)
        {
            foreach (DataRow row in DataTable.Rows)
            {
                if (row["fuel"].Equals(fuel))
                {
                    return row;
                }
            }

            return null;
        }

        /// <summary>
        /// Reports whether any worksheet rows exist for the inventory. A null or DBNull result
        /// counts as not initialised.
        /// </summary>
        public bool InventoryDataInitialized(Inventory inventory, Country country)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string SQL = string.Empty;

            SQL = "SELECT COUNT(*) FROM worksheet_ref_approach WHERE ";
            SQL += "inventory_id = " + inventory.InventoryId.ToString();

            cmd.CommandText = SQL;

            object obj = CmdExecutor.executeScalar(cmd);

            // Any count above zero means initialised, even if the count is smaller than the number
            // of reference fuels.
            if (obj == null || obj == DBNull.Value)
            {
                return false;
            }
            
            return (int)obj > 0;
        }

        /// <summary>
        /// Seeds the worksheet once per inventory. It copies every fuel from fuel_refapp with its
        /// reference unit and leaves all values NULL, and FillData later fills in defaults.
        /// </summary>
        public void InitializeInventoryData(Inventory inventory, Country country)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string SQL = string.Empty;

            // The existence check makes repeated calls harmless, and FillData relies on that
            // because it calls this on every load.
            if (InventoryDataInitialized(inventory, country))
            {
                return;
            }

            // Rows are inserted in fuel_id order, and FillData later reads them back in record_id
            // order.
            SQL =  "INSERT INTO worksheet_ref_approach (inventory_id, fuel_id, unit, prod, import, export, ";
            SQL += "bunkers, stock_change, conv_factor, carbon_content, fraction_oxidised, documentation) ";
            SQL += "SELECT " + inventory.InventoryId.ToString() + ", ";
            SQL += "fuel_id, refapp_unit, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL ";
            SQL += "FROM fuel_refapp ";
            SQL += "ORDER BY fuel_id";

            cmd.CommandText = SQL;
            
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Copies every worksheet row of the source inventory into the target, values included. The
        /// target should hold no rows yet. Otherwise each fuel appears twice, and FillData's
        /// dictRows.Add fails on the duplicate.
        /// </summary>
        public void CopyInventoryData(Inventory sourceInventory, Inventory targetInventory, Country country)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string SQL = string.Empty;

            SQL = "INSERT INTO worksheet_ref_approach (inventory_id, fuel_id, unit, prod, import, export, ";
            SQL += "bunkers, stock_change, conv_factor, carbon_content, fraction_oxidised, documentation) ";
            SQL += "SELECT " + targetInventory.InventoryId.ToString() + ", ";
            SQL += "fuel_id, unit, prod, import, export, ";
            SQL += "bunkers, stock_change, conv_factor, carbon_content, fraction_oxidised, documentation ";
            SQL += "FROM worksheet_ref_approach WHERE inventory_id = " + sourceInventory.InventoryId.ToString() + " ";
            SQL += "ORDER BY record_id";

            cmd.CommandText = SQL;

            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Builds record &gt; referenceApproach &gt; (ipccCode, referenceApproachMain with one
        /// dataRecord per fuel), and then lets the auxiliary data add its own part inside
        /// referenceApproach. Each NULL value becomes an empty element marked nil in the XML Schema
        /// instance namespace, so import can tell "no value" apart from an empty string.
        /// </summary>
        public void FillXmlDataElement(XmlElement xmlRootElement, Inventory inventory, Country country)
        {
            XmlElement xmlSubElement;
            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            // All elements are created from the root's owner document, so they can be appended
            // into it.
            XmlElement xmlRecord = xmlRootElement.OwnerDocument.CreateElement("record");
            XmlElement xmlExportGasData = xmlRootElement.OwnerDocument.CreateElement("referenceApproach");

            XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
            xmlDataElement.InnerText = "1.A - Reference Approach";
            xmlExportGasData.AppendChild(xmlDataElement);
             
            XmlElement xmlMain = xmlRootElement.OwnerDocument.CreateElement("referenceApproachMain");

            string SQL = string.Empty;

            SQL =  "SELECT fuel_id, unit, prod, import, export, bunkers, stock_change, conv_factor, carbon_content, ";
            SQL += "fraction_oxidised, documentation ";
            SQL += "FROM worksheet_ref_approach WHERE ";
            SQL += "inventory_id = " + inventory.InventoryId.ToString();

            cmd.CommandText = SQL;

            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("dataRecord");
                    
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fuelId");
                    xmlDataElement.InnerText =  rd["fuel_id"].ToString();
                    xmlSubElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("unit");
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["unit"]);
                    xmlSubElement.AppendChild(xmlDataElement);
                    
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("production");
                    if (rd["prod"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["prod"]);
                    }
                    else
                    {
                        // The nil marker is set through the namespace URI rather than a prefix,
                        // and SaveXmlDataReader reads it back by the qualified name xsi:nil.
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlSubElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("import");
                    if (rd["import"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["import"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlSubElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("export");
                    if (rd["export"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["export"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlSubElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("internationalBunkers");
                    if (rd["bunkers"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["bunkers"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlSubElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("stockChange");
                    if (rd["stock_change"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["stock_change"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlSubElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("convFactor");
                    if (rd["conv_factor"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["conv_factor"]);
                    }   
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlSubElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("carbonContent");
                    if (rd["carbon_content"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["carbon_content"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlSubElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fractionOxidised");
                    if (rd["fraction_oxidised"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["fraction_oxidised"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlSubElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                    if (rd["documentation"] != DBNull.Value)
                    {
                        // Documentation is written as raw text, while the other values go through
                        // the culture-invariant conversion.
                        xmlDataElement.InnerText = (string)rd["documentation"];
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlSubElement.AppendChild(xmlDataElement);

                    // The anonymous method runs once per database row and appends the finished
                    // dataRecord to the main element.
                    xmlMain.AppendChild(xmlSubElement);
                });

            xmlExportGasData.AppendChild(xmlMain);

            // The auxiliary section is appended after referenceApproachMain. SaveXmlDataReader
            // expects that order, reading the main part first and then passing the reader on.
            IXmlExportImport xmlExport = new ReferenceApproachAuxiliaryData();

            if (xmlExport != null)
            {
                xmlExport.FillXmlDataElement(xmlExportGasData, inventory, country);
            }

            xmlRecord.AppendChild(xmlExportGasData);

            xmlRootElement.AppendChild(xmlRecord);
        }

        /// <summary>
        /// Imports one worksheet section into an existing inventory. It matches rows by inventory
        /// and fuel_id and then hands the reader to the auxiliary data. Fuels with no worksheet row
        /// in the inventory produce an UPDATE that changes nothing. In ReplaceData mode all values
        /// except unit are cleared first, so fuels missing from the file end up empty.
        /// </summary>
        public void SaveXmlDataReader(XmlReader xmlReader, Inventory inventory, Country country, XmlImportMode xmlImportMode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string SQL;

            string fuelId = "";
            string unit = "";
            string prod = "";
            string import = "";
            string export = "";
            string bunkers = "";
            string stockChange = "";
            string convFactor = "";
            string carbonContent = "";
            string fractionOxidised = "";
            string documentation = "";

            // Only values are cleared. unit stays, because the table requires a unit on every row.
            if (xmlImportMode == XmlImportMode.ReplaceData)
            {
                SQL = "UPDATE worksheet_ref_approach SET ";
                SQL += "prod = NULL, import = NULL, export = NULL, bunkers =  NULL, stock_change = NULL, ";
                SQL += "conv_factor = NULL, carbon_content = NULL, fraction_oxidised = NULL, documentation = NULL ";
                SQL += "WHERE inventory_id = " + inventory.InventoryId.ToString();

                cmd.CommandText = SQL;
                CmdExecutor.executeNonQuery(cmd);
            }

            // Reading moves forward to the main section. The subtree reader limits the loop to
            // that element, so the outer reader is left for the auxiliary import.
            xmlReader.ReadToFollowing("referenceApproachMain");
            XmlReader sr = xmlReader.ReadSubtree();

            // The value variables are declared outside this loop, so each dataRecord is expected
            // to carry every element in full.
            while (sr.Read())
            {
                if (sr.NodeType == XmlNodeType.Element)
                {
                    if (sr.LocalName == "dataRecord")
                    {
                        // A second subtree reader keeps each dataRecord's children separate from
                        // the next record.
                        XmlReader er = sr.ReadSubtree();
                        
                        while (er.Read())
                        {
                            string dataElement;

                            if (er.NodeType == XmlNodeType.Element)
                            {
                                switch (er.LocalName)
                                {
                                    case "fuelId":
                                        fuelId = ToQueryNumber(er.ReadString());
                                        break;
                                    case "unit":
                                        unit = ToQueryString(er.ReadString());
                                        break;
                                    case "production":
                                        // A nil element becomes SQL NULL, and any other text is
                                        // parsed as an invariant number, with unparsable text also
                                        // becoming NULL.
                                        dataElement = (er.GetAttribute("xsi:nil") == "true") ? "NULL" : ToQueryNumber(er.ReadString());
                                        prod = dataElement;
                                        break;
                                    case "import":
                                        dataElement = (er.GetAttribute("xsi:nil") == "true") ? "NULL" : ToQueryNumber(er.ReadString());
                                        import = dataElement;
                                        break;
                                    case "export":
                                        dataElement = (er.GetAttribute("xsi:nil") == "true") ? "NULL" : ToQueryNumber(er.ReadString());
                                        export = dataElement;
                                        break;
                                    case "internationalBunkers":
                                        dataElement = (er.GetAttribute("xsi:nil") == "true") ? "NULL" : ToQueryNumber(er.ReadString());
                                        bunkers = dataElement;
                                        break;
                                    case "stockChange":
                                        dataElement = (er.GetAttribute("xsi:nil") == "true") ? "NULL" : ToQueryNumber(er.ReadString());
                                        stockChange = dataElement;
                                        break;
                                    case "convFactor":
                                        dataElement = (er.GetAttribute("xsi:nil") == "true") ? "NULL" : ToQueryNumber(er.ReadString());
                                        convFactor = dataElement;
                                        break;
                                    case "carbonContent":
                                        dataElement = (er.GetAttribute("xsi:nil") == "true") ? "NULL" : ToQueryNumber(er.ReadString());
                                        carbonContent = dataElement;
                                        break;
                                    case "fractionOxidised":
                                        dataElement = (er.GetAttribute("xsi:nil") == "true") ? "NULL" : ToQueryNumber(er.ReadString());
                                        fractionOxidised = dataElement;
                                        break;
                                    case "documentation":
                                        dataElement = (er.GetAttribute("xsi:nil") == "true") ? "NULL" : ToQueryString(er.ReadString());
                                        documentation = dataElement;
                                        break;
                                }
                            }
                        }

                        // Values are already SQL literals at this point: quoted strings, invariant
                        // numbers or NULL.
                        SQL = "UPDATE worksheet_ref_approach SET ";
                        SQL += "unit = " + unit + ", prod = " + prod + ", import = " + import + ", ";
                        SQL += "export = " + export + ", bunkers = " + bunkers + ", stock_change = " + stockChange + ", ";
                        SQL += "conv_factor = " + convFactor + ", carbon_content = " + carbonContent + ", ";
                        SQL += "fraction_oxidised = " + fractionOxidised + ", documentation = " + documentation + " ";
                        SQL += "WHERE ";
                        SQL += "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
                        SQL += "fuel_id = " + fuelId;

                        cmd.CommandText = SQL;
                        
                        // Each record is written as soon as it is read.
                        CmdExecutor.executeNonQuery(cmd);
                    }
                }
            }

            // Continues with the same outer reader, which now sits after the main section, so the
            // auxiliary section must follow it in the file.
            IXmlExportImport xmlImport = new ReferenceApproachAuxiliaryData();

            if (xmlImport != null)
            {
                xmlImport.SaveXmlDataReader(xmlReader, inventory, country, xmlImportMode);
            }
        }

        /// <summary>
        /// Turns text into a quoted SQL string literal by doubling embedded single quotes. For
        /// example, it's becomes 'it''s'.
        /// </summary>
        private static string ToQueryString(string value)
        {
            return "'" + value.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Parses with the invariant culture and writes the number back in round-trip format. "2.5"
        /// stays 2.5, "1e3" becomes 1000, and "1,5" fails because thousands separators are not
        /// allowed, so it yields NULL.
        /// </summary>
        private static string ToQueryNumber(string value)
        {
            double number;

            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                // The round-trip format keeps every significant digit of the double, so stored
                // values do not lose precision.
                return number.ToString("R", CultureInfo.InvariantCulture);
            }

            return "NULL";
        }

        /// <summary>
        /// Together with the inventory id, this identifies the documentation row in
        /// ebt_documentation.
        /// </summary>
        public short ReportId { get; set; }

        /// <summary>
        /// Reading loads the text once and caches it until the next FillData. Writing stores it
        /// immediately. Both need Inventory, so FillData must have run.
        /// </summary>
        public string Documentation
        {
            get
            {
                // The cache flag keeps repeated reads from querying the database each time.
                if (!loadedDocumentation)
                {
                    documentation = LoadDocumentation();
                    loadedDocumentation = true;
                }

                return documentation;
            }
            set
            {
                // Single quotes are replaced with backticks because SaveDocumentation embeds the
                // text between quotes in its SQL.
                documentation = value.Replace("'", "`");
                // The flag is set before saving so that SaveDocumentation's read of Documentation
                // returns the new text instead of loading the old one from the database.
                loadedDocumentation = true;

                SaveDocumentation();
            }
        }

        #endregion

        /// <summary>
        /// Updates the documentation row for ReportId and the inventory, and inserts a new row when
        /// the update touched none.
        /// </summary>
        private void SaveDocumentation()
        {
            try
            {
                string SQL;

                DbCommand cmd = CmdFactory.getDbCommand();

                SQL = "UPDATE ebt_documentation ";
                SQL += "SET documentation = '" + Documentation + "' ";
                SQL += "WHERE ";
                SQL += "report_id = " + ReportId + " AND ";
                SQL += "inventory_id = " + this.Inventory.InventoryId;

                cmd.CommandText = SQL;

                // Zero affected rows means no documentation row exists yet for this report and
                // inventory.
                if (CmdExecutor.executeNonQuery(cmd) == 0)
                {
                    SQL = "INSERT INTO ebt_documentation (report_id, inventory_id, documentation) VALUES (";
                    SQL += ReportId + ", " + this.Inventory.InventoryId + ", ";
                    SQL += "'" + Documentation + "')";
                    cmd.CommandText = SQL;
                    CmdExecutor.executeNonQuery(cmd);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the stored documentation, or an empty string when there is no row or the value
        /// is NULL.
        /// </summary>
        private string LoadDocumentation()
        {
            string SQL;

            try
            {
                DbCommand cmd = CmdFactory.getDbCommand();

                // TOP 1 limits the result to a single row even if several rows share the report
                // and inventory.
                SQL = "SELECT TOP 1 documentation ";
                SQL += "FROM ebt_documentation ";
                SQL += "WHERE ";
                SQL += "report_id = " + ReportId + " AND ";
                SQL += "inventory_id = " + this.Inventory.InventoryId;

                cmd.CommandText = SQL;

                object obj = CmdExecutor.executeScalar(cmd);

                // executeScalar may give null when no row exists or DBNull for a NULL column, and
                // both become an empty string.
                if (obj == DBNull.Value || obj == null)
                {
                    return string.Empty;
                }
                
                return Convert.ToString(obj);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // Localizable strings

        private string getText(int id)
        {
            // All captions and messages go through the program's translator by numeric id.
            return Program.Translator.getTextByID(id);
        }

        /// <summary>
        /// Column and header captions are built from translated text, some with units appended.
        /// </summary>
        private string Fuel
        {
            get { return getText(199); }
        }

        private string Production
        {
            get { return string.Format("{0}", getText(377)); }
        }

        private string Imports
        {
            get { return string.Format("{0}", getText(378)); }
        }

        private string Exports
        {
            get { return string.Format("{0}", getText(379)); }
        }

        private string InternationalBunkers
        {
            get { return string.Format("{0}", getText(1204)); }
        }

        private string StockChange
        {
            get { return string.Format("{0}", getText(1148)); }
        }

        /// <summary>
        /// Embeds the translated Unit caption, giving the form "&lt;text&gt; (TJ/&lt;unit
        /// caption&gt;)".
        /// </summary>
        private string ConversionFactor
        {
            get { return string.Format("{0} (TJ/{1})", getText(218), Unit); }
        }

        private string Unit
        {
            get { return getText(543); }
        }

        private string CarbonContent
        {
            // Carbon content is expressed in tonnes of carbon per TJ, which is why the total
            // carbon formula divides by 1000 to get Gg C.
            get { return string.Format("{0} (t C/TJ)", getText(1206)); }
        }

        private string FractionOfCarbonOxidised
        {
            get { return string.Format("{0}", getText(1210)); }
        }

        private string DocumentationCaption
        {
            get { return getText(484); }
        }

        private string ApparentConsumption
        {
            get { return string.Format("{0}", getText(1205)); }
        }

        private string ApparentConsumptionTJ
        {
            // Uses the same translated text as ApparentConsumption, with a TJ suffix to tell the
            // two calculated columns apart.
            get { return string.Format("{0} (TJ)", getText(1205)); }
        }

        private string TotalCarbon
        {
            // Total, excluded and net carbon all use Gg C, so net carbon in N is a plain
            // difference of L and M.
            get { return string.Format("{0} (Gg C)", getText(1207)); }
        }

        private string ExcludedCarbon
        {
            get { return string.Format("{0} (Gg C)", getText(1208)); }
        }

        private string NetCarbonEmissions
        {
            get { return string.Format("{0} (Gg C)", getText(1209)); }
        }

        private string ActualCO2Emissions
        {
            get { return string.Format("{0} (Gg CO2)", getText(1211)); }
        }
    }
}
