/// <summary>
/// This is the Background for the Background data report. "3D1 HWP"
/// </summary>
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Forms;

namespace PRILANIX
{
	/// <summary>
	/// Turns each visited IPCC category into one row of the caller's table. The row holds the
	/// label, hierarchy data, the activity amount, summed CH4 and N2O emissions and a merged
	/// notation key per gas. Rows are appended as categories are visited, so the table follows
	/// visit order.
	/// </summary>
	class ReportVisitorBackground39 : IVisitor
	{
		#region Members
		public IList<string> listInitializedIpccCategories;
		/// <summary>
		/// Supplied by the caller. It must already have every column written by name here, and the
		/// em_* columns must hold doubles because categorize unboxes them with a cast.
		/// </summary>
		public DataTable DataTable { get; private set; }
		#endregion

		#region Properties
		private SharedItems shrItems = SharedItems.Instance;
		#endregion

		public ReportVisitorBackground39(DataTable dataTable)
		{
			DataTable = dataTable;
			this.listInitializedIpccCategories = new List<string>();
		}

		public void Visit(IpccCategory ipccCategory)
		{
			#region Declarations
			DataRow dr = null;
			// The same row object receives the amount and emission values later in this method,
			// after it has been attached to the table.
			dr = DataTable.NewRow();
			#endregion

			#region Category Creation
			dr["category"] = ipccCategory.GetFullNameWithPadding(1, true);
			dr["aggregated"] = !ipccCategory.IsFinal;
			dr["ipcc_level"] = ipccCategory.IpccLevel;
			dr["ipcc_code"] = ipccCategory.IpccCode;

			// The row is added before any worksheet is read, so a category gets a row even when
			// none of its worksheets resolves.
			DataTable.Rows.Add(dr);
			#endregion

			#region Data Collecting
			IWorksheet iWS = null;
			Emission em = null;
			AggregatedActivity aggregatedActivity = null;

			// wsLevel starts at 10 and is incremented for each character up to and including the
			// first non-space one: "4.A" gives 11, "  4.A" gives 13.
			int wsLevel = 10;
			for(int i = 0; i < ipccCategory.IpccCode.Length; i++)
			{
				wsLevel++;
				if(ipccCategory.IpccCode[i] != ' ')
				{
					break;
				}
			}

			string wsNameStr = string.Empty;
			Emission emGg = null;
			foreach(string wsName in ipccCategory.Worksheets)
			{
				// A name that WSManager cannot resolve yields null, and that worksheet is skipped.
				iWS = WSManager.CreateWSByName(wsName);

				if(iWS != null)
				{
					#region Ad Collecting
					// Activities for the current inventory year are filtered by this category's
					// code. A null list is replaced by an empty one, so aggregation always
					// receives a list.
					IList<Activity> activities = iWS.GetActivityList(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode);
					aggregatedActivity = Utilities.AggregateActivityList(activities == null ? new List<Activity>() : activities);
					if(aggregatedActivity != null)
					{
						// A non-empty notation key takes precedence over the numeric value. Each
						// resolved worksheet overwrites amount, so with several worksheets the
						// last one that produces an aggregate decides the cell.
						if(aggregatedActivity.NotationKey != string.Empty)
						{
							dr["amount"] = aggregatedActivity.NotationKey;
						}
						else
						{
							dr["amount"] = aggregatedActivity.Value;
						}
					}
					#endregion

					#region Em Collecting
					// The delegate runs once per gas handed over by the gas manager for the
					// "IpccCodeWS" key and this category/worksheet index. Each result is converted
					// and added into the same row, so values from several worksheets accumulate.
					Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas)
					{
						// The ArrayList holds only this category's code, which restricts the
						// computation to it.
						em = iWS.ComputeEmissions(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList { ipccCategory.IpccCode }, gas.Id, true);
						emGg = em2emGg(em);
						categorize(emGg, dr);
					}, new IpccWsIndex(ipccCategory.IpccCode, wsName));
					#endregion
				}
			}
			#endregion
		}

		#region HelperMethods
		/// <summary>
		/// Builds a new Emission for the same gas and notation key, in the unit that
		/// getUnitInstance returns for id 40, starting at zero. ValueUnitConvertor then fills it
		/// from the source. Tag is copied separately because the constructor does not take it.
		/// </summary>
		private Emission em2emGg(Emission emission)
		{
			var dest = new Emission(emission.Gas, 0, UnitManager.Instance.getUnitInstance(40), emission.NotationKey);
			dest.Tag = emission.Tag;
			ValueUnitConvertor.Convert(emission, dest);
			return dest;
		}

		/// <summary>
		/// Prefixes input with leftPadding spaces: ("Total", 3) gives "   Total", and a padding of
		/// 0 returns the input unchanged.
		/// </summary>
		private string string2leftPaddedString(string input, int leftPadding)
		{
			return "".PadLeft(leftPadding) + input;
		}

		/// <summary>
		/// Adds the value on the corresponding row entry of the consolidated overall DataTable. Consolidates NotationKeys as well.
		/// </summary>
		private void categorize(Emission emValue, DataRow dr)
		{
			NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
			NotationKey nkEmpty = Managers.MngNK.GetItem("Abbr", String.Empty);
			// Only gas ids 2 and 3 reach a column; any other gas changes nothing. A DBNull cell
			// counts as 0, so the first emission starts the sum. For example, 0.5 followed by 1.25
			// leaves 1.75.
			switch(emValue.Gas.Id)
			{
			case 2: //CH4
				dr["em_CH4"] = ((dr["em_CH4"] == DBNull.Value) ? 0 : (double)dr["em_CH4"]) + emValue.ToGg().Value;
				setNK(emValue, dr, "e_nk_CH4");
				break;
			case 3: //N2O
				dr["em_N2O"] = ((dr["em_N2O"] == DBNull.Value) ? 0 : (double)dr["em_N2O"]) + emValue.ToGg().Value;
				setNK(emValue, dr, "e_nk_N2O");
				break;
			}
		}

		/// <summary>
		/// Merges a new emission's notation key into the row. The first key seen is stored as is.
		/// After that, "NE" survives only when both the stored and the incoming key are NE;
		/// otherwise the cell becomes the abbreviation of the key registered under the empty
		/// abbreviation. So NE then NE stays NE, while NE then anything else switches to the
		/// empty-key abbreviation, and a later NE cannot restore it.
		/// </summary>
		private void setNK(Emission em, DataRow dr, string nkColumn)
		{
			NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
			NotationKey nkEmpty = Managers.MngNK.GetItem("Abbr", String.Empty);
			// DBNull means no emission has been merged yet for this gas in this row.
			if(dr[nkColumn] == DBNull.Value)
			{
				dr[nkColumn] = em.NotationKey.NotationKeyAbbreviation;
				return;
			}

			if((em.NotationKey == nkNE) && (((string)dr[nkColumn]) == nkNE.NotationKeyAbbreviation))
			{
				dr[nkColumn] = nkNE.NotationKeyAbbreviation;
			}
			else //e) -> Take the Notation Key ('NO EMISSIONS')
			{
				dr[nkColumn] = nkEmpty.NotationKeyAbbreviation;
			}
		}
		#endregion
	}




	/// <summary>
	/// Builds a year-by-year table for the visited category. Each visit removes the year rows of
	/// the previous visit and creates one row per inventory year. It then copies one column from
	/// each recognised worksheet's year-keyed table and finally derives the two release columns
	/// from the copied values.
	/// </summary>
	class ReportVisitorBackground310 : IVisitor
	{
		#region Members
		public IList<string> listInitializedIpccCategories;
		/// <summary>
		/// Maps year to row and holds only the rows made by the latest createInventoryYearRows
		/// call. Copies can address a year directly, and the next visit knows which rows to remove.
		/// </summary>
		private IDictionary<int, DataRow> dictRows;

		public DataTable DataTable { get; private set; }
		private ICommandFactory CmdFactory { get; set; }
		private CommandExecutor CmdExecutor { get; set; }
		private IHWPParameterProvider HWPParameterProvider { get; set; }
		/// <summary>
		/// Loaded once per country in the constructor and passed to every FillWorksheetData call
		/// below.
		/// </summary>
		private HWPParameters HwpParams { get; set; }
		/// <summary>
		/// Selects which results column feeds HWP_Contribution in copyDataValuesByUsedApproach.
		/// </summary>
		private HWPApproach HwpApproach { get; set; }
		private ICodeListManager<HWPApproach, int> MngHwpApproach { get; set; }
		#endregion

		#region Properties
		private SharedItems shrItems = SharedItems.Instance;
		#endregion

		public ReportVisitorBackground310(DataTable dataTable)
		{
			DataTable = dataTable;
			this.listInitializedIpccCategories = new List<string>();
			dictRows = new Dictionary<int, DataRow>();

			this.CmdFactory = new OleDbCommandFactory();
			this.CmdExecutor = new CommandExecutor();
			this.HWPParameterProvider = new HWPParameterProvider();

			// The parameters must be read before the approach lookup below, because the approach
			// id comes from them.
			this.HwpParams = this.HWPParameterProvider.GetHWPParameters(this.shrItems.Country.Code);
			var hwpApproachInitializer = new CodeListInitializerAfolu();
			// The code list manager obtains its items through the initializer's
			// HWPApproachInitializer loader delegate.
			this.MngHwpApproach = new CodeListManager<HWPApproach, int>(new CodeListManager<HWPApproach, int>.dlgDataLoader(hwpApproachInitializer.HWPApproachInitializer));
			this.HwpApproach = this.MngHwpApproach.GetItem(this.HwpParams.Approach);
		}

		/// <summary>
		/// Removing the previous call's rows first keeps repeated visits from stacking year blocks;
		/// rows not created here are left alone. Years are inclusive: YearStart 1990 and YearEnd
		/// 1992 give 3 rows, and YearStart above YearEnd gives none.
		/// </summary>
		private void createInventoryYearRows()
		{
			foreach(DataRow oldRow in this.dictRows.Values)
			{
				DataTable.Rows.Remove(oldRow);
			}
			this.dictRows.Clear();

			DataRow dr = null;
			for(int dataTableYear = shrItems.YearStart; dataTableYear <= shrItems.YearEnd; dataTableYear++)
			{
				dr = DataTable.NewRow();
				dr["year"] = dataTableYear;

				this.dictRows.Add(dataTableYear, dr);

				DataTable.Rows.Add(dr);
			}
		}

		/// <summary>
		/// Copies sourceValueColumn into targetValueColumn, matching rows on the integer year in
		/// keyColumn. Source years outside the inventory range are dropped. If two source rows
		/// share a year, the later one wins, and DBNull values are copied as they are.
		/// </summary>
		private void copyDataValues(DataTable sourceTable, string keyColumn, string sourceValueColumn, string targetValueColumn)
		{
			int dataTableYear = -1;
			foreach(DataRow row in sourceTable.Rows)
			{
				dataTableYear = Convert.ToInt32(row[keyColumn]);
				if(this.dictRows.ContainsKey(dataTableYear))
				{
					this.dictRows[dataTableYear][targetValueColumn] = row[sourceValueColumn];
				}
			}
		}

		/// <summary>
		/// Uses the same year matching, and also stores the approach name. HWP_Contribution comes
		/// from app_sc, app_af, app_prod or app_sd_h for approach ids 1 to 4. Any other id still
		/// sets approach_used but leaves HWP_Contribution untouched.
		/// </summary>
		private void copyDataValuesByUsedApproach(DataTable sourceTable, string keyColumn)
		{
			var biomassStockChangeColumnValue = "HWP_Contribution";

			int dataTableYear = -1;
			foreach(DataRow row in sourceTable.Rows)
			{
				dataTableYear = Convert.ToInt32(row[keyColumn]);
				if(this.dictRows.ContainsKey(dataTableYear))
				{
					this.dictRows[dataTableYear]["approach_used"] = this.HwpApproach.Approach;
					switch(this.HwpApproach.Id)
					{
						case 1:
							this.dictRows[dataTableYear][biomassStockChangeColumnValue] = row["app_sc"];
							break;
						case 2:
							this.dictRows[dataTableYear][biomassStockChangeColumnValue] = row["app_af"];
							break;
						case 3:
							this.dictRows[dataTableYear][biomassStockChangeColumnValue] = row["app_prod"];
							break;
						case 4:
							this.dictRows[dataTableYear][biomassStockChangeColumnValue] = row["app_sd_h"];
							break;
					}
				}
			}
		}

		/// <summary>
		/// Walks every row of the table, not only the year rows. It reads columns filled by the
		/// worksheet copies, so it must run after all of them.
		/// </summary>
		private void computeAnnualReleaseOfCarbon()
		{
			foreach(DataRow row in this.DataTable.Rows)
			{
				row["C_HWP_DC"] = this.computeC_HWP_DC(row);
				row["C_HWP_DH"] = this.computeC_HWP_DH(row);
			}
		}

		/// <summary>
		/// Computes H + Pim - Pex - C_HWP_IU_DC - C_HWP_SWDS_DC, with missing or non-convertible
		/// cells counted as 0. For example, H 10, Pim 2, Pex 3, IU 1 and SWDS 4 give 4.
		/// </summary>
		private double computeC_HWP_DC(DataRow row)
		{
			return
				Utilities.Convert2DoubleOrDefault(row["H"], 0) +
				Utilities.Convert2DoubleOrDefault(row["Pim"], 0) -
				Utilities.Convert2DoubleOrDefault(row["Pex"], 0) -
				Utilities.Convert2DoubleOrDefault(row["C_HWP_IU_DC"], 0) -
				Utilities.Convert2DoubleOrDefault(row["C_HWP_SWDS_DC"], 0);
		}

		/// <summary>
		/// Computes H - C_HWP_IU_DH - C_HWP_SWDS_DH, with missing cells counted as 0. For example,
		/// H 10, IU 1 and SWDS 4 give 5.
		/// </summary>
		private double computeC_HWP_DH(DataRow row)
		{
			return
				Utilities.Convert2DoubleOrDefault(row["H"], 0) -
				Utilities.Convert2DoubleOrDefault(row["C_HWP_IU_DH"], 0) -
				Utilities.Convert2DoubleOrDefault(row["C_HWP_SWDS_DH"], 0);
		}

		public void Visit(IpccCategory ipccCategory)
		{
			// The year rows must exist before any copy, because copyDataValues writes only to
			// years found in dictRows.
			this.createInventoryYearRows();

			#region Data Collecting
			IWorksheet iWS = null;
			IpccDataTable ipccDataTable = null;

			foreach(string wsName in ipccCategory.Worksheets)
			{
				iWS = WSManager.CreateWSByName(wsName);
				if(iWS != null)
				{
					#region Visitor hack ;)
					//copy ws data flow to background2 data table
					if(iWS is ws3D1_V1A)
					{
						#region 3D11 intensity  1975-1989
						var ws3D11_W1a = (ws3D1_V1A)iWS;

						// Each branch initialises a fresh table, fills it using the country's HWP
						// parameters, and then maps one worksheet column onto the report by year.
						ipccDataTable = new IpccDataTable();
						ws3D11_W1a.InitializeIpccDataTable(ipccDataTable);
						ws3D11_W1a.FillWorksheetData(ipccDataTable, this.HwpParams);

						// total_sc from this worksheet becomes C_HWP_IU_DC, an input to
						// computeC_HWP_DC.
						this.copyDataValues(ipccDataTable, "year", "total_sc", "C_HWP_IU_DC");
						#endregion
					}
					else if(iWS is ws3D1_V1B)
					{
						#region 3D12 intensity  1990-2003
						var ws3D12_W1b = (ws3D1_V1B)iWS;

						ipccDataTable = new IpccDataTable();
						ws3D12_W1b.InitializeIpccDataTable(ipccDataTable);
						ws3D12_W1b.FillWorksheetData(ipccDataTable, this.HwpParams);

						// stock_change becomes C_HWP_SWDS_DC.
						this.copyDataValues(ipccDataTable, "year", "stock_change", "C_HWP_SWDS_DC");
						#endregion
					}
					else if(iWS is ws3D1_V2A)
					{
						#region 3D21 intensity  1975-1989
						var ws3D21_W2a = (ws3D1_V2A)iWS;

						ipccDataTable = new IpccDataTable();
						ws3D21_W2a.InitializeIpccDataTable(ipccDataTable);
						ws3D21_W2a.FillWorksheetData(ipccDataTable, this.HwpParams);

						// total_sc here feeds the DH side as C_HWP_IU_DH.
						this.copyDataValues(ipccDataTable, "year", "total_sc", "C_HWP_IU_DH");
						#endregion
					}
					else if(iWS is ws3D1_V2B)
					{
						#region 3D22 intensity  1990-2003
						var ws3D22_W2b = (ws3D1_V2B)iWS;

						ipccDataTable = new IpccDataTable();
						ws3D22_W2b.InitializeIpccDataTable(ipccDataTable);
						ws3D22_W2b.FillWorksheetData(ipccDataTable, this.HwpParams);

						// stock_change becomes C_HWP_SWDS_DH.
						this.copyDataValues(ipccDataTable, "year", "stock_change", "C_HWP_SWDS_DH");
						#endregion
					}
					else if(iWS is ws3D1_V3)
					{
						#region 3D13 intensity  1975-2003
						var ws3D13_W3 = (ws3D1_V3)iWS;

						ipccDataTable = new IpccDataTable();
						ws3D13_W3.InitializeIpccDataTable(ipccDataTable);
						ws3D13_W3.FillWorksheetData(ipccDataTable, this.HwpParams);

						// This worksheet and the next two key their rows on "hwp_year" rather than
						// "year"; total becomes Pim.
						this.copyDataValues(ipccDataTable, "hwp_year", "total", "Pim");
						#endregion
					}
					else if(iWS is ws3D1_V4)
					{
						#region 3D23 intensity  1975-2003
						var ws3D23_W4 = (ws3D1_V4)iWS;

						ipccDataTable = new IpccDataTable();
						ws3D23_W4.InitializeIpccDataTable(ipccDataTable);
						ws3D23_W4.FillWorksheetData(ipccDataTable, this.HwpParams);

						// total becomes Pex, which is subtracted in computeC_HWP_DC.
						this.copyDataValues(ipccDataTable, "hwp_year", "total", "Pex");
						#endregion
					}
					else if(iWS is ws3D1_V5)
					{
						#region 3D31 intensity  1975-2003
						var ws3D31_V5 = (ws3D1_V5)iWS;

						ipccDataTable = new IpccDataTable();
						ws3D31_V5.InitializeIpccDataTable(ipccDataTable);
						ws3D31_V5.FillWorksheetData(ipccDataTable, this.HwpParams);

						// rw_flow becomes H, which is used by both release formulas.
						this.copyDataValues(ipccDataTable, "hwp_year", "rw_flow", "H");
						#endregion
					}
					else if(iWS is ws3D1_Results)
					{
						#region 3E1_Result
						var ws3D1_V5_ResultsW5res = (ws3D1_Results)iWS;

						ipccDataTable = new IpccDataTable();
						ws3D1_V5_ResultsW5res.InitializeIpccDataTable(ipccDataTable);
						ws3D1_V5_ResultsW5res.FillWorksheetData(ipccDataTable, this.HwpParams);

						// The column copied from the results worksheet depends on the HWP approach
						// chosen in the constructor.
						this.copyDataValuesByUsedApproach(ipccDataTable, "year");
						#endregion
					}
					#endregion
				}
			}

			#region Compute sub summations
			// Runs after every worksheet is copied. Inputs from worksheets that did not resolve
			// count as 0 in the formulas.
			this.computeAnnualReleaseOfCarbon();
			#endregion
			#endregion
		}

		#region HelperMethods
		/// <summary>
		/// Same conversion as em2emGg in ReportVisitorBackground39.
		/// </summary>
		private Emission em2emGg(Emission emission)
		{
			var dest = new Emission(emission.Gas, 0, UnitManager.Instance.getUnitInstance(40), emission.NotationKey);
			dest.Tag = emission.Tag;
			ValueUnitConvertor.Convert(emission, dest);
			return dest;
		}

		/// <summary>
		/// Same padding as in ReportVisitorBackground39: ("ab", 2) gives "  ab".
		/// </summary>
		private string string2leftPaddedString(string input, int leftPadding)
		{
			return "".PadLeft(leftPadding) + input;
		}

		/// <summary>
		/// Adds the value on the corresponding row entry of the consolidated overall DataTable. Consolidates NotationKeys as well.
		/// </summary>
		private void categorize(Emission emValue, DataRow dr)
		{
			NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
			NotationKey nkEmpty = Managers.MngNK.GetItem("Abbr", String.Empty);
			// Only gas ids 2 and 3 are handled; other ids change nothing.
			switch(emValue.Gas.Id)
			{
			case 2: //CH4
				dr["em_CH4"] = ((dr["em_CH4"] == DBNull.Value) ? 0 : (double)dr["em_CH4"]) + emValue.ToGg().Value;
				setNK(emValue, dr, "e_nk_CH4");
				break;
			case 3: //N2O
				dr["em_N20"] = ((dr["em_N2O"] == DBNull.Value) ? 0 : (double)dr["em_N2O"]) + emValue.ToGg().Value;
				setNK(emValue, dr, "e_nk_N2O");
				break;
			}
		}

		/// <summary>
		/// Same notation key merge rule as setNK in ReportVisitorBackground39.
		/// </summary>
		private void setNK(Emission em, DataRow dr, string nkColumn)
		{
			NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
			NotationKey nkEmpty = Managers.MngNK.GetItem("Abbr", String.Empty);
			if(dr[nkColumn] == DBNull.Value)
			{
				dr[nkColumn] = em.NotationKey.NotationKeyAbbreviation;
				return;
			}

			if((em.NotationKey == nkNE) && (((string)dr[nkColumn]) == nkNE.NotationKeyAbbreviation))
			{
				dr[nkColumn] = nkNE.NotationKeyAbbreviation;
			}
			else //e) -> Take the Notation Key ('NO EMISSIONS')
			{
				dr[nkColumn] = nkEmpty.NotationKeyAbbreviation;
			}
		}
		#endregion

	}




	/// <summary>
	/// Builds report rows for categories and indexes every row by code in dictRows, so later
	/// worksheets can route values to a row by code. For 4.D.1 and 4.D.2 it adds CH4 and N2O child
	/// rows. For 4.A it adds three placeholder rows that the visits of 4.A.1 to 4.A.3 fill in
	/// later.
	/// </summary>
	public class ReportVisitorBackground41 : IVisitor
	{
		/// <summary>
		/// Keyed by IPCC code or by a derived sub-code such as "4.D.1.1". Dictionary.Add throws on
		/// a duplicate key, so each code can be registered only once per visitor instance.
		/// </summary>
		private Dictionary<string, DataRow> dictRows;

		public DataTable DataTable { get; private set; }

		#region Properties
		private SharedItems shrItems = SharedItems.Instance;
		#endregion

		public ReportVisitorBackground41(DataTable dataTable)
		{
			DataTable = dataTable;

			this.dictRows = new Dictionary<string,DataRow>();
		}

		/// <summary>
		/// ("4.D.1", 2) gives "4.D.1.2".
		/// </summary>
		private string ipcc2customIpcc(string ipccCode, int customId)
		{
			return string.Format("{0}.{1}", ipccCode, customId);
		}

		public void Visit(IpccCategory ipccCategory)
		{
			#region Declarations
			DataRow dr = null;

			// Categories 4.A.1 to 4.A.3 reuse the placeholder rows created when 4.A was visited,
			// so 4.A must be visited before them.
			switch(ipccCategory.IpccCode)
			{
				case "4.A.1":
					if(this.dictRows.ContainsKey("4.A.1")) dr = this.dictRows["4.A.1"];
					break;
				case "4.A.2":
					if(this.dictRows.ContainsKey("4.A.2")) dr = this.dictRows["4.A.2"];
					break;
				case "4.A.3":
					if(this.dictRows.ContainsKey("4.A.3")) dr = this.dictRows["4.A.3"];
					break;
				default:
					dr = DataTable.NewRow();
					break;
			}
			#endregion

			#region Category Creation
			dr["category"] = ipccCategory.GetFullNameWithPadding(1, true);

			// 4.D.1 and 4.D.2 are flagged as aggregated because their figures go into the child
			// rows created below.
			switch(ipccCategory.IpccCode)
			{
				case "4.D.1":
				case "4.D.2":
					dr["aggregated"] = true;
					break;
				default:
					dr["aggregated"] = !ipccCategory.IsFinal;
					break;
			}
			dr["ipcc_level"] = ipccCategory.IpccLevel;
			dr["ipcc_code"] = ipccCategory.IpccCode;

			// Reused placeholder rows are already in both the table and the dictionary. Adding
			// them again would throw, so only new rows are added.
			if(ipccCategory.IpccCode != "4.A.1" && ipccCategory.IpccCode != "4.A.2" && ipccCategory.IpccCode != "4.A.3")
			{
				DataTable.Rows.Add(dr);
				this.dictRows.Add(ipccCategory.IpccCode, dr);
			}
			#endregion

			#region Data Collecting
			IWorksheet iWS = null;
			Emission em = null;
			AggregatedActivity aggregatedActivity = null;

			// wsLevel ends at 11 for a code with no leading spaces, such as "4.D.1".
			int wsLevel = 10;
			for(int i = 0; i < ipccCategory.IpccCode.Length; i++)
			{
				wsLevel++;
				if(ipccCategory.IpccCode[i] != ' ')
				{
					break;
				}
			}

			#region Collecting Data from WS within the flow
			// Both child rows sit one level below the category and carry the derived codes .1
			// (CH4) and .2 (N2O).
			if(ipccCategory.IpccCode == "4.D.1" || ipccCategory.IpccCode == "4.D.2")
			{
				string ws4DX1A_Name = string.Empty;
				string ws4DX1A_Code = string.Empty;
				if(ipccCategory.IpccCode == "4.D.1")
				{
					ws4DX1A_Name = "CH4 Emissions (3)";
					ws4DX1A_Code = ipcc2customIpcc(ipccCategory.IpccCode, 1);
				}
				else if(ipccCategory.IpccCode == "4.D.2")
				{
					ws4DX1A_Name = "CH4 Emissions (3)";
					ws4DX1A_Code = ipcc2customIpcc(ipccCategory.IpccCode, 1);
				}

				dr = DataTable.NewRow();
				// PadLeft to Length + wsLevel + 10 prepends wsLevel + 10 spaces, so with wsLevel
				// 11 the label gets 21 leading spaces.
				dr["category"] = ws4DX1A_Name.PadLeft(ws4DX1A_Name.Length + wsLevel + 10);
				dr["aggregated"] = false;
				dr["ipcc_level"] = ipccCategory.IpccLevel + 1;
				dr["ipcc_code"] = ws4DX1A_Code;
				DataTable.Rows.Add(dr);
				this.dictRows.Add(ws4DX1A_Code, dr);

				string ws4DX2B_Name = string.Empty;
				string ws4DX2B_Code = string.Empty;
				if(ipccCategory.IpccCode == "4.D.1")
				{
					ws4DX2B_Name = "N2O Emissions (4)";
					ws4DX2B_Code = ipcc2customIpcc(ipccCategory.IpccCode, 2);
				}
				else if(ipccCategory.IpccCode == "4.D.2")
				{
					ws4DX2B_Name = "N2O Emissions (4)";
					ws4DX2B_Code = ipcc2customIpcc(ipccCategory.IpccCode, 2);
				}

				dr = DataTable.NewRow();
				dr["category"] = ws4DX2B_Name.PadLeft(ws4DX2B_Name.Length + wsLevel + 10);
				dr["aggregated"] = false;
				dr["ipcc_level"] = ipccCategory.IpccLevel + 1;
				dr["ipcc_code"] = ws4DX2B_Code;
				DataTable.Rows.Add(dr);

				this.dictRows.Add(ws4DX2B_Code, dr);
			}
			// The placeholders get only an empty label and the codes 4.A.1, 4.A.2 and 4.A.3. The
			// visits of those categories set their label, level and aggregated flag.
			if(ipccCategory.IpccCode == "4.A")
			{
				var category = string.Empty;
				string code = string.Empty;

				code = ipcc2customIpcc(ipccCategory.IpccCode, 1);
				dr = DataTable.NewRow();
				dr["category"] = string.Empty;
				dr["ipcc_code"] = code;
				DataTable.Rows.Add(dr);
				this.dictRows.Add(code, dr);

				code = ipcc2customIpcc(ipccCategory.IpccCode, 2);
				dr = DataTable.NewRow();
				dr["category"] = string.Empty;
				dr["ipcc_code"] = code;
				DataTable.Rows.Add(dr);
				this.dictRows.Add(code, dr);

				code = ipcc2customIpcc(ipccCategory.IpccCode, 3);
				dr = DataTable.NewRow();
				dr["category"] = string.Empty;
				dr["ipcc_code"] = code;
				DataTable.Rows.Add(dr);
				this.dictRows.Add(code, dr);
			}
			#endregion

			foreach(string wsName in ipccCategory.Worksheets)
			{
				iWS = WSManager.CreateWSByName(wsName);

				if(iWS != null)
				{
					#region Ad Collecting
					var activities = iWS.GetActivityList(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode);
					switch(ipccCategory.IpccCode)
					{
						case "4.D.1":
							// Here continue applies to the worksheet loop, so a missing child row
							// skips this worksheet entirely, emissions included.
							if(wsName == "worksheet_4D1_Tow")
							{
								if(!this.dictRows.ContainsKey(ipcc2customIpcc(ipccCategory.IpccCode, 1))) continue;

								// The aggregate is reset before aggregating, so a previous
								// worksheet's result is not carried over into this child row.
								aggregatedActivity = null;
								aggregatedActivity = Utilities.AggregateActivityList(activities);
								dr = this.dictRows[ipcc2customIpcc(ipccCategory.IpccCode, 1)];
							}
							else if(wsName == "worksheet_4D1_eff1")
							{
								if(!this.dictRows.ContainsKey(ipcc2customIpcc(ipccCategory.IpccCode, 2))) continue;

								aggregatedActivity = null;
								aggregatedActivity = Utilities.AggregateActivityList(activities);
								dr = this.dictRows[ipcc2customIpcc(ipccCategory.IpccCode, 2)];
							}
							break;
						case "4.D.2":
							if(wsName == "worksheet_4D2_1") //eff for N2O
							{
								if(!this.dictRows.ContainsKey(ipcc2customIpcc(ipccCategory.IpccCode, 1))) continue;

								aggregatedActivity = null;
								aggregatedActivity = Utilities.AggregateActivityList(activities);
								dr = this.dictRows[ipcc2customIpcc(ipccCategory.IpccCode, 1)];
							}
							break;
						case "4.A":
							// Each deposit activity goes to the row of its waste-type description.
							// A continue here skips only that activity, and a non-empty notation
							// key abbreviation wins over the value.
							if(wsName == "worksheet_4A_deposit")
							{
								if(activities != null)
								{
									foreach(var a in activities)
									{
										switch(a.Description)
										{
											case "managed":
												if(!this.dictRows.ContainsKey("4.A.1")) continue;

												dr = this.dictRows["4.A.1"];
												break;
											case "unmanaged":
												if(!this.dictRows.ContainsKey("4.A.2")) continue;

												dr = this.dictRows["4.A.2"];
												break;
											case "uncategorized":
												if(!this.dictRows.ContainsKey("4.A.3")) continue;

												dr = this.dictRows["4.A.3"];
												break;
											default:
												break;
										}

										if(a.NotationKey.NotationKeyAbbreviation != string.Empty)
										{
											dr["type_of_ad"] = a.NotationKey;
										}
										else
										{
											dr["type_of_ad"] = a.Value;
										}
										dr["unit"] = a.Unit.Abbreviation;
									}
								}
							}
							break;
						default:
							// A null list is replaced by an empty one. The ref overload is given
							// the aggregate carried over from earlier worksheets of this visit.
							Utilities.AggregateActivityList(ref aggregatedActivity, activities == null ? new List<Activity>() : activities);
							break;
					}

					// Writes to the current dr, which is either the category row or the child row
					// chosen above.
					if(aggregatedActivity != null)
					{
						if(aggregatedActivity.NotationKey != string.Empty)
						{
							dr["type_of_ad"] = aggregatedActivity.NotationKey;
						}
						else
						{
							dr["type_of_ad"] = aggregatedActivity.Value;
						}
						dr["unit"] = aggregatedActivity.Unit.Abbreviation;
					}
					#endregion

					#region Em Collecting
					Managers.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas)
					{
						// The results worksheet computes emissions per waste type, and each of the
						// three known keys is added into its 4.A.x row.
						if(wsName == "worksheet_4A_results")
						{
							var ws4A_Out = (ws4A_Results)iWS;

							var dictEmissionsByWasteType = ws4A_Out.ComputeEmissionsByWasteType(this.shrItems.CurrentInventory.Year, gas.Id);
							foreach(var wasteType in dictEmissionsByWasteType.Keys)
							{
								switch(wasteType)
								{
									case "managed":
										if(!this.dictRows.ContainsKey("4.A.1")) continue;

										dr = this.dictRows["4.A.1"];
										break;
									case "unmanaged":
										if(!this.dictRows.ContainsKey("4.A.2")) continue;

										dr = this.dictRows["4.A.2"];
										break;
									case "uncategorized":
										if(!this.dictRows.ContainsKey("4.A.3")) continue;

										dr = this.dictRows["4.A.3"];
										break;
								}

								categorize(dictEmissionsByWasteType[wasteType], dr);
							}
						}
						else
						{
							em = iWS.ComputeEmissions(SharedItems.Instance.CurrentInventory.Year, new System.Collections.ArrayList { ipccCategory.IpccCode }, gas.Id, true);
							// For 4.D categories, the gas formula routes CH4 to the .1 child row
							// and N2O to the .2 child row. Other gases are dropped.
							if(ipccCategory.IpccCode == "4.D.1" || ipccCategory.IpccCode == "4.D.2")
							{
								if(em.Gas.Formulae == "CH4")
								{
									if(this.dictRows.ContainsKey(ipcc2customIpcc(ipccCategory.IpccCode, 1)))
									{
										var drSub = this.dictRows[ipcc2customIpcc(ipccCategory.IpccCode, 1)];
										categorize(em, drSub);
									}
								}
								else if(em.Gas.Formulae == "N2O")
								{
									if(this.dictRows.ContainsKey(ipcc2customIpcc(ipccCategory.IpccCode, 2)))
									{
										var drSub = this.dictRows[ipcc2customIpcc(ipccCategory.IpccCode, 2)];
										categorize(em, drSub);
									}
								}
							}
							else
							{
								// For 4.A the row is looked up explicitly, because the deposit
								// loop may have pointed dr at one of the 4.A.x rows.
								categorize(em, ipccCategory.IpccCode == "4.A" ? this.dictRows["4.A"] : dr);
							}
						}
					}, new IpccWsIndex(ipccCategory.IpccCode, wsName));
					#endregion
				}
			}
			#endregion
		}

		#region HelperMethods
		/// <summary>
		/// Adds the value on the corresponding row entry of the consolidated overall DataTable. Consolidates NotationKeys as well.
		/// </summary>
		private void categorize(Emission emValue, DataRow dr)
		{
			NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
			NotationKey nkEmpty = Managers.MngNK.GetItem("Abbr", String.Empty);
			// Gas ids 1, 2 and 3 map to the lower-case co2, ch4 and n2o columns; any other id is
			// ignored. DBNull counts as 0, and the cells must hold doubles.
			switch(emValue.Gas.Id)
			{
				case 1: //CO2
					dr["em_co2"] = ((dr["em_co2"] == DBNull.Value) ? 0 : (double)dr["em_co2"]) + emValue.ToGg().Value;
					setNK(emValue, dr, "e_nk_co2");
					break;
				case 2: //CH4
					dr["em_ch4"] = ((dr["em_ch4"] == DBNull.Value) ? 0 : (double)dr["em_ch4"]) + emValue.ToGg().Value;
					setNK(emValue, dr, "e_nk_ch4");
					break;
				case 3: //N2O
					dr["em_n2o"] = ((dr["em_n2o"] == DBNull.Value) ? 0 : (double)dr["em_n2o"]) + emValue.ToGg().Value;
					setNK(emValue, dr, "e_nk_n2o");
					break;
			}
		}

		/// <summary>
		/// Same merge rule as setNK in ReportVisitorBackground39: NE is kept only when both the
		/// stored and the incoming key are NE.
		/// </summary>
		private void setNK(Emission em, DataRow dr, string nkColumn)
		{
			NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
			NotationKey nkEmpty = Managers.MngNK.GetItem("Abbr", String.Empty);
			if(dr[nkColumn] == DBNull.Value)
			{
				dr[nkColumn] = em.NotationKey.NotationKeyAbbreviation;
				return;
			}

			if((em.NotationKey == nkNE) && (((string)dr[nkColumn]) == nkNE.NotationKeyAbbreviation))
			{
				dr[nkColumn] = nkNE.NotationKeyAbbreviation;
			}
			else //e) -> Take the Notation Key ('NO EMISSIONS')
			{
				dr[nkColumn] = nkEmpty.NotationKeyAbbreviation;
			}
		}
		#endregion

	}

	/// <summary>
	/// Adds one row per visited category. It then sums into that row's flared column the CH4 flared
	/// or recovered values from each worksheet that implements IGasFlaredRecovered.
	/// </summary>
	public class ReportVisitorBackground42 : IVisitor
	{
		private Dictionary<string, DataRow> dictRows;

		public DataTable DataTable { get; private set; }

		#region Properties
		private SharedItems shrItems = SharedItems.Instance;
		#endregion

		public ReportVisitorBackground42(DataTable dataTable)
		{
			DataTable = dataTable;

			this.dictRows = new Dictionary<string, DataRow>();
		}

		private string ipcc2customIpcc(string ipccCode, int customId)
		{
			return string.Format("{0}.{1}", ipccCode, customId);
		}

		public void Visit(IpccCategory ipccCategory)
		{
			DataRow dr = DataTable.NewRow();

			#region Category Creation
			dr["category"] = ipccCategory.GetFullNameWithPadding(1, true);
			
			// Only the exact code "4.D" is flagged as aggregated; every other code gets false,
			// whatever IsFinal says.
			switch(ipccCategory.IpccCode)
			{
				case "4.D":
					dr["aggregated"] = true;
					break;
				default:
					dr["aggregated"] = false;
					break;
			}
			dr["ipcc_level"] = ipccCategory.IpccLevel;
			dr["ipcc_code"] = ipccCategory.IpccCode;

			DataTable.Rows.Add(dr);
			// The row is also registered by code; visiting the same code twice throws on the
			// duplicate key.
			this.dictRows.Add(ipccCategory.IpccCode, dr);
			#endregion

			#region Collecting Data from WSs
			IWorksheet iWS = null;
			IGasFlaredRecovered iWS_Flared = null;

			foreach(string wsName in ipccCategory.Worksheets)
			{
				iWS = WSManager.CreateWSByName(wsName);
				// Worksheets that do not resolve or lack the flared interface contribute nothing.
				if(iWS != null && iWS is IGasFlaredRecovered)
				{
					iWS_Flared = (IGasFlaredRecovered)iWS;

					var flaredCollection = iWS_Flared.GetCH4FlaredRecovered(SharedItems.Instance.CurrentInventory.Year, ipccCategory.IpccCode);
					if(flaredCollection != null)
					{
						foreach(var flared in flaredCollection)
						{
							dr["flared"] = (dr["flared"] == DBNull.Value ? 0 : System.Convert.ToDouble(dr["flared"])) + flared.Value;
						}
					}
				}
			}
			#endregion
		}

		#region HelperMethods
		/// <summary>
		/// Adds the value on the corresponding row entry of the consolidated overall DataTable. Consolidates NotationKeys as well.
		/// </summary>
		private void categorize(Emission emValue, DataRow dr)
		{
			NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
			NotationKey nkEmpty = Managers.MngNK.GetItem("Abbr", String.Empty);
			// Uses the same gas-id-to-column mapping as ReportVisitorBackground41: ids 1 to 3
			// only.
			switch(emValue.Gas.Id)
			{
				case 1: //CO2
					dr["em_co2"] = ((dr["em_co2"] == DBNull.Value) ? 0 : (double)dr["em_co2"]) + emValue.ToGg().Value;
					setNK(emValue, dr, "e_nk_co2");
					break;
				case 2: //CH4
					dr["em_ch4"] = ((dr["em_ch4"] == DBNull.Value) ? 0 : (double)dr["em_ch4"]) + emValue.ToGg().Value;
					setNK(emValue, dr, "e_nk_ch4");
					break;
				case 3: //N2O
					dr["em_n2o"] = ((dr["em_n2o"] == DBNull.Value) ? 0 : (double)dr["em_n2o"]) + emValue.ToGg().Value;
					setNK(emValue, dr, "e_nk_n2o");
					break;
			}
		}

		/// <summary>
		/// Same notation key merge rule as the other setNK methods in this namespace.
		/// </summary>
		private void setNK(Emission em, DataRow dr, string nkColumn)
		{
			NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
			NotationKey nkEmpty = Managers.MngNK.GetItem("Abbr", String.Empty);
			if(dr[nkColumn] == DBNull.Value)
			{
				dr[nkColumn] = em.NotationKey.NotationKeyAbbreviation;
				return;
			}

			if((em.NotationKey == nkNE) && (((string)dr[nkColumn]) == nkNE.NotationKeyAbbreviation))
			{
				dr[nkColumn] = nkNE.NotationKeyAbbreviation;
			}
			else //e) -> Take the Notation Key ('NO EMISSIONS')
			{
				dr[nkColumn] = nkEmpty.NotationKeyAbbreviation;
			}
		}
		#endregion

	}
}
