/*
 * Stores, edits, computes and exchanges one worksheet of category "2.C.3" rows: each row holds a
 * technology, a produced amount, anode, coefficient, efficiency and weight_frac values, two
 * notation keys and documentation. The rows live in a database table named by WorksheetName and
 * keyed by inventory_id and record_id. The grid is built by InitializeIpccDataTable, filled by
 * FillWorksheetData and written back row by row through AddRow, ModifyRow and DeleteRow. The
 * stored calculation type decides both the grid legends and the emission formula. In that formula,
 * "SLP" means produced × anode × coefficient, and any other type also divides by efficiency/100.
 * FillXmlWorksheetData and SaveXmlRecord write and read the same element sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using System.Windows.Forms;
using System.Data.Common;
using System.Data;
using Spirit.TranslationManager;


namespace PRILANIX
{
    internal class ws2C3_T2 : AWorksheet
    {
        #region public methods
        public ws2C3_T2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName) { }

        /// <summary>
        /// Runs when an inventory is created and records calculation type 13 for this worksheet, so
        /// later getStoredCalculationType lookups for "2.C.3" find a row for the new inventory.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            DbCommand dbCmd = (CmdFactory).getDbCommand();
            string query = string.Empty;


            query = "INSERT INTO worksheet_calculation_type (inventory_id, ipcc_code, worksheet, calculation_type_id) ";
            query += "VALUES (" + inventory.InventoryId.ToString();
            query += ", '" + "2.C.3" + "'"; 
            query += ", '" + WorksheetName+ "'";
            query += ", 13"; 
            query += ")";

            dbCmd.CommandText = query;
            (CmdExecutor).executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Seeds the activity-data uncertainty range for this worksheet in the new inventory, with
        /// a lower bound of -2 and an upper bound of 2.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand dbCmd = (CmdFactory).getDbCommand();
            string query = string.Empty;


            query = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            query += inventory.InventoryId.ToString();
            query += ", '2.C.3', '" + WorksheetName + "', -2, 2)";

            dbCmd.CommandText = query;
            (CmdExecutor).executeNonQuery(dbCmd);
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) { }

        /// <summary>
        /// Copies every worksheet row of the source inventory, then the calculation type, into the
        /// target inventory. The type is copied too so that InitializeIpccDataTable and
        /// ComputeEmissions pick the same formula and legends for the copy.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            //adding worksheet entries
            DbCommand dbCmd = (CmdFactory).getDbCommand();
            string query = string.Empty;


            // record_id is left out of the column list, so copied rows are not given the source
            // rows' ids.
            query = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, technology, produced, ";
            query += "anode, coefficient, efficiency, weight_frac, documentation, a_nk, e_nk) ";
            query += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, technology, produced, ";
            query += "anode, coefficient, efficiency, weight_frac, documentation, a_nk, e_nk ";
            query += "FROM " + WorksheetName + " WHERE ";
            query += "inventory_id = " + sourceInventory.InventoryId.ToString();

            dbCmd.CommandText = query;
            (CmdExecutor).executeNonQuery(dbCmd);

            // Only the "2.C.3" row for this worksheet is copied, not every calculation type of the
            // source inventory.
            query = "INSERT INTO worksheet_calculation_type (inventory_id, ipcc_code, worksheet, calculation_type_id) ";
            query += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, worksheet, calculation_type_id ";
            query += "FROM worksheet_calculation_type ";
            query += "WHERE inventory_id = " + sourceInventory.InventoryId.ToString();
            query += " AND ipcc_code = '" + "2.C.3" + "'";
            query += " AND worksheet = '" + WorksheetName + "'";

            dbCmd.CommandText = query;
            (CmdExecutor).executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Rebuilds the grid schema and the parameter list from scratch, so it can run again after
        /// a calculation type change. Parameters[0] is always the produced column, because
        /// Parameters is cleared first and produced is the first one added. Each emission factor
        /// parameter points to it as ParentParameter.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn col = null;
            CalculationType ct = Managers.MngCalcType.getStoredCalculationType(ShrItems.CurrentInventory.InventoryId,
                "2.C.3", WorksheetName);

            // The technology column is the only row identifier parameter, so rows are told apart
            // by technology rather than by record_id.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();
            

            // record_id accepts null because new grid rows only get an id once AddRow has read it
            // back from the database.
            col = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("technology", typeof(string));
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(col, LegendTechnology, false));

            col = new DataColumn("produced", System.Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<double?, int>(col, LegendProduced,
                ParameterType.ActivityData, "a_nk"));

            // The anode legend depends on ct. For "SLP" it shows a duration in min; for any other
            // type it shows an overvoltage in mV.
            col = new DataColumn("anode", System.Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<double?, int>(col, LegendAnode(ct),
                ParameterType.EmissionFactor, "e_nk"));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            col = new DataColumn("coefficient", System.Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<double?, int>(col, LegendCoefficient(ct),
                ParameterType.EmissionFactor, "e_nk"));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            // The efficiency column is always present in the table, but it only becomes an
            // editable parameter when the type is exactly "OVT". A type that is neither "SLP" nor
            // "OVT" gets overvoltage legends and no efficiency parameter.
            col = new DataColumn("efficiency", System.Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            if (ct.Abbreviation == "OVT")
            {
                Parameters.Add(new TimeseriesParameter<double?, int>(col, LegendEfficiency,
                    ParameterType.EmissionFactor, "e_nk"));
                Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];
            }

            col = new DataColumn("weight_frac", System.Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<double?, int>(col, LegendWeightFraction,
                ParameterType.EmissionFactor, "e_nk"));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            // The notation key columns default to an empty string rather than null, so new rows
            // start with an empty key.
            col = new DataColumn("a_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("e_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("documentation", System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);
        }

        /// <summary>
        /// Loads every row of the current inventory in insertion order (by record_id). The table is
        /// cleared first, so calling this twice does not duplicate rows.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand dbCmd = (CmdFactory).getDbCommand();
            string query = "";
            ipccDataTable.Clear();

            try
            {
                query = "SELECT record_id, technology, produced, anode, coefficient, efficiency, weight_frac, a_nk, e_nk, documentation ";
                query += "FROM " + WorksheetName + " WHERE ";
                query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " ";
                query += "ORDER BY record_id";

                dbCmd.CommandText = query;

                (CmdExecutor).executeReader(dbCmd, rd =>
                {
                    DataRow row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["technology"] = rd["technology"];
                    row["produced"] = rd["produced"];
                    row["anode"] = rd["anode"];
                    row["coefficient"] = rd["coefficient"];
                    row["efficiency"] = rd["efficiency"];
                    row["weight_frac"] = rd["weight_frac"];
                    row["a_nk"] = rd["a_nk"];
                    row["e_nk"] = rd["e_nk"];
                    row["documentation"] = rd["documentation"];
                    ipccDataTable.Rows.Add(row);
                });
            }
            catch (System.Exception e) { throw e; }
        }

        /// <summary>
        /// Inserts the row for the current inventory and the current IPCC category, then stores the
        /// new identity in row["record_id"]. ModifyRow and DeleteRow find the database record only
        /// through that id.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            string query = "";
            DbCommand dbCmd = (CmdFactory).getDbCommand();


            query = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, technology, produced, ";
            query += "anode, coefficient, efficiency, weight_frac, a_nk, e_nk, documentation) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            query += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            query += Utilities.FormatStringToQueryValue(row["technology"], string.Empty) + ", ";
            query += Utilities.FormatNumberToQueryValue(row["produced"]) + ", ";
            query += Utilities.FormatNumberToQueryValue(row["anode"]) + ", ";
            query += Utilities.FormatNumberToQueryValue(row["coefficient"]) + ", ";
            query += Utilities.FormatNumberToQueryValue(row["efficiency"]) + ", ";
            query += Utilities.FormatNumberToQueryValue(row["weight_frac"]) + ", ";
            query += Utilities.FormatStringToQueryValue(row["a_nk"], string.Empty) + ", ";
            query += Utilities.FormatStringToQueryValue(row["e_nk"], string.Empty) + ", ";
            // The documentation column passes "NULL" as its fallback to FormatStringToQueryValue,
            // while technology and the notation keys pass an empty string.
            query += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";

            dbCmd.CommandText = query;
            (CmdExecutor).executeNonQuery(dbCmd);

            // The id is read right after the insert, reusing the same command object, so it refers
            // to the row just inserted.
            query = "SELECT @@Identity";
            dbCmd.CommandText = query;
            row["record_id"] = (int)(CmdExecutor).executeScalar(dbCmd);
        }

        /// <summary>
        /// Overwrites every editable column of the record whose id is in row["record_id"], so the
        /// row must already have been saved through AddRow.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string query = "";
            DbCommand dbCmd = (CmdFactory).getDbCommand();

            query = "UPDATE " + WorksheetName + " SET ";
            query += "technology = " + Utilities.FormatStringToQueryValue(row["technology"], string.Empty) + ", ";
            query += "produced = " + Utilities.FormatNumberToQueryValue(row["produced"]) + ", ";
            query += "anode = " + Utilities.FormatNumberToQueryValue(row["anode"]) + ", ";
            query += "coefficient = " + Utilities.FormatNumberToQueryValue(row["coefficient"]) + ", ";
            query += "efficiency = " + Utilities.FormatNumberToQueryValue(row["efficiency"]) + ", ";
            query += "weight_frac = " + Utilities.FormatNumberToQueryValue(row["weight_frac"]) + ", ";
            query += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], string.Empty) + ", ";
            query += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], string.Empty) + ", ";
            query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            query += "WHERE record_id = " + row["record_id"].ToString();


            dbCmd.CommandText = query;
            (CmdExecutor).executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Reads the Original version of record_id because a row in the Deleted state has no
        /// Current version in ADO.NET.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            string query = "";
            DbCommand dbCmd = (CmdFactory).getDbCommand();
            query = "DELETE FROM " + WorksheetName + " WHERE ";
            query += "record_id = " + row["record_id", DataRowVersion.Original].ToString();

            dbCmd.CommandText = query;
            (CmdExecutor).executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Defines the four read-only columns of the default emission factor table that fillEFTable
        /// fills.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn col = null;
            
            
            col = new DataColumn("technology", System.Type.GetType("System.String"));
            col.ReadOnly = true;
            efTable.Columns.Add(col);

            col = new DataColumn("ef_type", System.Type.GetType("System.String"));
            col.ReadOnly = true;
            efTable.Columns.Add(col);

            col = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            col.ReadOnly = true;
            efTable.Columns.Add(col);

            col = new DataColumn("ef_uncertainty", System.Type.GetType("System.String"));
            col.ReadOnly = true;
            efTable.Columns.Add(col);
        }

        /// <summary>
        /// Loads all default factors from default_ef_2C3_t2 in ef_id order. The factors are not
        /// filtered by inventory or by param.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand dbCmd = (CmdFactory).getDbCommand();
            try
            {
                efTable.Clear();

                string query = "SELECT a.technology, a.ef_type, a.ef_value, a.ef_uncertainty ";
                query += "FROM default_ef_2C3_t2 a ";
                query += "ORDER BY a.ef_id";
                dbCmd.CommandText = query;

                (CmdExecutor).executeReader(dbCmd, rd =>
                {
                    DataRow row = efTable.NewRow();
                    row["technology"] = rd["technology"];
                    row["ef_type"] = rd["ef_type"];
                    row["ef_value"] = rd["ef_value"];
                    row["ef_uncertainty"] = rd["ef_uncertainty"];
                    efTable.Rows.Add(row);
                });
            }
            catch (Exception e) { throw e; }
        }

        /// <summary>
        /// Returns an Emission of zero in "Gg" when the year has no inventory or gasId is neither
        /// 61 nor 62. Otherwise it sums the formula chosen by the calculation type stored for that
        /// year's inventory. Example: produced 1000, anode 2, coefficient 0.1 gives 200 for "SLP".
        /// With another type and efficiency 80, it gives 200/0.8 = 250. For gas 62 the result is
        /// also multiplied by weight_frac, so 0.1 turns 250 into 25.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string query = "";
            try
            {
                if (!Inventory.GetExistingInventoryYears().Values.Contains(inventoryYear)) return new Emission(gasId, 0.0, "Gg");

                int invID = Inventory.GetIdByYear(inventoryYear);
                CalculationType ct = Managers.MngCalcType.getStoredCalculationType(invID, "2.C.3", WorksheetName);
                
                string emissionFactor = "";
                // Gas 62 uses the gas 61 expression multiplied by weight_frac. AddEmissions treats
                // 61 as CF4 and 62 as C2F6.
                if (gasId == 61)
                {
                    emissionFactor = (ct.Abbreviation == "SLP")
                        ? "SUM(a.produced * a.anode * a.coefficient)"
                        : "SUM(a.produced * a.anode * a.coefficient / (a.efficiency/100))";
                }
                else if (gasId == 62)
                {
                    emissionFactor = (ct.Abbreviation == "SLP")
                        ? "SUM(a.produced * a.anode * a.coefficient * a.weight_frac)"
                        : "SUM(a.produced * a.anode * a.coefficient / (a.efficiency/100) * a.weight_frac)";
                } 
                else return new Emission(gasId, 0.0, "Gg");
                // Results are grouped by emission unit and e_nk, so a single call can return
                // several rows. Each row becomes its own Emission.
                query = "SELECT " + emissionFactor + " as emissions, c.em_unit_id, a.e_nk ";
                query += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                query += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code) WHERE ";
                query += "c.worksheet = '" + WorksheetName + "' AND ";
                query += "b.[year] = " + inventoryYear.ToString() + " AND ";
                query += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                query += "c.gas_id = " + gasId.ToString() + " ";
                query += "GROUP BY c.em_unit_id, a.e_nk";


                dbCmd.CommandText = query;
                // em starts as null and collects each row through Emission's + operator. If the
                // reader returns no rows, em is still null and the zero Emission is returned.
                Emission em = null;
                (CmdExecutor).executeReader(dbCmd, rd =>
                {
                    em += new Emission(gasId, rd);
                });

                return em ?? new Emission(gasId, 0.0, "Gg");
            }
            catch (System.Exception e) { throw e; }
        }

        /// <summary>
        /// Lists one Activity per worksheet row of the given year and IPCC code. The description is
        /// the technology and the activity value is produced, with the unit taken from
        /// ipcc_worksheet_ass.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand dbCmd = (CmdFactory).getDbCommand();
            List <Activity> actList = new List<Activity>();
            string query = "SELECT ws.technology AS description, ws.produced AS activity, ";
            query += "ipccws.activity_unit_id, ws.a_nk ";
            query += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            query += "WHERE ";
            query += "ws.inventory_id = i.inventory_id AND ";
            query += "i.year = " + inventoryYear.ToString() + " AND ";
            query += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            query += "ipccws.ipcc_code = ws.ipcc_code AND ";
            query += "ws.ipcc_code = '" + ipccCode + "'";


            dbCmd.CommandText = query;
            (CmdExecutor).executeReader(dbCmd, data => 
            { 
                actList.Add(new Activity(data)); 
            }); 


            return actList;
        }

        /// <summary>
        /// Writes one record/worksheet2C3T2 element per row of the current inventory and ipccCode.
        /// SaveXmlRecord reads the child elements back in exactly this order, so the two methods
        /// must change together.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand dbCmd = (CmdFactory).getDbCommand();
            XmlElement xmlRecordElement, xmlWorksheetElement, xmlDataElement;
            // Null numbers and null documentation are written as empty elements with nil="true" in
            // this XML Schema instance namespace rather than as empty text.
            String schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string query = "SELECT technology, produced, anode, coefficient, efficiency, weight_frac, a_nk, e_nk, documentation ";
            query += "FROM " + WorksheetName + " WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";


            dbCmd.CommandText = query;
            (CmdExecutor).executeReader(dbCmd, rd =>
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2C3T2");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("technology");
                xmlDataElement.InnerText = (string)rd["technology"];
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("produced");
                // Numbers are written culture-invariant so that ToQueryNumber, which parses with
                // InvariantCulture, can read them back on any locale.
                if (rd["produced"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["produced"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("anode");
                if (rd["anode"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["anode"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);
                
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("coefficient");
                if (rd["coefficient"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["coefficient"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efficiency");
                if (rd["efficiency"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["efficiency"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("weightFrac");
                if (rd["weight_frac"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["weight_frac"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // Notation keys are written as plain text, and a null key becomes an empty string
                // rather than nil.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                    xmlDataElement.InnerText = (string)rd["documentation"];
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);
                
                xmlRecordElement.AppendChild(xmlWorksheetElement);
                xmlRootElement.AppendChild(xmlRecordElement);                
            });
        }

        /// <summary>
        /// Reads one exported record and inserts it into the current inventory. If its ipccCode is
        /// not in ipccList, it returns before reading further and inserts nothing. handleIpccCode
        /// is called only for accepted codes.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand dbCmd = (CmdFactory).getDbCommand();
            // ReadToFollowing only moves forward, so the elements must appear in the order
            // FillXmlWorksheetData writes them. An element that is out of order would be skipped
            // past.
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode(ipccCode);
            ipccCode = "'" + ipccCode + "'";

            xmlRecord.ReadToFollowing("technology");
            // Single quotes are doubled so that a technology such as O'Neil stays inside the SQL
            // string literal.
            string tech = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";


            xmlRecord.ReadToFollowing("produced");
            string produced;
            // The nil check looks up the qualified name "xsi:nil", so it only matches when the
            // document uses the xsi prefix for the schema instance namespace.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                produced = "NULL";
            else
                produced = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("anode");
            string anode;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                anode = "NULL";
            else
                anode = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("coefficient");
            string coeff;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                coeff = "NULL";
            else
                coeff = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("efficiency");
            string eff;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                eff = "NULL";
            else
                eff = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("weightFrac");
            string weight;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                weight = "NULL";
            else
                weight = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("adNotationKey");
            string ad_nk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string em_nk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("documentation");
            string doc;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                doc = "NULL";
            else
                doc = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
                        
            string query = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, technology, produced, ";
            query += "anode, coefficient, efficiency, weight_frac, a_nk, e_nk, documentation) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            query += ipccCode + ", " + tech + ", " + produced + ", " + anode + ", ";
            query += coeff + ", " + eff + ", " + weight + ", ";
            query += ad_nk + ", " + em_nk + ", " + doc + ")";


            dbCmd.CommandText = query;
            (CmdExecutor).executeNonQuery(dbCmd);
        }
        
        /// <summary>
        /// Computes both gases for the year and adds them onto existing values in row. Every target
        /// cell it touches must already hold a double, because the code casts before adding.
        /// </summary>
        public override void AddEmissions(
            DataRow row, 
            short year,
            IpccAggList ipccAggList)
        {
            Emission em_cf4 = ComputeEmissions(year, ipccAggList.IpccCodeList, (short)61);
            Emission em_c2f6 = ComputeEmissions(year, ipccAggList.IpccCodeList, (short)62);
            // With the 1996 mapping, each gas goes in Gg into its own column, and only if that
            // column exists.
            if (ipccAggList.Is96Mapping)
            {
                if (row.Table.Columns.Contains("em_pfc_cf4"))
                    row["em_pfc_cf4"] = (double)row["em_pfc_cf4"] + em_cf4.ToGg().Value;
                if (row.Table.Columns.Contains("em_pfc_c2f6"))
                    row["em_pfc_c2f6"] = (double)row["em_pfc_c2f6"] + em_c2f6.ToGg().Value;
            }
            else
            {
                // Otherwise a gas that has a GWP value is added to em_pfc as CO2 equivalent. A gas
                // without one is added unconverted, in Gg, to em_ohg2, so the two gases can end up
                // in different columns.
                if (ShrItems.GwpType.HasGwpValue(61))
                    row["em_pfc"] = (double)row["em_pfc"] + em_cf4.ToGgCO2Equivalent(61).Value;
                else
                    row["em_ohg2"] = (double)row["em_ohg2"] + em_cf4.ToGg().Value;
                if (ShrItems.GwpType.HasGwpValue(62))
                    row["em_pfc"] = (double)row["em_pfc"] + em_c2f6.ToGgCO2Equivalent(62).Value;
                else
                    row["em_ohg2"] = (double)row["em_ohg2"] + em_c2f6.ToGg().Value;
            }
            
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        /// <summary>
        /// Uncertainty data for this worksheet is kept under the shared name "worksheet_2C" instead
        /// of WorksheetName.
        /// </summary>
        public override string UncertaintiesWorksheetName
        {
            get { return "worksheet_2C"; }
        }

        /// <summary>
        /// Clears anode, coefficient and efficiency for the current inventory, because their units
        /// differ between calculation types (minutes and slope versus mV and overvoltage).
        /// weight_frac and produced are kept. The rebuilt grid takes its legends from the stored
        /// calculation type, not from ct, so the stored type has to be updated before this call.
        /// </summary>
        public void OnCalculationTypeChanged(CalculationType ct)
        {
            DbCommand dbCmd = (CmdFactory).getDbCommand();
            string query = "UPDATE " + WorksheetName + " SET ";
            query += "anode = NULL, coefficient = NULL, efficiency = NULL WHERE ";
            query += "inventory_id=" + ShrItems.CurrentInventory.InventoryId.ToString();

            dbCmd.CommandText = query;
            (CmdExecutor).executeNonQuery(dbCmd);

            // Rebuilds the columns only when the shared data table is showing this worksheet. Any
            // other worksheet's table is left alone.
            if (Utilities.Instance.DataTable.TableName == WorksheetName)
                InitializeIpccDataTable(Utilities.Instance.DataTable);
        }
        #endregion

        #region Private members

        /// <summary>
        /// Turns XML text into an SQL number literal. Text is parsed with the invariant culture and
        /// written back in round-trip form. Example: "1.5e3" becomes "1500". Text that fails to
        /// parse, such as "abc" or "1,5" (thousands separators are not allowed), becomes "NULL".
        /// </summary>
        private static string ToQueryNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number.ToString("R", CultureInfo.InvariantCulture);
            return "NULL";
        }

        private string LegendTechnology 
        { 
            get
            { 
                return getText((int)GHGWorksheetsLabelsEnum.Technology); 
            } 
        }

        /// <summary>
        /// Builds "label (unit)" from two translated texts, for example the Produced label followed
        /// by the Units_t label in parentheses.
        /// </summary>
        private string LegendProduced
        {
            get
            {
                return string.Format("{0} ({1})",
                    getText((int)GHGWorksheetsLabelsEnum.Produced),
                    getText((int)GHGWorksheetsLabelsEnum.Units_t)); 
            }
        }

        /// <summary>
        /// Only the "SLP" type gets the duration legend. Every other type gets the overvoltage
        /// legend with a fixed "mV" unit.
        /// </summary>
        private string LegendAnode(CalculationType ct)
        {
            if (ct.Abbreviation == "SLP")
                return string.Format("{0} ({1})",
                    getText((int)GHGWorksheetsLabelsEnum.Anode_Effect_Duration),
                    getText((int)GHGWorksheetsLabelsEnum.Min_p)); 
            else
                return string.Format("{0} (mV)",
                    getText((int)GHGWorksheetsLabelsEnum.Anode_Effect_Overvoltage));
        }

        /// <summary>
        /// The unit is shown as kg CF4 per minute for "SLP" and kg CF4 per mV otherwise, matching
        /// the anode legend chosen for the same type.
        /// </summary>
        private string LegendCoefficient(CalculationType ct)
        {
            if (ct.Abbreviation == "SLP")
                return string.Format("{0} (({1})/({2}))",
                    getText((int)GHGWorksheetsLabelsEnum.Slope_Coefficient),
                    getText((int)GHGWorksheetsLabelsEnum.Kg_CF4),
                    getText((int)GHGWorksheetsLabelsEnum.Min_p));
            else
                return string.Format("{0} (({1})/mV)",
                    getText((int)GHGWorksheetsLabelsEnum.Overvoltage_Coefficient),
                    getText((int)GHGWorksheetsLabelsEnum.Kg_CF4));
        }

        private string LegendEfficiency
        {
            get
            {
                return string.Format("{0} ({1})",
                    getText((int)GHGWorksheetsLabelsEnum.Efficiency),
                    getText((int)GHGWorksheetsLabelsEnum.Percent)); 

            }
        }

        /// <summary>
        /// Only the label text is translated. The unit "kg C2F6/kg CF4" is fixed text.
        /// </summary>
        private string LegendWeightFraction
        {
            get
            {
                return string.Format("{0} (kg C2F6/kg CF4)",
                    getText((int)GHGWorksheetsLabelsEnum.Source_CF4_Emissions)); 
            }
        }
        #endregion
    }
}
