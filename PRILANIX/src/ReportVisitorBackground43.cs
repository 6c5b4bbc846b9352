/*
 * Adds special report rows for the 4.A category only: an information heading, a long-term carbon
 * storage heading, and two rows whose column c holds year-over-year changes in stored carbon. The
 * rows get synthetic ipcc codes of the form 4.A.<suffix> and are appended in a fixed order as soon
 * as 4.A is visited, before any worksheet is examined. Values come from the worksheet named
 * worksheet_4A_calc, which yields stored carbon per waste component keyed by year. Each change is
 * the sum for the current inventory year minus the sum for the year before. Visiting any other
 * category leaves the table untouched.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PRILANIX.Code_Lists.Common;

namespace PRILANIX {
    public class ReportVisitorBackground43 : IVisitor {
        /// <summary>
        /// Suffixes appended to the category code to form synthetic ipcc codes. CODE_CHANGE_TOTAL
        /// begins with an underscore, which gives 4.A._change_total.
        /// </summary>
        private const string CODE_INFO = "info";
        private const string CODE_LONG_TERM = "long";
        private const string CODE_CHANGE_TOTAL = "_change_total";
        private const string CODE_CHANGE = "change";

        private Dictionary<string, DataRow> dictRows;
        public DataTable DataTable {
            get;
            private set;
        }
        /// <summary>
        /// Shared state supplying the current inventory year and the country whose code selects the
        /// waste parameters.
        /// </summary>
        SharedItems shrItems = SharedItems.Instance;

        public ReportVisitorBackground43(System.Data.DataTable dataTable) {
            this.DataTable = dataTable;
            dictRows = new Dictionary<string, DataRow>();
        }

        /// <summary>
        /// Joins the code and the suffix with a dot, so 4.A and info give 4.A.info.
        /// </summary>
        private string ipcc2customIpcc(string ipccCode, string customCode) {
            return string.Format("{0}.{1}", ipccCode, customCode);
        }

        /// <summary>
        /// The info row keeps the category's own level; the three rows added after it sit two
        /// levels deeper.
        /// </summary>
        private void addInfoRow(System.Data.DataTable table, int ipccLevel, string ipccCode) {
            DataRow infoRow = table.NewRow();
            infoRow["category"] = "Information Items (2)";
            infoRow["aggregated"] = false;
            infoRow["ipcc_level"] = ipccLevel;
            infoRow["ipcc_code"] = ipcc2customIpcc(ipccCode, CODE_INFO);
            table.Rows.Add(infoRow);
        }
        private void addLongTermStorageCRow(System.Data.DataTable table, int ipccLevel, string ipccCode) {
            DataRow longTerm = table.NewRow();
            longTerm["category"] = "Long-term storage of carbon in waste disposal sites";
            longTerm["aggregated"] = false;
            longTerm["ipcc_level"] = ipccLevel + 2;
            longTerm["ipcc_code"] = ipcc2customIpcc(ipccCode, CODE_LONG_TERM);
            table.Rows.Add(longTerm);
        }
        /// <summary>
        /// Returns the row so Visit can write its c value once the worksheet data has been read.
        /// </summary>
        private DataRow addAnnualChangeInTotalRow(System.Data.DataTable table, int ipccLevel, string ipccCode) {
            DataRow longTermYearSumRow = table.NewRow();
            longTermYearSumRow["category"] = "     Annual change in total long-term storage of carbon stored";
            longTermYearSumRow["aggregated"] = false;
            longTermYearSumRow["ipcc_level"] = ipccLevel + 2;
            longTermYearSumRow["ipcc_code"] = ipcc2customIpcc(ipccCode, CODE_CHANGE_TOTAL);
            table.Rows.Add(longTermYearSumRow);
            return longTermYearSumRow;
        }
        /// <summary>
        /// Works like the total row but for the HWP change row, and is also returned so Visit can
        /// fill it.
        /// </summary>
        private DataRow addAnnualChangeRow(System.Data.DataTable table, int ipccLevel, string ipccCode) {
            DataRow longTermSumRow = table.NewRow();
            longTermSumRow["category"] = "     Annual change in long-term storage of carbon in HWP waste (3)";
            longTermSumRow["aggregated"] = false;
            longTermSumRow["ipcc_level"] = ipccLevel + 2;
            longTermSumRow["ipcc_code"] = ipcc2customIpcc(ipccCode, CODE_CHANGE);
            table.Rows.Add(longTermSumRow);
            return longTermSumRow;
        }

        /// <summary>
        /// Adds the value stored for year to sum, or returns sum unchanged when the year is absent.
        /// With {2010: 3.5} and sum 1, year 2010 gives 4.5 and year 2011 gives 1.
        /// </summary>
        public double Add(IDictionary<short, double> source, short year, double sum) {
            if (source.ContainsKey(year))
                return sum + source[year];
            else
                return sum;
        }

        /// <summary>
        /// The four rows are added whether or not a matching worksheet follows, so their c cells
        /// stay empty when none is found.
        /// </summary>
        public void Visit(IpccCategory ipccCategory) {
            if (ipccCategory.IpccCode != "4.A")
                return;
            addInfoRow(this.DataTable, ipccCategory.IpccLevel, ipccCategory.IpccCode);
            addLongTermStorageCRow(this.DataTable, ipccCategory.IpccLevel, ipccCategory.IpccCode);
            DataRow annualChangeInTotalRow = addAnnualChangeInTotalRow(this.DataTable, ipccCategory.IpccLevel, ipccCategory.IpccCode);
            DataRow annualChangeRow = addAnnualChangeRow(this.DataTable, ipccCategory.IpccLevel, ipccCategory.IpccCode);

            IWorksheet iWS = null;
            foreach (string iws in ipccCategory.Worksheets) {
                iWS = WSManager.CreateWSByName(iws);
                // Only a non-null worksheet named worksheet_4A_calc is processed; if several
                // matched, each later one would overwrite the c values.
                if (!(iWS != null && iws == "worksheet_4A_calc"))
                    continue;

                WasteParameters parameters = null;
                // A Data4WasteUC is created to reach its WasteParameterProvider, which returns the
                // waste parameters for the current country's code.
                Data4WasteUC wasteForm = new Data4WasteUC();
                parameters = wasteForm.WasteParameterProvider.GetWasteParameters(SharedItems.Instance.Country.Code);
                // The cast throws InvalidCastException if the worksheet created under that name is
                // not a ws4A_Calc.
                ws4A_Calc iwsTable = (ws4A_Calc)iWS;

                CodeListInitializerWaste cdli = new CodeListInitializerWaste();
                // The manager serves waste composition types built by CodeListInitializerWaste.
                // The item and component ids below pick the entries whose stored carbon is read.
                ICodeListManager<WasteCompositionType, int> mngWCT = new CodeListManager<WasteCompositionType, int>(cdli.WasteCompositionTypeInitializer);

                // Each dictionary maps a year to the stored carbon of one component under these
                // parameters; any year may be missing.
                IDictionary<short, double> valuesByComponent_DegradableOrganicCarbon = iwsTable.GetStoredCActivityDataForComponent(parameters, mngWCT.GetItem(1).GetComponentById(3));
                IDictionary<short, double> valuesByComponent_NonDegradableOrganicCarbon = iwsTable.GetStoredCActivityDataForComponent(parameters, mngWCT.GetItem(1).GetComponentById(5));
                IDictionary<short, double> valuesByComponent_CarbonFromHWP = iwsTable.GetStoredCActivityDataForComponent(parameters, mngWCT.GetItem(1).GetComponentById(1));
                IDictionary<short, double> valuesByComponent_CarbonFromOWP = iwsTable.GetStoredCActivityDataForComponent(parameters, mngWCT.GetItem(1).GetComponentById(4));
                IDictionary<short, double> valuesByComponent_CarbonFromISW = iwsTable.GetStoredCActivityDataForComponent(parameters, mngWCT.GetItem(1).GetComponentById(2));
                IDictionary<short, double> valuesByComponent_CarbonWoodProducts = iwsTable.GetStoredCActivityDataForComponent(parameters, mngWCT.GetItem(1).GetComponentById(6));
                IDictionary<short, double> WasteCompTypeOtherOrganicWaste = iwsTable.GetStoredCActivityDataForComponent(parameters, mngWCT.GetItem(3).GetComponentById(13));
                IDictionary<short, double> UncategorizedWasteCompTypeOrganicWaste = iwsTable.GetStoredCActivityDataForComponent(parameters, mngWCT.GetItem(2).GetComponentById(12));
                // Sums all eight components for the current inventory year, counting a missing
                // year as 0.
                double activeRow = 0;
                activeRow += (valuesByComponent_DegradableOrganicCarbon.ContainsKey(this.shrItems.CurrentInventory.Year) ? valuesByComponent_DegradableOrganicCarbon[this.shrItems.CurrentInventory.Year] : 0);
                activeRow += (valuesByComponent_NonDegradableOrganicCarbon.ContainsKey(this.shrItems.CurrentInventory.Year) ? valuesByComponent_NonDegradableOrganicCarbon[this.shrItems.CurrentInventory.Year] : 0);
                activeRow += (valuesByComponent_CarbonFromHWP.ContainsKey(this.shrItems.CurrentInventory.Year) ? valuesByComponent_CarbonFromHWP[this.shrItems.CurrentInventory.Year] : 0);
                activeRow += (valuesByComponent_CarbonFromOWP.ContainsKey(this.shrItems.CurrentInventory.Year) ? valuesByComponent_CarbonFromOWP[this.shrItems.CurrentInventory.Year] : 0);
                activeRow += (valuesByComponent_CarbonFromISW.ContainsKey(this.shrItems.CurrentInventory.Year) ? valuesByComponent_CarbonFromISW[this.shrItems.CurrentInventory.Year] : 0);
                activeRow += (valuesByComponent_CarbonWoodProducts.ContainsKey(this.shrItems.CurrentInventory.Year) ? valuesByComponent_CarbonWoodProducts[this.shrItems.CurrentInventory.Year] : 0);
                activeRow += (WasteCompTypeOtherOrganicWaste.ContainsKey(this.shrItems.CurrentInventory.Year) ? WasteCompTypeOtherOrganicWaste[this.shrItems.CurrentInventory.Year] : 0);
                activeRow += (UncategorizedWasteCompTypeOrganicWaste.ContainsKey(this.shrItems.CurrentInventory.Year) ? UncategorizedWasteCompTypeOrganicWaste[this.shrItems.CurrentInventory.Year] : 0);
                // The previous year is one less than the inventory year, so 2015 gives 2014, and
                // the same eight components are summed for it.
                short previous4c_year = this.shrItems.CurrentInventory.Year;
                previous4c_year--;
                double previousRow = 0;
                previousRow += (valuesByComponent_DegradableOrganicCarbon.ContainsKey(previous4c_year) ? valuesByComponent_DegradableOrganicCarbon[previous4c_year] : 0);
                previousRow += (valuesByComponent_NonDegradableOrganicCarbon.ContainsKey(previous4c_year) ? valuesByComponent_NonDegradableOrganicCarbon[previous4c_year] : 0);
                previousRow += (valuesByComponent_CarbonFromHWP.ContainsKey(previous4c_year) ? valuesByComponent_CarbonFromHWP[previous4c_year] : 0);
                previousRow += (valuesByComponent_CarbonFromOWP.ContainsKey(previous4c_year) ? valuesByComponent_CarbonFromOWP[previous4c_year] : 0);
                previousRow += (valuesByComponent_CarbonFromISW.ContainsKey(previous4c_year) ? valuesByComponent_CarbonFromISW[previous4c_year] : 0);
                previousRow += (valuesByComponent_CarbonWoodProducts.ContainsKey(previous4c_year) ? valuesByComponent_CarbonWoodProducts[previous4c_year] : 0);
                previousRow += (WasteCompTypeOtherOrganicWaste.ContainsKey(previous4c_year) ? WasteCompTypeOtherOrganicWaste[previous4c_year] : 0);
                previousRow += (UncategorizedWasteCompTypeOrganicWaste.ContainsKey(previous4c_year) ? UncategorizedWasteCompTypeOrganicWaste[previous4c_year] : 0);
                // For example, 120 now and 100 the year before give 20. A component present in
                // only one of the two years enters the difference in full.
                annualChangeInTotalRow["c"] = activeRow - previousRow;


                // This change uses only the CarbonFromOWP, NonDegradableOrganicCarbon and
                // CarbonFromHWP dictionaries. For example, 10+5+3 now and 8+5+2 before give 18-15
                // = 3.
                double activeRow6 = 0;
                activeRow6 += (valuesByComponent_CarbonFromOWP.ContainsKey(this.shrItems.CurrentInventory.Year) ? valuesByComponent_CarbonFromOWP[this.shrItems.CurrentInventory.Year] : 0);
                activeRow6 += (valuesByComponent_NonDegradableOrganicCarbon.ContainsKey(this.shrItems.CurrentInventory.Year) ? valuesByComponent_NonDegradableOrganicCarbon[this.shrItems.CurrentInventory.Year] : 0);
                activeRow6 += (valuesByComponent_CarbonFromHWP.ContainsKey(this.shrItems.CurrentInventory.Year) ? valuesByComponent_CarbonFromHWP[this.shrItems.CurrentInventory.Year] : 0);

                double previousRow6 = 0;
                previousRow6 += (valuesByComponent_CarbonFromOWP.ContainsKey(previous4c_year) ? valuesByComponent_CarbonFromOWP[previous4c_year] : 0);
                previousRow6 += (valuesByComponent_NonDegradableOrganicCarbon.ContainsKey(previous4c_year) ? valuesByComponent_NonDegradableOrganicCarbon[previous4c_year] : 0);
                previousRow6 += (valuesByComponent_CarbonFromHWP.ContainsKey(previous4c_year) ? valuesByComponent_CarbonFromHWP[previous4c_year] : 0);
                annualChangeRow["c"] = activeRow6 - previousRow6;
            }
        }

        /// <summary>
        /// Adds Gg emissions for gas ids 1 to 3 into em_co2, em_ch4 or em_n2o, treating DBNull as
        /// 0, then merges the notation key into the matching e_nk_ column. Other gases are ignored.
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
        /// An empty cell takes the first key's abbreviation. Afterwards NE is kept only when both
        /// the stored and the new key are NE; any other mix writes the abbreviation of the key
        /// found under an empty abbreviation.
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
