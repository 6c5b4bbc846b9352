/*
 * Builds the sectoral waste report from one handler keyed "secReport" and a deferred callback that
 * walks IPCC categories through a visitor. The callback runs only when the handler invokes it. It
 * first creates the "MainCategories" secondary index if it is missing, then visits the categories
 * under key "4".
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PRILANIX
{
    public class SectoralWASTEReportManager:IReportManager
    {
        #region CTor
        public SectoralWASTEReportManager()
        {
            Reports = new Dictionary<string, ICrateReportHandler>();
            // This one instance goes to both the handler and every visitor the callback creates,
            // which ties the visited data to the handler's table.
            DataTable source = new DataTable();
            Reports.Add(
                "secReport", 
                new SectoralCrateReportHandlerWASTE("sectoral_waste", source, () => LoopThroughIPCCCategories(new SectoralReportVisitor(source),"sectoral_waste")) 
                { TabKey = "secReport" });
        }
        #endregion CTor

        #region media members
        public Dictionary<string, ICrateReportHandler> Reports { get; set; }
        public string Caption
        {
            get { return Program.Translator.getTextByID(1215); }
        }

        #endregion media members

        #region IReportManager implementation
        public void BindControls(IDictionary<string, Control> controls)
        {
            foreach (var reportHandlerPair in Reports)
            {
                reportHandlerPair.Value.BindControls(controls);
            }
        }

        #endregion IReportManager implementation


        #region private methods
        private void LoopThroughIPCCCategories(IVisitor visitor,string reportName)
        {
            if (!Managers.MngIpccCategory.Exist("MainCategories"))
            {
                createSecIndexMainCategories();
            }
            // With the index built below, an IpccCode such as "4.A.1" maps to key "4", the value
            // passed here.
            Managers.MngIpccCategory.LoopAndExecute("MainCategories", ipccCategory => ipccCategory.Accept(visitor), "4");
        }
        private  void createSecIndexMainCategories()
        {
            Managers.MngIpccCategory.CreateSecondaryIndex(
                "MainCategories",
                true,
                (name, value) =>
                {
                    // The key is the code's first character. A null, empty or non-string value, or
                    // any other field name, yields an empty key.
                    if (name == "IpccCode" && value is string)
                    {
                        var s1 = (string)value;
                        if (string.IsNullOrEmpty(s1)) return string.Empty;
                        return string.Format("{0}", s1[0]);
                    }
                    return string.Empty;
                },
                "IpccCode");
        }

        #endregion private methods

    }
}
