/*
 * Builds the background-table rows for one IPCC category from the worksheet named "worksheet_3C3".
 * Visit first adds a header row for the category. If the worksheet yields an aggregated activity
 * for land type -1, that row gets the amount and the CO2 emission. Otherwise one child row is
 * added and filled per land type. Emissions are requested per gas through
 * Managers.MngGas.LoopAndExecute; categorize adds each one's Gg value into the row, keeping only
 * gas id 1, and setNK merges the notation keys of successive emissions into one column.
 */
using System;
using System.Data;

namespace PRILANIX {

    //----------------------------------------------------------------------------
    /// <summary>
    /// Background report for category 3.C.3, BACKGROUND_TABLES 3.6
    /// </summary>
    public class ReportVisitorBackground36 : IVisitor {
        /// <summary>
        /// The table the rows are appended to; it must already have every column written here
        /// (category, aggregated, ipcc_level, ipcc_code, amount, em_co2, e_nk_co2), since the
        /// DataRow indexer throws on an unknown column name.
        /// </summary>
        public DataTable DataTable { get; private set; }
        private SharedItems shrItems = SharedItems.Instance;

        public ReportVisitorBackground36(DataTable dataTable) {
            this.DataTable = dataTable;
        }

        public void Visit(IpccCategory ipccCategory) {

            // create and config first data row
            DataRow dr = null;
            // The header row is added before its amount and emissions are known; later writes
            // still reach it as long as dr refers to it.
            dr = DataTable.NewRow();

            dr["category"] = ipccCategory.GetFullNameWithPadding(1, true);
            dr["aggregated"] = true;
            dr["ipcc_level"] = ipccCategory.IpccLevel;
            dr["ipcc_code"] = ipccCategory.IpccCode;
            DataTable.Rows.Add(dr);

            IWorksheet iWS = null;

            Emission em = null;
            AggregatedActivity activity_TOTAL = null;
            int ipccLevelPadding = 10;
            // Counts the characters up to and including the first non-space one in the code, so
            // the padding is 10 plus the leading spaces plus 1: "3.C.3" gives 11, and an empty
            // code leaves 10. Child labels are left-padded by this many spaces.
            for (int i = 0; i < ipccCategory.IpccCode.Length; i++) { ipccLevelPadding++; if (ipccCategory.IpccCode[i] != ' ') break; }

            //------------------------------------
            iWS = WSManager.CreateWSByName("worksheet_3C3");

            // Land type -1 stands for the total; a non-null aggregate puts the totals on the
            // header row and no land-type rows are made.
            activity_TOTAL = Utilities.AggregateActivityList((iWS as ILandTypeActivities).GetActivityList4LandType(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode, -1));

            if (activity_TOTAL != null) {
                // A non-empty notation key is written in place of the numeric value.
                if (activity_TOTAL.NotationKey != string.Empty)
                    dr["amount"] = activity_TOTAL.NotationKey;
                else
                    dr["amount"] = activity_TOTAL.Value;

                // for management practice type
                Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) { // nested loop
                        // The delegate reads dr, so the emissions go to the row dr refers to when
                        // it runs.
                        em = (iWS as ILandTypeEmissions).ComputeEmissions4LandType(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList() { ipccCategory.IpccCode }, gas.Id, -1);

                        this.categorize(em, dr);

                    }, new IpccWsIndex(ipccCategory.IpccCode, "worksheet_3C3")
                );

            } else {
                // for each management practice type
                foreach (LandType landType in Managers.MngLandType.GetItems()) {

                    // create and config the row
                    dr = DataTable.NewRow();
                    // Left-pads the land type's name by ipccLevelPadding spaces; with padding 11,
                    // a 7-character name becomes an 18-character label.
                    dr["category"] = landType.ToString().PadLeft(landType.ToString().Length + ipccLevelPadding);
                    dr["aggregated"] = false;
                    dr["ipcc_level"] = ipccCategory.IpccLevel + 1;
                    // The child code is the category code, a dot and the land type id, so a
                    // category code X and land type id 2 give "X.2".
                    dr["ipcc_code"] = string.Format("{0}.{1}",  ipccCategory.IpccCode, landType.Id);
                    DataTable.Rows.Add(dr);

                    // compute/acquire the amount of performed EPC (emission producing activity) per management practice
                    activity_TOTAL = Utilities.AggregateActivityList((iWS as ILandTypeActivities).GetActivityList4LandType(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode, landType.Id));

                    if (activity_TOTAL != null) {
                        if (activity_TOTAL.NotationKey != string.Empty)
                            dr["amount"] = activity_TOTAL.NotationKey;
                        else
                            dr["amount"] = activity_TOTAL.Value;
                    } else {
                        // A land type with no activities gets 0.0 rather than an empty cell.
                        dr["amount"] = 0.0d;
                    }
                    // compute/acquire the emission per management practice type
                    Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) {
                        em = (iWS as ILandTypeEmissions).ComputeEmissions4LandType(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList() { ipccCategory.IpccCode }, gas.Id, landType.Id);

                        this.categorize(em, dr);

                    }, new IpccWsIndex(ipccCategory.IpccCode, "worksheet_3C3")
                    );



                }
            }
        }

        private void activity2Row(Activity activity, DataRow row) {
            switch (activity.Description) {
                case "Limestone":
                    if (activity.NotationKey.NotationKeyAbbreviation != String.Empty)
                        row["amount_limestone"] = activity.NotationKey;
                    else
                        row["amount_limestone"] = activity.Value;
                    break;
                case "Dolomite":
                    if (activity.NotationKey.NotationKeyAbbreviation != String.Empty)
                        row["amount_dolomite"] = activity.NotationKey;
                    else
                        row["amount_dolomite"] = activity.Value;
                    break;
            }
            var sum =( row["amount_total"] != DBNull.Value ? Convert.ToDouble(row["amount_total"]) :0) + activity.Value; // 0 initialization will be made at 1st calculation only
            row["amount_total"] = sum;

        }

        /// <summary>
        /// Adds one emission into the row according to its gas id. Only id 1 is handled, going to
        /// em_co2 and e_nk_co2, and every other gas is ignored. The value is converted with ToGg
        /// and summed onto what the cell holds, which counts as 0 while it is DBNull: 1.5 followed
        /// by 0.25 gives 1.75.
        /// </summary>
        private void categorize(Emission emValue, DataRow dr) {
            NotationKey nkNE = null;
            NotationKey nkBlank = null;

            nkNE = Managers.MngNK.GetItem("Abbr", new object[] { "NE" });
            nkBlank = Managers.MngNK.GetItem("Abbr", new object[] { string.Empty });

            var gasID = emValue.Gas.Id;
            switch (gasID) {
                //Gg
                case 1:
                    dr["em_co2"] = (dr["em_co2"] == DBNull.Value ? 0.0d : (double)dr["em_co2"]) + emValue.ToGg().Value;
                    setNK(emValue, dr, "e_nk_co2");


                    break;
            }



        }

        /// <summary>
        /// Merges notation keys across calls for one row. The first call copies the emission's
        /// abbreviation. Later calls keep NE only when the emission's key is the NE key and the
        /// cell already holds NE; otherwise they write the blank key's abbreviation. So NE, NE
        /// stays NE, while NE followed by another key, or any non-NE key seen twice, ends blank.
        /// </summary>
        private void setNK(Emission em, DataRow dr, string nkColumn) {
            NotationKey nkNE = null;
            NotationKey nkBlank = null;

            nkNE = Managers.MngNK.GetItem("Abbr", new object[] { "NE" });
            nkBlank = Managers.MngNK.GetItem("Abbr", new object[] { string.Empty });
            if (dr[nkColumn] == DBNull.Value)
                dr[nkColumn] = em.NotationKey.NotationKeyAbbreviation;
            else if (em.NotationKey == nkNE && (string)dr[nkColumn] == nkNE.NotationKeyAbbreviation) {
                dr[nkColumn] = nkNE.NotationKeyAbbreviation;
                
            }
            else
                dr[nkColumn] = nkBlank.NotationKeyAbbreviation;
        }
    }

}
