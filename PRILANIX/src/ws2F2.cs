/*
 * Keeps a per-gas worksheet of closed-cell and open-cell foam consumption and turns it into
 * emissions from a first-year loss plus a yearly loss from an accumulated bank. FillWorksheetData
 * loads the gas settings into the shared gasData field, fills two per-year InterpolationDictionary
 * caches from the database, and builds one grid row per year from the introduction year to the end
 * year. SaveIpccDataTable writes grid edits back through AddRow, ModifyRow and DeleteRow, then
 * refills the grid. ComputeEmissions, AddEmissions and the uncertainty table reuse the same cached
 * gasData and interpolations. The XML and Excel methods move the same columns in and out of the
 * worksheet table.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using System.Xml;
using Infragistics.Excel;

namespace PRILANIX
{
    class ws2F2 : AWorksheet
    {
        /// <summary>
        /// Settings of the gas now loaded: introduction year and the two emission factors.
        /// FillWorksheetData, ComputeEmissions and the bank helpers all read it.
        /// ImportExcelWorkbook sets it to null so the next ComputeEmissions call reloads it.
        /// </summary>
        private Gas2F2Data gasData;
        /// <summary>
        /// Per-year closed-cell consumption, filled by Compute. Every emission and bank figure in
        /// this class is derived from it.
        /// </summary>
        private InterpolationDictionary cInterpolatedData;
        /// <summary>
        /// Per-year open-cell consumption. It feeds only the c_open and c_open_ip grid columns and
        /// is not used in emissions.
        /// </summary>
        private InterpolationDictionary oInterpolatedData;

        private Spirit.TranslationManager.ITranslator Translator = Program.Translator;

        public ws2F2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
            cInterpolatedData = new InterpolationDictionary(CellFoamTypes.Closed);
            oInterpolatedData = new InterpolationDictionary(CellFoamTypes.Open);
        }

        /// <summary>
        /// These four overrides do nothing for this worksheet; its grid is built entirely in
        /// FillWorksheetData.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory) { }
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) { }
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) { }
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory) { }

        /// <summary>
        /// Rebuilds the grid schema from nothing. The *_ip, emission and bank columns default to 0
        /// so a new row holds numbers before any value is computed. The notation key columns reject
        /// null and default to an empty string, and AddRow and ModifyRow write that string straight
        /// into quoted SQL.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn column = null;

            column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("year", System.Type.GetType("System.Int16"));
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("c_closed", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("c_closed_ip", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            column.DefaultValue = 0;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("em_closed_first_year", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            column.DefaultValue = 0;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("em_closed_bank", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            column.DefaultValue = 0;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("closed_bank", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            column.DefaultValue = 0;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("c_open", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("c_open_ip", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            column.DefaultValue = 0;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("documentation", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("a_nk", System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("e_nk", System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Clears the grid and reloads the gas settings for the selected country, category and gas.
        /// It returns an empty grid when no introduction year is set. Otherwise it computes both
        /// interpolations and adds one row per year from the introduction year through the end
        /// year.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            gasData = new Gas2F2Data(ShrItems.Country, ShrItems.IpccCategory, ShrItems.Gas);

            // Without an introduction year there is no first year for the loop or for the bank
            // sums, so the grid stays empty.
            if (gasData.IntroYear == null)
            {
                return;
            }

            // Both caches must be rebuilt before the loop, because the indexer below needs an
            // entry for every year in the range.
            cInterpolatedData.Compute(gasData);
            oInterpolatedData.Compute(gasData);

            try
            {
                DataRow row = null;
                for (short inventoryYear = gasData.IntroYear.Value; inventoryYear <= ShrItems.YearEnd; inventoryYear++)
                {
                    row = ipccDataTable.NewRow();
                    // The record id is copied even when no value is known. ModifyRow can then
                    // update an existing record, and falls back to an insert when the id matches
                    // nothing.
                    row["record_id"] = cInterpolatedData[inventoryYear].RecordId;
                    row["year"] = inventoryYear;
                    // Raw columns are filled only for years that have a stored value, so
                    // interpolated years show an empty entry cell and only a value in the *_ip
                    // column.
                    if (cInterpolatedData[inventoryYear].ValueKnown)
                    {
                        row["c_closed"] = cInterpolatedData[inventoryYear].Value;
                        row["a_nk"] = cInterpolatedData[inventoryYear].NotationKey;
                        row["documentation"] = cInterpolatedData[inventoryYear].Documentation;
                    }
                    if (oInterpolatedData[inventoryYear].ValueKnown)
                    {
                        row["c_open"] = oInterpolatedData[inventoryYear].Value;
                    }
                    row["c_closed_ip"] = cInterpolatedData.GetValue(inventoryYear);
                    row["c_open_ip"] = oInterpolatedData.GetValue(inventoryYear);
                    if (row["c_closed_ip"] != DBNull.Value)
                    {
                        // First-year loss as a percentage of that year's consumption. For example,
                        // 100 with a first-year factor of 10 gives 100 × 10 / 100 = 10.
                        row["em_closed_first_year"] = ((double)row["c_closed_ip"]) * gasData.EmissionFactorFirstYear / 100.0;
                    }
                    row["em_closed_bank"] = ComputeEmissionFromBank(inventoryYear, ShrItems.IpccCategory.IpccCode, ShrItems.Gas.Id);
                    row["closed_bank"] = ComputeBank(inventoryYear, ShrItems.IpccCategory.IpccCode, ShrItems.Gas.Id);
                    ipccDataTable.Rows.Add(row);
                }
                // Marks the freshly built rows unchanged, so only later user edits reach
                // SaveIpccDataTable as Added, Modified or Deleted.
                ipccDataTable.AcceptChanges();
            }
            catch (Exception excep)
            {
                throw excep;
            }
        }

        /// <summary>
        /// Inserts a new grid row as a worksheet record. A row with neither closed nor open
        /// consumption is not stored.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            if (row["c_closed"] == DBNull.Value && row["c_open"] == DBNull.Value)
            {
                return;
            }

            string sql = "";
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();

            sql = "INSERT INTO " + WorksheetName + " ([year], ipcc_code, gas_id, consumption_closed, ";
            sql += "consumption_open, a_nk, e_nk, documentation) VALUES (";
            sql += row["year"].ToString() + ", '" + ShrItems.IpccCategory.IpccCode + "', ";
            sql += ShrItems.Gas.Id.ToString() + ", ";
            sql += Utilities.FormatNumberToQueryValue(row["c_closed"]) + ", ";
            sql += Utilities.FormatNumberToQueryValue(row["c_open"]) + ", ";
            sql += "'" + row["a_nk"].ToString() + "', '" + row["e_nk"].ToString() + "', ";
            sql += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);

            // The new id is taken as the largest record_id in the table and written back to the
            // row. Later ModifyRow and DeleteRow calls then target this record.
            sql = "SELECT MAX(record_id) FROM " + WorksheetName ;
            cmd.CommandText = sql;
            row["record_id"] = (int)CmdExecutor.executeScalar(cmd);
        }

        /// <summary>
        /// Writes an edited row by its record_id. A row whose two consumption values are both
        /// cleared is deleted instead. When the update matches no record, for example a year that
        /// had only an interpolated value, the row is inserted through AddRow.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            if (row["c_closed"] == DBNull.Value && row["c_open"] == DBNull.Value)
            {
                DeleteRow(row);
                return;
            }

            string sql = "";
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();

            sql = "UPDATE " + WorksheetName + " SET ";
            if (row["c_closed"] == DBNull.Value)
            {
                sql += "consumption_closed = NULL, ";
            }
            else
            {
                sql += "consumption_closed = " + Utilities.ToCultureInvariantString(row["c_closed"]) + ", ";
            }

            if (row["c_open"] == DBNull.Value)
            {
                sql += "consumption_open = NULL, ";
            }
            else
            {
                sql += "consumption_open = " + Utilities.ToCultureInvariantString(row["c_open"]) + ", ";
            }
            
            sql += "a_nk = '" + row["a_nk"].ToString() + "', ";
            sql += "e_nk = '" + row["e_nk"].ToString() + "', ";
            if (row["documentation"] == DBNull.Value)
            {
                sql += "documentation = NULL ";
            }
            else
            {
                // Apostrophes in documentation are turned into backticks so the quoted SQL literal
                // is not closed early.
                sql += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";
            }
            sql += "WHERE record_id = " + row["record_id"].ToString();
            cmd.CommandText = sql;

            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                AddRow(row);
            }
        }

        /// <summary>
        /// Deletes by the row's original record_id, because a row in the Deleted state throws when
        /// its current values are read.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            string sql = "";
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();

            sql = "DELETE FROM " + WorksheetName + " WHERE ";
            sql += "record_id = " + row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = sql;

            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Sends each Added, Deleted or Modified row to its handler, then accepts the changes.
        /// Deleted rows stay in the collection until AcceptChanges, so the loop can enumerate them.
        /// When anything was sent, the grid is rebuilt so interpolations, emissions and bank values
        /// reflect the saved data.
        /// </summary>
        public override void SaveIpccDataTable(IpccDataTable ipccDataTable)
        {
            string sql = string.Empty;
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            bool refresh = false;

            foreach (DataRow row in ipccDataTable.Rows)
            {
                switch (row.RowState)
                {
                    case DataRowState.Added:
                        AddRow(row);
                        refresh = true;
                        break;
                    case DataRowState.Deleted:
                        DeleteRow(row);
                        refresh = true;
                        break;
                    case DataRowState.Modified:
                        ModifyRow(row);
                        refresh = true;
                        break;
                }
            }

            ipccDataTable.AcceptChanges();

            if (refresh)
            {
                FillWorksheetData(ipccDataTable);
            }
        }

        /// <summary>
        /// The worksheet has no separate emission factor table, so these two overrides are empty.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable) { }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param) { }

        /// <summary>
        /// Returns emissions in tonnes for one year. The result is the first-year loss of that
        /// year's closed-cell consumption plus the bank loss, summed once for each code in the
        /// list. It returns 0 t when the gas has no introduction year.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // Reloads and recomputes only when the cached data belongs to another gas or country.
            // Repeated calls for the same gas, as AddEmissions and the uncertainty table make,
            // reuse the interpolations.
            if (gasData == null || gasData.Gas.Id != gasId || gasData.Country.Code != ShrItems.Country.Code)
            {
                gasData = new Gas2F2Data(ShrItems.Country, Managers.MngIpccCategory.GetItem("2.F.2"), Managers.MngGas.GetItem(gasId));
                cInterpolatedData.Compute(gasData);
                oInterpolatedData.Compute(gasData);
            }

            if (gasData.IntroYear == null)
            {
                return new Emission(gasId, 0, "t");
            }

            try
            {
                double result = 0;
                foreach (string ipccCode in ipccCodeList)
                {
                    // Worked example: consumption 100 and first-year factor 10 give 10. With the
                    // bank loss computed as 7.65 (see ComputeEmissionFromBank), the total is 17.65
                    // t.
                    double firstYearEmission = cInterpolatedData.GetValue(inventoryYear) * gasData.EmissionFactorFirstYear / 100.0;
                    double otherBankEmission = ComputeEmissionFromBank(inventoryYear, ipccCode, gasId);
                    result += firstYearEmission + otherBankEmission;
                }
                Emission emission = new Emission(gasId, result, "t");
                return emission;
            }
            catch (Exception excep)
            {
                throw excep;
            }
        }

        /// <summary>
        /// Adds this worksheet's emissions to one aggregate row. It reads each gas and category
        /// linked to the worksheet within the aggregate list and picks the target column from the
        /// gas group. Under the 96 mapping, some gas ids get their own column in Gg, and the others
        /// go to an "other" column in Gg CO2 equivalent.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();

            string query = "SELECT a.gas_id, b.gas_group_id, a.ipcc_code ";
            query += "FROM ipcc_gas_ass a, gas b WHERE ";
            query += "b.gas_id = a.gas_id AND ";
            query += "a.worksheet = '" + WorksheetName + "' AND ";
            query += "a.ipcc_code IN (" + ipccAggList.Query + ")";
            string colKey = "";

            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, rd =>
                {
                    short gasGroupId = (short)rd["gas_group_id"];
                    short gasId = (short)rd["gas_id"];
                    string ipccCode = (string)rd["ipcc_code"];
                    // Gases routed to their own column keep a mass value. Every other gas is
                    // converted with its GWP.
                    bool isCO2Equivalent = true;

                    colKey = "";

                    switch (gasGroupId)
                    {
                        case 3: // hfc
                            if (ipccAggList.Is96Mapping)
                            {                          
                                switch (gasId)
                                {
                                    case 36:
                                        colKey = "em_hfc_23";
                                        isCO2Equivalent = false;
                                        break;
                                    case 41:
                                        colKey = "em_hfc_134";
                                        isCO2Equivalent = false;
                                        break;
                                    default:
                                        colKey = "em_hfc_other";
                                        break;
                                }
                            }
                            else
                            {
                                colKey = "em_hfc";
                            }
                            break;
                        case 5: // pfc
                            if (ipccAggList.Is96Mapping)
                            {
                                switch (gasId)
                                {
                                    case 61:
                                        colKey = "em_pfc_cf4";
                                        isCO2Equivalent = false;
                                        break;
                                    case 62:
                                        colKey = "em_pfc_c2f6";
                                        isCO2Equivalent = false;
                                        break;
                                    default:
                                        colKey = "em_pfc_other";
                                        break;
                                }
                            }
                            else
                            {
                                colKey = "em_pfc";
                            }
                            break;
                        default:
                            colKey = "";
                            break;
                    }
                    // When the key names no column of the row's table, including the empty key of
                    // other gas groups, this record adds nothing.
                    if (!row.Table.Columns.Contains(colKey))
                    {
                        return;
                    }
                    if (isCO2Equivalent)
                    {
                        // Gases with a GWP value are added as CO2 equivalent. Outside the 96
                        // mapping, gases without one go into em_ohg2 as plain Gg, and under the 96
                        // mapping they are not added. The target columns must already hold a
                        // double, because the value is cast before adding.
                        if (ShrItems.GwpType.HasGwpValue(gasId))
                        {
                            row[colKey] = (double)row[colKey] + ComputeEmissions(year, new ArrayList() { ipccCode }, gasId).ToGgCO2Equivalent(gasId).Value;
                        }
                        else if (!ipccAggList.Is96Mapping)
                        {
                            row["em_ohg2"] = (double)row["em_ohg2"] + ComputeEmissions(year, new ArrayList() { ipccCode }, gasId).ToGg().Value;
                        }
                    }
                    else
                    {
                        row[colKey] = (double)row[colKey] + ComputeEmissions(year, new ArrayList() { ipccCode }, gasId).ToGg().Value;
                    }
                });
        }

        /// <summary>
        /// Returns the activity entries for one year and category. All closed-cell entries come
        /// first, one per gas record, then all open-cell entries. Both use the same joins, so each
        /// record yields two activities, and an entry may carry a null activity.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();

            //closed cell foam
            string sql = "SELECT (g.name + ' Closed Cell Foam Consumption') AS description, ws.consumption_closed AS activity, ";
            sql += "ipccws.activity_unit_id, ws.a_nk ";
            sql += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, gas g ";
            sql += "WHERE ";
            sql += "g.gas_id = ws.gas_id AND ";
            sql += "ws.[year] = " + inventoryYear.ToString() + " AND ";
            sql += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            sql += "ipccws.ipcc_code = ws.ipcc_code AND ";
            sql += "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = sql;
            CmdExecutor.executeReader(cmd, data => actList.Add(new Activity(data)));

            //open cell foam
            sql = "SELECT (g.name + ' Open Cell Foam Consumption') AS description, ws.consumption_open AS activity, ";
            sql += "ipccws.activity_unit_id, ws.a_nk ";
            sql += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, gas g ";
            sql += "WHERE ";
            sql += "g.gas_id = ws.gas_id AND ";
            sql += "ws.[year] = " + inventoryYear.ToString() + " AND ";
            sql += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            sql += "ipccws.ipcc_code = ws.ipcc_code AND ";
            sql += "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = sql;
            CmdExecutor.executeReader(cmd, data => actList.Add(new Activity(data)));

            return actList;
        }

        /// <summary>
        /// Builds one uncertainty row per category and gas pair. Records are read ordered by
        /// category order and then gas, so all records of a pair arrive together. A row is flushed
        /// each time the pair changes, and the last pair is flushed after the reader finishes.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();

            string query = "SELECT a.record_id, a.[year], a.ipcc_code, a.gas_id, ";
            query += "b.ipcc_name, b.ipcc_ord, c.formulae ";
            query += "FROM " + WorksheetName + " a, prilanix b, gas c WHERE ";
            query += "a.[year] IN (" + yearBase.ToString() + ", " + yearT.ToString() + ") AND ";
            query += "b.ipcc_code = a.ipcc_code AND ";
            query += "c.gas_id = a.gas_id ";
            query += "ORDER BY b.ipcc_ord, a.gas_id";

            cmd.CommandText = query;
            string category = "", old_ipcc_code = "";
            short old_gas_id = -1;
            string gas = "";
            double em_base_year = 0.0, em_year_t = 0.0;
            DataRow row = null;

            CmdExecutor.executeReader(cmd, rd =>
            {
                // A change of gas or category closes the pair collected so far. The check on an
                // empty category skips this on the first record, when nothing has been collected
                // yet.
                if (old_gas_id != (short)rd["gas_id"] || old_ipcc_code != (string)rd["ipcc_code"])
                {
                    if (category != "")
                    {
                        row = uaDataTable.NewRow();
                        row["category"] = category;
                        row["gas"] = gas;
                        row["em_base_year"] = em_base_year;
                        row["em_year_t"] = em_year_t;
                        row["ipcc_code"] = old_ipcc_code;
                        row["gas_id"] = old_gas_id;
                        row["worksheet"] = WorksheetName;
                        uaDataTable.Rows.Add(row);
                    }
                    category = (string)rd["ipcc_code"] + " - " + (string)rd["ipcc_name"];
                    gas = (string)rd["formulae"];
                    em_base_year = 0.0;
                    em_year_t = 0.0;
                    old_ipcc_code = (string)rd["ipcc_code"];
                    old_gas_id = (short)rd["gas_id"];
                }
                // Each record of the base year adds that year's emission. Any other record adds
                // the year-T emission. When yearBase equals yearT, every record counts toward the
                // base year.
                if ((short)rd["year"] == Convert.ToInt16(yearBase))
                {
                    em_base_year += ComputeEmissions(yearBase, new ArrayList() { old_ipcc_code }, old_gas_id).ToGgCO2Equivalent(old_gas_id).Value;
                }
                else
                {
                    em_year_t += ComputeEmissions(yearT, new ArrayList() { old_ipcc_code }, old_gas_id).ToGgCO2Equivalent(old_gas_id).Value;
                }
            });
            if (category != "")
            {
                row = uaDataTable.NewRow();
                row["category"] = category;
                row["gas"] = gas;
                row["em_base_year"] = em_base_year;
                row["em_year_t"] = em_year_t;
                row["ipcc_code"] = old_ipcc_code;
                row["gas_id"] = old_gas_id;
                row["worksheet"] = WorksheetName;
                uaDataTable.Rows.Add(row);
            }
        }

        /// <summary>
        /// Writes one record element per stored year of the category. A missing value is marked
        /// with xsi:nil instead of being omitted. SaveXmlRecord reads the child elements in this
        /// exact order, so their order must stay the same on both sides.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();

            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string query = "SELECT [year], gas_id, consumption_closed, consumption_open, a_nk, e_nk, documentation ";
            query += "FROM " + WorksheetName + " WHERE ";
            query += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, rd =>
            {
                // Records with neither consumption value are not exported, matching AddRow, which
                // never stores them.
                if (rd["consumption_closed"] == DBNull.Value && rd["consumption_open"] == DBNull.Value)
                {
                    return;
                }

                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                XmlElement xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2F2");

                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("year");
                xmlDataElement.InnerText = rd["year"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("consumptionClosed");
                if (rd["consumption_closed"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["consumption_closed"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("consumptionOpen");
                if (rd["consumption_open"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["consumption_open"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlWorksheetElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads one exported record forward with ReadToFollowing and inserts it. Element order
        /// must match FillXmlWorksheetData. Records whose category is not in the list are skipped
        /// before the callback runs.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();

            xmlRecord.ReadToFollowing("ipccCode");
            string ipcc_code = string.Empty;
            ipcc_code = xmlRecord.ReadString();

            if (!ipccList.Contains(ipcc_code))
            {
                return;
            }

            handleIpccCode(ipcc_code);

            // From here the code is kept only as a quoted SQL literal.
            ipcc_code = "'" + ipcc_code + "'";

            xmlRecord.ReadToFollowing("year");
            // Year and gas id are parsed as Int16 and printed again with the invariant culture, so
            // a non-numeric or out-of-range value throws before any SQL is run.
            string year = Int16.Parse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            xmlRecord.ReadToFollowing("gasId");
            string gasId = Int16.Parse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            xmlRecord.ReadToFollowing("consumptionClosed");
            string c_closed = string.Empty;
            // Matches the attribute by its prefixed name, so a nil value is recognised only when
            // the document uses the xsi prefix.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                c_closed = "NULL";
            }
            else
            {
                // Numbers are parsed with the invariant culture and written with the round-trip
                // "R" format, so the stored double equals the exported one.
                c_closed = Double.Parse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            }

            xmlRecord.ReadToFollowing("consumptionOpen");
            string c_open = string.Empty;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                c_open = "NULL";
            }
            else
            {
                c_open = Double.Parse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            // Doubling apostrophes keeps a notation key such as O'x a single SQL string literal.
            string a_nk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string e_nk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("documentation");
            string doc = string.Empty;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                doc = "NULL";
            }
            else
            {
                doc = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            string sql = "";
            sql = "INSERT INTO " + WorksheetName + " ([year], ipcc_code, gas_id, ";
            sql += "consumption_closed, consumption_open, a_nk, e_nk, documentation) VALUES (";
            sql += year + ", ";
            sql += ipcc_code + ", " + gasId + ", " + c_closed + ", " + c_open + ", ";
            sql += a_nk + ", " + e_nk + ", ";
            sql += doc + ")";

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Removes every worksheet record of the category.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string query = "DELETE FROM " + WorksheetName + " WHERE ";
            query += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Bank at the end of a year: this year's closed-cell consumption, minus its first-year
        /// loss and the bank loss, plus the previous year's bank. Each call recurses down to the
        /// introduction year. Worked example with factors 10 and 4.5 and consumption 100 then 50:
        /// the first year gives 100 − 10 − 4.5 + 0 = 85.5, and the second gives 50 − 5 − 6.75 +
        /// 85.5 = 123.75.
        /// </summary>
        private double ComputeBank(short inventoryYear, string ipccCode, short gasId)
        {
            if (gasData.IntroYear == null)
            {
                return 0;
            }

            double result = 0;
            double c = cInterpolatedData.GetValue(inventoryYear);
            double bankEmFirstYear = c * gasData.EmissionFactorFirstYear / 100.0;
            double bankEmOtherYears = ComputeEmissionFromBank(inventoryYear, ipccCode, gasId);
            double lastYearBank = 0;

            // The recursion stops at the introduction year, which has no earlier bank.
            if (inventoryYear > gasData.IntroYear.Value)
            {
                lastYearBank = ComputeBank((short)(inventoryYear - 1), ipccCode, gasId);
            }

            result = c - bankEmFirstYear - bankEmOtherYears + lastYearBank;

            return result;
        }

        /// <summary>
        /// Bank loss for a year: the other-year factor, as a percent, of all closed-cell
        /// consumption from the introduction year through the given year inclusive. Worked example:
        /// 100, 50 and 20 with a factor of 4.5 give 170 × 4.5 / 100 = 7.65.
        /// </summary>
        private double ComputeEmissionFromBank(short inventoryYear, string ipccCode, short gasId)
        {
            if (gasData.IntroYear == null)
            {
                return 0;
            }

            double result = 0;

            for (short year = gasData.IntroYear.Value; year <= inventoryYear; year++)
            {
                result += cInterpolatedData.GetValue(year);
            }

            result = result * gasData.EmissionFactorOtherYear / 100.0;

            return result;
        }

        /// <summary>
        /// Checks a workbook before import and stops at the first failure, reporting it as a failed
        /// validation. It requires Data and Calc sheets, a closed-cell foam consumption label in
        /// the Calc sheet, a row for the current country, and the inventory year in the first Data
        /// cell. A successful check raises the event with default arguments.
        /// </summary>
        public override void ValidateExcelWorkbook(Workbook workbook)
        {
            if (workbook == null)
            {
                OnValidation(new ExcelWorkbookValidateEventArgs(getText(1166), false));
                return;
            }
            if (!workbook.Worksheets.Exists("Data"))
            {
                OnValidation(new ExcelWorkbookValidateEventArgs(getText(1596), false));
                return;
            }
            if (!workbook.Worksheets.Exists("Calc"))
            {
                OnValidation(new ExcelWorkbookValidateEventArgs(getText(1600), false));
                return;
            }
            // The label test ignores case and accepts any cell text that contains the phrase.
            if (workbook.Worksheets["Calc"].Rows[2].Cells[0].Value == null ||
                !(workbook.Worksheets["Calc"].Rows[2].Cells[0].Value).ToString().ToLower().Contains("closed cell foam consumption"))
            {
                string strMsg = string.Format("{1}{0}{2}: {3}{0}{4}: {5}",
                    Environment.NewLine,
                    getText(1601), getText(1602),
                    Utilities.FormatStringToQueryValue(workbook.Worksheets["Calc"].Rows[0].Cells[1].Value, "NULL"),
                    getText(1603), "closed cell foam consumption");
                OnValidation(new ExcelWorkbookValidateEventArgs(strMsg, false));
                return;
            }
            if (getCountryRowIndex(workbook.Worksheets["Data"]) == -1)
            {
                OnValidation(new ExcelWorkbookValidateEventArgs(string.Format("{0}: {1}", getText(1604), ShrItems.Country.Name), false));
                return;
            }
            if ((workbook.Worksheets["Data"].Rows[0].Cells[0].Value == null) ||
                (Utilities.Convert2Int16OrDefault(workbook.Worksheets["Data"].Rows[0].Cells[0].Value, 0) != ShrItems.CurrentInventory.Year))
            {
                OnValidation(new ExcelWorkbookValidateEventArgs(
                    string.Format("{0}: {1}", getText(1605),
                        Utilities.Convert2Int16OrDefault(workbook.Worksheets["Data"].Rows[0].Cells[0].Value, 0)), false));
                return;
            }
            OnValidation(new ExcelWorkbookValidateEventArgs());
        }

        /// <summary>
        /// Scans the first column of the sheet from row index 3 until it reaches an empty cell. It
        /// returns the first row whose trimmed text matches the current country name, ignoring
        /// case, or -1 when none matches.
        /// </summary>
        private int getCountryRowIndex(Infragistics.Excel.Worksheet sheet)
        {
            int rowIndex = 3;
            int resultIndex = -1;
            while (sheet.Rows[rowIndex].Cells[0].Value != null)
            {
                if (sheet.Rows[rowIndex].Cells[0].Value.ToString().Trim().ToLower() == ShrItems.Country.Name.ToLower())
                {
                    resultIndex = rowIndex;
                    break;
                }
                rowIndex++;
            }
            return resultIndex;
        }

        /// <summary>
        /// Imports the country's row of the Data sheet after a cancellable before-begin event. Gas
        /// names are read from merged header cells in the first row. For each gas, the three
        /// columns from its header start hold open consumption, closed consumption and introduction
        /// year. Values are upserted for the current inventory year, and the introduction year is
        /// saved in the gas settings. Any exception ends in the import error event.
        /// </summary>
        public override void ImportExcelWorkbook(Infragistics.Excel.Workbook workbook)
        {
            string message = Program.Translator.getTextByID(1597);
            ExcelWorkbookImportBeforeBeginEventArgs beforeBeginEvent = new ExcelWorkbookImportBeforeBeginEventArgs(message);
            OnImportBeforeBegin(beforeBeginEvent);
            if (beforeBeginEvent.CancelImport)
            {
                OnImportCancel(new ExcelWorkbookImportCancelEventArgs(Program.Translator.getTextByID(1169)));
                return;
            }
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;
            try
            {
                workbook.SuspendCalculations();

                WorksheetCell currCell;
                Infragistics.Excel.Worksheet sheet = workbook.Worksheets["Data"];
                Dictionary<Gas, int> gasCol = new Dictionary<Gas, int>();
                WorksheetRow row = null;
                row = sheet.Rows[0];
                int cellIndex = 1;
                currCell = row.Cells[cellIndex];
                string prevCellValue = "";
                // Header cells are read left to right until one is not in a merged region or has
                // an empty value.
                while (currCell.AssociatedMergedCellsRegion != null &&
                    (currCell.AssociatedMergedCellsRegion.Value != null) && 
                    (currCell.AssociatedMergedCellsRegion.Value.ToString().Trim() != ""))
                {
                    // Every cell of a merged region returns the region's value, so only the first
                    // cell of each new name is recorded. That cell's index is the gas's first
                    // column. A gas named in two separate headers makes Add throw, which ends in
                    // the import error event.
                    if (currCell.AssociatedMergedCellsRegion.Value.ToString().Trim() != prevCellValue)
                    {
                        Gas gas = Managers.MngGas.GetItem("Name", currCell.AssociatedMergedCellsRegion.Value);
                        if (gas != null)
                        {
                            gasCol.Add(gas, cellIndex);
                        }
                        prevCellValue = currCell.AssociatedMergedCellsRegion.Value.ToString().Trim();
                    }
                    cellIndex++;
                    currCell = row.Cells[cellIndex];
                }

                if (gasCol.Count == 0)
                {
                    string err = Program.Translator.getTextByID(1189);
                    OnImportError(new ExcelWorkbookImportErrorEventArgs(err));
                    return;
                }

                OnImportBegin(new ExcelWorkbookImportBeginEventArgs(gasCol.Count));

                int rowIndex = getCountryRowIndex(sheet);
                int counter = 1;
                foreach (KeyValuePair<Gas, int> item in gasCol)
                {
                    OnImportProgressUpdate(new ExcelWorkbookImportProgressEventArgs(counter++, item.Key.Name));
                    sql = "UPDATE worksheet_2F2 SET ";
                    // Open consumption is in the gas's first column and closed consumption in the
                    // next, the reverse of the database column order.
                    sql += "consumption_open = " + Utilities.FormatNumberToQueryValue(sheet.Rows[rowIndex].Cells[item.Value].Value) + ", ";
                    sql += "consumption_closed = " + Utilities.FormatNumberToQueryValue(sheet.Rows[rowIndex].Cells[item.Value + 1].Value) + " ";
                    sql += "WHERE ";
                    sql += "year = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
                    sql += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                    sql += "gas_id = " + item.Key.Id.ToString();
                    cmd.CommandText = sql;

                    // When no record exists for this year, category and gas, the values are
                    // inserted with empty notation keys and no documentation.
                    if (CmdExecutor.executeNonQuery(cmd) == 0)
                    {
                        sql = "INSERT INTO worksheet_2F2 ([year], ipcc_code, gas_id, consumption_open, consumption_closed, a_nk, e_nk, documentation) VALUES (";
                        sql += ShrItems.CurrentInventory.Year.ToString() + ", '" + ShrItems.IpccCategory.IpccCode + "', " + item.Key.Id.ToString() + ", ";
                        sql += Utilities.FormatNumberToQueryValue(sheet.Rows[rowIndex].Cells[item.Value].Value) + ", ";
                        sql += Utilities.FormatNumberToQueryValue(sheet.Rows[rowIndex].Cells[item.Value + 1].Value) + ", ";
                        sql += "'', '', NULL)";
                        cmd.CommandText = sql;
                        CmdExecutor.executeNonQuery(cmd);
                    }

                    Gas2F2Data gasData = new Gas2F2Data(ShrItems.Country, ShrItems.IpccCategory, item.Key);
                    object val = sheet.Rows[rowIndex].Cells[item.Value + 2].Value;
                    short intVal;
                    // An empty or non-numeric intro year cell clears the stored introduction year,
                    // which leaves the gas with no emissions until one is set.
                    gasData.IntroYear = null;
                    if (val != null && val.ToString().Trim() != "" && (Int16.TryParse(val.ToString(), out intVal)))
                    {
                        gasData.IntroYear = intVal;
                    }
                    gasData.Save();
                }
                // Removes records left with no consumption at all, across the whole table,
                // matching the rule that AddRow never stores such rows.
                sql = "DELETE FROM " + WorksheetName + " WHERE consumption_closed IS NULL AND consumption_open IS NULL ";
                cmd.CommandText = sql;
                CmdExecutor.executeNonQuery(cmd);
                // Dropping the cache makes the next ComputeEmissions call reload the gas settings
                // that were just saved.
                gasData = null;
                OnImportFinish(new ExcelWorkbookImportFinishEventArgs(Program.Translator.getTextByID(1170)));
            }
            catch (Exception ex)
            {
                string error = Program.Translator.getTextByID(1171) + " " + ex.Message;
                OnImportError(new ExcelWorkbookImportErrorEventArgs(error));
            }
        }

        /// <summary>
        /// Column captions built from translated texts, one for each foam type.
        /// </summary>
        private string ConsumptionOpen { get { return string.Format("{0} (open cell foam) ({1})", getText(414), getText(261)); } }
        private string ConsumptionClosed { get { return string.Format("{0} (closed cell foam) ({1})", getText(414), getText(261)); } }

        /// <summary>
        /// Consumption of one foam type for one gas, keyed by year. Compute loads stored values and
        /// lets the entries fill in the years that have none.
        /// </summary>
        private class InterpolationDictionary : Dictionary<short, Interpolation2F2>
        {
            private ICommandFactory CmdFactory { get; set; }
            private CommandExecutor CmdExecutor { get; set; }

            public CellFoamTypes CellFoamType { get; set; }
            public Gas2F2Data GasData { get; set; }
            
            public InterpolationDictionary(CellFoamTypes cellFoamType)
            {
                CmdFactory = DatabaseManager.Instance.CommandFactory;
                CmdExecutor = DatabaseManager.Instance.CommandExecutor;

                CellFoamType = cellFoamType;
                GasData = null;
            }
            
            /// <summary>
            /// Years with no entry, such as years before the introduction year or any year before
            /// Compute has run, count as zero consumption.
            /// </summary>
            public double GetValue(short inventoryYear)
            {
                if (ContainsKey(inventoryYear))
                {
                    return this[inventoryYear].Value;
                }
                return 0.0;
            }

            /// <summary>
            /// Rebuilds the cache for a gas. It creates a linked entry for every year from the
            /// introduction year through the end year, loads stored values for those years, then
            /// recalculates entries until none is dirty. With no introduction year it returns
            /// before clearing, so the dictionary keeps what it held.
            /// </summary>
            public void Compute(Gas2F2Data gasData)
            {
                System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
                
                GasData = gasData;

                if (gasData.IntroYear == null)
                {
                    return;
                }

                Clear();

                for (short inventoryYear = gasData.IntroYear.Value; inventoryYear <= SharedItems.Instance.YearEnd; inventoryYear++)
                {
                    Interpolation2F2 interpolation = new Interpolation2F2();
                    interpolation.Year = inventoryYear;
                    // Years are added in ascending order, so whenever the dictionary is not empty
                    // the previous year is already present and can be linked both ways.
                    if (Count > 0)
                    {
                        interpolation.Previous = this[(short)(interpolation.Year - 1)];
                        this[(short)(interpolation.Year - 1)].Next = interpolation;
                    }
                    this.Add(interpolation.Year, interpolation);
                }

                string colName = "";
                switch (CellFoamType)
                {
                    case CellFoamTypes.Closed:
                        colName = "consumption_closed";
                        break;
                    case CellFoamTypes.Open:
                        colName = "consumption_open";
                        break;
                    default:
                        return;
                }

                string query = "SELECT record_id, [year], " + colName + ", a_nk, documentation ";
                query += "FROM worksheet_2F2 WHERE ";
                query += "gas_id = " + gasData.Gas.Id.ToString() + " ";
                query += "ORDER BY [year]";
                cmd.CommandText = query;

                CmdExecutor.executeReader(cmd, rd =>
                    {
                        short year = (short)rd["year"];
                        // Stored years outside the range built above are ignored.
                        if (!ContainsKey(year))
                        {
                            return;
                        }
                        this[year].RecordId = (int)rd["record_id"];
                        // Only a non-null stored value marks the year as known. The record id,
                        // notation key and documentation are kept even when the value is null.
                        if (rd[colName] != DBNull.Value)
                        {
                            this[year].ValueKnown = true;
                            this[year].Value = (double)rd[colName];
                        }
                        this[year].NotationKey = rd["a_nk"].ToString();
                        this[year].Documentation = Utilities.Convert2StringOrDefault(rd["documentation"], "");
                    });

                bool resultOk = true;
                // Each full pass recalculates every dirty entry. Passes repeat until one finds no
                // dirty entry, so changes that spread to linked neighbours are settled before
                // Compute returns.
                while (resultOk)
                {
                    resultOk = false;
                    foreach (Interpolation2F2 interpolation in this.Values)
                    {
                        if (interpolation.IsDirty)
                        {
                            interpolation.Recalculate();
                            resultOk = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses which consumption column an InterpolationDictionary reads. Any other value makes
        /// Compute stop after building the empty year entries.
        /// </summary>
        public enum CellFoamTypes
        {
            Open,
            Closed
        }
    }
}
