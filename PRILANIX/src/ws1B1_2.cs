/*
 * Keeps one inventory worksheet in the database table worksheet_1B1_2 and serves it to grids,
 * emission totals, XML import and export, and energy background tables. Each new inventory is
 * seeded with two rows under 1.B.1.a.i.4. Users then edit the combusted volume, documentation and
 * notation key through ModifyRow or SaveTimeseriesData. Every emission figure here is the product
 * of the four numeric columns for each row, summed per gas. FillXmlWorksheetData writes record
 * elements whose child order is the order SaveXmlRecord reads them back in, so the two must change
 * together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using System.Xml;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Excel;
using Infragistics.Win.UltraWinChart;
using Spirit.TranslationManager;

namespace PRILANIX
{

    /// <summary>
    /// Worksheet whose row set is fixed when the inventory is created; the grid only edits existing
    /// rows, and rows never get added or removed through this class.
    /// </summary>
    class ws1B1_2 : AWorksheet, IEnergyBackgroundTable2DataProvider
    {
        public ws1B1_2(string _worksheetName, string _xmlElementName)
            : base(_worksheetName, _xmlElementName)
        {
        }

        #region IWorksheet implementation

        /// <summary>
        /// Seeds the two rows this worksheet works with, differing in gas_id, comb_eff_factor and
        /// c_mass_factor. a_methane_combusted starts as NULL, so every emission computed below is 0
        /// until a volume is entered.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            DbCommand com = CmdFactory.getDbCommand();
            String strSQL = String.Empty;

            strSQL = "INSERT INTO worksheet_1B1_2 (inventory_id, ipcc_code, gas_id, ";
            strSQL += "a_methane_combusted, b_conversion_factor, comb_eff_factor, c_mass_factor, notation_key, ";
            strSQL += "documentation, ad_u_lower, ad_u_upper) VALUES (";
            // Row with gas_id 1 gets B = 0.00000067, efficiency 0.98 and mass factor 2.75;
            // activity uncertainty bounds are -5 and 5.
            strSQL += inventory.InventoryId + ", '1.B.1.a.i.4', 1, NULL, 0.00000067, 0.98, ";
            strSQL += "2.75, '', NULL, -5, 5)";
            com.CommandText = strSQL;
            CmdExecutor.executeNonQuery(com);

            strSQL = "INSERT INTO worksheet_1B1_2 (inventory_id, ipcc_code, gas_id, ";
            strSQL += "a_methane_combusted, b_conversion_factor, comb_eff_factor, c_mass_factor, notation_key, ";
            strSQL += "documentation, ad_u_lower, ad_u_upper) VALUES (";
            // Row with gas_id 2 gets the same conversion factor but efficiency 0.02 and mass
            // factor 1, so the two rows split the same combusted volume between two gases.
            strSQL += inventory.InventoryId + ", '1.B.1.a.i.4', 2, NULL, 0.00000067, 0.02, ";
            strSQL += "1, '', NULL, -5, 5)";
            com.CommandText = strSQL;
            CmdExecutor.executeNonQuery(com);
        }

        /// <summary>
        /// Adds one activity-data uncertainty row for the same IPCC code, tagged with this
        /// worksheet's name and the same -5/5 bounds as the worksheet rows.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand com = CmdFactory.getDbCommand();
            String strSQL = String.Empty;

            strSQL = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            strSQL += inventory.InventoryId.ToString() + ", '1.B.1.a.i.4', '" + WorksheetName + "', -5, 5)";
            com.CommandText = strSQL;
            CmdExecutor.executeNonQuery(com);
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            // Nothing to be done for this worksheet
        }

        /// <summary>
        /// Copies every row of the source inventory into the target with a single INSERT ...
        /// SELECT, keeping all factors, notation keys, documentation and uncertainty bounds;
        /// record_id is not in the column list.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand com = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "INSERT INTO worksheet_1B1_2 (inventory_id, ipcc_code, gas_id, ";
            strSQL += "a_methane_combusted, b_conversion_factor, comb_eff_factor, c_mass_factor, notation_key, documentation, ";
            strSQL += "ad_u_lower, ad_u_upper) ";
            strSQL += "SELECT " + targetInventory.InventoryId + ", ipcc_code, gas_id, ";
            strSQL += "a_methane_combusted, b_conversion_factor, comb_eff_factor, c_mass_factor, notation_key, documentation, ";
            strSQL += "ad_u_lower, ad_u_upper ";
            strSQL += "FROM worksheet_1B1_2 WHERE ";
            strSQL += "inventory_id = " + sourceInventory.InventoryId;
            com.CommandText = strSQL;

            CmdExecutor.executeNonQuery(com);
        }

        #region IActivityDataCollector Members

        /// <summary>
        /// Rebuilds the grid schema from scratch on each call: rows and columns are cleared, and
        /// the row identifier and parameter lists are replaced, so calling it twice does not
        /// duplicate columns or parameters.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn dataColumn = null;
            // Timeseries rows are identified by row position; the gas parameter added below is
            // what tells the rows apart.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName, TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer);
            this.Parameters.Clear();

            // Hidden\hardcoded fields
            dataColumn = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            ipccDataTable.Columns.Add(dataColumn);
            dataColumn = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
            dataColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(dataColumn);
            // Holds the resolved Gas object rather than the raw id; FillWorksheetData looks it up
            // from gas_id, and the identifier parameter maps it back to gas_id.
            dataColumn = new DataColumn("gas", System.Type.GetType("PRILANIX.Gas"));
            dataColumn.ReadOnly = true;
            dataColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(dataColumn);
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>(dataColumn.Table.TableName, "gas_id", this.getText(247), "gas_id", true));

            // Data fields
            dataColumn = new DataColumn("a_methane_combusted", System.Type.GetType("System.Double"));
            dataColumn.Caption = "A\n\rVolume of Methane combusted\n\r(m3)";
            ipccDataTable.Columns.Add(dataColumn);
            // Only the combusted volume is registered as a timeseries parameter, with notation_key
            // as its notation column; the factor columns are shown but cannot be chosen for
            // timeseries editing.
            this.Parameters.Add(new TimeseriesParameter<Nullable<double>, int>(dataColumn, this.A_MethanCombusted, ParameterType.ActivityData, "notation_key"));
            dataColumn = new DataColumn("b_conversion_factor", System.Type.GetType("System.Double"));
            dataColumn.Caption = "B\n\rConversion Factor\n\r(Gg CH4/m3)";
            ipccDataTable.Columns.Add(dataColumn);
            // Efficiency column gets no caption, so the grid falls back to the column name.
            dataColumn = new DataColumn("comb_eff_factor", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);
            dataColumn = new DataColumn("c_mass_factor", System.Type.GetType("System.Double"));
            dataColumn.Caption = "C\n\rStoichiometric\n\rMass Factor";
            ipccDataTable.Columns.Add(dataColumn);
            dataColumn = new DataColumn("documentation", System.Type.GetType("System.String"));
            ipccDataTable.Columns.Add(dataColumn);
            dataColumn = new DataColumn("notation_key", System.Type.GetType("System.String"));
            ipccDataTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Loads all rows of the current inventory in record_id order, which keeps the row order
        /// stable for the row-index identifier.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand com = CmdFactory.getDbCommand();
            string strSQL = String.Empty;

            strSQL = "SELECT record_id, ipcc_code, gas_id, a_methane_combusted, ";
            strSQL += "b_conversion_factor, comb_eff_factor, c_mass_factor, ";
            strSQL += "documentation, notation_key ";
            strSQL += "FROM worksheet_1B1_2 WHERE ";
            strSQL += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " ";
            strSQL += "ORDER BY record_id";
            com.CommandText = strSQL;

            ipccDataTable.Clear();

            CmdExecutor.executeReader(com, delegate(IDataRecord rd)
            {
                DataRow drow = ipccDataTable.NewRow();
                drow["record_id"] = rd["record_id"];
                drow["ipcc_code"] = rd["ipcc_code"];
                // The cast to Int16 requires gas_id to come back as a 16-bit integer; the id is
                // replaced by the Gas object the grid column expects.
                drow["gas"] = Managers.MngGas.GetItem((System.Int16)rd["gas_id"]);
                drow["a_methane_combusted"] = rd["a_methane_combusted"];
                drow["b_conversion_factor"] = rd["b_conversion_factor"];
                drow["comb_eff_factor"] = rd["comb_eff_factor"];
                drow["c_mass_factor"] = rd["c_mass_factor"];
                drow["documentation"] = rd["documentation"];
                drow["notation_key"] = rd["notation_key"];
                ipccDataTable.Rows.Add(drow);
            });
        }

        protected override void AddRow(DataRow row)
        {
            // Nothing to be done for this worksheet
        }

        /// <summary>
        /// Writes back only the three user-editable columns (volume, documentation, notation key)
        /// for one row, found by record_id; the factor columns are never updated here.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            DbCommand com = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "UPDATE worksheet_1B1_2 SET ";
            // The volume is formatted culture-invariantly so a decimal comma from the UI culture
            // cannot end up in the SQL text.
            if (row["a_methane_combusted"] == System.DBNull.Value)
                strSQL += "a_methane_combusted = NULL, ";
            else
                strSQL += "a_methane_combusted = " + Utilities.ToCultureInvariantString(row["a_methane_combusted"]) + ", ";
            if (row["documentation"] == System.DBNull.Value)
                strSQL += "documentation = NULL, ";
            else
            {
                strSQL += "documentation = @documentation, ";
                // Single quotes in the documentation are turned into backticks before binding;
                // SaveXmlRecord does the same on import.
                AddParameter(com, "@documentation", row["documentation"].ToString().Replace("'", "`"));
            }
            // The notation key is always bound as a string, so a DBNull value is sent as an empty
            // string rather than NULL.
            strSQL += "notation_key = @notation_key ";
            AddParameter(com, "@notation_key", row["notation_key"].ToString());
            strSQL += "WHERE record_id = " + row["record_id"].ToString();
            com.CommandText = strSQL;

            CmdExecutor.executeNonQuery(com);
        }

        protected override void DeleteRow(DataRow row)
        {
            // Nothing to be done for this worksheet
        }

        #endregion

        #region IEmissionCalculator Members

        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // Nothing to be done for this worksheet.
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            // Nothing to be done for this worksheet.
        }

        /// <summary>
        /// Sums emissions for one gas over all rows in the given IPCC codes across every inventory
        /// whose year matches. Each row contributes A * B * efficiency * C, with NULL factors read
        /// as 0. Example: 1000 * 0.00000067 * 0.98 * 2.75 = 0.00180565 Gg. With no matching rows
        /// the result stays at the initial 0 Gg.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand com = null;
            string strSQL = string.Empty;
            Emission emission = null;
            double value = 0;

            com = CmdFactory.getDbCommand();
            strSQL = string.Empty;
            // Starting from a zero Emission in Gg lets each row be added with the Emission +
            // operator inside the reader callback.
            emission = new Emission(gasId, 0, "Gg");

            strSQL = "SELECT a.a_methane_combusted, a.b_conversion_factor, a.comb_eff_factor, a.c_mass_factor ";
            strSQL += "FROM worksheet_1B1_2 a, inventory b WHERE ";
            strSQL += "a.inventory_id = b.inventory_id AND ";
            strSQL += "a.gas_id = " + gasId.ToString() + " AND ";
            strSQL += "b.[year] = " + inventoryYear.ToString() + " AND ";
            strSQL += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ")";
            com.CommandText = strSQL;

            value = 0;
            CmdExecutor.executeReader(com, delegate(IDataRecord rd)
            {
                value = Utilities.Convert2DoubleOrDefault(rd["a_methane_combusted"], 0)
                    * Utilities.Convert2DoubleOrDefault(rd["b_conversion_factor"], 0)
                    * Utilities.Convert2DoubleOrDefault(rd["comb_eff_factor"], 0)
                    * Utilities.Convert2DoubleOrDefault(rd["c_mass_factor"], 0);
                emission += new Emission(gasId, value, "Gg");
            });

            return emission;
        }

        /// <summary>
        /// Adds this worksheet's emissions to a summary row for every worksheet row in the year and
        /// aggregate list, routing each by its gas_id; rows with other gas ids are read but
        /// ignored.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            DbCommand com = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "SELECT gas_id, a_methane_combusted, b_conversion_factor, comb_eff_factor, c_mass_factor, notation_key ";
            strSQL += "FROM worksheet_1B1_2 ws, inventory i WHERE ";
            strSQL += "ws.inventory_id = i.inventory_id AND ";
            strSQL += "i.[year] = " + year.ToString() + " AND ";
            // Filters only by year and code, not by gas, since both gases are split out per row
            // below.
            strSQL += "ipcc_code IN (" + ipccAggList.Query + ")";
            com.CommandText = strSQL;

            double value = 0;
            CmdExecutor.executeReader(com, delegate(IDataRecord rd)
            {
                value = Utilities.Convert2DoubleOrDefault(rd["a_methane_combusted"], 0) *
                    Utilities.Convert2DoubleOrDefault(rd["b_conversion_factor"], 0) *
                    Utilities.Convert2DoubleOrDefault(rd["comb_eff_factor"], 0) *
                    Utilities.Convert2DoubleOrDefault(rd["c_mass_factor"], 0);
                if ((short)rd["gas_id"] == (short)Gas.GasCode.CO2)
                {
                    // A negative product goes to the removals column when the summary table has
                    // one; otherwise it is added to em_co2 like a positive value.
                    if (row.Table.Columns.Contains("em_co2_rem") && value < 0)
                    {
                        row["em_co2_rem"] = Utilities.Convert2DoubleOrDefault(row["em_co2_rem"], 0) + value;
                    }
                    else
                        row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"], 0) + value;

                    // The notation key is copied only for final categories; with several matching
                    // rows the last one read wins.
                    if (row.Table.Columns.Contains("co2_nk") &&
                        Managers.MngIpccCategory.GetItem((string)row["ipcc_code"]).IsFinal)
                        row["co2_nk"] = rd["notation_key"];
                }
                else if ((short)rd["gas_id"] == (short)Gas.GasCode.CH4)
                {
                    // CH4 has no removals column, so negative values are added to em_ch4 directly.
                    row["em_ch4"] = Utilities.Convert2DoubleOrDefault(row["em_ch4"], 0) + value;

                    if (row.Table.Columns.Contains("ch4_nk") &&
                        Managers.MngIpccCategory.GetItem((string)row["ipcc_code"]).IsFinal)
                        row["ch4_nk"] = rd["notation_key"];
                }
            });
        }
        #endregion

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Nothing to be done. No default activity is considered for this worksheet.
            return new List<Activity>();
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            // Nothing to be done.
        }

        #region IXmlWorksheet Members

        /// <summary>
        /// Appends one record element per worksheet row of the current inventory and the given
        /// code. NULL numeric fields and documentation are written as empty elements marked
        /// xsi:nil="true", which SaveXmlRecord turns back into NULL.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, String ipccCode)
        {
            DbCommand com = CmdFactory.getDbCommand();
            String strSQL = String.Empty;
            XmlElement xmlRecordElement = null, xmlWorksheetElement = null, xmlDataElement = null;
            String schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            //
            strSQL = "SELECT gas_id, a_methane_combusted, ";
            strSQL += "b_conversion_factor, comb_eff_factor, c_mass_factor, documentation, notation_key, ";
            strSQL += "ad_u_lower, ad_u_upper ";
            strSQL += "FROM worksheet_1B1_2 WHERE ";
            strSQL += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strSQL += "ipcc_code = '" + ipccCode + "'";
            com.CommandText = strSQL;

            CmdExecutor.executeReader(com, delegate(IDataRecord rd)
            {
                // Each row is wrapped as record > worksheet1B12 > field elements; SaveXmlRecord
                // reads the fields in this same order.
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet1B12");
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("aMethaneCombusted");
                if (rd["a_methane_combusted"] != System.DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["a_methane_combusted"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("bConversionFactor");
                if (rd["b_conversion_factor"] != System.DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["b_conversion_factor"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("combEffFactor");
                if (rd["comb_eff_factor"] != System.DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["comb_eff_factor"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cMassFactor");
                if (rd["c_mass_factor"] != System.DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["c_mass_factor"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != System.DBNull.Value)
                    xmlDataElement.InnerText = (String)rd["documentation"];
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("notationKey");
                xmlDataElement.InnerText = (String)rd["notation_key"];
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adUncertaintyLower");
                xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ad_u_lower"]);
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adUncertaintyUpper");
                xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ad_u_upper"]);
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // Add worksheet element to a record element
                xmlRecordElement.AppendChild(xmlWorksheetElement);
                // Add record element to document element
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Imports one XML record as an UPDATE of the existing row matched by current inventory,
        /// IPCC code and gas id. Because the reader only moves forward, fields must appear in the
        /// written order; a field found out of order is skipped and keeps its "NULL" default. If
        /// the code is not in ipccList, nothing is read further and no update runs.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<String> handleIpccCode)
        {
            DbCommand com = CmdFactory.getDbCommand();
            String strSQL = "";
            String ipccCode, gasId, aMethaneCombusted = "NULL",
                bConversionFactor = "NULL", combEffFactor = "NULL", cMassFactor = "NULL", documentation = "NULL",
                notationKey = "NULL", adUncertaintyLower = "NULL", adUncertaintyUpper = "NULL";


            xmlRecord.ReadToFollowing("ipccCode");
            ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode)) return;
            // The callback is told about the code before the row is written.
            handleIpccCode(ipccCode);
            // The code is quoted here because it is concatenated into the WHERE clause below.
            ipccCode = "'" + ipccCode + "'";

            xmlRecord.ReadToFollowing("gasId");
            gasId = ToSqlNumber(xmlRecord.ReadString());


            xmlRecord.ReadToFollowing("aMethaneCombusted");
            // A nil element becomes SQL NULL; otherwise the text goes through ToSqlNumber, which
            // also yields NULL for text that is not a number.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                aMethaneCombusted = "NULL";
            else
                aMethaneCombusted = ToSqlNumber(xmlRecord.ReadString());


            xmlRecord.ReadToFollowing("bConversionFactor");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                bConversionFactor = "NULL";
            else
                bConversionFactor = ToSqlNumber(xmlRecord.ReadString());


            xmlRecord.ReadToFollowing("combEffFactor");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                combEffFactor = "NULL";
            else
                combEffFactor = ToSqlNumber(xmlRecord.ReadString());


            xmlRecord.ReadToFollowing("cMassFactor");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                cMassFactor = "NULL";
            else
                cMassFactor = ToSqlNumber(xmlRecord.ReadString());


            // Nil documentation is kept as a C# null, which AddParameter sends as DBNull.
            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = null;
            else
                documentation = xmlRecord.ReadString().Replace("'", "`");


            xmlRecord.ReadToFollowing("notationKey");
            notationKey = xmlRecord.ReadString().Replace("'", "`");


            xmlRecord.ReadToFollowing("adUncertaintyLower");
            adUncertaintyLower = ToSqlNumber(xmlRecord.ReadString());


            xmlRecord.ReadToFollowing("adUncertaintyUpper");
            adUncertaintyUpper = ToSqlNumber(xmlRecord.ReadString());


            // Numeric values are spliced in as text already checked by ToSqlNumber, while
            // documentation and notation key are bound as parameters.
            strSQL = "UPDATE worksheet_1B1_2 SET ";
            strSQL += "a_methane_combusted = " + aMethaneCombusted + ", ";
            strSQL += "b_conversion_factor = " + bConversionFactor + ", ";
            strSQL += "comb_eff_factor = " + combEffFactor + ", ";
            strSQL += "c_mass_factor = " + cMassFactor + ", ";
            strSQL += "documentation = @documentation, ";
            strSQL += "notation_key = @notation_key, ";
            AddParameter(com, "@documentation", documentation);
            AddParameter(com, "@notation_key", notationKey);
            strSQL += "ad_u_lower = " + adUncertaintyLower + ", ";
            strSQL += "ad_u_upper = " + adUncertaintyUpper + " ";
            strSQL += "WHERE ";
            strSQL += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strSQL += "ipcc_code = " + ipccCode + " AND ";
            strSQL += "gas_id = " + gasId;
            com.CommandText = strSQL;

            CmdExecutor.executeNonQuery(com);
        }

        /// <summary>
        /// Binds a named parameter to the command; a null value becomes DBNull.Value so the
        /// database receives SQL NULL.
        /// </summary>
        private static void AddParameter(DbCommand com, String name, Object value)
        {
            DbParameter parameter = com.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            com.Parameters.Add(parameter);
        }

        /// <summary>
        /// Returns the trimmed input when it parses as a culture-invariant floating-point number,
        /// else the literal NULL. Example: " 2.75 " gives "2.75", "1e-3" stays "1e-3", and "1,5"
        /// gives "NULL" because thousands separators are not allowed by NumberStyles.Float.
        /// </summary>
        private static String ToSqlNumber(String value)
        {
            double number;
            if (value != null && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return value.Trim();
            return "NULL";
        }

        #endregion

        public override void ClearDatabaseTables(int inventoryId, String ipccCode)
        {
            // Nothing to be done for this worksheet
        }

        #endregion

        /// <summary>
        /// Handles timeseries edits of the combusted volume itself and leaves every other parameter
        /// to the base class. Each editable, non-identifier cell in the modified row is written to
        /// its own table and column for the inventory whose id is stored in that column's
        /// ExtendedProperties[2]; then the data is reloaded and DataUpdated is raised.
        /// </summary>
        public override void SaveTimeseriesData()
        {
            DbCommand com = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            if (this.SelectedParameter.DbColumnName == "a_methane_combusted")
            {
                // Only the first modified row is saved, so edits are expected to touch one row at
                // a time.
                DataRow row = this.DataTable.GetChanges(DataRowState.Modified).Rows[0];

                foreach (DataColumn column in this.DataTable.Columns)
                {
                    // Columns whose values are not timeseries cells, such as row labels, are
                    // skipped.
                    ITimeseriesCell cell = row[column.ColumnName] as ITimeseriesCell;
                    if ((cell != null) &&
                        (cell.Parameter.ParameterType != ParameterType.RowIdentifier) &&
                        cell.IsEditable)
                    {
                        strSQL = "UPDATE " + cell.Parameter.DbTableName + " SET ";
                        strSQL += cell.Parameter.DbColumnName + " = " + Utilities.FormatTimeseriesCellToQueryValue(cell) + " ";
                        strSQL += "WHERE ";
                        strSQL += "inventory_id = " + column.ExtendedProperties[2].ToString();
                        com.CommandText = strSQL;

                        CmdExecutor.executeNonQuery(com);
                    }
                }

                // Reloading after the updates makes the grid show what the database now holds
                // before listeners are notified.
                this.FillSelectedParameterData();
                if (this.DataUpdated != null) this.DataUpdated(this, new EventArgs());
            }
            else
            {
                base.SaveTimeseriesData();
            }
        }

        /// <summary>
        /// Fills the activity columns of one background-table row from the first worksheet row for
        /// this inventory and code. activity_value is the volume times the category's conversion
        /// factor, with NULL read as 0.
        /// </summary>
        public void FillEnergyBackgroundTable2RowActivityData(Inventory inventory, IpccCategory ipcc, DataRow row)
        {
            DbCommand com = CmdFactory.getDbCommand();
            string strSQL = "SELECT TOP 1 a_methane_combusted, notation_key FROM worksheet_1B1_2 WHERE ";
            strSQL += "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
            strSQL += "ipcc_code = '" + ipcc.IpccCode + "'";
            com.CommandText = strSQL;

            CmdExecutor.executeReader(com, delegate(IDataRecord rd)
            {
                row["activity_value"] = Utilities.Convert2DoubleOrDefault(rd["a_methane_combusted"], 0) * ipcc.ActivityConversion;
                // A NE key is copied to both gas notation columns; any other key, including empty,
                // goes to the activity notation column instead.
                if (Utilities.Convert2StringOrDefault(rd["notation_key"], "") == "NE")
                {
                    row["co2_notation_key"] = rd["notation_key"];
                    row["ch4_notation_key"] = rd["notation_key"];
                }
                else
                    row["a_notation_key"] = rd["notation_key"];
            });
        }

        /// <summary>
        /// Adds emissions to one background-table row in three stages: find aggregate codes of this
        /// worksheet that cover the category at the active tier, sum this worksheet's products per
        /// gas over those codes, then add the results of related worksheets that target any of the
        /// same codes.
        /// </summary>
        public void FillEnergyBackgroundTable2RowEmissions(Inventory inventory, IpccCategory ipcc, DataRow row)
        {
            DbCommand com = CmdFactory.getDbCommand();
            // Tier 0 associations match any tier; others must equal the tier stored in prilanix
            // for that code.
            string strSQL = "SELECT DISTINCT a.ipcc_code_agg ";
            strSQL += "FROM ipcc_agglist a, ipcc_worksheet_ass b, prilanix c WHERE ";
            strSQL += "b.ipcc_code = a.ipcc_code_agg AND ";
            strSQL += "c.ipcc_code = b.ipcc_code AND ";
            strSQL += "a.ipcc_code = '" + ipcc.IpccCode + "' AND ";
            strSQL += "b.worksheet = 'worksheet_1B1_2' AND ";
            strSQL += "(b.tier_id = 0 OR b.tier_id = c.tier_id)";
            com.CommandText = strSQL;

            IpccAggList aggList = new IpccAggList();
            aggList.Worksheet = "worksheet_1B1_2";
            CmdExecutor.executeReader(com, delegate(IDataRecord rd)
            {
                aggList.IpccCodeList.Add((String)rd["ipcc_code_agg"]);
            });
            // Without a matching aggregate code the row is left unchanged, related worksheets
            // included.
            if (aggList.IpccCodeList.Count == 0) return;

            strSQL = "SELECT gas_id, a_methane_combusted, b_conversion_factor, comb_eff_factor, c_mass_factor ";
            strSQL += "FROM worksheet_1B1_2 WHERE ";
            strSQL += "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
            strSQL += "ipcc_code IN (" + aggList.Query + ")";
            com.CommandText = strSQL;

            // Same A * B * efficiency * C product as ComputeEmissions, but limited to one
            // inventory and added to the row per gas.
            CmdExecutor.executeReader(com, delegate(IDataRecord rd)
            {
                double value = Utilities.Convert2DoubleOrDefault(rd["a_methane_combusted"], 0) *
                    Utilities.Convert2DoubleOrDefault(rd["b_conversion_factor"], 0) *
                    Utilities.Convert2DoubleOrDefault(rd["comb_eff_factor"], 0) *
                    Utilities.Convert2DoubleOrDefault(rd["c_mass_factor"], 0);
                if ((short)rd["gas_id"] == (short)Gas.GasCode.CO2)
                    row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"], 0) + value;
                else if ((short)rd["gas_id"] == (short)Gas.GasCode.CH4)
                    row["em_ch4"] = Utilities.Convert2DoubleOrDefault(row["em_ch4"], 0) + value;
            });

            bool found; // this flag states whether at least one of the related worksheets 
            // must be considered in computing the emissions
            foreach (IWorksheetRelated ws in WSManager.RelatedWorksheets)
            {
                found = false;
                foreach (String relatedIpccCode in aggList.IpccCodeList)
                {
                    if (ws.IpccCodeTargetList.Contains(relatedIpccCode))
                        found = true;
                }

                // A related worksheet contributes CO2, CH4 and N2O, each converted to Gg, once per
                // call however many codes matched.
                if (found)
                {
                    row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"], 0) +
                        ws.ComputeRelatedEmissions(inventory.Year, aggList.IpccCodeList,
                            (short)Gas.GasCode.CO2).ToGg().Value;
                    row["em_ch4"] = Utilities.Convert2DoubleOrDefault(row["em_ch4"], 0) +
                        ws.ComputeRelatedEmissions(inventory.Year, aggList.IpccCodeList,
                            (short)Gas.GasCode.CH4).ToGg().Value;
                    row["em_n2o"] = Utilities.Convert2DoubleOrDefault(row["em_n2o"], 0) +
                        ws.ComputeRelatedEmissions(inventory.Year, aggList.IpccCodeList,
                            (short)Gas.GasCode.N2O).ToGg().Value;
                }
            }
        }
        

        /// <summary>
        /// Label for the volume timeseries parameter: the translated text with " (m3)" appended,
        /// used in InitializeIpccDataTable.
        /// </summary>
        private String A_MethanCombusted
        {
            get
            {
                return String.Format("{0} (m3)", getText(249));
            }
        }
    }
}
