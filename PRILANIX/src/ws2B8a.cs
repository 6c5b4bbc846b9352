/*
 * Stores, edits, copies, exports and imports the rows of the methanol production worksheet table
 * worksheet_2B8a. Each row holds an amount of methanol produced, a process type, an emission
 * factor, two notation keys and documentation, per inventory and gas. FillWorksheetData loads the
 * rows for the current inventory and gas into an IpccDataTable shaped by InitializeIpccDataTable.
 * AddRow, ModifyRow and DeleteRow write single edits back by record_id. ComputeEmissions sums
 * amount times factor in SQL, and AddEmissions adds the gas 1 and gas 2 totals to a summary row.
 * FillXmlWorksheetData and SaveXmlRecord form an export/import pair, and all of these share state
 * through ShrItems (current inventory, gas, IPCC category) and the base class's RowIdentifier,
 * Parameters and DataTable.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using System.Collections.Generic;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet 2.B.8.a methanol production.
    /// </summary>
    class ws2B8a : AWorksheet
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="worksheetName">The name of the worksheet.</param>
        /// <param name="xmlElementName">The name of the corresponding XML element.</param>
        public ws2B8a(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName) { }

        #region Implements AWorksheet

        /// <summary>
        /// Creates no worksheet rows for a new inventory; in this class rows appear only through
        /// AddRow, copying or XML import.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            //Nothing to do here.
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = string.Empty;

            // Writes one uncertainty_ad row for the inventory under code 2.B.8.a, with fixed
            // activity-data bounds of -10 and 10.
            query = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            query += inventory.InventoryId.ToString() + ", '" + "2.B.8.a" + "', '" + WorksheetName + "', ";
            query += "-10, 10)";

            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// No emission factor uncertainty row is written for this worksheet.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            //Nothing to do here.
        }

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = string.Empty;

            // A single INSERT ... SELECT duplicates every source row, replacing only inventory_id
            // with the target's id. record_id is not in the column list, so the copies do not
            // carry the source ids.
            query = "INSERT INTO worksheet_2B8a (inventory_id, ipcc_code, gas_id, meth_produced, ";
            query += "proc_type, ef_value, a_nk, e_nk, documentation) ";
            query += "SELECT " + targetInventory.InventoryId.ToString() + ",ipcc_code, ";
            query += "gas_id, meth_produced, proc_type, ef_value, a_nk, e_nk, documentation ";
            query += "FROM worksheet_2B8a WHERE ";
            query += "inventory_id = " + sourceInventory.InventoryId.ToString();

            dbCommand.CommandText = query;

            CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Structures the table that will hold the information pertaining
        /// to methanol production in worksheet 2.B.8.a.
        /// </summary>
        /// <param name="ipccDataTable">The table to structure.</param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Both rows and columns are dropped so the table can be reshaped even when it held
            // another layout.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn dataColumn = null;

            // record_id allows null so a new grid row can exist before AddRow fills it in from the
            // database.
            dataColumn = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("proc_type", System.Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("meth_produced", System.Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            // The grid calls this column emission_factor while the database column is ef_value;
            // FillWorksheetData, AddRow and ModifyRow translate between the two names.
            dataColumn = new DataColumn("emission_factor", System.Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("documentation", System.Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            // The notation keys are non-null with an empty default because AddRow and ModifyRow
            // call ToString on them without any DBNull check.
            dataColumn = new DataColumn("a_nk", System.Type.GetType("System.String"));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("e_nk", System.Type.GetType("System.String"));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Fills the IPCC data table with the required rows.
        /// </summary>
        /// <param name="ipccDataTable">The ipcc data table.</param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand dbCommand;
            string query;

            dbCommand = CmdFactory.getDbCommand();
            query = "";

            // For gas 1, rows are identified by their proc_type value under a gas_id 1 key. Other
            // gases use a plain row indexer, whose empty slots are created by
            // FillRowIdentifiersRowIndexer.
            if (ShrItems.Gas.Id == 1)
            {
                this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
                this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>("worksheet_2B8a", "proc_type", this.ProcessType, "proc_type", false));
                this.RowIdentifier.Parameters[0].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", 1)));
            }
            else
                this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName, TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer);

            // Parameters are rebuilt on every fill. Index 0 is the activity data (meth_produced,
            // notation key a_nk) and index 1 is the emission factor (ef_value, notation key e_nk),
            // both keyed on the current gas id.
            this.Parameters.Clear();
            this.Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_2B8a", "meth_produced", this.MethanolProduced, ParameterType.ActivityData, "a_nk"));
            this.Parameters[0].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", ShrItems.Gas.Id)));
            // The label prefix is chosen by gas id (1 gives "CO2 ", anything else "CH4 "), while
            // EmissionFactor chooses its own text by the gas formula.
            if (ShrItems.Gas.Id == 1)
                this.Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_2B8a", "ef_value", "CO2 " + this.EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            else
                this.Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_2B8a", "ef_value", "CH4 " + this.EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            
            this.Parameters[1].PrimaryKeyDefinitionList.Items.Add(new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id", new PrimaryKeyDefinition<short>("gas_id", ShrItems.Gas.Id)));
            // The emission factor parameter is attached to the activity parameter as its parent,
            // so the indices 0 and 1 must keep this order.
            this.Parameters[1].ParentParameter = this.Parameters[0];
            // The table is emptied only after the parameters are set, then refilled from the query
            // below.
            ipccDataTable.Clear();
            try
            {
                // Rows are filtered by inventory and gas only, not by IPCC code.
                query = "SELECT record_id, meth_produced, proc_type, ef_value, a_nk, e_nk, documentation ";
                query += "FROM worksheet_2B8a WHERE ";
                query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                query += "gas_id = " + ShrItems.Gas.Id;

                dbCommand.CommandText = query;
                this.CmdExecutor.executeReader(
                    dbCommand,
                    delegate(IDataRecord rd)
                    {
                        DataRow row = ipccDataTable.NewRow();
                        row["record_id"] = rd["record_id"];
                        row["meth_produced"] = rd["meth_produced"];
                        row["proc_type"] = rd["proc_type"];
                        // The database column ef_value lands in the grid column emission_factor.
                        row["emission_factor"] = rd["ef_value"];
                        row["a_nk"] = rd["a_nk"];
                        row["e_nk"] = rd["e_nk"];
                        row["documentation"] = rd["documentation"];
                        ipccDataTable.Rows.Add(row);
                    }
                );
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Adds the specified row to the data base.
        /// </summary>
        /// <param name="row">The row to add.</param>
        protected override void AddRow(DataRow row)
        {
            string query = "";
            DbCommand dbCommand = CmdFactory.getDbCommand();

            // The new row is tied to the current inventory, the current category's IPCC code and
            // the current gas.
            query = "INSERT INTO worksheet_2B8a (inventory_id, ipcc_code, gas_id, meth_produced, ";
            query += "proc_type, ef_value, a_nk, e_nk, documentation) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId + ", ";
            query += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            query += ShrItems.Gas.Id + ", ";
            // A null amount or factor becomes SQL NULL; other values go through
            // Utilities.ToCultureInvariantString before being spliced into the text.
            if (row["meth_produced"] == System.DBNull.Value)
                query += "NULL, ";
            else
                query += Utilities.ToCultureInvariantString(row["meth_produced"]) + ", ";
            // A null proc_type is stored here as an empty string, whereas ModifyRow stores NULL.
            // Single quotes in proc_type and documentation are replaced with backticks (it's
            // becomes it`s), while the notation keys below double them instead.
            if (row["proc_type"] == System.DBNull.Value)
                query += "'', ";
            else
                query += "'" + row["proc_type"].ToString().Replace("'", "`") + "', ";
            if (row["emission_factor"] == System.DBNull.Value)
                query += "NULL, ";
            else
                query += Utilities.ToCultureInvariantString(row["emission_factor"]) + ", ";
            query += "'" + row["a_nk"].ToString().Replace("'", "''") + "', ";
            query += "'" + row["e_nk"].ToString().Replace("'", "''") + "', ";
            if (row["documentation"] == System.DBNull.Value)
                query += "NULL)";
            else
                query += "'" + row["documentation"].ToString().Replace("'", "`") + "')";

            dbCommand.CommandText = query;
            this.CmdExecutor.executeNonQuery(dbCommand);

            // After the insert, the largest record_id in the table named by WorksheetName is
            // written back into the row so later ModifyRow and DeleteRow calls can find it. The
            // cast requires the scalar to come back as an int, and the statement relies on
            // WorksheetName being the table name.
            query = "SELECT MAX(record_id) FROM " + WorksheetName;
            dbCommand.CommandText = query;
            row["record_id"] = (int)this.CmdExecutor.executeScalar(dbCommand);
        }

        /// <summary>
        /// Modifies the specified row to the data base.
        /// </summary>
        /// <param name="row">The row to modify.</param>
        protected override void ModifyRow(DataRow row)
        {
            string query = "";
            DbCommand dbCommand = CmdFactory.getDbCommand();

            query = "UPDATE worksheet_2B8a SET ";
            // Every column is rewritten on each update, with nulls written as SQL NULL and the
            // same quote handling as AddRow.
            if (row["meth_produced"] == System.DBNull.Value)
                query += "meth_produced = NULL, ";
            else
                query += "meth_produced = " + Utilities.ToCultureInvariantString(row["meth_produced"]) + ", ";
            if (row["proc_type"] == System.DBNull.Value)
                query += "proc_type = NULL, ";
            else
                query += "proc_type = '" + row["proc_type"].ToString().Replace("'", "`") + "', ";
            if (row["emission_factor"] == System.DBNull.Value)
                query += "ef_value = NULL, ";
            else
                query += "ef_value = " + Utilities.ToCultureInvariantString(row["emission_factor"]) + ", ";
            query += "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "', ";
            query += "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "', ";
            if (row["documentation"] == System.DBNull.Value)
                query += "documentation = NULL ";
            else
                query += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";
            // The update targets the row's current record_id, which AddRow or FillWorksheetData
            // has set.
            query += "WHERE record_id = " + row["record_id"];

            dbCommand.CommandText = query;
            this.CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Deletes the specified row to the data base.
        /// </summary>
        /// <param name="row">The row to delete.</param>
        protected override void DeleteRow(DataRow row)
        {
            string query = "";
            DbCommand dbCommand = CmdFactory.getDbCommand();

            // The Original version of record_id is read because a row marked Deleted no longer
            // exposes its current values in a DataRow.
            query = "DELETE FROM " + WorksheetName + " WHERE ";
            query += "record_id = " + row["record_id", DataRowVersion.Original];

            dbCommand.CommandText = query;
            this.CmdExecutor.executeNonQuery(dbCommand);
        }


        /// <summary>
        /// Initializes the data table that will hold the default emission factor data.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // Builds six read-only columns: a process label followed by one factor column per
            // feedstock named in the captions.
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn dcProcess = null;
            DataColumn dcEfNatGas = null;
            DataColumn dcEfNatGasCO2 = null;
            DataColumn dcEfOil = null;
            DataColumn dcEfCoal = null;
            DataColumn dcEfLignite = null;

            // process
            dcProcess = new DataColumn("process", System.Type.GetType("System.String"));
            dcProcess.Caption = "Process Configuration";
            dcProcess.ReadOnly = true;
            efTable.Columns.Add(dcProcess);

            // ef_nat_gas
            dcEfNatGas = new DataColumn("ef_nat_gas", System.Type.GetType("System.Double"));
            dcEfNatGas.Caption = "Nat. gas";
            dcEfNatGas.ReadOnly = true;
            efTable.Columns.Add(dcEfNatGas);

            // ef_nat_gas_co2
            dcEfNatGasCO2 = new DataColumn("ef_nat_gas_co2", System.Type.GetType("System.Double"));
            dcEfNatGasCO2.Caption = "Nat. gas + CO2";
            dcEfNatGasCO2.ReadOnly = true;
            efTable.Columns.Add(dcEfNatGasCO2);

            // ef_oil
            dcEfOil = new DataColumn("ef_oil", System.Type.GetType("System.Double"));
            dcEfOil.Caption = "Oil";
            dcEfOil.ReadOnly = true;
            efTable.Columns.Add(dcEfOil);

            // ef_coal
            dcEfCoal = new DataColumn("ef_coal", System.Type.GetType("System.Double"));
            dcEfCoal.Caption = "Coal";
            dcEfCoal.ReadOnly = true;
            efTable.Columns.Add(dcEfCoal);

            // ef_lignite
            dcEfLignite = new DataColumn("ef_lignite", System.Type.GetType("System.Double"));
            dcEfLignite.Caption = "Lignite";
            dcEfLignite.ReadOnly = true;
            efTable.Columns.Add(dcEfLignite);
        }


        /// <summary>
        /// Fills the table that will hold the default emission factor data.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand dbCommand;
            string query;

            dbCommand = CmdFactory.getDbCommand();

            try
            {
                // Old rows are cleared so repeated calls do not accumulate duplicates.
                efTable.Clear();

                // Every row of default_ef_2B8a is read, ordered by ef_id, so the display order
                // follows the table's ids; the param argument plays no part in the query.
                query = "SELECT process, ef_nat_gas, ef_nat_gas_co2, ef_oil, ef_coal, ef_lignite ";
                query += "FROM default_ef_2B8a ";
                query += "ORDER BY ef_id";

                dbCommand.CommandText = query;

                this.CmdExecutor.executeReader(
                    dbCommand,
                    delegate(IDataRecord rd)
                    {
                        DataRow row = efTable.NewRow();
                        row["process"] = rd["process"];
                        row["ef_nat_gas"] = rd["ef_nat_gas"];
                        row["ef_nat_gas_co2"] = rd["ef_nat_gas_co2"];
                        row["ef_oil"] = rd["ef_oil"];
                        row["ef_coal"] = rd["ef_coal"];
                        row["ef_lignite"] = rd["ef_lignite"];
                        efTable.Rows.Add(row);
                    }
                );
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Computes the emissions on the basis of the worksheet data, for the specified IPCC categories,
        /// inventory year and gas.
        /// </summary>
        /// <param name="inventoryYear">The inventory year.</param>
        /// <param name="ipccCodeList">The IPCC code list.</param>
        /// <param name="gasId">The gas id.</param>
        /// <returns>
        /// The Emission object corresponding to the computed emissions for the indicated
        /// IPCC categories, inventory year and gas.
        /// </returns>
        public override Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId)
        {
            DbCommand dbCommand;
            string query;

            // The gas id is kept in cwpGasId, which both filters the query and tags each Emission
            // built from its results.
            short cwpGasId = gasId;

            dbCommand = CmdFactory.getDbCommand();

            query = "";

            try
            {
                Emission em = null;

                // Sums meth_produced times ef_value per emission unit and per e_nk across all
                // inventories of the given year. For example, two rows of 100 and 200 with factor
                // 0.5, the same unit and the same key, give one result of 150. Rows whose product
                // is null are ignored by SUM.
                query = "SELECT SUM(a.meth_produced * a.ef_value) as emissions, c.em_unit_id, a.e_nk AS e_nk ";
                query += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                // ipcc_gas_ass is joined on both IPCC code and gas so that only pairs registered
                // for this worksheet contribute and supply the emission unit.
                query += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                query += "c.worksheet = '" + WorksheetName + "' AND ";
                query += "b.[year] = " + inventoryYear + " AND ";
                query += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                query += "a.gas_id = " + cwpGasId + " ";
                query += "GROUP BY c.em_unit_id, a.e_nk";

                dbCommand.CommandText = query;
                CmdExecutor.executeReader(dbCommand,
                    delegate(IDataRecord rd)
                    {
                        // Each grouped record is folded into em with Emission's + operator,
                        // starting from null.
                        em += new Emission(cwpGasId, rd);
                    }
                );
                // With no matching rows, a zero emission in Gg is returned instead of null.
                return (em ?? new Emission(cwpGasId, 0, "Gg"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Returns one Activity per worksheet row of the given year and IPCC code, using proc_type
        /// as the description, meth_produced as the amount and the unit from ipcc_worksheet_ass.
        /// There is no gas filter, so rows for every gas are listed.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();
            string query = "SELECT ws.proc_type AS description, ws.meth_produced AS activity, ";
            query += "ipccws.activity_unit_id, ws.a_nk ";
            query += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            query += "WHERE ";
            query += "ws.inventory_id = i.inventory_id AND ";
            query += "i.year = " + inventoryYear.ToString() + " AND ";
            query += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            query += "ipccws.ipcc_code = ws.ipcc_code AND ";
            query += "ws.ipcc_code = '" + ipccCode + "'";

            dbCommand.CommandText = query;
            this.CmdExecutor.executeReader(dbCommand, delegate(IDataRecord data)
            {
                actList.Add(new Activity(data));
            });
            return actList;

        }

        /// <summary>
        /// Fills the XML element with the required rows.
        /// </summary>
        /// <param name="xmlRootElement">The XML root element.</param>
        /// <param name="ipccCode">The IPCC code.</param>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            // Null columns are marked with a nil attribute in the standard XML Schema instance
            // namespace, which SaveXmlRecord checks through xsi:nil.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string query = "SELECT gas_id, meth_produced, proc_type, ef_value, a_nk, e_nk, documentation ";
            query += "FROM worksheet_2B8a WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";

            dbCommand.CommandText = query;
            this.CmdExecutor.executeReader(
                dbCommand,
                delegate(IDataRecord rd)
                {
                    XmlElement xmlRecordElement;
                    XmlElement xmlElement;
                    XmlElement xmlDataElement;

                    // Each database row becomes a record element wrapping worksheet2B8a, whose
                    // children appear in a fixed order. SaveXmlRecord reads them back in that same
                    // order with ReadToFollowing, so reordering elements here breaks import.
                    xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                    xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B8a");
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                    xmlDataElement.InnerText = ipccCode;
                    xmlElement.AppendChild(xmlDataElement);
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                    xmlDataElement.InnerText = rd["gas_id"].ToString();
                    xmlElement.AppendChild(xmlDataElement);
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("methProduced");
                    if (rd["meth_produced"] != System.DBNull.Value)
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["meth_produced"]);
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlElement.AppendChild(xmlDataElement);
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("processType");
                    if (rd["proc_type"] != System.DBNull.Value)
                        xmlDataElement.InnerText = rd["proc_type"].ToString();
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlElement.AppendChild(xmlDataElement);
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionFactor");
                    if (rd["ef_value"] != System.DBNull.Value)
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlElement.AppendChild(xmlDataElement);
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                    // Notation keys are written without a nil check, matching their non-null
                    // column definitions.
                    xmlDataElement.InnerText = rd["a_nk"].ToString();
                    xmlElement.AppendChild(xmlDataElement);
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                    xmlDataElement.InnerText = rd["e_nk"].ToString();
                    xmlElement.AppendChild(xmlDataElement);
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                    // Documentation is cast straight to string, so it must be a text column.
                    if (rd["documentation"] != System.DBNull.Value)
                        xmlDataElement.InnerText = (string)rd["documentation"];
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlElement.AppendChild(xmlDataElement);
                    xmlRecordElement.AppendChild(xmlElement);
                    xmlRootElement.AppendChild(xmlRecordElement);
                }
            );
        }

        /// <summary>
        /// Saves the specified XML record in the database.
        /// </summary>
        /// <param name="xmlRecord">The XML record.</param>
        /// <param name="ipccList">The IPCC code list.</param>
        /// <param name="handleIpccCode">Delegate function that handles the IPCC code of the saved record.</param>
        public override void SaveXmlRecord(System.Xml.XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query;
            string ipccCode;
            string gasId;
            string methProduced;
            string processType;
            string emissionFactor;
            string aNotationKey;
            string eNotationKey;
            string documentation;

            // The IPCC code is read first; a record whose code is not in ipccList is skipped
            // before any callback or insert.
            xmlRecord.ReadToFollowing("ipccCode");
            ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode))
                return;

            // The callback sees the raw code, before it is quoted for SQL on the next line.
            handleIpccCode(ipccCode);
            ipccCode = "'" + ipccCode.Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("gasId");
            // Numeric fields go through ToSqlNumber, so any text that does not parse becomes NULL
            // rather than failing.
            gasId = ToSqlNumber(xmlRecord.ReadString());
            xmlRecord.ReadToFollowing("methProduced");
            // The nil attribute must be checked while the reader is positioned on the element,
            // before ReadString moves past it.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                methProduced = "NULL";
            else
                methProduced = ToSqlNumber(xmlRecord.ReadString());
            xmlRecord.ReadToFollowing("processType");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                processType = "NULL";
            else
                processType = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            xmlRecord.ReadToFollowing("emissionFactor");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                emissionFactor = "NULL";
            else
                emissionFactor = ToSqlNumber(xmlRecord.ReadString());
            xmlRecord.ReadToFollowing("adNotationKey");
            aNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            xmlRecord.ReadToFollowing("emNotationKey");
            eNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = "NULL";
            else
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // Imported rows always go into the current inventory, whatever inventory they were
            // exported from, while the gas id comes from the XML.
            query = "INSERT INTO worksheet_2B8a (inventory_id, ipcc_code, gas_id, ";
            query += "meth_produced, proc_type, ef_value, a_nk, e_nk, documentation) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            query += ipccCode + ", " + gasId + ", " + methProduced + ", ";
            query += processType + ", " + emissionFactor + ", " + aNotationKey + ", " + eNotationKey + ", ";
            query += documentation + ")";

            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Parses with invariant culture and float style, then writes the number back in round-trip
        /// "R" format. For example, "1.5E3" gives "1500", while "1,5" does not parse under these
        /// styles and gives "NULL".
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number.ToString("R", CultureInfo.InvariantCulture);
            return "NULL";
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds the gas 1 total to em_co2 and the gas 2 total to em_ch4 after converting each
            // to Gg. Both columns must already hold doubles, since the cast fails on DBNull.
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, 1).ToGg().Value;
            row["em_ch4"] = (double)row["em_ch4"] + ComputeEmissions(year, ipccAggList.IpccCodeList, 2).ToGg().Value;
        }

        /// <summary>
        /// This worksheet contributes nothing to the uncertainty analysis table.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            //Nothing to do here.
        }

        protected override void FillRowIdentifiersRowIndexer(IpccCategory ipcc, Country country)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string commandTxt = string.Empty;

            // Counts rows per inventory for the current gas, narrowed by IPCC code and country
            // when given, and keeps the largest count. For example, inventories holding 2 and 3
            // rows give 3.
            commandTxt = "SELECT TOP 1 MAX(SELECT TOP 1 COUNT(*) FROM " + RowIdentifier.DbTableName + " WHERE ";
            commandTxt += "gas_id = " + ShrItems.Gas.Id.ToString();
            if (ipcc != null)
                commandTxt += " AND ipcc_code = '" + ipcc.IpccCode + "'";
            if (country != null)
                commandTxt += " AND country_code = '" + country.Code + "'";
            commandTxt += " GROUP BY inventory_id ORDER BY COUNT(*) DESC, inventory_id) FROM " + RowIdentifier.DbTableName;

            dbCmd.CommandText = commandTxt;
            object rowToAdd = CmdExecutor.executeScalar(dbCmd);

            // With no matching rows the scalar is null or DBNull and no slots are added.
            if (rowToAdd == null || rowToAdd == DBNull.Value) return;

            // One empty row is appended per counted position, so the row indexer has a slot for
            // each row index; the cast requires an int scalar.
            for (int i = 0; i < (int)rowToAdd; i++)
            {
                DataRow newRow = DataTable.NewRow();
                DataTable.Rows.Add(newRow);
            }
        }

        /// <summary>
        /// Labels are built from the base class's text lookups by number.
        /// </summary>
        private string ProcessType { get { return string.Format("{0}", base.getText(273)); } }

        private string MethanolProduced { get { return string.Format("{0} ({1})", base.getText(272), base.getText(158)); } }

        private string EmissionFactor
        {
            get
            {
                // The CO2 label combines three text entries, and the CH4 label embeds its unit
                // text literally. Any other gas formula gets an empty label.
                if (ShrItems.Gas.Formulae == "CO2") {
                    return string.Format("{0} ({1}/{2})", base.getText(220), base.getText(160), base.getText(274));
                } else if (ShrItems.Gas.Formulae == "CH4") {
                    return string.Format("{0} (kg CH4/{1})", base.getText(220), base.getText(274));
                } else {
                    return "";
                }
            }
        }
        #endregion
    }
}
