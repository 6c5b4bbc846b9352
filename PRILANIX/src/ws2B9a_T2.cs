using System;
using System.Xml;
using System.Data;
using System.Data.Common;
using System.Collections; 
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinCalcManager;

namespace PRILANIX
{
    /// <summary>
    /// Class for 2.B.9.a HCFC-22 Production Worksheet T2.
    /// </summary>
    internal class ws2B9a_T2 : AWorksheet
    {
        /// <summary>
        /// Creates a new instance of a Worksheet.
        /// </summary>
        /// <param name="worksheetName">Unique name of the worksheet.</param>
        /// <param name="xmlElementName">Name of the xml element for this worksheet.</param>
        public ws2B9a_T2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }
        
        /// <summary>
        /// Initializes workbook-related worksheet tables/data for the new inventory.
        /// </summary>
        /// <param name="inventory">Inventory object for the new inventory.</param>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        /// <summary>
        /// Initializes workbook-related uncertainty activity data for the new inventory.
        /// </summary>
        /// <param name="inventory">Inventory object for the new inventory.</param>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            // Every new inventory starts with an activity-data uncertainty range of -10 to 10 for
            // 2.B.9.a under this worksheet's name.
            query += inventory.InventoryId.ToString() + ", '2.B.9.a', '" + WorksheetName + "', -10, 10)";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Initializes workbook-related uncertainty emission factor data for the new inventory.
        /// </summary>
        /// <param name="inventory">Inventory object for the new inventory.</param>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary>
        /// Copies workbook-related worksheet data from one inventory to another.
        /// </summary>
        /// <param name="sourceInventory">Inventory object for the inventory from which the data will be copied from.</param>
        /// <param name="targetInventory">Inventory object for the inventory from which the data will be copied to.</param>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, produced, ";
            query += "untreated, cbe, cbe_factor, fbe, fbe_factor, a_nk, e_nk, documentation) ";
            // The target inventory id replaces the source id. record_id is not in the column list,
            // so the copied rows get new ids and both inventories keep separate rows.
            query += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, ";
            query += "produced, untreated, cbe, cbe_factor, fbe, fbe_factor, a_nk, e_nk, documentation ";
            query += "FROM " + WorksheetName + " WHERE ";
            query += "inventory_id = " + sourceInventory.InventoryId.ToString();
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Initializes IpccDataTable for the worksheet.
        /// </summary>
        /// <param name="ipccDataTable">IpccDataTable for the worksheet.</param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn column = null;

            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName, TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer);
            // The parameters are cleared along with the columns, so calling this again does not
            // leave duplicate parameters.
            Parameters.Clear();

            // This column is nullable because a new row has no id until AddRow stores one.
            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // Produced.
            column = new DataColumn("produced", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            // The last argument names the notation-key column tied to the parameter. Activity data
            // uses a_nk and all the others use e_nk.
            Parameters.Add(new TimeseriesParameter<double?, int>(
                column, LegendProduced, ParameterType.ActivityData, "a_nk"));

            // Untreated.
            column = new DataColumn("untreated", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(
                column, LegendUntreated, ParameterType.Other, "e_nk"));
            // Parameters[0] is the produced parameter, so it must stay the first one added. Every
            // later parameter takes it as its parent.
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            // CBE.
            column = new DataColumn("cbe", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(
                column, LegendCBE, ParameterType.EmissionFactor, "e_nk"));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            // CBE const. factor.
            column = new DataColumn("cbe_factor", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(
                column, LegendCBEFactor, ParameterType.EmissionFactor, "e_nk"));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            // FBE.
            column = new DataColumn("fbe", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(
                column, LegendFBE, ParameterType.EmissionFactor, "e_nk"));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            // FBE const. factor.
            column = new DataColumn("fbe_factor", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(
                column, LegendFBEFactor, ParameterType.EmissionFactor, "e_nk"));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            // Documentation.
            column = new DataColumn("documentation", Type.GetType("System.String"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // A/D NK.
            column = new DataColumn("a_nk", Type.GetType("System.String"));
            // The column is not nullable and defaults to an empty string, so a new row always
            // holds a string that the queries can put in quotes.
            column.AllowDBNull = false;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            // EMs NK.
            column = new DataColumn("e_nk", Type.GetType("System.String"));
            column.AllowDBNull = false;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Fills worksheet worksheet with data from database.
        /// </summary>
        /// <param name="ipccDataTable">IpccDataTable object for the worksheet to be filled.</param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            // The table is cleared first so that reloading does not add the same records twice.
            ipccDataTable.Clear();

            try
            {
                query = "SELECT record_id, produced, untreated, cbe, cbe_factor, fbe, fbe_factor, a_nk, e_nk, documentation ";
                query += "FROM " + WorksheetName + " WHERE ";
                // All rows of the current inventory are loaded, whatever their IPCC code or gas.
                query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                cmd.CommandText = query;
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    DataRow row = ipccDataTable.NewRow();

                    row["record_id"] = rd["record_id"];
                    row["produced"] = rd["produced"];
                    row["untreated"] = rd["untreated"];
                    row["cbe"] = rd["cbe"];
                    row["cbe_factor"] = rd["cbe_factor"];
                    row["fbe"] = rd["fbe"];
                    row["fbe_factor"] = rd["fbe_factor"];
                    row["a_nk"] = rd["a_nk"];
                    row["e_nk"] = rd["e_nk"];
                    row["documentation"] = rd["documentation"];
                    
                    ipccDataTable.Rows.Add(row);
                });
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Inserts a new row for the worksheet in the underlying database.
        /// </summary>
        /// <param name="row">DataRow representing the new row to be added in the underlying database.</param>
        protected override void AddRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            query = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, ";
            query += "produced, untreated, cbe, cbe_factor, fbe, fbe_factor, a_nk, e_nk, documentation) VALUES (";
            // The inventory, IPCC code and gas come from the current selection, not from the row.
            // The row supplies only the value and notation-key columns.
            query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            query += "'" + EscapeQueryString(ShrItems.IpccCategory.IpccCode) + "', ";
            query += ShrItems.Gas.Id.ToString() + ", ";
            query += Utilities.FormatNumberToQueryValue(row["produced"]) + ", ";
            query += Utilities.FormatNumberToQueryValue(row["untreated"]) + ", ";
            query += Utilities.FormatNumberToQueryValue(row["cbe"]) + ", ";
            query += Utilities.FormatNumberToQueryValue(row["cbe_factor"]) + ", ";
            query += Utilities.FormatNumberToQueryValue(row["fbe"]) + ", ";
            query += Utilities.FormatNumberToQueryValue(row["fbe_factor"]) + ", ";
            query += "'" + EscapeQueryString(row["a_nk"]) + "', ";
            query += "'" + EscapeQueryString(row["e_nk"]) + "', ";
            query += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // This must run right after the INSERT, on the same command, to get the id just
            // created. ModifyRow and DeleteRow look rows up by record_id, so the id is stored in
            // the row here.
            query = "SELECT @@Identity";
            cmd.CommandText = query;
            row["record_id"] = (int)CmdExecutor.executeScalar(cmd);
        }

        /// <summary>
        /// Modifies an existing row for the worksheet in the underlying database.
        /// </summary>
        /// <param name="row">DataRow representing the row with which to modify the data in the underlying database.</param>
        protected override void ModifyRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            query = "UPDATE " + WorksheetName + " SET ";
            query += "produced = " + Utilities.FormatNumberToQueryValue(row["produced"]) + ", ";
            query += "untreated = " + Utilities.FormatNumberToQueryValue(row["untreated"]) + ", ";
            query += "cbe = " + Utilities.FormatNumberToQueryValue(row["cbe"]) + ", ";
            query += "cbe_factor = " + Utilities.FormatNumberToQueryValue(row["cbe_factor"]) + ", ";
            query += "fbe = " + Utilities.FormatNumberToQueryValue(row["fbe"]) + ", ";
            query += "fbe_factor = " + Utilities.FormatNumberToQueryValue(row["fbe_factor"]) + ", ";
            query += "a_nk = '" + EscapeQueryString(row["a_nk"]) + "', ";
            query += "e_nk = '" + EscapeQueryString(row["e_nk"]) + "', ";
            query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            // Only the value, notation-key and documentation columns change. The inventory, IPCC
            // code and gas keep the values set at insert.
            query += "WHERE record_id = " + row["record_id"].ToString();
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Deletes an existing row for the worksheet in the underlying database.
        /// </summary>
        /// <param name="row">DataRow representing the row with which to delete the data in the underlying database.</param>
        protected override void DeleteRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            query = "DELETE FROM " + WorksheetName + " WHERE ";
            // A deleted DataRow has no current version, so the key is read from the original
            // version.
            query += "record_id = " + row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Initializes emission factor table related to this worksheet.
        /// </summary>
        /// <param name="efTable">Emission factor table related to this worksheet.</param>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

        /// <summary>
        /// Fills the worksheet's related emission factor data table with worksheet data.
        /// </summary>
        /// <param name="efTable">Emission factor table related to this worksheet.</param>
        /// <param name="param">param.</param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        /// <summary>
        /// Computes for the emissions given certain parameters.
        /// </summary>
        /// <param name="inventoryYear">The inventory year to fetch the worksheet values from.</param>
        /// <param name="ipccCodeList">The list of IPCC Codes.</param>
        /// <param name="gasId">The Gas ID.</param>
        /// <returns>The computed emissions.</returns>
        public override Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            try
            {
                Emission emission = null;
                // Each row contributes produced × untreated × the mean of two terms: (100 −
                // cbe)/100 × cbe_factor × 0.81 and (100 − fbe)/100 × fbe_factor × 0.54. For
                // example, produced 1000, untreated 0.5, cbe 40, cbe_factor 2, fbe 60 and
                // fbe_factor 1.5 give (0.972 + 0.324) / 2 = 0.648, which times 500 is 324. A NULL
                // in any of these columns makes that row's product NULL, and SUM leaves the row
                // out.
                query = "SELECT SUM(a.produced * a.untreated * ";
                query += "((((100-a.cbe)/100*a.cbe_factor*0.81) + ((100-a.fbe)/100*a.fbe_factor*0.54))/2) ) as emissions, c.em_unit_id, a.e_nk AS e_nk ";
                // Rows are chosen by inventory year, not by inventory id, so every inventory with
                // a matching year adds to the total.
                query += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                query += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                query += "c.worksheet = '" + WorksheetName + "' AND ";
                query += "b.[year] = " + inventoryYear.ToString() + " AND ";
                query += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                query += "a.gas_id = " + gasId.ToString() + " ";
                // Grouping returns one row per emission unit and emission notation key. Each of
                // these rows is added to the running total below.
                query += "GROUP BY c.em_unit_id, a.e_nk";
                cmd.CommandText = query;
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    // Each grouped row becomes an Emission for the requested gas, read from the
                    // emissions, unit and key columns.
                    emission += new Emission(gasId, rd);
                });

                // If no rows match, the total is still null, so a zero emission in Gg is returned
                // instead.
                if (emission == null)
                {
                    emission = new Emission(gasId, 0, "Gg");
                }

                return emission;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Populates and returns a list of all activities applicable for the corresponding worksheet
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();
            // The description is fixed text. One activity is returned for each matching row of
            // every inventory in that year, with its a_nk passed through.
            string query = "SELECT 'HCFC-22 produced' AS description, ws.produced AS activity, ";
            query += "ipccws.activity_unit_id, ws.a_nk ";
            query += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            query += "WHERE ";
            query += "ws.inventory_id = i.inventory_id AND ";
            query += "i.year = " + inventoryYear.ToString() + " AND ";
            query += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            query += "ipccws.ipcc_code = ws.ipcc_code AND ";
            query += "ws.ipcc_code = '" + EscapeQueryString(ipccCode) + "'";

            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                actList.Add(new Activity(data));
            });

            return actList;
        }

        /// <summary>
        /// Fills to a XmlElement part of the XML data file the worksheet data from an ipcc record.
        /// </summary>
        /// <param name="xmlRootElement">XmlElement where data will be added.</param>
        /// <param name="ipccCode">Ipcc Code for the record for which data will be extracted.</param>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string query = "SELECT gas_id, produced, untreated, cbe, cbe_factor, fbe, fbe_factor, a_nk, e_nk, documentation ";
            query += "FROM " + WorksheetName + " WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + EscapeQueryString(ipccCode) + "'";
            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // Each database row becomes its own record element under the root.
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                XmlElement xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B9aT2");

                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // Produced.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("produced");
                // Numbers are written in invariant culture so ToQueryNumber accepts them when the
                // file is imported. A NULL column becomes an element with nil set to true, not an
                // element with empty text.
                if (rd["produced"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["produced"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // Untreated.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("untreated");
                if (rd["untreated"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["untreated"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // CBE.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cbe");
                if (rd["cbe"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cbe"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // CBE Factor.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cbeFactor");
                if (rd["cbe_factor"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cbe_factor"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // FBE.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fbe");
                if (rd["fbe"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["fbe"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // FBE Factor.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fbeFactor");
                if (rd["fbe_factor"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["fbe_factor"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // A/D NK.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // Notation keys are written as plain text and are never marked nil. An empty key
                // gives an empty element.
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // EM NK.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                    xmlDataElement.InnerText = (string)rd["documentation"];
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlWorksheetElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Saves a record to the underlying database from an xml file.
        /// </summary>
        /// <param name="xmlRecord">XmlReader from where to get and save the data.</param>
        /// <param name="ipccList">ArrayList of Ipcc codes for a particular record type.</param>
        /// <param name="handleIpccCode">Action to report ipcc code of saved record.</param>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();
            // The reader only moves forward, so elements must be read in the order
            // FillXmlWorksheetData writes them. An element asked for out of order has already been
            // passed, and the reads after it find nothing.
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            // Records whose code is not in the list are dropped before handleIpccCode is called,
            // so only saved records are reported.
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }

            handleIpccCode(ipccCode);
            ipccCode = "'" + EscapeQueryString(ipccCode) + "'";

            xmlRecord.ReadToFollowing("gasId");
            // A gas id that is not a plain number becomes NULL instead of being placed in the
            // statement.
            string gasId = ToQueryNumber(xmlRecord.ReadString());

            // Produced.
            xmlRecord.ReadToFollowing("produced");
            string produced = "";
            // A nil element is stored as NULL, and its text is not read.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                produced = "NULL";
            else
                produced = ToQueryNumber(xmlRecord.ReadString());

            // Untreated.
            xmlRecord.ReadToFollowing("untreated");
            string untreated = "";
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                untreated = "NULL";
            else
                untreated = ToQueryNumber(xmlRecord.ReadString());

            // CBE.
            xmlRecord.ReadToFollowing("cbe");
            string cbe = "";
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                cbe = "NULL";
            else
                cbe = ToQueryNumber(xmlRecord.ReadString());

            // CBE Factor.
            xmlRecord.ReadToFollowing("cbeFactor");
            string cbefactor = "";
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                cbefactor = "NULL";
            else
                cbefactor = ToQueryNumber(xmlRecord.ReadString());

            // FBE.
            xmlRecord.ReadToFollowing("fbe");
            string fbe = "";
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                fbe = "NULL";
            else
                fbe = ToQueryNumber(xmlRecord.ReadString());

            // FBE Factor.
            xmlRecord.ReadToFollowing("fbeFactor");
            string fbefactor = "";
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                fbefactor = "NULL";
            else
                fbefactor = ToQueryNumber(xmlRecord.ReadString());

            // NK A/D.
            xmlRecord.ReadToFollowing("adNotationKey");
            // The notation keys are always quoted literals, so an empty element is stored as ''
            // and never as NULL.
            string andk = "'" + EscapeQueryString(xmlRecord.ReadString()) + "'";

            // NK Em.
            xmlRecord.ReadToFollowing("emNotationKey");
            string emnk = "'" + EscapeQueryString(xmlRecord.ReadString()) + "'";

            xmlRecord.ReadToFollowing("documentation");
            string documentation = "";
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = "NULL";
            else
                documentation = "'" + EscapeQueryString(xmlRecord.ReadString()) + "'";

            query = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, ";
            query += "produced, untreated, cbe, cbe_factor, fbe, fbe_factor, a_nk, e_nk, documentation) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            query += ipccCode + ", " + gasId + ", " + produced + ", ";
            query += untreated + ", " + cbe + ", " + cbefactor + ", " + fbe + ", " + fbefactor + ", " + andk + ", " + emnk + ", ";
            query += documentation + ")";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }
       
        /// <summary>
        /// Adds the emissions to the Summary table in the GUI.
        /// </summary>
        /// <param name="row">The Datarow of the Summary table.</param>
        /// <param name="year">The inventory year.</param>
        /// <param name="ipccAggList">The IpccAggongList.</param>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            if (row.Table.Columns.Contains("em_hfc_23"))
            {
                // When the summary has an em_hfc_23 column, it receives the mass in Gg. The
                // existing cell must already hold a double, because the cast fails on DBNull.
                row["em_hfc_23"] = (double)row["em_hfc_23"] + ComputeEmissions(year, ipccAggList.IpccCodeList, 36).ToGg().Value;
            }

            else
            {
                // Without that column, the value goes to em_hfc as CO2 equivalent when the current
                // GWP set has a value for gas 36. Otherwise it goes to em_ohg2 as plain Gg.
                if (ShrItems.GwpType.HasGwpValue(36))
                    row["em_hfc"] = (double)row["em_hfc"] + ComputeEmissions(year, ipccAggList.IpccCodeList, 36).ToGgCO2Equivalent(36).Value;
                else
                    row["em_ohg2"] = (double)row["em_ohg2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, 36).ToGg().Value;
            }
        }

        /// <summary>
        /// Fills the worksheet's related uncertainty analysis datatable with worksheet data.
        /// </summary>
        /// <param name="uaDataTable">UncertaintyAnalysisDataTable object for the worksheet to be filled.</param>
        /// <param name="yearBase">The base year to calculate from.</param>
        /// <param name="yearT">The year of interest.</param>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        // Doubles single quotes so the value can be placed inside a quoted SQL literal.
        private static string EscapeQueryString(object value)
        {
            // DBNull.Value turns into an empty string, so a missing notation key is stored as ''.
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        // Returns the value when it is a plain number, otherwise NULL.
        private static string ToQueryNumber(string value)
        {
            double number;
            // Only numbers written in invariant culture pass, and the original text is returned
            // unchanged. "1.5" and "1e3" pass as written, "1,5" becomes NULL, and "NaN" and
            // "Infinity" parse but are still turned into NULL.
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                && !double.IsNaN(number) && !double.IsInfinity(number))
                return value;
            return "NULL";
        }

        // Returns a legend for the amount produced parameter.
        private string LegendProduced
        {
            get
            {
                return string.Format("{0} (kg)", getText(300));
            }
        }
        // Returns a legend for the quantity untreated parameter.
        private string LegendUntreated
        {
            get
            {
                return string.Format("{0} ({1})", getText(1787), getText(162));
            }
        }
        // Returns a legend for the cbe parameter.
        private string LegendCBE
        {
            get
            {
                return string.Format("{0} ({1})", getText(1788), getText(1789));
            }
        }
        // Returns a legend for the cbe factor parameter.
        private string LegendCBEFactor
        {
            get
            {
                return string.Format("{0} ({1}) ({2})", getText(1790), getText(1791), getText(162));
            }
        }
        // Returns a legend for the fbe parameter.
        private string LegendFBE
        {
            get
            {
                return string.Format("{0} ({1})", getText(1792), getText(1789));
            }
        }
        // Returns a legend for the fbe factor parameter.
        private string LegendFBEFactor
        {
            get
            {
                return string.Format("{0} ({1}) ({2})", getText(1790), getText(1793), getText(162));
            }
        }
    }
}
