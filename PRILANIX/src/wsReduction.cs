/*
 * Keeps per-gas captured and reduced quantities for one inventory, country and IPCC category in a
 * worksheet table, and reports them as negative emissions. The first time FillWorksheetData runs
 * for a category, it seeds rows through DataInitialized and InitializeData. It then loads them
 * into the grid table that InitializeIpccDataTable shapes, and ModifyRow writes edits back by
 * record_id. ComputeEmissions, AddEmissions and the emission-reduction queries read or sum the
 * same rows, while FillXmlWorksheetData and SaveXmlRecord move them to and from XML. When category
 * "2.G.2.b" is at tier 2, only gas 72 keeps values, and display, queries and import all apply that
 * rule; OnBeforeTierChanged blanks the other gases when that category moves from tier 1 to tier 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using System.Linq;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet whose rows hold one gas each, with a captured and a reduced quantity plus
    /// free-text documentation, and no activity or emission-factor data.
    /// </summary>
    internal class wsReduction : AWorksheet, IListUsedGases, IEmissionReduction
    {
        #region constructor(s)

        public wsReduction(string worksheetName, string xmlElementName) :
            base(worksheetName, xmlElementName)
        {
        }

        #endregion constructor(s)

        #region AWorksheet Members

        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary>
        /// Copies every row of the source inventory into the target inventory, for all countries
        /// and categories, because the only filter is inventory_id. record_id is not in the column
        /// list, so the copies do not carry over the source ids.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            //worksheet
            strSQL = "INSERT INTO " + WorksheetName + " (inventory_id, country_code, ipcc_code, gas_id, captured, reduced, documentation) ";
            strSQL += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, gas_id, captured, reduced, documentation ";
            strSQL += "FROM " + WorksheetName + " WHERE ";
            strSQL += "inventory_id = " + sourceInventory.InventoryId.ToString();
            cmd.CommandText = strSQL;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Never vetoes a tier change, since it always returns true. Only a 1 to 2 change on
        /// "2.G.2.b" does work: it nulls captured, reduced and documentation for every gas except
        /// 72. The UPDATE filters only by category and gas, so it reaches that category's rows in
        /// every inventory and country.
        /// </summary>
        public override bool OnBeforeTierChanged(string ipccCode, int oldTierId, int newTierId)
        {
            if (ipccCode == "2.G.2.b")
            {
                if (oldTierId == 1 && newTierId == 2)
                {
                    DbCommand cmd = CmdFactory.getDbCommand();
                    string strSQL = "UPDATE " + WorksheetName + " SET captured=NULL, reduced=NULL, documentation=NULL WHERE ";
                    strSQL += "ipcc_code='" + ipccCode + "' AND ";
                    strSQL += "gas_id <> 72";
                    cmd.CommandText = strSQL;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the grid schema from scratch. gas_id is the key the RowIdentifier matches on,
        /// and the gas column holds the resolved Gas object for display. Captured and reduced are
        /// registered as timeseries parameters, which makes them the editable value columns;
        /// documentation is a plain column that defaults to an empty string.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn col = null;

            // A new RowIdentifier and a cleared Parameters list are needed here, or a second call
            // would add duplicate parameters.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.Parameters.Clear();

            // record_id
            col = new DataColumn("record_id", Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            // gas_id
            col = new DataColumn("gas_id", Type.GetType("System.Int16"));
            ipccDataTable.Columns.Add(col);
            // gas
            col = new DataColumn("gas", Type.GetType("PRILANIX.Gas"));
            ipccDataTable.Columns.Add(col);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>(ipccDataTable.TableName, "gas_id", getText(247), "gas_id"));
            // captured
            col = new DataColumn("captured", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            // The Captured property builds this parameter's label from two getText lookups.
            Parameters.Add(new TimeseriesParameter<double?, int>(col, Captured, ParameterType.Other));
            // reduced
            col = new DataColumn("reduced", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<double?, int>(col, Reduced, ParameterType.Other));
            // documentation
            col = new DataColumn("documentation", Type.GetType("System.String"));
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);
        }

        /// <summary>
        /// Loads the current inventory, country and category rows into the grid table. Before
        /// querying, it seeds them when none exist, so a category opened for the first time shows
        /// one row per associated gas.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = "";

            ipccDataTable.Clear();

            try
            {
                if (!DataInitialized())
                {
                    InitializeData();
                }

                //worksheet
                strSQL = "SELECT record_id, gas_id, captured, reduced, documentation ";
                strSQL += "FROM " + WorksheetName + " WHERE ";
                strSQL += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
                strSQL += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";
                // Under tier 2 of "2.G.2.b", only the gas 72 row is loaded, so the other gases
                // stay in the table but are not shown.
                if(ShrItems.IpccCategory.IpccCode == "2.G.2.b" &&
                   ShrItems.IpccCategory.CurrentTier.Id == 2)
                        strSQL += " AND gas_id=72";
                cmd.CommandText = strSQL;
                CmdExecutor.executeReader(cmd, rd =>
                {
                    DataRow row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["gas_id"] = rd["gas_id"];
                    // The (short) cast requires gas_id to come back from the reader as a 16-bit
                    // value, which matches the Int16 column declared above.
                    row["gas"] = Managers.MngGas.GetItem((short)rd["gas_id"]);
                    row["captured"] = rd["captured"];
                    row["reduced"] = rd["reduced"];
                    row["documentation"] = rd["documentation"];
                    ipccDataTable.Rows.Add(row);
                });
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Rows exist only as seeded by InitializeData, so a row added in the grid is not stored.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            //do nothing
        }

        /// <summary>
        /// Writes the edited values back to the row with the same record_id. Numbers go through
        /// FormatNumberToQueryValue, and documentation goes through FormatStringToQueryValue with
        /// "NULL" given as the fallback text.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string strSQL = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            //worksheet
            strSQL = "UPDATE " + WorksheetName + " SET ";
            strSQL += "captured = " + Utilities.FormatNumberToQueryValue(row["captured"]) + ", ";
            strSQL += "reduced = " + Utilities.FormatNumberToQueryValue(row["reduced"]) + ", ";
            strSQL += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            strSQL += "WHERE record_id = " + row["record_id"].ToString();
            cmd.CommandText = strSQL;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Deleting a grid row leaves the database row in place, so each seeded gas row persists.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            //do nothing
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        /// <summary>
        /// Sums captured plus reduced for one gas per category, counting NULL as 0. The sum covers
        /// every inventory of the given year for the current country, because inventory_id is not
        /// filtered. Each category's total is negated and added to the result, so stored amounts
        /// lower the emission: captured 3 and reduced 2 give a contribution of -5 Gg. If no group
        /// qualifies, it returns a zero emission in Gg.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = "";

            try
            {
                Emission em = null;

                //worksheet
                strSQL = "SELECT a.ipcc_code, SUM(IIF(ISNULL(a.captured), 0, a.captured) + IIF(ISNULL(a.reduced), 0, a.reduced)) as emissions ";
                strSQL += "FROM (" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                strSQL += "WHERE ";
                strSQL += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                strSQL += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                strSQL += "b.[year] = " + inventoryYear.ToString() + " AND ";
                strSQL += "a.gas_id = " + gasId.ToString() + " ";
                strSQL += "GROUP BY a.ipcc_code";
                cmd.CommandText = strSQL;
                CmdExecutor.executeReader(cmd, rd =>
                {
                    // The list can hold categories other than the one open, so the tier is read
                    // from MngIpccCategory rather than ShrItems. Under tier 2, "2.G.2.b"
                    // contributes only for gas 72.
                    if (rd["ipcc_code"].ToString() == "2.G.2.b" &&
                        gasId != 72 && Managers.MngIpccCategory.GetItem("2.G.2.b").CurrentTier.Id == 2)
                        return;
                    double q = -1 * Utilities.Convert2DoubleOrDefault(rd["emissions"], 0.0);
                    em = em + new Emission(gasId, q, (byte)Emission.EmissionUnits.Unit_Gg);
                });

                return em == null ? new Emission(gasId, 0.0, "Gg") : em;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// This worksheet has no activity data, so the list is always empty.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            List<Activity> ActivityList = new List<Activity>();

            return ActivityList;
        }

        /// <summary>
        /// Writes one record/worksheetReduction element per gas row of the current inventory and
        /// country for the given category. Child elements appear in the order ipccCode, gasId,
        /// captured, reduced, documentation, which SaveXmlRecord reads back in sequence. Numbers
        /// are written culture-invariant, and NULL values become a nil="true" attribute in the XML
        /// Schema instance namespace rather than empty text.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;
            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string strSQL = "SELECT gas_id, captured, reduced, documentation ";
            strSQL += "FROM " + WorksheetName + " WHERE ";
            strSQL += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = strSQL;
            CmdExecutor.executeReader(cmd, rd =>
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheetReduction");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("captured");
                if (rd["captured"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["captured"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("reduced");
                if (rd["reduced"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["reduced"]);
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

                xmlRecordElement.AppendChild(xmlElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Imports one record written by FillXmlWorksheetData. ReadToFollowing only moves forward,
        /// so the elements must arrive in export order. A record whose category is not in ipccList
        /// is skipped before handleIpccCode is called. Otherwise the record is inserted as a new
        /// row for the current inventory and country.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }
            handleIpccCode(ipccCode);

            IpccCategory ipccCategory = Managers.MngIpccCategory.GetItem(ipccCode);
            // The code is quoted here for the INSERT. The unquoted value was already used above to
            // look up the category.
            ipccCode = "'" + ipccCode + "'";

            xmlRecord.ReadToFollowing("gasId");
            string gasId = xmlRecord.ReadString();
            
            // True for every gas except 72 when "2.G.2.b" is at tier 2. Such records are still
            // inserted, so the gas row exists, but captured, reduced and documentation are forced
            // to NULL.
            bool isCH4 = ipccCategory.IpccCode == "2.G.2.b" && ipccCategory.CurrentTier.Id == 2 && gasId != "72";

            xmlRecord.ReadToFollowing("captured");
            string captured;
            if (isCH4 || xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                captured = "NULL";
            }
            else
            {
                // Text that does not parse as a number becomes NULL rather than making the INSERT
                // fail.
                captured = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("reduced");
            string reduced;
            if (isCH4 || xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                reduced = "NULL";
            }
            else
            {
                reduced = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (isCH4 || xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                // Single quotes are doubled so the documentation text stays one SQL string
                // literal.
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            string strSQL;

            strSQL = "INSERT INTO " + WorksheetName + " (inventory_id, country_code, ipcc_code, gas_id, ";
            strSQL += "captured, reduced, documentation) VALUES (";
            strSQL += ShrItems.CurrentInventory.InventoryId + ", '";
            strSQL += ShrItems.Country.Code + "', ";
            strSQL += ipccCode + ", ";
            // gasId also passes through ToQueryNumber, so a non-numeric id is inserted as NULL.
            strSQL += ToQueryNumber(gasId) + ", ";
            strSQL += captured + ", ";
            strSQL += reduced + ", ";
            strSQL += documentation + ")";

            cmd.CommandText = strSQL;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Adds this worksheet's negated captured-plus-reduced totals for the current inventory to
        /// a summary row, one total per gas. The year is matched through the inventory table, and
        /// the categories come from ipccAggList.Query. Each gas is mapped to a column by its gas
        /// group and id. Some gases are added in Gg. The others are converted to CO2 equivalent
        /// when a GWP value exists; without one, they go to em_ohg2 in Gg under the non-96 mapping
        /// and are dropped under the 96 mapping.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            string strSQL = "SELECT SUM(IIF(ISNULL(a.captured), 0, a.captured) + IIF(ISNULL(a.reduced), 0, a.reduced)) as emissions, ";
            strSQL += "a.gas_id, b.gas_group_id ";
            strSQL += "FROM " + WorksheetName + " a, gas b, inventory c WHERE ";
            strSQL += "a.inventory_id = c.inventory_id AND ";
            strSQL += "c.[year] = " + year.ToString() + " AND ";
            strSQL += "b.gas_id = a.gas_id AND ";
            strSQL += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strSQL += "a.ipcc_code IN (" + ipccAggList.Query + ") ";
            strSQL += "GROUP BY a.gas_id, b.gas_group_id";
            cmd.CommandText = strSQL;
            // Declared outside the reader callback, so it is reset for each row below; otherwise
            // the previous gas's key would carry over.
            string rowKey = "";
            CmdExecutor.executeReader(cmd, rd =>
            {
                // A group whose sum is NULL adds nothing to the row.
                if (rd["emissions"] == DBNull.Value)
                    return;
                double q = -1 * Utilities.Convert2DoubleOrDefault(rd["emissions"], 0.0);
                bool doAddGasGWP = true;
                rowKey = "";
                switch ((short)rd["gas_group_id"])
                {
                    // Group 1 gases go to their own columns in Gg. A gas id other than 1, 2 or 3
                    // leaves rowKey empty, so the column check below skips it.
                    case 1:
                        doAddGasGWP = false;
                        switch ((short)rd["gas_id"])
                        {
                            case 1:
                                rowKey = "em_co2";
                                break;
                            case 2:
                                rowKey = "em_ch4";
                                break;
                            case 3:
                                rowKey = "em_n2o";
                                break;
                        }
                        break;
                    case 3:
                        // Under the 96 mapping, gases 36 and 41 get their own Gg columns, and
                        // every other gas in this group is summed into em_hfc_other as CO2
                        // equivalent. Without that mapping, the whole group goes to em_hfc as CO2
                        // equivalent.
                        if (ipccAggList.Is96Mapping)
                        {
                            switch ((short)rd["gas_id"])
                            {
                                case 36:
                                    rowKey = "em_hfc_23";
                                    doAddGasGWP = false;
                                    break;
                                case 41:
                                    rowKey = "em_hfc_134";
                                    doAddGasGWP = false;
                                    break;
                                default:
                                    rowKey = "em_hfc_other";
                                    break;
                            }
                        }
                        else
                        {
                            rowKey = "em_hfc";
                        }
                        break;
                    case 5:
                        if (ipccAggList.Is96Mapping)
                        {
                            switch ((short)rd["gas_id"])
                            {
                                case 61:
                                    rowKey = "em_pfc_cf4";
                                    doAddGasGWP = false;
                                    break;
                                case 62:
                                    rowKey = "em_pfc_c2f6";
                                    doAddGasGWP = false;
                                    break;
                                default:
                                    rowKey = "em_pfc_other";
                                    break;
                            }
                        }
                        else
                        {
                            rowKey = "em_pfc";
                        }
                        break;
                    case 7:
                        rowKey = "em_sf6";
                        // SF6 is added as CO2 equivalent under the newer mapping and in plain Gg
                        // under the 96 mapping.
                        doAddGasGWP = !ipccAggList.Is96Mapping;
                        break;
                    case 6:
                        // Group 6 gases are kept in Gg; an id outside 68 to 71 leaves rowKey empty
                        // and is skipped.
                        doAddGasGWP = false;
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
                    default:
                        // Any other group falls into em_ohg1 and takes the GWP path.
                        rowKey = "em_ohg1";
                        break;
                }
                // Skips gases whose target column is absent from the summary table, including the
                // empty key.
                if (!row.Table.Columns.Contains(rowKey))
                    return;
                Emission em = new Emission((short)rd["gas_id"], q, (byte)Emission.EmissionUnits.Unit_Gg);
                if (doAddGasGWP)
                {
                    if (ShrItems.GwpType.HasGwpValue((short)rd["gas_id"]))
                    {
                        // Adds to the running cell value, reading an empty cell as 0, because
                        // several gases can map to the same column.
                        row[rowKey] = Utilities.Convert2DoubleOrDefault(row[rowKey], 0.0) + em.ToGgCO2Equivalent((short)rd["gas_id"]).Value;
                    }
                    else if (!ipccAggList.Is96Mapping)
                    {
                        // Gases without a GWP value cannot be converted, so they are collected in
                        // em_ohg2 in Gg instead of the group column.
                        row["em_ohg2"] = Utilities.Convert2DoubleOrDefault(row["em_ohg2"], 0.0) + em.ToGg().Value;
                    }
                }
                else
                {
                    row[rowKey] = Utilities.Convert2DoubleOrDefault(row[rowKey], 0.0) + em.ToGg().Value;
                }
            });
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }
        /// <summary>
        /// Only gas 1 may have a captured value entered; for every other gas, only the reduced cell
        /// stays editable.
        /// </summary>
        protected override void OnNewTimeseriesCell(ITimeseriesCell tsCell, IDataRecord rd)
        {
            if (tsCell.Parameter.DbColumnName == "captured")
            {
                if ((short)rd["gas_id"] != 1) // CO2
                    tsCell.IsEditable = false;
            }
        }
        /// <summary>
        /// Under tier 2 of "2.G.2.b", every gas but 72 is kept out of the grid's row identifiers;
        /// in all other cases the base class decides.
        /// </summary>
        protected override bool OnBeforeNewRowIdentifierRow(IDataRecord rd)
        {
            if (ShrItems.IpccCategory.IpccCode == "2.G.2.b" && ShrItems.IpccCategory.CurrentTier.Id == 2)
            {
                if ((short)rd["gas_id"] != 72)
                    return false;
            }
            return base.OnBeforeNewRowIdentifierRow(rd);
        }
        #endregion AWorksheet Members

        #region private methods

        /// <summary>
        /// Returns true once any row exists for the current inventory, country and category. It
        /// queries the fixed table name worksheet_reduction, not WorksheetName.
        /// </summary>
        private bool DataInitialized()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "SELECT COUNT(*) FROM worksheet_reduction WHERE ";
            strSQL += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";
            cmd.CommandText = strSQL;

            int count = Utilities.Convert2Int32OrDefault(CmdExecutor.executeScalar(cmd), 0);

            return (count > 0);
        }

        /// <summary>
        /// Inserts one row per distinct gas that ipcc_gas_ass links to the current category, with
        /// all values NULL. If the category has no linked gases, nothing is inserted and
        /// DataInitialized stays false, so this runs again on the next fill.
        /// </summary>
        private void InitializeData()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "INSERT INTO worksheet_reduction (inventory_id, country_code, ipcc_code, gas_id, captured, reduced, documentation) ";
            strSQL += "SELECT DISTINCT " + ShrItems.CurrentInventory.InventoryId.ToString() + ", '" + ShrItems.Country.Code + "', ";
            strSQL += "'" + ShrItems.IpccCategory.IpccCode + "', gas_id, NULL, NULL, NULL ";
            strSQL += "FROM ipcc_gas_ass WHERE ";
            strSQL += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";
            cmd.CommandText = strSQL;

            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Parses with invariant culture and returns the round-trip "R" form; anything unparsable
        /// gives "NULL". For example, "1.5E-3" gives "0.0015". "1,5" gives "NULL", because
        /// NumberStyles.Float does not allow a thousands separator.
        /// </summary>
        private static string ToQueryNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number.ToString("R", CultureInfo.InvariantCulture);
            return "NULL";
        }

        /// <summary>
        /// Column label of the form "text (text)", built from getText(1708) and getText(158).
        /// </summary>
        private string Captured
        {
            get
            {
                return string.Format("{0} ({1})", getText(1708), getText(158));
            }
        }

        /// <summary>
        /// Same label form as Captured, using getText(1709) for the first part.
        /// </summary>
        private string Reduced
        {
            get
            {
                return string.Format("{0} ({1})", getText(1709), getText(158));
            }
        }
        #endregion private methods

        #region IListUsedGases Members

        /// <summary>
        /// Lists gases of the given inventory and category that have a captured or reduced value,
        /// for the current country. Under tier 2 of "2.G.2.b", only gas 72 can appear.
        /// </summary>
        public IList<Gas> GetUsedGasesList(Inventory inventory, IpccCategory ipccCategory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;
            IList<Gas> gasList = new List<Gas>();

            strSQL = "SELECT gas_id FROM " + WorksheetName + " WHERE ";
            strSQL += "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
            strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "ipcc_code = '" + ipccCategory.IpccCode + "' AND ";
            strSQL += "(captured IS NOT NULL OR reduced IS NOT NULL)";
            if (ipccCategory.IpccCode == "2.G.2.b" && ipccCategory.CurrentTier.Id == 2)
                    strSQL += " AND gas_id = 72";
            cmd.CommandText = strSQL;

            CmdExecutor.executeReader(cmd, rd =>
            {
                gasList.Add(Managers.MngGas.GetItem((short)rd["gas_id"]));
            });

            return gasList;
        }

        #endregion

        #region IEmissionReduction Members

        /// <summary>
        /// Returns one EmissionReduction per gas row, including rows whose values are both NULL,
        /// each built from the reader row in Gg. Under tier 2 of "2.G.2.b", only gas 72 is
        /// returned.
        /// </summary>
        public IList<EmissionReduction> GetEmissionReductionList(Inventory inventory, Country country, IpccCategory ipccCategory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;
            IList<EmissionReduction> list = new List<EmissionReduction>();

            strSQL = "SELECT gas_id, captured, reduced FROM worksheet_reduction WHERE ";
            strSQL += "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
            strSQL += "country_code = '" + country.Code + "' AND ";
            strSQL += "ipcc_code = '" + ipccCategory.IpccCode + "'";
            if (ipccCategory.IpccCode == "2.G.2.b" && ipccCategory.CurrentTier.Id == 2)
                    strSQL += " AND gas_id = 72";
            cmd.CommandText = strSQL;

            CmdExecutor.executeReader(cmd, rd =>
            {
                EmissionReduction er = new EmissionReduction(rd, (byte)Emission.EmissionUnits.Unit_Gg);
                list.Add(er);
            });

            return list;
        }

        /// <summary>
        /// Returns null for a gas excluded by the tier-2 rule or when no row matches. If several
        /// rows match, the last one read is returned.
        /// </summary>
        public EmissionReduction GetEmissionReduction(Inventory inventory, Country country, IpccCategory ipccCategory, Gas gas)
        {
            if (ipccCategory.IpccCode == "2.G.2.b" && ipccCategory.CurrentTier.Id == 2 && gas.Id != 72)
                    return null;

            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "SELECT gas_id, captured, reduced FROM worksheet_reduction WHERE ";
            strSQL += "inventory_id = " + inventory.InventoryId.ToString() + " AND ";
            strSQL += "country_code = '" + country.Code + "' AND ";
            strSQL += "ipcc_code = '" + ipccCategory.IpccCode + "' AND ";
            strSQL += "gas_id = " + gas.Id.ToString();
            cmd.CommandText = strSQL;

            EmissionReduction er = null;
            CmdExecutor.executeReader(cmd, rd =>
            {
                er = new EmissionReduction(rd, (byte)Emission.EmissionUnits.Unit_Gg);
            });

            return er;
        }

        #endregion
    }
}
