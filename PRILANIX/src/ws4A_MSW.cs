/*
 * Keeps two parallel data sets, MSW and industrial, per country in the database: base rows in
 * worksheet_4A_msw_base and worksheet_4A_industrial_base, and one row per year in worksheet_4A_msw
 * and worksheet_4A_industrial. Loading first rebuilds a DataTable's columns, whose set depends on
 * the country's ActivityData parameter. It then fills the table with a regional-defaults row, a
 * separator row and the year rows, after adding missing years from the base rows and deleting
 * years outside the range from the starting year to ShrItems.YearEnd. Edits come back through
 * ModifyRow, which picks a save path by the row's MswRowType and writes with update-or-insert SQL.
 * The same four tables are exported to and imported from XML, with xsi:nil marking null values,
 * and helper queries compute per-year amounts sent to SWDS or kept out of it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// The emission, EF, uncertainty, row-add and row-delete overrides have empty bodies or return
    /// fixed results, so the behaviour here lies in loading, saving, XML transfer and the amount
    /// queries.
    /// </summary>
    internal class ws4A_MSW : AWorksheetExt 
    {
        /// <summary>
        /// These names serve up to three roles at once: DataTable column names, database column
        /// names read from records (data[GDP] reads the gdp column), and XML element names for
        /// population, food, garden, paper, wood, textile, nappies, other, gdp, documentation and
        /// year. YEAR differs on the database side, where the year is stored as w_year; every query
        /// reads w_year and copies it into the year column. Renaming a constant changes all of its
        /// roles together.
        /// </summary>
        private const string RECORD_ID = "record_id";
        private const string ROW_TYPE = "row_type";
        private const string ROW_LABEL = "row_label";
        private const string YEAR = "year";
        private const string POPULATION = "population";
        private const string WASTE_PER_CAPITA = "waste_per_capita";
        private const string TOTAL_MSW = "total_msw";
        private const string PERC_TO_SWDS = "perc_to_swds";
        private const string FOOD = "food";
        private const string GARDEN = "garden";
        private const string PAPER = "paper";
        private const string WOOD = "wood";
        private const string TEXTILE = "textile";
        private const string NAPPIES = "nappies";
        private const string OTHER = "other";
        private const string DOCUMENTATION = "documentation";
        private const string GDP = "gdp";
        private const string WASTE_GEN_RATE = "waste_gen_rate";
        private const string TOTAL_INDUSTRIAL = "total_industrial";

        /// <summary>
        /// Created once in the constructor and kept for the object's lifetime. FillWorksheetData
        /// uses it to seed and load the MSW defaults row, ModifyRow uses it to save that row, and
        /// the GetMsw* methods delegate to it.
        /// </summary>
        private WasteMSWDefaultsProvider defaultsProviderMsw;
        /// <summary>
        /// Same role for the industrial defaults row, used by FillIndustrialWorksheetData and by
        /// ModifyRow.
        /// </summary>
        private WasteIndustrialDefaultsProvider defaultsProviderIndustrial;

        /// <summary>
        /// Both names go to the base class unchanged. The only extra work is creating the two
        /// defaults providers, which the fill and save methods use without null checks.
        /// </summary>
        public ws4A_MSW(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
          defaultsProviderMsw = new WasteMSWDefaultsProvider();
          defaultsProviderIndustrial = new WasteIndustrialDefaultsProvider();
        }

        #region Interface IWorksheetExt

        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
        }

        #region MSW & Industrial

        /// <summary>
        /// Rebuilds the industrial table's schema from scratch, clearing rows and then dropping all
        /// columns, because the column set is not fixed: total_industrial exists only when the
        /// country's ActivityData parameter is 1. Call this before FillIndustrialWorksheetData,
        /// which writes into these named columns, and again whenever ActivityData may have changed.
        /// </summary>
        public void InitializeIndustrialDataTable(DataTable table)
        {
            table.Clear();
            table.Columns.Clear();

            DataColumn dataColumn = null;
            WasteParameterProvider parameterProvider = new WasteParameterProvider();
            // Parameters come from ShrItems.Country, the same country the fill step later queries,
            // so the schema and the data refer to one country.
            WasteParameters parameters = parameterProvider.GetWasteParameters(ShrItems.Country.Code);

            // Holds the database record_id for year rows, which the save methods use as the UPDATE
            // key; the separator row gets -2 instead.
            dataColumn = new DataColumn(RECORD_ID, Type.GetType("System.Int32"));
            table.Columns.Add(dataColumn);

            // ROW_TYPE holds MswRowType values and rejects null, so every row added to this table
            // needs its type set before Rows.Add. Each fill path in this class sets it first.
            // ModifyRow later unboxes the value as MswRowType to choose the save path.
            dataColumn = new DataColumn(ROW_TYPE, Type.GetType("System.Enum"));
            dataColumn.AllowDBNull = false;
            table.Columns.Add(dataColumn);

            dataColumn = new DataColumn(ROW_LABEL, Type.GetType("System.String"));
            // The empty-string default keeps the label non-null for rows that never set one, such
            // as the separator row.
            dataColumn.DefaultValue = "";
            table.Columns.Add(dataColumn);

            dataColumn = new DataColumn(YEAR, Type.GetType("System.Int32"));
            table.Columns.Add(dataColumn);

            dataColumn = new DataColumn(GDP, Type.GetType("System.Double"));
            table.Columns.Add(dataColumn);

            dataColumn = new DataColumn(WASTE_GEN_RATE, Type.GetType("System.Double"));
            table.Columns.Add(dataColumn);

            // Only the value 1 adds the column; 0 or any other value leaves it out.
            // GetAvailableAmountByCompositionType uses total_industrial when ActivityData is not 0
            // and gdp times waste_gen_rate when it is 0.
            if (parameters.ActivityData == 1)
            {
                dataColumn = new DataColumn(TOTAL_INDUSTRIAL, Type.GetType("System.Double"));
                table.Columns.Add(dataColumn);
            }

            // A percentage, not a fraction: the amount queries divide it by 100, so 75 stands for
            // three quarters.
            dataColumn = new DataColumn(PERC_TO_SWDS, Type.GetType("System.Double"));
            table.Columns.Add(dataColumn);

            dataColumn = new DataColumn(DOCUMENTATION, Type.GetType("System.String"));
            table.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Loads the industrial table in a fixed order: defaults row, separator row, then one row
        /// per year from worksheet_4A_industrial. Before reading, it brings the database in line
        /// with the current range by deleting years before the starting year or after
        /// ShrItems.YearEnd and inserting each missing year in between from the base table.
        /// Example: starting year 2000, YearEnd 2004 and stored years 1999, 2000 and 2002. Then
        /// 1999 is deleted, 2001, 2003 and 2004 are inserted, and the table ends with rows for 2000
        /// to 2004.
        /// </summary>
        public void FillIndustrialWorksheetData(DataTable table)
        {
            // One command object serves every statement below; only CommandText changes between
            // executions.
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            table.Clear();
            // Default values are seeded for the country on first use, so
            // FillWasteIndustrialDefaults below has data to copy into the first row.
            if (!defaultsProviderIndustrial.ExistsDefaultData(ShrItems.Country))
            {
                defaultsProviderIndustrial.AddDefaults(ShrItems.Country);
            }
            DataRow row = null;
            row = table.NewRow();
            // The defaults row comes first and the separator second, with year rows after them.
            // ModifyRow sends this row's edits to defaultsProviderIndustrial.SaveChanges.
            row[ROW_TYPE] = MswRowType.industrialDefaultValues;
            row[ROW_LABEL] = "IPCC Regional Defaults";
            defaultsProviderIndustrial.FillWasteIndustrialDefaults(ShrItems.Country.Code, row);
            // Both leading rows are added before the database work below, so they stay in the
            // table even if that work throws.
            table.Rows.Add(row);
            row = table.NewRow();
            row[ROW_TYPE] = MswRowType.separator;
            row[RECORD_ID] = -2;
            table.Rows.Add(row);

            //
            // Insert rows for each year based on the context data
            //
            IList<short> listExistingYears = new List<short>();
            query = String.Format(
                @"SELECT ws.w_year
                  FROM worksheet_4A_industrial ws 
                  WHERE country_code = '{0}'", ShrItems.Country.Code);
            cmd.CommandText = query;
            // Years are collected before the DELETE below, so the list can still hold years that
            // are about to be removed. That does not matter, because the insert loop only visits
            // years inside the kept range.
            CmdExecutor.executeReader(cmd, data => listExistingYears.Add(Convert.ToInt16(data["w_year"])));
            query = "SELECT starting_year FROM waste_parameters "
              + "WHERE country_code = '" + ShrItems.Country.Code + "'";
            cmd.CommandText = query;
            object startingYearObj = CmdExecutor.executeScalar(cmd);
            // Null (no waste_parameters row for the country) and DBNull (a row without a
            // starting_year) both end the load with an exception before any row is deleted or
            // inserted.
            if (startingYearObj == DBNull.Value || startingYearObj == null)
                throw new ArgumentOutOfRangeException("Unable to load starting year for country: " + ShrItems.Country.Code);
            short startingYear = Convert.ToInt16(startingYearObj);
            // Remove unnecessary data
            query = "DELETE FROM worksheet_4A_industrial WHERE ";
            // The country filter keeps other countries' rows. The range test removes years
            // strictly before startingYear or after YearEnd, so both boundary years are kept.
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "(w_year < " + startingYear.ToString() + " OR ";
            query += "w_year > " + ShrItems.YearEnd.ToString() + ")";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
            // year is a short to match the short values in listExistingYears, so Contains compares
            // values of the same type.
            for (short year = startingYear; year <= ShrItems.YearEnd; year++)
            {
                if (!listExistingYears.Contains(year))
                {
                    // Copies the base row into the new year, with total_industrial and
                    // documentation set to NULL. INSERT ... SELECT adds one row per matching base
                    // row, so when the country has no row in worksheet_4A_industrial_base no year
                    // row is created and that year stays missing from the table.
                    query = String.Format(
                      @"INSERT INTO worksheet_4A_industrial (w_year, country_code, gdp, waste_gen_rate, total_industrial, perc_to_swds, documentation)
                          SELECT {1}, base.country_code, base.gdp, base.waste_gen_rate, NULL, base.perc_to_swds, NULL
                          FROM worksheet_4A_industrial_base base
                          WHERE base.country_code = '{0}'",
                      ShrItems.Country.Code, year);
                    cmd.CommandText = query;
                    // Runs only for years that were absent when the list was read.
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
            // Fill worksheet table
            query = String.Format(
                @"SELECT ws.record_id, ws.w_year, ws.country_code, ws.gdp, ws.waste_gen_rate, ws.total_industrial, ws.perc_to_swds, ws.documentation
                  FROM worksheet_4A_industrial ws
                  WHERE country_code = '{0}'
                  ORDER BY ws.w_year", ShrItems.Country.Code);
            // The query orders by w_year, so the year rows appear in year order after the defaults
            // and separator rows.
            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, data =>
            {
                // Reuses the local row declared above, assigning a new row for every record the
                // reader yields.
                row = table.NewRow();
                this.industrialData2DataRow(data, row);
                table.Rows.Add(row);
            });
        }

        /// <summary>
        /// Maps one worksheet_4A_industrial record to a table row and tags it industrialDataValues,
        /// which routes later edits to SaveIndustrialUserData. The year fills both YEAR and
        /// ROW_LABEL; because the label column is a string, 2003 is stored as "2003".
        /// </summary>
        private void industrialData2DataRow(IDataRecord data, DataRow row)
        {
            row[RECORD_ID] = data[RECORD_ID];
            row[ROW_TYPE] = MswRowType.industrialDataValues;
            row[ROW_LABEL] = data["w_year"];
            row[YEAR] = data["w_year"];
            row[GDP] = data[GDP];
            row[WASTE_GEN_RATE] = data[WASTE_GEN_RATE];
            // Tests the schema built by InitializeIndustrialDataTable, so the ActivityData value
            // at build time decides whether the total is copied, even though the query selects
            // total_industrial in every case.
            if (row.Table.Columns.Contains(TOTAL_INDUSTRIAL))
                row[TOTAL_INDUSTRIAL] = data[TOTAL_INDUSTRIAL];
            row[PERC_TO_SWDS] = data[PERC_TO_SWDS];
            row[DOCUMENTATION] = data[DOCUMENTATION];
        }

        /// <summary>
        /// MSW counterpart of InitializeIndustrialDataTable, rebuilt on every call for the same
        /// reason: total_msw exists only when ActivityData is 1. Besides population and
        /// waste_per_capita it adds seven composition columns, food through other, which
        /// FillWorksheetData, mswData2DataRow and SaveMswUserData address by the same constants.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn dataColumn = null;
            WasteParameterProvider parameterProvider = new WasteParameterProvider();
            WasteParameters parameters = parameterProvider.GetWasteParameters(ShrItems.Country.Code);

            dataColumn = new DataColumn(RECORD_ID, Type.GetType("System.Int32"));
            ipccDataTable.Columns.Add(dataColumn);

            // The same non-null enum column as in the industrial table; FillWorksheetData sets it
            // on every row it adds.
            dataColumn = new DataColumn(ROW_TYPE, Type.GetType("System.Enum"));
            dataColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(ROW_LABEL, Type.GetType("System.String"));
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(YEAR, Type.GetType("System.Int32"));
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(POPULATION, Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(WASTE_PER_CAPITA, Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);

            // With 1, GetTotalMSWDisposedToSWDSList and GetAvailableAmountByCompositionType work
            // from total_msw. With 0, they multiply population by waste_per_capita instead.
            if (parameters.ActivityData == 1)
            {
                dataColumn = new DataColumn(TOTAL_MSW, Type.GetType("System.Double"));
                ipccDataTable.Columns.Add(dataColumn);
            }

            dataColumn = new DataColumn(PERC_TO_SWDS, Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);

            // When FillWorksheetData creates a missing year, it copies the composition columns
            // from food to other out of worksheet_4A_msw_base.
            dataColumn = new DataColumn(FOOD, Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(GARDEN, Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(PAPER, Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(WOOD, Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(TEXTILE, Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(NAPPIES, Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(OTHER, Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(DOCUMENTATION, Type.GetType("System.String"));
            ipccDataTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Follows the same sequence as FillIndustrialWorksheetData, but for worksheet_4A_msw: seed
        /// defaults if missing, add the defaults and separator rows, delete years outside the
        /// starting year to ShrItems.YearEnd, insert missing years from worksheet_4A_msw_base, then
        /// load all year rows in year order. InitializeIpccDataTable must have built the columns
        /// first. Example: starting year 1990, YearEnd 1992 and no stored years give three inserted
        /// rows, 1990 to 1992, each a copy of the base row with total_msw and documentation NULL.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            ipccDataTable.Clear();
            // Seeds the country's MSW defaults on first use, so FillWasteMSWDefaults has data for
            // the first row.
            if (!defaultsProviderMsw.ExistsDefaultData(ShrItems.Country))
            {
                defaultsProviderMsw.AddDefaults(ShrItems.Country);
            }
            DataRow row = null;
            row = ipccDataTable.NewRow();
            row[ROW_TYPE] = MswRowType.mswDefaultValues;
            row[ROW_LABEL] = "IPCC Regional Defaults";
            // The provider fills this row's values. ModifyRow later sends edits of it to
            // defaultsProviderMsw.SaveChanges.
            defaultsProviderMsw.FillWasteMSWDefaults(ShrItems.Country.Code, row);
            ipccDataTable.Rows.Add(row);
            row = ipccDataTable.NewRow();
            row[ROW_TYPE] = MswRowType.separator;
            // The separator carries record_id -2, and ModifyRow has no save case for separator
            // rows, so edits to it are written nowhere.
            row[RECORD_ID] = -2;
            ipccDataTable.Rows.Add(row);

            //
            // Insert rows for each year based on the context data
            //
            IList<short> listExistingYears = new List<short>();
            query = String.Format(
                @"SELECT ws.w_year
                  FROM worksheet_4A_msw ws 
                  WHERE country_code = '{0}'", ShrItems.Country.Code);
            cmd.CommandText = query;
            // Collected before the DELETE below. Stale years outside the range do no harm, because
            // the insert loop never visits them.
            CmdExecutor.executeReader(cmd, data => listExistingYears.Add(Convert.ToInt16(data["w_year"])));
            query = "SELECT starting_year FROM waste_parameters "
              + "WHERE country_code = '" + ShrItems.Country.Code + "'";
            cmd.CommandText = query;
            object startingYearObj = CmdExecutor.executeScalar(cmd);
            // The whole load depends on starting_year. Without it, the method throws and the table
            // holds only the defaults and separator rows.
            if (startingYearObj == DBNull.Value || startingYearObj == null)
                throw new ArgumentOutOfRangeException("Unable to load starting year for country: " + ShrItems.Country.Code);
            short startingYear = Convert.ToInt16(startingYearObj);
            // Remove unnecessary data
            query = "DELETE FROM worksheet_4A_msw WHERE ";
            // Keeps other countries' rows and both boundary years.
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "(w_year < " + startingYear.ToString() + " OR ";
            query += "w_year > " + ShrItems.YearEnd.ToString() + ")";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
            // Closed range: startingYear and YearEnd themselves are inserted when missing.
            for (short year = startingYear; year <= ShrItems.YearEnd; year++)
            {
                if (!listExistingYears.Contains(year))
                {
                    // Each new year copies the base row's population, waste_per_capita,
                    // perc_to_swds and composition shares, while total_msw and documentation start
                    // as NULL. If the country has no base row, nothing is inserted for the year.
                    query = String.Format(
                        @"INSERT INTO worksheet_4A_msw (w_year, country_code, population, waste_per_capita, total_msw, perc_to_swds, 
	                                                                    food, garden, paper, wood, textile, nappies, other, documentation)
                          SELECT {1}, base.country_code, base.population, base.waste_per_capita, NULL, base.perc_to_swds, 
	                             base.food, base.garden, base.paper, base.wood, base.textile, base.nappies, base.other, NULL
                          FROM worksheet_4A_msw_base base
                          WHERE base.country_code = '{0}'", ShrItems.Country.Code, year);
                    cmd.CommandText = query;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
            // Fill worksheet table
            query = String.Format(
                @"SELECT ws.record_id, ws.w_year, ws.country_code, ws.population, ws.total_msw, ws.waste_per_capita, ws.perc_to_swds, 
                             ws.food, ws.garden, ws.paper, ws.wood, ws.textile, ws.nappies, ws.other, ws.documentation
                  FROM worksheet_4A_msw ws
                  WHERE country_code = '{0}'
                  ORDER BY ws.w_year", ShrItems.Country.Code);
            // The query reads total_msw even when the table has no such column; mswData2DataRow
            // then skips it.
            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, data =>
            {
                row = ipccDataTable.NewRow();
                this.mswData2DataRow(data, row);
                ipccDataTable.Rows.Add(row);
            });
        }

        /// <summary>
        /// Maps one worksheet_4A_msw record to a row tagged mswDataValues, so its edits go to
        /// SaveMswUserData, which updates by the record_id copied here. The year becomes both YEAR
        /// and the string label.
        /// </summary>
        private void mswData2DataRow(IDataRecord data, DataRow row)
        {
            row[RECORD_ID] = data[RECORD_ID];
            row[ROW_TYPE] = MswRowType.mswDataValues;
            row[ROW_LABEL] = data["w_year"];
            row[YEAR] = data["w_year"];
            row[POPULATION] = data[POPULATION];
            row[WASTE_PER_CAPITA] = data[WASTE_PER_CAPITA];
            // Tests the schema built by InitializeIpccDataTable, so the layout chosen then decides
            // whether total_msw is copied.
            if (row.Table.Columns.Contains(TOTAL_MSW))
                row[TOTAL_MSW] = data[TOTAL_MSW];
            row[PERC_TO_SWDS] = data[PERC_TO_SWDS];
            row[FOOD] = data[FOOD];
            row[GARDEN] = data[GARDEN];
            row[PAPER] = data[PAPER];
            row[WOOD] = data[WOOD];
            row[TEXTILE] = data[TEXTILE];
            row[NAPPIES] = data[NAPPIES];
            row[OTHER] = data[OTHER];
            row[DOCUMENTATION] = data[DOCUMENTATION];
        }

        /// <summary>
        /// Fills a row from a WasteMSWDefaults object, giving it record_id -1, distinct from the
        /// separator's -2. Population, the total and documentation keep whatever the row already
        /// held.
        /// </summary>
        private void mswDefaults2DataRow(WasteMSWDefaults wasteDefaults, DataRow row)
        {
            row[RECORD_ID] = -1;
            row[ROW_TYPE] = MswRowType.industrialDefaultValues;
            row[WASTE_PER_CAPITA] = wasteDefaults.WastePerCapita;
            row[PERC_TO_SWDS] = wasteDefaults.PercentageToSWDS;
            row[FOOD] = wasteDefaults.Food;
            row[GARDEN] = wasteDefaults.Garden;
            row[PAPER] = wasteDefaults.Paper;
            row[WOOD] = wasteDefaults.Wood;
            row[TEXTILE] = wasteDefaults.Textile;
            row[NAPPIES] = wasteDefaults.Nappies;
            row[OTHER] = wasteDefaults.Other;
        }

        /// <summary>
        /// Values stored in the ROW_TYPE column. Numbering starts at 0 and follows declaration
        /// order, from mswDefaultValues as 0 to industrialDataValues as 4, so reordering the
        /// members changes the stored values. Each table uses one defaults type, the separator and
        /// one data type.
        /// </summary>
        public enum MswRowType
        {
            mswDefaultValues = 0,
            industrialDefaultValues,
            separator,
            mswDataValues,
            industrialDataValues
        }

        protected override void AddRow(DataRow row)
        {
        }

        /// <summary>
        /// Saves an edited row according to its type. Defaults rows go to the matching defaults
        /// provider, year rows go to the update-or-insert methods below, and a separator matches no
        /// case, so nothing is written for it. After the switch, the row is marked unchanged and
        /// ws4A_Results.ResetInternalDataTable is called.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            // Unboxes the stored ROW_TYPE value as MswRowType.
            switch ((MswRowType) row[ROW_TYPE] )
            {
                case MswRowType.mswDefaultValues: defaultsProviderMsw.SaveChanges(row);
                    break;
                case MswRowType.industrialDefaultValues: defaultsProviderIndustrial.SaveChanges(row);
                    break;
                case MswRowType.mswDataValues: this.SaveMswUserData(row);
                    break;
                case MswRowType.industrialDataValues: this.SaveIndustrialUserData(row);
                    break;
            }
            // Marks the row as saved in every case, including the separator, which had no write.
            row.AcceptChanges();
            ws4A_Results.ResetInternalDataTable();
        }

        /// <summary>
        /// Writes one MSW year row back by record_id. The UPDATE sets every value column from the
        /// row; when no record matches, an INSERT with the same columns runs instead. The country
        /// code comes from ShrItems.Country, not from the row. Numbers pass through
        /// Utilities.FormatNumberToQueryValue and text through Utilities.FormatStringToQueryValue.
        /// </summary>
        private void SaveMswUserData(DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "UPDATE worksheet_4A_msw SET ";
            // Also rewrites country_code with the current country on the matched record.
            query += "country_code = " + Utilities.FormatStringToQueryValue(ShrItems.Country.Code, "") + ", ";
            query += "population = " + Utilities.FormatNumberToQueryValue(row[POPULATION]) + ", ";
            query += "waste_per_capita = " + Utilities.FormatNumberToQueryValue(row[WASTE_PER_CAPITA]) + ", ";
            // When the table was built without total_msw (ActivityData not 1), saving writes NULL
            // into total_msw, so a row saved under that layout loses its stored total. Example: a
            // record with total_msw 500 that is edited while ActivityData is 0 ends with total_msw
            // NULL.
            if (row.Table.Columns.Contains(TOTAL_MSW))
                query += "total_msw = " + Utilities.FormatNumberToQueryValue(row[TOTAL_MSW]) + ", ";
            else
                query += "total_msw = NULL, ";
            query += "perc_to_swds = " + Utilities.FormatNumberToQueryValue(row[PERC_TO_SWDS]) + ", ";
            query += "food = " + Utilities.FormatNumberToQueryValue(row[FOOD]) + ", ";
            query += "garden = " + Utilities.FormatNumberToQueryValue(row[GARDEN]) + ", ";
            query += "paper = " + Utilities.FormatNumberToQueryValue(row[PAPER]) + ", ";
            query += "wood = " + Utilities.FormatNumberToQueryValue(row[WOOD]) + ", ";
            query += "textile = " + Utilities.FormatNumberToQueryValue(row[TEXTILE]) + ", ";
            query += "nappies = " + Utilities.FormatNumberToQueryValue(row[NAPPIES]) + ", ";
            query += "other = " + Utilities.FormatNumberToQueryValue(row[OTHER]) + ", ";
            query += "documentation = " + Utilities.FormatStringToQueryValue(row[DOCUMENTATION], "NULL") + " ";
            // Only rows typed mswDataValues reach this method through ModifyRow, and they carry
            // the record_id that mswData2DataRow read from the database.
            query += "WHERE record_id = " + Utilities.FormatNumberToQueryValue(row[RECORD_ID]) + " ";
            cmd.CommandText = query;

            // The affected-row count picks the path: a non-zero count means the record existed,
            // and 0 means record_id matched nothing, so the row is stored as a new record.
            if (CmdExecutor.executeNonQuery(cmd) == 0) // No rows affected, do an insert instead.
            {
                // The INSERT lists the same value columns as the UPDATE above, in the order of the
                // values appended below. Adding a column means adding it to both statements and to
                // both value lists.
                query = String.Format(
                    @"INSERT INTO worksheet_4A_msw
                                            (country_code, population, waste_per_capita, total_msw, perc_to_swds, food, garden, paper, wood, 
                                             textile, nappies, other, documentation) VALUES (");
                query += Utilities.FormatStringToQueryValue(ShrItems.Country.Code, "") + ", ";
                query += Utilities.FormatNumberToQueryValue(row[POPULATION]) + ", ";
                query += Utilities.FormatNumberToQueryValue(row[WASTE_PER_CAPITA]) + ", ";
                if (row.Table.Columns.Contains(TOTAL_MSW))
                    query += Utilities.FormatNumberToQueryValue(row[TOTAL_MSW]) + ", ";
                else
                    query += "NULL, ";
                query += Utilities.FormatNumberToQueryValue(row[PERC_TO_SWDS]) + ", ";
                query += Utilities.FormatNumberToQueryValue(row[FOOD]) + ", ";
                query += Utilities.FormatNumberToQueryValue(row[GARDEN]) + ", ";
                query += Utilities.FormatNumberToQueryValue(row[PAPER]) + ", ";
                query += Utilities.FormatNumberToQueryValue(row[WOOD]) + ", ";
                query += Utilities.FormatNumberToQueryValue(row[TEXTILE]) + ", ";
                query += Utilities.FormatNumberToQueryValue(row[NAPPIES]) + ", ";
                query += Utilities.FormatNumberToQueryValue(row[OTHER]) + ", ";
                query += Utilities.FormatStringToQueryValue(row[DOCUMENTATION], "NULL") + ") ";
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
            // Called here and again by ModifyRow after this method returns.
            ws4A_Results.ResetInternalDataTable();
        }

        /// <summary>
        /// Industrial counterpart of SaveMswUserData: UPDATE by record_id, then INSERT when nothing
        /// matched, with the country taken from ShrItems.Country.
        /// </summary>
        private void SaveIndustrialUserData(DataRow row)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "UPDATE worksheet_4A_industrial SET ";
            query += "country_code = " + Utilities.FormatStringToQueryValue(ShrItems.Country.Code, "") + ", ";
            query += "gdp = " + Utilities.FormatNumberToQueryValue(row[GDP]) + ", ";
            query += "waste_gen_rate = " + Utilities.FormatNumberToQueryValue(row[WASTE_GEN_RATE]) + ", ";
            // Same rule as for total_msw: when the table lacks the total_industrial column, the
            // stored total is overwritten with NULL.
            if (row.Table.Columns.Contains(TOTAL_INDUSTRIAL))
                query += "total_industrial = " + Utilities.FormatNumberToQueryValue(row[TOTAL_INDUSTRIAL]) + ", ";
            else
                query += "total_industrial = NULL, ";
            query += "perc_to_swds = " + Utilities.FormatNumberToQueryValue(row[PERC_TO_SWDS]) + ", ";
            query += "documentation = " + Utilities.FormatStringToQueryValue(row[DOCUMENTATION], "NULL") + " ";
            // Matches on the record_id that industrialData2DataRow copied into the row.
            query += "WHERE record_id = " + Utilities.FormatNumberToQueryValue(row[RECORD_ID]) + " ";
            cmd.CommandText = query;

            // When the UPDATE affects zero rows, the method falls back to inserting the same
            // columns.
            if (CmdExecutor.executeNonQuery(cmd) == 0) // No rows affected, do an insert instead.
            {
                query = String.Format(
                    @"INSERT INTO worksheet_4A_industrial
                                            (country_code, gdp, waste_gen_rate, total_industrial, perc_to_swds, documentation) VALUES (");
                query += Utilities.FormatStringToQueryValue(ShrItems.Country.Code, "") + ", ";
                query += Utilities.FormatNumberToQueryValue(row[GDP]) + ", ";
                query += Utilities.FormatNumberToQueryValue(row[WASTE_GEN_RATE]) + ", ";
                if (row.Table.Columns.Contains(TOTAL_INDUSTRIAL))
                    query += Utilities.FormatNumberToQueryValue(row[TOTAL_INDUSTRIAL]) + ", ";
                else
                    query += "NULL, ";
                query += Utilities.FormatNumberToQueryValue(row[PERC_TO_SWDS]) + ", ";
                query += Utilities.FormatStringToQueryValue(row[DOCUMENTATION], "NULL") + ") ";
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
            ws4A_Results.ResetInternalDataTable();
        }

        protected override void DeleteRow(DataRow row)
        {
        }

        #endregion

        // Tree methods

        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        /// <summary>
        /// Returns a zero emission in Gg for any year, code list and gas; nothing is read from the
        /// worksheet tables.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return new Emission(gasId, 0d, "Gg");
        }

        /// <summary>
        /// Returns null rather than an empty list, so callers must handle a null result.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return null;
        }

        #endregion

        #region XML Serialization

        /// <summary>
        /// Exports all four tables for ShrItems.Country under one record element. That element
        /// holds worksheet4AActivityData, which contains an ipccCode of 4.A followed by one
        /// worksheet4AMSWBase, worksheet4AMSWYear, worksheet4AIndustrialBase or
        /// worksheet4AIndustrialYear child per database row, in that section order. The element
        /// names match the cases in SaveXmlRecord, which reads this layout back.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
             DbCommand cmd = CmdFactory.getDbCommand();
             // Namespace for the nil attribute. A NULL column is written as an empty element
             // carrying nil=true in this namespace, while a present value becomes the element
             // text. SaveXmlRecord tests xsi:nil to turn such elements back into SQL NULL.
             const string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
             string query;
             
             // Elements are created from the root's owner document so they can be appended into
             // it. The record and worksheet4AActivityData elements are attached only at the end,
             // after all four sections are filled.
             XmlElement xmlRecord = xmlRootElement.OwnerDocument.CreateElement("record");
             XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet4AActivityData");
             XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
             xmlDataElement.InnerText = "4.A";
             xmlElement.AppendChild(xmlDataElement);
             //
             // worksheet4AMSWBase
             //
             query = "SELECT country_code, population, waste_per_capita, perc_to_swds, food, garden, paper, ";
             query += "wood, textile, nappies, other, documentation ";
             query += "FROM worksheet_4A_msw_base WHERE ";
             query += "country_code = '" + ShrItems.Country.Code + "'";
             cmd.CommandText = query;
             // Adds one worksheet4AMSWBase element per base row. Numbers go out through
             // Utilities.ToCultureInvariantString, and ToSqlNumber parses them back with the
             // invariant culture on import. Documentation is a direct string cast, used only after
             // the DBNull check.
             CmdExecutor.executeReader(cmd, rd => {
                 XmlElement xmlBase = xmlRootElement.OwnerDocument.CreateElement("worksheet4AMSWBase");
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                 // country_code is written out, but SaveXmlRecord discards it and uses the current
                 // country on import.
                 xmlDataElement.InnerText = rd["country_code"].ToString();
                 xmlBase.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(POPULATION);
                 // Every numeric element follows this pattern: the value as invariant text, or
                 // nil=true when the column is NULL.
                 if (rd[POPULATION] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[POPULATION]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlBase.AppendChild(xmlDataElement);
                 // Multi-word fields use camelCase element names such as wastePerCapita and
                 // percToSwds instead of the column constants, and SaveXmlRecord matches these
                 // exact literals.
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("wastePerCapita");
                 if (rd[WASTE_PER_CAPITA] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[WASTE_PER_CAPITA]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlBase.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("percToSwds");
                 if (rd[PERC_TO_SWDS] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[PERC_TO_SWDS]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlBase.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(FOOD);
                 if (rd[FOOD] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[FOOD]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlBase.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(GARDEN);
                 if (rd[GARDEN] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[GARDEN]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlBase.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(PAPER);
                 if (rd[PAPER] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[PAPER]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlBase.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(WOOD);
                 if (rd[WOOD] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[WOOD]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlBase.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(TEXTILE);
                 if (rd[TEXTILE] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[TEXTILE]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlBase.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(NAPPIES);
                 if (rd[NAPPIES] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[NAPPIES]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlBase.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(OTHER);
                 if (rd[OTHER] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[OTHER]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlBase.AppendChild(xmlDataElement);
                 // Documentation text is set as-is; XmlElement.InnerText escapes markup characters
                 // in the output.
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(DOCUMENTATION);
                 if (rd[DOCUMENTATION] != DBNull.Value)
                     xmlDataElement.InnerText = (string)rd[DOCUMENTATION];
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlBase.AppendChild(xmlDataElement);
                 xmlElement.AppendChild(xmlBase);
             });
             //
             // worksheet4AMSWYear
             //
             query = "SELECT country_code, w_year, population, waste_per_capita, total_msw, perc_to_swds, food, garden, paper, ";
             query += "wood, textile, nappies, other, documentation ";
             query += "FROM worksheet_4A_msw WHERE ";
             query += "country_code = '" + ShrItems.Country.Code + "'";
             cmd.CommandText = query;
             CmdExecutor.executeReader( cmd, rd =>
             {
                 // Uses the same field pattern as the base section, plus year and totalMsw.
                 XmlElement xmlYear = xmlRootElement.OwnerDocument.CreateElement("worksheet4AMSWYear");
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                 xmlDataElement.InnerText = rd["country_code"].ToString();
                 xmlYear.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(YEAR);
                 // w_year is written with ToString and without a null check. On import it is
                 // parsed with ToSqlNumber, also without a nil check.
                 xmlDataElement.InnerText = rd["w_year"].ToString();
                 xmlYear.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(POPULATION);
                 if (rd[POPULATION] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[POPULATION]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlYear.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("wastePerCapita");
                 if (rd[WASTE_PER_CAPITA] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[WASTE_PER_CAPITA]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlYear.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("totalMsw");
                 if (rd[TOTAL_MSW] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[TOTAL_MSW]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlYear.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("percToSwds");
                 if (rd[PERC_TO_SWDS] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[PERC_TO_SWDS]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlYear.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(FOOD);
                 if (rd[FOOD] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[FOOD]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlYear.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(GARDEN);
                 if (rd[GARDEN] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[GARDEN]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlYear.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(PAPER);
                 if (rd[PAPER] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[PAPER]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlYear.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(WOOD);
                 if (rd[WOOD] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[WOOD]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlYear.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(TEXTILE);
                 if (rd[TEXTILE] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[TEXTILE]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlYear.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(NAPPIES);
                 if (rd[NAPPIES] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[NAPPIES]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlYear.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(OTHER);
                 if (rd[OTHER] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[OTHER]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlYear.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(DOCUMENTATION);
                 if (rd[DOCUMENTATION] != DBNull.Value)
                     xmlDataElement.InnerText = (string)rd[DOCUMENTATION];
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlYear.AppendChild(xmlDataElement);
                 xmlElement.AppendChild(xmlYear);
             });
             //
             // worksheet4AIndustrialBase
             //
             query = "SELECT country_code, gdp, waste_gen_rate, perc_to_swds, documentation ";
             query += "FROM worksheet_4A_industrial_base WHERE ";
             query += "country_code = '" + ShrItems.Country.Code + "'";
             cmd.CommandText = query;
             CmdExecutor.executeReader(cmd, rd =>
             {
                 XmlElement xmlBase = xmlRootElement.OwnerDocument.CreateElement("worksheet4AIndustrialBase");
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                 xmlDataElement.InnerText = rd["country_code"].ToString();
                 xmlBase.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(GDP);
                 if (rd[GDP] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[GDP]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlBase.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("wasteGenRate");
                 if (rd[WASTE_GEN_RATE] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[WASTE_GEN_RATE]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlBase.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("percToSwds");
                 if (rd[PERC_TO_SWDS] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[PERC_TO_SWDS]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlBase.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(DOCUMENTATION);
                 if (rd[DOCUMENTATION] != DBNull.Value)
                     xmlDataElement.InnerText = (string)rd[DOCUMENTATION];
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlBase.AppendChild(xmlDataElement);
                 xmlElement.AppendChild(xmlBase);
             });
             //
             // worksheet4AIndustrialYear
             //
             query = "SELECT country_code, w_year, gdp, waste_gen_rate, total_industrial, perc_to_swds, documentation ";
             query += "FROM worksheet_4A_industrial WHERE ";
             query += "country_code = '" + ShrItems.Country.Code + "'";
             cmd.CommandText = query;
             CmdExecutor.executeReader(cmd, rd =>
             {
                 XmlElement xmlYear = xmlRootElement.OwnerDocument.CreateElement("worksheet4AIndustrialYear");
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                 xmlDataElement.InnerText = rd["country_code"].ToString();
                 xmlYear.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(YEAR);
                 xmlDataElement.InnerText = rd["w_year"].ToString();
                 xmlYear.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(GDP);
                 if (rd[GDP] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[GDP]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlYear.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("wasteGenRate");
                 if (rd[WASTE_GEN_RATE] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[WASTE_GEN_RATE]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlYear.AppendChild(xmlDataElement);
                 // totalIndustrial is exported from the database whatever columns the worksheet
                 // table was built with.
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("totalIndustrial");
                 if (rd[TOTAL_INDUSTRIAL] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[TOTAL_INDUSTRIAL]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlYear.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("percToSwds");
                 if (rd[PERC_TO_SWDS] != DBNull.Value)
                     xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd[PERC_TO_SWDS]);
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlYear.AppendChild(xmlDataElement);
                 xmlDataElement = xmlRootElement.OwnerDocument.CreateElement(DOCUMENTATION);
                 if (rd[DOCUMENTATION] != DBNull.Value)
                     xmlDataElement.InnerText = (string)rd[DOCUMENTATION];
                 else
                     xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                 xmlYear.AppendChild(xmlDataElement);
                 xmlElement.AppendChild(xmlYear);
             });
             // Add to XML
             xmlRecord.AppendChild(xmlElement);
             // The record joins the root only after all four queries have run, so each call
             // appends exactly one record element.
             xmlRootElement.AppendChild(xmlRecord);
        }

        /// <summary>
        /// Turns imported text into an SQL numeric literal. Parsing uses the invariant culture with
        /// NumberStyles.Float, which allows surrounding spaces, a sign, a decimal point and an
        /// exponent but no group separators; a parsed number is reprinted in round-trip format.
        /// Examples: " 12.5 " gives 12.5 and "3e2" gives 300, while "1,5" and "" give NULL. Only a
        /// parsed double or the word NULL comes out, and the INSERT statements place it unquoted.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number.ToString("R", CultureInfo.InvariantCulture);
            return "NULL";
        }

        /// <summary>
        /// Imports one XML record in the layout FillXmlWorksheetData writes. The outer reader walks
        /// the record. For each of the four section elements it opens a subtree reader, collects
        /// the child values into the string slots declared below, and runs one INSERT for that
        /// element into the matching table under ShrItems.Country. Rows are only added here;
        /// existing rows are neither updated nor deleted.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<String> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = String.Empty;
            // These slots are declared once for the whole record and are not reset between
            // elements, so all four sections share them. percToSwds and documentation, for
            // example, are read by both the MSW and the industrial sections.
            string sYear = "";
            string sPopulation = "";
            string sWastePerCapita = "";
            string sTotalMsw = "";
            string sPercToSwds = "";
            string sFood = "";
            string sGarden = "";
            string sPaper = "";
            string sWood = "";
            string sTextile = "";
            string sNappies = "";
            string sOther = "";
            string sDocumentation = string.Empty;
            string sGdp = "";
            string sWasteGenRate = "";
            string sTotalIndustrial = "";

            XmlReader xmlMswBase = null;
            XmlReader xmlMswYear = null;
            XmlReader xmlIndBase = null;
            XmlReader xmlIndYear = null;
            // The outer loop visits every node of the record. Only the section elements named in
            // the switch trigger an insert; any other element, such as ipccCode or the wrapper
            // elements, is passed over.
            while (xmlRecord.Read())
            {
                if (xmlRecord.NodeType == XmlNodeType.Element)
                {
                    switch (xmlRecord.LocalName)
                    {
                        case "worksheet4AMSWBase":
                            // ReadSubtree gives a reader scoped to this element, so the inner loop
                            // stops at the section's end instead of running into the next section.
                            xmlMswBase = xmlRecord.ReadSubtree();
                            while (xmlMswBase.Read())
                            {
                                if (xmlMswBase.NodeType == XmlNodeType.Element)
                                {
                                    string nodeName = xmlMswBase.LocalName;
                                    switch (nodeName)
                                    {
                                        case "countryCode":
                                            // The country code in the file is read and dropped.
                                            // The INSERT uses ShrItems.Country.Code, so a record
                                            // is loaded into whichever country is current.
                                            xmlMswBase.ReadString();
                                            break;
                                        case POPULATION:
                                            // An element with xsi:nil set to "true" becomes SQL
                                            // NULL. Any other text goes through ToSqlNumber, which
                                            // also yields NULL when the text is not a number.
                                            if (xmlMswBase.GetAttribute("xsi:nil") != "true")
                                                sPopulation = ToSqlNumber(xmlMswBase.ReadString());
                                            else
                                                sPopulation = "NULL";
                                            break;
                                        case "wastePerCapita":
                                            if (xmlMswBase.GetAttribute("xsi:nil") != "true")
                                                sWastePerCapita = ToSqlNumber(xmlMswBase.ReadString());
                                            else
                                                sWastePerCapita = "NULL";
                                            break;
                                        case "percToSwds":
                                            if (xmlMswBase.GetAttribute("xsi:nil") != "true")
                                                sPercToSwds = ToSqlNumber(xmlMswBase.ReadString());
                                            else
                                                sPercToSwds = "NULL";
                                            break;
                                        case FOOD:
                                            if (xmlMswBase.GetAttribute("xsi:nil") != "true")
                                                sFood = ToSqlNumber(xmlMswBase.ReadString());
                                            else
                                                sFood = "NULL";
                                            break;
                                        case GARDEN:
                                            if (xmlMswBase.GetAttribute("xsi:nil") != "true")
                                                sGarden = ToSqlNumber(xmlMswBase.ReadString());
                                            else
                                                sGarden = "NULL";
                                            break;
                                        case PAPER:
                                            if (xmlMswBase.GetAttribute("xsi:nil") != "true")
                                                sPaper = ToSqlNumber(xmlMswBase.ReadString());
                                            else
                                                sPaper = "NULL";
                                            break;
                                        case WOOD:
                                            if (xmlMswBase.GetAttribute("xsi:nil") != "true")
                                                sWood = ToSqlNumber(xmlMswBase.ReadString());
                                            else
                                                sWood = "NULL";
                                            break;
                                        case TEXTILE:
                                            if (xmlMswBase.GetAttribute("xsi:nil") != "true")
                                                sTextile = ToSqlNumber(xmlMswBase.ReadString());
                                            else
                                                sTextile = "NULL";
                                            break;
                                        case NAPPIES:
                                            if (xmlMswBase.GetAttribute("xsi:nil") != "true")
                                                sNappies = ToSqlNumber(xmlMswBase.ReadString());
                                            else
                                                sNappies = "NULL";
                                            break;
                                        case OTHER:
                                            if (xmlMswBase.GetAttribute("xsi:nil") != "true")
                                                sOther = ToSqlNumber(xmlMswBase.ReadString());
                                            else
                                                sOther = "NULL";
                                            break;
                                        // Documentation is wrapped in single quotes with each
                                        // inner quote doubled, so it's becomes 'it''s' in the
                                        // statement; nil gives an unquoted NULL.
                                        case DOCUMENTATION:
                                            if (xmlMswBase.GetAttribute("xsi:nil") != "true")
                                                sDocumentation = "'" + xmlMswBase.ReadString().Replace("'", "''") + "'";
                                            else
                                                sDocumentation = "NULL";
                                            break;
                                    }
                                }
                            }
                            // Inserts the base values collected above. An element missing from the
                            // XML leaves its slot with whatever it held before.
                            query = @"INSERT INTO worksheet_4A_msw_base (country_code, population, waste_per_capita, ";
                            query += @"perc_to_swds, food, garden, paper, wood, textile, nappies, other, documentation) VALUES (";
                            query += @"'" + ShrItems.Country.Code + "', " + sPopulation + ", " + sWastePerCapita + ", " + sPercToSwds + ", ";
                            query += sFood + ", " + sGarden + ", " + sPaper + ", " + sWood + ", " + sTextile + ", ";
                            query += sNappies + ", " + sOther + ", " + sDocumentation + ")";
                            cmd.CommandText = query;
                            CmdExecutor.executeNonQuery(cmd);
                            break;
                        // Each year element reuses slots that earlier elements filled, including
                        // those of the previous year.
                        case "worksheet4AMSWYear":
                            xmlMswYear = xmlRecord.ReadSubtree();
                            while (xmlMswYear.Read())
                            {
                                if (xmlMswYear.NodeType == XmlNodeType.Element)
                                {
                                    string nodeName = xmlMswYear.LocalName;
                                    switch (nodeName)
                                    {
                                        case "countryCode":
                                            xmlMswYear.ReadString();
                                            break;
                                        case YEAR:
                                            // The year has no nil branch and goes straight through
                                            // ToSqlNumber, so a non-numeric year becomes NULL.
                                            sYear = ToSqlNumber(xmlMswYear.ReadString());
                                            break;
                                        case POPULATION:
                                            if (xmlMswYear.GetAttribute("xsi:nil") != "true")
                                                sPopulation = ToSqlNumber(xmlMswYear.ReadString());
                                            else
                                                sPopulation = "NULL";
                                            break;
                                        case "wastePerCapita":
                                            if (xmlMswYear.GetAttribute("xsi:nil") != "true")
                                                sWastePerCapita = ToSqlNumber(xmlMswYear.ReadString());
                                            else
                                                sWastePerCapita = "NULL";
                                            break;
                                        // totalMsw is read and stored as given, whatever the
                                        // current ActivityData setting.
                                        case "totalMsw":
                                            if (xmlMswYear.GetAttribute("xsi:nil") != "true")
                                                sTotalMsw = ToSqlNumber(xmlMswYear.ReadString());
                                            else
                                                sTotalMsw = "NULL";
                                            break;
                                        case "percToSwds":
                                            if (xmlMswYear.GetAttribute("xsi:nil") != "true")
                                                sPercToSwds = ToSqlNumber(xmlMswYear.ReadString());
                                            else
                                                sPercToSwds = "NULL";
                                            break;
                                        case FOOD:
                                            if (xmlMswYear.GetAttribute("xsi:nil") != "true")
                                                sFood = ToSqlNumber(xmlMswYear.ReadString());
                                            else
                                                sFood = "NULL";
                                            break;
                                        case GARDEN:
                                            if (xmlMswYear.GetAttribute("xsi:nil") != "true")
                                                sGarden = ToSqlNumber(xmlMswYear.ReadString());
                                            else
                                                sGarden = "NULL";
                                            break;
                                        case PAPER:
                                            if (xmlMswYear.GetAttribute("xsi:nil") != "true")
                                                sPaper = ToSqlNumber(xmlMswYear.ReadString());
                                            else
                                                sPaper = "NULL";
                                            break;
                                        case WOOD:
                                            if (xmlMswYear.GetAttribute("xsi:nil") != "true")
                                                sWood = ToSqlNumber(xmlMswYear.ReadString());
                                            else
                                                sWood = "NULL";
                                            break;
                                        case TEXTILE:
                                            if (xmlMswYear.GetAttribute("xsi:nil") != "true")
                                                sTextile = ToSqlNumber(xmlMswYear.ReadString());
                                            else
                                                sTextile = "NULL";
                                            break;
                                        case NAPPIES:
                                            if (xmlMswYear.GetAttribute("xsi:nil") != "true")
                                                sNappies = ToSqlNumber(xmlMswYear.ReadString());
                                            else
                                                sNappies = "NULL";
                                            break;
                                        case OTHER:
                                            if (xmlMswYear.GetAttribute("xsi:nil") != "true")
                                                sOther = ToSqlNumber(xmlMswYear.ReadString());
                                            else
                                                sOther = "NULL";
                                            break;
                                        case DOCUMENTATION:
                                            if (xmlMswYear.GetAttribute("xsi:nil") != "true")
                                                sDocumentation = "'" + xmlMswYear.ReadString().Replace("'", "''") + "'";
                                            else
                                                sDocumentation = "NULL";
                                            break;
                                    }
                                }
                            }
                            // Inserts one worksheet_4A_msw row per worksheet4AMSWYear element,
                            // without a record_id.
                            query = @"INSERT INTO worksheet_4A_msw (country_code, w_year, population, waste_per_capita, total_msw, ";
                            query += @"perc_to_swds, food, garden, paper, wood, textile, nappies, other, documentation) VALUES (";
                            query += @"'" + ShrItems.Country.Code + "', " + sYear + ", " + sPopulation + ", " + sWastePerCapita + ", ";
                            query += sTotalMsw + ", " + sPercToSwds + ", ";
                            query += sFood + ", " + sGarden + ", " + sPaper + ", " + sWood + ", " + sTextile + ", ";
                            query += sNappies + ", " + sOther + ", " + sDocumentation + ")";
                            cmd.CommandText = query;
                            CmdExecutor.executeNonQuery(cmd);
                            break;
                        case "worksheet4AIndustrialBase":
                            xmlIndBase = xmlRecord.ReadSubtree();
                            while (xmlIndBase.Read())
                            {
                                if (xmlIndBase.NodeType == XmlNodeType.Element)
                                {
                                    string nodeName = xmlIndBase.LocalName;
                                    switch (nodeName)
                                    {
                                        case "countryCode":
                                            xmlIndBase.ReadString();
                                            break;
                                        case GDP:
                                            if (xmlIndBase.GetAttribute("xsi:nil") != "true")
                                                sGdp = ToSqlNumber(xmlIndBase.ReadString());
                                            else
                                                sGdp = "NULL";
                                            break;
                                        case "wasteGenRate":
                                            if (xmlIndBase.GetAttribute("xsi:nil") != "true")
                                                sWasteGenRate = ToSqlNumber(xmlIndBase.ReadString());
                                            else
                                                sWasteGenRate = "NULL";
                                            break;
                                        case "percToSwds":
                                            if (xmlIndBase.GetAttribute("xsi:nil") != "true")
                                                sPercToSwds = ToSqlNumber(xmlIndBase.ReadString());
                                            else
                                                sPercToSwds = "NULL";
                                            break;
                                        case DOCUMENTATION:
                                            if (xmlIndBase.GetAttribute("xsi:nil") != "true")
                                                sDocumentation = "'" + xmlIndBase.ReadString().Replace("'", "''") + "'";
                                            else
                                                sDocumentation = "NULL";
                                            break;
                                    }
                                }
                            }
                            // Industrial base insert. percToSwds and documentation come from the
                            // same shared slots that the MSW sections use.
                            query = @"INSERT INTO worksheet_4A_industrial_base (country_code, gdp, waste_gen_rate, ";
                            query += @"perc_to_swds, documentation) VALUES (";
                            query += @"'" + ShrItems.Country.Code + "', " + sGdp + ", " + sWasteGenRate + ", " + sPercToSwds + ", " + sDocumentation + ")";
                            cmd.CommandText = query;
                            CmdExecutor.executeNonQuery(cmd);
                            break;
                        case "worksheet4AIndustrialYear":
                            xmlIndYear = xmlRecord.ReadSubtree();
                            while (xmlIndYear.Read())
                            {
                                if (xmlIndYear.NodeType == XmlNodeType.Element)
                                {
                                    string nodeName = xmlIndYear.LocalName;
                                    switch (nodeName)
                                    {
                                        case "countryCode":
                                            xmlIndYear.ReadString();
                                            break;
                                        case YEAR:
                                            sYear = ToSqlNumber(xmlIndYear.ReadString());
                                            break;
                                        case GDP:
                                            if (xmlIndYear.GetAttribute("xsi:nil") != "true")
                                                sGdp = ToSqlNumber(xmlIndYear.ReadString());
                                            else
                                                sGdp = "NULL";
                                            break;
                                        case "wasteGenRate":
                                            if (xmlIndYear.GetAttribute("xsi:nil") != "true")
                                                sWasteGenRate = ToSqlNumber(xmlIndYear.ReadString());
                                            else
                                                sWasteGenRate = "NULL";
                                            break;
                                        case "totalIndustrial":
                                            if (xmlIndYear.GetAttribute("xsi:nil") != "true")
                                                sTotalIndustrial = ToSqlNumber(xmlIndYear.ReadString());
                                            else
                                                sTotalIndustrial = "NULL";
                                            break;
                                        case "percToSwds":
                                            if (xmlIndYear.GetAttribute("xsi:nil") != "true")
                                                sPercToSwds = ToSqlNumber(xmlIndYear.ReadString());
                                            else
                                                sPercToSwds = "NULL";
                                            break;
                                        case DOCUMENTATION:
                                            if (xmlIndYear.GetAttribute("xsi:nil") != "true")
                                                sDocumentation = "'" + xmlIndYear.ReadString().Replace("'", "''") + "'";
                                            else
                                                sDocumentation = "NULL";
                                            break;
                                    }
                                }
                            }
                            query = @"INSERT INTO worksheet_4A_industrial (country_code, w_year, gdp, waste_gen_rate, total_industrial, ";
                            query += @"perc_to_swds, documentation) VALUES (";
                            // Inserts the year, totals and shares of one industrial year row under
                            // the current country.
                            query += @"'" + ShrItems.Country.Code + "', " + sYear + "," + sGdp + ", " + sWasteGenRate + ", ";
                            query += sTotalIndustrial + ", " + sPercToSwds + ", " + sDocumentation + ")";
                            cmd.CommandText = query;
                            CmdExecutor.executeNonQuery(cmd);
                            break;
                    }
                }
            }
            // Called once, after the whole record has been processed.
            ws4A_Results.ResetInternalDataTable();
        }

        #endregion

        /// <summary>
        /// Deletes the base and year tables of both data sets for ShrItems.Country, one DELETE per
        /// table in a fixed order. Rows of other countries are untouched.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            // The country filter in each statement limits the delete to ShrItems.Country.
            query = "DELETE FROM worksheet_4A_msw_base WHERE country_code = '" + ShrItems.Country.Code + "'";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
            query = "DELETE FROM worksheet_4A_msw WHERE country_code = '" + ShrItems.Country.Code + "'";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
            query = "DELETE FROM worksheet_4A_industrial_base WHERE country_code = '" + ShrItems.Country.Code + "'";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
            query = "DELETE FROM worksheet_4A_industrial WHERE country_code = '" + ShrItems.Country.Code + "'";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        /// <summary>
        /// This method and the next two return defaultsProviderMsw's collections as the provider
        /// gives them.
        /// </summary>
        public IEnumerable<MSWComposition> GetMswCompositions()
        {
          return defaultsProviderMsw.GetMswCompositions();
        }

        public IEnumerable<MSWDisposedToSWDS> GetMswDisposedToSWDS()
        {
          return defaultsProviderMsw.GetMswDisposedToSWDS();
        }

        public IEnumerable<MSWWastePerCapita> GetMswWastePerCapita()
        {
          return defaultsProviderMsw.GetMswWastePerCapita();
        }

        /// <summary>
        /// Sets one column to the same value in every year row of the given country. For example,
        /// colName food with value 20 writes 20 into food for all years. colName goes into the
        /// statement as written, so it must be an actual worksheet_4A_msw column. The value is
        /// formatted as a number, and the passed country is used rather than ShrItems.Country.
        /// </summary>
        public void UpdateAllYearsMSW(Country country, string colName, Object value)
        {
          DbCommand cmd = CmdFactory.getDbCommand();
          string query = string.Empty;
          
          query = @"UPDATE worksheet_4A_msw SET " + colName + " = " + Utilities.FormatNumberToQueryValue(value) + " ";
          query += "WHERE " ;
          query += "country_code = '" + country.Code + "'";
          cmd.CommandText = query;
          CmdExecutor.executeNonQuery(cmd);
          ws4A_Results.ResetInternalDataTable();
        }
        
        /// <summary>
        /// Industrial counterpart: writes one value into one worksheet_4A_industrial column for all
        /// of the country's years.
        /// </summary>
        public void UpdateAllYearsIndustrial(Country country, string colName, Object value)
        {
          DbCommand cmd = CmdFactory.getDbCommand();
          string query = string.Empty;
          
          query = @"UPDATE worksheet_4A_industrial SET " + colName + " = " + Utilities.FormatNumberToQueryValue(value) + " ";
          query += "WHERE " ;
          query += "country_code = '" + country.Code + "'";
          cmd.CommandText = query;
          CmdExecutor.executeNonQuery(cmd);
          ws4A_Results.ResetInternalDataTable();
        }

        /// <summary>
        /// Builds a map from year to the MSW amount sent to SWDS for the passed country. The
        /// formula depends on the ActivityData of ShrItems.Country: 0 computes population ×
        /// waste_per_capita × perc_to_swds/100, and any other value uses total_msw ×
        /// perc_to_swds/100. Example: population 2000, waste_per_capita 0.4 and perc_to_swds 75
        /// give 2000 × 0.4 × 0.75 = 600.
        /// </summary>
        public IDictionary<short, double> GetTotalMSWDisposedToSWDSList(Country country)
        {
          DbCommand cmd = CmdFactory.getDbCommand();
          string query = string.Empty;
          WasteParameterProvider parameterProvider = new WasteParameterProvider();
          WasteParameters parameters = parameterProvider.GetWasteParameters(ShrItems.Country.Code);
          IDictionary<short, double> list = new Dictionary<short, double>();

          if (parameters.ActivityData == 0)
          {
            // The arithmetic runs in the database, so a NULL in any factor makes the amount NULL.
            query = @"SELECT w_year, (population * waste_per_capita * (perc_to_swds/100)) as amount ";
          }
          else
          {
            // Any ActivityData other than 0 takes this branch.
            query = @"SELECT w_year, (total_msw * (perc_to_swds/100)) as amount ";
          }
          query += "FROM worksheet_4A_msw WHERE country_code = '" + country.Code + "'";
          cmd.CommandText = query;
          
          CmdExecutor.executeReader(cmd, rd =>
            {
              // Convert2DoubleOrDefault receives 0 as its fallback for a NULL amount. The (short)
              // cast unboxes w_year, so the column must arrive as a 16-bit integer. Dictionary.Add
              // throws if a year occurs twice.
              list.Add(((short)rd["w_year"]), Utilities.Convert2DoubleOrDefault(rd["amount"], 0));
            }
          );                 
          
          return list;
        }

        /// <summary>
        /// Returns the amount not sent to SWDS for one inventory year. Composition type 1 reads
        /// worksheet_4A_msw, type 2 reads worksheet_4A_industrial, and any other id returns null
        /// without a query. Either way the amount is X − X × perc_to_swds/100, where X is the
        /// stored total when ActivityData is not 0 and the product of the two driver columns when
        /// it is 0. Example: total_msw 500 and perc_to_swds 60 give 500 − 300 = 200.
        /// </summary>
        public double? GetAvailableAmountByCompositionType(Country country, Inventory inventory, int compositionTypeId)
        {
          DbCommand cmd = CmdFactory.getDbCommand();
          string query = string.Empty;

          WasteParameterProvider parameterProvider = new WasteParameterProvider();
          WasteParameters parameters = parameterProvider.GetWasteParameters(ShrItems.Country.Code);

          switch (compositionTypeId)
          { 
             // Only the two ids 1 (MSW) and 2 (industrial) are handled.
             case 1: 
              if (parameters.ActivityData == 0)
              {
                // Subtracts the SWDS share from the generated total: population 1000,
                // waste_per_capita 0.5 and perc_to_swds 40 give 500 − 200 = 300.
                query = @"SELECT (population * waste_per_capita - population * waste_per_capita * (perc_to_swds/100)) as amount ";
                query += "FROM worksheet_4A_msw ";
              }
              else
              {
                query = @"SELECT (total_msw - total_msw * (perc_to_swds/100)) as amount ";
                query += "FROM worksheet_4A_msw ";
              }
              break;
             case 2:
              if (parameters.ActivityData == 0)
              {
                // Industrial form of the same difference: gdp 200, waste_gen_rate 2 and
                // perc_to_swds 25 give 400 − 100 = 300.
                query = @"SELECT (gdp * waste_gen_rate - gdp * waste_gen_rate * (perc_to_swds/100)) as amount ";
                query += "FROM worksheet_4A_industrial ";
              }
              else
              {
                query = @"SELECT (total_industrial - total_industrial * (perc_to_swds/100)) as amount ";
                query += "FROM worksheet_4A_industrial ";
              }
              break;
            default: return null;
          }
          // Rows are filtered by the passed country and inventory.Year, while the mode still comes
          // from ShrItems.Country.
          query += "WHERE country_code = '" + country.Code + "' AND ";
          query += "w_year = " + inventory.Year.ToString();
          cmd.CommandText = query;
          object resultObj = CmdExecutor.executeScalar(cmd);
          // A missing year row, or a NULL amount caused by a NULL factor, gives null. Otherwise
          // the (double?) cast unboxes the scalar, which requires the database to return a double.
          if (resultObj == null || resultObj == DBNull.Value)
            return null;
          return (double?)resultObj;
        }
    }
}
