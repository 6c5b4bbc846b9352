/*
 * Fills one DataTable row per visited IPCC category with activity data and summed emissions for
 * three gases. Visit adds the row first and then walks the category's worksheets, loading each by
 * name and copying its aggregated activity into quantity and unit. For each gas, the gas manager's
 * callback computes that gas's emissions and passes them to categorize. categorize adds the amount
 * and merges the notation key through setNK.
 */
using System;
using System.Collections;
using System.Data;

namespace PRILANIX
{
    public class ReportVisitorBackground210 : IVisitor
    {
        #region Properties
        public DataTable DataTable { get; private set; }
        #endregion

        #region Variables
        SharedItems shrItems = SharedItems.Instance;
        #endregion

        #region Constructor

        public ReportVisitorBackground210(DataTable dataTable)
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
            // The row goes into the table before anything is summed, so later writes update it in
            // place. A category with no loadable worksheet still yields a row holding only its
            // name, level and code.
            DataTable.Rows.Add(dr);

            IWorksheet worksheetLoaded = null;
            Emission em = null;
            AggregatedActivity activity = null;
            // Loop through all worksheets.
            foreach (string ws in ipccCategory.Worksheets)
            {
                // A worksheet name that resolves to null is skipped and leaves the row unchanged.
                worksheetLoaded = WSManager.CreateWSByName(ws);

                if (worksheetLoaded == null)
                {
                    continue;
                }

                // Activity is not combined across worksheets: when several return one, quantity
                // and unit end up holding the last one's.
                activity = Utilities.AggregateActivityList(worksheetLoaded.GetActivityList(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode));
                if (activity != null)
                {
                    // A non-empty notation key replaces the number, so quantity holds either key
                    // text or a value.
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
                Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas)
                {
                    em = worksheetLoaded.ComputeEmissions(SharedItems.Instance.CurrentInventory.Year, new ArrayList { ipccCategory.IpccCode }, gas.Id, true);
                    categorize(em, dr);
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

            // Only gas ids 1, 2 and 3 are written, to em_co2, em_ch4 and em_n2o, and any other gas
            // is dropped. An empty cell counts as 0, so worksheets giving 1.5 and 0.5 Gg leave
            // 2.0.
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

        /// <summary>
        /// Sum the Total amount to the correct cell.
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="cell4Gwp"></param>
        /// <param name="cell4nonGwp"></param>
        /// <param name="emValue"></param>
        private void sum(DataRow dr, string cell4Gwp, string cell4nonGwp, Emission emValue)
        {
            // GWP gases add Gg CO2-equivalent to cell4Gwp and other gases add plain Gg to
            // cell4nonGwp, so the two cells hold different units.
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
            // The first emission sets the key. After that the cell keeps NE only while every
            // emission is NE; any other pairing writes the abbreviation of the key looked up by an
            // empty abbreviation. The sequence NE, NE, IE gives NE, NE, then that key's text.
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
