/*
 * Builds the sectoral table with one row per visited IPCC category and emissions summed into fixed
 * columns by gas group. For each loadable worksheet, the gas callback applies the used-gas filter,
 * computes that gas's emissions and hands them to categorize, which picks the columns from the gas
 * group and id. CO2, CH4 and N2O go in Gg to their own columns, and precursors go in Gg to their
 * own columns with a locked flag. The Fluoride, Fluorocarbons, SF6 and remaining groups go through
 * sum. setNK merges notation keys per column for all gases except precursors.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;

namespace PRILANIX
{
    public class SectoralReportVisitor : IVisitor
    {
        #region Properties
        public DataTable DataTable { get; private set; }
        #endregion

        #region Variables
        SharedItems shrItems = SharedItems.Instance;
        #endregion

        #region Constructor

        public SectoralReportVisitor(DataTable dataTable)
        {
            this.DataTable = dataTable;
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
            // Added before the worksheet loop, so the row exists even if no worksheet loads or a
            // later exception stops the visit.
            DataTable.Rows.Add(dr);
            IWorksheet worksheetLoaded = null;
            Emission em = null;
            // Loop through all worksheets.
            foreach (string ws in ipccCategory.Worksheets)
            {
                worksheetLoaded = WSManager.CreateWSByName(ws);

                if (worksheetLoaded == null) continue;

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
                    // Every gas passing the filter is computed, with or without a GWP value; sum
                    // later picks the column by that value.
                    em = worksheetLoaded.ComputeEmissions(SharedItems.Instance.CurrentInventory.Year, new ArrayList { ipccCategory.IpccCode }, gas.Id, true);
                    categorize(gas, em, dr);
                },  new IpccWsIndex(ipccCategory.IpccCode, ws));
            }
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Sum the Total amount to the correct cell.
        /// </summary>
        /// <param name="gas"></param>
        /// <param name="emValue"></param>
        /// <param name="dr"></param> 
        private void categorize(Gas gas, Emission emValue, DataRow dr)
        {
            NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
            NotationKey nkEmptyCell = Managers.MngNK.GetItem("Abbr", string.Empty);
            // The group decides the branch, and within the CO2-equivalent and precursor groups the
            // gas id decides the column.
            switch (gas.GroupId) // GroupId for de Main CRT1, A2
            {
                case (short)Unit.UnitGroups.CO2Equivalent:
                    // Within this group only CO2, CH4 and N2O are written, and any other gas of
                    // the group has no effect.
                    switch (gas.Id)
                    {
                        case ((short)Gas.GasTypes.CO2):
                            dr["em_co2"] = (dr["em_co2"] == DBNull.Value ? 0 : (double)dr["em_co2"]) +  emValue.ToGg().Value;
                            setNK(emValue, dr, "co2_nk");
                            break;
                        case ((short)Gas.GasTypes.CH4):
                            dr["em_ch4"] = (dr["em_ch4"] == DBNull.Value ? 0 : (double)dr["em_ch4"]) + emValue.ToGg().Value;
                            setNK(emValue, dr, "ch4_nk");
                            break;
                        case ((short)Gas.GasTypes.N2O):
                            dr["em_n2o"] = (dr["em_n2o"] == DBNull.Value ? 0 : (double)dr["em_n2o"]) + emValue.ToGg().Value;
                            setNK(emValue, dr, "n2o_nk");
                            break;
                    }
                    break;
                case ((short)Unit.UnitGroups.Fluoride): // HFC 
                    // Gases with a GWP value add CO2-equivalent to em_hfc, and those without add
                    // their mass to em_ohg2. The PFC, SF6 and default branches also send such
                    // gases to em_ohg2, where their amounts mix.
                    sum(dr, "em_hfc", "em_ohg2", emValue);
                    setNK(emValue, dr, "hfc_nk");
                    break;
                case ((short)Unit.UnitGroups.Fluorocarbons): // PFCs 
                    sum(dr, "em_pfc", "em_ohg2", emValue);
                    setNK(emValue, dr, "pfc_nk");
                    break;
                case ((short)Unit.UnitGroups.Precursor): // not GWP
                    switch (gas.Id)
                    {
                        case ((short)Gas.GasTypes.NOx):
                            dr["em_nox"] = (dr["em_nox"] == DBNull.Value ? 0 : (double)dr["em_nox"]) + emValue.ToGg().Value;
                            // Each locked flag is set to true once any amount has been added to
                            // its precursor cell. Precursors get no notation key.
                            dr["em_nox_locked"] = true;
                            break;
                        case ((short)Gas.GasTypes.NMVOC):
                            dr["em_nmvoc"] = (dr["em_nmvoc"] == DBNull.Value ? 0 : (double)dr["em_nmvoc"]) + emValue.ToGg().Value;
                            dr["em_nmvoc_locked"] = true;
                            break;
                        case ((short)Gas.GasTypes.CO):
                            dr["em_co"] = (dr["em_co"] == DBNull.Value ? 0 : (double)dr["em_co"]) + emValue.ToGg().Value;
                            dr["em_co_locked"] = true;
                            break;
                        case ((short)Gas.GasTypes.SO2):
                            dr["em_so2"] = (dr["em_so2"] == DBNull.Value ? 0 : (double)dr["em_so2"]) + emValue.ToGg().Value;
                            dr["em_so2_locked"] = true;
                            break;
                        default:
                            // Any other precursor aborts the whole visit with this exception. The
                            // row stays in the table with whatever was summed up to that point.
                            throw new ArgumentOutOfRangeException(string.Format("Unknown precursor. Gas Formulae: {0}", emValue.Gas.Formulae));
                    }
                    break;
                case ((short)Unit.UnitGroups.SF6): // SF6
                    sum(dr, "em_sf6", "em_ohg2", emValue);
                    setNK(emValue, dr, "sf6_nk");
                    break;
                // Any group not listed above goes to em_ohg1, or to em_ohg2 when the gas lacks a
                // GWP value, with its key in ohg1_nk.
                default: // GWP1
                    sum(dr, "em_ohg1", "em_ohg2", emValue);
                    setNK(emValue, dr, "ohg1_nk");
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
            // A Fluoride gas without a GWP value giving 0.2 Gg and an SF6-group gas without one
            // giving 0.1 Gg leave em_ohg2 at 0.3 Gg.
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
            // One key cell such as hfc_nk collects the keys of every gas in its group across
            // worksheets. It keeps NE only while each of them is NE, and otherwise takes the
            // empty-abbreviation key's text.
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
