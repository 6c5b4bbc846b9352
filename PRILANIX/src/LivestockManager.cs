/*
 * Loads livestock, livestock category, custom MMS, custom region and default excretion-rate or
 * animal-mass rows into DataTables, and writes grid edits back to the database. Most queries are
 * built by concatenating values into SQL text and are scoped to the country code and inventory id
 * that ShrItems holds when the call runs. Each Save method walks its table and sends each row to
 * an Add, Update or Delete method based on its RowState, then calls AcceptChanges. A
 * livestock_type row has no inventory id, so adding a type inserts a livestock row and seeds
 * worksheet_3A1 rows for every existing inventory year. XML export groups livestock records by
 * category, and import reads the same layout back, matching or creating types and rows. The static
 * CopyLivestock copies livestock and worksheet_3A region, animal and mms rows from one inventory
 * to another, and uses the static LivestockCopyIds map to translate livestock ids.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
    public class LivestockManager
    {
        /// <summary>
        /// Hands out a new DbCommand for each operation, so no command text carries over between
        /// methods; the constructor fills it from DatabaseManager.Instance.
        /// </summary>
        private ICommandFactory CmdFactory { get; set; }
        /// <summary>
        /// Runs every command through executeReader, executeNonQuery or executeScalar. The return
        /// value of executeNonQuery is read as an affected-row count in UpdateLivestock,
        /// processLivestock and CopyLivestock.
        /// </summary>
        private CommandExecutor CmdExecutor { get; set; }
        /// <summary>
        /// Supplies Country.Code and CurrentInventory.InventoryId. These are read again on every
        /// call, so switching country or inventory between calls changes which rows later loads and
        /// saves touch.
        /// </summary>
        private SharedItems ShrItems { get; set; }

        /// <summary>
        /// Names that serve both as DataTable column names and as query result fields. The row
        /// mappers copy values by these names, so SELECT lists and aliases must keep the same
        /// spelling.
        /// </summary>
        private const string ID = "id";
        private const string LIVESTOCK_ID = "livestock_id";
        private const string LIVESTOCK_CATEGORY_ID = "livestock_category_id";
        private const string LIVESTOCK_TYPE_ID = "livestock_type_id";
        private const string LIVESTOCK_TYPE = "livestock_type";
        private const string AMOUNT = "amount";
        private const string MASS = "mass";
        private const string EXCRETION_RATE = "excretion_rate";
        private const string REMARK = "remark";
        /// <summary>
        /// Column names for the default excretion-rate and animal-mass tables. COL_ID and ID hold
        /// the same text, so both address the same column.
        /// </summary>
        private const string COL_ID = "id";
        private const string COL_GAS_ID = "gas_id";
        private const string COL_IPCC_CODE = "ipcc_code";
        private const string COL_LIVESTOCK_CATEGORY_ID = "livestock_category_id";
        private const string COL_LIVESTOCK_CATEGORY_CUSTOM = "livestock_category_custom";
        private const string COL_LIVESTOCK_CATEGORY_NAME = "livestock_category_name";
        private const string COL_REGION_ID = "region_id";
        private const string COL_REGION_CUSTOM = "region_custom";
        private const string COL_REGION_NAME = "region_name";
        private const string COL_VALUE = "value";
        private const string COL_REMARK = "remark";
        private const string CUSTOM_REGION = "custom_region";
        private const string TEMPERATURE = "temperature";
        /// <summary>
        /// Maps a source livestock id to the id of its copy in the target inventory. CopyLivestock
        /// clears it at the start, fills it, and leaves it filled after returning. Because it is
        /// static, every instance and every caller shares the same map. Add throws if one source id
        /// is read twice.
        /// </summary>
        public static Dictionary<int, int> LivestockCopyIds = new Dictionary<int, int>();

        public LivestockManager()
        {
            // All three dependencies come from singletons, so every LivestockManager instance
            // works against the same database and the same current country and inventory.
            CmdExecutor = DatabaseManager.Instance.CommandExecutor;
            CmdFactory = DatabaseManager.Instance.CommandFactory;
            ShrItems = SharedItems.Instance;
        }

        /// <summary>
        /// Reads every year from the inventory table with no ORDER BY and passes each one to the
        /// callback in the order the reader returns them. A NULL year is passed as -1 by
        /// convertInt32OrDefault.
        /// </summary>
        public void FillInventoryYears(Action<int> addYear)
        {
            string cmdText = "SELECT i.year ";

            cmdText += "FROM inventory i";

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = cmdText;
            
            CmdExecutor.executeReader(cmd,
                (IDataRecord data) => { addYear(convertInt32OrDefault(data["year"])); });
        }

        //Customization
        public void tableLivestockInitialize(DataTable table)
        {
            //Clears table definition.
            table.Columns.Clear();

            // Replaces the table schema with the columns that LoadLivestock and
            // dbLivestockData2row fill by name. It must run before LoadLivestock on a fresh table,
            // or the column writes there fail.
            DataColumn column = null;

            // id allows null, so a grid row added by the user can exist before AddLivestock writes
            // the new livestock id into it.
            column = new DataColumn(ID, System.Type.GetType("System.Int32"));
            table.Columns.Add(column);

            // Category id and type name are required, so a new row missing either is rejected by
            // the DataTable before SaveLivestockChanges sees it.
            column = new DataColumn(LIVESTOCK_CATEGORY_ID, System.Type.GetType("System.Int32"));
            column.AllowDBNull = false;
            table.Columns.Add(column);

            column = new DataColumn(LIVESTOCK_TYPE_ID, System.Type.GetType("System.Int32"));
            table.Columns.Add(column);

            column = new DataColumn(LIVESTOCK_TYPE, System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            table.Columns.Add(column);

            column = new DataColumn(AMOUNT, System.Type.GetType("System.Int32"));
            table.Columns.Add(column);

            column = new DataColumn(MASS, System.Type.GetType("System.Double"));
            table.Columns.Add(column);

            column = new DataColumn(EXCRETION_RATE, System.Type.GetType("System.Double"));
            table.Columns.Add(column);

            column = new DataColumn(REMARK, System.Type.GetType("System.String"));
            // A new row starts with an empty remark instead of DBNull. Loaded rows can still hold
            // DBNull because dbLivestockData2row copies the raw value.
            column.DefaultValue = string.Empty;
            table.Columns.Add(column);
        }

        /// <summary>
        /// Loads every livestock category, with no country filter, into a table built by
        /// tableLivestockCategoryInitialize. remark is selected but dbCategoryData2row does not
        /// copy it.
        /// </summary>
        public void LoadLivestockCategories(DataTable table)
        {
            string cmdText = "Select cl.id, cl.category_name, cl.remark ";

            cmdText += "FROM cl_livestock_category cl";

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = cmdText;
            
            // Clearing the rows first makes a reload replace the contents instead of appending a
            // second copy.
            table.Rows.Clear();
            DataRow tableRow = null;

            CmdExecutor.executeReader(cmd,
                (IDataRecord data) =>
                {
                    tableRow = table.NewRow();
                    dbCategoryData2row(data, tableRow);
                    table.Rows.Add(tableRow);
                });
            // Marks every loaded row Unchanged, so a later RowState-based save does not treat them
            // as additions.
            table.AcceptChanges();
        }

        private void dbCategoryData2row(IDataRecord dbData, DataRow row)
        {
            // A NULL id becomes -1 and a NULL name becomes an empty string, so neither column ever
            // receives DBNull here.
            row[ID] = convertInt32OrDefault(dbData[ID]);
            row["category_name"] = convertStringOrDefault(dbData["category_name"]);
        }

        /// <summary>
        /// Schema for the category lookup table. id is required, and category_name defaults to an
        /// empty string.
        /// </summary>
        public void tableLivestockCategoryInitialize(DataTable table)
        {
            //Clears table definition.
            table.Columns.Clear();

            DataColumn column = null;

            column = new DataColumn(ID, System.Type.GetType("System.Int32"));
            column.AllowDBNull = false;
            table.Columns.Add(column);

            column = new DataColumn("category_name", System.Type.GetType("System.String"));
            column.DefaultValue = string.Empty;
            table.Columns.Add(column);
        }

        public void LoadLivestock(DataTable table)
        {
            // Works in two steps against the current inventory and country: it first creates any
            // missing placeholder livestock rows, then reads one grid row per livestock type. The
            // insert has to come first for the read to return every type.
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            //creation of missing livestock_type records
            cmdText = "INSERT INTO livestock (inventory_id, country_code, livestock_category_id, livestock_type_id, amount, mass, excretion_rate, remark) ";
            // For each livestock_type of the current country that has no livestock row in the
            // current inventory, this inserts one with NULL amount, mass, rate and remark.
            // Example: the country has types 5, 6 and 7, and inventory 12 has rows only for 5 and
            // 6; one row is added with inventory_id 12, livestock_type_id 7 and NULL values.
            cmdText += "SELECT " + ShrItems.CurrentInventory.InventoryId.ToString() + ", country_code, ";
            cmdText += "livestock_category_id, id, NULL, NULL, NULL, NULL FROM livestock_type ";
            cmdText += "WHERE ";
            cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdText += "id NOT IN ";
            // The subquery is limited to the current inventory and country, so a type that already
            // has rows in other years still gets a row for this year.
            cmdText += "(SELECT livestock_type_id FROM livestock WHERE ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdText += "country_code = '" + ShrItems.Country.Code + "')";
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

            // The type columns come from livestock_type and the values from livestock. The id
            // column is the livestock row id, which later updates use as their key.
            cmdText = "SELECT l.id, lt.livestock_category_id, lt.id as livestock_type_id, lt.livestock_type, l.amount, l.mass, l.excretion_rate, l.remark ";
            cmdText += "FROM livestock_type lt ";
            cmdText += "LEFT JOIN livestock l ON (l.livestock_type_id = lt.id) ";
            cmdText += "WHERE ";
            cmdText += "lt.country_code = '" + ShrItems.Country.Code + "' AND ";
            // The condition on l.inventory_id drops any type that has no livestock row in this
            // inventory, even though the join is a LEFT JOIN. The insert above is what makes every
            // type of the country appear.
            cmdText += "l.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
            cmd.CommandText = cmdText;
            
            table.Rows.Clear();
            DataRow tableRow = null;

            CmdExecutor.executeReader(cmd,
                (IDataRecord data) =>
                {
                    tableRow = table.NewRow();
                    dbLivestockData2row(data, tableRow);
                    table.Rows.Add(tableRow);
                });
            // Loaded rows become Unchanged, so only the user's later edits reach
            // SaveLivestockChanges.
            table.AcceptChanges();
        }

        private void dbLivestockData2row(IDataRecord dbData, DataRow row)
        {
            // Values are copied raw, DBNull included, unlike the category and region mappers. A
            // blank amount, mass or rate therefore shows as empty in the grid instead of as 0 or
            // -1.
            row[ID] = dbData[ID];
            row[LIVESTOCK_CATEGORY_ID] = dbData[LIVESTOCK_CATEGORY_ID];
            row[LIVESTOCK_TYPE_ID] = dbData[LIVESTOCK_TYPE_ID];
            row[LIVESTOCK_TYPE] = dbData[LIVESTOCK_TYPE];
            row[AMOUNT] = dbData[AMOUNT];
            row[MASS] = dbData[MASS];
            row[EXCRETION_RATE] = dbData[EXCRETION_RATE];
            row[REMARK] = dbData[REMARK];
        }

        /// <summary>
        /// Sends each changed row to AddLivestock, DeleteLivestock or UpdateLivestock. It returns
        /// true if at least one row needed a database write. Unchanged and Detached rows are
        /// skipped. No transaction is opened in this method, so an exception leaves earlier
        /// statements applied and skips AcceptChanges.
        /// </summary>
        public bool SaveLivestockChanges(DataTable table)
        {
            bool retValue = false;
            // Deleted rows stay in Rows until AcceptChanges runs after the loop, which is why they
            // can still be visited here. Their values must be read through
            // DataRowVersion.Original.
            foreach (DataRow row in table.Rows)
            {
                switch (row.RowState)
                {
                    case DataRowState.Added:
                        AddLivestock(row);
                        retValue = true;
                        break;
                    case DataRowState.Deleted:
                        DeleteLivestock(row);
                        retValue = true;
                        break;
                    case DataRowState.Modified:
                        UpdateLivestock(row);
                        retValue = true;
                        break;
                }
            }
            // Resets every row to Unchanged and removes the rows marked Deleted from the table.
            table.AcceptChanges();
            return retValue;
        }

        public void AddLivestock(DataRow row)
        {
            // Creates the livestock type, then one blank livestock row per existing inventory year
            // with its worksheet_3A1 rows, then writes the grid values into the current
            // inventory's row only. If the new type id cannot be read, the method returns after
            // the type insert and creates no livestock rows.
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            //add new row into livestock_type table
            cmdText = "INSERT INTO livestock_type (country_code, livestock_category_id, livestock_type) VALUES (";
            // The new type row carries only the country, the category and the name. Because it has
            // no inventory id, the type is shared by every inventory year.
            cmdText += "'" + ShrItems.Country.Code + "', " + Utilities.FormatNumberToQueryValue(row[LIVESTOCK_CATEGORY_ID]) + ", ";
            cmdText += Utilities.FormatStringToQueryValue(row[LIVESTOCK_TYPE], "''") + ")";

            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

            //get ID of inserted record
            cmdText = "Select @@Identity FROM livestock_type";

            cmd.CommandText = cmdText;
            // The id of the type just inserted is read with @@Identity on the same command. This
            // call must directly follow the insert, before any other insert runs.
            object retValue = CmdExecutor.executeScalar(cmd);

            if (retValue == null || retValue == DBNull.Value)
                return;

            int livestockTypeId = Convert.ToInt32(retValue);
            // The new type id goes back into the grid row, so a later rename in UpdateLivestock
            // can find the type.
            row[LIVESTOCK_TYPE_ID] = livestockTypeId;

            //add new row into livestock table
            foreach (int countedInventoryYear in Inventory.GetExistingInventoryYears().Keys)
            {
                // Each key of GetExistingInventoryYears is used as an inventory_id value. Example:
                // keys 1, 2 and 3 with current inventory 2 give three livestock rows with NULL
                // values, each seeded with worksheet_3A1 rows.
                cmdText = "INSERT INTO livestock (inventory_id, country_code, livestock_category_id, livestock_type_id, ";
                cmdText += "amount, mass, excretion_rate, remark) VALUES (";
                
                cmdText += countedInventoryYear.ToString() + ", '" + ShrItems.Country.Code + "', ";
                cmdText += Utilities.FormatNumberToQueryValue(row[LIVESTOCK_CATEGORY_ID]) + ", ";
                cmdText += livestockTypeId.ToString() + ", NULL, NULL, NULL, '')";
                cmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(cmd);

                cmdText = "Select @@Identity FROM livestock";
                cmd.CommandText = cmdText;
                retValue = CmdExecutor.executeScalar(cmd);
                // If the new livestock id cannot be read, that year gets no worksheet rows, and
                // the loop moves on to the next year.
                if (retValue != null
                    && retValue != DBNull.Value)
                {
                    // Only the current inventory's livestock id is stored in the grid row, so the
                    // final UPDATE below changes that row and no other.
                    if (countedInventoryYear == ShrItems.CurrentInventory.InventoryId) //row from current inventory => use ID in table
                        row[ID] = (int)retValue;

                    // The (int) casts expect the identity value to come back as a boxed Int32 and
                    // need a non-null category id, which the column's AllowDBNull setting
                    // guarantees.
                    insertLivestockToAllAssociatedWS(cmd, countedInventoryYear, (int)retValue, (int)row[LIVESTOCK_CATEGORY_ID]);
                }
            }

            // The other years keep their NULL placeholders; only the current year's row receives
            // the values entered in the grid.
            cmdText = "UPDATE livestock SET ";
            cmdText += "amount = " + Utilities.FormatNumberToQueryValue(row[AMOUNT]) + ", ";
            cmdText += "mass = " + Utilities.FormatNumberToQueryValue(row[MASS]) + ", ";
            cmdText += "excretion_rate = " + Utilities.FormatNumberToQueryValue(row[EXCRETION_RATE]) + ", ";
            cmdText += "remark = " + Utilities.FormatStringToQueryValue(row[REMARK], "''") + " ";
            cmdText += "WHERE id = " + Utilities.FormatNumberToQueryValue(row[ID]);
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        private void insertLivestockToAllAssociatedWS(DbCommand cmd, int inventoryId, int livestock_id, int livestock_category_id)
        {
            string cmdText = string.Empty;

            // Inserts one worksheet_3A1 row for each ipcc_code and gas_id pair linked to the
            // category through livestock_category_ipcc_ass and tied to worksheet_3A1 in
            // ipcc_worksheet_ass and ipcc_gas_ass. q_nk and e_nk start as '' and ef_value and
            // documentation as NULL. Example: one linked code with two gases gives two rows; no
            // links gives none. The placeholders are {0} category, {1} livestock id, {2} country
            // and {3} inventory. The caller's command is reused and its text overwritten.
            cmdText = String.Format(@"INSERT INTO worksheet_3A1 (inventory_id, country_code, ipcc_code, gas_id, livestock_id, q_nk, ef_value, e_nk, documentation)
                                SELECT {3}, '{2}', g_ass.ipcc_code, g_ass.gas_id, {1}, '', NULL, '', NULL
                                FROM (livestock_category_ipcc_ass lci_ass INNER JOIN
                                            (ipcc_worksheet_ass w_ass INNER JOIN ipcc_gas_ass g_ass ON (g_ass.ipcc_code = w_ass.ipcc_code AND g_ass.worksheet = w_ass.worksheet))
                                            ON lci_ass.ipcc_code = w_ass.ipcc_code)
                                WHERE lci_ass.livestock_category_id = {0} AND w_ass.worksheet = 'worksheet_3A1'", livestock_category_id, livestock_id, ShrItems.Country.Code, inventoryId.ToString());
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        public void UpdateLivestock(DataRow row)
        {
            // Renames the livestock type, then updates the current inventory's livestock row by
            // id. If no livestock row matches, it inserts one for the current inventory instead.
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            //update row into livestock_type
            cmdText = "UPDATE livestock_type SET livestock_type = " + Utilities.FormatStringToQueryValue(row[LIVESTOCK_TYPE], "''") + " ";
            cmdText += "WHERE ";
            // The type id is written with ToString rather than FormatNumberToQueryValue, so it
            // must hold a value for the statement to be valid.
            cmdText += "id = " + row[LIVESTOCK_TYPE_ID].ToString();

            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

            //update row into livestock
            cmdText = "UPDATE livestock SET ";
            cmdText += "amount = " + Utilities.FormatNumberToQueryValue(row[AMOUNT]) + ", ";
            cmdText += "mass = " + Utilities.FormatNumberToQueryValue(row[MASS]) + ", ";
            cmdText += "excretion_rate = " + Utilities.FormatNumberToQueryValue(row[EXCRETION_RATE]) + ", ";
            cmdText += "remark = " + Utilities.FormatStringToQueryValue(row[REMARK], "''") + " ";
            cmdText += "WHERE id = " + Utilities.FormatNumberToQueryValue(row[ID]);
            cmd.CommandText = cmdText;


            // The affected-row count decides the fallback. The id of the inserted row is not read
            // back, so row[ID] keeps its old value.
            if (CmdExecutor.executeNonQuery(cmd) == 0) //row didn´t update => needs to add values in grid
            {                                   //it can occur for new created inventory year
                cmdText = "INSERT INTO livestock (inventory_id, country_code, livestock_category_id, livestock_type_id, ";
                cmdText += "amount, mass, excretion_rate, remark) VALUES (";

                cmdText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                // Unlike the other inserts in this class, the country code is quoted through
                // FormatStringToQueryValue here rather than wrapped in literal quotes.
                cmdText += Utilities.FormatStringToQueryValue(ShrItems.Country.Code, "''") + ", ";
                cmdText += Utilities.FormatNumberToQueryValue(row[LIVESTOCK_CATEGORY_ID]) + ", ";
                cmdText += row[LIVESTOCK_TYPE_ID].ToString() + ", ";
                cmdText += Utilities.FormatNumberToQueryValue(row[AMOUNT]) + ", ";
                cmdText += Utilities.FormatNumberToQueryValue(row[MASS]) + ", ";
                cmdText += Utilities.FormatNumberToQueryValue(row[EXCRETION_RATE]) + ", ";
                cmdText += Utilities.FormatStringToQueryValue(row[REMARK], "''") + ") ";
                cmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        public void DeleteLivestock(DataRow row)
        {
            string cmdText = string.Empty;
            DbCommand cmd = CmdFactory.getDbCommand();

            //delete row in livestock_type
            cmdText = "DELETE FROM livestock_type ";
            // A Deleted row only exposes its original values, so the type id is read through
            // DataRowVersion.Original. This method removes only the livestock_type row.
            cmdText += "WHERE id = " + Utilities.FormatNumberToQueryValue(row[LIVESTOCK_TYPE_ID, DataRowVersion.Original]);
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        public void ExportLivestock2Xml(XmlElement xmlRootElement)
        {
            // Builds record > livestockCategories > livestockCategory, where each category holds a
            // livestockCategoryName and a livestockRecords element containing one livestock
            // element per row. The inner joins keep only categories that have livestock rows in
            // the current inventory and country.
            XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("record");

            DbCommand cmd = CmdFactory.getDbCommand();
            // The XML Schema instance namespace. Each nil attribute below is written in it, and it
            // is passed on to AppendLivestockCategory.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string cmdText = "SELECT lc.id, lc.category_name, l.id as l_id, lt.livestock_type, ";
            cmdText += "l.amount, l.mass, l.excretion_rate, l.remark AS la_remark ";
            cmdText += "FROM ((cl_livestock_category lc ";
            cmdText += "INNER JOIN livestock l ON lc.id = l.livestock_category_id) ";
            cmdText += "INNER JOIN livestock_type lt ON lt.id = l.livestock_type_id) ";
            cmdText += "WHERE l.inventory_id = " + SharedItems.Instance.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdText += "l.country_code = '" + ShrItems.Country.Code + "' ";
            // Sorting by category id keeps each category's rows together, which the
            // category-change check in the reader callback depends on. Within a category, rows are
            // sorted by type name.
            cmdText += " ORDER BY lc.id, lt.livestock_type";
            cmd.CommandText = cmdText;

            // -1 is a sentinel that makes the first row start a new category, because category ids
            // read from the database are compared against it.
            int curLcId = -1;
            XmlElement xmlElementLivestockCategories = xmlRootElement.OwnerDocument.CreateElement("livestockCategories");
            XmlElement xmlElementLivestockCategory = null;
            XmlElement xmlElementLivestockRecords = null;
            XmlElement xmlElementLivestockCategoryName = null;
            XmlElement xmlElementLivestock;
            XmlElement xmlDataElement;

            CmdExecutor.executeReader(cmd,
                (IDataRecord rd) =>
                {
                    // When the category id changes, the finished category is appended and new
                    // elements are started. On the first row the three elements are still null, so
                    // nothing is appended.
                    if (curLcId != Convert.ToInt32(rd["id"]))
                    {
                        curLcId = Convert.ToInt32(rd["id"]);

                        //append categories elements
                        if ((xmlElementLivestockCategory != null)
                                && (xmlElementLivestockCategoryName != null)
                                && (xmlElementLivestockRecords != null))
                        {
                            AppendLivestockCategory(
                                xmlElementLivestockCategories, 
                                xmlElementLivestockCategory, 
                                xmlElementLivestockCategoryName, 
                                xmlElementLivestockRecords, 
                                schemaInstanceURI);
                        }

                        //create new elements
                        xmlElementLivestockCategory = xmlRootElement.OwnerDocument.CreateElement("livestockCategory");
                        xmlElementLivestockCategoryName = xmlRootElement.OwnerDocument.CreateElement("livestockCategoryName");
                        xmlElementLivestockCategoryName.InnerText = Convert.ToString(rd["category_name"]);
                        xmlElementLivestockRecords = xmlRootElement.OwnerDocument.CreateElement("livestockRecords");
                    }

                    // Each livestock element gets its children in a fixed order: id, type, amount,
                    // mass, rate, remark. processLivestock reads them back with ReadToFollowing in
                    // the same order, so reordering them here breaks import.
                    xmlElementLivestock = xmlRootElement.OwnerDocument.CreateElement("livestock");

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("livestockId");
                    // l_id is the livestock row id. Import stores it as xml_id in livestock_import
                    // next to the local id.
                    xmlDataElement.InnerText = Convert.ToString(rd["l_id"]);
                    xmlElementLivestock.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("livestockType");
                    xmlDataElement.InnerText = rd[LIVESTOCK_TYPE].ToCultureInvariantString();
                    xmlElementLivestock.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("livestockAmount");
                    // A NULL value becomes an empty element marked nil="true" in the schema
                    // instance namespace, and import reads that mark back as SQL NULL.
                    if (rd[AMOUNT] != DBNull.Value)
                        xmlDataElement.InnerText = rd[AMOUNT].ToCultureInvariantString();
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");

                    xmlElementLivestock.AppendChild(xmlDataElement);
            
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("livestockMass");
                    if (rd[MASS] != DBNull.Value)
                        xmlDataElement.InnerText = rd[MASS].ToCultureInvariantString();
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
            
                    xmlElementLivestock.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("livestockExcRate");
                    if (rd[EXCRETION_RATE] != DBNull.Value)
                        xmlDataElement.InnerText = rd[EXCRETION_RATE].ToCultureInvariantString();
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");

                    xmlElementLivestock.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("livestockRemark");
                    // The remark is selected under the alias la_remark, so it is read by that name
                    // rather than by REMARK.
                    if (rd["la_remark"] != DBNull.Value)
                        xmlDataElement.InnerText = rd["la_remark"].ToCultureInvariantString();
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    
                    xmlElementLivestock.AppendChild(xmlDataElement);

                    // The records element always exists at this point, because the first row, or
                    // any category change, has just created it.
                    xmlElementLivestockRecords.AppendChild(xmlElementLivestock);
                });

                //append the final category
                AppendLivestockCategory(
                                xmlElementLivestockCategories, 
                                xmlElementLivestockCategory, 
                                xmlElementLivestockCategoryName, 
                                xmlElementLivestockRecords, 
                                schemaInstanceURI);

            // When the query returns no rows, all three category variables are still null and the
            // final AppendLivestockCategory call does nothing, so an empty livestockCategories
            // element is still written under record.
            xmlElement.AppendChild(xmlElementLivestockCategories);
            xmlRootElement.AppendChild(xmlElement);
        }

        /// <summary>
        /// Attaches the name and records elements to the category, in that order, and then adds the
        /// category to the container. A null category is ignored. An empty records element is
        /// marked nil.
        /// </summary>
        private void AppendLivestockCategory(XmlElement xmlElement, XmlElement xmlElementLivestockCategory, XmlElement xmlElementLivestockCategoryName, XmlElement xmlElementLivestockRecords, string schemaInstanceURI)
        {
            if (xmlElementLivestockCategory == null)
                return;

            xmlElementLivestockCategory.AppendChild(xmlElementLivestockCategoryName);

            if (xmlElementLivestockRecords.ChildNodes.Count == 0)
                xmlElementLivestockRecords.SetAttribute("nil", schemaInstanceURI, "true");

            xmlElementLivestockCategory.AppendChild(xmlElementLivestockRecords);
            xmlElement.AppendChild(xmlElementLivestockCategory);
        }

        /// <summary>
        /// Resolves the category name to an id, then reads one livestock record for each element
        /// node in the subtree. For each record it matches or creates the type, updates the current
        /// inventory's row or inserts one, and logs the exported id against the local id in
        /// livestock_import.
        /// </summary>
        private void processLivestock(XmlReader xmlRecord, string livestockCategory)
        {
            string cmdText = string.Empty;

            DbCommand cmd = CmdFactory.getDbCommand();
            cmdText = string.Format("SELECT id FROM cl_livestock_category WHERE category_name = {0}", Utilities.FormatStringToQueryValue(livestockCategory, "''"));
            cmd.CommandText = cmdText;
            object retValue = CmdExecutor.executeScalar(cmd);

            // An unknown category name stops the whole import with an exception before any record
            // of that category is written.
            if (retValue == null || retValue == DBNull.Value)
                throw new ArgumentNullException("Unable to find livestock category: ", livestockCategory);

            int categoryId = Convert.ToInt32(retValue);
            string livestockId;
            string livestockType;
            string livestockAmount;
            string livestockMass;
            string livestockExcRate;
            string livestockRemark;

            // Every element node starts one record, beginning with the livestockRecords wrapper
            // itself. ReadToFollowing then jumps forward to each expected child in export order,
            // so a record missing a child would take that value from the next record.
            while (xmlRecord.Read())
            {
                if (xmlRecord.NodeType == XmlNodeType.Element)
                {
                    xmlRecord.ReadToFollowing("livestockId");
                    // Parsing as long and writing the number back out in invariant form means only
                    // an integer reaches the SQL text. Example: " 42" gives "42", since
                    // NumberStyles.Integer allows surrounding whitespace. A non-integer throws
                    // FormatException.
                    livestockId = long.Parse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    xmlRecord.ReadToFollowing("livestockType");
                    livestockType = xmlRecord.ReadString();

                    xmlRecord.ReadToFollowing("livestockAmount");
                    // The nil mark is checked before ReadString, so a nil element becomes the
                    // literal text NULL and is never parsed as a number.
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                        livestockAmount = "NULL";
                    else
                        livestockAmount = toNumericQueryLiteral(xmlRecord.ReadString());

                    xmlRecord.ReadToFollowing("livestockMass");
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                        livestockMass = "NULL";
                    else
                        livestockMass = toNumericQueryLiteral(xmlRecord.ReadString());

                    xmlRecord.ReadToFollowing("livestockExcRate");
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                        livestockExcRate = "NULL";
                    else
                        livestockExcRate = toNumericQueryLiteral(xmlRecord.ReadString());

                    xmlRecord.ReadToFollowing("livestockRemark");
                    if (xmlRecord.GetAttribute("xsi:nil") == "true")
                        livestockRemark = "NULL";
                    else
                        livestockRemark = xmlRecord.ReadString();

                    //move to livestock_type_id table
                    cmdText = "SELECT id FROM livestock_type WHERE ";
                    // The type is matched by country, category id and name. If no type matches,
                    // livestockTypeId stays -1.
                    cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
                    cmdText += "livestock_category_id = " + categoryId.ToString() + " AND ";
                    cmdText += "livestock_type = " + Utilities.FormatStringToQueryValue(livestockType, "''");

                    int livestockTypeId = -1;
                    cmd.CommandText = cmdText;
                    retValue = CmdExecutor.executeScalar(cmd);
                    if (retValue != null && retValue != DBNull.Value)
                        livestockTypeId = (int)retValue;
                        
                    //check if imported record exists in the database
                    cmdText = String.Format(@"SELECT id 
                                              FROM livestock 
                                              WHERE livestock_type_id = {0}
                                                AND inventory_id = {3}
                                                AND country_code = '{2}' 
                                                AND livestock_category_id = {1}", livestockTypeId.ToString(), categoryId, ShrItems.Country.Code, ShrItems.CurrentInventory.InventoryId.ToString());
                    // With a type id of -1 this finds no row, so a missing type always leads to
                    // the insert branch.
                    cmd.CommandText = cmdText;
                    retValue = CmdExecutor.executeScalar(cmd);
                    int retLivestockId = 0;

                    int source_id = -1;
                    // ExecuteScalar returns null when no row matches, which is the only case
                    // treated as "record not present".
                    if (retValue != null)
                    {
                        source_id = Convert.ToInt32(retValue);

                        //yes => update
                        cmdText = String.Format(@"UPDATE livestock SET 
                                                         amount = {2},
                                                         mass = {3},
                                                         excretion_rate = {4},
                                                         remark = {5}
                                                  WHERE inventory_id = {0} AND country_code = '{6}' AND id = {1}", 
                                ShrItems.CurrentInventory.InventoryId.ToString(),
                                source_id,
                                livestockAmount,
                                livestockMass,
                                livestockExcRate,
                                Utilities.FormatStringToQueryValue(livestockRemark, "NULL"),
                                ShrItems.Country.Code);
                        cmd.CommandText = cmdText;
                        // Values are written into the current inventory's existing row, which is
                        // keyed by the id found above.
                        retLivestockId = CmdExecutor.executeNonQuery(cmd);
                            
                        // Exactly one affected row is required. Any other count aborts the import
                        // with an exception.
                        if (retLivestockId != 1)
                            throw new ArgumentOutOfRangeException("Wrong amount of affected rows by livestock_amount update. Affected rows: " + retLivestockId);
                    }
                    else
                    {   //no => insert
                        // The new type is created first. Each other inventory year then gets a
                        // blank row and its worksheet_3A1 rows, and the current year's row is
                        // inserted below with the imported values.
                        if (livestockTypeId == -1) //insert a new type record
                        {
                            cmdText = "INSERT INTO livestock_type (country_code, livestock_category_id, livestock_type) VALUES (";
                            cmdText += "'" + ShrItems.Country.Code + "', " + categoryId.ToString() + ", " + Utilities.FormatStringToQueryValue(livestockType, "''") + ")";
                            cmd.CommandText = cmdText;
                            CmdExecutor.executeNonQuery(cmd);

                            //get ID of inserted record
                            cmdText = "SELECT @@Identity FROM livestock_type";

                            cmd.CommandText = cmdText;
                            retValue = CmdExecutor.executeScalar(cmd);

                            if (retValue == null || retValue == DBNull.Value)
                                throw new ArgumentNullException("Error during insert livestock type record into livestock_type table");

                            // The new id replaces the -1 used in the lookup, so the current-year
                            // insert below refers to the type just created.
                            livestockTypeId = (int)retValue;

                            //add other inventory years to inventory table
                            foreach (int countedInventoryYear in Inventory.GetExistingInventoryYears().Keys)
                            {
                                //do not do the insert into the current inventory year - will be done bellow
                                if (countedInventoryYear != ShrItems.CurrentInventory.InventoryId)
                                {
                                    // The current inventory is skipped here because the insert
                                    // after this block adds its row with the imported values
                                    // instead of NULLs.
                                    cmdText = "INSERT INTO livestock (inventory_id, country_code, livestock_category_id, livestock_type_id, ";
                                    cmdText += "amount, mass, excretion_rate, remark) VALUES (";
                                    
                                    cmdText += countedInventoryYear.ToString() + ", ";
                                    cmdText += "'" + ShrItems.Country.Code + "', ";
                                    cmdText += categoryId.ToString() + ", ";
                                    cmdText += livestockTypeId.ToString() + ", ";
                                    cmdText += "NULL, NULL, NULL, '')";
                                    cmd.CommandText = cmdText;
                                    CmdExecutor.executeNonQuery(cmd);

                                    cmdText = "Select @@Identity FROM livestock";
                                    cmd.CommandText = cmdText;
                                    retValue = CmdExecutor.executeScalar(cmd);
                                    if (retValue != null
                                        && retValue != DBNull.Value)
                                    {
                                        insertLivestockToAllAssociatedWS(cmd, countedInventoryYear, (int)retValue, categoryId);
                                    }
                                }
                            }
                        }
                        // The current inventory's row gets the imported amount, mass, rate and
                        // remark. The numeric values are already SQL literal text at this point.
                        cmdText = String.Format(@"INSERT INTO livestock (inventory_id, country_code, livestock_category_id, livestock_type_id, 
                                                                         amount, mass, excretion_rate, remark) 
                                              VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7})",
                                                ShrItems.CurrentInventory.InventoryId.ToString(),
                                                Utilities.FormatStringToQueryValue(ShrItems.Country.Code, "''"),
                                                categoryId,
                                                livestockTypeId,
                                                Utilities.FormatNumberToQueryValue(livestockAmount),
                                                Utilities.FormatNumberToQueryValue(livestockMass),
                                                Utilities.FormatNumberToQueryValue(livestockExcRate),
                                                Utilities.FormatStringToQueryValue(livestockRemark, "NULL"));
                        cmd.CommandText = cmdText;
                        CmdExecutor.executeNonQuery(cmd);

                        cmdText = "SELECT @@Identity FROM livestock";
                        cmd.CommandText = cmdText;
                        retValue = CmdExecutor.executeScalar(cmd);
                        if (retValue == null)
                                throw new ArgumentNullException("Error during insert new record into livestock table");

                        // source_id is set in both branches, so the livestock_import row written
                        // below always has a local id.
                        source_id = Convert.ToInt32(retValue);

                        // Only a newly inserted current-year row is seeded with worksheet_3A1
                        // rows. The update branch leaves existing worksheet rows as they are.
                        insertLivestockToAllAssociatedWS(cmd, ShrItems.CurrentInventory.InventoryId, source_id, categoryId);
                    }

                    // Records the exported id next to the local id, so the mapping from imported
                    // records to database rows can be read after the import.
                    cmdText = String.Format(@"INSERT INTO livestock_import (xml_id, local_id)
                                                  VALUES ({0}, {1})", livestockId, source_id.ToString());
                    cmd.CommandText = cmdText;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        private void ProcessLivestockCategory(XmlReader xmlRecord)
        {
            //get records for various livestock categories
            string livestockCategory;
            XmlReader xmlLivestockRecord = null;

            // The category name must come before livestockRecords in the XML, because the reader
            // only moves forward.
            xmlRecord.ReadToFollowing("livestockCategoryName");
            livestockCategory = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("livestockRecords");
            // The subtree reader limits processLivestock to this category's records. Closing it
            // moves xmlRecord past the records element.
            xmlLivestockRecord = xmlRecord.ReadSubtree();
            processLivestock(xmlLivestockRecord, livestockCategory);
            xmlLivestockRecord.Close();
        }

        public void ImportLivestockFromXml(XmlReader xmlRecord)
        {
            // Clears livestock_import first, so after this call the table maps only this import's
            // ids.
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            //remove old data from temporary table
            cmdText = "DELETE FROM livestock_import";
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
            XmlReader categoryReader = null;

            //new data will be added to existing
            while (xmlRecord.Read())
            {
                // Each element node reached by Read is handed to ProcessLivestockCategory as a
                // subtree. Closing that subtree moves xmlRecord past the element, so the next Read
                // goes on from there.
                if (xmlRecord.NodeType == XmlNodeType.Element)
                {
                    categoryReader = xmlRecord.ReadSubtree();
                    ProcessLivestockCategory(categoryReader);
                    categoryReader.Close();
                }
            }
        }
        // CUSTOMIZATION 3A2
        public virtual void InitializeDefaultExcretionRateDataTable(DataTable table)
        {
            // Clears rows and columns, then defines the schema that FillDefaultExcretionRateData
            // fills. The two custom columns hold the display text built by
            // dbExcretionRateData2Row, not the raw database values. value is required here, so a
            // NULL rate makes Rows.Add throw.
            table.Clear();
            table.Columns.Clear();

            DataColumn column = null;

            column = new DataColumn(COL_ID, System.Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            table.Columns.Add(column);

            column = new DataColumn(COL_GAS_ID, System.Type.GetType("System.Int32"));
            column.AllowDBNull = false;
            table.Columns.Add(column);

            column = new DataColumn(COL_LIVESTOCK_CATEGORY_ID, System.Type.GetType("System.Int32"));
            column.AllowDBNull = false;
            table.Columns.Add(column);
            
            column = new DataColumn(COL_LIVESTOCK_CATEGORY_CUSTOM, System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            table.Columns.Add(column);
            
            column = new DataColumn(COL_REGION_ID, System.Type.GetType("System.Int32"));
            column.AllowDBNull = false;
            table.Columns.Add(column);

            column = new DataColumn(COL_REGION_CUSTOM, System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            table.Columns.Add(column);

            column = new DataColumn(COL_VALUE, System.Type.GetType("System.Double"));
            column.AllowDBNull = false;
            table.Columns.Add(column);

            column = new DataColumn(COL_REMARK, System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            table.Columns.Add(column);
        }

        /// <summary>
        /// Reads the default_excretion_rate_3A2 rows of one region with their category and region
        /// names. The inner joins drop rows with no matching category or region. No AcceptChanges
        /// is called, so the rows stay in the Added state.
        /// </summary>
        public virtual void FillDefaultExcretionRateData(DataTable table, int regionId)
        {
            string cmdText = string.Empty;

            cmdText = string.Format(@"SELECT der.id, der.gas_id, der.livestock_category_id, der.livestock_category_custom, 
                                           der.region_id, der.region_custom, der.value, der.remark, 
                                           lc.category_name AS livestock_category_name, r.region_name
                                    FROM ((default_excretion_rate_3A2 der INNER JOIN cl_livestock_category lc ON der.livestock_category_id = lc.id)
                                          INNER JOIN region r ON der.region_id = r.region_id)
                                    WHERE der.region_id = {0}", regionId);

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = cmdText;

            // Only the rows are cleared, so the schema set by
            // InitializeDefaultExcretionRateDataTable stays in place.
            table.Clear();

            CmdExecutor.executeReader(cmd,
                (IDataRecord data) =>
                {
                    DataRow tableRow = table.NewRow();

                    dbExcretionRateData2Row(data, tableRow);
                    table.Rows.Add(tableRow);
                });
        }

        private void dbExcretionRateData2Row(IDataRecord source, DataRow target)
        {
            target[COL_ID] = source[COL_ID];
            target[COL_GAS_ID] = source[COL_GAS_ID];
            target[COL_LIVESTOCK_CATEGORY_ID] = source[COL_LIVESTOCK_CATEGORY_ID];
            // When a custom category text exists, the display text becomes "name - custom", for
            // example "A" and "B" give "A - B". Otherwise it is the plain category name.
            target[COL_LIVESTOCK_CATEGORY_CUSTOM] = 
                (source[COL_LIVESTOCK_CATEGORY_CUSTOM] != DBNull.Value) ?
                    string.Format("{0} - {1}", source[COL_LIVESTOCK_CATEGORY_NAME], source[COL_LIVESTOCK_CATEGORY_CUSTOM]) :
                    source[COL_LIVESTOCK_CATEGORY_NAME];
            target[COL_REGION_ID] = source[COL_REGION_ID];
            // The region display text follows the same rule as the category text above.
            target[COL_REGION_CUSTOM] = 
                (source[COL_REGION_CUSTOM] != DBNull.Value) ? 
                    string.Format("{0} - {1}", source[COL_REGION_NAME], source[COL_REGION_CUSTOM]) :
                    source[COL_REGION_NAME];
            target[COL_VALUE] = source[COL_VALUE];
            target[COL_REMARK] = source[COL_REMARK];
        }
        // end CUSTOMIZATION 3A2
        // CUSTOMIZATION 3A3
        public virtual void InitializeDefaultAnimalMassDataTable(DataTable table)
        {
            // Same schema as the excretion-rate table, except value allows null.
            table.Clear();
            table.Columns.Clear();

            DataColumn column = null;

            column = new DataColumn(COL_ID, System.Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            table.Columns.Add(column);

            column = new DataColumn(COL_GAS_ID, System.Type.GetType("System.Int32"));
            column.AllowDBNull = false;
            table.Columns.Add(column);

            column = new DataColumn(COL_LIVESTOCK_CATEGORY_ID, System.Type.GetType("System.Int32"));
            column.AllowDBNull = false;
            table.Columns.Add(column);

            column = new DataColumn(COL_LIVESTOCK_CATEGORY_CUSTOM, System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            table.Columns.Add(column);

            column = new DataColumn(COL_REGION_ID, System.Type.GetType("System.Int32"));
            column.AllowDBNull = false;
            table.Columns.Add(column);

            column = new DataColumn(COL_REGION_CUSTOM, System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            table.Columns.Add(column);

            // A NULL mass loads without error here, whereas the excretion-rate table's
            // non-nullable value column would reject it on Rows.Add.
            column = new DataColumn(COL_VALUE, System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            table.Columns.Add(column);

            column = new DataColumn(COL_REMARK, System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            table.Columns.Add(column);
        }

        /// <summary>
        /// Reads the default_animal_mass_3A2 rows of one region with their category and region
        /// names, and leaves the rows in the Added state, in the same way as
        /// FillDefaultExcretionRateData.
        /// </summary>
        public virtual void FillDefaultAnimalMassData(DataTable table, int regionId)
        {
            string cmdText = string.Empty;

            cmdText = string.Format(@"SELECT dam.id, dam.gas_id, dam.livestock_category_id, dam.livestock_category_custom, 
                                           dam.region_id, dam.region_custom, dam.value, dam.remark, lc.category_name AS livestock_category_name, 
                                           r.region_name
                                    FROM ((default_animal_mass_3A2 dam INNER JOIN cl_livestock_category lc ON dam.livestock_category_id = lc.id)
                                          INNER JOIN region r ON dam.region_id = r.region_id)
                                    WHERE dam.region_id = {0}", regionId);
            

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = cmdText;

            table.Clear();

            CmdExecutor.executeReader(cmd,
                (IDataRecord data) =>
                {
                    DataRow tableRow = table.NewRow();

                    dbAnimalMassData2Row(data, tableRow);
                    table.Rows.Add(tableRow);
                });
        }

        private void dbAnimalMassData2Row(IDataRecord source, DataRow target)
        {
            // Same mapping as dbExcretionRateData2Row: the custom texts become "name - custom"
            // when present and the plain name otherwise.
            target[COL_ID] = source[COL_ID];
            target[COL_GAS_ID] = source[COL_GAS_ID];
            target[COL_LIVESTOCK_CATEGORY_ID] = source[COL_LIVESTOCK_CATEGORY_ID];
            target[COL_LIVESTOCK_CATEGORY_CUSTOM] = 
                (source[COL_LIVESTOCK_CATEGORY_CUSTOM] != DBNull.Value) ?
                    string.Format("{0} - {1}", source[COL_LIVESTOCK_CATEGORY_NAME], source[COL_LIVESTOCK_CATEGORY_CUSTOM]) :
                    source[COL_LIVESTOCK_CATEGORY_NAME];
            target[COL_REGION_ID] = source[COL_REGION_ID];
            target[COL_REGION_CUSTOM] = 
                (source[COL_REGION_CUSTOM] != DBNull.Value) ? 
                    string.Format("{0} - {1}", source[COL_REGION_NAME], source[COL_REGION_CUSTOM]) :
                    source[COL_REGION_NAME];
            target[COL_VALUE] = source[COL_VALUE];
            target[COL_REMARK] = source[COL_REMARK];
        }
        // end CUSTOMIZATION 3A3

        //Customization
        public void tableCustomMMSInitialize(DataTable table)
        {
            //Clears table definition.
            table.Columns.Clear();

            // Schema for the MMS grid. default_id is non-null only for rows copied from cl_mms,
            // and selected is a required flag that defaults to false.
            DataColumn column = null;

            column = new DataColumn(ID, System.Type.GetType("System.Int32"));
            table.Columns.Add(column);

            column = new DataColumn("system", System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            table.Columns.Add(column);

            column = new DataColumn("definition", System.Type.GetType("System.String"));
            table.Columns.Add(column);

            column = new DataColumn("default_id", System.Type.GetType("System.Int32"));
            // User-added rows keep default_id as DBNull, which DeleteCustomMMS uses to tell them
            // apart from rows seeded from cl_mms.
            column.DefaultValue = DBNull.Value;
            table.Columns.Add(column);

            column = new DataColumn("selected", System.Type.GetType("System.Boolean"));
            column.AllowDBNull = false;
            column.DefaultValue = false;
            table.Columns.Add(column);
        }

        /// <summary>
        /// First copies every cl_mms row not yet referenced by a default_id of this country into
        /// custom_mms, then loads all custom_mms rows of the country. Example: cl_mms holds ids 1
        /// to 4 and the country already has copies of 1 and 2; rows with default_id 3 and 4 are
        /// added.
        /// </summary>
        public void LoadCustomMMS(DataTable table)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            //creation of missing custom_mms records
            cmdText = "INSERT INTO custom_mms (country_code, system, definition, default_id) ";
            cmdText += "SELECT '" + ShrItems.Country.Code + "', system, definition, id FROM ";
            cmdText += "cl_mms WHERE id NOT IN ";
            cmdText += "(SELECT default_id FROM custom_mms WHERE country_code = '" + ShrItems.Country.Code + "')";
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

            cmdText = "SELECT id, system, definition, default_id, selected ";
            cmdText += "FROM custom_mms ";
            cmdText += "WHERE country_code = '" + ShrItems.Country.Code + "'";
            cmd.CommandText = cmdText;
            
            table.Rows.Clear();
            DataRow tableRow = null;

            // The rows are read after the seeding insert, so the table includes the rows just
            // copied.
            CmdExecutor.executeReader(cmd,
                (IDataRecord data) =>
                {
                    tableRow = table.NewRow();
                    dbCustomMMSData2row(data, tableRow);
                    table.Rows.Add(tableRow);
                });
            table.AcceptChanges();
        }

        private void dbCustomMMSData2row(IDataRecord dbData, DataRow row)
        {
            // id, system and definition fall back to -1 or an empty string. default_id and
            // selected are copied raw, and a NULL selected would break the non-null selected
            // column.
            row[ID] = convertInt32OrDefault(dbData[ID]);
            row["system"] = convertStringOrDefault(dbData["system"]);
            row["definition"] = convertStringOrDefault(dbData["definition"]);
            row["default_id"] = dbData["default_id"];
            row["selected"] = dbData["selected"];
        }

        /// <summary>
        /// Saves MMS rows with the same RowState dispatch and AcceptChanges as
        /// SaveLivestockChanges.
        /// </summary>
        public bool SaveCustomMMSChanges(DataTable table)
        {
            bool retValue = false;
            foreach (DataRow row in table.Rows)
            {
                switch (row.RowState)
                {
                    case DataRowState.Added:
                        AddCustomMMS(row);
                        retValue = true;
                        break;
                    case DataRowState.Deleted:
                        DeleteCustomMMS(row);
                        retValue = true;
                        break;
                    case DataRowState.Modified:
                        UpdateCustomMMS(row);
                        retValue = true;
                        break;
                }
            }
            table.AcceptChanges();
            return retValue;
        }

        public void AddCustomMMS(DataRow row)
        {
            // No default_id is written, so the new row counts as user-added and can be deleted
            // later.
            string cmdText = "INSERT INTO custom_mms (country_code, system, definition, selected) ";
            cmdText += "VALUES (" + Utilities.FormatStringToQueryValue(ShrItems.Country.Code, string.Empty) + ", ";
            cmdText += Utilities.FormatStringToQueryValue(row["system"], "''") + ", ";
            cmdText += Utilities.FormatStringToQueryValue(row["definition"], "NULL") + ", ";
            // The boolean's ToString gives True or False, and that text goes straight into the SQL
            // statement.
            cmdText += row["selected"].ToString() + ")";

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

            //Gets ID of inserted row.
            cmdText = "Select @@Identity FROM custom_mms";

            cmd.CommandText = cmdText;
            object retValue;
            // A null identity leaves row[ID] unchanged. A DBNull identity is stored as -1 by
            // convertInt32OrDefault.
            if ((retValue = CmdExecutor.executeScalar(cmd)) == null)
                return;

            row[ID] = convertInt32OrDefault(retValue);
        }
        public void UpdateCustomMMS(DataRow row)
        {
            // The update is keyed by the current id. Only system, definition and selected are
            // written, and default_id is never changed.
            string cmdText = "UPDATE custom_mms SET ";
            cmdText += "system = " + Utilities.FormatStringToQueryValue(row["system"], "''") + ", ";
            cmdText += "definition = " + Utilities.FormatStringToQueryValue(row["definition"], "NULL") + ", ";
            cmdText += "selected = " + row["selected"].ToString() + " ";
            cmdText += "WHERE id = " + Utilities.FormatNumberToQueryValue(row[ID]);

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        public void DeleteCustomMMS(DataRow row)
        {
            //default MMS records are not deleted.
            if (row["default_id", DataRowVersion.Original] != DBNull.Value)
                return;

            string cmdText = "DELETE FROM custom_mms ";
            cmdText += "WHERE id = " + Utilities.FormatNumberToQueryValue(row[ID, DataRowVersion.Original]);

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

        }

        //Customization
        public void tableRegionsInitialize(DataTable table)
        {
            //Clears table definition.
            table.Columns.Clear();

            // Schema for the custom region grid. The region name is required, temperature defaults
            // to 0.0 and remark defaults to an empty string.
            DataColumn column = null;

            column = new DataColumn(ID, System.Type.GetType("System.Int32"));
            table.Columns.Add(column);

            column = new DataColumn(CUSTOM_REGION, System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            table.Columns.Add(column);

            column = new DataColumn(TEMPERATURE, System.Type.GetType("System.Double"));
            column.DefaultValue = 0.0;
            table.Columns.Add(column);

            column = new DataColumn(REMARK, System.Type.GetType("System.String"));
            column.DefaultValue = string.Empty;
            table.Columns.Add(column);
        }

        public void LoadRegionsTable(DataTable table)
        {
            // Loads only the current country's custom regions, replacing any rows already in the
            // table.
            string cmdText = "SELECT c.id, c.custom_region, c.temperature, c.remark ";
            cmdText += "FROM custom_regions c ";
            cmdText += "WHERE c.country_code = '" + ShrItems.Country.Code + "'";
            
            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = cmdText;

            table.Rows.Clear();
            DataRow row = null;

            CmdExecutor.executeReader(cmd,
                (IDataRecord data) => {
                    row = table.NewRow();
                    dbCustomRegionsData2row(data, row);
                    table.Rows.Add(row);
                });
            table.AcceptChanges();
        }

        private void dbCustomRegionsData2row(IDataRecord dbData, DataRow row)
        {
            // A NULL id becomes -1, NULL text becomes an empty string and a NULL temperature
            // becomes 0, so no column receives DBNull.
            row[ID] = convertInt32OrDefault(dbData[ID]);
            row[CUSTOM_REGION] = convertStringOrDefault(dbData[CUSTOM_REGION]);
            row[TEMPERATURE] = convertDoubleOrDefault(dbData[TEMPERATURE]);
            row[REMARK] = convertStringOrDefault(dbData[REMARK]);
        }

        /// <summary>
        /// Saves region rows with the same RowState dispatch and AcceptChanges as the other save
        /// methods.
        /// </summary>
        public bool SaveRegionsChanges(DataTable table)
        {
            bool retValue = false;
            foreach (DataRow row in table.Rows)
            {
                switch (row.RowState)
                {
                    case DataRowState.Added:
                        AddRegion(row);
                        retValue = true;
                        break;
                    case DataRowState.Deleted:
                        DeleteRegion(row);
                        retValue = true;
                        break;
                    case DataRowState.Modified:
                        UpdateRegion(row);
                        retValue = true;
                        break;
                }
            }
            table.AcceptChanges();
            return retValue;
        }

        public void AddRegion(DataRow row)
        {
            // Inserts the region for the current country, then reads its identity back into
            // row[ID], so later updates and deletes of that row are keyed correctly.
            string cmdText = "INSERT INTO custom_regions (country_code, custom_region, temperature, remark) ";
            cmdText += "VALUES (" + Utilities.FormatStringToQueryValue(ShrItems.Country.Code, string.Empty) + ", ";
            cmdText += Utilities.FormatStringToQueryValue(row[CUSTOM_REGION], "NULL") + ", ";
            cmdText += Utilities.FormatNumberToQueryValue(row[TEMPERATURE]) + ", ";
            cmdText += Utilities.FormatStringToQueryValue(row[REMARK], "''") + ") ";

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

            //Gets ID of inserted row.
            cmdText = "Select @@Identity FROM custom_regions";

            cmd.CommandText = cmdText;
            object retValue;
            // A null identity leaves the row's id unchanged. A DBNull identity becomes -1.
            if ((retValue = CmdExecutor.executeScalar(cmd)) == null)
                return;

            row[ID] = convertInt32OrDefault(retValue);
        }
        public void UpdateRegion(DataRow row)
        {
            // Updates the name, temperature and remark of the row found by its current id. The
            // country code is not changed.
            string cmdText = "UPDATE custom_regions SET ";
            cmdText += "custom_region = " + Utilities.FormatStringToQueryValue(row[CUSTOM_REGION], "") + ", ";
            cmdText += "temperature = " + Utilities.FormatNumberToQueryValue(row[TEMPERATURE]) + ", ";
            cmdText += "remark = " + Utilities.FormatStringToQueryValue(row[REMARK], "''") + " ";
            cmdText += "WHERE id = " + Utilities.FormatNumberToQueryValue(row[ID]);

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        public void DeleteRegion(DataRow row)
        {
            string cmdText = "DELETE FROM custom_regions ";
            // The original id is used because a Deleted row's current values cannot be read.
            cmdText += "WHERE id = " + Utilities.FormatNumberToQueryValue(row[ID, DataRowVersion.Original]);

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

        }

        public static void CopyLivestock(int srcInventoryId, int targetInventoryId)
        {
            // As a static method it takes its executor and factory straight from DatabaseManager
            // and shares only LivestockCopyIds with the instance methods. Five commands are used
            // because readers stay open while other statements run: cmdInsert runs inside the
            // livestock reader, cmdAnimals reads inside the regions reader, and cmdMMS runs inside
            // the animals reader.
            CommandExecutor cmdExecutor = DatabaseManager.Instance.CommandExecutor;
            ICommandFactory cmdFactory = DatabaseManager.Instance.CommandFactory;
            DbCommand cmdSelect = cmdFactory.getDbCommand();
            DbCommand cmdInsert = cmdFactory.getDbCommand();
            DbCommand cmdRegions = cmdFactory.getDbCommand();
            DbCommand cmdAnimals = cmdFactory.getDbCommand();
            DbCommand cmdMMS = cmdFactory.getDbCommand();

            string query = string.Empty;
            string cmdText = string.Empty;

            LivestockCopyIds.Clear();

            //copy rows from livestock to new inventory year
            query = "SELECT id, inventory_id, country_code, livestock_category_id, livestock_type_id, amount, mass, excretion_rate, remark ";
            // Every livestock row of the source inventory is copied, whatever its country, since
            // this query has no country filter.
            query += "FROM livestock WHERE inventory_id = " + srcInventoryId.ToString();
            cmdSelect.CommandText = query;

            cmdExecutor.executeReader(cmdSelect,
                rd =>
                {
                    // Updating first covers target rows that already exist, such as the blank rows
                    // AddLivestock creates for every inventory year. A row is matched by
                    // inventory, country, category and type.
                    query = "UPDATE livestock SET ";
                    query += "amount = " + Utilities.FormatNumberToQueryValue(rd[AMOUNT]) + ", ";
                    query += "mass = " + Utilities.FormatNumberToQueryValue(rd[MASS]) + ", ";
                    query += "excretion_rate = " + Utilities.FormatNumberToQueryValue(rd[EXCRETION_RATE]) + ", ";
                    query += "remark = " + Utilities.FormatStringToQueryValue(rd[REMARK], "''") + " ";
                    query += "WHERE ";
                    query += "inventory_id = " + targetInventoryId.ToString() + " AND ";
                    query += "country_code = '" + rd["country_code"].ToString() + "' AND ";
                    query += "livestock_category_id = " + rd["livestock_category_id"].ToString() + " AND ";
                    query += "livestock_type_id = " + rd[LIVESTOCK_TYPE_ID].ToString();

                    cmdInsert.CommandText = query;

                    int copiedId = -1;
                    // Zero affected rows means the target has no matching row, so one is inserted
                    // with the source values. Otherwise the existing row's id is looked up.
                    if (cmdExecutor.executeNonQuery(cmdInsert) == 0)
                    {
                        query = "INSERT INTO livestock (inventory_id, country_code, livestock_category_id, livestock_type_id, amount, mass, excretion_rate, remark) VALUES (";
                        
                        // If the source country code is null, the fallback literal given here is
                        // written instead.
                        query += targetInventoryId.ToString() + ", " + Utilities.FormatStringToQueryValue(rd["country_code"], "'000'") + ", ";
                        query += rd["livestock_category_id"].ToString() + ", " + rd[LIVESTOCK_TYPE_ID].ToString() + ", ";
                        query += Utilities.FormatNumberToQueryValue(rd[AMOUNT]) + ", " + Utilities.FormatNumberToQueryValue(rd[MASS]) + ", ";
                        query += Utilities.FormatNumberToQueryValue(rd[EXCRETION_RATE]) + ", " + Utilities.FormatStringToQueryValue(rd["remark"], "''") + ")";
                        cmdInsert.CommandText = query;
                        cmdExecutor.executeNonQuery(cmdInsert);

                        //get ID of inserted record
                        query = "SELECT @@IDENTITY FROM livestock";

                        cmdInsert.CommandText = query;
                        // The (int) cast expects the identity value to come back as a boxed Int32.
                        copiedId = (int)cmdExecutor.executeScalar(cmdInsert);
                    }
                    else
                    {
                        query = "SELECT id FROM livestock WHERE ";
                        query += "inventory_id = " + targetInventoryId.ToString() + " AND ";
                        query += "country_code = '" + rd["country_code"].ToString() + "' AND ";
                        query += "livestock_category_id = " + rd["livestock_category_id"].ToString() + " AND ";
                        query += "livestock_type_id = " + rd[LIVESTOCK_TYPE_ID].ToString();
                        cmdInsert.CommandText = query;
                        // The id of the row just updated is read with the same four-column match.
                        // If several rows match, ExecuteScalar returns the first one.
                        copiedId = (int)cmdExecutor.executeScalar(cmdInsert);
                    }

                    // Example: source livestock 10 copied to target row 57 stores 10 -> 57, and
                    // the animal copy below uses this to point at 57.
                    LivestockCopyIds.Add((int)rd[ID], copiedId);
                });

            //copy rows from worksheet_3A_regions
            
            object retValue = null;
            // These are captured by the nested callbacks and set again for every copied region and
            // animal row.
            int regionId = -1;
            int animalId = -1;

            // Every worksheet_3A_regions row of the source inventory is read, for every country.
            cmdText = String.Format(@"SELECT w_r.record_id, w_r.country_code, w_r.custom_region_id, w_r.ipcc_code, documentation
					  FROM worksheet_3A_regions w_r
					  WHERE inventory_id = {0}", srcInventoryId.ToString());
            cmdRegions.CommandText = cmdText;

            cmdExecutor.executeReader(cmdRegions,
                regionData =>
                {
                    //insert row to worksheet_3A_regions
                    cmdText = String.Format(@"INSERT INTO worksheet_3A_regions (inventory_id, country_code, ipcc_code, custom_region_id, documentation)
						  VALUES ({0}, {1}, {2}, {3}, {4})",
                            targetInventoryId.ToString(),
                            Utilities.FormatStringToQueryValue(regionData["country_code"], string.Empty),
                            Utilities.FormatStringToQueryValue(regionData[COL_IPCC_CODE], string.Empty),
                            Utilities.FormatNumberToQueryValue(regionData["custom_region_id"]),
                            Utilities.FormatStringToQueryValue(regionData["documentation"], "NULL"));
                    // The copied region keeps its country, ipcc_code, custom region and
                    // documentation, and only the inventory id changes.
                    cmdAnimals.CommandText = cmdText;
                    cmdExecutor.executeNonQuery(cmdAnimals);

                    //get ID of inserted row
                    cmdText = "SELECT @@Identity FROM worksheet_3A_regions";
                    
                    cmdAnimals.CommandText = cmdText;
                    retValue = cmdExecutor.executeScalar(cmdAnimals);

                    if (retValue == null || retValue == DBNull.Value)
                        throw new ArgumentNullException("Unable to find ID of record inserted to the worksheet_3A_regions");

                    // The new region id becomes the ws3A_region_id of the animal rows copied
                    // below.
                    regionId = Convert.ToInt32(retValue);

                    cmdText = String.Format(@"SELECT w_a.record_id, w_a.ws3A_region_id, w_a.livestock_id, w_a.livestock_amount, w_a.documentation
						  FROM worksheet_3A_animals w_a
						  WHERE w_a.ws3A_region_id = {0}", regionData["record_id"]);
                    // The animals are found by the source region's record_id, so each new region
                    // gets copies of only its own source animals.
                    cmdAnimals.CommandText = cmdText;

                    //copy rows from worksheet_3A_animals - same region, updated animal ID to new one
                    cmdExecutor.executeReader(cmdAnimals,
                        animalData =>
                        {
                            // The livestock id is translated through LivestockCopyIds. The indexer
                            // throws KeyNotFoundException if an animal refers to livestock that is
                            // not in the source inventory.
                            cmdText = String.Format(@"INSERT INTO worksheet_3A_animals (ws3A_region_id, livestock_id, livestock_amount, documentation)
							  VALUES ({0}, {1}, {2}, {3})",
                                regionId,
                                LivestockCopyIds[(int)animalData[LIVESTOCK_ID]],
                                Utilities.FormatNumberToQueryValue(animalData["livestock_amount"]),
                                Utilities.FormatStringToQueryValue(animalData["documentation"], "NULL"));
                            cmdMMS.CommandText = cmdText;
                            cmdExecutor.executeNonQuery(cmdMMS);

                            //get ID of inserted row
                            cmdText = "SELECT @@Identity FROM worksheet_3A_animals";
                            cmdMMS.CommandText = cmdText;
                            retValue = cmdExecutor.executeScalar(cmdMMS);

                            if (retValue == null || retValue == DBNull.Value)
                                throw new ArgumentNullException("Unable to find ID of record inserted to the worksheet_3A_animals");

                            // The new animal id becomes the animal_id of the mms rows copied next.
                            animalId = Convert.ToInt32(retValue);

                            //copy rows from worksheet_3A_mms - same animal, updated to new one
                            cmdText = String.Format(@"INSERT INTO worksheet_3A_mms (animal_id, custom_mms_id, fract_manure, fract_loss, n_bedding_ms, documentation)
							  SELECT {1}, custom_mms_id, fract_manure, fract_loss, n_bedding_ms, documentation
							  FROM worksheet_3A_mms
							  WHERE animal_id = {0}", animalData["record_id"], animalId);
                            // An INSERT ... SELECT copies all mms rows of the source animal ({0})
                            // under the new animal ({1}). custom_mms_id is kept as is, since
                            // custom_mms rows are not tied to an inventory.
                            cmdMMS.CommandText = cmdText;
                            cmdExecutor.executeNonQuery(cmdMMS);
                        }
                    );

                }
            );

        }

        /// <summary>
        /// Turns an imported number into SQL literal text. Null, empty and the text NULL pass
        /// through unchanged. Anything else is parsed with invariant culture and written back in
        /// round-trip form. Example: "1e3" gives "1000" and "2.50" gives "2.5", while "1,5" throws
        /// FormatException because NumberStyles.Float does not allow group separators.
        /// </summary>
        private static string toNumericQueryLiteral(string value)
        {
            if (string.IsNullOrEmpty(value) || value == "NULL")
                return value;
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
        }

        private double convertDoubleOrDefault(object value)
        {
            // DBNull becomes 0, which is also the temperature column's default for new rows.
            if (value == DBNull.Value)
                return 0;
            return Convert.ToDouble(value);
        }
        private int convertInt32OrDefault(object value)
        {
            // DBNull becomes -1, a value no identity id takes.
            if (value == DBNull.Value)
                return -1;
            return Convert.ToInt32(value);
        }
        private bool convertBoolOrDefault(object value)
        {
            // DBNull becomes true rather than false.
            if (value == DBNull.Value)
                return true;
            return Convert.ToBoolean(value);
        }
        private string convertStringOrDefault(object value)
        {
            // DBNull becomes an empty string, matching the empty-string defaults of the remark and
            // name columns.
            if (value == DBNull.Value)
                return string.Empty;
            return Convert.ToString(value);
        }
    }
}
