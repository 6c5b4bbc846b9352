using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace PRILANIX
{
    /// <summary>
    /// Background report 3.1 (livestock): one row per category with the aggregated activity of its
    /// worksheets in "quantity" and their CH4 and N2O emissions in Gg, with notation keys merged
    /// as in the other background visitors.
    /// </summary>
    public class ReportVisitorBackground31 : IVisitor
    {
        public DataTable DataTable { get; private set; }

        /// <summary>
        /// Column that takes the activity.
        /// </summary>
        private readonly string activityColumn;

        public ReportVisitorBackground31(DataTable dataTable)
            : this(dataTable, "quantity")
        {
        }

        protected ReportVisitorBackground31(DataTable dataTable, string activityColumn)
        {
            this.DataTable = dataTable;
            this.activityColumn = activityColumn;
        }

        public void Visit(IpccCategory ipccCategory)
        {
            DataRow dr = DataTable.NewRow();
            dr["category"] = ipccCategory.GetFullNameWithPadding(1, true); // because the category column is the sorting field in the ReportBuilder/ReportChapter
            dr["aggregated"] = !ipccCategory.IsFinal;
            dr["ipcc_level"] = ipccCategory.IpccLevel;
            dr["ipcc_code"] = ipccCategory.IpccCode;
            DataTable.Rows.Add(dr);

            foreach (string ws in ipccCategory.Worksheets)
            {
                IWorksheet worksheetLoaded = WSManager.CreateWSByName(ws);
                if (worksheetLoaded == null) continue;

                // The last worksheet with an activity gives the activity; a notation key takes the
                // place of the number. A worksheet without activities gives null, taken as empty.
                AggregatedActivity activity = Utilities.AggregateActivityList(worksheetLoaded.GetActivityList(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode) ?? new List<Activity>());
                if (activity != null)
                    dr[activityColumn] = activity.NotationKey != string.Empty ? (object)activity.NotationKey : activity.Value;

                Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas)
                {
                    Emission em = worksheetLoaded.ComputeEmissions(SharedItems.Instance.CurrentInventory.Year, new ArrayList { ipccCategory.IpccCode }, gas.Id, true);
                    string suffix = gas.Id == GasId.CO2 ? "co2" : gas.Id == GasId.CH4 ? "ch4" : gas.Id == GasId.N2O ? "n2o" : null;
                    if (suffix == null || !DataTable.Columns.Contains("em_" + suffix)) return;
                    dr["em_" + suffix] = (dr["em_" + suffix] == DBNull.Value ? 0 : (double)dr["em_" + suffix]) + em.ToGg().Value;
                    setNK(em, dr, "e_nk_" + suffix);
                }, new IpccWsIndex(ipccCategory.IpccCode, ws));
            }
        }

        /// <summary>
        /// The first emission sets the key. After that the cell keeps NE only while every emission
        /// is NE, and any other mix gives the empty-cell key.
        /// </summary>
        private void setNK(Emission em, DataRow dr, string nkColumn)
        {
            NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
            NotationKey nkEmptyCell = Managers.MngNK.GetItem("Abbr", string.Empty);
            if (dr[nkColumn] == DBNull.Value)
                dr[nkColumn] = em.NotationKey.NotationKeyAbbreviation;
            else if (em.NotationKey == nkNE && (string)dr[nkColumn] == nkNE.NotationKeyAbbreviation)
                dr[nkColumn] = nkNE.NotationKeyAbbreviation;
            else
                dr[nkColumn] = nkEmptyCell.NotationKeyAbbreviation;
        }
    }
}
