/*
 * Builds background-table rows for an IPCC category by walking the worksheets the category lists.
 * The header row carries only the category's name, level and code. Each worksheet recognised by
 * type then contributes fixed child rows: ws3C4_1 gives four, and ws3C4_2 and ws3C4_3 give one
 * each. createInnerRow sets up each child row, the worksheet's aggregated activity goes into
 * amount or area, and categorize sums the per-gas emissions, keeping only gas id 3 in the N2O
 * columns. Each child row is added to the table only after it is filled.
 */
using System;
using System.Data;

namespace PRILANIX
{

    //----------------------------------------------------------------------------
    /// <summary>
    /// Background report for category 3.C.4, BACKGROUND_TABLES 3.7
    /// </summary>
    internal class ReportVisitorBackground37 : IVisitor {
        /// <summary>
        /// The target table; it needs every column written here, including sort_order, area, em_N2O
        /// and e_nk_N2O.
        /// </summary>
        public DataTable DataTable { get; private set; }
        private SharedItems shrItems = SharedItems.Instance;

        public ReportVisitorBackground37(DataTable dataTable) {
            this.DataTable = dataTable;
        }

        public void Visit(IpccCategory ipccCategory) {

            // create and config first data row
            DataRow dr = null;
            dr = DataTable.NewRow();

            dr["category"] = ipccCategory.GetFullNameWithPadding(1, true);
            dr["aggregated"] = true;
            dr["ipcc_level"] = ipccCategory.IpccLevel;
            dr["ipcc_code"] = ipccCategory.IpccCode;
            // The header row gets no amount or emissions; all values go into the child rows below
            // it.
            DataTable.Rows.Add(dr);

            IWorksheet iWS = null;
            Emission em = null;
            AggregatedActivity activity_TOTAL = null;
            int ipccLevelPadding = 10;
            // The padding is 10 plus the count of characters up to and including the first
            // non-space one in the code, so a code without leading spaces gives 11; every child
            // label uses it.
            for (int i = 0; i < ipccCategory.IpccCode.Length; i++) { ipccLevelPadding++; if (ipccCategory.IpccCode[i] != ' ') break; }

            String wsCodeName = String.Empty;
            // Worksheets are visited in the category's listed order, which fixes the order rows
            // are added; a name for which CreateWSByName returns null adds nothing.
            foreach (string wsName in ipccCategory.Worksheets) {
                iWS = WSManager.CreateWSByName(wsName);
                if (iWS != null) {
                    if (iWS is ws3C4_1) {
                        // The four ws3C4_1 rows take code suffixes 1, 2, 4 and 5, while the
                        // selectors passed to GetActivityListExtended and ComputeEmissionsExtended
                        // are 1, 2, 3 and 4; suffix 3 belongs to the ws3C4_3 row. The same
                        // NitrogenAdditionsEnum value is passed each time, so only the number
                        // tells the four rows apart.
                        dr = createInnerRow(DataTable, ipccCategory, aggregated: false, padding: ipccLevelPadding, categoryLabel: "Inorganic N fertilizer application", ipccCodeExt: 1);
                        // If the worksheet does not implement IReport37Activities, the amount cell
                        // stays DBNull; without IReport37Emissions, the emission cells do.
                        if (iWS is IReport37Activities) // for subtotal row
                        {
                            // The activity list is folded into one aggregate. A null result leaves
                            // the cell empty, and a non-empty notation key is shown instead of the
                            // number.
                            activity_TOTAL = Utilities.AggregateActivityList((iWS as IReport37Activities).GetActivityListExtended(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode, NitrogenAdditionsEnum.Fertilizers_SyntheticFertilizer, 1));
                            if (activity_TOTAL != null) {
                                if (activity_TOTAL.NotationKey != string.Empty)
                                    dr["amount"] = activity_TOTAL.NotationKey;
                                else
                                    dr["amount"] = activity_TOTAL.Value;
                            }
                        }

                        if (iWS is IReport37Emissions) // for subtotal row
                        {
                            // categorize runs once for each gas that LoopAndExecute yields for
                            // this code and worksheet, always into the same row, so the row's N2O
                            // value is the sum over those calls.
                            Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) { // nested loop

                                em = (iWS as IReport37Emissions).ComputeEmissionsExtended(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList() { ipccCategory.IpccCode }, gas.Id, NitrogenAdditionsEnum.Fertilizers_SyntheticFertilizer, 1);

                                this.categorize(em, dr);

                            }, new IpccWsIndex(ipccCategory.IpccCode, wsName));
                        }
                        // Rows are added only here, after they are filled; createInnerRow returns
                        // them unattached.
                        DataTable.Rows.Add(dr);
                        // Same steps as the row above, with suffix 2 and selector 2.
                        dr = createInnerRow(DataTable, ipccCategory, aggregated: false, padding: ipccLevelPadding, categoryLabel: "Organic N applied as fertilizer (manure and sewage sludge)", ipccCodeExt: 2);
                        if (iWS is IReport37Activities) // for subtotal row
                        {
                            activity_TOTAL = Utilities.AggregateActivityList((iWS as IReport37Activities).GetActivityListExtended(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode, NitrogenAdditionsEnum.Fertilizers_SyntheticFertilizer, 2));
                            if (activity_TOTAL != null) {
                                if (activity_TOTAL.NotationKey != string.Empty)
                                    dr["amount"] = activity_TOTAL.NotationKey;
                                else
                                    dr["amount"] = activity_TOTAL.Value;
                            }
                        }

                        if (iWS is IReport37Emissions) // for subtotal row
                        {
                            Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) { // nested loop

                                em = (iWS as IReport37Emissions).ComputeEmissionsExtended(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList() { ipccCategory.IpccCode }, gas.Id, NitrogenAdditionsEnum.Fertilizers_SyntheticFertilizer, 2);

                                this.categorize(em, dr);

                            }, new IpccWsIndex(ipccCategory.IpccCode, wsName));
                        }
                        DataTable.Rows.Add(dr);
                        // Suffix 4 here goes with selector 3.
                        dr = createInnerRow(DataTable, ipccCategory, aggregated: false, padding: ipccLevelPadding, categoryLabel: "N in crop residues", ipccCodeExt: 4);
                        if (iWS is IReport37Activities) // for subtotal row
                        {
                            activity_TOTAL = Utilities.AggregateActivityList((iWS as IReport37Activities).GetActivityListExtended(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode, NitrogenAdditionsEnum.Fertilizers_SyntheticFertilizer, 3));
                            if (activity_TOTAL != null) {
                                if (activity_TOTAL.NotationKey != string.Empty)
                                    dr["amount"] = activity_TOTAL.NotationKey;
                                else
                                    dr["amount"] = activity_TOTAL.Value;
                            }
                        }
                        if (iWS is IReport37Emissions) // for subtotal row
                        {
                            Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) { // nested loop

                                em = (iWS as IReport37Emissions).ComputeEmissionsExtended(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList() { ipccCategory.IpccCode }, gas.Id, NitrogenAdditionsEnum.Fertilizers_SyntheticFertilizer, 3);

                                this.categorize(em, dr);

                            }, new IpccWsIndex(ipccCategory.IpccCode, wsName));
                        }
                        DataTable.Rows.Add(dr);
                        // This row, like the ws3C4_2 row, writes its activity to area rather than
                        // amount; its selector is 4 and its suffix 5.
                        dr = createInnerRow(DataTable, ipccCategory, aggregated: false, padding: ipccLevelPadding, categoryLabel: "N mineralization/immobilization associated with loss/gain of soil organic matter resulting from change of land use or management of mineral soils", ipccCodeExt: 5);
                        if (iWS is IReport37Activities) // for subtotal row
                        {
                            activity_TOTAL = Utilities.AggregateActivityList((iWS as IReport37Activities).GetActivityListExtended(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode, NitrogenAdditionsEnum.Fertilizers_SyntheticFertilizer, 4));
                            if (activity_TOTAL != null) {
                                if (activity_TOTAL.NotationKey != string.Empty)
                                    dr["area"] = activity_TOTAL.NotationKey;
                                else
                                    dr["area"] = activity_TOTAL.Value;
                            }
                        }
                        if (iWS is IReport37Emissions) // for subtotal row
                        {
                            Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) { // nested loop

                                em = (iWS as IReport37Emissions).ComputeEmissionsExtended(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList() { ipccCategory.IpccCode }, gas.Id, NitrogenAdditionsEnum.Fertilizers_SyntheticFertilizer, 4);

                                this.categorize(em, dr);

                            }, new IpccWsIndex(ipccCategory.IpccCode, wsName));
                        }
                        DataTable.Rows.Add(dr);
                    }

                    // ws3C4_2 uses the plain IWorksheet calls with no selector, giving a single
                    // row for the whole category code with suffix 6.
                    if (iWS is ws3C4_2) {
                        dr = createInnerRow(DataTable, ipccCategory, aggregated: false, padding: ipccLevelPadding, categoryLabel: "Drainage/management of organic soils (i.e., Histosols)", ipccCodeExt: 6);
                        activity_TOTAL = Utilities.AggregateActivityList(iWS.GetActivityList(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode));
                        if (activity_TOTAL != null) {
                            if (activity_TOTAL.NotationKey != string.Empty)
                                dr["area"] = activity_TOTAL.NotationKey;
                            else
                                dr["area"] = activity_TOTAL.Value;
                        }

                        Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) { // nested loop

                            em = iWS.ComputeEmissions(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList() { ipccCategory.IpccCode }, gas.Id, true);

                            this.categorize(em, dr);

                        }, new IpccWsIndex(ipccCategory.IpccCode, wsName));
                        // add row
                        DataTable.Rows.Add(dr);
                    }

                    // ws3C4_3 gives a single row with suffix 3 that is filled in amount. When its
                    // worksheet is listed after ws3C4_1, it is added after the rows numbered 4 and
                    // 5, so insertion order and sort_order differ.
                    if (iWS is ws3C4_3) {
                        dr = createInnerRow(DataTable, ipccCategory, aggregated: false, padding: ipccLevelPadding, categoryLabel: "Urine and dung N deposited on pasture, range and paddock by grazing animals", ipccCodeExt: 3);
                        activity_TOTAL = Utilities.AggregateActivityList(iWS.GetActivityList(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode));
                        if (activity_TOTAL != null) {
                            if (activity_TOTAL.NotationKey != string.Empty)
                                dr["amount"] = activity_TOTAL.NotationKey;
                            else
                                dr["amount"] = activity_TOTAL.Value;
                        }
                        

                        Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) { // nested loop

                            em = iWS.ComputeEmissions(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList() { ipccCategory.IpccCode }, gas.Id, true);

                            this.categorize(em, dr);

                        }, new IpccWsIndex(ipccCategory.IpccCode, wsName));
                        // add row
                        DataTable.Rows.Add(dr);
                    }
                }
            }
        }

        /// <summary>
        /// Create data row for the table using the parameters passed in method
        /// </summary>
        private DataRow createInnerRow(DataTable table, IpccCategory ipccCategory, bool aggregated, int padding, string categoryLabel, byte ipccCodeExt) {
            // Builds a child row one level below the category. The label is prefixed by padding
            // spaces, the code is the category code plus "." and ipccCodeExt, and sort_order holds
            // ipccCodeExt: ext 5 gives "<code>.5" and sort_order 5.
            DataRow row = table.NewRow();
            row["category"] = categoryLabel.PadLeft(categoryLabel.Length + padding);
            row["aggregated"] = aggregated;
            row["ipcc_level"] = ipccCategory.IpccLevel + 1;
            row["ipcc_code"] = String.Format("{0}.{1}", ipccCategory.IpccCode, ipccCodeExt);
            row["sort_order"] = ipccCodeExt;
            return row;
        }

        /// <summary>
        /// Only gas id 3 is recorded, in em_N2O and e_nk_N2O; other gases are ignored. Its Gg value
        /// is summed onto the cell, which counts as 0 while it is DBNull, so 0.02 followed by 0.005
        /// gives 0.025.
        /// </summary>
        private void categorize(Emission emValue, DataRow dr) {
            NotationKey nkNE = null;
            NotationKey nkBlank = null;

            nkNE = Managers.MngNK.GetItem("Abbr", new object[] { "NE" });
            nkBlank = Managers.MngNK.GetItem("Abbr", new object[] { String.Empty });

            var gasID = emValue.Gas.Id;
            switch (gasID) {
                //Gg
                case 3: // n2o
                    dr["em_N2O"] = (dr["em_N2O"] == DBNull.Value ? 0.0d : (double)dr["em_N2O"]) + emValue.ToGg().Value;
                    setNK(emValue, dr, "e_nk_N2O");


                    break;
            }

        }

        /// <summary>
        /// Merges notation keys over successive emissions for one row. The first emission's
        /// abbreviation is copied. After that, NE survives only while both the cell and the new
        /// emission are NE, and anything else sets the blank key's abbreviation. NE, NE keeps NE;
        /// NE followed by another key, or any non-NE key twice, gives blank.
        /// </summary>
        private void setNK(Emission em, DataRow dr, string nkColumn) {
            NotationKey nkNE = null;
            NotationKey nkBlank = null;

            nkNE = Managers.MngNK.GetItem("Abbr", new object[] { "NE" });
            nkBlank = Managers.MngNK.GetItem("Abbr", new object[] { String.Empty });
            if (dr[nkColumn] == DBNull.Value)
                dr[nkColumn] = em.NotationKey.NotationKeyAbbreviation;
            else if (em.NotationKey == nkNE && (string)dr[nkColumn] == nkNE.NotationKeyAbbreviation)
                dr[nkColumn] = nkNE.NotationKeyAbbreviation;
            else
                dr[nkColumn] = nkBlank.NotationKeyAbbreviation;
        }

    }
}
