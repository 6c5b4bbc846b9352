/*
 * Builds the background AFOLU reports, each pairing a handler with its own DataTable and a
 * delegate that walks the IPCC categories with a visitor built over that same table. The
 * constructor registers ten reports under the keys backReport31 to backReport39 and backReport310,
 * each with a matching TabKey and a br_afolu_ report name. When a handler invokes its delegate,
 * LoopThroughIPCCCategories checks that the BackgroundReports index exists and passes a callback
 * that makes each supplied category accept the visitor. BindControls forwards the UI controls to
 * all registered handlers, and Caption supplies the translated title.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid.ExcelExport;

namespace PRILANIX
{
	public class BackgroundAFOLUReportManager : IReportManager
	{
		/// <summary>
		/// The dictionary is created first because every region below adds to it. Dictionary.Add
		/// throws on a repeated key, so any new report needs a key not already used.
		/// </summary>
		public BackgroundAFOLUReportManager()
		{
            Reports = new Dictionary<string, ICrateReportHandler>();                      

			#region IPCC31 - Forests and Other Woody Biomass Stocks - Variazioni annue nei Carbon Stocks delle Foreste - lettura variazioni                        

            // The same table instance goes to both the handler and the visitor inside the lambda.
            // The lambda is not run here; it runs only when the handler calls it. Key, TabKey and
            // report name share one number, so 31 gives backReport31 and br_afolu_31.
            DataTable tbl31 = new DataTable();
            Reports.Add("backReport31", new BackgroundAFOLUCrateReportHandler31("br_afolu_31", tbl31, () => LoopThroughIPCCCategories(new ReportVisitorBackground31(tbl31), "br_afolu_31")) { TabKey = "backReport31" });

			#endregion

			#region IPCC32 - Forests and Other Woody Biomass Stocks - Variazioni annue nei Carbon Stocks delle Terre Forestate convertite in altri usi del Territorio - lettura variazioni

            DataTable tbl32 = new DataTable();
            Reports.Add("backReport32", new BackgroundAFOLUCrateReportHandler32("br_afolu_32", tbl32, () => LoopThroughIPCCCategories(new ReportVisitorBackground32(tbl32), "br_afolu_32")) { TabKey = "backReport32" });

			#endregion

			#region IPCC33 - Forests and Other Woody Biomass Stocks - Variazioni annue nei Carbon Stocks delle Terre convertite a foreste - lettura variazioni                        

            DataTable tbl33 = new DataTable();
            Reports.Add("backReport33", new BackgroundAFOLUCrateReportHandler33("br_afolu_33", tbl33, () => LoopThroughIPCCCategories(new ReportVisitorBackground33(tbl33), "br_afolu_33")) { TabKey = "backReport33" });

			#endregion

			#region IPCC34 - Forests and Other Woody Biomass Stocks - Variazioni annue nei Carbon Stocks dei Wood Products - lettura variazioni                        

            DataTable tbl34 = new DataTable();
            Reports.Add("backReport34", new BackgroundAFOLUCrateReportHandler34("br_afolu_34", tbl34, () => LoopThroughIPCCCategories(new ReportVisitorBackground34(tbl34), "br_afolu_34")) { TabKey = "backReport34" });

			#endregion

			#region IPCC35 - Drainage and Rewetting and Other Management of Organic and Mineral Soils - Variazioni annue nei Carbon Stocks dei suoli minerali - lettura variazioni                        

            DataTable tbl35 = new DataTable();
            Reports.Add("backReport35", new BackgroundAFOLUCrateReportHandler35("br_afolu_35", tbl35, () => LoopThroughIPCCCategories(new ReportVisitorBackground35(tbl35), "br_afolu_35")) { TabKey = "backReport35" });

			#endregion

			#region IPCC36 - Drainage and Rewetting and Other Management of Organic and Mineral Soils - ? - lettura variazioni

            DataTable tbl36 = new DataTable();
            Reports.Add("backReport36", new BackgroundAFOLUCrateReportHandler36("br_afolu_36", tbl36, () => LoopThroughIPCCCategories(new ReportVisitorBackground36(tbl36), "br_afolu_36")) { TabKey = "backReport36" });

			#endregion

			#region IPCC37 - Drainage and Rewetting and Other Management of Organic and Mineral Soils - ? - lettura variazioni

            DataTable tbl37 = new DataTable();
            Reports.Add("backReport37", new BackgroundAFOLUCrateReportHandler37("br_afolu_37", tbl37, () => LoopThroughIPCCCategories(new ReportVisitorBackground37(tbl37), "br_afolu_37")) { TabKey = "backReport37" });

			#endregion

			#region IPCC38 - Other Lands-Wetlands and Other Land-Use Categories - ? - lettura variazioni

            DataTable tbl38 = new DataTable();
            Reports.Add("backReport38", new BackgroundAFOLUCrateReportHandler38("br_afolu_38", tbl38, () => LoopThroughIPCCCategories(new ReportVisitorBackground38(tbl38), "br_afolu_38")) { TabKey = "backReport38" });

			#endregion

			#region IPCC39 - Other Lands-Wetlands and Other Land-Use Categories - ? - lettura variazioni

            DataTable tbl39 = new DataTable();
            Reports.Add("backReport39", new BackgroundAFOLUCrateReportHandler39("br_afolu_39", tbl39, () => LoopThroughIPCCCategories(new ReportVisitorBackground39(tbl39), "br_afolu_39")) { TabKey = "backReport39" });

			#endregion

			#region "IPCC310 - Terre convertite ad altri usi del territorio (4B)(4E) - Annual changes in carbon stocks in biomass of land converted to other land-use categories - lettura variazioni"                        

            // The numbering continues past 39 as 310 rather than 40, which gives backReport310 and
            // br_afolu_310.
            DataTable tbl310 = new DataTable();
            Reports.Add("backReport310", new BackgroundAFOLUCrateReportHandler310("br_afolu_310", tbl310, () => LoopThroughIPCCCategories(new ReportVisitorBackground310(tbl310), "br_afolu_310")) { TabKey = "backReport310" });

			#endregion			
		}

		/// <summary>
		/// Throws ApplicationException before any category is visited if the BackgroundReports
		/// index is missing. Otherwise LoopAndExecute receives the index name, a callback that
		/// calls Accept with the one shared visitor, and the report name.
		/// </summary>
		private void LoopThroughIPCCCategories(IVisitor visitor, string reportName)
		{
			if (!Managers.MngIpccCategory.Exist("BackgroundReports"))
				throw new ApplicationException("Doesn't exist secondary index for reports - not possible to create report");

			Managers.MngIpccCategory.LoopAndExecute("BackgroundReports", ipccCategory => ipccCategory.Accept(visitor), reportName);
		}

		/// <summary>
		/// The setter is public, so callers can replace the whole set; BindControls works on
		/// whichever dictionary is current.
		/// </summary>
		public Dictionary<string, ICrateReportHandler> Reports
		{
			get;
			set;
		}

		public string Caption
		{
			get
			{
				// The title is looked up by a fixed text ID, so it follows the translator's active
				// language.
				return (Program.Translator.getTextByID(894));
			}
		}

		/// <summary>
		/// The same controls dictionary is handed to each handler in turn. If Reports is empty,
		/// nothing is bound.
		/// </summary>
		public void BindControls(IDictionary<string, Control> controls)
		{
			foreach (var report in Reports)
				report.Value.BindControls(controls);
		}
	}
}
