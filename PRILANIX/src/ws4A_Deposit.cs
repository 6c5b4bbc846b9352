/*
 * Keeps a per-year waste deposit table for the current country and feeds it to the data grid, XML
 * export and import, and activity calculations. InitializeYears aligns the stored years with the
 * range from the country's starting year to ShrItems.YearEnd, and most entry points call it before
 * they read. A waste parameter flag, ActivityData, decides whether the per-waste-type amounts are
 * derived from population data or read back as stored values. GetActivityList merges the yearly
 * municipal and industrial totals with the percentage split from the MCF worksheet to produce
 * managed, unmanaged and uncategorized activities. SaveXmlRecord and FillXmlWorksheetData
 * round-trip the stored columns, using xsi:nil for NULL values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet over the worksheet_4A_deposit table, keyed by country_code and w_year and joined
    /// to worksheet_4A_msw and worksheet_4A_industrial on those two columns. Emissions are not
    /// computed in this class. Its figures reach other code as activity amounts through
    /// GetActivityList.
    /// </summary>
    class ws4A_Deposit : AWorksheetExt
    {
        public enum RowType { BaseMCF, BaseDistrib, YearDistrib, Header };

        public ws4A_Deposit(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        #region Abstract functions - \\

        protected override void InitializeInventoryWorksheetData(Inventory inventory) { }
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) { }
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) { }
        /// <summary>
        /// Both inventories are ignored. Copying only re-synchronizes the deposit years of
        /// ShrItems.Country with the current year range.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            InitializeYears(ShrItems.Country);
        }

        /// <summary>
        /// The inventory argument is not used. Only the given country's year rows are added or
        /// trimmed.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory, Country country)
        {
            InitializeYears(country);
        }

        /// <summary>
        /// The column names set here are the keys FillWorksheetData writes into. A rename on one
        /// side makes the DataRow indexer throw on the other. Rows are cleared before columns so
        /// the table is empty when its schema is rebuilt.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;

            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            ipccDataTable.Columns.Add(column);

            // Int16 matches the (Int16) cast InitializeYears applies to w_year, so stored years
            // are expected to fit in a short.
            column = new DataColumn("year", Type.GetType("System.Int16"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("food", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("garden", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("paper", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("wood", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("textile", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("nappies", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("deposited_msw", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("sludge", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("inert", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("industrial", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("documentation", Type.GetType("System.String"));
            ipccDataTable.Columns.Add(column);
        }

        public override void FillIpccDataTable(IpccDataTable ipccDataTable)
        {
            base.FillIpccDataTable(ipccDataTable);
        }

        /// <summary>
        /// Rebuilds the grid table from the database: one row per deposit year of the current
        /// country, in ascending year order. The shape of the SELECT depends on the ActivityData
        /// flag.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSql = "";

            ipccDataTable.Clear();

            // Runs before the query so the deposit table already holds exactly one row per year in
            // the configured range. The grid then shows every year, including those with no data
            // yet.
            InitializeYears(ShrItems.Country);

            WasteParameterProvider waste = new WasteParameterProvider();
            WasteParameters wasteParams = waste.GetWasteParameters(ShrItems.Country.Code);

            // With ActivityData 0, the waste-type amounts are not taken from the deposit table.
            // They are recomputed from the msw row of the same year, and only sludge and
            // documentation come from worksheet_4A_deposit.
            if (wasteParams.ActivityData == 0)
            {
                strSql = "SELECT a.record_id, a.w_year, a.sludge, a.documentation, ";
                // Each fraction is population × waste_per_capita × perc_to_swds/100 × share/100.
                // For example, population 2, waste_per_capita 0.5, perc_to_swds 80 and food 40
                // give 2 × 0.5 × 0.8 × 0.4 = 0.32.
                strSql += "(b.population * b.waste_per_capita * (b.perc_to_swds/100) * (b.food/100)) as food, ";
                strSql += "(b.population * b.waste_per_capita * (b.perc_to_swds/100) * (b.garden/100)) as garden, ";
                strSql += "(b.population * b.waste_per_capita * (b.perc_to_swds/100) * (b.paper/100)) as paper, ";
                strSql += "(b.population * b.waste_per_capita * (b.perc_to_swds/100) * (b.wood/100)) as wood, ";
                strSql += "(b.population * b.waste_per_capita * (b.perc_to_swds/100) * (b.textile/100)) as textile, ";
                strSql += "(b.population * b.waste_per_capita * (b.perc_to_swds/100) * (b.nappies/100)) as nappies, ";
                // The msw table's column "other" is shown in the grid's inert column.
                strSql += "(b.population * b.waste_per_capita * (b.perc_to_swds/100) * (b.other/100)) as inert, ";
                // The undivided total deposited, so the listed fractions sum to it only when the
                // msw shares add up to 100.
                strSql += "(b.population * b.waste_per_capita * (b.perc_to_swds/100)) as deposited_msw, ";
                // Industrial deposit is gdp × waste_gen_rate × perc_to_swds/100. Because of the
                // LEFT JOINs, a year missing its msw or industrial row keeps its deposit row, but
                // the derived columns come back NULL.
                strSql += "(c.gdp * c.waste_gen_rate * (c.perc_to_swds/100)) as industrial ";
                strSql += "FROM ((worksheet_4A_deposit a ";
                strSql += "LEFT JOIN worksheet_4A_msw b ON (a.country_code = b.country_code AND a.w_year = b.w_year)) ";
                strSql += "LEFT JOIN worksheet_4A_industrial c ON (c.country_code = a.country_code AND c.w_year = a.w_year)) ";
                strSql += "WHERE ";
                strSql += "a.country_code = '" + ShrItems.Country.Code + "' ";
                strSql += "ORDER BY a.w_year";
            }
            else
            {
                // With any other ActivityData value, the waste-type amounts are the values stored
                // in the deposit table itself, as ModifyRow writes them.
                strSql = "SELECT a.record_id, a.w_year, a.sludge, a.documentation, a.food, a.garden, a.paper, a.wood, a.textile, ";
                // The deposited total here is total_msw × perc_to_swds/100. For example, 500 with
                // 60 percent gives 300.
                strSql += "a.nappies, a.inert, (ad.total_msw * (ad.perc_to_swds/100)) as deposited_msw, ";
                strSql += "(ind.total_industrial * (ind.perc_to_swds/100)) as industrial ";
                strSql += "FROM ((worksheet_4A_deposit a ";
                strSql += "LEFT JOIN worksheet_4A_msw ad ON (a.country_code = ad.country_code AND a.w_year = ad.w_year)) ";
                strSql += "LEFT JOIN worksheet_4A_industrial ind ON (a.country_code = ind.country_code AND a.w_year = ind.w_year)) ";
                strSql += "WHERE ";
                strSql += "a.country_code = '" + ShrItems.Country.Code + "' ";
                strSql += "ORDER BY a.w_year";
            }

            cmd.CommandText = strSql;

            // Each reader row becomes one DataRow. Values are copied as returned, so NULLs from
            // the joins land as DBNull in the grid.
            CmdExecutor.executeReader(cmd, (rd) =>
            {
                DataRow row = ipccDataTable.NewRow();
                row["record_id"] = rd["record_id"];
                row["year"] = rd["w_year"];
                row["sludge"] = rd["sludge"];
                row["food"] = rd["food"];
                row["garden"] = rd["garden"];
                row["paper"] = rd["paper"];
                row["wood"] = rd["wood"];
                row["textile"] = rd["textile"];
                row["nappies"] = rd["nappies"];
                row["inert"] = rd["inert"];
                row["deposited_msw"] = rd["deposited_msw"];
                row["industrial"] = rd["industrial"];
                row["documentation"] = rd["documentation"];

                ipccDataTable.Rows.Add(row);
            });
        }

        public override void SaveIpccDataTable(IpccDataTable ipccDataTable)
        {
            base.SaveIpccDataTable(ipccDataTable, false);
        }

        protected override void AddRow(DataRow row)
        {

        }

        /// <summary>
        /// Writes one edited grid row back by record_id. The columns written follow the same
        /// ActivityData split as FillWorksheetData.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSql = string.Empty;
            WasteParameterProvider waste = new WasteParameterProvider();
            WasteParameters wasteParams = waste.GetWasteParameters(ShrItems.Country.Code);

            // In population mode the waste-type columns are derived on every fill. Only sludge and
            // documentation are user data here, so only they are written.
            if (wasteParams.ActivityData == 0)
            {
                strSql = "UPDATE worksheet_4A_deposit SET ";
                strSql += "sludge = " + Utilities.FormatNumberToQueryValue(row["sludge"]) + ", ";
                strSql += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
                strSql += "WHERE ";
                strSql += "record_id = " + row["record_id"].ToString();
            }
            else
            {
                // In stored mode every waste-type column the grid shows is persisted, together
                // with sludge and documentation.
                strSql = "UPDATE worksheet_4A_deposit SET ";
                strSql += "food = " + Utilities.FormatNumberToQueryValue(row["food"]) + ", ";
                strSql += "garden = " + Utilities.FormatNumberToQueryValue(row["garden"]) + ", ";
                strSql += "paper = " + Utilities.FormatNumberToQueryValue(row["paper"]) + ", ";
                strSql += "wood = " + Utilities.FormatNumberToQueryValue(row["wood"]) + ", ";
                strSql += "textile = " + Utilities.FormatNumberToQueryValue(row["textile"]) + ", ";
                strSql += "nappies = " + Utilities.FormatNumberToQueryValue(row["nappies"]) + ", ";
                strSql += "sludge = " + Utilities.FormatNumberToQueryValue(row["sludge"]) + ", ";
                strSql += "inert = " + Utilities.FormatNumberToQueryValue(row["inert"]) + ", ";
                strSql += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
                strSql += "WHERE ";
                strSql += "record_id = " + row["record_id"].ToString();
            }
            
            cmd.CommandText = strSql;
            CmdExecutor.executeNonQuery(cmd);
            // Marks the DataRow Unchanged once the UPDATE has run, so its current values become
            // the new baseline for change tracking.
            row.AcceptChanges();
        }
        
        protected override void DeleteRow(DataRow row)
        {

        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {

        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {

        }

        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            Emission e = new Emission(gasId, 0.0d, "Gg");
            return e;
        }

        /// <summary>
        /// Returns the deposit activities for one year: three Activity entries in Gg (unmanaged,
        /// managed, uncategorized) per deposit row found for the current country and year. The list
        /// is empty when no row exists or the MCF distribution is unavailable.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, String ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSql = string.Empty;
            List<Activity> actList = new List<Activity>();

            WasteParameterProvider waste = new WasteParameterProvider();
            WasteParameters wasteParams = waste.GetWasteParameters(ShrItems.Country.Code);

            // Population mode. All input columns are wrapped in IIF(ISNULL(...), 0, ...), so a
            // missing msw or industrial row contributes 0 rather than turning the sums into NULL.
            if (wasteParams.ActivityData == 0)
            {
                // BulkMSW 1 takes the municipal waste as one lump: sludge plus population ×
                // waste_per_capita × perc_to_swds/100, without applying the per-type shares.
                if (wasteParams.BulkMSW == 1)
                {
                    strSql = "SELECT IIF(ISNULL(a.sludge), 0, a.sludge) + " +
                                    "(IIF(ISNULL(b.population), 0, b.population) * IIF(ISNULL(b.waste_per_capita), 0, b.waste_per_capita) * " +
                                    "(IIF(ISNULL(b.perc_to_swds), 0, b.perc_to_swds)/100)) AS msw, " +
                                    "(IIF(ISNULL(c.gdp), 0, c.gdp) * IIF(ISNULL(c.waste_gen_rate), 0, c.waste_gen_rate) * (IIF(ISNULL(c.perc_to_swds), 0, c.perc_to_swds)/100)) AS industrial ";
                }
                else
                {
                    // Otherwise each of the seven shares, including other, is applied separately
                    // and the products are added to sludge. With shares summing to 100 this equals
                    // the bulk total. With shares summing to 90 it yields 90 percent of it, plus
                    // sludge.
                    strSql = "SELECT IIF(ISNULL(a.sludge), 0, a.sludge) + " +
                                    "(IIF(ISNULL(b.population), 0, b.population) * IIF(ISNULL(b.waste_per_capita), 0, b.waste_per_capita) * " +
                                    "(IIF(ISNULL(b.perc_to_swds), 0, b.perc_to_swds)/100) * (IIF(ISNULL(b.food), 0, b.food)/100)) + " +
                                    "(IIF(ISNULL(b.population), 0, b.population) * IIF(ISNULL(b.waste_per_capita), 0, b.waste_per_capita) * " +
                                    "(IIF(ISNULL(b.perc_to_swds), 0, b.perc_to_swds)/100) * (IIF(ISNULL(b.garden), 0, b.garden)/100)) + " +
                                    "(IIF(ISNULL(b.population), 0, b.population) * IIF(ISNULL(b.waste_per_capita), 0, b.waste_per_capita) * " +
                                    "(IIF(ISNULL(b.perc_to_swds), 0, b.perc_to_swds)/100) * (IIF(ISNULL(b.paper), 0, b.paper)/100)) + " +
                                    "(IIF(ISNULL(b.population), 0, b.population) * IIF(ISNULL(b.waste_per_capita), 0, b.waste_per_capita) * " +
                                    "(IIF(ISNULL(b.perc_to_swds), 0, b.perc_to_swds)/100) * (IIF(ISNULL(b.wood), 0, b.wood)/100)) + " +
                                    "(IIF(ISNULL(b.population), 0, b.population) * IIF(ISNULL(b.waste_per_capita), 0, b.waste_per_capita) * " +
                                    "(IIF(ISNULL(b.perc_to_swds), 0, b.perc_to_swds)/100) * (IIF(ISNULL(b.textile), 0, b.textile)/100)) + " +
                                    "(IIF(ISNULL(b.population), 0, b.population) * IIF(ISNULL(b.waste_per_capita), 0, b.waste_per_capita) * " +
                                    "(IIF(ISNULL(b.perc_to_swds), 0, b.perc_to_swds)/100) * (IIF(ISNULL(b.nappies), 0, b.nappies)/100)) + " +
                                    "(IIF(ISNULL(b.population), 0, b.population) * IIF(ISNULL(b.waste_per_capita), 0, b.waste_per_capita) * " +
                                    "(IIF(ISNULL(b.perc_to_swds), 0, b.perc_to_swds)/100) * (IIF(ISNULL(b.other), 0, b.other)/100)) AS msw, " +
                                    "(IIF(ISNULL(c.gdp), 0, c.gdp) * IIF(ISNULL(c.waste_gen_rate), 0, c.waste_gen_rate) * (IIF(ISNULL(c.perc_to_swds), 0, c.perc_to_swds)/100)) AS industrial ";
                }

                // LEFT JOINs keep the deposit row even when the msw or industrial year is missing.
                // The filter selects only the requested year of the current country.
                strSql += "FROM ((worksheet_4A_deposit a ";
                strSql += "LEFT JOIN worksheet_4A_msw b ON (a.country_code = b.country_code AND a.w_year = b.w_year)) ";
                strSql += "LEFT JOIN worksheet_4A_industrial c ON (c.country_code = a.country_code AND c.w_year = a.w_year)) ";
                strSql += "WHERE ";
                strSql += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                strSql += "a.w_year = " + inventoryYear;
            }
            else
            {
                // Stored mode. The bulk branch takes the total from worksheet_4A_msw instead of
                // the stored per-type columns.
                if (wasteParams.BulkMSW == 1)
                {
                    // The total_msw and perc_to_swds factors are null-guarded here. A year
                    // without an msw row therefore still reports its stored sludge in the msw
                    // sum.
                    strSql = "SELECT IIF(ISNULL(a.sludge), 0, a.sludge) + (IIF(ISNULL(ad.total_msw), 0, ad.total_msw) * (IIF(ISNULL(ad.perc_to_swds), 0, ad.perc_to_swds)/100)) AS msw," +
                                    "(ind.total_industrial * (ind.perc_to_swds/100)) AS industrial ";
                    strSql += "FROM ((worksheet_4A_deposit a ";
                    strSql += "LEFT JOIN worksheet_4A_msw ad ON (a.country_code = ad.country_code AND a.w_year = ad.w_year)) ";
                    strSql += "LEFT JOIN worksheet_4A_industrial ind ON (a.country_code = ind.country_code AND a.w_year = ind.w_year)) ";
                    strSql += "WHERE ";
                    strSql += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                    strSql += "a.w_year = " + inventoryYear;
                }
                else
                {
                    // Stored and not bulk: the stored per-type columns and sludge are added as
                    // they are, each NULL counted as 0. For example, sludge 5, food 10 and paper 3
                    // with the rest NULL gives msw 18.
                    strSql = "SELECT IIF(ISNULL(a.sludge), 0, a.sludge) + " +
                                     "IIF(ISNULL(a.food), 0, a.food) + " +
                                     "IIF(ISNULL(a.garden), 0, a.garden) + " +
                                     "IIF(ISNULL(a.paper), 0, a.paper) + " +
                                     "IIF(ISNULL(a.wood), 0, a.wood) + " +
                                     "IIF(ISNULL(a.textile), 0, a.textile) + " +
                                     "IIF(ISNULL(a.nappies), 0, a.nappies) + " +
        	                         "IIF(ISNULL(a.inert), 0, a.inert) AS msw, " +
                                     "(ind.total_industrial * (ind.perc_to_swds/100)) AS industrial ";
                    // Only the industrial table is joined in this branch because the msw amounts
                    // are already in the deposit table.
                    strSql += "FROM (worksheet_4A_deposit a ";
                    strSql += "LEFT JOIN worksheet_4A_industrial ind ON (a.country_code = ind.country_code AND a.w_year = ind.w_year)) ";
                    strSql += "WHERE ";
                    strSql += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                    strSql += "a.w_year = " + inventoryYear;
                }

            }
            
            // The split percentages come from the MCF worksheet. When it cannot be created as
            // ws4A_MCF, an empty list is returned before the query runs.
            var mcfWorksheet = WSManager.CreateWSByName("worksheet_4A_MCF") as ws4A_MCF;
            if (mcfWorksheet == null)
                return actList;

            // The dictionary is indexed below with key 1 for municipal and key 2 for industrial
            // waste. Each needs the entries "unmanaged", "managed" and "uncategorized", or the
            // indexer throws when a row is read.
            var dictWasteDistribution = mcfWorksheet.GetWastePercentageDistribution(inventoryYear);
            if (dictWasteDistribution.Count == 0)
                return actList;

            cmd.CommandText = strSql;
            Activity actvt = null;

            // These are captured by the reader callback and overwritten for every row read. No
            // value is carried from one row's totals into the next.
            double msw = 0.0, industrial = 0.0;
            double totalUnmanaged = 0.0, totalManaged = 0.0, totalUncategorized = 0.0;

            CmdExecutor.executeReader(cmd, (data) => 
            {
                msw = Utilities.Convert2DoubleOrDefault(data["msw"], 0.0);
                industrial = Utilities.Convert2DoubleOrDefault(data["industrial"], 0.0);

                // Each category mixes both streams with their own factors. For example, msw 100
                // with factor 0.6 and industrial 50 with factor 0.2 give 100 × 0.6 + 50 × 0.2 =
                // 70.
                totalUnmanaged = (msw * dictWasteDistribution[1]["unmanaged"]) + (industrial * dictWasteDistribution[2]["unmanaged"]);
                totalManaged = (msw * dictWasteDistribution[1]["managed"]) + (industrial * dictWasteDistribution[2]["managed"]);
                totalUncategorized = (msw * dictWasteDistribution[1]["uncategorized"]) + (industrial * dictWasteDistribution[2]["uncategorized"]);

                // Activities are appended in the fixed order unmanaged, managed, uncategorized.
                // Callers receive these three names, all in Gg.
                actvt = new Activity("unmanaged", totalUnmanaged, "Gg");
                actList.Add(actvt);

                actvt = new Activity("managed", totalManaged, "Gg");
                actList.Add(actvt);

                actvt = new Activity("uncategorized", totalUncategorized, "Gg");
                actList.Add(actvt);
            });

            return actList;
        }

        /// <summary>
        /// Exports the current country's deposit rows under xmlRootElement. The ipccCode argument
        /// is not used. The header carries the fixed code 4.A.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            // Namespace given to the nil attribute. SaveXmlRecord recognizes a NULL by the
            // attribute named xsi:nil having the value true.
            string schemaInstanceURI = @"http://www.w3.org/2001/XMLSchema-instance";
            string strSql;

            // Output shape: record > worksheet4ADeposit > ipccCode "4.A", followed by one
            // worksheet4ADepositYear element per deposit row of the current country.
            XmlElement record = xmlRootElement.OwnerDocument.CreateElement("record");
            XmlElement worksheet4AHeader = xmlRootElement.OwnerDocument.CreateElement("worksheet4ADeposit");
            XmlElement header = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
            XmlElement xmlYear;

            header.InnerText = "4.A";
            worksheet4AHeader.AppendChild(header);

            // Reads the stored columns only. No msw or industrial join is made, so derived values
            // from population mode are not exported.
            strSql = "SELECT country_code, w_year, sludge, documentation, ";
            strSql += "food, garden, paper, wood, textile, nappies, inert ";
            strSql += "FROM worksheet_4A_deposit WHERE ";
            strSql += "country_code = '" + ShrItems.Country.Code + "'";
            cmd.CommandText = strSql;

            // The query has no ORDER BY, so the year elements follow whatever order the database
            // returns. One worksheet4ADepositYear element is appended per row.
            CmdExecutor.executeReader(cmd, (rd) =>
            {
                xmlYear = xmlRootElement.OwnerDocument.CreateElement("worksheet4ADepositYear");

                header = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                header.InnerText = rd["country_code"].ToString();
                xmlYear.AppendChild(header);

                header = xmlRootElement.OwnerDocument.CreateElement("year");
                header.InnerText = rd["w_year"].ToString();
                xmlYear.AppendChild(header);

                header = xmlRootElement.OwnerDocument.CreateElement("food");
                // Numeric values are written through ToCultureInvariantString. The import parses
                // them with the invariant culture, so the decimal separator matches across
                // machines.
                if (rd["food"] != DBNull.Value)
                {
                    header.InnerText = Utilities.ToCultureInvariantString(rd["food"]);
                }
                else
                {
                    // A DBNull column becomes an empty element marked nil="true" in the XML Schema
                    // instance namespace, so it is told apart from a value of zero.
                    header.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlYear.AppendChild(header);

                header = xmlRootElement.OwnerDocument.CreateElement("garden");
                if (rd["garden"] != DBNull.Value)
                {
                    header.InnerText = Utilities.ToCultureInvariantString(rd["garden"]);
                }
                else
                {
                    header.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlYear.AppendChild(header);

                header = xmlRootElement.OwnerDocument.CreateElement("paper");
                if (rd["paper"] != DBNull.Value)
                {
                    header.InnerText = Utilities.ToCultureInvariantString(rd["paper"]);
                }
                else
                {
                    header.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlYear.AppendChild(header);

                header = xmlRootElement.OwnerDocument.CreateElement("wood");
                if (rd["wood"] != DBNull.Value)
                {
                    header.InnerText = Utilities.ToCultureInvariantString(rd["wood"]);
                }
                else
                {
                    header.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlYear.AppendChild(header);

                header = xmlRootElement.OwnerDocument.CreateElement("textile");
                if (rd["textile"] != DBNull.Value)
                {
                    header.InnerText = Utilities.ToCultureInvariantString(rd["textile"]);
                }
                else
                {
                    header.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlYear.AppendChild(header);

                header = xmlRootElement.OwnerDocument.CreateElement("nappies");
                if (rd["nappies"] != DBNull.Value)
                {
                    header.InnerText = Utilities.ToCultureInvariantString(rd["nappies"]);
                }
                else
                {
                    header.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlYear.AppendChild(header);

                header = xmlRootElement.OwnerDocument.CreateElement("sludge");
                if (rd["sludge"] != DBNull.Value)
                {
                    header.InnerText = Utilities.ToCultureInvariantString(rd["sludge"]);
                }
                else
                {
                    header.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlYear.AppendChild(header);

                header = xmlRootElement.OwnerDocument.CreateElement("inert");
                if (rd["inert"] != DBNull.Value)
                {
                    header.InnerText = Utilities.ToCultureInvariantString(rd["inert"]);
                }
                else
                {
                    header.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlYear.AppendChild(header);

                header = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                {
                    // The documentation text is written as is, without invariant formatting, since
                    // it is a string column.
                    header.InnerText = (string)rd["documentation"];
                }
                else
                {
                    header.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlYear.AppendChild(header);

                worksheet4AHeader.AppendChild(xmlYear);
            });

            // The record element is attached to the root only after all year elements are built,
            // so a query failure leaves the root without a partial record.
            record.AppendChild(worksheet4AHeader);
            xmlRootElement.AppendChild(record);
        }

        /// <summary>
        /// Imports worksheet4ADepositYear elements, inserting one new deposit row per element for
        /// ShrItems.Country. The countryCode in the XML is read but not used, and neither ipccList
        /// nor handleIpccCode is touched.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSql = string.Empty;

            // These values live outside the element loop. A year element missing a child reuses
            // the value read for the previous year, and a missing one in the first element stays
            // "".
            string year = "";
            string food = "";
            string garden = "";
            string paper = "";
            string wood = "";
            string textile = "";
            string nappies = "";
            string sludge = "";
            string inert = "";
            string documentation = "";

            while (xmlRecord.Read())
            {
                if (xmlRecord.NodeType == XmlNodeType.Element)
                {
                    if (xmlRecord.LocalName == "worksheet4ADepositYear")
                    {
                        // ReadSubtree limits the inner loop to the current year element. When the
                        // subtree is exhausted the fields collected are complete for that year.
                        XmlReader xmlData = xmlRecord.ReadSubtree();
                        while (xmlData.Read())
                        {
                            if (xmlData.NodeType == XmlNodeType.Element)
                            {
                                switch (xmlData.LocalName)
                                {
                                    case "countryCode":
                                        // The text is consumed to advance the reader. The stored
                                        // country always comes from ShrItems.Country.
                                        xmlData.ReadString();
                                        break;
                                    case "year":
                                        year = xmlData.ReadString();
                                        break;
                                    case "food":
                                        // The string "NULL" marks a nil numeric value.
                                        // ToNumberValue turns it into DBNull for the parameter.
                                        if (xmlData.GetAttribute("xsi:nil") != "true")
                                            food = xmlData.ReadString();
                                        else
                                            food = "NULL";
                                        break;
                                    case "garden":
                                        if (xmlData.GetAttribute("xsi:nil") != "true")
                                            garden = xmlData.ReadString();
                                        else
                                            garden = "NULL";
                                        break;
                                    case "paper":
                                        if (xmlData.GetAttribute("xsi:nil") != "true")
                                            paper = xmlData.ReadString();
                                        else
                                            paper = "NULL";
                                        break;
                                    case "wood":
                                        if (xmlData.GetAttribute("xsi:nil") != "true")
                                            wood = xmlData.ReadString();
                                        else
                                            wood = "NULL";
                                        break;
                                    case "textile":
                                        if (xmlData.GetAttribute("xsi:nil") != "true")
                                            textile = xmlData.ReadString();
                                        else
                                            textile = "NULL";
                                        break;
                                    case "nappies":
                                        if (xmlData.GetAttribute("xsi:nil") != "true")
                                            nappies = xmlData.ReadString();
                                        else
                                            nappies = "NULL";
                                        break;
                                    case "sludge":
                                        if (xmlData.GetAttribute("xsi:nil") != "true")
                                            sludge = xmlData.ReadString();
                                        else
                                            sludge = "NULL";
                                        break;
                                    case "inert":
                                        if (xmlData.GetAttribute("xsi:nil") != "true")
                                            inert = xmlData.ReadString();
                                        else
                                            inert = "NULL";
                                        break;
                                    // Documentation uses null rather than "NULL" as its nil
                                    // marker, so a literal text NULL in the file stays a string.
                                    case "documentation":
                                        if (xmlData.GetAttribute("xsi:nil") != "true")
                                            documentation = xmlData.ReadString();
                                        else
                                            documentation = null;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }

                        // Parameters are positional '?' placeholders, so the AddParameter calls
                        // below must follow the column order of this list exactly.
                        strSql = "INSERT INTO worksheet_4A_deposit (country_code, w_year, food, garden, paper, wood, textile, ";
                        strSql += "nappies, sludge, inert, documentation) VALUES (";
                        strSql += "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                        cmd.CommandText = strSql;
                        cmd.Parameters.Clear();
                        AddParameter(cmd, DbType.String, ShrItems.Country.Code);
                        // The year text is parsed as an invariant short. An empty or non-numeric
                        // year throws FormatException, and a value beyond 32767 throws
                        // OverflowException.
                        AddParameter(cmd, DbType.Int16, short.Parse(year, NumberStyles.Integer, CultureInfo.InvariantCulture));
                        AddParameter(cmd, DbType.Double, ToNumberValue(food));
                        AddParameter(cmd, DbType.Double, ToNumberValue(garden));
                        AddParameter(cmd, DbType.Double, ToNumberValue(paper));
                        AddParameter(cmd, DbType.Double, ToNumberValue(wood));
                        AddParameter(cmd, DbType.Double, ToNumberValue(textile));
                        AddParameter(cmd, DbType.Double, ToNumberValue(nappies));
                        AddParameter(cmd, DbType.Double, ToNumberValue(sludge));
                        AddParameter(cmd, DbType.Double, ToNumberValue(inert));
                        // A nil documentation becomes a database NULL. Any other text, including
                        // "", is stored as given.
                        AddParameter(cmd, DbType.String, documentation ?? (object)DBNull.Value);
                        CmdExecutor.executeNonQuery(cmd);
                        // Clears the parameters after each insert as well as before it, so the
                        // next year's command starts empty.
                        cmd.Parameters.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Builds a typed parameter and appends it. Its position in the command decides which '?'
        /// it fills.
        /// </summary>
        private static void AddParameter(DbCommand cmd, DbType type, object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.DbType = type;
            parameter.Value = value;
            cmd.Parameters.Add(parameter);
        }

        /// <summary>
        /// Converts a value read from the XML into a parameter value. Only the exact marker "NULL"
        /// maps to DBNull.
        /// </summary>
        private static object ToNumberValue(string text)
        {
            if (text == "NULL")
                return DBNull.Value;
            // NumberStyles.Float with the invariant culture accepts forms like "12.5" or "1.2E3"
            // but rejects group separators. "1,5" throws FormatException, as does the empty
            // string.
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String strSql = string.Empty;

            // Removes every year for the current country. inventoryId and ipccCode do not
            // narrow the delete.
            strSql = "DELETE FROM worksheet_4A_deposit WHERE country_code = '" + ShrItems.Country.Code + "'";
            cmd.CommandText = strSql;
            CmdExecutor.executeNonQuery(cmd);
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {

        }
        #endregion \\

        #region Other Functions - \\

        /// <summary>
        /// Makes the deposit table hold exactly one row per year from the country's starting_year
        /// through ShrItems.YearEnd. Rows outside that range are deleted and missing years are
        /// inserted with all values NULL.
        /// </summary>
        public void InitializeYears(Country country)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSql = string.Empty;

            // No waste_parameters row, or a NULL starting year, leaves the table untouched and
            // ends the method here.
            strSql = "SELECT starting_year FROM waste_parameters WHERE country_code = '" + country.Code + "'";
            cmd.CommandText = strSql;
            object obj = CmdExecutor.executeScalar(cmd);

            if (obj == null || obj == DBNull.Value)
                return;

            // Unboxing requires the scalar to be a boxed short. A starting_year column of another
            // integer type would throw InvalidCastException.
            int startingYear = (short)obj;

            // For example, with starting year 2000, YearEnd 2003 and stored years 2001 and 2005,
            // this deletes 2005 and the loop below inserts 2000, 2002 and 2003. If starting_year
            // is after YearEnd, every year falls outside the range, so all rows go and none are
            // added.
            strSql = "DELETE FROM worksheet_4A_deposit WHERE ";
            strSql += "country_code = '" + country.Code + "' AND ";
            strSql += "(w_year < " + startingYear.ToString() + " OR ";
            strSql += "w_year > " + ShrItems.YearEnd.ToString() + ")";
            cmd.CommandText = strSql;
            CmdExecutor.executeNonQuery(cmd);

            // Existing years are read after the delete, so only in-range years remain to be
            // checked against the loop.
            strSql = "SELECT DISTINCT w_year FROM worksheet_4A_deposit WHERE country_code = '" + country.Code + "'";
            cmd.CommandText = strSql;

            List<Int16> existingYears = new List<Int16>();
            CmdExecutor.executeReader(cmd, (rd) =>
            {
                existingYears.Add((Int16)rd["w_year"]);
            });

            for (int i = startingYear; i <= ShrItems.YearEnd; i++)
            {
                if (!existingYears.Exists(match => match == i))
                {
                    strSql = "INSERT INTO worksheet_4A_deposit (country_code, w_year, food, garden, paper, wood, textile, nappies, ";
                    strSql += "sludge, inert, documentation) VALUES (";
                    // New years get NULL for every data column, including documentation. Readers
                    // with ISNULL guards count these as 0.
                    strSql += "'" + country.Code + "', " + i.ToString() + ", NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL)";

                    cmd.CommandText = strSql;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }            
        }

        /// <summary>
        /// Sets one column to the same value in every year of the given country. colKey is placed
        /// into the SQL as the column name, and the value is formatted by FormatNumberToQueryValue.
        /// </summary>
        public void UpdateAllYears(Country country, string colKey, object value)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSql = string.Empty;

            strSql = "UPDATE worksheet_4A_deposit ";
            strSql += "SET " + colKey + " = " + Utilities.FormatNumberToQueryValue(value) + " ";
            strSql += "WHERE ";
            strSql += "country_code = '" + country.Code + "'";
            cmd.CommandText = strSql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Recomputes one deposit column for every year of the current country from the msw row of
        /// the same year. Years without a matching msw row are left unchanged because the tables
        /// are joined in the WHERE clause.
        /// </summary>
        public void UpdateFromActivityData(string colKey)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSql = string.Empty;

            WasteParameterProvider waste = new WasteParameterProvider();
            WasteParameters wasteParams = waste.GetWasteParameters(ShrItems.Country.Code);

            // Two-table UPDATE with the join condition placed in the WHERE clause below. Each
            // deposit row is paired with the msw row of the same country and year.
            strSql = "UPDATE worksheet_4A_deposit ws, worksheet_4A_msw ad ";
            switch (colKey)
            {
                // The deposit column inert takes its share from the msw column other. For any
                // other key the deposit and msw columns share the same name.
                case "inert":
                    // Here the test is ActivityData == 1. Any other value, not only 0, takes the
                    // population formula.
                    if (wasteParams.ActivityData == 1)
                    {
                        strSql += "SET ws.inert = ad.total_msw * (ad.perc_to_swds/100) * (ad.other/100) ";
                    }
                    else
                    {
                        strSql += "SET ws.inert = ad.population * ad.waste_per_capita * (ad.perc_to_swds/100) * (ad.other/100) ";
                    }

                    break;
                default:
                    if (wasteParams.ActivityData == 1)
                    {
                        // Stored-total form: total_msw × perc_to_swds/100 × share/100. For
                        // example, 500 × 0.6 × 0.25 = 75 for a 25 percent share.
                        strSql += "SET ws." + colKey + " = ad.total_msw * (ad.perc_to_swds/100) * (ad." + colKey + "/100) ";
                    }
                    else
                    {
                        strSql += "SET ws." + colKey + " = ad.population * ad.waste_per_capita * (ad.perc_to_swds/100) * (ad." + colKey + "/100) ";
                    }

                    break;
            }
            
            // The last condition limits the update to ShrItems.Country. The first two pair each
            // deposit year with its msw year.
            strSql += "WHERE ";
            strSql += "ws.w_year = ad.w_year AND ";
            strSql += "ws.country_code = ad.country_code AND ";
            strSql += "ws.country_code = '" + ShrItems.Country.Code + "'";
            cmd.CommandText = strSql;
            CmdExecutor.executeNonQuery(cmd);
        }

        #endregion

    }
}
