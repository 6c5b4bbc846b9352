/*
 * Edits and reports per-plant use rates for etching and CVD as a sub-worksheet whose plant rows
 * come from worksheet_2E_manager. InitializeIpccDataTable defines the grid. FillWorksheetData
 * loads the manager's plant values joined by record_id with this worksheet's table, and ModifyRow
 * writes back the four editable fields, inserting a record when no record exists yet.
 * ComputeEmissions and AddEmissions run the same SQL sum, where a null use rate counts as zero;
 * the first returns an Emission and the second adds the result into the column for the gas group.
 * The static FillXmlWorksheetData and SaveXmlRecord export and import one record by record_id,
 * writing and reading the same four elements in the same order. The grid queries use the
 * inventory, IPCC category and gas held by the shared items, so these must be set before the grid
 * is filled or saved.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Data.Common;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Plant rows are created in worksheet_2E_manager; this class keeps only the extra editable
    /// values under the same record_id, so its add, delete and copy overrides write nothing.
    /// </summary>
    class ws2E_T2B: AWorksheet
    {
        #region Constructors

        /// <summary>
        /// Both names are passed unchanged to AWorksheet.
        /// </summary>
        public ws2E_T2B(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        #endregion // Constructors

        #region Methods inherited from class AWorksheet

        /// <summary>
        /// No worksheet or uncertainty data is prepared for an inventory; all three initializers
        /// are empty.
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

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // Attention: worksheet 2.E.T2B hast no edited data -> do nothing!
        }

        // initialize ipccDataTable
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows, columns, the row identifier and the parameter list are all reset before being
            // rebuilt, so a second call does not add duplicate columns or parameters.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn column = null;

            // The row identifier is created fresh for this table name and then receives the plant
            // and gas parameters below.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            // record_id (column is hidden but necessary to update data)
            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // plant (not editable, data from worksheet 2.E.Manager)
            column = new DataColumn("plant", typeof(string));
            // Read-only columns hold values taken from worksheet_2E_manager; only
            // use_rate_etching, use_rate_cvd, e_nk and documentation stay editable, and those four
            // are the ones ModifyRow writes.
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // make column "plant" a row identifier
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(column, LegendPlant)
            {
                Expression = "(SELECT plant FROM worksheet_2E_manager WHERE record_id = " + ipccDataTable.TableName + ".record_id)"
            });

            // gas (not visible, but must be contained in resultTable for CanRestore()-function to work properly)
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>(ipccDataTable.TableName, "gas_id", LegendGas, "gas_id", false)
            {
                AllowCellMerging = false
            });

            // heel (not editable, data from worksheet 2.E.Manager)
            column = new DataColumn("heel", Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // cons etching
            column = new DataColumn("cons_etching", Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // use_rate_etching
            column = new DataColumn("use_rate_etching", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            // Each use rate is registered as a nullable-double emission-factor timeseries
            // parameter linked to the e_nk column.
            Parameters.Add(new TimeseriesParameter<Nullable<double>, int>(column, LegendUseRateEtching, ParameterType.EmissionFactor, "e_nk"));

            // ec_etching
            column = new DataColumn("ec_etching", Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // dec_etching
            column = new DataColumn("dec_etching", Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // cons_cvd
            column = new DataColumn("cons_cvd", Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // use_rate_cvd
            column = new DataColumn("use_rate_cvd", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<Nullable<double>, int>(column, LegendUseRateCvd, ParameterType.EmissionFactor, "e_nk"));

            // ec_cvd
            column = new DataColumn("ec_cvd", Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // dec_cvd
            column = new DataColumn("dec_cvd", Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // emission notation key (emission notation key must not be empty)
            column = new DataColumn("e_nk", Type.GetType("System.String"));
            // The empty-string default gives a new row a string in e_nk rather than DBNull.
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            // documentation
            column = new DataColumn("documentation", Type.GetType("System.String"));
            column.AllowDBNull = true;
            // Documentation may hold DBNull, but a new row starts with an empty string.
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Loads one grid row per manager record for the current inventory, IPCC code and gas,
        /// sorted by plant. The LEFT JOIN keeps plants that have no record in this worksheet's
        /// table yet; for them the use rates, e_nk and documentation come back as DBNull.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string queryString = "";

            // Clear table
            ipccDataTable.Clear();

            try
            {
                // Build query string
                queryString = "SELECT a.record_id, a.plant, a.cons_cvd, a.cons_etching, ";
                queryString += "b.use_rate_cvd, b.use_rate_etching, a.heel, a.ec_cvd, a.ec_etching, ";
                queryString += "a.dec_cvd, a.dec_etching, b.e_nk, b.documentation ";
                queryString += "FROM (worksheet_2E_manager a ";
                queryString += "LEFT JOIN " + this.WorksheetName + " b ON b.record_id = a.record_id) ";
                queryString += "WHERE ";
                queryString += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                // Single quotes in the IPCC code are doubled for the SQL string literal, and a
                // null code is compared as an empty string.
                queryString += "a.ipcc_code = '" + (ShrItems.IpccCategory.IpccCode ?? "").Replace("'", "''") + "' AND ";
                queryString += "a.gas_id = " + ShrItems.Gas.Id.ToString() + " ";
                queryString += "ORDER BY plant";
                cmd.CommandText = queryString;

                // execute and iterate
                CmdExecutor.executeReader(cmd, delegate(System.Data.IDataRecord rd)
                    {
                        // Each reader record becomes a new row that is filled column by column and
                        // then added to the table.
                        DataRow r = ipccDataTable.NewRow();

                        r["record_id"] = rd["record_id"];
                        r["plant"] = rd["plant"];

                        r["cons_cvd"] = rd["cons_cvd"];
                        r["cons_etching"] = rd["cons_etching"];
                        r["use_rate_cvd"] = rd["use_rate_cvd"];
                        r["use_rate_etching"] = rd["use_rate_etching"];
                        r["heel"] = rd["heel"];
                        r["ec_cvd"] = rd["ec_cvd"];
                        r["ec_etching"] = rd["ec_etching"];
                        r["dec_cvd"] = rd["dec_cvd"];
                        r["dec_etching"] = rd["dec_etching"];

                        // Convert2StringOrDefault is given "" as the default, so a plant without
                        // its own record gets a string notation key here.
                        r["e_nk"] = Utilities.Convert2StringOrDefault(rd["e_nk"],"");

                        r["documentation"] = rd["documentation"];

                        ipccDataTable.Rows.Add(r);
                    });
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// No record is written when a grid row is added; a missing record is inserted by ModifyRow
        /// on the first save.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            // do nothing...
        }

        /// <summary>
        /// Saves the editable values with an UPDATE keyed on record_id. If that UPDATE affects zero
        /// rows, the record does not exist yet and an INSERT follows, taking inventory_id,
        /// ipcc_code and gas_id from the shared items. Example: a plant loaded with null use rates
        /// gets its record inserted on its first save and updated on later saves.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string queryString = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            // Build query string
            queryString = "UPDATE " + this.WorksheetName + " SET ";
            queryString += "use_rate_cvd = " + Utilities.FormatNumberToQueryValue(row["use_rate_cvd"]) + ", ";
            queryString += "use_rate_etching = " + Utilities.FormatNumberToQueryValue(row["use_rate_etching"]) + ", ";
            // e_nk is passed the fallback literal '' and documentation the fallback NULL, in line
            // with the grid, where e_nk defaults to an empty string and documentation may be
            // DBNull.
            queryString += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
            queryString += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            queryString += "WHERE record_id = " + row["record_id"].ToString();
            cmd.CommandText = queryString;

            // Execute query (if = 0 then insert a new record)
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                queryString = "INSERT INTO " + this.WorksheetName + " (record_id, inventory_id, ipcc_code, gas_id, ";
                queryString += "use_rate_cvd, use_rate_etching, e_nk, documentation) VALUES (";
                queryString += row["record_id"].ToString() + ", " + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                queryString += "'" + (ShrItems.IpccCategory.IpccCode ?? "").Replace("'", "''") + "', " + ShrItems.Gas.Id.ToString() + ", ";
                queryString += Utilities.FormatNumberToQueryValue(row["use_rate_cvd"]) + ", ";
                queryString += Utilities.FormatNumberToQueryValue(row["use_rate_etching"]) + ", ";
                queryString += Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
                queryString += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";
                cmd.CommandText = queryString;

                // Execute query
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Nothing is deleted per row; ClearDatabaseTablesExt removes this table's records for an
        /// inventory and IPCC code.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
        }

        /// <summary>
        /// Sets up three read-only columns, gas_id, ef_type and ef_value, which fillEFTable fills.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            DataColumn column = null;

            // Create Columns
            column = new DataColumn("gas_id", typeof(Int16));
            column.ReadOnly = true;
            efTable.Columns.Add(column);
            column = new DataColumn("ef_type", typeof(String));
            column.ReadOnly = true;
            efTable.Columns.Add(column);
            column = new DataColumn("ef_value", typeof(Double));
            column.ReadOnly = true;
            efTable.Columns.Add(column);
        }

        /// <summary>
        /// Loads default values from default_ef_2E_t2 for param.IpccCode, with a null code compared
        /// as an empty string. Only ef_type ui_etch and ui_cvd are selected, and rows for every gas
        /// are returned, one table row per record.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand ();
            efTable.Clear();
            try
            {
                string queryString = "SELECT gas_id, ef_type, ef_value FROM default_ef_2E_t2 WHERE ";
                queryString = queryString + "ipcc_code = '" + (param.IpccCode ?? "").Replace("'", "''") + "' AND ";
                queryString += "ef_type IN ('ui_etch', 'ui_cvd')";
                cmd.CommandText = queryString;
                // Iterate all result sets
                CmdExecutor.executeReader (cmd, delegate (IDataRecord rd) {
                DataRow r = efTable.NewRow();
                r["gas_id"] = rd["gas_id"];
                r["ef_type"] = rd["ef_type"];
                r["ef_value"] = rd["ef_value"];
                efTable.Rows.Add(r);
                }
                );
            }
            catch (Exception e) {
                    throw e;
            }
        }

        // compute values with uncertainties and with/without gwp
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // Sums over all manager records matching the year, IPCC codes and gas. Because
            // inventories are joined on year alone, records from every inventory with that year
            // are included.
            DbCommand cmd = CmdFactory.getDbCommand();
            string queryString = "";

            try
            {
                // Build query string
                queryString = "SELECT SUM( (1-m.heel) * (";
                // The SQL computes (1 - heel) * (cons_etching * (1 - use_rate_etching) * (1 -
                // ec_etching * dec_etching) + cons_cvd * (1 - use_rate_cvd) * (1 - ec_cvd *
                // dec_cvd)) for each record, with a missing use rate taken as 0. Example: heel
                // 0.1, cons_etching 100, use rate 0.3, ec 0.5, dec 0.8 and cons_cvd 0 give 0.9 *
                // 100 * 0.7 * 0.6 = 37.8.
                queryString += "m.cons_etching * (1-IIF(ISNULL(a.use_rate_etching), 0, a.use_rate_etching)) * ";
                queryString += "(1-(m.ec_etching*m.dec_etching)) + ";
                queryString += "m.cons_cvd * (1-IIF(ISNULL(a.use_rate_cvd), 0, a.use_rate_cvd)) * ";
                queryString += "(1-(m.ec_cvd*m.dec_cvd))";
                queryString += ") ) as emissions, ";
                queryString += "c.em_unit_id, IIF(ISNULL(a.e_nk), '', a.e_nk) as e_nk ";
                queryString += "FROM (((worksheet_2E_manager m ";
                queryString += " LEFT JOIN " + this.WorksheetName + " a ON a.record_id = m.record_id) ";
                queryString += " INNER JOIN inventory b ON m.inventory_id = b.inventory_id) ";
                // ipcc_gas_ass supplies em_unit_id, and its worksheet column restricts the sum to
                // code and gas pairs mapped to this worksheet.
                queryString += " INNER JOIN ipcc_gas_ass c ON m.ipcc_code = c.ipcc_code AND m.gas_id = c.gas_id) WHERE ";
                queryString += "c.worksheet = '" + this.WorksheetName + "' AND ";
                queryString += "b.[year] = " + inventoryYear.ToString() + " AND ";
                queryString += "m.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                queryString += "m.gas_id = " + gasId.ToString() + " ";
                // Grouping by unit and notation key yields one result row per distinct pair, so
                // records with different e_nk values arrive as separate rows.
                queryString += "GROUP BY c.em_unit_id, e_nk";
                cmd.CommandText = queryString;

                // rv starts as null and collects the result rows through the Emission + operator.
                Emission rv = null;

                // Iterate all result sets
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                    {
                        rv += new Emission(gasId, rd);
                    });

                // If the reader returned no row, rv is still null and a zero emission in Gg is
                // returned.
                return rv ?? new Emission(gasId, 0, "Gg");
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// This worksheet keeps no activity data, so an empty list is returned for every year and
        /// code.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return new List<Activity>();
        }

        #endregion // Methods inherited from class AWorksheet

        #region Methods that are specific to worksheet 2.E.T2B

        /// <summary>
        /// Appends one worksheet2ET2B element to xmlRootElement for each worksheet_2E_t2b row with
        /// this record_id; if no such row exists, nothing is appended. Null use rates and null
        /// documentation become elements with an XML Schema instance nil attribute set to true
        /// instead of text, and SaveXmlRecord reads that attribute back as NULL.
        /// </summary>
        public static void FillXmlWorksheetData(XmlElement xmlRootElement, int recordId)
        {
            XmlElement xmlDataElement = null;
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            DatabaseManager dm = DatabaseManager.Instance;
            DbCommand cmd = dm.CommandFactory.getDbCommand();
            string queryString = "SELECT use_rate_cvd, use_rate_etching, e_nk, documentation FROM worksheet_2E_t2b WHERE record_id = " + recordId.ToString();

            cmd.CommandText = queryString;
            dm.CommandExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                XmlElement xmlWorksheetData = xmlRootElement.OwnerDocument.CreateElement("worksheet2ET2B");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("useRateCvd");
                if (rd["use_rate_cvd"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["use_rate_cvd"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetData.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("useRateEtching");
                if (rd["use_rate_etching"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["use_rate_etching"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetData.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                // e_nk has no nil case; DBNull.ToString returns an empty string, so a null key is
                // exported as empty text and re-imported as ''.
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlWorksheetData.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetData.AppendChild(xmlDataElement);

                xmlRootElement.AppendChild(xmlWorksheetData);
            });
        }

        /// <summary>
        /// Writes nothing; the record-based export is the static overload taking a record_id.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
        }

        /// <summary>
        /// Reads the four elements with ReadToFollowing in the order FillXmlWorksheetData writes
        /// them and inserts one new record under recordId for the current inventory and the given
        /// IPCC code and gas. The reader moves only forward, so this order must match the export
        /// order.
        /// </summary>
        public static void SaveXmlRecord(XmlReader xmlRecord, int recordId, string ipccCode, Int16 gasId)
        {
            DatabaseManager dm = DatabaseManager.Instance;
            DbCommand cmd = dm.CommandFactory.getDbCommand();
            string useRateCvd, useRateEtching, eNotationKey, documentation;
            string queryString;

            xmlRecord.ReadToFollowing("useRateCvd");
            // GetAttribute is given the qualified name xsi:nil, so the value counts as null only
            // when the attribute carries that prefix.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                useRateCvd = "NULL";
            }
            else
            {
                // The text goes through ToQueryNumber, so unparsable text is stored as NULL rather
                // than as a number.
                useRateCvd = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("useRateEtching");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                useRateEtching = "NULL";
            }
            else
            {
                useRateEtching = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("emNotationKey");
            // The notation key is quoted with its single quotes doubled; an empty element is
            // stored as ''.
            eNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                // Documentation text is quoted the same way; only a nil element gives NULL.
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // Build query string
            queryString = "INSERT INTO worksheet_2E_t2b (record_id, inventory_id, ipcc_code, gas_id, ";
            queryString += "use_rate_cvd, use_rate_etching, e_nk, documentation) VALUES (";
            // The inventory comes from SharedItems.Instance rather than from the arguments;
            // recordId and gasId are concatenated as plain numbers.
            queryString += recordId + ", " + SharedItems.Instance.CurrentInventory.InventoryId.ToString() + ", ";
            queryString += "'" + (ipccCode ?? "").Replace("'", "''") + "', " + gasId + ", ";
            queryString += useRateCvd + ", ";
            queryString += useRateEtching + ", ";
            queryString += eNotationKey + ", ";
            queryString += documentation + ")";

            cmd.CommandText = queryString;

            // Execute query
            dm.CommandExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Parses with the invariant culture and NumberStyles.Float, which allows a sign, a decimal
        /// point, an exponent and surrounding white space but no thousands separator. The result is
        /// written back in round-trip format with a dot. Example: "1e-3" becomes 0.001, while "1,5"
        /// or an empty string fails to parse and yields NULL.
        /// </summary>
        private static string ToQueryNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number.ToString("R", CultureInfo.InvariantCulture);
            return "NULL";
        }

        /// <summary>
        /// Writes nothing; records of this worksheet are imported through the static overload
        /// taking a record_id.
        /// </summary>
        public override void SaveXmlRecord(System.Xml.XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
        }

        /// <summary>
        /// Adds this worksheet's emissions for the year and the aggregated IPCC codes into the
        /// matching columns of row. The sum uses the same formula as ComputeEmissions but is
        /// grouped per gas, gas group and unit, with no gas filter and no split by notation key.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {

            DbCommand cmd = CmdFactory.getDbCommand();
            // Build query string
            string queryString = "SELECT SUM( (1-m.heel) * (";
            queryString += "m.cons_etching * (1-IIF(ISNULL(a.use_rate_etching), 0, a.use_rate_etching)) * ";
            queryString += "(1-(m.ec_etching*m.dec_etching)) + ";
            queryString += "m.cons_cvd * (1-IIF(ISNULL(a.use_rate_cvd), 0, a.use_rate_cvd)) * ";
            queryString += "(1-(m.ec_cvd*m.dec_cvd))";
            queryString += ") ) as emissions, ";
            queryString += "e.gas_id, e.gas_group_id, d.em_unit_id ";
            queryString += "FROM ((((worksheet_2E_manager m ";
            queryString += "INNER JOIN inventory b ON m.inventory_id=b.inventory_id) ";
            queryString += "INNER JOIN ipcc_gas_ass d ON m.ipcc_code=d.ipcc_code AND m.gas_id=d.gas_id) ";
            queryString += "INNER JOIN gas e ON m.gas_id=e.gas_id) ";
            queryString += "LEFT JOIN " + this.WorksheetName + " a ON m.record_id=a.record_id) ";
            queryString += "WHERE ";
            queryString += "d.worksheet = '" + this.WorksheetName + "' AND ";
            queryString += "b.[year] = " + year.ToString() + " AND ";
            queryString += "m.ipcc_code IN (" + ipccAggList.Query + ") ";
            queryString += "GROUP BY e.gas_id, e.gas_group_id, d.em_unit_id";
            cmd.CommandText = queryString;
            // rowKey is declared outside the callback and reset to "" at the start of each result
            // row.
            string rowKey = "";

            // Iterate all result sets
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // A group whose SUM is NULL adds nothing to the row.
                if (rd["emissions"] == DBNull.Value)
                {
                    // Do nothing
                    return;
                }

                bool useGWP = true;
                rowKey = "";

                // Calculate emissions and add them to the right rowKey
                Emission em;
                // gas_group_id is read as a short and picks both the target column and whether GWP
                // conversion applies. Example: with Is96Mapping, group-3 gas 36 goes to em_hfc_23
                // in Gg, and any other group-3 gas goes to em_hfc_other in CO2 equivalent; without
                // Is96Mapping, every group-3 gas goes to em_hfc.
                switch ((short)rd["gas_group_id"])
                {
                    case 3: // HFCs
                        if (ipccAggList.Is96Mapping) {
                            switch ((short)rd["gas_id"])
                            {
                                case 36:
                                    rowKey = "em_hfc_23";
                                    useGWP = false;
                                    break;
                                case 41:
                                    rowKey = "em_hfc_134";
                                    useGWP = false;
                                    break;
                                default:
                                    rowKey = "em_hfc_other";
                                    break;
                            }
                        }
                        else
                            rowKey = "em_hfc";
                        break;
                    case 5: // PFCs
                        if (ipccAggList.Is96Mapping)
                        {
                            switch ((short)rd["gas_id"])
                            {
                                case 61:
                                    rowKey = "em_pfc_cf4";
                                    useGWP = false;
                                    break;
                                case 62:
                                    rowKey = "em_pfc_c2f6";
                                    useGWP = false;
                                    break;
                                default:
                                    rowKey = "em_pfc_other";
                                    break;

                            }
                        }
                        else
                            rowKey = "em_pfc";
                        break;
                    case 7: // SF6
                        rowKey = "em_sf6";
                        // SF6 is converted with GWP only when Is96Mapping is off.
                        useGWP = !ipccAggList.Is96Mapping;
                        break;
                    case 6: // SO2, NOx, NMVOC, CO
                        // Group 6 is never converted with GWP; a gas id other than 68 to 71 leaves
                        // rowKey empty.
                        useGWP = false;
                        switch ((short)rd["gas_id"])
                        {
                            case 68:
                                rowKey = "em_so2";
                                break;
                            case 69:
                                rowKey = "em_nox";
                                break;
                            case 70:
                                rowKey = "em_nmvoc";
                                break;
                            case 71:
                                rowKey = "em_co";
                                break;
                        }
                        break;
                    case 2:
                    case 8:
                        // Groups 2 and 8 share em_ohg1 and keep GWP conversion.
                        rowKey = "em_ohg1";
                        break;
                }

                // A result is skipped when rowKey is not a column of the row's table.
                if (row.Table.Columns.Contains(rowKey))
                {
                    // em_unit_id is read as a short and widened to int for the Emission
                    // constructor.
                    em = new Emission((short)rd["gas_id"], (double)rd["emissions"], (int)(short)rd["em_unit_id"]);

                    if (useGWP)
                    {
                        // When the GWP type has a value for the gas, the CO2 equivalent is added
                        // to rowKey; otherwise the Gg amount goes to em_ohg2 outside the 96
                        // mapping and is dropped within it. Target cells are cast to double, so
                        // they must already hold a number, not DBNull.
                        if (ShrItems.GwpType.HasGwpValue((short)rd["gas_id"]))
                            row[rowKey] = (double)row[rowKey] + em.ToGgCO2Equivalent((short)rd["gas_id"]).Value;
                        else
                        {
                            if (!ipccAggList.Is96Mapping)
                                row["em_ohg2"] = (double)row["em_ohg2"] + em.ToGg().Value;
                        }
                    }
                    else
                    {
                        // Gases handled without GWP are added in Gg.
                        row[rowKey] = (double)row[rowKey] + em.ToGg().Value;
                    }
                }
            });
        }

        /// <summary>
        /// No rows are added to the uncertainty analysis table by this worksheet.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        /// <summary>
        /// Uncertainty lookups use the name worksheet_2E instead of this worksheet's own name.
        /// </summary>
        public override string UncertaintiesWorksheetName
        {
            get 
            { 
                return "worksheet_2E";
            }
        }

        #endregion // Methods that are specific to worksheet 2.E.T2B

        #region Overridden methods

        /// <summary>
        /// Deletes this table's records for one inventory and IPCC code across all gases, with a
        /// null code matched as an empty string. Being static, it takes its command factory and
        /// executor from DatabaseManager.Instance.
        /// </summary>
        public static void ClearDatabaseTablesExt(int inventoryId, string ipccCode)
        {
            DatabaseManager dm = DatabaseManager.Instance;
            DbCommand cmd = dm.CommandFactory.getDbCommand();
            string queryString = "DELETE FROM worksheet_2E_t2b WHERE ";
            queryString = queryString + "inventory_id = " + inventoryId.ToString() + " AND ";
            queryString = queryString + "ipcc_code = '" + (ipccCode ?? "").Replace("'", "''") + "'";  

            // Execute query
            cmd.CommandText = queryString;
            dm.CommandExecutor.executeNonQuery(cmd);            
        }

        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            // normally nothing to do, cascade-deleting takes care of the sub-worksheet 2E_T2B
        }

        #endregion

        #region Legends

        /// <summary>
        /// Each legend is built from texts fetched with getText when the property is read.
        /// </summary>
        private string LegendPlant
        {
            get
            {
                return getText(1809);
            }
        }

        /// <summary>
        /// The gas legend wraps a single text in "{0}".
        /// </summary>
        private string LegendGas
        {
            get
            {
                return string.Format("{0}", getText(1819));
            }
        }

        /// <summary>
        /// Both use-rate legends share the format "{0}, Ui, {1} ({2})" and differ only in the
        /// middle text.
        /// </summary>
        private string LegendUseRateCvd
        {
            get
            {
                return string.Format("{0}, Ui, {1} ({2})", getText(1827), getText(1821), getText(162));
            }
        }

        private string LegendUseRateEtching
        {
            get
            {
                return string.Format("{0}, Ui, {1} ({2})", getText(1827), getText(1822), getText(162));
            }
        }

        #endregion // Legends
    }
}
