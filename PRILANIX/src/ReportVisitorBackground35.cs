using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Infragistics.Excel;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// Visitor that will accumulate IPCC categories information into the dataset.
    /// </summary>
    public class ReportVisitorBackground35 : IVisitor
    {
        #region Properties

        /// <summary>
        /// The dataset being synchonously build.
        /// </summary>
        public DataTable DataTable { get; private set; }

        /// <summary>
        /// Shared application items (current inventory, country).
        /// </summary>
        private SharedItems shrItems = SharedItems.Instance;

        #endregion

        #region Constructors

        /// <summary>
        /// </summary>
        /// <param name="dataTable">The dataset being SYNCHRONOUSLY build.</param>
        public ReportVisitorBackground35(DataTable dataTable)
        {
            this.DataTable = dataTable;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// </summary>
        /// <param name="ipccCategory"></param>
        public void Visit(IpccCategory ipccCategory)
        {
            // Create new row for ipcc category.
            DataRow dr = null;
            dr = DataTable.NewRow();
            // Category header row. It is always aggregated, whatever IsFinal is.
            dr["category"] = ipccCategory.GetFullNameWithPadding(1, true);
            dr["aggregated"] = true;
            dr["ipcc_level"] = ipccCategory.IpccLevel;
            dr["ipcc_code"] = ipccCategory.IpccCode;

            // Add new row to data table.
            DataTable.Rows.Add(dr);


            IWorksheet iWS = null;
            Emission em = null;

            // The spaces at the begining are used to identify the codes.
            int padding = 10;
            // Same indentation rule as the other report: the number of leading spaces in the code
            // plus 11.
            for (int i = 0; i < ipccCategory.IpccCode.Length; i++)
            {
                padding++;
                if (ipccCategory.IpccCode[i] != ' ')
                    break;
            }

            iWS = WSManager.CreateWSByName("worksheet_3C2");

            // Passing -1 asks for activities not tied to a land type. A non-empty result means the
            // data was entered for all land types together, so it goes on the category row itself.
            // Otherwise one row per land type is built.
            IList<Activity> l = ((ILandTypeActivities)iWS).GetActivityList4LandType(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode, -1);

            // Check whether this Ipcc category is GHG for all land types (Worksheet A)
            // or GHG separated to land types (Worksheet B).
            // If Ipcc Category is the Worksheet V fill corresponding row.
            if (l != null && l.Count > 0) // Worksheet A
            {
                // Fill activities
                foreach (Activity a in l)
                {
                    activity2Row(a, dr);
                }

                // Fill emissions
                Managers.MngGas.LoopAndExecute("IpccCodeWS", (Gas gas) =>
                {
                    // em is reassigned for each gas returned by the loop, and categorize sums it
                    // into the same row.
                    em = ((ILandTypeEmissions)iWS).ComputeEmissions4LandType(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList { ipccCategory.IpccCode }, gas.Id, -1);
                    categorize(em, dr);
                }, new IpccWsIndex(ipccCategory.IpccCode, "worksheet_3C2"));
            }
            else  // Worksheet B
            {
                // Get all the land types to create the general sections.
                foreach (LandType landType in Managers.MngLandType.GetItems())
                {
                    dr = DataTable.NewRow();
                    // The land-type name is indented by padding. The code
                    // "<ipccCode>.<landTypeId>" identifies the row.
                    dr["category"] = landType.ToString().PadLeft(landType.ToString().Length + padding);   // the codes are stored in a hiden column.
                    dr["aggregated"] = false;
                    dr["ipcc_level"] = ipccCategory.IpccLevel + 1;
                    dr["ipcc_code"] = string.Format("{0}.{1}", ipccCategory.IpccCode, landType.Id);

                    // Add new row to data table.
                    DataTable.Rows.Add(dr);

                    // Now fill-in all activities in the goup.
                    foreach (Activity a in ((ILandTypeActivities)iWS).GetActivityList4LandType(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode, landType.Id))
                    {
                        if (a != null)
                        {
                            activity2Row(a, dr);
                        }
                    }

                    // Land types without an activity show 0 instead of an empty cell. This runs
                    // after the activities, so a notation key already stored is kept.
                    if (dr["amount_limestone"] == DBNull.Value)
                        dr["amount_limestone"] = 0;
                    
                    if (dr["amount_dolomite"] == DBNull.Value)
                        dr["amount_dolomite"] = 0;
                    
                    if (dr["amount_total"] == DBNull.Value)
                        dr["amount_total"] = 0;
                    

                    // Fill emissions
                    Managers.MngGas.LoopAndExecute("IpccCodeWS", (Gas gas) =>
                    {
                        // The land-type id replaces -1, so the emissions are computed per land
                        // type and land on that land type's row.
                        em = ((ILandTypeEmissions)iWS).ComputeEmissions4LandType(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList { ipccCategory.IpccCode }, gas.Id, landType.Id);
                        categorize(em, dr);
                    }, new IpccWsIndex(ipccCategory.IpccCode, "worksheet_3C2"));
                }   // foreach (LandType landType in Managers.MngLandType.GetItems())
            }   // else of check if it is Worksheet A or B for this Ipcc Code
        }

        /// <summary>
        /// Converts an activity to a row item for the requested worksheet
        /// </summary>
        /// <param name="activity">The actvity being converted, where a specific description means a specific column to fill</param>
        /// <param name="row">The row item, whith which the activity is to be paird with</param>
        private void activity2Row(Activity activity, DataRow row)
        {
            switch (activity.Description)
            {
                case "Limestone":
                    // When the activity carries a notation key, the key object is stored in place
                    // of the number.
                    if (activity.NotationKey.NotationKeyAbbreviation != string.Empty)
                        row["amount_limestone"] = activity.NotationKey;
                    else
                        row["amount_limestone"] = activity.Value;
                    break;
                case "Dolomite":
                    if (activity.NotationKey.NotationKeyAbbreviation != string.Empty)
                        row["amount_dolomite"] = activity.NotationKey;
                    else
                        row["amount_dolomite"] = activity.Value;
                    break;
                default:
                    break;
            }

            // The total adds every activity's value, including activities whose description is
            // neither Limestone nor Dolomite and those shown with a notation key.
            row["amount_total"] = ((row["amount_total"]) != DBNull.Value ? Convert.ToDouble(row["amount_total"]) : 0.0) + activity.Value;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="emValue"></param>
        /// <param name="dr"></param>
        private void categorize(Emission emValue, DataRow dr)
        {
            NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
            NotationKey nkBlank = Managers.MngNK.GetItem("Abbr", string.Empty);

            switch (emValue.Gas.Id)
            {
                case 1: // CO2
                    // The cast assumes the column holds doubles. Other gases are ignored here.
                    dr["em_co2"] = ((dr["em_co2"] == DBNull.Value) ? 0.0 : (double)dr["em_co2"]) + emValue.ToGg().Value;
                    this.setNK(emValue, dr, "e_nk_co2");
                    break;
                default:
                    break;
            }
        }

        private void setNK(Emission em, DataRow dr, string nkColumn)
        {
            NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
            NotationKey nkBlank = Managers.MngNK.GetItem("Abbr", string.Empty);

            // The first emission sets the key. It stays NE only when both the stored key and the
            // incoming key are NE; any other combination leaves the blank key's abbreviation.
            if (dr[nkColumn] == DBNull.Value)
            {
                dr[nkColumn] = em.NotationKey.NotationKeyAbbreviation;
            }
            else if (em.NotationKey == nkNE && (string)dr[nkColumn] == nkNE.NotationKeyAbbreviation)
            {
                dr[nkColumn] = nkNE.NotationKeyAbbreviation;
            }
            else
            {
                dr[nkColumn] = nkBlank.NotationKeyAbbreviation;
            }
        }

        #endregion
    }
}
