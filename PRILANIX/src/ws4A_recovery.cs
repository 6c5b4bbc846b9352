/*
 * Stores one methane recovery amount per year for the current country in worksheet_4A_recovery,
 * and passes it to the rest of the waste calculation. InitializeYears keeps the stored years
 * aligned with the span from the country's starting year in waste_parameters to ShrItems.YearEnd.
 * FillWorksheetData calls it before loading rows, and it adds the total methane generated, taken
 * from the ws4A_Calc worksheet, and the oxidation factor to each year. GetHWPMethanParameters
 * turns those rows into a per-year ratio. Row edits, XML imports and year initialisation reset the
 * ws4A_Results internal table so that results are rebuilt from the changed rows.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Collections;
using System.Globalization;

using System.Xml;

using Spirit.TranslationManager;

namespace PRILANIX
{
    class ws4A_Recovery: AWorksheetExt, IGasFlaredRecovered
    {
        public ws4A_Recovery(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        public enum RowType
        {
            BaseMCF,
            BaseDistrib,
            YearDistrib,
            Header
        }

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
        /// Both inventories are ignored because recovery rows are keyed only by country_code; the
        /// method only re-aligns the year rows of ShrItems.Country.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            InitializeYears(ShrItems.Country);

        }

        /// <summary>
        /// Works on the country passed in, not on ShrItems.Country.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory, Country country)
        {
            InitializeYears(country);
        }

        /// <summary>
        /// Column types must match the casts used elsewhere: year is Int16 because
        /// FillWorksheetData and GetHWPMethanParameters unbox it as Int16, and total and oxidised
        /// are Double for the (double) casts. record_id holds the database key that ModifyRow uses
        /// to find the row to update.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn col = null;

            col = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("year", System.Type.GetType("System.Int16"));
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("total", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            // Only recovery gets a default and refuses DBNull; total and oxidised may stay DBNull,
            // which GetHWPMethanParameters checks for.
            col = new DataColumn("recovery", System.Type.GetType("System.Double"));
            col.DefaultValue = 0.0;
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("oxidised", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("documentation", System.Type.GetType("System.String"));
            ipccDataTable.Columns.Add(col);
        }

        /// <summary>
        /// Does nothing; loading is done by the overload below, because the total column needs
        /// methane totals computed from WasteParameters.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {

        }
        /// <summary>
        /// Loads one row per stored year of the current country, in ascending year order. total is
        /// set only for years that the calculation worksheet returned and stays DBNull for the
        /// others. oxidised is the same OxidationFactor on every row.
        /// </summary>
        public void FillWorksheetData(IpccDataTable ipccDataTable, WasteParameters wasteParams)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = "";

            ws4A_Calc ws = WSManager.CreateWSByName("worksheet_4A_calc") as ws4A_Calc;
            if (ws == null)
            {
                // If the manager does not return a ws4A_Calc, the table is left as it was, without
                // being cleared.
                return;
            }
            IDictionary<short, double> totalMethaneGenerated = ws.GetTotalMethaneGeneratedList(wasteParams);
            // Runs before the query so that the rows read cover the full range from the starting
            // year to YearEnd, with rows outside that range already deleted.
            InitializeYears(ShrItems.Country);

            ipccDataTable.Clear();

            strSQL = "SELECT record_id, w_year, recovery, documentation FROM worksheet_4A_recovery WHERE ";
            strSQL += "country_code = ? ";
            strSQL += "ORDER BY w_year";
            cmd.CommandText = strSQL;
            AddParameter(cmd, ShrItems.Country.Code);
            CmdExecutor.executeReader(cmd, rd =>
            {
                System.Data.DataRow dr = ipccDataTable.NewRow();
                dr["record_id"] = rd["record_id"];
                dr["year"] = rd["w_year"];
                dr["recovery"] = rd["recovery"];
                // The year is unboxed as Int16 to match the short keys of the totals dictionary.
                if (totalMethaneGenerated.ContainsKey((Int16)dr["year"]))
                {
                    dr["total"] = totalMethaneGenerated[(Int16)dr["year"]];
                }
                dr["oxidised"] = wasteParams.OxidationFactor;
                dr["documentation"] = rd["documentation"];

                ipccDataTable.Rows.Add(dr);
            }
            );

            FillWorksheetRemark(ipccDataTable);
            // Marks every loaded row as Unchanged, so rows filled here do not show up in RowState
            // as added or modified.
            ipccDataTable.AcceptChanges();
        }

        public override void SaveIpccDataTable(IpccDataTable ipccDataTable)
        {
            base.SaveIpccDataTable(ipccDataTable, false);
        }

        /// <summary>
        /// Adding rows does nothing here. Rows of worksheet_4A_recovery are inserted by
        /// InitializeYears and SaveXmlRecord.
        /// </summary>
        protected override void AddRow(DataRow row)
        {

        }

        /// <summary>
        /// Writes back only recovery and documentation, finding the row by record_id, so the year
        /// and country of a row cannot change here. A null documentation is written as the NULL
        /// literal through the "NULL" fallback.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "UPDATE worksheet_4A_recovery SET ";
            strSQL += "recovery = " + Utilities.FormatNumberToQueryValue(row["recovery"]) + ", ";
            strSQL += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";

            strSQL += "WHERE ";
            strSQL += "record_id = " + row["record_id"].ToString();
            cmd.CommandText = strSQL;
            CmdExecutor.executeNonQuery(cmd);

            // The row is marked Unchanged only after the UPDATE has run.
            row.AcceptChanges();

            // The recovery-dependent ratios change, so the cached results table is reset.
            ws4A_Results.ResetInternalDataTable();
        }

        /// <summary>
        /// Deleting rows does nothing here. Rows are removed by InitializeYears (years out of
        /// range) and by ClearDatabaseTables.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {

        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {

        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {

        }

        /// <summary>
        /// Always reports zero emission in Gg for the requested gas. Recovery data reaches other
        /// code through GetHWPMethanParameters and GetCH4FlaredRecovered.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, Int16 gasId)
        {
            return new Emission(gasId, 0, "Gg");
        }

        /// <summary>
        /// Returns null, not an empty list, so callers must check for null.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {

            return null;
        }

        /// <summary>
        /// Appends one record element holding worksheet4ARecovery, with a fixed ipccCode of 4.A
        /// whatever the argument is. It holds one worksheet4ARecoveryYear per stored row of the
        /// current country, in whatever order the database returns them, because the query has no
        /// ORDER BY.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            DbCommand cmd = CmdFactory.getDbCommand();
            XmlElement xmlRootRow = xmlRootElement.OwnerDocument.CreateElement("record");
            XmlElement xmlRootWksheet = xmlRootElement.OwnerDocument.CreateElement("worksheet4ARecovery");
            XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
            xmlDataElement.InnerText = "4.A";
            xmlRootWksheet.AppendChild(xmlDataElement);
            XmlElement xmlYear;

            string strSQL = "SELECT country_code, w_year, recovery, documentation ";
            strSQL += "FROM worksheet_4A_recovery WHERE ";
            strSQL += "country_code = ?";
            cmd.CommandText = strSQL;
            AddParameter(cmd, ShrItems.Country.Code);
            CmdExecutor.executeReader(cmd, rd =>
                {
                    // xmlYear and xmlDataElement are reused across rows. Each row builds a fresh
                    // element before appending it, so earlier rows are not changed.
                    xmlYear = xmlRootElement.OwnerDocument.CreateElement("worksheet4ARecoveryYear");
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                    xmlDataElement.InnerText = rd["country_code"].ToString();
                    xmlYear.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("year");
                    xmlDataElement.InnerText = rd["w_year"].ToString();
                    xmlYear.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("recovery");
                    // A NULL column becomes an empty element with nil="true" in the XML Schema
                    // instance namespace, instead of an empty string.
                    if (rd["recovery"] != DBNull.Value)
                    {
                        // Written culture-invariant so that the InvariantCulture parse in
                        // SaveXmlRecord reads it back on any machine locale.
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["recovery"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlYear.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                    if (rd["documentation"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = (string)rd["documentation"];
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlYear.AppendChild(xmlDataElement);

                    xmlRootWksheet.AppendChild(xmlYear);
                });

            xmlRootRow.AppendChild(xmlRootWksheet);
            xmlRootElement.AppendChild(xmlRootRow);
        }

        /// <summary>
        /// Reads every worksheet4ARecoveryYear element in the record and inserts one row for each.
        /// The rows always go to ShrItems.Country.Code, whatever country the XML names. It does not
        /// update rows that already exist.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;
            string wYear = "";
            object wRecovery = DBNull.Value;
            object wDocumentation = DBNull.Value;

            while (xmlRecord.Read())
            {
                if (xmlRecord.NodeType == XmlNodeType.Element && xmlRecord.LocalName == "worksheet4ARecoveryYear")
                {
                    XmlReader xmlData = xmlRecord.ReadSubtree();
                    while (xmlData.Read())
                    {
                        if (xmlData.NodeType == XmlNodeType.Element)
                        {
                            switch (xmlData.LocalName)
                            {
                                case "countryCode":
                                    string.Concat("'", xmlData.ReadString(), "'");
                                    break;
                                case "year":
                                    wYear = xmlData.ReadString();
                                    break;
                                case "recovery":
                                    // An element marked xsi:nil="true" becomes DBNull. Otherwise
                                    // the text is parsed with InvariantCulture, so "12.5" gives
                                    // 12.5 even where the local decimal separator is a comma.
                                    wRecovery = xmlData.GetAttribute("xsi:nil") != "true" ? (object)double.Parse(xmlData.ReadString(), CultureInfo.InvariantCulture) : DBNull.Value;
                                    break;
                                case "documentation":
                                    wDocumentation = xmlData.GetAttribute("xsi:nil") != "true" ? (object)xmlData.ReadString() : DBNull.Value;
                                    break;
                            }
                        }
                    }

                    strSQL = "INSERT INTO worksheet_4A_recovery (country_code, w_year, recovery, documentation) VALUES (";
                    strSQL += "?, ?, ";
                    strSQL += "?, ?)";
                    cmd.CommandText = strSQL;
                    // The same command is reused for every year element. AddParameter appends
                    // positional values, so the old four must be cleared before adding four values
                    // in the order of the ? placeholders.
                    cmd.Parameters.Clear();
                    AddParameter(cmd, ShrItems.Country.Code);
                    AddParameter(cmd, Int16.Parse(wYear, CultureInfo.InvariantCulture));
                    AddParameter(cmd, wRecovery);
                    AddParameter(cmd, wDocumentation);
                    CmdExecutor.executeNonQuery(cmd);
                }
            }

            // One reset after all inserts covers the whole import.
            ws4A_Results.ResetInternalDataTable();
        }

        /// <summary>
        /// Deletes every year row stored for ShrItems.Country.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "DELETE FROM worksheet_4A_recovery WHERE country_code = ?";
            cmd.CommandText = strSQL;
            AddParameter(cmd, ShrItems.Country.Code);
            CmdExecutor.executeNonQuery(cmd);
        }

        public override void AddEmissions(DataRow row, Int16 year, IpccAggList ipccAggList)
        {

        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, Int16 yearBase, Int16 yearT)
        {

        }

        /// <summary>
        /// Keeps a row for each year from the starting year to ShrItems.YearEnd and keeps the
        /// values of years that already exist. Example: starting year 1990, YearEnd 2000 and stored
        /// years 1985–1995 give deletion of 1985–1989 and inserts for 1996–2000 with recovery 0 and
        /// documentation NULL. With no waste_parameters row or a NULL starting_year, nothing is
        /// changed and no reset happens.
        /// </summary>
        public void InitializeYears(Country country)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;
            // Get starting year
            strSQL = "SELECT starting_year FROM waste_parameters WHERE country_code = ?";
            cmd.CommandText = strSQL;
            AddParameter(cmd, country.Code);
            object objVal = CmdExecutor.executeScalar(cmd);

            if ((objVal == DBNull.Value) || (objVal == null))
            {
                return;
            }
            // Unboxing succeeds only if the provider returns starting_year as an Int16.
            Int16 startingYear = (Int16)objVal;

            // Delete previous years
            strSQL = "DELETE FROM worksheet_4A_recovery WHERE ";
            strSQL += "country_code = ? AND ";
            strSQL += "(w_year < " + startingYear.ToString() + " OR ";
            strSQL += "w_year > " + ShrItems.YearEnd.ToString() + ")";
            cmd.CommandText = strSQL;
            // The command still holds the country parameter from the first query; without clearing
            // it, the DELETE would carry two values for its single placeholder.
            cmd.Parameters.Clear();
            AddParameter(cmd, country.Code);
            CmdExecutor.executeNonQuery(cmd);

            strSQL = "SELECT DISTINCT w_year FROM worksheet_4A_recovery WHERE country_code = ?";
            cmd.CommandText = strSQL;
            cmd.Parameters.Clear();
            AddParameter(cmd, country.Code);

            List<Int16> existingYears = new List<Int16>();
            CmdExecutor.executeReader(cmd, rd =>
            {
                existingYears.Add((Int16)rd["w_year"]);
            }
            );

            // The range is inclusive at both ends, and an Int16 counter matches the Int16 years
            // read back.
            for (Int16 i = startingYear; i <= ShrItems.YearEnd; i++)
            {
                // Each year in the range is looked up in the list of stored years, so only missing
                // years are inserted.
                if (!existingYears.Exists(match => { return match == i; }))
                {
                    strSQL = "INSERT INTO worksheet_4A_recovery (country_code, w_year, ";
                    strSQL += "recovery, documentation) VALUES (";
                    strSQL += "?, " + i.ToString() + ", 0, NULL)";

                    cmd.CommandText = strSQL;
                    cmd.Parameters.Clear();
                    AddParameter(cmd, country.Code);
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
            // Stored years may have been deleted or inserted, so the cached results are rebuilt.
            ws4A_Results.ResetInternalDataTable();

        }

        /// <summary>
        /// Gives each stored year the share of methane that is neither oxidised nor recovered, (1 −
        /// oxidised) × (1 − recovery / total). Example: total 100, recovery 20 and oxidised 0.1
        /// give 0.9 × 0.8 = 0.72. Reloading through FillWorksheetData also runs InitializeYears.
        /// </summary>
        public IDictionary<short, double> GetHWPMethanParameters(WasteParameters wasteParams)
        {
            IDictionary<short, double> result = new Dictionary<short, double>();
            IpccDataTable dataTable = new IpccDataTable();
            InitializeIpccDataTable(dataTable);
            FillWorksheetData(dataTable, wasteParams);
            double recovery = 0;
            double total = 0;
            double oxidised = 0;
            double ratio = 0;
            foreach (DataRow dr in dataTable.Rows)
            {
                recovery = dr["recovery"] != DBNull.Value ? (double)dr["recovery"] : 0;
                // A missing or zero total is replaced by 1 to avoid dividing by zero, so the
                // factor then becomes (1 − oxidised) × (1 − recovery).
                total = dr["total"] == DBNull.Value || (double)dr["total"] == 0 ? 1 : (double)dr["total"];
                oxidised = dr["oxidised"] != DBNull.Value ? (double)dr["oxidised"] : 0;
                // The 1.0f literals are exactly 1 and are widened to double, so the result stays a
                // double.
                ratio = (1.0f - oxidised) * (1.0f - recovery / total);

                // Dictionary.Add throws ArgumentException if two rows share a year.
                result.Add((Int16)dr["year"], ratio);
            }

            return result;
        }

        /// <summary>
        /// Returns the recovery of the current country for inventoryYear as GasConsumed amounts
        /// with gas id 2 in Gg. A NULL recovery is returned as 0 by the query. The list has one
        /// entry per matching row and is empty if the year is not stored.
        /// </summary>
        public IList<GasConsumed> GetCH4FlaredRecovered(Int16 inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;
            List<GasConsumed> actList = new List<GasConsumed>();    
            strSQL = string.Format(@"SELECT IIF(ISNULL(w.recovery), 0, w.recovery) AS amount
                                    FROM worksheet_4A_recovery w
                                    WHERE w.w_year = {0} 
                                      AND w.country_code = ?", inventoryYear);

            cmd.CommandText = strSQL;
            AddParameter(cmd, ShrItems.Country.Code);

            GasConsumed gasConsumed = null;
            CmdExecutor.executeReader(cmd, data =>
            {
                gasConsumed = new GasConsumed(2, Convert.ToDouble(data["amount"]), "Gg");
                actList.Add(gasConsumed);   
            });

            return actList;
        }

        /// <summary>
        /// Parameters are positional, so callers must add them in the same order as the ?
        /// placeholders appear in the SQL.
        /// </summary>
        private static void AddParameter(DbCommand cmd, object value)
        {
            DbParameter param = cmd.CreateParameter();
            param.Value = value;
            cmd.Parameters.Add(param);
        }
    }
}
