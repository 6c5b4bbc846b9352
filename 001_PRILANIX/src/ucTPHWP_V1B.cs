using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3D1_V1B. Approach 1 (B): inflow, stock, stock change and carbon release per year.
    /// </summary>
    public class ucTPHWP_V1B : ucTPHWPBase
    {
        public ucTPHWP_V1B(IEventDistributor eventDistributor)
            : base(eventDistributor, "3.D.1 Harvested Wood Products - V1B")
        {
        }

        protected override bool FillTable(IpccDataTable table, HWPParameters hwpParameters)
        {
            ws3D1_V1B worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws3D1_V1B;
            if (worksheet == null) return false;
            worksheet.FillWorksheetData(table, hwpParameters);
            return true;
        }
    }
}
