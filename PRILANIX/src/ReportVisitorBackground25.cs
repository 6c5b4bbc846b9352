/*
 * Appends one report row per visited IpccCategory, holding its activity data and its summed CO2,
 * CH4 and N2O emissions in Gg with merged notation keys. For each worksheet of the category, the
 * aggregated activity list for the current inventory year fills description, quantity and unit.
 * Then each gas in the gas manager's IpccCodeWS index for that category and worksheet has its
 * emissions computed and added into the same row. Worksheets implementing IListUsedGases restrict
 * those gases to their own list.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace PRILANIX {
    public class ReportVisitorBackground25 : IVisitor {
        public DataTable DataTable {
            get;
            private set;
        }
        /// <summary>
        /// Shared state supplying the current inventory and its year.
        /// </summary>
        SharedItems shrItems = SharedItems.Instance;

        public ReportVisitorBackground25(System.Data.DataTable dataTable) {
            this.DataTable = dataTable;
        }

        public void Visit(IpccCategory ipccCategory) {
            System.Data.DataRow dr = DataTable.NewRow();
            //add row
            dr["category"] = ipccCategory.GetFullNameWithPadding(1, true);
            // Non-final categories are flagged as aggregated.
            dr["aggregated"] = !ipccCategory.IsFinal;
            dr["ipcc_level"] = ipccCategory.IpccLevel;
            dr["ipcc_code"] = ipccCategory.IpccCode;
            DataTable.Rows.Add(dr);

            IWorksheet iWS = null;
            Emission em = null;
            AggregatedActivity sum_act = null;
            //loop worksheets and fill dataTable
            foreach (string iws in ipccCategory.Worksheets) {

                iWS = WSManager.CreateWSByName(iws);
                if (iWS == null)
                    continue;

                //get activities
                sum_act = Utilities.AggregateActivityList(iWS.GetActivityList(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode));
                // Each worksheet that yields an aggregated activity overwrites description,
                // quantity and unit, so the last such worksheet wins. Quantity holds the notation
                // key text when it is non-empty and the numeric value otherwise.
                if (sum_act != null) {
                    dr["description"] = sum_act.Description;
                    if (sum_act.NotationKey != string.Empty)
                        dr["quantity"] = sum_act.NotationKey;
                    else
                        dr["quantity"] = sum_act.Value;
                    dr["unit"] = sum_act.Unit.Abbreviation;
                }

                //get list of Gases used
                IList<Gas> usedGases = null;
                if (iWS is IListUsedGases) {
                    usedGases = ((IListUsedGases)iWS).GetUsedGasesList(SharedItems.Instance.CurrentInventory, ipccCategory);
                }
                // usedGases stays null for other worksheets, but the type test comes first in the
                // && so Contains is reached only when the list was fetched.
                Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) {
                    if (iWS is IListUsedGases && !usedGases.Contains(gas))
                        return;
                    // em is shared with the enclosing method and reassigned for each gas before
                    // being added to the row.
                    em = iWS.ComputeEmissions(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList() { ipccCategory.IpccCode }, gas.Id, true);

                    //do something with numbers & Gases & NotationKeys
                    categorize(em, dr);

                },
                    new IpccWsIndex(ipccCategory.IpccCode, iws));
            }
        }

        /// <summary>
        /// Only gas ids 1 to 3 are summed, each into its own em_ and e_nk_ column pair; other gases
        /// are ignored. A DBNull cell counts as 0, so 0.4 Gg followed by 0.1 Gg from a second
        /// worksheet gives 0.5.
        /// </summary>
        private void categorize(Emission emValue, DataRow dr) {
            NotationKey iNE_4F = Managers.MngNK.GetItem("Abbr", "NE");
            NotationKey NK_4F = Managers.MngNK.GetItem("Abbr", string.Empty);
            switch (emValue.Gas.Id) {
                case 1://CO2
                    dr["em_co2"] = ((dr["em_co2"] == DBNull.Value) ? 0 : (double)dr["em_co2"]) + emValue.ToGg().Value;
                    setNK(emValue, dr, "e_nk_co2");
                    break;
                case 2://CH4
                    dr["em_ch4"] = ((dr["em_ch4"] == DBNull.Value) ? 0 : (double)dr["em_ch4"]) + emValue.ToGg().Value;
                    setNK(emValue, dr, "e_nk_ch4");
                    break;
                case 3://N2O
                    dr["em_n2o"] = ((dr["em_n2o"] == DBNull.Value) ? 0 : (double)dr["em_n2o"]) + emValue.ToGg().Value;
                    setNK(emValue, dr, "e_nk_n2o");
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Adds Gg CO2-equivalent into cell4Gwp for gases with a GWP value, and plain Gg into
        /// cell4nonGwp for the rest.
        /// </summary>
        private void sum(DataRow dr, string cell4Gwp, string cell4nonGwp, Emission emValue) {
            if (shrItems.GwpType.HasGwpValue(emValue.Gas.Id))
                dr[cell4Gwp] = ((dr[cell4Gwp] == DBNull.Value) ? 0 : (double)dr[cell4Gwp]) + emValue.ToGgCO2Equivalent(emValue.Gas.Id).Value;
            else
                dr[cell4nonGwp] = ((dr[cell4nonGwp] == DBNull.Value) ? 0 : (double)dr[cell4nonGwp]) + emValue.ToGg().Value; 
        }

        /// <summary>
        /// An empty cell takes the first key's abbreviation. Later, NE survives only when both the
        /// stored and the new key are NE; otherwise the abbreviation of the key found under an
        /// empty abbreviation is written.
        /// </summary>
        private void setNK(Emission em, DataRow dr, string nkColumn) {
            NotationKey iNE_4F = Managers.MngNK.GetItem("Abbr", "NE");
            NotationKey NK_4F = Managers.MngNK.GetItem("Abbr", string.Empty);
            if (dr[nkColumn] == DBNull.Value) {
                dr[nkColumn] = em.NotationKey.NotationKeyAbbreviation;
                return;
            }
            if (em.NotationKey == iNE_4F && (string)dr[nkColumn] == iNE_4F.NotationKeyAbbreviation) {
                dr[nkColumn] = iNE_4F.NotationKeyAbbreviation;
                return;
            }
            dr[nkColumn] = NK_4F.NotationKeyAbbreviation;
            return;
        }
    }
}
