/*
 * Stores, loads, edits, copies, exports and imports the rows of the worksheet_2B1 table for one
 * inventory, and turns them into CO2 emissions. InitializeIpccDataTable must run before
 * FillWorksheetData, because the fill copies reader fields into columns by name, and the column
 * order fixes the Parameters indices. AddRow, ModifyRow and DeleteRow write single grid rows back
 * with SQL text built from the inventory, IPCC category and gas held in ShrItems.
 * FillXmlWorksheetData writes each row as a fixed sequence of XML elements, and SaveXmlRecord
 * reads them back forward-only in the same order, so the two must change together.
 * ComputeEmissionsInternal serves both ComputeEmissions and AddEmissions, which differ only in
 * whether urea is subtracted.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;

namespace PRILANIX
{
    /// <summary>
    /// WS2B1 - Ammonia Production worksheet controller.
    /// This worksheet object manages: Data in worksheet_2B1 table (worksheet
    /// input data, changeable by the user), Emission Factors stored in the 
    /// default_ef_2B1 table, Emission calculations based on worksheet input 
    /// data and default efs (emission calculation is done only when the user
    /// hits the Calculate button).
    /// </summary>
    internal class ws2B1 : AWorksheet
    {
        #region Worksheet Specific Column Titles
        private string AmmoniaProduced
        {
            // Grid header text is built on each read from getText lookups, with the unit in
            // parentheses, so it follows the looked-up text rather than a fixed string.
            get { return string.Format("{0} ({1})", getText(229), getText(158)); }
        }

        private string FuelReq
        {
            get { return string.Format("{0} ({1})", getText(230), getText(231)); }
        }

        private string CarbonContent
        {
            // Unlike most of the other titles, the unit here is a fixed literal and only the label
            // comes from getText.
            get { return string.Format("{0} (kg C/GJ)", getText(232)); }
        }

        private string CarbonOxidation
        {
            get { return string.Format("{0} ({1})", getText(233), getText(162)); }
        }

        private string AmountOfUrea
        {
            // As with carbon content, the kg unit is a literal appended to the looked-up label.
            get { return string.Format("{0} (kg)", getText(235)); }
        }

     #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="worksheetName">
        /// Name of the worksheet.
        /// </param>
        /// <param name="xmlElementName">
        /// Name of the XML element where the worksheet data will be imported from.
        /// </param>
        public ws2B1(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }


        #region AWorksheet overridden methods (For Worksheet-Specific Features (if there is any)

        /// <summary>
        /// Initializes worksheet activity and emission data in the target inventory
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            //Empty, No Default Data.
        }

        /// <summary>
        /// Initializes worksheet activity uncertainty data in the target inventory
        /// </summary>
        /// <param name="inventory"></param>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            // Writes one activity-data uncertainty row for this inventory, with the range -5 to 5
            // under code 2.B.1 and this worksheet's name; the emission factor initializer writes
            // nothing.
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            commandText += inventory.InventoryId.ToString();
            commandText += ", '2.B.1', '" + WorksheetName + "', -5, 5)";

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Initializes worksheet emission factor uncertainty data in the target inventory
        /// </summary>
        /// <param name="inventory"></param>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            //Empty, No Default Data.
        }

        /// <summary>
        /// Copies worksheet activity and emission data from the source to the
        /// target inventory.
        /// </summary>
        /// <param name="sourceInventory">
        /// The inventory where the data will be copied.
        /// </param>
        /// <param name="targetInventory">
        /// The inventory where the data will be copied to.
        /// </param>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(
            Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            // A single INSERT ... SELECT copies every row of the source inventory in one
            // statement, putting the target inventory id in as a literal; record_id is not in the
            // column list, so the source keys are not copied.
            commandText = "INSERT INTO worksheet_2B1 (inventory_id, ipcc_code, gas_id, amm_produced, fuel_req, ";
            commandText += "cc_factor, co_factor, urea_produced, documentation, a_nk, e_nk) ";
            commandText += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, amm_produced, fuel_req, ";
            commandText += "cc_factor, co_factor, urea_produced, documentation, a_nk, e_nk ";
            commandText += "FROM worksheet_2B1 WHERE ";
            commandText += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);
        }

        #endregion


        #region AWorksheet concrete public methods

        /// <summary>
        /// Initializes a database manager object.
        /// </summary>
        /// <param name="ipccDataTable"></param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Both rows and columns are cleared so the column set below can be rebuilt on each
            // call without duplicates.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn column = null;

            // RowIdentifier is keyed on this table's name and identifies rows by their index.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName,
                TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer);

            // Parameters is rebuilt in step with the columns; the indices 0 to 4 used below rely
            // on this Clear and on the order of the adds.
            Parameters.Clear();

            #region Define table columns and parameters

            // define the columns and database fields for the ipccDataTable
            // and the columns of the ipcc datagrid from the worksheet

            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            // record_id holds the database key that ModifyRow and DeleteRow match on; it gets no
            // parameter, so it is not one of the input values.
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("amm_produced", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            // Ammonia produced is the only activity-data parameter and is tied to the a_nk
            // notation-key column; the four parameters that follow are tied to e_nk.
            Parameters.Add(new TimeseriesParameter<double?, int>(column,
                    AmmoniaProduced, ParameterType.ActivityData, "a_nk"));

            column = new DataColumn("fuel_req", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column,
                    FuelReq, ParameterType.Other, "e_nk"));
            // Fuel requirement, carbon content, oxidation factor and urea are all parented to the
            // ammonia produced parameter at index 0, so reordering the adds above would parent
            // them to the wrong entry.
            Parameters[1].ParentParameter = Parameters[0];

            column = new DataColumn("cc_factor", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column,
                    CarbonContent, ParameterType.Other, "e_nk"));
            Parameters[2].ParentParameter = Parameters[0];

            column = new DataColumn("co_factor", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column,
                    CarbonOxidation, ParameterType.Other, "e_nk"));
            Parameters[3].ParentParameter = Parameters[0];

            column = new DataColumn("urea_produced", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column,
                    AmountOfUrea, ParameterType.Other, "e_nk"));
            Parameters[4].ParentParameter = Parameters[0];

            // Empty-string defaults keep new grid rows from holding DBNull in the text columns;
            // AddRow then writes them using the fallback it passes for each column.
            column = new DataColumn("documentation", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("a_nk", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("e_nk", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            #endregion
        }

        /// <summary>
        /// Updates internal cache of data from the database
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String commandText = "";

            // Clearing first makes a reload replace the cached rows rather than append to them.
            ipccDataTable.Clear();

            try
            {
                commandText = "SELECT record_id, amm_produced, fuel_req, cc_factor, co_factor, ";
                commandText += "urea_produced, documentation, a_nk, e_nk ";
                commandText += "FROM worksheet_2B1 WHERE ";
                // Only rows of the current inventory are read, in record_id order, so the grid
                // keeps the same row order between reloads.
                commandText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " ";
                commandText += "ORDER BY record_id";

                cmd.CommandText = commandText;
                // The delegate runs once per reader row and copies each field by name, so each
                // column name here must also be defined in InitializeIpccDataTable.
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    DataRow row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["amm_produced"] = rd["amm_produced"];
                    row["fuel_req"] = rd["fuel_req"];
                    row["cc_factor"] = rd["cc_factor"];
                    row["co_factor"] = rd["co_factor"];
                    row["urea_produced"] = rd["urea_produced"];
                    row["documentation"] = rd["documentation"];
                    row["a_nk"] = rd["a_nk"];
                    row["e_nk"] = rd["e_nk"];
                    ipccDataTable.Rows.Add(row);
                });
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Adds records to the worksheet data
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            string commandText = "";

            DbCommand cmd = CmdFactory.getDbCommand();

            //insert the new row in the database
            commandText = "INSERT INTO worksheet_2B1 (inventory_id, ipcc_code, gas_id, ";
            // The category code and gas come from the shared selection, not from the row, so a row
            // is stored under whichever category and gas are current when it is inserted.
            commandText += "amm_produced, fuel_req, cc_factor, ";
            commandText += "co_factor, urea_produced, documentation, a_nk, e_nk) VALUES (";
            commandText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            commandText += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            commandText += ShrItems.Gas.Id.ToString() + ", ";
            commandText += Utilities.FormatNumberToQueryValue(row["amm_produced"]) + ", ";
            commandText += Utilities.FormatNumberToQueryValue(row["fuel_req"]) + ", ";
            commandText += Utilities.FormatNumberToQueryValue(row["cc_factor"]) + ", ";
            commandText += Utilities.FormatNumberToQueryValue(row["co_factor"]) + ", ";
            commandText += Utilities.FormatNumberToQueryValue(row["urea_produced"]) + ", ";
            // Documentation falls back to NULL, while the notation keys fall back to an empty
            // string; FillXmlWorksheetData likewise tests documentation for DBNull but writes the
            // keys as plain text.
            commandText += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            commandText += Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
            commandText += Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ")";

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);

            //get the id of the newly inserted row
            commandText = "SELECT MAX(record_id) FROM " + WorksheetName;
            // The new key is taken as the largest record_id in the table named by WorksheetName
            // and written back into the grid row, so later updates and deletes can target it; the
            // cast needs the scalar to come back as an int.
            cmd.CommandText = commandText;
            row["record_id"] = (int)CmdExecutor.executeScalar(cmd);
        }

        /// <summary>
        /// Modifies records in the worksheet data
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string commandText = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            //update the row in the database
            commandText = "UPDATE worksheet_2B1 SET ";
            // Only the value and text columns are rewritten; inventory, IPCC code and gas keep the
            // values stored at insert time.
            commandText += "amm_produced = " + Utilities.FormatNumberToQueryValue(row["amm_produced"]) + ", ";
            commandText += "fuel_req = " + Utilities.FormatNumberToQueryValue(row["fuel_req"]) + ", ";
            commandText += "cc_factor = " + Utilities.FormatNumberToQueryValue(row["cc_factor"]) + ", ";
            commandText += "co_factor = " + Utilities.FormatNumberToQueryValue(row["co_factor"]) + ", ";
            commandText += "urea_produced = " + Utilities.FormatNumberToQueryValue(row["urea_produced"]) + ", ";
            commandText += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            commandText += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
            commandText += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + " ";
            // The row is matched by record_id alone, so the key must already have been set by
            // AddRow or FillWorksheetData.
            commandText += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Deletes records in the worksheet data
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            string commandText = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            commandText = "DELETE FROM " + WorksheetName + " WHERE ";
            // Reading the current version of a deleted DataRow throws, so the key is taken from
            // the Original version.
            commandText += "record_id = " + row["record_id", DataRowVersion.Original].ToString();

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Initializes a database manager object.
        /// </summary>
        /// <param name="efTable"></param>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // Every column is read-only because the default factor table is shown for reference
            // and is filled only from default_ef_2B1.
            efTable.Clear();
            efTable.Columns.Clear();
            DataColumn column = null;

            //define the columns and database fields for the efTable
            column = new DataColumn("proc_type", Type.GetType("System.String"));
            column.Caption = "Plant Type";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("proc_name", Type.GetType("System.String"));
            column.Caption = "Production Process";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            // fuel_req holds display text that combines the requirement with its uncertainty,
            // while fuel_req_val holds the bare number and has no caption of its own.
            column = new DataColumn("fuel_req", Type.GetType("System.String"));
            column.Caption = "Total fuel requirement\n\r(GJ(NCV)/tonne NH3)\n\r± Uncertainty (%)";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("fuel_req_val", Type.GetType("System.Double"));
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("cc_factor", Type.GetType("System.Double"));
            // The captions break lines with "\n\r" to give multi-line grid headers.
            column.Caption = "Carbon content\n\rfactor [CCF]1\n\r(kg/GJ)";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("co_factor", Type.GetType("System.Double"));
            column.Caption = "Carbon oxidation\n\rfactor [COF]1\n\r(fraction)";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("ef_value", Type.GetType("System.Double"));
            column.Caption = "CO2 emission\n\rfactor\n\r(tonnes CO2/tonne NH3)";
            column.ReadOnly = true;
            efTable.Columns.Add(column);
        }

        /// <summary>
        /// Updates internal cache of default EFs from the database
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String commandText = "";

            try
            {
                // Each call replaces the cached defaults, which arrive in ef_id order.
                efTable.Clear();

                commandText = "SELECT proc_type, proc_name, fuel_req, fuel_req_val, ";
                commandText += "cc_factor, co_factor, ef_value ";
                commandText += "FROM default_ef_2B1 ";
                commandText += "ORDER BY ef_id";

                cmd.CommandText = commandText;
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    DataRow row = efTable.NewRow();
                    row["proc_type"] = rd["proc_type"];
                    row["proc_name"] = rd["proc_name"];
                    row["fuel_req"] = rd["fuel_req"];
                    row["fuel_req_val"] = rd["fuel_req_val"];
                    row["cc_factor"] = rd["cc_factor"];
                    row["co_factor"] = rd["co_factor"];
                    row["ef_value"] = rd["ef_value"];
                    efTable.Rows.Add(row);
                });
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Computes the emissions
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId)
        {
            // The public path always subtracts urea; only AddEmissions can leave it out.
            return ComputeEmissionsInternal(inventoryYear, ipccCodeList, gasId, true);
        }

        /// <summary>
        /// Sums the emissions per emission unit and notation key and adds the groups into one
        /// Emission for the gas; includeUreaProduced chooses which of the two SUM expressions is
        /// used.
        /// </summary>
        private Emission ComputeEmissionsInternal(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId, bool includeUreaProduced)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String commandText = "";
            Emission emIntermediate = null;

            Emission emRet = null;
            try
            {
                // 44/12 converts carbon mass to CO2 mass and 44/60 converts urea mass to CO2 mass
                // (molar masses 44, 12 and 60). For example, amm_produced 1000, fuel_req 30,
                // cc_factor 17, co_factor 1 and urea_produced 600 give 1000*30*17*1*44/12 -
                // 600*44/60 = 1870000 - 440 = 1869560. Left to right, each product is already a
                // double before it is divided. Regrouping as x*(44/60) would give 0 in engines
                // that divide integers as integers. A NULL urea_produced counts as 0, so the row
                // stays in the total as in the grid.
                if (includeUreaProduced)
                    commandText = "SELECT SUM((amm_produced * fuel_req * cc_factor * co_factor * 44 / 12) - (IIF(IsNull(urea_produced), 0, urea_produced) * 44/60)) as emissions, ";
                else
                    commandText = "SELECT SUM((amm_produced * fuel_req * cc_factor * co_factor * 44 / 12)) as emissions, ";
                // Grouping by em_unit_id and e_nk returns one reader row per unit and notation-key
                // pair, and each becomes an Emission that is added to the running total.
                commandText += "c.em_unit_id, a.e_nk AS e_nk ";
                // The inventory join filters on the year, so rows of every inventory with that
                // year are summed, not only the current one; ipcc_gas_ass supplies the emission
                // unit and limits rows to code and gas pairs registered for this worksheet.
                commandText += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                commandText += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) ";
                commandText += "WHERE ";
                commandText += "c.worksheet = '" + WorksheetName + "' AND ";
                commandText += "b.[year] = " + inventoryYear.ToString() + " AND ";
                // The code list is turned into the IN clause by IpccAggList.GetQueryFromIpccList.
                commandText += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                commandText += "a.gas_id = " + gasId.ToString() + " ";
                commandText += "GROUP BY c.em_unit_id, a.e_nk";

                // In SQL, a NULL in amm_produced, fuel_req, cc_factor or co_factor makes that
                // row's term NULL and SUM skips it, so incomplete rows add nothing to their group.
                cmd.CommandText = commandText;
                emIntermediate = null;
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    // The total starts from null, and each group is folded in with the Emission +
                    // operator.
                    emIntermediate += new Emission(gasId, rd);
                });
                // When no rows match, the total stays null and a zero emission in Gg is returned
                // instead, so the caller gets a value rather than null.
                emRet = emIntermediate ?? new Emission(gasId, 0, "Gg");
                return emRet;
            }
            catch (Exception ex) { throw ex; }
        }



        /// <summary>
        /// Returns the list of activities for a given inventory year and IPCC code.
        /// </summary>
        /// <param name="inventoryYear">Inventory year</param>
        /// <param name="ipccCode">IPCC code</param>
        /// <returns>List of activities</returns>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();
            // Each worksheet row becomes one Activity with a fixed description and the ammonia
            // produced value; the activity unit comes from ipcc_worksheet_ass.
            string cmdText = "SELECT 'Ammonia produced' AS description, ws.amm_produced AS activity, ";
            cmdText += "ipccws.activity_unit_id, ws.a_nk ";
            cmdText += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            cmdText += "WHERE ";
            cmdText += "ws.inventory_id = i.inventory_id AND ";
            // As in ComputeEmissionsInternal, the filter is by year across inventories, not by the
            // current inventory.
            cmdText += "i.year = " + inventoryYear.ToString() + " AND ";
            cmdText += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            cmdText += "ipccws.ipcc_code = ws.ipcc_code AND ";
            // The code is put in single quotes, with any single quote inside it doubled by
            // EscapeQueryString.
            cmdText += "ws.ipcc_code = '" + EscapeQueryString(ipccCode) + "'";

            cmd.CommandText = cmdText;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                actList.Add(new Activity(data));
            });
            return actList;
        }

        /// <summary>
        /// Manages the export of worksheet data into the XML package.
        /// </summary>
        /// <param name="xmlRootElement"></param>
        /// <param name="ipccCode">its value will be "": all IPCC code</param>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            String commandText = "";
            DbCommand cmd = CmdFactory.getDbCommand();
            CommandExecutor cmdExec = CmdExecutor;

            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;
            // Null values are flagged with a nil attribute in the XML Schema instance namespace
            // instead of an empty element, so an import can tell a missing value from a written
            // one.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            commandText = "SELECT gas_id, amm_produced, fuel_req, cc_factor, co_factor, urea_produced, ";
            commandText += "documentation, a_nk, e_nk ";
            commandText += "FROM worksheet_2B1 WHERE ";
            commandText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            commandText += "ipcc_code = '" + EscapeQueryString(ipccCode) + "'";

            cmd.CommandText = commandText;
            // Each row becomes a record element that wraps one worksheet2B1 element, whose
            // children appear in a fixed order that SaveXmlRecord reads back with forward-only
            // ReadToFollowing calls.
            cmdExec.executeReader(cmd, delegate(IDataRecord rd)
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B1");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                // ipccCode is written from the parameter, not from the row, because the query
                // already limits rows to that code.
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ammoniaProduced");
                if (rd["amm_produced"] != DBNull.Value)
                {
                    // The value goes through Utilities.ToCultureInvariantString, and on import
                    // ToQueryNumber parses with the invariant culture, so the two must agree on
                    // the decimal separator.
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["amm_produced"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fuelReq");
                if (rd["fuel_req"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["fuel_req"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ccFactor");
                if (rd["cc_factor"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cc_factor"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("coFactor");
                if (rd["co_factor"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["co_factor"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ureaProduced");
                if (rd["urea_produced"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["urea_produced"]);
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
                // Notation keys get no nil flag; a DBNull here is written as empty text, since
                // DBNull.ToString returns an empty string.
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlElement);

                // The record is attached to the root only after all its children are built.
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Manages the import of worksheet data from the XML package.
        /// </summary>
        /// <param name="xmlRecord"></param>
        /// <param name="ipccList"></param>
        /// <param name="handleIpccCode"></param>
        public override void SaveXmlRecord(XmlReader xmlRecord, System.Collections.ArrayList ipccList, Action<string> handleIpccCode)
        {
            String commandText = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            // get input parameters
            xmlRecord.ReadToFollowing("ipccCode");
            // ReadToFollowing moves forward to the next element of that name and ReadString takes
            // its text, so each lookup below depends on the elements arriving in export order; if
            // an element is missing, the next lookup carries on into later content.
            string ipcc_code = xmlRecord.ReadString();

            // only proceed if the ipcc_code is in the list of valid ipcc codes
            if (!(ipccList.Contains(ipcc_code)))
                return;

            // raise the ipcc_code handler
            handleIpccCode(ipcc_code);

            // Records whose code is not in ipccList are skipped before the handler runs; for
            // accepted records the handler is called first, and the code is then quoted for SQL
            // with any single quote doubled.
            ipcc_code = "'" + EscapeQueryString(ipcc_code) + "'";

            xmlRecord.ReadToFollowing("gasId");
            // gas_id also goes through ToQueryNumber, so text that does not parse as a number is
            // stored as NULL.
            string gas_id = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("ammoniaProduced");
            string amm_produced;
            // After ReadToFollowing, the reader sits on the ammoniaProduced start tag, so
            // GetAttribute reads that element's attributes; the check matches the qualified name
            // xsi:nil, and a nil element gives SQL NULL without its text being read.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                amm_produced = "NULL";
            }
            else
            {
                amm_produced = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("fuelReq");
            string fuel_req;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                fuel_req = "NULL";
            }
            else
            {
                fuel_req = ToQueryNumber(xmlRecord.ReadString());
            }
            xmlRecord.ReadToFollowing("ccFactor");
            string cc_factor;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                cc_factor = "NULL";
            }
            else
            {
                cc_factor = ToQueryNumber(xmlRecord.ReadString());
            }
            xmlRecord.ReadToFollowing("coFactor");
            string co_factor;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                co_factor = "NULL";
            }
            else
            {
                co_factor = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("ureaProduced");
            string urea_produced;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                urea_produced = "NULL";
            }
            else
            {
                urea_produced = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                // Documentation becomes quoted text with single quotes doubled, or NULL when
                // flagged nil, matching the NULL fallback AddRow uses.
                documentation = "'" + EscapeQueryString(xmlRecord.ReadString()) + "'";
            }
            xmlRecord.ReadToFollowing("adNotationKey");
            // Notation keys are always stored as quoted text, so an empty element becomes '' and
            // never NULL.
            string a_nk = "'" + EscapeQueryString(xmlRecord.ReadString()) + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string e_nk = "'" + EscapeQueryString(xmlRecord.ReadString()) + "'";

            commandText = "INSERT INTO worksheet_2B1 (inventory_id, ipcc_code, gas_id, amm_produced, ";
            commandText += "fuel_req, cc_factor, co_factor, urea_produced, documentation, a_nk, e_nk) VALUES (";
            // The row is inserted into the current inventory, whichever inventory it was exported
            // from, and no record_id is given.
            commandText += ShrItems.CurrentInventory.InventoryId + ", ";
            commandText += ipcc_code + ", " + gas_id + ", " + amm_produced + ", " + fuel_req + ", ";
            commandText += cc_factor + ", " + co_factor + ", " + urea_produced + ", " + documentation + ", ";
            commandText += a_nk + ", " + e_nk + ")";

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);
        }

        public override void AddEmissions(DataRow row,short year, IpccAggList ipccAggList) 
        {
            // Adds this worksheet's emissions for gas id 1, converted to Gg, to the em_co2 value
            // already in the row; urea is subtracted only when Is96Mapping is false. The cast
            // needs em_co2 to already hold a double rather than DBNull.
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissionsInternal(year, ipccAggList.IpccCodeList, 1, !ipccAggList.Is96Mapping).ToGg().Value;
        }
        #endregion

        #region AWorksheet concrete public methods

        /// <summary>
        /// Fills in uncertainty analysis datatable for TIER1 and TIER2 tab
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
            short yearBase, short yearT)
        {
        }
        #endregion

        private static string EscapeQueryString(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, for
            // example it's becomes it''s; a null value is passed back unchanged.
            return value == null ? value : value.Replace("'", "''");
        }

        private static string ToQueryNumber(string value)
        {
            double number;
            // Parsing uses the invariant culture and NumberStyles.Float, which allows a sign, a
            // decimal point and an exponent but no thousands separator, so "2.50" gives 2.5 while
            // "1,5" fails; parsed values are written back with the R format and a point as
            // separator.
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number.ToString("R", CultureInfo.InvariantCulture);
            // Text that fails to parse becomes SQL NULL instead of raising an error, so a bad
            // number in an imported record leaves that field empty.
            return "NULL";
        }
    }
}
