/*
 * Appends one report row per visited IpccCategory with aggregated activity data, CO2, CH4 and N2O
 * emissions in Gg, and captured or reduced amounts in inf_item_ columns. For each worksheet, the
 * activity list for the current inventory year fills description, quantity and unit. Each gas from
 * the gas manager's IpccCodeWS index has its emissions added to the row, filtered by the
 * worksheet's own list when it implements IListUsedGases. Worksheets implementing
 * IEmissionReduction also supply a reduction per gas, converted to Gg with a unit looked up once
 * in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace PRILANIX {
    public class ReportVisitorBackground29 : IVisitor {
        public DataTable DataTable {
            get;
            private set;
        }
        /// <summary>
        /// Target unit for reduction conversions, fetched once so each reduction only needs a
        /// conversion factor.
        /// </summary>
        Unit UnitGg {
            get;
            set;
        }
        SharedItems shrItems = SharedItems.Instance;

        public ReportVisitorBackground29(System.Data.DataTable dataTable) {
            this.DataTable = dataTable;
            this.UnitGg = UnitManager.Instance.getUnitInstance("Gg");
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
            EmissionReduction er = null;
            //loop worksheets and fill dataTable
            foreach (string iws in ipccCategory.Worksheets) {
                iWS = WSManager.CreateWSByName(iws);
                if (iWS == null)
                    continue;

                //get activities
                sum_act = Utilities.AggregateActivityList(iWS.GetActivityList(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode));
                // Each worksheet that yields an aggregated activity overwrites description,
                // quantity and unit, so the last one wins. Quantity holds the notation key text
                // when it is non-empty and the number otherwise.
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
                Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) {
                    // usedGases is null for worksheets without IListUsedGases, but the type test
                    // short-circuits before Contains is called.
                    if (iWS is IListUsedGases && !usedGases.Contains(gas))
                        return;
                    em = iWS.ComputeEmissions(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList() { ipccCategory.IpccCode }, gas.Id, true);
                    categorize(em, dr);

                    // The reduction is requested per gas after that gas's emissions are added; a
                    // null result is ignored by categorizeReduction.
                    if (iWS is IEmissionReduction) {
                        er = ((IEmissionReduction)iWS).GetEmissionReduction(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country, ipccCategory, gas);
                        categorizeReduction(er, dr);
                    }
                },
                    new IpccWsIndex(ipccCategory.IpccCode, iws));
            }
        }

        /// <summary>
        /// Sums emissions in Gg for gas ids 1 to 3 into em_co2, em_ch4 or em_n2o, treating DBNull
        /// as 0, and merges the notation key. Other gases are ignored.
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
        /// Both amounts are multiplied by the factor from the reduction's unit to Gg. CO2 adds
        /// captured plus reduced, while CH4 and N2O add only the reduced amount. For example,
        /// captured 2000 and reduced 500 with a factor of 0.001 add 2.5 to inf_item_co2, but only
        /// 0.5 to inf_item_ch4. The existing cell is read through Convert2DoubleOrDefault with 0 as
        /// the default.
        /// </summary>
        private void categorizeReduction(EmissionReduction erValue, DataRow dr) {
            if (erValue == null)
                return;
            double captured_gg = erValue.Captured * ValueUnitConvertor.getConversionFactor(erValue.Unit, UnitGg);
            double reduced_gg = erValue.Reduced * ValueUnitConvertor.getConversionFactor(erValue.Unit, UnitGg);

            switch (erValue.Gas.Id) {
                case 1://CO2
                    dr["inf_item_co2"] = Utilities.Convert2DoubleOrDefault(dr["inf_item_co2"], 0) + captured_gg + reduced_gg;
                    break;
                case 2://CH4
                    dr["inf_item_ch4"] = Utilities.Convert2DoubleOrDefault(dr["inf_item_ch4"], 0) + reduced_gg;
                    break;
                case 3://N2O
                    dr["inf_item_n2o"] = Utilities.Convert2DoubleOrDefault(dr["inf_item_n2O"], 0) + reduced_gg;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Adds Gg CO2-equivalent into cell4Gwp for gases with a GWP value and plain Gg into
        /// cell4nonGwp otherwise, starting from 0 when the cell is DBNull.
        /// </summary>
        private void sum(DataRow dr, string cell4Gwp, string cell4nonGwp, Emission emValue) {
            if (shrItems.GwpType.HasGwpValue(emValue.Gas.Id))
                dr[cell4Gwp] = ((dr[cell4Gwp] == DBNull.Value) ? 0 : (double)dr[cell4Gwp]) + emValue.ToGgCO2Equivalent(emValue.Gas.Id).Value;
            else
                dr[cell4nonGwp] = ((dr[cell4nonGwp] == DBNull.Value) ? 0 : (double)dr[cell4nonGwp]) + emValue.ToGg().Value; 
        }
        /// <summary>
        /// An empty cell takes the first key's abbreviation. Later, NE is kept only when both the
        /// stored and the new key are NE; any other mix writes the abbreviation of the key found
        /// under an empty abbreviation.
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
