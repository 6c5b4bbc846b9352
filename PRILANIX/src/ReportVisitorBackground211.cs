/*
 * Builds report rows while a category tree is visited one IpccCategory at a time, appending one
 * row per category. Emissions are added into columns named by gas id, but only for gases that have
 * no GWP value in the shared GWP type. For each worksheet of the category, the gas list comes from
 * the worksheet itself when it implements IListUsedGases, and otherwise from the gas manager's
 * IpccCodeWS index. Emissions for the current inventory year are converted to tonnes and summed
 * into the row, and notation keys are merged into e_nk_<gas id> columns. The inventory, GWP type
 * and managers are read from the SharedItems singleton.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

namespace PRILANIX {
    public class ReportVisitorBackground211 : IVisitor {

        public DataTable DataTable {
            get;
            private set;
        }

        SharedItems shrItems = SharedItems.Instance;

        public ReportVisitorBackground211(System.Data.DataTable dataTable) {
            this.DataTable = dataTable;
        }

        public void Visit(IpccCategory ipccCategory) {
            System.Data.DataRow row = DataTable.NewRow();
            row["category"] = ipccCategory.FullName;
            // 2.B.9 is always marked as not aggregated; every other category is aggregated when it
            // is not final.
            if (ipccCategory.IpccCode == "2.B.9")
                row["aggregated"] = false;
            else
                row["aggregated"] = !ipccCategory.IsFinal;
            row["ipcc_level"] = ipccCategory.IpccLevel;
            row["ipcc_code"] = ipccCategory.IpccCode;
            DataTable.Rows.Add(row);

            IWorksheet iWS = null;
            Emission em = null;
            // All worksheets of a category add into the same row, so values accumulate across
            // worksheets.
            foreach (string iws in ipccCategory.Worksheets) {
                iWS = WSManager.CreateWSByName(iws);
                if (iWS == null)
                    continue;
                //get list of Gases used
                IList<Gas> gasList = new List<Gas>();
                if (iWS is IListUsedGases) {
                    gasList = ((IListUsedGases)iWS).GetUsedGasesList(shrItems.CurrentInventory, ipccCategory);
                } else {
                    Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) {
                        gasList.Add(gas);
                    }, new IpccWsIndex(ipccCategory.IpccCode, iws));
                }

                foreach (Gas gas in gasList) {
                    // Gases that have a GWP value are skipped, so only the others reach the row.
                    if (!shrItems.GwpType.HasGwpValue(gas.Id)) {
                        em = iWS.ComputeEmissions(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList() { ipccCategory.IpccCode }, gas.Id, true);

                        //do something with numbers & Gases & NotationKeys
                        categorize(em, row);
                        setNK(em, row, string.Format("e_nk_{0}", gas.Id));
                    }
                }

            }

        }

        /// <summary>
        /// Returns the index of the first row whose flag column is true, or -1 when no row has it
        /// set.
        /// </summary>
        private int getRowIdx() {
            for (int i = 0; i < this.DataTable.Rows.Count; i++)
                if ((bool)this.DataTable.Rows[i]["flag"])
                    return i;
            return -1;
        }
        /// <summary>
        /// Gases whose id has no matching column are skipped. The column's used extended property
        /// is set only when that key already exists. A DBNull cell starts from 0: DBNull plus 3 t
        /// gives 3, and a later 4 t gives 7.
        /// </summary>
        private void categorize(Emission emValue, DataRow dr) {
            if (!dr.Table.Columns.Contains(emValue.Gas.Id.ToString()))
                return;
            if (dr.Table.Columns[emValue.Gas.Id.ToString()].ExtendedProperties.ContainsKey("used"))
                dr.Table.Columns[emValue.Gas.Id.ToString()].ExtendedProperties["used"] = true;

            // The copy keeps the gas and notation key but uses unit t. Equal units copy the value
            // directly; otherwise ValueUnitConvertor fills it in.
            Emission converted = new Emission(emValue.Gas, 0, UnitManager.Instance.getUnitInstance("t"), emValue.NotationKey);
            if (converted.Unit == emValue.Unit)
                converted.Value = emValue.Value;
            else
                ValueUnitConvertor.Convert(emValue, converted);

            dr[emValue.Gas.Id.ToString()] = ((dr[emValue.Gas.Id.ToString()] == DBNull.Value) ? 0 : (double)dr[emValue.Gas.Id.ToString()]) + converted.Value; 

        }

        /// <summary>
        /// Gases with a GWP value add Gg CO2-equivalent into cell4Gwp; all other gases add plain Gg
        /// into cell4nonGwp. A DBNull cell counts as 0.
        /// </summary>
        private void sum(DataRow dr, string cell4Gwp, string cell4nonGwp, Emission emValue) {
            if (shrItems.GwpType.HasGwpValue(emValue.Gas.Id))
                dr[cell4Gwp] = ((dr[cell4Gwp] == DBNull.Value) ? 0 : (double)dr[cell4Gwp]) + emValue.ToGgCO2Equivalent(emValue.Gas.Id).Value;
            else
                dr[cell4nonGwp] = ((dr[cell4nonGwp] == DBNull.Value) ? 0 : (double)dr[cell4nonGwp]) + emValue.ToGg().Value; 
        }
        /// <summary>
        /// The first key seen fills an empty cell. After that, NE is kept only when both the stored
        /// cell and the new key are NE; any other mix writes the abbreviation of the key looked up
        /// under an empty abbreviation. For example, NE then NE stays NE, while NE then another key
        /// is replaced.
        /// </summary>
        private void setNK(Emission em, DataRow dr, string nkColumn) {
            if (!dr.Table.Columns.Contains(string.Format("e_nk_{0}", em.Gas.Id.ToString())))
                return;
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
