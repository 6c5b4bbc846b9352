/*
 * Builds and fills a DataTable of emission totals for the current inventory, with one row per IPCC
 * category and one column per gas or gas group. Initialize must run before FillData, because
 * FillData writes columns by name and adds onto their default of 0. FillData reads the ordered
 * category list from the database and inserts header rows ahead of the memo items. For each
 * category it groups the codes that roll up into it by worksheet, lets each worksheet add its
 * emissions to the row, and sums precursor emissions from the precursors table.
 * GetEnabledCellsList gives each row the list of column names that may hold data, based on the
 * gases tied to the category's child codes and worksheets.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Generic;
//

namespace PRILANIX
{
	/// <summary>
    /// Summary description for ShortSummaryTable.
	/// </summary>
	public class ShortSummaryTable : DataTable
	{
        // 1.Properties
        private SharedItems ShrItems { get; set; }

        // 2. Constructor,
        public ShortSummaryTable()
        {
            // The singleton is kept so that FillData can read the current inventory's Year and
            // InventoryId for every category it fills.
            ShrItems = SharedItems.Instance;
        }

        /// <summary>
        /// Creates the structure of the table
        /// </summary>
        public void Initialize()
        {
            // Rows and columns are both dropped, so calling Initialize again rebuilds the schema
            // from nothing rather than appending duplicate columns.
            Clear();
            Columns.Clear();

            DataColumn col = null;
            // The category text is set by FillData before Rows.Add. ReadOnly only blocks changes
            // after a row has been added to the table, so that order must be kept.
            col = new DataColumn("category", System.Type.GetType("System.String"));
            col.Caption = "Categories";
            col.ReadOnly = true;
            Columns.Add(col);

            // Every numeric emission column defaults to 0, so FillData and the worksheets can add
            // to a new row with a plain (double) cast without first testing for DBNull.
            col = new DataColumn("em_co2", System.Type.GetType("System.Double"));
            col.Caption = "Net\n\rCO2 (1)(2)";
            col.DefaultValue = 0;
            Columns.Add(col);

            col = new DataColumn("em_ch4", System.Type.GetType("System.Double"));
            col.Caption = "CH4";
            col.DefaultValue = 0;
            Columns.Add(col);

            col = new DataColumn("em_n2o", System.Type.GetType("System.Double"));
            col.Caption = "N2O";
            col.DefaultValue = 0;
            Columns.Add(col);

            col = new DataColumn("em_hfc", System.Type.GetType("System.Double"));
            col.Caption = "HFCs";
            col.DefaultValue = 0;
            Columns.Add(col);

            col = new DataColumn("em_pfc", System.Type.GetType("System.Double"));
            col.Caption = "PFCs";
            col.DefaultValue = 0;
            Columns.Add(col);

            col = new DataColumn("em_sf6", System.Type.GetType("System.Double"));
            col.Caption = "SF6";
            col.DefaultValue = 0;
            Columns.Add(col);

            // Going by its caption, this column is for other halogenated gases with CO2 equivalent
            // factors. GetEnabledCellsList enables it only for the OTHERHALOGENATEDGASES group.
            col = new DataColumn("em_ohg1", System.Type.GetType("System.Double"));
            col.Caption = "Other\n\rhalogenated\n\rgases with CO2\n\requivalent\n\rconversion\n\rfactors (3)";
            col.DefaultValue = 0;
            Columns.Add(col);

            // Going by its caption, this column is for gases without CO2 equivalent factors.
            // GetEnabledCellsList enables it for any of the HFC, PFC, SF6 or other halogenated gas
            // groups.
            col = new DataColumn("em_ohg2", System.Type.GetType("System.Double"));
            col.Caption = "Other\n\rhalogenated\n\rgases without CO2\n\requivalent\n\rconversion\n\rfactors (4)";
            col.DefaultValue = 0;
            Columns.Add(col);

            col = new DataColumn("em_nox", System.Type.GetType("System.Double"));
            col.Caption = "NOx";
            col.DefaultValue = 0;
            Columns.Add(col);

            col = new DataColumn("em_co", System.Type.GetType("System.Double"));
            col.Caption = "CO";
            col.DefaultValue = 0;
            Columns.Add(col);

            col = new DataColumn("em_nmvoc", System.Type.GetType("System.Double"));
            col.Caption = "NMVOCs";
            col.DefaultValue = 0;
            Columns.Add(col);

            col = new DataColumn("em_so2", System.Type.GetType("System.Double"));
            col.Caption = "SO2";
            col.DefaultValue = 0;
            Columns.Add(col);

            // Hidden values
            col = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
            // Holds the category's IPCC code, or the literal "header" for the two label rows that
            // FillData inserts ahead of the memo items.
            Columns.Add(col);

            // FillData replaces this value on every category row with the list from
            // GetEnabledCellsList. Header rows keep the column default.
            col = new DataColumn("enabled_cells", System.Type.GetType("System.Collections.ArrayList"));
            col.DefaultValue = new ArrayList();
            Columns.Add(col);

            // FillData sets this to true for level-0 categories and for code 1.A.5.c. Every other
            // row, headers included, stays false.
            col = new DataColumn("aggregated", System.Type.GetType("System.Boolean"));
            col.DefaultValue = false;
            Columns.Add(col);
        }

        // 3. Public/internal methods
        public void FillData()
        {
            // One command object serves every query here, with its CommandText and parameters
            // swapped each time. Each reader is closed before the next ExecuteReader call.
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader dtreader = null;
            string strsel;

            ArrayList categs = new ArrayList();
            ArrayList ipcc_agg = new ArrayList();
            IpccAggList aggList = null;
            string worksheet = "";
            DataRow row = null;

            try
            {
                Rows.Clear();
                categs.Clear();
                // Total is always the first entry, so it becomes the first row of the table.
                categs.Add(IpccCategory.Total);

                strsel = "SELECT a.ipcc_code, b.memo_item ";
                strsel+= "FROM prilanix a, short_sum_ipcc_ass b WHERE ";
                strsel+= "a.ipcc_code = b.ipcc_code ";
                // Rows are sorted by memo_item first and then by ipcc_ord. The single Bunkers
                // insertion below depends on the memo categories arriving together.
                strsel+= "ORDER BY b.memo_item, a.ipcc_ord";

                cmd.CommandText = strsel;
                dtreader = cmd.ExecuteReader();
                bool memobunkersinclude = false;
                IpccCategory cat;
                while ( dtreader.Read() )
                {
                    cat = Managers.MngIpccCategory.GetItem((string)dtreader["ipcc_code"]);
                    // MemoItem is stored on the category from this row before IsMemoItem is
                    // tested.
                    cat.MemoItem = (string)dtreader["memo_item"];

                    // Bunkers is added once, just before the first category read with IsMemoItem
                    // true. For example, A, B (not memo) followed by C, D (memo) gives Total, A,
                    // B, Bunkers, C, D.
                    if( cat.IsMemoItem && !memobunkersinclude )
                    {
                        categs.Add(IpccCategory.Bunkers);
                        memobunkersinclude = true;
                    }
                    categs.Add(cat);
                }
                dtreader.Close();
                // The flag is reused so that the header rows are also inserted only once.
                memobunkersinclude = false;

                foreach(IpccCategory curIpcccCat in categs)
                {
                    // Before the first memo category in the list, two header rows are added: a
                    // blank spacer and the "Memo Items (5)" label. Their emission cells are set to
                    // DBNull, so they show empty instead of the default 0.
                    if( curIpcccCat.IsMemoItem && !memobunkersinclude )
                    {
                        row = NewRow();
                        row["category"] = "";
                        row["ipcc_code"] = "header";
                        row["em_co2"] = DBNull.Value;
                        row["em_ch4"] = DBNull.Value;
                        row["em_n2o"] = DBNull.Value;
                        row["em_co2"] = DBNull.Value;
                        row["em_hfc"] = DBNull.Value;
                        row["em_pfc"] = DBNull.Value;
                        row["em_sf6"] = DBNull.Value;
                        row["em_ohg1"] = DBNull.Value;
                        row["em_ohg2"] = DBNull.Value;
                        row["em_nox"] = DBNull.Value;
                        row["em_co"] = DBNull.Value;
                        row["em_nmvoc"] = DBNull.Value;
                        row["em_so2"] = DBNull.Value;
                        Rows.Add(row);

                        row = NewRow();
                        row["category"] = "Memo Items (5)";
                        row["ipcc_code"] = "header";
                        row["em_co2"] = DBNull.Value;
                        row["em_ch4"] = DBNull.Value;
                        row["em_n2o"] = DBNull.Value;
                        row["em_co2"] = DBNull.Value;
                        row["em_hfc"] = DBNull.Value;
                        row["em_pfc"] = DBNull.Value;
                        row["em_sf6"] = DBNull.Value;
                        row["em_ohg1"] = DBNull.Value;
                        row["em_ohg2"] = DBNull.Value;
                        row["em_nox"] = DBNull.Value;
                        row["em_co"] = DBNull.Value;
                        row["em_nmvoc"] = DBNull.Value;
                        row["em_so2"] = DBNull.Value;
                        Rows.Add(row);

                        memobunkersinclude = true;
                    }

                    row = NewRow();
                    // Memo categories are named with padding 4 instead of 1.
                    if ( curIpcccCat.IsMemoItem )
                    {
                        row["category"] = curIpcccCat.GetFullNameWithPadding(4, true);
                    }
                    else
                    {
                        row["category"] = curIpcccCat.GetFullNameWithPadding(1, true);
                    }
                    row["ipcc_code"] = curIpcccCat.IpccCode;

                    // Level-0 categories are flagged as aggregated, along with the single code
                    // checked next.
                    if ( curIpcccCat.IpccLevel == 0 )
                    {
                        row["aggregated"] = true;
                    }
                    if ( curIpcccCat.IpccCode == "1.A.5.c" )
                    {
                        row["aggregated"] = true;
                    }

                    // Computed before any emissions are added, and independent of them.
                    row["enabled_cells"] = GetEnabledCellsList(curIpcccCat);

                    // This finds every code that rolls up into this category, together with its
                    // worksheet. A worksheet link counts only when it has no tier, tier 0, or the
                    // tier stored for that code in prilanix. The LEFT JOIN keeps codes that have
                    // no such worksheet.
                    strsel = "SELECT a.ipcc_code_agg, b.worksheet FROM ";
                    strsel+= "ipcc_agglist a LEFT JOIN (SELECT w.ipcc_code, w.worksheet FROM ipcc_worksheet_ass w LEFT JOIN prilanix c ON c.ipcc_code = w.ipcc_code ";
                    strsel+= "WHERE w.tier_id IS NULL OR w.tier_id = 0 OR w.tier_id = c.tier_id) b ON b.ipcc_code = a.ipcc_code_agg ";
                    strsel+= "WHERE a.ipcc_code = ? ";
                    strsel+= "ORDER BY b.worksheet";
                    cmd.CommandText = strsel;
                    cmd.Parameters.Clear();
                    // OleDb binds the positional "?" in order. A null code is passed as DBNull.
                    cmd.Parameters.AddWithValue("?", (object)curIpcccCat.IpccCode ?? DBNull.Value);
                    dtreader = cmd.ExecuteReader();
                    // These are reset for each category so that worksheet groups from the previous
                    // category don't carry over.
                    ipcc_agg.Clear();
                    worksheet = "";
                    aggList = null;
                    while ( dtreader.Read() )
                    {
                        // The rows arrive ordered by worksheet, so each run of equal worksheet
                        // names becomes one IpccAggList, with "dummy" given as the fallback name.
                        // For example, (1.A.1, WS1), (1.A.2, WS1), (1.A.3, WS2) gives two lists:
                        // WS1 with [1.A.1, 1.A.2] and WS2 with [1.A.3].
                        string ws = Utilities.Convert2StringOrDefault(dtreader["worksheet"],"dummy");
                        if( ws != worksheet )
                        {
                            if( aggList != null )
                            {
                                ipcc_agg.Add(aggList);
                            }
                            aggList = new IpccAggList();
                            aggList.Worksheet = ws;
                            worksheet = aggList.Worksheet;
                        }
                        aggList.IpccCodeList.Add(dtreader["ipcc_code_agg"]);
                    }
                    // Adds the last open group. If the query returned no rows, ipcc_agg stays
                    // empty and the row keeps its defaults.
                    if( aggList != null )
                    {
                        ipcc_agg.Add(aggList);
                    }
                    dtreader.Close();
                    cmd.Parameters.Clear();

                    // Tracks which codes have already had their precursors added to this row. A
                    // code that appears under several worksheet groups is therefore summed only
                    // once for NOx, CO, NMVOC and SO2.
                    List<string> dr_addlist = new List<string>();
                    foreach(IpccAggList dr in ipcc_agg)
                    {
                        // If no worksheet is created for the name, no gas emissions are added for
                        // this group, but its precursors are still read below.
                        IWorksheet ws = WSManager.CreateWSByName(dr.Worksheet);
                        if( ws != null )
                        {
                            // The worksheet writes its totals straight into the row, which is not
                            // yet in the table.
                            ws.AddEmissions(row, ShrItems.CurrentInventory.Year, dr, true);
                        }
                        // The IN list comes from the group's Query, and the inventory filter comes
                        // from the current inventory.
                        strsel = "SELECT ipcc_code, em_nox, em_co, em_nmvoc, em_so2 ";
                        strsel+= "FROM precursors WHERE ";
                        strsel+= "ipcc_code IN (" + dr.Query + ") AND ";
                        strsel+= "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                        cmd.CommandText = strsel;
                        dtreader = cmd.ExecuteReader();
                        while( dtreader.Read() )
                        {
                            if( !dr_addlist.Contains((string)dtreader["ipcc_code"]) )
                            {
                                // A null precursor value is skipped, so the column keeps its
                                // running total, which starts at 0.
                                if (dtreader["em_nox"] != DBNull.Value)
                                {
                                    row["em_nox"] = (double)row["em_nox"] + (double)dtreader["em_nox"];
                                }

                                if (dtreader["em_co"] != DBNull.Value)
                                {
                                    row["em_co"] = (double)row["em_co"] + (double)dtreader["em_co"];
                                }

                                if (dtreader["em_nmvoc"] != DBNull.Value)
                                {
                                    row["em_nmvoc"] = (double)row["em_nmvoc"] + (double)dtreader["em_nmvoc"];
                                }

                                if (dtreader["em_so2"] != DBNull.Value)
                                {
                                    row["em_so2"] = (double)row["em_so2"] + (double)dtreader["em_so2"];
                                }

                                dr_addlist.Add((string)dtreader["ipcc_code"]);
                            }

                        }
                        dtreader.Close();

                    }

                    // The row is added only after all worksheet and precursor totals are in place.
                    Rows.Add(row);

                }

            }
            catch( Exception e )
            {
                // If the failure left a reader open, it is closed before the exception is rethrown
                // to the caller.
                if ( dtreader != null && !dtreader.IsClosed )
                    dtreader.Close();
                throw e;
            }

        }

        /// <summary>
        /// The list starts with the descriptive, hidden and precursor columns, which are always
        /// enabled. Gas columns are added for each child code and worksheet pair returned by
        /// getChildIpccCodesAWorksheets(true), for the gases that LoopAndExecute visits under the
        /// "IpccCodeWS" key and the IpccWsIndex built from that pair.
        /// </summary>
        private ArrayList GetEnabledCellsList(IpccCategory ipccCategory)
        {
            ICodeListManager<Gas, short> gasMngr = Managers.MngGas;
            ArrayList enabledCells = new ArrayList() { "category", "em_nox",
                                                            "em_co","em_nmvoc","em_so2","ipcc_code",
                                                            "enabled_cells","aggregated" };

            foreach(KeyValuePair<string, IList<string>> kVP1 in ipccCategory.getChildIpccCodesAWorksheets(true))
            {
                foreach(string kVP2 in kVP1.Value )
                {
                    gasMngr.LoopAndExecute("IpccCodeWS",
                                            new Action<Gas>(
                                                (gas) =>
                                                {
                                                    // CO2, CH4 and N2O are matched by gas Id. The
                                                    // Contains checks keep each name in the list only
                                                    // once, even when many gases or pairs match.
                                                    switch (gas.Id)
                                                    {
                                                        case (int)GasTypes.CARBONDIOXIDE:
                                                            if (!enabledCells.Contains("em_co2"))
                                                                enabledCells.Add("em_co2");
                                                            break;
                                                        case (int)GasTypes.METHANE:
                                                            if (!enabledCells.Contains("em_ch4"))
                                                                enabledCells.Add("em_ch4");
                                                            break;
                                                        case (int)GasTypes.NITROUSOXIDE:
                                                            if (!enabledCells.Contains("em_n2o"))
                                                                enabledCells.Add("em_n2o");
                                                            break;
                                                    }

                                                    // The group is tested separately from the Id, so one
                                                    // gas can enable columns from both switches. A gas
                                                    // in the HFCS group, for example, enables both
                                                    // em_hfc and em_ohg2.
                                                    switch (gas.GroupId)
                                                    {
                                                        case (short)GasGroupTypes.HFCS:
                                                            if (!enabledCells.Contains("em_hfc"))
                                                                enabledCells.Add("em_hfc");
                                                            if (!enabledCells.Contains("em_ohg2"))
                                                                enabledCells.Add("em_ohg2");
                                                            break;
                                                        case (short)GasGroupTypes.PFCS:
                                                            if (!enabledCells.Contains("em_pfc"))
                                                                enabledCells.Add("em_pfc");
                                                            if (!enabledCells.Contains("em_ohg2"))
                                                                enabledCells.Add("em_ohg2");
                                                            break;
                                                        case (short)GasGroupTypes.SF6:
                                                            if (!enabledCells.Contains("em_sf6"))
                                                                enabledCells.Add("em_sf6");
                                                            if (!enabledCells.Contains("em_ohg2"))
                                                                enabledCells.Add("em_ohg2");
                                                            break;
                                                        case (short)GasGroupTypes.OTHERHALOGENATEDGASES:
                                                            if (!enabledCells.Contains("em_ohg1"))
                                                                enabledCells.Add("em_ohg1");
                                                            if (!enabledCells.Contains("em_ohg2"))
                                                                enabledCells.Add("em_ohg2");
                                                            break;
                                                    }
                                                }
                                            ),
                                            new IpccWsIndex(kVP1.Key, kVP2)
                                         );
                }
            }

            // A category with no child code and worksheet pairs gets back only the eight columns
            // the list starts with.
            return enabledCells;
        }
    }
}
