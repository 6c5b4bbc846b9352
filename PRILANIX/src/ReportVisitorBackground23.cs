/*
 * Fills one row per visited IPCC category with activity description, quantity and unit, Gg
 * emissions for three gases with their notation keys, and recovered and reduced amounts in Gg.
 * Visit walks the category's worksheets, and each worksheet's activity overwrites the row's
 * activity cells. For every gas that passes the used-gas filter, its emissions go to categorize.
 * Any emission reduction from an IEmissionReduction worksheet goes to categorizeReduction. The Gg
 * unit is resolved once in the constructor and reused for every reduction conversion.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;

namespace PRILANIX
{
    public class ReportVisitorBackground23 : IVisitor
    {
        #region Properties
        public DataTable DataTable { get; private set; }
        private Unit UnitGg { get; set; }
        #endregion

        #region Variables
        SharedItems shrItems = SharedItems.Instance;
        #endregion

        #region Constructor

        public ReportVisitorBackground23(DataTable dataTable)
        {
            this.DataTable = dataTable;
            UnitGg = UnitManager.Instance.getUnitInstance("Gg");
        }
        #endregion

        #region IVisitor Implementation

        public void Visit(IpccCategory ipccCategory)
        {
            DataRow dr = DataTable.NewRow();

            dr["category"] = ipccCategory.GetFullNameWithPadding(1, true); // because the category column is the sorting field in the ReportBuilder/ReportChapter
            dr["aggregated"] = !ipccCategory.IsFinal;

            dr["ipcc_level"] = ipccCategory.IpccLevel;
            dr["ipcc_code"] = ipccCategory.IpccCode;
            // Added before anything is summed, so the row exists even when no worksheet loads and
            // later writes update it in place.
            DataTable.Rows.Add(dr);
            IWorksheet worksheetLoaded = null;
            Emission em = null;
            AggregatedActivity activity = null;
            EmissionReduction er = null;
            // Loop through all worksheets.
            foreach (string ws in ipccCategory.Worksheets)
            {
                worksheetLoaded = WSManager.CreateWSByName(ws);

                if (worksheetLoaded == null) continue;
                activity = Utilities.AggregateActivityList(worksheetLoaded.GetActivityList(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode));
                if (activity != null)
                {
                    // Description, quantity and unit are overwritten per worksheet, so the last
                    // worksheet that returns activity decides them.
                    dr["description"] = activity.Description;
                    if (activity.NotationKey != string.Empty)
                    {
                        dr["quantity"] = activity.NotationKey;
                    }
                    else
                    {
                        dr["quantity"] = activity.Value;
                    }
                    dr["unit"] = activity.Unit.Abbreviation;
                }
                IList<Gas> usedGases = null;
                if (worksheetLoaded is IListUsedGases)
                {
                    // only used gas get exported
                    usedGases = (worksheetLoaded as IListUsedGases).GetUsedGasesList(SharedItems.Instance.CurrentInventory, ipccCategory);
                }
                Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas)
                                                {
                                                    // control the used gas
                                                    if (worksheetLoaded is IListUsedGases && !usedGases.Contains(gas))
                                                    {
                                                        return;
                                                    }
                                                        // There is no GWP check here: every gas passing the
                                                        // filter is computed, and categorize keeps only ids
                                                        // 1, 2 and 3.
                                                        em = worksheetLoaded.ComputeEmissions(SharedItems.Instance.CurrentInventory.Year, new ArrayList { ipccCategory.IpccCode }, gas.Id, true);
                                                        categorize(em, dr);

                                                        // Reductions are fetched for every gas of an
                                                        // IEmissionReduction worksheet, whatever the
                                                        // category code.
                                                        if (worksheetLoaded is IEmissionReduction)
                                                        {
                                                            er = (((IEmissionReduction)worksheetLoaded).GetEmissionReduction(SharedItems.Instance.CurrentInventory,
                                                                                                    SharedItems.Instance.Country, ipccCategory, gas));
                                                            categorizeReduction(er, dr);
                                                        }
                                                }, new IpccWsIndex(ipccCategory.IpccCode, ws));
            }
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Sum the Total amount to the correct cell.
        /// </summary>
        /// <param name="emValue"></param>
        /// <param name="dr"></param> 
        private void categorize(Emission emValue, DataRow dr)
        {
            NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
            NotationKey nkEmptyCell = Managers.MngNK.GetItem("Abbr", string.Empty);

            // Ids 1, 2 and 3 map to em_co2, em_ch4 and em_n2o with their key columns, and other
            // gases are dropped. An empty cell counts as 0, so 1.5 and 0.5 Gg from two worksheets
            // leave 2.0.
            switch (emValue.Gas.Id)
            {
                case 1:
                    dr["em_co2"] = (dr["em_co2"] == DBNull.Value ? 0 : (double)dr["em_co2"]) + emValue.ToGg().Value;
                    setNK(emValue, dr, "e_nk_co2");
                    break;
                case 2:
                    dr["em_ch4"] = (dr["em_ch4"] == DBNull.Value ? 0 : (double)dr["em_ch4"]) + emValue.ToGg().Value;
                    setNK(emValue, dr, "e_nk_ch4");
                    break;
                case 3:
                    dr["em_n2o"] = (dr["em_n2o"] == DBNull.Value ? 0 : (double)dr["em_n2o"]) + emValue.ToGg().Value;
                    setNK(emValue, dr, "e_nk_n2o");
                    break;
            }
        }

        private void categorizeReduction(EmissionReduction erValue, DataRow dr)
        {
            if (erValue == null) return;
            // Both amounts are scaled by the factor from the reduction's unit to Gg. With a factor
            // of 0.001, a captured amount of 500 becomes 0.5 Gg.
            double recoveredValueInGg = erValue.Captured * ValueUnitConvertor.getConversionFactor(erValue.Unit, UnitGg);
            double reducedValueInGg = erValue.Reduced * ValueUnitConvertor.getConversionFactor(erValue.Unit, UnitGg);

            // Id 1 records the captured amount in inf_item_co2 and the reduced amount in
            // other_reduction. Ids 2 and 3 record only the reduced amount, and other ids add
            // nothing. Each cell is read through Convert2DoubleOrDefault with default 0 and the
            // new amount is added, so repeated reductions accumulate.
            switch (erValue.Gas.Id)
            {
                case 1:
                    dr["inf_item_co2"] = Utilities.Convert2DoubleOrDefault(dr["inf_item_co2"], 0) + recoveredValueInGg;
                    dr["other_reduction"] = Utilities.Convert2DoubleOrDefault(dr["other_reduction"], 0) + reducedValueInGg;
                    break;
                case 2:
                    dr["inf_item_ch4"] = Utilities.Convert2DoubleOrDefault(dr["inf_item_ch4"], 0) + reducedValueInGg;
                    break;
                case 3:
                    dr["inf_item_n2o"] = Utilities.Convert2DoubleOrDefault(dr["inf_item_n2O"], 0) + reducedValueInGg;
                    break;
            }
        }

        /// <summary>
        /// Sum the Total amount to the correct cell.
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="cell4Gwp"></param>
        /// <param name="cell4nonGwp"></param>
        /// <param name="emValue"></param>
        private void sum(DataRow dr, string cell4Gwp, string cell4nonGwp, Emission emValue)
        {
            // GWP gases add Gg CO2-equivalent to cell4Gwp and others add plain Gg to cell4nonGwp.
            if (shrItems.GwpType.HasGwpValue(emValue.Gas.Id)) // has gwp value
            {
                dr[cell4Gwp] = (dr[cell4Gwp] == DBNull.Value ? 0 : (double)dr[cell4Gwp]) + emValue.ToGgCO2Equivalent(emValue.Gas.Id).Value;
                return;
            }
            dr[cell4nonGwp] = (dr[cell4nonGwp] == DBNull.Value ? 0 : (double)dr[cell4nonGwp]) + emValue.ToGg().Value;
        }
        private void setNK(Emission em, DataRow dr, string nkColumn)
        {
            NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
            NotationKey nkEmptyCell = Managers.MngNK.GetItem("Abbr", string.Empty);
            // The first emission sets the key, and NE stays only while every emission is NE. For
            // NE, NE, IE the cell reads NE, NE, then the abbreviation of the key looked up by an
            // empty abbreviation.
            if (dr[nkColumn] == DBNull.Value)
            {
                dr[nkColumn] = em.NotationKey.NotationKeyAbbreviation;
            }
            else
            {
                if (em.NotationKey == nkNE && (string)dr[nkColumn] == nkNE.NotationKeyAbbreviation)
                {
                    dr[nkColumn] = nkNE.NotationKeyAbbreviation;
                }
                else
                {
                    dr[nkColumn] = nkEmptyCell.NotationKeyAbbreviation;
                }
            }
        }
        #endregion

    }
}
