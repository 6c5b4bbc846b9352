/*
 * Builds a per-year table of long-term stored carbon for each waste component, starting from a
 * country's starting year read from the database and ending at ShrItems.YearEnd.
 * InitializeIpccDataTable must run first, because the fill step writes into the columns it
 * creates. FillWorksheetData with waste parameters creates one row per year and gets per-component
 * yearly values from a ws4A_Calc worksheet. It then writes those values into the rows, adds some
 * of them into a yearly total and turns that total into a running sum. The other base-class hooks
 * do nothing or return fixed results, so the table is computed for display and never saved back or
 * used for emissions.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Xml;

namespace PRILANIX
{
	/// <summary>
	/// Worksheet for long-term stored carbon in solid waste disposal sites.
	/// </summary>
	internal class ws4A_StoredC : AWorksheetExt
	{
		// Column names
		private const string RECORD_ID = "record_id";
		private const string ROW_TYPE = "row_type";
		private const string ROW_LABEL = "row_label";

		private const string YEAR = "year";
		private const string POPULATION = "population";
		private const string WASTE_PER_CAPITA = "waste_per_capita";
		private const string PERC_TO_SWDS = "perc_to_swds";

		private const string MSW = "msw";
		private const string FOOD = "food";
		private const string GARDEN = "garden";
		private const string PAPER = "paper";
		private const string WOOD = "wood";
		private const string TEXTILE = "textile";
		private const string NAPPIES = "nappies";		
		private const string SLUDGE = "sludge";		
		private const string C_INDUSTRY = "c_industry";
		private const string PAPER_INDUSTRY = "paper_industry";
		private const string WOOD_INDUSTRY = "wood_industry";
		/// <summary>
		/// Yearly total: either MSW or food through nappies, plus sludge and c_industry;
		/// paper_industry and wood_industry are not included.
		/// </summary>
		private const string LONG_TERM_C = "long_term_c";
		/// <summary>
		/// Running total of LONG_TERM_C down the rows, in year order.
		/// </summary>
		private const string LONG_TERM_C_ACC = "long_term_c_acc";
		private const string OTHER = "other";
		private const string TOTAL = "total";
		private const string DOCUMENTATION = "documentation";
		private const string GDP = "gdp";
		private const string WASTE_GEN_RATE = "waste_gen_rate";

		public ws4A_StoredC(string worksheetName, string xmlElementName)
			: base(worksheetName, xmlElementName)
		{
		}

		/// <summary>
		/// Not used.
		/// </summary>
		/// <param name="inventory"></param>
		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{
			// not used
		}

		/// <summary>
		/// Not used.
		/// </summary>
		/// <param name="inventory"></param>
		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{

		}

		/// <summary>
		/// Not used.
		/// </summary>
		/// <param name="inventory"></param>
		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{
			// not used
		}

		/// <summary>
		/// Not used.
		/// </summary>
		/// <param name="sourceInventory"></param>
		/// <param name="targetInventory"></param>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			// not used
		}
		/// <summary>
		/// Initializes worksheet Ipcc Data Table and creates columns.
		/// </summary>
		/// <param name="ipccDataTable"></param>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			// Rows are removed before the columns, so calling this again rebuilds the schema from
			// an empty table.
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();
			
			DataColumn column = null;

			column = new DataColumn(RECORD_ID, Type.GetType("System.Int32"));			
			ipccDataTable.Columns.Add(column);

			// used just to fill out 'Year' column
			column = new DataColumn(ROW_LABEL, Type.GetType("System.String"));
			// FillWorksheetData sets this to the year, so the default only applies to rows added
			// some other way.
			column.DefaultValue = "";
			ipccDataTable.Columns.Add(column);

			column = new DataColumn(YEAR, Type.GetType("System.Int32"));			
			ipccDataTable.Columns.Add(column);	

			column = new DataColumn(MSW, Type.GetType("System.Double"));
			column.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn(FOOD, Type.GetType("System.Double"));
			column.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn(GARDEN, Type.GetType("System.Double"));
			column.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn(PAPER, Type.GetType("System.Double"));
			column.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn(WOOD, Type.GetType("System.Double"));
			column.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn(TEXTILE, Type.GetType("System.Double"));
			column.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn(NAPPIES, Type.GetType("System.Double"));
			column.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn(SLUDGE, Type.GetType("System.Double"));
			column.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn(C_INDUSTRY, Type.GetType("System.Double"));
			column.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn(PAPER_INDUSTRY, Type.GetType("System.Double"));
			column.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn(WOOD_INDUSTRY, Type.GetType("System.Double"));
			column.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn(LONG_TERM_C, Type.GetType("System.Double"));
			column.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn(LONG_TERM_C_ACC, Type.GetType("System.Double"));
			column.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(column);
		}
		
		/// <summary>
		/// Not used.
		/// </summary>
		/// <param name="ipccDataTable"></param>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			//not used
		}

		/// <summary>
		/// Clears the rows but keeps the columns, so the table must already have the
		/// InitializeIpccDataTable schema; otherwise the column indexers below throw.
		/// </summary>
		public void FillWorksheetData(IpccDataTable ipccDataTable, WasteParameters wasteParams)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sqlComm = "";
			
			ipccDataTable.Clear();

			System.Data.DataRow row = null;

			string countryCode = Convert.ToString(ShrItems.Country.Code) ?? string.Empty;
			// Single quotes in the code are doubled so the value stays one SQL string literal; for
			// example O'X becomes O''X.
			sqlComm = "SELECT starting_year FROM waste_parameters WHERE country_code = '" + countryCode.Replace("'", "''") + "'";	
			cmd.CommandText = sqlComm;
			Object startYearObj = CmdExecutor.executeScalar(cmd);

			// executeScalar gives null when no row matches and DBNull when the stored year is
			// null; both stop the fill with an exception.
			if (Object.Equals(startYearObj, null) || Object.Equals(startYearObj, DBNull.Value))
			{
				throw new ArgumentOutOfRangeException("Unable to load starting year for country: " + ShrItems.Country.Code);
			}

			int recordId = 0;
			Dictionary<short, System.Data.DataRow> dictYearRow = new Dictionary<short, DataRow>();

			// Year range is inclusive at both ends: a starting year of 1950 and a YearEnd of 2020
			// give 71 rows. A start after YearEnd gives no rows, and a stored value outside the
			// short range makes Convert.ToInt16 throw.
			for (short year = Convert.ToInt16(startYearObj); year <= ShrItems.YearEnd; year++)
			{
				row = ipccDataTable.NewRow();
				row[RECORD_ID] = recordId++;
				row[ROW_LABEL] = year;
				row[YEAR] = year;
				// Year-to-row lookup that lets the component dictionaries below find their row
				// directly by year.
				dictYearRow.Add(year, row);
				
				ipccDataTable.Rows.Add(row);
			}

			// If no ws4A_Calc is returned, the method stops here: the table keeps its year rows
			// with default values, and remarks and AcceptChanges are skipped.
			ws4A_Calc ws = WSManager.CreateWSByName("worksheet_4A_calc") as ws4A_Calc;

			if (Object.Equals(ws, null))
			{
				return;
			}

			
			PRILANIX.Code_Lists.Common.CodeListInitializerWaste codeListInit = new PRILANIX.Code_Lists.Common.CodeListInitializerWaste();
			// The numeric item and component ids below pick entries from this code list; each call
			// returns a map from year to a value for one component.
			ICodeListManager<WasteCompositionType, int> wasteCompType = new CodeListManager<WasteCompositionType, int>(codeListInit.WasteCompositionTypeInitializer);

			IDictionary<short, double> foodData = ws.GetStoredCActivityDataForComponent(wasteParams, wasteCompType.GetItem(1).GetComponentById(3));
			IDictionary<short, double> gardenData = ws.GetStoredCActivityDataForComponent(wasteParams, wasteCompType.GetItem(1).GetComponentById(5));
			IDictionary<short, double> paperData = ws.GetStoredCActivityDataForComponent(wasteParams, wasteCompType.GetItem(1).GetComponentById(1));
			IDictionary<short, double> woodData = ws.GetStoredCActivityDataForComponent(wasteParams, wasteCompType.GetItem(1).GetComponentById(4));
			IDictionary<short, double> textileData = ws.GetStoredCActivityDataForComponent(wasteParams, wasteCompType.GetItem(1).GetComponentById(2));
			IDictionary<short, double> nappiesData = ws.GetStoredCActivityDataForComponent(wasteParams, wasteCompType.GetItem(1).GetComponentById(6));
			IDictionary<short, double> sludgeData = ws.GetStoredCActivityDataForComponent(wasteParams, wasteCompType.GetItem(3).GetComponentById(13));
			IDictionary<short, double> indWasteData = ws.GetStoredCActivityDataForComponent(wasteParams, wasteCompType.GetItem(2).GetComponentById(12));
			// The paper and wood industry subtotals combine the industry component with the paper
			// or wood MSW component, so they come from separate calc methods.
			IDictionary<short, double> paperIndWasteSubtotalData = ws.GetStoredCActivityDataForPaperIndustrySubtotal(wasteParams, wasteCompType.GetItem(2).GetComponentById(12), wasteCompType.GetItem(1).GetComponentById(1));
			IDictionary<short, double> woodIndWasteSubtotalData = ws.GetStoredCActivityDataForWoodIndustrySubtotal(wasteParams, wasteCompType.GetItem(2).GetComponentById(12), wasteCompType.GetItem(1).GetComponentById(4));
			IDictionary<short, double> mswOtherData = ws.GetStoredCActivityDataForComponent(wasteParams, wasteCompType.GetItem(1).GetComponentById(17));

			// With BulkMSW equal to 1, all MSW goes into the single MSW column; otherwise it goes
			// into six separate fraction columns. In both cases the values are added into
			// LONG_TERM_C.
			if (wasteParams.BulkMSW == 1)
			{
				addToRowAndComputeSum(mswOtherData, dictYearRow, MSW, LONG_TERM_C);
			}
			else
			{
				addToRowAndComputeSum(foodData, dictYearRow, FOOD, LONG_TERM_C);
				addToRowAndComputeSum(gardenData, dictYearRow, GARDEN, LONG_TERM_C);
				addToRowAndComputeSum(paperData, dictYearRow, PAPER, LONG_TERM_C);
				addToRowAndComputeSum(woodData, dictYearRow, WOOD, LONG_TERM_C);
				addToRowAndComputeSum(textileData, dictYearRow, TEXTILE, LONG_TERM_C);
				addToRowAndComputeSum(nappiesData, dictYearRow, NAPPIES, LONG_TERM_C);
			}

			// Sludge and industrial waste are added in both MSW modes.
			addToRowAndComputeSum(sludgeData, dictYearRow, SLUDGE, LONG_TERM_C);
			addToRowAndComputeSum(indWasteData, dictYearRow, C_INDUSTRY, LONG_TERM_C);
			// An empty sum column means the subtotal is only shown and is not added to LONG_TERM_C
			// again.
			addToRowAndComputeSum(paperIndWasteSubtotalData, dictYearRow, PAPER_INDUSTRY, string.Empty);
			addToRowAndComputeSum(woodIndWasteSubtotalData, dictYearRow, WOOD_INDUSTRY, string.Empty);

			// Has to run after every add above, since it reads the finished LONG_TERM_C of each
			// row.
			computeLongTermC(ipccDataTable, LONG_TERM_C, LONG_TERM_C_ACC);

			// Fill remarks
			FillWorksheetRemark(ipccDataTable);

			// Accept all changes
			ipccDataTable.AcceptChanges();
		}

		/// <summary>
		/// For each year in dictValues, overwrites the target column and, unless col2Sum is empty,
		/// adds the value to col2Sum. For example, food 2.0 and garden 3.0 for year 2000 leave 5.0
		/// in long_term_c. A year missing from dictRows throws KeyNotFoundException, and years
		/// missing from dictValues keep their defaults.
		/// </summary>
		private void addToRowAndComputeSum(IDictionary<short, double> dictValues, Dictionary<short, System.Data.DataRow> dictRows, string col2AddValue, string col2Sum)
		{
			foreach (KeyValuePair<short, double> kvp in dictValues)
			{
				dictRows[kvp.Key][col2AddValue] = kvp.Value;
				if (col2Sum != string.Empty)
				{
					dictRows[kvp.Key][col2Sum] = Convert.ToDouble(dictRows[kvp.Key][col2Sum]) + kvp.Value;
				}
			}
		}

		/// <summary>
		/// Accumulates in table row order, which is ascending year because the rows were added that
		/// way. Yearly values 1.0, 2.0 and 0.5 give 1.0, 3.0 and 3.5.
		/// </summary>
		private void computeLongTermC(System.Data.DataTable table, string colSum, string colSumAcc)
		{
			double accumulation = 0.0;

			foreach (System.Data.DataRow row in table.Rows)
			{
				accumulation += Convert.ToDouble(row[colSum]);
				row[colSumAcc] = accumulation;
			}
		}

		/// <summary>
		/// Row add, modify and delete are ignored, so edits to this table are never persisted.
		/// </summary>
		protected override void AddRow(System.Data.DataRow row)
		{
			return;
		}

		protected override void ModifyRow(System.Data.DataRow row)
		{
			return;
		}

		protected override void DeleteRow(System.Data.DataRow row)
		{
		}

		#region MCF Table1
		/// <summary>
		/// Initializes EF Ipcc Data Table and creates columns.
		/// </summary>
		/// <param name="efTable"></param>
		public override void InitializeEFTable(IpccEfTable efTable)
		{
			//not used
		}
		#endregion

		#region Overrides of emissions calculation functions
		/// <summary>
		/// No emission factor table is filled for this worksheet.
		/// </summary>
		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
			return;
		}

		/// <summary>
		/// Not supported for the worksheet.
		/// </summary>
		/// <param name="inventoryYear"></param>
		/// <param name="ipccCodeList"></param>
		/// <param name="gasId"></param>
		/// <returns></returns>
		public override Emission ComputeEmissions( Int16 inventoryYear, ArrayList ipccCodeList, Int16 gasId)
		{			
			// Gives a zero emission in Gg for any gas, year and code list, so aggregated totals
			// are unaffected.
			return new Emission(gasId, 0.0, "Gg");
		}

		/// <summary>
		/// Not supported for the worksheet.
		/// </summary>
		/// <param name="inventoryYear"></param>
		/// <param name="ipccCode"></param>
		/// <returns></returns>
		public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{
			// Returns null, not an empty list, so callers must check for null before enumerating.
			return null;
		}
		#endregion

		#region Overrides of xml functions

		/// <summary>
		/// Fills worksheet data.
		/// </summary>
		/// <param name="xmlRootElement"></param>
		/// <param name="ipccCode"></param>
		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
			//not used

		}

		/// <summary>
		/// Import an XML Worksheet record into the calculation and database table(s) for 
		/// a category that uses this Worksheet.
		/// </summary>
		/// <param name="xmlRecord"></param>
		/// <param name="ipccList"></param>
		/// <param name="handleIpccCode">The delegate to use to handle and IPCC Code found while reading the XML</param>
		public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{
			// XML records for this worksheet are read past without being imported.
			return;
		}


		#endregion

		#region DB functions
		/// <summary>
		/// Removes data for a category.
		/// </summary>
		/// <param name="inventoryId"></param>
		/// <param name="ipccCode"></param>
		public override void ClearDatabaseTables(int inventoryId, string ipccCode)
		{
			// No rows are deleted, since this worksheet stores nothing of its own.
			return;

		}
		#endregion

		#region Overrides of database functions

		/// <summary>
		/// Adds nothing to the aggregation list for any year.
		/// </summary>
		public override void AddEmissions(DataRow row, Int16 year, IpccAggList ipccAggList)
		{
			return;
		}

		#endregion

		#region Uncertainty analysis
		/// <summary>
		/// Initializes an uncertainty analysis data table with data for the given base year and year t.
		/// </summary>
		/// <param name="uaDataTable"></param>
		/// <param name="yearBase">The Base Year.</param>
		/// <param name="yearT">The Year t</param>
		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
		{
			// The uncertainty table is left unchanged for this worksheet.
			return;
		}
		#endregion

		public enum MswRowType 
		{
		    mswDefaultValues = 0,
		    industrialDefaultValues = 1,
		    separator = 2,
		    mswDataValues = 3,
		    industrialDataValues = 4,
		};

        
	}
}
