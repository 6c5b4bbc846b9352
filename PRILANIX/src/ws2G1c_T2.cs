/*
 * Keeps a per-inventory table of equipment rows for SF6 and PFC gases (capacity, remaining,
 * retired, recovery efficiency, recovered, notation keys and documentation), and moves that data
 * between the database, an editable grid table, XML and emission totals.
 * InitializeInventoryWorksheetData creates the rows for each gas and equipment entry, and later
 * code only reads or updates them: ModifyRow, SaveXmlRecord and ClearDatabaseTables all use
 * UPDATE. InitializeIpccDataTable must run before FillWorksheetData, because filling writes cells
 * by column name. Loading and XML export read the shared ShrItems.CurrentInventory, and loading
 * also reads ShrItems.Gas. ComputeEmissions sums one formula over matching rows, and AddEmissions
 * adds those sums into summary-row columns.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet with a fixed set of rows: each (inventory, IPCC code, gas, equipment) row exists
    /// from initialization, and edits or imports only overwrite its values.
    /// </summary>
    internal class ws2G1c_T2 : AWorksheet
    {
        /// <summary>
        /// Gas id placed first in the AddEmissions loop. Its gas record's group is then compared
        /// with SF6GroupId to choose the target column.
        /// </summary>
        private const short SF6GasId = 72;
        private const short SF6GroupId = 7;

        public ws2G1c_T2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        { }

        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmdTxt = string.Empty;

            // Cross join seeds the rows: every gas in group 5 or 7 is paired with each row_legend
            // entry with ID 1, 2 or 3, which gives three rows per gas. For example, four matching
            // gases give twelve rows, all under code '2.G.1.c'.
            cmdTxt = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, ";
            cmdTxt += "equipment, capacity, remaining, retired, recovery_eff, recovered, ";
            cmdTxt += "documentation, a_nk, e_nk) ";
            // The equipment text comes from row_legend.description. The five numbers and
            // documentation start as NULL, and the notation keys start as empty strings.
            cmdTxt += "SELECT " + inventory.InventoryId.ToString() + ", '2.G.1.c', g.gas_id, r.description, NULL, NULL, NULL, NULL, NULL, NULL, '', '' ";
            cmdTxt += "FROM gas g, row_legend r WHERE g.gas_group_id IN (5, 7) AND r.ID IN (1,2,3)";

            dbCmd.CommandText = cmdTxt;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary>
        /// Copies every row of the source inventory to the target inventory, values included, and
        /// changes only inventory_id.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmdTxt = string.Empty;

            // record_id is not in the column list, so copied rows do not carry the source rows'
            // record_id values.
            cmdTxt = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, ";
            cmdTxt += "equipment, capacity, remaining, retired, recovery_eff, recovered, ";
            cmdTxt += "documentation, a_nk, e_nk) ";

            cmdTxt += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, ";
            cmdTxt += "equipment, capacity, remaining, retired, recovery_eff, recovered, ";
            cmdTxt += "documentation, a_nk, e_nk ";

            cmdTxt += "FROM " + WorksheetName + " WHERE ";
            cmdTxt += "inventory_id = " + sourceInventory.InventoryId.ToString();

            dbCmd.CommandText = cmdTxt;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Rebuilds the grid schema and the parameter metadata together. Parameters is cleared
        /// first so that index 0 is always the capacity parameter, which the later parameters use
        /// as their parent.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;

            // Each grid row is identified by its gas, through gas_id and the gas legend, together
            // with the read-only equipment column registered below.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, Int16>(ipccDataTable.TableName, "gas_id", LegendGas, "gas_id"));

            Parameters.Clear();

            // record_id is kept in the grid but not registered as a parameter, because ModifyRow
            // uses it as the row key when writing back.
            column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("equipment", typeof(string));
            // Equipment is fixed at seeding. SaveXmlRecord also uses it to match rows, so it is
            // read-only in the grid.
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(column, LegendEquipment));

            column = new DataColumn("capacity", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            // Capacity is the only activity-data parameter, and its notation key goes to a_nk.
            // Because it is added first, it becomes Parameters[0].
            Parameters.Add(new TimeseriesParameter<double?, int>(column, LegendCapacity, ParameterType.ActivityData, "a_nk"));

            column = new DataColumn("remaining", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            // This and the next three factors are emission-factor parameters with the e_nk
            // notation key. Each one is linked to Parameters[0], the capacity parameter, as its
            // parent. Inserting another parameter before capacity would change that link.
            Parameters.Add(new TimeseriesParameter<double?, int>(column, LegendRemaining, ParameterType.EmissionFactor, "e_nk"));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            column = new DataColumn("retired", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column, LegendRetired, ParameterType.EmissionFactor, "e_nk"));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            column = new DataColumn("recovery_eff", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column, LegendRecoveryEff, ParameterType.EmissionFactor, "e_nk"));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            column = new DataColumn("recovered", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column, LegendRecovered, ParameterType.EmissionFactor, "e_nk"));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            column = new DataColumn("a_nk", System.Type.GetType("System.String"));
            // An empty default matches the '' that seeding and ClearDatabaseTables store for
            // notation keys.
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("e_nk", System.Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("documentation", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Loads the rows of the current inventory and the currently selected gas into the grid.
        /// They are ordered by record_id, so rows appear in insertion order, for example the three
        /// equipment rows seeded for that gas.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmdTxt = string.Empty;

            ipccDataTable.Clear();

            try
            {
                cmdTxt = "SELECT record_id, equipment, capacity, remaining, retired, recovery_eff, recovered, ";
                cmdTxt += "a_nk, e_nk, documentation ";
                cmdTxt += "FROM " + WorksheetName + " WHERE ";
                cmdTxt += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                cmdTxt += "gas_id = " + ShrItems.Gas.Id.ToString() + " ";
                cmdTxt += "ORDER BY record_id";

                dbCmd.CommandText = cmdTxt;

                CmdExecutor.executeReader(dbCmd, delegate(IDataRecord rd)
                {
                    // Cells are assigned by column name, so the columns created in
                    // InitializeIpccDataTable must already exist. DBNull values from the reader
                    // are copied as they are into the nullable columns.
                    DataRow row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["equipment"] = rd["equipment"];
                    row["capacity"] = rd["capacity"];
                    row["remaining"] = rd["remaining"];
                    row["retired"] = rd["retired"];
                    row["recovery_eff"] = rd["recovery_eff"];
                    row["recovered"] = rd["recovered"];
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

        protected override void AddRow(DataRow row) { }

        /// <summary>
        /// Writes every editable value of one grid row back to the database row with the same
        /// record_id. Gas, equipment and IPCC code are not part of the update.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string cmdTxt = "";

            DbCommand dbCmd = CmdFactory.getDbCommand();

            cmdTxt = "UPDATE " + WorksheetName + " SET ";
            // Numeric cells go through FormatNumberToQueryValue, so NULL and number formatting are
            // handled in one place for all five factors.
            cmdTxt += "capacity = " + Utilities.FormatNumberToQueryValue(row["capacity"]) + ", ";
            cmdTxt += "remaining = " + Utilities.FormatNumberToQueryValue(row["remaining"]) + ", ";
            cmdTxt += "retired = " + Utilities.FormatNumberToQueryValue(row["retired"]) + ", ";
            cmdTxt += "recovery_eff = " + Utilities.FormatNumberToQueryValue(row["recovery_eff"]) + ", ";
            cmdTxt += "recovered = " + Utilities.FormatNumberToQueryValue(row["recovered"]) + ", ";
            // The notation keys use the fallback literal '' and documentation uses NULL, which
            // matches how those columns are seeded and cleared.
            cmdTxt += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
            cmdTxt += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
            cmdTxt += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            cmdTxt += "WHERE record_id = " + row["record_id"].ToString();

            dbCmd.CommandText = cmdTxt;

            CmdExecutor.executeNonQuery(dbCmd);
        }

        protected override void DeleteRow(DataRow row) { }


        public override void InitializeEFTable(IpccEfTable efTable) { }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param) { }

        /// <summary>
        /// Returns the emissions of one gas for the inventory of the given year, over the IPCC
        /// codes in the list. Only rows whose (IPCC code, gas) pair is registered in ipcc_gas_ass
        /// for this worksheet are counted.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmdTxt = string.Empty;

            try
            {
                // Per row: capacity × remaining × (1 − retired × recovery_eff × recovered). For
                // example, 10 × 0.5 × (1 − 0.2 × 0.9 × 1) = 10 × 0.5 × 0.82 = 4.1. In SQL, a row
                // with any NULL factor gives NULL, and SUM skips it.
                cmdTxt = "SELECT SUM( a.capacity*a.remaining*(1-a.retired*a.recovery_eff*a.recovered) ) as emissions, ";
                cmdTxt += "c.em_unit_id, a.e_nk ";
                cmdTxt += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                cmdTxt += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                cmdTxt += "c.worksheet = '" + WorksheetName + "' AND ";
                cmdTxt += "b.[year] = " + inventoryYear.ToString() + " AND ";
                cmdTxt += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                cmdTxt += "a.gas_id = " + gasId.ToString() + " ";
                // Grouping by emission unit and emission notation key can return several records.
                // Each one is turned into an Emission and combined into e.
                cmdTxt += "GROUP BY c.em_unit_id, a.e_nk";

                dbCmd.CommandText = cmdTxt;

                // e starts as null and collects the records with +=. If no record is read, a zero
                // emission in "Gg" is returned instead.
                Emission e = null;
                CmdExecutor.executeReader(dbCmd,
                    delegate(System.Data.IDataRecord rd)
                    {
                        e += new Emission(gasId, rd);
                    }
                    );

                if (e == null)
                    return new Emission(gasId, 0d, "Gg");
                else
                    return e;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        

        /// <summary>
        /// The worksheet reports no activity entries and always returns an empty list.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return new List<Activity>();
        }

        /// <summary>
        /// Exports every row of the current inventory under the given IPCC code, for all gases.
        /// Each row becomes one record/worksheet2G1cT2 element under the root, with child elements
        /// in a fixed order that SaveXmlRecord reads back.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement, xmlElement, xmlDataElement;
            DbCommand dbCmd = CmdFactory.getDbCommand();

            String schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            String cmdTxt = "SELECT gas_id, equipment, capacity, remaining, retired, recovery_eff, recovered, a_nk, e_nk, documentation ";
            cmdTxt += "FROM " + WorksheetName + " WHERE ";
            cmdTxt += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdTxt += "ipcc_code = '" + ipccCode + "'";

            dbCmd.CommandText = cmdTxt;

            CmdExecutor.executeReader(dbCmd, delegate(IDataRecord rd)
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2G1cT2");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("equipment");
                xmlDataElement.InnerText = (string)rd["equipment"];
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("capacity");
                // A NULL number is written as an empty element with the XML Schema instance nil
                // attribute set to "true". Any other number is written culture-invariant so it can
                // be parsed back regardless of locale.
                if (rd["capacity"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["capacity"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("remaining");
                if (rd["remaining"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["remaining"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("retired");
                if (rd["retired"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["retired"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("recoveryEff");
                if (rd["recovery_eff"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["recovery_eff"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("recovered");
                if (rd["recovered"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["recovered"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // Notation keys are written with ToString and get no nil marker, so a database
                // NULL would be exported as empty text.
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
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

                xmlRecordElement.AppendChild(xmlElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            }
            );
        }

        /// <summary>
        /// Imports one record produced by FillXmlWorksheetData into the matching existing row of
        /// the current inventory. The reader moves only forward, so the elements must be read in
        /// the same order they were written.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            String cmdTxt;

            // read IPCC code
            xmlRecord.ReadToFollowing("ipccCode");
            String ipccCode = xmlRecord.ReadString();
            // A record whose IPCC code is not in the requested list is skipped before the callback
            // is told about the code.
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode.Invoke(ipccCode);
            ipccCode = "'" + ipccCode + "'";

            // read gas id
            xmlRecord.ReadToFollowing("gasId");
            // The gas id is parsed as Int16 and formatted again, so only a plain integer goes into
            // the query. Text that does not parse throws.
            String gasId = Int16.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            // read equipment name
            xmlRecord.ReadToFollowing("equipment");
            // Text values are wrapped in single quotes, and any quote inside is doubled, which is
            // standard SQL string escaping.
            String equipment = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // read capacity
            xmlRecord.ReadToFollowing("capacity");
            String capacity;
            // An element whose xsi:nil attribute equals "true" becomes SQL NULL. Otherwise its
            // text is turned into an invariant numeric literal.
            if (xmlRecord.GetAttribute("xsi:nil") == "true") capacity = "NULL";
            else capacity = ToQueryNumber(xmlRecord.ReadString());

            // read remaining
            xmlRecord.ReadToFollowing("remaining");
            String remaining;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") remaining = "NULL";
            else remaining = ToQueryNumber(xmlRecord.ReadString());

            // read retired
            xmlRecord.ReadToFollowing("retired");
            String retired;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") retired = "NULL";
            else retired = ToQueryNumber(xmlRecord.ReadString());

            // read recovery eff.
            xmlRecord.ReadToFollowing("recoveryEff");
            String recEff;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") recEff = "NULL";
            else recEff = ToQueryNumber(xmlRecord.ReadString());

            // read recovered
            xmlRecord.ReadToFollowing("recovered");
            String recovered;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") recovered = "NULL";
            else recovered = ToQueryNumber(xmlRecord.ReadString());

            // read A-Notation Key
            xmlRecord.ReadToFollowing("adNotationKey");
            String aNK = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // read E-Notation Key
            xmlRecord.ReadToFollowing("emNotationKey");
            String eNK = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // read documentation
            xmlRecord.ReadToFollowing("documentation");
            String documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") documentation = "NULL";
            else documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // Rows are matched on inventory, IPCC code, gas and equipment, the same values that
            // identify a seeded row. There is no insert, so a record without a matching row
            // changes nothing.
            cmdTxt = "UPDATE " + WorksheetName + " SET ";
            cmdTxt += "capacity = " + capacity + ", ";
            cmdTxt += "remaining = " + remaining + ", ";
            cmdTxt += "retired = " + retired + ", ";
            cmdTxt += "recovery_eff = " + recEff + ", ";
            cmdTxt += "recovered = " + recovered + ", ";
            cmdTxt += "a_nk = " + aNK + ", ";
            cmdTxt += "e_nk = " + eNK + ", ";
            cmdTxt += "documentation = " + documentation + " ";
            cmdTxt += "WHERE inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdTxt += "ipcc_code = " + ipccCode + " AND ";
            cmdTxt += "gas_id = " + gasId + " AND ";
            cmdTxt += "equipment = " + equipment;

            dbCmd.CommandText = cmdTxt;

            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Turns invariant XML number text into a round-trip ("R") invariant literal, so exponent
        /// forms are accepted. For example, "1.5E-3" becomes "0.0015". Text that does not parse
        /// throws a FormatException.
        /// </summary>
        private static String ToQueryNumber(String value)
        {
            return Double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Resets values to their seeded state for one inventory and IPCC code, but keeps the rows
        /// so that later updates and imports still find them.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();

            String cmdTxt = "UPDATE " + WorksheetName + " SET ";
            cmdTxt += "capacity = NULL, ";
            cmdTxt += "remaining = NULL, ";
            cmdTxt += "retired = NULL, ";
            cmdTxt += "recovery_eff = NULL, ";
            cmdTxt += "recovered = NULL, ";
            cmdTxt += "a_nk = '', ";
            cmdTxt += "e_nk = '', ";
            cmdTxt += "documentation = NULL ";
            cmdTxt += "WHERE inventory_id = " + inventoryId.ToString() + " AND ";
            cmdTxt += "ipcc_code = '" + ipccCode + "'";

            dbCmd.CommandText = cmdTxt;

            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Adds this worksheet's SF6 and PFC emissions for the year into a summary row. Each gas
        /// goes to a column chosen from its group and the mapping mode. The column value must
        /// already hold a Double.
        /// </summary>
        public override void AddEmissions(System.Data.DataRow row, short year, IpccAggList ipccAggList)
        {
            String legendField;

            // general solution adds only sf6 and pfc emissions to current totals
            // if there a specil source is used for emission accounting, it adds it to correposnding column
            // otherwise it adds it to equvalent "other" column (em_pfc_other, em_ohg2) for particular gas group   

            foreach (short gasId in new List<Int16>(new Int16[] {
                SF6GasId,
                PFCs.cf4Id,
                PFCs.c2f6Id,
                PFCs.cc3f8Id,
                PFCs.c4f8Id,
                PFCs.c4f10Id,
                PFCs.c5f12Id,
                PFCs.c6f14Id }))
            {
                legendField = "";
                bool gwpSupported = true;
                Gas gas = Managers.MngGas.GetItem(gasId);
                // Is96Mapping, PFC group: CF4 and C2F6 go in Gg, without GWP, to their own
                // columns, and other PFCs go to em_pfc_other. Otherwise all PFCs go to em_pfc. SF6
                // goes to em_sf6 and uses GWP only outside Is96Mapping.
                switch (gas.GroupId)
                {
                    case PFCs.PfcsGroupId:
                        if (ipccAggList.Is96Mapping)
                        {
                            switch (gasId)
                            {
                                case PFCs.cf4Id: legendField = "em_pfc_cf4"; gwpSupported = false; break;
                                case PFCs.c2f6Id: legendField = "em_pfc_c2f6"; gwpSupported = false; break;
                                default: legendField = "em_pfc_other"; break;
                            }
                        }
                        else legendField = "em_pfc";
                        break;
                    case SF6GroupId: legendField = "em_sf6"; gwpSupported = !ipccAggList.Is96Mapping; break;
                    // A gas in any other group keeps an empty column name, which the row's table
                    // does not contain, so that gas is skipped.
                    default: legendField = ""; break;
                }
                if (row.Table.Columns.Contains(legendField))
                {
                    // When GWP is used but the gas has no GWP value, its Gg amount goes to
                    // em_ohg2, and only outside Is96Mapping. Under Is96Mapping such a gas adds
                    // nothing. For example, under Is96Mapping a PFC other than CF4 or C2F6 with no
                    // GWP value is left out of every column.
                    if (gwpSupported)
                    {
                        if (ShrItems.GwpType.HasGwpValue(gas.Id))
                        {
                            // add equivalent to last year column
                            row[legendField] = (Double)row[legendField] + 
                                ComputeEmissions(year, ipccAggList.IpccCodeList, gas.Id).ToGgCO2Equivalent(gas.Id).Value;
                        }
                        else if (!ipccAggList.Is96Mapping)
                        {
                            // ad gg for "other" emissions
                            row["em_ohg2"] = (Double)row["em_ohg2"] +
                                ComputeEmissions(year, ipccAggList.IpccCodeList, gas.Id).ToGg().Value;
                        }
                    }
                    else
                    {
                        // add gg to last year column
                        row[legendField] = (Double)row[legendField] + ComputeEmissions(year, ipccAggList.IpccCodeList, gas.Id).ToGg().Value;
                    }
                }
            }

        }


        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, Int16 yearBase, Int16 yearT)
        {
        }


        /// <summary>
        /// Uncertainty data is looked up under this fixed table name rather than under
        /// WorksheetName.
        /// </summary>
        public override string UncertaintiesWorksheetName
        {
            get { return "worksheet_2G1"; }
        }

        /***** Aliases *****/
        private string LegendGas
        {
            get { return getText(247); } //"Gas"
        }

        private string LegendEquipment
        {
            get { return getText(422); } // "Equipment"
        }

        private string LegendCapacity
        {
            // The column header is built from two texts as "label (unit)". Remaining, retired,
            // recovery efficiency and recovered below share the same unit text.
            get { return string.Format("{0} ({1})", getText(425), getText(261)); }
        }

        private string LegendRemaining
        {
            get { return string.Format("{0} ({1})", getText(428), getText(162)); }
        }

        private string LegendRetired
        {
            get { return string.Format("{0} ({1})", getText(1843), getText(162)); }
        }

        private string LegendRecoveryEff
        {
            get { return string.Format("{0} ({1})", getText(1844), getText(162)); }
        }

        private string LegendRecovered
        {
            get { return string.Format("{0} ({1})", getText(1845), getText(162)); }
        }
    }
}
