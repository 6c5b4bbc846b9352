/*
 * Builds background rows of per-gas emissions of GWP gases for each visited IPCC category. Each
 * category gets a mass row in tonnes and a CO2-equivalent row flagged by co2Eq, and codes 2.B.9.a
 * and 2.B.9.b also get a row of reduced amounts. Mass and reduction rows are inserted ahead of the
 * first flagged row found by getRowIdx, while CO2-equivalent rows are appended. Each worksheet's
 * per-gas callback feeds categorize, categorizeReduction and categorizeCO2Eq, and setNK merges
 * notation keys on the mass and equivalent rows. Value columns are named by gas id, and a gas
 * without such a column is left out of every row.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;

namespace PRILANIX
{
    public class ReportVisitorBackground22 : IVisitor
    {
        #region Properties
        public DataTable DataTable { get; private set; }
        #endregion

        #region Variables
        SharedItems shrItems = SharedItems.Instance;
        #endregion

        #region Constructor
        public ReportVisitorBackground22(DataTable dataTable)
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

            DataRow drRed = null;
            // Only these two codes get a reduction row. Its code carries a _r suffix, which sets
            // it apart from the mass and equivalent rows that share the plain code.
            if (ipccCategory.IpccCode == "2.B.9.a" || ipccCategory.IpccCode == "2.B.9.b")
            {
                // Reduced emission row added
                drRed = DataTable.NewRow();
                drRed["category"] = "           (information) Reduced amount (4)"; // because the category column is the sorting field in the ReportBuilder/ReportChapter
                drRed["aggregated"] = false;

                drRed["ipcc_level"] = ipccCategory.IpccLevel;
                drRed["ipcc_code"] = ipccCategory.IpccCode + "_r";
            }

            DataRow drEq = DataTable.NewRow();
            drEq["category"] = ipccCategory.GetFullNameWithPadding(1, true); // because the category column is the sorting field in the ReportBuilder/ReportChapter
            drEq["aggregated"] = !ipccCategory.IsFinal;

            drEq["ipcc_level"] = ipccCategory.IpccLevel;
            drEq["ipcc_code"] = ipccCategory.IpccCode;
            // getRowIdx searches for this flag, so this row and every later equivalent row stay
            // below the mass block.
            drEq["co2Eq"] = true;

            // Mass rows go just before the first CO2-equivalent row, which keeps all mass rows
            // above every CO2-equivalent row; the row count means no such row exists yet.
            int rowIdx = getRowIdx();
            DataTable.Rows.InsertAt(dr, rowIdx);
            if (drRed != null)
            {
                // Recomputed because inserting dr pushed the first flagged row down by one, so the
                // reduction row lands directly after dr.
                rowIdx = getRowIdx();
                DataTable.Rows.InsertAt(drRed, rowIdx);
            }
            // Appended, so equivalent rows keep the order in which categories are visited.
            DataTable.Rows.Add(drEq);
            IWorksheet worksheetLoaded = null;
            Emission em = null;
            EmissionReduction er = null;
            // Loop through all worksheets.
            foreach (string ws in ipccCategory.Worksheets)
            {
                worksheetLoaded = WSManager.CreateWSByName(ws);

                if (worksheetLoaded == null)
                {
                    continue;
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
                    // Sum up
                    if (!shrItems.GwpType.HasGwpValue(gas.Id)) return; // only GWP gas will be exported into the background data tables

                    // Reaching this line means the gas passed the used-gas filter and has a GWP
                    // value. Non-GWP gases therefore add nothing to any row, not even a notation
                    // key.
                    em = worksheetLoaded.ComputeEmissions(SharedItems.Instance.CurrentInventory.Year, new ArrayList { ipccCategory.IpccCode }, gas.Id, true);
                    categorize(em, dr);
                    if (drRed != null)
                    {
                        // Reductions are requested only for the two codes that have a reduction
                        // row, and only from worksheets implementing IEmissionReduction.
                        if (worksheetLoaded is IEmissionReduction)
                        {
                            er = (((IEmissionReduction)worksheetLoaded).GetEmissionReduction(SharedItems.Instance.CurrentInventory,
                                                                    SharedItems.Instance.Country, ipccCategory, gas));
                            categorizeReduction(er, drRed);
                        }
                    }
                    categorizeCO2Eq(em, drEq);

                    // The key column name is built from the gas id, like the value columns. setNK
                    // returns early when the table lacks that column.
                    setNK(em, dr, "e_nk_" + gas.Id);
                    setNK(em, drEq, "e_nk_" + gas.Id);
                },  new IpccWsIndex(ipccCategory.IpccCode, ws));
            }
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Get the row idx when the following columnt is co2Eq, in order to insert the easily the next element
        /// </summary>
        /// <returns></returns>
        private int getRowIdx()
        {
            // With rows [m1, e1], where only e1 has co2Eq true, the result is 1; with no flagged
            // row it is the row count, so InsertAt appends. The bool cast needs every row,
            // including rows like dr that never set co2Eq, to hold a bool in that column.
            for (int i = 0; i < DataTable.Rows.Count; i++)
            {
                if ((bool)DataTable.Rows[i]["co2Eq"])
                    return i;
            }
            return DataTable.Rows.Count;
        }

        /// <summary>
        /// Sum the Total amount to the correct cell.
        /// </summary>
        /// <param name="emValue"></param>
        /// <param name="dr"></param> 
        private void categorize(Emission emValue, DataRow dr)
        {
            // A gas without a column named by its own id is ignored entirely.
            if (!dr.Table.Columns.Contains(emValue.Gas.Id.ToString())) return;

            // The used flag is set only on columns whose extended properties already carry the
            // key, so the table's builder decides which columns are tracked.
            if (dr.Table.Columns[emValue.Gas.Id.ToString()].ExtendedProperties.ContainsKey("used"))
            {
                dr.Table.Columns[emValue.Gas.Id.ToString()].ExtendedProperties["used"] = true;
            }

            // The value is brought to tonnes, copied when the unit already matches and converted
            // otherwise. It is then added to the cell's earlier sum, with an empty cell counting
            // as 0.
            Emission emOut = new Emission(emValue.Gas, 0, UnitManager.Instance.getUnitInstance("t"), emValue.NotationKey);
            if (emOut.Unit == emValue.Unit)
            {
                emOut.Value = emValue.Value;
            }
            else
            {
                ValueUnitConvertor.Convert(emValue, emOut);
            }
            dr[emValue.Gas.Id.ToString()] = (dr[emValue.Gas.Id.ToString()] == DBNull.Value ? 0 : (double)dr[emValue.Gas.Id.ToString()]) + emOut.Value;
        }

        private void categorizeReduction(EmissionReduction erValue, DataRow dr)
        {
            // A null reduction adds nothing. The value is added as given, with no unit conversion,
            // unlike the mass row.
            if (erValue == null) return;
            if (!dr.Table.Columns.Contains(erValue.Gas.Id.ToString())) return;
            dr[erValue.Gas.Id.ToString()] = (dr[erValue.Gas.Id.ToString()] == DBNull.Value ? 0 : (double)dr[erValue.Gas.Id.ToString()]) + erValue.Value;
        }

        private void categorizeCO2Eq(Emission emValue, DataRow dr)
        {
            if (!dr.Table.Columns.Contains(emValue.Gas.Id.ToString())) return;

            // The emission is first brought to tonnes and then expressed as Gg CO2-equivalent. The
            // same gas column therefore holds tonnes on the mass row but Gg CO2-equivalent here.
            Emission emOut = new Emission(emValue.Gas, 0, UnitManager.Instance.getUnitInstance("t"), emValue.NotationKey);
            ValueUnitConvertor.Convert(emValue, emOut);

            dr[emValue.Gas.Id.ToString()] = (dr[emValue.Gas.Id.ToString()] == DBNull.Value ? 0 : (double)dr[emValue.Gas.Id.ToString()]) + emOut.ToGgCO2Equivalent(emOut.Gas.Id).Value;

            // When the table has a column named total plus the gas group name, it receives the
            // same CO2-equivalent amount. It ends up as the sum of this row's cells for the gases
            // of that group.
            string sumColumnName = "total" + emValue.Gas.GroupName;
            if (dr.Table.Columns.Contains(sumColumnName))
            {
                dr[sumColumnName] = (dr[sumColumnName] == DBNull.Value ? 0 : (double)dr[sumColumnName]) + emOut.ToGgCO2Equivalent(emOut.Gas.Id).Value;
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
            if (shrItems.GwpType.HasGwpValue(emValue.Gas.Id)) // has gwp value
            {
                dr[cell4Gwp] = (dr[cell4Gwp] == DBNull.Value ? 0 : (double)dr[cell4Gwp]) + emValue.ToGgCO2Equivalent(emValue.Gas.Id).Value;
                return;
            }
            dr[cell4nonGwp] = (dr[cell4nonGwp] == DBNull.Value ? 0 : (double)dr[cell4nonGwp]) + emValue.ToGg().Value;
        }

        private void setNK(Emission em, DataRow dr, string nkColumn)
        {
            // The check builds its name from the emission's gas id rather than using nkColumn; the
            // calls in Visit build both the same way.
            if (!dr.Table.Columns.Contains("e_nk_" + em.Gas.Id.ToString())) return;
            NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
            NotationKey nkEmptyCell = Managers.MngNK.GetItem("Abbr", string.Empty);
            // The first key wins. NE survives only while each emission is NE, and any other
            // pairing writes the empty-abbreviation key's text.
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
