/*
 * Keeps the rows of categories 2.B.9.a and 2.B.9.b in the worksheet_2B9ab table. Each row holds a
 * gas, a production type, a produced amount, an emission factor, two notation keys and
 * documentation. The overrides plug into the AWorksheet base: InitializeIpccDataTable defines the
 * grid table and its row identifier, FillWorksheetData loads the rows, and AddRow, ModifyRow and
 * DeleteRow write grid edits back by record_id. Other methods copy a whole inventory, export rows
 * to XML and import them again in the same field order, and total SUM(produced * ef_value) per gas
 * for reports. Most queries read the current inventory, IPCC category and GWP type from ShrItems,
 * so those must be set before these methods run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    /// <summary>
    /// Represents worksheet 2.B.9.a and 2.B.9.b.
    /// </summary>
    class ws2B9ab : AWorksheet, 
        IListUsedGases
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ws2B9ab"/> class.
        /// </summary>
        /// <param name="worksheetName">Name of the worksheet.</param>
        /// <param name="xmlElementName">Name of the XML element.</param>
        public ws2B9ab(string worksheetName, string xmlElementName) :
            base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// Initializes the inventory worksheet data.
        /// </summary>
        /// <param name="inventory">The inventory.</param>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            // NOTE: Nothing to do here, since table 2.B.9.a/b is being left blank
            //       for initial reporting.
        }

        /// <summary>
        /// Initializes the inventory uncertainty activity data.
        /// </summary>
        /// <param name="inventory">The inventory.</param>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            // Seeds one uncertainty_ad row for each of the two categories, both with lower bound
            // -1 and upper bound 1, keyed by inventory, code and WorksheetName. No emission-factor
            // uncertainty rows are seeded here.
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            // uncertainty_ad
            cmdText = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            // For inventory 7 this yields "VALUES (7, '2.B.9.a', '<worksheet name>', -1, 1)". The
            // id and the name are pasted into the text, so the command carries no parameters.
            cmdText += inventory.InventoryId + ", '2.B.9.a', '" + WorksheetName + "', -1, 1)";
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

            // The same command object is reused. Only its CommandText changes, because neither
            // insert adds parameters.
            cmdText = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            cmdText += inventory.InventoryId + ", '2.B.9.b', '" + WorksheetName + "', -1, 1)";
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }      

        /// <summary>
        /// Initializes the inventory uncertainty emission factor data.
        /// </summary>
        /// <param name="inventory">The inventory.</param>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary>
        /// Copies the worksheet activity and emission data.
        /// </summary>
        /// <param name="sourceInventory">The source inventory.</param>
        /// <param name="targetInventory">The target inventory.</param>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(
            Inventory sourceInventory, Inventory targetInventory)
        {
            // Copies every worksheet_2B9ab row of the source inventory, for both categories at
            // once, since there is no ipcc_code filter. record_id is left out of the column list,
            // so copied rows don't carry the source ids.
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            // Copy activity and emission data from source to target inventory.
            cmdText = "INSERT INTO worksheet_2B9ab (inventory_id, ipcc_code, gas_id, prod_type, produced, ";
            cmdText += "ef_value, a_nk, e_nk, documentation) ";
            // The target id goes into the SELECT as a literal, so every copied row is stamped with
            // the target inventory while all other fields come from the source row.
            cmdText += "SELECT " + targetInventory.InventoryId + ",ipcc_code, gas_id, prod_type, ";
            cmdText += "produced, ef_value, a_nk, e_nk, documentation ";
            cmdText += "FROM worksheet_2B9ab WHERE ";
            cmdText += "inventory_id = " + sourceInventory.InventoryId;

            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Copies the inventory uncertainty activity data.
        /// </summary>
        /// <param name="sourceInventory">The source inventory.</param>
        /// <param name="targetInventory">The target inventory.</param>
        protected override void CopyInventoryUncertaintyActivityData(
            Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            // Copies only the uncertainty_ad rows for the two 2.B.9 codes under this worksheet
            // name. Rows that other worksheets keep in the same table stay untouched.
            cmdText = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) ";
            cmdText += "SELECT " + targetInventory.InventoryId + ", ipcc_code, worksheet, ";
            cmdText += "ad_u_lower, ad_u_upper ";
            cmdText += "FROM uncertainty_ad WHERE ";
            cmdText += "inventory_id = " + sourceInventory.InventoryId + " AND ";
            cmdText += "ipcc_code IN ('2.B.9.a', '2.B.9.b') AND ";
            cmdText += "worksheet = '" + WorksheetName + "'";

            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Copies the inventory uncertainty emission data.
        /// </summary>
        /// <param name="sourceInventory">The source inventory.</param>
        /// <param name="targetInventory">The target inventory.</param>
        protected override void CopyInventoryUncertaintyEFData(
            Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            // Same filter as the activity copy, but over uncertainty_ef. Nothing is seeded there
            // for this worksheet, so only rows already present in the source inventory are copied.
            cmdText = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) ";
            cmdText += "SELECT " + targetInventory.InventoryId + ", ipcc_code, worksheet, gas_id, ";
            cmdText += "ef_u_lower, ef_u_upper ";
            cmdText += "FROM uncertainty_ef WHERE ";
            cmdText += "inventory_id = " + sourceInventory.InventoryId + " AND ";
            cmdText += "ipcc_code IN ('2.B.9.a', '2.B.9.b') AND ";
            cmdText += "worksheet = '" + WorksheetName + "'";

            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Initializes the IPCC data table.
        /// </summary>
        /// <param name="ipccDataTable">The IPCC data table.</param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows are cleared before columns because the whole schema is rebuilt on each call.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn dataColumn = null;

            // Rows are identified by prod_type, labelled with ProdType, and by gas_id, labelled
            // with GasEmitted. Both labels depend on the current IPCC category.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<string, string>(ipccDataTable.TableName,
                    "prod_type", this.ProdType, "prod_type", true));
            RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<Gas, short>(ipccDataTable.TableName,
                    "gas_id", this.GasEmitted, "gas_id", false));

            // The list is emptied before the two adds below, so index 0 is always produced and
            // index 1 is always the emission factor when the parent link is set.
            this.Parameters.Clear();

            // record_id; hidden field
            dataColumn = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            // Nullable because a row typed into the grid has no id until AddRow reads it back from
            // the database.
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            // gas_id; hidden field
            dataColumn = new DataColumn("gas_id", System.Type.GetType("System.Int16"));
            dataColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(dataColumn);

            // prod_type
            dataColumn = new DataColumn("prod_type", System.Type.GetType("System.String"));
            dataColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(dataColumn);

            // produced
            dataColumn = new DataColumn("produced", typeof(System.Double));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            // Registers produced as activity data, labelled by Produced and tied to the a_nk
            // notation-key column.
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    dataColumn, this.Produced, ParameterType.ActivityData, "a_nk"));

            // emission_factor
            dataColumn = new DataColumn("emission_factor", typeof(double));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            // Built from the table name and the database column ef_value rather than from the
            // DataColumn, whose name is emission_factor. FillWorksheetData, AddRow and ModifyRow
            // map between the two names.
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    dataColumn.Table.TableName, "ef_value", 
                    this.EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            // Makes the emission factor depend on produced. Reordering or inserting adds above
            // this line would link the wrong parameters.
            this.Parameters[1].ParentParameter = this.Parameters[0];

            // documentation
            dataColumn = new DataColumn("documentation", System.Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            // a_nk, e_nk
            dataColumn = new DataColumn("a_nk", System.Type.GetType("System.String"));
            // Non-null with an empty default, so a new grid row gets "" as its notation key.
            // AddRow then stores that value as text.
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("e_nk", System.Type.GetType("System.String"));
            // Same rule as a_nk: never null, empty by default.
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);
        }      
        
        /// <summary>
        /// Fills the worksheet data.
        /// </summary>
        /// <param name="ipccDataTable">The IPCC data table.</param>
        protected override void FillWorksheetData(
            IpccDataTable ipccDataTable)
        {
            DbCommand cmd;
            // Reloads the grid table from worksheet_2B9ab for the current inventory and the
            // current IPCC category only.
            cmd = CmdFactory.getDbCommand();
            string commandText;
            commandText = "";

            // Clearing first keeps a reload from appending duplicates of rows already shown.
            ipccDataTable.Clear();

            try
            {
                commandText = "SELECT record_id, gas_id, prod_type, produced, ef_value, a_nk, e_nk, documentation ";
                commandText += "FROM worksheet_2B9ab WHERE ";
                commandText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
                commandText += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";

                cmd.CommandText = commandText;

                CmdExecutor.executeReader(cmd, rd =>
                {
                    // Rows whose gas has no GWP value under the current GwpType are left out of
                    // the grid. They remain in the database and are still reached by the copy,
                    // export and used-gas queries. The cast requires gas_id to come back as Int16.
                    if (!ShrItems.GwpType.HasGwpValue((short)rd["gas_id"]))
                        return;
                    
                    DataRow row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["gas_id"] = rd["gas_id"];
                    row["prod_type"] = rd["prod_type"];
                    row["produced"] = rd["produced"];
                    // The database column ef_value feeds the grid column emission_factor.
                    row["emission_factor"] = rd["ef_value"];
                    row["a_nk"] = rd["a_nk"];
                    row["e_nk"] = rd["e_nk"];
                    row["documentation"] = rd["documentation"];
                    ipccDataTable.Rows.Add(row);
                });
            }
            catch (Exception err)
            {
                throw err;
            }
        }  

        /// <summary>
        /// Adds the row to the worksheet table.
        /// </summary>
        /// <param name="row">The row.</param>
        protected override void AddRow(DataRow row)
        {
            string commandText = "";

            // Inserts the new grid row, with the inventory id and IPCC code written into the text
            // and every grid field passed as a parameter. Afterwards it reads an id back into the
            // row so ModifyRow and DeleteRow can find it later.
            DbCommand cmd = CmdFactory.getDbCommand();
            commandText = "INSERT INTO worksheet_2B9ab (inventory_id, ipcc_code, gas_id, prod_type, ";
            commandText += "produced, ef_value, a_nk, e_nk, documentation) VALUES (";
            commandText += ShrItems.CurrentInventory.InventoryId + ", ";

            commandText += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            commandText += "@gas_id, @prod_type, @produced, @ef_value, @a_nk, @e_nk, @documentation)";

            AddParameter(cmd, "@gas_id", row["gas_id"]);
            // Apostrophes in the production type are stored as backticks, so "line's A" is saved
            // as "line`s A". ModifyRow applies the same replacement.
            AddParameter(cmd, "@prod_type", row["prod_type"].ToString().Replace("'", "`"));
            AddParameter(cmd, "@produced", row["produced"]);
            AddParameter(cmd, "@ef_value", row["emission_factor"]);
            // DBNull.ToString() is an empty string, so a missing notation key is stored as ""
            // rather than NULL.
            AddParameter(cmd, "@a_nk", row["a_nk"].ToString());
            AddParameter(cmd, "@e_nk", row["e_nk"].ToString());
            // Documentation keeps NULL when empty instead of being turned into "", which the XML
            // export later writes as a nil element.
            if (row["documentation"] == DBNull.Value)
            {
                AddParameter(cmd, "@documentation", DBNull.Value);
            }
            else
            {
                AddParameter(cmd, "@documentation", row["documentation"].ToString());
            }

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);

            // Parameters are dropped so the follow-up SELECT runs without the insert's values
            // attached.
            cmd.Parameters.Clear();
            // Takes the highest record_id in the table named by WorksheetName as the id of the row
            // just inserted.
            commandText = "SELECT MAX(record_id) FROM " + WorksheetName;
            cmd.CommandText = commandText;
            // The direct (int) cast needs the scalar to come back boxed as Int32.
            row["record_id"] = (int)CmdExecutor.executeScalar(cmd);
        }

        /// <summary>
        /// Updates the row from the worksheet table.
        /// </summary>
        /// <param name="row">The row.</param>
        protected override void ModifyRow(DataRow row)
        {
            string commandText = "";

            // Rewrites every editable field of the row identified by record_id. inventory_id and
            // ipcc_code are never changed, so a row can't move between inventories or categories.
            DbCommand cmd = CmdFactory.getDbCommand();
            commandText = "UPDATE worksheet_2B9ab SET ";

            commandText += "gas_id = @gas_id, ";
            commandText += "prod_type = @prod_type, ";
            commandText += "produced = @produced, ";
            commandText += "ef_value = @ef_value, ";
            commandText += "a_nk = @a_nk, ";
            commandText += "e_nk = @e_nk, ";
            commandText += "documentation = @documentation ";
            commandText += "WHERE record_id = @record_id";

            AddParameter(cmd, "@gas_id", row["gas_id"]);
            // Value conversions match AddRow: backticks for apostrophes, and "" for null notation
            // keys.
            AddParameter(cmd, "@prod_type", row["prod_type"].ToString().Replace("'", "`"));
            AddParameter(cmd, "@produced", row["produced"]);
            AddParameter(cmd, "@ef_value", row["emission_factor"]);
            AddParameter(cmd, "@a_nk", row["a_nk"].ToString());
            AddParameter(cmd, "@e_nk", row["e_nk"].ToString());
            if (row["documentation"] == DBNull.Value)
            {
                AddParameter(cmd, "@documentation", DBNull.Value);
            }
            else
            {
                AddParameter(cmd, "@documentation", row["documentation"].ToString());
            }
            // Added last to follow the position of @record_id in the text. This keeps the binding
            // right for providers that bind parameters by position rather than by name.
            AddParameter(cmd, "@record_id", row["record_id"]);

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Adds a parameter with the given name and value to the command.
        /// </summary>
        private static void AddParameter(DbCommand cmd, string name, object value)
        {
            // A C# null becomes DBNull.Value, so the provider sends SQL NULL. For example, a null
            // produced value is stored as NULL instead of failing. Any other value is passed
            // through unchanged.
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            cmd.Parameters.Add(parameter);
        }

        /// <summary>
        /// Deletes the row from the worksheet table.
        /// </summary>
        /// <param name="row">The row.</param>
        protected override void DeleteRow(DataRow row)
        {
            string commandText = "";

            // Deletes by record_id only, without an inventory filter.
            DbCommand cmd = CmdFactory.getDbCommand();

            commandText = "DELETE FROM " + WorksheetName + " WHERE ";
            // The Original version is read because a row already marked Deleted throws when its
            // Current values are accessed.
            commandText += "record_id = " + row["record_id", DataRowVersion.Original].ToString();

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Initializes the EF table.
        /// </summary>
        /// <param name="efTable">The ef table.</param>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // Defines the read-only default-factor lookup table: a technology name and its factor,
            // shown with fixed captions.
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn dataColumn = null;

            // technology
            dataColumn = new DataColumn("technology",
                            System.Type.GetType("System.String"));
            dataColumn.Caption = "Technology";
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);

            // emission_factor
            dataColumn = new DataColumn("ef_value",
                            System.Type.GetType("System.Double"));
            // The caption carries an embedded "\n\r" break so the unit text appears under the
            // column title.
            dataColumn.Caption = "Emission Factor\n\r(kg HFC-23/kg HCFC-22 produced)";
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Fills the EF table.
        /// </summary>
        /// <param name="efTable">The ef table.</param>
        /// <param name="param">The param.</param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd;
            // Loads default factors for the code in param from default_ef_2B9. ORDER BY ef_id
            // keeps the listing in a stable order from call to call.
            cmd = CmdFactory.getDbCommand();

            try
            {
                efTable.Clear();

                string commandText;
                commandText = "SELECT technology, ef_value ";
                commandText += "FROM default_ef_2B9 WHERE ";
                commandText += "ipcc_code = '" + param.IpccCode + "' ";
                commandText += "ORDER BY ef_id";

                cmd.CommandText = commandText;

                CmdExecutor.executeReader(cmd, rd =>
                {
                    DataRow row = efTable.NewRow();
                    row["technology"] = rd["technology"];
                    row["ef_value"] = rd["ef_value"];
                    efTable.Rows.Add(row);
                });
            }
            catch (Exception err)
            {
                throw err;
            }
        }   

        /// <summary>
        /// Computes the emissions.
        /// </summary>
        /// <param name="inventoryYear">The inventory year.</param>
        /// <param name="ipccCodeList">The IPCC code list.</param>
        /// <param name="gasId">The gas id.</param>
        /// <returns></returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd;
            // Totals produced * ef_value for one gas over every inventory whose year equals
            // inventoryYear, joined by year rather than by the current inventory. Only codes in
            // ipccCodeList whose gas is assigned to this worksheet in ipcc_gas_ass are included.
            cmd = CmdFactory.getDbCommand();
            string commandText = "";

            try
            {
                Emission em = null;

                // Rows with a NULL produced or ef_value give a NULL product, which SUM ignores.
                // Grouping by unit and e_nk yields one result row per unit and notation-key pair.
                commandText = "SELECT SUM(a.produced * a.ef_value) as emissions, c.em_unit_id, a.e_nk AS e_nk ";
                commandText += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                commandText += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                commandText += "c.worksheet = '" + WorksheetName + "' AND ";
                commandText += "b.[year] = " + inventoryYear + " AND ";
                // GetQueryFromIpccList supplies the contents of the IN list.
                commandText += "a.ipcc_code IN ( " + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                commandText += "a.gas_id = " + gasId + " ";
                commandText += "GROUP BY c.em_unit_id, a.e_nk";

                cmd.CommandText = commandText;

                CmdExecutor.executeReader(cmd, rd =>
                {
                    // Each group row becomes an Emission and is folded into em with the Emission
                    // addition operator.
                    em += new Emission(gasId, rd);
                });

                // With no matching rows em stays null, and a zero emission in "Gg" is returned
                // instead.
                return (em != null) ? em : new Emission(gasId, 0.0, "Gg");
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Returns one Activity per worksheet row with the given code in any inventory of
        /// inventoryYear. Each Activity carries prod_type as the description, produced as the
        /// amount, the unit from ipcc_worksheet_ass and a_nk. The list is empty when nothing
        /// matches.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            List<Activity> actList = new List<Activity>();

            string cmdText = "SELECT ws.prod_type AS description, ws.produced AS activity, ";
            cmdText += "ipccws.activity_unit_id, ws.a_nk ";
            cmdText += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            cmdText += "WHERE ";
            cmdText += "ws.inventory_id = i.inventory_id AND ";
            cmdText += "i.year = " + inventoryYear + " AND ";
            cmdText += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            cmdText += "ipccws.ipcc_code = ws.ipcc_code AND ";
            cmdText += "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = cmdText;
            CmdExecutor.executeReader(cmd, data =>
            {
                actList.Add(new Activity(data));
            });

            return actList;
        }

        /// <summary>
        /// Fills the data set with inventory worksheet data.
        /// </summary>
        /// <param name="xmlRootElement">The XML root element.</param>
        /// <param name="ipccCode">The IPCC code.</param>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement;
            XmlElement xmlWorksheetElement;
            XmlElement xmlFieldElement;

            // Writes one record element per worksheet row, each wrapping a worksheet2B9ab element.
            // Its fields come in a fixed order: ipccCode, gasId, productionType, produced,
            // emissionFactor, adNotationKey, emNotationKey, documentation. SaveXmlRecord reads
            // them back in that same order.
            DbCommand cmd = CmdFactory.getDbCommand();
            // The XML Schema instance namespace, used for the nil attribute on empty nullable
            // fields.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string cmdText = "SELECT gas_id, prod_type, produced, ef_value, a_nk, e_nk, documentation ";
            cmdText += "FROM worksheet_2B9ab WHERE ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            cmdText += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = cmdText;

            CmdExecutor.executeReader(cmd, rd =>
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B9ab");

                xmlFieldElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlFieldElement.InnerText = ipccCode;
                xmlWorksheetElement.AppendChild(xmlFieldElement);

                xmlFieldElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlFieldElement.InnerText = rd["gas_id"].ToString();
                xmlWorksheetElement.AppendChild(xmlFieldElement);

                xmlFieldElement = xmlRootElement.OwnerDocument.CreateElement("productionType");
                xmlFieldElement.InnerText = rd["prod_type"].ToString();
                xmlWorksheetElement.AppendChild(xmlFieldElement);

                xmlFieldElement = xmlRootElement.OwnerDocument.CreateElement("produced");
                if (rd["produced"] != DBNull.Value)
                {
                    // Culture-invariant text keeps a value such as 1234.5 from being written as
                    // "1234,5", which ToSqlNumber would reject on import.
                    xmlFieldElement.InnerText = Utilities.ToCultureInvariantString(rd["produced"]);
                }
                else
                {
                    // A NULL produced value becomes an empty element marked nil="true" instead of
                    // an empty string, so the import can restore NULL.
                    xmlFieldElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlFieldElement);

                xmlFieldElement = xmlRootElement.OwnerDocument.CreateElement("emissionFactor");
                if (rd["ef_value"] != DBNull.Value)
                {
                    xmlFieldElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
                }
                else
                {
                    xmlFieldElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlFieldElement);

                xmlFieldElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // Notation keys are written as plain text. An empty key gives an empty element,
                // not a nil one.
                xmlFieldElement.InnerText = rd["a_nk"].ToString();
                xmlWorksheetElement.AppendChild(xmlFieldElement);

                xmlFieldElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlFieldElement.InnerText = rd["e_nk"].ToString();
                xmlWorksheetElement.AppendChild(xmlFieldElement);

                xmlFieldElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                {
                    // The direct string cast is reached only after the DBNull check above.
                    xmlFieldElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    xmlFieldElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlFieldElement);
                xmlRecordElement.AppendChild(xmlWorksheetElement);
                // Every record is appended straight under the root element.
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Saves XML record file to the inventory
        /// </summary>
        /// <param name="xmlRecord">XML data record</param>
        /// <param name="ipccList">List of IPCC categories to import</param>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            // Reads one exported record and inserts it into the current inventory as a literal SQL
            // statement. Text is quoted with apostrophes doubled, and numbers are checked by
            // ToSqlNumber. Records whose code isn't in ipccList are skipped before any insert.
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            // ipccCode
            xmlRecord.ReadToFollowing("ipccCode");
            // ReadToFollowing only moves forward, so the fields must be read in the export's
            // order. Reading one out of order would skip past the others.
            string ipccCode = xmlRecord.ReadString();

            // search the ipccList for a matching ipcc code. If the ipcc code does not exists,
            // no need to process the record
            if (!ipccList.Contains(ipccCode))
                return;

            // The callback fires only for accepted codes and before the insert runs.
            handleIpccCode(ipccCode);

            // Doubling apostrophes keeps the quoted literal intact: a'b becomes 'a''b'.
            ipccCode = "'" + ipccCode.Replace("'", "''") + "'";

            // gase id (numeric)
            xmlRecord.ReadToFollowing("gasId");
            // A non-numeric gasId turns into NULL in the insert.
            string gasId = ToSqlNumber(xmlRecord.ReadString());

            // product type
            xmlRecord.ReadToFollowing("productionType");
            string prodType = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // produced (nullable)
            string produced;
            xmlRecord.ReadToFollowing("produced");
            // The nil attribute is checked before ReadString, so a nil element yields NULL rather
            // than an empty value.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                produced = "NULL";
            else
                produced = ToSqlNumber(xmlRecord.ReadString());

            // ef value (nullable)
            string ef_value;
            xmlRecord.ReadToFollowing("emissionFactor");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                ef_value = "NULL";
            else
                ef_value = ToSqlNumber(xmlRecord.ReadString());

            // a_nk
            xmlRecord.ReadToFollowing("adNotationKey");
            // Notation keys are never nil in the export, so they are always quoted text, possibly
            // ''.
            string a_nk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // e_nk
            xmlRecord.ReadToFollowing("emNotationKey");
            string e_nk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // documentation (nullable)
            string documentation;
            xmlRecord.ReadToFollowing("documentation");
            // Documentation follows the same nil rule as the numeric fields but is quoted when
            // present.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = "NULL";
            else
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            cmdText = "INSERT INTO worksheet_2B9ab (inventory_id, ipcc_code, gas_id, prod_type, ";
            cmdText += "produced, ef_value, a_nk, e_nk, documentation) VALUES (";
            // The inventory comes from ShrItems, not from the file, so imported rows always join
            // the current inventory.
            cmdText += ShrItems.CurrentInventory.InventoryId + ", ";
            cmdText += ipccCode + ", " + gasId + ", " + prodType + ", " + produced + ", ";
            cmdText += ef_value + ", " + a_nk + ", " + e_nk + ", ";
            cmdText += documentation + ")";

            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Returns the value if it is a number, otherwise NULL.
        /// </summary>
        /// <param name="value">The value.</param>
        private static string ToSqlNumber(string value)
        {
            // Returns the trimmed original text when it parses as an invariant-culture double, and
            // "NULL" otherwise. " 12.5 " gives "12.5", "1e3" stays "1e3", and "1,5" fails because
            // Float styles allow no thousands separator, so it gives "NULL". A null input also
            // gives "NULL".
            double number;
            if (value != null &&
                double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return value.Trim();
            return "NULL";
        }

        /// <summary>
        /// Compute emissions for each records
        /// </summary>
        /// <param name="row">DataRow</param>
        /// <param name="year">Inventory year</param>
        /// <param name="ipccAggList">List of IPCC to compute</param>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Sums produced * ef_value for the current inventory in the given year, per unit, gas
            // and gas group, over codes in ipccAggList.Query. Each total is then added into one
            // column of the summary row. The column and unit depend on the gas group and on
            // Is96Mapping.
            DbCommand cmd = CmdFactory.getDbCommand();

            string commandText = "SELECT SUM(a.produced * a.ef_value) as emissions, d.em_unit_id, ";
            commandText += "a.gas_id, b.gas_group_id ";
            commandText += "FROM worksheet_2B9ab a, gas b, inventory c, ipcc_gas_ass d WHERE ";
            commandText += "a.inventory_id = c.inventory_id AND ";
            commandText += "d.ipcc_code = a.ipcc_code AND ";
            commandText += "d.gas_id = a.gas_id AND ";
            commandText += "d.worksheet = '" + WorksheetName + "' AND ";
            commandText += "c.[year] = " + year + " AND ";
            commandText += "b.gas_id = a.gas_id AND ";
            commandText += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            commandText += "a.ipcc_code IN (" + ipccAggList.Query + ") ";
            commandText += "GROUP BY d.em_unit_id, a.gas_id, b.gas_group_id";

            cmd.CommandText = commandText;
            string rowKey = "";
            CmdExecutor.executeReader(cmd, rd =>
            {
                // A group whose products are all NULL sums to NULL and adds nothing.
                if (rd["emissions"] == DBNull.Value)
                    return;

                // When ohg1 stays true, the total is added in Gg CO2 equivalent; otherwise it is
                // added in Gg of the gas itself.
                bool ohg1 = true;

                rowKey = "";
                switch ((short)rd["gas_group_id"])
                {
                    case GasGroup.ID.HFC:
                        // Under Is96Mapping, HFC_23 and HFC_134 get their own columns in Gg, and
                        // other HFCs go to em_hfc_other in CO2 equivalent. Without it, every HFC
                        // goes to em_hfc in CO2 equivalent.
                        if (ipccAggList.Is96Mapping)
                        {
                            switch ((short)rd["gas_id"])
                            {
                                case Gas.ID.HFC_23:
                                    rowKey = "em_hfc_23";
                                    ohg1 = false;
                                    break;
                                case Gas.ID.HFC_134:
                                    rowKey = "em_hfc_134";
                                    ohg1 = false;
                                    break;
                                default:
                                    rowKey = "em_hfc_other";
                                    break;
                            }
                        }
                        else
                            rowKey = "em_hfc";
                        break;
                    case GasGroup.ID.PFC:
                        // PFCs follow the same split, with CF4 and C2F6 as the gases that get
                        // their own columns.
                        if (ipccAggList.Is96Mapping)
                        {
                            switch ((short)rd["gas_id"])
                            {
                                case Gas.ID.CF4:
                                    rowKey = "em_pfc_cf4";
                                    ohg1 = false;
                                    break;
                                case Gas.ID.C2F6:
                                    rowKey = "em_pfc_c2f6";
                                    ohg1 = false;
                                    break;
                                default:
                                    rowKey = "em_pfc_other";
                                    break;
                            }
                        }
                        else
                            rowKey = "em_pfc";
                        break;
                    case GasGroup.ID.SF6:
                        rowKey = "em_sf6";
                        // SF6 goes to em_sf6 either way, in Gg under Is96Mapping and in CO2
                        // equivalent otherwise.
                        ohg1 = !ipccAggList.Is96Mapping;
                        break;
                    case GasGroup.ID.IndirectGhg:
                        // Indirect gases are always added in Gg. A gas id not listed below leaves
                        // rowKey empty.
                        ohg1 = false;
                        switch ((short)rd["gas_id"])
                        {
                            case Gas.ID.SO2:
                                rowKey = "em_so2";
                                break;
                            case Gas.ID.NOx:
                                rowKey = "em_nox";
                                break;
                            case Gas.ID.NMVOC:
                                rowKey = "em_nmvoc";
                                break;
                            case Gas.ID.CO:
                                rowKey = "em_co";
                                break;
                        }
                        break;
                    default:
                        // Any other gas group is sent to em_ohg1 in CO2 equivalent.
                        rowKey = "em_ohg1";
                        break;
                }

                // Totals whose key is not a column of the summary table are dropped, so different
                // summary layouts can share this code.
                if (!row.Table.Columns.Contains(rowKey))
                    return;

                // em_unit_id is unboxed as Int16 and then widened. A direct (Int32) unboxing of a
                // boxed Int16 would throw.
                Emission emission = new Emission((short)rd["gas_id"], (double)rd["emissions"], (Int32)(Int16)rd["em_unit_id"]);

                if (ohg1)
                {
                    // Gases with a GWP value are added to rowKey as CO2 equivalent. For example,
                    // 1.0 plus 0.5 Gg CO2 equivalent leaves 1.5. A gas without one goes to em_ohg2
                    // in Gg, but only when Is96Mapping is off; otherwise it is not added. The
                    // existing cell must already hold a double.
                    if (ShrItems.GwpType.HasGwpValue((short)rd["gas_id"]))
                        row[rowKey] = (double)row[rowKey] + (double)emission.ToGgCO2Equivalent((short)rd["gas_id"]).Value;
                    else
                        if (!ipccAggList.Is96Mapping)
                            row["em_ohg2"] = (double)row["em_ohg2"] + (double)emission.ToGg().Value;
                }
                else
                    row[rowKey] = (double)row[rowKey] + (double)emission.ToGg().Value;
            });
        }

        /// <summary>
        /// Initializes the inventory uncertainty analysis table.
        /// </summary>
        /// <param name="uaDataTable">The uaDataTable.</param>
        /// <param name="yearBase">The base year.</param>
        /// <param name="yearT">The year t.</param>
        public override void FillUncertaintyAnalysisDataTable(
            UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        #region Worksheet-specific fields

        /// <summary>
        /// Gets the product type field.
        /// </summary>
        private string ProdType
        {
            // Label for the prod_type identifier, chosen by the current IPCC category. Any other
            // code gives "".
            get
            {
                if (ShrItems.IpccCategory.IpccCode == "2.B.9.a")
                {
                    return getText(Txt._2B9a_ProdType_HCFC);
                }
                if (ShrItems.IpccCategory.IpccCode == "2.B.9.b")
                {
                    return getText(Txt._2B9b_ProdType_HCFC);
                }
                return "";
            }
        }

        /// <summary>
        /// Gets the produced field.
        /// </summary>
        private string Produced
        {
            // Label for the produced column, with the "(kg)" unit appended. For example, the text
            // "Total" becomes "Total (kg)".
            get
            {
                if (ShrItems.IpccCategory.IpccCode == "2.B.9.a")
                {
                    return string.Format("{0} (kg)", getText(Txt._2B9a_TotalProducedHcfc));
                }

                if (ShrItems.IpccCategory.IpccCode == "2.B.9.b")
                {
                    return string.Format("{0} (kg)", getText(Txt._2B9b_TotalProducedHcfc));
                }

                return "";
            }
        }
      
        /// <summary>
        /// Gets the emission factor field.
        /// </summary>
        private string EmissionFactor
        {
            // Builds "<emission factor> (<kg emitted>/<produced>)" from localized text. Only the
            // middle part differs between the two categories.
            get
            {
                if (ShrItems.IpccCategory.IpccCode == "2.B.9.a")
                {
                    return string.Format("{0} ({1}/{2})", 
                        getText(Txt.EmissionFactor), 
                        getText(Txt._2B9a_KgEmitted), 
                        getText(Txt._2B9_ProducedHcfc));
                }

                if (ShrItems.IpccCategory.IpccCode == "2.B.9.b")
                {
                    return string.Format("{0} ({1}/{2})",
                        getText(Txt.EmissionFactor), 
                        getText(Txt._2B9b_KgEmitted),
                        getText(Txt._2B9_ProducedHcfc));
                }

                return "";
            }
        }

        /// <summary>
        /// Gets the gas emitted field.
        /// </summary>
        private string GasEmitted
        {
            // The gas label is the same for both categories.
            get
            {
                return getText(Txt._2B9_BDCFC);
            }
        }
        #endregion

        /// <summary>
        /// Gets the used gases list.
        /// </summary>
        /// <param name="inventory">The inventory.</param>
        /// <param name="ipccCategory">The IPCC category.</param>
        /// <returns></returns>
        public IList<Gas> GetUsedGasesList(Inventory inventory, IpccCategory ipccCategory)
        {
            // Lists the distinct gases stored for the given inventory and category, resolved
            // through MngGas. Unlike FillWorksheetData, it applies no GWP filter, and it returns
            // an empty list when no rows exist.
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            IList<Gas> gasList = new List<Gas>();

            commandText = "SELECT DISTINCT gas_id FROM worksheet_2B9ab WHERE ";
            commandText += "inventory_id = " + inventory.InventoryId + " AND ";
            commandText += "ipcc_code = '" + ipccCategory.IpccCode + "'";

            cmd.CommandText = commandText;
            CmdExecutor.executeReader(cmd, rd =>
            {
                // The (short) cast relies on gas_id being returned as Int16, as in
                // FillWorksheetData.
                gasList.Add(Managers.MngGas.GetItem((short)rd["gas_id"]));
            });

            return gasList;
        }
    }
}
