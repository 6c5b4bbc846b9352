/*
 * Builds the background IPPU reports, registering eleven handlers under keys backReport21 to
 * backReport29, backReport210 and backReport211. Each handler gets its own DataTable and a
 * delegate that walks the IPCC categories with a visitor built over that table. Several entries
 * reuse the type pair of another entry: 26 and 27 use the 22 handler and visitor types, and 210
 * uses the 29 types. Each of these still has its own table and br_ippu_ name. Category walking,
 * control binding and the caption work as in the other background managers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid.ExcelExport;

namespace PRILANIX
{
	public class BackgroundIPPUReportManager : IReportManager
	{
		public BackgroundIPPUReportManager()
		{
			Reports = new Dictionary<string, ICrateReportHandler>();
			#region IPCC21-CarbonDioxideConsumption - lettura variazioni
            // The table is shared by the handler and by the visitor in its lambda. The lambda runs
            // only when the handler calls it.
            DataTable tbl21 = new DataTable();
            Reports.Add("backReport21", new BackgroundIPPUCrateReportHandler21("br_ippu_21", tbl21, () => LoopThroughIPCCCategories(new ReportVisitorBackground21(tbl21), "br_ippu_21")) { TabKey = "backReport21" });
			#endregion

			#region IPCC22-CarbonDioxideProduction - lettura variazioni
            DataTable tbl22 = new DataTable();
            Reports.Add("backReport22", new BackgroundIPPUCrateReportHandler22("br_ippu_22", tbl22, () => LoopThroughIPCCCategories(new ReportVisitorBackground22(tbl22), "br_ippu_22")) { TabKey = "backReport22" });
			#endregion

			#region IPCC23-IndirectCO2FromAtmosphericOxidationOfNMVOCs - lettura variazioni
            DataTable tbl23 = new DataTable();
            // Entries 23, 25, 29 and 210 use handler types without the IPPU infix, but their keys
            // and report names keep the br_ippu_ prefix.
            Reports.Add("backReport23", new BackgroundCrateReportHandler23("br_ippu_23", tbl23, () => LoopThroughIPCCCategories(new ReportVisitorBackground23(tbl23), "br_ippu_23")) { TabKey = "backReport23" });
			#endregion

			#region IPCC24-EmissionsFrom2BAPROD - lettura variazioni
            DataTable tbl24 = new DataTable();
			Reports.Add("backReport24", new BackgroundIPPUCrateReportHandler24("br_ippu_24", tbl24, () => LoopThroughIPCCCategories(new ReportVisitorBackground24(tbl24), "br_ippu_24")) { TabKey = "backReport24" });
			#endregion

			#region IPCC25-2BLAMINPROD - lettura variazioni
            DataTable tbl25 = new DataTable();
			Reports.Add("backReport25", new BackgroundCrateReportHandler25("br_ippu_25", tbl25, () => LoopThroughIPCCCategories(new ReportVisitorBackground25(tbl25), "br_ippu_25")) { TabKey = "backReport25" });
			#endregion

			#region IPCC262B7 - lettura variazioni
             DataTable tbl26 = new DataTable();
			// This entry reuses the 22 handler and visitor types. Only the table, the key, the
			// TabKey and the report name br_ippu_26 differ, and that name is what LoopAndExecute
			// receives.
			Reports.Add("backReport26", new BackgroundIPPUCrateReportHandler22("br_ippu_26", tbl26, () => LoopThroughIPCCCategories(new ReportVisitorBackground22(tbl26), "br_ippu_26")) { TabKey = "backReport26" });
			#endregion

			#region IPCC272B8 - lettura variazioni
            DataTable tbl27 = new DataTable();
			// Same reuse of the 22 types as above, on a separate table with the name br_ippu_27.
			Reports.Add("backReport27", new BackgroundIPPUCrateReportHandler22("br_ippu_27", tbl27, () => LoopThroughIPCCCategories(new ReportVisitorBackground22(tbl27), "br_ippu_27")) { TabKey = "backReport27" });
			#endregion

			#region IPCC28-3ASolventsUse - lettura variazioni
            DataTable tbl28 = new DataTable();
			Reports.Add("backReport28", new BackgroundIPPUCrateReportHandler28("br_ippu_28", tbl28, () => LoopThroughIPCCCategories(new ReportVisitorBackground28(tbl28), "br_ippu_28")) { TabKey = "backReport28" });
			#endregion

			#region IPCC29-3Dvarioususes - lettura variazioni
             DataTable tbl29 = new DataTable();
			 Reports.Add("backReport29", new BackgroundCrateReportHandler29("br_ippu_29", tbl29, () => LoopThroughIPCCCategories(new ReportVisitorBackground29(tbl29), "br_ippu_29")) { TabKey = "backReport29" });
			#endregion
			
			#region IPCC210-OTHERDemandedigano - lettura variazioni(COMPATIBILITA')
            DataTable tbl210 = new DataTable();
			 // Reuses the 29 handler and visitor types with a separate table and the name
			 // br_ippu_210.
			 Reports.Add("backReport210", new BackgroundCrateReportHandler29("br_ippu_210", tbl210, () => LoopThroughIPCCCategories(new ReportVisitorBackground29(tbl210), "br_ippu_210")) { TabKey = "backReport210" });
			#endregion

			#region IPCC211-2GMetaluseProdvarioususes - lettura variazioni
            DataTable tbl211 = new DataTable();
			Reports.Add("backReport211", new BackgroundIPPUCrateReportHandler211("br_ippu_211", tbl211, () => LoopThroughIPCCCategories(new ReportVisitorBackground211(tbl211), "br_ippu_211")) { TabKey = "backReport211" });
			#endregion
		}

		/// <summary>
		/// Fails with ApplicationException when the BackgroundReports index is absent. Otherwise
		/// each category supplied by LoopAndExecute accepts the visitor, and reportName is passed
		/// along.
		/// </summary>
		private void LoopThroughIPCCCategories(IVisitor visitor, string reportName)
		{
			if (!Managers.MngIpccCategory.Exist("BackgroundReports"))
				throw new ApplicationException("Doesn't exist secondary index for reports - not possible to create report");

			Managers.MngIpccCategory.LoopAndExecute("BackgroundReports", ipccCategory => ipccCategory.Accept(visitor), reportName);
		}

		public Dictionary<string, ICrateReportHandler> Reports
		{
			get;
			set;
		}

		public string Caption
		{
			get
			{
				// The title comes from a fixed text ID that differs from the ones the AFOLU and
				// waste managers use.
				return (Program.Translator.getTextByID(563));
			}
		}

		/// <summary>
		/// Forwards the same controls to every registered handler, including the entries that reuse
		/// another entry's types.
		/// </summary>
		public void BindControls(IDictionary<string, Control> controls)
		{
			foreach (var report in Reports)
				report.Value.BindControls(controls);
		}
	}
}
