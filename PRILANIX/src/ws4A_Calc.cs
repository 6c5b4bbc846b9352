/*
 * Builds a yearly methane-generation worksheet for one waste composition component. A SQL query
 * joins the deposit, activity, industrial and MCF tables for the current country, and each year it
 * returns becomes a row. The decomposable, not reacted, decomposed, accumulated and CH4 generated
 * values of each row come from the component's MethaneCalcParams and from the accumulated value of
 * an earlier row. Each FillWorksheetData call replaces the CalcParams field, and every calculation
 * helper reads it, so the helpers and RecalculateRows always work with the component that was
 * filled last. The summary methods fill a table per component and turn its rows into year-keyed
 * dictionaries of methane or stored carbon, and the worksheet_4A_calc_base rows are exported to
 * XML, inserted back from XML and deleted per country.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using PRILANIX.Code_Lists.Common;

namespace PRILANIX
{
    /// <summary>
    /// Most overrides of the worksheet base class do nothing here; the real work is the public
    /// FillWorksheetData overload and the per-year calculation helpers it drives.
    /// </summary>
    class ws4A_Calc : AWorksheetExt
    {
        /// <summary>
        /// Assigned only in the public FillWorksheetData, so that method must run before any
        /// calculation helper, RecalculateRows or the stored-carbon methods read it, or the field
        /// is still null.
        /// </summary>
        private MethaneCalcParams CalcParams;

        public ws4A_Calc(String worksheetName, String xmlElementName) : base(worksheetName, xmlElementName)
        {
        }

        protected override void InitializeInventoryWorksheetData(Inventory inventory) // section 3.1 +
        {
            // nothing to do, just a stub
        }
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            // nothing to do, just a stub
        }
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            // nothing to do, just a stub
        }
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // nothing to do, just a stub
        }

        /// <summary>
        /// Rows and columns are both cleared, so the same table can be reused for another
        /// component; GetTotalMethaneGeneratedList relies on this when it loops over components
        /// with one table.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn colYear = null, colDeposited = null, colMcf = null, colDecomposable = null, colNotReacted = null, 
                colDecomposedYear = null, colAccumulated = null, colDecomposed = null, colGenerated = null; 

            // Year is stored as Int16, which is why every reader of this table casts row["year"]
            // to short; changing the type would make those casts throw.
            colYear = new DataColumn("year", System.Type.GetType("System.Int16"));
            ipccDataTable.Columns.Add(colYear);

            // The query fills only year, deposited and mcf; the six columns after mcf are filled
            // by handleCalculatedCells.
            colDeposited = new DataColumn("deposited", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(colDeposited);

            colMcf = new DataColumn("mcf", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(colMcf);

            colDecomposable = new DataColumn("decomposable", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(colDecomposable);

            colNotReacted = new DataColumn("not_reacted", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(colNotReacted);

            colDecomposedYear = new DataColumn("decomposed_year", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(colDecomposedYear);

            colAccumulated = new DataColumn("accumulated", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(colAccumulated);

            colDecomposed = new DataColumn("decomposed", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(colDecomposed);

            colGenerated = new DataColumn("ch4_generated", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(colGenerated);
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable) // section 4.1
        {
            // this is a filler that will never be called directly 
        }

        /// <summary>
        /// Replaces CalcParams for the given component, chooses a deposited expression from the
        /// activity-data mode and component id, adds a weighted MCF expression, and runs one query
        /// over the current country's years in ascending order. Each row is added to the table
        /// before its calculated cells are computed, so the row can find its predecessors by index.
        /// </summary>
        public void FillWorksheetData(IpccDataTable ipccDataTable, WasteParameters wasteParams, WasteCompositionComponent component)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            string strSQL = "";
            CalcParams = new MethaneCalcParams(wasteParams, component);

            // Only rows are cleared here, so the caller must already have run
            // InitializeIpccDataTable to create the columns.
            ipccDataTable.Clear();

            //this query handles three group of columns: mcf, deposited, result data
            //data table column names and formulas are combined in one statement, for example: population as deposited
            string deposited = "";

            // ActivityData 0 derives the deposited amount from population-based inputs; any other
            // value reads the amount from the deposit or total columns directly.
            if (wasteParams.ActivityData == 0)
            {
                //extracted from WASTE_Method1_2006_IPCC.xls
                switch (component.Id)
                {
                    case 1:
                        // Percentages are stored as 0 to 100 and divided by 100: for example
                        // population 1,000,000, waste_per_capita 0.3, perc_to_swds 80 and paper 20
                        // give 1,000,000 × 0.3 × 0.8 × 0.2 = 48,000.
                        deposited = "(ad.population * ad.waste_per_capita * (ad.perc_to_swds/100) * (ad.paper/100)) as deposited";
                        break;
                    case 2:
                        deposited = "(ad.population * ad.waste_per_capita * (ad.perc_to_swds/100) * (ad.textile/100)) as deposited";
                        break;
                    case 3:
                        deposited = "(ad.population * ad.waste_per_capita * (ad.perc_to_swds/100) * (ad.food/100)) as deposited";
                        break;
                    case 4:
                        deposited = "(ad.population * ad.waste_per_capita * (ad.perc_to_swds/100) * (ad.wood/100)) as deposited";
                        break;
                    case 5:
                        deposited = "(ad.population * ad.waste_per_capita * (ad.perc_to_swds/100) * (ad.garden/100)) as deposited";
                        break;
                    case 6:
                        deposited = "(ad.population * ad.waste_per_capita * (ad.perc_to_swds/100) * (ad.nappies/100)) as deposited";
                        break;
                    case 12: // industry subtotal
                        // The industrial amount is gdp times waste_gen_rate times the SWDS share,
                        // with no composition fraction, because industry is treated as a single
                        // subtotal.
                        deposited = "(ind.gdp * ind.waste_gen_rate * (ind.perc_to_swds/100)) as deposited";
                        break;
                    case 13: // SLUDGE not in MSW table
                        deposited = "(deposit.sludge) as deposited";
                        break;
                    case 17: // MSW subtotal - only inert is not in deposit table
                        deposited = "(ad.population * ad.waste_per_capita * (ad.perc_to_swds/100)) as deposited";
                        break;
                }
            }
            else
            {
                // Only component ids 1 to 6, 12, 13 and 17 get a deposited expression in either
                // branch.
                switch (component.Id)
                {
                    case 1:
                        deposited = "deposit.paper as deposited";
                        break;
                    case 2:
                        deposited = "deposit.textile as deposited";
                        break;
                    case 3:
                        deposited = "deposit.food as deposited";
                        break;
                    case 4:
                        deposited = "deposit.wood as deposited";
                        break;
                    case 5:
                        deposited = "deposit.garden as deposited";
                        break;
                    case 6:
                        deposited = "deposit.nappies as deposited";
                        break;
                    case 12: // industry subtotal
                        deposited = "(ind.total_industrial * (ind.perc_to_swds/100)) as deposited";
                        break;
                    case 13: // SLUDGE not in MSW table
                        deposited = "deposit.sludge as deposited";
                        break;
                    case 17: // MSW subtotal - only inert is not in deposit table
                        // Without bulk MSW data the subtotal is the sum of the seven composition
                        // columns, each null counted as 0 so that one missing column does not null
                        // the whole sum.
                        if (wasteParams.BulkMSW == 0)
                        {
                            deposited = @"( IIF(ISNULL(deposit.food), 0, deposit.food) + 
	                                           IIF(ISNULL(deposit.garden), 0, deposit.garden) + 
	                                           IIF(ISNULL(deposit.paper), 0, deposit.paper) + 
	                                           IIF(ISNULL(deposit.wood), 0, deposit.wood) + 
	                                           IIF(ISNULL(deposit.textile), 0, deposit.textile) + 
	                                           IIF(ISNULL(deposit.nappies), 0, deposit.nappies) + 
        	                                   IIF(ISNULL(deposit.inert), 0, deposit.inert) ) AS deposited";

                            // NOTE: they include IIF( , 0, colDeposita) for each column (paper, wood, food, textile, garden, nappies, inert)
                        }
                        else
                        {
                            // With bulk MSW data the subtotal is the single total_msw figure
                            // scaled by the SWDS percentage.
                            deposited = "(ad.total_msw * (ad.perc_to_swds/100)) as deposited";
                        }
                        break;
                }
            }

            //extracted from WASTE_Method1_2006_IPCC.xls            
            string mcf = "(IIf(IsNull(mcfbase.swds1_mcf * mcf.swds1_dist/100), 0, mcfbase.swds1_mcf * mcf.swds1_dist/100) + ";
            mcf += "IIf(IsNull(mcfbase.swds2_mcf * mcf.swds2_dist/100), 0, mcfbase.swds2_mcf * mcf.swds2_dist/100) + ";
            mcf += "IIf(IsNull(mcfbase.swds3_mcf * mcf.swds3_dist/100), 0, mcfbase.swds3_mcf * mcf.swds3_dist/100) + ";
            mcf += "IIf(IsNull(mcfbase.swds4_mcf * mcf.swds4_dist/100), 0, mcfbase.swds4_mcf * mcf.swds4_dist/100) + ";
            mcf += "IIf(IsNull(mcfbase.swds5_mcf * mcf.swds5_dist/100), 0, mcfbase.swds5_mcf * mcf.swds5_dist/100)) as mcf";

            //query from WASTE_Method1_2006_IPCC.xls (not all queries are included - only those used for calculation)
            strSQL = "SELECT mcf.w_year, " + deposited + ", " + mcf + " ";
            strSQL += "FROM worksheet_4a_mcf_base mcfbase, worksheet_4A_mcf mcf, ";
            strSQL += "worksheet_4A_deposit deposit, worksheet_4A_msw ad, worksheet_4A_industrial ind ";
            strSQL += "WHERE ";
            strSQL += "mcfbase.country_code = mcf.country_code AND ";
            // Industrial components take their MCF base and distribution rows from composition
            // type 1 instead of their own type id 3.
            if (component.WasteCompositionType.Id == 3) // if industry
            {
                // specifically get paper values * w1
                strSQL += "mcfbase.w_composition_type_id = 1 AND "; // paper and food 
            }
            else
            {
                strSQL += "mcfbase.w_composition_type_id = " + component.WasteCompositionType.Id.ToString() + " AND ";
            }
            // The joins line up the MCF, deposit, MSW activity and industrial tables on country
            // and year, so a year is returned only if it is present in all of them for the current
            // country.
            strSQL += "mcf.country_code = deposit.country_code AND ";
            strSQL += "mcf.w_composition_type_id = mcfbase.w_composition_type_id AND ";
            strSQL += "mcf.w_year = deposit.w_year AND ";
            strSQL += "deposit.country_code = ad.country_code AND ";
            strSQL += "deposit.w_year = ad.w_year AND ";
            strSQL += "ind.w_year = ad.w_year AND ";
            strSQL += "ind.country_code = ad.country_code AND ";
            strSQL += "ad.country_code = '" + EscapeSqlString(ShrItems.Country.Code) + @"' ";
            // Ascending year order is required, because getPreviousDDOCmAccumulated reads the
            // accumulated value of earlier rows by position.
            strSQL += "ORDER BY mcf.w_year";

            cmd.CommandText = strSQL;

            //initialize calculated cells
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // The row is added before handleCalculatedCells, because Rows.IndexOf returns -1
                // for a row that is not in the table, and the previous-accumulated lookup would
                // then always fall back to 0.
                DataRow row = ipccDataTable.NewRow();
                row["year"] = rd["w_year"];
                row["deposited"] = rd["deposited"];
                row["mcf"] = rd["mcf"];
                ipccDataTable.Rows.Add(row);

                handleCalculatedCells(row, ipccDataTable);
            });

            // need to fill imported cell inside the data table for every row. don't think there's a better way to do this
            FillWorksheetRemark(ipccDataTable);

            // Marks all filled and calculated rows as unchanged, so the table does not report them
            // as pending additions.
            ipccDataTable.AcceptChanges();
        }

        protected override void AddRow(DataRow row) // section 4.2
        {
            // nothing to do, just a stub
        }
        protected override void ModifyRow(DataRow row) // section 4.3
        {
            // nothing to do, just a stub
        }
        protected override void DeleteRow(DataRow row) // section 4.4
        {
            // nothing to do, just a stub
        }

        public override void InitializeEFTable(IpccEfTable efTable) // section 5.1 +
        {
            // nothing to do, just a stub
        }
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param) // section 5.2   
        {
            // nothing to do, just a stub
        }
        /// <summary>
        /// Returns a zero emission in Gg for the requested gas, whatever the year and codes are.
        /// </summary>
        public override Emission ComputeEmissions(Int16 inventoryYear, ArrayList ipccCodeList, Int16 gasId) // section 7.0
        {
            // nothing to do, just a stub.
            return new Emission(gasId, 0, "Gg");
        }
        /// <summary>
        /// Callers get null, not an empty list.
        /// </summary>
        public override IList<Activity> GetActivityList(Int16 inventoryYear, String ipccCode)
        {
            return null;
        }
        /// <summary>
        /// Writes one record containing a worksheet4ACalc element with ipccCode 4.A and one
        /// worksheet4ACalcBase child for each worksheet_4A_calc_base row of the current country.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode) // section 9.4
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL;

            XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
            XmlElement xmlWorksheet = xmlRootElement.OwnerDocument.CreateElement("worksheet4ACalc");
            XmlElement xmlData = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
            xmlData.InnerText = "4.A";
            xmlWorksheet.AppendChild(xmlData);          
 
            // worksheet_4A_calc_base
            strSQL = "SELECT country_code, component_id, process_start ";
            strSQL += "FROM worksheet_4A_calc_base WHERE ";
            strSQL += "country_code = '" + EscapeSqlString(ShrItems.Country.Code) + "'";

            cmd.CommandText = strSQL;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {                
                XmlElement xmlBase = xmlRootElement.OwnerDocument.CreateElement("worksheet4ACalcBase");

                xmlData = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                xmlData.InnerText = rd["country_code"].ToString();
                xmlBase.AppendChild(xmlData);

                xmlData = xmlRootElement.OwnerDocument.CreateElement("componentId");
                xmlData.InnerText = rd["component_id"].ToString();
                xmlBase.AppendChild(xmlData);

                xmlData = xmlRootElement.OwnerDocument.CreateElement("processStart");
                // process_start is written in invariant culture, so SaveXmlRecord can read it back
                // with an invariant double.Parse.
                xmlData.InnerText = Utilities.ToCultureInvariantString(rd["process_start"]);
                xmlBase.AppendChild(xmlData);                

                xmlWorksheet.AppendChild(xmlBase);
            });            
           
            xmlRecordElement.AppendChild(xmlWorksheet);
            xmlRootElement.AppendChild(xmlRecordElement);
        }
        /// <summary>
        /// Inserts one worksheet_4A_calc_base row for each worksheet4ACalcBase element in the
        /// reader. The row always uses the current country code, not the country code in the XML.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String strSQL = String.Empty;
            
            // componentId and processStart are declared in the loop header, so they keep their
            // values across records. A record missing either child reuses the previous record's
            // value, and on the first record an empty string makes int.Parse or double.Parse throw
            // FormatException.
            for (string componentId = "", processStart = ""; xmlRecord.Read(); )
            {
                if (xmlRecord.NodeType != XmlNodeType.Element || xmlRecord.LocalName != "worksheet4ACalcBase") continue;                

                // ReadSubtree limits the inner loop to the children of this one element, so the
                // outer reader continues after it.
                XmlReader xmlBase = xmlRecord.ReadSubtree();
                while (xmlBase.Read())
                {                    
                    if (xmlBase.NodeType != XmlNodeType.Element) continue;
                    switch (xmlBase.LocalName)
                    {
                        case "countryCode":
                            String.Concat("'", xmlBase.ReadString(), "'");
                            break;
                        case "componentId":
                            componentId = xmlBase.ReadString();
                            break;
                        case "processStart":
                            processStart = xmlBase.ReadString();
                            break;
                    }                   
                }

                strSQL = "INSERT INTO worksheet_4A_calc_base (country_code, component_id, process_start) VALUES (";
                // The numbers are parsed and re-formatted in invariant culture, so the SQL literal
                // always uses a dot as the decimal separator, and a non-numeric value throws
                // before any SQL runs.
                strSQL = strSQL + "'" + EscapeSqlString(ShrItems.Country.Code) + "', "
                    + int.Parse(componentId, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + ", "
                    + double.Parse(processStart, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + ")";
            
                cmd.CommandText = strSQL;
                CmdExecutor.executeNonQuery(cmd);
            }
            // reseting internal data table to get the latest capture table data
            ws4A_Results.ResetInternalDataTable();
        }
        /// <summary>
        /// Deletes every worksheet_4A_calc_base row of the current country, the same rows that
        /// FillXmlWorksheetData exports.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String strSQL = String.Empty;

            strSQL = "DELETE FROM worksheet_4A_calc_base WHERE country_code = '" + EscapeSqlString(ShrItems.Country.Code) + "'";

            cmd.CommandText = strSQL;
            CmdExecutor.executeNonQuery(cmd);
        }
        public override void AddEmissions(DataRow row, Int16 year, IpccAggList ipccAggList) // section 4.2.1
        {
        }
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, Int16 yearBase, Int16 yearT) // section "4D-5B-F Method 1 UA"
        // implemented on the _Results page code
        {
        }

        /// <summary>
        /// Returns 0 when deposited or mcf is null, and otherwise deposited × DOC × DOCf × mcf. For
        /// example 100 × 0.4 × 0.5 × 0.8 = 16.
        /// </summary>
        private double calculateDDOCmDecomposable(DataRow row, DataTable dataTable)
        {
            if (row["deposited"] == DBNull.Value || row["mcf"] == DBNull.Value)
                return 0;

            return (double) row["deposited"] * CalcParams.DOC * CalcParams.DOCf * (double) row["mcf"];
        }

        private double calculateDDOCmNotReacted(DataRow row, DataTable dataTable)
        {
            // The decomposable amount is recalculated on every call, not read from the row, so it
            // always reflects the current CalcParams.
            return calculateDDOCmDecomposable(row, dataTable) * CalcParams.exp2;
        }

        private double calculateDDOCmDecomposedYear(DataRow row, DataTable dataTable)
        {
            // The not reacted and decomposed-in-year parts split the decomposable amount by exp2
            // and 1 − exp2, so the two always add up to the decomposable value.
            return calculateDDOCmDecomposable(row, dataTable) * (1 - CalcParams.exp2);
        }

        private double calculateDDOCmAccumulated(DataRow row, DataTable dataTable)
        {
            // The accumulated value carries over: this year's not reacted part plus the earlier
            // accumulated value times exp1.
            return calculateDDOCmNotReacted(row, dataTable) + (getPreviousDDOCmAccumulated(row, dataTable) * CalcParams.exp1);
        }

        private double calculateDDOCmDecomposed(DataRow row, DataTable dataTable)
        {
            // Decomposed is this year's decomposed part plus the share 1 − exp1 of the earlier
            // accumulated value, the complement of what calculateDDOCmAccumulated carries forward.
            return calculateDDOCmDecomposedYear(row, dataTable) + (getPreviousDDOCmAccumulated(row, dataTable) * (1 - CalcParams.exp1));
        }

        private double calculateCH4Generated(DataRow row, DataTable dataTable)
        {
            // Converts the decomposed carbon to methane by the ratio 16/12 and scales it by
            // CH4Fraction. For example 3 × 16 / 12 × 0.5 = 2.
            return calculateDDOCmDecomposed(row, dataTable) * 16d / 12d * CalcParams.CH4Fraction;
        }

        // note: the reference to the accumulated previous value will actually vary depending on the delay time
        private double getPreviousDDOCmAccumulated(DataRow row, DataTable dataTable)
        {
            // Looks back one row, or two rows when CalcParams.DelayTime is greater than 6. For row
            // index 5 this reads row 4 with DelayTime 4 and row 3 with DelayTime 12.
            int rowIndex = dataTable.Rows.IndexOf(row) - 1;

            if (CalcParams.DelayTime > 6)
                rowIndex -= 1;

            // The first row, and the second row when the lookback is two, have no predecessor and
            // use 0.
            if (rowIndex < 0)
                return 0;

            if (dataTable.Rows[rowIndex]["accumulated"] != DBNull.Value)
                return (double)dataTable.Rows[rowIndex]["accumulated"];
            else
                return 0;
        }

        // calculated columns
        private void handleCalculatedCells(DataRow row, DataTable dataTable)
        {
            row["decomposable"] = calculateDDOCmDecomposable(row, dataTable);
            row["not_reacted"] = calculateDDOCmNotReacted(row, dataTable);
            row["decomposed_year"] = calculateDDOCmDecomposedYear(row, dataTable);
            row["accumulated"] = calculateDDOCmAccumulated(row, dataTable);
            row["decomposed"] = calculateDDOCmDecomposed(row, dataTable);
            row["ch4_generated"] = calculateCH4Generated(row, dataTable);
        }

        // during component process start change, or wasteComposition params save
        public void RecalculateRows(DataTable dataTable, int processStart)
        {
            CalcParams.ProcessStart = processStart;

            if (dataTable != null)
            {
                // recalculate rows
                foreach (DataRow row in dataTable.Rows)
                {
                    handleCalculatedCells(row, dataTable);
                }
            }
        }

        /// <summary>
        /// Gets the total from all activities. NOTE: Due to the dependencies between activities, 
        /// this should have the same result as pasting the data and using the total mcf from Results summary page.
        /// </summary>
        /// <param name="wasteParams"></param>
        /// <returns>Dictionary where year is the key and TotalSummaryGenerated is the value.</returns>
        public IDictionary<short, double> GetTotalMethaneGeneratedList(WasteParameters wasteParams)
        {
            // grab all rows from ALL activities that are selected
            CodeListInitializerWaste codeListInitializer = new CodeListInitializerWaste();
            // Loops over every waste composition type and its components, and adds each visible
            // component's yearly CH4 generated into one dictionary keyed by year.
            ICodeListManager<WasteCompositionType, int> wasteCompTypeCodeList = new CodeListManager<WasteCompositionType, int>(codeListInitializer.WasteCompositionTypeInitializer);
            IDictionary<short, double> tmgList = new Dictionary<short, double>();
            IpccDataTable dataTable = new IpccDataTable();

            // for each activity
            wasteCompTypeCodeList.LoopAndExecute(delegate(WasteCompositionType wct)
            {
                foreach (WasteCompositionComponent component in wct.Components)
                {
                    // if this is not visible then it will already be included in subtotal
                    if (component.Visible)
                    {
                        // with bulk MSW data, skip the MSW composition components other than the MSW subtotal
                        // without bulk MSW data, skip the MSW subtotal since its components are counted individually
                        if ((wasteParams.BulkMSW == 1 && component.WasteCompositionType.Id == 1 && component.Id != 17)||
                            (wasteParams.BulkMSW == 0 && component.Id == 17)) continue;

                        // One table is reused; InitializeIpccDataTable clears it and
                        // FillWorksheetData replaces CalcParams, so after the loop CalcParams
                        // holds the last component processed.
                        InitializeIpccDataTable(dataTable);
                        FillWorksheetData(dataTable, wasteParams, component);

                        foreach (DataRow row in dataTable.Rows)
                        {
                            // add mcf value found in first component found for this year to the array. else we need to add mcf value found here to the existing array index
                            if (!tmgList.ContainsKey((short)row["year"]))
                            {
                                // The first component seen for a year creates the entry and later
                                // ones add to it. For example 1.5 and then 2.0 for the same year
                                // give 3.5.
                                tmgList.Add((short)row["year"], (double)row["ch4_generated"]);
                            }
                            else // add on to the value in the existing array index
                            {
                                tmgList[(short)row["year"]] += (double)row["ch4_generated"];
                            }
                        }

                    } // end if component.Visible
                }
            });

            return tmgList;
        }

        /// <summary>
        /// Returns the CH4 generated per year for a single component. A duplicate year from the
        /// query would make Dictionary.Add throw ArgumentException.
        /// </summary>
        public IDictionary<short, double> GetComponentMethaneGeneratedList(WasteParameters wasteParams, WasteCompositionComponent component)
        {
            IDictionary<short, double> tmgList = new Dictionary<short, double>();
            IpccDataTable dataTable = new IpccDataTable();

            InitializeIpccDataTable(dataTable);
            FillWorksheetData(dataTable, wasteParams, component);

            foreach (DataRow row in dataTable.Rows)
            {
                tmgList.Add((short)row["year"], (double)row["ch4_generated"]);
            }

            return tmgList;
        }

        /// <summary>
        /// Stored carbon uses the share of degradable carbon that does not decompose: deposited ×
        /// DOC × (1 − DOCf) × mcf, or 0 when deposited or mcf is null. For example 100 × 0.4 × 0.5
        /// × 0.8 = 16.
        /// </summary>
        public IDictionary<short, double> GetStoredCActivityDataForComponent(WasteParameters wasteParams, WasteCompositionComponent component)
        {
            IDictionary<short, double> tmgList = new Dictionary<short, double>();
            IpccDataTable dataTable = new IpccDataTable();

            InitializeIpccDataTable(dataTable);
            FillWorksheetData(dataTable, wasteParams, component);

            double storedC;

            foreach (DataRow row in dataTable.Rows)
            {
                storedC = 0;

                if (row["deposited"] != DBNull.Value && row["mcf"] != DBNull.Value)
                    storedC = (double)row["deposited"] * CalcParams.DOC * (1 - CalcParams.DOCf) * (double)row["mcf"];

                tmgList.Add((short)row["year"], storedC);
            }

            return tmgList;
        }

        /// <summary>
        /// Rows and mcf come from the industry component, whose parameters FillWorksheetData puts
        /// in CalcParams. The separate parameters built for the paper component supply only DOC.
        /// </summary>
        public IDictionary<short, double> GetStoredCActivityDataForPaperIndustrySubtotal(WasteParameters wasteParams, WasteCompositionComponent industryComponent, WasteCompositionComponent paperComponent)
        {
            IDictionary<short, double> tmgList = new Dictionary<short, double>();
            IpccDataTable dataTable = new IpccDataTable();

            InitializeIpccDataTable(dataTable);
            FillWorksheetData(dataTable, wasteParams, industryComponent);

            // temporarily create a new paper params dictionary
            MethaneCalcParams paperCalcParams = new MethaneCalcParams(wasteParams, paperComponent); // get DOC
            double storedC;

            foreach (DataRow row in dataTable.Rows)
            {
                storedC = 0;

                //storedC = sis_paper * industrial_deposited * industry DOC * industry MCF
                if (row["deposited"] != DBNull.Value && row["mcf"] != DBNull.Value)
                    storedC = (double)row["deposited"] * wasteParams.PaperInIndustrialWaste * paperCalcParams.DOC * (1 - CalcParams.DOCf) * (double)row["mcf"];

                tmgList.Add((short)row["year"], storedC);
            }

            return tmgList;
        }

        /// <summary>
        /// Works like the paper variant, but with the wood component's DOC and
        /// WoodInIndustrialWaste; DOCf and mcf still come from the industry component.
        /// </summary>
        public IDictionary<short, double> GetStoredCActivityDataForWoodIndustrySubtotal(WasteParameters wasteParams, WasteCompositionComponent industryComponent, WasteCompositionComponent woodComponent)
        {
            IDictionary<short, double> tmgList = new Dictionary<short, double>();
            IpccDataTable dataTable = new IpccDataTable();

            InitializeIpccDataTable(dataTable);
            FillWorksheetData(dataTable, wasteParams, industryComponent);

            // temporarily create a new wood params dictionary
            MethaneCalcParams paperCalcParams = new MethaneCalcParams(wasteParams, woodComponent); // get DOC
            double storedC;

            foreach (DataRow row in dataTable.Rows)
            {
                storedC = 0;

                if (row["deposited"] != DBNull.Value && row["mcf"] != DBNull.Value)
                    storedC = (double)row["deposited"] * wasteParams.WoodInIndustrialWaste * paperCalcParams.DOC * (1 - CalcParams.DOCf) * (double)row["mcf"];

                tmgList.Add((short)row["year"], storedC);
            }

            return tmgList;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal, for example
        /// a'b becomes a''b; null is returned as null.
        /// </summary>
        private static string EscapeSqlString(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
