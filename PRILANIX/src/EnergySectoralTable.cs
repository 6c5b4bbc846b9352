/*
 * Builds the sectoral emissions table, one row per category from prilanix in ipcc_ord order.
 * Worksheet objects fill the CO2, CH4 and N2O cells, and NOx, CO, NMVOC and SO2 are summed from
 * the precursors table for the current inventory. FillData walks every category and works out its
 * disabled cells, its aggregated codes and the worksheets that feed it. FillMemoItems instead
 * builds the memo section: headers, an international bunkers total, one row per memo category and
 * a biomass CO2 row. Initialize must come first so the columns exist, and both fill methods end
 * with AcceptChanges so that SaveChanges only sees later edits to non-aggregated rows. IpccAggList
 * pairs a worksheet name with the codes it is asked about and renders those codes as an SQL IN
 * list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using static PRILANIX.Managers;

namespace PRILANIX
{
    /// <summary>
    /// DataTable whose rows are categories with seven emission cells, plus helper columns that
    /// record disabled cells, whether a row is aggregated, its codes and its notation keys.
    /// </summary>
    class EnergySectoralTable : System.Data.DataTable
    {
        #region Constructors
        /// <summary>
        /// Shared singleton whose current inventory supplies the year passed to worksheets and the
        /// id used in precursor queries.
        /// </summary>
        private SharedItems ShrItems { get; set; }

        public EnergySectoralTable()
        {
            ShrItems = SharedItems.Instance;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Defines every column; it must run before FillData or FillMemoItems, because both write
        /// to these column names.
        /// </summary>
        public void Initialize()
        {
            Clear();
            Columns.Clear();

            DataColumn workCol = null;

            //Adding columns 

            //category
            workCol = new System.Data.DataColumn("category", System.Type.GetType("System.String"));
            workCol.Caption = "Categories";
            workCol.AllowDBNull = false;
            workCol.ReadOnly = true;
            Columns.Add(workCol);

            //co2
            workCol = new System.Data.DataColumn("em_co2", System.Type.GetType("System.Object"));
            workCol.Caption = "CO2";
            Columns.Add(workCol);

            //ch4
            workCol = new System.Data.DataColumn("em_ch4", System.Type.GetType("System.Object"));
            workCol.Caption = "CH4";
            Columns.Add(workCol);

            //n2o
            workCol = new System.Data.DataColumn("em_n2o", System.Type.GetType("System.Object"));
            workCol.Caption = "N2O";
            Columns.Add(workCol);

            //em_nox
            workCol = new System.Data.DataColumn("em_nox", System.Type.GetType("System.Double"));
            workCol.Caption = "NOx";
            workCol.DefaultValue = 0;
            Columns.Add(workCol);

            //em_co
            workCol = new System.Data.DataColumn("em_co", System.Type.GetType("System.Double"));
            workCol.Caption = "CO";
            workCol.DefaultValue = 0;
            Columns.Add(workCol);

            //em_nmvoc
            workCol = new System.Data.DataColumn("em_nmvoc", System.Type.GetType("System.Double"));
            workCol.Caption = "NMVOCs";
            workCol.DefaultValue = 0;
            Columns.Add(workCol);

            //em_so2
            workCol = new System.Data.DataColumn("em_so2", System.Type.GetType("System.Double"));
            workCol.Caption = "SO2";
            workCol.DefaultValue = 0;
            Columns.Add(workCol);

            //IPCC Code
            workCol = new System.Data.DataColumn("ipcc_code", System.Type.GetType("System.String"));
            // ipcc_code is the key SaveChanges writes by, and FillMemoItems puts the markers
            // header and bunkers in it for its fixed rows.
            Columns.Add(workCol);

            //IPCC Level
            workCol = new System.Data.DataColumn("ipcc_level", System.Type.GetType("System.Int32"));
            Columns.Add(workCol);

            //Memo Item
            workCol = new System.Data.DataColumn("memo_item", System.Type.GetType("System.String"));
            Columns.Add(workCol);


            //Disabled Cells
            workCol = new System.Data.DataColumn("disabled_cells", System.Type.GetType("System.Collections.ArrayList"));
            workCol.DefaultValue = new ArrayList();
            Columns.Add(workCol);

            //Aggregated
            workCol = new System.Data.DataColumn("aggregated", System.Type.GetType("System.Boolean"));
            // aggregated is true for non-final categories and for the bunkers row; SaveChanges
            // only writes rows where it is set and false.
            Columns.Add(workCol);

            //Agg_List
            workCol = new System.Data.DataColumn("agg_list", System.Type.GetType("System.Collections.ArrayList"));
            // agg_list holds the codes listed under a final category in ipcc_agglist, as found by
            // FillData.
            workCol.DefaultValue = new ArrayList();
            Columns.Add(workCol);

            //Notation Keys
            workCol = new System.Data.DataColumn("co2_nk", System.Type.GetType("System.String"));
            // Notation keys per gas; only memo category rows get a value other than the empty
            // default.
            workCol.DefaultValue = "";
            Columns.Add(workCol);
            //ch4
            workCol = new System.Data.DataColumn("ch4_nk", System.Type.GetType("System.String"));
            workCol.DefaultValue = "";
            Columns.Add(workCol);

            //n2o
            workCol = new System.Data.DataColumn("n2o_nk", System.Type.GetType("System.String"));
            workCol.DefaultValue = "";
            Columns.Add(workCol);
        }

        /// <summary>
        /// Rebuilds the main table: it loads every category in ipcc_ord order and then fills one
        /// row per category, either as an empty memo row or with worksheet emissions and summed
        /// precursors. One command object serves every query, so each reader is closed before the
        /// next ExecuteReader.
        /// </summary>
        public void FillData()
        {
            OleDbCommand aCommand = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader aReader = null;
            string sCommand;

            ArrayList arrIPCC = new ArrayList();
            ArrayList arrAggList = new ArrayList();
            // Codes in this list are left out of agg_list and out of the worksheet code groups, so
            // FillData neither asks worksheets for them nor sums their precursors; two of them
            // feed the bunkers row in FillMemoItems.
            List<string> aggExcludeIPCC = new List<string>() { "1.A.3.a.i", "1.A.3.d.i", "1.A.5.c" };
            // Worksheet name of the group being built, compared against each mapping row to detect
            // a change.
            string strLastWS = "";

            try
            {
                //Reading IPCC descriptions
                sCommand = "SELECT a.ipcc_code, b.memo_item, b.legend ";
                sCommand = sCommand + "FROM prilanix a, est_ipcc_ass b WHERE ";
                sCommand = sCommand + "a.ipcc_code = b.ipcc_code ";
                sCommand = sCommand + "ORDER BY a.ipcc_ord";

                aCommand.CommandText = sCommand;
                aReader = aCommand.ExecuteReader();
                arrIPCC.Clear();
                while (aReader.Read())
                {
                    // Category objects come from MngIpccCategory and get their memo flag and
                    // legend from est_ipcc_ass; a NULL legend keeps the value the category already
                    // held.
                    IpccCategory ipcc = MngIpccCategory.GetItem((string)aReader["ipcc_code"]);
                    ipcc.MemoItem = (string)aReader["memo_item"];
                    if (aReader["legend"] != System.DBNull.Value)
                        ipcc.Legend = (string)aReader["legend"];
                    arrIPCC.Add(ipcc);
                }
                aReader.Close();


                this.Rows.Clear();

                foreach (IpccCategory ipcc in arrIPCC)
                {
                    #region /* Initializing Table */
                    DataRow workRow = this.NewRow();

                    workRow["category"] = ipcc.GetFullNameWithPadding(1, true);
                    workRow["ipcc_code"] = ipcc.IpccCode;
                    workRow["ipcc_level"] = ipcc.IpccLevel;
                    workRow["memo_item"] = ipcc.MemoItem;
                    // aggregated is the inverse of IsFinal and is what SaveChanges checks before
                    // writing a row.
                    workRow["aggregated"] = !ipcc.IsFinal;

                    #endregion
                    // Memo categories get DBNull in every emission cell, including the precursor
                    // cells that would otherwise default to 0.
                    if (ipcc.IsMemoItem)
                    {
                        #region /* Memo Item Code */
                        //IPCC Code is a memo item and there is nothing to calculate

                        workRow["em_co2"] = DBNull.Value;
                        workRow["em_ch4"] = DBNull.Value;
                        workRow["em_n2o"] = DBNull.Value;
                        workRow["em_nox"] = DBNull.Value;
                        workRow["em_co"] = DBNull.Value;
                        workRow["em_nmvoc"] = DBNull.Value;
                        workRow["em_so2"] = DBNull.Value;

                        this.Rows.Add(workRow);
                        #endregion
                    }
                    else
                    {
                        #region /* Determine aggregated list  of ipcc codes*/

                        //If IPCC Code is an aggregation, we need to find a list of codes to be aggregated
                        if (ipcc.IsFinal)
                        {
                            // For final categories, agg_list is every code listed under this one
                            // in ipcc_agglist except itself and the excluded codes.
                            sCommand = "SELECT ipcc_code FROM ipcc_agglist WHERE ";
                            sCommand = sCommand + "ipcc_code_agg = '" + ipcc.IpccCode + "' AND ";
                            sCommand = sCommand + "ipcc_code <> '" + ipcc.IpccCode + "'";
                            aCommand.CommandText = sCommand;
                            aReader = aCommand.ExecuteReader();
                            ArrayList l = new ArrayList();
                            while (aReader.Read())
                            {
                                if (!aggExcludeIPCC.Contains(Utilities.Convert2StringOrDefault(aReader["ipcc_code"], "")))
                                    l.Add(aReader["ipcc_code"]);
                            }
                            aReader.Close();
                            workRow["agg_list"] = l;
                        }
                        #endregion
                        #region /* Determine list of disabled cells */

                        //Determine lit of disabled cells
                        sCommand = "SELECT cell_key FROM est_cells WHERE ";
                        sCommand = sCommand + "ipcc_code = '" + ipcc.IpccCode + "' AND ";
                        sCommand = sCommand + "disabled = 'Y'";
                        aCommand.CommandText = sCommand;
                        aReader = aCommand.ExecuteReader();
                        ArrayList ar = new ArrayList();
                        while (aReader.Read())
                        {
                            // Keys are trimmed so that Contains checks against names such as
                            // em_n2o match.
                            ar.Add(((string)aReader["cell_key"]).Trim());
                        }
                        aReader.Close();
                        workRow["disabled_cells"] = ar;
                        #endregion

                        #region /* Query worksheets and emissions of ipcc codes */

                        //Query worksheet ass table to determine the worksheet and list of ipcc codes to query
                        sCommand = "SELECT a.ipcc_code_agg, b.worksheet FROM ";
                        // For each ipcc_agglist row whose ipcc_code is this category, this fetches
                        // its ipcc_code_agg and the worksheet that ipcc_worksheet_ass maps to that
                        // code, using tier 0 mappings or those whose tier matches prilanix.
                        sCommand = sCommand + "ipcc_agglist a, ipcc_worksheet_ass b, prilanix c WHERE ";
                        sCommand = sCommand + "b.ipcc_code = a.ipcc_code_agg AND ";
                        sCommand = sCommand + "c.ipcc_code = b.ipcc_code AND ";
                        sCommand = sCommand + "a.ipcc_code = '" + ipcc.IpccCode + "' AND ";
                        // Tier 0 mappings always apply; others apply only when they match the tier
                        // chosen in prilanix.
                        sCommand = sCommand + "(b.tier_id = 0 OR b.tier_id = c.tier_id) ";
                        // Ordering by worksheet keeps rows of one worksheet together, which the
                        // grouping loop below relies on.
                        sCommand = sCommand + "ORDER BY b.worksheet";

                        aCommand.CommandText = sCommand;
                        aReader = aCommand.ExecuteReader();
                        arrAggList.Clear();
                        strLastWS = "";
                        IpccAggList iagglist = null;
                        // Starts a new IpccAggList whenever the worksheet name changes and stores
                        // the previous one. For example, rows (X, W1), (Y, W1), (Z, W2) give W1
                        // with X and Y, then W2 with Z. A group whose codes were all excluded
                        // stays in the list with no codes.
                        while (aReader.Read())
                        {
                            if ((string)aReader["worksheet"] != strLastWS)
                            {
                                if (iagglist != null)
                                    arrAggList.Add(iagglist);
                                iagglist = new IpccAggList();
                                iagglist.Worksheet = (string)aReader["worksheet"];
                                strLastWS = iagglist.Worksheet;
                            }

                            if (!aggExcludeIPCC.Contains(Utilities.Convert2StringOrDefault(aReader["ipcc_code_agg"], "")))
                                iagglist.IpccCodeList.Add(aReader["ipcc_code_agg"]);
                        }
                        // Stores the last group, which the loop only closes when another worksheet
                        // follows it.
                        if (iagglist != null)
                            arrAggList.Add(iagglist);
                        aReader.Close();

                        foreach (IpccAggList item in arrAggList)
                        {
                            // A name that CreateWSByName does not resolve adds no greenhouse gas
                            // emissions, but the group's precursors are still summed below.
                            IWorksheet workSheet = WSManager.CreateWSByName(item.Worksheet);
                            if (workSheet != null)
                            {
                                workSheet.AddEmissions(workRow, ShrItems.CurrentInventory.Year, item, true);
                            }

                            //Disable N2O cells
                            if (ipcc.IsFinal)
                            {
                                // For final categories, em_n2o is added to the disabled cells when
                                // the gases mapped to this code and worksheet lack N2O and
                                // est_cells had not already disabled it; this check runs once per
                                // worksheet group.
                                List<Gas> gasToMap = new List<Gas>(MngGas.GetItems("IpccCodeWS", new IpccWsIndex(ipcc.IpccCode, item.Worksheet)));
                                if ((!gasToMap.Contains(MngGas.GetItem(GasId.N2O))) && !ar.Contains("em_n2o"))
                                {
                                    ((ArrayList)workRow["disabled_cells"]).Add("em_n2o");
                                }
                            }

                            //Query Precursors
                            sCommand = "SELECT em_nox, em_co, em_nmvoc, em_so2 ";
                            sCommand = sCommand + "FROM precursors WHERE ";
                            // item.Query renders the group's codes as a quoted IN list, or as ''
                            // when the group is empty.
                            sCommand = sCommand + "ipcc_code IN (" + item.Query + ") AND ";
                            sCommand = sCommand + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                            aCommand.CommandText = sCommand;
                            aReader = aCommand.ExecuteReader();
                            while (aReader.Read())
                            {
                                // Non-null values are added onto the row, so amounts from several
                                // precursor rows and worksheet groups accumulate; for example, NOx
                                // values of 1.5 and NULL on top of the default 0 give 1.5.
                                if (aReader["em_nox"] != DBNull.Value)
                                    workRow["em_nox"] = (double)workRow["em_nox"] + (double)aReader["em_nox"];
                                if (aReader["em_co"] != DBNull.Value)
                                    workRow["em_co"] = (double)workRow["em_co"] + (double)aReader["em_co"];
                                if (aReader["em_nmvoc"] != DBNull.Value)
                                    workRow["em_nmvoc"] = (double)workRow["em_nmvoc"] + (double)aReader["em_nmvoc"];
                                if (aReader["em_so2"] != DBNull.Value)
                                    workRow["em_so2"] = (double)workRow["em_so2"] + (double)aReader["em_so2"];
                            }
                            aReader.Close();
                        }

                        // The row is added only after all worksheet groups have been summed into
                        // it.
                        this.Rows.Add(workRow);
                        #endregion
                    }
                }


                //Finally, remove all changes in Table
                this.AcceptChanges();
            }
            catch (Exception ex)
            {
                // Closes a reader left open by a failing query before the error is rethrown.
                if (aReader != null && !aReader.IsClosed)
                    aReader.Close();

                throw ex;
            }
        }

        /// <summary>
        /// Rebuilds the table as the memo section, in this order: a Memo Items header, an
        /// International Bunkers row, one row per memo category, an Information Items header and a
        /// biomass CO2 row. It clears any rows that were there before, including rows from
        /// FillData.
        /// </summary>
        public void FillMemoItems()
        {
            OleDbCommand aCommand = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader aReader = null;
            string sCommand;

            ArrayList arrIPCC = new ArrayList();

            try
            {
                //Reading memo item descriptions
                sCommand = "SELECT a.ipcc_code, b.memo_item, b.legend ";
                sCommand = sCommand + "FROM prilanix a, est_ipcc_ass b WHERE ";
                sCommand = sCommand + "a.ipcc_code = b.ipcc_code AND ";
                sCommand = sCommand + "b.memo_item = 'Y'";
                sCommand = sCommand + "ORDER BY a.ipcc_ord";

                aCommand.CommandText = sCommand;
                aReader = aCommand.ExecuteReader();
                arrIPCC.Clear();
                while (aReader.Read())
                {
                    IpccCategory ipcc = MngIpccCategory.GetItem((string)aReader["ipcc_code"]);
                    ipcc.MemoItem = (string)aReader["memo_item"];
                    if (aReader["legend"] != System.DBNull.Value)
                        ipcc.Legend = (string)aReader["legend"];
                    arrIPCC.Add(ipcc);
                }
                aReader.Close();


                this.Rows.Clear();


                DataRow workRow = null;

                workRow = this.NewRow();
                workRow["category"] = "Memo Items (3)";
                // Header rows use the code header and have every emission cell set to DBNull;
                // their aggregated cell stays DBNull, so SaveChanges skips them.
                workRow["ipcc_code"] = "header";
                workRow["em_co2"] = DBNull.Value;
                workRow["em_ch4"] = DBNull.Value;
                workRow["em_n2o"] = DBNull.Value;
                workRow["em_nox"] = DBNull.Value;
                workRow["em_co"] = DBNull.Value;
                workRow["em_nmvoc"] = DBNull.Value;
                workRow["em_so2"] = DBNull.Value;
                this.Rows.Add(workRow);



                workRow = this.NewRow();
                workRow["category"] = "International Bunkers";
                workRow["ipcc_code"] = "bunkers";
                // The bunkers row is marked aggregated, so SaveChanges never writes its
                // precursors.
                workRow["aggregated"] = true;

                #region Query Bunkers

                // Maps each worksheet to the bunker codes it serves, so that each worksheet is
                // asked once with all of its codes; for example, if both codes list worksheet W,
                // the map holds W with both codes.
                Dictionary<string, System.Collections.ArrayList> al = new Dictionary<string, ArrayList>();
                string[] codes_mb1A = { "1.A.3.a.i", "1.A.3.d.i" };
                foreach (string code in codes_mb1A)
                {
                    IpccCategory t1w = MngIpccCategory.GetItem(code);
                    foreach (string item in t1w.Worksheets)
                    {
                        if (al.ContainsKey(item))
                            al[item].Add(code);
                        else
                            al.Add(item, new ArrayList() { code });
                    }
                }

                foreach (KeyValuePair<string, System.Collections.ArrayList> t1w in al)
                {
                    IWorksheet ws = WSManager.CreateWSByName(t1w.Key);
                    // Each worksheet is given the bunkers row, the inventory year and its own
                    // bunker codes.
                    ws.AddEmissions(workRow, ShrItems.CurrentInventory.Year, new IpccAggList() { Worksheet = t1w.Key, IpccCodeList = t1w.Value }, true);

                }

                //Query Precursors
                sCommand = "SELECT em_nox, em_co, em_nmvoc, em_so2 ";
                sCommand = sCommand + "FROM precursors WHERE ";
                // Precursors for the two bunker codes are summed on top of the bunkers row's 0
                // defaults.
                sCommand = sCommand + "ipcc_code IN ('1.A.3.a.i', '1.A.3.d.i') AND ";
                sCommand = sCommand + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                aCommand.CommandText = sCommand;
                aReader = aCommand.ExecuteReader();
                while (aReader.Read())
                {
                    if (aReader["em_nox"] != DBNull.Value)
                        workRow["em_nox"] = (double)workRow["em_nox"] + (double)aReader["em_nox"];
                    if (aReader["em_co"] != DBNull.Value)
                        workRow["em_co"] = (double)workRow["em_co"] + (double)aReader["em_co"];
                    if (aReader["em_nmvoc"] != DBNull.Value)
                        workRow["em_nmvoc"] = (double)workRow["em_nmvoc"] + (double)aReader["em_nmvoc"];
                    if (aReader["em_so2"] != DBNull.Value)
                        workRow["em_so2"] = (double)workRow["em_so2"] + (double)aReader["em_so2"];
                }
                aReader.Close();

                this.Rows.Add(workRow);

                #endregion

                // Each memo category gets a row at padding 4 with its notation key in all three
                // gas key columns. Each of its worksheets is asked for its own code alone, and its
                // precursors are summed from the precursors table.
                foreach (IpccCategory item in arrIPCC)
                {
                    workRow = this.NewRow();
                    workRow["category"] = item.GetFullNameWithPadding(4, true);
                    workRow["ipcc_code"] = item.IpccCode;
                    // aggregated is false here, so SaveChanges does write edited precursors for
                    // memo category rows.
                    workRow["aggregated"] = false;
                    workRow["co2_nk"] = item.NotationKey;
                    workRow["ch4_nk"] = item.NotationKey;
                    workRow["n2o_nk"] = item.NotationKey;


                    foreach (string ws in item.Worksheets)
                    {
                        IWorksheet w = WSManager.CreateWSByName(ws);
                        w.AddEmissions(workRow, ShrItems.CurrentInventory.Year, new IpccAggList() { Worksheet = ws, IpccCodeList = new ArrayList() { item.IpccCode } }, true);

                    }

                    //Query Precursors
                    sCommand = "SELECT em_nox, em_co, em_nmvoc, em_so2 ";
                    sCommand = sCommand + "FROM precursors WHERE ";
                    sCommand = sCommand + "ipcc_code = '" + item.IpccCode + "' AND ";
                    sCommand = sCommand + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                    aCommand.CommandText = sCommand;
                    aReader = aCommand.ExecuteReader();
                    while (aReader.Read())
                    {
                        if (aReader["em_nox"] != DBNull.Value)
                            workRow["em_nox"] = (double)workRow["em_nox"] + (double)aReader["em_nox"];
                        if (aReader["em_co"] != DBNull.Value)
                            workRow["em_co"] = (double)workRow["em_co"] + (double)aReader["em_co"];
                        if (aReader["em_nmvoc"] != DBNull.Value)
                            workRow["em_nmvoc"] = (double)workRow["em_nmvoc"] + (double)aReader["em_nmvoc"];
                        if (aReader["em_so2"] != DBNull.Value)
                            workRow["em_so2"] = (double)workRow["em_so2"] + (double)aReader["em_so2"];
                    }
                    aReader.Close();
                    this.Rows.Add(workRow);

                }

                workRow = this.NewRow();
                workRow["category"] = "Information Items";
                workRow["ipcc_code"] = "header";
                workRow["em_co2"] = DBNull.Value;
                workRow["em_ch4"] = DBNull.Value;
                workRow["em_n2o"] = DBNull.Value;
                workRow["em_nox"] = DBNull.Value;
                workRow["em_co"] = DBNull.Value;
                workRow["em_nmvoc"] = DBNull.Value;
                workRow["em_so2"] = DBNull.Value;
                this.Rows.Add(workRow);

                workRow = this.NewRow();
                workRow["category"] = "CO2 from Biomass Combustion for Energy Production";
                // Every cell except CO2 is disabled on the biomass row.
                ArrayList af = new ArrayList();
                af.Add("em_ch4");
                af.Add("em_n2o");
                af.Add("em_nox");
                af.Add("em_co");
                af.Add("em_nmvoc");
                af.Add("em_so2");
                workRow["disabled_cells"] = af;

                #region Query IPCC workSheets

                ws1A w1A = WSManager.CreateWSByName("worksheet_1A") as ws1A;
                // Biomass CO2 from the energy worksheet, converted with ToGg, is added to the
                // cell's current value, read through Convert2DoubleOrDefault with 0 as the
                // fallback; if the cast yields null, the cell stays DBNull.
                if (w1A != null)
                    workRow["em_co2"] = Utilities.Convert2DoubleOrDefault(workRow["em_co2"], 0d) + w1A.GetCO2EmissionFromBiomass(ShrItems.CurrentInventory).ToGg().Value;

                // CH4 and N2O are blanked, while the disabled precursor cells keep their 0
                // defaults.
                workRow["em_ch4"] = DBNull.Value;
                workRow["em_n2o"] = DBNull.Value;
                this.Rows.Add(workRow);
                #endregion


                // Marks all rows as unchanged, so that only later edits show as Modified to
                // SaveChanges.
                this.AcceptChanges();
            }
            catch (Exception ex)
            {
                // Closes a reader left open by a failing query before the error is rethrown.
                if (aReader != null && !aReader.IsClosed)
                    aReader.Close();

                throw ex;
            }
        }

        /// <summary>
        /// Writes back the precursor values of rows edited since the last fill; greenhouse gas
        /// cells are never saved here. For each row it tries an UPDATE keyed by code and inventory
        /// and inserts a new row when none matched. AcceptChanges is not called, so rows stay
        /// Modified and a second call writes them again.
        /// </summary>
        public void SaveChanges()
        {
            OleDbCommand aCommand = new OleDbCommand("", DatabaseManager.Instance.Connection);

            try
            {
                string sCommand;

                foreach (DataRow workRow in this.Rows)
                {
                    if (workRow.RowState == DataRowState.Modified)
                    {
                        // Header rows have aggregated DBNull and aggregated rows are totals, so
                        // neither kind is written.
                        if (workRow["aggregated"] != System.DBNull.Value && !(bool)workRow["aggregated"])
                        {
                            sCommand = "UPDATE precursors SET ";
                            // Each precursor is written as its number through
                            // ToCultureInvariantString, or as NULL when the cell is DBNull.
                            if (workRow["em_nox"] != DBNull.Value)
                                sCommand = sCommand + "em_nox = " + Utilities.ToCultureInvariantString(workRow["em_nox"]) + ", ";
                            else
                                sCommand = sCommand + "em_nox = NULL, ";
                            if (workRow["em_co"] != DBNull.Value)
                                sCommand = sCommand + "em_co = " + Utilities.ToCultureInvariantString(workRow["em_co"]) + ", ";
                            else
                                sCommand = sCommand + "em_co = NULL, ";
                            if (workRow["em_nmvoc"] != DBNull.Value)
                                sCommand = sCommand + "em_nmvoc = " + Utilities.ToCultureInvariantString(workRow["em_nmvoc"]) + ", ";
                            else
                                sCommand = sCommand + "em_nmvoc = NULL, ";
                            if (workRow["em_so2"] != DBNull.Value)
                                sCommand = sCommand + "em_so2 = " + Utilities.ToCultureInvariantString(workRow["em_so2"]) + " ";
                            else
                                sCommand = sCommand + "em_so2 = NULL ";
                            sCommand = sCommand + "WHERE ";
                            sCommand = sCommand + "ipcc_code = '" + (string)workRow["ipcc_code"] + "' AND ";
                            sCommand = sCommand + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                            aCommand.CommandText = sCommand;
                            // When no precursors row matched this code and inventory, one is
                            // inserted with the same four values.
                            if (aCommand.ExecuteNonQuery() == 0)
                            {
                                sCommand = "INSERT INTO precursors (ipcc_code, inventory_id, em_nox, ";
                                sCommand = sCommand + "em_co, em_nmvoc, em_so2) VALUES (";
                                sCommand = sCommand + "'" + (string)workRow["ipcc_code"] + "', ";
                                sCommand = sCommand + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                                if (workRow["em_nox"] != DBNull.Value)
                                    sCommand = sCommand + Utilities.ToCultureInvariantString(workRow["em_nox"]) + ", ";
                                else
                                    sCommand = sCommand + "NULL, ";
                                if (workRow["em_co"] != DBNull.Value)
                                    sCommand = sCommand + Utilities.ToCultureInvariantString(workRow["em_co"]) + ", ";
                                else
                                    sCommand = sCommand + "NULL, ";
                                if (workRow["em_nmvoc"] != DBNull.Value)
                                    sCommand = sCommand + Utilities.ToCultureInvariantString(workRow["em_nmvoc"]) + ", ";
                                else
                                    sCommand = sCommand + "NULL, ";
                                if (workRow["em_so2"] != DBNull.Value)
                                    sCommand = sCommand + Utilities.ToCultureInvariantString(workRow["em_so2"]) + ")";
                                else
                                    sCommand = sCommand + "NULL)";
                                aCommand.CommandText = sCommand;
                                aCommand.ExecuteNonQuery();
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {

                throw ex;
            }

        }
        #endregion

    }

    /// <summary>
    /// Groups the category codes that one worksheet is asked to report on, as built in FillData and
    /// FillMemoItems.
    /// </summary>
    public class IpccAggList
    {
        #region Constructors

        public IpccAggList()
        {
            worksheet = "";
            arrIpccCode = new ArrayList();
            ipccCode96 = "";
        }

        #endregion

        #region Properties

        string worksheet;

        public string Worksheet
        {
            get { return worksheet; }
            // Surrounding spaces are dropped on assignment, and a null value throws on Trim.
            set { worksheet = value.Trim(); }
        }

        private ArrayList arrIpccCode;

        public ArrayList IpccCodeList
        {
            get { return arrIpccCode; }
            set { arrIpccCode = value; }
        }

        private string ipccCode96;

        public string IpccCode96
        {
            get { return ipccCode96; }
            set { ipccCode96 = value; }
        }

        /// <summary>
        /// True whenever IpccCode96 holds any text at all.
        /// </summary>
        public bool Is96Mapping
        {
            get { return ipccCode96 != ""; }
        }

        /// <summary>
        /// Recomputed from IpccCodeList on every read.
        /// </summary>
        public string Query
        {
            get { return GetQueryFromIpccList(IpccCodeList); }
        }

        /// <summary>
        /// Joins the codes as quoted, comma-separated literals, so codes A and B give 'A', 'B'. An
        /// empty list gives '', which keeps an IN clause valid while matching only an empty code.
        /// Each item is cast to string by the foreach, so the list must hold strings.
        /// </summary>
        public static string GetQueryFromIpccList(ArrayList ipccCodeList)
        {
            string caseVar = "";
            foreach (string item in ipccCodeList)
            {
                if (caseVar != "")
                    caseVar = caseVar + ", ";
                caseVar = caseVar + "'" + item + "'";
            }
            return (caseVar != "") ? caseVar : "''";

        }

        #endregion
    }

}
