using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet of the manure nitrogen calculations (3.A): regions of the inventory, the animals
    /// kept in each region and the manure management systems used by each animal. The three
    /// levels are stored in worksheet_3A_regions, worksheet_3A_animals and worksheet_3A_mms; the
    /// view edits them through the Add/Modify/Delete methods below. The sheet has no emissions of
    /// its own: 3.A.2 and 3.C.6 read its rows.
    /// </summary>
    internal class ws3ACalculations : AWorksheetExt
    {
        /// <summary>
        /// Column names of the tables the view binds. Rows.Add in the Fill and Load methods passes
        /// values by position, so their order must match the column order given to initializeTable.
        /// </summary>
        private const string COL_RECORD_ID = "record_id";
        private const string COL_DOCUMENTATION = "documentation";
        private const string COL_CUSTOM_REGION_ID = "custom_region_id";
        private const string COL_CUSTOM_REGION = "custom_region";
        private const string COL_TEMPERATURE = "temperature";
        private const string COL_REMARK = "remark";
        private const string COL_WS3A_REGION_ID = "ws3a_region_id";
        private const string COL_LIVESTOCK_ID = "livestock_id";
        private const string COL_LIVESTOCK_TYPE = "livestock_type";
        private const string COL_AMOUNT = "livestock_amount";
        private const string COL_ANIMAL_MASS = "animal_mass";
        private const string COL_EXCRETION_RATE = "excretion_rate";
        private const string COL_ANIMAL_ID = "animal_id";
        private const string COL_CUSTOM_MMS_ID = "custom_mms_id";
        private const string COL_DEFAULT_ID = "default_id";
        private const string COL_MMS_SYSTEM = "system";
        private const string COL_MMS_DEFINITION = "definition";
        private const string COL_FRACT_MANURE = "fract_manure";
        private const string COL_FRACT_LOSS = "fract_loss";
        private const string COL_N_BEDDING_MS = "n_bedding_ms";

        public ws3ACalculations(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        #region AWorksheet

        /// <summary>
        /// Nothing is seeded for a new inventory; rows exist only once a region is added.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary>
        /// The regions, animals and systems are copied with the livestock (LivestockManager), since
        /// the animal rows point at the copied livestock ids.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
        }

        /// <summary>
        /// The view binds its own data set; the worksheet table keeps only the remark.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
        }

        protected override void AddRow(DataRow row)
        {
        }

        protected override void ModifyRow(DataRow row)
        {
        }

        protected override void DeleteRow(DataRow row)
        {
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // Zero Gg for every gas.
            return new Emission(gasId, 0, "Gg");
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return new List<Activity>();
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
        }

        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
        }

        /// <summary>
        /// Removes the systems, the animals and the regions of the category in the inventory.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            // Children are deleted first, because the mms and animal deletes find their rows
            // through the region rows. Deleting the regions earlier would leave animals and
            // systems that no later statement reaches. The three placeholders of this subquery are
            // the only ones, so each call binds inventory, country and code in that order.
            string regions = "SELECT record_id FROM worksheet_3A_regions WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?";
            SqlParams.Execute(CmdExecutor, CmdFactory, "DELETE FROM worksheet_3A_mms WHERE animal_id IN (SELECT record_id FROM worksheet_3A_animals WHERE ws3A_region_id IN (" + regions + "))",
                inventoryId, ShrItems.Country.Code, ipccCode);
            SqlParams.Execute(CmdExecutor, CmdFactory, "DELETE FROM worksheet_3A_animals WHERE ws3A_region_id IN (" + regions + ")",
                inventoryId, ShrItems.Country.Code, ipccCode);
            SqlParams.Execute(CmdExecutor, CmdFactory, "DELETE FROM worksheet_3A_regions WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventoryId, ShrItems.Country.Code, ipccCode);
        }

        #endregion

        #region Code lists

        public void InitializeRegionCodeList(DataTable table)
        {
            initializeTable(table, COL_CUSTOM_REGION_ID, typeof(int), COL_CUSTOM_REGION, typeof(string),
                COL_TEMPERATURE, typeof(double), COL_REMARK, typeof(string));
        }

        /// <summary>
        /// Fills the regions defined for the country (custom_regions).
        /// </summary>
        public void LoadRegionCodeList(DataTable table, string countryCode)
        {
            // The Load methods clear their table first, unlike the Fill methods.
            table.Rows.Clear();
            // Regions come sorted by name. AcceptChanges marks the loaded rows unchanged so they
            // are not taken as new.
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT id, custom_region, temperature, remark FROM custom_regions WHERE country_code = ? ORDER BY custom_region",
                rd => table.Rows.Add(rd["id"], rd["custom_region"], rd["temperature"], rd["remark"]), countryCode);
            table.AcceptChanges();
        }

        public void InitializeAnimalCodeList(DataTable table)
        {
            initializeTable(table, COL_LIVESTOCK_ID, typeof(int), COL_LIVESTOCK_TYPE, typeof(string),
                COL_AMOUNT, typeof(int), COL_ANIMAL_MASS, typeof(double), COL_EXCRETION_RATE, typeof(double),
                COL_REMARK, typeof(string));
        }

        /// <summary>
        /// Fills the livestock of the inventory whose category belongs to the IPCC code, and
        /// reports each livestock id with its number of animals.
        /// </summary>
        public void LoadAnimalCodeList(DataTable table, string ipccCode, string countryCode, int inventoryId,
            Action<int, int> livestockAmount)
        {
            table.Rows.Clear();
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT l.id, lt.livestock_type, l.amount, l.mass, l.excretion_rate, l.remark " +
                 "FROM ((livestock l INNER JOIN livestock_type lt ON lt.id = l.livestock_type_id) " +
                 "INNER JOIN livestock_category_ipcc_ass lci_ass ON l.livestock_category_id = lci_ass.livestock_category_id) " +
                 "WHERE lci_ass.ipcc_code = ? AND l.country_code = ? AND l.inventory_id = ? ORDER BY lt.livestock_type",
                rd =>
                {
                    table.Rows.Add(rd["id"], rd["livestock_type"], rd["amount"], rd["mass"], rd["excretion_rate"], rd["remark"]);
                    if (livestockAmount != null)
                        livestockAmount(Convert.ToInt32(rd["id"]), Utilities.Convert2Int32OrDefault(rd["amount"], 0));
                },
                ipccCode, countryCode, inventoryId);
            table.AcceptChanges();
        }

        public void InitializeMmsCodeList(DataTable table)
        {
            initializeTable(table, COL_CUSTOM_MMS_ID, typeof(int), COL_MMS_SYSTEM, typeof(string),
                COL_MMS_DEFINITION, typeof(string), COL_DEFAULT_ID, typeof(int), "selected", typeof(bool));
        }

        /// <summary>
        /// Fills the manure management systems of the country (custom_mms) with their tick of the
        /// livestock manager; the view offers the ticked ones and names stored rows by all.
        /// </summary>
        public void LoadMmsCodeList(DataTable table, string countryCode)
        {
            table.Rows.Clear();
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT id, system, definition, default_id, selected FROM custom_mms WHERE country_code = ? ORDER BY id",
                rd => table.Rows.Add(rd["id"], rd["system"], rd["definition"], rd["default_id"], rd["selected"]), countryCode);
            table.AcceptChanges();
        }

        public void InitializeNLossCodeList(DataTable table)
        {
            initializeTable(table, "livestock_category_id", typeof(int), "mms_id", typeof(int),
                "loss", typeof(double), "range", typeof(string));
        }

        /// <summary>
        /// Fills the default nitrogen losses per system (cl_mms_nitrogen_loss); the view filters
        /// them by the default id of the chosen system.
        /// </summary>
        public void LoadNLossCodeList(DataTable table)
        {
            table.Rows.Clear();
            // Loads every default loss for all categories and systems; the view does the
            // filtering.
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT livestock_category_id, mms_id, loss, range FROM cl_mms_nitrogen_loss ORDER BY id",
                rd => table.Rows.Add(rd["livestock_category_id"], rd["mms_id"], rd["loss"], rd["range"]));
            table.AcceptChanges();
        }

        #endregion

        #region Regions

        public void InitializeRegionsTable(DataTable table)
        {
            initializeTable(table, COL_RECORD_ID, typeof(int), COL_CUSTOM_REGION_ID, typeof(int),
                COL_TEMPERATURE, typeof(double), COL_DOCUMENTATION, typeof(string));
        }

        /// <summary>
        /// Fills the regions of the current category; each used region id (or -1 for a row
        /// without one) is reported.
        /// </summary>
        public void FillRegionsData(DataTable table, Action<int> usedCustomRegionId)
        {
            // Rows are appended; this method does not clear the table. The temperature comes from
            // the custom region through the left join, so a row without a known custom region
            // shows none.
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT r.record_id, r.custom_region_id, c.temperature, r.documentation " +
                 "FROM worksheet_3A_regions r LEFT JOIN custom_regions c ON c.id = r.custom_region_id " +
                 "WHERE r.inventory_id = ? AND r.country_code = ? AND r.ipcc_code = ? ORDER BY r.record_id",
                rd =>
                {
                    table.Rows.Add(rd["record_id"], rd["custom_region_id"], rd["temperature"], rd["documentation"]);
                    if (usedCustomRegionId != null)
                        usedCustomRegionId(Utilities.Convert2Int32OrDefault(rd["custom_region_id"], -1));
                },
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode);
            table.AcceptChanges();
        }

        public void AddRegionRow(DataRow row)
        {
            SqlParams.Execute(CmdExecutor, CmdFactory, "INSERT INTO worksheet_3A_regions (inventory_id, country_code, ipcc_code, custom_region_id, documentation) VALUES (?, ?, ?, ?, ?)",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode,
                row[COL_CUSTOM_REGION_ID], row[COL_DOCUMENTATION]);
            row[COL_RECORD_ID] = SqlParams.Identity(CmdExecutor, CmdFactory, "worksheet_3A_regions");
            // Stored: a delete of the row reads its record id from the original values.
            row.AcceptChanges();
        }

        public void ModifyRegionRow(DataRow row)
        {
            // Temperature is not written, because it belongs to the custom region.
            SqlParams.Execute(CmdExecutor, CmdFactory, "UPDATE worksheet_3A_regions SET custom_region_id = ?, documentation = ? WHERE record_id = ?",
                row[COL_CUSTOM_REGION_ID], row[COL_DOCUMENTATION], row[COL_RECORD_ID]);
        }

        public void DeleteRegionRow(DataRow row)
        {
            // Only the region row is removed; its animal and system rows are left as they are.
            SqlParams.Execute(CmdExecutor, CmdFactory, "DELETE FROM worksheet_3A_regions WHERE record_id = ?", row[COL_RECORD_ID, DataRowVersion.Original]);
        }

        #endregion

        #region Animals

        public void InitializeAnimalsTable(DataTable table)
        {
            initializeTable(table, COL_RECORD_ID, typeof(int), COL_WS3A_REGION_ID, typeof(int),
                COL_LIVESTOCK_ID, typeof(int), COL_AMOUNT, typeof(int), COL_ANIMAL_MASS, typeof(double),
                COL_EXCRETION_RATE, typeof(double), COL_DOCUMENTATION, typeof(string));
            // An animal row is stored only with its animal; the grid refuses a row without one.
            table.Columns[COL_LIVESTOCK_ID].AllowDBNull = false;
        }

        /// <summary>
        /// Fills the animals of the regions of the current category, with the mass and the
        /// excretion rate of their livestock; each livestock id is reported with its amount.
        /// </summary>
        public void FillAnimalsData(DataTable table, Action<int, int> livestockAmount)
        {
            // The inner join to the regions limits the animals to the current category. The left
            // join keeps an animal whose livestock row is gone, showing it without mass or rate.
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT a.record_id, a.ws3A_region_id, a.livestock_id, a.livestock_amount, l.mass, l.excretion_rate, a.documentation " +
                 "FROM ((worksheet_3A_animals a INNER JOIN worksheet_3A_regions r ON r.record_id = a.ws3A_region_id) " +
                 "LEFT JOIN livestock l ON l.id = a.livestock_id) " +
                 "WHERE r.inventory_id = ? AND r.country_code = ? AND r.ipcc_code = ? ORDER BY a.record_id",
                rd =>
                {
                    // A row without its animal (stored before such rows were refused) is left out.
                    if (rd["livestock_id"] == DBNull.Value)
                        return;
                    table.Rows.Add(rd["record_id"], rd["ws3A_region_id"], rd["livestock_id"], rd["livestock_amount"],
                        rd["mass"], rd["excretion_rate"], rd["documentation"]);
                    if (livestockAmount != null)
                        livestockAmount(Convert.ToInt32(rd["livestock_id"]), Utilities.Convert2Int32OrDefault(rd["livestock_amount"], 0));
                },
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode);
            table.AcceptChanges();
        }

        public void AddAnimalRow(DataRow row)
        {
            // Mass and excretion rate are not stored here; they are read from the livestock row.
            SqlParams.Execute(CmdExecutor, CmdFactory, "INSERT INTO worksheet_3A_animals (ws3A_region_id, livestock_id, livestock_amount, documentation) VALUES (?, ?, ?, ?)",
                row[COL_WS3A_REGION_ID], row[COL_LIVESTOCK_ID], row[COL_AMOUNT], row[COL_DOCUMENTATION]);
            row[COL_RECORD_ID] = SqlParams.Identity(CmdExecutor, CmdFactory, "worksheet_3A_animals");
            // Stored: a delete of the row reads its record id from the original values.
            row.AcceptChanges();
        }

        public void ModifyAnimalRow(DataRow row)
        {
            // An update never moves an animal to another region.
            SqlParams.Execute(CmdExecutor, CmdFactory, "UPDATE worksheet_3A_animals SET livestock_id = ?, livestock_amount = ?, documentation = ? WHERE record_id = ?",
                row[COL_LIVESTOCK_ID], row[COL_AMOUNT], row[COL_DOCUMENTATION], row[COL_RECORD_ID]);
        }

        public void DeleteAnimalRow(DataRow row)
        {
            // The animal's system rows are left as they are.
            SqlParams.Execute(CmdExecutor, CmdFactory, "DELETE FROM worksheet_3A_animals WHERE record_id = ?", row[COL_RECORD_ID, DataRowVersion.Original]);
        }

        #endregion

        #region Manure management systems

        public void InitializeMMSTable(DataTable table)
        {
            initializeTable(table, COL_RECORD_ID, typeof(int), COL_ANIMAL_ID, typeof(int),
                COL_CUSTOM_MMS_ID, typeof(int), COL_DEFAULT_ID, typeof(int), COL_FRACT_MANURE, typeof(double),
                COL_FRACT_LOSS, typeof(double), COL_N_BEDDING_MS, typeof(double), COL_DOCUMENTATION, typeof(string));
        }

        /// <summary>
        /// Fills the systems of the animals of the current category.
        /// </summary>
        public void FillMMSData(DataTable table)
        {
            // default_id comes from the custom system, not from the stored row, so it follows
            // later changes to custom_mms.
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT m.record_id, m.animal_id, m.custom_mms_id, c.default_id, m.fract_manure, m.fract_loss, m.n_bedding_ms, m.documentation " +
                 "FROM (((worksheet_3A_mms m INNER JOIN worksheet_3A_animals a ON a.record_id = m.animal_id) " +
                 "INNER JOIN worksheet_3A_regions r ON r.record_id = a.ws3A_region_id) " +
                 "LEFT JOIN custom_mms c ON c.id = m.custom_mms_id) " +
                 "WHERE r.inventory_id = ? AND r.country_code = ? AND r.ipcc_code = ? ORDER BY m.record_id",
                rd => table.Rows.Add(rd["record_id"], rd["animal_id"], rd["custom_mms_id"], rd["default_id"],
                    rd["fract_manure"], rd["fract_loss"], rd["n_bedding_ms"], rd["documentation"]),
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode);
            table.AcceptChanges();
        }

        public void AddMMSRow(DataRow row)
        {
            // default_id is only shown, never written.
            SqlParams.Execute(CmdExecutor, CmdFactory, "INSERT INTO worksheet_3A_mms (animal_id, custom_mms_id, fract_manure, fract_loss, n_bedding_ms, documentation) VALUES (?, ?, ?, ?, ?, ?)",
                row[COL_ANIMAL_ID], row[COL_CUSTOM_MMS_ID], row[COL_FRACT_MANURE], row[COL_FRACT_LOSS],
                row[COL_N_BEDDING_MS], row[COL_DOCUMENTATION]);
            row[COL_RECORD_ID] = SqlParams.Identity(CmdExecutor, CmdFactory, "worksheet_3A_mms");
            // Stored: a delete of the row reads its record id from the original values.
            row.AcceptChanges();
        }

        public void ModifyMMSRow(DataRow row)
        {
            // animal_id is kept, so a system stays with its animal.
            SqlParams.Execute(CmdExecutor, CmdFactory, "UPDATE worksheet_3A_mms SET custom_mms_id = ?, fract_manure = ?, fract_loss = ?, n_bedding_ms = ?, documentation = ? WHERE record_id = ?",
                row[COL_CUSTOM_MMS_ID], row[COL_FRACT_MANURE], row[COL_FRACT_LOSS], row[COL_N_BEDDING_MS],
                row[COL_DOCUMENTATION], row[COL_RECORD_ID]);
        }

        public void DeleteMMSRow(DataRow row)
        {
            SqlParams.Execute(CmdExecutor, CmdFactory, "DELETE FROM worksheet_3A_mms WHERE record_id = ?", row[COL_RECORD_ID, DataRowVersion.Original]);
        }

        #endregion

        #region XML of the country's regions and systems

        /// <summary>
        /// Appends customRegions with one customRegion (name, temperature, remark) per region of
        /// the country.
        /// </summary>
        public void ExportRegions2Xml(XmlElement xmlRootElement)
        {
            XmlElement list = xmlRootElement.OwnerDocument.CreateElement("customRegions");
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT custom_region, temperature, remark FROM custom_regions WHERE country_code = ? ORDER BY id",
                rd => appendRecord(list, "customRegion", "name", rd["custom_region"], "temperature", rd["temperature"], "remark", rd["remark"]),
                ShrItems.Country.Code);
            // In a record, where the import reads it, as LivestockManager writes its list.
            XmlElement record = xmlRootElement.OwnerDocument.CreateElement("record");
            record.AppendChild(list);
            xmlRootElement.AppendChild(record);
        }

        /// <summary>
        /// Appends customManureManagementSystems with one customManureManagementSystem (name,
        /// definition, defaultId) per system of the country.
        /// </summary>
        public void ExportManureManagementSystems2Xml(XmlElement xmlRootElement)
        {
            XmlElement list = xmlRootElement.OwnerDocument.CreateElement("customManureManagementSystems");
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT system, definition, default_id FROM custom_mms WHERE country_code = ? ORDER BY id",
                rd => appendRecord(list, "customManureManagementSystem", "name", rd["system"], "definition", rd["definition"], "defaultId", rd["default_id"]),
                ShrItems.Country.Code);
            // In a record, where the import reads it, as LivestockManager writes its list.
            XmlElement record = xmlRootElement.OwnerDocument.CreateElement("record");
            record.AppendChild(list);
            xmlRootElement.AppendChild(record);
        }

        /// <summary>
        /// Reads the customRegion records; a region of the same name is updated, else added.
        /// </summary>
        public void ImportRegionsFromXml(XmlReader xmlRecord)
        {
            foreach (Dictionary<string, string> values in readRecords(xmlRecord))
            {
                object name = value(values, "name");
                // Parsed invariant, as the export writes it. A missing or nil temperature is
                // stored as NULL.
                object temperature = value(values, "temperature") == null ? null : (object)Convert.ToDouble(values["temperature"], System.Globalization.CultureInfo.InvariantCulture);
                // Execute returns the number of rows changed. Zero means the country has no region
                // of that name, so one is added. A second record with the same name in the file
                // updates the first. A record without a name matches nothing, since custom_region
                // = NULL is never true, and is added without a name.
                if (SqlParams.Execute(CmdExecutor, CmdFactory, "UPDATE custom_regions SET temperature = ?, remark = ? WHERE country_code = ? AND custom_region = ?",
                        temperature, value(values, "remark"), ShrItems.Country.Code, name) == 0)
                    SqlParams.Execute(CmdExecutor, CmdFactory, "INSERT INTO custom_regions (country_code, custom_region, temperature, remark) VALUES (?, ?, ?, ?)",
                        ShrItems.Country.Code, name, temperature, value(values, "remark"));
            }
        }

        /// <summary>
        /// Reads the customManureManagementSystem records; a system of the same name is updated,
        /// else added.
        /// </summary>
        public void ImportManureManagementSystemsFromXml(XmlReader xmlRecord)
        {
            foreach (Dictionary<string, string> values in readRecords(xmlRecord))
            {
                // Convert.ToInt32 throws FormatException on text that is not an integer, and
                // records read before that point stay stored.
                object defaultId = value(values, "defaultId") == null ? null : (object)Convert.ToInt32(values["defaultId"]);
                if (SqlParams.Execute(CmdExecutor, CmdFactory, "UPDATE custom_mms SET definition = ?, default_id = ? WHERE country_code = ? AND system = ?",
                        value(values, "definition"), defaultId, ShrItems.Country.Code, value(values, "name")) == 0)
                    SqlParams.Execute(CmdExecutor, CmdFactory, "INSERT INTO custom_mms (country_code, system, definition, default_id) VALUES (?, ?, ?, ?)",
                        ShrItems.Country.Code, value(values, "name"), value(values, "definition"), defaultId);
            }
        }

        #endregion

        #region Helpers

        private static void initializeTable(DataTable table, params object[] columns)
        {
            // Rows are cleared before columns so the same table can be redefined.
            table.Clear();
            table.Columns.Clear();
            SqlParams.AddColumns(table, columns);
        }




        /// <summary>
        /// fields alternate element name and value, and an odd count indexes past the end. DBNull
        /// values become xsi:nil.
        /// </summary>
        private static void appendRecord(XmlElement list, string name, params object[] fields)
        {
            XmlElement record = list.OwnerDocument.CreateElement(name);
            for (int i = 0; i < fields.Length; i += 2)
            {
                XmlElement field = list.OwnerDocument.CreateElement((string)fields[i]);
                if (fields[i + 1] != DBNull.Value)
                    field.InnerText = Utilities.ToCultureInvariantString(fields[i + 1]);
                else
                    field.SetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance", "true");
                record.AppendChild(field);
            }
            list.AppendChild(record);
        }

        /// <summary>
        /// Returns the field values of each record element under the reader's element.
        /// </summary>
        private static List<Dictionary<string, string>> readRecords(XmlReader xmlRecord)
        {
            List<Dictionary<string, string>> records = new List<Dictionary<string, string>>();
            XmlDocument document = new XmlDocument();
            // The whole subtree is loaded at once. Its root is the reader's current element, and
            // each element child is one record.
            document.Load(xmlRecord.ReadSubtree());
            foreach (XmlNode recordNode in document.DocumentElement.ChildNodes)
            {
                // Whitespace and comment nodes between records are skipped.
                if (recordNode.NodeType != XmlNodeType.Element) continue;
                Dictionary<string, string> values = new Dictionary<string, string>();
                foreach (XmlNode field in recordNode.ChildNodes)
                {
                    XmlElement element = field as XmlElement;
                    // Nil fields are left out, so value() gives null for them just as for a
                    // missing field. A field repeated in one record keeps its last value.
                    if (element != null && element.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance") != "true")
                        values[element.LocalName] = element.InnerText;
                }
                records.Add(values);
            }
            return records;
        }

        private static object value(Dictionary<string, string> values, string key)
        {
            string text;
            // Returns null for a field that is missing or nil.
            return values.TryGetValue(key, out text) ? text : null;
        }

        #endregion
    }
}
