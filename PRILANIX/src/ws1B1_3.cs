/*
 * Keeps per-inventory records of abandoned coal mines, stored in the worksheet_1B1_3 table, and
 * derives methane emissions from them with the formula A × (B / 100) × C × D − recovered.
 * InitializeIpccDataTable must define the grid's columns and parameters before FillWorksheetData
 * loads rows into them; AddRow, ModifyRow and DeleteRow then write each grid edit back as its own
 * SQL statement. ComputeEmissions, AddEmissions and the two background-table methods read the
 * database directly rather than the grid, and they repeat the same formula and notation-key rule.
 * ShrItems.CurrentInventory decides which inventory is loaded, edited, exported and imported into,
 * while the XML export and import share one fixed element order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Data;
using System.Xml;
using System.Data.Common;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet for ipcc code 1.B.1.a.i.3. The base class calls its overrides. It also implements
    /// IEnergyBackgroundTable2DataProvider, so it can fill activity and emission cells of the
    /// energy background table straight from the stored records.
    /// </summary>
    class ws1B1_3 : AWorksheet, IEnergyBackgroundTable2DataProvider
    {
        #region Variables

        /// <summary>
        /// Localized column captions are looked up through getText when each property is read, so
        /// they follow the current language. They are passed to the row identifier and to the
        /// timeseries parameters in InitializeIpccDataTable.
        /// </summary>
        private string Col_ClosureInterval { get { return getText(254); } }
        private string A_NumberOfMines { get { return string.Format("{0}", getText(255)); } }
        private string B_GassyMines { get { return string.Format("% {0} {1}", getText(256), getText(258)); } }
        private string C_EmissionFactor { get { return string.Format("{0} (m3/{1})", getText(220), getText(259)); } }
        private string MethaneRecovered { get { return string.Format("{0} (Gg CH4)", getText(1629)); } }

        #endregion

        public ws1B1_3(string worksheetName, string xmlElementName) :
            base(worksheetName, xmlElementName) { }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal. For example
        /// it's becomes it''s. A null input is returned unchanged and becomes an empty string once
        /// it is concatenated into the query.
        /// </summary>
        private static string EscapeQueryText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Turns text read from an import file into a SQL numeric literal. Text that parses as a
        /// float in the invariant culture is kept as trimmed text, so " 12.5 " becomes 12.5.
        /// Anything else, including null, "abc" or "1,5" (thousands separators are not allowed by
        /// NumberStyles.Float), becomes NULL.
        /// </summary>
        private static string ToNumericQueryValue(string value)
        {
            double number;
            if (value != null && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return value.Trim();
            }
            return "NULL";
        }

        #region Initialize inventory data

        /// <summary>
        /// This worksheet needs no starting rows, so a new inventory begins with an empty
        /// worksheet_1B1_3 table.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory) { }

        /// <summary>
        /// Records fixed activity-data uncertainty bounds of -5 and 5 for this category and
        /// worksheet in the new inventory.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand command = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            commandText += inventory.InventoryId.ToString() + ", '1.B.1.a.i.3', '" + this.WorksheetName + "', -5, 5)";

            command.CommandText = commandText;
            CmdExecutor.executeNonQuery(command);
        }

        /// <summary>
        /// Records fixed emission-factor uncertainty bounds of -66.7 and 200 for gas_id 1 in the
        /// new inventory.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            DbCommand command = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
            commandText += inventory.InventoryId.ToString() + ", '1.B.1.a.i.3', '" + this.WorksheetName + "', 1, -66.7, 200)";

            command.CommandText = commandText;
            CmdExecutor.executeNonQuery(command);
        }
        #endregion

        #region Copy inventory data
        /// <summary>
        /// Copies every record of the source inventory into the target inventory in a single INSERT
        /// … SELECT. The target id goes in as a literal, and record_id is left out so the database
        /// can assign new ids.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand command = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            commandText = "INSERT INTO worksheet_1B1_3 (inventory_id, ipcc_code, closure_interval, ";
            commandText += "a_number_of_mines, b_gassy_mines, c_emission_factor, d_conversion_factor, recovered, ";
            commandText += "documentation, a_nk, e_nk) ";
            commandText += "SELECT " + targetInventory.InventoryId + ", ipcc_code, closure_interval, ";
            commandText += "a_number_of_mines, b_gassy_mines, c_emission_factor, d_conversion_factor, recovered, ";
            commandText += "documentation, a_nk, e_nk ";
            commandText += "FROM worksheet_1B1_3 WHERE ";
            commandText += "inventory_id = " + sourceInventory.InventoryId;

            command.CommandText = commandText;
            CmdExecutor.executeNonQuery(command);
        }
        #endregion

        #region Timeseries table operation

        /// <summary>
        /// Rebuilds the grid schema from nothing. It clears the rows, the columns, the row
        /// identifier and the parameter list, so the method can be called again on a table that is
        /// already in use. The order in which parameters are added fixes their indexes: 0 is the
        /// number of mines, 1 is the gassy percentage, 2 is the emission factor and 3 is the
        /// recovered amount.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn column = null;

            // The row identifier is rebuilt for this table name. Only closure_interval is added to
            // it, so that column names a row in the timeseries view.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            this.Parameters.Clear();

            column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("closure_interval", System.Type.GetType("System.String"));
            column.Caption = "Closure Interval";
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);
            // AllowDBNull is false on this column, so every row needs a closure interval before
            // the DataTable accepts it.
            RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<string, string>(column, Col_ClosureInterval, false));

            column = new DataColumn("a_number_of_mines", System.Type.GetType("System.Int16"));
            column.Caption = "A\n\rNumber of\n\rabandoned mines";
            ipccDataTable.Columns.Add(column);
            // Both activity-data parameters point at the a_nk column, so they share one notation
            // key per row.
            Parameters.Add(new TimeseriesParameter<Int16?, int>(column, A_NumberOfMines,
                ParameterType.ActivityData, "a_nk"));

            column = new DataColumn("b_gassy_mines", System.Type.GetType("System.Double"));
            column.Caption = "B\n\r% Gassy\n\rCoal mines";
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column, B_GassyMines,
                ParameterType.ActivityData, "a_nk"));

            column = new DataColumn("c_emission_factor", System.Type.GetType("System.Double"));
            column.Caption = "C\n\rEmission Factor\n\r(m3/year)";
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column, C_EmissionFactor, 
                ParameterType.EmissionFactor, "e_nk"));

            // Links the emission factor (index 2) to the number-of-mines parameter (index 0).
            // Adding or reordering parameters above this line would link the wrong pair.
            Parameters[2].ParentParameter = Parameters[0];

            // This column is read-only and has a fixed default, so every new row gets the same
            // conversion factor and users cannot change it. ModifyRow never writes this column
            // back, so a stored value only changes through import or copy.
            column = new DataColumn("d_conversion_factor", System.Type.GetType("System.Double"));
            column.Caption = "D\n\rConversion Factor\n\r(Gg CH4/m3)";
            column.AllowDBNull = false;
            column.ReadOnly = true;
            column.DefaultValue = 0.00000067;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("recovered", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column, MethaneRecovered,
                ParameterType.Other, "e_nk"));

            // The recovered parameter (index 3) is also linked to the number of mines. It shares
            // e_nk with the emission factor.
            Parameters[3].ParentParameter = Parameters[0];

            column = new DataColumn("documentation", System.Type.GetType("System.String"));
            ipccDataTable.Columns.Add(column);

            // Both notation-key columns default to an empty string and reject nulls. The SQL
            // writers therefore always quote them as text, and the exporter reads them with a
            // direct string cast.
            column = new DataColumn("a_nk", System.Type.GetType("System.String"));
            column.DefaultValue = string.Empty;
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("e_nk", System.Type.GetType("System.String"));
            column.DefaultValue = string.Empty;
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);

        }

        /// <summary>
        /// Loads all records of the current inventory in record_id order, which is insertion order
        /// for ids the database assigns. It copies them column by column into the table that
        /// InitializeIpccDataTable built.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand command = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            commandText = "SELECT record_id, closure_interval, a_number_of_mines, ";
            commandText += "b_gassy_mines, c_emission_factor, d_conversion_factor, recovered, ";
            commandText += "documentation, a_nk, e_nk ";
            commandText += "FROM worksheet_1B1_3 WHERE ";
            commandText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " ";
            commandText += "ORDER BY record_id";

            command.CommandText = commandText;
            // The table is emptied before the reader runs, so calling this again replaces rows
            // instead of adding duplicates.
            ipccDataTable.Clear();
            CmdExecutor.executeReader(command,
                (IDataRecord rd) =>
                {
                    DataRow row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["closure_interval"] = rd["closure_interval"];
                    row["a_number_of_mines"] = rd["a_number_of_mines"];
                    row["b_gassy_mines"] = rd["b_gassy_mines"];
                    row["c_emission_factor"] = rd["c_emission_factor"];
                    row["d_conversion_factor"] = rd["d_conversion_factor"];
                    row["recovered"] = rd["recovered"];
                    row["documentation"] = rd["documentation"];
                    row["a_nk"] = rd["a_nk"];
                    row["e_nk"] = rd["e_nk"];
                    ipccDataTable.Rows.Add(row);
                });
        }

        /// <summary>
        /// Inserts a grid row under the current inventory with the fixed code 1.B.1.a.i.3. It then
        /// writes the id the database assigned back into the row, so later ModifyRow and DeleteRow
        /// calls can find the record.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            DbCommand command = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            commandText = "INSERT INTO worksheet_1B1_3 (inventory_id, ipcc_code, closure_interval, ";
            commandText += "a_number_of_mines, b_gassy_mines, c_emission_factor, ";
            commandText += "d_conversion_factor, recovered, documentation, a_nk, e_nk) VALUES (";
            commandText += ShrItems.CurrentInventory.InventoryId.ToString() + ", '1.B.1.a.i.3', ";
            // Each nullable numeric column is written as NULL when it holds DBNull. Doubles go
            // through ToCultureInvariantString, so a decimal comma from the user's locale does not
            // reach the SQL text.
            commandText += "'" + EscapeQueryText(row["closure_interval"].ToString()) + "', ";
            if (row["a_number_of_mines"] == DBNull.Value)
            {
                commandText += "NULL, ";
            }
            else
            {
                commandText += row["a_number_of_mines"].ToString() + ", ";
            }
            if (row["b_gassy_mines"] == DBNull.Value)
            {
                commandText += "NULL, ";
            }
            else
            {
                commandText += Utilities.ToCultureInvariantString(row["b_gassy_mines"]) + ", ";
            }
            if (row["c_emission_factor"] == DBNull.Value)
            {
                commandText += "NULL, ";
            }
            else
            {
                commandText += Utilities.ToCultureInvariantString(row["c_emission_factor"]) + ", ";
            }
            // There is no null branch here, because the column rejects nulls and always has its
            // default value.
            commandText += Utilities.ToCultureInvariantString(row["d_conversion_factor"]) + ", ";
            // FormatNumberToQueryValue produces the recovered literal; unlike the columns above,
            // this value has no DBNull check of its own.
            commandText += Utilities.FormatNumberToQueryValue(row["recovered"]) + ", ";
            if (row["documentation"] == DBNull.Value)
            {
                commandText += "NULL, ";
            }
            else
            {
                // In documentation a single quote is replaced by a backtick rather than doubled,
                // so the stored text shows ` where the user typed '.
                commandText += "'" + row["documentation"].ToString().Replace("'", "`") + "', ";
            }
            commandText += "'" + EscapeQueryText(row["a_nk"].ToString()) + "', ";
            commandText += "'" + EscapeQueryText(row["e_nk"].ToString()) + "')";
            command.CommandText = commandText;
            CmdExecutor.executeNonQuery(command);

            //Get new ID
            commandText = "SELECT @@IDENTITY";
            // Must run right after the INSERT, on the same command, so @@IDENTITY returns the id
            // just created. The result is cast straight to int.
            command.CommandText = commandText;
            row["record_id"] = (int)CmdExecutor.executeScalar(command);
        }

        /// <summary>
        /// Updates one record found by record_id. It writes every editable column, but not
        /// inventory_id, ipcc_code or d_conversion_factor.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            DbCommand command = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            commandText = "UPDATE worksheet_1B1_3 SET ";
            commandText += "closure_interval = '" + EscapeQueryText(row["closure_interval"].ToString()) + "', ";
            if (row["a_number_of_mines"] == DBNull.Value)
            {
                commandText += "a_number_of_mines = NULL, ";
            }
            else
            {
                commandText += "a_number_of_mines = " + row["a_number_of_mines"].ToString() + ", ";
            }
            if (row["b_gassy_mines"] == DBNull.Value)
            {
                commandText += "b_gassy_mines = NULL, ";
            }
            else
            {
                commandText += "b_gassy_mines = " + Utilities.ToCultureInvariantString(row["b_gassy_mines"]) + ", ";
            }
            if (row["c_emission_factor"] == DBNull.Value)
            {
                commandText += "c_emission_factor = NULL, ";
            }
            else
            {
                commandText += "c_emission_factor = " + Utilities.ToCultureInvariantString(row["c_emission_factor"]) + ", ";
            }
            // Recovered is formatted the same way as in AddRow, so both paths store the same
            // literal for the same value.
            commandText += "recovered = " + Utilities.FormatNumberToQueryValue(row["recovered"]) + ", ";
            if (row["documentation"] == DBNull.Value)
            {
                commandText += "documentation = NULL, ";
            }
            else
            {
                commandText += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "', ";
            }
            commandText += "a_nk = '" + EscapeQueryText(row["a_nk"].ToString()) + "', ";
            commandText += "e_nk = '" + EscapeQueryText(row["e_nk"].ToString()) + "' ";
            commandText += "WHERE record_id = " + row["record_id"].ToString();

            command.CommandText = commandText;
            CmdExecutor.executeNonQuery(command);
        }

        /// <summary>
        /// Reads record_id from the Original row version, because a DataRow marked deleted gives no
        /// access to its current values.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            DbCommand command = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            commandText =
                "DELETE FROM worksheet_1B1_3 WHERE record_id = " + row["record_id", DataRowVersion.Original];
            command.CommandText = commandText;
            CmdExecutor.executeNonQuery(command);
        }

        #endregion

        #region EF table operation

        /// <summary>
        /// This worksheet has no separate emission-factor table, so both EF table hooks leave the
        /// table untouched.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable) { }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param) { }
        #endregion

        #region Data Table operation

        /// <summary>
        /// Sums emissions over every record whose inventory has the given year and whose code is in
        /// ipccCodeList, across all inventories with that year. The result starts as a zero
        /// Emission for gas 2 in Gg.
        /// </summary>
        public override Emission ComputeEmissions(Int16 inventoryYear, System.Collections.ArrayList ipccCodeList, Int16 gasId)
        {
            DbCommand command = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            Emission em = new Emission(2, 0, "Gg");
            // Only gas id 2 gets a value; any other gas gets the zero emission back without a
            // query. Gas id 2 is the one RowEmissions adds into em_ch4 further down.
            if (gasId != 2)
                return em;

            commandText = "SELECT a.a_number_of_mines, a.b_gassy_mines, a.c_emission_factor, a.d_conversion_factor, a.recovered ";
            commandText += "FROM worksheet_1B1_3 a, inventory b WHERE ";
            commandText += "a.inventory_id = b.inventory_id AND ";
            commandText += "b.[year] = " + inventoryYear.ToString() + " AND ";
            commandText += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ")";
            command.CommandText = commandText;

            double value;

            CmdExecutor.executeReader(command, (IDataRecord rd) =>
            {
                // Null inputs count as 0, so any missing factor zeroes the product while recovered
                // is still subtracted. For example, 10 mines × (50 / 100) × 1,000,000 × 0.00000067
                // = 3.35, and with 0.35 recovered the value is 3.0. A negative result is kept as
                // it is.
                value =
                    Utilities.Convert2Int16OrDefault(rd["a_number_of_mines"], 0) *
                    (Utilities.Convert2DoubleOrDefault(rd["b_gassy_mines"], 0) / 100) *
                    Utilities.Convert2DoubleOrDefault(rd["c_emission_factor"], 0) *
                    Utilities.Convert2DoubleOrDefault(rd["d_conversion_factor"], 0) -
                    Utilities.Convert2DoubleOrDefault(rd["recovered"], 0);

                em += new Emission(gasId, value, "Gg"); ;
            });

            return em;
        }

        /// <summary>
        /// Adds this worksheet's CH4 for the given year and aggregate codes to whatever em_ch4
        /// already holds. Several worksheets can therefore add into the same row.
        /// </summary>
        public override void AddEmissions(DataRow row, Int16 year, IpccAggList ipccAggList)
        {
            DbCommand command = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            commandText = "SELECT a_number_of_mines, b_gassy_mines, c_emission_factor, d_conversion_factor, recovered, e_nk ";
            commandText += "FROM worksheet_1B1_3 ws, inventory i WHERE ";
            commandText += "ws.inventory_id = i.inventory_id AND ";
            commandText += "i.[year] = " + year.ToString() + " AND ";
            commandText += "ws.ipcc_code IN (" + ipccAggList.Query + ")";
            
            command.CommandText = commandText;

            // The dictionary stays empty when the query returns no rows, and the notation-key loop
            // below then changes nothing. With at least one record the key starts as NE, and any
            // record whose e_nk is not NE clears it.
            Dictionary<string, string> nkGases = new Dictionary<string, string>();

            CmdExecutor.executeReader(command, (IDataRecord rd) =>
            {
                if (nkGases.Count == 0)
                {
                    nkGases.Add("ch4_nk", "NE");
                }
                row["em_ch4"] = Utilities.Convert2DoubleOrDefault(row["em_ch4"], 0) +
                    (Utilities.Convert2Int16OrDefault(rd["a_number_of_mines"], 0) *
                    (Utilities.Convert2DoubleOrDefault(rd["b_gassy_mines"], 0) / 100) *
                    Utilities.Convert2DoubleOrDefault(rd["c_emission_factor"], 0) *
                    Utilities.Convert2DoubleOrDefault(rd["d_conversion_factor"], 0) -
                    Utilities.Convert2DoubleOrDefault(rd["recovered"], 0));
                // A null e_nk counts as "", which is not NE, so it also clears the key. NE
                // survives only when every record carries it.
                if (Utilities.Convert2StringOrDefault(rd["e_nk"], "") != "NE")
                {
                    nkGases["ch4_nk"] = "";
                }
            });

            foreach (KeyValuePair<string,string> pair in nkGases)
            {
                // The key is written only if the table has that column and the row is not flagged
                // as aggregated. Aggregated rows keep the notation key they already had.
                if (row.Table.Columns.Contains(pair.Key) && (bool)row["aggregated"] == false)
                {
                    row[pair.Key] = pair.Value;
                }
            }
        }

        /// <summary>
        /// Returns an empty list, so this worksheet adds no itemized activities for any year or
        /// code.
        /// </summary>
        public override System.Collections.Generic.IList<Activity> GetActivityList(Int16 inventoryYear, string ipccCode)
        {
            return new System.Collections.Generic.List<Activity>();
        }
        
        #endregion

        #region UncertaintyAnalysis

        /// <summary>
        /// Does nothing, so no uncertainty-analysis rows come from this worksheet.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
            Int16 yearBase, Int16 yearT) {}

        #endregion

        #region Import/Export

        /// <summary>
        /// Appends one record/worksheet1B13 element per stored record of the current inventory with
        /// the given code. Nullable values are marked with the XML Schema instance nil attribute
        /// instead of being left out. SaveXmlRecord reads the child elements in exactly this order.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlDataElement;

            DbCommand command = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            XmlElement xmlRecordElement = null;
            XmlElement xmlElement = null;
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            commandText = "SELECT closure_interval, a_number_of_mines, b_gassy_mines, ";
            commandText += "c_emission_factor, d_conversion_factor, recovered, documentation, a_nk, e_nk ";
            commandText += "FROM worksheet_1B1_3 WHERE ";
            commandText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            // Only records whose ipcc_code equals the requested code are exported. The code is
            // also written into each record, so the import can filter on it.
            commandText += "ipcc_code = '" + EscapeQueryText(ipccCode) + "'";
            command.CommandText = commandText;

            CmdExecutor.executeReader(command,
                (IDataRecord rd) =>
                {
                    xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                    xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet1B13");

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                    xmlDataElement.InnerText = ipccCode;
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("closureInterval");
                    // closure_interval, a_nk and e_nk are cast straight to string without a DBNull
                    // check. The grid rules keep them from being null when they are entered there.
                    xmlDataElement.InnerText = (string)rd["closure_interval"];
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("aNumberOfMines");
                    if (rd["a_number_of_mines"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = rd["a_number_of_mines"].ToString();
                    }
                    else
                    {
                        // Setting the namespaced nil attribute to true is how a database NULL
                        // survives the round trip. The import checks for it before reading any
                        // value.
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("bGassyMines");
                    if (rd["b_gassy_mines"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["b_gassy_mines"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cEmissionFactor");
                    if (rd["c_emission_factor"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["c_emission_factor"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("dConversionFactor");
                    if (rd["d_conversion_factor"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["d_conversion_factor"]).ToString();
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("recovered");
                    if (rd["recovered"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["recovered"]).ToString();
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                    if (rd["documentation"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = (string)rd["documentation"];
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                    xmlDataElement.InnerText = (string)rd["a_nk"];
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                    xmlDataElement.InnerText = (string)rd["e_nk"];
                    xmlElement.AppendChild(xmlDataElement);

                    xmlRecordElement.AppendChild(xmlElement);
                    xmlRootElement.AppendChild(xmlRecordElement);
                }
                );
        }

        /// <summary>
        /// Reads one exported record and inserts it into the current inventory, whatever inventory
        /// it came from. A record whose code is not in ipccList is skipped before anything is
        /// written. Otherwise handleIpccCode receives the code before the insert runs.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand command = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            // ReadToFollowing only moves forward. The elements must therefore be read in the order
            // FillXmlWorksheetData wrote them, or later fields would not be found.
            xmlRecord.ReadToFollowing("ipccCode");
            string strIpccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(strIpccCode))
            {
                return;
            }
            handleIpccCode(strIpccCode);
            strIpccCode = "'" + EscapeQueryText(strIpccCode) + "'";

            xmlRecord.ReadToFollowing("closureInterval");
            string strClosureInterval = "'" + EscapeQueryText(xmlRecord.ReadString()) + "'";

            xmlRecord.ReadToFollowing("aNumberOfMines");
            string strANumberOfMines;
            // A nil-marked element gives NULL. Any other content goes through ToNumericQueryValue,
            // so text that does not parse as a number is also stored as NULL instead of breaking
            // the INSERT.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                strANumberOfMines = "NULL";
            }
            else
            {
                strANumberOfMines = ToNumericQueryValue(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("bGassyMines");
            string strBGassyMines;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                strBGassyMines = "NULL";
            }
            else
            {
                strBGassyMines = ToNumericQueryValue(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("cEmissionFactor");
            string strCEmissionFactor;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                strCEmissionFactor = "NULL";
            }
            else
            {
                strCEmissionFactor = ToNumericQueryValue(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("dConversionFactor");
            string strDConversionFactor;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                strDConversionFactor = "NULL";
            }
            else
            {
                strDConversionFactor = ToNumericQueryValue(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("recovered");
            string strRecovered;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                strRecovered = "NULL";
            }
            else
            {
                strRecovered = ToNumericQueryValue(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("documentation");
            string strDocumentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                strDocumentation = "NULL";
            }
            else
            {
                // On import, quotes in documentation are doubled, so they are kept as typed. Text
                // saved through AddRow or ModifyRow already had its quotes turned into backticks.
                strDocumentation = "'" + EscapeQueryText(xmlRecord.ReadString()) + "'";
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            string strANotationKey = "'" + EscapeQueryText(xmlRecord.ReadString()) + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string strEmNotationKey = "'" + EscapeQueryText(xmlRecord.ReadString()) + "'";

            // Unlike AddRow, this statement takes ipcc_code and d_conversion_factor from the file,
            // so an imported record can carry a conversion factor different from the grid default.
            commandText = "INSERT INTO worksheet_1B1_3 (inventory_id, ipcc_code, closure_interval, ";
            commandText += "a_number_of_mines, b_gassy_mines, c_emission_factor, ";
            commandText += "d_conversion_factor, recovered, documentation, a_nk, e_nk) VALUES (";
            commandText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            commandText += strIpccCode + ", " + strClosureInterval + ", " + strANumberOfMines + ", ";
            commandText += strBGassyMines + ", " + strCEmissionFactor + ", ";
            commandText += strDConversionFactor + ", " + strRecovered + ", ";
            commandText += strDocumentation + ", ";
            commandText += strANotationKey + ", " + strEmNotationKey + ")";

            command.CommandText = commandText;
            CmdExecutor.executeNonQuery(command);
        }
        #endregion

        #region IEnergyBackgroundTable2DataProvider Members

        /// <summary>
        /// Fills the activity cells of a background-table row. It sums the number of mines over the
        /// records of this inventory and code, each multiplied by the category's
        /// ActivityConversion.
        /// </summary>
        public void FillEnergyBackgroundTable2RowActivityData(Inventory inventory, 
            IpccCategory ipcc, DataRow row)
        {
            DbCommand command = CmdFactory.getDbCommand();
            string commandText = string.Empty;
            // Starts as an empty aggregate with value 0 in Gg. If no records match, the row gets 0
            // and an empty notation key.
            AggregatedActivity aggAct = new AggregatedActivity(string.Empty, 0, UnitManager.Instance.getUnitInstance("Gg"), null);
            
            commandText = "SELECT a_number_of_mines, a_nk FROM worksheet_1B1_3 WHERE ";
            commandText += "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
            commandText += "ipcc_code = '" + EscapeQueryText(ipcc.IpccCode) + "'";
            command.CommandText = commandText;
            double value = 0;

            CmdExecutor.executeReader(command, (IDataRecord rd) =>
            {
                value = Utilities.Convert2Int16OrDefault(rd["a_number_of_mines"], (Int16)0) * ipcc.ActivityConversion;

                // Adding each Activity to the aggregate combines both the value and the a_nk
                // notation key. The combined key is written to the row below, with null turned
                // into an empty string.
                aggAct += new Activity("Activity", value, "Gg", (string)rd["a_nk"]);
            });

            row["activity_value"] = aggAct.Value;
            row["a_notation_key"] = (aggAct.NotationKey == null) ? string.Empty : aggAct.NotationKey;
        }

        /// <summary>
        /// Fills the emission cells of a background-table row. It first finds the aggregate codes
        /// this worksheet handles for the category at the active tier, then sums the records stored
        /// under those codes. Finally it adds the CO2, CH4 and N2O that related worksheets report
        /// for the same codes.
        /// </summary>
        public void FillEnergyBackgroundTable2RowEmissions(Inventory inventory, IpccCategory ipcc, DataRow row)
        {
            DbCommand command = CmdFactory.getDbCommand();
            // A code counts when the association links it to worksheet_1B1_3 with tier_id 0,
            // meaning any tier, or with the tier set in the prilanix table.
            string commandText = "SELECT DISTINCT a.ipcc_code_agg ";
            commandText += "FROM ipcc_agglist a, ipcc_worksheet_ass b, prilanix c WHERE ";
            commandText += "b.ipcc_code = a.ipcc_code_agg AND ";
            commandText += "c.ipcc_code = b.ipcc_code AND ";
            commandText += "a.ipcc_code = '" + EscapeQueryText(ipcc.IpccCode) + "' AND ";
            commandText += "b.worksheet = 'worksheet_1B1_3' AND ";
            commandText += "(b.tier_id = 0 OR b.tier_id = c.tier_id)";
            command.CommandText = commandText;

            IpccAggList aggList = new IpccAggList();
            aggList.Worksheet = "worksheet_1B1_3";

            CmdExecutor.executeReader(command,
                (IDataRecord rd) =>
                {
                    aggList.IpccCodeList.Add((string)rd["ipcc_code_agg"]);
                });

            // With no matching aggregate code the row is left exactly as it was: no emissions, no
            // notation key and no related-worksheet totals.
            if (aggList.IpccCodeList.Count == 0)
                return;

            commandText = "SELECT a_number_of_mines, b_gassy_mines, c_emission_factor, d_conversion_factor, recovered, e_nk ";
            commandText += "FROM worksheet_1B1_3 WHERE ";
            commandText += "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
            commandText += "ipcc_code IN (" + aggList.Query + ")";
            command.CommandText = commandText;

            // The key starts as NE, and any record whose e_nk is not NE clears it to "". When no
            // records exist the key is also "", so NE appears only when at least one record exists
            // and every record carries NE.
            String nk = "NE";
            bool dataExists = false;
            double value;
            CmdExecutor.executeReader(command, (IDataRecord rd) =>
            {
                dataExists = true;
                value = Utilities.Convert2Int16OrDefault(rd["a_number_of_mines"], 0) *
                     (Utilities.Convert2DoubleOrDefault(rd["b_gassy_mines"], 0) / 100) *
                     Utilities.Convert2DoubleOrDefault(rd["c_emission_factor"], 0) *
                     Utilities.Convert2DoubleOrDefault(rd["d_conversion_factor"], 0) -
                     Utilities.Convert2DoubleOrDefault(rd["recovered"], 0);
                row["em_ch4"] = Utilities.Convert2DoubleOrDefault(row["em_ch4"], 0) + value;
                if (Utilities.Convert2StringOrDefault(rd["e_nk"], "") != "NE")
                {
                    nk = "";
                }
            });

            if (dataExists)
                row["ch4_notation_key"] = nk;
            else
                row["ch4_notation_key"] = "";

            bool hasSameIpccCode;            
            // A related worksheet contributes once if any of the aggregate codes is in its target
            // list, no matter how many codes match. It is queried separately for gas ids 1, 2 and
            // 3, which go into em_co2, em_ch4 and em_n2o.
            foreach (IWorksheetRelated ws in WSManager.RelatedWorksheets)
            {
                hasSameIpccCode = false;

                foreach (string ipccCodeAgg in aggList.IpccCodeList)
                {
                    if (ws.IpccCodeTargetList.Contains(ipccCodeAgg))
                        hasSameIpccCode = true;
                }

                if (hasSameIpccCode)
                {
                    row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"], 0) + ws.ComputeRelatedEmissions(inventory.Year, aggList.IpccCodeList, 1).ToGg().Value;
                    row["em_ch4"] = Utilities.Convert2DoubleOrDefault(row["em_ch4"], 0) + ws.ComputeRelatedEmissions(inventory.Year, aggList.IpccCodeList, 2).ToGg().Value;
                    row["em_n2o"] = Utilities.Convert2DoubleOrDefault(row["em_n2o"], 0) + ws.ComputeRelatedEmissions(inventory.Year, aggList.IpccCodeList, 3).ToGg().Value;
                }
                
            }
        }
        #endregion
    }
}
