/*
 * Builds an in-memory emissions summary grid with one row per IPCC category. Initialize defines
 * the fixed column schema, and FillData then fills the rows. FillData reads the ordered category
 * list from the database and inserts Bunkers and two header rows before the memo section. For each
 * category it groups the aggregated child codes by worksheet, lets each worksheet add its
 * emissions to the row, and sums the precursor gases from the precursors table.
 * GetEnabledCellsList records, per row, which gas columns apply. Initialize must run before
 * FillData, because FillData writes to the named columns and relies on their zero defaults when
 * summing.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Generic;

namespace PRILANIX
{
    using SqlCommand = System.Data.OleDb.OleDbCommand;
    using SqlDataReader = System.Data.OleDb.OleDbDataReader;

    // summary tab class and functions
    public class SummaryTable : DataTable
    {
        /// <summary>
        /// Set to the shared singleton in the constructor; FillData reads the current inventory's
        /// year and id through it, so an inventory must be selected before filling.
        /// </summary>
        private SharedItems ShrItems
        {
            get;
            set;
        }

        /// <summary>
        /// Creates no columns; Initialize must be called before FillData.
        /// </summary>
        public SummaryTable()
        {
            ShrItems = SharedItems.Instance;
        }

        /// <summary>
        /// Clears rows before columns, so the table can be rebuilt from scratch on a repeat call
        /// without rows referring to removed columns.
        /// </summary>
        public void Initialize()
        {
            Clear();
            Columns.Clear();

            System.Data.DataColumn newColumn = null;

            newColumn = new System.Data.DataColumn("category", System.Type.GetType("System.String"));
            newColumn.Caption = "Categories";
            newColumn.ReadOnly = true;
            Columns.Add(newColumn);
            newColumn = new System.Data.DataColumn("em_co2", System.Type.GetType("System.Double"));
            newColumn.Caption = "Net\n\rCO2 (1)(2)";
            // A zero default lets FillData cast a fresh cell to double and add to it without a
            // null check; the precursor sums depend on this.
            newColumn.DefaultValue = 0;
            Columns.Add(newColumn);
            newColumn = new System.Data.DataColumn("em_ch4", System.Type.GetType("System.Double"));
            newColumn.Caption = "CH4";
            newColumn.DefaultValue = 0;
            Columns.Add(newColumn);
            newColumn = new System.Data.DataColumn("em_n2o", System.Type.GetType("System.Double"));
            newColumn.Caption = "N2O";
            newColumn.DefaultValue = 0;
            Columns.Add(newColumn);
            newColumn = new System.Data.DataColumn("em_hfc", System.Type.GetType("System.Double"));
            newColumn.Caption = "HFCs";
            newColumn.DefaultValue = 0;
            Columns.Add(newColumn);
            newColumn = new System.Data.DataColumn("em_pfc", System.Type.GetType("System.Double"));
            newColumn.Caption = "PFCs";
            newColumn.DefaultValue = 0;
            Columns.Add(newColumn);
            newColumn = new System.Data.DataColumn("em_sf6", System.Type.GetType("System.Double"));
            newColumn.Caption = "SF6";
            newColumn.DefaultValue = 0;
            Columns.Add(newColumn);
            newColumn = new System.Data.DataColumn("em_ohg1", System.Type.GetType("System.Double"));
            newColumn.Caption = "Other\n\rhalogenated\n\rgases with CO2\n\requivalent\n\rconversion\n\rfactors (3)";
            newColumn.DefaultValue = 0;
            Columns.Add(newColumn);
            newColumn = new System.Data.DataColumn("em_ohg2", System.Type.GetType("System.Double"));
            newColumn.Caption = "Other\n\rhalogenated\n\rgases without CO2\n\requivalent\n\rconversion\n\rfactors (4)";
            newColumn.DefaultValue = 0;
            Columns.Add(newColumn);
            newColumn = new System.Data.DataColumn("em_nox", System.Type.GetType("System.Double"));
            newColumn.Caption = "NOx";
            newColumn.DefaultValue = 0;
            Columns.Add(newColumn);
            newColumn = new System.Data.DataColumn("em_co", System.Type.GetType("System.Double"));
            newColumn.Caption = "CO";
            newColumn.DefaultValue = 0;
            Columns.Add(newColumn);
            newColumn = new System.Data.DataColumn("em_nmvoc", System.Type.GetType("System.Double"));
            newColumn.Caption = "NMVOCs";
            newColumn.DefaultValue = 0;
            Columns.Add(newColumn);
            newColumn = new System.Data.DataColumn("em_so2", System.Type.GetType("System.Double"));
            newColumn.Caption = "SO2";
            newColumn.DefaultValue = 0;
            Columns.Add(newColumn);
            // Holds the category's IPCC code, or the marker "header" for the two rows FillData
            // inserts before the memo section.
            newColumn = new System.Data.DataColumn("ipcc_code", System.Type.GetType("System.String"));
            Columns.Add(newColumn);
            // Category rows get their own list from GetEnabledCellsList; only the header rows keep
            // this default.
            newColumn = new System.Data.DataColumn("enabled_cells", System.Type.GetType("System.Collections.ArrayList"));
            newColumn.DefaultValue = new ArrayList();
            Columns.Add(newColumn);
            // FillData sets this to true for categories at level 1 or below and for "1.A.5.c"; all
            // other rows keep false.
            newColumn = new System.Data.DataColumn("aggregated", System.Type.GetType("System.Boolean"));
            newColumn.DefaultValue = false;
            Columns.Add(newColumn);
        }

        /// <summary>
        /// Two passes. The first query builds the ordered category list. The second loop builds one
        /// row per category, and each row is added only after its emissions and precursors are
        /// summed. A single command object is reused for every query, so each reader is closed
        /// before the next ExecuteReader.
        /// </summary>
        public void FillData()
        {
            SqlCommand sqlCommand = new SqlCommand("", DatabaseManager.Instance.Connection);
            SqlDataReader sqlReader = null;
            String sqlString;
            DataRow newRow;
            ArrayList categoryList = new ArrayList();
            ArrayList aggCateoryList = new ArrayList();
            IpccAggList tmpAggList = null;
            string previousWorksheet = "";

            try
            {
                Rows.Clear();
                categoryList.Clear();

                // Total always comes first, ahead of every category read from the database.
                categoryList.Add(IpccCategory.Total);
                sqlString = "SELECT a.ipcc_code, b.memo_item ";
                sqlString += "FROM prilanix a, sum_ipcc_ass b WHERE ";
                sqlString += "a.ipcc_code = b.ipcc_code ";
                // Ordering by memo_item first keeps the inventory categories and the memo
                // categories in separate runs. Within each run, ipcc_ord sets the order.
                // Bunkers goes in just before the first memo category.
                sqlString += "ORDER BY b.memo_item, a.ipcc_ord";
                sqlCommand.CommandText = sqlString;
                sqlReader = sqlCommand.ExecuteReader();
                bool isBunkersAdded = false;
                while (sqlReader.Read())
                {
                    IpccCategory ipccCategory = Managers.MngIpccCategory.GetItem((string)sqlReader["ipcc_code"]);
                    // MemoItem is set from the query so that the IsMemoItem test below can split
                    // inventory and memo categories.
                    ipccCategory.MemoItem = (string)sqlReader["memo_item"];
                    // Bunkers is inserted once, before the first memo category. Example: A, B, M1,
                    // M2 becomes Total, A, B, Bunkers, M1, M2.
                    if (ipccCategory.IsMemoItem && !isBunkersAdded)
                    {
                        categoryList.Add(IpccCategory.Bunkers);
                        isBunkersAdded = true;
                    }
                    categoryList.Add(ipccCategory);
                }
                sqlReader.Close();

                // The flag is reused for the second pass. Both header rows, a blank spacer and
                // "Memo Items (5)", go before the first category in the list whose IsMemoItem is
                // true.
                isBunkersAdded = false;
                foreach (IpccCategory ipccCategory in categoryList)
                {
                    if (ipccCategory.IsMemoItem && !isBunkersAdded)
                    {
                        newRow = NewRow();
                        newRow["category"] = "";
                        newRow["ipcc_code"] = "header";
                        // Header cells are set to DBNull so they hold no value instead of the
                        // column default 0.
                        newRow["em_co2"] = DBNull.Value;
                        newRow["em_ch4"] = DBNull.Value;
                        newRow["em_n2o"] = DBNull.Value;
                        newRow["em_co2"] = DBNull.Value;
                        newRow["em_hfc"] = DBNull.Value;
                        newRow["em_pfc"] = DBNull.Value;
                        newRow["em_sf6"] = DBNull.Value;
                        newRow["em_ohg1"] = DBNull.Value;
                        newRow["em_ohg2"] = DBNull.Value;
                        newRow["em_nox"] = DBNull.Value;
                        newRow["em_co"] = DBNull.Value;
                        newRow["em_nmvoc"] = DBNull.Value;
                        newRow["em_so2"] = DBNull.Value;
                        Rows.Add(newRow);

                        newRow = NewRow();
                        newRow["category"] = "Memo Items (5)";
                        newRow["ipcc_code"] = "header";
                        newRow["em_co2"] = DBNull.Value;
                        newRow["em_ch4"] = DBNull.Value;
                        newRow["em_n2o"] = DBNull.Value;
                        newRow["em_co2"] = DBNull.Value;
                        newRow["em_hfc"] = DBNull.Value;
                        newRow["em_pfc"] = DBNull.Value;
                        newRow["em_sf6"] = DBNull.Value;
                        newRow["em_ohg1"] = DBNull.Value;
                        newRow["em_ohg2"] = DBNull.Value;
                        newRow["em_nox"] = DBNull.Value;
                        newRow["em_co"] = DBNull.Value;
                        newRow["em_nmvoc"] = DBNull.Value;
                        newRow["em_so2"] = DBNull.Value;
                        Rows.Add(newRow);
                        
                        isBunkersAdded = true;
                    }
                    
                    newRow = NewRow();
                    // Memo categories are indented with padding 4 and all others with padding 1.
                    if (ipccCategory.IsMemoItem)
                    {
                        newRow["category"] = ipccCategory.GetFullNameWithPadding(4, true);                        
                    }
                    else
                    {
                        newRow["category"] = ipccCategory.GetFullNameWithPadding(1, true);
                    }

                    newRow["ipcc_code"] = ipccCategory.IpccCode;
                    
                    if (ipccCategory.IpccLevel <= 1)
                    {
                        // calculate total by default
                        newRow["aggregated"] = true;
                    }

                    if (ipccCategory.IpccCode == "1.A.5.c")
                    {
                        newRow["aggregated"] = true;
                    }

                    newRow["enabled_cells"] = GetEnabledCellsList(ipccCategory);

                    sqlString = "SELECT a.ipcc_code_agg, b.worksheet FROM ";
                    // A worksheet link is kept when it has no tier, tier 0, or the same tier as
                    // the category. This way only the worksheet for the category's chosen tier
                    // contributes; a code whose links are all for other tiers stays, with none.
                    sqlString += "ipcc_agglist a LEFT JOIN (SELECT w.ipcc_code, w.worksheet FROM ipcc_worksheet_ass w LEFT JOIN prilanix c ON c.ipcc_code = w.ipcc_code ";
                    sqlString += "WHERE w.tier_id IS NULL OR w.tier_id = 0 OR w.tier_id = c.tier_id) b ON b.ipcc_code = a.ipcc_code_agg ";
                    sqlString += "WHERE a.ipcc_code = ? ";
                    sqlString += "ORDER BY b.worksheet";

                    sqlCommand.CommandText = sqlString;
                    sqlCommand.Parameters.Clear();
                    // OleDb binds "?" placeholders by position, so the parameter name does not
                    // matter. A null code is sent as DBNull.
                    sqlCommand.Parameters.AddWithValue("@ipcc_code", (object)ipccCategory.IpccCode ?? DBNull.Value);
                    sqlReader = sqlCommand.ExecuteReader();
                    // The parameters are cleared right after execution, so the precursor queries
                    // below, which have no placeholders, run with an empty parameter list.
                    sqlCommand.Parameters.Clear();

                    // These are reset for each category so that groups from the previous category
                    // do not carry over.
                    aggCateoryList.Clear();
                    previousWorksheet = "";
                    tmpAggList = null;
                    while (sqlReader.Read())
                    {
                        // A code with no matching worksheet link comes back as a null worksheet
                        // and is grouped under "dummy". Example: rows (X, W1), (Y, W1), (Z, null)
                        // give the groups W1: [X, Y] and dummy: [Z].
                        String worksheet = Utilities.Convert2StringOrDefault(sqlReader["worksheet"], "dummy");

                        // Rows are grouped into one IpccAggList per worksheet by comparing
                        // each row with the previous one. This only works because the query orders
                        // by worksheet. Without that order, the same worksheet could form several
                        // groups and be added twice.
                        if (worksheet != previousWorksheet)
                        {
                            if (tmpAggList != null)
                            {
                                aggCateoryList.Add(tmpAggList);
                            }

                            tmpAggList = new IpccAggList();
                            tmpAggList.Worksheet = worksheet;

                            previousWorksheet = tmpAggList.Worksheet;
                        }

                        tmpAggList.IpccCodeList.Add(sqlReader["ipcc_code_agg"]);
                    }

                    // The last group is never closed inside the loop, so it is added here. A
                    // non-null group always holds at least one code, because a code is added right
                    // after each group is created.
                    if (tmpAggList != null && tmpAggList.IpccCodeList.Count > 0)
                    {
                        aggCateoryList.Add(tmpAggList);
                    }
                    sqlReader.Close();

                    // Records codes whose precursors have already been summed for this category,
                    // so a code that appears in several worksheet groups is counted once.
                    List<string> precursorsCode = new List<string>();                    
                    foreach (IpccAggList aggCategory in aggCateoryList)
                    {                        
                        // When no worksheet object is created, its emissions are skipped, but the
                        // precursors for the group are still summed below.
                        IWorksheet ws = WSManager.CreateWSByName(aggCategory.Worksheet);
                        if (ws != null)
                        {
                            // The worksheet writes its emissions into newRow while the row is
                            // still detached, before it is added to Rows.
                            ws.AddEmissions(newRow, ShrItems.CurrentInventory.Year, aggCategory, true);
                        }
                                                
                        // precursors
                        sqlString = "SELECT ipcc_code, em_nox, em_co, em_nmvoc, em_so2 ";
                        sqlString += "FROM precursors WHERE ";
                        // The group's Query value supplies the IN list of codes. Only precursor
                        // rows of the current inventory are read.
                        sqlString += "ipcc_code IN (" + aggCategory.Query + ") AND ";
                        sqlString += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                        sqlCommand.CommandText = sqlString;
                        sqlReader = sqlCommand.ExecuteReader();
                        while (sqlReader.Read())
                        {
                            // Example: if code X belongs to both W1 and dummy, its precursors are
                            // added while reading W1, and its row is skipped while reading dummy.
                            if (!precursorsCode.Contains((string)sqlReader["ipcc_code"]))
                            {
                                // A DBNull value leaves the running total unchanged. The total
                                // starts from the column default 0, so a category with no
                                // precursor data shows 0.
                                if (sqlReader["em_nox"] != DBNull.Value)
                                {
                                    newRow["em_nox"] = (double)newRow["em_nox"] + (double)sqlReader["em_nox"];
                                }

                                if (sqlReader["em_co"] != DBNull.Value)
                                {
                                    newRow["em_co"] = (double)newRow["em_co"] + (double)sqlReader["em_co"];
                                }

                                if (sqlReader["em_nmvoc"] != DBNull.Value)
                                {
                                    newRow["em_nmvoc"] = (double)newRow["em_nmvoc"] + (double)sqlReader["em_nmvoc"];
                                }

                                if (sqlReader["em_so2"] != DBNull.Value)
                                {
                                    newRow["em_so2"] = (double)newRow["em_so2"] + (double)sqlReader["em_so2"];
                                }

                                precursorsCode.Add((string)sqlReader["ipcc_code"]);
                            }
                        }
                        sqlReader.Close();
                    }

                    // The row is added only after all of its worksheet emissions and precursor
                    // sums are complete.
                    Rows.Add(newRow);
                }
            }
            catch (Exception ex)
            {
                // The reader left open by the failing query is closed before rethrowing, so the
                // shared connection is not left with an open reader.
                if (sqlReader != null && !sqlReader.IsClosed)
                {
                    sqlReader.Close();
                }

                throw ex;
            }
        }

        /// <summary>
        /// Creates a list of enabled cells for given <paramref name="ipccCategory"/>.
        /// </summary>
        /// <param name="ipccCategory"></param>
        /// <returns></returns>
        ArrayList GetEnabledCellsList(IpccCategory ipccCategory)
        {
            // Returns the names of the columns that apply to a category. The category name, the
            // four precursor columns and the three internal columns are always included, and each
            // gas column is added only if some gas is linked to one of the category's child code
            // and worksheet pairs.
            ICodeListManager<Gas, short> mngGas = Managers.MngGas;
            System.Collections.ArrayList enabledCells = new ArrayList()
            {
                "category", "em_nox", "em_co", "em_nmvoc", "em_so2", "ipcc_code", "enabled_cells", "aggregated"
            };

            // Maps gas Id 1, 2 and 3 to em_co2, em_ch4 and em_n2o. It maps GroupId 3, 5, 7 and 8
            // to em_hfc, em_pfc, em_sf6 and em_ohg1, each of which also enables em_ohg2. The
            // Contains checks keep each name once when many gases map to the same column.
            Action<Gas> patt = (gas) =>
            {
                switch (gas.Id)
                {
                    case 1: if (!enabledCells.Contains("em_co2")) enabledCells.Add("em_co2"); break;
                    case 2: if (!enabledCells.Contains("em_ch4")) enabledCells.Add("em_ch4"); break;
                    case 3: if (!enabledCells.Contains("em_n2o")) enabledCells.Add("em_n2o"); break;
                }

                switch (gas.GroupId)
                {
                    case 3: if (!enabledCells.Contains("em_hfc")) enabledCells.Add("em_hfc"); if (!enabledCells.Contains("em_ohg2")) enabledCells.Add("em_ohg2"); break;
                    case 5: if (!enabledCells.Contains("em_pfc")) enabledCells.Add("em_pfc"); if (!enabledCells.Contains("em_ohg2")) enabledCells.Add("em_ohg2"); break;
                    case 7: if (!enabledCells.Contains("em_sf6")) enabledCells.Add("em_sf6"); if (!enabledCells.Contains("em_ohg2")) enabledCells.Add("em_ohg2"); break;
                    case 8: if (!enabledCells.Contains("em_ohg1")) enabledCells.Add("em_ohg1"); if (!enabledCells.Contains("em_ohg2")) enabledCells.Add("em_ohg2"); break;
                }
            };

            // For each child code and each of its worksheets, patt runs on every gas that the gas
            // manager returns under the "IpccCodeWS" index for that pair.
            foreach (var kv in ipccCategory.getChildIpccCodesAWorksheets(true))
            {
                foreach (var worksheet in kv.Value)
                {
                    mngGas.LoopAndExecute("IpccCodeWS", patt, new IpccWsIndex(kv.Key, worksheet));
                }
            }
            
            // If no gases are found for any pair, only the eight fixed names are returned, and
            // every gas column stays disabled for the row.
            return enabledCells;
        }
    }
}
