/*
 * Builds a year-by-year table of carbon stored and methane generated and emitted for garden, paper
 * and wood waste. InitializeIpccDataTable must run first, because the fill writes into the columns
 * it defines. The two-argument FillWorksheetData reads the country's starting year and adds one
 * row per year through ShrItems.YearEnd. It then copies per-year values from the 4A calc worksheet
 * into those rows, builds running carbon totals, and multiplies generated methane by yearly
 * factors from the 4A recovery worksheet. Almost every other override is empty or returns a
 * constant, so row edits, XML, EF and uncertainty hooks leave no trace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Xml;

using Infragistics.Win.UltraWinGrid;

using PRILANIX.Code_Lists.Common;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet of category 4A which shows the stored carbon and methane of garden, paper and wood waste per year
    /// </summary>
    internal class ws4A_HWP : AWorksheetExt
    {
        // names of fields / columns
        private const string RECORD_ID = "record_id";
        private const string ROW_TYPE = "row_type";
        private const string ROW_LABEL = "row_label";

        private const string YEAR = "year";
        private const string GARDEN_C = "garden_c";
        private const string PAPER_C = "paper_c";
        private const string WOOD_C = "wood_c";
        /// <summary>
        /// The _acc columns hold the running sum of the matching per-year carbon column, from the
        /// first row through the current one.
        /// </summary>
        private const string GARDEN_C_ACC = "garden_c_acc";
        private const string PAPER_C_ACC = "paper_c_acc";
        private const string WOOD_C_ACC = "wood_c_acc";
        /// <summary>
        /// The ch4_gen columns receive generated methane per year from the calc worksheet; the
        /// ch4_emi columns are derived from them by computeCH4Emitted.
        /// </summary>
        private const string GARDEN_CH4_GEN = "garden_ch4_gen";
        private const string PAPER_CH4_GEN = "paper_ch4_gen";
        private const string WOOD_CH4_GEN = "wood_ch4_gen";
        private const string GARDEN_CH4_EMI = "garden_ch4_emi";
        private const string PAPER_CH4_EMI = "paper_ch4_emi";
        private const string WOOD_CH4_EMI = "wood_ch4_emi";

        public ws4A_HWP(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// These inventory setup and copy hooks do nothing, so creating or copying an inventory
        /// leaves this worksheet's data untouched.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
        }

        /// <summary>
        /// Clear all rows in datastore and initialize columns
        /// </summary>
        /// <param name="ipccDataTable"></param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows are cleared and then the schema is dropped, so a repeated call rebuilds the
            // columns from scratch; adding a column name that already exists would throw
            // DuplicateNameException.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;
             
            // RECORD_ID has no default; the fill gives each row a sequential value starting at 0.
            column = new DataColumn(RECORD_ID, System.Type.GetType("System.Int32"));
            ipccDataTable.Columns.Add(column);
            
            column = new DataColumn(ROW_LABEL, System.Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn(YEAR, System.Type.GetType("System.Int32"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn(GARDEN_C, System.Type.GetType("System.Double"));
            column.DefaultValue = 0.0;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn(PAPER_C, System.Type.GetType("System.Double"));
            column.DefaultValue = 0.0;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn(WOOD_C, System.Type.GetType("System.Double"));
            column.DefaultValue = 0.0;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn(GARDEN_C_ACC, System.Type.GetType("System.Double"));
            column.DefaultValue = 0.0;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn(PAPER_C_ACC, System.Type.GetType("System.Double"));
            column.DefaultValue = 0.0;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn(WOOD_C_ACC, System.Type.GetType("System.Double"));
            column.DefaultValue = 0.0;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn(GARDEN_CH4_GEN, System.Type.GetType("System.Double"));
            column.DefaultValue = 0.0;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn(PAPER_CH4_GEN, System.Type.GetType("System.Double"));
            column.DefaultValue = 0.0;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn(WOOD_CH4_GEN, System.Type.GetType("System.Double"));
            column.DefaultValue = 0.0;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn(GARDEN_CH4_EMI, System.Type.GetType("System.Double"));
            column.DefaultValue = 0.0;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn(PAPER_CH4_EMI, System.Type.GetType("System.Double"));
            column.DefaultValue = 0.0;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn(WOOD_CH4_EMI, System.Type.GetType("System.Double"));
            column.DefaultValue = 0.0;
            ipccDataTable.Columns.Add(column);

        }

        /// <summary>
        /// No-Op 
        /// </summary>
        /// <param name="ipccDataTable"></param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            // This method is meaningless without waste Parameters.
        }

        /// <summary>
        /// Fills the Worksheet for HWP with calcualted values
        /// </summary>
        /// <param name="ipccDataTable">The data structure to fill.</param>
        /// <param name="wasteParams">The dependent parameters required to perform the calculations</param>
        public void FillWorksheetData(IpccDataTable ipccDataTable, WasteParameters wasteParams)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            string SQL = "";
            ipccDataTable.Clear();
            DataRow row = null;

            // Single quotes in the country code are doubled so they stay inside the SQL literal.
            // Appending "" turns a null code into an empty string.
            SQL = "SELECT starting_year FROM waste_parameters WHERE country_code = '"
                    + (ShrItems.Country.Code + "").Replace("'", "''") + "'";
            cmd.CommandText = SQL;
            object startCountObj = CmdExecutor.executeScalar(cmd);

            short startYear;

            // A missing row or a null starting_year throws. The table has already been cleared at
            // this point, so it is left empty.
            if (startCountObj == DBNull.Value || startCountObj == null)
            {
                throw new System.ArgumentOutOfRangeException("Unable to load starting year for country: " + ShrItems.Country.Code);
            }
            else
            {
                // Convert.ToInt16 throws OverflowException if the stored value lies outside the
                // short range.
                startYear = Convert.ToInt16(startCountObj);
            }
           
            int i = 0;
            Dictionary<short, DataRow> dictRows = new Dictionary<short, DataRow>();
            // The range is inclusive at both ends: startYear 1950 and YearEnd 2010 give 61 rows
            // with record_id 0 to 60. If startYear exceeds YearEnd, no rows are made. dictRows
            // maps each year to its row so later steps can write by year.
            for (short year = startYear; year <= ShrItems.YearEnd; year++)
            {
                row = ipccDataTable.NewRow();
                row[RECORD_ID] = i++;
                row[ROW_LABEL] = year;
                row[YEAR] = year;
                dictRows.Add(year, row);
                ipccDataTable.Rows.Add(row);
            }

            // If the calc worksheet cannot be created, the method returns with only year rows, all
            // values at their 0.0 defaults, and AcceptChanges is not called.
            ws4A_Calc ws4A_Calc = WSManager.CreateWSByName("worksheet_4A_calc") as ws4A_Calc;
            if (ws4A_Calc == null)
            {
                return;
            }
            CodeListInitializerWaste cListInitWaste = new CodeListInitializerWaste();
            ICodeListManager<WasteCompositionType, int> clmWasteCompType =
                new CodeListManager<WasteCompositionType, int>(cListInitWaste.WasteCompositionTypeInitializer);

            // Within composition type 1, the components with ids 5, 1 and 4 feed the garden, paper
            // and wood columns respectively. The same mapping is repeated for methane below.
            IDictionary<short, double> dictGardenC = ws4A_Calc.GetStoredCActivityDataForComponent(wasteParams,
                clmWasteCompType.GetItem(1).GetComponentById(5));
            IDictionary<short, double> dictPaperC = ws4A_Calc.GetStoredCActivityDataForComponent(wasteParams,
                clmWasteCompType.GetItem(1).GetComponentById(1));
            IDictionary<short, double> dictWoodC = ws4A_Calc.GetStoredCActivityDataForComponent(wasteParams,
                clmWasteCompType.GetItem(1).GetComponentById(4));

            IDictionary<short, double> dictPaperIndC = ws4A_Calc.GetStoredCActivityDataForPaperIndustrySubtotal(wasteParams,
                clmWasteCompType.GetItem(2).GetComponentById(12), clmWasteCompType.GetItem(1).GetComponentById(1));

            IDictionary<short, double> dictWoodIndC = ws4A_Calc.GetStoredCActivityDataForWoodIndustrySubtotal(wasteParams,
                clmWasteCompType.GetItem(2).GetComponentById(12), clmWasteCompType.GetItem(1).GetComponentById(4));

            // Passing string.Empty as the sum column makes these calls plain assignments. Values
            // for years outside startYear to YearEnd are dropped.
            addToRowAndComputeSum(dictGardenC, dictRows, GARDEN_C,  string.Empty);
            addToRowAndComputeSum(dictPaperC, dictRows, PAPER_C,  string.Empty);
            addToRowAndComputeSum(dictWoodC, dictRows, WOOD_C, string.Empty);

            IDictionary<short, double> dictCH4Garden = ws4A_Calc.GetComponentMethaneGeneratedList(wasteParams, 
                clmWasteCompType.GetItem(1).GetComponentById(5));
            IDictionary<short, double> dictCH4Paper = ws4A_Calc.GetComponentMethaneGeneratedList(wasteParams,
                clmWasteCompType.GetItem(1).GetComponentById(1));
            IDictionary<short, double> dictCH4Wood = ws4A_Calc.GetComponentMethaneGeneratedList(wasteParams,
                clmWasteCompType.GetItem(1).GetComponentById(4));

            addToRowAndComputeSum(dictCH4Garden, dictRows, GARDEN_CH4_GEN, string.Empty);
            addToRowAndComputeSum(dictCH4Paper, dictRows, PAPER_CH4_GEN, string.Empty);
            addToRowAndComputeSum(dictCH4Wood, dictRows, WOOD_CH4_GEN,string.Empty);

            // This runs after the per-year carbon values are written, because it reads them. If it
            // ran earlier, every accumulated value would be 0.
            computeLongTermC(ipccDataTable, GARDEN_C, GARDEN_C_ACC);
            computeLongTermC(ipccDataTable, PAPER_C, PAPER_C_ACC);
            computeLongTermC(ipccDataTable, WOOD_C, WOOD_C_ACC);
            // If the recovery worksheet cannot be created, the method returns with the emitted
            // columns still at 0 and no AcceptChanges.
            ws4A_Recovery ws4A_Recovery = WSManager.CreateWSByName("worksheet_4A_recovery") as ws4A_Recovery;
            if (ws4A_Recovery == null)
            {
                return;
            }
            IDictionary<short, double> dictHWPMethaneList =  ws4A_Recovery.GetHWPMethanParameters(wasteParams);

            // This must follow the CH4_GEN fill, since emitted methane is computed from those
            // columns.
            computeCH4Emitted(dictRows, dictHWPMethaneList);

            FillWorksheetRemark(ipccDataTable);

            // AcceptChanges marks every row Unchanged, so the rebuilt table reports no pending
            // edits.
            ipccDataTable.AcceptChanges();

        }

        /// <summary>
        /// For each year in dictParams, each component's emitted methane is its generated methane
        /// times that year's factor. For example, a factor of 0.9 and 2.0 generated give 1.8
        /// emitted. Years absent from dictParams keep 0.0. Every key must have a row, because the
        /// lookup is unchecked and a missing year throws KeyNotFoundException.
        /// </summary>
        private void computeCH4Emitted(Dictionary<short, DataRow> dictRows, IDictionary<short, double> dictParams)
        {
            double value4Emi = 0.0; 
            foreach (KeyValuePair<short, double> item in dictParams)
            {
                value4Emi = Convert.ToDouble(dictRows[item.Key][GARDEN_CH4_GEN]); 
                dictRows[item.Key][GARDEN_CH4_EMI] = item.Value * value4Emi;

                value4Emi = Convert.ToDouble(dictRows[item.Key][PAPER_CH4_GEN]);
                dictRows[item.Key][PAPER_CH4_EMI] = item.Value * value4Emi;

                value4Emi = Convert.ToDouble(dictRows[item.Key][WOOD_CH4_GEN]);
                dictRows[item.Key][WOOD_CH4_EMI] = item.Value * value4Emi;
            }
        }

        /// <summary>
        /// Writes each value into col2AddValue of the row for its year, skipping years that have no
        /// row. When col2Sum is not empty, the value is also added to that column: 1.5 already
        /// there plus 2.0 gives 3.5.
        /// </summary>
        private void addToRowAndComputeSum(IDictionary<short, double> dictValues,
                                        Dictionary<short, DataRow> dictRows,
                                        string col2AddValue,
                                        string col2Sum)
        {
            foreach (KeyValuePair<short, double> item in dictValues)
            {
                if (dictRows.ContainsKey(item.Key))
                {
                    dictRows[item.Key][col2AddValue] = item.Value;
                    if (col2Sum != string.Empty)
                    {
                        dictRows[item.Key][col2Sum] = Convert.ToDouble(dictRows[item.Key][col2Sum]) + item.Value;
                    }

                }
            }

        }

        /// <summary>
        /// Accumulates in table row order, which is ascending year because the fill adds rows that
        /// way. Per-year values of 1, 2 and 3 become 1, 3 and 6.
        /// </summary>
        private void computeLongTermC(DataTable table, string colSum, string colSumAcc)
        {
            double valueSum = 0.0;
            foreach (DataRow row in table.Rows)
            {
                valueSum = valueSum + Convert.ToDouble(row[colSum]); 
                row[colSumAcc] = valueSum;
            }
        }
        

        /// <summary>
        /// Row add, modify and delete are ignored; the table is rebuilt by each fill rather than
        /// edited row by row.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            // No-op: terminal node.
        }

        protected override void ModifyRow(DataRow row)
        {
            // No-op: terminal node.
        }

        protected override void DeleteRow(DataRow row)
        {
            // No-op: terminal node.
        }


        /// <summary>
        /// EF table setup does nothing; this worksheet defines no emission-factor columns.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

        /// <summary>
        /// No-op.
        /// </summary>
        /// <param name="efTable">The IpccEfTable to contain the data</param>
        /// <param name="param">A CrateEFParams tied to the solid disposal site waste depth</param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        /// <summary>
        /// No-op, implementation not necessary.
        /// </summary>
        /// <param name="inventoryYear"></param>
        /// <param name="ipccCodeList"></param>
        /// <param name="gasId"></param>
        /// <returns></returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // Returns a zero emission of the requested gas in Gg for any year and code list.
            return new Emission(gasId, 0.0, "Gg");
        }

        /// <summary>
        ///     No-Op. Implementation not necessary
        /// </summary>
        /// <param name="inventoryYear"></param>
        /// <param name="ipccCode"></param>
        /// <returns>null</returns>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Returns null rather than an empty list, so callers must check for null before
            // iterating.
            return null;
        }

        /// <summary>
        /// XML export writes nothing for this worksheet, whatever the code.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
        }

        /// <summary>
        /// No-op.
        /// </summary>
        /// <param name="xmlRecord"></param>
        /// <returns></returns>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
        }

        /// <summary>
        /// Does nothing for any inventory id and code.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
        }

        /// <summary>
        /// Adds nothing to ipccAggList for any row or year.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
        }

        /// <summary>
        /// No-Op.
        /// </summary>
        /// <param name="uaDataTable"></param>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            // No-Op
        }

    }
}
