/*
 * Builds background-table rows for the categories coded "3.C.5" and "3.C.6", converting every
 * amount and emission to Gg before writing it. Visit always adds a header row. For 3.C.5, each
 * ws3C5_1 or ws3C5_2 worksheet adds a sub-row with a multi-line label, followed by land-type rows
 * whenever that worksheet returns no overall activity total. For 3.C.6, the values go straight
 * into the header row. em2emGg converts each emission to Gg, categorize sums the gas id 3 ones
 * into the N2O columns, and setNK merges their notation keys.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace PRILANIX
{

    //----------------------------------------------------------------------------
    /// <summary>
    /// Background report for categories 3.C.5 and 3.C.6, BACKGROUND_TABLES 3.8
    /// </summary>
    internal class ReportVisitorBackground38 : IVisitor
    {
        /// <summary>
        /// The target table; its columns must include those written here, such as amount, em_n2o
        /// and e_nk_n2o.
        /// </summary>
        public DataTable DataTable { get; private set; }
        public IList<string> listInitializedIpccCategories;
        private SharedItems shrItems = SharedItems.Instance;

        public ReportVisitorBackground38(DataTable dataTable) {
            this.DataTable = dataTable;

            this.listInitializedIpccCategories = new List<string>();
        }

        public void Visit(IpccCategory ipccCategory) {

            // create and config first data row
            DataRow dr = null;
            dr = DataTable.NewRow();

            dr["category"] = ipccCategory.GetFullNameWithPadding(1, true);
            // Only the 3.C.5 header is marked aggregated: it never receives values itself, whereas
            // the 3.C.6 header is filled directly below.
            if (ipccCategory.IpccCode == "3.C.5")
                dr["aggregated"] = true;
            else
                dr["aggregated"] = false;
            dr["ipcc_level"] = ipccCategory.IpccLevel;
            dr["ipcc_code"] = ipccCategory.IpccCode;
            DataTable.Rows.Add(dr);

            IWorksheet iWS = null;
            Emission em = null;
            AggregatedActivity activity_TOTAL = null;
            AggregatedActivity activity_TOTAL_Converted = null;
            int ipccLevelPadding = 10;

            // The padding is 10 plus the characters up to and including the first non-space one in
            // the code: "3.C.5" gives 11.
            for (int i = 0; i < ipccCategory.IpccCode.Length; i++) { ipccLevelPadding++; if (ipccCategory.IpccCode[i] != ' ') break; }

            string labelStr = String.Empty;

            Emission emGg = null;

            // Set to true as soon as a worksheet returns a total over all land types. It is reset
            // for each worksheet, so only that worksheet skips its land-type rows.
            bool flgEmptyActivities = false;
            foreach (string wsName in ipccCategory.Worksheets) {
                flgEmptyActivities = false;
                // A name for which CreateWSByName returns null is skipped.
                iWS = WSManager.CreateWSByName(wsName);
                if (iWS != null) {
                    // A category whose code is neither "3.C.5" nor "3.C.6" gets only the header
                    // row.
                    if (ipccCategory.IpccCode == "3.C.5") {
                        // Each 3.C.5 worksheet gets its own sub-row; the header row created above
                        // keeps no values.
                        dr = DataTable.NewRow();

                        if (iWS is ws3C5_1) {
                            // Each label line is padded separately, so all four lines start at the
                            // same indent inside the cell once joined with Environment.NewLine.
                            labelStr = string2leftPaddedString("From atmospheric deposition of N volatilized from managed soils from agricultural inputs of N (synthetic N fertilizers;", ipccLevelPadding);
                            labelStr += System.Environment.NewLine + string2leftPaddedString("organic N applied as fertilizer; urine and dung N deposited on pasture, range and paddock by grazing animals (2); N in", ipccLevelPadding);
                            labelStr += System.Environment.NewLine + string2leftPaddedString("crop residues (3); and N mineralization/immobilization associated with loss/gain of soil organic matter resulting from", ipccLevelPadding);
                            labelStr += System.Environment.NewLine + string2leftPaddedString("change of land use or management of mineral soils (3))", ipccLevelPadding);
                            dr["category"] = labelStr;
                            // aggregated starts true and is set to false below when a total is
                            // found, so it ends true exactly when land-type rows will follow this
                            // sub-row.
                            dr["aggregated"] = true;
                            dr["ipcc_level"] = ipccCategory.IpccLevel + 1;
                            dr["ipcc_code"] = String.Format("{0}.{1}", ipccCategory.IpccCode, 1);

                            // computing 
                            activity_TOTAL = Utilities.AggregateActivityList((iWS as ILandTypeActivities).GetActivityList4LandType(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode, -1));
                            if (activity_TOTAL != null) {
                                flgEmptyActivities = true;
                                dr["aggregated"] = false;
                                // The copy starts at 0.0 in Gg and carries the source's notation
                                // key; ValueUnitConvertor.Convert then writes the converted value
                                // into it, and that copy is what reaches the row.
                                activity_TOTAL_Converted = new AggregatedActivity(activity_TOTAL.Description, 0.0d, UnitManager.Instance.getUnitInstance("Gg"), activity_TOTAL.NotationKey); // convert to emisssion unit "Gg".
                                ValueUnitConvertor.Convert(activity_TOTAL, activity_TOTAL_Converted);
                                if (activity_TOTAL_Converted.NotationKey != string.Empty)
                                    dr["amount"] = activity_TOTAL_Converted.NotationKey;
                                else
                                    dr["amount"] = activity_TOTAL_Converted.Value;
                            }

                            // for management practice type
                            Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) { // nested loop
                                // Emissions for land type -1 go into this sub-row whether or not
                                // the activity total was found.
                                em = (iWS as ILandTypeEmissions).ComputeEmissions4LandType(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList() { ipccCategory.IpccCode }, gas.Id, -1);

                                // Converted to Gg before categorize adds it into the row.
                                emGg = em2emGg(em);

                                this.categorize(emGg, dr);

                            }, new IpccWsIndex(ipccCategory.IpccCode, wsName));

                        } else if (iWS is ws3C5_2) {
                            labelStr = string2leftPaddedString("From N leaching/runoff from managed soils (i.e. from synthetic N fertilizers; organic N applied as fertilizer; urine and dung", ipccLevelPadding);
                            labelStr += System.Environment.NewLine + string2leftPaddedString("N deposited on pasture, range and paddock by grazing animals (2); N in crop residues (3); and", ipccLevelPadding);
                            labelStr += System.Environment.NewLine + string2leftPaddedString("N mineralization/immobilization associated with loss/gain of soil organic matter resulting from change of land use or", ipccLevelPadding);
                            labelStr += System.Environment.NewLine + string2leftPaddedString("management of mineral soils (3))", ipccLevelPadding);

                            dr["category"] = labelStr;
                            dr["aggregated"] = true;
                            dr["ipcc_level"] = ipccCategory.IpccLevel + 1;
                            // Same steps as for ws3C5_1, with code suffix 2.
                            dr["ipcc_code"] = String.Format("{0}.{1}", ipccCategory.IpccCode, 2);

                            // computing 
                            activity_TOTAL = Utilities.AggregateActivityList((iWS as ILandTypeActivities).GetActivityList4LandType(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode, -1));
                            if (activity_TOTAL != null) {
                                flgEmptyActivities = true;
                                dr["aggregated"] = false;
                                activity_TOTAL_Converted = new AggregatedActivity(activity_TOTAL.Description, 0.0d, UnitManager.Instance.getUnitInstance("Gg"), activity_TOTAL.NotationKey); // convert to emisssion unit "Gg".
                                ValueUnitConvertor.Convert(activity_TOTAL, activity_TOTAL_Converted);
                                if (activity_TOTAL_Converted.NotationKey != string.Empty)
                                    dr["amount"] = activity_TOTAL_Converted.NotationKey;
                                else
                                    dr["amount"] = activity_TOTAL_Converted.Value;
                            }

                            // for management practice type
                            Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) { // nested loop
                                em = (iWS as ILandTypeEmissions).ComputeEmissions4LandType(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList() { ipccCategory.IpccCode }, gas.Id, -1);

                                emGg = em2emGg(em);

                                this.categorize(emGg, dr);

                            }, new IpccWsIndex(ipccCategory.IpccCode, wsName));
                        }

                        // The sub-row is added only after its label, amount and emissions are set.
                        DataTable.Rows.Add(dr);

                        // for cat. 3.C.5, down level management type with subtype(emission factor key)
                        if (!flgEmptyActivities) {
                            // for each management practice type
                            foreach (LandType landType in Managers.MngLandType.GetItems()) {

                                // create and config the row
                                dr = DataTable.NewRow();
                                // Land-type labels are indented 10 spaces deeper than the sub-row
                                // labels (21 spaces against 11), though ipcc_level is the same as
                                // the sub-row's.
                                dr["category"] = landType.ToString().PadLeft(landType.ToString().Length + ipccLevelPadding + 10);
                                dr["aggregated"] = false;
                                dr["ipcc_level"] = ipccCategory.IpccLevel + 1;
                                // The code joins the category code, the worksheet suffix and the
                                // land type id, so land type id 4 under ws3C5_1 gives "3.C.5.1.4".
                                if (iWS is ws3C5_1)
                                    dr["ipcc_code"] = String.Format("{0}.{1}.{2}", ipccCategory.IpccCode, 1, landType.Id);
                                else
                                    dr["ipcc_code"] = String.Format("{0}.{1}.{2}", ipccCategory.IpccCode, 2, landType.Id);

                                // Added before filling; a worksheet lacking ILandTypeActivities or
                                // ILandTypeEmissions leaves the matching cells DBNull.
                                DataTable.Rows.Add(dr);

                                // compute/acquire the amount of performed EPC (emission producing activity) per management practice
                                activity_TOTAL = null;

                                if (iWS is ILandTypeActivities) {
                                    activity_TOTAL = Utilities.AggregateActivityList((iWS as ILandTypeActivities).GetActivityList4LandType(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode, landType.Id));

                                    if (activity_TOTAL != null) {
                                        activity_TOTAL_Converted = new AggregatedActivity(activity_TOTAL.Description, 0.0d, UnitManager.Instance.getUnitInstance("Gg"), activity_TOTAL.NotationKey); // convert to emisssion unit "Gg".
                                        ValueUnitConvertor.Convert(activity_TOTAL, activity_TOTAL_Converted);
                                        if (activity_TOTAL_Converted.NotationKey != string.Empty)
                                            dr["amount"] = activity_TOTAL_Converted.NotationKey;
                                        else
                                            dr["amount"] = activity_TOTAL_Converted.Value;
                                    }
                                }
                                
                                // compute/acquire the emission per management practice type
                                if (iWS is ILandTypeEmissions) {

                                    Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) {
                                        // The delegate reads dr and landType, so the values go to
                                        // the row dr refers to when it runs.
                                        em = (iWS as ILandTypeEmissions).ComputeEmissions4LandType(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList() { ipccCategory.IpccCode }, gas.Id, landType.Id);

                                        emGg = em2emGg(em);

                                        this.categorize(emGg, dr);

                                    }, new IpccWsIndex(ipccCategory.IpccCode, wsName));
                                }

                            }
                        }

                    }
                    else if (ipccCategory.IpccCode == "3.C.6"){ // stand alone ws to display without down level units
                        // 3.C.6 adds no sub-rows: dr still refers to the header row, so every
                        // worksheet's amount and emissions are written there, with the emissions
                        // adding up through categorize.
                        activity_TOTAL = Utilities.AggregateActivityList(iWS.GetActivityList(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode));

                        if (activity_TOTAL != null) {
                            activity_TOTAL_Converted = new AggregatedActivity(activity_TOTAL.Description, 0.0d, UnitManager.Instance.getUnitInstance("Gg"), activity_TOTAL.NotationKey); // convert to emisssion unit "Gg".
                            ValueUnitConvertor.Convert(activity_TOTAL, activity_TOTAL_Converted);
                            if (activity_TOTAL_Converted.NotationKey != string.Empty)
                                dr["amount"] = activity_TOTAL_Converted.NotationKey;
                            else
                                dr["amount"] = activity_TOTAL_Converted.Value;
                        }

                        Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) { // nested loop

                            em = iWS.ComputeEmissions(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList() { ipccCategory.IpccCode }, gas.Id, true);
                            emGg = em2emGg(em);

                            this.categorize(emGg, dr);

                        }, new IpccWsIndex(ipccCategory.IpccCode, wsName));

                    }
                    
                }
            }

        }

        /// <summary>
        /// Returns a separate Emission in Gg with the same gas, notation key and Tag. Its value
        /// starts at 0.0 and is filled by ValueUnitConvertor.Convert from the given emission.
        /// </summary>
        private Emission em2emGg(Emission emission) {
            Emission emGg = new Emission(emission.Gas, 0.0d, UnitManager.Instance.getUnitInstance(Unit.UnitType.Gg), emission.NotationKey);
            emGg.Tag = emission.Tag;
            ValueUnitConvertor.Convert(emission, emGg); // convert to emisssion unit "Gg".
            return emGg;
        }
        /// <summary>
        /// used to pad on the left side of sting during inserting text into EXCEL cell; otherweise there is free space charater which is not allowed
        /// </summary>
        private string string2leftPaddedString(string input, int leftPadding) {
            // Prepends leftPadding spaces: padding 11 turns "abc" into 11 spaces followed by
            // "abc", and padding 0 returns the input unchanged.
            return "".PadLeft(leftPadding) + input;
        }

        /// <summary>
        /// Only gas id 3 is kept: its Gg value is summed into em_n2o, and its key is merged into
        /// e_nk_n2o. The cell counts as 0 while it is DBNull, so for 3.C.6 two worksheets giving
        /// 0.1 and 0.2 leave 0.3 on the header row.
        /// </summary>
        private void categorize(Emission emValue, DataRow dr) {
            NotationKey nkNE = null;
            NotationKey nkBlank = null;

            nkNE = Managers.MngNK.GetItem("Abbr", new object[] { "NE" });
            nkBlank = Managers.MngNK.GetItem("Abbr", new object[] { String.Empty });

            var grasID = emValue.Gas.Id;
            switch (grasID) {
                //Gg
                case 3:
                    dr["em_n2o"] = (dr["em_n2o"] == DBNull.Value ? 0.0d : (double)dr["em_n2o"]) + emValue.ToGg().Value;
                    setNK(emValue, dr, "e_nk_n2o");


                    break;
            }

        }

        /// <summary>
        /// Merges the notation keys of successive emissions for one row. The first emission's
        /// abbreviation is copied. Later, NE is kept only when both the cell and the incoming
        /// emission are NE, and every other case writes the blank key's abbreviation. NE, NE stays
        /// NE, while NE followed by another key, or a non-NE key repeated, becomes blank.
        /// </summary>
        private void setNK(Emission em, DataRow dr, string nkColumn) {
            NotationKey nkNE = null;
            NotationKey nkBlank = null;

            nkNE = Managers.MngNK.GetItem("Abbr", new object[] { "NE" });
            nkBlank = Managers.MngNK.GetItem("Abbr", new object[] { String.Empty });
            if (dr[nkColumn] == DBNull.Value)
                dr[nkColumn] = em.NotationKey.NotationKeyAbbreviation;
            else if (em.NotationKey == nkNE && (string)dr[nkColumn] == nkNE.NotationKeyAbbreviation)
                dr[nkColumn] = nkNE.NotationKeyAbbreviation;
            else
                dr[nkColumn] = nkBlank.NotationKeyAbbreviation;
        }
    }
}
