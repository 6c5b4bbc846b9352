/*
 * Builds the three background waste reports, backReport41 to backReport43. Each pairs a handler
 * with its own DataTable and a delegate that runs that table's visitor over the IPCC categories in
 * the BackgroundReports index. The delegate runs only when the handler invokes it, and it throws
 * ApplicationException if that index does not exist. BindControls passes the UI controls to every
 * handler, and Caption returns the translated title.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid.ExcelExport;

namespace PRILANIX
{
	public class BackgroundWASTEReportManager : IReportManager
	{
		public BackgroundWASTEReportManager()
		{
            Reports = new Dictionary<string, ICrateReportHandler>();                      

			#region IPCC41 - Waste Water Treatment And Discharge - Variazioni annue nella CH4 Emission for Domestic And Commercial Waste Water - lettura variazioni                        

            // Key, TabKey and the name br_waste_41 share one number. A repeated key would make
            // Dictionary.Add throw.
            DataTable tbl41 = new DataTable();
            Reports.Add("backReport41", new BackgroundCrateReportHandler41("br_waste_41", tbl41, () => LoopThroughIPCCCategories(new ReportVisitorBackground41(tbl41), "br_waste_41")) { TabKey = "backReport41" });

			#endregion

			#region IPCC42 - Waste Water Treatment And Discharge - Variazioni annue nella CH4 Emission for Industrial Waste Water - lettura variazioni

            DataTable tbl42 = new DataTable();
            Reports.Add("backReport42", new BackgroundCrateReportHandler42("br_waste_42", tbl42, () => LoopThroughIPCCCategories(new ReportVisitorBackground42(tbl42), "br_waste_42")) { TabKey = "backReport42" });

			#endregion

			#region IPCC43 - Waste Water Treatment And Discharge - Variazioni annue nella N2O emission - lettura variazioni                        

            DataTable tbl43 = new DataTable();
            Reports.Add("backReport43", new BackgroundCrateReportHandler43("br_waste_43", tbl43, () => LoopThroughIPCCCategories(new ReportVisitorBackground43(tbl43), "br_waste_43")) { TabKey = "backReport43" });

			#endregion
		}

		private void LoopThroughIPCCCategories(IVisitor visitor, string reportName)
		{
			if (!Managers.MngIpccCategory.Exist("BackgroundReports"))
				throw new ApplicationException("Doesn't exist secondary index for reports - not possible to create report");

			// The same visitor instance is used for every category, and the report name is passed
			// to the loop.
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
				return (Program.Translator.getTextByID(1216));
			}
		}

		public void BindControls(IDictionary<string, Control> controls)
		{
			foreach (var report in Reports)
				report.Value.BindControls(controls);
		}
	}
}
