using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3D1_V2B. Approach 2 (B): inflow, stock, stock change and carbon release of the
    /// domestic harvest share.
    /// </summary>
    public class ucTPHWP_V2B : ucTPHWPBase
    {
        public ucTPHWP_V2B(IEventDistributor eventDistributor)
            : base(eventDistributor, "3.D.1 Harvested Wood Products - V2B")
        {
        }

        protected override bool FillTable(IpccDataTable table, HWPParameters hwpParameters)
        {
            ws3D1_V2B worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws3D1_V2B;
            if (worksheet == null) return false;
            worksheet.FillWorksheetData(table, hwpParameters);
            return true;
        }
    }
}
