/*
 * Keeps, per inventory, the worksheet rows listing fuels excluded from the reference approach,
 * with their quantities, conversion factors, carbon contents and notes. It moves these rows
 * between the database, an in-memory DataTable, an Excel worksheet and XML. FillData first seeds
 * the inventory's rows from the fuel catalogue if it has none, then loads them into DataTable,
 * filling some missing defaults and writing them straight back. Edits made in DataTable reach the
 * database only through SaveData. Excel import matches sheet rows to rows already loaded in
 * DataTable, so FillData must have run for the inventory first, while getExcludedCarbon reads the
 * stored rows directly.
 */
namespace PRILANIX
{
    using Infragistics.Excel;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Drawing;
    using System.Globalization;
    using System.Xml;

    public class ReferenceApproachAuxiliaryData : IDataReferenceApproach, IInventoryDataManager, IXmlExportImport
    {
        /// <summary>
        /// These names serve as DataTable column names and also as the database column names read
        /// in dbData2tableRow; UNIT and DOCUMENTATION are also XML element names.
        /// </summary>
        private const String RECORD_ID = "record_id";
        private const String FUEL = "fuel";
        private const String UNIT = "unit";
        private const String ESTIMATED_QUANTITIES = "estimated_quantities";
        private const String CONVERSION_FACTOR = "conversion_factor";
        private const String CARBON_CONTENT = "carbon_content";
        private const String DOCUMENTATION = "documentation";

        /// <summary>
        /// Both are taken from the shared DatabaseManager at construction, and every query below
        /// builds a fresh command from the factory.
        /// </summary>
        private ICommandFactory CmdFactory { get; set; }
        private CommandExecutor CmdExecutor { get; set; }

        private String tableName = "reference_approach_auxiliary";
        /// <summary>
        /// The column schema is built at once, so DataTable has its columns and translated captions
        /// before any data is loaded.
        /// </summary>
        public ReferenceApproachAuxiliaryData()
        {
            this.CmdFactory = DatabaseManager.Instance.CommandFactory;
            this.CmdExecutor = DatabaseManager.Instance.CommandExecutor;
            this.DataTable = new DataTable(tableName);
            this.initializeDataTable();
        }

        #region Implementation of IDataReferenceApproach

        /// <summary>
        /// Invoked by OnDataUpdated after each load into DataTable and after each save.
        /// </summary>
        public EventHandler<EventArgs> DataUpdated { get; set; }

        public DataTable DataTable { get; private set; }

        #endregion

        #region Implementation of IInventoryDataManager

        public Inventory Inventory { get; private set; }
        public Country Country { get; private set; }


        /// <summary>
        /// Reloading clears DataTable, so any edits in it that SaveData has not yet written are
        /// discarded.
        /// </summary>
        public void FillData(Inventory inventory, Country country)
        {
            this.Inventory = inventory;
            this.Country = country;

            this.InitializeInventoryData(inventory, country);
            this.FillDataTable(inventory, country);
        }

        /// <summary>
        /// Each row goes to AddRow, DeleteRow or ModifyRow according to its RowState.
        /// </summary>
        public void SaveData()
        {
            foreach (DataRow dr in this.DataTable.Rows)
            {
                switch (dr.RowState)
                {
                    case DataRowState.Added:
                        this.AddRow(dr);
                        break;
                    case DataRowState.Deleted:
                        this.DeleteRow(dr);
                        break;
                    case DataRowState.Modified:
                        this.ModifyRow(dr);
                        break;
                    case DataRowState.Detached: // Problem ignored
                        break;
                    case DataRowState.Unchanged: // Do nothing
                        break;
                }
            }

            // Resetting every row to Unchanged means a second SaveData with no new edits issues no
            // updates; without this the same rows would be rewritten on every save.
            this.DataTable.AcceptChanges();

            this.OnDataUpdated();
        }

        /// <summary>
        /// Any existing row for the inventory counts as initialized, whichever fuels those rows
        /// cover.
        /// </summary>
        public bool InventoryDataInitialized(Inventory inventory, Country country)
        {
            DbCommand cmd = this.CmdFactory.getDbCommand();
            String strCommand = String.Empty;

            strCommand = "SELECT COUNT(*) FROM worksheet_ref_approach_auxiliary WHERE ";
            strCommand += "inventory_id = " + inventory.InventoryId.ToString();

            cmd.CommandText = strCommand;
            Object result = this.CmdExecutor.executeScalar(cmd);
            // A null or DBNull scalar counts as not initialized.
            if (result == null || result == DBNull.Value)
                return false;

            return ((int)result) > 0;
        }
        /// <summary>
        /// Seeds one row per fuel_refapp entry flagged refapp_excluded, taking the unit from
        /// refapp_unit and leaving the four value columns NULL. Because of the check below, seeding
        /// happens only while the inventory has no rows, so a fuel flagged later is not added to an
        /// inventory that was already seeded.
        /// </summary>
        public void InitializeInventoryData(Inventory inventory, Country country)
        {
            if (this.InventoryDataInitialized(inventory, country))
                return;

            String strCommand = String.Format("INSERT INTO worksheet_ref_approach_auxiliary (inventory_id, fuel_id, unit, estimated_quantities, conversion_factor, carbon_content, documentation)\r\n" +
                                             "SELECT {0}, f.fuel_id, f.refapp_unit, NULL, NULL, NULL, NULL\r\n" +
                                             "FROM fuel_refapp f\r\n" +
                                             "WHERE refapp_excluded = true",
                                             inventory.InventoryId);

            DbCommand cmd = this.CmdFactory.getDbCommand();
            cmd.CommandText = strCommand;
            this.CmdExecutor.executeNonQuery(cmd);
        }


        /// <summary>
        /// Copies every row of the source inventory, values included, to the target in one INSERT
        /// ... SELECT; rows the target already holds are not checked or removed.
        /// </summary>
        public virtual void CopyInventoryData(Inventory sourceInventory, Inventory targetInventory, Country country)
        {
            String strCommand = String.Format("INSERT INTO worksheet_ref_approach_auxiliary (inventory_id, fuel_id, unit, estimated_quantities, conversion_factor, carbon_content, documentation)\r\n" +
                                             "SELECT {1}, w.fuel_id, w.unit, w.estimated_quantities, w.conversion_factor, w.carbon_content, w.documentation\r\n" +
                                             "FROM worksheet_ref_approach_auxiliary w\r\n" +
                                             "WHERE w.inventory_id = {0}",
                                             sourceInventory.InventoryId, targetInventory.InventoryId);

            DbCommand cmd = this.CmdFactory.getDbCommand();
            cmd.CommandText = strCommand;
            this.CmdExecutor.executeNonQuery(cmd);
        }
        #endregion

        #region next methods
        /// <summary>
        /// The inner join with fuel leaves out any row whose fuel_id has no fuel entry.
        /// </summary>
        private void FillDataTable(Inventory inventory, Country country)
        {
            String strCommand = String.Format("SELECT w.record_id, w.fuel_id, w.unit, w.estimated_quantities, w.conversion_factor, w.carbon_content, w.documentation,\r\n\t" +
                                                "f.name\r\n" +
                                             "FROM (worksheet_ref_approach_auxiliary w INNER JOIN fuel f ON w.fuel_id = f.fuel_id)\r\n" +
                                             "WHERE inventory_id = {0}",
                                             inventory.InventoryId);

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = strCommand;

            // Clearing first keeps repeated loads from piling up rows.
            DataTable.Clear();
            DataRow row = null;
            CmdExecutor.executeReader(cmd,
                                      delegate(IDataRecord data)
                                      {
                                          row = DataTable.NewRow();
                                          this.dbData2tableRow(row, data);
                                          DataTable.Rows.Add(row);
                                      });
            // Loaded rows are marked Unchanged so SaveData does not write them back; defaults set
            // in dbData2tableRow have already been stored directly.
            DataTable.AcceptChanges();
            OnDataUpdated();
        }

        /// <summary>
        /// Column order here fixes the Excel column letters used by the formulas in
        /// ExportToExcelWorksheet: A fuel, B estimated quantities, C unit, D conversion factor, E
        /// calculated, F carbon content, G calculated, H documentation. Reordering or adding
        /// exportable columns shifts those letters. RECORD_ID has no EXPORTABLE property, so it
        /// stays out of the sheet and serves only as the update key.
        /// </summary>
        private void initializeDataTable()
        {
            DataColumn column = null;

            this.DataTable.Clear();
            this.DataTable.Columns.Clear();

            column = new DataColumn(RECORD_ID, System.Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            this.DataTable.Columns.Add(column);

            // The column holds the Fuel object itself, not its id; findDataRowByFuel and the
            // export read it that way.
            column = new DataColumn(FUEL, System.Type.GetType("PRILANIX.Fuel"));
            column.Caption = this.LegendFuel;
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            column.AllowDBNull = false;
            this.DataTable.Columns.Add(column);

            column = new DataColumn(ESTIMATED_QUANTITIES, System.Type.GetType("System.Double"));
            column.Caption = this.LegendEstimatedQuantities;
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            column.AllowDBNull = true;
            this.DataTable.Columns.Add(column);

            column = new DataColumn(UNIT, System.Type.GetType("System.String"));
            column.Caption = this.LegendUnit;
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            column.AllowDBNull = false;
            this.DataTable.Columns.Add(column);

            column = new DataColumn(CONVERSION_FACTOR, System.Type.GetType("System.Double"));
            column.Caption = this.LegendConversionFactor;
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            column.AllowDBNull = true;
            this.DataTable.Columns.Add(column);

            column = new DataColumn(CARBON_CONTENT, System.Type.GetType("System.Double"));
            column.Caption = this.LegendCarbonContent;
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            column.AllowDBNull = true;
            this.DataTable.Columns.Add(column);

            column = new DataColumn(DOCUMENTATION, System.Type.GetType("System.String"));
            column.Caption = this.LegendDocumentation;
            column.ExtendedProperties.Add(ExcelUtilities.ColumnProperties.EXPORTABLE, true);
            column.AllowDBNull = true;
            this.DataTable.Columns.Add(column);
        }

        private void dbData2tableRow(DataRow dr, IDataRecord data)
        {
            // fuel_id must arrive as Int16 for this cast.
            Fuel fuel = Managers.MngFuel.GetItem((Int16)data["fuel_id"]);
            dr[RECORD_ID] = data[RECORD_ID];
            dr[FUEL] = fuel;
            dr[UNIT] = data[UNIT];
            dr[ESTIMATED_QUANTITIES] = data[ESTIMATED_QUANTITIES];

            dr[CONVERSION_FACTOR] = data[CONVERSION_FACTOR];
            // A missing conversion factor is defaulted only when the unit, trimmed and
            // lower-cased, is "gg": " GG " qualifies, but "kt" stays null. The cast assumes unit
            // is not NULL. The default is the fuel's DefaultNcv, and it is stored right away.
            if (dr[CONVERSION_FACTOR] == DBNull.Value && ((String)data[UNIT]).Trim().ToLower() == "gg")
            {
                dr[CONVERSION_FACTOR] = fuel.DefaultNcv; // in the database gg and TJ/Gg
                // update database
                this.SaveConvFactor(dr);
            }

            dr[CARBON_CONTENT] = data[CARBON_CONTENT];
            // A missing carbon content is replaced by CCDefault whatever the unit, and stored at
            // once, so later loads read it from the database.
            if (dr[CARBON_CONTENT] == DBNull.Value)
            {
                dr[CARBON_CONTENT] = fuel.CCDefault; // in the database gg and t C/TJ
                // update database
                this.SaveCarbonContent(dr);
            }

            dr[DOCUMENTATION] = data[DOCUMENTATION];
        }

        /// <summary>
        /// Writes only this row's conversion factor, keyed by record_id. It runs during loading,
        /// before FillDataTable accepts changes, so the same value is not saved again by SaveData.
        /// </summary>
        private void SaveConvFactor(DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String strCommand = String.Empty;
            strCommand = "UPDATE worksheet_ref_approach_auxiliary SET ";
            strCommand += "conversion_factor = " + Utilities.FormatNumberToQueryValue(row[CONVERSION_FACTOR]) + " ";
            strCommand += "WHERE record_id = " + (int)row[RECORD_ID];

            cmd.CommandText = strCommand;
            this.CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Same as SaveConvFactor, but for the carbon content column.
        /// </summary>
        private void SaveCarbonContent(DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String strCommand = String.Empty;
            strCommand = "UPDATE worksheet_ref_approach_auxiliary SET ";
            strCommand += "carbon_content = " + Utilities.FormatNumberToQueryValue(row[CARBON_CONTENT]) + " ";
            strCommand += "WHERE record_id = " + (int)row[RECORD_ID];

            cmd.CommandText = strCommand;
            this.CmdExecutor.executeNonQuery(cmd);
        }

        private void AddRow(DataRow row)
        {
        }

        /// <summary>
        /// Rewrites every editable column of the row, keyed by record_id, whether or not that
        /// column changed; the fuel itself is never updated.
        /// </summary>
        private void ModifyRow(DataRow row)
        {
            String strCommand = String.Empty;
            DbCommand cmd = this.CmdFactory.getDbCommand();

            strCommand = "UPDATE worksheet_ref_approach_auxiliary SET ";
            strCommand += String.Format("unit = {0}, ", Utilities.FormatStringToQueryValue(row[UNIT], "'N/A'"));
            strCommand += String.Format("estimated_quantities = {0}, ", Utilities.FormatNumberToQueryValue(row[ESTIMATED_QUANTITIES]));
            strCommand += String.Format("conversion_factor = {0}, ", Utilities.FormatNumberToQueryValue(row[CONVERSION_FACTOR]));
            strCommand += String.Format("carbon_content = {0}, ", Utilities.FormatNumberToQueryValue(row[CARBON_CONTENT]));
            strCommand += String.Format("documentation = {0} ", Utilities.FormatStringToQueryValue(row[DOCUMENTATION], "NULL"));
            strCommand += "WHERE record_id = " + row[RECORD_ID].ToString();

            cmd.CommandText = strCommand;
            this.CmdExecutor.executeNonQuery(cmd);
        }

        private void DeleteRow(DataRow row)
        {
        }

        /// <summary>
        /// Raised with this instance as sender, and only when a handler is attached.
        /// </summary>
        private void OnDataUpdated()
        {
            if (this.DataUpdated != null)
                this.DataUpdated(this, new EventArgs());
        }
        #endregion

        #region IExcelWorkbookExportImport Members
        /// <summary>
        /// Header columns follow the schema order of exportable columns, with a calculated column
        /// inserted right after conversion factor and another right after carbon content. After the
        /// header is written, the data rows are filled in.
        /// </summary>
        public void ExportToExcelWorksheet(Worksheet sheet)
        {
            Worksheet worksheet = sheet;

            int col = 0;
            foreach (DataColumn dc in DataTable.Columns)
            {
                if (dc.ExtendedProperties.ContainsKey(ExcelUtilities.ColumnProperties.EXPORTABLE))
                {
                    ExcelUtilities.AddDataColumn(worksheet, col++, dc.Caption, dc.ColumnName);
                    // E = B×D, so a quantity of 100 with a factor of 40 TJ/unit gives 4000 TJ; G =
                    // E×F/1000, so 4000 TJ at 20 t C/TJ gives 80 Gg C.
                    if (dc.ColumnName == CONVERSION_FACTOR)
                    {
                        // compute column (TJ) after (TJ/Unit)
                        ExcelUtilities.AddCalculatedColumn(worksheet, col++, this.LegendEstimatedQuantitiesTJ, "=(B[R]*D[R])");
                    }
                    else if (dc.ColumnName == CARBON_CONTENT)
                    {
                        // Excluded carbon gg C after carbon content
                        ExcelUtilities.AddCalculatedColumn(worksheet, col++, this.LegendExcludedCarbon, "=(E[R]*F[R]/1000)");
                    }
                }
            }

            // The data is reloaded from the database for the shared current inventory and country
            // between writing the header and writing the rows, so the sheet shows stored values
            // and unsaved DataTable edits are lost.
            this.FillData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);

            int rowCount = 0;
            foreach (DataRow dr in DataTable.Rows)
            {
                // Row 0 holds the header, so data starts at row index 1.
                rowCount++; // first data row index: 1

                Fuel fuel = dr[FUEL] as Fuel;

                int colIndex = -1;
                // Cells are walked left to right until ExcelUtilities.GetColumnName yields null
                // for one.
                while (true)
                {
                    colIndex++;
                    WorksheetCell wsCell = worksheet.Rows[rowCount].Cells[colIndex];

                    string columnName = ExcelUtilities.GetColumnName(wsCell);
                    if (columnName == null)
                        break;

                    // Every cell starts unlocked; fuel names and calculated cells are then locked.
                    // Import skips locked cells, so only editable values come back.
                    wsCell.CellFormat.Locked = ExcelDefaultableBoolean.False;

                    if (ExcelUtilities.IsCalculatedCell(columnName))
                    {
                        // ResolveFormula receives rowCount + 1, one more than the zero-based row
                        // index being written.
                        wsCell.ApplyFormula(ExcelUtilities.ResolveFormula(columnName, rowCount + 1));
                        ExcelUtilities.LockCell(wsCell, Color.LightGreen);
                    }
                    else if (DataTable.Columns.Contains(columnName))
                    {
                        // The fuel name is locked because import identifies each row by it.
                        if (columnName == FUEL)
                        {
                            wsCell.CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                            wsCell.Value = fuel.FuelName;
                            ExcelUtilities.LockCell(wsCell);
                        }
                        else
                        {
                            wsCell.Value = dr[columnName];
                        }
                        ExcelUtilities.AdjustCellWidth(wsCell);
                    }
                }
            }
            // With 3 data rows, rowCount becomes 4 and the value passed is 5, one row below the
            // next free row.
            ExcelUtilities.InsertFooterNote(worksheet, ++rowCount + 1, "NOTE: do not modify fuel names nor column configuration nor header colum comments to maintain import format compatibility");
        }

        /// <summary>
        /// Each exportable column name must appear as the comment text of some cell in header row
        /// 0. For each column the scan goes left to right and stops at the first header cell
        /// without a comment, so a column lying past such a gap counts as missing. On the first
        /// missing column it reports the sheet name and a translated message through
        /// validationHandler, if given, and returns false. Extra commented columns, such as the
        /// calculated ones, are ignored.
        /// </summary>
        public Boolean ValidateExcelWorksheet(Worksheet sheet, EventHandler<ExcelWorkbookValidateEventArgs> validationHandler)
        {
            WorksheetRow headerRow = sheet.Rows[0];
            int colIndex;
            foreach (DataColumn dc in DataTable.Columns)
            {
                if (dc.ExtendedProperties.ContainsKey(ExcelUtilities.ColumnProperties.EXPORTABLE))
                {
                    colIndex = 0;
                    bool ok = false;
                    while (headerRow.Cells[colIndex].HasComment == true)
                    {
                        if (headerRow.Cells[colIndex].Comment.Text != null && headerRow.Cells[colIndex].Comment.Text.ToString() == dc.ColumnName)
                        {
                            ok = true;
                            break;
                        }
                        colIndex++;
                    }
                    if (!ok)
                    {
                        if (validationHandler != null)
                            validationHandler(this, new ExcelWorkbookValidateEventArgs(
                                String.Format("{0}: {1}", sheet.Name, this.getText(1743)), false));
                        return false;
                    }
                }
            }
            return true;
        }

        public void ImportFromExcelWorksheet(Worksheet sheet)
        {
            // compute nRows
            int nRows = 0;
            // Counts rows from row 1 down to the first row with an empty first cell; with values
            // in rows 1–3 and row 4 blank, nRows is 3, and anything below the blank row is not
            // imported.
            int rowIndex = 1;
            while (true)
            {
                if (sheet.Rows[rowIndex++].Cells[0].Value == null)
                    break;
                nRows++;
            }

            int nImported = 0;
            rowIndex = 1;
            for (; rowIndex <= nRows; rowIndex++)
            {
                nImported++;
                // Rows are matched by the fuel name in column 0. A name with no Fuel, or a Fuel
                // with no row in DataTable, is skipped without notice.
                Fuel fuel = Managers.MngFuel.GetItem("FuelName", sheet.Rows[rowIndex].Cells[0].Value);
                if (fuel != null)
                {
                    DataRow dr = this.findDataRowByFuel(fuel);
                    if (dr != null)
                    {
                        int colIndex = 0;
                        // The pre-increment skips column 0, and the scan stops at the first header
                        // cell without a comment. Each cell's target column comes from its header
                        // comment, not from its position.
                        while (sheet.Rows[0].Cells[++colIndex].HasComment)
                        {
                            string columnName = sheet.Rows[0].Cells[colIndex].Comment.Text.ToString();
                            // Locked cells, which in an exported sheet means fuel names and
                            // calculated columns, are not copied, and comments naming no DataTable
                            // column are ignored; an empty cell becomes DBNull.
                            if (DataTable.Columns.Contains(columnName) &&
                                sheet.Rows[rowIndex].Cells[colIndex].CellFormat.Locked != ExcelDefaultableBoolean.True)
                            {
                                dr[columnName] = (sheet.Rows[rowIndex].Cells[colIndex].Value == null) ? DBNull.Value : sheet.Rows[rowIndex].Cells[colIndex].Value;
                            }
                        }
                    }
                }
            }

            this.SaveData();
        }

        /// <summary>
        /// Returns the first row whose Fuel equals the given one, or null if there is none.
        /// </summary>
        private DataRow findDataRowByFuel(Fuel fuel)
        {
            foreach (DataRow dr in this.DataTable.Rows)
            {
                if (dr[FUEL].Equals(fuel))
                    return dr;
            }
            return null;
        }

        #endregion

        #region reporting
        /// <summary>
        /// Missing values are read with 0 as the default, so any missing factor gives 0. Example:
        /// 100 × 40 × 20 / 1000 = 80, the same figure as the Gg C column of the sheet.
        /// </summary>
        private Double computeExcludedCarbon(IDataRecord data)
        {
            return
                Utilities.Convert2DoubleOrDefault(data[ESTIMATED_QUANTITIES], 0) *
                Utilities.Convert2DoubleOrDefault(data[CONVERSION_FACTOR], 0) *
                Utilities.Convert2DoubleOrDefault(data[CARBON_CONTENT], 0) /
                1000;
        }

        /// <summary>
        /// Reads the database rather than DataTable, so unsaved edits are not counted, and rows
        /// whose fuel_id resolves to no Fuel are skipped. Dictionary.Add throws ArgumentException
        /// if two rows resolve to the same Fuel.
        /// </summary>
        public IDictionary<Fuel, Double> getExcludedCarbon(Inventory inventory, Country country)
        {
            String cmdText = String.Format("SELECT w.fuel_id, w.unit, w.estimated_quantities, w.conversion_factor, w.carbon_content\r\n" +
                                             "FROM worksheet_ref_approach_auxiliary w\r\n" +
                                             "WHERE inventory_id = {0}",
                                             inventory.InventoryId);

            DbCommand cmd = this.CmdFactory.getDbCommand();
            cmd.CommandText = cmdText;

            IDictionary<Fuel, Double> dictExcludedCarbon = new Dictionary<Fuel, Double>();
            Fuel fuel = null;
            this.CmdExecutor.executeReader(cmd,
                                      delegate(IDataRecord data)
                                      {
                                          fuel = Managers.MngFuel.GetItem((Int16)data["fuel_id"]);
                                          if (fuel == null)
                                              return;

                                          dictExcludedCarbon.Add(fuel, computeExcludedCarbon(data));
                                      });

            return dictExcludedCarbon;
        }
        #endregion

        #region Impelements IXmlExportImport
        /// <summary>
        /// Appends one referenceApproachAux element holding a dataRecord per stored row, with
        /// numbers written culture-invariant. A NULL value becomes an empty element carrying
        /// nil="true" in the XML Schema instance namespace, so import can tell NULL from empty
        /// text; unit gets no such handling.
        /// </summary>
        public void FillXmlDataElement(XmlElement xmlRootElement, Inventory inventory, Country country)
        {
            DbCommand cmd = this.CmdFactory.getDbCommand();

            String schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";   

            XmlElement xmlAux = xmlRootElement.OwnerDocument.CreateElement("referenceApproachAux");

            String strCommand = "SELECT fuel_id, unit, estimated_quantities, conversion_factor, carbon_content, documentation ";
            strCommand += "FROM worksheet_ref_approach_auxiliary WHERE ";
            strCommand += "inventory_id = " + inventory.InventoryId.ToString();

            cmd.CommandText = strCommand;
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    XmlElement xmlItem = xmlRootElement.OwnerDocument.CreateElement("dataRecord");

                    XmlElement xmlSubItem = xmlRootElement.OwnerDocument.CreateElement("fuelId");
                    xmlSubItem.InnerText = rd["fuel_id"].ToString();
                    xmlItem.AppendChild(xmlSubItem);

                    xmlSubItem = xmlRootElement.OwnerDocument.CreateElement(UNIT);
                    xmlSubItem.InnerText = Utilities.ToCultureInvariantString(rd[UNIT]);
                    xmlItem.AppendChild(xmlSubItem);

                    xmlSubItem = xmlRootElement.OwnerDocument.CreateElement("estimatedQuantities");
                    if (rd[ESTIMATED_QUANTITIES] != DBNull.Value)
                        xmlSubItem.InnerText = Utilities.ToCultureInvariantString(rd[ESTIMATED_QUANTITIES]);
                    else
                        xmlSubItem.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlItem.AppendChild(xmlSubItem);

                    xmlSubItem = xmlRootElement.OwnerDocument.CreateElement("convFactor");
                    if (rd[CONVERSION_FACTOR] != DBNull.Value)
                        xmlSubItem.InnerText = Utilities.ToCultureInvariantString(rd[CONVERSION_FACTOR]);
                    else
                        xmlSubItem.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlItem.AppendChild(xmlSubItem);

                    xmlSubItem = xmlRootElement.OwnerDocument.CreateElement("carbonContent");
                    if (rd[CARBON_CONTENT] != DBNull.Value)
                        xmlSubItem.InnerText = Utilities.ToCultureInvariantString(rd[CARBON_CONTENT]);
                    else
                        xmlSubItem.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlItem.AppendChild(xmlSubItem);

                    xmlSubItem = xmlRootElement.OwnerDocument.CreateElement(DOCUMENTATION);
                    if (rd[DOCUMENTATION] != DBNull.Value)
                        xmlSubItem.InnerText = (String)rd[DOCUMENTATION];
                    else
                        xmlSubItem.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlItem.AppendChild(xmlSubItem);

                    xmlAux.AppendChild(xmlItem);
                }
            );

            xmlRootElement.AppendChild(xmlAux);
        }
        /// <summary>
        /// Updates only rows that already exist for the inventory, matched by fuel_id; a dataRecord
        /// for a fuel without a row changes nothing, and no rows are inserted.
        /// </summary>
        public void SaveXmlDataReader(XmlReader xmlReader, Inventory inventory, Country country, XmlImportMode xmlImportMode)
        {
            DbCommand cmd = this.CmdFactory.getDbCommand();
            String strCommand;

            String fuelId = "";
            String unit = "";
            String estimatedQuantities = "";
            String convFactor = "";
            String carbonContent = "";
            String documentation = "";

            // ReplaceData first clears the four value columns of all the inventory's rows, keeping
            // the rows and their units, so fuels absent from the XML end up NULL.
            if (xmlImportMode == XmlImportMode.ReplaceData)
            {
                strCommand = "UPDATE worksheet_ref_approach_auxiliary SET ";
                strCommand += "estimated_quantities = NULL, conversion_factor = NULL, carbon_content = NULL, documentation = NULL ";
                strCommand += "WHERE inventory_id = " + inventory.InventoryId.ToString();

                cmd.CommandText = strCommand;
                CmdExecutor.executeNonQuery(cmd);
            }

            // Reading starts at the first referenceApproachAux element after the reader's current
            // position.
            xmlReader.ReadToFollowing("referenceApproachAux");
            XmlReader subTreeReader = xmlReader.ReadSubtree();
            while (subTreeReader.Read())
            {
                if (subTreeReader.NodeType == XmlNodeType.Element)
                {
                    if (subTreeReader.LocalName == "dataRecord")
                    {
                        XmlReader dataRecordSubTreeReader = subTreeReader.ReadSubtree();
                        while (dataRecordSubTreeReader.Read())
                        {
                            if (dataRecordSubTreeReader.NodeType == XmlNodeType.Element)
                            {
                                switch (dataRecordSubTreeReader.LocalName)
                                {
                                    case "fuelId":
                                        fuelId = ToQueryNumber(dataRecordSubTreeReader.ReadString());
                                        break;
                                    case UNIT:
                                        // Text is wrapped in single quotes with inner quotes
                                        // doubled, as SQL literals need: it's becomes 'it''s'.
                                        unit = "'" + dataRecordSubTreeReader.ReadString().Replace("'", "''") + "'";
                                        break;
                                    case "estimatedQuantities":
                                        estimatedQuantities =
                                            (dataRecordSubTreeReader.GetAttribute("xsi:nil") == "true")
                                            ? "NULL"
                                            : ToQueryNumber(dataRecordSubTreeReader.ReadString());
                                        break;
                                    case "convFactor":
                                        convFactor =
                                            (dataRecordSubTreeReader.GetAttribute("xsi:nil") == "true")
                                            ? "NULL"
                                            : ToQueryNumber(dataRecordSubTreeReader.ReadString());
                                        break;
                                    case "carbonContent":
                                        carbonContent =
                                            (dataRecordSubTreeReader.GetAttribute("xsi:nil") == "true")
                                            ? "NULL"
                                            : ToQueryNumber(dataRecordSubTreeReader.ReadString());
                                        break;
                                    case DOCUMENTATION:
                                        documentation =
                                            (dataRecordSubTreeReader.GetAttribute("xsi:nil") == "true")
                                            ? "NULL"
                                            : "'" + dataRecordSubTreeReader.ReadString().Replace("'", "''") + "'";
                                        break;
                                }
                            }
                        }

                        // One UPDATE is issued per dataRecord, after all of its child elements
                        // have been read.
                        strCommand = "UPDATE worksheet_ref_approach_auxiliary SET ";
                        strCommand += "unit = " + unit + ", estimated_quantities = " + estimatedQuantities + ", ";
                        strCommand += "conversion_factor = " + convFactor + ", carbon_content = " + carbonContent + ", ";
                        strCommand += "documentation = " + documentation + " ";
                        strCommand += "WHERE ";
                        strCommand += "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
                        strCommand += "fuel_id = " + fuelId;

                        cmd.CommandText = strCommand;
                        CmdExecutor.executeNonQuery(cmd);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the trimmed input text itself as the SQL literal when it parses as an
        /// invariant-culture float, and NULL otherwise: " 12.5 " gives "12.5" and "1e3" gives
        /// "1e3", but "1,5" gives NULL, because NumberStyles.Float allows no group separator.
        /// </summary>
        private static String ToQueryNumber(String value)
        {
            Double number;
            if (Double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return value.Trim();
            return "NULL";
        }
        #endregion

        /// <summary>
        /// Fetches translated text by numeric id; the legend properties below call it every time
        /// they are read.
        /// </summary>
        private String getText(int id)
        {
            return Program.Translator.getTextByID(id);
        }
        private String LegendFuel { get { return this.getText(199); } }
        private String LegendUnit { get { return this.getText(543); } }
        private String LegendEstimatedQuantities { get { return this.getText(1213); } }
        /// <summary>
        /// The unit suffixes are fixed text appended to the translated label; the TJ and Gg C
        /// labels head the two calculated sheet columns.
        /// </summary>
        private String LegendEstimatedQuantitiesTJ { get { return String.Format("{0} (TJ)", this.getText(1213)); } }
        private String LegendConversionFactor { get { return String.Format("{0} (TJ/Unit)", this.getText(218)); } }
        private String LegendCarbonContent { get { return String.Format("{0} (t C/TJ)", this.getText(1206)); } }
        private String LegendExcludedCarbon { get { return String.Format("{0} (Gg C)", this.getText(1208)); } }
        private String LegendDocumentation { get { return this.getText(484); } }
    }
}
