/*
 * Stores yearly production, import and export of one gas for one category and derives from them
 * yearly series named retired agent, bank, release, servicing, new equipment and emission. A
 * DataStore reads the stored rows through three InterpolationDictionary instances, one per
 * quantity. Each dictionary links its per-year entries and recalculates them until none is dirty,
 * and the DataStore then runs a year-by-year stock model. FillWorksheetData shows that model in
 * the grid, and ComputeEmissions sums it for reporting. Grid edits go back through
 * SaveIpccDataTable, which sends each changed row to AddRow, ModifyRow or DeleteRow and then
 * rebuilds the table from the database. The remaining members move the same records between the
 * database and XML, the uncertainty table and an imported workbook, building SQL text by
 * concatenation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using System.Data.Common;

using Infragistics.Excel;

using Infragistics.Win.UltraWinGrid;

using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet whose fields dataStore and ceDataStore hold two computed views. The first is for
    /// the category and gas selected in the shared items and is shown in the grid. The second is
    /// kept for emission queries on any category and gas.
    /// </summary>
    class ws2F3 : AWorksheet
    {

        /// <summary>
        /// Per-year entries of one stored quantity, the column named by Column, for one category
        /// and gas, keyed by inventory year. Compute must run before GetValue returns anything but
        /// 0. Each entry gets Previous and Next links to the entries of the neighbouring years.
        /// </summary>
        class InterpolationDictionary : Dictionary<short, Interpolation2F3>
        {

            #region Private Properties

            /// <summary>
            /// Taken from the database manager singleton at construction and used by Compute for
            /// its query.
            /// </summary>
            private ICommandFactory CmdFactory { get; set; }
            private CommandExecutor CmdExecutor { get; set; }

            #endregion

            #region Public Properties

            public IpccCategory IpccCategory { get; set; }
            public Gas Gas { get; set; }
            /// <summary>
            /// Column name inserted directly into the SELECT in Compute; the DataStore passes
            /// production, import or export.
            /// </summary>
            public string Column { get; set; }

            #endregion

            #region Constructor

            /// <summary>
            /// Only stores the category, gas and column; no data is read until Compute runs.
            /// </summary>
            public InterpolationDictionary(IpccCategory ipccCategory, Gas gas, string column)
            {

                CmdFactory = DatabaseManager.Instance.CommandFactory;
                CmdExecutor = DatabaseManager.Instance.CommandExecutor;

                this.IpccCategory = ipccCategory;
                this.Gas = gas;
                this.Column = column;

            }

            #endregion

            #region Other Methods

            /// <summary>
            /// Returns the entry's Value for the year, or 0 when the year lies outside the range
            /// last computed, so sums over such years add nothing.
            /// </summary>
            public double GetValue(short inventoryYear)
            {

                if (this.ContainsKey(inventoryYear))
                    return this[inventoryYear].Value;
                else
                    return 0;

            }

            /// <summary>
            /// Rebuilds the dictionary for startYear through endYear inclusive in three steps: a
            /// linked chain of empty entries, then values merged in from the database, then
            /// repeated recalculation. If the gas has no introduction year, the method returns
            /// before clearing and leaves earlier entries in place.
            /// </summary>
            public void Compute(short startYear, short endYear)
            {

                DbCommand DbCmd = CmdFactory.getDbCommand();
                string sql;

                // The same gas parameter object is assigned to every entry created below.
                Gas2F3Data GasData = new Gas2F3Data(SharedItems.Instance.Country, IpccCategory, Gas);
                if (GasData.IntroYear == null)
                    return;

                this.Clear();
                
                for (short i = startYear; i <= endYear; i++)
                {

                    Interpolation2F3 iInfo = new Interpolation2F3();
                    iInfo.GasData = GasData;
                    iInfo.Year = i;
                    // Years are added in ascending order without gaps, so from the second entry on
                    // the previous year is present, and the two assignments form a doubly linked
                    // chain. Example: for 1990 to 1992, 1991 gets Previous 1990 and becomes 1990's
                    // Next.
                    if (this.Count > 0)
                    {
                        iInfo.Previous = this[(short)(iInfo.Year - 1)];
                        this[(short)(iInfo.Year - 1)].Next = iInfo;
                    }

                    this.Add(iInfo.Year, iInfo);

                }

                // Reads every stored row for this category and gas. Apart from the record id,
                // year, notation key and documentation, only the column named by Column is read.
                sql =   "SELECT a.record_id, a.[year], a." + this.Column + ", a.a_nk, a.documentation ";
                sql +=  "FROM worksheet_2F3 a WHERE ";
                sql +=  "a.ipcc_code = '" + this.IpccCategory.IpccCode + "' AND ";
                sql +=  "a.gas_id = " + this.Gas.Id.ToString() + " ";
                sql +=  "ORDER BY a.[year]";

                DbCmd.CommandText = sql;

                CmdExecutor.executeReader(DbCmd,
                    delegate(IDataRecord rd)
                    {

                        short year = (short)rd["year"];
                        
                        // Stored years outside startYear..endYear have no entry and are ignored.
                        if (!this.ContainsKey(year))
                            return;

                        // RecordId, notation key and documentation are taken from each matching
                        // row. Value and ValueKnown are set only when the column is not null, so
                        // an entry with a stored row can still have an unknown value.
                        this[year].RecordId = (int)rd["record_id"];

                        if (rd[Column] != System.DBNull.Value)
                        {
                            this[year].ValueKnown = true;
                            this[year].Value = (double)rd[Column];
                        }

                        this[year].NotationKey = rd["a_nk"].ToString();
                        this[year].Documentation = Utilities.Convert2StringOrDefault(rd["documentation"], "");

                    });

                // Keeps making full passes over all entries as long as a pass recalculated
                // something. The loop ends only when a pass finds every entry clean, so it relies
                // on Recalculate eventually leaving entries clean.
                bool loop = true;
                while (loop)
                {
                    loop = false;

                    foreach (Interpolation2F3 iInfo in this.Values)
                    {

                        if (iInfo.IsDirty)
                        {

                            iInfo.Recalculate();
                            loop = true;

                        }

                    }
                }

            }

            #endregion

        }

        /// <summary>
        /// Holds everything derived for one country, category and gas: the three per-quantity
        /// dictionaries and eight per-year series that FillData fills over StartYear..EndYear.
        /// Results are cached, so after a completed fill FillData without forceRefresh returns at
        /// once.
        /// </summary>
        class DataStore
        {

            #region Public Properties

            public Country Country { get; set; }
            public IpccCategory IpccCategory { get; set; }
            public Gas Gas { get; set; }
            /// <summary>
            /// Gas parameters read by FillData's model: IntroYear, Lifetime, EmissionFactorFrac and
            /// DestroyedFrac.
            /// </summary>
            public Gas2F3Data GasData { get; set; }
            public InterpolationDictionary IpdProd;
            public InterpolationDictionary IpdImport;
            public InterpolationDictionary IpdExport;
            public short StartYear { get; set; }
            public short EndYear { get; set; }
            /// <summary>
            /// The eight series below are keyed by year and cleared on each fill. Once IntroYear is
            /// set, FillData writes each of them for every year of the range.
            /// </summary>
            public Dictionary<short, double> TotalAgent;
            public Dictionary<short, double> Retired;
            public Dictionary<short, double> NewEquipment;
            public Dictionary<short, double> Bank;
            public Dictionary<short, double> Destruction;
            public Dictionary<short, double> Release;
            public Dictionary<short, double> Emission;
            public Dictionary<short, double> Servicing;

            #endregion

            #region Private Properties

            /// <summary>
            /// Set only at the end of a completed fill. The early return for a missing introduction
            /// year leaves it false, so the next call tries again.
            /// </summary>
            private bool dataFilled = false;

            #endregion

            #region Constructor

            public DataStore(Country country, IpccCategory ipccCategory, Gas gas)
            {

                this.Country = country;
                this.IpccCategory = ipccCategory;
                this.Gas = gas;
                // GasData is set only here, so FillData(true) reuses these parameters, while each
                // dictionary's Compute loads its own instance.
                this.GasData = new Gas2F3Data(this.Country, this.IpccCategory, gas);

                this.TotalAgent = new Dictionary<short, double>();
                this.Retired = new Dictionary<short, double>();
                this.NewEquipment = new Dictionary<short, double>();
                this.Bank = new Dictionary<short, double>();
                this.Destruction = new Dictionary<short, double>();
                this.Release = new Dictionary<short, double>();
                this.Emission = new Dictionary<short, double>();
                this.Servicing = new Dictionary<short, double>();

                // Each dictionary reads a different column of the same stored rows.
                this.IpdProd = new InterpolationDictionary(this.IpccCategory, this.Gas, "production");
                this.IpdImport = new InterpolationDictionary(this.IpccCategory, this.Gas, "import");
                this.IpdExport = new InterpolationDictionary(this.IpccCategory, this.Gas, "export");

            }
            /// <summary>
            /// Resolves the gas from its id through the gas manager and then delegates to the main
            /// constructor.
            /// </summary>
            public DataStore(Country country, IpccCategory ipccCategory, short gasId)
                : this(country, ipccCategory, Managers.MngGas.GetItem(gasId))
            {
            }

            #endregion

            #region Fill Data
            /// <summary>
            /// Recomputes the stock model unless a fill is cached and forceRefresh is false. The
            /// series and dictionaries are cleared before the introduction year check, so a gas
            /// without one ends with empty data.
            /// </summary>
            public void FillData(bool forceRefresh)
            {

                if (forceRefresh)
                    dataFilled = false;
                else
                    if (dataFilled)
                        return;

                TotalAgent.Clear();
                Retired.Clear();
                NewEquipment.Clear();
                Bank.Clear();
                Destruction.Clear();
                Release.Clear();
                Emission.Clear();
                Servicing.Clear();

                double totalEmission = 0;
                double absPlantCharge = 0;
                double absTestCharge = 0;
                double absTestEmission = 0;
                double absDestruction = 0;
                double absRecycling = 0;

                IpdProd.Clear();
                IpdImport.Clear();
                IpdExport.Clear();

                if (GasData.IntroYear == null)
                    return;

                DbCommand DbCmd;
                string sql;
                DbCmd = DatabaseManager.Instance.CommandFactory.getDbCommand();
                // Finds the first and last stored years for this category and gas. The range used
                // below is widened to cover the shared start and end years as well.
                sql = "SELECT MIN([year]) as miny, MAX([year]) as maxy FROM worksheet_2F3 WHERE ";
                sql += "ipcc_code = '" + this.IpccCategory.IpccCode + "' AND ";
                sql += "gas_id = " + this.Gas.Id.ToString();

                DbCmd.CommandText = sql;

                DatabaseManager.Instance.CommandExecutor.executeReader(DbCmd,
                    delegate(System.Data.IDataRecord rd)
                    {

                        // A missing bound comes back as 0 and is replaced by the shared year.
                        // Example: stored years 1995 to 2020 with shared years 1990 to 2015 give
                        // StartYear 1990 and EndYear 2020. A stored first year of 1985 would
                        // instead give StartYear 1985.
                        short miny = Utilities.Convert2Int16OrDefault(rd["miny"], 0);
                        short maxy = Utilities.Convert2Int16OrDefault(rd["maxy"], 0);
                        StartYear = miny == 0 || miny > SharedItems.Instance.YearStart ? SharedItems.Instance.YearStart : miny;
                        EndYear = maxy == 0 || maxy < SharedItems.Instance.YearEnd ? SharedItems.Instance.YearEnd : maxy;

                    });

                // All three dictionaries are computed over the same range before the yearly loop
                // reads them.
                IpdProd.Compute(StartYear, EndYear);
                IpdImport.Compute(StartYear, EndYear);
                IpdExport.Compute(StartYear, EndYear);

                // Years are processed in ascending order because the model reads earlier years'
                // NewEquipment and Bank. It also keeps running totals: absPlantCharge sums
                // TotalAgent, absTestCharge sums Retired, absTestEmission sums Emission and
                // absRecycling sums Release.
                for (short i = StartYear; i <= EndYear; i++)
                {

                    // Net supply of the year is production minus export plus import, with 0 for
                    // any quantity that has no value.
                    TotalAgent.Add(i, IpdProd.GetValue(i) - IpdExport.GetValue(i) + IpdImport.GetValue(i));
                    absPlantCharge += TotalAgent[i];

                    // Retirement starts only once Lifetime is positive and the year is at least
                    // Lifetime years after IntroYear; otherwise nothing retires. A year before
                    // IntroYear gives a negative difference and also retires nothing.
                    if (GasData.Lifetime > 0 &&
                        ((i - GasData.IntroYear) >= GasData.Lifetime))
                    {

                        // The candidate retirement is the new equipment of Lifetime years ago,
                        // multiplied by 1 - EmissionFactorFrac.
                        double valNewEquip = 0;
                        if ((NewEquipment.ContainsKey((short)(i - GasData.Lifetime))))
                            valNewEquip = NewEquipment[(short)(i - GasData.Lifetime)] * (1 - GasData.EmissionFactorFrac);

                        // If that candidate exceeds the previous year's bank reduced by the same
                        // factor, retirement is capped at the reduced bank; otherwise the
                        // candidate is used. Example: Lifetime 2, EmissionFactorFrac 0.1,
                        // NewEquipment 100 two years back and a previous bank of 140. The
                        // candidate 90 is not above 126, so Retired is 90.
                        if (Bank.ContainsKey((short)(i - 1)) && valNewEquip > Bank[(short)(i - 1)] * (1 - GasData.EmissionFactorFrac))
                        {
                            Retired[i] = Bank[(short)(i - 1)] * (1 - GasData.EmissionFactorFrac);
                        }
                        else
                        {
                            double valCharge = (NewEquipment.ContainsKey((short)(i - GasData.Lifetime)) ? NewEquipment[(short)(i - GasData.Lifetime)] : 0);
                            Retired[i] = valCharge * (1 - GasData.EmissionFactorFrac);
                        }

                    }
                    else
                        Retired[i] = 0;

                    absTestCharge += Retired[i];

                    // The retired amount splits into a destroyed share, DestroyedFrac, and the
                    // released rest. With Retired 90 and DestroyedFrac 0.5, both parts are 45.
                    Destruction.Add(i, Retired[i] * GasData.DestroyedFrac);
                    Release.Add(i, Retired[i] - Destruction[i]);

                    // Bank is all supply so far, minus all retirement so far, minus earlier years'
                    // emissions net of earlier releases. The two emission totals are updated only
                    // after this line, so they still hold earlier years only, and a negative
                    // result is clamped to 0. Example: supply 150, retired 90, earlier emissions
                    // 24 and earlier releases 0 give a bank of 36.
                    Bank.Add(i, absPlantCharge - absTestCharge - (absTestEmission - absRecycling));
                    if (Bank[i] < 0)
                        Bank[i] = 0;
                    totalEmission += Bank[i];
                    absRecycling += Release[i];

                    // The year's emission is the bank times EmissionFactorFrac plus the released
                    // part of retirements. Continuing the example, 36 × 0.1 + 45 gives 48.6.
                    Emission.Add(i, Bank[i] * GasData.EmissionFactorFrac + Release[i]);
                    absTestEmission += Emission[i];

                    // Servicing is EmissionFactorFrac times a sum of earlier years' new equipment.
                    // NewEquipment for the current year is set only after this block, so it never
                    // counts.
                    double valServicing = 0;
                    if (GasData.Lifetime > 0 &&
                        ((i - GasData.IntroYear) >= GasData.Lifetime))
                    {

                        // Once retirement has started, the window covers the Lifetime - 1 years
                        // before this one, because the bounds reduce to i - Lifetime + 1 through i
                        // - 1. Example: Lifetime 3 and year 2005 sum 2003 and 2004.
                        for (short y = (short)(i - (GasData.Lifetime - 1)); y <= (i - (GasData.Lifetime - 1)) + (GasData.Lifetime - 2); y++)
                            valServicing += (NewEquipment.ContainsKey(y) ? NewEquipment[y] : 0);

                        valServicing *= GasData.EmissionFactorFrac;

                    }
                    else
                    {
                        // Before that, the window runs from IntroYear up to the previous year. For
                        // the introduction year itself the window is empty, so servicing is 0.
                        for (short y = GasData.IntroYear.Value; y <= (i - 1); y++)
                            valServicing += (NewEquipment.ContainsKey(y) ? NewEquipment[y] : 0);

                        valServicing *= GasData.EmissionFactorFrac;

                    }

                    Servicing.Add(i, valServicing);

                    // New equipment gets what is left of the year's supply after servicing,
                    // floored at 0. Example: supply 50 with servicing 10 gives 40, while supply 0
                    // with servicing 4 gives 0.
                    if ((TotalAgent[i] - Servicing[i] < 0) || (Servicing[i] < 0))
                        NewEquipment[i] = 0;
                    else
                        NewEquipment[i] = TotalAgent[i] - Servicing[i];

                }

                // Marks the cache valid, so FillData() and FillData(false) return without
                // recomputing until forceRefresh is passed.
                dataFilled = true;
                
            }
            /// <summary>
            /// Cached fill, as called by FillWorksheetData and ComputeEmissions.
            /// </summary>
            public void FillData()
            {
                FillData(false);
            }

            #endregion

        }

        /// <summary>
        /// Store for the category and gas selected in the shared items, replaced on every
        /// FillWorksheetData call.
        /// </summary>
        private DataStore dataStore;
        /// <summary>
        /// Cache for ComputeEmissions, replaced whenever a call asks for another country, category
        /// or gas. FillWorksheetData resets it to null, so the next emission query builds a fresh
        /// store.
        /// </summary>
        private DataStore ceDataStore;

        private ITranslator Translator = Program.Translator;
        /// <summary>
        /// Translated captions of the form "text (text)", built from two text ids on each access.
        /// </summary>
        private string Production { get { return string.Format("{0} ({1})", getText(377), getText(261)); } }
        private string Imports { get { return string.Format("{0} ({1})", getText(378), getText(261)); } }
        private string Exports { get { return string.Format("{0} ({1})", getText(379), getText(261)); } }

        public ws2F3(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// Prepares text for a quoted SQL literal by doubling apostrophes; null becomes an empty
        /// string. Example: it's becomes it''s.
        /// </summary>
        private static string ToSqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Renders text as an SQL number in invariant culture, or as the literal NULL when it does
        /// not parse. Example: "12.5" stays 12.5 and "1e3" becomes 1000. "1,5" becomes NULL because
        /// thousands separators are not allowed by these styles.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number.ToString("R", CultureInfo.InvariantCulture);
            return "NULL";
        }

        #region IAWorksheet members

        /// <summary>
        /// These inventory hooks, like the two EF table overrides further down, have empty bodies,
        /// so calling them changes nothing.
        /// </summary>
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

        /// <summary>
        /// Defines the grid columns: the stored fields plus retired_agent and bank.
        /// FillWorksheetData fills those two from the computed model, and no save method writes
        /// them back.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {

            // Clear the data table and the columns
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn aColumn = null;

            // record_id
            aColumn = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            // record_id allows null because a row added in the grid has no id until AddRow assigns
            // one.
            aColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(aColumn);

            // year
            aColumn = new DataColumn("year", System.Type.GetType("System.Int16"));
            aColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(aColumn);

            // production
            aColumn = new DataColumn("production", System.Type.GetType("System.Double"));
            // The three quantity columns default to 0, so a new grid row starts at 0 rather than
            // DBNull. The empty-row checks in AddRow and ModifyRow therefore match only when all
            // three have been cleared.
            aColumn.AllowDBNull = true;
            aColumn.DefaultValue = 0;
            ipccDataTable.Columns.Add(aColumn);

            // import
            aColumn = new DataColumn("import", System.Type.GetType("System.Double"));
            aColumn.AllowDBNull = true;
            aColumn.DefaultValue = 0;
            ipccDataTable.Columns.Add(aColumn);

            // export
            aColumn = new DataColumn("export", System.Type.GetType("System.Double"));
            aColumn.AllowDBNull = true;
            aColumn.DefaultValue = 0;
            ipccDataTable.Columns.Add(aColumn);

            // retired_agent
            aColumn = new DataColumn("retired_agent", System.Type.GetType("System.Double"));
            aColumn.AllowDBNull = true;
            aColumn.DefaultValue = 0;
            ipccDataTable.Columns.Add(aColumn);

            // bank
            aColumn = new DataColumn("bank", System.Type.GetType("System.Double"));
            aColumn.AllowDBNull = true;
            aColumn.DefaultValue = 0;
            ipccDataTable.Columns.Add(aColumn);

            // documentation
            aColumn = new DataColumn("documentation", System.Type.GetType("System.String"));
            aColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(aColumn);

            // a_nk
            aColumn = new DataColumn("a_nk", System.Type.GetType("System.String"));
            // a_nk and e_nk never hold null and default to an empty string, which the save methods
            // write as ''.
            aColumn.AllowDBNull = false;
            aColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(aColumn);

            // e_nk
            aColumn = new DataColumn("e_nk", System.Type.GetType("System.String"));
            aColumn.AllowDBNull = false;
            aColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(aColumn);

        }
        
        /// <summary>
        /// Rebuilds the grid table from a fresh DataStore for the current selection, one row per
        /// year of its range, and drops the emission cache. No rows are added when the gas has no
        /// introduction year.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {

            ceDataStore = null;
            ipccDataTable.Clear();
            dataStore = new DataStore(ShrItems.Country, ShrItems.IpccCategory, ShrItems.Gas);
            dataStore.FillData();

            if (dataStore.GasData.IntroYear == null)
                return;

            try
            {

                DataRow aRow = null;

                for (short i = dataStore.StartYear; i <= dataStore.EndYear; i++)
                {

                    aRow = ipccDataTable.NewRow();

                    // Record id, notation key and documentation come from the production
                    // dictionary only. The import and export dictionaries read the same rows, but
                    // only their values are used here.
                    aRow["record_id"] = dataStore.IpdProd[i].RecordId;
                    aRow["year"] = i;
                    aRow["production"] = dataStore.IpdProd[i].Value;
                    aRow["import"] = dataStore.IpdImport[i].Value;
                    aRow["export"] = dataStore.IpdExport[i].Value;
                    aRow["a_nk"] = dataStore.IpdProd[i].NotationKey;
                    aRow["documentation"] = dataStore.IpdProd[i].Documentation;

                    if (dataStore.Retired.ContainsKey(i))
                        aRow["retired_agent"] = dataStore.Retired[i];

                    if (dataStore.Bank.ContainsKey(i))
                        aRow["bank"] = dataStore.Bank[i];

                    ipccDataTable.Rows.Add(aRow);

                }

                // Marks every loaded row unchanged, so SaveIpccDataTable later sees only the
                // user's additions, edits and deletions.
                ipccDataTable.AcceptChanges();

            }
            catch (Exception e)
            {
                throw e;
            }

        }

        // New record
        protected override void AddRow(DataRow row)
        {
            
            // If no data has been entered, return
            if ((row["production"] == System.DBNull.Value) &&
                (row["import"] == System.DBNull.Value) &&
                (row["export"] == System.DBNull.Value))
                return;

            string sql = string.Empty;
            DbCommand DbCmd = CmdFactory.getDbCommand();

            // prepare record
            sql = "INSERT INTO " + WorksheetName + " ([year], ipcc_code, gas_id, production, ";
            sql += "import, export, a_nk, e_nk, documentation) VALUES (";

            // Category code and gas id are not grid columns, so they come from the shared
            // selection; the year comes from the row.
            sql += row["year"].ToString() + ", '" + ShrItems.IpccCategory.IpccCode + "', ";
            sql += ShrItems.Gas.Id.ToString() + ", ";

            sql += Utilities.FormatNumberToQueryValue(row["production"]) + ", ";
            sql += Utilities.FormatNumberToQueryValue(row["import"]) + ", ";
            sql += Utilities.FormatNumberToQueryValue(row["export"]) + ", ";

            // Notation keys are always written as quoted text with apostrophes doubled, so an
            // empty key is stored as ''.
            sql += "'" + ToSqlText(row["a_nk"].ToString()) + "', '" + ToSqlText(row["e_nk"].ToString()) + "', ";
            sql += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";

            DbCmd.CommandText = sql;
            CmdExecutor.executeNonQuery(DbCmd);

            // The row's record_id is set to the largest id in the table right after the insert, so
            // later edits and deletes of this grid row target that record.
            sql = "SELECT MAX(record_id) FROM " + WorksheetName;

            DbCmd.CommandText = sql;
            row["record_id"] = (int)CmdExecutor.executeScalar(DbCmd);

        }

        // edit record
        protected override void ModifyRow(DataRow row)
        {

            // If no data has been entered, delete the row
            if ((row["production"] == System.DBNull.Value) &&
                (row["import"] == System.DBNull.Value) &&
                (row["export"] == System.DBNull.Value))
            {
                // A row whose three quantities were all cleared is removed from the database
                // rather than updated.
                DeleteRow(row);
                return;
            }

            string sql = string.Empty;
            DbCommand DbCmd = CmdFactory.getDbCommand();

            // Each quantity is written either as NULL or as the value passed through
            // Utilities.ToCultureInvariantString.
            sql = "UPDATE " + WorksheetName + " SET ";

            if (row["production"] == System.DBNull.Value) sql += "production = NULL, ";
            else sql += "production = " + Utilities.ToCultureInvariantString(row["production"]) + ", ";

            if (row["import"] == System.DBNull.Value) sql += "import = NULL, ";
            else sql += "import = " + Utilities.ToCultureInvariantString(row["import"]) + ", ";

            if (row["export"] == System.DBNull.Value) sql += "export = NULL, ";
            else sql += "export = " + Utilities.ToCultureInvariantString(row["export"]) + ", ";

            sql += "a_nk = '" + ToSqlText(row["a_nk"].ToString()) + "', ";
            sql += "e_nk = '" + ToSqlText(row["e_nk"].ToString()) + "', ";

            // Apostrophes in documentation are replaced by backticks here, whereas AddRow formats
            // documentation through Utilities.FormatStringToQueryValue.
            if (row["documentation"] == System.DBNull.Value) sql += "documentation = NULL ";
            else sql += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";

            sql += "WHERE record_id = " + row["record_id"].ToString();

            DbCmd.CommandText = sql;
            // When no stored record has this row's id, the update affects nothing and the row is
            // inserted instead, which also gives it a new record_id.
            if (CmdExecutor.executeNonQuery(DbCmd) == 0)
                AddRow(row);

        }

        // delete record
        protected override void DeleteRow(DataRow row)
        {

            string sql = string.Empty;
            DbCommand DbCmd = CmdFactory.getDbCommand();

            sql = "DELETE FROM " + WorksheetName + " WHERE ";
            // The original version of record_id is read because a DataRow in the Deleted state has
            // no current values. For a modified row it is the id loaded from the database.
            sql += "record_id = " + row["record_id", DataRowVersion.Original].ToString();

            DbCmd.CommandText = sql;
            CmdExecutor.executeNonQuery(DbCmd);

        }

        /// <summary>
        /// Sends each changed grid row to AddRow, DeleteRow or ModifyRow according to its RowState
        /// and then accepts the changes. When anything was sent, it recomputes the model and
        /// reloads the table so retired_agent and bank reflect the new inputs.
        /// </summary>
        public override void SaveIpccDataTable(IpccDataTable ipccDataTable)
        {

            string sql = string.Empty;
            DbCommand DbCmd = CmdFactory.getDbCommand();

            bool needRefresh = false;

            // Rows in the Deleted state stay in Rows until AcceptChanges runs, so deletions are
            // still visited by this loop.
            foreach (DataRow aRow in ipccDataTable.Rows)
            {

                switch (aRow.RowState)
                {
                    case DataRowState.Added:
                        AddRow(aRow);
                        needRefresh = true;
                        break;
                    case DataRowState.Deleted:
                        DeleteRow(aRow);
                        needRefresh = true;
                        break;
                    case DataRowState.Modified:
                        ModifyRow(aRow);
                        needRefresh = true;
                        break;
                    default:
                        break;
                }

            }

            // Accepting first means the reload below starts from a table with no pending changes;
            // FillWorksheetData then clears it and adds fresh rows.
            ipccDataTable.AcceptChanges();

            if (needRefresh)
            {
                // FillWorksheetData builds a new store of its own for the current selection, so
                // the rows shown come from that second fill.
                dataStore.FillData(true);
                this.FillWorksheetData(ipccDataTable);
            }

        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        /// <summary>
        /// Adds this worksheet's emissions for one year to an aggregation row. For each gas linked
        /// to the worksheet in the listed categories, it picks a column of the row by gas group and
        /// mapping. It then adds the emission either in CO2 equivalent or in mass.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            DbCommand DbCmd = CmdFactory.getDbCommand();
            string sql = "SELECT a.gas_id, b.gas_group_id, a.ipcc_code ";
            sql += "FROM ipcc_gas_ass a, gas b WHERE ";
            sql += "b.gas_id = a.gas_id AND ";
            sql += "a.worksheet = '" + WorksheetName + "' AND ";
            sql += "a.ipcc_code IN (" + ipccAggList.Query + ")";

            var colKey = "";

            DbCmd.CommandText = sql;

            CmdExecutor.executeReader(DbCmd,
                delegate(IDataRecord rd)
                {
                    var groupId = (short)rd["gas_group_id"];
                    var gasId = (short)rd["gas_id"];
                    var ipccCode = (string)rd["ipcc_code"];
                    var useGwp = true;

                    colKey = "";

                    // HFC and PFC groups map to one column each. Under the 96 mapping they map
                    // instead to a column per listed gas plus an "other" column, and the listed
                    // gases are added in mass rather than CO2 equivalent. Any other group leaves
                    // the key empty.
                    switch (groupId)
                    {
                        case 3: // HFC  
                            if (ipccAggList.Is96Mapping)
                            {
                                switch (gasId)
                                {
                                    case 36: // HFC-23
                                        colKey = "em_hfc_23";
                                        useGwp = false;
                                        break;
                                    case 41: // HFC-134
                                        colKey = "em_hfc_134";
                                        useGwp = false;
                                        break;
                                    default: // Other HFCs
                                        colKey = "em_hfc_other";
                                        break;
                                }
                            }
                            else
                            {
                                colKey = "em_hfc";
                            }
                            break;
                        case 5: // PFC
                            if (ipccAggList.Is96Mapping)
                            {
                                switch (gasId)
                                {
                                    case 61: // PFC CF4
                                        colKey = "em_pfc_cf4";
                                        useGwp = false;
                                        break;
                                    case 62: // PFC C2F6
                                        colKey = "em_pfc_c2f6";
                                        useGwp = false;
                                        break;
                                    default: // Other PFCs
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
                            colKey = string.Empty;
                            break;
                    }

                    // When the key names no column of the row's table, processing of this gas
                    // stops, so other groups and columns missing from the aggregation are skipped.
                    if (!row.Table.Columns.Contains(colKey)) { return; }

                    // Gases with a GWP value add CO2 equivalent to their column. Without one,
                    // outside the 96 mapping their mass goes to em_ohg2, and under the 96 mapping
                    // nothing is added.
                    if (useGwp)
                    {
                        if (ShrItems.GwpType.HasGwpValue(gasId))
                            row[colKey] = (double)row[colKey] + ComputeEmissions(year, new ArrayList() { ipccCode }, gasId).ToGgCO2Equivalent(gasId).Value;
                        else if (!ipccAggList.Is96Mapping)
                            row["em_ohg2"] = (double)row["em_ohg2"] + ComputeEmissions(year, new ArrayList() { ipccCode }, gasId).ToGg().Value;
                    }
                    else
                    {
                        row[colKey] = (double)row[colKey] + ComputeEmissions(year, new ArrayList() { ipccCode }, gasId).ToGg().Value;
                    }
                });
        }
                
        /// <summary>
        /// Sums the model's Emission for the year over the given category codes for one gas and
        /// returns the total as an Emission in the unit t. A category whose gas has no introduction
        /// year, or whose model range lacks the year, adds 0.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {

            try
            {

                double subValCO2Eq = 0;
                foreach (string ipccCode in ipccCodeList)
                {

                    // The single cached store is reused only when country, category and gas all
                    // match, and then FillData returns its cached result. A list of several codes
                    // therefore rebuilds the store at each change of code.
                    if (ceDataStore == null || 
                        ceDataStore.Country.Code != ShrItems.Country.Code ||
                        ceDataStore.IpccCategory.IpccCode != ipccCode ||
                        ceDataStore.Gas.Id != gasId)
                        {
                            ceDataStore = new DataStore(ShrItems.Country, Managers.MngIpccCategory.GetItem(ipccCode), Managers.MngGas.GetItem(gasId));
                        }

                    if (ceDataStore.GasData.IntroYear != null)
                    {

                        ceDataStore.FillData();
                        if (ceDataStore.Emission.ContainsKey(inventoryYear))
                            subValCO2Eq += ceDataStore.Emission[inventoryYear];

                    }

                }

                // The total carries the unit t; the callers in this class convert it with ToGg or
                // ToGgCO2Equivalent.
                Emission aEmission = new Emission(gasId, subValCO2Eq, "t");

                return aEmission;

            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// Returns one Activity per stored record of the year in the category. Each takes the gas
        /// name plus " production" as its description, the production column as its activity value
        /// and the unit from the category's worksheet association.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {

            DbCommand DbCmd = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();

            string sql = "SELECT (g.name + ' production') AS description, ws.production AS activity, ";
            sql += "ipccws.activity_unit_id, ws.a_nk ";
            sql += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, gas g ";
            sql += "WHERE ";
            sql += "g.gas_id = ws.gas_id AND ";
            sql += "ws.[year] = " + inventoryYear.ToString() + " AND ";
            sql += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            sql += "ipccws.ipcc_code = ws.ipcc_code AND ";
            sql += "ws.ipcc_code = '" + ipccCode + "'";

            DbCmd.CommandText = sql;

            CmdExecutor.executeReader(DbCmd, 
                delegate(IDataRecord data)
                {
                    actList.Add(new Activity(data));
                });

            return actList;

        }

        /// <summary>
        /// Exports every stored record of the category as a record element holding a worksheet2F3
        /// element, with one child per field. Records with all three quantities null are left out.
        /// Null quantities and documentation get a nil attribute in the XML Schema instance
        /// namespace instead of text.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {

            System.Xml.XmlElement xmlRecordElement;
            System.Xml.XmlElement xmlElement;
            System.Xml.XmlElement xmlDataElement;

            DbCommand DbCmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string sql = "SELECT [year], gas_id, production, import, export, a_nk, e_nk, documentation ";
            sql += "FROM " + WorksheetName + " WHERE ";
            sql += "ipcc_code = '" + ipccCode + "'";

            DbCmd.CommandText = sql;

            CmdExecutor.executeReader(DbCmd,
                delegate(IDataRecord rd)
                {

                    if (rd["production"] == System.DBNull.Value && rd["import"] == System.DBNull.Value && rd["export"] == System.DBNull.Value)
                        return;

                    xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                    xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2F3");

                    // The child order written here matters, because SaveXmlRecord reads the fields
                    // back with forward-only ReadToFollowing calls in the same order.
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                    xmlDataElement.InnerText = ipccCode;
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("year");
                    xmlDataElement.InnerText = rd["year"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                    xmlDataElement.InnerText = rd["gas_id"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("production");
                    if (rd["production"] != System.DBNull.Value)
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["production"]);
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("import");
                    if (rd["import"] != System.DBNull.Value)
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["import"]);
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("export");
                    if (rd["export"] != System.DBNull.Value)
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["export"]);
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                    xmlDataElement.InnerText = rd["a_nk"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                    xmlDataElement.InnerText = rd["e_nk"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                    if (rd["documentation"] != System.DBNull.Value)
                        xmlDataElement.InnerText = (string)rd["documentation"];
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlElement.AppendChild(xmlDataElement);

                    xmlRecordElement.AppendChild(xmlElement);
                    xmlRootElement.AppendChild(xmlRecordElement);

                });

        }

        /// <summary>
        /// Imports one exported record as a new row. It reads the category code first, skips the
        /// record unless the code is in ipccList, and reports the code through handleIpccCode. It
        /// then reads the other fields and inserts them, and no existing row is updated.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {

            DbCommand DbCmd = CmdFactory.getDbCommand();
            string sql;

            // ReadToFollowing only moves forward, so the fields are read in the order
            // FillXmlWorksheetData writes them.
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();

            #region Check data

            if (!ipccList.Contains(ipccCode))
                return;

            handleIpccCode(ipccCode);

            #endregion

            ipccCode = "'" + ToSqlText(ipccCode) + "'";

            xmlRecord.ReadToFollowing("year");
            // Year and gas id pass through ToSqlNumber, so a value that does not parse is inserted
            // as NULL.
            string year = ToSqlNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("gasId");
            string gasId = ToSqlNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("production");
            string production;
            // Nil is recognised only under the qualified attribute name xsi:nil; otherwise the
            // element text is parsed as a number.
            if (xmlRecord.GetAttribute("xsi:nil") == "true") production = "NULL";
            else production = ToSqlNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("import");
            string import;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") import = "NULL";
            else import = ToSqlNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("export");
            string export;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") export = "NULL";
            else export = ToSqlNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("adNotationKey");
            string adNotationKey = "'" + ToSqlText(xmlRecord.ReadString()) + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotationKey = "'" + ToSqlText(xmlRecord.ReadString()) + "'";

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") documentation = "NULL";
            else documentation = "'" + ToSqlText(xmlRecord.ReadString()) + "'";

            sql = "INSERT INTO " + WorksheetName + " ([year], ipcc_code, gas_id, production, ";
            sql += "import, export, a_nk, e_nk, documentation) VALUES (";

            sql += year.ToString() + ", ";
            sql += ipccCode + ", " + gasId + ", " + production + ", " + import + ", ";
            sql += export + ", " + adNotationKey + ", " + emNotationKey + ", ";
            sql += documentation + ")";

            DbCmd.CommandText = sql;

            CmdExecutor.executeNonQuery(DbCmd);

        }

        /// <summary>
        /// Removes every stored record of the category, for all gases and years.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {

            DbCommand DbCmd = CmdFactory.getDbCommand();
            string sql;

            sql = "DELETE FROM " + WorksheetName + " WHERE ";
            sql += "ipcc_code = '" + ipccCode + "'";

            DbCmd.CommandText = sql;

            CmdExecutor.executeNonQuery(DbCmd);

        }

        /// <summary>
        /// Adds one uncertainty row per category and gas that has a stored record in the base year
        /// or year T, holding each year's emissions in CO2 equivalent. Records arrive sorted by
        /// category order and gas, and the reader delegate closes a group whenever that pair
        /// changes.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {

            DbCommand DbCmd = CmdFactory.getDbCommand();

            string sql = "SELECT a.[year], a.record_id, a.ipcc_code, a.gas_id, ";
            sql += "b.ipcc_name, b.ipcc_ord, ";
            sql += "c.formulae ";
            sql += "FROM " + WorksheetName + " a, prilanix b, gas c WHERE ";
            sql += "a.[year] IN (" + yearBase.ToString() + ", " + yearT.ToString() + ") AND ";
            sql += "b.ipcc_code = a.ipcc_code AND ";
            sql += "c.gas_id = a.gas_id ";
            sql += "ORDER BY b.ipcc_ord, a.gas_id";

            DbCmd.CommandText = sql;

            // Group state carried across delegate calls. old_gas_id starts at -1 so the first
            // record always opens a group, and an empty category means no group is open yet.
            string category = "", old_ipcc_code = "", gas = "";
            short old_gas_id = -1;
            double em_base_year = 0, em_year_t = 0;
            DataRow newRow = null;


            CmdExecutor.executeReader(DbCmd,
                delegate(IDataRecord rd)
                {
                    // On a change of category or gas, the finished group is written out before its
                    // fields are reset for the new one. This relies on the ORDER BY keeping each
                    // pair's records together.
                    if (old_gas_id != (short)rd["gas_id"] || old_ipcc_code != (string)rd["ipcc_code"])
                    {

                        if (category != "")
                        {

                            newRow = uaDataTable.NewRow();
                            newRow["category"] = category;
                            newRow["gas"] = gas;
                            newRow["em_base_year"] = em_base_year;
                            newRow["em_year_t"] = em_year_t;
                            newRow["ipcc_code"] = old_ipcc_code;
                            newRow["gas_id"] = old_gas_id;
                            newRow["worksheet"] = WorksheetName;

                            uaDataTable.Rows.Add(newRow);

                        }

                        category = (string)rd["ipcc_code"] + " - " + (string)rd["ipcc_name"];
                        gas = (string)rd["formulae"];
                        em_base_year = 0;
                        em_year_t = 0;

                        old_ipcc_code = (string)rd["ipcc_code"];
                        old_gas_id = (short)rd["gas_id"];

                    }

                    // Each record adds the computed emission for its year. When yearBase equals
                    // yearT, every record counts toward the base year.
                    if ((short)rd["year"] == yearBase)
                        em_base_year += this.ComputeEmissions(yearBase, new ArrayList() { old_ipcc_code }, old_gas_id).ToGgCO2Equivalent(old_gas_id).Value;
                    else
                        em_year_t += this.ComputeEmissions(yearT, new ArrayList() { old_ipcc_code }, old_gas_id).ToGgCO2Equivalent(old_gas_id).Value;

                });

            // The last group has no later change to close it, so it is written after the reader
            // finishes.
            if (category != "")
            {

                newRow = uaDataTable.NewRow();
                newRow["category"] = category;
                newRow["gas"] = gas;
                newRow["em_base_year"] = em_base_year;
                newRow["em_year_t"] = em_year_t;
                newRow["ipcc_code"] = old_ipcc_code;
                newRow["gas_id"] = old_gas_id;
                newRow["worksheet"] = WorksheetName;

                uaDataTable.Rows.Add(newRow);

            }

        }

        #endregion

        #region IExcelLinkedWorksheet members

        /// <summary>
        /// Checks the workbook step by step and raises one validation event: a failure message for
        /// the first failed check, or a success event when all pass. Cell indices are zero-based,
        /// so Rows[0].Cells[1] is B1 of the Calc sheet and Rows[1].Cells[2] is C2 of the Data
        /// sheet.
        /// </summary>
        public override void ValidateExcelWorkbook(Workbook workbook)
        {
            if (workbook == null)
            {
                OnValidation(new ExcelWorkbookValidateEventArgs(getText(1166), false)); // Invalid workbook.
            }
            else if (!workbook.Worksheets.Exists("Data"))
            {
                OnValidation(new ExcelWorkbookValidateEventArgs(getText(1596), false)); // The 'Data' worksheet does not exist.
            }
            else if (!workbook.Worksheets.Exists("Calc"))
            {
                OnValidation(new ExcelWorkbookValidateEventArgs(getText(1600), false)); // The 'Calc' worksheet does not exist.
            }
            else if (workbook.Worksheets["Calc"].Rows[0].Cells[1].Value == null || !(workbook.Worksheets["Calc"].Rows[0].Cells[1].Value).ToString().ToLower().Contains("fire protection"))
            {
                // The message lists a heading, the text found in B1 and the expected "fire
                // protection". The test above ignores case and accepts any B1 text that contains
                // that phrase.
                string message = string.Format("{1}{0}{2}: {3}{0}{4}: {5}",
                                                    Environment.NewLine, getText(1601), getText(1602),
                                                    Utilities.FormatStringToQueryValue(workbook.Worksheets["Calc"].Rows[0].Cells[1].Value, "NULL"), getText(1603), "fire protection");
                                                    
                OnValidation(new ExcelWorkbookValidateEventArgs(message, false));
            }
            else if (workbook.Worksheets["Data"].Rows[1].Cells[2].Value == null)
            {
                // C2 must be filled and must then equal ShrItems.Country.Name exactly, case
                // included. An empty cell and a different name raise different messages.
                OnValidation(new ExcelWorkbookValidateEventArgs(getText(1599) + ": C2", false)); // Country cell is empty in the 'Data' worksheet.
            }
            else if ((workbook.Worksheets["Data"].Rows[1].Cells[2].Value).ToString() != ShrItems.Country.Name)
            {
                OnValidation(new ExcelWorkbookValidateEventArgs(getText(1598) + ": " + (workbook.Worksheets["Data"].Rows[1].Cells[2].Value).ToString(), false)); // Invalid country specified in the 'Data' worksheet.
            }
            else
            {
                OnValidation(new ExcelWorkbookValidateEventArgs());
            }
        }

        /// <summary>
        /// Imports gas parameters and yearly production, import and export for the current category
        /// from the Data sheet. Each filled header cell in row 6, from column C onward, stands for
        /// one gas. Values are written as update-or-insert keyed by year, category and gas, and
        /// progress, errors and the outcome are reported through import events.
        /// </summary>
        public override void ImportExcelWorkbook(Workbook workbook)
        {

            string DetailsText = Program.Translator.getTextByID(1597);
            ExcelWorkbookImportBeforeBeginEventArgs importBeginEventArgs = new ExcelWorkbookImportBeforeBeginEventArgs(DetailsText);
            // Listeners can cancel before anything is read; a cancel raises the cancel event and
            // ends the import.
            this.OnImportBeforeBegin(importBeginEventArgs);
            if (importBeginEventArgs.CancelImport == true)
            {
                ExcelWorkbookImportCancelEventArgs importCancelEventArgs = new ExcelWorkbookImportCancelEventArgs(Program.Translator.getTextByID(1169)); // Import cancelled by user.
                this.OnImportCancel(importCancelEventArgs);
                return;
            }

            DbCommand DbCmd = CmdFactory.getDbCommand();

            string sql = System.String.Empty;

            try
            {

                workbook.SuspendCalculations();

                Worksheet DataWksht = workbook.Worksheets["Data"];
                WorksheetRow DataRow = null;
                int gasCount = 0;

                // Calculate number of columns
                DataRow = DataWksht.Rows[5];
                int beginColIndex = 2;
                int eachColIndex = beginColIndex;
                int gasColCount = 1;
                // Counts filled cells in row 6 starting at column C, and gasColCount ends as the
                // zero-based index of the last filled column. Example: C6 to E6 filled gives
                // gasColCount 4 and gasCount 4 - 2 + 1 = 3, while an empty C6 gives 0.
                while ((DataRow.Cells[eachColIndex].Value != null) && ((DataRow.Cells[eachColIndex].Value).ToString().Trim() != ""))
                {

                    gasColCount++;
                    eachColIndex++;

                }

                gasCount = gasColCount - beginColIndex + 1;
                if (gasCount == 0)
                {
                    DetailsText = Program.Translator.getTextByID(1189);
                    OnImportError(new ExcelWorkbookImportErrorEventArgs(DetailsText)); // The file contains no data, import cancelled.
                    return;
                }

                OnImportBegin(new ExcelWorkbookImportBeginEventArgs(gasCount));

                // The base year is read from C3 and applies to the values in rows 8 to 10 of every
                // gas column.
                short year = System.Convert.ToInt16(UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[2].Cells[2]));

                for (int i = beginColIndex; i <= gasColCount; i++)
                {

                    // Progress is 1-based, so column C reports 1.
                    OnImportProgressUpdate(new ExcelWorkbookImportProgressEventArgs(i - 1, (string)DataRow.Cells[i].Value));

                    // A column whose header names no known gas is skipped without an error.
                    Gas aGas = Managers.MngGas.GetItem("Name", DataRow.Cells[i].Value);
                    if (aGas != null)
                    {

                        Gas2F3Data gasData = new Gas2F3Data(ShrItems.Country, ShrItems.IpccCategory, aGas);

                        // Gas parameters come from rows 12, 13, 15, 16 and 17 of the gas column.
                        // An empty introduction year cell stores no introduction year, and
                        // FillData then produces no data for that gas.
                        object varTempValue = UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[11].Cells[i]);
                        if (varTempValue == null || varTempValue.ToString().Trim() == "")
                            gasData.IntroYear = null;
                        else
                            gasData.IntroYear = System.Convert.ToInt16(varTempValue);

                        // Growth rate, emission factor and destroyed share are scaled by 100
                        // before saving, so a cell holding 0.05 is saved as 5. Lifetime defaults
                        // to 0 when the cell cannot be read as a number.
                        gasData.GrowthRate = Utilities.Convert2DoubleOrDefault(UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[12].Cells[i]), 0.0) * 100;

                        gasData.Lifetime = Utilities.Convert2Int16OrDefault(UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[14].Cells[i]), 0);

                        gasData.EmissionFactor = Utilities.Convert2DoubleOrDefault(UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[15].Cells[i]), 0.0) * 100;

                        gasData.Destroyed = Utilities.Convert2DoubleOrDefault(UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[16].Cells[i]), 0.0) * 100;

                        gasData.Save();

                        #region New Columns Processing

                        // Base-year values from rows 8, 9 and 10 first update the existing record.
                        // When no record matches, the same values are inserted with empty notation
                        // keys and no documentation.
                        sql = "UPDATE worksheet_2F3 SET ";
                        sql += "production = " + Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[7].Cells[i])) + ", ";
                        sql += "import = " + Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[8].Cells[i])) + ", ";
                        sql += "export = " + Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[9].Cells[i])) + " ";
                        sql += "WHERE ";
                        sql += "[year] = " + year.ToString() + " AND ";
                        sql += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                        sql += "gas_id = " + aGas.Id.ToString();

                        DbCmd.CommandText = sql;

                        if (CmdExecutor.executeNonQuery(DbCmd) == 0)
                        {

                            sql = "INSERT INTO worksheet_2F3 ([year], ipcc_code, gas_id, production, import, export, a_nk, e_nk, documentation) VALUES (";
                            sql += year.ToString() + ", '" + ShrItems.IpccCategory.IpccCode + "', " + aGas.Id.ToString() + ", ";
                            sql += Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[7].Cells[i])) + ", ";
                            sql += Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[8].Cells[i])) + ", ";
                            sql += Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[9].Cells[i])) + ", ";
                            sql += "'', '', NULL)";

                            DbCmd.CommandText = sql;

                            CmdExecutor.executeNonQuery(DbCmd);

                        }

                        // Locates the historical table for this gas. Row 22 holds gas names,
                        // possibly in merged cells, and row 23 holds the labels production, import
                        // or export beneath them. Columns from C up to index 255 are scanned,
                        // stopping once all three labels are found.
                        int colProd = -1, colImport = -1, colExport = -1;
                        string colValue = "";

                        for (int j = 2; j <= 255; j++)
                        {

                            // A cell inside a merged region may have no value of its own, so the
                            // region's value is used instead; this lets one merged gas name cover
                            // its sub-columns.
                            if (UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[21].Cells[j]) != null ||
                                (DataWksht.Rows[21].Cells[j].AssociatedMergedCellsRegion != null && UltraUtilities.GetExcelRegionFormulaValue(DataWksht.Rows[21].Cells[j].AssociatedMergedCellsRegion) != null))
                            {

                                if (UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[21].Cells[j]) == null)
                                    colValue = UltraUtilities.GetExcelRegionFormulaValue(DataWksht.Rows[21].Cells[j].AssociatedMergedCellsRegion).ToString().Trim().ToLower();
                                else
                                    colValue = UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[21].Cells[j]).ToString().Trim().ToLower();

                                // Names are compared trimmed and lower-cased, so a header " ABC "
                                // matches a gas named abc.
                                if (colValue == aGas.Name.ToLower())
                                {

                                    switch (UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[22].Cells[j]).ToString().Trim().ToLower())
                                    {
                                        case "production":
                                            colProd = j;
                                            break;
                                        case "import":
                                            colImport = j;
                                            break;
                                        case "export":
                                            colExport = j;
                                            break;
                                    }

                                    if ((colProd != -1) && (colImport != -1) && (colExport != -1))
                                        break;

                                }

                            }

                        }

                        short rowYear;
	
	                    // Yearly history is read from rows 24 to 101 where column B holds a year.
	                    // The base year is skipped, so these rows never overwrite the values taken
	                    // from rows 8 to 10.
	                    for (int k = 23; k <= 100; k++)
	                    {

                            if ((DataWksht.Rows[k].Cells[1].Value != null) && (short.TryParse(UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[k].Cells[1]).ToString(), out rowYear)) && (rowYear != year))
                            {

                                sql = "UPDATE worksheet_2F3 SET ";
                                sql += "production = " + Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[k].Cells[colProd])) + ", ";
                                sql += "import = " + Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[k].Cells[colImport])) + ", ";
                                sql += "export = " + Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[k].Cells[colExport])) + " ";
                                sql += "WHERE ";
                                sql += "[year] = " + rowYear.ToString() + " AND ";
                                sql += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                                sql += "gas_id = " + aGas.Id.ToString();

                                DbCmd.CommandText = sql;

                                // Same update-or-insert pattern as for the base year, keyed by the
                                // year in column B.
                                if (CmdExecutor.executeNonQuery(DbCmd) == 0)
                                {

                                    sql = "INSERT INTO worksheet_2F3 ([year], ipcc_code, gas_id, production, import, export, a_nk, e_nk, documentation) VALUES (";
                                    sql += rowYear.ToString() + ", '" + ShrItems.IpccCategory.IpccCode + "', " + aGas.Id.ToString() + ", ";
                                    sql += Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[k].Cells[colProd])) + ", ";
                                    sql += Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[k].Cells[colImport])) + ", ";
                                    sql += Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(DataWksht.Rows[k].Cells[colExport])) + ", ";
                                    sql += "'', '', NULL)";

                                    DbCmd.CommandText = sql;

                                    CmdExecutor.executeNonQuery(DbCmd);

                                }

                            }

                        }

                        #endregion

                    }

                }

                // After all gases are read, rows whose three quantities are all null are removed
                // from the whole worksheet table, across every category and gas.
                sql = "DELETE FROM " + WorksheetName + " WHERE production IS NULL AND import IS NULL AND export IS NULL";
                DbCmd.CommandText = sql;
                CmdExecutor.executeNonQuery(DbCmd);

                OnImportFinish(new ExcelWorkbookImportFinishEventArgs(Program.Translator.getTextByID(1170))); // Import successfully completed.
                
            }
            catch (Exception e)
            {

                // Any exception while reading or writing ends the import with an error event that
                // carries its message.
                DetailsText = Program.Translator.getTextByID(1171) + " " + e.Message;
                OnImportError(new ExcelWorkbookImportErrorEventArgs(DetailsText));

            }
        }

        #endregion

    }
}
