/*
 * Stores and processes per-plant worksheet rows, each with an amount, an emission factor, two
 * notation keys and documentation, keyed by inventory, IPCC code and gas. FillWorksheetData loads
 * the rows for the inventory, IPCC category and gas currently held in ShrItems into an
 * IpccDataTable. AddRow, ModifyRow and DeleteRow write the user's edits back with SQL built as
 * text. ComputeEmissions totals emissions for gas 1 (amount times factor) and gas 72 (amount
 * alone), and AddEmissions feeds those totals into a summary row. FillXmlWorksheetData and
 * SaveXmlRecord export and import the same rows as XML records with a fixed element order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Supplies the AWorksheet hooks for this table; several hooks are empty overrides, so the base
    /// class gets no behaviour from them here.
    /// </summary>
    class ws2C4_T2 : AWorksheet
    {
        public ws2C4_T2(string worksheetName, string xmlElementName) :
            base(worksheetName, xmlElementName) { }

        #region Copy into new inventory logic
        /// <summary>
        /// Does nothing here, so a new inventory receives no rows from this hook; only
        /// CopyInventoryWorksheetActivityAndEmissionData moves data into another inventory.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory) { }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        { }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        { }

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory,
            Inventory targetInventory)
        {
            // Copies every row of the source inventory, across all IPCC codes and gases, in one
            // INSERT ... SELECT that swaps in only the target inventory id. record_id is not in
            // either column list, so the copies do not reuse the source record ids.
            DbCommand sqlCmd = CmdFactory.getDbCommand();
            string sqlStatement = String.Empty;

            // The INSERT column list and the SELECT column list must stay in the same order,
            // because values are matched by position.
            sqlStatement = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, gas_id, plant, amount, ";
            sqlStatement += "ef_value, documentation, a_nk, e_nk) ";
            sqlStatement += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, plant, amount, ";
            sqlStatement += "ef_value, documentation, a_nk, e_nk ";
            sqlStatement += "FROM " + this.WorksheetName + " WHERE ";
            sqlStatement += "inventory_id = " + sourceInventory.InventoryId.ToString();


            sqlCmd.CommandText = sqlStatement;
            this.CmdExecutor.executeNonQuery(sqlCmd);
        }
        #endregion

        #region Define ipcc Data table
        /// <summary>
        /// Initialize the ipcc Data Table object
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows and columns are both cleared so the table can be rebuilt from scratch when this
            // runs again on a table that already has a schema.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            System.Data.DataColumn column = null;

            // Nullable because a new row has no record_id until AddRow reads back the generated
            // identity and stores it.
            column = new System.Data.DataColumn("record_id", Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // Not nullable, so the DataTable rejects a row with no plant before it ever reaches
            // AddRow.
            column = new System.Data.DataColumn("plant", typeof(string));
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);

            column = new System.Data.DataColumn("amount", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new System.Data.DataColumn("ef_value", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            // Binds an emission-factor timeseries parameter to this column, with e_nk as its
            // notation-key column. The next line indexes Parameters[0] as its parent, so at least
            // one parameter must already be registered when this runs.
            this.Parameters.Add(new TimeseriesParameter<double?, int>(column, this.LegendEmissionFactor,
                ParameterType.EmissionFactor, "e_nk"));
            this.Parameters[this.Parameters.Count - 1].ParentParameter = this.Parameters[0];

            // Notation keys default to an empty string, so new rows carry "" rather than DBNull.
            // AddRow and ModifyRow also pass '' as the second formatting argument for these keys.
            column = new System.Data.DataColumn("a_nk", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new System.Data.DataColumn("e_nk", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            // Nullable with an empty default. When saving, the formatting call gets NULL as its
            // second argument here, unlike the '' used for plant and the keys.
            column = new System.Data.DataColumn("documentation", Type.GetType("System.String"));
            column.AllowDBNull = true;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }
        #endregion

        #region Fill data table from database
        /// <summary>
        /// Fill the data in IPCC Data Table
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand sqlCmd = CmdFactory.getDbCommand();
            string sqlStatement = "";

            // The row identifier is rebuilt on every fill. It names a row by its plant and is
            // scoped to the current gas id through a gas_id key definition, so identical plant
            // names under different gases stay apart.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(this.WorksheetName,
                "plant", this.LegendPlant, "plant", false));
            this.RowIdentifier.Parameters[0].PrimaryKeyDefinitionList.Items.Add(
                new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id",
                    new PrimaryKeyDefinition<short>("gas_id",
                        this.ShrItems.Gas.Id)));
            
            // Cleared so that repeated fills do not pile up parameters. After this, the amount
            // parameter is always Parameters[0], which the emission-factor parameter below uses as
            // its parent.
            this.Parameters.Clear();

            this.Parameters.Add(new TimeseriesParameter<double?, int>(this.WorksheetName, "amount",
                this.LegendAmount, ParameterType.ActivityData, "a_nk"));
            this.Parameters[this.Parameters.Count - 1].PrimaryKeyDefinitionList.Items.Add(
                new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id",
                    new PrimaryKeyDefinition<short>("gas_id", 
                        this.ShrItems.Gas.Id)));
            
            // Only gas 1 gets an emission-factor parameter. Other gases have just the amount,
            // which matches ComputeEmissions, where gas 72 sums amounts without a factor.
            if (this.ShrItems.Gas.Id == 1)
            {
                this.Parameters.Add(new TimeseriesParameter<double?, int>(this.WorksheetName, "ef_value",
                    this.LegendEmissionFactor, ParameterType.EmissionFactor, "e_nk"));
                this.Parameters[this.Parameters.Count - 1].PrimaryKeyDefinitionList.Items.Add(
                    new KeyValuePair<string, IPrimaryKeyDefinition>("gas_id",
                        new PrimaryKeyDefinition<short>("gas_id",
                            (short)1)));
                this.Parameters[this.Parameters.Count - 1].ParentParameter = this.Parameters[0];
            }

            // Old rows are dropped before reading, so the table shows only the current selection.
            ipccDataTable.Clear();
            try
            {
                // The filter on inventory, IPCC code and gas means the table holds one gas at a
                // time. Ordering by record_id keeps the rows in the order of their identity
                // values.
                sqlStatement = "SELECT record_id, plant, amount, ef_value, a_nk, e_nk, documentation ";
                sqlStatement += "FROM " + this.WorksheetName + " WHERE ";
                sqlStatement += "inventory_id = " + this.ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                sqlStatement += "ipcc_code = '" + this.ShrItems.IpccCategory.IpccCode + "' AND ";
                sqlStatement += "gas_id = " + this.ShrItems.Gas.Id.ToString() + " ";
                sqlStatement += "ORDER BY record_id";

                sqlCmd.CommandText = sqlStatement;
                this.CmdExecutor.executeReader(sqlCmd, rd =>
                {
                    // Each reader row is copied column by column. A DBNull from the database goes
                    // into the nullable columns unchanged.
                    System.Data.DataRow row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["plant"] = rd["plant"];
                    row["amount"] = rd["amount"];
                    row["ef_value"] = rd["ef_value"];
                    row["a_nk"] = rd["a_nk"];
                    row["e_nk"] = rd["e_nk"];
                    row["documentation"] = rd["documentation"];

                    ipccDataTable.Rows.Add(row);
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Update database
        /// <summary>
        /// Add new row to database
        /// </summary>
        /// <param name="row">row with new data</param>
        protected override void AddRow(System.Data.DataRow row)
        {
            string sqlStatement = "";
            DbCommand sqlCmd = CmdFactory.getDbCommand();

            // Inventory, IPCC code and gas come from ShrItems rather than from the row, so a row
            // is saved under whatever selection is current when AddRow runs.
            sqlStatement = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, gas_id, plant, ";
            sqlStatement += "amount, ef_value, a_nk, e_nk, documentation) VALUES (";
            sqlStatement += this.ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            sqlStatement += "'" + this.ShrItems.IpccCategory.IpccCode + "', ";
            sqlStatement += this.ShrItems.Gas.Id.ToString() + ", ";
            // The second argument differs by column: '' for plant and the notation keys, NULL for
            // documentation.
            sqlStatement += Utilities.FormatStringToQueryValue(row["plant"], "''") + ", ";
            sqlStatement += Utilities.FormatNumberToQueryValue(row["amount"]) + ", ";
            sqlStatement += Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            sqlStatement += Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
            sqlStatement += Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
            sqlStatement += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";

            sqlCmd.CommandText = sqlStatement;
            this.CmdExecutor.executeNonQuery(sqlCmd);

            // Reads the identity generated by the insert and writes it into record_id, which
            // ModifyRow and DeleteRow later use to address the row. The (int) unboxing cast needs
            // the scalar to be a boxed Int32; any other numeric type throws InvalidCastException.
            sqlStatement = "SELECT @@Identity";
            sqlCmd.CommandText = sqlStatement;

            row["record_id"] = (int)this.CmdExecutor.executeScalar(sqlCmd);
        }

        /// <summary>
        /// Modify a row in db
        /// </summary>
        /// <param name="row">row with new data</param>
        protected override void ModifyRow(System.Data.DataRow row)
        {
            string sqlStatement = "";
            DbCommand sqlCmd = CmdFactory.getDbCommand();

            // Only the editable columns are set. Inventory, IPCC code and gas of an existing row
            // never change here.
            sqlStatement = "UPDATE " + this.WorksheetName + " SET ";
            sqlStatement += "plant = " + Utilities.FormatStringToQueryValue(row["plant"], "''") + ", ";
            sqlStatement += "amount = " + Utilities.FormatNumberToQueryValue(row["amount"]) + ", ";
            sqlStatement += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            sqlStatement += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
            sqlStatement += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
            sqlStatement += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            // The row is matched only by record_id, so it relies on AddRow or FillWorksheetData
            // having filled that column.
            sqlStatement += "WHERE record_id = " + row["record_id"].ToString();

            sqlCmd.CommandText = sqlStatement;
            this.CmdExecutor.executeNonQuery(sqlCmd);
        }

        /// <summary>
        /// Delete a row from db
        /// </summary>
        /// <param name="row">row to be deleted</param>
        protected override void DeleteRow(System.Data.DataRow row)
        {
            string sqlStatement = "";
            DbCommand sqlCmd = CmdFactory.getDbCommand();

            sqlStatement = "DELETE FROM " + this.WorksheetName + " WHERE ";
            // A deleted DataRow cannot be read through its Current version, so the id is taken
            // from the Original version.
            sqlStatement += "record_id = " + row["record_id", System.Data.DataRowVersion.Original].ToString();

            sqlCmd.CommandText = sqlStatement;
            this.CmdExecutor.executeNonQuery(sqlCmd);
        }
        #endregion

        #region Emission factors logic
        /// <summary>
        /// Initialize EF DataTable Structure
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable) { }

        /// <summary>
        /// Method to fill data in emission factors table
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param) { }
        #endregion

        #region Calculation
        /// <summary>
        /// Compute emissions (Gg)
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList,
            short gasId)
        {
            DbCommand sqlCmd = CmdFactory.getDbCommand();
            string sqlStatement = "";
            string emissionsStatement;

            // Picks the aggregate by gas. For gas 1 with rows (amount 10, factor 0.5) and (amount
            // 5, factor 0.2), the result is 5 + 1 = 6. For gas 72 the same rows give 10 + 5 = 15.
            // Any other gas returns zero Gg without running a query.
            if (gasId == 1)
            {
                emissionsStatement = "SUM(a.amount * a.ef_value)";
            }
            else if (gasId == 72)
            {
                emissionsStatement = "SUM(a.amount)";
            }
            else
            {
                return new Emission(gasId, 0.0, "Gg");
            }

            try
            {
                Emission em = null;

                // Grouping by em_unit_id and e_nk can return several rows. Each row becomes an
                // Emission, and the rows are added together with Emission's + operator, starting
                // from null.
                sqlStatement = "SELECT " + emissionsStatement + " as emissions, c.em_unit_id, a.e_nk ";
                // The join to inventory supplies the year filter, so rows from every inventory
                // with that year count. The join to ipcc_gas_ass supplies the emission unit and
                // limits rows to pairs registered for this worksheet.
                sqlStatement += "FROM ((" + this.WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                sqlStatement += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                sqlStatement += "c.worksheet = '" + this.WorksheetName + "' AND ";
                sqlStatement += "b.[year] = " + inventoryYear.ToString() + " AND ";
                // The IN list is built from ipccCodeList by IpccAggList.GetQueryFromIpccList, so
                // one call can total several IPCC codes.
                sqlStatement += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                sqlStatement += "a.gas_id = " + gasId.ToString() + " ";
                sqlStatement += "GROUP BY c.em_unit_id, a.e_nk";

                sqlCmd.CommandText = sqlStatement;
                this.CmdExecutor.executeReader(sqlCmd, rd =>
                {
                    em += new Emission(gasId, rd);
                });

                // With no matching rows, em is still null and a zero Gg emission is returned
                // instead.
                return em ?? new Emission(gasId, 0.0, "Gg");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Get list of activities
        /// </summary>
        public override System.Collections.Generic.IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand sqlCmd = CmdFactory.getDbCommand();
            var actList = new List<Activity>();

            // Returns one Activity per gas 1 row for the given year and code. Each uses a fixed
            // description literal, the amount as the activity, and the activity unit from
            // ipcc_worksheet_ass. Rows for other gases are left out. The joins are written as
            // conditions in the WHERE clause.
            string sqlStatement = "SELECT 'Magnesium production' AS description, ws.amount AS activity, ";
            sqlStatement += "ipccws.activity_unit_id, ws.a_nk ";
            sqlStatement += "FROM " + this.WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            sqlStatement += "WHERE ";
            sqlStatement += "ws.inventory_id = i.inventory_id AND ";
            sqlStatement += "ws.gas_id = 1 AND ";
            sqlStatement += "i.year = " + inventoryYear.ToString() + " AND ";
            sqlStatement += "ipccws.worksheet = '" + this.WorksheetName + "' AND ";
            sqlStatement += "ipccws.ipcc_code = ws.ipcc_code AND ";
            sqlStatement += "ws.ipcc_code = '" + ipccCode + "'";

            sqlCmd.CommandText = sqlStatement;
            this.CmdExecutor.executeReader(sqlCmd, data =>
            {
                actList.Add(new Activity(data));
            });

            return actList;
        }

        #endregion

        #region Xml handling

        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            // Exports every gas for the current inventory and the given code. Each row becomes a
            // record element holding one worksheet2C4T2 element, whose child order SaveXmlRecord
            // reads back in the same sequence.
            DbCommand sqlCmd = CmdFactory.getDbCommand();
            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;
            // Null amounts, factors and documentation are written as a nil="true" attribute in
            // this XML Schema instance namespace, so they can be told apart from empty text.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string sqlStatement = "SELECT gas_id, plant, amount, ef_value, a_nk, e_nk, documentation ";
            sqlStatement += "FROM " + this.WorksheetName + " WHERE ";
            sqlStatement += "inventory_id = " + this.ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sqlStatement += "ipcc_code = '" + ipccCode + "'";

            sqlCmd.CommandText = sqlStatement;
            this.CmdExecutor.executeReader(sqlCmd,
                x =>
                {
                    xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                    xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2C4T2");

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                    xmlDataElement.InnerText = ipccCode;
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                    xmlDataElement.InnerText = x["gas_id"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("plant");
                    xmlDataElement.InnerText = (string)x["plant"];
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("amount");
                    if (x["amount"] != DBNull.Value)
                    {
                        // Written in invariant culture, so the decimal separator does not depend
                        // on the machine locale; SaveXmlRecord parses it back with invariant
                        // culture too.
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(x["amount"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionFactor");
                    if (x["ef_value"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(x["ef_value"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                    // ToString turns a DBNull notation key into an empty string, so these elements
                    // are never marked nil.
                    xmlDataElement.InnerText = x["a_nk"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                    xmlDataElement.InnerText = x["e_nk"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                    if (x["documentation"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = (string)x["documentation"];
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlRecordElement.AppendChild(xmlElement);
                    xmlRootElement.AppendChild(xmlRecordElement);
                });
        }

        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand sqlCmd = CmdFactory.getDbCommand();
            string sqlStatement;
            // ReadToFollowing only moves forward, so the elements must appear in the order
            // FillXmlWorksheetData writes them.
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();

            // A record whose code is not in ipccList is skipped and nothing is written. For an
            // accepted code, handleIpccCode runs before the insert.
            if (! ipccList.Contains(ipccCode)) return;
            handleIpccCode(ipccCode);
            // Quoted only after the callback, so handleIpccCode receives the bare code.
            ipccCode = "'" + ipccCode + "'";

            xmlRecord.ReadToFollowing("gasId");
            // Parsing as short and formatting again lets only a valid integer reach the SQL;
            // non-numeric text throws FormatException.
            string gasId = short.Parse(xmlRecord.ReadString(), NumberStyles.Integer,
                CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            xmlRecord.ReadToFollowing("plant");
            // Single quotes are doubled so the text stays inside its SQL string literal.
            string plant = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("amount");
            string amount;
            // GetAttribute looks the attribute up by the qualified name xsi:nil, so it matches
            // only when the file uses the xsi prefix for that namespace.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                amount = "NULL";
            }
            else
            {
                // Parsed with invariant culture to match the export format, then formatted again
                // by the same helper that AddRow uses.
                amount = Utilities.FormatNumberToQueryValue(double.Parse(xmlRecord.ReadString(),
                    NumberStyles.Float, CultureInfo.InvariantCulture));
            }

            xmlRecord.ReadToFollowing("emissionFactor");
            string efValue;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                efValue = "NULL";
            }
            else
            {
                efValue = Utilities.FormatNumberToQueryValue(double.Parse(xmlRecord.ReadString(),
                    NumberStyles.Float, CultureInfo.InvariantCulture));
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            // Notation keys are always written as quoted strings, never as NULL, which mirrors the
            // export where they are never nil.
            string aNk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string eNk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // The record goes into the current inventory, not any inventory named in the file. No
            // record_id is supplied.
            sqlStatement = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, gas_id, plant, amount, ";
            sqlStatement += "ef_value, a_nk, e_nk, documentation) VALUES (";
            sqlStatement += this.ShrItems.CurrentInventory.InventoryId + ", ";
            sqlStatement += ipccCode + ", " + gasId + ", " + plant + ", " + amount + ", " + efValue + ", ";
            sqlStatement += aNk + ", " + eNk + ", " + documentation + ")";
            sqlCmd.CommandText = sqlStatement;

            this.CmdExecutor.executeNonQuery(sqlCmd);
        }

        #endregion

        #region Total emissions
        /// <summary>
        /// Add emissions to emission data row
        /// </summary>
        public override void AddEmissions(System.Data.DataRow row, short year, IpccAggList ipccAggList)
        {
            // Gas 1 is always added to em_co2 in Gg. The (double) unboxing casts need these cells
            // to hold doubles, not DBNull.
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList,
                (short)1).ToGg().Value;

            // The gas 72 total is computed once and then routed to one column depending on the
            // mapping and GWP settings.
            var gEm = ComputeEmissions(year, ipccAggList.IpccCodeList, (short)72);

            // Under the 96 mapping the value goes to em_sf6 in Gg, and is skipped silently if the
            // table has no such column.
            if (ipccAggList.Is96Mapping)
            {
                if (row.Table.Columns.Contains("em_sf6"))
                    row["em_sf6"] = (double)row["em_sf6"] + gEm.ToGg().Value;
            }
            else
            {
                // Otherwise it goes to em_sf6 as a CO2 equivalent when a GWP value exists for gas
                // 72, or to em_ohg2 in plain Gg when none does.
                if (this.ShrItems.GwpType.HasGwpValue((short)72))
                    row["em_sf6"] = (double)row["em_sf6"] + gEm.ToGgCO2Equivalent((short)72).Value;
                else row["em_ohg2"] = (double)row["em_ohg2"] + gEm.ToGg().Value;
            }
        }
        #endregion

        #region Uncertainty analysis
        /// <summary>
        /// Fill the uncertainty data analysis table
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
            short yearBase, short yearT) { }

        /// <summary>
        /// A fixed table name rather than WorksheetName, so uncertainty data is looked up under
        /// that shared name.
        /// </summary>
        public override string UncertaintiesWorksheetName { get { return "worksheet_2C"; } }

        #endregion

        #region Labels
        private string LegendPlant
        {
            get
            {
                // Label texts come from getText by numeric id; these properties only combine them.
                return this.getText(1809);
            }
        }

        private string LegendAmount
        {
            get
            {
                // The amount label depends on the current gas formula: exactly "SF6" selects one
                // text id, and anything else selects the other. Both use the form "label (unit)".
                if (this.ShrItems.Gas.Formulae == "SF6")
                {
                    return String.Format("{0} ({1})", this.getText(1811), this.getText(158));
                }
                else
                {
                    return String.Format("{0} ({1})", this.getText(1810), this.getText(158));
                }
            }
        }

        private string LegendEmissionFactor
        {
            get
            {
                // Produces "label (a/b)", joining one text id as the numerator and another as the
                // denominator of the factor's unit.
                return String.Format("{0} ({1}/{2})", this.getText(1812), this.getText(160), this.getText(1813));
            }
        }
        #endregion
    }
}
