using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3D1_V2A. Approach 2 (A): the stocks of approach 1 for the share of the products
    /// made from domestic harvest.
    /// </summary>
    public class ucTPHWP_V2A : ucTPHWPBase
    {
        public ucTPHWP_V2A(IEventDistributor eventDistributor)
            : base(eventDistributor, "3.D.1 Harvested Wood Products - V2A")
        {
        }

        protected override bool FillTable(IpccDataTable table, HWPParameters hwpParameters)
        {
            ws3D1_V2A worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws3D1_V2A;
            if (worksheet == null) return false;
            worksheet.FillWorksheetData(table, hwpParameters);
            return true;
        }
    }
}
