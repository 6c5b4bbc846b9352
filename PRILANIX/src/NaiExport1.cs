/*
 * Builds an in-memory table of emissions per reporting category for the current inventory, along
 * with a documentation text stored for each inventory. Initialize defines the columns and must run
 * before FillData, which writes every value by column name. FillData reads the documentation,
 * loads the categories, and adds one row per category whose gas columns are filled by worksheets
 * and precursor records. Each row also gets an enabled_cells list naming the columns that apply to
 * it. Memo categories follow two header rows, and two fixed rows for multilateral operations and
 * CO2 from biomass close the table. SaveDocumentation writes the text back, updating the stored
 * entry or inserting a new one.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Data.OleDb;

namespace PRILANIX
{ 
    internal class NaiExport1: DataTable
    {
        /// <summary>
        /// Set once in the constructor to the shared singleton, which supplies the current
        /// inventory's id and year to every query below.
        /// </summary>
        private SharedItems ShrItems
        {
            get;
            set;
        }

        private string documentation;
        /// <summary>
        /// The setter swaps single quotes for backticks, and a null value would throw on Replace.
        /// FillData assigns the backing field directly, so text loaded from the database keeps its
        /// quotes until it is set through this property.
        /// </summary>
        public string Documentation
        {
            get { return documentation; }
            set
            {
                documentation = value.Replace("'", "`");
            }
        }

        /// <summary>
        /// Leaves the table without columns; Initialize must be called before FillData.
        /// </summary>
        public NaiExport1()
            : base()
        {
            ShrItems = SharedItems.Instance;
            documentation = "";
        }

        /// <summary>
        /// Clears rows and columns first, so calling it again rebuilds the same layout: category,
        /// thirteen double gas columns, ipcc_code, enabled_cells and aggregated, in that order.
        /// </summary>
        public void Initialize()
        {
            this.Clear();
            this.Columns.Clear();

            DataColumn col = null;

            //category
            col = new DataColumn("category", Type.GetType("System.String"));
            // Read-only so the label column cannot be edited once rows are in the table.
            col.Caption = "Greenhouse gas source and sink categories";
            col.ReadOnly = true;
            this.Columns.Add(col);

            //em_co2
            col = new DataColumn("em_co2", Type.GetType("System.Double"));
            col.Caption = "CO2" + "\n" + "Emissions" + "\n" + "(Gg)";
            // The default of 0 matters: FillData casts the current cell to double before adding to
            // it, which would fail on a DBNull cell.
            col.DefaultValue = 0;
            this.Columns.Add(col);

            //em_co2_rem
            col = new DataColumn("em_co2_rem", Type.GetType("System.Double"));
            col.Caption = "CO2" + "\n" + "Removals" + "\n" + "(Gg)";
            col.DefaultValue = 0;
            this.Columns.Add(col);

            //em_ch4
            col = new DataColumn("em_ch4", Type.GetType("System.Double"));
            col.Caption = "CH4" + "\n" + "(Gg)";
            col.DefaultValue = 0;
            this.Columns.Add(col);

            //em_n2o
            col = new DataColumn("em_n2o", Type.GetType("System.Double"));
            col.Caption = "N2O" + "\n" + "(Gg)";
            col.DefaultValue = 0;
            this.Columns.Add(col);

            //em_hfc
            col = new DataColumn("em_hfc", Type.GetType("System.Double"));
            col.Caption = "HFCs";
            col.DefaultValue = 0;
            this.Columns.Add(col);

            //em_pfc
            col = new DataColumn("em_pfc", Type.GetType("System.Double"));
            col.Caption = "PFCs";
            col.DefaultValue = 0;
            this.Columns.Add(col);

            //em_sf6
            col = new DataColumn("em_sf6", Type.GetType("System.Double"));
            col.Caption = "SF6";
            col.DefaultValue = 0;
            this.Columns.Add(col);

            //em_ohg1
            col = new DataColumn("em_ohg1", Type.GetType("System.Double"));
            // Embedded newlines split the caption into several header lines.
            col.Caption = "Other" + "\n" + "halogenated" + "\n" + "gases with CO2" + "\n" + "equivalent" + "\n" + "conversion" + "\n" + "factors (3)";
            col.DefaultValue = 0;
            this.Columns.Add(col);

            //em_ohg2
            col = new DataColumn("em_ohg2", Type.GetType("System.Double"));
            col.Caption = "Other" + "\n" + "halogenated" + "\n" + "gases without CO2" + "\n" + "equivalent" + "\n" + "conversion" + "\n" + "factors (4)";
            col.DefaultValue = 0;
            this.Columns.Add(col);

            //em_co
            col = new DataColumn("em_co", Type.GetType("System.Double"));
            col.Caption = "CO" + "\n" + "Gg";
            col.DefaultValue = 0;
            this.Columns.Add(col);

            //em_nox
            col = new DataColumn("em_nox", Type.GetType("System.Double"));
            col.Caption = "NOx" + "\n" + "(Gg)";
            col.DefaultValue = 0;
            this.Columns.Add(col);

            //em_nmvoc
            col = new DataColumn("em_nmvoc", Type.GetType("System.Double"));
            col.Caption = "NMVOCs" + "\n" + "(Gg)";
            col.DefaultValue = 0;
            this.Columns.Add(col);

            //em_so2
            col = new DataColumn("em_so2", Type.GetType("System.Double"));
            col.Caption = "SOx" + "\n" + "(Gg)";
            col.DefaultValue = 0;
            this.Columns.Add(col);

            //ipcc_code
            col = new DataColumn("ipcc_code", Type.GetType("System.String"));
            // Holds either a category code or one of the marker values FillData writes: "header",
            // "multilateral_operations" or "co2_biomass".
            col.DefaultValue = "";
            this.Columns.Add(col);

            //enabled cells
            col = new DataColumn("enabled_cells", Type.GetType("System.Collections.ArrayList"));
            // Names of the columns that apply to a row. FillData replaces it on every category and
            // fixed row; the two header rows keep this default.
            col.DefaultValue = new ArrayList();
            this.Columns.Add(col);

            //aggregated
            col = new DataColumn("aggregated", Type.GetType("System.Boolean"));
            col.DefaultValue = false;
            this.Columns.Add(col);
        }

        public void FillData()
        {
            // One command is reused for every query, so each reader is closed before the command
            // text is changed and run again.
            OleDbCommand cmm = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader rdr = null;
            
            
            string sql;
            ArrayList listCategories = new ArrayList();

            ArrayList registedKeys = null;
            ArrayList listAggLists = new ArrayList();
            IpccAggList aggList = null;
            string tmpWorksheet = "";
            System.Data.DataRow newRowCat1A = null;

            try
            {
                // The documentation is keyed by report 1 and the current inventory id, the same
                // key SaveDocumentation writes to.
                sql = "SELECT documentation FROM nai_documentation WHERE ";
                sql += "report_id = 1 AND ";
                sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();

                cmm.CommandText = sql;
                object obj = cmm.ExecuteScalar();

                // The result is null when no row matches and DBNull when the column is empty; both
                // cases leave the text empty.
                if (obj != null && obj != DBNull.Value)
                {
                    this.documentation = (string)obj;
                }
                else
                {
                    this.documentation = "";
                }

                //IPCC categories---------------------------------------------

                this.Rows.Clear();

                // The Total pseudo-category goes first, so the summary row heads the table.
                listCategories.Clear();
                //Add total for summary
                listCategories.Add(IpccCategory.Total);

                sql = "SELECT a.ipcc_code, a.ipcc_parent, a.ipcc_name, a.ipcc_level, ";
                sql += "a.ipcc_ord, a.ipcc_other, a.final, b.memo_item, b.aggregated ";
                sql += "FROM ipcc1996 a, nai_ipcc_ass b WHERE ";
                sql += "a.ipcc_code = b.ipcc_code ";
                // Sorting by memo flag first groups all memo categories together, so one Bunkers
                // entry can be inserted just before the first of them.
                sql += "ORDER BY b.memo_item, a.ipcc_ord";

                cmm.CommandText = sql;
                rdr = cmm.ExecuteReader();
                System.Boolean inserted = false;
                IpccCategory ipccCat;
                while (rdr.Read())
                {
                    ipccCat = new IpccCategory();
                    ipccCat.IpccCode = (string)rdr["ipcc_code"];
                    // The parent code is optional; a DB null leaves IpccParent unset.
                    if (rdr["ipcc_parent"] != DBNull.Value)
                    {
                        ipccCat.IpccParent = (string)rdr["ipcc_parent"];
                    }
                    ipccCat.IpccName = (string)rdr["ipcc_name"];
                    ipccCat.IpccLevel = (short)rdr["ipcc_level"];
                    ipccCat.IpccOrder = (short)rdr["ipcc_ord"];
                    ipccCat.Final = (string)rdr["final"];
                    ipccCat.MemoItem = (string)rdr["memo_item"];
                    ipccCat.Aggregated = (string)rdr["aggregated"];

                    // Runs only on the first memo category, so Bunkers is added once, ahead of all
                    // memo entries.
                    if (ipccCat.IsMemoItem && !inserted)
                    {
                        listCategories.Add(IpccCategory.Bunkers);
                        inserted = true;
                    }

                    listCategories.Add(ipccCat);
                }

                rdr.Close();

                //read emissions----------------------------------------------

                inserted = false;
                // The same flag is reused so the two memo header rows are added once, just before
                // the first memo category.
                foreach (IpccCategory cat in listCategories)
                {
                    if (cat.IsMemoItem && !inserted)
                    {
                        //Memo header
                        newRowCat1A = this.NewRow();
                        // Header rows set gas columns to DBNull so they show as blanks rather than
                        // the default zeros.
                        newRowCat1A["category"] = "";
                        newRowCat1A["ipcc_code"] = "header";
                        newRowCat1A["em_co2"] = DBNull.Value;
                        newRowCat1A["em_co2_rem"] = DBNull.Value;
                        newRowCat1A["em_ch4"] = DBNull.Value;
                        newRowCat1A["em_n2o"] = DBNull.Value;
                        newRowCat1A["em_hfc"] = DBNull.Value;
                        newRowCat1A["em_pfc"] = DBNull.Value;
                        newRowCat1A["em_sf6"] = DBNull.Value;
                        newRowCat1A["em_ohg1"] = DBNull.Value;
                        newRowCat1A["em_ohg2"] = DBNull.Value;
                        newRowCat1A["em_co"] = DBNull.Value;
                        newRowCat1A["em_nox"] = DBNull.Value;
                        newRowCat1A["em_nmvoc"] = DBNull.Value;
                        newRowCat1A["em_so2"] = DBNull.Value;
                        this.Rows.Add(newRowCat1A);

                        newRowCat1A = this.NewRow();
                        newRowCat1A["category"] = "Memo Items";
                        newRowCat1A["ipcc_code"] = "header";
                        newRowCat1A["em_co2"] = DBNull.Value;
                        newRowCat1A["em_co2_rem"] = DBNull.Value;
                        newRowCat1A["em_ch4"] = DBNull.Value;
                        newRowCat1A["em_n2o"] = DBNull.Value;
                        newRowCat1A["em_hfc"] = DBNull.Value;
                        newRowCat1A["em_pfc"] = DBNull.Value;
                        newRowCat1A["em_sf6"] = DBNull.Value;
                        newRowCat1A["em_ohg1"] = DBNull.Value;
                        newRowCat1A["em_ohg2"] = DBNull.Value;
                        newRowCat1A["em_co"] = DBNull.Value;
                        newRowCat1A["em_nox"] = DBNull.Value;
                        newRowCat1A["em_nmvoc"] = DBNull.Value;
                        newRowCat1A["em_so2"] = DBNull.Value;
                        this.Rows.Add(newRowCat1A);

                        inserted = true;
                    }

                    newRowCat1A = this.NewRow();
                    if (cat.IsMemoItem)
                    {
                        // Memo categories are padded deeper (4 against 1) so they indent under the
                        // Memo Items header.
                        newRowCat1A["category"] = cat.GetFullNameWithPadding(4, true);
                    }
                    else
                    {
                        newRowCat1A["category"] = cat.GetFullNameWithPadding(1, true);
                    }
                    newRowCat1A["ipcc_code"] = cat.IpccCode;
                    newRowCat1A["aggregated"] = cat.IsAggregated;

                    //enable cells
                    System.Data.Common.DbCommand command96To06Helper;

                    // Maps the category's 1996 code to its 2006 codes. GetItem may return null for
                    // a code, and GetEnabledCellsList treats such an entry by enabling every gas
                    // column.
                    sql = "SELECT ipcc_code_06 FROM nai_ipcc_96_06_ass WHERE ";
                    sql += "ipcc_code = '" + cat.IpccCode + "'";

                    IList<IpccCategory> ipcc06Categories = new List<IpccCategory>();
                    command96To06Helper = DatabaseManager.Instance.CommandFactory.getDbCommand();
                    command96To06Helper.CommandText = sql;

                    DatabaseManager.Instance.CommandExecutor.executeReader(command96To06Helper, (IDataRecord data) =>
                    {
                        ipcc06Categories.Add(Managers.MngIpccCategory.GetItem((string)data["ipcc_code_06"]));
                    });

                    // Set enabled cells
                    newRowCat1A["enabled_cells"] = GetEnabledCellsList(cat.IpccCode, ipcc06Categories);

                    //IPCC worksheet emissions-----------------------------

                    sql = "SELECT a.ipcc_code_agg, b.worksheet FROM ";
                    // Links each 2006 code to its aggregation codes and their worksheets, keeping
                    // worksheet rows whose tier is 0 or equals the tier stored in prilanix for
                    // that code. Ordering by worksheet keeps each worksheet's rows together.
                    sql += "ipcc_agglist a, ipcc_worksheet_ass b, nai_ipcc_96_06_ass c, prilanix d WHERE ";
                    sql += "a.ipcc_code = c.ipcc_code_06 AND ";
                    sql += "b.ipcc_code = a.ipcc_code_agg AND ";
                    sql += "d.ipcc_code = b.ipcc_code AND ";
                    sql += "c.ipcc_code = '" + cat.IpccCode + "' AND ";
                    sql += "(b.tier_id = 0 OR b.tier_id = d.tier_id) ";
                    sql += "ORDER BY b.worksheet";

                    cmm.CommandText = sql;
                    rdr = cmm.ExecuteReader();

                    listAggLists.Clear();

                    // Consecutive rows with the same worksheet form one IpccAggList. For rows
                    // (A,w1), (B,w1), (C,w2) the result is w1 with [A, B] and w2 with [C].
                    tmpWorksheet = "";
                    aggList = null;

                    while (rdr.Read())
                    {
                        if ((string)rdr["worksheet"] != tmpWorksheet)
                        {
                            if (aggList != null) { listAggLists.Add(aggList); }
                            aggList = new IpccAggList();
                            aggList.Worksheet = (string)rdr["worksheet"];
                            aggList.IpccCode96 = cat.IpccCode;
                            tmpWorksheet = aggList.Worksheet;
                        }
                        // Drops certain aggregation codes for certain category prefixes. 1.A.5.c
                        // is always skipped here and is reported only in the multilateral
                        // operations row. A worksheet group is still created when all of its codes
                        // are dropped.
                        if (!(cat.IpccCode.StartsWith("1") && (string)rdr["ipcc_code_agg"] == "1.A.3.b.vi") &&
                            !((string)rdr["ipcc_code_agg"] == "1.A.5.c") &&
                            !(cat.IpccCode.StartsWith("1") && (string)rdr["ipcc_code_agg"] == "1.B.3") &&
                            !(cat.IpccCode.StartsWith("1") && ((string)rdr["ipcc_code_agg"]).StartsWith("1.C")) &&
							!(cat.IpccCode.StartsWith("2B") && (string)rdr["ipcc_code_agg"] == "2.B.7") &&
							!(cat.IpccCode.StartsWith("2B") && ((string)rdr["ipcc_code_agg"]).StartsWith("2.B.9")) &&
                            !(cat.IpccCode.StartsWith("2") && (string)rdr["ipcc_code_agg"] == "2.D.3") &&
                            !(cat.IpccCode.StartsWith("2") && ((string)rdr["ipcc_code_agg"]).StartsWith("2.G.3")) &&
                            !(cat.IpccCode.StartsWith("2") && ((string)rdr["ipcc_code_agg"]).StartsWith("2.G.4"))
                            )
                        {
                            aggList.IpccCodeList.Add(rdr["ipcc_code_agg"]);
                        }
                    }

                    // Flushes the last group, which the loop only adds when the next worksheet
                    // begins.
                    if (aggList != null) { listAggLists.Add(aggList); }

                    rdr.Close();

                    // Records which aggregation codes have already had their precursors summed for
                    // this category, so a code shared by two worksheets is counted once.
                    Dictionary<string, ArrayList> registedCategories = new Dictionary<string, ArrayList>();

                    foreach (IpccAggList agg in listAggLists)
                    {
                        IWorksheet wsagg = WSManager.CreateWSByName(agg.Worksheet);

                        if (wsagg != null)
                        {
                            // The worksheet adds its own gas emissions into the row; names that
                            // CreateWSByName cannot resolve return null and are skipped.
                            wsagg.AddEmissions(newRowCat1A, ShrItems.CurrentInventory.Year, agg, false);
                        }
                        
                        // The three sub-codes are added after the worksheet call, so only the
                        // precursor key handling below sees them.
                        if (agg.IpccCodeList.Contains("4.A"))
                        {
                            agg.IpccCodeList.Add("4.A.1");
                            agg.IpccCodeList.Add("4.A.2");
                            agg.IpccCodeList.Add("4.A.3");
                        }

                        string newKeysQuery = string.Empty;

                        // For a later worksheet of the same category, only codes not yet
                        // registered are queried. With w1 [A, B] already done and w2 [B, C], the
                        // query covers 'C' alone. When nothing is new, a single empty-string
                        // literal keeps the IN list valid.
                        if (registedCategories.ContainsKey(agg.IpccCode96))
                        {
                            foreach (string key in agg.IpccCodeList)
                            {
                                if (!registedCategories[agg.IpccCode96].Contains(key))
                                {
                                    if (newKeysQuery != string.Empty) { newKeysQuery += ","; }
                                    newKeysQuery += "'" + key + "'";
                                    registedCategories[agg.IpccCode96].Add(key);
                                }
                            }

                            if (newKeysQuery == string.Empty) { newKeysQuery = "''"; }
                        }
                        else
                        {
                            // The first worksheet of a category uses its own Query for the IN list
                            // and registers a copy of its codes.
                            newKeysQuery = agg.Query;
                            registedCategories.Add(agg.IpccCode96, new ArrayList(agg.IpccCodeList));
                        }

                        //Get Presursors Emissions
                        sql = "SELECT em_nox, em_co, em_nmvoc, em_so2 ";
                        sql += "FROM precursors WHERE ";
                        sql += "ipcc_code IN (" + newKeysQuery + ") AND ";
                        sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();

                        cmm.CommandText = sql;
                        rdr = cmm.ExecuteReader();

                        // Adds each non-null precursor value onto the running cell total, which
                        // starts at the column default of 0.
                        while (rdr.Read())
                        {
                            if (rdr["em_nox"] != DBNull.Value)
                            {
                                newRowCat1A["em_nox"] = (double)newRowCat1A["em_nox"] + (double)rdr["em_nox"];
                            }
                            if (rdr["em_co"] != DBNull.Value)
                            {
                                newRowCat1A["em_co"] = (double)newRowCat1A["em_co"] + (double)rdr["em_co"];
                            }
                            if (rdr["em_nmvoc"] != DBNull.Value)
                            {
                                newRowCat1A["em_nmvoc"] = (double)newRowCat1A["em_nmvoc"] + (double)rdr["em_nmvoc"];
                            }
                            if (rdr["em_so2"] != DBNull.Value)
                            {
                                newRowCat1A["em_so2"] = (double)newRowCat1A["em_so2"] + (double)rdr["em_so2"];
                            }
                        }
                        rdr.Close();


                    }

                    // The row is added only after all of its worksheets and precursor sums have
                    // been applied.
                    this.Rows.Add(newRowCat1A);

                }

                //Multilateral operations row
                ws1A ws1AInstance = WSManager.CreateWSByName("worksheet_1A") as ws1A;
                // The `as` cast yields null when the worksheet is missing or of another type; both
                // fixed rows then keep zeros in their gas columns.
                newRowCat1A = this.NewRow();
                newRowCat1A["category"] = "Multilateral operations";
                newRowCat1A["ipcc_code"] = "multilateral_operations";
                newRowCat1A["aggregated"] = true;
                // Only CO2, CH4 and N2O are enabled for this row, with no precursor columns.
                registedKeys = new ArrayList(){
                        "category", "em_co2", "em_ch4", "em_n2o", "ipcc_code", "enabled_cells", "aggregated" };
                newRowCat1A["enabled_cells"] = registedKeys;

                if (ws1AInstance != null)
                {
                    // A one-code list with 1.A.5.c picks up exactly the code excluded from the
                    // category rows above.
                    aggList = new IpccAggList();
                    aggList.Worksheet = "worksheet_1A";
                    aggList.IpccCodeList = new ArrayList();
                    aggList.IpccCodeList.Add("1.A.5.c");
                    ws1AInstance.AddEmissions(newRowCat1A, ShrItems.CurrentInventory.Year, aggList);
                }

                this.Rows.Add(newRowCat1A);

                //CO2 from biomass row
                newRowCat1A = this.NewRow();
                newRowCat1A["category"] = "CO2 emissions from biomass";
                newRowCat1A["ipcc_code"] = "co2_biomass";
                newRowCat1A["aggregated"] = true;
                // Only em_co2 is enabled here; the value comes from the worksheet, converted to
                // Gg.
                registedKeys = new ArrayList(){
                        "category", "em_co2", "ipcc_code", "enabled_cells", "aggregated" };
                newRowCat1A["enabled_cells"] = registedKeys;

                if (ws1AInstance != null)
                {
                    newRowCat1A["em_co2"] = ws1AInstance.GetCO2EmissionFromBiomass(ShrItems.CurrentInventory).ToGg().Value;
                }

                Rows.Add(newRowCat1A);
            }
            catch (Exception ex)
            {
                // Closes any open reader before rethrowing, so the shared connection is not left
                // with an active reader.
                if (rdr != null && !rdr.IsClosed) { rdr.Close(); }
                throw ex;
            }
        }
        
        /// <summary>
        /// Tries an UPDATE for report 1 and the current inventory first, and inserts a new entry
        /// only when no row was affected.
        /// </summary>
        public void SaveDocumentation()
        {
            string sql;
            OleDbCommand cmm = new OleDbCommand("", DatabaseManager.Instance.Connection);

            try
            {
                sql = "UPDATE nai_documentation ";
                sql = sql + "SET documentation = ? ";
                sql += "WHERE ";
                sql += "report_id = 1 AND ";
                sql = sql + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();

                cmm.CommandText = sql;
                // OleDb binds `?` placeholders by position, so the parameter name is not used for
                // matching. A null text is stored as an empty string.
                cmm.Parameters.AddWithValue("@documentation", (object)this.documentation ?? "");

                if (cmm.ExecuteNonQuery() == 0)
                {
                    sql = "INSERT INTO nai_documentation (report_id, inventory_id, documentation) VALUES (";
                    sql = sql + "1, " + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                    sql = sql + "?)";

                    cmm.CommandText = sql;
                    // The INSERT reuses the command, so the old parameter is cleared and the
                    // single value is added again.
                    cmm.Parameters.Clear();
                    cmm.Parameters.AddWithValue("@documentation", (object)this.documentation ?? "");
                    cmm.ExecuteNonQuery();
                    
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Always enables the label, code, flag and four precursor columns; with no 2006 categories
        /// only these are returned. A null category entry enables all eight gas columns.
        /// </summary>
        private ArrayList GetEnabledCellsList(string ipccCode96, IList<IpccCategory> ipccCategories)
        {
            ArrayList enabledCells = new ArrayList()
             { "category", "em_nox", "em_co", "em_nmvoc", "em_so2", "ipcc_code", "enabled_cells", "aggregated" };

            if (ipccCategories == null || ipccCategories.Count == 0)
                return enabledCells;

            ICodeListManager<Gas, short> gasesManager = Managers.MngGas;

            foreach (IpccCategory ipccCategory in ipccCategories)
            {
                if (ipccCategory == null)
                {
                    enabledCells.Add("em_co2");
                    enabledCells.Add("em_ch4");
                    enabledCells.Add("em_n2o");
                    enabledCells.Add("em_pfc");
                    enabledCells.Add("em_hfc");
                    enabledCells.Add("em_sf6");
                    enabledCells.Add("em_ohg1");
                    enabledCells.Add("em_ohg2");
                    continue;
                }

                // Walks each worksheet with its child codes and visits the gases registered under
                // that worksheet and code. CO2, CH4 and N2O are enabled by gas id, except for 2F,
                // and N2O also not for 5A. Each gas group enables its own column plus em_ohg2. An
                // HFC gas under 2F, for example, enables em_hfc and em_ohg2 but not em_co2.
                foreach (KeyValuePair<string, IList<string>> ipccCodeWithWS in ipccCategory.getChildIpccCodesAWorksheets(true))
                {
                    string wsName = ipccCodeWithWS.Key;
                    foreach (string ipccCode in ipccCodeWithWS.Value)
                    {
                        gasesManager.LoopAndExecute("IpccCodeWS", gas =>
                        {
                            short gasId = gas.Id;
                            switch (gasId)
                            {
                                case (short)GasIds.CO2:
                                    if (ipccCode96 != "2F" && !enabledCells.Contains("em_co2"))
                                        enabledCells.Add("em_co2");
                                    break;
                                case (short)GasIds.CH4:
                                    if (ipccCode96 != "2F" && !enabledCells.Contains("em_ch4"))
                                        enabledCells.Add("em_ch4");
                                    break;
                                case (short)GasIds.N2O:
                                    if (ipccCode96 != "5A" && ipccCode96 != "2F" && !enabledCells.Contains("em_n2o"))
                                        enabledCells.Add("em_n2o");
                                    break;
                            }
                            switch (gas.GroupId)
                            {
                                case (short)GasGroupsIds.HFCs:
                                    if (!enabledCells.Contains("em_hfc"))
                                        enabledCells.Add("em_hfc");
                                    if (!enabledCells.Contains("em_ohg2"))
                                        enabledCells.Add("em_ohg2");
                                    break;
                                case (short)GasGroupsIds.PFCs:
                                    if (!enabledCells.Contains("em_pfc"))
                                        enabledCells.Add("em_pfc");
                                    if (!enabledCells.Contains("em_ohg2"))
                                        enabledCells.Add("em_ohg2");
                                    break;
                                case (short)GasGroupsIds.SF6:
                                    if (!enabledCells.Contains("em_sf6"))
                                        enabledCells.Add("em_sf6");
                                    if (!enabledCells.Contains("em_ohg2"))
                                        enabledCells.Add("em_ohg2");
                                    break;
                                case (short)GasGroupsIds.OtherHaloCarbs:
                                    if (!enabledCells.Contains("em_ohg1"))
                                        enabledCells.Add("em_ohg1");
                                    if (!enabledCells.Contains("em_ohg2"))
                                        enabledCells.Add("em_ohg2");
                                    break;
                            }
                        }, new IpccWsIndex(wsName, ipccCode));
                    }
                }
            }

            // Contains checks keep each column name at most once, except for names added in the
            // null-category branch.
            return enabledCells;
        }
    }

}
