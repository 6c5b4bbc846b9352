/*
 * Builds a report table of greenhouse gas emissions per 1996 IPCC category, with one Double column
 * per gas plus three bookkeeping columns. It also keeps a free-text documentation note, stored
 * under report_id 2 for the current inventory. Initialize defines the columns and must run before
 * FillData, which only clears rows. FillData loads the note, the Total category and the non-memo
 * categories. For each category it records which gas columns are editable, groups the category's
 * aggregated IPCC codes by worksheet, and lets each worksheet add its emissions into the row.
 * SaveDocumentation writes the note back by update, or by insert when no row exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;


namespace PRILANIX
{
    /// <summary>
    /// Data export class
    /// </summary>
    class NaiExport2 : DataTable
    {
        /// <summary>
        /// Captured from the SharedItems singleton at construction; the current inventory's id and
        /// year are read through it in each query.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        private string documentation;

        /// <summary>
        /// The setter turns every apostrophe into a backtick and needs a non-null string; FillData
        /// writes the backing field directly, so text loaded from the database is not converted.
        /// </summary>
        public string Documentation
        {
            get { return documentation; }
            set { documentation = value.Replace("'", "`"); }
        }

        public NaiExport2()
        {
            ShrItems = SharedItems.Instance;
            documentation = "";
        }

        public void Initialize()
        {
            // Rows are cleared before columns so the schema can be rebuilt; every emission column
            // defaults to 0, so each row starts at zero for each gas before worksheets add their
            // emissions.
            Clear();
            Columns.Clear();
            DataColumn col = null;

            col = new DataColumn("category", System.Type.GetType("System.String"));
            col.Caption = "Greenhouse gas source and sink categories";
            col.ReadOnly = true;
            Columns.Add(col);

            col = new DataColumn("em_co2", System.Type.GetType("System.Double"));
            col.Caption = "CO2\nEmissions\n(Gg)";
            col.DefaultValue = 0;
            Columns.Add(col);

            col = new DataColumn("em_ch4", System.Type.GetType("System.Double"));
            col.Caption = "CH4\n(Gg)";
            col.DefaultValue = 0;
            Columns.Add(col);

            col = new DataColumn("em_n2o", System.Type.GetType("System.Double"));
            col.Caption = "N2O\n(Gg)";
            col.DefaultValue = 0;
            Columns.Add(col);

            col = new DataColumn("em_hfc_23", System.Type.GetType("System.Double"));
            col.Caption = "HFC-23\n(Gg)";
            col.DefaultValue = 0;
            Columns.Add(col);

            col = new DataColumn("em_hfc_134", System.Type.GetType("System.Double"));
            col.Caption = "HFC-134\n(Gg)";
            col.DefaultValue = 0;
            Columns.Add(col);

            col = new DataColumn("em_hfc_other", System.Type.GetType("System.Double"));
            col.Caption = "Other\n(Gg-CO2)";
            col.DefaultValue = 0;
            Columns.Add(col);

            col = new DataColumn("em_pfc_cf4", System.Type.GetType("System.Double"));
            col.Caption = "CF4\n(Gg)";
            col.DefaultValue = 0;
            Columns.Add(col);

            col = new DataColumn("em_pfc_c2f6", System.Type.GetType("System.Double"));
            col.Caption = "C2F6\n(Gg)";
            col.DefaultValue = 0;
            Columns.Add(col);

            col = new DataColumn("em_pfc_other", System.Type.GetType("System.Double"));
            col.Caption = "Other\n(Gg-CO2)";
            col.DefaultValue = 0;
            Columns.Add(col);

            col = new DataColumn("em_sf6", System.Type.GetType("System.Double"));
            col.Caption = "SF6\n(Gg)";
            col.DefaultValue = 0;
            Columns.Add(col);

            //Ext. prop
            col = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
            // ipcc_code, enabled_cells and aggregated are bookkeeping columns, and
            // GetEnabledCellsList always lists them among the enabled names.
            col.DefaultValue = "";
            Columns.Add(col);

            // Each row filled by FillData gets its own list from GetEnabledCellsList, replacing
            // this default.
            col = new DataColumn("enabled_cells", System.Type.GetType("System.Collections.ArrayList"));
            col.DefaultValue = new ArrayList();
            Columns.Add(col);

            col = new DataColumn("aggregated", System.Type.GetType("System.Boolean"));
            col.DefaultValue = false;
            Columns.Add(col);
        }

        public void FillData()
        {
            // One OleDb command on the shared connection is reused for the documentation, category
            // and worksheet queries, and its parameters must be cleared before each reuse.
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader rd = null;

            try
            {
                String cmdTxt = "SELECT documentation FROM nai_documentation WHERE ";
                cmdTxt += "report_id = 2 AND ";
                cmdTxt += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                cmd.CommandText = cmdTxt;
                // A missing documentation row, or a null value, leaves the note empty.
                object o = cmd.ExecuteScalar();
                if (o != null && o != DBNull.Value)
                    documentation = (String)o;
                else
                    documentation = "";

                //clear table
                this.Rows.Clear();

                // The order of this list becomes the order of rows: Total first, then categories
                // in ipcc_ord order.
                List<IpccCategory> li = new List<IpccCategory>();

                li.Clear();

                //the order of ipcc categories is important
                //sequence of levels: 1st all level 1, than all level 2 etc.
                //it is used to assign categories in right-to-left order

                //ipcc code for total
                li.Add(IpccCategory.Total);

                // Only categories flagged memo_item 'N' in nai_ipcc_ass are read; the ipcc_level
                // and ipcc_ord casts require those columns to come back as 16-bit integers.
                cmdTxt = "SELECT a.ipcc_code, a.ipcc_parent, a.ipcc_name, a.ipcc_level, ";
                cmdTxt += "a.ipcc_ord, a.ipcc_other, a.final, b.memo_item, b.aggregated ";
                cmdTxt += "FROM ipcc1996 a, nai_ipcc_ass b WHERE ";
                cmdTxt += "a.ipcc_code = b.ipcc_code AND ";
                cmdTxt += "b.memo_item = 'N' ";
                cmdTxt += "ORDER BY b.memo_item, a.ipcc_ord";

                cmd.CommandText = cmdTxt;
                rd = cmd.ExecuteReader();
                IpccCategory ic;
                while (rd.Read())
                {
                    ic = new IpccCategory();
                    ic.IpccCode = (string)rd["ipcc_code"];
                    if (rd["ipcc_parent"] != DBNull.Value)
                        ic.IpccParent = (string)rd["ipcc_parent"];
                    ic.IpccName = (string)rd["ipcc_name"];
                    ic.IpccLevel = (short)rd["ipcc_level"];
                    ic.IpccOrder = (short)rd["ipcc_ord"];
                    ic.Final = (string)rd["final"];
                    ic.MemoItem = (string)rd["memo_item"];
                    ic.Aggregated = (string)rd["aggregated"];
                    li.Add(ic);
                }

                //close reader
                rd.Close();

                DataRow dr;

                //each category get full name and emission values
                foreach (IpccCategory cat in li)
                {
                    dr = NewRow();

                    // Memo items are padded with 4 and other categories with 1 when the full name
                    // is built.
                    if (cat.IsMemoItem)
                        dr["category"] = cat.GetFullNameWithPadding(4, true);
                    else
                        dr["category"] = cat.GetFullNameWithPadding(1, true);

                    dr["ipcc_code"] = cat.IpccCode;
                    dr["aggregated"] = cat.IsAggregated;

                    // Get 2006 code(s) associated with 1996 category
                    cmdTxt = "SELECT ipcc_code_06 FROM nai_ipcc_96_06_ass WHERE ";
                    cmdTxt += "ipcc_code = ?";

                    // Collects the 2006 categories mapped to this 1996 code through a separate
                    // factory command; GetEnabledCellsList treats any null entry in this list as
                    // enabling all HFC, PFC and SF6 columns.
                    IList<IpccCategory> ipcc06Categories = new List<IpccCategory>();
                    DbCommand command = DatabaseManager.Instance.CommandFactory.getDbCommand();
                    command.CommandText = cmdTxt;
                    AddTextParameter(command, cat.IpccCode);
                    DatabaseManager.Instance.CommandExecutor.executeReader(command, delegate(IDataRecord data)
                    {
                        ipcc06Categories.Add(Managers.MngIpccCategory.GetItem((String)data["ipcc_code_06"]));
                    });

                    dr["enabled_cells"] = GetEnabledCellsList(cat.IpccCode, ipcc06Categories);

                    //get worksheets assigned to one-to-many (1996 -> xxxx) ipcc categories
                    //for example: see assignment for 'A.3.b.vi.1' and 'A.3.b.vi.2' 
                    //which are assigned to sector 3 in ipcc06 aggregation
                    cmdTxt = "SELECT a.ipcc_code_agg, b.worksheet FROM ";
                    // For this 1996 code, finds each aggregated 2006 code and its worksheet
                    // through the 1996-2006 mapping. Only worksheet assignments with tier 0, or
                    // the tier stored in prilanix for that code, are kept, and ordering by
                    // worksheet lets the loop below group records.
                    cmdTxt += "ipcc_agglist a, ipcc_worksheet_ass b, nai_ipcc_96_06_ass c, prilanix d WHERE ";
                    cmdTxt += "a.ipcc_code = c.ipcc_code_06 AND ";
                    cmdTxt += "b.ipcc_code = a.ipcc_code_agg AND ";
                    cmdTxt += "d.ipcc_code = b.ipcc_code AND ";
                    cmdTxt += "c.ipcc_code = ? AND ";
                    cmdTxt += "(b.tier_id = 0 OR b.tier_id = d.tier_id) ";
                    cmdTxt += "ORDER BY b.worksheet";
                    cmd.CommandText = cmdTxt;
                    // Clears the parameter left from the previous category before binding this
                    // one.
                    cmd.Parameters.Clear();
                    AddTextParameter(cmd, cat.IpccCode);
                    rd = cmd.ExecuteReader();

                    List<IpccAggList> aggLi = new List<IpccAggList>();
                    aggLi.Clear();

                    // temp_ws holds the worksheet of the current group; ul is the group being
                    // filled, pushed to aggLi when the worksheet changes and once more after the
                    // loop.
                    string temp_ws = "";
                    IpccAggList ul = null;

                    while (rd.Read())
                    {
                        //fill UsrList only if this is the ipcc category in the filter
                        //assigned emissions that share worksheet with other emissions are stored
                        if ((string)rd["worksheet"] != temp_ws)
                        {
                            //if temp_ws was the previous worsheet then add it to the list
                            if (ul != null)
                                aggLi.Add(ul);
                            //new ul
                            ul = new IpccAggList();
                            ul.Worksheet = (string)rd["worksheet"];
                            ul.IpccCode96 = cat.IpccCode; //this is code for filter
                            temp_ws = ul.Worksheet;
                        }

                        //source specific ipcc categories have assigned 'IE', 
                        //they are not aggregated emissions, they should be disregarded
                        //for code: 1.A.3.b.vi and worksheet: 2
                        if (cat.IpccCode.StartsWith("1") && (string)rd["ipcc_code_agg"] == "1.A.3.b.vi")
                            continue;

                        // don't include bunkers
                        if ((string)rd["ipcc_code_agg"] == "1.A.5.c")
                            continue;

                        // don't include memo items
                        if (cat.IpccCode.StartsWith("1") && (string)rd["ipcc_code_agg"] == "1.B.3")
                            continue;

                        // The filters run after the group is created, so a worksheet whose codes
                        // are all filtered out still yields an entry with an empty code list; e.g.
                        // a category starting with "1" drops any aggregated code starting with
                        // "1.C".
                        if (cat.IpccCode.StartsWith("1") && ((string)rd["ipcc_code_agg"]).StartsWith("1.C"))
                            continue;

                        // The two 2B filters apply only to category codes starting with "2B",
                        // while the 2.D.3 and 2.G.3 filters below apply to any code starting with
                        // "2", "2B" included.
                        if (cat.IpccCode.StartsWith("2B") && (string)rd["ipcc_code_agg"] == "2.B.7")
                            continue;

                        if (cat.IpccCode.StartsWith("2B") && ((string)rd["ipcc_code_agg"]).StartsWith("2.B.9"))
                            continue;

                        if (cat.IpccCode.StartsWith("2") && (string)rd["ipcc_code_agg"] == "2.D.3")
                            continue;

                        if (cat.IpccCode.StartsWith("2") && ((string)rd["ipcc_code_agg"]).StartsWith("2.G.3"))
                            continue;

                        // Only codes that passed every filter are added to the current worksheet
                        // group.
                        ul.IpccCodeList.Add(rd["ipcc_code_agg"]);
                    }
                    //add last item
                    if (ul != null)
                        aggLi.Add(ul);

                    // The reader must be closed before cmd is reused for the next category.
                    rd.Close();

                    //get emissions
                    //loop users lists
                    foreach (IpccAggList uli in aggLi)
                    {
                        // Worksheets that CreateWSByName cannot build are skipped; each one that
                        // is built adds the emissions of its group's codes for the inventory year
                        // into dr.
                        IWorksheet ws = WSManager.CreateWSByName(uli.Worksheet);
                        if (ws != null)
                        {
                            //add all emissions to cumulative values
                            ws.AddEmissions(dr, ShrItems.CurrentInventory.Year, uli, false); //when no report - exclude opt.1 data
                        }
                    }

                    // The row is added only after all worksheets have written into it.
                    Rows.Add(dr);
                }
            }
            catch (Exception e)
            {
                // On failure, an open reader is closed before the exception is rethrown, so the
                // shared connection is not left with a reader open.
                if (rd != null && !rd.IsClosed)
                    rd.Close();
                throw e;
            }
        }
        
        /// <summary>
        /// Writes the note for report_id 2 and the current inventory with an UPDATE first, and an
        /// INSERT when the UPDATE changed no row, so the row is created on the first save and
        /// updated afterwards.
        /// </summary>
        public void SaveDocumentation()
        {
            String cmdTxt;
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);

            try
            {
                cmdTxt = "UPDATE nai_documentation ";
                cmdTxt += "SET documentation = ? ";
                cmdTxt += "WHERE ";
                cmdTxt += "report_id = 2 AND ";
                cmdTxt += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();

                cmd.CommandText = cmdTxt;
                AddTextParameter(cmd, documentation);
                if (cmd.ExecuteNonQuery() == 0) //insert new row if no row updated
                {
                    cmdTxt = "INSERT INTO nai_documentation (report_id, inventory_id, documentation) VALUES (";
                    cmdTxt += "2, " + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                    cmdTxt += "?)";
                    cmd.CommandText = cmdTxt;
                    // The UPDATE's parameter is cleared so that the same text binds to the
                    // INSERT's single placeholder.
                    cmd.Parameters.Clear();
                    AddTextParameter(cmd, documentation);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Adds an unnamed parameter, bound by position to the next ? in the command text; null
        /// becomes an empty string.
        /// </summary>
        private static void AddTextParameter(DbCommand command, string value)
        {
            DbParameter param = command.CreateParameter();
            param.Value = value ?? "";
            command.Parameters.Add(param);
        }

        /// <summary>
        /// Returns the names of the columns that can be edited for a 1996 category.
        /// </summary>
        /// <param name="ipccCode96">1996 ipcc code of the row</param>
        /// <param name="ipccCategories">2006 categories associated with the 1996 category</param>
        /// <returns>list of enabled column names</returns>
        private ArrayList GetEnabledCellsList(string ipccCode96, IList<IpccCategory> ipccCategories)
        {
            // The four bookkeeping column names are always in the result, with emission columns
            // added after them; em_co2, em_ch4 and em_n2o are never added by this method.
            ArrayList enabledCells = new ArrayList() { "category", "ipcc_code", "enabled_cells", "aggregated" };

            // No 2006 categories, or a 1996 code of "3", "7" or "2B", leaves every emission column
            // disabled.
            if (ipccCategories == null || ipccCategories.Count == 0 || ipccCode96 == "3" || ipccCode96 == "7" || ipccCode96 == "2B")
                return enabledCells;

            var gases = Managers.MngGas;
            foreach(IpccCategory ic in ipccCategories)
            {
                    // A null category enables all seven HFC, PFC and SF6 columns at once, without
                    // the duplicate check used below.
                    if (ic == null)
                    {
                        enabledCells.Add("em_hfc_23");
                        enabledCells.Add("em_hfc_134");
                        enabledCells.Add("em_hfc_other");
                        enabledCells.Add("em_pfc_cf4");
                        enabledCells.Add("em_pfc_c2f6");
                        enabledCells.Add("em_pfc_other");
                        enabledCells.Add("em_sf6");
                    }
                    else
                    {
                        // For each child IPCC code and each of its worksheets, the gases indexed
                        // under that code and worksheet pair decide which columns are enabled.
                        foreach (var c in ic.getChildIpccCodesAWorksheets(true)) //source sheets codes and worksheets
                        {
                            foreach (var w in c.Value)
                            {
                                gases.LoopAndExecute("IpccCodeWS", (Gas gas) =>
                                {
                                    // Gas ids 36, 41, 61, 62 and 72 each enable one named gas
                                    // column, and each Contains check keeps a name from being
                                    // added twice.
                                    switch (gas.Id)
                                    {
                                        case 36:
                                            if (!enabledCells.Contains("em_hfc_23"))
                                                enabledCells.Add("em_hfc_23");
                                            break;
                                        case 41:
                                            if (!enabledCells.Contains("em_hfc_134"))
                                                enabledCells.Add("em_hfc_134");
                                            break;
                                        case 61:
                                            if (!enabledCells.Contains("em_pfc_cf4"))
                                                enabledCells.Add("em_pfc_cf4");
                                            break;
                                        case 62:
                                            if (!enabledCells.Contains("em_pfc_c2f6"))
                                                enabledCells.Add("em_pfc_c2f6");
                                            break;
                                        case 72:
                                            if (!enabledCells.Contains("em_sf6"))
                                                enabledCells.Add("em_sf6");
                                            break;
                                    }

                                    // Group ids 3 and 5 enable the Other HFC and Other PFC
                                    // columns; one gas can match both switches.
                                    switch (gas.GroupId)
                                    {
                                        case 3://other HFC
                                            if (!enabledCells.Contains("em_hfc_other"))
                                                enabledCells.Add("em_hfc_other");
                                            break;
                                        case 5: //other PFC
                                            if (!enabledCells.Contains("em_pfc_other"))
                                                enabledCells.Add("em_pfc_other");
                                            break;
                                    }
                                }, new IpccWsIndex(c.Key, w)
                                );
                            }
                        }
                    }
            }

            return enabledCells;
        }
    }
}
